namespace Infragistics.Web.UI.GridControls
{
    using System.Collections;
    using System.Web.UI.WebControls;
    using Infragistics.Web.UI.Framework;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System;
    using System.Web.UI;
    using System.Collections.Generic;




    /// <summary>
    /// Represents a band of columns in the <see cref="WebHierarchicalDataGrid"/> control.
    /// </summary>
    public class Band : Infragistics.Web.UI.Framework.ObjectBase, IBand, ICollectionObject
    {
        #region Private Members

        // key  for  state management
        private const string KEY_KEY = "B0";
        private const string ALT_ITEM_CSS_KEY = "B1";
        private const string FOOTER_CAPTION_CSS_KEY = "B2";
        private const string HEADER_CAPTION_CSS_KEY = "B3";
        private const string ITEM_CSS_KEY = "B4";
        private const string CELL_SPACING_KEY = "B5";
        private const string SHOW_FOOTER_KEY = "B6";
        private const string SHOW_HEADER_KEY = "B7";
        private const string DATA_MEMBER_KEY = "B8";
        private const string EXPANDABLE_AREA_CSS_KEY = "B9";
        private const string WIDTH_KEY = "B10";
        private const string EXPANSION_COLUMN_CSS_KEY = "B11";
        private const string DEFAULT_COLUMN_WIDTH_KEY = "B12";
        private const string DATA_KEY_FIELDS_KEY = "B13";
        private const string HEIGHT_KEY = "B14";
        private const string AUTOGENERATECOLUMNS_KEY = "B15";
       
        private BandCollection _ownerCollection;
        private BandCollection _bands;
        private BandBehaviors _behaviors;
        private GridFieldCollection _columnsCollection;
        private WebHierarchicalDataGrid _owner;
        private GridBehaviorsImageButton _expandButton;
        private GridBehaviorsImageButton _collapseButton;
        private bool _isSelfReference;

        private EventHandlerList _events;
        internal static readonly object EventRowUpdatingID = new object();
        internal static readonly object EventRowUpdatedID = new object();
        internal static readonly object EventRowDeletingID = new object();
        internal static readonly object EventRowDeletedID = new object();
        internal static readonly object EventRowAddingID = new object();
        internal static readonly object EventRowAddedID = new object();
        internal static readonly object EventPageChangedID = new object();
        internal static readonly object EventColumnSortedID = new object();
        private bool _enableEmptyRowIslands;

        private GridBehaviorEvents.RegisterScriptsHandler _registerScripts;

        #endregion

        #region Exposed Events

        /// <summary>
        /// This event fires when before row is updated.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_Updating_E_RowUpdating")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowUpdating")]
        public event RowUpdatingHandler RowUpdating {
            // Handlers are stored under a per-event key rather than in a delegate field, so
            // raising code must look them up in BehaviorEvents with the same ID.
            add {
                this.BehaviorEvents.AddHandler(EventRowUpdatingID, value);
            }
            remove {
                this.BehaviorEvents.RemoveHandler(EventRowUpdatingID, value);
            }
        }

        /// <summary>
        /// This event fires when after row has been updated.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_Updating_E_RowUpdated")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowUpdated")]
        public event RowUpdatedHandler RowUpdated {
            add {
                this.BehaviorEvents.AddHandler(EventRowUpdatedID, value);
            }
            remove {
                this.BehaviorEvents.RemoveHandler(EventRowUpdatedID, value);
            }
        }

        /// <summary>
        /// This event fires when before rows are being deleted.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_Deleting_E_RowDeleting")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowsDeleting")]
        public event RowDeletingHandler RowsDeleting {
            add {
                this.BehaviorEvents.AddHandler(EventRowDeletingID, value);
            }
            remove {
                this.BehaviorEvents.RemoveHandler(EventRowDeletingID, value);
            }
        }

