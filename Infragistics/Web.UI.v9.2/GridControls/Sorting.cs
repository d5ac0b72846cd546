using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebDataInput;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// A <see cref="GridBehavior"/> for sorting
	/// </summary>
	[ LocalizedDisplayName( "BHVR_Sorting" ) ]
	[ LocalizedDescription( "BHVRD_Sorting" ) ]
	public class Sorting : GridBehavior, ISorting, IBehaviorInterface, IColumnSettings, IInheritableBehavior, IHierarchicalBehavior
	{
		#region internal properties and variables

		/// <summary>
		/// These short keys name the stored property slots; changing one breaks values already
		/// persisted under the old key.
		/// </summary>
		private const string ASCENDING_IMAGE_URL_PROP = "GS0";
		private const string DESCENDING_IMAGE_URL_PROP = "GS1";
		private const string SORTINGMODE_PROP = "GS2";
		private const string ENABLE_AJAX_SORTING = "GS3";
		private const string ASCENDING_IMAGE_ALT_PROP = "GS4";
		private const string DESCENDING_IMAGE_ALT_PROP = "GS5";
		private const string ENABLE_INHERITANCE = "GS6";
		internal const string BehaviorName = "Sorting";
		const string AscendingImageUrlDefault = "igg_sortAsc.gif";
		const string DescendingImageUrlDefault = "igg_sortDesc.gif";
		const string AscendingImageAltDefault = "Ascending";
		const string DescendingImageAltDefault = "Descending";
		/// <summary>
		/// The placeholders are extra attributes, image URL and alt text, filled in that order by
		/// the prerender handler.
		/// </summary>
		const string ImageElementFormat = "<img {0} src=\"{1}\" border=\"0\" style=\"margin-left:5px;\" alt=\"{2}\" />";
        /// <summary>
        /// Set once a sort event has been raised and sent to the client as "ics"; nothing shown
        /// resets it.
        /// </summary>
        private bool _isColumnSorted = false;

		GridBehaviorEvents.RenderingContentHandler _gridPreRender;
		GridBehaviorEvents.DataBindingHandler _dataBinding;
		GridBehaviorEvents.DataBoundHandler _dataBound;

		DataSourceObjectView _dataView;

		SortedColumnInfoCollection _sortedColumns;
		ColumnSettingCollection _columnSettings;

		#endregion

		#region Ctor

		/// <summary>
		/// Default constructor
		/// </summary>
		public Sorting()
		{
		}

		#endregion

		#region Base overrides

		#region Protected
		
		/// <summary>
		/// Overriden. Returns the number of properties in this behavior.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// Counts only the numbered slots; slot 1 holds the client sort state written in
				// SaveClientProperties.
				return 2;
			}
		}

		/// <summary>
		/// Overridden. Returns whether this behavior requires to be databound. 
		/// </summary>
		protected override bool RequiresDataBinding
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Overridden. Initializes the behavior.
		/// </summary>
		protected override void OnLoad()
		{
			// Each handler is attached once, so a second load does not subscribe it twice.
			if(this._gridPreRender == null)
			{
				this._gridPreRender = new GridBehaviorEvents.RenderingContentHandler( this.BehaviorEvents_PreRender );
				this.Grid.BehaviorEvents.RenderingContent += _gridPreRender;
			}

			if (this._dataBinding == null)
			{
				this._dataBinding = new GridBehaviorEvents.DataBindingHandler(this.DataBinding);
				this.Grid.BehaviorEvents.DataBinding += _dataBinding;
			}
			// OnUnload does not detach this handler, and the handler itself does nothing.
			if (this._dataBound == null)
			{
				this._dataBound = new GridBehaviorEvents.DataBoundHandler(this.BehaviorEvents_DataBound);
				this.Grid.BehaviorEvents.DataBound += _dataBound;
			}
		}

		private void BehaviorEvents_PreRender( object sender )
		{
			// Columns with direction None get no image, and any postText already set on them stays
			// as it was.
			foreach ( SortedColumnInfo column in this.SortedColumns )
			{
				if ( column.SortDirection != SortDirection.None )
				{
					// Computed per sorted column, so each header icon carries its own attribute
					// string.
					string tagAttributes = this.Grid.RunBot.GetXAttributeString( "img", "1" );
					
					string sortImageUrl;

					string sortImageAlt;
					if ( column.SortDirection == SortDirection.Ascending )
					{
						sortImageUrl = this.AscendingImageResolved;
						sortImageAlt = this.AscendingImageAltText;
					}
					else
					{
						sortImageUrl = this.DescendingImageResolved;
						sortImageAlt = this.DescendingImageAltText;
					}

					string sortImageElement = string.Format( ImageElementFormat, tagAttributes, sortImageUrl, sortImageAlt ); 
					
					// The icon is written as text after the caption, so a column sorted both
					// before and after a change shows only the latest direction.
					column.Column.HeaderCaption.XmlAttributes[ "postText" ] = sortImageElement;
				}
			}
		}

		/// <summary>
		/// Overridden. 
		/// </summary>
		/// <param name="scriptReferences"></param>		
		
		protected override void RegisterScripts(List<System.Web.UI.ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);

            var sortFile = new ScriptReference();

            sortFile.Assembly = this.GetType().Assembly.FullName;
            // Debug builds load the readable script and other builds the compact one, so both
            // resources must exist in the assembly.
            sortFile.Name = FrameworkAssemblyRef.IsDebug 
                ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridSorting.js"
                : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridSorting.js";
            
            scriptReferences.Add(sortFile);

		}

		private void DataBinding(object sender, EventArgs e)
		{
            //Sorting a paged child grid requires data key fields
            if (this.Grid != null
                && this.Grid.GetType() == typeof(ContainerGrid)
                && string.IsNullOrEmpty(this.Grid.DataKeyFields)
                && this.Grid.Behaviors.Paging != null
                && this.Grid.Behaviors.Paging.Enabled)
            {
                // A child ContainerGrid with paging on cannot be sorted without DataKeyFields set,
                // so binding stops here rather than returning the wrong page.
                throw new Exception(SR.GetString("LD_WHDG_SortingPagingKeysException"));
            }

			// Pushes the current expression, such as "Name,Age DESC", to the data source just
			// before it binds.
			DataView.OwnerDataSource.Sort = Sort;
		}

		private void BehaviorEvents_DataBound( object sender, EventArgs e )
		{
		}

		/// <summary>
		/// Overridden. Called when the behavior is unloaded.
		/// </summary>
		protected override void OnUnload()
		{
			if ( this._gridPreRender != null )
			{
				// Detaches only the handlers this behavior attached; a null check keeps a second
				// unload harmless.
				this.Grid.BehaviorEvents.RenderingContent -= _gridPreRender;
				this._gridPreRender = null;
 			}

			if (this._dataBinding != null)
			{
				this.Grid.BehaviorEvents.DataBinding -= _dataBinding;
				this._dataBinding = null;
			}
		}

		/// <summary>
		/// Overridden. Raises the callback event.
		/// </summary>
		/// <param name="actionType"></param>
		/// <param name="id"></param>
		/// <param name="value"></param>
		/// <param name="tag"></param>		
		protected override void OnAction( string actionType, object id, object value, object tag )
		{			
			base.OnAction( actionType, id, value, tag );

			if (actionType == "Sort")
			{
				// Each element is a dictionary with an "id" dictionary and a "sortDirection"; a
				// non-array value leaves the list cleared.
				object[] sortState = value as object[];
				this.SortedColumns.Clear();
				if (sortState != null && sortState.Length > 0)
				{
					for (int i = 0; i < sortState.Length; i++)
					{
						Dictionary<string, object> state = sortState[i] as Dictionary<string, object>;
						// An element that is not a dictionary throws here; one without a usable id
						// is skipped.
						Dictionary<string, object> ids = state["id"] as Dictionary<string, object>;
						if (ids != null)
						{
							IDPair colId = new IDPair(ids);
							SortDirection sortDirection = (SortDirection)state["sortDirection"];
							// The collection ignores a second entry for a key already present, so
							// the first direction sent wins.
							this.SortedColumns.Add(new SortedColumnInfo(this.Grid.Fields, colId, sortDirection));
						}
					}
                    //Discard the local copy of the data source, since it will be sorted again
                    if (this.Grid.EnableDataViewState)
                    {
                        this.Grid.InvalidateDataSource();
                    }
                    // Saved right away so a following postback restores this sort even if
                    // SaveViewState keeps nothing.
                    ViewState["SortExpression"] = Sort; //preserve the sorting state correctly
					this.Grid.ResetToDefault();
					this.Grid.RequireRecordsClear = true;
					this.Grid.RequireDataBinding(true);
				}
                // The last column in the received order is the one reported as just sorted; an
                // empty state reports null.
                ControlDataField lastSortedColumn = null;
                if (this.SortedColumns.Count > 0)
                {
                    lastSortedColumn = this.SortedColumns[this.SortedColumns.Count - 1].Column;
                }
                // Raised even when the state is empty, in which case only clearing a previous sort
                // above requested a rebind.
                OnColumnSorted(lastSortedColumn);

				//existing selections are no longer valid after sorting
				ClearSelection();
			}
			else
			{
				// Clear follows the same path as Sort with an empty list, but raises no
				// ColumnSorted event.
				if (actionType == "Clear")
				{
					this.SortedColumns.Clear();
                    if (this.Grid.EnableDataViewState)
                    {
                        this.Grid.InvalidateDataSource();
                    }
                    ViewState["SortExpression"] = Sort; //preserve the sorting state correctly
					this.Grid.ResetToDefault();
					this.Grid.RequireRecordsClear = true;
					this.Grid.RequireDataBinding(true);

					//existing selections are no longer valid after sorting
					ClearSelection();
				}
			}
		}
        /// <summary>
        /// Clears all selections from the loaded behaviors.
        /// </summary>
        protected void ClearSelection() 
        {
            // Only behaviors implementing ISelectionBehavior are touched; column selections are
            // left as they are.
            foreach(var gridBehavior in Grid.Behaviors)		 
                if ( gridBehavior is ISelectionBehavior)
                {
                    ((ISelectionBehavior)gridBehavior).SelectedCells.Clear();
                    ((ISelectionBehavior)gridBehavior).SelectedRows.Clear(); 
                }
        }
		/// <summary>
		/// Overridden. Called when the callback object is created allowing the implementor to register objects for async use.
		/// </summary>
		/// <param name="callbackObject"></param>		
		protected override void OnCallbackCreated(CallbackObject callbackObject)
		{
			base.OnCallbackCreated(callbackObject);
			
			// Sorting changes every row, so an async callback must re-render the whole grid.
			this.Grid.RequestFullAsyncRender();
		}
		#endregion //Protected
		#endregion //Base overrides

		#region Public

		/// <summary>
		/// Overriden. Returns the name of the behavior
		/// </summary>
		public override string Name
		{
			get
			{
				return BehaviorName;
			}
		}

		private DataSourceObjectView DataView
		{
			get
			{
				// The view is fetched once and cached; while there is no grid, null is returned
				// and nothing is cached.
				if (this._dataView == null)
				{
					if (this.Grid == null)
					{
						return null;
					}
					this._dataView = this.Grid.GetDataView();
				}
				return this._dataView;
			}
		}

		/// <summary>
		/// Returns the SortingColumnSettings associated with the Sorting behavior
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_SortingColumnSettings")]
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public SortingColumnSettings ColumnSettings
		{
			get { return ((IColumnSettings)this).ColumnSettings as SortingColumnSettings; }
		}

		/// <summary>
		/// Returns a collection of SortedColumnInfo objects representing the columns being sorted
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SortedColumnInfoCollection SortedColumns
		{
			get 
			{
				// Created on first use with the grid present at that moment, so later calls share
				// that grid.
				if (this._sortedColumns == null)
					this._sortedColumns = new SortedColumnInfoCollection(this.Grid);
				return this._sortedColumns;
			}
		}

		/// <summary>
		/// Gets a list of comma delimited condition expressions that indicate the sorted columns
		/// </summary>
		/// <value>A String containing a list of sorted columns</value>
		[DefaultValue("")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Sort
		{
			get 
            {
                #region StringBuilder code
                StringBuilder sortExpression = new StringBuilder(128);
				// Entries with direction None are left out of the expression; ascending adds no
				// suffix.
				for (int i = 0; i < this.SortedColumns.Count; i++)
				{
					if (this.SortedColumns[i].SortDirection != SortDirection.None)
					{
						if (sortExpression.Length > 0)
						{
							sortExpression.Append(",");
						}
						ControlDataField column;
						// Uses Fields when it holds any entries and falls back to Columns
						// otherwise.
						if (Grid.Fields != null && Grid.Fields.Count > 0)
						{
							column = Grid.Fields.FromKey(this.SortedColumns[i].ColumnKey);
						}
						else
						{
							column = Grid.Columns.FromKey(this.SortedColumns[i].ColumnKey);
						}
						// Bound fields sort by their data field name, so key "C1" bound to "Price"
						// gives "Price DESC"; others use the key itself.
						if (column != null &&
							column is BoundDataField)
						{
							sortExpression.Append(((BoundDataField)column).DataFieldName);
						}
						else
						{
							sortExpression.Append(this.SortedColumns[i].ColumnKey);
						}
						if (this.SortedColumns[i].SortDirection == SortDirection.Descending)
						{
							sortExpression.Append(" DESC");
						}
					}
				}
				return sortExpression.ToString();
                #endregion StringBuilder code
			}
			set 
			{
                #region SortExpression code
                this.ParseSortExpression(value);
                #endregion SortExpression code
			}
		}

        #region SortExpression code
        private void ParseSortExpression( string sortExpression )
        {
            // Setting any value, even an empty one, first clears every existing sort.
            this.SortedColumns.Clear();
            if ( string.IsNullOrEmpty( sortExpression ) )
            {
                return;
            }
            // Commas always split, so a field name that contains a comma cannot be parsed back.
            string[] cols = sortExpression.Split( ',' );
            for ( int i = 0; i < cols.Length; i++ )
            {
                SortDirection sortDirection = SortDirection.Ascending;
                string colName = cols[i].Trim( );
                // The suffix match ignores case; " DESC" is five characters, so "Age desc" becomes
                // "Age". Any other suffix is kept in the name as ascending.
                if ( colName.EndsWith( " DESC", StringComparison.InvariantCultureIgnoreCase ) )
                {
                    sortDirection = SortDirection.Descending;
                    colName = colName.Substring( 0, colName.Length - 5 );
                }
                // Entries built here have index -1 and the expression text as key, so a data field
                // name that differs from the column key may resolve to no column.
                this.SortedColumns.Add( 
                        new SortedColumnInfo( 
                            this.Grid.Fields,
                            new IDPair( new object[] { colName }, -1 ), 
                            sortDirection ) );
            }
        }
        #endregion SortExpression code
		/// <summary>
		/// Gets or sets the ascending image URL
		/// </summary>
		[LocalizedDescription("LD_WDG_S_P_AscendingImageUrl")]
		[UrlProperty]
		[Editor("Infragistics.Web.UI.Design.GridBehaviorUrlEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue("")]
		public string AscendingImageUrl
		{
			get
			{
				return this.GetValue(ASCENDING_IMAGE_URL_PROP, string.Empty);
			}
			set
			{
				this.SetValue(ASCENDING_IMAGE_URL_PROP, value);
			}
		}

		private string AscendingImageResolved
		{
			get
			{
				string url = this.AscendingImageUrl;
				// An empty setting falls back to the built-in image name before resolving.
				if (url.Length == 0)
				{
					url = AscendingImageUrlDefault;
				}
				// Needs Grid.Page, so this is valid only while the grid sits on a page.
				return this.Grid.Page.ResolveClientUrl(
							this.Grid.RunBot.StyleBot.ResolveImageUrl(url));
			}
		}

		/// <summary>
		/// Gets or sets the descending image url
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_WDG_S_P_DescendingImageUrl")]
		[UrlProperty]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[Editor("Infragistics.Web.UI.Design.GridBehaviorUrlEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DescendingImageUrl
		{
			get
			{
				return this.GetValue(DESCENDING_IMAGE_URL_PROP, string.Empty);
			}
			set
			{
				this.SetValue(DESCENDING_IMAGE_URL_PROP, value);
			}
		}

		private string DescendingImageResolved
		{
			get
			{
				string url = this.DescendingImageUrl;
				if (url.Length == 0)
				{
					url = DescendingImageUrlDefault;
				}
				return this.Grid.Page.ResolveClientUrl(
							this.Grid.RunBot.StyleBot.ResolveImageUrl(url));
			}
		}

		/// <summary>
		/// Gets or sets the alt text for the ascending image.
		/// This value will also be used for the image tooltip.
		/// </summary>
		[LocalizedDescription("LD_WDG_S_P_AscendingImageAltText")]
		[DefaultValue(AscendingImageAltDefault)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		public string AscendingImageAltText
		{
			// If nothing is set, the default comes from the localized string, not from the
			// DefaultValue constant.
			get { return this.GetValue(ASCENDING_IMAGE_ALT_PROP, SR.GetString("LD_WDG_S_P_AscendingImageToolTip")); }
			set { this.SetValue(ASCENDING_IMAGE_ALT_PROP, value); }
		}
		/// <summary>
		/// Gets or sets the alt text for the descending image.
		/// This value will also be used for the image tooltip.
		/// </summary>
		[DefaultValue(DescendingImageAltDefault)]
		[LocalizedDescription("LD_WDG_S_P_DescendingImageAltText")]
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		public string DescendingImageAltText
		{
			get { return this.GetValue(DESCENDING_IMAGE_ALT_PROP, SR.GetString("LD_WDG_S_P_DescendingImageToolTip")); }
			set { this.SetValue(DESCENDING_IMAGE_ALT_PROP, value); }
		}

		/// <summary>
		/// Gets or sets the sorting mode
		/// </summary>
		[DefaultValue(SortingMode.Single)]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_S_P_SortingMode")]
		public SortingMode SortingMode
		{
			get
			{
				return (SortingMode)this.GetValue(SORTINGMODE_PROP, SortingMode.Single);
			}

			set
			{
				this.SetValue(SORTINGMODE_PROP, value);
			}
		}

		/// <summary>
		/// Gets or sets a property to determine whether column settings will be inherited between grid and child bands.
		/// </summary>
		[LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool EnableInheritance
		{
			get { return this.GetValue<bool>(ENABLE_INHERITANCE, false); }
			set { this.SetValue(ENABLE_INHERITANCE, value); }
		}

		#region Client Properties

		/// <summary>
		/// Gets the SortingClientEvents object
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[LocalizedDescription("LD_P_ClientEvents")]
		[NotifyParentProperty(true)]
		public SortingClientEvents SortingClientEvents
		{
			get { return base.ClientEvents as SortingClientEvents; }
		}
		#endregion Client Properties

		/// <summary>
		/// Overridden. Returns an instance of the client events object.
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new SortingClientEvents(this.Grid, this, this.IsTrackingViewState);
		}

		/// <summary>
		/// Overridden. Loads the sorted columns sent by the client.
		/// </summary>
		/// <param name="list"></param>
		protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
		{
			base.LoadClientPropsTransactionList(list);

			// Slot 1 holds [key, direction] pairs from the client; null means the client sent no
			// change and the current list stays.
			object[] sortState = this.GetValue(1, (object)null) as object[];
			if (sortState != null)
			{
				this.SortedColumns.Clear();
				foreach (object[] columnState in sortState)
				{
					SortedColumnInfo sortedColumn = new SortedColumnInfo(this.Grid.Fields,
						new IDPair(new object[] { columnState[0].ToString() }, -1),
						(SortDirection)columnState[1]);
					// Keys that match no grid field are dropped instead of kept as stale entries.
					if (sortedColumn.Column != null)
					{
						this.SortedColumns.Add(sortedColumn);
					}
				}
			}
		}

		/// <summary>
		/// Overridden. Writes the sorting state for the client.
		/// </summary>
		protected override void SaveClientProperties()
		{
			this.WriteClientOnlyProperty("sm", this.SortingMode);
			this.WriteClientOnlyProperty("ics", this._isColumnSorted);

			object[] sortState = null;
			if (this.SortedColumns.Count > 0)
			{
				// Each entry is sent as [key, direction as int], the same pair shape
				// LoadClientPropsTransactionList reads back.
				int count = this.SortedColumns.Count;
				sortState = new object[count];
				for (int i = 0; i < count; i++)
				{
					SortedColumnInfo sortedColumn = this.SortedColumns[i];
					object[] columnState = new object[2];
					columnState[0] = sortedColumn.ColumnKey;
					columnState[1] = (int)sortedColumn.SortDirection;
					sortState[i] = columnState;
				}
			}
			// An empty list sends null, which the loader reads as no change.
			this.SetValue(1, (object)sortState);

			base.SaveClientProperties();
		}

		/// <summary>
		/// Overridden. Adds the column settings to the client collections.
		/// </summary>
		/// <param name="collectionList"></param>
		protected override void SaveClientCollections(ArrayList collectionList)
		{
			base.SaveClientCollections(collectionList);
			collectionList.Add(((IColumnSettings)this).ColumnSettings);
		}

		/// <summary>
		/// Overridden. Loads the column settings sent by the client.
		/// </summary>
		/// <param name="data"></param>
		protected override void LoadClientCollections(object[] data)
		{
			// The first element maps column keys to setting state; settings missing for a key are
			// created and added.
			Dictionary<string, object> settings = (data != null && data.Length > 0) ? data[0] as Dictionary<string, object> : null;
			if (settings != null)
			foreach (KeyValuePair<string, object> pair in settings)
			{
				SortingColumnSetting setting = this.ColumnSettings[pair.Key];
				if (setting == null)
				{
					setting = new SortingColumnSetting();
					setting.ColumnKey = pair.Key;
					this.ColumnSettings.Add(setting);
				}
				((IClientState)setting).LoadClientProperties(pair.Value as object[]);
			}
		}

		#region Events

		/// <summary>
		/// Fires when a child column is sorted
		/// </summary>
		[LocalizedDescription("LD_WDG_SORTING_E_ColumnSorted")]
		[Browsable(false)]
		public event ColumnSortedHandler ColumnSorted
		{
			add
			{
				// Handlers go to the grid's own event, so a behavior without a grid cannot accept
				// them.
				Grid.ColumnSorted += value;
			}
			remove
			{
				Grid.ColumnSorted -= value;
			}
		}

		/// <summary>
		/// Returns true if the ColumnSorted event is handled
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasColumnSortedHandled
		{
			get
			{
				#region Grid
				// When a grid exists only its event list is checked; the owner checks run only
				// without a grid.
				if (Grid != null) return (Grid.GridEvents[WebDataGrid.EventColumnSortedID] != null);
				#endregion Grid

				#region Loaded Behavior
				if (OwnerCollection != null)
				{
					if (OwnerCollection.Owner.GetType().Equals(typeof(WebHierarchicalDataGrid)))
					{
						return (((WebHierarchicalDataGrid)OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventColumnSortedID] != null);
					}
					if( OwnerCollection.Owner.GetType().Equals( typeof(Band) ) )
					{
						return ( ( ( Band )OwnerCollection.Owner ).BehaviorEvents[ Band.EventColumnSortedID ] != null );
					}
				}
				#endregion Loaded Behavior

				return false;
			}
		}

		/// <summary>
		/// Raises the ColumnSorted event.
		/// </summary>
		/// <param name="column"></param>
		public void OnColumnSorted(ControlDataField column)
		{
			// The flag is set whether or not any handler is attached.
			if (HasColumnSortedHandled)
			{
				SortingEventArgs args = new SortingEventArgs(this.SortedColumns, column);
				((ColumnSortedHandler)Grid.GridEvents[WebDataGrid.EventColumnSortedID])(Grid, args);
			}
            _isColumnSorted = true;
		}

		#endregion Events

		#endregion //Public        
		/// <summary>
		/// Overridden. Initializes the behavior with the loaded view state
		/// </summary>
		/// <param name="savedState"></param>		
		protected override void LoadViewState(object savedState)
		{
			// Expects the two-item list SaveViewState builds: base state first, column settings
			// second.
			ArrayList savedStates = (ArrayList)savedState;
			base.LoadViewState(savedStates[0]);
			if ( savedStates[ 1 ] != null )
			{
				( ( IStateManager )this.ColumnSettings ).LoadViewState( savedStates[ 1 ] );
			}
			// Read after base state is loaded so the stored expression is available; it rebuilds
			// SortedColumns by parsing.
			string sortExpression = ViewState[ "SortExpression" ] as string;
			if ( !string.IsNullOrEmpty( sortExpression ) )
			{
				this.Sort = sortExpression; //restore the sort expression kept in view state
			}
		}

		/// <summary>
		/// Overridden. Returns the ViewState
		/// </summary>
		/// <returns></returns>
		protected override object SaveViewState()
		{
            string sortExpression = Sort; //keep the sorting state in view state, if present
			// An empty expression is not written, so an older value already in view state stays.
			if ( !string.IsNullOrEmpty( sortExpression ) )
            {
                ViewState[ "SortExpression" ] = Sort;
			}

			ArrayList savedStates = new ArrayList();
			savedStates.Add(base.SaveViewState());
			// Settings never created are saved as null, which LoadViewState skips.
			savedStates.Add( this._columnSettings == null ? null : ( ( IStateManager )this.ColumnSettings ).SaveViewState());

			return savedStates;
		}

		#region ISorting Interface

		/// <summary>
		/// Gets the collection of ColumnSetting items
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		ColumnSettingCollection IColumnSettings.ColumnSettings
		{
			get
			{
				if(_columnSettings == null)
				{
					// Settings created while tracking start tracking too, so changes made now
					// reach view state.
					_columnSettings = new SortingColumnSettings(this.Grid);
					if ( this.IsTrackingViewState )
					{
						( ( IStateManager )this._columnSettings ).TrackViewState();
					}
				}
				return this._columnSettings;
			}
		}

		string IColumnSettings.ItemName
		{
			get { return "Sorting Column Setting"; }
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if ( this.IsTrackingViewState && this._columnSettings != null )
			{
				( ( IStateManager )this._columnSettings ).TrackViewState();
			}
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Overriden. Creates a copy of this object.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public override object Clone()
		{
			Sorting clone = (Sorting)base.Clone();

			// The clone must not carry this grid's stored sort into another grid or band.
			clone.ViewState[ "SortExpression" ] = null;

			#region ColumnSettings
			if (this._columnSettings != null &&
				this._columnSettings.Count > 0)
			{
				int i = this._columnSettings.Count;
				for (int j = 0; j < i; j++)
					((ColumnSettingCollection)clone.ColumnSettings).Add((ColumnSetting)this._columnSettings[j].Clone());
			}
			#endregion //ColumnSettings

			return clone;
		}

		/// <summary>
		/// Overriden. Copies state from another compatible object
		/// </summary>
		/// <param name="obj">The source object.</param>
		/// <param name="deep">Specifies if the copy is deep or shallow.</param>
		public override void CopyTo(ObjectBase obj, bool deep)
		{
			base.CopyTo(obj, deep);

			Sorting clone = (Sorting)obj;

			clone.ViewState[ "SortExpression" ] = null;

			#region ColumnSettings & HeaderLayouts
			if (deep &&
				this._columnSettings != null &&
				this._columnSettings.Count > 0)
			{
				int i = this._columnSettings.Count;
				for (int j = 0; j < i; j++)
					((ColumnSettingCollection)clone.ColumnSettings).Add((ColumnSetting)this._columnSettings[j].Clone());
			}
			#endregion //ColumnSettings

			if( clone.Grid != null && this.Grid != null && this.HasColumnSortedHandled )
			{
				// The clone's grid receives this grid's ColumnSorted handler, so both raise to the
				// same delegate.
				clone.Grid.GridEvents.AddHandler( WebDataGrid.EventColumnSortedID, this.Grid.GridEvents[ WebDataGrid.EventColumnSortedID ] );
			}
		}

		void IInheritableBehavior.CopyBandEvents( Band band )
		{
			// Band handlers are moved to the grid, where OnColumnSorted looks for them.
			if( this.Grid != null && band.BehaviorEvents[ Band.EventColumnSortedID ] != null )
			{
				this.Grid.GridEvents.AddHandler( WebDataGrid.EventColumnSortedID, band.BehaviorEvents[ Band.EventColumnSortedID ] );
			}
		}

		#endregion //Cloning
	}
}
