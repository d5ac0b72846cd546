using System;
using System.Collections.Generic;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    #region ColumnResizeSettings

    /// <summary>
    /// The collection object for handeling ColumnResizeSettings 
    /// </summary>
    
    
    public class ColumnResizeSettings : ColumnSettingCollection
    {

        #region Constructor
        /// <param name="grid"></param>
        public ColumnResizeSettings(WebDataGrid grid)
            : base(grid)
        {

        }
        public ColumnResizeSettings()
            : base()
        {

        }
        #endregion // Constructor

        #region Base Class Overrides


        #region StateManagment

        /// <summary>
        /// This method must be overridden by subclasses to map collect specific object Types to WebDataGrid object instances.
        /// </summary>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            // Every deserialized object becomes a ColumnResizeSetting, whatever objectType says.
            return new ColumnResizeSetting(this.Grid);
        }

        #endregion //StateManagment

        #endregion // Base Class Overrides

        #region Public Methods

        #region Add

		/// <summary>
        /// Adds a new ColumnResizeSetting to the collection.
        /// </summary>
      public void Add(ColumnResizeSetting columnResizeSetting)
		{
			this.InternalAdd(columnResizeSetting);
        // Marks the whole collection dirty while tracking so it is saved in full in view state.
        if (this.IsTrackingViewState)
				this.SetDirty();
        }

        #endregion // Add

        #region IndexOf

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        public int IndexOf(ColumnResizeSetting item)
        {
            return base.IndexOf(item);
        }
        #endregion IndexOf

        #region Insert

        /// <summary>
        /// Inserts an ColumnResizeSetting into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The ColumnResizeSettings to insert into the collection.</param>
        public void Insert(int index, ColumnResizeSetting item)
        {
            base.InternalInsert(index, (ICollectionObject)item);
            if (this.IsTrackingViewState)
                this.SetDirty();
        }
        #endregion Insert

        #region Contains

        /// <summary>
        /// Determines whether the ColumnResizeSettings is in the collection.
        /// </summary>
        /// <param name="item">The ColumnResizeSetting to locate in the collection.</param>
        public bool Contains(ColumnResizeSetting item)
        {
            return base.Contains((ColumnSetting)item);
        }
        #endregion // Contains

        #region Remove

        /// <summary>
        /// Removes an ColumnResizeSetting from the collection.
        /// </summary>
        /// <param name="item">The ColumnResizeSetting to remove.</param>
        public void Remove(ColumnResizeSetting item)
        {
            base.InternalRemove(item);
        }

        #endregion // Remove

        #endregion // Public Methods

        #region Public Properties

        #region Indexer

        /// <summary>
        /// Gets the ColumnResizeSetting in the collection at the specified index.
        /// </summary>
        /// <value>The ColumnResizeSetting to get or set in the collection.</value>
        public new ColumnResizeSetting this[int index]
        {
            get { return (ColumnResizeSetting)this.List[index]; }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Gets the ColumnResizeSetting in the collection at the specified key.
        /// </summary>
		/// <value>The ColumnResizeSetting to get or set in the collection.</value>

		public new ColumnResizeSetting this[string columnKey]
        {
            // Returns null when no setting exists for the key; the loaders rely on this to create
            // one.
            get { return base[columnKey] as ColumnResizeSetting; }
        }

        #endregion

        #endregion
    }
    #endregion //ColumnResizeSettings
}
