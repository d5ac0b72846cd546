/*
 * Public wrapper over NameObjectCollectionBase that maps string keys to object values. It serves
 * as the noc store of ActionItemList. The base default constructor compares keys
 * case-insensitively.
 */
using System.Collections.Specialized;

namespace CreateDB
{
    public class NameObjectCollection : NameObjectCollectionBase
    {
        public NameObjectCollection()
            : base()
        {
            // this is intentionally blank
        }

        public object this[int index]
        {
            get
            {
                return BaseGet(index);
            }
            set
            {
                BaseSet(index, value);
            }
        }

        /// <summary>
        /// Getting a missing key returns null. Setting a missing key adds it, and setting an
        /// existing key replaces the first entry with that key.
        /// </summary>
        public object this[string key]
        {
            get
            {
                return BaseGet(key);
            }
            set
            {
                BaseSet(key, value);
            }
        }

        public string[] AllKeys
        {
            get
            {
                return BaseGetAllKeys();
            }
        }

        public object[] AllValues
        {
            get
            {
                return BaseGetAllValues();
            }
        }

        public string[] AllStringValues
        {
            get
            {
                // Fails if any stored value is not a string; null values are allowed.
                return (string[])BaseGetAllValues(typeof(string));
            }
        }

        public bool HasKeys
        {
            get
            {
                return BaseHasKeys();
            }
        }

        /// <summary>
        /// Duplicate keys are kept as separate entries, and the string indexer then sees only the
        /// first one.
        /// </summary>
        public void Add(string key, object value)
        {
            BaseAdd(key, value);
        }

        /// <summary>
        /// Removes every entry with this key, not just the first.
        /// </summary>
        public void Remove(string key)
        {
            BaseRemove(key);
        }

        public void Remove(int index)
        {
            BaseRemoveAt(index);
        }

        public void Clear()
        {
            BaseClear();
        }
    }
}
