/*
 * Stores items of type T as dictionaries of identifying values instead of the items themselves,
 * converting through three abstract hooks a subclass supplies: ResolveIDPair turns an item into
 * its dictionary, ResolveItemFromIDPair rebuilds an item from one, and EqualsIDPairs decides
 * whether two dictionaries name the same item. The typed IndexOf, Contains and Remove all go
 * through AdjustedIndexOf, which resolves the item and scans the stored dictionaries in order. The
 * indexer, CopyTo and the enumerator call ResolveItemFromIDPair on every read. The IList members
 * taking object cast to T and forward to the typed members.
 */
namespace Infragistics.Web.UI.GridControls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Infragistics.Web.UI.Framework.Data;


    /// <summary>
    /// Base collection that is stores a collection of items in a single object
    /// and translates objects as they reference indices.
    /// 
    /// This is used to break dependencies on the rendering logic between
    /// the type of collection storing the items (a centralized collection or individual column objects).
    /// 
    /// Thus we can easily swap the source collection used without breaking 
    /// external API's that us it.
    /// </summary>
    public abstract class GridIDPairCollection<T> : IList
    {
        /// <summary>
        /// Walks the collection by position, starting at -1 so that the first MoveNext lands on
        /// index 0.
        /// </summary>
        private struct Enumerator<T> : IEnumerator
        {
            private int _index;
            private GridIDPairCollection<T> _items;

            public Enumerator( GridIDPairCollection<T> items )
            {
                this._items = items;
                this._index = -1;
            }

            #region IEnumerator Members

            public object Current
            {
                get
                {
                    // Reads through the collection's indexer, so each Current call resolves the
                    // item again from its stored pair.
                    return this._items[this._index];
                }
            }

            public bool MoveNext()
            {
                this._index++;
                // Count is read on each call, so adding or removing entries during a walk changes
                // where it stops.
                return this._index < this._items.Count;
            }

            public void Reset()
            {
                this._index = -1;
            }

            #endregion
        }

        #region Members

        private WebDataGrid _grid;
        /// <summary>
        /// One dictionary per stored item; a position in this list is the item's index in the
        /// collection.
        /// </summary>
        private List<Dictionary<string, object>> _idPairs;

        #endregion

        #region Constructors

        public GridIDPairCollection( WebDataGrid grid )
        {
            this._grid = grid;
            this._idPairs = new List<Dictionary<string, object>>();
        }

        #endregion

        #region Properties

        protected WebDataGrid Grid
        {
            get
            {
                return this._grid;
            }
        }

        #endregion

        #region Methods

        #region Public
        /// <summary>
        /// Null items are ignored, and an item whose pair EqualsIDPairs already matches is not
        /// added again, so adding a duplicate does nothing.
        /// </summary>
        public void Add( T item )
        {
            if ( item == null )
            {
                return;
            }
            int index = IndexOf( item );
            if ( index == -1 )
            {
                this._idPairs.Add( this.ResolveIDPair( item ) );
            }
        }

        /// <summary>
        /// Uses List.Contains, which compares dictionaries by their default equality rather than by
        /// EqualsIDPairs, so a distinct dictionary holding the same values is still appended.
        /// </summary>
        internal void Add( Dictionary<string, object> idPair )
        {
            if ( this._idPairs.Contains( idPair ) == false )
            {
                this._idPairs.Add( idPair );
            }
        }

        public int IndexOf( T item )
        {
            return this.AdjustedIndexOf( item );
        }

        /// <summary>
        /// Unlike Add, performs no null or duplicate check and stores whatever ResolveIDPair
        /// returns.
        /// </summary>
        public void Insert( int index, T item )
        {
            this._idPairs.Insert( index, this.ResolveIDPair( item ) );
        }

        public bool Contains( T item )
        {
            return this.AdjustedIndexOf( item ) > -1;
        }

        public void Remove( T item )
        {
            int index = this.AdjustedIndexOf( item );

            if ( index > -1 )
            {
                this.RemoveAt( index );
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Gives -1 when the item resolves to no pair; otherwise gives the position of the first
        /// stored pair that EqualsIDPairs matches.
        /// </summary>
        private int AdjustedIndexOf( T item )
        {
            Dictionary<string, object> idPair = this.ResolveIDPair( item );
            if ( idPair == null )
            {
                return -1;
            }

            foreach ( Dictionary<string, object> candidate in this._idPairs )
            {
                if ( this.EqualsIDPairs( candidate, idPair ) )
                {
                    return this._idPairs.IndexOf( candidate );
                }
            }

            return -1;
        }

        /// <summary>
        /// Two null arrays count as equal; a null paired with a non-null array, or arrays of
        /// different lengths, do not. Elements are compared in pairs with DataBot.Compare, and the
        /// loop stops at the first nonzero result, so i reaches Length only when every pair
        /// matched. For {1, "a"} and {1, "b"} the loop stops at i = 1 and the method returns false.
        /// </summary>
        protected bool AreKeysEqual( object[] key1, object[] key2 )
        {
            if ( key1 == null && key2 == null )
            {
                return true;
            }
            if ( key1 != null && key2 != null && key1.Length == key2.Length )
            {
                int i = 0;
                for ( ; i < key1.Length; i++ )
                {
                    try
                    {
                        if ( DataBot.Compare( key1[ i ], key2[ i ] ) != 0 )
                        {
                            break;
                        }
                    }
                    catch ( InvalidCastException )
                    {
                        // Values of types that cannot be compared with each other make the keys
                        // unequal instead of raising the exception.
                        return false;
                    }
                }
                if ( i == key1.Length )
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Abstract
        protected abstract Dictionary<string, object> ResolveIDPair( T item );

        protected abstract T ResolveItemFromIDPair( Dictionary<string, object> idPair );

        protected abstract bool EqualsIDPairs( Dictionary<string, object> itemA, Dictionary<string, object> itemB );
        #endregion
        #endregion

        #region ICollectionObject Members

        public T this[ int index ]
        {
            get
            {
                return this.ResolveItemFromIDPair( this._idPairs[ index ] );
            }
            set
            {
                this._idPairs[ index ] = this.ResolveIDPair( value );
            }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// Returns the position found after adding, which for a duplicate is the position of the
        /// entry already stored; a value that is not a T makes the cast throw.
        /// </summary>
        public int Add( object value )
        {
            this.Add( ( T )value );
            return IndexOf( ( T )value );
        }

        public void Clear()
        {
            this._idPairs.Clear();
        }

        public bool Contains( object value )
        {
            return Contains( ( T )value );
        }

        public int IndexOf( object value )
        {
            return IndexOf( ( T )value );
        }

        public void Insert( int index, object value )
        {
            this.Insert( index, ( T )value );
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public void Remove( object value )
        {
            this.Remove( ( T )value );
        }

        /// <summary>
        /// Removes by position directly and does not resolve the item.
        /// </summary>
        public void RemoveAt( int index )
        {
            this._idPairs.RemoveAt( index );
        }

        object IList.this[ int index ]
        {
            get
            {
                return this[ index ];
            }
            set
            {
                this[ index ] = ( T )value;
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Writes the resolved items into array starting at index; the array needs room for Count
        /// slots from there, or SetValue throws.
        /// </summary>
        public void CopyTo( Array array, int index )
        {
            for ( int i = 0; i < this._idPairs.Count; i++ )
            {
                array.SetValue( this[ i ], index + i );
            }
        }

        public int Count
        {
            get
            {
                return _idPairs.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Each call gets a new enumerator positioned before the first item.
            return new Enumerator<T>( this );
        }
        #endregion
    }
}
