using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Drawing.Design;
using System.Web.Script.Serialization;
using System.Data;

using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework.JSON.Converters;
using Infragistics.Web.UI.Framework.JSON;

using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI;
using Infragistics.Web.Resources;
using Infragistics.Web.UI.Design;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents a grid control that displays hierarchical data in nested row islands.
    /// </summary>
    [UltraLicenseAttribute("WebHierarchicalDataGrid")]
    [ToolboxData("<{0}:WebHierarchicalDataGrid runat=server Width=\"400px\" Height=\"350px\" />")]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [Designer("Infragistics.Web.UI.Design.WebHierarchicalDataGridDesigner,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    public class WebHierarchicalDataGrid : HierarchicalDataBoundControlMain, IBand, IPostBackDataHandler, ITemplateCollection
    {

        #region Constants
        public const string ExpandBtnImageUrl       = "ighg_Expand.gif";
        public const string ExpandBtnImageUrlHovered = "ighg_ExpandHover.gif";
        public const string ExpandBtnImageUrlPressed = "ighg_ExpandPressed.gif";
        public const string CollapseBtnImageUrl     = "ighg_Collapse.gif";
        public const string CollapseBtnImageUrlHovered = "ighg_CollapseHover.gif";
        public const string CollapseBtnImageUrlPressed = "ighg_CollapsePressed.gif";

        /// <summary>
        /// These short keys name each property's slot in the bot's state. Each key must stay
        /// unique, and changing one would break state that has already been saved.
        /// </summary>
        private const string ENABLEAJAX                 = "HG0";
        private const string AUTOGENERATECOLUMNS        = "HG1";
        private const string ALTITEMCSS                 = "HG2";
        private const string FOOTERCAPTIONCSSCLASS      = "HG3";
        private const string HEADERCAPTIONCSSCLASS      = "HG4";
        private const string ITEMCSSCLASS               = "HG5";
        private const string CELLSPACING                = "HG6";
        private const string SHOWFOOTER                 = "HG7";
        private const string SHOWHEADER                 = "HG8";
        private const string AUTOGENERATEBANDS          = "HG9";
        private const string EXPANDABLEAREACSSCLASS     = "HG10";
        private const string MAXDATABINDDEPTH           = "HG11";
        private const string KEY                        = "HG12";
        private const string ENABLERELATIVELAYOUT       = "HG13";
        private const string EXPANSIONCOLUMNCSS          = "HG14";
        private const string DEFAULTCOLUMNWIDTH         = "HG15";
        private const string INITIALDATABINDDEPTH       = "HG16";
        private const string DATAKEYFIELDS              = "HG17";
        private const string INITIALEXPANDDEPTH         = "HG18";

        #endregion // Constants

        #region Fields
        private bool _isDataBound;
        private bool _bandsLoaded = false;
        private ContainerGrid _gridView;
        private BandCollection _bands;
        private BandBehaviors _behaviors;
        private GridFieldCollection _columnsCollection;

        private GridBehaviorsImageButton _expandButton;
        private GridBehaviorsImageButton _collapseButton;

        private SlideFadeAnimation _expandCollapseAnimation;

        bool _isSelfReference;

        // _dataBinding is used to prevent recursive DataBind method calls
        bool _dataBinding = false;

        /// <summary>
        /// These counters and stored post values coordinate post-data handling with the child
        /// controls; see LoadPostData.
        /// </summary>
        internal int loadPostDataChildCounter = 0;
        internal string postDataKeyInternal = null;
        internal NameValueCollection postCollectionInternal = null;
        internal int raisePostDataChangedEventChildCounter = 0;

        internal bool _initialized = false;
        bool _enableEmptyRowIslands = false;

        #endregion // Fields

        #region Events

                       
        /// <summary>
        /// Occurs when the active cell changes in the control.
        /// </summary>
        /// <remarks>
        /// <para class="ignore">
        /// You can use the ActiveCellChanged event to get notified when the active cell been changed. You can use the e.Cell property to get the new active cell. 
        /// </para>
        /// </remarks>
        [LocalizedDescription("LD_E_ActiveCellChanged")]
        [GridBehavior(typeof(Activation))]
        [DisplayName("Activation.ActiveCellChanged")]
        [LocalizedCategory("LC_Behavior")]
        public event ActiveCellChangedEventHandler ActiveCellChanged
        {
            // Server event handlers are stored on the root container grid's event list, not on
            // this control's Events. Adding or removing one therefore creates the root grid if it
            // does not exist yet.
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventActiveCellChangedID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventActiveCellChangedID, value); }
        }

        /// <summary>
        /// Occurs when the control is about to make an update to a data source.
        /// </summary>
        /// <example>
        /// <para>Protected Sub Grid_Load(ByVal sender As Object, ByVal e As System.EventArgs)
        ///          Grid.Behaviors.EditingCore.UpdateURL = "http://localhost:1502/DataGridXMLData/WebUserControl1.ascx"
        ///          Dim b As Infragistics.Web.UI.GridControls.Behavior = Grid.Behaviors("EditingCore")
        ///          AddHandler (b).RowUpdating, AddressOf EditingCoreBehaviors_Updating
        ///      End Sub
        ///  Private Sub EditingCoreBehaviors_Updating(ByVal sender As Object, ByVal e As Infragistics.Web.UI.GridControls.RowUpdatingEventArgs)
        ///          If e.GridRow.Items("UnitPrice") = 100 Then
        ///              e.Cancel = True
        ///          Else
        ///              e.Update()
        ///          End if
        ///  End Sub
        /// </para>
        /// </example>
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowUpdating")]
        [LocalizedDescription("LD_WDG_Updating_E_RowUpdating")]
        [LocalizedCategory("LC_Behavior")]
        public event RowUpdatingHandler RowUpdating
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventRowUpdatingID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowUpdatingID, value); }
        }

        /// <summary>
        /// Occurs after the control commits an update to the underlying data source after data modification in the control.
        /// </summary>
        /// <example>
        /// <para>Protected Sub Grid_Load(ByVal sender As Object, ByVal e As System.EventArgs)
        ///          Grid.Behaviors.EditingCore.UpdateURL = "http://localhost:1502/DataGridXMLData/WebUserControl1.ascx"
        ///          Dim b As Infragistics.Web.UI.GridControls.Behavior = Grid.Behaviors("EditingCore")
        ///          AddHandler (b).RowUpdated, Address EditingCoreBehaviors_Updated
        ///      End Sub
        ///  Private Sub EditingCoreBehaviors_Updated(ByVal sender As Object, ByVal e As Infragistics.Web.UI.GridControls.RowUpdatedEventArgs)
        ///          Dim errorMessage As Literal = e.GridRow.FindControl("ErrorMessageLiteral")
        ///          If Not (e.UpdateError = "") Then
        ///              errorMessage.Text = "Difference ContactTitle: " + e.GridRow.Items("ContactTitle").ToString() + "-" + e.GridRow.Items("CompanyTitle").ToString()
        ///              errorMessage.Visible = True
        ///              e.Cancel = False
        ///          End If
        ///  End Sub
        /// </para>
        /// </example>
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowUpdated")]
        [LocalizedDescription("LD_WDG_Updating_E_RowUpdated")]
        [LocalizedCategory("LC_Behavior")]
        public event RowUpdatedHandler RowUpdated
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventRowUpdatedID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowUpdatedID, value); }
        }
        /// <summary>
        /// Occurs when rows are about to be deleted.
        /// </summary>
        /// <example>
        /// <para>Sub MyGrid_RowDeleting(ByVal sender As Object, ByVal e As Infragistics.Web.UI.GridControls.RowDeletingEventArgs)
        ///      Dim errorText As Literal = e.GridRow.FindControl("errorText")
        ///      Try
        ///          'Do Something
        ///          e.Delete()
        ///      Catch ex As Exception
        ///         errorText.Text = "deletion error"
        ///          e.Cancel = True
        ///      End Try
        ///  End Sub
        /// </para>
        /// </example>        
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowsDeleting")]
        [LocalizedDescription("LD_WDG_Deleting_E_RowDeleting")]
        [LocalizedCategory("LC_Behavior")]
        public event RowDeletingHandler RowsDeleting
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventRowDeletingID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowDeletingID, value); }
        }

        /// <summary>
        /// Occurs after a row has been deleted.
        /// </summary>
        /// <example>
        /// <para>Protected Sub UltraWebGrid1_RowDeleted(ByVal sender As Object, ByVal e As Infragistics.Web.UI.GridControls.RowDeletedEventArgs)
        ///         If Not e.ErrorEncountered
        ///             m_tabRows = New DataTable
        ///             m_tabRows = CType(Me.Cache("WDGTable"), DataTable) - ':Fetch sources from Cache
        ///             UltraWebGrid1.Columns.Clear()
        ///             UltraWebGrid1.DataSource = m_tabRows
        ///             UltraWebGrid1.DataBind()
        ///             Response.Cache.SetValidUntilExpires(False)
        ///        End If
        ///     End Sub
        /// </para>
        /// </example>
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowDeleted")]
        [LocalizedDescription("LD_WDG_Deleting_E_RowDeleted")]
        [LocalizedCategory("LC_Behavior")]
        public event RowDeletedHandler RowDeleted
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventRowDeletedID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowDeletedID, value); }
        }

        /// <summary>
        /// Occurs when a new row is about to be added to the control.
        /// </summary>
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowAdding")]
        [LocalizedDescription("LD_WDG_AddNewRow_E_RowAdding")]
        [LocalizedCategory("LC_Behavior")]
        public event RowAddingHandler RowAdding
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventRowAddingID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowAddingID, value); }
        }

        /// <summary>
        /// Occurs after a new row has been added to the control.
        /// </summary>
        /// <example>
        /// <para>Protected Sub UltraWebGrid1_AfterRowInsert(ByVal sender As Object, ByVal e As Infragistics.Web.UI.GridControls.RowInsertEventArgs)
        ///        If (Not e.ErrorEncountered) Then
        ///             Me.txtResult.Text = "Row inserted."
        ///         Else
        ///             Me.txtResult.Text = "There was a problem inserting the row: " & e.ErrorText
        ///         End If
        ///     End Sub
        /// </para>
        /// </example>
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowAdded")]
        [LocalizedDescription("LD_WDG_AddNewRow_E_RowAdded")]
        [LocalizedCategory("LC_Behavior")]
        public event RowAddedHandler RowAdded
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventRowAddedID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowAddedID, value); }
        }

        /// <summary>
        /// Occurs when page index has changed.
        /// </summary>
        [GridBehavior(typeof(Paging))]
        [DisplayName("Paging.PageIndexChanged")]
        [LocalizedDescription("LD_WDG_E_PageIndexChanged")]
        [LocalizedCategory("LC_Behavior")]
        public event PageIndexChangedHandler PageIndexChanged
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventPageChangedID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventPageChangedID, value); }
        }

        /// <summary>
        /// Occurs after cell selection has been changed
        /// </summary>
        /// <example>
        /// <para class="ignore" >
        /// The following example enables cell selection in the grid.
        /// </para>
        ///<code lang="ASPX">
        /// <[% @ Register TagPrefix="ignDLL" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI.GridControls" %> 
        /// <[% @ Register TagPrefix="ignWP" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" % > 
        /// <html> 
        /// <head> 
        /// </head> 
        /// <body> 
        ///  
        ///     <form> 
        ///  
        ///     <ignDLL:WebHierarchicalDataGrid Id="Grid" Runat="server"> 
        ///         <Columns> 
        ///             <ignDLL:UltraGridTemplatedColumn HeaderText="FirstName"></ignDLL:UltraGridTemplatedColumn> 
        ///             <ignDLL:UltraGridTemplatedColumn HeaderText="LastName"></ignDLL:UltraGridTemplatedColumn> 
        ///             <ignDLL:UltraGridTemplatedColumn HeaderText="Address"></ignDLL:UltraGridTemplatedColumn> 
        ///          </Columns> 
        ///         <Behaviors> 
        ///             <ignDLL:Selection CellClickAction="CellSelect"> 
        ///             </ignDLL:Selection> 
        ///         </Behaviors> 
        ///         <Items> 
        ///             <ignDLL:GridRecord> 
        ///                 <Items> 
        ///                     <ignDLL:GridRecordItem Value="John" /> 
        ///                     <ignDLL:GridRecordItem Value="Smith" /> 
        ///                     <ignDLL:GridRecordItem Value="London" /> 
        ///                 </Items> 
        ///             </ignDLL:GridRecord> 
        ///         </Items> 
        ///     </ignDLL:WebHierarchicalDataGrid> 
        ///     </form> 
        /// </body> 
        /// </html> 
        /// </code>
        /// </example>
        [GridBehavior(typeof(Selection))]
        [DisplayName("Selection.CellSelectionChanged")]
        [LocalizedDescription("LD_E_CellSelectionChanged")]
        [LocalizedCategory("LC_Behavior")]
        public event SelectedCellEventHandler CellSelectionChanged
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventCellSelectionChangedID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventCellSelectionChangedID, value); }
        }

        /// <summary>
        /// Occurs after row selection has been changed
        /// </summary>
        /// <example>
        /// <para class="ignore" >
        /// The following example enables single row selection in the grid.
        /// </para>
        ///<code lang="ASPX">
        /// <[% @ Register TagPrefix="ignDLL" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI.GridControls" %> 
        /// <[% @ Register TagPrefix="ignWP" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" % > 
        /// <html> 
        /// <head> 
        /// </head> 
        /// <body> 
        ///  
        ///     <form> 
        ///  
        ///     <ignDLL:WebHierarchicalDataGrid Id="Grid" Runat="server"> 
        ///         <Columns> 
        ///             <ignDLL:UltraGridTemplatedColumn HeaderText="FirstName"></ignDLL:UltraGridTemplatedColumn> 
        ///             <ignDLL:UltraGridTemplatedColumn HeaderText="LastName"></ignDLL:UltraGridTemplatedColumn> 
        ///             <ignDLL:UltraGridTemplatedColumn HeaderText="Address"></ignDLL:UltraGridTemplatedColumn> 
        ///          </Columns> 
        ///         <Behaviors> 
        ///             <ignDLL:Selection RowSelectType="Single"> 
        ///             </ignDLL:Selection> 
        ///         </Behaviors> 
        ///         <Items> 
        ///             <ignDLL:GridRecord> 
        ///                 <Items> 
        ///                     <ignDLL:GridRecordItem Value="John" /> 
        ///                     <ignDLL:GridRecordItem Value="Smith" /> 
        ///                     <ignDLL:GridRecordItem Value="London" /> 
        ///                 </Items> 
        ///             </ignDLL:GridRecord> 
        ///         </Items> 
        ///     </ignDLL:WebHierarchicalDataGrid> 
        ///     </form> 
        /// </body> 
        /// </html> 
        /// </code>
        /// </example>
        [GridBehavior(typeof(Selection))]
        [DisplayName("Selection.RowSelectionChanged")]
        [LocalizedDescription("LD_E_RowSelectionChanged")]
        [LocalizedCategory("LC_Behavior")]
        public event SelectedRowEventHandler RowSelectionChanged
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventRowSelectionChangedID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowSelectionChangedID, value); }
        }

        /// <summary>
        /// Occurs after column selection has been changed
        /// </summary>
        /// <example>
        /// <para class="ignore" >
        /// The following example enables single column selection in the grid.
        /// </para>
        ///<code lang="ASPX">
        /// <[% @ Register TagPrefix="ignDLL" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI.GridControls" %> 
        /// <[% @ Register TagPrefix="ignWP" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" % > 
        /// <html> 
        /// <head> 
        /// </head> 
        /// <body> 
        ///  
        ///     <form> 
        ///  
        ///     <ignDLL:WebHierarchicalDataGrid Id="Grid" Runat="server"> 
        ///         <Columns> 
        ///             <ignDLL:UltraGridTemplatedColumn HeaderText="FirstName"></ignDLL:UltraGridTemplatedColumn> 
        ///             <ignDLL:UltraGridTemplatedColumn HeaderText="LastName"></ignDLL:UltraGridTemplatedColumn> 
        ///             <ignDLL:UltraGridTemplatedColumn HeaderText="Address"></ignDLL:UltraGridTemplatedColumn> 
        ///          </Columns> 
        ///         <Behaviors> 
        ///             <ignDLL:Selection ColumnSelectType="Single"> 
        ///             </ignDLL:Selection> 
        ///         </Behaviors> 
        ///         <Items> 
        ///             <ignDLL:GridRecord> 
        ///                 <Items> 
        ///                     <ignDLL:GridRecordItem Value="John" /> 
        ///                     <ignDLL:GridRecordItem Value="Smith" /> 
        ///                     <ignDLL:GridRecordItem Value="London" /> 
        ///                 </Items> 
        ///             </ignDLL:GridRecord> 
        ///         </Items> 
        ///     </ignDLL:WebHierarchicalDataGrid> 
        ///     </form> 
        /// </body> 
        /// </html> 
        /// </code>
        /// </example>
        [GridBehavior(typeof(Selection))]
        [DisplayName("Selection.ColumnSelectionChanged")]
        [LocalizedDescription("LD_E_ColumnSelectionChanged")]
        [LocalizedCategory("LC_Behavior")]
        public event SelectedColumnEventHandler ColumnSelectionChanged
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventColumnSelectionChangedID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventColumnSelectionChangedID, value); }
        }

        /// <summary>
        /// Occurs when a column is sorted
        /// </summary>
        [GridBehavior(typeof(Sorting))]
        [DisplayName("Sorting.ColumnSorted")]
        [LocalizedDescription("LD_WDG_E_ColumnSorted")]
        [LocalizedCategory("LC_Behavior")]
        public event ColumnSortedHandler ColumnSorted
        {
            add { this.GridView.GridEvents.AddHandler(WebDataGrid.EventColumnSortedID, value); }
            remove { this.GridView.GridEvents.RemoveHandler(WebDataGrid.EventColumnSortedID, value); }
        }

        #endregion // Events

        #region WDL designer-related properties

        /// <summary>
        /// A value that indicates whether the Web Client is in design mode (true) or
        /// runtime (false)
        /// </summary>
        protected internal bool DesignMode
        {
            get { return base.DesignMode; }
        }
        #endregion // WDL designer-related properties

        #region Bands
        /// <summary>
        /// Gets a <see cref="Infragistics.Web.UI.GridControls.BandCollection">BandCollection</see> that represents the Bands collection for the <see cref="WebHierarchicalDataGrid"/>.
        /// </summary>
		[LocalizedDescription("LD_WHDG_P_Bands")]
        [Editor("Infragistics.Web.UI.Design.BandTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
            typeof(System.Drawing.Design.UITypeEditor))]        
		[PersistenceMode(PersistenceMode.InnerProperty)]
        public BandCollection Bands
        {
            get
            {
                // The collection is created lazily. If view state tracking is already on, tracking
                // must start now, or changes made before SaveViewState would be lost.
                if (_bands == null)
                {
                    _bands = new BandCollection();
                    _bands.ControlMain = this;
                    // Track the view state of the lazily created collection if we are already
                    // tracking view state for this control.
                    if (IsTrackingViewState)
                        ((IStateManager)_bands).TrackViewState();
                }

                return _bands;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the grid has bands.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasBands
        {
            get
            {
                // This is true once the collection has been created, even when it is empty. It
                // does not count bands.
                return (this._bands != null);
            }
        }

        bool IBand.EnableEmptyRowIslands
        {
            get { return _enableEmptyRowIslands; }
            set { _enableEmptyRowIslands = value; }
        }

        bool IBand.HasEmptyRowIslandBands
        {
            get 
            {
                // Only the direct child bands are checked; deeper bands are not visited here.
                foreach (IBand band in this.Bands)
                    if (band.EnableEmptyRowIslands)
                        return true;
                return false;
            }
        }
		#endregion //Bands

		#region GridView

        /// <summary>
        /// Gets the instance of the internal <see cref="ContainerGrid"/> that serves as the record container for the root band.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContainerGrid GridView
        {
            get
            {
                if (_gridView == null)
                {
                    CreateGridView();
                }
                return _gridView;
            }
        }

        private void CreateGridView()
        {
            // The root container has no parent record or parent grid. It sits at level 0, its band
            // is the grid itself, and it lives in this control's Controls collection.
            _gridView = new ContainerGrid(this, null, null);

            _gridView.Level = 0;
            _gridView.Band = this;
            this.Controls.Add(_gridView);


            // RowIslandCreated for the root fires when the root container is created. That can
            // happen on the first GridView access, even inside event wiring, so handlers attached
            // later miss it.
            OnRowIslandCreated(new RowIslandEventArgs(_gridView));
        }

        #endregion // GridView

        #region RootDataMember

        /// <summary>
		/// Gets or sets the name of a specific data structure in the specified data source for which the WebHierarchicalDataGrid is binding to
		/// (if the Grid.DataSourceID is set) or to which it assigned (if the Grid.DataSource property is set) to.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string RootDataMember
		{
			get
			{
                return base.RootDataMember;
			}
			
			set
			{
                base.RootDataMember = value;
			}
		}

		#endregion // RootDataMember

        #region DataBindingManager
        /// <summary>
        /// Returns the <see cref="HierarchicalGridBindingManager"/> instance for the grid.
        /// </summary>
        protected internal HierarchicalGridBindingManager DataBindingManager
        {
            get
            {
                return (HierarchicalGridBindingManager)base.DataBindingManager;
            }
        }

        #endregion DataBindingManager

       

        #region Event Handling
        /// <summary>
        /// Handles the Load event.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!this.DesignMode)
            {
                SharedGridEditorsLoader.EnsureDefaultEditors(this);
            }
        }

        /// <summary>
        /// Handles the event in which the control is initialized.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            this._initialized = true;            

            // The root grid is created during Init at the latest, and its client events are copied
            // to the bot here.
            GridView.CopyClientEventsToRunBot();
        }

        /// <summary>
        /// Handles the Unload event.
        /// </summary>
        protected override void OnUnload(EventArgs e)
        {
            // Every band in the tree is notified depth-first, the root first and then its
            // children.
            this.NotifyBandUnload(this);
            base.OnUnload(e);
        }

        /// <summary>
        /// Handles the PreRender event.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Bands get OnLoad here only when DataBind did not already load them in this request.
            if(!_bandsLoaded)
                NotifyBandLoad(this);
        }

        private void InitBand(IBand band)
        {
            // InitializeBand is raised for the given band and then for each child band,
            // recursively, in declaration order.
            BandEventArgs be = new BandEventArgs(band);
            this.OnInitializeBand(be);

            foreach (IBand b in band.Bands)
            {
                this.InitBand(b);
            }
        }
        #endregion // Event Handling

        #region DataBinding
        /// <summary>
        /// Reloads the behaviors of the root grid and marks it for rebinding.
        /// </summary>
        public void RefreshBehaviors()
        {
            // The root grid's behaviors are rebuilt and a rebind with a clear of its records is
            // requested. This relies on the root grid already existing.
            this._gridView.DeleteBehaviors();
            this._gridView.Behaviors.LoadBehaviors();
            this._gridView.RequireDataBinding(true);
            this._gridView.RequireRecordsClear = true;
        }

        /// <summary>
        /// Binds a data source to a grid.
        /// </summary>
        public override void DataBind()
        {
            try
            {
                // When load on demand is active (InitialDataBindDepth is not -1), rows can only be
                // expanded to a level that has already been bound. For example, a bind depth of 2
                // with an expand depth of 3 throws here. An expand depth of -1 also throws in this
                // mode.
                if (this.InitialDataBindDepth != -1)
                {
                    if (this.InitialExpandDepth > this.InitialDataBindDepth || this.InitialExpandDepth == -1)
                        throw new Exception(SR.GetString("LD_WHDG_InitExapndDepthException"));
                }
                // _dataBinding is used to prevent recursive DataBind method calls
                if (_dataBinding)
                    return;
                _dataBinding = true;

                // On the first request, a grid that is already bound is not bound again. On
                // postbacks, binding always proceeds.
                if (_isDataBound && this.Page != null && !this.Page.IsPostBack)
                {
                    _dataBinding = false;
                    return;
                }

                // initialize each of the bands
                InitBand(this);

                // Setting both DataSource and DataSourceID is rejected. The guard flag is cleared
                // first, so a later DataBind is not silently ignored.
                if (this.DataSource != null && this.DataSourceID.Length > 0)
                {
                    _dataBinding = false;
					throw new InvalidOperationException(SR.GetString("DataBot_MultipleDataSources", this.ID));
                }

                object dataSource = GetDataSource();
                // When there is no data, the grid is marked as not needing binding. This stops
                // EnsureDataBound from retrying on every access. No DataBound event is raised in
                // this case.
                if (dataSource == null)
                {
                    _dataBinding = false;
                    this.RequiresDataBinding = false;
                    return;
                }
                // This step runs only when load on demand is set and the request is a full
                // request, not an AJAX one. The loader is switched and given the root grid at most
                // once, because its Flag is checked before it is reassigned.
                if (InitialDataBindDepth > -1 && !Infragistics.Web.UI.Framework.AppSettings.IsAjaxPostBack)
                {
                    SharedGridEditorsLoader loader = SharedGridEditorsLoader.GetSharedGridEditorsLoader(this.GridView, false);
                    if (loader != null && loader.Flag != 3)
                    {
                        loader.Flag = 3;
                        loader.SetGrid(GridView);
                    }
                }
                // The band tree is filled from the data schema before the bands are loaded and
                // before the root grid binds. Bands that are created here must exist by the time
                // GridView.DataBind walks the levels.
                FillBands(dataSource);

                // Setting _bandsLoaded stops OnPreRender from calling OnLoad on the bands a second
                // time in the same request.
                NotifyBandLoad(this);

                _bandsLoaded = true;

                this.OnDataBinding(EventArgs.Empty);
                // Keys are checked after OnDataBinding, so a DataBinding handler can still set
                // DataKeyFields. The check comes before the grid binds, so a bad setup fails
                // before any rows are built.
                ValidateBands();
                GridView.DataBind();
                this.RequiresDataBinding = false;
                this.MarkAsDataBound();

                 _isDataBound = true;
                // Fire the user's DataBound event after the grid is bound.
                this.OnDataBound(EventArgs.Empty);
                _dataBinding = false;
            }
            catch (Exception ex)
            {
                // The inner exception's stack trace is preferred, because the outer one often
                // points only at the wrapper that rethrew it.
                string stackTrace = ex.StackTrace;
                if (ex.InnerException != null)
                    stackTrace = ex.InnerException.StackTrace;

                // When the grid can show an error template, the exception is swallowed and the
                // message is rendered instead. It is rethrown only when no template takes it.
                if (!this.GridView.InitErrorTemplate(ex.Message, stackTrace))
                    throw ex;
            }
        }

        /// <summary>
        /// Makes sure bands that hit the max databind depth have their keys filled.
        /// </summary>
		private void ValidateBands()
        {
            this.ValidateBand(this);
        }

        /// <summary>
        /// Validates the band has keys filled if LOD and the band has bands.
        /// </summary>
		/// <param name="band">The band.</param>
		private void ValidateBand(IBand band)
        {
            // This rule applies only in load-on-demand mode. There, any band with child bands
            // needs DataKeyFields, because deeper levels are later fetched by the parent row's
            // key. Leaf bands may leave the field empty.
            if (this.InitialDataBindDepth > -1)
            {
                if (string.IsNullOrEmpty(band.DataKeyFields) && band.HasBands && band.Bands.Count > 0)                
                    throw new Exception(SR.GetString("WHDG_LoadOnDemandKeysException"));
            }
            // The check recurses through the whole band tree, so one nested band without keys
            // fails the whole bind.
            foreach (IBand b in band.Bands)            
                this.ValidateBand(b);      
        }


        /// <summary>
        /// Returns a DataSourceObjectView given the dataMember.
        /// </summary>
        internal virtual DataSourceObjectView GetDataView(string dataMember)
        {
            DataSourceObject dataSourceObject = this.GetDataSourceObject(dataMember) as DataSourceObject;
            if (dataSourceObject != null)
                return dataSourceObject.GetView(dataMember) as DataSourceObjectView;
            return null;
        }

        internal virtual IDataSource GetDataSourceObject(string dataMember)
        {
            // When no DataSource object is assigned, the data source from DataSourceID is tried as
            // an IDataSource. If neither exists, null is returned and no DataSourceObject is
            // created.
            IDataSource ds = null;

            if (this.DataSource == null)
                ds = GetDataSource() as IDataSource;

            if (ds == null)
            {
                if (this.DataSource == null)
                    return null;
            }

            DataSourceObject dataSource = CreateDataSourceObject(dataMember);

            // An IDataSource found through DataSourceID takes priority. Otherwise the assigned
            // DataSource object is wrapped.
            dataSource.DataSource = ds == null ? this.DataSource : ds;

            return dataSource;
        }

        /// <summary>
        /// Creates the data source object.
        /// </summary>
        /// <param name="dataMember">The data member.</param>
        protected virtual DataSourceObject CreateDataSourceObject(string dataMember)
        {
            DataSourceObject dataSource = new DataSourceObject(null, null);
            dataSource.DataMember = dataMember;
            return dataSource;
        }

        /// <summary>
        /// Raises the RaisePostDataChangedEvent event.  This is internal and should not be used by users.
        /// </summary>
        protected override void RaisePostDataChangedEvent()
        {
            // We don't need to do a Grid.DataBind() in AJAX since LoadViewState takes care of it.
            if (this.Page != null && this.Page.IsPostBack)
            {
                // A full postback rebinds when binding is required. An AJAX postback rebinds only
                // when this control or its root grid is the target of the callback; other AJAX
                // requests restore from view state. The bot's handler runs in every case.
                if (!AppSettings.IsAjaxPostBack || (AppSettings.IsAjaxPostBack &&
                    (this.RunBot.IsCallback || this.GridView.RunBot.IsCallback)))
                {
                    if (this.RequiresDataBinding)
                        this.DataBind();
                }
            }

            this.RunBot.HandleRaisePostDataChangedEvent();
        }
        #endregion // DataBinding

        #region Band methods

        /// <summary>
        /// Fills the bands.        
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        protected internal virtual void FillBands(object dataSource)
        {
            // outside of design-time there is nothing to import without data
            if (!AutoGenerateBands || (!this.DesignMode && dataSource == null))
                return;

            IHierarchicalSchemaProvider schemaProvider = this.GetHierarchicalSchemaProvider(dataSource);
            if (schemaProvider == null)
                return;

            // MaxDataBindDepth limits how many levels the schema provider returns; -1 is the
            // default.
            List<IHierarchicalSchemaView> schemaRoot = schemaProvider.GetHierarchicalSchema(this.MaxDataBindDepth);

            if (schemaRoot.Count == 0)
                return;

            IHierarchicalSchemaView schemaView;
            // When a root DataMember is set, it must match a schema view exactly (ordinal string
            // comparison) or binding fails. Without one, the first schema view is taken as the
            // root.
            if (!string.IsNullOrEmpty(this.DataMember))
            {
                schemaView = schemaRoot.Find(delegate(IHierarchicalSchemaView view) { return this.DataMember.Equals(view.DataMember); });

                if (schemaView == null)
                    throw new Exception(string.Format("Invalid data member: {0}", this.DataMember));
            }
            else
            {
                schemaView = schemaRoot[0];
            }

            this.FillBand(this, schemaView);
        }

        /// <summary>
        /// Fills the band.
        /// </summary>
        /// <param name="band">The band.</param>
        /// <param name="schemaView">The schema view.</param>
        protected void FillBand(IBand band, IHierarchicalSchemaView schemaView)
        {
            // The root band never takes DataMember from the schema, so the grid's own DataMember
            // setting stays as the user left it. Child bands only get it when it is empty.
            if (string.IsNullOrEmpty(band.DataMember) && band != (IBand)this)
                band.DataMember = schemaView.DataMember;

            // Key falls back to the data member, so bands created from the schema are named after
            // their table or relation.
            if (string.IsNullOrEmpty(band.Key))
                band.Key = schemaView.DataMember;

            DataField[] primaryKeyFields = schemaView.PrimaryKey;
            // Keys from the schema are used only when none are set. A composite primary key
            // becomes a comma list; for example, fields OrderID and ProductID give
            // "OrderID,ProductID".
            if (string.IsNullOrEmpty(band.DataKeyFields) && primaryKeyFields != null && primaryKeyFields.Length > 0)
            {
                string[] keyFieldNames = new string[primaryKeyFields.Length];
                for (int i = 0; i < keyFieldNames.Length; i++)
                    keyFieldNames[i] = primaryKeyFields[i].Name;

                band.DataKeyFields = string.Join(",", keyFieldNames);
            }

            // This value is always overwritten by the schema, even when it was set by hand.
            band.IsSelfReference = schemaView.IsSelfReference;

            foreach (IHierarchicalSchemaView childView in schemaView.ChildViews)
            {                
                // A declared band is matched to a schema child by DataMember and filled in place,
                // keeping its settings. InitializeBand is not raised again for it, because it
                // already fired in InitBand.
                IBand childBand = band.Bands.FindByDataMember(childView.DataMember);
                if (childBand != null)
                {
                    this.FillBand(childBand, childView);
                }
                else
                {
                    // A band missing from the markup is created, attached and filled with its own
                    // children first. Only then is InitializeBand raised, so handlers see a
                    // complete band.
                    childBand = new Band();
                    band.Bands.Add((Band)childBand);
                    // A band collection that belongs to a band rather than to the grid may not
                    // have the control set yet. It is attached here so that the new bands can
                    // reach the grid.
                    if (band.Bands.ControlMain == null)
                    {
                        band.Bands.ControlMain = this;
                    }
                    this.FillBand(childBand, childView);
                    BandEventArgs be = new BandEventArgs(childBand);
                    this.OnInitializeBand(be);
                }
            }
        }

        private void NotifyBandLoad(IBand band)
        {
            band.OnLoad();
            foreach (IBand childBand in band.Bands)
            {
                NotifyBandLoad(childBand);
            }
        }

        private void NotifyBandUnload(IBand band)
        {
            band.OnUnLoad();
            foreach (IBand childBand in band.Bands)
            {
                NotifyBandUnload(childBand);
            }
        }

        /// <summary>
        /// Gets The hierarchical schema provider.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        protected internal IHierarchicalSchemaProvider GetHierarchicalSchemaProvider(object dataSource)
        {
            // Besides a provider itself, only a DataSet gets a schema. Any other source yields
            // null, and then FillBands adds no bands.
            if (dataSource is IHierarchicalSchemaProvider)
                return (IHierarchicalSchemaProvider)dataSource;
            else if (dataSource is DataSet)
                return new DataSetHierarchicalSchemaProvider((DataSet)dataSource);
            else
                return null;
        }

        /// <summary>
        /// Clear the layout on the grid and all band containers (columns, behavior columns, band container behavior column, etc).
        /// </summary>
        protected internal virtual void ClearLayout()
        {
            // Columns, the column settings held in behaviors (recursing into nested behavior
            // containers), and all bands are cleared. Only the root level is touched directly.
            this.Columns.Clear();
            
            this.ClearColumnSettings(this.Behaviors);
            
            this.Bands.Clear();
          
        }

        private void ClearColumnSettings(GridBehaviorCollection behaviors)
        {
            // A behavior can have column settings, child behaviors and column info all at once, so
            // each cast is tried independently.
            foreach (GridBehavior behavior in behaviors)
            {
                IColumnSettings columnSettings = behavior as IColumnSettings;
                if (columnSettings != null)
                    columnSettings.ColumnSettings.Clear();

                IGridBehaviorContainer gridBehaviorContainer = behavior as IGridBehaviorContainer;
                if (gridBehaviorContainer != null)
                    this.ClearColumnSettings(gridBehaviorContainer.Behaviors);

                IClearBehaviorColumnInfo clearBehaviorInfo = behavior as IClearBehaviorColumnInfo;
                if (clearBehaviorInfo != null)
                    clearBehaviorInfo.ClearBehaviorColumnInfo();
            }
        }

        #endregion // Band methods

        #region CreateDataBindingManager
        /// <summary>
        /// Creates the data binding manager for the control.
        /// </summary>
        protected override DataBindingManager CreateDataBindingManager(System.Web.UI.WebControls.WebControl control)
        {
            return new HierarchicalGridBindingManager(control);
        }

        #endregion

        #region CreateBot
        /// <summary>
        /// Creates the grid bot for the control.
        /// </summary>
        protected override RunBot CreateRunBot()
        {
            return new HierarchicalGridBot(this);
        }

        protected override RendererBase CreateRenderer()
        {
            return new HierarchicalGridRenderer();
        }

        /// <summary>
        /// Returns the instance of the renderer used for rendering the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HierarchicalGridRenderer Renderer
        {
            get
            {
                return base.Renderer as HierarchicalGridRenderer;
            }
            set
            {
                base.Renderer = value;
            }
        }
        #endregion CreateBot

        #region Properties

        #region Basic

        #region EnableAjax
        /// <summary>
        /// Gets or sets a value indicating whether the control will use AJAX.
        /// </summary>
		[LocalizedDescription("LD_WDG_P_EnableAjax")]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        public bool EnableAjax
        {
            get
            {
                return this.RunBot.GetValue(ENABLEAJAX, true);
            }
            set
            {
                this.RunBot.SetValue(ENABLEAJAX, value);
            }
        }
        #endregion // EnableAjax

        #region AutoGenerateColumns
        /// <summary>
        /// Gets or sets a value indicating whether the grid automatically creates columns 
        /// for fields in the data source.
        /// </summary>
		[LocalizedDescription("LD_WDG_P_AutoGenerateColumns")]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Data")]
        [NotifyParentProperty(true)]
        [BandEditorBrowsable(true)]
        public virtual bool AutoGenerateColumns
        {
            get
            {
                return this.RunBot.GetValue( AUTOGENERATECOLUMNS, true );
            }
            set
            {
                this.RunBot.SetValue( AUTOGENERATECOLUMNS, value );
            }
        }
        #endregion // AutoGenerateColumns

        #region AutoGenerateBands
        /// <summary>
        /// Gets or sets a value indicating whether the control should create nested rowsets.
        /// </summary>
        [LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_WHDG_P_AutoGenerateBands")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        public virtual bool AutoGenerateBands
        {
            get
            {
                return this.RunBot.GetValue(AUTOGENERATEBANDS, true);
            }
            set
            {
                this.RunBot.SetValue(AUTOGENERATEBANDS, value);
            }
        }

        #endregion // AutoGenerateBands

        #region MaxDataBindDepth
        /// <summary>
        /// Gets or sets a value indicating the maximum depth to data bind autogenerated bands.
        /// </summary>
        [LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_WHDG_P_MaxDataBindDepth")]
        [DefaultValue(-1)]
        public int MaxDataBindDepth
        {
            get
            {
                return this.RunBot.GetValue(MAXDATABINDDEPTH, -1);
            }
            set
            {
                this.RunBot.SetValue(MAXDATABINDDEPTH, value);
            }
        }

        #endregion // MaxDataBindDepth

        #region InitialDataBindDepth
        /// <summary>
        /// The level to bind down to on the first page load
        /// </summary>      
        [DefaultValue(0)]
        [LocalizedDescription("LD_WHDG_P_InitialDataBindDepth")]
        [LocalizedCategory("LC_Data")]
        public int InitialDataBindDepth
        {
            get
            {
                return this.RunBot.GetValue(INITIALDATABINDDEPTH, 0);
            }
            set
            {
                this.RunBot.SetValue(INITIALDATABINDDEPTH, value);
            }
        }
        #endregion // InitialDataBindDepth

        #region InitialExpandDepth
        /// <summary>
        /// The level to expand down to on the first page load
        /// </summary>
        [DefaultValue(0)]
        [LocalizedDescription("LD_WHDG_P_InitialExpandDepth")]
        [LocalizedCategory("LC_Data")]
        public int InitialExpandDepth
        {
            get
            {
                return this.RunBot.GetValue(INITIALEXPANDDEPTH, 0);
            }
            set
            {
                this.RunBot.SetValue(INITIALEXPANDDEPTH, value);
            }
        }
        #endregion // InitialExpandDepth

        #region ClientEvents

        /// <summary>
        /// Gets a reference to the client events of the <see cref="WebHierarchicalDataGrid"/> class.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This  object is used to specify a client-side function that will be invoked when a client side event occurs
        /// For example Initialized event can be handled as follows;
        /// </p>
        /// <code lang="C#">
        /// Grid.ClientEvents.Initialized = "function MyFunction(gridid) { ... }"
        /// </code>
        /// </remarks>
        [PersistenceMode( PersistenceMode.InnerProperty )]
        [LocalizedCategory("LC_Behavior")]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
        [LocalizedDescription("LD_P_ClientEvents")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ContainerGridClientEvents ClientEvents
        {
            get { return this.GridView.ClientEvents; }
        }

        #endregion // ClientEvents

        #region ExpandButton

        /// <summary>
        /// Gets the <see cref="GridBehaviorsImageButton"/> that will be displayed for rows that can be expanded.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_WHDG_P_ExpandButton")]
        [BandEditorBrowsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        public GridBehaviorsImageButton ExpandButton
        {
            get
            {
                if (_expandButton == null)
                    this.InitializeExpandButton();

                return _expandButton;
            }
        }

        internal bool HasExpandButton
        {
            get
            {
                // This is true only once ExpandButton has been read, because the getter creates
                // the button.
                return (_expandButton == null) ? false : true; 
            }
        }

        private void InitializeExpandButton()
        {
            // The button starts with an empty image URL and a localized tooltip. If an older
            // button exists, its alt text and image URLs carry over before the defaults are
            // applied.
            GridBehaviorsImageButton newExpandBtn = new GridBehaviorsImageButton(this.RunBot, "", SR.GetString("LD_WHDG_ExpandBtnToolTip"));
            if (_expandButton != null)
            {
                newExpandBtn.AltText = _expandButton.AltText;
                newExpandBtn.ImageUrl = _expandButton.ImageUrl;
                newExpandBtn.HoverImageUrl = _expandButton.HoverImageUrl;
                newExpandBtn.PressedImageUrl = _expandButton.PressedImageUrl;
            }

            this._expandButton = newExpandBtn;
            this._expandButton.SetupDefaultImages(ExpandBtnImageUrl, ExpandBtnImageUrlHovered,
                ExpandBtnImageUrlPressed);
        }
        #endregion // ExpandButton

        #region CollapseButton
        /// <summary>
        /// Gets the <see cref="GridBehaviorsImageButton"/> that will be displayed for rows when expanded.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_WHDG_P_CollapseButton")]
        [BandEditorBrowsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        public GridBehaviorsImageButton CollapseButton
        {
            get
            {
                if (_collapseButton == null)
                    this.InitializeCollapseButton();

                return _collapseButton;
            }
        }

        internal bool HasCollapseButton
        {
            get
            {
                return (_collapseButton == null) ? false : true;
            }
        }

        private void InitializeCollapseButton()
        {
            // This follows the same rules as the expand button: values from a previous instance
            // are kept, and default images are applied afterwards.
            GridBehaviorsImageButton newCollapseBtn = new GridBehaviorsImageButton(this.RunBot, "", SR.GetString("LD_WHDG_CollapseBtnToolTip"));
            if (_collapseButton != null)
            {
                newCollapseBtn.AltText = _collapseButton.AltText;
                newCollapseBtn.ImageUrl = _collapseButton.ImageUrl;
                newCollapseBtn.HoverImageUrl = _collapseButton.HoverImageUrl;
                newCollapseBtn.PressedImageUrl = _collapseButton.PressedImageUrl;
            }
            this._collapseButton = newCollapseBtn;
            this._collapseButton.SetupDefaultImages(CollapseBtnImageUrl, CollapseBtnImageUrlHovered, 
                CollapseBtnImageUrlPressed);
        }
        #endregion

        #region BehaviorEvents
        /// <summary>
        /// Exposes ingrid and shared methods for behavior extenders
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridHierarchicalBehaviorEvents BehaviorEvents
        {
            get
            {
                if (_functionalEvents == null)
                    _functionalEvents = new GridHierarchicalBehaviorEvents(this);

                return _functionalEvents;
            }
        }

        private GridHierarchicalBehaviorEvents _functionalEvents = null;
        #endregion // BehaviorEvents

        #region EditorProviders
        /// <summary>
        /// Gets a reference to the clientside editors for the <see cref="WebHierarchicalDataGrid"/>.
        /// </summary>
        [Browsable(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_P_EditorProviders")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(null)]
        [Editor("Infragistics.Web.UI.Design.EditorProvidersUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
            typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        [NotifyParentProperty(true)]
        public EditorProviderCollection EditorProviders
        {
            get
            {
                return this.GridView.EditorProviders;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance has EditorProviders.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasEditorProviders
        {
            get
            {
                return this.GridView.HasEditorProviders;
            }
        }

        #endregion // EditorProviders

        #region ExpandCollapseAnimation

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WHDG_P_ExpandCollapseAnimation")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        public Infragistics.Web.UI.Framework.SlideFadeAnimation ExpandCollapseAnimation
        {
            get
            {
                if (_expandCollapseAnimation == null)
                {
                    // The animation is stored on the bot under its own name, and it starts with
                    // all four numeric settings at zero.
                    _expandCollapseAnimation = new Infragistics.Web.UI.Framework.SlideFadeAnimation(RunBot, "ExpandCollapseAnimation", 0, 0, 0, 0);
                }
                return _expandCollapseAnimation;
            }
        }

        /// <summary>
        /// Returns true if the <see cref="ExpandCollapseAnimation"/> has been initialized and its IsEmpty property is false, otherwise false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeExpandCollapseAnimation()
        {
            // The animation is saved only when it has been created and holds a value that is not
            // the default.
            return _expandCollapseAnimation != null && !_expandCollapseAnimation.IsEmpty;
        }

        /// <summary>
        /// Invokes the Reset method of the <see cref="Infragistics.Web.UI.Framework.SlideFadeAnimation"/> if <see cref="ShouldSerializeExpandCollapseAnimation"/> is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetExpandCollapseAnimation()
        {
            if (this.ShouldSerializeExpandCollapseAnimation())
                ExpandCollapseAnimation.Reset();
        }
        #endregion

        #region AltItemCssClass
        /// <summary>
        /// Gets or sets a value specifying the style sheet class to use for odd numbered items in the grid
        /// </summary>
		[LocalizedDescription("LD_WDG_P_AltItemCssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [BandEditorBrowsable(true)]
        public string AltItemCssClass
        {
            get
            {
                return this.RunBot.GetValue(ALTITEMCSS, "");
            }

            set
            {
                this.RunBot.SetValue(ALTITEMCSS, value);
            }
        }
        #endregion

        #region FooterCssClass
        /// <summary>
        /// Gets or sets a value specifying the style sheet class to use for the footer
        /// </summary>
		[LocalizedDescription("LD_WDG_P_FooterCssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [BandEditorBrowsable(true)]
        public string FooterCaptionCssClass
        {
            get
            {
                return this.RunBot.GetValue(FOOTERCAPTIONCSSCLASS, "");
            }

            set
            {
                this.RunBot.SetValue(FOOTERCAPTIONCSSCLASS, value);
            }
        }
        #endregion

        #region HeaderCssClass
        /// <summary>
        /// Gets or sets a value specifying the style sheet class to use for the header
        /// </summary>
		[LocalizedDescription("LD_WDG_P_HeaderCssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [BandEditorBrowsable(true)]
        public string HeaderCaptionCssClass
        {
            get
            {
                return this.RunBot.GetValue(HEADERCAPTIONCSSCLASS, "");
            }

            set
            {
                this.RunBot.SetValue(HEADERCAPTIONCSSCLASS, value);
            }
        }
        #endregion

        #region ItemCssClass
        /// <summary>
        /// Gets or sets a value specifying the style sheet class to use for all items in the grid
        /// </summary>
		[LocalizedDescription("LD_WDG_P_ItemCssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [BandEditorBrowsable(true)]
        public string ItemCssClass
        {
            get
            {
                return this.RunBot.GetValue(ITEMCSSCLASS, "");
            }

            set
            {
                this.RunBot.SetValue(ITEMCSSCLASS, value);
            }
        }
        #endregion

        #region ExpandableAreaCssClass
        /// <summary>
        /// Gets or sets a value specifying the style sheet class to use for the row expansion area.
        /// </summary>
        [BandEditorBrowsable(true)]
        [LocalizedDescription("LD_WHDG_P_ExpandableAreaCssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string ExpandableAreaCssClass
        {
            get
            {
                return this.RunBot.GetValue(EXPANDABLEAREACSSCLASS, "");
            }

            set
            {
                this.RunBot.SetValue(EXPANDABLEAREACSSCLASS, value);
            }
        }
        #endregion

        #region ExpansionColumnCss

        /// <summary>
        /// Returns/Sets css class used on expansion column of Grid.
        /// </summary>
        [BandEditorBrowsable(true)]
        [LocalizedDescription("LD_WHDG_P_ExpansionColumnCss")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string ExpansionColumnCss
        {
            get
            {
                return this.RunBot.GetValue(EXPANSIONCOLUMNCSS, "");
            }

            set
            {
                this.RunBot.SetValue(EXPANSIONCOLUMNCSS, value);
            }
        }
        #endregion

        #region DefaultColumnWidth
        /// <summary>
        /// Gets or sets a value indicating the default width for all the columns in the grid
        /// </summary>
        [BandEditorBrowsable(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_P_DefaultColumnWidth")]
        [DefaultValue(typeof(Unit), "")]
        public Unit DefaultColumnWidth
        {
            get
            {
                return this.RunBot.GetValue(DEFAULTCOLUMNWIDTH, Unit.Empty);
            }
            set
            {
                // Negative widths are rejected. Unit.Empty has value 0, so it is still allowed.
                if (value.Value < 0)
                {
                    throw new Exception(SR.GetString("WDG_DefaultColumnWidth_Exception"));
                }

                this.RunBot.SetValue(DEFAULTCOLUMNWIDTH, value);
            }
        }

        #endregion // DefaultColumnWidth

        #endregion // Basic
        #region Behavior
        #region CellSpacing

        /// <summary>
        /// Gets or sets a value indicating the amount of space (in pixels) between each 
        /// cell in the grid
        /// </summary>
		[LocalizedDescription("LD_WDG_P_CellSpacing")]
        [DefaultValue(0)]
        [LocalizedCategory("LC_Appearance")]
        [BandEditorBrowsable(true)]
        public int CellSpacing
        {
            get
            {
                return this.RunBot.GetValue(CELLSPACING, 0);
            }
            set
            {
                this.RunBot.SetValue(CELLSPACING, value );
            }
        }
        #endregion
		#region ShowFooter
        /// <summary>
        /// Gets or sets a value indicating whether to display a footer
        /// </summary>
        [NotifyParentProperty(true)]
		[LocalizedDescription("LD_Band_P_ShowFooter")]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Layout")]
        [BandEditorBrowsable(true)]
        public bool ShowFooter
        {
            get
            {
                return this.RunBot.GetValue(SHOWFOOTER, false);
            }
            set
            {
                this.RunBot.SetValue(SHOWFOOTER, value);
                // Behaviors that depend on the footer are notified whenever the value is set, even
                // if it did not change.
                this.BehaviorEvents.OnShowFooterChanged(this);
            }
        }
        #endregion
        #region ShowHeader
        /// <summary>
        /// Gets or sets a value indicating whether to display a header
        /// </summary>
		[LocalizedDescription("LD_Band_P_ShowHeader")]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Layout")]
        [NotifyParentProperty(true)]
        [BandEditorBrowsable(true)]
        public bool ShowHeader
        {
            get
            {
                return this.RunBot.GetValue(SHOWHEADER, true);
            }
            set
            {
                this.RunBot.SetValue(SHOWHEADER, value);
                // This works the same way as ShowFooter: the notification fires on every set.
                this.BehaviorEvents.OnShowHeaderChanged(this);
            }
        }
        #endregion

        #region EnableDataViewState
        /// <summary>
        /// Specifies whether to enable/disable the data view state feature. 
        /// <p class="body">When enabled, the grid will store the datasource in viewstate for restoration during subsequent postbacks.</p>
        /// </summary>
        [LocalizedDescription("LD_WDG_P_EnableDataViewState")]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Data")]
        public bool EnableDataViewState
        {
            get
            {
                // This value lives in ViewState rather than in the bot state used by the other
                // properties; a missing entry means false.
                object dataViewState = this.ViewState["EnableDataViewState"];
                if (dataViewState == null) return false;
                else return (bool)dataViewState;
            }
            set
            {
                this.ViewState["EnableDataViewState"] = value;
            }
        }
        #endregion

        #region EnableRelativeLayout
        /// <summary>
        /// Specifies whether to enable/disable relative layout. 
        /// </summary>
        [LocalizedDescription("LD_WDG_P_EnableRelativeLayout")]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Layout")]
        public virtual bool EnableRelativeLayout
        {
            get
            {
                return this.RunBot.GetValue(ENABLERELATIVELAYOUT, false);
            }
            set
            {
                this.RunBot.SetValue(ENABLERELATIVELAYOUT, value) ;
            }
        }
        #endregion


         #region Width
        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        [BandEditorBrowsable(true)]
         public override Unit Width
        {
            get
            {
                return base.Width;
            }

            set
            {
                base.Width = value;

                // A percentage width stays on the outer control, and the inner grid fills it at
                // 100%. For example, a 50% grid gets an inner 100%, while 400px is copied through
                // as is.
                if (value.Type == UnitType.Percentage)
                    this.GridView.Width = Unit.Percentage(100);
                else
                    this.GridView.Width = value;
            }
        }

         
         #endregion
         #region Height
        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        [BandEditorBrowsable(true)]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }

            set
            {
                // At design time a percentage height becomes 350 pixels, because there is no sized
                // parent to measure against.
                value = this.RunBot.DesignMode && value.Type == UnitType.Percentage ? Unit.Pixel(350) : value;

                base.Height = value;

                if (value.Type == UnitType.Percentage)
                    this.GridView.Height = Unit.Percentage(100);
                else
                    this.GridView.Height = value;
            }
        }
        #endregion

         #region BackColor
        /// <summary>
        /// Gets or sets the background color of the grid.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                // The appearance properties from here on are read from and written to the root
                // container grid, so the outer control's own style values stay unset.
                return this.GridView.BackColor;
            }
            set
            {
                this.GridView.BackColor = value;
            }
        }

        #endregion
         #region BorderColor
        /// <summary>
        /// Gets or sets the border color of the grid.
        /// </summary>
        public override Color BorderColor
        {
            get
            {
                return this.GridView.BorderColor;
            }
            set
            {
                this.GridView.BorderColor = value;
            }
        }
        #endregion
         #region BorderStyle

        /// <summary>
        /// Gets or sets the border style of the grid.
        /// </summary>
        public override BorderStyle BorderStyle
        {
            get
            {
                return this.GridView.BorderStyle;
            }
            set
            {
                this.GridView.BorderStyle = value;
            }
        }
        #endregion
         #region BorderWidth
        /// <summary>
        /// Gets or sets the border width of the grid.
        /// </summary>
        public override Unit BorderWidth
        {
            get
            {
                return this.GridView.BorderWidth;
            }
            set
            {
                this.GridView.BorderWidth = value;
            }
        }
        #endregion
         #region CssClass

        /// <summary>
        /// Gets or sets the CSS class of the grid.
        /// </summary>
        public override String CssClass
        {
            get
            {
                return this.GridView.CssClass;
            }
            set
            {
                this.GridView.CssClass = value;
            }
        }
        #endregion
         #region Font

        /// <summary>
        /// Gets the font properties of the grid.
        /// </summary>
        public override FontInfo Font
        {
            get
            {
                return this.GridView.Font;
            }
        }

        #endregion
         #region ForeColor

        /// <summary>
        /// Gets or sets the foreground color of the grid.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return this.GridView.ForeColor;
            }
            set
            {
                this.GridView.ForeColor = value;
            }
        }

        #endregion

        #region SkinID

        /// <summary>
        /// Gets or sets the skin id of the <see cref="WebHierarchicalDataGrid"/>.
        /// </summary>
        public override String SkinID
        {
            get
            {
                return this.GridView.SkinID;
            }
            set
            {
                this.GridView.SkinID = value;
            }
        }

        #endregion // SkinID

        #region TabIndex

        /// <summary>
        /// Gets or sets the tab index of the grid.
        /// </summary>
        public override short TabIndex
        {
            get
            {
                return this.GridView.TabIndex;
            }
            set
            {
                this.GridView.TabIndex = value;
            }
        }
        #endregion

        #region ToolTip

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override String ToolTip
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
        #endregion
        #endregion // Behavior

		#region DataKeyFields
		/// <summary>
		/// Gets or sets the name of the key field(s) in the datasource for the grid.  When this is not set, the grid will automatically attempt to
		/// detect the primary key by querying the schema of the DataSource object.
		/// </summary>
		/// <remarks>
		/// <p class="body">In general, it is preferred to set the key field once, on the band that represents the top-level database table.  Doing
		/// so will configure all of the child bands to automatically use the keyfield(s) to locate their rows.</p>
		/// <p class="body">In addition to its use within the grid relationship logic, DataKeyFields (and it's corresponding DataKeys object within JavaScript) is
		/// designed to allow the database key value for a given record to be maintained even if an end-user has modified the layout of a grid.</p>
		/// </remarks>
        [DefaultValue("")]
        [LocalizedDescription("LD_WDG_P_DataKeyFields")]
        [LocalizedCategory("LC_Data")]
        [BandEditorBrowsable(true)]
        [Editor("Infragistics.Web.UI.Design.BandSchemaDropDownUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
            typeof(UITypeEditor))]
        public virtual string DataKeyFields
        {
            get
            {
                return this.RunBot.GetValue(DATAKEYFIELDS, string.Empty);
            }
            set
            {
                this.RunBot.SetValue(DATAKEYFIELDS, value);
            }
        }
		#endregion // DataKeyFields

        #region DataMember
        /// <summary>
        /// Gets or sets the name of a specific data structure in the specified data source for which the WebHierarchicalDataGrid is binding to
        /// (if the Grid.DataSourceID is set) or to which it assigned (if the Grid.DataSource property is set) to.
        /// </summary>
        [BandEditorBrowsable(true)]
        public override string DataMember
        {
            get
            {
                return base.DataMember;
            }
            set
            {
                base.DataMember = value;
            }
        }

		#endregion // DataMember

        #region IsSelfReference
		/// <summary>
		/// Gets or sets a value indicating whether the band represents a self-referential table hierarchy.
		/// </summary>
		[LocalizedDescription("LD_WHDG_P_IsSelfReference")]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Data")]
        [BandEditorBrowsable(true)]
        public virtual bool IsSelfReference
        {
            get
            {
                return this._isSelfReference;
            }
            set
            {
                this._isSelfReference = value;
            }
        }

        #endregion // IsSelfReference

        #region Columns
        /// <summary>
        /// Gets the columns.
        /// </summary>
		[LocalizedDescription("LD_WDG_P_Columns")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("Infragistics.Web.UI.Design.BandColumnsTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
            typeof(UITypeEditor))]
        [MergableProperty(false)]
        [LocalizedCategory("LC_Layout")]
        [BandEditorBrowsable(true)]
        public GridFieldCollection Columns
        {
            get
            {
                if (_columnsCollection == null)
                    _columnsCollection = new GridFieldCollection();

                return _columnsCollection;
            }
        }
        #endregion

        #region Rows
        /// <summary>
        /// Gets the collection of <see cref="GridRecord"/> object that are bound to the <see cref="WebHierarchicalDataGrid"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridRecordCollection Rows
        {
            get
            {
                return this.GridView.Rows;
            }
        }
        #endregion

        #region Behaviors

        /// <summary>
        /// A collection that represent the behavior for the <see cref="WebHierarchicalDataGrid"/>.
        /// </summary>        
        [DefaultValue(null)]        
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_P_Behaviors")]
        [LocalizedCategory("LC_Behavior")]
        [Editor("Infragistics.Web.UI.Design.BandBehaviorsTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
            typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")] 
        [MergableProperty(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)] 
        [NotifyParentProperty(true)]
        [BandEditorBrowsable(true)]
        public Behaviors Behaviors
        {
            get
            {
                if (_behaviors == null)
                {
                    _behaviors = new BandBehaviors();
                    _behaviors.Owner = this;

                    // Track the view state of the lazily created collection if we are already
                    // tracking view state for this control.
                    if (IsTrackingViewState)
                        ((IStateManager)_behaviors).TrackViewState();
                }

                return _behaviors;
            }
        }

        /// <summary>
        /// <p class="body">When returns true, then the control has a behavior collection (meaning its Behavior property has been initiliazed). When returns false, it
        /// simply means that the Behavior property has never been called thus the collection has not been initialized.</p>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool BandHasBehaviors
        {
            get
            {
                return (_behaviors == null) ? false : true;
            }
        }
        #endregion

        /// <summary>
        /// Returns true if the grid has a DataSourceID set or if the DataSource property is not null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasDataSource
        {
            get
            {
                return !string.IsNullOrEmpty(this.DataSourceID) || this.DataSource != null;
            }
        }

		#region Key
		/// <summary>
		/// Gets or sets the unique identifier for the band.  This is automatically set to the value of <see cref="DataMember"/> if not explicitly set.
		/// </summary>
        [LocalizedCategory("LC_Data")]
        [DefaultValue("")]
        [LocalizedDescription("LD_WHDG_P_Key")]
        [BandEditorBrowsable(true)]
        public string Key
        {
            get
            {
                return this.RunBot.GetValue(KEY, string.Empty);
            }
            set
            {
                this.RunBot.SetValue(KEY, value);
            }
        }
		#endregion //Key

        #endregion // Properties

        #region IBand Members
        /// <summary>
        /// This property is not used by the WebHierarchicalDataGrid control and is simply implemented to fulfill the requirements of Band
        /// (since WebHierarchicalDataGrid implements the IBand interface it exposes the OwnerCollection property required by the interface).
        /// </summary>
        IList IBand.OwnerCollection
        {
            // The root grid is not held by any band collection, so it has no owner collection.
            get { return null; }
        }
        #endregion // IBand Members

        #region Override properties not used by this control
        /// <summary>
        /// Returns the container for a control's ajax indicator.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_P_AjaxIndicator")]
        public AjaxIndicator AjaxIndicator
        {
            get
            {
                return this.RunBot.AjaxIndicator;
            }
        }

        /// <summary>
        /// Returns true when this instance of AjaxIndicator has one or more properites set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAjaxIndicator()
        {
            return !this.AjaxIndicator.IsEmpty;
        }

        /// <summary>
        /// Removes ajax indicator properties that have been assigned a value
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAjaxIndicator()
        {
            this.AjaxIndicator.Reset();
        }

        /// <summary>
        /// Specifies how to bind the control to data.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Infragistics.Web.UI.Framework.Data.DataBindingCollection DataBindings
        {
            get
            {
                // Data bindings are not supported on this control, so null is returned.
                return null;
            }
        }
        #endregion // Override properties not used by this control

		#region EnsureChildControls
		/// <summary>
		/// Ensures child controls are instantiated before the controls within this instance are further processed.
		/// </summary>
		protected override void EnsureChildControls()
		{
			base.EnsureChildControls();

			// creates the GridView instance
			if (this._gridView == null)
				this.CreateGridView();
		} 
		#endregion 

        #region EnsureDataBound
        /// <summary>
        /// If required, binds the grid to its datasource and calls the CreateControlHierarchy method to update the control hierarchy.
        /// </summary>
        protected override void EnsureDataBound()
        {
            // When a DataSource object is assigned and binding is pending, the full hierarchical
            // DataBind runs. Otherwise the base handles it, which covers DataSourceID sources.
            if (this.RequiresDataBinding && this.DataSource != null)
                this.DataBind();
            else
                base.EnsureDataBound();
        } 
        #endregion

        #region RowIslandCreated event

        /// <summary>
        /// Each static object is a key into this control's Events list, one key per event.
        /// </summary>
        private static readonly object EventRowIslandCreated = new object();

        /// <summary>
        /// Occurs when a row island container is created.
        /// </summary>

      [LocalizedDescription("LD_WHDG_E_RowIslandCreated")]
      [LocalizedCategory("LC_Data")]
        
        public event RowIslandEventHandler RowIslandCreated
        {
            add
            {
                this.Events.AddHandler(EventRowIslandCreated, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventRowIslandCreated, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowIslandCreated"/> event.
        /// </summary>
        /// <param name="e"><see cref="RowIslandEventArgs"/> instance containing the event data.</param>
        protected internal virtual void OnRowIslandCreated(RowIslandEventArgs e)
        {
            if (this.Events[EventRowIslandCreated] != null)
                ((RowIslandEventHandler)this.Events[EventRowIslandCreated])(this, e);
        }
        #endregion // RowIslandCreated event

        #region RowIslandDataBinding event

        private static readonly object EventRowIslandDataBinding = new object();

        /// <summary>
        /// Occurs when a row island container is databinding.
        /// </summary>
         [LocalizedDescription("LD_WHDG_E_RowIslandDataBinding")]
         [LocalizedCategory("LC_Data")]
       public event RowIslandEventHandler RowIslandDataBinding
        {
            add
            {
                this.Events.AddHandler(EventRowIslandDataBinding, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventRowIslandDataBinding, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowIslandDataBinding"/> event.
        /// </summary>
        /// <param name="e"><see cref="RowIslandEventArgs"/> instance containing the event data.</param>
        protected internal virtual void OnRowIslandDataBinding(RowIslandEventArgs e)
        {
            if (this.Events[EventRowIslandDataBinding] != null)
                ((RowIslandEventHandler)this.Events[EventRowIslandDataBinding])(this, e);
        }
        #endregion // RowIslandDataBinding event

        #region RowIslandDataBound event

        private static readonly object EventRowIslandDataBound = new object();

        /// <summary>
        /// Occurs when a row island container is databound.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowIslandDataBound")]
        [LocalizedCategory("LC_Data")]
        public event RowIslandEventHandler RowIslandDataBound
        {
            add
            {
                this.Events.AddHandler(EventRowIslandDataBound, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventRowIslandDataBound, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowIslandDataBound"/> event.
        /// </summary>
        /// <param name="e"><see cref="RowIslandEventArgs"/> instance containing the event data.</param>
        protected internal virtual void OnRowIslandDataBound(RowIslandEventArgs e)
        {
            if (this.Events[EventRowIslandDataBound] != null)
                ((RowIslandEventHandler)this.Events[EventRowIslandDataBound])(this, e);
        }
        #endregion // RowIslandDataBound event

        #region RowIslandsPopulating event

        private static readonly object EventRowIslandsPopulating = new object();

		/// <summary>
		/// Occurs before a server-side request for row island data is performed as a result of a callback or postback
		/// (e.g. load-on-demand scenario)
		/// </summary>
        [LocalizedDescription("LD_WHDG_E_RowIslandsPopulating")]
        [LocalizedCategory("LC_Data")]
        public event ContainerRowCancelEventHandler RowIslandsPopulating
        {
            add
            {
                this.Events.AddHandler(EventRowIslandsPopulating, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventRowIslandsPopulating, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowIslandsPopulating"/> event.
        /// </summary>
        /// <param name="e"><see cref="ContainerRowCancelEventArgs"/> instance containing the event data.</param>
        protected internal virtual bool OnEventRowIslandsPopulating(ContainerRowCancelEventArgs e)
        {
            // With no handlers attached, nothing is cancelled. With handlers, the Cancel value
            // they leave decides the result.
            if (this.Events[EventRowIslandsPopulating] != null)
            {
                ((ContainerRowCancelEventHandler)this.Events[EventRowIslandsPopulating])(this, e);
                return e.Cancel;
            }
            return false;
        }
        #endregion // RowIslandsPopulating event

        #region RowIslandsPopulated event

        private static readonly object EventRowIslandsPopulated = new object();

		/// <summary>
		/// Occurs after a server-side request for row island data has completed (as a result of a callback or postback).
		/// </summary>
        [LocalizedDescription("LD_WHDG_E_RowIslandsPopulated")]
        [LocalizedCategory("LC_Data")]
        public event ContainerRowEventHandler RowIslandsPopulated
        {
            add
            {
                this.Events.AddHandler(EventRowIslandsPopulated, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventRowIslandsPopulated, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowIslandsPopulated"/> event.
        /// </summary>
        /// <param name="e"><see cref="ContainerRowEventArgs"/> instance containing the event data.</param>
        protected internal virtual void OnEventRowIslandsPopulated(ContainerRowEventArgs e)
        {
            if (this.Events[EventRowIslandsPopulated] != null)
                ((ContainerRowEventHandler)this.Events[EventRowIslandsPopulated])(this, e);
        }
        #endregion // RowIslandsPopulated event

        #region InitializeBand event

        private static readonly object EventInitializeBand = new object();

        /// <summary>
        /// Occurs when a band is initialized.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_InitializeBand")]
        [LocalizedCategory("LC_Data")]
        public event InitializeBandEventHandler InitializeBand
        {
            add
            {
                this.Events.AddHandler(EventInitializeBand, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventInitializeBand, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="InitializeBand"/> event.
        /// </summary>
        /// <param name="e"><see cref="BandEventArgs"/> instance containing the event data.</param>
        protected internal virtual void OnInitializeBand(BandEventArgs e)
        {
            if (this.Events[EventInitializeBand] != null)
                ((InitializeBandEventHandler)this.Events[EventInitializeBand])(this, e);
        }
        #endregion // InitializeBand event

        #region InitializeRow event

        private static readonly object EventInitializeRow = new object();

        /// <summary>
        /// Occurs when a row is initialized.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_InitializeRow")]
        [LocalizedCategory("LC_Data")]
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
        /// Raises the <see cref="InitializeRow"/> event if a listener was registered for the event.
        /// </summary>
        /// <param name="e"><see cref="RowEventArgs"/> instance containing the event data.</param>
        protected internal virtual void OnInitializeRow(RowEventArgs e)
        {
            // Handlers are checked first, so that callers can skip building row arguments when
            // nobody listens.
            if (this.HandlesInitializeRow)
                ((InitializeRowEventHandler)this.Events[EventInitializeRow])(this, e);
        }

        internal bool HandlesInitializeRow
        {
            get { return this.Events[EventInitializeRow] != null; } 
        }
        #endregion // InitializeRow event

        #region RowExpanded event

        private static readonly object EventRowExpanded = new object();

        /// <summary>
        /// Occurs when a row is expanded.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowExpanded")]
        [LocalizedCategory("LC_Data")]
        public event ContainerRowEventHandler RowExpanded
        {
            add
            {
                this.Events.AddHandler(EventRowExpanded, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventRowExpanded, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowExpanded"/> event.
        /// </summary>
        /// <param name="row"><see cref="ContainerGridRecord"/> instance containing the event data.</param>
        protected internal virtual void OnEventRowExpanded( ContainerGridRecord row )
        {
            // The sender is the row's owner control, not this grid.
            if (this.Events[EventRowExpanded] != null)
                ((ContainerRowEventHandler)this.Events[EventRowExpanded])(row.OwnerControl, new ContainerRowEventArgs( row ));
        }
        #endregion // RowExpanded event

        #region RowCollapsed event

        private static readonly object EventRowCollapsed = new object();

        /// <summary>
        /// Occurs when a row is collapsed.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowCollapsed")]
        [LocalizedCategory("LC_Data")]
        public event ContainerRowEventHandler RowCollapsed
        {
            add
            {
                this.Events.AddHandler(EventRowCollapsed, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventRowCollapsed, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowCollapsed"/> event.
        /// </summary>
        /// <param name="row"><see cref="ContainerGridRecord"/> instance containing the event data.</param>
        protected internal virtual void OnEventRowCollapsed(ContainerGridRecord row)
        {
            if (this.Events[EventRowCollapsed] != null)
                ((ContainerRowEventHandler)this.Events[EventRowCollapsed])(row.OwnerControl, new ContainerRowEventArgs(row));
        }
        #endregion // RowCollapsed event

        #region LoadPostData
        /// <summary>
        /// Load data from the posted form and assign back to this control and any child controls and return a value indicating whether the control needs to invoke the RaisePostDataChangedEvent method.
        /// </summary>
        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {            
            // Post data is handled only once every child control has reported, as tracked by
            // loadPostDataChildCounter. Until then, the key and collection are stored, and true is
            // returned so that RaisePostDataChangedEvent still gets called.
            if (loadPostDataChildCounter == this.Controls.Count)
                return RunBot.HandleLoadPostData(postDataKey, postCollection);
            else
            {
                postDataKeyInternal = postDataKey;
                postCollectionInternal = postCollection;
                //Return this only to call RaisePostDataChangedEvent of this control and inside RaisePostDataChangedEvent loop over the controls.
                return true;
            }
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
           
            // The matching rule applies to raising the event: it runs only after all children have
            // been counted. An earlier call does nothing.
            if (raisePostDataChangedEventChildCounter == this.Controls.Count)
                this.RaisePostDataChangedEvent();
        }
        #endregion LoadPostData

        #region Server State Maintenance

		#region TrackViewState
		/// <summary>
		/// Notifies the server control to record its view state changes to the <see cref="ViewState"></see> object.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// When ASP.NET server control state management is enabled, <see cref="TrackViewState"/> 
		/// must be called by a server control to turn on state management. If the server control 
		/// has any child controls, <see cref="TrackViewState"/> must also be called on each one of 
		/// its child controls. 
		/// </p>
		/// <p class="body">
		/// Code in this method overrides code in the 
		/// parent Control object method to include tracking server 
		/// control state on the bands and behaviors of the grid.
		/// </p>
		/// </remarks>
		protected override void TrackViewState() 
		{
			base.TrackViewState();

			if ( this.HasBands )
                ((IStateManager)this.Bands).TrackViewState();

			if ( this.BandHasBehaviors )
				((IStateManager)this.Behaviors).TrackViewState();
		}
		#endregion

		#region LoadViewState
		/// <summary>
		/// Tells the control to load previously saved state to its ViewState member variable.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>LoadViewState</b> is used by ASP.Net in server control state management. 
		/// Typically, your application should not call this method. 
		/// </p>
		/// <p class="body">
		/// This code overrides code in the 
		/// parent Control object method to include loading server 
		/// control state on the grid and its child objects. 
		/// </p>
		/// </remarks>
		protected override void LoadViewState(object savedState)
          {
            // The saved state is the four-slot list built by SaveViewState: slot 0 is the base
            // state, 1 the behaviors, 2 the bands and 3 the root container grid. Both methods must
            // keep the same slot order, or each part will be handed another part's state. A null
            // slot means that part was never created when state was saved, so it is left untouched
            // here.
            ArrayList stateItems = ((ArrayList)savedState);

            // Reading Behaviors, Bands or GridView creates the object if it does not exist yet.
            // That is why each slot is checked for null first: this avoids creating objects just
            // to load empty state.
            if (stateItems[1] != null)
                ((IStateManager)this.Behaviors).LoadViewState( stateItems[1] );

            if (stateItems[2] != null)
                ((IStateManager)this.Bands).LoadViewState(stateItems[2]);

            if (stateItems[3] != null)
                ((IStateManager)this.GridView).LoadViewState(stateItems[3]);

			// Must be done last for object overrides.
			base.LoadViewState(stateItems[0]);
		}
		#endregion

		#region SaveViewState
		/// <summary>
		/// Saves a server control's state.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>SaveViewState</b> is used by ASP.NET in server control state management. 
		/// Typically, your application should not call this method.
		/// </p>
		/// <p class="body">
		/// This code overrides code in the 
		/// parent Control object method to include save server 
		/// control state on the grid and its child objects. 
		/// </p>
		/// </remarks>
		protected override object SaveViewState() 
		{
			// The order of the Add calls fixes the slot indexes that LoadViewState reads (0 base,
			// 1 behaviors, 2 bands, 3 grid). Adding, removing or reordering an entry means
			// changing LoadViewState to match.
			ArrayList stateItems = new ArrayList();
        
			stateItems.Add( base.SaveViewState() );
		 
			// Checking the fields instead of reading the properties keeps saving from creating
			// empty collections or a container grid that were never used. A null is still added,
			// so the list always has four entries.
			stateItems.Add( this.BandHasBehaviors ?  ((IStateManager)this.Behaviors).SaveViewState() : null );

            stateItems.Add(this.HasBands ? ((IStateManager)this.Bands).SaveViewState() : null);

            // This tests the _gridView field rather than the GridView property, because the
            // property would create and add a container grid during saving.
            stateItems.Add(this._gridView != null ? ((IStateManager)this.GridView).SaveViewState() : null); 
			return stateItems;
		}
		#endregion

        #endregion

        #region IBand Members

        void IBand.OnLoad()
        {
        }

        void IBand.OnUnLoad()
        {
        }

        #endregion

        #region ITemplateCollection Members

        /// <summary>
        /// Gets a <see cref="T:Infragistics.Web.UI.TemplateCollection">TemplateCollection</see> that represents collection of template definitions reffered by the grid.
        /// </summary>
        [Browsable(false)]
         [LocalizedDescription("LD_P_Templates")]


        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ControlCollection Templates
        {
          
            get {return GridView.Templates; }
        }
        
     

        #endregion

        #region ITemplate Members

        /// <summary>
        /// Gets or sets a <see cref="ITemplate">System.Web.UI.ITemplate</see> object to use for information to display when the record collection is empty.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public ITemplate EmptyRowsTemplate
        {
            get
            {
                return this.GridView.EmptyRowsTemplate;
            }
            set
            {
                this.GridView.EmptyRowsTemplate = value;
            }
        }


        /// <summary>
        /// Gets or sets a <see cref="ITemplate">System.Web.UI.ITemplate</see> object to use for error content.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public ITemplate ErrorTemplate
        {
            get { return this.GridView.ErrorTemplate; }
            set { this.GridView.ErrorTemplate = value; }
        }
        #endregion
    }
}
