/*
 * Implements a row island: a child grid holding the child rows of one parent record in a
 * hierarchical grid, or the top-level view when its band is the main grid itself. Most layout,
 * style and behavior properties use a value stored locally in RunBot and otherwise fall back to
 * the assigned band, while view state, Ajax and enablement switches come straight from the main
 * grid. Behaviors are built lazily, first by copying the band's behaviors, then by inheriting
 * eligible ones from the grid that owns the parent row. Post data is handled bottom-up: a grid
 * waits until each child ContainerGrid has reported, handles its own data, then advances its
 * parent's counter. During a load-on-demand callback the expanding row is found by ID, its
 * children are bound through PopulateRecord, and the new row island HTML, script descriptors and
 * styles are returned.
 */
namespace Infragistics.Web.UI.GridControls
{
    using Infragistics.Web.UI.GridControls;
    using Infragistics.Web.UI.Framework;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing.Design;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Xml;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Web.UI.Design;
    using System.ComponentModel.Design;
    using System.Collections.Specialized;
    using Infragistics.Web.UI.GridControls.Design;
    using Infragistics.Web.UI.Framework.Data;
    using System.Reflection;
	using System.ComponentModel.Design.Serialization;
	using System.CodeDom;

    /// <summary>
    /// Represents a container object for root level (child) rows for the parent rows (<see cref="ContainerGridRecord"/>) in the target row island.
    /// </summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class ContainerGrid : Infragistics.Web.UI.GridControls.WebDataGrid, IBand, IXPathDataNavigableChild, IXPathDataNavigableObject, IAppStylingPriority, ICollectionObject, IStateManager, IPostBackDataHandler
    {

        /// <summary>
        /// Keys for values kept in RunBot for this grid; the getters below treat a missing key as
        /// "not set locally" and fall back to the band.
        /// </summary>
        private const string EXPANDABLE_AREA_CSS = "CG0";
        private const string WIDTH = "CG1";
        private const string EXPANSION_COLUMN_CSS = "CG2";
        private const string HEIGHT = "CG3";

        #region Member Variables

        /// <summary>
        /// Top-level hierarchical grid; set by the parameterized constructor or derived in
        /// OnAddedToCollection, and read without null checks by the properties that delegate to it,
        /// so it must be set before they are used.
        /// </summary>
        private Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid _mainGrid;
        /// <summary>
        /// Band settings source for fallback values; when null each fallback getter returns the
        /// base grid's own value instead.
        /// </summary>
        private IBand _band;
        private int _level;
        /// <summary>
        /// True until BehaviorsInternal has copied band and parent behaviors once; DeleteBehaviors
        /// sets it back so the next access copies them again.
        /// </summary>
        private bool _initBehaviors = true;
        /// <summary>
        /// Collection that holds this grid as a row island; its Owner is the parent record, so a
        /// null value means there is no ParentRow.
        /// </summary>
        private ContainerGridCollection _owner;
        /// <summary>
        /// Set only by the public constructor or restored from the "__manualLOD" view state flag;
        /// it routes DataBind to the base binding, forces EnableDataViewState to true and lets
        /// AutoGenerateColumns default to true when there are no columns.
        /// </summary>
        private bool _manualLoadOnDemand = false;
        /// <summary>
        /// Client events created before the main grid has initialized; held here until
        /// CopyClientEventsToRunBot hands them to RunBot and clears the field.
        /// </summary>
        private ClientEventsBase _clientEventsTemporary;
        /// <summary>
        /// Number of direct child controls whose exact type is ContainerGrid, recounted after view
        /// state load; the post data counters are compared against it to know when every child has
        /// reported.
        /// </summary>
        internal protected int _childGridsCount = 0;
        /// <summary>
        /// Script descriptors of the row islands under this grid's rows, added by each child in
        /// RegisterRowIslandScriptDescriptors and written out in CallbackRender.
        /// </summary>
        private List<DescriptorObject> _childDescriptors;
        /// <summary>
        /// Indices of this grid's expanded rows that have a registered row island, each added at
        /// most once.
        /// </summary>
        private List<int> _visibleChildGridRowIndecies;
        /// <summary>
        /// Each handler field keeps the exact delegate that was attached so OnUnload can detach it;
        /// a null field means not attached, which makes InitHandlers safe to call again.
        /// </summary>
        private GridBehaviorEvents.AfterRecordXslRenderHandler _afterRecordXslRender;
        private GridBehaviorEvents.CreateCustomTemplateHandler _createCustomTemplate;
        private GridBehaviorEvents.BeforeRecordItemsXslRenderHandler _beforeRecordItemsXslRender;
        private GridBehaviorEvents.PreRenderHandler _preRender;
        private GridBehaviorEvents.CaptionXslRenderingHandler _captionXslRendering;
        private GridBehaviorEvents.RecordsXslRenderingHandler _recordsXslRendering;
        private GridHierarchicalBehaviorEvents.ShowFooterChangedHandler _showFooterChanged;
        private GridHierarchicalBehaviorEvents.ShowHeaderChangedHandler _showHeaderChanged;
        /// <summary>
        /// Guards LoadViewState so only its first call restores state.
        /// </summary>
        private bool _viewStateLoaded = false;
        /// <summary>
        /// Row count restored from view state key "rowsCount"; null when absent, and used after
        /// post data to drop row islands that have no rows.
        /// </summary>
        internal Nullable<int> rowCount;
        /// <summary>
        /// Guards SaveViewState so only its first call per instance produces state; later calls
        /// return null.
        /// </summary>
        private bool _viewStateSaved = false;
        /// <summary>
        /// Lazily built XML view of this grid, returned by the Xml getter when no text node wrapper
        /// exists.
        /// </summary>
        private XPathGrid _gridXml;
        /// <summary>
        /// Text node wrapping this grid's rendered HTML, built only for an owned island outside
        /// callbacks and load-on-demand rendering; when set it takes precedence over _gridXml.
        /// </summary>
        private XPathNavigableText _node;
        /// <summary>
        /// Advanced by each child ContainerGrid once it has finished its own post data;
        /// LoadPostData acts only when it equals _childGridsCount.
        /// </summary>
        internal int loadPostDataChildCounter = 0;
        /// <summary>
        /// Post data key and collection kept from an early LoadPostData call so a finishing child
        /// can call this grid again with the same arguments.
        /// </summary>
        internal string postDataKeyInternal;
        internal NameValueCollection postCollectionInternal;
        /// <summary>
        /// True only while PopulateRecord binds a row's children; child grids read it through
        /// IsParentRowPopulating.
        /// </summary>
        internal bool _populatingRecord = false;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerGrid"/> class.
        /// </summary>
        public ContainerGrid()
        {
            // A grid made with this constructor has no main grid, owner or band of its own, so it
            // is marked for manual load on demand.
            this._manualLoadOnDemand = true;
        }
        #endregion
        #region Constructor2
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerGrid"/> class with parameters.
        /// </summary>
        protected internal ContainerGrid(Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid mainGrid, ContainerGridCollection owner, IBand band)
        {
            // The owner is stored so ParentRow resolves at once; a band equal to the main grid is
            // treated throughout as the top-level view rather than a child island.
            this._owner = owner;
            this._mainGrid = mainGrid;
            this.Band = band;
        }
        #endregion Constructor2

        #region MainGrid

        /// <summary>
        /// Gets the <see cref="Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid"/> object 
        /// associated to the multitier grid (the top level owner grid).
        /// </summary>
        public Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid MainGrid
        {
            get
            {
                return this._mainGrid;
            }
        }

        #endregion

        #region ParentRow
        /// <summary>
        /// Gets parent row object.
        /// </summary>
        public ContainerGridRecord ParentRow
        {
            get
            {
                // The owning collection's Owner is the parent record; without an owner there is no
                // parent row.
                if (this._owner != null)
                    return this._owner.Owner;
                return null;
            }
        }
        #endregion

        #region Level
        /// <summary>
        /// Gets or sets the row level.
        /// </summary>
        public int Level
        {
            get
            {
                return this._level;
            }

            set
            {
                this._level = value;
            }
        }
        #endregion

        #region ApplyDataKeyFields
        public override string DataKeyFields
        {
            get
            {
                // An empty local value falls back to the band; for example a band with
                // DataKeyFields "ID" and no local value yields "ID".
                if (String.IsNullOrEmpty(base.DataKeyFields) && this._band != null)
                    return _band.DataKeyFields;

                return base.DataKeyFields;
            }
        }
        #endregion

        #region ApplyAutoGenerateColumns
        public override bool AutoGenerateColumns
        {
            get
            {
                // Order of precedence: a locally stored value wins; otherwise a manual
                // load-on-demand grid with zero columns returns true; otherwise the band decides.
                // The Columns read may first clone the band's columns, so Count is zero only when
                // the band has none.
                if (!RunBot.HasValue(AUTOGENERATECOLUMNS))
                {
                    if (this.IsManualLoadOnDemand &&
                        this.Columns.Count == 0)
                        return true;

                    if (this._band != null)
                        return this._band.AutoGenerateColumns;
                }

                return base.AutoGenerateColumns;
            }
        }
        #endregion

        #region HasDataSource
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Boolean HasDataSource
        {
            get
            {
                // Always taken from the main grid; EnsureChildControls stops early when this is
                // false during load on demand.
                return this.MainGrid.HasDataSource;
            }
        }
        #endregion

        #region IsManualLoadOnDemand
        public bool IsManualLoadOnDemand
        {
            get
            {
                return this._manualLoadOnDemand;
            }
        }
        #endregion

        #region StyleSet Properties

        #region StyleSetName
        public override string StyleSetName
        {
            get
            {
                // For a child grid with no local name, the main grid's name is written into the
                // base property, so later reads return it even if the main grid changes.
                if (this.Band != this.MainGrid && string.IsNullOrEmpty(base.StyleSetName))
                    base.StyleSetName = this.MainGrid.StyleSetName;

                return base.StyleSetName;
            }

            set
            {
                base.StyleSetName = value;
            }
        }
        #endregion

        #region StyleSetPath
        public override string StyleSetPath
        {
            get
            {
                // Same rule as StyleSetName: a child grid copies the main grid's path into its own
                // property on first read when it has none.
                if (this.Band != this.MainGrid && string.IsNullOrEmpty(base.StyleSetPath))
                    base.StyleSetPath = this.MainGrid.StyleSetPath;

                return base.StyleSetPath;
            }

            set
            {
                base.StyleSetPath = value;
            }
        }
        #endregion

        #endregion

        #region Band
        /// <summary>
        /// Gets or sets the band settings object.
        /// </summary>
        public IBand Band
        {
            get
            {
                return this._band;
            }

            set
            {
                this._band = value;
            }
        }
        #endregion

        #region HasBand
        internal Boolean HasBand
        {
            get
            {
                return (this._band != null);
            }
        }
        #endregion

        #region DetermineChildGridsCount
        private void DetermineChildGridsCount()
        {
            // Counts only controls of exactly this type, so subclasses and other controls are
            // ignored; for example two row islands and a label give a count of two.
            this._childGridsCount = 0;

            foreach (Control control in this.Controls)
            {
                if (control != null)
                {
                    if (control.GetType() == typeof(ContainerGrid))
                        this._childGridsCount++;
                }
            }
        }
        #endregion DetermineChildGridsCount

        #region ChildDescriptors
        internal List<DescriptorObject> ChildDescriptors
        {
            get
            {
                // Created on first access so grids without child islands never allocate the list.
                if (this._childDescriptors == null)
                    this._childDescriptors = new List<DescriptorObject>();

                return this._childDescriptors;
            }
        }
        #endregion ChildDescriptors

        #region VisibleChildGridRowIndecies
        internal List<int> VisibleChildGridRowIndecies
        {
            get
            {
                if (this._visibleChildGridRowIndecies == null)
                    this._visibleChildGridRowIndecies = new List<int>();

                return this._visibleChildGridRowIndecies;
            }
        }

        #endregion VisibleChildGridRowIndecies

        #region OnInit
        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);

