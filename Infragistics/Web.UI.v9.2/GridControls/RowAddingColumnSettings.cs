using System;
using System.Collections.Generic;
using System.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Framework;
using System.Drawing.Design;

namespace Infragistics.Web.UI.GridControls 
{
	/// <summary>
	/// Provides a collection of <see cref="RowAddingColumnSetting"/> instances.
	/// </summary>
    public class RowAddingColumnSettings : ColumnSettingCollection
    {
        #region Constructor

        /// <summary>
        ///  Initializes a new instance of the <see cref="RowAddingColumnSettings"/> class.
        /// </summary>
        public RowAddingColumnSettings() : base()
        {
        }


        #endregion //Constructor

		/// <summary>
        /// Initialiazes the columnsetting with the specified grid.
        /// </summary>
        /// <param name="grid"></param>
        public RowAddingColumnSettings(WebDataGrid grid ) : base( grid )
        {
        }


		#region Add

		/// <summary>
		/// Adds a RowAddingColumnSetting and marks the collection as dirty
		/// </summary>
		/// <param name="columnSetting"></param>
		public void Add( RowAddingColumnSetting columnSetting )
		{
			// SetDirty is called only while view state is tracked, so settings added before
			// tracking starts are not marked as changes.
			base.InternalAdd( columnSetting );

			if ( this.IsTrackingViewState )
				this.SetDirty();
		}

		#endregion //Add

		#region IndexOf

		/// <summary>
		/// Returns the index of the items. Returns -1 if not found
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public new int IndexOf( RowAddingColumnSetting item )
		{
			return base.IndexOf( item );
		}

		#endregion //IndexOf

		#region Insert

		/// <summary>
		/// Inserts a RowAddingColumnSetting and marks the collection as dirty
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		public void Insert( int index, RowAddingColumnSetting item )
		{
			base.InternalInsert( index, item );

			if ( this.IsTrackingViewState )
				this.SetDirty();
		}

		#endregion //Insert

		#region Contains

		/// <summary>
		/// Determines whether the collection contains the specified RowAddingColumnSetting
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public new bool Contains( RowAddingColumnSetting item )
		{
			return base.Contains( item );
		}

		#endregion //Contains

		#region Remove

		/// <summary>
		/// Removes the specified RowAddingColumnSetting from the collection
		/// </summary>
		/// <param name="item"></param>
		public new void Remove( RowAddingColumnSetting item )
		{
			this.InternalRemove( item );
		}

		#endregion //Remove
		
		#region this[int].

		/// <summary>
		/// Gets/Sets a specific RowAddingColumnSetting item
		/// </summary>
		/// <remarks>
		/// <p class="body">When the set is used on the collection it will mark the collection as dirty and automatically perform a call to <see cref="SetDirty"/>.</p>
		/// </remarks>
		/// <param name="index">Index of RowAddingColumnSetting</param>
		/// <returns>
		/// Specific RowAddingColumnSetting
		/// </returns>
		public new RowAddingColumnSetting this[ int index ]
		{
			get
			{
				// This is a direct cast, so an item of another type throws InvalidCastException.
				// The string indexer returns null instead.
				return ( RowAddingColumnSetting )this.List[ index ];
			}

			set
			{
				// base class will track changes
				this.List[ index ] = value;
			}

		}

		#endregion //this[int]		

		#region this[string]

		/// <summary>
		/// Gets the RowAddingColumnSetting associated with the specified column key.
		/// </summary>
		/// <param name="columnKey"></param>
		/// <returns></returns>
		public new RowAddingColumnSetting this[ string columnKey ]
		{
			get
			{
				// Null when no setting has this key, or when the setting is not a
				// RowAddingColumnSetting.
				return base[ columnKey ] as RowAddingColumnSetting;
			}
		}

		#endregion //this[string]

		#region Base Overrides

		#region CreateCollectionObject

		/// <summary>
		/// Used by the infrastructure to create an instance of members of this collection.
		/// </summary>
		/// <param name="objectType">Type of object.</param>
		/// <returns>Instance of the type of object specified.</returns>
		protected internal override ICollectionObject CreateCollectionObject( string objectType )
		{
			// objectType is ignored; every item the infrastructure creates is a
			// RowAddingColumnSetting bound to this collection's grid.
			return new RowAddingColumnSetting( this.Grid );
		}

		#endregion //CreateCollectionObject
		

		#endregion //Base Overrides
	}
}
