namespace Infragistics.Web.UI.GridControls
{
    using System;
    using System.Collections;
    using System.Web.UI;
    using Infragistics.Web.UI.Framework;
    using System.Collections.Generic;
    /// <summary>
    /// <seealso cref="ColumnSettings"/>
    /// </summary>
    public class EditingColumnSettings : ColumnSettingCollection
    {
        /// <summary>
        /// Constructor for the collection of display columns
        /// </summary>
        /// <param name="grid">The owning-<see cref="WebDataGrid"/> object of the collection</param>
        public EditingColumnSettings( WebDataGrid grid )
            : base( grid )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditingColumnSettings"/> class.
        /// </summary>
        public EditingColumnSettings()
            : base( )
        {
        }

        protected internal override ICollectionObject CreateCollectionObject( string objectType )
        {
            return new EditingColumnSetting( this.Grid );
        }

        #region IList<EditingColumnSetting> Members

        /// <summary>
	    /// Adds an item to the <see cref="T:Infragistics.Web.UI.GridControls.EditingColumnSettings"/>.
	    /// </summary>
	    /// <param name="columnEditor">The object to add to the <see cref="T:Infragistics.Web.UI.GridControls.EditingColumnSettings"/>.</param>
        public void Add( EditingColumnSetting columnEditor )
        {
            InternalAdd( columnEditor );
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
        public int IndexOf( EditingColumnSetting item )
        {
            return base.IndexOf( item );
        }

        /// <summary>
        /// Inserts the item at the specified position in the list.
        /// </summary>
        /// <param name="index">The index at which to insert the item.</param>
        /// <param name="item">The item to be inserted.</param>
        public void Insert( int index, EditingColumnSetting item )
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
        public bool Contains( EditingColumnSetting item )
        {
            return base.Contains( item );
        }

        /// <summary>
        /// Removes the specified item from the list.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        public void Remove( EditingColumnSetting item )
        {
            InternalRemove( item );
        }

        /// <summary>
        /// Gets or sets the <see cref="EditingColumnSetting"/> with the specified index.
        /// </summary>
        public new EditingColumnSetting this[ int index ]
        {
            get
            {
                return ( EditingColumnSetting )List[ index ];
            }
            set
            {
                List[ index ] = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="EditingColumnSetting"/>  with the specified key.
        /// </summary>
        public new EditingColumnSetting this[ string columnKey ]
        {
            get
            {
                return base[ columnKey ] as EditingColumnSetting;
            }
        }

        #endregion IList<EditingColumnSetting> Members
    }
}
