using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Text;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using System.Xml;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Provides client-side editing, paging, sorting, and more through a Web User
    /// interface (UI) with rich client-side support. 
    /// </summary>
    [UltraLicense("WebDataGrid")]
    [
    ValidationProperty("ValidationProperty"),
    ToolboxData("<{0}:WebDataGrid runat=server Width=\"400px\" Height=\"350px\" />"),
    Designer( "Infragistics.Web.UI.Design.WebDataGridDesigner,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb"
            ), //HACK: Use strings on designer attributes to avoid having the compiler try to load the designer type while the editor might be loading the grid.
    LicenseProvider(typeof(UltraLicenseProvider))
    ]
    public class WebDataGrid : BaseGrid, IXPathDataNavigableObject, IGridBehaviorContainer
    {
        #region Constructor

        /// <summary>
        /// Constructor for WebDataGrid.
        /// </summary>
        public WebDataGrid()
        {
        }

        #endregion //Constructor

        #region Member Variables

        /// <summary>
        /// Parameter string for AutoGenerateColumns property.
        /// </summary>
        protected const string AUTOGENERATECOLUMNS = "G0";
        /// <summary>
        /// Parameter string for CellSpacing property.
        /// </summary>
        protected const string CELLSPACING = "G1";
        /// <summary>
        /// Paramter string for HeaderCssClass property.
        /// </summary>
        protected const string HEADERCSSCLASS = "G2";
        /// <summary>
        /// Parameter string for FooterCssClass property.
        /// </summary>
        protected const string FOOTERCSSCLASS = "G3";
        /// <summary>
        /// Parameter string for ItemCssClass property.
        /// </summary>
        protected const string ITEMCSSCLASS = "G4";
        /// <summary>
        /// Parameter string for AlternateItemCssClass property.
        /// </summary>
        protected const string ALTITEMCSSCLASS = "G5";
        /// <summary>
        /// Parameter string for SelectedCssClass property.
        /// </summary>
        protected const string SELECTEDCSSCLASS = "G6";
        /// <summary>
        /// Parameter string for HoveredCssClass property.
        /// </summary>
        protected const string HOVEREDCSSCLASS = "G7";
        /// <summary>
        /// Parameter string for EmptyTemplateDisplay property.
        /// </summary>
        protected const string EMPTYTEMPLATEDISPLAY = "G8";
        /// <summary>
        /// Parameter string for ShowHeader property.
        /// </summary>
        protected const string SHOWHEADER = "G9";
        /// <summary>
        /// Parameter string for ShowFooter property.
        /// </summary>
        protected const string SHOWFOOTER = "G10";
        /// <summary>
        /// Parameter string for EnableAjax property.
        /// </summary>
        protected const string ENABLE_AJAX = "G11";
        /// <summary>
        /// Parameter string for EnableRelativeLayout property.
        /// </summary>
        protected const string ENABLE_RELATIVELAYOUT = "G12";

        /// <summary>
        /// Parameter string for DefaultColumnWidth property.
        /// </summary>
        protected const string DEFAULTCOLUMNWIDTH = "G13";

        DefaultableBoolean _isWidthEmpty;
        DefaultableBoolean _isSetVisibleOnClient;

        #endregion //Member Variables

        #region Properties


        #region Public

        /// <summary>
        /// Gets/sets a default width for columns for which the width is not specified. The
        /// underlying property only accepts a pixel value as the default. If the default
        /// is unset or zero, then the grid will attempt to default to the width of the
        /// active theme, if possible, and failing that, 100.
        /// </summary>
        /// <value>
        /// Width in pixels
        /// </value>
        /// <exception cref="System.Exception">
        /// DefaultColumnWidth cannot be a negative number.
        /// </exception>
        [
        DefaultValue(typeof(Unit), ""),
        LocalizedDescription("LD_WDG_P_DefaultColumnWidth"),
        NotifyParentProperty(true)
        ]
        public virtual Unit DefaultColumnWidth
        {
            get { return RunBot.GetValue(WebDataGrid.DEFAULTCOLUMNWIDTH, Unit.Empty); }
            set
            {
                // Only negative values are rejected. Zero and Unit.Empty are accepted, and any
                // unit type is allowed, including percentage, which ProjectedInnerTableWidth
                // treats as 100%.
                if (value.Value < 0)
                {
                    throw new Exception(SR.GetString("WDG_DefaultColumnWidth_Exception"));
                }
                RunBot.SetValue(WebDataGrid.DEFAULTCOLUMNWIDTH, value);
            }
        }

        /// <summary>
        /// If <b>true</b> (default), columns are created within the grid based on the shape of the data source.  If false, columns must be explicitly defined using the <see cref="Columns"/> property
        /// </summary>
        [
        LocalizedCategory("LC_Data"),
        LocalizedDescription("LD_WDG_P_AutoGenerateColumns"),
        DefaultValue(true),
        NotifyParentProperty(true)
        ]
        public virtual bool AutoGenerateColumns
        {
            get { return RunBot.GetValue(AUTOGENERATECOLUMNS, true); }
            // Changing this setting drops the current fields so they are rebuilt by the new rule
            // on the next fill.
            set
            {
                base.RunBot.SetValue(AUTOGENERATECOLUMNS, value);
                ClearFields();
            }
        }

        /// <summary>
        /// Holds the collection of columns defined for the grid.
        /// </summary>
        protected GridFieldCollection _columnsCollection = null;

        /// <summary>
        /// Returns the collection of WebDataColumn objects within this grid.
        /// </summary>
        [
        LocalizedCategory("LC_Layout"),
        LocalizedDescription("LD_WDG_P_Columns"),
        PersistenceMode(PersistenceMode.InnerProperty),
        MergableProperty(false),
        Editor("Infragistics.Web.UI.Design.ControlDataFieldTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
            typeof(UITypeEditor)) //HACK: Use string on designer attribute to avoid having the compiler try to load the designer type while the editor might be loading the grid
        ]
        public virtual GridFieldCollection Columns
        {
            get
            {
                if (_columnsCollection == null)
                {
                    _columnsCollection = new GridFieldCollection(this);
                    _columnsCollection.GridFieldChanged += new EventHandler(_columnsCollection_GridFieldChanged);
                }

                return _columnsCollection;
            }
        }

        private void _columnsCollection_GridFieldChanged(object sender, EventArgs e)
        {
            // Any change to a column drops the data-bound marker, so the grid binds again.
            RequireDataBinding(true);
        }

        /// <summary>
        /// Return true if the FieldCollection exists
        /// </summary>
        protected internal bool HasColumns
        {
            get { return _columnsCollection != null; }
        }

        /// <summary>
        /// If <b>true</b> (default), the column headers are displayed; if <b>false</b>, they are not.
        /// </summary>
        [
        LocalizedCategory("LC_Layout"),
        LocalizedDescription("LD_WDG_P_ShowHeader"),
        DefaultValue(true),
        NotifyParentProperty(true)
        ]
        public virtual bool ShowHeader
        {
            get
            {
                return RunBot.GetValue(SHOWHEADER, true);
            }
            set
            {
                RunBot.SetValue(SHOWHEADER, value);
                EnsureHeaderCaptions();
            }
        }

        private bool _ensuringHeaders = false;
        protected override void EnsureHeaderCaptions()
        {
            // This guard stops recursion when adding or removing captions leads back into this
            // method. The flag is reset after the work is done, but not if the work throws.
            if (_ensuringHeaders)
                return;

            _ensuringHeaders = true;

            if (!ShowHeader)
            {
                // When headers are hidden, an existing caption node is removed from the header XML
                // so that it does not render.
                if (HasHeaderXml && HasHeaderCaptions && HeaderXml.Contains(this.HeaderCaptions))
                    HeaderXml.Remove(this.HeaderCaptions);
            }
            else
            {
                base.EnsureHeaderCaptions();
            }

            _ensuringHeaders = false;
        }

        /// <summary>
        /// If <b>true</b>, the column footers are displayed; if <b>false</b> (default), they are not.
        /// </summary>
        [
        LocalizedCategory("LC_Layout"),
        LocalizedDescription("LD_WDG_P_ShowFooter"),
        DefaultValue(false),
        NotifyParentProperty(true)
        ]
        public virtual bool ShowFooter
        {
            get
            {
                return RunBot.GetValue(SHOWFOOTER, false);
            }
            set
            {
                RunBot.SetValue(SHOWFOOTER, value);
                EnsureFooterCaptions();
            }
        }

        private bool _ensuringFooters = false;
        protected override void EnsureFooterCaptions()
        {
            // This follows the same re-entry guard and removal rule as the header captions.
            if (_ensuringFooters)
                return;

            _ensuringFooters = true;

            if (!ShowFooter)
            {
                if (HasFooterXml && HasFooterCaptions && FooterXml.Contains(this.FooterCaptions))
                    FooterXml.Remove(this.FooterCaptions);
            }
            else
            {
                base.EnsureFooterCaptions();
            }

            _ensuringFooters = false;
        }

        internal override XmlContainer CreateHeaderXmlContainer()
        {
            return new XmlContainer("HeadingArea", this, new XpathGenerateAttributes(GenerateHeaderXmlAttributes));
        }

        private void GenerateHeaderXmlAttributes(Hashtable attributes)
        {
            attributes["class"] = RunBot.StyleBot.GetStyleClassString(1);
        }

        internal override XmlContainer CreateFooterXmlContainer()
        {
            return new XmlContainer("FootingArea", this, new XpathGenerateAttributes(GenerateFooterXmlAttributes));
        }

        private void GenerateFooterXmlAttributes(Hashtable attributes)
        {
            attributes["class"] = RunBot.StyleBot.GetStyleClassString(3);
        }

        /// <summary>
        /// Returns the collection of Row objects for the WebDataGrid.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public virtual GridRecordCollection Rows
        {
            get
            {
                // Note: This may need to put the grid into a databound mode.
                EnsureDataBound();
                return Records as GridRecordCollection;
            }
        }

        internal protected override ControlDataRecordCollection CreateRecordCollection()
        {
            return new GridRecordCollection();
        }

        internal protected override ControlDataRecord CreateRecord()
        {
            return new GridRecord();
        }

        GridDataBot _dataBot;

        /// <summary>
        /// Returns the GridDataBot object associated with this WebDataGrid.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        ]
        internal protected GridDataBot DataBot
        {
            get
            {
                if (_dataBot == null)
                    _dataBot = new GridDataBot(this);

                return _dataBot;
            }
        }

        /// <summary>
        /// Gets or sets the distance, in pixels, between the grid lines inside of the WebDataGrid.
        /// </summary>
        [
        LocalizedDescription("LD_WDG_P_CellSpacing"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(0)
        ]
        public override int CellSpacing
        {
            get
            {
                return RunBot.GetValue(CELLSPACING, 0);
            }
            set
            {
                RunBot.SetValue(CELLSPACING, value);
            }
        }

        internal bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
        }

        internal bool IsInitialized
        {
            get
            {
                return _isInitialized;
            }
        }

        internal bool IsError
        {
            get { return _isError; }
            set { _isError = value; }
        }
        
        string _errorMessage = string.Empty;

        /// <summary>
        /// Returns the error message associated with any server error that occurs during
        /// grid rendering.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public string ErrorMessage
        {
            get { return _errorMessage; }
            protected internal set { _errorMessage = value; }
        }

        
        string _errorStackTrace = string.Empty;

        /// <summary>
        /// Returns the stack trace associated with any server error that occurs during
        /// grid rendering.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public string ErrorStackTrace
        {
            get { return _errorStackTrace; }
            protected internal set { _errorStackTrace = value; }
        }

        internal bool InitErrorTemplate( string message, string stackTrace )
        {
            this.IsError = true;
            this.ErrorMessage = message;
            this.ErrorStackTrace = stackTrace;

            // HasErrorTemplate means the container exists, not that a template is set. A false
            // result tells DataBind to rethrow.
            if (this.HasErrorTemplate)
            {
                this.ErrorTemplateContainer.DataBind();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Use ClientEvents-Click
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public override string ToolTip
        {
            get
            {
                return base.ToolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        EditorProviderCollection _editorProviders = null;

        /// <summary>
        /// Returns the collection of EditorProviders for this control.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        NotifyParentProperty(true),
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_P_EditorProviders"),
        TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb"),//HACK: Use strings on designer attributes to avoid having the compiler try to load the designer type while the editor might be loading the grid.
        Editor("Infragistics.Web.UI.Design.EditorProvidersUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), 
        DefaultValue(null),
        MergableProperty(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public EditorProviderCollection EditorProviders
        {
            get
            {
                if (_editorProviders == null)
                {
                    _editorProviders = new EditorProviderCollection(this);
                    // A collection created after tracking has started must begin tracking itself,
                    // or changes made now would not be saved.
                    if (this.IsTrackingViewState)
                        ((IStateManager)_editorProviders).TrackViewState();
                }

                return _editorProviders;
            }
        }

        /// <summary>
        /// Returns a boolean indicating whether or not the grid has any editor providers.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool HasEditorProviders
        {
            get
            {
                return this._editorProviders != null;
            }
        }

        internal bool ShouldRegisterEditorProviders
        {
            get
            {
                if (this._editorProviders != null && this._editorProviders.Count > 0)
                    return true;

                // With no providers of its own, the grid still registers providers when the shared
                // loader holds a text editor.
                return SharedGridEditorsLoader.HasTextEditor();
            }
        }

        /// <summary>
        /// Returns the settings of the indicator that is shown while an asynchronous request is processed.
        /// </summary>
        [
        LocalizedDescription("LD_WDG_P_AjaxIndicator"),
        LocalizedCategory("LC_Behavior"),
        TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true)
        ]
        public virtual AjaxIndicator AjaxIndicator
        {
            get
            {
                return RunBot.AjaxIndicator;
            }
        }

        /// <summary>
        /// Determines whether the AjaxIndicator property should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAjaxIndicator()
        {
            return !this.AjaxIndicator.IsEmpty;
        }

        /// <summary>
        /// Resets the AjaxIndicator property to its default settings.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAjaxIndicator()
        {
            this.AjaxIndicator.Reset();
        }

        #endregion //Public


        #region Protected

        /// <summary>
        /// Specifies the background CSS class of a column header.
        /// </summary>
        /// <seealso cref="AltItemCssClass"/>
        /// <seealso cref="ItemCssClass"/>
        [
        DefaultValue(""),
        LocalizedDescription("LD_WDG_P_HeaderCssClass"),
        LocalizedCategory("LC_Appearance")
        ]
        public virtual string HeaderCaptionCssClass
        {
            get
            {
                return RunBot.GetValue( HEADERCSSCLASS, string.Empty );
            }
            set
            {
                RunBot.SetValue( HEADERCSSCLASS, value );
            }
        }

        /// <summary>
        /// Specifies the background CSS class of a footer.
        /// </summary>
        [
        LocalizedDescription("LD_WDG_P_FooterCssClass"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue("")
        ]
        public virtual string FooterCaptionCssClass
        {
            get
            {
                return RunBot.GetValue( FOOTERCSSCLASS, string.Empty );
            }
            set
            {
                RunBot.SetValue( FOOTERCSSCLASS, value );
            }
        }

        /// <summary>
        /// Specifies the background CSS class of a row. Maintained for backwards compatibility. If you would like to customize a column you should use Templates, see: <see cref="WebDataGrid.Columns"/>.
        /// </summary>
        /// <seealso cref="AltItemCssClass"/>
        [
        LocalizedDescription("LD_WDG_P_ItemCssClass"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue("")
        ]
        public virtual string ItemCssClass
        {
            get
            {
                return RunBot.GetValue( ITEMCSSCLASS, string.Empty );
            }
            set
            {
                RunBot.SetValue( ITEMCSSCLASS, value );
            }
        }

        /// <summary>
        /// Specifies the background CSS class of an alternate row. Maintained for backwards compatibility. If you would like to customize a column you should use Templates, see: <see cref="WebDataGrid.Columns"/>.
        /// </summary>
        /// <remarks>
        /// The AltItemCssClass property can be used to return or set the style class of an alternate row.
        /// </remarks>
        /// <seealso cref="ItemCssClass"/>
        [
        LocalizedDescription("LD_WDG_P_AltItemCssClass"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue("")
        ]
        public virtual string AltItemCssClass
        {
            get
            {
                return RunBot.GetValue( ALTITEMCSSCLASS, string.Empty );
            }
            set
            {
                RunBot.SetValue( ALTITEMCSSCLASS, value );
            }
        }

        #endregion //Protected

        #endregion //Properties

        #region Methods

        #region Public

        /// <summary>
        /// Adds a DataGridField to the DataGrid. Usually used when AutoGenerateColumns is false.
        /// </summary>
        /// <param name="field">DataField to add.</param>
        /// <param name="key">Key for the DataField.</param>
        /// <param name="headerText">Header Text for the field.</param>
        protected internal virtual void AddColumn( ControlDataField field, string key, string headerText )
        {
            field.Key = key;
            ((FieldCollection)Columns).Add( field );
            field.HeaderCaption.Text = headerText;
        }

        /// <summary>
        /// Clears all layout of the WebDataGrid.
        /// </summary>
        protected internal virtual void ClearLayout()
        {
            this.Columns.Clear();
            this.Rows.Clear();
            this.ClearFields();
            this.ClearColumnSettings( this.BehaviorsInternal );
        }

        /// <summary>
        /// This recurses into nested behavior containers, so their column settings are cleared too.
        /// </summary>
        private void ClearColumnSettings(GridBehaviorCollection behaviors)
        {
            foreach ( GridBehavior behavior in behaviors )
            {
                IColumnSettings columnSettings = behavior as IColumnSettings;

                if ( columnSettings != null )
                {
                    columnSettings.ColumnSettings.Clear();
                }
                IGridBehaviorContainer gridBehaviorContainer = behavior as IGridBehaviorContainer;
                if ( gridBehaviorContainer != null )
                {
                    ClearColumnSettings( gridBehaviorContainer.Behaviors );
                }
                IClearBehaviorColumnInfo columnInfo = behavior as IClearBehaviorColumnInfo;
                if ( columnInfo != null )
                {
                    columnInfo.ClearBehaviorColumnInfo();
                }
            }
        }

        #endregion //Public

        #region Protected

        internal protected override FieldCollection CreateFieldCollection()
        {
            return new FieldCollection( this );
        }

        #region DataProperties

        #region Creation

        /// <summary>
        /// Overridden. Instantiate child controls, including records and fields.
        /// </summary>
        protected override void CreateChildControls()
        {
            // While OnLoad runs, _suspendDataBind stops this from triggering a bind early.
            if ( !_suspendDataBind )
            {
                EnsureDataBound();
            }

            base.CreateChildControls();
        }

        #region Fields

        #region Fields

        internal protected virtual void ClearFields()
        {
            Fields.Clear();
        }

        // Copy the fields defined in the Columns collection into the grid's fields
        protected virtual void CopyFields()
        {
            if (this.GetDataView() == null)
                return;

            // Save Visible Indexes
            DataFieldCollection schema = this.GetDataView().DataAdapter.Schema;
            // Visible indexes are saved before cloning and the clone's index is set to -1. This
            // way, adding clones one by one does not reorder them by index. The saved values are
            // restored once every field is in place.
            int[] visibileIndexes = new int[Columns.Count];
            for (int i = 0; i < Columns.Count; i++)
            {
                ControlDataField original = Columns[i];
                visibileIndexes[i] = original.VisibleIndex;

                // The clone is used before its null check, so a null clone fails on the cast and
                // assignment line. The fallback to the original is never reached.
                ControlDataField clone = original.Clone();
                ((IVisibleItem)clone).VisibleIndex = -1;

                if (clone == null)
                    clone = original;

                this.Fields.Add(clone);

                BoundDataField boundField = clone as BoundDataField;
                if ( boundField != null )
                {
                    DataField dataSourceField = schema.Find(boundField.DataFieldName, false);

                    if (dataSourceField != null)
                        boundField.DataSourceField = dataSourceField;
                    else
                    {
                        if (RunBot.DesignMode == false)
                        {
                            DataSourceObjectView view = GetDataView();

                            // A missing data field is an error only at run time and only when the
                            // source actually holds records. An empty source lets an unmatched
                            // DataFieldName pass silently, leaving DataSourceField unset.
                            if (view.DataAdapter != null &&
                                view.DataAdapter.Records != null &&
                                view.DataAdapter.Records.Count > 0)
                            {
                                if (schema.Count == 0)
                                {
                                    throw new NotSupportedException(string.Format("Data source contains no schema data."));
                                }
                                else
                                {
                                    throw new NotSupportedException(
                                       string.Format("Data source field with name '{0}' cannot be found. Please set the DataFieldName property for the field with '{1}' key to correspond to a data field in the data source.", boundField.DataFieldName, boundField.Key));
                                }
                            }
                        }
                    }
                }
            }

            // Restore indexes
            for (int i = 0; i < Fields.Count; i++)
            {
                if (visibileIndexes[i] != -1)
                    Fields[i].VisibleIndex = visibileIndexes[i];
            }
        }

        // Call to ensure that we have valid references to DataSourceFields
        protected virtual void ReinitFields()
        {
            if (this.GetDataView() == null)
                return;

            DataFieldCollection schema = this.GetDataView().DataAdapter.Schema;
            for (int i = 0; i < Fields.Count; i++)
            {
                ControlDataField field = Fields[i];

                BoundDataField boundField = field as BoundDataField;
                if ( boundField != null )
                {
                    DataField dataSourceField = schema.Find( boundField.DataFieldName, false );

                    if (dataSourceField != null)
                        boundField.DataSourceField = dataSourceField;
                }

                TemplateDataField templatedField = field as TemplateDataField;
                // Templates are not kept in view state, so after a rebuild a template field takes
                // its templates again from the defined column with the same key.
                if ( templatedField != null  && HasColumns && Columns.Count > 0)
                {
                    TemplateDataField originalField = Columns.FromKey(templatedField.Key) as TemplateDataField;
                    if (originalField != null)
                        originalField.CopyTemplatesTo(templatedField);
                }
            }
        }

        protected internal virtual void FillFields()
        {
            // Outside design mode, no data source object means there is no schema to build fields
            // from.
            if (!this.DesignMode && GetDataSourceObject() == null)
            {
                return;
            }

            DataSourceObjectView view = GetDataView();
            if (view != null)
            {
                if (this.Fields.Count == 0)
                {
                    this.ClearFields();
                    this.CopyFields();

                    if (this.AutoGenerateColumns)
                    {
                        if (view.DataAdapter == null)
                            return;

                        DataFieldCollection schema = view.DataAdapter.Schema;

                        for (int i = 0; i < schema.Count; i++)
                        {
                            DataField dataField = schema[i];

                            AutoGeneratedDataField field = new AutoGeneratedDataField( this.IsTrackingViewState );

                            string name = dataField.Name;
                            field.DataSourceField = dataField;

                            this.AddField(field, Fields.ResolveUniqueKey(name), name); 
                        }
                    }
                }
                else
                {
                    // If we have fields, simply make sure they have updated
                    // references to the dataview.
                    this.ReinitFields();
                }
            }
        }

        #endregion //Fields

        #region Records

        #region InitRecord

        /// <summary>
        /// Called when a record is being bound to bind the record to its data.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="index"></param>
        protected internal override void InitRecord(ControlDataRecord row, int index)
        {
            this.DataBot.BindRow(row, index);
        }

        #endregion //InitRecord

        #region DataSource

        protected override DataSourceSelectArguments CreateDataSourceSelectArguments()
        {
            DataSourceSelectArguments args = new DataSourceSelectArguments();

            if ( this.DesignMode )
            {
                args.RetrieveTotalRowCount = true;
            }
            else
            {
                DataSourceObjectView view = GetDataView();
                if ( view != null )
                {
                    view.FillSelectArguments( args );
                }
            }

            return args;
        }

        /// <summary>
        /// Overridden. Called to Bind a data source to the invoked server control and all its child controls.
        /// </summary>
        public override void DataBind()
        {
            // This guards against re-entry. Steps inside (FillFields, EnsureChildControls, events
            // raised by behaviors) can lead back to DataBind, and a nested call returns at once.
            // Every exit path resets the flag, including the two early returns below.
            if (_dataBinding)
                return;

            _dataBinding = true;

            try
            {
                // Nothing to bind without a data source outside of design mode
                if ( !this.DesignMode && !this.HasDataSource )
                {
                    _dataBinding = false;
                    return;
                }

                DataSourceObjectView view = GetDataView();
                if ( view == null)
                {
                    _dataBinding = false;
                    return;
                }
                // Zero start index and zero maximum rows ask the data source for all rows from the
                // start. Any paging is applied later through the select arguments.
                view.OwnerDataSource.StartRowIndex = 0;
                view.OwnerDataSource.MaximumRows = 0;

                if (this.BehaviorEvents.DataBindingHandled)
                    this.BehaviorEvents.OnDataBinding();

                if (this.RequireRecordsClear)
                {
                    Records.Clear();
                }

                // The order here matters. Records come from the base bind, fields are then built
                // against the view's schema, and only then are child controls and templates
                // created. Templates index row items by field index, so they need both rows and
                // fields to exist first.
                base.DataBind();

                FillFields();

                EnsureChildControls();
                EnsureTemplates();

                // In design mode no InitializeRow event is raised. Reading each row through the
                // indexer is enough to create it.
                if (!this.DesignMode)
                    FireInitializeRow();
                else
                {
                    // Ensure rows are instantiated in designmode
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        GridRecord row = Rows[i];
                    }
                }

                // This marker tells EnsureDataBound and RequireDataBinding(false) that this
                // request's state already holds bound data. RequireDataBinding(true) removes it.
                ViewState["_!DataBound"] = true;

                if (this.BehaviorEvents.DataBoundHandled)
                    this.BehaviorEvents.OnDataBound();
            }
            catch (Exception ex)
            {
                // When there is an inner exception, its stack trace is shown in place of the outer
                // one. The outer message is still the one kept.
                string stackTrace = ex.StackTrace;

                if (ex.InnerException != null)
                    stackTrace = ex.InnerException.StackTrace;

                // The exception is swallowed only when an error template exists to show it.
                // Otherwise it is rethrown, which resets the stack trace to this line.
                if (this.InitErrorTemplate(ex.Message, stackTrace) == false)
                    throw ex;
            }

            // If the exception is rethrown, this line is never reached, so _dataBinding stays
            // true. After that, later DataBind calls on this instance return at once.
            _dataBinding = false;
        }

        /// <summary>
        /// Clears the data source as well as the current fields and records.
        /// </summary>
        public void ClearDataSource()
        {
            DataSource = null;
            DataSourceID = string.Empty;

            this.Fields.Clear();
            this.Records.Clear();
        }

        protected virtual void FireInitializeRow()
        {
            // When no InitializeRow handler is attached, the per-row loop is skipped entirely.
            if (this.SkipInitializeRow || this.Rows == null)
                return;

            // Row changes made by InitializeRow handlers are made in StealthMode. The effect of
            // that mode lives in GridRecordCollection.
            this.Rows.StealthMode = true;

            for (int i = 0; i < Rows.Count; i++)
            {
                GridRecord row = Rows[i];
                RowEventArgs e = new RowEventArgs(row);
                OnInitializeRow(this, e);
            }

            this.Rows.StealthMode = false;
        }

        protected virtual bool SkipInitializeRow { get { return this.GridEvents[EventInitializeRow] == null; } }

        EventHandler _dataSourceChanged;

        DataSourceObject _prevDataSourceObject;

        protected override DataSourceObject CreateDataSourceObject(object dataSource)
        {
            // This detaches from the previous source so the grid does not get change notices from
            // a source it no longer uses.
            if (_prevDataSourceObject != null && _dataSourceChanged != null)
                _prevDataSourceObject.DataSourceChanged -= _dataSourceChanged;

            DataSourceObject result = base.CreateDataSourceObject(dataSource);
            _prevDataSourceObject = result;

            _dataSourceChanged = new EventHandler(DataSource_DataSourceChanged);
            result.DataSourceChanged += _dataSourceChanged;

            return result;
        }

        private void DataSource_DataSourceChanged(object sender, EventArgs e)
        {
            this.BehaviorEvents.OnDataSourceChanged( sender, e );
        }

        internal virtual DataSourceObjectView GetCrudDataView() { return GetDataView(); }

        #endregion //DataSource

        #endregion //Records

        #endregion //Fields

        #endregion //Creation

        #endregion //Data Properties

        #region Rendering

        /// <summary>
        /// Creates the bot that runs the grid.
        /// </summary>
        protected override Infragistics.Web.UI.Framework.RunBot CreateRunBot()
        {
            return new GridBot(this);
        }

        /// <summary>
        /// Creates the renderer of the grid.
        /// </summary>
        protected override RendererBase CreateRenderer()
        {
            return new GridRenderer();
        }

        internal bool IsWidthEmpty
        {
            get
            {
                // The result is computed once and cached. Later changes to widths or fields do not
                // update it.
                if (_isWidthEmpty == DefaultableBoolean.Default)
                {
                    Unit innerTableWidth = this.ProjectedInnerTableWidth();

                    // The width counts as empty only when the control has no width and the
                    // projected table width is not a percentage.
                    _isWidthEmpty = (this.WidthOfControl.IsEmpty && (innerTableWidth.IsEmpty || innerTableWidth.Type != UnitType.Percentage)) ? DefaultableBoolean.True : DefaultableBoolean.False;
                }

                return _isWidthEmpty == DefaultableBoolean.True;
            }
        }

        internal bool IsSetVisibleOnClient
        {
            get
            {
                // This is cached on first read. If no visibility style is found, or it is not
                // "hidden", the grid is set visible on the client. Only the all-lower and
                // all-upper spellings are checked.
                if ( _isSetVisibleOnClient == DefaultableBoolean.Default )
                {
                    if ( this.DesignMode )
                    {
                        //Design time, set false
                        _isSetVisibleOnClient = DefaultableBoolean.False;
                    }
                    else
                    {
                        string visibilityStr = this.Attributes.CssStyle[ "visibility" ];

                        if ( (visibilityStr == null || visibilityStr.Length == 0) )
                        {
                            visibilityStr = this.Attributes.CssStyle[ "VISIBILITY" ];
                        }

                        // A style present but empty also counts as visible, since it is not equal
                        // to "hidden".
                        if ( visibilityStr == null || ( visibilityStr.Equals( "hidden" ) == false && visibilityStr.Equals( "HIDDEN" ) == false ) )
                            _isSetVisibleOnClient = DefaultableBoolean.True;
                    }
                }

                return _isSetVisibleOnClient == DefaultableBoolean.True;
            }
        }

        #endregion

        #region ClientEvents

        /// <summary>
        /// Gets/sets a collection of strings that represent client script functions for grid events. 
        /// This allows you to exchange data between the client and server through the use of callbacks,
        /// without causing a post back. When used in combination with style settings, this functions become a powerful tool for your data
        /// presentation that supports variances present in DHTML like HTML and self modifiable CSS settings.
        /// </summary>
        [
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_P_ClientEvents"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty),
        TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))
        ]
        public GridClientEvents ClientEvents
        {
            get
            {
                return ((GridClientEvents)this.GetClientEventsObject( ));
            }
        }

        protected override ClientEventsBase CreateClientEvents()
        {
            return new GridClientEvents(this, this.IsTrackingViewState);
        }

        #endregion //ClientEvents

        #region Plugins

        /// <summary>
        /// Holds the collection of behaviors of the grid.
        /// </summary>
        protected GridBehaviorCollection _behaviors;

        /// <summary>
        /// A collection of behavior objects that represent the collection of behaviors for the control.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        NotifyParentProperty(true),
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_P_Behaviors"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor("Infragistics.Web.UI.Design.BehaviorCollectionUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), //HACK: Use string on designer attribute to avoid having the compiler try to load the designer type while the editor might be loading the grid
        TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb"),//HACK: Use strings on designer attributes to avoid having the compiler try to load the designer type while the editor might be loading the grid.
        MergableProperty(false),
        DefaultValue( null )
        ]
        public Behaviors Behaviors
        {
            get
            {
                return this.BehaviorsInternal as Behaviors;
            }
        }

        /// <summary>
        /// Returns the internal instance of the behavior collection.
        /// </summary>
        protected internal virtual GridBehaviorCollection BehaviorsInternal
        {
            get
            {
                if ( _behaviors == null )
                {
                    _behaviors = CreateBehaviors();
                    _behaviors.Owner = this;

                    // This follows the same rule as editor providers: a collection created late
                    // joins view state tracking right away.
                    if ( IsTrackingViewState )
                    {
                        ( (IStateManager)_behaviors ).TrackViewState();
                    }
                }

                return _behaviors;
            }
        }

        /// <summary>
        /// Creates the behavior collection.
        /// </summary>
        /// <returns></returns>
        protected virtual GridBehaviorCollection CreateBehaviors()
        {
            return new Behaviors( this );
        }

        /// <summary>
        /// Returns true if the behavior collection is initialized.
        /// </summary>
        protected virtual bool HasBehaviors { get { return _behaviors != null; } }

        GridBehaviorEvents _functionalEvents;
        /// <summary>
        /// Returns dispatcher to trigger the events.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        ]
        public GridBehaviorEvents BehaviorEvents
        {
            get
            {
                if ( _functionalEvents == null )
                    _functionalEvents = new GridBehaviorEvents( this );
                return _functionalEvents;
            }
        }

        #region Validation

        /// <summary>
        /// Returns null; serves as the validation property of the control.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public object ValidationProperty
        {
            get
            {
                return null;
            }
        }

        #endregion //Validation

        #region EnableAjax

        /// <summary>
        /// Gets/sets a value which enables and disables all ajax actions performed by the UI.
        /// </summary>
        /// <value>(Default: true)Set to true to enable ajax actions, false to disable ajax actions(this will plug-in an available object model that uses standard postbacks for all actions).</value>
        [
        LocalizedDescription("LD_WDG_P_EnableAjax"),
        LocalizedCategory("LC_Behavior"),
        DefaultValue(true)
        ]
        public virtual bool EnableAjax
        {
            get
            {
                return RunBot.GetValue(ENABLE_AJAX, true);
            }
            set
            {
                RunBot.SetValue(ENABLE_AJAX, value);
            }
        }

        #endregion //EnableAjax

        #region EnableRelativeLayout

        /// <summary>
        /// Gets/sets a property which allows the grid to manage layout with percentages. This
        /// can be useful when individual size targets are not desired and concrete 
        /// proportional relationships are required.
        /// </summary>
        /// <value>(Default: false)Set to true to allow relative layouts.</value>
        [
        LocalizedDescription("LD_WDG_P_EnableRelativeLayout"),
        LocalizedCategory("LC_Layout"),
        DefaultValue(false)
        ]
        public virtual bool EnableRelativeLayout
        {
            get
            {
                return RunBot.GetValue(ENABLE_RELATIVELAYOUT, false);
            }
            set
            {
                RunBot.SetValue(ENABLE_RELATIVELAYOUT, (bool)value);
            }
        }

        #endregion //EnableRelativeLayout

        #region GridResponse

        /// <summary>
        /// Returns the GridResponse Object.
        /// </summary>
        /// <value>GridResponseObject</value>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public GridResponseObject GridResponse
        {
            get
            {
                if (_gridResponse == null)
                {
                    _gridResponse = new GridResponseObject();
                }

                return _gridResponse;
            }
        }

        #endregion //GridResponse

        #region ScrollTop

        /// <summary>
        /// Gets/sets the position of the vertical scroll in pixels.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int ScrollTop
        {
            get
            {
                return RunBot.GetValue( 2, 0 );
            }
            set
            {
                int currScrollTop = this.ScrollTop;

                RunBot.SetValue( 2, value );

                // The change is reported only after load, so values restored earlier in the page
                // cycle raise no event.
                if ( currScrollTop != value && this._isLoaded )
                    this.BehaviorEvents.OnScrollTopChanged( this, currScrollTop );
            }
        }

        #endregion //ScrollTop

        #endregion //Plugins

        #region ScrollLeft

        /// <summary>
        /// Gets/sets the position of the horizontal scroll in pixels.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int ScrollLeft
        {
            get
            {
                return RunBot.GetValue( 3, 0 );
            }
            set
            {
                RunBot.SetValue( 3, value );
            }
        }

        #endregion //ScrollLeft

        #region XPathDataNavigable

        /// <summary>
        /// Returns an IXPathDataNavigable containing the grids xml.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
        ]
        IXPathDataNavigable IXPathDataNavigableObject.Xml
        {
            get
            {
                if ( _gridXml == null )
                {
                    _gridXml = new XPathGrid( this, (XPathDataNavigable)XmlRoot );
                }

                return _gridXml;
            }
        }

        /// <summary>
        /// Resets all xml in the grid.
        /// </summary>
        void IXPathDataNavigableObject.Reset()
        {
            ResetXml();
        }

        private void ResetXmlRecursive( IXPathDataNavigable node )
        {
            if ( node == null )
            {
                return;
            }

            //generate all the child node
            ResetXmlRecursive( node.GetFirstChild() );

            //process the sibling
            ResetXmlRecursive( node.GetNextSibling() );

            IXPathDataNavigableObject owner = ( (XPathDataNavigable)node ).Owner;

            if ( owner != null )
            {
                owner.Reset();
            }
        }

        protected override void ResetXml()
        {
            // The _resetting flag stops recursion, because owners reset from inside
            // ResetXmlRecursive may call back into this method.
            if ( _gridXml == null || _resetting )
            {
                return;
            }

            _resetting = true;

            ResetXmlRecursive( _gridXml );
            _gridXml = null;

            _xmlBeforeGridLiteralNode = null;
            _xmlContentTrailLiteralNode = null;
            _xmlAfterGridLiteralNode = null;

            base.ResetXml();

            _resetting = false;
        }

        XPathGrid _gridXml = null;
        bool _resetting = false;
        // We need to track these literal nodes can use the Ensure method
        // to determine if any exist.
        GridXmlLiteralNode _xmlBeforeGridLiteralNode = null;
        GridXmlLiteralNode _xmlContentTrailLiteralNode = null;
        GridXmlLiteralNode _xmlAfterGridLiteralNode = null;

        protected internal override bool EnsureXPathChildren()
        {
            bool flag = base.EnsureXPathChildren();

            if (BehaviorEvents.BeforeGridRenderHandled && _xmlBeforeGridLiteralNode == null)
            {
                // Each literal node is built once per XML generation. ResetXml clears these
                // references so the nodes are built again.
                StringBuilder builder = new StringBuilder(0x1000);
                StringWriter writer = new StringWriter(builder);
                HtmlTextWriter htmlWriter = new HtmlTextWriter(writer);
                this.BehaviorEvents.OnBeforeGridRender(htmlWriter);

                XPathChildren.Add(_xmlBeforeGridLiteralNode = new GridXmlLiteralNode(this, builder.ToString()));
                _xmlBeforeGridLiteralNode.XmlAttributes["literalNodeType"] = "BeforeGrid";
                flag = true;
            }

            if (BehaviorEvents.ContentTrailRenderHandled && _xmlContentTrailLiteralNode == null)
            {
                StringBuilder builder2 = new StringBuilder(0x1000);
                StringWriter writer2 = new StringWriter(builder2);
                HtmlTextWriter htmlWriter2 = new HtmlTextWriter(writer2);

                BehaviorEvents.OnContentTrailRender(htmlWriter2);

                XPathChildren.Add(_xmlContentTrailLiteralNode = new GridXmlLiteralNode(this, builder2.ToString()));
                _xmlContentTrailLiteralNode.XmlAttributes["literalNodeType"] = "ContentTrail";
                flag = true;
            }

            if (BehaviorEvents.AfterGridRenderHandled && _xmlAfterGridLiteralNode == null)
            {
                StringBuilder builder3 = new StringBuilder(0x1000);
                StringWriter writer3 = new StringWriter(builder3);
                HtmlTextWriter htmlWriter3 = new HtmlTextWriter(writer3);

                BehaviorEvents.OnAfterGridRender(htmlWriter3);

                XPathChildren.Add(_xmlAfterGridLiteralNode = new GridXmlLiteralNode(this, builder3.ToString()));
                _xmlAfterGridLiteralNode.XmlAttributes["literalNodeType"] = "AfterGrid";
                flag = true;
            }

            return flag;
        }

        #endregion //XPathDataNavigable

        #region Templates

        /// <summary>
        /// Gets/sets the ITemplate used to display an error message.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public ITemplate ErrorTemplate
        {
            get
            {
                return _errorTemplate;
            }
            set
            {
                _errorTemplate = value;
            }
        }

        protected internal override void InstantiateTemplates()
        {
            base.InstantiateTemplates();

            // The container exists only after the first time it is instantiated. So the first
            // branch builds the template once. The second branch empties an existing container
            // when its template was removed.
            if (HasEmptyRowsTemplate == false && EmptyRowsTemplate != null)
            {
                EmptyRowsTemplateContainer.Controls.Clear();
                EmptyRowsTemplate.InstantiateIn(EmptyRowsTemplateContainer);
                TemplateContainerControl.Controls.Add(EmptyRowsTemplateContainer);

                EmptyRowsTemplateContainer.DataBind();
            }
            else if (HasEmptyRowsTemplate == true && EmptyRowsTemplate == null)
            {
                EmptyRowsTemplateContainer.Controls.Clear();
            }

            this.InstantiateErrorTemplate();


            // On a postback restored from data view state, the fields come from state and have no
            // templates. They are copied from the defined columns before being instantiated.
            bool isPostBackInProcess = ( this.Page != null && this.Page.IsPostBack == true && this.EnableDataViewState == true );
            // rows defined as templates
            for( int i = 0; i < Fields.Count; i++ )
            {
                TemplateDataField templateField = Fields[i] as TemplateDataField;
                if ( templateField != null )
                {
                    if ( isPostBackInProcess )
                    {
                        TemplateDataField originalField = Columns.FromKey(templateField.Key) as TemplateDataField;
                        if (originalField != null)
                            originalField.CopyTemplatesTo(templateField);
                    }

                    int index = templateField.Index;
                    ITemplate template = null;

                    if ( ShowHeader && templateField.HeaderTemplate != null)
                    {
                        GridFieldCaption header = templateField.Header;
                        template = templateField.HeaderTemplate;
                        InstantiateTemplate(header, template, "Header" + i.ToString());
                    }
                                   
                    if ( templateField.ItemTemplate != null || templateField.AlternatingItemTemplate != null )
                    {
                        for( int j = 0; j < Rows.Count; j++ )
                        {
                            GridRecord row = Rows[j];

                            // Even-numbered rows (0, 2, 4) use ItemTemplate. Odd-numbered rows use
                            // AlternatingItemTemplate when one is set, and ItemTemplate otherwise.
                            if ( j % 2 == 0 || templateField.AlternatingItemTemplate == null )
                                template = templateField.ItemTemplate;
                            else
                                template = templateField.AlternatingItemTemplate;

                            ITemplatedGridObject item = row.Items[index] as ITemplatedGridObject;
                            // The IDs include both the field and row positions, for example
                            // "it2_5" for field 2, row 5. This keeps template child control IDs
                            // unique across the grid.
                            InstantiateTemplate(item, template, "it" + i.ToString() + "_" + j.ToString());
                        }
                    }

                    template = null;
                    if ( ShowFooter && templateField.FooterTemplate != null )
                    {
                        GridFieldCaption footer = templateField.Footer;
                        template = templateField.FooterTemplate;
                        InstantiateTemplate(footer, template, "Footer" + i.ToString());
                    }
                }
                else
                {
                    GridField field = Fields[i] as GridField;
                    if (field != null)
                    {
                        int index = field.Index;
                        GridFieldCaption header = field.Header;

                        if (header != null)
                            InstantiateTemplate(header, null, "Header" + i.ToString());

                        GridFieldCaption footer = field.Footer;
                        if (footer != null)
                            InstantiateTemplate(footer, null, "Footer" + i.ToString());
                    }
                }
            }

            InstantiateBehaviorTemplates(this.BehaviorsInternal);
        }

        /// <summary>
        /// Nested behavior containers are walked in the same way, so their templates are
        /// instantiated too.
        /// </summary>
        void InstantiateBehaviorTemplates(GridBehaviorCollection behaviors)
        {
            for (int i = 0; i < behaviors.Count; i++)
            {

                ITemplateBehavior templateBehavior = behaviors[i] as ITemplateBehavior;

                if (templateBehavior != null)
                {
                    templateBehavior.InstantiateTemplates();
                }

                IGridBehaviorContainer gridBehaviorContainer = behaviors[i] as IGridBehaviorContainer;
                if ( gridBehaviorContainer != null )
                {
                    InstantiateBehaviorTemplates( gridBehaviorContainer.Behaviors );
                }
            }
        }

        private ITemplate _errorTemplate = null;
        private TemplateContainer _errorTemplateContainer = null;

        /// <summary>
        /// Returns a reference to the error template container.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public TemplateContainer ErrorTemplateContainer
        {
            get
            {
                if (_errorTemplateContainer == null)
                {
                    _errorTemplateContainer = new TemplateContainer(this);
                }

                return _errorTemplateContainer;
            }
        }

        /// <summary>
        /// Determines whether the grid has an ErrorTemplate.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public bool HasErrorTemplate
        {
            get
            {
                return _errorTemplateContainer != null;
            }
        }

        private void InstantiateErrorTemplate()
        {
            if (HasErrorTemplate == false && ErrorTemplate != null)
            {
                ErrorTemplateContainer.Controls.Clear();
                ErrorTemplate.InstantiateIn(ErrorTemplateContainer);
                TemplateContainerControl.Controls.Add(ErrorTemplateContainer);

                ErrorTemplateContainer.DataBind();
            }
            else if (HasErrorTemplate == true && ErrorTemplate == null)
            {
                ErrorTemplateContainer.Controls.Clear();
            }
        }

        #region Empty Template

        private ITemplate _emptyRowsTemplate = null;
        private TemplateContainer _emptyRowsTemplateContainer = null;

        /// <summary>
        /// Gets/sets the empty row template that is displayed when the grid has no rows.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        Browsable(false)
        ]
        public ITemplate EmptyRowsTemplate
        {
            get
            {
                return _emptyRowsTemplate;
            }
            set
            {
                _emptyRowsTemplate = value;
            }
        }

        /// <summary>
        /// Returns a reference to the emptyRow template container.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public TemplateContainer EmptyRowsTemplateContainer
        {
            get
            {
                if (_emptyRowsTemplateContainer == null)
                {
                    _emptyRowsTemplateContainer = new TemplateContainer(this);
                }

                return _emptyRowsTemplateContainer;
            }
        }

        /// <summary>
        /// Determines whether the grid has an empty rows template.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool HasEmptyRowsTemplate
        {
            get
            {
                return _emptyRowsTemplateContainer != null;
            }
        }

        #endregion //Empty Template

        #endregion

        #region InternalEvents

        internal static readonly object EventActiveCellChangedID = new object();

        internal static readonly object EventFixedStateChangedID = new object();

        internal static readonly object EventColumnMovedID = new object();

        internal static readonly object EventColumnResizedID = new object();

        internal static readonly object EventRowUpdatingID = new object();

        internal static readonly object EventRowUpdatedID = new object();

        internal static readonly object EventRowDeletingID = new object();

        internal static readonly object EventRowDeletedID = new object();

        internal static readonly object EventRowAddingID = new object();

        internal static readonly object EventRowAddedID = new object();

        internal static readonly object EventDataFilteringID = new object();

        internal static readonly object EventDataFilteredID = new object();

        internal static readonly object EventPageChangedID = new object();

        internal static  object EventCellSelectionChangedID = new object();

        internal static object EventRowSelectionChangedID = new object();

        internal static  object EventColumnSelectionChangedID = new object();

        internal static readonly object EventColumnSortedID = new object();

        #endregion //InternalEvents

        #region Behavior Events

        /// <summary>
        /// Returns the list of event handlers of the grid.
        /// </summary>
        protected internal virtual EventHandlerList GridEvents
        {
            get
            {
                return this.Events;
            }
        }

        /// <summary>
        /// Occurs when the active cell has changed.
        /// </summary>
        [
        DisplayName("Activation.ActiveCellChanged"),
        GridBehaviorAttribute(typeof(Activation)),
        LocalizedDescription("LD_E_ActiveCellChanged"),
        LocalizedCategory("LC_Behavior")
        ]
        public event ActiveCellChangedEventHandler ActiveCellChanged
        {
            add
            {
                this.GridEvents.AddHandler(EventActiveCellChangedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventActiveCellChangedID, value);
            }
        }

        /// <summary>
        /// Occurs when the fixed state of a column has changed.
        /// </summary>
        [
        LocalizedDescription("LD_WDG_ColFixing_E_FixedStateChanged"),
        DisplayName("ColumnFixing.FixedStateChanged"),
        GridBehaviorAttribute(typeof(ColumnFixing)),
        LocalizedCategory("LC_Behavior")
        ]
        public event FixedStateChangedHandler FixedStateChanged
        {
            add
            {
                this.GridEvents.AddHandler(EventFixedStateChangedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventFixedStateChangedID, value);
            }
        }

        /// <summary>
        /// Occurs when a column has been moved.
        /// </summary>
        [
        DisplayName("ColumnMoving.ColumnMoved"),
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_WDG_E_ColumnMoved"),
        GridBehaviorAttribute(typeof(ColumnMoving))
        ]
        public event ColumnMovedEventHandler ColumnMoved
        {
            add
            {
                this.GridEvents.AddHandler(EventColumnMovedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventColumnMovedID, value);
            }
        }

        /// <summary>
        /// Occurs when a column has been resized.
        /// </summary>
        [
        DisplayName("ColumnResizing.ColumnResized"),
        LocalizedDescription("LD_WDG_E_ColumnResized"),
        GridBehaviorAttribute(typeof(ColumnResizing)),
        LocalizedCategory("LC_Behavior")
        ]
        public event ColumnResizedEventHandler ColumnResized
        {
            add
            {
                this.GridEvents.AddHandler(EventColumnResizedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventColumnResizedID, value);
            }
        }

        /// <summary>
        /// Occurs before a row is updated.
        /// </summary>
        [
        LocalizedDescription("LD_WDG_Updating_E_RowUpdating"),
        LocalizedCategory("LC_Behavior"),
        GridBehaviorAttribute(typeof(EditingCore)),
        DisplayName("EditingCore.RowUpdating")
        ]
        public event RowUpdatingHandler RowUpdating
        {
            add
            {
                this.GridEvents.AddHandler(EventRowUpdatingID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventRowUpdatingID, value);
            }
        }

        /// <summary>
        /// Occurs after a row has been updated.
        /// </summary>
        [
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_WDG_Updating_E_RowUpdated"),
        DisplayName("EditingCore.RowUpdated"),
        GridBehaviorAttribute(typeof(EditingCore))
        ]
        public event RowUpdatedHandler RowUpdated
        {
            add
            {
                this.GridEvents.AddHandler(EventRowUpdatedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventRowUpdatedID, value);
            }
        }

        /// <summary>
        /// Occurs before rows are deleted.
        /// </summary>
        [
        DisplayName("EditingCore.RowsDeleting"),
        GridBehaviorAttribute(typeof(EditingCore)),
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_WDG_Deleting_E_RowDeleting")
        ]
        public event RowDeletingHandler RowsDeleting
        {
            add
            {
                this.GridEvents.AddHandler(EventRowDeletingID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventRowDeletingID, value);
            }
        }

        /// <summary>
        /// Occurs after a row has been deleted.
        /// </summary>
        [
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_WDG_Deleting_E_RowDeleted"),
        DisplayName("EditingCore.RowDeleted"),
        GridBehaviorAttribute(typeof(EditingCore))
        ]
        public event RowDeletedHandler RowDeleted
        {
            add
            {
                this.GridEvents.AddHandler(EventRowDeletedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventRowDeletedID, value);
            }
        }

        /// <summary>
        /// Occurs before a row is added.
        /// </summary>
        [
        GridBehaviorAttribute(typeof(EditingCore)),
        LocalizedDescription("LD_WDG_AddNewRow_E_RowAdding"),
        DisplayName("EditingCore.RowAdding"),
        LocalizedCategory("LC_Behavior")
        ]
        public event RowAddingHandler RowAdding
        {
            add
            {
                this.GridEvents.AddHandler(EventRowAddingID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventRowAddingID, value);
            }
        }

        /// <summary>
        /// Occurs after a row has been added.
        /// </summary>
        [
        LocalizedDescription("LD_WDG_AddNewRow_E_RowAdded"),
        LocalizedCategory("LC_Behavior"),
        GridBehaviorAttribute(typeof(EditingCore)),
        DisplayName("EditingCore.RowAdded")
        ]
        public event RowAddedHandler RowAdded
        {
            add
            {
                this.GridEvents.AddHandler(EventRowAddedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventRowAddedID, value);
            }
        }

        /// <summary>
        /// Occurs before the data is filtered.
        /// </summary>
        [
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_E_DataFiltering"),
        DisplayName("Filtering.DataFiltering"),
        GridBehaviorAttribute(typeof(Filtering))
        ]
        public event DataFilteringHandler DataFiltering
        {
            add
            {
                this.GridEvents.AddHandler(EventDataFilteringID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventDataFilteringID, value);
            }
        }

        /// <summary>
        /// Occurs after the data has been filtered.
        /// </summary>
        [
        GridBehaviorAttribute(typeof(Filtering)),
        LocalizedDescription("LD_E_DataFiltered"),
        DisplayName("Filtering.DataFiltered"),
        LocalizedCategory("LC_Behavior")
        ]
        public event DataFilteredHandler DataFiltered
        {
            add
            {
                this.GridEvents.AddHandler(EventDataFilteredID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventDataFilteredID, value);
            }
        }

        /// <summary>
        /// Occurs when the page index has changed.
        /// </summary>
        [
        LocalizedCategory("LC_Behavior"),
        DisplayName("Paging.PageIndexChanged"),
        GridBehaviorAttribute(typeof(Paging)),
        LocalizedDescription("LD_WDG_E_PageIndexChanged")
        ]
        public event PageIndexChangedHandler PageIndexChanged
        {
            add
            {
                this.GridEvents.AddHandler(EventPageChangedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventPageChangedID, value);
            }
        }

        /// <summary>
        /// Occurs when the cell selection has changed.
        /// </summary>
        [
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_E_CellSelectionChanged"),
        DisplayName("Selection.CellSelectionChanged"),
        GridBehaviorAttribute(typeof(Selection))
        ]
        public event SelectedCellEventHandler CellSelectionChanged
        {
            add
            {
                this.GridEvents.AddHandler(EventCellSelectionChangedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventCellSelectionChangedID, value);
            }
        }

        /// <summary>
        /// Occurs when the row selection has changed.
        /// </summary>
        [
        GridBehaviorAttribute(typeof(Selection)),
        LocalizedDescription("LD_E_RowSelectionChanged"),
        DisplayName("Selection.RowSelectionChanged"),
        LocalizedCategory("LC_Behavior")
        ]
        public event SelectedRowEventHandler RowSelectionChanged
        {
            add
            {
                this.GridEvents.AddHandler(EventRowSelectionChangedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventRowSelectionChangedID, value);
            }
        }

        /// <summary>
        /// Occurs when the column selection has changed.
        /// </summary>
        [
        LocalizedDescription("LD_E_ColumnSelectionChanged"),
        LocalizedCategory("LC_Behavior"),
        GridBehaviorAttribute(typeof(Selection)),
        DisplayName("Selection.ColumnSelectionChanged")
        ]
        public event SelectedColumnEventHandler ColumnSelectionChanged
        {
            add
            {
                this.GridEvents.AddHandler(EventColumnSelectionChangedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventColumnSelectionChangedID, value);
            }
        }

        /// <summary>
        /// Occurs when a column has been sorted.
        /// </summary>
        [
        LocalizedCategory("LC_Behavior"),
        DisplayName("Sorting.ColumnSorted"),
        GridBehaviorAttribute(typeof(Sorting)),
        LocalizedDescription("LD_WDG_E_ColumnSorted")
        ]
        public event ColumnSortedHandler ColumnSorted
        {
            add
            {
                this.GridEvents.AddHandler(EventColumnSortedID, value);
            }
            remove
            {
                this.GridEvents.RemoveHandler(EventColumnSortedID, value);
            }
        }

        #endregion //Behavior Events

        #region Events

        /// <summary>
        /// Occurs when a command button is clicked within the grid.
        /// </summary>
        [
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_WDG_E_ItemCommand")
        ]
        public event ItemCommandEventHandler ItemCommand
        {
            add
            {
                this.Events.AddHandler(EventItemCommand, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventItemCommand, value);
            }
        }

        private static readonly object EventItemCommand = new object();

        /// <summary>
        /// Called when an Item command is fired. Fires the ItemCommand event.
        /// </summary>
        protected virtual bool OnItemCommand(object sender, HandleCommandEventArgs e)
        {
            if (this.GridEvents[EventItemCommand] != null)
            {
                ((ItemCommandEventHandler)this.GridEvents[EventItemCommand])(sender, e);
                return e.Handled;
            }

            return false;
        }

        /// <summary>
        /// Called when a sub item fires an event. Captures the event and determines whether to fire the ItemCommand event or to continue the proper route to the top control.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs e = args as CommandEventArgs;

            if (e != null)
            {
                // The grid's own ItemCommand handler runs first. Behaviors see the command only if
                // it is still unhandled, and every behavior is asked even after one of them
                // handles it. Unhandled commands keep bubbling to the parent.
                HandleCommandEventArgs elist = new HandleCommandEventArgs(e);

                OnItemCommand(source, elist);

                bool flag = elist.Handled;

                if (!flag)
                {
                    for (int i = 0; i < this.BehaviorsInternal.Count; i++)
                    {
                        IGridBehavior behavior = this.BehaviorsInternal[i];
                        behavior.OnItemCommand(source, elist);
                        flag |= elist.Handled;
                    }

                    if (flag)
                    {
                        return true;
                    }
                }
            }

            return base.OnBubbleEvent(source, args);
        }

        /// <summary>
        /// Occurs when a row is initialized.
        /// </summary>
        [
        LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_WDG_E_InitializeRow"),
        ]
        public event InitializeRowEventHandler InitializeRow
        {
            add
            {
                this.Events.AddHandler(EventInitializeRow, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventInitializeRow, value);
            }
        }

        /// <summary>
        /// Fires the event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnInitializeRow(object sender, RowEventArgs e)
        {
            if (this.GridEvents[EventInitializeRow] != null)
            {
                ((InitializeRowEventHandler)this.GridEvents[EventInitializeRow])(sender, e);
            }
        }

        private static readonly object EventInitializeRow = new object();


        /// <summary>
        /// Event is fired when the grid calls DataBind if standard editors are not found.
        /// </summary>
        /// <remarks>
        /// This can be used to set up default editor providers if the grid does not find text, presently text is the only editor that exists in this release.
        /// </remarks>
        public static event InitializeDefaultEditorsEventHandler InitializeDefaultEditors
        {
            add
            {
                // The add accessor passes true and the remove accessor passes false. Presumably
                // the flag decides whether a loader may be created, so removing a handler would
                // not create one, but GetSharedGridEditorsLoader is not shown and this is
                // unconfirmed.
                SharedGridEditorsLoader loader = SharedGridEditorsLoader.GetSharedGridEditorsLoader(null, true);
                if (loader != null)
                    loader.InitializeDefaultEditorsHandler += value;
            }
            remove
            {
                SharedGridEditorsLoader loader = SharedGridEditorsLoader.GetSharedGridEditorsLoader(null, false);

                if (loader != null)
                    loader.InitializeDefaultEditorsHandler -= value;
            }
        }

        #endregion //Events

        #region RequireDataBinding

        internal protected void RequireDataBinding(bool force)
        {
            // A forced request always rebinds. A normal request rebinds only if this request has
            // not bound yet.
            if (force)
            {
                ViewState.Remove("_!DataBound");
                this.RequiresDataBinding = true;
                return;
            }
            else if (this.ViewState["_!DataBound"] == null)
            {
                this.RequiresDataBinding = true;
            }
        }

        #endregion //RequireDataBinding

        #region Callbacks

        /// <summary>
        /// Internal Method, Used By Framework.
        /// </summary>
        /// <param name="callbackObject"></param>
        protected override void CallbackCreated(CallbackObject callbackObject)
        {
            base.CallbackCreated(callbackObject);

            IGridBehavior behavior = null;

            // The context's "behavior" entry names the behavior that should handle the callback. A
            // missing or unknown name leaves handling to the base class only.
            if (callbackObject.Context.ContainsKey("behavior"))
            {
                behavior = this.BehaviorsInternal.GetBehavior(callbackObject.Context["behavior"] as string);
            }

            if (behavior != null)
            {
                behavior.OnCallbackCreated(callbackObject);
            }
        }

        /// <summary>
        /// Indicates that the entire grid should be reinstantiated on the client side instead
        /// of attempting to simply inject the HTML.
        /// </summary>
        public void RequestFullAsyncRender()
        {
            this._fullAsyncRender = true;
        }

        /// <summary>
        /// Internal Method, Used By Framework.
        /// </summary>
        /// <param name="callbackObject"></param>
        protected override void CallbackRender(CallbackObject callbackObject)
        {
            base.CallbackRender(callbackObject);

            StringBuilder callbackBuilder = new StringBuilder();

            StringBuilder jsonCallback = new StringBuilder();

            IGridBehavior behavior = null;

            if (callbackObject.Context.ContainsKey("behavior"))
            {
                behavior = this.BehaviorsInternal.GetBehavior(callbackObject.Context["behavior"] as string);
            }

            if (behavior != null)
            {
                behavior.OnCallbackRender(callbackObject, jsonCallback);

            }

            // The reply is a parenthesized JSON object: fullRender comes first, then any fields
            // the behavior wrote, then gridResponse. A behavior writes bare name/value pairs with
            // no outer braces, and the comma is added only when it wrote something.
            callbackBuilder.Append( "({\"fullRender\":" );
            callbackBuilder.Append( _fullAsyncRender? "true": "false" );

			if (jsonCallback.Length > 0)
			{
                callbackBuilder.Append( "," );
				callbackBuilder.Append( jsonCallback.ToString() );
			}

            callbackBuilder.Append( "," );
            callbackBuilder.Append( "\"gridResponse\":" );
            callbackBuilder.Append( BaseGrid.JavaScriptSerializer.Serialize( this.GridResponse ) );
            callbackBuilder.Append( "})" );

            callbackObject.ReturnList.Add( callbackBuilder.ToString() );

            // A full render adds two more return entries in a fixed order: the client state, then
            // the grid's HTML. The client reads them by position.
            if ( _fullAsyncRender )
            {

                StringBuilder deltaState = new StringBuilder();

                ((IClientState)this.RunBot).WriteClientState( deltaState );
                callbackObject.ReturnList.Add( deltaState.ToString() );
                callbackObject.ReturnList.Add( this.GetRenderHTML() );
            }
        }

        internal string GetRenderHTML()
        {
            StringWriter sb = new StringWriter();
            HtmlTextWriter textWriter = new HtmlTextWriter( sb );

            if ( this.DesignMode )
            {
                this.Renderer.RenderContents( textWriter );
            }
            else
            {
                this.RunBot.HandleRenderContents( textWriter, this.Renderer );
            }

            return sb.ToString();
        }
        #endregion //Callbacks

        /// <summary>
        /// Returns a size for the inner table portion of the grid where the fxd area sits.
        /// </summary>
        internal Unit ProjectedInnerTableWidth()
        {
            // This works out the total pixel width of the visible columns. Any percentage width,
            // whether on a column or as the default, makes the result 100%. For example, with a
            // pixel default of 100, columns of 50px, unset and 80px add up to 230px. Columns whose
            // own and default widths are both empty add nothing.
            bool isAnyUnset = false;
            int result = 0;

            for (int i = 0; i < Fields.Count; i++)
            {
                GridField field = Fields[i] as GridField;

                if (field != null)
                {
                    if (!field.Hidden)
                    {
                        Unit width = field.Width;
                        if (width.IsEmpty)
                        {
                            width = this.DefaultColumnWidth;

                            if (width.IsEmpty)
                                isAnyUnset = true;
                        }

                        width = field.Width;

                        if (width.Type == UnitType.Percentage ||
                            this.DefaultColumnWidth.Type == UnitType.Percentage)
                            return Unit.Percentage(100);

                        width = field.Width;
                        if (width.Type == UnitType.Pixel || this.DefaultColumnWidth.Type == UnitType.Pixel)
                            result += (int)(field.Width.IsEmpty? this.DefaultColumnWidth.Value:field.Width.Value);
                    }
                }
            }
            
            // A mix of sized and unsized columns cannot produce a fixed total, so it falls back to
            // 100%.
            if (result > 0)
            {
                if (isAnyUnset == true)
                    return Unit.Percentage(100);
            }
            if (result > 0)
                return Unit.Pixel(result);

            // When no column has a size but the control has a width, the table fills it. If
            // neither is set, the width is left for the browser to work out.
            if (!this.WidthOfControl.IsEmpty)
                return Unit.Percentage(100);
                
            return Unit.Empty; //Make browser calculate
        }

        /// <summary>
        /// Used By Framework, Do Not Use. Resets the grid scroll back to the far upper most left position.
        /// </summary>
        public void ResetToDefault()
        {
            ScrollTop = 0;

            if (this.BehaviorEvents.ResetToDefaultHandled)
                this.BehaviorEvents.OnResetToDefault();
        }

        #endregion //Protected

        #endregion //Methods

        GridBehaviorCollection IGridBehaviorContainer.Behaviors
        {
            get { return BehaviorsInternal; }
        }

		#region Callback Flags and ViewState

        bool _isInitialized = false;
        /// <summary>
        /// Indicates whether the grid has completed loading.
        /// </summary>
        protected bool _isLoaded = false;
        bool _isError = false;
        bool _suspendDataBind = false;
        bool _dataBinding = false;
        bool _fullAsyncRender = false;

        bool _viewStateLoaded = false;

        GridResponseObject _gridResponse;

        #region RequireRecordsClear

        bool _requireRecordsClear = false;

        /// <summary>
        /// Gets/sets a boolean indicating whether the grid requires
        /// the existing records to be cleared before populating records
        /// from the data source. (Not currently exposed)
        /// </summary>
        internal bool RequireRecordsClear
        {
            get { return _requireRecordsClear; }
            set { _requireRecordsClear = value; }
        }

        #endregion //RequireRecordsClear

        /// <summary>
        /// Overridden. Event handler for processing after the control has completed initialization.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            _isInitialized = true;

            if (this.Page != null)
            {
                // On a first request, or without view state, behaviors and editors are set up
                // here. On a postback with view state, that setup waits for LoadViewState and
                // OnLoad.
                if (this.Page.IsPostBack == false || this.EnableViewState == false)
                {
                    this.InitializeBehaviors();
                    this.ConnectEditorProviders();
                }

                InstantiateBehaviorTemplates(this.BehaviorsInternal);
            }
        }

        void InitializeBehaviors()
        {
            this.BehaviorsInternal.ControlMain = this;
            this.BehaviorsInternal.LoadBehaviors();
        }

        /// <summary>
        /// Overridden. Unloads the behaviors and unhooks the editor providers.
        /// </summary>
        protected override void OnUnload(EventArgs e)
        {
            if (this.HasBehaviors)
                this.BehaviorsInternal.UnloadBehaviors();

            this.DisconnectEditorProviders();

            base.OnUnload(e);
            _isInitialized = false;
        }

        /// <summary>
        /// Saves the behavior state between post backs.
        /// </summary>
        protected override object SaveViewState()
        {
           // The order of this list is the contract with LoadViewState: 0 base, 1 columns, 2
           // behaviors, 3 rows, 4 editor providers. Reordering or inserting an entry here without
           // changing LoadViewState the same way restores state into the wrong part. A null slot
           // means that part was never created and is skipped on load.
           return new ArrayList()
            {
               base.SaveViewState(),
               _columnsCollection == null ? null : ((IStateManager)Columns).SaveViewState(),
               !this.HasBehaviors ? null : ((IStateManager)this.BehaviorsInternal).SaveViewState(),
               !HasRecords ? null : ((IStateManager)Rows).SaveViewState(),
               _editorProviders == null ? null : ((IStateManager)_editorProviders).SaveViewState()
            };
        }

        /// <summary>
        /// Loads the behavior state between post backs.
        /// </summary>
        /// <param name="savedState">Saved state of object.</param>
        protected override void LoadViewState(object savedState)
        {
            ArrayList list = savedState as ArrayList;

            if (list != null)
            {
                base.LoadViewState(list[0]);

                if (list[1] != null)
                {
                    ((IStateManager)Columns).LoadViewState(list[1]);
                    // Each template column restored from state gets its templates copied onto the
                    // matching field of the same key. A column whose key has no matching field is
                    // left alone.
                    foreach (GridField field in Columns)
                    {
                        TemplateDataField templateField = field as TemplateDataField;
                        if (templateField != null)
                        {
                            TemplateDataField originalField = Fields.FromKey(templateField.Key) as TemplateDataField;
                            if (originalField != null)
                                templateField.CopyTemplatesTo(originalField);
                        }
                    }
                }

                if ( list[2] != null)
                {
                    ((IStateManager)this.BehaviorsInternal).LoadViewState(list[2]);
                }

                // Behaviors are initialized here on postback, after their state is restored and
                // before rows and editor providers load. OnLoad checks _viewStateLoaded so it does
                // not initialize them a second time.
                if (this.Page != null && this.Page.IsPostBack == true)
                {
                    this.InitializeBehaviors();
                }

                if (list[3] != null)
                {
                    ((IStateManager)Records).LoadViewState(list[3]);
                }

                if (list[4] != null)
                {
                    ((IStateManager)EditorProviders).LoadViewState(list[4]);
                }
            }

            // Without data view state the rows cannot be rebuilt from state, so the grid is forced
            // to rebind from the data source.
            if (!this.EnableDataViewState)
            {
                this.RequireDataBinding(true);
            }

            this.RunBot.HandleLoadViewState();

            // Set this flag after loading viewstate, initializing behaviors, initializing/running
            // bots, etc... since these can affects the validity of child ids and will trigger xml generation.
            _viewStateLoaded = true;
        }

        /// <summary>
        /// Informs the control to track viewstate changes between postbacks.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();

            if (_columnsCollection != null)
            {
                ((IStateManager)Columns).TrackViewState();
            }

            if ( this.HasBehaviors )
            {
                ( (IStateManager)this.BehaviorsInternal ).TrackViewState();
            }

            if (_editorProviders != null)
            {
                ((IStateManager)_editorProviders).TrackViewState();
            }
        }

        GridBehaviorEvents.ContentTrailRenderHandler _gridContentTrailHandler;

        /// <summary>
        /// Hooks up event handlers for editor providers.
        /// </summary>
        private void ConnectEditorProviders()
        {
            if (RunBot.DesignMode == false)
            {
                for (int i = 0; i < EditorProviders.Count; i++)
                {
                    WebControl editor = EditorProviders[i].GetEditor();

                    if (editor != null)
                    {
                        Controls.Add(editor);

                        // Editors stay hidden during callbacks. On a full request they are
                        // rendered inside the hidden pool written by the content trail handler.
                        editor.Visible = (RunBot.IsCallback == false);
                    }
                }

                // The handler is kept so that OnUnload can detach it. Without that, it would keep
                // firing on a later request.
                if (RunBot.IsCallback == false)
                {
                    this.BehaviorEvents.ContentTrailRender += _gridContentTrailHandler = new GridBehaviorEvents.ContentTrailRenderHandler(BehaviorEvents_ContentTrailRender);
                }
            }
        }

        void BehaviorEvents_ContentTrailRender(object sender, RenderEventArgs e)
        {
            e.Writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            e.Writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            e.Writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "1px");
            e.Writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "1");
            e.Writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_eppool");
            e.Writer.RenderBeginTag(HtmlTextWriterTag.Div);

            for (int i = 0; i < EditorProviders.Count; i++)
            {
                EditorProviderBase provider = EditorProviders[i];
                WebControl editor = provider.GetEditor();

                if (editor != null)
                {
                    e.Writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                    e.Writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                    e.Writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_" + provider.ID);
                    e.Writer.RenderBeginTag(HtmlTextWriterTag.Div);

                    editor.RenderControl(e.Writer);

                    e.Writer.RenderEndTag();
                }
            }

            e.Writer.RenderEndTag();
        }

        /// <summary>
        /// Unhooks event handlers for editor providers.
        /// </summary>
        private void DisconnectEditorProviders()
        {
            if (_gridContentTrailHandler != null)
            {
                BehaviorEvents.ContentTrailRender -= _gridContentTrailHandler;
            }
        }

        /// <summary>
        /// Overridden. Ensures if the grid has a datasource to create child controls.
        /// </summary>
        protected override void EnsureChildControls()
        {
            // Child controls are created only when there is data to build them from: a data
            // source, or rows restored from data view state on a postback.
            if ( this.HasDataSource || ( this.Page != null && this.Page.IsPostBack && this.EnableDataViewState ) )
                base.EnsureChildControls();
        }
        
        internal protected void EnsureDataBoundInternal()
        {
            this.EnsureDataBound();
        }

        protected override void EnsureDataBound()
        {
            // On a postback that needs binding, the grid binds only when it has a data source and
            // has not yet bound during this request. Other cases go through the base rules.
            if (Page != null && this.Page.IsPostBack == true 
                && this.RequiresDataBinding == true)
            {
                if ( this.HasDataSource
                    && ViewState["_!DataBound"] == null)
                    this.DataBind();
            }
            else
            {
                base.EnsureDataBound();
            }
        }

        /// <summary>
        /// Overridden. 
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Data binding is held back during base load so that child control creation there does
            // not bind before behaviors are set up below.
            _suspendDataBind = true;
            base.OnLoad(e);
            _suspendDataBind = false;

            if (this.EnableViewState == false)
            {
                RequireDataBinding(true);
            }
            // If OnInit did not run, for example when the control was added late, behaviors are
            // set up here.
            if (!_isInitialized)
            {
                _isInitialized = true;
                this.Behaviors.Init();
                this.InitializeBehaviors();
            }
            else if (this.Page != null && this.Page.IsPostBack == true)
            {
                // On PostBacks, InitializeBehaviors() is called earlier inside LoadViewState since we need
                // the ID system to be stable (since LosdViewState triggers xml creation when client state is loaded)
                if (!_viewStateLoaded)
                    this.InitializeBehaviors();
                
                this.ConnectEditorProviders();
            }

            _isLoaded = true;
        }
        
        /// <summary>
        /// Overridden. Raises the PreRender event.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            GenerateHiddenCssClasses();
        }

        /// <summary>
        /// Used internally to generate necessary CSS classes for hiding columns.
        /// </summary>
        protected virtual void GenerateHiddenCssClasses()
        {
            foreach (ControlDataField field in this.Fields)
            {
                // Hidden CSS classes are registered only outside AJAX postbacks and only for
                // fields whose hidden state was set explicitly.
                if ( AppSettings.IsAjaxPostBack == false && 
                    field.HiddenInternal != DefaultableBoolean.Default )
                {
                    field.HiddenCssClass = 
                        AppSettings.AppStylingManager.CssRegistry.Add(
                            string.Format( "{0}", field.HiddenInternal == DefaultableBoolean.True ? "display:none;" : string.Empty ), null );
                }
            }
        }

        internal Unit GetScrollbarWidth()
        {
            // Safari is given a 15px scrollbar width; every other browser gets 18px.
            return Unit.Pixel( RunBot.UserAgent.IsSafari ? 15 : 18 );
        }

        [
        LocalizedCategory("LC_Data"),
        LocalizedDescription("LD_WDG_P_EnableDataViewState"),
        DefaultValue(false)
        ]
        public virtual bool EnableDataViewState
        {
            get
            {
                return EnableDataViewStateInternal;
            }
            set
            {
                EnableDataViewStateInternal = value;
            }
        }

        #endregion //Callback Flags and ViewState
    }
}