            // Handlers point at the main grid's renderer, which design mode does not need.
            if (!this.DesignMode)
                this.InitHandlers();
        }
        #endregion OnInit

        #region OnLoad

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad( e );

            // Footer and header captions are rebuilt after base loading, and again whenever the
            // main grid raises ShowFooterChanged or ShowHeaderChanged.
            this.EnsureFooterCaptions();
            this.EnsureHeaderCaptions();
        }

        #endregion //OnLoad

        #region GenerateHiddenCssClasses

        protected override void GenerateHiddenCssClasses()
        {
            foreach (ControlDataField field in this.Fields)
            {
                // Classes are registered only on full requests or while this island is loading on
                // demand, so ordinary Ajax postbacks keep existing classes; CallbackRender also
                // calls this for each new island.
                if (!AppSettings.IsAjaxPostBack || this.IsLoadingOnDemand)
                {
                    // Fields with a Default hidden state get no class; True registers
                    // "display:none;" and False registers an empty style.
                    if (field.HiddenInternal != DefaultableBoolean.Default)
                    {
                        field.HiddenCssClass = AppSettings.AppStylingManager.CssRegistry.Add(
                            string.Format("{0}", (field.HiddenInternal == DefaultableBoolean.True ? "display:none;" : string.Empty)),
                            null);
                    }
                }
            }
        }

        #endregion //GenerateHiddenCssClasses

        #region InitHandlers

        internal protected void InitHandlers()
        {
            // The first six handlers route this grid's rendering events to the main grid's
            // renderer, so one renderer draws every island; each null check stops a second
            // subscription if InitHandlers runs twice.
            if (this._afterRecordXslRender == null)
            {
                this._afterRecordXslRender = new GridBehaviorEvents.AfterRecordXslRenderHandler(this.MainGrid.Renderer.BehaviorEvents_AfterRecordXslRender);
                this.BehaviorEvents.AfterRecordXslRender += this._afterRecordXslRender;
            }

            if (this._createCustomTemplate == null)
            {
                this._createCustomTemplate = new GridBehaviorEvents.CreateCustomTemplateHandler(this.MainGrid.Renderer.BehaviorEvents_CreateCustomTemplates);
                this.BehaviorEvents.CreateCustomTemplates += _createCustomTemplate;
            }

            if (this._beforeRecordItemsXslRender == null)
            {
                this._beforeRecordItemsXslRender = new GridBehaviorEvents.BeforeRecordItemsXslRenderHandler(this.MainGrid.Renderer.BehaviorEvents_BeforeRecordItemsXslRender);
                this.BehaviorEvents.BeforeRecordItemsXslRender += this._beforeRecordItemsXslRender;
            }

            if (this._preRender == null)
            {
                this._preRender = new GridBehaviorEvents.PreRenderHandler(this.MainGrid.Renderer.BehaviorEvents_PreRender);
                this.BehaviorEvents.PreRender += _preRender;
            }

            if (this._captionXslRendering == null)
            {
                this._captionXslRendering = new GridBehaviorEvents.CaptionXslRenderingHandler(this.MainGrid.Renderer.BehaviorEvents_CaptionXslRendering);
                this.BehaviorEvents.CaptionXslRendering += this._captionXslRendering;
            }

            if (this._recordsXslRendering == null)
            {
                this._recordsXslRendering = new GridBehaviorEvents.RecordsXslRenderingHandler(this.MainGrid.Renderer.BehaviorEvents_RecordsXslRendering);
                this.BehaviorEvents.RecordsXslRendering += this._recordsXslRendering;
            }

            if ( this._showFooterChanged == null )
            {
                // These two handlers subscribe to the main grid's events rather than this grid's,
                // so header and footer captions follow changes made on the main grid; OnUnload
                // removes them from the same source.
                this._showFooterChanged = new GridHierarchicalBehaviorEvents.ShowFooterChangedHandler( this.BehaviorEvents_ShowFooterChanged );
                this.MainGrid.BehaviorEvents.ShowFooterChanged += this._showFooterChanged;
            }

            if (this._showHeaderChanged == null)
            {
                this._showHeaderChanged = new GridHierarchicalBehaviorEvents.ShowHeaderChangedHandler( this.BehaviorEvents_ShowHeaderChanged );
                this.MainGrid.BehaviorEvents.ShowHeaderChanged += this._showHeaderChanged;
            }
        }

        #endregion InitHandlers

        #region BehaviorEvents_ShowHeaderChanged

        protected void BehaviorEvents_ShowHeaderChanged( object sender )
        {
			// Rebuilds header captions when the main grid changes its ShowHeader setting.
			this.EnsureHeaderCaptions();
        }

        #endregion BehaviorEvents_ShowHeaderChanged

        #region BehaviorEvents_ShowFooterChanged

        protected void BehaviorEvents_ShowFooterChanged( object sender )
        {
			// Rebuilds footer captions when the main grid changes its ShowFooter setting.
			this.EnsureFooterCaptions();
        }

        #endregion BehaviorEvents_ShowFooterChanged

        #region OnUnload
        protected override void OnUnload(System.EventArgs e)
        {
            // Each handler is detached from the same event source it was attached to and its field
            // nulled, so InitHandlers can attach it again on a later request.
            base.OnUnload(e);

            if (this._afterRecordXslRender != null)
            {
                this.BehaviorEvents.AfterRecordXslRender -= this._afterRecordXslRender;
                this._afterRecordXslRender = null;
            }

            if (this._createCustomTemplate != null)
            {
                this.BehaviorEvents.CreateCustomTemplates -= this._createCustomTemplate;
                this._createCustomTemplate = null;
            }

            if (this._beforeRecordItemsXslRender != null)
            {
                this.BehaviorEvents.BeforeRecordItemsXslRender -= this._beforeRecordItemsXslRender;
                this._beforeRecordItemsXslRender = null;
            }

            if (this._preRender != null)
            {
                this.BehaviorEvents.PreRender -= this._preRender;
                this._preRender = null;
            }

            if (this._captionXslRendering != null)
            {
                this.BehaviorEvents.CaptionXslRendering -= this._captionXslRendering;
                this._captionXslRendering = null;
            }

            if (this._recordsXslRendering != null)
            {
                this.BehaviorEvents.RecordsXslRendering -= this._recordsXslRendering;
                this._recordsXslRendering = null;
            }

            if ( this._showFooterChanged != null )
            {
                this.MainGrid.BehaviorEvents.ShowFooterChanged -= this._showFooterChanged;
                this._showFooterChanged = null;
            }

            if ( this._showHeaderChanged != null )
            {
                this.MainGrid.BehaviorEvents.ShowHeaderChanged -= this._showHeaderChanged;
                this._showHeaderChanged = null;
            }
        }
        #endregion OnUnload

        #region OnInitializeRow

        protected override void OnInitializeRow(object sender, RowEventArgs e)
        {
            // Row initialization is forwarded to the main grid so handlers registered there also
            // run for rows of row islands.
            base.OnInitializeRow(sender, e);

            // MultiTier consumability
            if(this._mainGrid != null)
                this._mainGrid.OnInitializeRow(e);
        }

        protected override bool SkipInitializeRow
        {
            get
            {
                // Without a main grid the base decision stands; with one, rows are skipped only
                // when the base would skip them and the main grid has no InitializeRow handler.
                if (this._mainGrid == null)
                    return base.SkipInitializeRow;

                return base.SkipInitializeRow && !this._mainGrid.HandlesInitializeRow;
            }
        }
        #endregion OnInitializeRow

        #region Rows

        /// <summary>
        /// Gets a <see cref="ContainerGridRecordCollection"/>  containing all rows within the ContainerGrid
        /// </summary>
        public ContainerGridRecordCollection Rows
        {
            get
            {
                // The cast holds because CreateRecordCollection always supplies a
                // ContainerGridRecordCollection.
                return base.Rows as ContainerGridRecordCollection;
            }
        }
        #endregion //Rows

        #region CreateRecordCollection

        protected internal override ControlDataRecordCollection CreateRecordCollection()
        {
            return new ContainerGridRecordCollection();
        }

        #endregion //CreateRecordCollection

        #region CreateRecord

        protected internal override ControlDataRecord CreateRecord()
        {
            // Each record is created with this grid as owner, which is how a record later reaches
            // OwnerControl and its RowIslands.
            return new ContainerGridRecord(this);
        }

        #endregion //CreateRecord

        #region EnableDataViewStateInternal

        protected internal override bool EnableDataViewStateInternal
        {
            get
            {
                // Reads go through the public EnableDataViewState, so a manual load-on-demand grid
                // or the main grid's setting decides, while writes still reach the base value.
                return this.EnableDataViewState;
            }
            set
            {
                base.EnableDataViewStateInternal = value;
            }
        }

        #endregion //EnableDataViewStateInternal

        #region IBand Interface

        #region OnLoad
        void IBand.OnLoad()
        {
        }
        #endregion OnLoad

        #region OnUnLoad
        void IBand.OnUnLoad()
        {
			
        }
        #endregion OnUnLoad

        #region EnableEmptyRowIslands
        bool IBand.EnableEmptyRowIslands
        {
            get
            {
                // Without a band empty row islands are reported as disabled and the setter does
                // nothing.
                if (!HasBand)
                    return false;

                return this.Band.EnableEmptyRowIslands;
            }
            set
            {
                if (HasBand)
                    this.Band.EnableEmptyRowIslands = value;
            }
        } 
        #endregion // EnableEmptyRowIslands

        #region HasEmptyRowIslandBands
        bool IBand.HasEmptyRowIslandBands
        {
            get
            {
                if (!HasBand)
                    return false;

                return this.Band.HasEmptyRowIslandBands;
            }
        } 
        #endregion //HasEmptyRowIslandBands

        #endregion //IBand Interface

        #region Properties using IBand

        #region DataMember
        public override string DataMember
        {
            get
            {
                // An empty local DataMember falls back to the band's, which also selects the view
                // GetCrudDataView asks the main grid for.
                if (String.IsNullOrEmpty(base.DataMember) && this._band != null)
                    return _band.DataMember;

                return base.DataMember;
            }
            set
            {
                base.DataMember = value;
            }
        }
        #endregion
        
        #region IsSelfReference
        /// <summary>
        /// Gets or sets whether the child <see cref="Infragistics.Web.UI.GridControls.ContainerGrid"/> is a self-referenced <see cref="Infragistics.Web.UI.GridControls.Band"/> object (returns false if HasBand is false).
        /// </summary>
        /// <remarks>
        /// <p class="body">Setting this property is not supported on a <b>ContainerGrid</b> and will throw an exception.</p>
        /// </remarks>
        [DefaultValue(false)]
        public virtual Boolean IsSelfReference
        {
            get
            {
                // Reported only through the band; without one it is false, and the setter always
                // throws.
                return this._band != null && this._band.IsSelfReference;
            }
            set
            {
                throw new NotSupportedException("IsSelfReference property can not be set explicitly on a ContainerGrid.");
            }
        }
        #endregion IsSelfReference

        #region Columns
        public override GridFieldCollection Columns
        {
            get
            {
                // The band's columns are cloned into this grid only while it has none, so the copy
                // happens once; for example a band with three columns gives three clones on first
                // read. Page must be set because the postback state is passed to Add.
                if (this._band != null && this._band.Columns.Count > 0 && !this.HasColumns)
                {
                    for (int index = 0; index < this._band.Columns.Count; index++)
                        base.Columns.Add(this._band.Columns[index].Clone() as GridField, !this.Page.IsPostBack, false);
                }
                return base.Columns;
            }
        }
        #endregion Columns

        #region AltItemCssClass
        public override string AltItemCssClass
        {
            get
            {
                // Like the other CSS getters below, a value stored in RunBot wins and otherwise
                // the band's value is used.
                if (!RunBot.HasValue(ALTITEMCSSCLASS) && this._band != null)
                    return this._band.AltItemCssClass;

                return base.AltItemCssClass;
            }
        }
        #endregion AltItemCssClass

        #region FooterCaptionCssClass
        public override string FooterCaptionCssClass
        {
            get
            {
                // Footer caption class: local value first, then the band's.
                if ( !RunBot.HasValue( FOOTERCSSCLASS ) && this._band != null )
                    return this._band.FooterCaptionCssClass;

                return base.FooterCaptionCssClass;
            }
        }
        #endregion FooterCaptionCssClass

        #region HeaderCaptionCssClass
        public override string HeaderCaptionCssClass
        {
            get
            {
                if (!RunBot.HasValue(HEADERCSSCLASS) && this._band != null)
                    return this._band.HeaderCaptionCssClass;

                return base.HeaderCaptionCssClass;
            }
        }
        #endregion HeaderCaptionCssClass

        #region ItemCssClass
        public override string ItemCssClass
        {
            get
            {
                if (!RunBot.HasValue(ITEMCSSCLASS) && this._band != null)
                    return this._band.ItemCssClass;

                return base.ItemCssClass;
            }
        }
        #endregion ItemCssClass

        #region Height
        public override Unit Height
        {
            get
            {
                // Only a band that is not the main grid supplies a height, and only when no local
                // height is stored; a non-empty band height is copied into the base property
                // before it is returned.
                if (this._band != null &&
                    !(this._band.GetType() == typeof(WebHierarchicalDataGrid)) &&
                    !RunBot.HasValue(HEIGHT))
                {
                    if (!this._band.Height.IsEmpty)
                        base.Height = this._band.Height;
                }
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
        #endregion Height

        #region Width
        public override Unit Width
        {
            get
            {
                // A non-main band width is copied in when no local width exists; for example a
                // band width of 500px makes this grid 500px wide.
                if (this._band != null && 
                    !(this._band.GetType() == typeof(WebHierarchicalDataGrid)) &&
                    !RunBot.HasValue(WIDTH) &&
                    !this._band.Width.IsEmpty)
                {
                    base.Width = this._band.Width;
                }
                else
                {
                    // Otherwise an island without its own width, other than the main grid's
                    // GridView, gets 100% when the main grid has a width and no column sets one.
                    if (base.Width.IsEmpty && this != this.MainGrid.GridView)
                    {
                        if (!this.MainGrid.Width.IsEmpty && !this.IsColumnWidthSet())
                            base.Width = Unit.Percentage(100);
                    }
                }
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }
        #endregion Width

        #region DefaultColumnWidth
        public override Unit DefaultColumnWidth
        {
            get
            {
                // Default column width comes from the band unless a local value is stored.
                if (!RunBot.HasValue(DEFAULTCOLUMNWIDTH) && this._band != null)
                    return this._band.DefaultColumnWidth;

                return base.DefaultColumnWidth;
            }
        }
        #endregion DefaultColumnWidth

        #region OwnerCollection
        System.Collections.IList IBand.OwnerCollection
        {
            get
            {
                // Without a band there is no owner collection to report.
                if (this._band == null)
                    return null;

                return this._band.OwnerCollection;
            }
        }
        #endregion OwnerCollection

        #region ExpansionColumnCss
        /// <summary>
        /// Gets or sets the expansion column css string
        /// </summary>
        public string ExpansionColumnCss
        {
            get
            {
                // A stored local value overrides the band; with neither set the result is an empty
                // string.
                if (!RunBot.HasValue(EXPANSION_COLUMN_CSS) && this._band != null)
                    return this._band.ExpansionColumnCss;

                return RunBot.GetValue(EXPANSION_COLUMN_CSS, String.Empty);
            }
            set
            {
                RunBot.SetValue(EXPANSION_COLUMN_CSS, value);
            }
        }
        #endregion //ExpansionColumnCss

        #region ExpandableAreaCssClass
        /// <summary>
        /// Gets or sets Expandable Area css String
        /// </summary>
        public string ExpandableAreaCssClass
        {
            get
            {
                // Same precedence as ExpansionColumnCss: local value, then band, then an empty
                // string.
                if (!RunBot.HasValue(EXPANDABLE_AREA_CSS) && this._band != null)
                    return this._band.ExpandableAreaCssClass;

                return RunBot.GetValue(EXPANDABLE_AREA_CSS, String.Empty);
            }
            set
            {
                RunBot.SetValue(EXPANDABLE_AREA_CSS, value);
            }
        }
        #endregion // ExpandableAreaCssClass

        #region CellSpacing
        public override int CellSpacing
        {
            get
            {
                // Cell spacing comes from the band unless a local value is stored.
                if (!RunBot.HasValue(CELLSPACING) && this._band != null)
                    return this._band.CellSpacing;

                return base.CellSpacing;
            }
        }
        #endregion CellSpacing

        #region ShowFooter
        public override Boolean ShowFooter
        {
            get
            {
                // Footer visibility comes from the band unless set locally; changes on the main
                // grid reach this grid through BehaviorEvents_ShowFooterChanged.
                if ( !RunBot.HasValue( SHOWFOOTER ) && this._band != null )
                    return this._band.ShowFooter;

                return base.ShowFooter;
            }
        }
        #endregion ShowFooter

        #region ShowHeader
        public override Boolean ShowHeader
        {
            get
            {
                // Header visibility follows the same rule as ShowFooter.
                if (!RunBot.HasValue(SHOWHEADER) && this._band != null)
                    return this._band.ShowHeader;

                return base.ShowHeader;
            }
        }
        #endregion ShowHeader

        #region Bands
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BandCollection Bands
        {
            get
            {
                // Child bands are those of the assigned band; null when there is none.
                if (this._band == null)
                    return null;

                return this._band.Bands;
            }
        }
        #endregion //Bands

        #region HasBands
        public Boolean HasBands
        {
            get
            {
                if (this._band == null)
                    return false;

                return this._band.HasBands;
            }
        }
        #endregion HasBands

        #region Key
        public string Key
        {
            get
            {
                // The key is read from the band and is empty without one; assignments are ignored.
                if (_band == null)
                    return string.Empty;
                return this._band.Key;
            }
            set
            {
                // nothing needs to be set
            }
        }

        #endregion Key

        #region ExpandButton
        public GridBehaviorsImageButton ExpandButton
        {
            get
            {
                // The band's expand button is used when a band exists, otherwise the main grid's.
                if (this._band != null)
                    return this._band.ExpandButton;
                return this.MainGrid.ExpandButton;
            }
        }
        #endregion ExpandButton

        #region CollapseButton
        public GridBehaviorsImageButton CollapseButton
        {
            get
            {
                // Collapse button follows the same rule as ExpandButton.
                if (this._band != null)
                    return this._band.CollapseButton;
                return this.MainGrid.CollapseButton;
            }
        }
        #endregion CollapseButton

        #region BandHasBehaviors
        public bool BandHasBehaviors
        {
            get
            {
                // False without a band, otherwise the band's own answer.
                return _band != null && this._band.BandHasBehaviors;
            }
        }
        #endregion BandHasBehaviors

        #region EnableViewState
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Boolean EnableViewState
        {
            get
            {
                // View state is switched on or off for the whole hierarchy by the main grid only.
                return this.MainGrid.EnableViewState;
            }
        }
        #endregion EnableViewState

        #region EnableAjax
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Boolean EnableAjax
        {
            get
            {
                return this.MainGrid.EnableAjax;
            }
        }
        #endregion EnableAjax

        #region Enabled
        public override Boolean Enabled
        {
            get
            {
                return this.MainGrid.Enabled;
            }
        }
        #endregion Enabled

        #region EnableDataViewState
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Boolean EnableDataViewState
        {
            get
            {
                // Manual load-on-demand grids always keep data view state, since their rows come
                // back on postback without the main grid binding them.
                if (this.IsManualLoadOnDemand)
                    return true;

                return this.MainGrid.EnableDataViewState;
            }
        }
        #endregion EnableDataViewState

        #region EnableRelativeLayout
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Boolean EnableRelativeLayout
        {
            get
            {
                return this.MainGrid.EnableRelativeLayout;
            }
        }
        #endregion EnableRelativeLayout

        #region AjaxIndicator
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override AjaxIndicator AjaxIndicator
        {
            get
            {
                // Islands never show their own Ajax indicator.
                return null;
            }
        }
        #endregion AjaxIndicator

        #endregion Properties using IBand

        #region Methods

        #region IsColumnWidthSet
        private Boolean IsColumnWidthSet()
        {
            // True as soon as any field has a non-empty width; used by Width to avoid forcing
            // 100%.
            foreach (GridField field in this.Fields)
                if (!field.Width.IsEmpty)
                    return true;
            return false;
        }
        #endregion IsColumnWidthSet

        #region DeleteBehaviors
        internal void DeleteBehaviors()
        {
            // Clears copied behaviors and re-arms copying, so the next BehaviorsInternal read
            // rebuilds them from the band and parent; nothing happens if the collection was never
            // created.
            if (this._behaviors != null)
            {
                this._behaviors.Clear();
                this._initBehaviors = true;
            }
        }
        #endregion DeleteBehaviors

        #region BehaviorsInternal
        protected internal override GridBehaviorCollection BehaviorsInternal
        {
            get
            {
                // The collection is created on first access and starts tracking view state at once
                // when this grid already tracks, so later changes are recorded.
                if (this._behaviors == null)
                {
                    this._behaviors = this.CreateBehaviors();
                    this._behaviors.Owner = this;
                    if (this.IsTrackingViewState)
                        ((IStateManager)this._behaviors).TrackViewState();
                }

                // The flag is cleared before copying so the loop runs only once per arming.
                if (this._initBehaviors)
                {
                    this._initBehaviors = false;

                    if (this._band != null && this._band.BandHasBehaviors)
                    {
                        foreach (GridBehavior behavior in this._band.Behaviors)
                        {
                            // A behavior type already present is skipped, so locally declared
                            // behaviors win over band copies and each type appears once.
                            if (this._behaviors.GetBehaviorByType(behavior.GetType()) == null)
                            {
                                GridBehavior newBehavior = (Activator.CreateInstance(behavior.GetType()) as GridBehavior);
                                this._behaviors.Add(newBehavior);
                                behavior.CopyTo(newBehavior, true);
                                // Copy the band events when the band is not the main grid.
                                if (this._band != this.MainGrid && typeof(IInheritableBehavior).IsAssignableFrom(newBehavior.GetType()))
                                {
                                    ((IInheritableBehavior)newBehavior).CopyBandEvents((Band)this._band);
                                }
                            }
                        }
                    }

                    // After the band's behaviors, behaviors of the grid that owns the parent row
                    // are offered, filling only types still missing.
                    if (this._band != this.MainGrid && this.ParentRow != null && (this.ParentRow.OwnerControl.HasBehaviors))
                    {
                        foreach (GridBehavior behavior in this.ParentRow.OwnerControl.BehaviorsInternal)
                        {
                            if (this._behaviors.GetBehaviorByType(behavior.GetType()) == null)
                            {
                                // If the behavior is inheritable and inheritance is enabled, or
                                // if the behavior is NOT inheritable, but is hierarchical.
                                if ((typeof(IInheritableBehavior).IsAssignableFrom(behavior.GetType()) && ((IInheritableBehavior)behavior).EnableInheritance) ||
                                    (!typeof(IInheritableBehavior).IsAssignableFrom(behavior.GetType()) && typeof(IHierarchicalBehavior).IsAssignableFrom(behavior.GetType())))
                                {
                                    GridBehavior newBehavior = (Activator.CreateInstance(behavior.GetType()) as GridBehavior);
                                    this._behaviors.Add(newBehavior);
                                    behavior.CopyTo(newBehavior, false);
                                }
                            }
                        }
                    }
                }

                // The collection is pointed at this grid if nothing else has claimed it.
                if (this._behaviors.ControlMain == null)
                    this._behaviors.ControlMain = this;
                
                return this._behaviors;
            }
        }
        #endregion //BehaviorsInternal

        #region LoadViewState
        protected override void LoadViewState(object savedState)
        {
            // The state is the two-item list from SaveViewState: base state at index 0 and the
            // level at index 1; only the first call is processed.
            if (!this._viewStateLoaded)
            {
                ArrayList savedStateList = (ArrayList)savedState;

                if (savedStateList[1] != null)
                {
                    // The level is applied only when index 1 holds an int; anything else leaves
                    // Level unchanged.
                    Nullable<int> tmpLevel = savedStateList[1] as Nullable<int>;
                    if (tmpLevel.HasValue)
                        Level = tmpLevel.Value;
                }

                base.LoadViewState(savedStateList[0]);

                // The manual load-on-demand mode survives postbacks through this flag, since the
                // parameterized constructor does not set it.
                if (this.ViewState["__manualLOD"] != null)
                    this._manualLoadOnDemand = true;

                // Child grids are counted once state is restored, giving the post data handlers
                // their target count.
                this.DetermineChildGridsCount();

                this.rowCount = this.ViewState["rowsCount"] as Nullable<int>;

                _viewStateLoaded = true;
            }
        }
        #endregion LoadViewState

        #region SaveViewState
        protected override object SaveViewState()
        {
            if (this._viewStateSaved)
                return null;

            this._viewStateSaved = true;

            // A manual load-on-demand grid records its mode and forces data view state on so its
            // rows can be restored.
            if (this._manualLoadOnDemand)
            {
                this.ViewState["__manualLOD"] = true;
                this.EnableDataViewStateInternal = true;
            }

            // The current row count is stored so RaisePostDataChangedEvent can later drop empty
            // islands.
            this.ViewState["rowsCount"] = this.Rows.Count;

            // Packed as [base state, level], the layout LoadViewState expects.
            return new ArrayList { base.SaveViewState(), this.Level };
        }
        #endregion SaveViewState

        #region DataBind

        public override void DataBind()
        {
			// Normal islands are bound through the main grid's data binding manager; manual
			// load-on-demand grids bind themselves like a plain grid.
			if (!_manualLoadOnDemand)
            {
				try
				{
					this.MainGrid.DataBindingManager.BindRowIsland(this);
				}
				catch(Exception ex)
				{
					// The inner exception's stack trace is preferred when present; the error is
					// rethrown only if no error template could be set up.
					string stackTrace = ex.StackTrace;
					if (ex.InnerException != null)
						stackTrace = ex.InnerException.StackTrace;

					if (!this.InitErrorTemplate(ex.Message, stackTrace))
						throw ex;
				}
            }
            else
            {
                base.DataBind();
            }
        }

        internal void DataBindInternal()
        {
            // Calls the base binding directly, skipping the main grid routing in DataBind.
            base.DataBind();
        }

        #endregion //DataBind

        #region GetCrudDataView

        /// <summary>
        /// Retrieves a DataSourceObjectView instance.
        /// </summary>
        /// <returns>a DataSourceObjectView that contains the data to use for this control.</returns>
        internal override DataSourceObjectView GetCrudDataView()
        {
            // The main grid supplies the view for this grid's DataMember; the base grid's own view
            // is used only when it has none.
            DataSourceObjectView view = this.MainGrid.GetDataView(this.DataMember);
            if (view == null) return base.GetCrudDataView();
            return view;
        }

        #endregion //GetCrudDataView

        #region EnsureDataBound
        // The container grid needs special handling to include its data if it has not yet been 
        // created in the ajax datalist apps.
        //
        protected override void EnsureDataBound()
        {
            // On an Ajax callback postback a child island that still needs binding is bound only
            // when the main grid has a data source and the "_!DataBound" marker is absent.
            if (AppSettings.IsAjaxPostBack &&
                RunBot.IsCallback &&
                 this.Band != this.MainGrid &&
                this.Page != null &&
                this.Page.IsPostBack &&
                RequiresDataBinding)
            {
                if (this.MainGrid.GetDataSource() != null &&
                    this.ViewState["_!DataBound"] == null)
                {
                    DataBind();
                }
            }
            else if (this.ViewState["_!DataBound"] == null && !this.DesignMode)
                base.EnsureDataBound();
        }
        #endregion //EnsureDataBound

        #endregion Methods

        #region IXPathDataNavigableChild Members

        #region Parent

        IXPathDataNavigableParent IXPathDataNavigableChild.Parent
        {
            get
            {
                // A grid without an owner sits directly under the XML root; owned islands report
                // their collection as parent.
                if (this._owner == null)
                    return this.XmlRoot as IXPathDataNavigableParent;

                return this._owner;
            }
            set
            {
                // The parent is fixed by ownership and cannot be reassigned.
                throw new NotSupportedException();
            }
        }

        #endregion Parent

        #region ChildIndex

        int IXPathDataNavigableChild.ChildIndex
        {
            get
            {
                // Position within the owning collection; a grid with no owner reports 0.
                if (this._owner == null)
                    return 0;

                return this._owner.IndexOf(this);
            }
        }

        #endregion ChildIndex

        #endregion //IXPathDataNavigableChild Members

        #region IXPathDataNavigableObject Members
        IXPathDataNavigable IXPathDataNavigableObject.Xml
        {
            get
            {
                // Built once per instance; an owned island rendered in a normal page pass is
                // wrapped as a text node holding its rendered HTML, linked to its first, next and
                // previous siblings.
                if (this._gridXml == null)
                {
                    this._gridXml = new XPathGrid(this, (XPathDataNavigable)this.XmlRoot, this.GenerateAdditionalAttributes());

                    if (this._owner != null && !RunBot.IsCallback && !this.IsRenderingForLoadOnDemand)
                    {
                        IXPathDataNavigableObject ownerObject = this._owner;
                        IXPathDataNavigableParent parent = ((IXPathDataNavigableChild)this).Parent;
                        this._node = new XPathNavigableText(ownerObject.Xml, this.GetRenderHTML());
                        this._node.Initialize(this, this._node.LocalName, null,
                            (IXPathDataNavigableObject)parent.GetFirstChild(),
                            (IXPathDataNavigableObject)parent.GetNextSibling(this),
                            (IXPathDataNavigableObject)parent.GetPrevSibling(this),
                            null);
                    }
                }

                if (this._node != null)
                    return this._node;

                return this._gridXml;
            }
        }
        #endregion //IXPathDataNavigableObject Members

        #region GenerateAdditionalAttributes
        private Hashtable GenerateAdditionalAttributes()
        {
            // Supplies RunBot's attribute hash to the XML view under the name "hashNumber".
            return new Hashtable { { "hashNumber", RunBot.XAttributeHash } };
        } 
        #endregion //GenerateAdditionalAttributes

        #region CreateRenderer
        protected override Infragistics.Web.UI.Framework.RendererBase CreateRenderer()
        {
            return new ContainerGridRenderer();
        }
        #endregion //CreateRenderer

        #region CreateRunBot
        protected override Infragistics.Web.UI.Framework.RunBot CreateRunBot()
        {
            // Attributes are initialized before the bot is returned, so
            // GenerateAdditionalAttributes can read XAttributeHash later.
            Infragistics.Web.UI.Framework.RunBot runBot = new ContainerGridBot(this);
            runBot.InitializeXAttributes();
            return runBot;
        }
        #endregion //CreateRunBot

        #region ICollectionObject

        /// <summary>
        /// Returns the collection object's unique object type
        /// </summary>
        /// <remarks>
        /// Whenever the object is serialized this value will be used to determine which type needs to 
        /// be instantiated and then deserialized.
        /// </remarks>
        /// <returns>A string representing the object type</returns>
        string ICollectionObject.GetObjectType()
        {
            // Dots in the full type name are swapped for tildes, for example "A.B.ContainerGrid"
            // becomes "A~B~ContainerGrid".
            return this.GetType().FullName.Replace('.', '~');
        }

        /// <summary>
        /// Method invoked when the object is removed from a ObjectCollection
        /// </summary>
        void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
        {
            // The owner is cleared only when the removing collection is the current one, so
            // removal from another collection leaves it intact.
            if (this._owner == owner)
                this._owner = null;
        }

        /// <summary>
        /// Method invoked when the object is added to a ObjectCollection
        /// </summary>
        void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
        {
            // An existing owner is kept; the main grid is then derived through owner, parent
            // record and its owner control, so the collection must be a ContainerGridCollection
            // with an Owner.
            if (this._owner == null)
                this._owner = owner as ContainerGridCollection;

            if (this._mainGrid == null)
                this._mainGrid = this._owner.Owner.OwnerControl.MainGrid;
        }

        /// <summary>
        /// Method invoked when the object is added to a ViewState as dirty. The collection object
        /// is responsible for iterating its child ViewState keys and saving them with their state 
        /// being marked dirty.
        /// </summary>
        void ICollectionObject.SetDirty()
        {
            // Every stored key is marked dirty so the whole state is saved again.
            ICollection viewStateKeys = ViewState.Keys;
            foreach (string key in viewStateKeys)
                ViewState.SetItemDirty(key, true);
        }

        /// <summary>
        /// Returns the index of grid within the ContainerGridCollection
        /// </summary>
        int ICollectionObject.Index
        {
            get
            {
                // -1 means the grid belongs to no collection.
                if (this._owner != null)
                    return this._owner.IndexOf(this);

                return -1;
            }
        }
        #endregion

        #region IStateManager

        /// <summary>
        /// Indicates whether state should be tracked
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                // The explicit interface members forward to the protected state methods so callers
                // holding IStateManager reach them.
                return IsTrackingViewState;
            }
        }

        /// <summary>
        /// Loads the view state
        /// </summary>
        void IStateManager.LoadViewState( object state )
        {
            LoadViewState( state );
        }

        /// <summary>
        /// Saves the view state
        /// </summary>
        object IStateManager.SaveViewState()
        {
            return SaveViewState();
        }

        /// <summary>
        /// Enables recording the state
        /// </summary>
        void IStateManager.TrackViewState()
        {
            TrackViewState();
        }

        #endregion

        #region IPostBackDataHandler Interface

        #region LoadPostData

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // Runs only once every child island has reported. With two children the first call
            // stores its arguments; each finishing child advances the counter and calls again, and
            // at count two this grid handles its data. A grid with no child islands acts at once;
            // the result is always true.
            if (this.loadPostDataChildCounter == this._childGridsCount)
            {
                RunBot.HandleLoadPostData(postDataKey, postCollection);

                // The chain continues only to a parent whose exact type is ContainerGrid or
                // WebHierarchicalDataGrid, which is called with its own stored arguments after its
                // counter is advanced.
                if(this.Parent.GetType() == typeof(Infragistics.Web.UI.GridControls.ContainerGrid))
                {
                    ContainerGrid containerGrid = (ContainerGrid)this.Parent;

                    containerGrid.loadPostDataChildCounter++;

                    containerGrid.LoadPostData(containerGrid.postDataKeyInternal, containerGrid.postCollectionInternal);
                }
                else if (this.Parent.GetType() == typeof(Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid))
                {
                    WebHierarchicalDataGrid webHierarchicalGrid = (WebHierarchicalDataGrid)this.Parent;

                    webHierarchicalGrid.loadPostDataChildCounter++;

                    webHierarchicalGrid.LoadPostData(webHierarchicalGrid.postDataKeyInternal, webHierarchicalGrid.postCollectionInternal);
                }
            }
            else
            {
                postDataKeyInternal = postDataKey;
                postCollectionInternal = postCollection;
            }

            return true;
        }
        #endregion LoadPostData

        #region RaisePostDataChangedEvent

        private bool _isPostDataChangedProccessed = false;
        internal int raisePostDataChangedEventChildCounter = 0;

        /// <summary>
        /// Uses the same child counting as LoadPostData, so change events run after every child
        /// island has run its own.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            if (this.raisePostDataChangedEventChildCounter == this._childGridsCount)
            {
                RunBot.HandleRaisePostDataChangedEvent();
                // Marks post data as handled, which EnsureChildControls requires before it
                // populates an expanding row.
                this._isPostDataChangedProccessed = true;

                if (this.Parent.GetType() == typeof(Infragistics.Web.UI.GridControls.ContainerGrid))
                {
                    ContainerGrid containerGrid = (ContainerGrid)this.Parent;
                    containerGrid.raisePostDataChangedEventChildCounter++;
                    containerGrid.RaisePostDataChangedEvent();

                }
                else if (this.Parent.GetType() == typeof(Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid))
                {
                    WebHierarchicalDataGrid webHierarchicalGrid = (WebHierarchicalDataGrid)this.Parent;
                    webHierarchicalGrid.raisePostDataChangedEventChildCounter++;
                    ((IPostBackDataHandler)webHierarchicalGrid).RaisePostDataChangedEvent();
                }

                // Remove empty row islands unless empty row islands are enabled.
                if (this.rowCount != null && (this.rowCount < 1) && !this.Band.EnableEmptyRowIslands && this.ParentRow != null && this.ParentRow.HasRowIslands)
                {
                    if (this.HasEditorProviders)
                        this.EditorProviders.Clear();

                    this.ParentRow.OwnerControl.Controls.Remove(this);
                    this.ParentRow.RowIslands.Remove(this);
                }
            }
        }

        #endregion RaisePostDataChangedEvent

        #endregion //IPostBackDataHandler Interface

        #region RegisterRowIslandScriptDescriptors

        /// <summary>
        /// For each row island associated to the row, a script block will be generated and registered after the 
        /// main grid script block.
        /// </summary>
        internal protected void RegisterRowIslandScriptDescriptors()
        {
            // Only real child bands or self-referencing bands register descriptors, and only when
            // the owning grid is not expanding a row or is expanding this island's parent row.
            if ((this.Band != this.MainGrid) || this.Band.IsSelfReference)
            {
                if (this.ParentRow.OwnerControl._expandingRow == null
                    || this.ParentRow.OwnerControl._expandingRow == this.ParentRow)
                {
                    List<DescriptorObject> descriptors = this.ParentRow.OwnerControl.ChildDescriptors;

                    IEnumerator<ScriptDescriptor> iter = this.GetScriptDescriptors().GetEnumerator();
                    if (iter.MoveNext())
                    {
                        ScriptBehaviorDescriptor descriptor = (ScriptBehaviorDescriptor)iter.Current;

                        // The key joins parent row index and island index, so the second island of
                        // row 4 becomes "4_1"; only the first script descriptor is used.
                        descriptors.Add(
                            new DescriptorObject(this.ParentRow.Index + "_" + this.ParentRow.RowIslands.IndexOf(this),
                                descriptor.Type, descriptor.ID, descriptor.Name, ((ContainerGridBot)this.RunBot).GetClientStatePropsString()));

                        // Expanded parent rows are recorded once so the owning grid knows which
                        // rows show islands.
                        if (this.ParentRow.Expanded && !this.ParentRow.OwnerControl.VisibleChildGridRowIndecies.Contains(this.ParentRow.Index))
                            this.ParentRow.OwnerControl.VisibleChildGridRowIndecies.Add(this.ParentRow.Index);
                    }
                }
            }
        }
        #endregion RegisterRowIslandScriptDescriptors

        #region RegisterScriptDescriptorsForChildGrids
        /// <summary>
        /// For each child grid within the Control's Control Collection, RegisterRowIslandScriptDescriptors is recursively called to ensure that 
        /// every grid has a script block associated to it.
        /// </summary>
        internal void RegisterScriptDescriptorsForChildGrids()
        {
            // Depth-first: each child island registers its own descendants before itself, so
            // deeper descriptors are collected into their own owning grids first; controls without
            // a parent row are skipped.
            foreach (Control control in this.Controls)
            {
                if (control != null && control.GetType() == typeof(ContainerGrid) &&
                    ((ContainerGrid)control).ParentRow != null)
                {
                    ((ContainerGrid)control).RegisterScriptDescriptorsForChildGrids();
                    ((ContainerGrid)control).RegisterRowIslandScriptDescriptors();
                }
            }
        }
        #endregion

        #region IsRenderingForLoadOnDemand

        internal bool IsRenderingForLoadOnDemand
        {
            get { return this._isRenderingForLOD; }
            set { this._isRenderingForLOD = value; }
        }

        private bool _isRenderingForLOD = false; 
        #endregion

        #region IsLoadingOnDemand

        private bool IsLoadingOnDemand
        {
            get
            {
                // Load on demand is detected through the owning grid's expanding row ID, set only
                // during a load-on-demand callback.
                if (this.ParentRow == null) return false;

                return this.ParentRow.OwnerControl._expandingRowID != null;
            }
        }

        #endregion //IsLoadingOnDemand

        #region IsParentRowPopulating

        private bool IsParentRowPopulating
        {
            get
            {
                // True while the grid owning this island's parent row is inside PopulateRecord;
                // false without a parent row.
                if (this.ParentRow == null)
                    return false;

                return this.ParentRow.OwnerControl._populatingRecord;
            }
        }

        #endregion //IsParentRowPopulating

        #region CallbackRender

        protected override void CallbackRender(Infragistics.Web.UI.Framework.CallbackObject callbackObject)
        {
            // Descriptors are registered before rendering so ChildDescriptors is filled when
            // written out below.
            this.RegisterScriptDescriptorsForChildGrids();

            base.CallbackRender(callbackObject);

            if (this._expandingRow != null)
            {
                // If the expanding row still has no islands, for example after the populating
                // event was cancelled, the client receives "canceled" and nothing else is added.
                if (!this._expandingRow.HasRowIslands || this._expandingRow.RowIslands.Count == 0)
                {
                    callbackObject.ReturnList.Add("canceled");
                    return;
                }

                // the expanded row "isOpen" value has been changed to true so the row island start HTML will 
                // reflect its expanded state
                callbackObject.ReturnList.Add(this._expandingRow.GetRowIslandStartHTML());
                // The return list then holds start HTML, end HTML, one entry per island, the
                // descriptor scripts and the style block, in that order.
                callbackObject.ReturnList.Add(this._expandingRow.GetRowIslandEndHTML());
                
                for (int i = 0; i < this._expandingRow.RowIslands.Count; i++)
                {
                    ContainerGrid rowIsland = this._expandingRow.RowIslands[i];

                    // Hidden field classes are registered before rendering so the style block
                    // added last includes them.
                    rowIsland.GenerateHiddenCssClasses();

                    // Marks the island as rendered for load on demand, so its Xml getter does not
                    // wrap it as a text node.
                    rowIsland.IsRenderingForLoadOnDemand = true;

                    string tmp = rowIsland.GetRenderHTML();

                    callbackObject.ReturnList.Add(tmp);
                }
                
                // all of the child row descriptors should be written out
                StringBuilder scripts = new StringBuilder();
                ((ContainerGridBot)this.RunBot).WriteClientObjectsInternal(scripts, this.ChildDescriptors);
                callbackObject.ReturnList.Add(scripts.ToString());

                // render out the deferred styles so the right CSS is returned.
                callbackObject.ReturnList.Add(AppSettings.AppStylingManager.CssRegistry.GetStyleBlock(this.Page, false));
            }
        }
        #endregion CallbackRender

        #region CallbackCreated

        protected override void CallbackCreated(Infragistics.Web.UI.Framework.CallbackObject callbackObject)
        {
            base.CallbackCreated(callbackObject);

            #region setting internal Properties
            // Only the "loadOnDemand" callback type sets the expanding row ID, built from the
            // "parent" dictionary in the context.
            string type = null;
            if( callbackObject.Context.ContainsKey( "type" ) )
                type = callbackObject.Context[ "type" ] as string;

            // set up a reference to our parent row
            if (type == "loadOnDemand")
            {
                _expandingRowID = new IDPair(callbackObject.Context["parent"] as Dictionary<string, object>);
            }
            #endregion

        }
        #endregion CallbackCreated

        #region EnsureChildControls
        // the _expandingRowID only gets set during the load on demand callback
        IDPair _expandingRowID;

        private ContainerGridRecord _expandingRow = null;

        private bool _lodCanceled = false;
        bool _insideEnsureChildControls = false;

        /// <summary>
        /// Re-entrant calls return at once; the guard flag is cleared on every exit path so later
        /// calls run normally.
        /// </summary>
        protected override void EnsureChildControls()
        {
            if (this._insideEnsureChildControls)
                return;

            this._insideEnsureChildControls = true;

            // find the row we are expanding since we need it's childbands
            if (this._expandingRowID != null && this._expandingRow == null)
            {
                // Without a data source the expanding row cannot be found, so child controls are
                // not built on this call.
                if (!this.HasDataSource)
                {
                    _insideEnsureChildControls = false;
                    return;
                }

                this._expandingRow = this.Rows.FromIDPair(this._expandingRowID) as ContainerGridRecord;
            }

            // An expanding row with no islands yet is the load-on-demand case: children are built,
            // then the row is populated once the grid has loaded and post data is handled.
            if (this._expandingRow != null &&
                this._expandingRow.RowIslands.Count == 0)
            {
                // don't want to re-render after a cancel event occurs in the below code
                if (this._lodCanceled)
                {
                    this._insideEnsureChildControls = false;
                    return;
                }

                base.EnsureChildControls();

                if (this._isLoaded && this._isPostDataChangedProccessed &&
                    !this.PopulateRecord(this._expandingRow, true))
                {
                    this._lodCanceled = true;
                }
                this._insideEnsureChildControls = false;
                return;
            }

            base.EnsureChildControls();
            this._insideEnsureChildControls = false;
        }

        #region PopulateRecord

        /// <summary>
        /// Fires the main grid's populating event only when fireEvents is true; a true result
        /// cancels and returns false. Otherwise the row's children are bound and, with events on,
        /// the populated event is raised before returning true.
        /// </summary>
        protected internal bool PopulateRecord(ContainerGridRecord row, bool fireEvents)
        {
            ContainerRowCancelEventArgs rectEvnt = null;
            if (fireEvents == true)
            {
                rectEvnt = new ContainerRowCancelEventArgs(row);
            }

            //	Fire the RowIslandsPopulating event of the parent grid.
            //
            if (fireEvents == false || this.MainGrid.OnEventRowIslandsPopulating(rectEvnt) == false)
            {
                // The flag brackets the binding so child islands created during it can see their
                // parent row is being populated.
                this._populatingRecord = true;

                //  Load the child records of the row through the data binding manager.
                this.MainGrid.DataBindingManager.BindRowChildren(row);

                this._populatingRecord = false;

                //	Fire the RowIslandsPopulated event of the parent grid.
                //
                ContainerRowEventArgs recrEvnt = null;
                if (fireEvents == true)
                {
                    recrEvnt = new ContainerRowEventArgs(row);
                    this.MainGrid.OnEventRowIslandsPopulated(recrEvnt);
                }

                return true;
            }

            return false;
        }
        #endregion //PopulateRecord

        #endregion

        #region CreateClientEvents

        /// <summary>
        /// Create the event objects
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
            // Client events are created with the current tracking state so changes made afterwards
            // are recorded.
            return new ContainerGridClientEvents(this, this.IsTrackingViewState);
        }

        #endregion //CreateClientEvents

        #region ClientEvents

        /// <summary>
        /// Gets an object containing the client events properties.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_ClientEvents")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContainerGridClientEvents ClientEvents
        {
            // Only the top-level view keeps its own events; a child island always returns the main
            // grid's object.
            get 
            {
                // A child ContainerGrid delegates to the main grid to get the ClientEvents
                if (this.Band == MainGrid)
                {
                    ClientEventsBase clientEvents = this._clientEventsTemporary;

                    // Before the main grid initializes, a temporary object is created and reused;
                    // after that the temporary is handed to RunBot and RunBot's object is
                    // returned.
                    if (clientEvents == null && !DesignMode && !this.MainGrid._initialized)
                    {
                        clientEvents = this._clientEventsTemporary = this.CreateClientEvents();

                    }
                    else
                        this.CopyClientEventsToRunBot();

                    if (clientEvents == null)
                        clientEvents = this.GetClientEventsObject();

                    return (ContainerGridClientEvents)clientEvents;
                }
                else
                    return this.MainGrid.ClientEvents;
            }
        }

        internal void CopyClientEventsToRunBot()
        {
            // Nothing happens until the main grid has initialized or when no temporary object
            // exists; the hand-off occurs at most once.
            if (this._clientEventsTemporary == null || this.MainGrid._initialized == false)
                return;

            // Set the temporary events to null so they are not allowed to change any more. Subsequent changes made
            // after the grid is initialized should not affect the client.
            this.RunBot.ClientEvents = this._clientEventsTemporary;
            this._clientEventsTemporary = null;
        }

        #endregion //ClientEvents

        #region SetID
        internal void SetID(string ID)
        {
            // Sets the control ID from code that cannot assign the property directly.
            this.ID = ID;
        }
        #endregion
    }

}
