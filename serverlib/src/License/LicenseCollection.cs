using System;
using System.Collections;
using System.Collections.Generic;

namespace serverlib.License
{
    /// <summary>
    /// The licences of the server, in the order they are stored (lic_*, lic_*_1, ...).
    /// </summary>
    public class LicenseCollection : IEnumerable<LicenseEntry>
    {
        private List<LicenseEntry> _items = new List<LicenseEntry>();

        public int Count { get { return _items.Count; } }

        public LicenseEntry this[int index] { get { return _items[index]; } }

        /// <summary>
        /// A licence code may be installed only once.
        /// </summary>
        public void Add(LicenseEntry Entry)
        {
            if (Entry == null) throw new ArgumentNullException("Entry");
            foreach (LicenseEntry le in _items)
                if (string.Compare(le.License, Entry.License, true) == 0)
                    throw new ArgumentException("The license '" + Entry.License + "' is already installed.");
            _items.Add(Entry);
        }

        public void RemoveAt(int index) { _items.RemoveAt(index); }

        public void Clear() { _items.Clear(); }

        public IEnumerator<LicenseEntry> GetEnumerator() { return _items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }
    }
}