        /// <summary>
        /// This event fires when after rows have been deleted.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_Deleting_E_RowDeleted")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowDeleted")]
        public event RowDeletedHandler RowDeleted {
            add {
                this.BehaviorEvents.AddHandler(EventRowDeletedID, value);
            }
            remove {
                this.BehaviorEvents.RemoveHandler(EventRowDeletedID, value);
            }
        }

        /// <summary>
        /// This event fires when a row is being added to an underlying data store
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_AddNewRow_E_RowAdding")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowAdding")]
        public event RowAddingHandler RowAdding {
            add {
                this.BehaviorEvents.AddHandler(EventRowAddingID, value);
            }
            remove {
                this.BehaviorEvents.RemoveHandler(EventRowAddingID, value);
            }
        }

        /// <summary>
        /// This event fires when the new row has been added to the underlying data store
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_AddNewRow_E_RowAdded")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowAdded")]
        public event RowAddedHandler RowAdded {
            add {
                this.BehaviorEvents.AddHandler(EventRowAddedID, value);
            }
            remove {
                this.BehaviorEvents.RemoveHandler(EventRowAddedID, value);
            }
        }

        /// <summary>
        /// This event fires when user requests a page of data in the paging mode.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_E_PageIndexChanged")]
        [GridBehavior(typeof(Paging))]
        [DisplayName("Paging.PageIndexChanged")]
        public event PageIndexChangedHandler PageIndexChanged {
            add {
                this.BehaviorEvents.AddHandler(EventPageChangedID, value);
            }
            remove {
                this.BehaviorEvents.RemoveHandler(EventPageChangedID, value);
            }
        }

        /// <summary>
        /// Fires when the grid sorts a column.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_E_ColumnSorted")]
        [GridBehavior(typeof(Sorting))]
        [DisplayName("Sorting.ColumnSorted")]
        public event ColumnSortedHandler ColumnSorted {
            add {
                this.BehaviorEvents.AddHandler(EventColumnSortedID, value);
            }
            remove {
                this.BehaviorEvents.RemoveHandler(EventColumnSortedID, value);
            }
        }
        #endregion

        #region Public Properties


        /// <summary>
        /// Gets a reference to the associated <see cref="WebHierarchicalDataGrid"/>.
        /// </summary>
        internal WebHierarchicalDataGrid Owner {
            // The owner grid is resolved on first use and cached, so a band read before it joins a
            // collection returns null and the getter retries on later reads.
            get {
                if (_owner == null && _ownerCollection != null) {
                    _owner = _ownerCollection.ControlMain as WebHierarchicalDataGrid;
                }
                return _owner;
            }
        }

        /// <summary>
        /// Gets or sets the key identifier of the data band.
        /// </summary>
        /// <value>
        /// String value that identifies the data band uniquely.
        /// </value>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_WHDG_P_Key")]
        [DefaultValue("")]
        [BandEditorBrowsable(true)]
        public string Key {
            get {
                return GetValue(KEY_KEY, string.Empty);
            }
            set {
                SetValue(KEY_KEY, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that provides data for this band.
        /// </summary>
        /// <value>
        /// This value can refer to a property or a property of a property.
        /// </value>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_HDBCM_P_DataMember")]
        [DefaultValue("")]
        [BandEditorBrowsable(true)]
        public string DataMember {
            get {
                return GetValue(DATA_MEMBER_KEY, string.Empty);
            }
            set {
                SetValue(DATA_MEMBER_KEY, value);
            }
        }


        /// <summary>
        /// Gets or sets a comma-delimited list of column names that uniquely identify a record in the underlying data.
        /// </summary>
        /// <value>
        /// This value will override <see cref="WebHierarchicalDataGrid.DataKeyFields"/> property setting if the grid is bound without specifying the band details.
        /// </value>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_WDG_P_DataKeyFields")]
        [Editor("Infragistics.Web.UI.Design.BandSchemaDropDownUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [BandEditorBrowsable(true)]
        public virtual string DataKeyFields {
            get {
                return GetValue(DATA_KEY_FIELDS_KEY, string.Empty);
            }
            set {

                SetValue(DATA_KEY_FIELDS_KEY, value);
            }
        }




        /// <summary>
        /// Gets or sets a value that determines whether the band data is a self-reference.
        /// </summary>
        /// <value>
        /// The default value is false.
        /// </value>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_WHDG_P_IsSelfReference")]
        [DefaultValue(false)]
        [BandEditorBrowsable(true)]
        public virtual bool IsSelfReference {
            get {
                return _isSelfReference;
            }
            set {
                _isSelfReference = value;
            }
        }


        /// <summary>
        /// Gets or sets a value that determines whether the band will create the columns automatically based on underlying data.
        /// </summary>
        /// <value>
        /// This value will overwrite the corresponding setting on <see cref="WebHierarchicalDataGrid"/>.
        /// </value>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_WDG_P_AutoGenerateColumns")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [BandEditorBrowsable(true)]
        public virtual bool AutoGenerateColumns {
            get {
                return GetValue(AUTOGENERATECOLUMNS_KEY, true);
            }
            set {
                SetValue(AUTOGENERATECOLUMNS_KEY, value);
            }
        }


        /// <summary>
        /// Gets the collection in which the current band participates.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public BandCollection OwnerCollection {
            get {
                return _ownerCollection;
            }
        }

        /// <summary>
        /// Gets the band collection associated with the rows.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public BandCollection Bands {
            get {
                // The child collection is created on first access and bound to the current owner,
                // which is null for a band not yet attached. OnAddedToCollection fills in the
                // owner later.
                if (_bands == null) {
                    _bands = new BandCollection();
                    _bands.ControlMain = Owner;
                    if (IsTrackingViewState){
                        ( ( IStateManager )_bands ).TrackViewState();
                    }
                }
                return _bands;
            }
        }

        /// <summary>
        /// Gets whether or not band rows will be expandable
        /// </summary>
        /// <value>True if the band rows
        /// are expandable, otherwise false.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasBands {
            // True as soon as Bands has been read once, even if the collection is still empty.
            get {
                return ( _bands != null );
            }
        }

        /// <summary>
        /// Provides access to the expandButton objectBase.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WHDG_P_ExpandButton")]
        [NotifyParentProperty(true)]
        [BandEditorBrowsable(true)]
        public GridBehaviorsImageButton ExpandButton {
            get {
                if (_expandButton == null) {
                    InitializeExpandButton();
                }
                return _expandButton;
            }
        }

        /// <summary>
        /// Called lazily from ExpandButton and again when the band joins a collection. When an
        /// owner exists, a new button is built on the owner's RunBot, so images set before the band
        /// was attached are copied over; otherwise the grid-level expand button's images are
        /// inherited.
        /// </summary>
        private void InitializeExpandButton()
        {
            if (Owner == null) {
                // With no owner yet, the button gets a detached RunBot; OnAddedToCollection
                // rebuilds it once the grid is known.
                _expandButton = new GridBehaviorsImageButton(new RunBot(null), "", SR.GetString("LD_WHDG_ExpandBtnToolTip"));
            } else {
               
                GridBehaviorsImageButton expandButton = new GridBehaviorsImageButton(Owner.RunBot, "", SR.GetString("LD_WHDG_ExpandBtnToolTip"));

                // An existing band-level button takes priority over the grid-level one, so
                // settings made on the band survive being attached.
                if (_expandButton != null) {
                    expandButton.AltText = _expandButton.AltText;
                    expandButton.ImageUrl = _expandButton.ImageUrl;
                    expandButton.HoverImageUrl = _expandButton.HoverImageUrl;
                    expandButton.PressedImageUrl = _expandButton.PressedImageUrl;
                }
                else if (Owner.HasExpandButton) {
                    expandButton.AltText = Owner.ExpandButton.AltText;
                    expandButton.ImageUrl = Owner.ExpandButton.ImageUrl;
                    expandButton.HoverImageUrl = Owner.ExpandButton.HoverImageUrl;
                    expandButton.PressedImageUrl = Owner.ExpandButton.PressedImageUrl;
                }
                _expandButton = expandButton;
            }

            // Default images are applied after copying, which keeps any image URLs already copied
            // from the band or grid button.
            _expandButton.SetupDefaultImages("ighg_Expand.gif", "ighg_ExpandHover.gif", "ighg_ExpandPressed.gif");
        }


        /// <summary>
        /// Provides access to the collapseButton objectBase.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WHDG_P_CollapseButton")]
        [BandEditorBrowsable(true)]
        public GridBehaviorsImageButton CollapseButton {
            get {
                if (_collapseButton == null) {
                    InitializeCollapseButton();
                }
                return _collapseButton;
            }
        }

        /// <summary>
        /// Mirrors InitializeExpandButton: band-level settings win over the grid's collapse button,
        /// and the button is rebuilt once the owner grid is known.
        /// </summary>
        private void InitializeCollapseButton()
        {
            if (Owner == null) {
                _collapseButton = new GridBehaviorsImageButton(new RunBot(null), "", SR.GetString("LD_WHDG_CollapseBtnToolTip"));
            } else {
                GridBehaviorsImageButton collapseButton = new GridBehaviorsImageButton(Owner.RunBot, "", SR.GetString("LD_WHDG_CollapseBtnToolTip"));

                if (_collapseButton != null) {
                    collapseButton.AltText = _collapseButton.AltText;
                    collapseButton.ImageUrl = _collapseButton.ImageUrl;
                    collapseButton.HoverImageUrl = _collapseButton.HoverImageUrl;
                    collapseButton.PressedImageUrl = _collapseButton.PressedImageUrl;
                }
                else if (Owner.HasCollapseButton) {
                    collapseButton.AltText = Owner.CollapseButton.AltText;
                    collapseButton.ImageUrl = Owner.CollapseButton.ImageUrl;
                    collapseButton.HoverImageUrl = Owner.CollapseButton.HoverImageUrl;
                    collapseButton.PressedImageUrl = Owner.CollapseButton.PressedImageUrl;
                }

                _collapseButton = collapseButton;
            }

            // Applied last so copied image URLs are kept over the defaults.
            _collapseButton.SetupDefaultImages("ighg_Collapse.gif", "ighg_CollapseHover.gif", "ighg_CollapsePressed.gif");
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the alternating rows.
        /// </summary>
        /// <value>
        /// If not specified, the value of the <see cref="WebHierarchicalDataGrid.AltItemCssClass"/> property is used.
        /// </value>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_P_AltItemCssClass")]
        [DefaultValue("")]
        [BandEditorBrowsable(true)]
        public string AltItemCssClass {
            get {
                // Like the other CSS, spacing and header/footer properties, an unset band value
                // falls back to the grid's value; once set, even to an empty string, the band
                // value wins.
                if (HasValue(ALT_ITEM_CSS_KEY) == false && Owner != null) {
                    return Owner.AltItemCssClass;
                }
                return GetValue(ALT_ITEM_CSS_KEY, string.Empty);
            }
            set {
                SetValue(ALT_ITEM_CSS_KEY, value);
            }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the container holding the caption.
        /// </summary>
        /// <value>
        /// If not specified, the value of the <see cref="WebHierarchicalDataGrid.FooterCaptionCssClass"/> property is used.
        /// </value>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_P_FooterCssClass")]
        [DefaultValue("")]
        [BandEditorBrowsable(true)]
        public string FooterCaptionCssClass {
            get {
                if (HasValue(FOOTER_CAPTION_CSS_KEY) == false && Owner != null) {
                    return Owner.FooterCaptionCssClass;
                }
                return GetValue(FOOTER_CAPTION_CSS_KEY, string.Empty);
            }
            set {
                SetValue(FOOTER_CAPTION_CSS_KEY, value);
            }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the container holding the caption.
        /// </summary>
        /// <value>
        /// If not specified, the value of the <see cref="WebHierarchicalDataGrid.HeaderCaptionCssClass"/> property is used.
        /// </value>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_P_HeaderCssClass")]
        [DefaultValue("")]
        [BandEditorBrowsable(true)]
        public string HeaderCaptionCssClass {
            get {
                if (HasValue(HEADER_CAPTION_CSS_KEY) == false && Owner != null) {
                    return Owner.HeaderCaptionCssClass;
                }
                return GetValue(HEADER_CAPTION_CSS_KEY, string.Empty);
            }
            set {
                SetValue(HEADER_CAPTION_CSS_KEY, value);
            }
        }


        /// <summary>
        /// Gets or sets the CSS class applied to the regular columns.
        /// </summary>
        /// <value>
        /// If not specified, the value of the <see cref="WebHierarchicalDataGrid.ItemCssClass"/> property is used.
        /// </value>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_P_ItemCssClass")]
        [DefaultValue("")]
        [BandEditorBrowsable(true)]
        public string ItemCssClass {
            get {
                if (HasValue(ITEM_CSS_KEY) == false && Owner != null) {
                    return Owner.ItemCssClass;
                }
                return GetValue(ITEM_CSS_KEY, string.Empty);
            }
            set {
                SetValue(ITEM_CSS_KEY, value);
            }
        }
        /// <summary>
        /// Gets or sets the CSS class applied to the expandable column.
        /// </summary>
        /// <value>
        /// If not specified, the value of the <see cref="WebHierarchicalDataGrid.ExpandableAreaCssClass"/> property is used.
        /// </value>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WHDG_P_ExpandableAreaCssClass")]
        [DefaultValue("")]
        [BandEditorBrowsable(true)]
        public string ExpandableAreaCssClass {
            get {
                if (HasValue(EXPANDABLE_AREA_CSS_KEY) == false && Owner != null) {
                    return Owner.ExpandableAreaCssClass;
                }
                return GetValue(EXPANDABLE_AREA_CSS_KEY, string.Empty);
            }
            set {
                SetValue(EXPANDABLE_AREA_CSS_KEY, value);
            }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the expansion column.
        /// </summary>
        /// <value>
        /// If not specified, the value of the <see cref="WebHierarchicalDataGrid.ExpansionColumnCss"/> is used.
        /// </value>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WHDG_P_ExpansionColumnCss")]
        [DefaultValue("")]
        [BandEditorBrowsable(true)]
        public string ExpansionColumnCss {
            get {
                if (HasValue(EXPANSION_COLUMN_CSS_KEY) == false && Owner != null) {
                    return Owner.ExpansionColumnCss;
                }
                return GetValue(EXPANSION_COLUMN_CSS_KEY, string.Empty);
            }
            set {
                SetValue(EXPANSION_COLUMN_CSS_KEY, value);
            }
        }

        /// <summary>
        /// Gets or sets the amount of blank space between the cells in the row.
        /// </summary>
        /// <value>
        /// This value determines horizontal and vertical space value between cells.
        /// </value>
        [LocalizedCategory("LC_Appearance")]
        [BandEditorBrowsable(true)]
        [LocalizedDescription("LD_WDG_P_CellSpacing")]
        [DefaultValue(0)]
        public int CellSpacing {
            get {
                if (HasValue(CELL_SPACING_KEY) == false && Owner != null) {
                    return Owner.CellSpacing;
                }
                return GetValue(CELL_SPACING_KEY, 0);
            }
            set {
                this.SetValue(CELL_SPACING_KEY, value);
            }
        }

        /// <summary>
        /// Indicates whether or not footer captions will be displayed.
        /// </summary>
        /// <value>
        /// True if the footer captions
        /// are displayed, otherwise false. The default is false.
        /// </value>
        [LocalizedCategory("LC_Layout")]
        [BandEditorBrowsable(true)]
        [LocalizedDescription("LD_Band_P_ShowFooter")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool ShowFooter {

            get {
                if (HasValue(SHOW_FOOTER_KEY) == false && Owner != null) {
                    return Owner.ShowFooter;
                }
                return GetValue(SHOW_FOOTER_KEY, false);
            }
            set {
                // The grid is notified after the value is stored so handlers read the new setting;
                // a band without an owner just stores it.
                SetValue(SHOW_FOOTER_KEY, value);
                if (Owner != null) {
                    Owner.BehaviorEvents.OnShowFooterChanged(this);
                }
            }
        }


        /// <summary>
        /// Indicates whether or not header captions will be displayed.
        /// </summary>
        /// <value>
        /// True if the header captions
        /// are displayed, otherwise false. The default is true.
        /// </value>
        [LocalizedCategory("LC_Layout")]
        [BandEditorBrowsable(true)]
        [LocalizedDescription("LD_Band_P_ShowHeader")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool ShowHeader {

            get {
                if (HasValue(SHOW_HEADER_KEY) == false && Owner != null) {
                    return Owner.ShowHeader;
                }
                return GetValue(SHOW_HEADER_KEY, true);
            }
            set {

                // Same order as ShowFooter: store first, then notify the owner grid if attached.
                SetValue(SHOW_HEADER_KEY, value);
                if (Owner != null) {
                    Owner.BehaviorEvents.OnShowHeaderChanged(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Height of the data band.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [BandEditorBrowsable(true)]
        [LocalizedDescription("LD_Band_P_Height")]
        [DefaultValue(typeof(Unit), "")]
        public Unit Height {
            get {
                return GetValue(HEIGHT_KEY, Unit.Empty);
            }
            set {
                SetValue(HEIGHT_KEY, value);
            }
        }

        /// <summary>
        /// Gets or sets the entire width of the data band.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [BandEditorBrowsable(true)]
        [LocalizedDescription("LD_Band_P_Width")]
        [DefaultValue(typeof(Unit), "")]
        public Unit Width {
            get {
                return GetValue(WIDTH_KEY, Unit.Empty);
            }
            set {
                SetValue(WIDTH_KEY, value);
            }
        }

        /// <summary>
        /// Gets or sets default data column width.
        /// </summary>
        [LocalizedDescription("LD_WDG_P_DefaultColumnWidth")]
        [BandEditorBrowsable(true)]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public Unit DefaultColumnWidth {
            get {
                return GetValue(DEFAULT_COLUMN_WIDTH_KEY, Unit.Empty);
            }
            set {
                // Negative widths are rejected; zero is allowed. Only the numeric part is checked,
                // so the unit type does not matter.
                if (value.Value < 0) {
                    throw new Exception(SR.GetString("WDG_DefaultColumnWidth_Exception"));
                }
                SetValue(DEFAULT_COLUMN_WIDTH_KEY, value);
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="GridField"/> objects in the grid.
        /// </summary>
        [LocalizedDescription("LD_WDG_P_Columns")]
        [BandEditorBrowsable(true)]
        [LocalizedCategory("LC_Layout")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("Infragistics.Web.UI.Design.BandColumnsTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [MergableProperty(false)]
        public GridFieldCollection Columns {
            get {
                if (_columnsCollection == null) {
                    _columnsCollection = new GridFieldCollection();
                    if (IsTrackingViewState) {
                        (( IStateManager )_columnsCollection).TrackViewState();
                    }
                }
                return _columnsCollection;
            }
        }
        /// <summary>
        /// Gets the behaviors associated with the grid band
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_Behaviors")]
        [BandEditorBrowsable(true)]
        [TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("Infragistics.Web.UI.Design.BandBehaviorsTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue(( string )null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [MergableProperty(false)]
        public Behaviors Behaviors {
            get {
                if (_behaviors == null) {
                    _behaviors = new BandBehaviors();
                    _behaviors.Owner = this;
                    if (IsTrackingViewState) {
                        ( ( IStateManager )_behaviors ).TrackViewState();
                    }
                }
                return _behaviors;
            }
        }

        /// <summary>
        /// Gets whether or not we have a band level behaviors object
        /// to get behaviors from or if we should just grab them from columns/grid
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool BandHasBehaviors {
            // False until Behaviors is read once; reading Behaviors always creates the object.
            get {
                return ( _behaviors != null );
            }
        }

        internal EventHandlerList BehaviorEvents {
            get {
                // Events are kept in one lazily created list keyed by the static IDs, so a band
                // with no handlers allocates nothing.
                if (_events == null) {

                    _events = new EventHandlerList();
                }
                return _events;
            }
        }

        #endregion

        #region Explicit Implementations

        IList IBand.OwnerCollection {
            get {
                return _ownerCollection as IList;
            }
        }

        [BandEditorBrowsable(true)]
        bool IBand.EnableEmptyRowIslands {
            get {
                // An auto-generating band that has no explicit columns never reports empty row
                // islands, whatever value was set.
                if (this.AutoGenerateColumns && this.Columns.Count == 0)
                    return false;

                return _enableEmptyRowIslands;
            }
            set {
                _enableEmptyRowIslands = value;
            }
        }

        bool IBand.HasEmptyRowIslandBands {
            get {
                // Reading this creates the child band collection if it did not exist, so HasBands
                // becomes true afterwards.
                foreach (IBand band in this.Bands) {
                    if (band.EnableEmptyRowIslands)
                        return true;
                }

                return false;
            }
        }

        void IBand.OnLoad() {
            this.OnLoad();
        }

        void IBand.OnUnLoad() {
            this.OnUnload();
        }

        #endregion

        #region Other Base Class Overrides

        /// <summary>
        /// Returns the type of the object.
        /// </summary>
        /// <returns>System.String value.</returns>
        public string GetObjectType() {
            return ( GetType().Name );
        }

        void ICollectionObject.OnRemovedFromCollection(Infragistics.Web.UI.Framework.ObjectCollection owner) {

            // Only the collection link is cleared; the cached _owner grid reference is kept.
            _ownerCollection = null;
        }

        /// <summary>
        /// Attaching fixes the owner grid, passes it to a child band collection that had none, and
        /// rebuilds only buttons that already exist so their images move onto the owner's RunBot.
        /// Buttons never accessed stay null and are built lazily later.
        /// </summary>
        void ICollectionObject.OnAddedToCollection(Infragistics.Web.UI.Framework.ObjectCollection owner) {

            _ownerCollection = owner as BandCollection;
            // Assumes the collection passed in is a BandCollection; any other collection leaves
            // _ownerCollection null and this line throws.
            _owner = _ownerCollection.ControlMain as WebHierarchicalDataGrid;

            if (_bands != null && this.Bands.ControlMain == null) {
                this.Bands.ControlMain = Owner;
            }

            if (_expandButton != null) {
                InitializeExpandButton();
            }
            if (_collapseButton != null) {
                InitializeCollapseButton();
            }


        }

        /// <summary>
        /// Marks every stored key dirty so the full state is written next save, not just changes
        /// since tracking began.
        /// </summary>
        void ICollectionObject.SetDirty() {
            ICollection keys = ViewState.Keys;
            foreach (string key in keys) {
                ViewState.SetItemDirty(key, true);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index {
            get {
                // -1 means the band belongs to no collection.
                if (OwnerCollection == null) {
                    return -1;
                }
                return OwnerCollection.IndexOf(this);
            }
        }

        #endregion

        #region State Methods

        /// <summary>
        /// Returns a data object whose value is the current state of this object.
        /// </summary>
        protected override object SaveViewState() {
            // The array order is the load contract: slot 0 is the base state, then columns, expand
            // button, collapse button, child bands and behaviors. A null slot means that part was
            // never created, so saving does not force lazy objects into existence.
            return new ArrayList() {
            base.SaveViewState(),
            _columnsCollection != null ? ((IStateManager)Columns).SaveViewState() : null,
            _expandButton != null ? ((IStateManager)ExpandButton).SaveViewState() : null,
            _collapseButton != null ? ((IStateManager)CollapseButton).SaveViewState() : null,
            _bands != null ? ((IStateManager)Bands).SaveViewState() : null,
            _behaviors != null ? ((IStateManager)this.Behaviors).SaveViewState() : null
            };
        }

        /// <summary>
        /// Restores state of the object from the specified object.
        /// </summary>
        /// <param name="savedState">The object that contains the information to restore the state
        /// of this object.</param>
        protected override void LoadViewState(object savedState) {
            // Each slot is read by the same position SaveViewState wrote it in; reordering either
            // method without the other restores state into the wrong object. A non-null slot
            // creates the matching lazy object through its property before loading into it.
            ArrayList stateData = (ArrayList)savedState;
            // ensure the base is loaded
            base.LoadViewState(stateData[0]);
            if (stateData[1] != null) {
                ((IStateManager)Columns).LoadViewState(stateData[1]);
            }

            if (stateData[2] != null) {
                ((IStateManager)ExpandButton).LoadViewState(stateData[2]);
            }

            if (stateData[3] != null) {
                ((IStateManager)CollapseButton).LoadViewState(stateData[3]);
            }

            if (stateData[4] != null) {
                ((IStateManager)Bands).LoadViewState(stateData[4]);
            }

            if (stateData[5] != null) {
                ((IStateManager)this.Behaviors).LoadViewState(stateData[5]);
            }
        }

        /// <summary>
        /// Causes the tracking of changes to the state of the object.
        /// </summary>
        protected override void TrackViewState() {
            base.TrackViewState();

            // Child objects created before tracking began are told to track here; ones created
            // later start tracking in their own lazy getters, which check IsTrackingViewState.
            if (((IStateManager)this).IsTrackingViewState) {

                if (_columnsCollection != null) {
                    ((IStateManager)_columnsCollection).TrackViewState();
                }

                if (_expandButton != null) {
                    ((IStateManager)_expandButton).TrackViewState();
                }

                if (_collapseButton != null) {
                    ((IStateManager)_collapseButton).TrackViewState();
                }

                if (_bands != null) {
                    ((IStateManager)_bands).TrackViewState();
                }

                if (_behaviors != null) {
                    ((IStateManager)_behaviors).TrackViewState();
                }

            }
        }
        #endregion

        #region Load Support
        /// <summary>
        /// Performed when the grid is going through its load process
        /// </summary>
        protected internal virtual void OnLoad() {

            // The handler is attached at most once per load, and only when the band has an owner
            // grid with a non-negative InitialDataBindDepth. Keeping the delegate lets OnUnload
            // detach the same instance.
            if (this.Owner != null &&
                this.Owner.InitialDataBindDepth >= 0 &&
                null == _registerScripts) {
                _registerScripts = new GridBehaviorEvents.RegisterScriptsHandler(BehaviorEvents_RegisterScripts);
                this.Owner.GridView.BehaviorEvents.RegisterScripts += _registerScripts;
            }
        }

        void BehaviorEvents_RegisterScripts(object sender, RegisterScriptsEventArgs e) {
            // Reading Behaviors here creates an empty behaviors object if none existed.
            foreach (IGridBehavior behavior in this.Behaviors) {
                behavior.RegisterScripts(e.ScriptReferences);
            }
        }

        /// <summary>
        /// Performed when the grid is going through its unload process
        /// </summary>
        protected internal virtual void OnUnload() {

            // Detaching only happens if OnLoad attached, which also guarantees an owner was
            // present then.
            if (null != _registerScripts) {
                this.Owner.GridView.BehaviorEvents.RegisterScripts -= _registerScripts;
                _registerScripts = null;
            }

            // Always runs, and creates the behaviors object first if it was never accessed.
            this.Behaviors.UnloadBehaviors();
        }


        #endregion

    }
}
