/*
 * Converts values as the standard double converter does, except that a string holding no digit at
 * all, including an empty one, is first replaced by "NaN" before the base conversion runs.
 */
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Web.UI.EditorControls
{
    internal class StringDoubleConverter :  DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // old behavior supported to prevent throwing a conversion exception for empty/non-target strings.
                int lastIndex = ((string)value).Length;
                // The backwards scan stops at the last digit; with none, the post-decrement leaves
                // -1, e.g. "ab" checks indexes 1, 0 and ends at -1.
                while (lastIndex-- > 0)
                {
                    if (char.IsDigit((string)value, lastIndex))
                    {
                        break;
                    }
                }

                if (lastIndex < 0)
                {
                    value = "NaN";
                }
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
