using System;
using System.Web.UI;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;
using System.Web.UI.WebControls;
using System.Xml.XPath;
using System.Windows.Forms;

using Infragistics.Collections;

using Infragistics.Web.UI.GridControls.DataFilter;

using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.GridControls;
using Infragistics.Services;

using System.Collections.Generic;
using System.Web.UI.Design;

using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.GridControls
{
    #region Selection
    /// <summary>
    /// Provides selection behavior for UltraWebGrid.
    /// </summary>
    [LocalizedDisplayName("BHVR_Selection")]
	[LocalizedDescription("BHVRD_Selection")]
	[BandLevelSupport(false)]
    
    public class Selection : GridBehavior, ISelectionBehavior
	{
        /// <summary>
        /// Logical name of this behavior.
        /// </summary>
		internal const string BehaviorName = "Selection";

		/// <summary>
		/// Only the first role carries a selector and a fixed value set here; OnLoad rewrites its
		/// name and selector, and the other three keep their null selectors.
		/// </summary>
		private RoleInfo[] _roleInfos = new RoleInfo[]{
		                                             	new RoleInfo("SelectedCell", 7, string.Empty, 300),
			new RoleInfo("SelectedRowSelector", -1, null, 200),
			new RoleInfo("SelectedRowSelectorImage", -1, null, 200),
			new RoleInfo("SelectedHeader", -1, null, 100)
		};
		/// <summary>
		/// These short keys name the stored values behind the CSS class and hidden selection
		/// properties, so renaming one orphans anything already saved under the old key.
		/// </summary>
		private const string SELECTEDCELLCSSCLASS = "P0";
		private const string SELECTEDROWSELECTORIMGCSSCLASS = "P1";
		private const string SELECTEDROWSELECTORCSSCLASS = "P2";
		private const string SELECTEDHEADERCSSCLASS = "P3";
        private const string ENABLEHIDDENSELECTION = "P4";

		/// <summary>
		/// The three collections are created lazily by their property getters, so read them through
		/// SelectedCells, SelectedRows and SelectedColumns rather than these fields.
		/// </summary>
		private SelectedCellCollection _selectedCells;
		private SelectedColumnCollection _selectedColumns;
		private SelectedRowCollection _selectedRows;
        
		/// <summary>
		/// Each handler is kept in a field so the same delegate instance can be detached later; a
		/// fresh delegate would not match on removal.
		/// </summary>
		private GridBehaviorEvents.RenderingContentHandler _gridPreRender;
		private GridBehaviorEvents.BehaviorsLoadedHandler  _behaviorsLoaded;
		private IPaging                                    _paging;
		private PageIndexChangedHandler                    _pageIndexChanged;

		private SelectionAutoPostBackFlags                 _selectionAutoPostBackFlags;

		///<summary>
		/// Invoked when the control is initialized.
		///</summary>
        protected override void OnLoad()
		{
			// On IE6 the first role's name gets an "IE6" suffix and the rule uses a descendant
			// combinator instead of the child combinator ">".
			string ie6Role = Grid.RunBot.UserAgent.IsIE6 ? "IE6" : string.Empty;
			string childSelector = Grid.RunBot.UserAgent.IsIE6 ? " " : ">";

            // Placeholders: {0} is the style set class prefix, {1} is the role suffix, {2} is the
            // combinator placed between TBODY, TR and TD.
            string friendlyRuleSelector = "TBODY{2}TR{2}TD.{0}SelectedCell{1}";

            // This appends to the name on every call, so a second OnLoad on the same instance
            // would add the suffix twice.
            _roleInfos[0].RoleName += ie6Role;
			_roleInfos[0].Selector = string.Format(friendlyRuleSelector, "igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder, ie6Role, childSelector);

			// Detach any earlier handler first so a repeated OnLoad never leaves two subscriptions
			// that would style each cell twice.
			if (_gridPreRender != null)
				Grid.BehaviorEvents.RenderingContent -= _gridPreRender;
			Grid.BehaviorEvents.RenderingContent += _gridPreRender = new GridBehaviorEvents.RenderingContentHandler(BehaviorEvents_PreRender);

			if (_behaviorsLoaded != null)
				Grid.BehaviorEvents.BehaviorsLoaded -= _behaviorsLoaded;
			Grid.BehaviorEvents.BehaviorsLoaded += _behaviorsLoaded = new GridBehaviorEvents.BehaviorsLoadedHandler(BehaviorEvents_BehaviorsLoaded);

			// Paging may not be in the behavior collection yet, so this attach is attempted again
			// once BehaviorsLoaded fires.
			AttachToPaging();
		}

		private void AttachToPaging()
		{
			// Paging events are never hooked at design time.
			if (!Grid.RunBot.DesignMode)
			{
				_paging = OwnerCollection.GetBehaviorByInterface<IPaging>();
				// The null check on the handler keeps a second call from subscribing twice to the
				// same paging behavior.
				if (_paging != null && _pageIndexChanged == null)
				{
					_pageIndexChanged = new PageIndexChangedHandler(Paging_PageIndexChanged);
					_paging.PageIndexChanged += _pageIndexChanged;
				}
			}
		}

		///<summary>
		/// Invoked when the control is unloaded.
		///</summary>
        protected override void OnUnload()
		{
			// Each handler field is cleared after it is detached so a later OnLoad starts with
			// nothing left to remove.
			if (_gridPreRender != null)
				Grid.BehaviorEvents.RenderingContent -= _gridPreRender;
			_gridPreRender = null;

			if (_behaviorsLoaded != null)
				Grid.BehaviorEvents.BehaviorsLoaded -= _behaviorsLoaded;
			_behaviorsLoaded = null;

			if (_paging != null && _pageIndexChanged != null)
			{
				_paging.PageIndexChanged -= _pageIndexChanged;
				_pageIndexChanged = null;
			}
		}

		///<summary>
		/// Retrieves the in-browser name for the behavior.
		///</summary>
		public override string Name { get { return BehaviorName; } }

		#region app styling
		///<summary>
        /// Calculates the number of roles available for the selection behavior
		///</summary>
        protected override int GetRoleCount() { return 4; }
        /// <summary>
        /// Retrieves the RoleInfo for the role at the specified index.
        /// </summary>
        /// <param name="index">The index of the supplied role.</param>
        /// <returns>The RoleInfo object for the role at the specified index.</returns>
        protected override RoleInfo GetRoleInfo(int index)
		{
            // Out-of-range indexes return null instead of throwing; the valid range is 0 to 3,
            // matching _roleInfos.
            if (index < 0 || index >= GetRoleCount())
                return null;

			return _roleInfos[index];
		}
		#endregion // app styling

		/// <summary>
		/// Number of properties needed on the client side for the selection behavior.
		/// </summary>
		protected override int PropCount { get { return 8; } }

		/// <summary>
		/// Retrieves all script references to be registered in the document when behavior is attached to a grid.
		/// </summary>
		/// <param name="scriptReferences">Collection of ScriptReference objects.</param>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            // first add all client scripts from base classes.
            base.RegisterScripts(scriptReferences);

            // now add the behavior's client script
            ScriptReference reference = new ScriptReference();
            // The script is an embedded resource in this assembly, so the resource name must match
            // the compiled resource path exactly.
            reference.Assembly = this.GetType().Assembly.FullName;

            reference.Name = FrameworkAssemblyRef.IsDebug
                ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridSelection.js"
                : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridSelection.js";
            scriptReferences.Add(reference);
        }

		/// <summary>
		/// This runs while content renders and appends the selected CSS classes to cells, row
		/// selectors and headers on the server side.
		/// </summary>
		private void BehaviorEvents_PreRender(object sender)
		{
			IRowSelectorsBehavior selectorsBehavior = OwnerCollection.GetBehaviorByInterface<IRowSelectorsBehavior>();

			// Role indexes map to _roleInfos: 0 is the cell, 1 the row selector, 2 the selector
			// image, 3 the header.
			string selectedRowSelectorCssClass = ResolveCssClass(SelectedRowSelectorCssClass, 1);
			string selectedRowSelectorImageCssClass = ResolveCssClass(SelectedRowSelectorImageCssClass, 2);
			string selectedCellCssClass = ResolveCssClass(SelectedCellCssClass, 0);
		    
			// Selected cells
			foreach (GridRecordItem item in this.SelectedCells)
			{
				if (item != null)
				{
					// A space goes in only when a class already exists, so "a" becomes "a sel" and
					// an empty value becomes just "sel".
					string cssClasses = item.XmlAttributes["class"] as string;
					if (cssClasses != null && cssClasses.Length > 0)
						cssClasses += " ";
					cssClasses += selectedCellCssClass;
					item.XmlAttributes["class"] = cssClasses;

					if (selectorsBehavior != null)
					{
						// A selected cell also marks its row's selector, so one row may get the
						// selector class more than once if several of its cells are selected.
						selectorsBehavior.AddSelectorClass(item.Record as GridRecord, selectedRowSelectorCssClass);
						selectorsBehavior.AddSelectorImage(item.Record as GridRecord, selectedRowSelectorImageCssClass);
					}
				}
			}

			// Selected rows
			foreach (GridRecord record in this.SelectedRows)
			{
				if (record != null)
				{
					// Add selector class and image
					if (selectorsBehavior != null)
					{
						selectorsBehavior.AddSelectorClass(record, selectedRowSelectorCssClass);
						selectorsBehavior.AddSelectorImage(record, selectedRowSelectorImageCssClass);
					}
					
					// Apply selected style to all cells in the row
					for (int i = 0; i < record.Items.Count; i++)
					{
						GridRecordItem item = record.Items[i];
						if (item != null)
						{
							string cssClasses = item.XmlAttributes["class"] as string;
							if (cssClasses != null && cssClasses.Length > 0)
								cssClasses += " ";
							cssClasses += selectedCellCssClass;
							item.XmlAttributes["class"] = cssClasses;
						}
					}
				}
			}

			// Selected columns
			string selectedHeaderCssClass = ResolveCssClass(SelectedHeaderCssClass, 3);
			// Column selection styles every row currently in Grid.Rows, not only those on the
			// current page's data.
			foreach(ControlDataField field in this.SelectedColumns)
			{
				// Apply selected style to column header
				FieldCaption caption = field.HeaderCaption;
				if (caption != null)
				{
					string cssClasses = caption.XmlAttributes["class"] as string;
					if (!string.IsNullOrEmpty(cssClasses))
						cssClasses += " ";
					cssClasses += selectedHeaderCssClass;
					caption.XmlAttributes["class"] = cssClasses;
				}

				// Apply selected style to all cells in selected column
				for (int i = 0; i < Grid.Rows.Count; i++)
				{
					GridRecord record = Grid.Rows[i];
                    
					// This indexes cells by field position, so field.Index must fall inside each
					// row's Items range.
					GridRecordItem item = record.Items[field.Index];
					if (item != null)
					{
						string cssClasses = item.XmlAttributes["class"] as string;
						if (cssClasses != null && cssClasses.Length > 0)
							cssClasses += " ";
						cssClasses += selectedCellCssClass;
						item.XmlAttributes["class"] = cssClasses;
					}
				}
			}
		}

		private void BehaviorEvents_BehaviorsLoaded(object sender, EventArgs e)
		{
			AttachToPaging();
		}

		/// <summary>
		/// After a page change, entries that no longer resolve to a loaded record show up as null
		/// and are removed. Columns are not pruned.
		/// </summary>
		private void Paging_PageIndexChanged(object sender, PagingEventArgs e)
		{
			// Walking backwards keeps the indexes that are still to be visited valid as RemoveAt
			// shifts later entries down.
			for (int i = SelectedCells.Count - 1; i >= 0; i--)
			{
				if (SelectedCells[i] == null)
					SelectedCells.RemoveAt(i);
			}

			for (int i = SelectedRows.Count - 1; i >= 0; i--)
			{
				if (SelectedRows[i] == null)
					SelectedRows.RemoveAt(i);
			}
		}

		#region Properties
		/// <summary>
		/// Specifies the type of action to undertake (clicking on cell or row) to select.  
		/// Default is <see cref="CellClickAction.Cell"/>.
		/// </summary>
        [DefaultValue(CellClickAction.Cell)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_CellClickAction")]
		[NotifyParentProperty(true)]
        public CellClickAction CellClickAction 
        { 
            get 
            {
                // The cast relies on the stored value being a CellClickAction; Cell is the default
                // when nothing is stored.
                return (CellClickAction)this.GetValue((int)SelectionProps.CellClickAction, CellClickAction.Cell); 
            }
		    set
		    {
				this.SetValue((int)SelectionProps.CellClickAction, value);
		    }
    
	    }

        /// <summary>
        /// Specifies if multiple selection of cells is allowed. Default is Single.
        /// </summary>
        [LocalizedDescription("LD_P_CellSelectType")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(SelectType.Single)]
        [NotifyParentProperty(true)]
        public SelectType CellSelectType
        {
            get
            {
                return (SelectType)this.GetValue((int)SelectionProps.CellSelectType, SelectType.Single);
            }
            set
            {
                this.SetValue((int)SelectionProps.CellSelectType, value);
            }

	    }

        /// <summary>
        /// Specifies if multiple selection of rows is allowed. Default is None.
        /// </summary>
        [DefaultValue(SelectType.None)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_RowSelectType")]
        [NotifyParentProperty(true)]
        public SelectType RowSelectType
        {
            get
            {
                return (SelectType)this.GetValue((int)SelectionProps.RowSelectType, SelectType.None);
            }
            set
            {
                this.SetValue((int)SelectionProps.RowSelectType, value);
            }

	    }

        /// <summary>
        /// Specifies if multiple selection of columns is allowed. Default is None.
        /// </summary>
        [DefaultValue(SelectType.None)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_ColumnSelectType")]
        [NotifyParentProperty(true)]
        public SelectType ColumnSelectType
        {
            get
            {
                return (SelectType)this.GetValue((int)SelectionProps.ColumnSelectType, SelectType.None);
            }
            set
            {
                this.SetValue((int)SelectionProps.ColumnSelectType, value);
            }

	    }

        /// <summary>
        /// Holds the in-browser selected cells.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedCellCollection SelectedCells
        {
		    get
		    {
    		    
				if (this._selectedCells == null)
					this._selectedCells = new SelectedCellCollection(this.Grid);

				return this._selectedCells;
		    }
	    }

        /// <summary>
        /// Holds the in-browser selected rows .
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedRowCollection SelectedRows
        {
		    get
		    {
    		    
				if (this._selectedRows == null)
					this._selectedRows = new SelectedRowCollection(this.Grid);

				return this._selectedRows;
    		    
		    }
	    }

        /// <summary>
        /// Holds the in-browser selected columns .
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedColumnCollection SelectedColumns
        {
		    get
		    {
    		    
				if (this._selectedColumns == null)
					this._selectedColumns = new SelectedColumnCollection(this.Grid);

				return this._selectedColumns;
            
		    }
	    }

        /// <summary>
        /// Specifies the CSS Class to use when applying the selected cell style.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_SelectedCellCssClass")]
        public string SelectedCellCssClass
        {
            get { return this.GetValue(SELECTEDCELLCSSCLASS, ""); }
            set { this.SetValue(SELECTEDCELLCSSCLASS, value); }
        }

        /// <summary>
        /// Specifies the CSS Class to use when applying the selected column caption style.
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_SelectedHeaderCssClass")]
        [NotifyParentProperty(true)]
        public string SelectedHeaderCssClass
        {
            get { return this.GetValue(SELECTEDHEADERCSSCLASS, ""); }
            set { this.SetValue(SELECTEDHEADERCSSCLASS, value); }
        }

        /// <summary>
        /// Specifies the CSS Class to use when applying the selected row selector style.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_SelectedRowSelectorCssClass")]
        public string SelectedRowSelectorCssClass
        {
            get { return this.GetValue(SELECTEDROWSELECTORCSSCLASS, ""); }
            set { this.SetValue(SELECTEDROWSELECTORCSSCLASS, value); }
        }

        /// <summary>
        /// Specifies the CSS Class to use when applying the selected row selector's image style.
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_SelectedRowSelectorImageCssClass")]
        [NotifyParentProperty(true)]
        public string SelectedRowSelectorImageCssClass
        {
            get { return this.GetValue(SELECTEDROWSELECTORIMGCSSCLASS, ""); }
            set { this.SetValue(SELECTEDROWSELECTORIMGCSSCLASS, value); }
        }

        /// <summary>
        /// Specifies whether to allow selection of records beyond the current page.  
        /// Works in conjunction with the EnableRowNumbering of the column with ColumnType of RowSelector.  
        /// </summary>
        /// <remarks>
        /// WARNING:  Use this carefully because a large selection could produce a large state data.  
        /// RECOMMENDATIONS:  Use the DataFiltering behavior to constrain the records to a manageable amount.  
        /// Set Paging PageSize to a higher value.
        /// </remarks>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_EnableHiddenSelection")]
        public bool EnableHiddenSelection
        {
            get { return this.GetValue(ENABLEHIDDENSELECTION, false); }
            set { this.SetValue(ENABLEHIDDENSELECTION, value); }
        }
        #endregion

        /// <summary>
        /// Saves the client properties of the selection behavior.
        /// </summary>
		protected override void SaveClientProperties()
		{
			// Short keys are read by the client script; "ehs" carries EnableHiddenSelection.
			WriteClientOnlyProperty("sc", ResolveCssClass(SelectedCellCssClass, 0));
			WriteClientOnlyProperty("sr", ResolveCssClass(SelectedRowSelectorCssClass, 1));
			WriteClientOnlyProperty("si", ResolveCssClass(SelectedRowSelectorImageCssClass, 2));
			WriteClientOnlyProperty("sh", ResolveCssClass(SelectedHeaderCssClass, 3));
			WriteClientOnlyProperty("ehs", this.EnableHiddenSelection);

            // Each selected cell goes to the client as [record IDPair, cell index]; unresolved
            // null cells are skipped. Empty collections store null.
            if (SelectedCells.Count > 0)
            {
                int count = this.SelectedCells.Count;
                ArrayList idPairs = new ArrayList();
                for (int i = 0; i < count; i++)
                {
                    GridRecordItem item = SelectedCells[i];
                    if (item != null)
                    {
                        // This cast assumes every selected cell's owner record is a GridRecord.
                        GridRecord record = (GridRecord)item.Owner.Record;
                        idPairs.Add(new object[] { record.IDPair, item.Index });
                    }
                }

                this.SetValue((int)GridSelectionProps.SelectedCells, idPairs.ToArray());
            }
            else
                this.SetValue((int)GridSelectionProps.SelectedCells, null);

            if (SelectedRows.Count > 0)
            {
                int count = SelectedRows.Count;
                ArrayList idPairs = new ArrayList();
                for (int i = 0; i < count; i++)
                {
                    GridRecord record = SelectedRows[i];
                    if (record != null)
                        idPairs.Add(record.IDPair);
                }

                this.SetValue((int)GridSelectionProps.SelectedRows, idPairs.ToArray());
            }
            else
                this.SetValue((int)GridSelectionProps.SelectedRows, null);

            if (SelectedColumns.Count > 0)
            {
                int count = SelectedColumns.Count;
                ArrayList indexes = new ArrayList();
                for (int i = 0; i < count; i++)
                {
                    ControlDataField field = SelectedColumns[i];
                    // Columns are saved by field index only, so a selection points at a different
                    // column if the fields are reordered between requests.
                    indexes.Add(field.Index);
                }

                this.SetValue((int)GridSelectionProps.SelectedColumns, indexes.ToArray());
            }
            else
                this.SetValue((int)GridSelectionProps.SelectedColumns, null);


            base.SaveClientProperties();
		}

        /// <summary>
        /// Load the selection client properties from transaction log.
        /// </summary>
        /// <param name="list">Hash containing field to value mapping.</param>
        protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
        {
            // The null default here only stands for "no value stored"; it is not a selection.
            object defaultValue = null;

            // NOTE: selected cells must be loaded first because it's dependent on grid.Rows in ItemIDPair. 
            // If client data has been loaded, then grid.Rows already contains rows and row cells can be resolved using ItemIDPair.
            object[] idPairs = GetValue((int)GridSelectionProps.SelectedCells, defaultValue) as object[];
            if (idPairs != null)
            {
                // This second read with a null default appears to clear the stored entry; its
                // result is discarded.
                GetValue((int)GridSelectionProps.SelectedCells, (string)null);
                foreach(object[] idPair in idPairs)
                {
                    // Entries without a record part are dropped; idPair[1] must parse as an
                    // integer or int.Parse throws.
                    if (idPair != null && idPair[0] != null)
                    {
                        IDPair recordIDPair = new IDPair(idPair[0] as Dictionary<string, object>);
                        // A cell is rebuilt from the record IDPair plus a field IDPair holding
                        // only the column index.
                        ItemIDPair cellIDPair = new ItemIDPair(recordIDPair, new IDPair(null, int.Parse(idPair[1].ToString())));
                        this.SelectedCells.Add(cellIDPair);
                    }
                }
            }

            object[] rowIDs = GetValue((int)GridSelectionProps.SelectedRows, defaultValue) as object[];
            if (rowIDs != null)
            {
                foreach (object id in rowIDs)
                {
                    if (id != null)
                        this.SelectedRows.Add(new IDPair(id as Dictionary<string, object>));
                }
            }

            object[] indexes = GetValue((int)GridSelectionProps.SelectedColumns, defaultValue) as object[];
            if (indexes != null)
            {
                foreach (object o in indexes)
                {
                    // Unlike LoadPositionalProperty, this path does not bounds-check the index
                    // before reading Grid.Fields.
                    int index = int.Parse(o.ToString());
                    ControlDataField field = Grid.Fields[index] as ControlDataField;
                    if (field != null)
                        this.SelectedColumns.Add(field);
                }
            }

            base.LoadClientPropsTransactionList(list);
        }

		/// <summary>
		/// Load client properties from view state. Implementation with backwards-compatibility.
		/// </summary>
		/// <param name="index">Property id.</param>
		/// <param name="value">Property value.</param>
        protected override void LoadPositionalProperty(int index, object value)
		{
			if (index == (int)GridSelectionProps.SelectedCells)
			{
                // Anything other than object[] leaves the current selection unchanged and raises
                // no event.
                if (value is object[])
				{
					// Clone actual selected cells....
					SelectedCellCollection cloneSelcells = new SelectedCellCollection(Grid);
					// The old selection is copied before it is cleared so the change event can
					// report the previous and current sets.
					foreach(GridRecordItem item in this.SelectedCells)
						cloneSelcells.Add(item);
					// ...and clear it
					this.SelectedCells.Clear();
					// now we can work with new selected cells
					object[] idPairs = (object[])value;
					// Each entry must be an object[] of [record IDPair, cell index]; other shapes
					// throw here.
					foreach(object[] idPair in idPairs)
					{
						IDPair recordIDPair = new IDPair(idPair[0] as Dictionary<string, object>);
						ItemIDPair cellIDPair = new ItemIDPair(recordIDPair, new IDPair(null, int.Parse(idPair[1].ToString())));
						this.SelectedCells.Add(cellIDPair);
					}

					// The event is queued rather than raised; RaiseServerEvents fires it later. It
					// is queued even if old and new contents match.
					this.EventList.Add(new System.Web.UI.Pair(GridSelectionProps.SelectedCells, 
						new Pair(cloneSelcells, this.SelectedCells)));
				}
			}
			else if (index == (int)GridSelectionProps.SelectedRows)
			{
                if (value is object[])
				{
					// Clone actual selected rows....
					SelectedRowCollection cloneSelrows = new SelectedRowCollection(Grid);
					foreach(GridRecord record in this.SelectedRows)
						cloneSelrows.Add(record);
					// ...and clear it
					this.SelectedRows.Clear();
					// now we can work with new selected rows
					object[] rowIDs = (object[])value;
					foreach(object id in rowIDs)
						this.SelectedRows.Add(new IDPair(id as Dictionary<string, object>));

					this.EventList.Add(new System.Web.UI.Pair(GridSelectionProps.SelectedRows, 
						new Pair(cloneSelrows, this.SelectedRows)));
				}
			}
            else if (index == (int)GridSelectionProps.SelectedColumns)
            {
                if (value is object[])
                {
                    // Clone actual selected columns....
                    SelectedColumnCollection cloneSelcolumns = new SelectedColumnCollection(Grid);
                    foreach (ControlDataField field in this.SelectedColumns)
                        cloneSelcolumns.Add(field);
                    // ...and clear it
                    this.SelectedColumns.Clear();
                    // now we can work with new selected columns
                    object[] indexes = (object[])value;
                    foreach (object o in indexes)
                    {
                        int fieldidx = int.Parse(o.ToString());
                        // Out-of-range indexes and fields that are not ControlDataField are
                        // skipped quietly.
                        if (fieldidx >= 0 && fieldidx < Grid.Fields.Count)
                        {
                            ControlDataField field = Grid.Fields[fieldidx] as ControlDataField;
                            if (field != null)
                                this.SelectedColumns.Add(field);
                        }
                    }

                    this.EventList.Add(new System.Web.UI.Pair(GridSelectionProps.SelectedColumns,
                        new Pair(cloneSelcolumns, this.SelectedColumns)));
                }
            }
            else
                base.LoadPositionalProperty(index, value);
		}

		/// <summary>
		/// Holds the SelectionClientEvents that add client-side event handlers for client-side grid events.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_ClientEvents")]
		[NotifyParentProperty(true)]
		public SelectionClientEvents SelectionClientEvents
		{
			get { return base.ClientEvents as SelectionClientEvents; }
		}

		/// <summary>
		/// Provides AutoPostBack events to the user.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_P_SelectionAutoPostBackFlags")]
		[NotifyParentProperty(true)]
		public SelectionAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				// The flags are created on first access with the current view state tracking
				// state.
				if (this._selectionAutoPostBackFlags == null)
						this._selectionAutoPostBackFlags = new SelectionAutoPostBackFlags(this.IsTrackingViewState);
				return this._selectionAutoPostBackFlags;
			}
		}

		/// <summary>
		/// Creates the object holding the client-side event handlers of the selection behavior.
		/// </summary>
		/// <returns>A new <see cref="SelectionClientEvents"/> instance.</returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new SelectionClientEvents(this.Grid, this, this.IsTrackingViewState);
		}

		#region Events

		/// <summary>
		/// Raised when one or more cells are selected.
		/// </summary>
		/// <seealso cref="SelectedCellEventArgs"/>
		/// <seealso cref="SelectedRowEventArgs"/>
		/// <seealso cref="SelectedColumnEventArgs"/>
		/// <seealso cref="SelectedCellEventHandler"/>
		public event SelectedCellEventHandler CellSelectionChanged
		{
			add { this.Grid.CellSelectionChanged += value; }
			remove{ this.Grid.CellSelectionChanged -= value;}
		} 


		/// <summary>
		/// Sent when a row is clicked.
		/// </summary>	
		/// <seealso cref="SelectedCellEventArgs"/>
		/// <seealso cref="SelectedRowEventArgs"/>
		/// <seealso cref="SelectedColumnEventArgs"/>
		/// <seealso cref="SelectedRowEventHandler"/>
		public event SelectedRowEventHandler RowSelectionChanged
		{
			add { this.Grid.RowSelectionChanged += value; }
			remove { this.Grid.RowSelectionChanged -= value; }
		} 

		/// <summary>
		/// Raised when one or more columns are selected.
		/// </summary>
		/// <seealso cref="SelectedCellEventArgs"/>
		/// <seealso cref="SelectedRowEventArgs"/>
		/// <seealso cref="SelectedColumnEventArgs"/>
		/// <seealso cref="SelectedColumnEventHandler"/>
		public event SelectedColumnEventHandler ColumnSelectionChanged
		{
			add { this.Grid.ColumnSelectionChanged += value; }
			remove { this.Grid.ColumnSelectionChanged -= value; }
		} 

		/// <summary>
		/// Raises the <see cref="CellSelectionChanged"/> event, raised after a user selects a cell / cells.
		/// </summary>
		/// <param name="e">A <see cref="SelectedCellEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCellSelectionChanged( SelectedCellEventArgs e )
		{
			// Handlers are stored in the grid's event list, so add and remove on this behavior act
			// on the grid.
			SelectedCellEventHandler handler = this.Grid.GridEvents[ WebDataGrid.EventCellSelectionChangedID ] as SelectedCellEventHandler;
			if( null != handler )
			{
				handler( this.Grid, e );
			}
		}

		/// <summary>
		/// Raises the <see cref="RowSelectionChanged"/> event, raised after a user selected a row / rows.
		/// </summary>
		/// <param name="e">A <see cref="SelectedRowEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnRowSelectionChanged( SelectedRowEventArgs e )
		{
			SelectedRowEventHandler handler = this.Grid.GridEvents[ WebDataGrid.EventRowSelectionChangedID ] as SelectedRowEventHandler;
			if( null != handler )
			{
				handler( this.Grid, e );
			}
		}

		/// <summary>
		/// Raises the <see cref="ColumnSelectionChanged"/> event, raised after a user selected a column / columns.
		/// </summary>
		/// <param name="e">A <see cref="SelectedColumnEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnColumnSelectionChanged( SelectedColumnEventArgs e )
		{
			SelectedColumnEventHandler handler = this.Grid.GridEvents[ WebDataGrid.EventColumnSelectionChangedID ] as SelectedColumnEventHandler;
			if( null != handler )
			{
				handler( this.Grid, e );
			}
		}        

		/// <summary>
		/// Raises the server-side selection events collected while loading the client state.
		/// </summary>
		protected internal override void RaiseServerEvents()
		{
			// Events go out in the order they were queued while the state loaded.
			base.RaiseServerEvents();
            
			foreach(Pair entry in this.EventList)
			{
				switch((GridSelectionProps)entry.First)
				{
					case (GridSelectionProps.SelectedCells):
						Pair entrycell = (Pair)entry.Second;
						this.OnCellSelectionChanged(
							new SelectedCellEventArgs(
							entrycell.First as SelectedCellCollection,
							entrycell.Second as SelectedCellCollection));

						break;

					case (GridSelectionProps.SelectedRows):
						Pair entryrow = (Pair)entry.Second;
						this.OnRowSelectionChanged(
							new SelectedRowEventArgs(
							entryrow.First as SelectedRowCollection,
							entryrow.Second as SelectedRowCollection));
						break;

					case (GridSelectionProps.SelectedColumns):
						Pair entrycol = (Pair)entry.Second;
						this.OnColumnSelectionChanged(
							new SelectedColumnEventArgs(
							entrycol.First as SelectedColumnCollection,
							entrycol.Second as SelectedColumnCollection));
						break;

				}
			}
		}

		#endregion //Events
        
		/// <summary>
		/// Overridden. Copies the property settings of the behavior to the specified settings object.
		/// </summary>
		/// <param name="obj">an object to copy the settings to.</param>
		public override void CopyTo(ObjectBase obj)
		{
			base.CopyTo (obj);
			Selection copy = (Selection)obj;

			// Server handlers are copied only when both behaviors already have a grid.
			if (copy.Grid != null && this.Grid != null)
			{
				if (this.Grid.GridEvents[ WebDataGrid.EventCellSelectionChangedID ] != null)
					copy.Grid.GridEvents.AddHandler( WebDataGrid.EventCellSelectionChangedID, this.Grid.GridEvents[ WebDataGrid.EventCellSelectionChangedID ]);
				if (this.Grid.GridEvents[ WebDataGrid.EventRowSelectionChangedID ] != null)
					copy.Grid.GridEvents.AddHandler( WebDataGrid.EventRowSelectionChangedID, this.Grid.GridEvents[ WebDataGrid.EventRowSelectionChangedID ]);
				if (this.Grid.GridEvents[ WebDataGrid.EventColumnSelectionChangedID ] != null)
					copy.Grid.GridEvents.AddHandler( WebDataGrid.EventColumnSelectionChangedID, this.Grid.GridEvents[ WebDataGrid.EventColumnSelectionChangedID ]);
			}

			// The flags are copied only if they were created, so nothing is allocated on the
			// source.
			if (this._selectionAutoPostBackFlags != null)
				this._selectionAutoPostBackFlags.CopyTo(copy.AutoPostBackFlags);

		}
	}
	#endregion

	#region ClientEvents
	/// <summary>
	/// Holds client-side event handlers.
	/// </summary>
	public class SelectionClientEvents : ClientEventsBase
	{            
		#region Client events keys
		/// <summary>
		/// These IDs are positions in _namesLocal counted from 1, so reordering either one breaks
		/// the mapping between events and names.
		/// </summary>
		private const int RowSelectionChangingID  = 1;
		private const int RowSelectionChangedID   = 2;
		private const int CellSelectionChangingID = 3;
		private const int CellSelectionChangedID  = 4;
		private const int ColumnSelectionChangingID = 5;
		private const int ColumnSelectionChangedID  = 6;

		/// <summary>
		/// Number of properties defined in UltraWebGrid.SelectionClientEvents class.
		/// </summary>
		/// <remarks>This class is processed as part of a larger array, so 
		/// until we have proper extensibility, we must remember to update this
		/// whenever we add/remove/reorder properties.</remarks>
		private const int NumberOfPropertiesLocal = 6;

		/// <summary>
		/// Client-side property ID from which this class defines properties.
		/// </summary>
		protected const int NumberOfProperties = 7;

		#endregion

		/// <summary>
		/// Client events declared in this class. Names are in client-side.
		/// </summary>
		static string[] _namesLocal =
		{
			"RowSelectionChanging",
			"RowSelectionChanged",
			"CellSelectionChanging",
			"CellSelectionChanged",
			"ColumnSelectionChanging", 
			"ColumnSelectionChanged"
		};

		private Selection _selection;

		/// <summary>
		/// Creates new instance of the SelectionClientEvents class. 
		/// </summary>
		/// <param name="owner">WebDataGrid instance for which client-side events to handle.</param>
		/// <param name="selection">Selection instance for which client-side events to handle.</param>
		/// <param name="trackViewState">Value indicating whether view-state tracking is enabled for this instance.</param>
		public SelectionClientEvents(WebDataGrid owner, Selection selection, bool trackViewState) : base(owner, trackViewState)
		{
			this.AddNames(_namesLocal);
			this._selection = selection;
		}

		private WebDataGrid Grid 
		{
			get
			{
				return this._selection.Grid;
			}
		}

		#region Client side events

		/// <summary>
		/// A function that is called before the selection is changed.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_RowSelectionChanging")]
		[NotifyParentProperty(true)]
		public string RowSelectionChanging
		{
			get
			{
				return this.GetProperty(RowSelectionChangingID);
			}
		    set
		    {
				this.SetProperty(RowSelectionChangingID, value);
		    }
    
		}
		/// <summary>
		/// A function that is called after the selection is changed.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_RowSelectionChanged")]
		[NotifyParentProperty(true)]
		public string RowSelectionChanged
		{
			get
			{
				return this.GetProperty(RowSelectionChangedID);
			}
		    set
		    {
				this.SetProperty(RowSelectionChangedID, value);
		    }
    	    
		}

		/// <summary>
		/// A function that is called before the selection is changed.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_CellSelectionChanging")]
		[NotifyParentProperty(true)]
		public string CellSelectionChanging
		{
			get
			{
				return this.GetProperty(CellSelectionChangingID);
			}
		    set
		    {
				this.SetProperty(CellSelectionChangingID, value);
		    }
    
		}
		/// <summary>
		/// A function that is called after the selection is changed.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_CellSelectionChanged")]
		[NotifyParentProperty(true)]
		public string CellSelectionChanged
		{
			get
			{
				return this.GetProperty(CellSelectionChangedID);
			}
		    set
		    {
				this.SetProperty(CellSelectionChangedID, value);
		    }
    	    
		}

		/// <summary>
		/// A function that is called before the selection is changed.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_ColumnSelectionChanging")]
		[NotifyParentProperty(true)]
		public string ColumnSelectionChanging
		{
			get
			{
				return this.GetProperty(ColumnSelectionChangingID);
			}
		    set
		    {
				this.SetProperty(ColumnSelectionChangingID, value);
		    }
    
		}
		/// <summary>
		/// A function that is called after the selection is changed.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_ColumnSelectionChanged")]
		[NotifyParentProperty(true)]
		public string ColumnSelectionChanged
		{
			get
			{
				return this.GetProperty(ColumnSelectionChangedID);
			}
			set
			{
				this.SetProperty(ColumnSelectionChangedID, value);
			}
    	    
		}
		#endregion

		/// <summary>
		/// Retrieves the action based on the event property name and the AutoPostBackFlags.
		/// </summary>
		/// <param name="indexOfClientEventName">Index of the client event.</param>
		/// <returns>The postback action to perform for the event.</returns>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			// Changed events post back only when their flag is set. They are synchronous without
			// Ajax and asynchronous with it. Changing events fall through to the base.
			if (indexOfClientEventName == CellSelectionChangedID)
			{
				if (!this._selection.AutoPostBackFlags.CellSelectionChanged)
					return AutoPostBackFlag.Off;
				if (!this.Grid.EnableAjax)
					return AutoPostBackFlag.On;
				return AutoPostBackFlag.Async;
			}
			else if (indexOfClientEventName == ColumnSelectionChangedID)
			{
				if (!this._selection.AutoPostBackFlags.ColumnSelectionChanged)
					return AutoPostBackFlag.Off;
				if (!this.Grid.EnableAjax)
					return AutoPostBackFlag.On;
				return AutoPostBackFlag.Async;
			}
			else if (indexOfClientEventName == RowSelectionChangedID)
			{
				if (!this._selection.AutoPostBackFlags.RowSelectionChanged)
					return AutoPostBackFlag.Off;
				if (!this.Grid.EnableAjax)
					return AutoPostBackFlag.On;
				return AutoPostBackFlag.Async;
			}

			return base.PostBackAction(indexOfClientEventName);
		}
	}
	#endregion //ClientEvents
}
