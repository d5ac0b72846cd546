namespace Infragistics.Web.UI.GridControls
{
	using System;
	using System.Collections;
	using System.Web;
    using System.Linq;
	
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.Collections.Generic;
	using Infragistics.Web.UI.Framework.Data;
	using Infragistics.Web.UI.Framework;

	/// <summary>
	/// Defines an object capable of managing the binding state for the WebHierarchicalDataGrid.
	/// </summary>
	public class HierarchicalGridBindingManager : HierarchicalBindingManager
	{
		private WebHierarchicalDataGrid _hierarchicalGrid;
		private Infragistics.Web.UI.Framework.Data.DataBindingCollection _dataBindings;
		private bool _designMode;

		private List<IHierarchyData> _emptyData = new List<IHierarchyData>();


		/// <summary>
		/// Initializes a new instance of the <see cref="HierarchicalGridBindingManager"/> class.
		/// </summary>
		/// <param name="control">The control which this instance is databinding.</param>
		public HierarchicalGridBindingManager(WebControl control) : base( control )
		{
			_hierarchicalGrid = control as WebHierarchicalDataGrid;
			// DesignMode is read once here; later changes to the grid's state do not affect
			// binding.
			_designMode = _hierarchicalGrid.DesignMode;
		}
		
		/// <summary>
		/// Returns the collection of DataBindings that represent the setup between the source data
		/// and the individual items supported by the control.
		/// </summary>
		public override Infragistics.Web.UI.Framework.Data.DataBindingCollection DataBindings
		{
			get 
			{
				// Avoid generating more than one data binding collection
				if ( _dataBindings == null )
					_dataBindings = new Infragistics.Web.UI.Framework.Data.DataBindingCollection( 0 );

				return _dataBindings; 
			}
		}

		/// <summary>
		/// Returns the default binding to use when this data was bound 
		/// but no explicit binding was set up.
		/// </summary>
		public override Infragistics.Web.UI.Framework.Data.DataBinding GetDefaultBinding()
		{
			// Null here tells the framework that no default binding exists for this grid.
			return null;
		}


		
		// This is not supported for band items - only for the root.
		// Also see comment in CreateWebObject for more details.
		/// <summary>
		/// Returns the collection of child item or band items 
		/// for the specifed data item
		/// </summary>
		/// <param name="parent">The data item (object) for which to return the collection</param>
		/// <remarks>
		/// For root items this should return the items that should be visible 
		/// on the root level.
		/// </remarks>
		protected internal override IList CreateCollection( IDataObject parent )
		{
			// Only the root is supported; child rows are bound through BindChildren, not through
			// this collection.
			if (parent == null || parent is RootItem)
				return _hierarchicalGrid.Rows;
			else
			{
				System.Diagnostics.Debug.Assert(false, "Not supported");
				return null;
			}
		}

		/// <summary>
		/// Returns a data object instance for the specified collection.
		/// </summary>
		/// <param name="collection">The collection for which to return the data item.</param>
		/// <returns>The data item instance</returns>
		/// <remarks>
		/// This method will not be called under normal circumstances as it is immediately
		/// followed by a call to <see cref="CreateCollection"/> but if the collection is not
		/// returned by that method (i.e. is null) then this method will be called to create
		/// the instance and then <see cref="CreateCollection"/> will be called again to the
		/// provided data object.
		/// </remarks>
		protected internal override IDataObject CreateWebObject(IList collection)
		{
			// Returning a new data item is not supported as we cannot distinguish
			// between the 'parent' in the collection which of course always returns false for HasItems
			// and actually determining that it is a leaf node of the current branch. Some IHierarchyData
			// implementations cannot indicate whether it has children without a call to FillChildren which
			// we do not want to for this item since it may not need that.
			return null;
		}

		/// <summary>
		/// Returns an instance of a class used to perform the databinding.
		/// </summary>
		/// <param name="control">The control to databind</param>
		/// <param name="dataSource">The data to bind the control to</param>
		/// <param name="type">The type of data source for the specified data</param>
		/// <returns></returns>
		protected override DataBot CreateDataBindingBot(WebControl control, object dataSource, DataSourceType type)
		{
			if (type == DataSourceType.IEnumerable)
			{
				// Plain IEnumerable sources need per-band key fields, so the tree is walked before
				// the bot is created.
				return new HierarchicalGridEnumDataBot(control, dataSource, GetKeyFields(), this);
			}

			return base.CreateDataBindingBot(control, dataSource, type);
		}

		/// <summary>
		/// Return the dictionary of key fields
		/// </summary>
		/// <remarks>
		/// The GetHierarchy is very problematic when the underlying data source
		/// is IEnumerable because the ListItemHierarchicalDataSource essentially only
		/// allows iterating to the next node and MoveToRelative does not work on IEnumerables
		/// so we cannot support re-using the same data source whenever we bind something 
		/// to a level and thus whenever we want to apply a new filter we need to rebind the
		/// IEnumerable from the top.
		/// </remarks>
		/// <returns></returns>
		private Dictionary<string, string> GetKeyFields()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();

			// Walk each band
			CreateKeyFields(_hierarchicalGrid, dictionary);

			return dictionary;
		}
		private void CreateKeyFields(IBand band, Dictionary<string, string> keyFields)
		{
			if (!string.IsNullOrEmpty(band.DataKeyFields))
			{
				// Dictionary.Add throws when two bands share a DataMember and both have
				// DataKeyFields set.
				keyFields.Add(band.DataMember, band.DataKeyFields);
			}

			// And its child bands
			foreach (IBand childBand in band.Bands)
			{
				CreateKeyFields(childBand, keyFields);
			}
		}


		/// <summary>
		/// Called before bindings are to be applied to the control. Derived types can actually
		/// add bindings in this step if something like a section was used to databind to the
		/// collection.
		/// </summary>
		protected override void PopulateDataBindings()
		{
		}

		/// <summary>
		/// Returns a collection of row island data as a dictionary.
		/// The dictionary has a type on the key and a list of IHierarchyData as the value.
		/// </summary>
		/// <param name="hEnumerable"></param>
		/// <returns></returns>
		protected virtual Dictionary<string, List<IHierarchyData>> GetRowIslandsData(IHierarchicalEnumerable hEnumerable)
		{
			string currentType = null;
			Dictionary<string, List<IHierarchyData>> dict = new Dictionary<string, List<IHierarchyData>>();
			List<IHierarchyData> dataCollection = null;
			IHierarchyData hData;

			foreach (object childData in hEnumerable)
			{
				hData = hEnumerable.GetHierarchyData(childData);
				// The group is looked up only when Type changes between neighbours; a type that
				// shows up again after another type is added to its existing group.
				if (currentType != hData.Type)
				{
					currentType = hData.Type;
					if (!dict.TryGetValue(currentType, out dataCollection))
					{
						dataCollection = new List<IHierarchyData>();
						dict.Add(currentType, dataCollection);
					}
				}

				dataCollection.Add(hData);
			}

			return dict;
		}


		#region BindingChildren

		/// <summary>
		/// Binds row islands based on the hierarchical enumerable data.
		/// </summary>
		/// <param name="parentRow">The parent row.</param>
		/// <param name="hEnumerable"></param>
		/// <param name="level"></param>
		protected virtual void BindChildren(ContainerGridRecord parentRow, IHierarchicalEnumerable hEnumerable, int level)
		{
			// Marked before binding so the row counts as populated even when it has no child data.
			parentRow.Populated = true;

			// First group the rows for each island type.
			Dictionary<string, List<IHierarchyData>> dict = GetRowIslandsData(hEnumerable);

			// If there are no defined bands and AutoGenerateBands is not set to false
			if (_hierarchicalGrid.AutoGenerateBands && _hierarchicalGrid.Bands.Count == 0)
			{
				foreach (KeyValuePair<string, List<IHierarchyData>> kvp in dict)
				{
					string dataMember = kvp.Key;
					List<IHierarchyData> dataCollection = kvp.Value;

					if (dataCollection.Count > 0)
					{
						// Create and bind the row island
						ContainerGrid rowIsland = parentRow.GetRowIsland(dataMember);

						BindGrid(rowIsland, dataCollection, level);
					}
				}
			}
			else
			{
				// Check if this is a recursive grid.
				if (parentRow.Owner.ControlMain.IsSelfReference)
				{
					string dataMember = parentRow.Owner.ControlMain.DataMember;

					if (dict.ContainsKey(dataMember))
					{
						// Because it is a recursive grid we should get the row island from the highest level grid
						parentRow.GetRowIsland(parentRow.Owner.ControlMain.Band);
					}
				}

				// Create the row Island even if there is no child data at that Row Island
				foreach (IBand band in parentRow.Owner.ControlMain.Bands)
				{
					// An island is created when data exists for its band or the band allows empty
					// islands; islands from the self-reference step are also bound below.
					if (dict.ContainsKey(band.DataMember) || band.EnableEmptyRowIslands)
					{
						parentRow.GetRowIsland(band);
					}
				}

				// loop through the RowIslands and bind the data
				foreach (ContainerGrid rowIsland in parentRow.RowIslands)
				{
					// if there is no child node of that type, bind an empty list to the island.
					List<IHierarchyData> collection;
					if (dict.ContainsKey(rowIsland.DataMember))
					{
						collection = dict[rowIsland.DataMember];
					}
					else
					{
						// One shared empty list backs every empty island; binding code must not
						// add to it.
						collection = _emptyData;
					}

					BindGrid(rowIsland, collection, level);
				}
			}
		}


		/// <summary>
		/// Binds the islands collection to the supplied dataSource and sets all properties on the grid.
		/// Use this to bind a ContainerGrid that does not have rows attached to it (e.g. the RowIsland exposed by the WebHierarchicalDataGrid)
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="dataSource"></param>
		/// <param name="level"></param>
		internal protected virtual void BindGrid(ContainerGrid grid, object dataSource, int level)
		{
			// In the designer only one level is loaded.
			int initialLoad = _designMode ? 1 : _hierarchicalGrid.InitialDataBindDepth;
			// In the designer both depths are forced to 1, so only the first level loads.
			int maxLoad = _designMode ? 1 : _hierarchicalGrid.MaxDataBindDepth;

			grid.DataSource = dataSource;

			// The event fires before DataBindInternal, so handlers can change the data source.
			this._hierarchicalGrid.OnRowIslandDataBinding(new RowIslandEventArgs(grid));

			// Databind the grid
			grid.DataBindInternal();

			// Children load only while level is under both limits; -1 means no limit. With
			// InitialDataBindDepth 2: levels 0 and 1 load children, and level 2 rows only get
			// IsEmptyParent.
			bool loadRows = ((maxLoad == -1 || level < maxLoad) && (initialLoad == -1 || level < initialLoad));

			for (int j = 0; j < grid.Rows.Count; j++)
			{
				ContainerGridRecord row = grid.Rows[j];
				// The data item must be IHierarchyData, or the cast throws.
				IHierarchyData hData = (IHierarchyData)row.DataItem;

				// Save the path for easier use from the client side.
				row.DataPath = hData.Path;


				if (loadRows)
				{
					if (hData.HasChildren
						// or there is an empty rowIsland
						|| (grid.Band != null && grid.Band.HasEmptyRowIslandBands))
					{
						// In design mode, do not databind anything! Instead, set the IsEmptyParent property to true.
						if (_designMode && j > 0)
						{
							row.IsEmptyParent = true;
						}
						else
						{
							// get the children and bind.
							IHierarchicalEnumerable hChildEnumerable = hData.GetChildren();
							// This recursion is bounded only by the data and by the depth limits.
							BindChildren(row, hChildEnumerable, level + 1);
						}
					}
				}
				else
				{
					if (hData.HasChildren
						// or there is an empty rowIsland
						|| (grid.Band != null && grid.Band.HasEmptyRowIslandBands))
					{
						// Rows beyond the loaded depth show an expander and are filled later
						// through BindRowChildren.
						row.IsEmptyParent = true;
					}
				}
			}

			this._hierarchicalGrid.OnRowIslandDataBound(new RowIslandEventArgs(grid));
		}

		internal protected IHierarchicalEnumerable GetHierarchicalEnumerable(IHierarchicalDataObject rootObject, object dataSource)
		{
			// GetHierarchicalData needs to know exactly which type of hierarchy the source data was given
			DataSourceType type = DataBot.AnalyzeDataSource(dataSource);

			// Only hierarchical bots are accepted; a flat bot gives null and the same unknown-type
			// error.
			HierarchicalDataBot databot = CreateDataBindingBot(this.Control, dataSource, type) as HierarchicalDataBot;

			if (databot == null)
			{
				throw new InvalidOperationException(Infragistics.Web.UI.Misc.SR.GetString("DataBot_UnknownDataSourceType", this.Control.ID));
			}

			// retrieve the hierarchical data
			IHierarchicalEnumerable hEnumerable = databot.GetHierarchicalData(rootObject);

			// Sometimes even if a valid data source has been provided, it often
			// returns a null view- in the ListItemHierarchicalDataSource.SafeGetEnumerable method.
			if (hEnumerable == null)
			{
				// A null view gets its own error so it is not mistaken for an empty result.
				throw new InvalidOperationException(Infragistics.Web.UI.Misc.SR.GetString("WHDG_DataSourceReturnedNullView", this.Control.ID));
			}
			else
			{
				return hEnumerable;
			}
		}

		#endregion //BindingChildren


		#region Callbacks

		internal protected void BindRowChildren(ContainerGridRecord row)
		{
			// get the grid's datasource - if null return. A null datasource would 
			// be the result of a grid that hasn't been databound yet.
			object dataSource = _hierarchicalGrid.GetDataSource();
			if (dataSource == null)
			{
				return;
			}

			// RootWebObject is shared state, set here for this call; a later bind overwrites it.
			this.RootWebObject = row;

			// retrieve the hierarchical data
			IHierarchicalEnumerable hEnumerable = GetHierarchicalEnumerable((IHierarchicalDataObject)this.RootWebObject, dataSource);

			// Children go one level below the row, matching the level counting in BindGrid.
			BindChildren(row, hEnumerable, row.Level + 1);
		}


		internal protected void BindRowIsland(ContainerGrid rowIsland)
		{
			// get the grid's datasource - if null return. 
			// A null datasource would 
			// be the result of a grid that hasn't been databound yet.
			object dataSource = _hierarchicalGrid.GetDataSource();
			if (dataSource == null)
			{
				return;
			}

			if (rowIsland.Level == 0)
			{
				// The level 0 grid is bound to the DataSource.
				this.RootWebObject = _hierarchicalGrid.RootItem;
			}
			else if (rowIsland.ParentRow != null)
			{
				this.RootWebObject = rowIsland.ParentRow;
			}
			else
			{
				// rootWebObject should be null because we do not know if this grid will end up 
				// in binding data in the GetHierarchicalEnumerable.
				this.RootWebObject = null;

			}
			// retrieve the hierarchical data
			IHierarchicalEnumerable hEnumerable = GetHierarchicalEnumerable((IHierarchicalDataObject)this.RootWebObject, dataSource);

			List<IHierarchyData> data = GetDataByDataMember(rowIsland.DataMember, hEnumerable);

			// An empty, flat IEnumeration is passed in when the data member is missing.
			if (data == null)
			{
				// A missing data member still yields an empty grid when the island can show
				// something: empty islands allowed, an empty-rows template, or defined columns.
				// Otherwise nothing is bound.
				if ((rowIsland.Band != null && rowIsland.Band.EnableEmptyRowIslands)
				    || rowIsland.HasEmptyRowsTemplate
					|| rowIsland.Columns.Count > 0)
				{
					data = _emptyData;
				}
			}


			if (data != null)
			{
			   BindGrid(rowIsland, data, rowIsland.Level);
			}
		}

		/// <summary>
		/// Gets all of the data for the specified row island type (dataMember)
		/// </summary>
		/// <param name="dataMember"></param>
		/// <param name="hEnumerable"></param>
		private List<IHierarchyData> GetDataByDataMember(string dataMember, IHierarchicalEnumerable hEnumerable)
		{
			// First group the rows for each island type.
			Dictionary<string, List<IHierarchyData>> dict = GetRowIslandsData(hEnumerable);

			if (!string.IsNullOrEmpty(dataMember))
			{
				if (dict.ContainsKey(dataMember))
				{
					// Unknown members give null, not an empty list, so BindRowIsland can choose
					// whether to show an empty grid.
					return dict[dataMember];
				}
				
				return null;
			}
			else
			{
				// Client passes empty string for top level grid regardless if the data
				// is a dataset with multiple tables or an IEnumerable containing many different
				// row island types so instead, return the first available collection.
				IEnumerator<List<IHierarchyData>> enumerator = dict.Values.GetEnumerator();
				// With no data member, the first group in type order is used; an empty enumerable
				// gives null.
				if (enumerator.MoveNext())
					return enumerator.Current;
			}

			return null;
		}
		#endregion //Callbacks
	}
}
