using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using Infragistics.Shared;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Represents a single record in a webDataGrid that contains child ContainerGrids.
	/// </summary>
	/// <exclude/>
	public class ContainerGridRecord : GridRecord, IHierarchicalDataObject, IXPathDataNavigableParent
	{
		/// <summary>
		/// View state key of the Expanded slot.
		/// </summary>
		private const string EXPANDED = "P0";

		private ContainerGrid _ownerControl;
		private ContainerGridCollection _rowIslands;
		private string _dataPath = string.Empty;
		private bool _populated;
		private bool _isEmptyParent;
		private int _spanCount = -1;
		private string _rowIslandHTML;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerGridRecord" /> class.
		/// </summary>
		/// <param name="owner">The grid control that is creating this grid record.</param>
		public ContainerGridRecord(ContainerGrid owner)
		{
			_ownerControl = owner;

			// On the first request only, rows above InitialExpandDepth start expanded. A depth of
			// -1 expands every level. On postback, the client state decides instead.
			if (owner.Page != null && ! owner.Page.IsPostBack )
			{
				
				if (owner.MainGrid.InitialExpandDepth == -1 || owner.Level < owner.MainGrid.InitialExpandDepth)
				{
					this.Expanded = true;
				}
			}
		}

		/// <summary>
		/// Gets the ContainerGrid object that created this record.
		/// </summary>
		protected internal ContainerGrid OwnerControl
		{
			get { return _ownerControl; }
		}

		/// <summary>
		/// Gets or sets the path to the data source.	
		/// </summary>
		/// <value>A value indicating the path to the data source.</value>
		[DefaultValue("")]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		public string DataPath
		{
			get
			{
				// The field is reset on each request, so view state is used when the field is
				// empty.
				if (ViewState["DataPath"] != null && string.IsNullOrEmpty(_dataPath))
				{
					return ViewState["DataPath"] as string;
				}
				return _dataPath;
			}
			set
			{
				_dataPath = value;
				ViewState["DataPath"] = value;
			}
		}

		/// <summary>
		/// Returns a value indicating whether or not this grid has been populated with data.
		/// </summary>
		/// <value>Boolean value indicating whether this grid has been populated with data.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Populated
		{
			get 
			{
				// An expanded record always counts as populated.
				return this._populated || Expanded; 
			}
			set 
			{ 
				_populated = value; 
			}
		}

		/// <summary>
		/// Gets/sets a value indicating whether the record is an empty parent.  An empty parent is one who does not have any
		/// children, yet DataPath is set.  It means that child records will be pulled down from the data source when expand the
		/// grid.
		/// </summary>
		/// <value>A boolean value - <b>true</b> if the record is a empty parent, false otherwise.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmptyParent
		{
			get { return _isEmptyParent; }
			set { _isEmptyParent = value; }
		}

		/// <summary>
		/// Returns the level of this ContainerGrid record minus one.
		/// </summary>
		/// <value>An integer value indicating the level of this grid
		/// record minus one.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual int Level
		{
			get
			{
				return _ownerControl.Level;
			}
		}

		/// <summary>
		/// Gets the value of the property count.
		/// </summary>
		/// <value>The property count.</value>
		protected override int PropCount
		{
			get { return 4; }
		}

		/// <summary>
		/// Returns or sets a value indicating whether this record is expanded or collapsed.
		/// </summary>
		/// <remarks>If collapsed, no children are shown.</remarks>
		/// <value>A boolean value, true if the record is expanded, false otherwise.</value>
		[DefaultValue(false)]
		public bool Expanded
		{
			get
			{
				return GetValue(EXPANDED, false);
			}
			set
			{
				// The old value must be read before the set so the change can be detected.
				bool oldValue = this.Expanded;
				
				SetValue(EXPANDED, value);

				int initialDataBindDepth = OwnerControl.MainGrid.InitialDataBindDepth;
				// Collapsing raises RowCollapsing. At a load-on-demand level the child grids are
				// then discarded and rebuilt on the next expand.
				if (oldValue && !value)
				{
					OwnerControl.MainGrid.BehaviorEvents.OnRowCollapsing(this);
					
					if (initialDataBindDepth >= 0 && OwnerControl.Level >= initialDataBindDepth)
						this.RowIslands.Clear();
				}
				else if (!oldValue)
				{
					// Expanding at a load-on-demand level with no islands loads the children now.
					// Population failure is not checked here.
					if (value && initialDataBindDepth >= 0 && OwnerControl.Level >= initialDataBindDepth && RowIslands.Count == 0)
					{
						OwnerControl.PopulateRecord(this, false);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the data key.
		/// </summary>
		/// <value>The data key.</value>
		public override object[] DataKey 
		{
			get
			{
				// The base key is not kept across postbacks, so it is cached in view state and
				// read back when the base key is null.
				if (ViewState["DataKey"] != null && base.DataKey == null)
				{
					return ViewState["DataKey"] as object[];
				}
				ViewState["DataKey"] = base.DataKey;
				return base.DataKey;
			}
		}
		
		/// <summary>
		/// Gets a boolean value indicating whether this record has row islands or not.
		/// </summary>
		public bool HasRowIslands
		{
			get
			{
				// Checks for the collection without creating it through RowIslands.
				return _rowIslands != null;
			}
		}

		/// <summary>
		/// Gets the collection of ContainerGrid objects representing child nested grids for this record.
		/// </summary>
		public  ContainerGridCollection RowIslands
		{
			get
			{
				if (_rowIslands == null)
				{
					_rowIslands = new ContainerGridCollection(this);
				}

				return _rowIslands;
			}
		}

		/// <summary>
		/// Gets the ContainerGridRecordCollection collection that contains this record.
		/// </summary>
		public new ContainerGridRecordCollection Owner
		{
			get
			{
				return (ContainerGridRecordCollection)base.Owner;
			}
		}

		/// <summary>
		/// Gets or creates the ContainerGrid object for the associated data member (Row Island - band).
		/// </summary>
		/// <param name="dataMember">The associated data member.</param>
		/// <returns>A ContainerGrid object representing the child grid for the associated data member.</returns>
		internal ContainerGrid GetRowIsland(string dataMember)
		{
			// Get child grid
			ContainerGrid childGrid = this.RowIslands.FindByDataMember(dataMember);

			// If not found, create child grid
			if (childGrid == null)
			{
				WebHierarchicalDataGrid mainGrid = _ownerControl.MainGrid;

				childGrid = new ContainerGrid(mainGrid, this.RowIslands, null);
				childGrid.DataMember = dataMember;
				childGrid.Level = Level + 1;

				this.RowIslands.Add(childGrid);

				mainGrid.OnRowIslandCreated(new RowIslandEventArgs(childGrid));
			}

			return childGrid;
		}

		/// <summary>
		/// Gets or creates the ContainerGrid object for the associated data member (Row Island - band).
		/// </summary>
		/// <param name="band">The associated band.</param>
		/// <returns>A ContainerGrid object representing the child grid for the associated band.</returns>
		internal ContainerGrid GetRowIsland(IBand band)
		{
			// Get child grid
			ContainerGrid childGrid = this.RowIslands.FindByDataMember(band.DataMember);

			// If not found, create child grid
			if (childGrid == null)
			{
				WebHierarchicalDataGrid mainGrid = _ownerControl.MainGrid;

				childGrid = new ContainerGrid(mainGrid, this.RowIslands, band);
				childGrid.DataMember = band.DataMember;
				childGrid.Level = Level + 1;
				this.RowIslands.Add(childGrid);

				mainGrid.OnRowIslandCreated(new RowIslandEventArgs(childGrid));
			}

			return childGrid;
		}

		internal string GetRowIslandEndHTML()
		{
			return "</div></td></tr>";
		}

		/// <summary>
		/// The markup is cached, so later changes to Expanded, the fields or the style are not
		/// reflected. It must be paired with GetRowIslandEndHTML.
		/// </summary>
		internal string GetRowIslandStartHTML()
		{
			if (_rowIslandHTML == null)
			{
				_rowIslandHTML = string.Format(@"<tr id=""{0}"" style=""{1}""><td colspan=""{2}"" class=""{3}"" style=""overflow:visible;""><div>", 
					RowIslandXAttribute, RowIslandStyle, 
					this.SpanCount, ExpAreaCssClassResolved);
			}
			return _rowIslandHTML;
		}

		private string RowIslandXAttribute
		{
			get
			{
				return OwnerControl.RunBot.GetXAttributeValue("mkr", "rowIsland", "adr", this.RenderIndex.ToString(), "type", "rowIsland");
			}
		}

		private string RowIslandStyle
		{
			get
			{
				if (! Expanded)
				{
					return "display:none;";
				}
				return string.Empty;
			}
		}

		private int SpanCount
		{
			get
			{
				// This is a span of 1 plus the visible fields, for example 3 visible fields give
				// colspan 4. The count is cached after first use.
				if (_spanCount == -1)
				{
					_spanCount = 1;
					foreach (GridField field in OwnerControl.Fields)
					{
						if (!field.Hidden)
							_spanCount++;
					}
				}
				return _spanCount;
			}
		}

		private string ExpAreaCssClassResolved
		{
			get
			{
				return OwnerControl.MainGrid.RunBot.StyleBot.GetStyleClassString(LayoutObjectType2.RowIsland, OwnerControl.ExpandableAreaCssClass);
			}
		}

		/// <summary>
		/// Adds important attributes of the record to the passed hashtable.
		/// </summary>
		/// <param name="attributes">The list of attributes for the element</param>
		protected override void GenerateAttributes(Hashtable attributes)
		{
			base.GenerateAttributes(attributes);
			attributes["xAttr"] = RowIslandXAttribute;
			attributes["IsExpanded"] = Expanded.ToString();
			attributes["IsEmptyParent"] = IsEmptyParent.ToString();
			attributes["chlGCnt"] = HasRowIslands ? RowIslands.Count.ToString() : "0";
			attributes["Populated"] = Populated.ToString();
			attributes["DataPath"] = DataPath;
			attributes["cntnrStyle"] = RowIslandStyle;
			attributes["expAreaCss"] = this.ExpAreaCssClassResolved;
			attributes["spanCount"] = SpanCount.ToString();
		}

		/// <summary>
		/// Saves the state of any view state changes for this object.
		/// </summary>
		/// <returns>An object that represents any changes to the object's view state since the start of the page request</returns>
		protected override object SaveViewState()
		{
			ArrayList viewState = new ArrayList();

			viewState.Add(base.SaveViewState());
			// Slot 1 is null when there are no islands, so saving does not create an empty
			// collection.
			viewState.Add(!this.HasRowIslands ? null : ((IStateManager)RowIslands).SaveViewState());

			return viewState;
		}

		/// <summary>
		/// Restores view-state information from a previous page request that was saved by the <b>SaveViewState</b> method.
		/// </summary>
		/// <param name="savedState">An object that represents the control state to restore.</param>
		/// <remarks>This method is called internally when state is loaded for the ContainerGridRecordCollection.</remarks>
		protected override void LoadViewState(object savedState)
		{
			ArrayList viewState = (ArrayList)savedState;
			base.LoadViewState(viewState[0]);

			// The collection is only created when saved state for it exists.
			if (viewState[1] != null)
				((IStateManager)RowIslands).LoadViewState(viewState[1]);
		}

		/// <summary>
		/// Causes a server control to track changes to its view state so they can be stored in the object's StateBag object.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			// The field is checked instead of HasRowIslands so that tracking never creates the
			// collection.
			if (this._rowIslands != null)
				((IStateManager)RowIslands).TrackViewState();
		}


		#region IXPathDataNavigable Members

		IXPathDataNavigableChild IXPathDataNavigableParent.GetNextSibling(IXPathDataNavigableChild item)
		{
			// The RowIslandsCollection
			if (item is ControlDataItemCollection &&
				this.HasRowIslands && RowIslands.Count > 0)
				return RowIslands;

			return null;
		}

		IXPathDataNavigableChild IXPathDataNavigableParent.GetPrevSibling(IXPathDataNavigableChild item)
		{
			if (item is ContainerGridCollection)
				return Items;

			return null;
		}

		#endregion IXPathDataNavigable Members
	}
}
