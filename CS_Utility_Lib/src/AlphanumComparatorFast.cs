using System;
using System.Collections;

namespace CS_Utility_Lib
{
    /// <summary>
    /// Compares strings as people read them: runs of digits by their value, everything else
    /// character by character, so "user2" sorts before "user10".
    /// </summary>
    public class AlphanumComparatorFast : IComparer
    {
        public static readonly AlphanumComparatorFast Default = new AlphanumComparatorFast();

        public int Compare(object x, object y)
        {
            string a = x as string, b = y as string;
            if (a == null || b == null)
                return Comparer.Default.Compare(x, y);

            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int startA = i, startB = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    // Without leading zeros the longer run is the larger number.
                    string numberA = a.Substring(startA, i - startA).TrimStart('0'), numberB = b.Substring(startB, j - startB).TrimStart('0');
                    int result = numberA.Length != numberB.Length ? numberA.Length.CompareTo(numberB.Length) : string.CompareOrdinal(numberA, numberB);
                    if (result != 0) return result;
                }
                else
                {
                    int result = a[i].CompareTo(b[j]);
                    if (result != 0) return result;
                    i++;
                    j++;
                }
            }
            return (a.Length - i).CompareTo(b.Length - j);
        }
    }
}
