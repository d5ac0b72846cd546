namespace Infragistics.Web.UI.GridControls
{
    using System;
    using System.Collections;
    using System.Web.UI;
    using Infragistics.Web.UI.Framework;
    using System.Collections.Generic;


    /// <summary>
    /// Collection of <see cref="SortingColumnSetting"/> objects
    /// </summary>
    public class SortingColumnSettings : ColumnSettingCollection
    {
        #region Methods

        #region IList<SortingColumnSetting> Members

        /// <summary>
		/// Adds an item to the <see cref="T:Infragistics.Web.UI.GridControls.SortingColumnSettings"/>.
		/// </summary>
		/// <param name="columnSetting">The object to add to the <see cref="T:Infragistics.Web.UI.GridControls.SortingColumnSettings"/>.</param>
        public void Add( SortingColumnSetting columnSetting )
        {
            InternalAdd( columnSetting );

            if ( ( ( IStateManager )this ).IsTrackingViewState )
            {
                SetDirty();
            }
        }

        /// <summary>
        /// Determines the index of the item in the list.
        /// </summary>
        /// <param name="item">The item to be located.</param>
        /// <returns>
        /// The index of the item.
        /// </returns>
        public int IndexOf( SortingColumnSetting item )
        {
            return base.IndexOf( item );
        }

        /// <summary>
        /// Inserts the item at the specified position in the list.
        /// </summary>
        /// <param name="index">The index at which to insert the item.</param>
        /// <param name="item">The item to be inserted.</param>
        public void Insert( int index, SortingColumnSetting item )
        {
            base.InternalInsert( index, item );

            if ( ( ( IStateManager )this ).IsTrackingViewState )
            {
                SetDirty();
            }
        }

        /// <summary>
        /// Determines whether the list contains the specified item.
        /// </summary>
        /// <param name="item">The item to locate.</param>
        /// <returns>
        /// <see langword="true"/> if the list contains the specified value; otherwise, <see langword="false"/>.
        /// </returns>
        public bool Contains( SortingColumnSetting item )
        {
            return base.Contains( item );
        }

        /// <summary>
        /// Removes the specified item from the list.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        public void Remove( SortingColumnSetting item )
        {
            InternalRemove( item );
        }

        /// <summary>
        /// Gets or sets the <see cref="SortingColumnSetting"/> with the specified index.
        /// </summary>
        public new SortingColumnSetting this[ int index ]
        {
            get
            {
                return ( SortingColumnSetting )List[ index ];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="SortingColumnSetting"/>  with the specified key.
        /// </summary>
        public new SortingColumnSetting this[ string columnKey ]
        {
            get
            {
                return base[ columnKey ] as SortingColumnSetting;
            }
        }

        #endregion

        #region CollectionObject factory Methods

        protected internal override Framework.ICollectionObject CreateCollectionObject( string objectType )
        {
            return new SortingColumnSetting( this.Grid );
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the collection of sorting column settings
        /// </summary>
        /// <param name="grid">The owning-<see cref="WebDataGrid"/> object of the collection</param>
        public SortingColumnSettings( WebDataGrid grid )
            : base( grid )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortingColumnSettings"/> class.
        /// </summary>
        public SortingColumnSettings()
            : base()
        {
        }
        #endregion

        #endregion




    }
}
