using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Collection, which represents all the ColumnFilters i.e.
    /// Manager of all Column filters for a WebDataGrid.
    /// </summary>
    public class ColumnFilters : ObjectCollection
	{
		#region Member Variables
		/// <summary>
		/// The grid this collection is associated with
		/// </summary>
		private WebDataGrid _grid;
		#endregion //Member Variables
        #region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="grid">The WebDataGrid to assign to this collection</param>
		public ColumnFilters(WebDataGrid grid)
		{
			_grid = grid;	
		}

        #endregion //Constructors

        #region Public Methods

        /// <summary>
        /// <see cref="ObjectCollection.CreateCollectionObject"/>
        /// </summary>
		protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            // objectType is ignored; this always creates a ColumnFilter tied to this collection's
            // grid.
            return new ColumnFilter(_grid);
        }

		/// <summary>
		/// Adds a ColumnFilter to the collection using its ColumnKey as the Key.  If a filter already exists for that column, the old one is removed first.
		/// </summary>
		/// <param name="item"></param>
        public void Add(ColumnFilter item)
        {
			// Any filter with the same ColumnKey is removed first, so the collection holds at most
			// one filter per key. Keys are compared case-sensitively.
			this.DeleteColumnFilterIfExists(item);

            InternalAdd(item);

			// When tracking, the collection is marked dirty so the new item is persisted with the
			// rest.
			if (((IStateManager)this).IsTrackingViewState)
			{
				this.SetDirty();		
			}
        }

		/// <summary>
		/// <see cref="System.Collections.Generic.List.IndexOf"/>
		/// </summary>
		/// <param name="item"></param>
        public int IndexOf(ColumnFilter item)
        {
            return base.IndexOf(item);
        }

		/// <summary>
		/// Returns a ColumnFilter with a ColumnKey that mees the key string or null reference if no such filter exists in the collection.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public ColumnFilter GetFilter(string key)
		{
			foreach (ColumnFilter filter in this.List)
			{
                // This is an ordinal, case-sensitive match: "Name" and "name" are different
                // filters.
                if (string.Equals(filter.ColumnKey, key))
				{
					return filter;
				}
			}
			return null;
		}

        /// <summary>
        /// <see cref="System.Collections.Generic.List.Insert"/>
        /// </summary>
        public void Insert(int index, ColumnFilter item)
        {
			// The duplicate is removed before inserting. If it sat before index, later items shift
			// down one before the insert.
			DeleteColumnFilterIfExists(item);
            base.InternalInsert( index, item );

			if (((IStateManager)this).IsTrackingViewState)
			{
				this.SetDirty();
			}
        }

        /// <summary>
        /// <see cref="System.Collections.Generic.List.Contains"/>
        /// </summary>
        public bool Contains(ColumnFilter item)
        {
            return base.Contains(item);
        }

		/// <summary>
		/// <see cref="System.Collections.Generic.List.Contains"/>
		/// </summary>
		public bool Contains(string key)
		{
			foreach (ColumnFilter filter in this.List)
			{
				if (string.Equals(filter.ColumnKey, key))
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// <see cref="System.Collections.Generic.List.Remove"/>
        /// </summary>
        /// <param name="item"></param>
        public void Remove(ColumnFilter item)
        {
            InternalRemove(item);
        }

        #endregion //Public Methods

        #region Public Properties

        /// <summary>
        /// Indexer to return elements from the collection.
        /// </summary>
        /// <param name="index">The index of the ColumnFilter to return</param>
        public ColumnFilter this[int index]
        {
            get { return (ColumnFilter)this.List[index]; }
            // Assigning by index skips the duplicate-key removal that Add and Insert perform.
            set { this.List[index] = value; }
        }

		/// <summary>
		/// Indexer to return elements ColumnFilter with the specified column key.
		/// </summary>
		/// <param name="columnKey">The column key of the ColumnFilter to retrieve</param>
		/// <returns>The ColumnFilter with the given column key</returns>
		public ColumnFilter this[string columnKey]
		{
			get { return this.GetFilter(columnKey); }
		}


		/// <summary>
		/// Gets or sets the grid to which this collection is bound
		/// </summary>
		protected internal WebDataGrid Grid { get { return _grid; } set { _grid = value; } }

        #endregion //Public Properties

        #region Private Methods

		private void DeleteColumnFilterIfExists(ColumnFilter item)
		{
			ColumnFilter exist = GetFilter(item.ColumnKey);
			if (exist != null)
			{
				// Goes through Remove, so removal follows the same path as a caller's Remove.
				this.Remove(exist);
			}
		}

        #endregion //Private Methods
    }

    /// <summary>
    /// The column editing settings object for columns that enable editing
    /// </summary>
    public class ColumnFilteringSetting : ColumnEditSetting
	{
		#region Member Variables
		private const string FILTERSETTINGSDISABLEDCSSCLASS = "P0";

		private string _beforeFilterAppliedImageUrl;
		private string _beforeFilterAppliedAltText;
		private string _afterFilterAppliedImageUrl;
        #endregion //Member Variables

        #region Constructors

        /// <summary>
        /// Constructor - called when used inside a control designer.
        /// </summary>
        public ColumnFilteringSetting()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="grid">The WebDataGrid to assign to this collection</param>
        public ColumnFilteringSetting(WebDataGrid grid)
            : base(grid)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="grid">The grid that contains the column with this editor.</param>
        /// <param name="columnKey">Specifies the column key of the column to which the ColumnFilter should be applied.</param>
        public ColumnFilteringSetting(WebDataGrid grid, string columnKey)
            : base(grid)
		{
			this.ColumnKey = columnKey;
        }
        #endregion //Constructors

        #region Public Properties

		/// <summary>
		/// Returns/Sets a value that determines whether filtering is enabled on the column.  If enabled, the filter button is displayed in the column's headers
		/// </summary>
		[LocalizedDescription("LD_P_CFS_Enabled")]
		[DefaultValue(true)]
		public bool Enabled
		{
			// Enabled has no storage of its own. It is the inverse of ReadOnly, so setting either
			// one changes both.
			get { return !this.ReadOnly; }
			set { this.ReadOnly = !value; }
		}

        /// <summary>
        /// Returns/Sets whether filtering is disabled on the column; the inverse of Enabled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [LocalizedDescription("LD_P_ReadOnly")]
        public override bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                base.ReadOnly = value;
            }
        }

        /// <summary>
        /// Defines the name of the image that is displayed in the button that is shown when there is NO filter applied.  
        /// </summary>
        [LocalizedDescription("LD_P_BeforeFilterAppliedImageUrl")]
		[DefaultValue("igg_Filter.gif")]
		[NotifyParentProperty(true)]
		public string BeforeFilterAppliedImageUrl
		{
			get
			{
				if (_beforeFilterAppliedImageUrl == null || _beforeFilterAppliedImageUrl.Length < 0)
				{
					_beforeFilterAppliedImageUrl = "igg_Filter.gif";
				}
				return _beforeFilterAppliedImageUrl;
			}
			set
			{
				_beforeFilterAppliedImageUrl = value;
			}
		}

        /// <summary>
        /// Defines the alt text used by the button that is shown when filtering has yet to be applied to the column. 
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_BeforeFilterAppliedAltText")]        
        [DefaultValue("Filter Not Applied")]
		public string BeforeFilterAppliedAltText
		{
			get
			{
				if (_beforeFilterAppliedAltText == null || _beforeFilterAppliedAltText.Length < 0)
				{
					// Falls back to a localized resource string rather than a fixed literal.
					_beforeFilterAppliedAltText = SR.GetString("LD_P_FilterNotAppToolTip");// "Filter Not Applied";
				}
				return _beforeFilterAppliedAltText;
			}
			set
			{
				_beforeFilterAppliedAltText = value;
			}
		}
		
        /// <summary>
        /// Defines the name of the image that is displayed in the button that is shown when filtering HAS been applied to the column. 
        /// </summary>
        [NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_AfterFilterAppliedImageUrl")]    
        [DefaultValue("igg_FilterApplied.gif")]		
		public string AfterFilterAppliedImageUrl
		{
			get
			{
				if (_afterFilterAppliedImageUrl == null || _afterFilterAppliedImageUrl.Length < 0)
				{
					_afterFilterAppliedImageUrl = "igg_FilterApplied.gif";
				}
				return _afterFilterAppliedImageUrl;
			}
			set	{ _afterFilterAppliedImageUrl = value; }
		}

        /// <summary>
        /// CSS class to be applied to filter settings when it is disabled.
        /// </summary>
        [DefaultValue("")]
		[LocalizedDescription("LD_P_CFS_DisabledCssClass")]
		public string DisabledCssClass
		{
            get { return (string)GetValue(FILTERSETTINGSDISABLEDCSSCLASS, ""); }
            set { SetValue(FILTERSETTINGSDISABLEDCSSCLASS, value); }
		}
		#endregion //Public Properties

        #region Base Class Overrides
        /// <summary>
        /// <see cref="ObjectBase.SaveClientProperties"/>
        /// </summary>
		protected override void SaveClientProperties()
        {
			// The enabled flag is sent to the client as "fse" ahead of the base properties.
			WriteClientOnlyProperty("fse", this.Enabled);
			base.SaveClientProperties();
        }
        #endregion //Base Class Overrides  
    }

    /// <summary>
    /// Collection class, that represents the settings for the Filtering UI
    /// </summary>
    public class ColumnFilteringSettings : ColumnSettingCollection
    {
        #region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public ColumnFilteringSettings() : base()
		{
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="grid">The WebDataGrid to assign to this collection</param>
        public ColumnFilteringSettings(WebDataGrid grid)
            : base(grid)
        {
        }

        #endregion //Constructors

        #region Public Methods

        /// <summary>
        /// <see cref="ObjectCollection.CreateCollectionObject"/>
        /// </summary>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            return new ColumnFilteringSetting(Grid);
        }

		/// <summary>
		/// Adds a ColumnFilteringSetting to the collection
		/// </summary>
        /// <param name="item"></param>
		public void Add(ColumnFilteringSetting item)
        {
			// Unlike ColumnFilters.Add, this does not remove an existing setting with the same
			// key.
			InternalAdd(item);

			if (((IStateManager)this).IsTrackingViewState)
			{
                this.SetDirty();		
			}
        }

		/// <summary>
		/// Returns the index of the specified item
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
        public int IndexOf(ColumnFilteringSetting item)
        {
            return base.IndexOf(item);
        }

		/// <summary>
		/// Returns a ColumnFilterSettings object whose ColumnKey matches the specified key, or null if no such setting exists.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public ColumnFilteringSetting GetFilterSettings(string key)
		{
			foreach (ColumnFilteringSetting setting in this.List)
			{
                // Matches keys case-insensitively using the current culture, unlike ColumnFilters,
                // which match case-sensitively.
                if (string.Equals(setting.ColumnKey, key, StringComparison.CurrentCultureIgnoreCase))
				{
					return setting;
				}
			}
			return null;
		}

		/// <summary>
		/// Inserts a ColumnFilterSetting into the collection at the specifed index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
        public void Insert(int index, ColumnFilteringSetting item)
        {
            // Inserts without any duplicate-key check.
            base.InternalInsert(index, item);

			if (((IStateManager)this).IsTrackingViewState)
			{
                this.SetDirty();
			}
        }

        /// <summary>
        /// <see cref="System.Collections.Generic.List.Contains"/>
        /// </summary>
        public bool Contains(ColumnFilteringSetting item)
        {
            return base.Contains(item);
        }

		/// <summary>
		/// Removes the specified ColumnFilteringSetting from the collection
		/// </summary>
		/// <param name="item"></param>
        public void Remove(ColumnFilteringSetting item)
        {
            InternalRemove(item);
        }

        #endregion //Public Methods

        #region Public Properties

		/// <summary>
		/// Returns the ColumnFilteringSetting whose ColumnKey matches the specified key, or null if one doesn't exist
		/// </summary>
		/// <param name="columnKey"></param>
		/// <returns></returns>
        public ColumnFilteringSetting this[string columnKey]
        {
            get { return base[columnKey] as ColumnFilteringSetting; }
        }

		/// <summary>
		/// Retrieves the ColumnFilteringSetting at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public new ColumnFilteringSetting this[int index]
		{
			get { return (ColumnFilteringSetting)this.List[index]; }
			set { this.List[index] = value; }
		}

        #endregion //Public Properties
    }

	/// <summary>
	/// Client side event handlers
	/// </summary>
	public class FilteringClientEvents : EditableClientEvents
	{
		#region Base Overrides

		/// <summary>
		/// specifies the post back action for the client event at the specified index
		/// </summary>
		/// <param name="indexOfClientEventName"></param>
		/// <returns></returns>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
            // DataFiltering always posts back: asynchronously when the grid enables AJAX,
            // otherwise as a full postback.
            if (indexOfClientEventName == DataFilteringID)
			{
				// data filtering always posts back, asynchronously when ajax is enabled.
				if (this.Filtering.Grid.EnableAjax)
				{
					return AutoPostBackFlag.Async;
				}
				return AutoPostBackFlag.On;
			}
			return base.PostBackAction(indexOfClientEventName);

		}

		#endregion //Base Overrides

		#region Member Variables
		/// <summary>
		/// The order of these names matches IDs 5 to 11 below: "DataFiltering" is 5 and
		/// "FilterDropdownHidden" is 11.
		/// </summary>
		private static string[] _namesLocal = new string[] { "DataFiltering", "DataFiltered", "ColumnFilterAdded", "FilterDropdownDisplaying", "FilterDropdownDisplayed", "FilterDropdownHiding", "FilterDropdownHidden" };

		private const int DataFilteringID = 5;
		private const int DataFilteredID = 6;
		private const int ColumnFilterAddedID = 7;
		private const int FilterDropdownDisplayingID = 8;
		private const int FilterDropdownDisplayedID = 9;
		private const int FilterDropdownHidingID = 10;
		private const int FilterDropdownHiddenID = 11;
        /// <summary>
        /// Seven local events. Together with the five IDs below 5, this gives the total of 12
        /// declared below.
        /// </summary>
        private const int NumberOfPropertiesLocal = 7;

		/// <summary>
		/// The number of properties in this object
		/// </summary>
		protected new const int NumberOfProperties = 12;

        #endregion //Member Variables
        #region Private Members
		private Filtering _gridFiltering;

		/// <summary>
		/// Returns the Filtering instance
		/// </summary>
		private Filtering Filtering
		{
			get { return this._gridFiltering; }
		}
		#endregion //Private Members
        #region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">The grid to which these events are assigned</param>
		/// <param name="gridFiltering">The filtering settings of the grid to which these events are assigned.</param>
		/// <param name="trackViewState">Indicates whether viewstate should be tracked</param>
		public FilteringClientEvents(WebDataGrid owner, Filtering gridFiltering, bool trackViewState)
			: base(owner, trackViewState)
        {
            // Appends the local names after the base names, which is why the local IDs start at 5.
            this.AddNames(_namesLocal);
			this._gridFiltering = gridFiltering;
        }
        #endregion //Constructors

        #region Public Properties
        /// <summary>
        /// identifies the javascript function that will be invoked when the grid triggers the client-side event (DataFiltering)
        /// </summary>
		/// <remarks>
		/// <para class="body">Differences between client side <b>OnDataFiltering</b> and client side event <b>DataFiltering</b>: Both the client side OnDataFiltering event as well as
		/// the actual DataFiltering event handler on client <see cref="FilteringClientEvents.DataFiltering" /> can be used to trap the 
		/// execution of the filtering operation. The biggest difference between the two is that 
		/// the OnDataFiltering will NOT work when running under 
		/// <see cref="Infragistics.Web.UI.GridControls.Filtering.AllowAdvancedFiltering">advanced filtering</see> (since
		/// the built in advanced filtering is handled on the server side) but will work fine when running under <see cref="Infragistics.Web.UI.GridControls.Filtering.AllowSimpleFiltering">simple filtering</see>.
		/// The client side event DataFiltering will work fine in both cases.
		/// </para>
		/// </remarks>
        [DefaultValue("")]
        [LocalizedDescription("LD_CV_DataFiltering")]
		[NotifyParentProperty(true)]
		public string DataFiltering
		{
			get
			{
				return this.GetProperty(DataFilteringID);
			}
			set
			{
				this.SetProperty(DataFilteringID, value);
			}
		}

		/// <summary>
		/// identifies the javascript function that will be invoked when the grid triggers the client-side event (DataFiltered)
		/// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_DataFiltered")]
		public string DataFiltered
		{
			get
			{
				return this.GetProperty(DataFilteredID);
			}
			set
			{
				this.SetProperty(DataFilteredID, value);
			}
		}

		/// <summary>
		/// identifies the javascript function that will be invoked when the grid triggers the client-side event (ColumnFilterAdded)
		/// </summary>
		[LocalizedDescription("LD_CV_ColumnFilterAdded")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
		public string ColumnFilterAdded
		{
			get
			{
				return this.GetProperty(ColumnFilterAddedID);
			}
			set
			{
				this.SetProperty(ColumnFilterAddedID, value);
			}
		}

		/// <summary>
		/// identifies the javascript function that will be invoked when the grid triggers the client-side event (FilterDropdownDisplaying)
		/// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_CV_FilterDropdownDisplaying")]
		public string FilterDropdownDisplaying
		{
			get
			{
				return this.GetProperty(FilterDropdownDisplayingID);
			}
			set
			{
				this.SetProperty(FilterDropdownDisplayingID, value);
			}
		}

		/// <summary>
		/// identifies the javascript function that will be invoked when the grid triggers the client-side event (FilterDropdownDisplayed)
		/// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_FilterDropdownDisplayed")]
		public string FilterDropdownDisplayed
		{
			get
			{
				return this.GetProperty(FilterDropdownDisplayedID);
			}
			set
			{
				this.SetProperty(FilterDropdownDisplayedID, value);
			}
		}

		/// <summary>
		/// identifies the javascript function that will be invoked when the grid triggers the client-side event (FilterDropdownHiding)
		/// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_FilterDropdownHiding")]
		public string FilterDropdownHiding
		{
			get
			{
				return this.GetProperty(FilterDropdownHidingID);
			}
			set
			{
				this.SetProperty(FilterDropdownHidingID, value);
			}
		}

		/// <summary>
		/// identifies the javascript function that will be invoked when the grid triggers the client-side event (FilterDropdownHidden)
		/// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_CV_FilterDropdownHidden")]
        [NotifyParentProperty(true)]
		public string FilterDropdownHidden
		{
			get
			{
				return this.GetProperty(FilterDropdownHiddenID);
			}
			set
			{
				this.SetProperty(FilterDropdownHiddenID, value);
			}
		}
        #endregion //Public Properties
    }

	/// <summary>
	/// EventArgs object that gets returned as args property in the Filtering javascript function
	/// </summary>
	/// <remarks>
	/// <para class="body">This event arguments object is serialized into a Javascript object (JSON format) and passed back into the event handler javascript as the <b>args</b> paremater.</para>
	/// </remarks>
	public class FilteringEventArgs : EventArgs
	{
		#region Private Variables
		private ColumnFilters _columnFilters;
		/// <summary>
		/// Defaults to false, so filtering proceeds unless a handler sets Cancel.
		/// </summary>
		private bool _cancel;
		#endregion //Private Variables
		#region Constructor
		/// <summary>
		/// Initilizes new FilteringEventArgs object
		/// </summary>
		/// <param name="columnFilters"></param>
		public FilteringEventArgs(ColumnFilters columnFilters)
		{
			this._columnFilters = columnFilters;
		}
		#endregion //Constructor
		#region Public Properties

		/// <summary>
		/// Gets a list of column filters to be applied 
		/// </summary>
		public ColumnFilters ColumnFilters
		{
			get { return this._columnFilters; }
		}

		/// <summary>
		/// Gets or sets if operation is to be canceled
		/// </summary>
		public bool Cancel
		{
			get { return this._cancel; }
			set { this._cancel = value; }
		}

		#endregion //Public Properties
	}

	/// <summary>
	/// EventArgs object that gets returned as args property in the Filtered javascript function
	/// </summary>
	/// <remarks>
	/// <para class="body">This event arguments object is serialized into a Javascript object (JSON format) and passed back into the event handler javascript as the <b>args</b> paremater.</para>
	/// </remarks>
	public class FilteredEventArgs : EventArgs
    {
        #region Private Variables
        private ColumnFilters _columnFilters;
		#endregion //Private Variables

		#region Constructor
		/// <summary>
		/// Initilizes new FilteredEventArgs object
		/// </summary>
		/// <param name="columnFilters"></param>
        public FilteredEventArgs(ColumnFilters columnFilters)
		{
			this._columnFilters = columnFilters;
		}

    #endregion //Constructor
    #region Public Properties
		/// <summary>
		/// Gets a collection of ColumnFilter objects
		/// </summary>
		public ColumnFilters ColumnFilters
		{
			get { return this._columnFilters; }
		}
		#endregion //Public Properties
    }
}
