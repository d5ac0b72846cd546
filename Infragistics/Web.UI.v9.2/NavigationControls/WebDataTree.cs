using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI;

using System.ComponentModel;
using System.Drawing.Design;


using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using System.IO;




namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// The <see cref="WebDataTree"/> control is an adaptive Ajax-enabled lightweight tree
    /// view control that organizes and displays data in a hierarchical structure that
    /// consists of nodes. Each node can be expanded to show or collapsed to hide its child nodes.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// When a <see cref="WebDataTree"/> needs to populate a particular node with its child nodes, it
    /// always binds the child node collection to a data source. The data source is either a <see cref="DataSource"/> (example: dataset, business object collection) 
    /// or a <see cref="DataSourceID"/> if the source is a data source control(example: <see cref="XmlDataSource"/>, <see cref="SqlDataSource"/>)
    /// </para>
    /// </remarks>
    [LicenseProvider(typeof(Infragistics.Web.UI.Framework.UltraLicenseProvider))]
    [ToolboxData("<{0}:WebDataTree runat=server Width=\"200px\" Height=\"300px\" ></{0}:WebDataTree>")]
    [ParseChildren(true)]
    [PersistChildren(false)]
    [Designer("Infragistics.Web.UI.Design.DataTreeDesigner," + RuntimeAssemblyInfo.DesignSR)]
    [UltraLicense("WebDataTree")]
    public class WebDataTree : NavControl, IPostBackEventHandler, INamingContainer
    {
        private const string MaxDataBindDepthID = "T9";
        private const string InitialExpandDepthID = "T10";
        private const string InitialDataBindDepthID = "T11";
        private const string NoDataMessageID = "T12";
        private const string EnableDraggingID = "T13";
        private const string EnableDroppingID = "T14";
        private const string CollapseImageToolTipID = "T15";
        private const string ExpandImageToolTipID = "T16";
        private const string NodeIndentID = "T17";
        private const string CheckBoxModeID = "T18";

        private const string SelectionChangedID = "SelectionChanged";
        private const string CheckBoxSelectionChangedID = "CheckBoxSelectionChanged";
        private const string NodeBoundID = "NodeBound";
        private const string NodeClickID = "NodeClick";
        private const string NodeCollapsedID = "NodeCollapsed";
        private const string TextChangedID = "TextChanged";
        private const string NodeExpandedID = "NodeExpanded";
        private const string NodePopulateID = "NodePopulateID";
        private const string ItemCommandID = "ItemCommand";
        private const string NodeDroppedID = "NodeDropped";


        private DataTreeNodeSettings _nodeSettings;
        private bool _isInsideCallback;
        private bool _initialized;

        private DataTreeAutoPostBackFlags _autoPostBackFlags;

        private ITemplate _dataLoadingTemplate;
	    private TemplateContainer _dataLoadingTemplateContainer;
        private ITemplate _noNodesTemplate;
	    private TemplateContainer _noNodesTemplateContainer;
        private string _callbackNodeAddress;
        private string _callbackType;

        object _controlState;


        /// <summary>
        /// Initializes a new instance of <see cref="WebDataTree"/>.
        /// </summary>
        public WebDataTree()
        {
            NavItemCollection items = this.Nodes;
            this._initialized = true;
        }


        /// <summary>
        /// Creates a new <see cref="HierarchicalUIObject"/>.
        /// </summary>
        /// <returns>The hierarchical item.<br /><br /></returns>
        /// <seealso cref="HierarchicalUIObject"/>
        /// <seealso cref="NavItemCollection"/>
        protected internal override HierarchicalObjectCollection CreateItemsCollection(HierarchicalUIObject item)
        {
            return new DataTreeNodeCollection();
        }

        /// <summary>
        /// Creates a new <see cref="HierarchicalUIObject"/>.
        /// </summary>
        /// <returns>The base hierarchical object.<br /><br /></returns>
        /// <seealso cref="HierarchicalUIObject"/>
        protected internal override HierarchicalUIObject CreateItem()
        {
            return new DataTreeNode();
        }

        internal HierarchicalUIObject CallCreateItem()
        {
            return this.CreateItem();
        }

        protected override RendererBase CreateRenderer()
        {
            return new DataTreeRenderer();
        }

        protected override RunBot CreateRunBot()
        {
            return new DataTreeBot(this);
        }

        protected override DataBindingManager CreateDataBindingManager(WebControl control)
        {
            DataBindingManager result = new DataTreeBindingManager(control);
            return result;
        }

        /// <summary>
        /// Returns the DataTreeBindingManager
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTreeBindingManager DataBindingManager
        {
            get
            {
                return base.DataBindingManager as DataTreeBindingManager;
            }
        }

        protected override void ClearDataItems()
        {
            if (!_isInsideCallback)
            {
                this.Items.Clear();
            }
        }

        protected override DataSourceSelectArguments CreateDataSourceSelectArguments()
        {
            return new DataSourceSelectArguments("");
        }

        /// <summary>
        /// Gets if Initialize was called
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsInitialized
        {
            get
            {
                return this._initialized;
            }
        }

        /// <summary>
        /// Gets and sets the number of levels to populate when nodes are initially first data bound.
        /// A −1 value will populate all levels of all nodes.
        /// </summary>
        [DefaultValue(-1)]
        [LocalizedDescription("LD_DT_P_MaxDataBindDepth")]
        [LocalizedCategory("LC_Data")]
        public int MaxDataBindDepth
        {
            get
            {
                return this.RunBot.GetValue(WebDataTree.MaxDataBindDepthID, -1);
            }
            set
            {
                this.RunBot.SetValue(WebDataTree.MaxDataBindDepthID, value);
            }
        }
        /// <summary>
        /// Gets or sets how many levels of nodes to expand when the user first loads the web page.
        /// </summary>
        [LocalizedDescription("LD_DT_P_InitialExpandDepth")]
        [DefaultValue(-1)]
        [LocalizedCategory("LC_Data")]
        public int InitialExpandDepth
        {
            get
            {
                return this.RunBot.GetValue(WebDataTree.InitialExpandDepthID, -1);
            }
            set
            {
                this.RunBot.SetValue(WebDataTree.InitialExpandDepthID, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum levels of nodes to populate when a node is first created. 
        /// </summary>
        /// <remarks>
        /// <para class="body"><b>Note:</b> This only applies to nodes that are populated in the Designer or programmatically. 
        /// It does't apply when nodes are populated by data source controls. For more details about data binding 
        /// recursion, see the Datasource Co-ordination and Recursive Databinding topic. 
        /// </para></remarks>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_DT_P_InitialDataBindDepth")]
        [DefaultValue(-1)]
        public int InitialDataBindDepth
        {
            get
            {
                return this.RunBot.GetValue(WebDataTree.InitialDataBindDepthID, -1);
            }
            set
            {
                this.RunBot.SetValue(WebDataTree.InitialDataBindDepthID, value);
            }
        }


        /// <summary>
        /// Gets or sets the tooltip to display when hovering over a node's collapse image.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("Collapse {0}")]
        [LocalizedDescription("LD_DT_P_CollapseImageToolTip")]
        public string CollapseImageToolTip
        {
            get
            {
                return this.RunBot.GetValue(WebDataTree.CollapseImageToolTipID, "Collapse {0}");
            }
            set
            {
                this.RunBot.SetValue(WebDataTree.CollapseImageToolTipID, value);
            }
        }

        /// <summary>
        /// Gets or sets the tooltip to display when hovering over a node's expand image.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_P_ExpandImageToolTip")]
        [DefaultValue("Expand {0}")]
        public string ExpandImageToolTip
        {
            get
            {
                return this.RunBot.GetValue(WebDataTree.ExpandImageToolTipID, "Expand {0}");
            }
            set
            {
                this.RunBot.SetValue(WebDataTree.ExpandImageToolTipID, value);
            }
        }

        /// <summary>
        /// Gets or sets whether or not nodes that are populated on demand are populated via a
        /// callback or a full postback
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [DefaultValue(true)]
        [LocalizedDescription("LD_DT_P_EnableAjax")]
        public bool EnableAjax
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.EnableAjax, true);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.EnableAjax, value);
            }
        }

        /// <summary>
        /// Gets or sets whether or not the control displays images to link lines between child and parent nodes.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_P_EnableConnectorLines")]
        public bool EnableConnectorLines
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.EnableConnectorLines, false);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.EnableConnectorLines, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of pixels that a child node is indented from its parent node.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(20)]
        [LocalizedDescription("LD_DT_P_NodeIndent")]
        public int NodeIndent
        {
            get
            {
                return this.RunBot.GetValue(WebDataTree.NodeIndentID, 20);
            }
            set
            {
                this.RunBot.SetValue(WebDataTree.NodeIndentID, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to use word wrapping when node text is larger than the control's width. False causes no wrapping.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [LocalizedDescription("LD_DT_P_EnableWordWrapping")]
        [DefaultValue(false)]
        public bool EnableWordWrapping
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.EnableWordWrapping, false);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.EnableWordWrapping, value);
            }
        }

        /// <summary>
        /// Gets or sets the message displayed while data is being loaded.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        [LocalizedDescription("LD_DT_P_DataLoadingMessage")]
        public string DataLoadingMessage
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.DataLoadingMessage, "");
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.DataLoadingMessage, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ITemplate"/> interface used to create <see cref="TemplateContainer"/> for DataLoadingMessage display.
        /// </summary>
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TemplateContainer(typeof(TemplateContainer))]
        [Bindable(false)]
        [LocalizedDescription("LD_DT_P_DataLoadingMessageTemplate")]
        public virtual ITemplate DataLoadingTemplate
        {
            get
            {
                return this._dataLoadingTemplate;
            }
            set
            {
                this._dataLoadingTemplate = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="TemplateContainer"/> representing the DataLoadingTemplate
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TemplateContainer DataLoadingTemplateContainer
        {
            get
            {
                if (this._dataLoadingTemplateContainer == null)
                {
                    this._dataLoadingTemplateContainer = new TemplateContainer(this);
                }
                return this._dataLoadingTemplateContainer;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataLoadingMessage"/> CSS class.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        [LocalizedDescription("LD_DT_P_DataLoadingMessageCssClass")]
        public string DataLoadingMessageCssClass
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.DataLoadingMessageCssClass, "");
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.DataLoadingMessageCssClass, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ITemplate"/> interface used to create <see cref="TemplateContainer"/> for NoDataLoadingMessage display.
        /// </summary>
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TemplateContainer(typeof(TemplateContainer))]
        [Bindable(false)]
        [LocalizedDescription("LD_DT_P_NoNodesTemplate")]
        public virtual ITemplate NoNodesTemplate
        {
            get
            {
                return this._noNodesTemplate;
            }
            set
            {
                this._noNodesTemplate = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="TemplateContainer"/> representing the NoDataLoadingMessage
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TemplateContainer NoNodesTemplateContainer
        {
            get
            {
                if (this._noNodesTemplateContainer == null)
                {
                    this._noNodesTemplateContainer = new TemplateContainer(this);
                }
                return this._noNodesTemplateContainer;
            }
        }

        /// <summary>
        /// Gets or sets whether or not images are used to display the Expand indicator.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_P_EnableExpandImages")]
        public bool EnableExpandImages
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.EnableExpandImages, true);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.EnableExpandImages, value);
            }
        }

        /// <summary>
        /// Gets or sets whether or not clicking the body of a node expands or collapses the node (or makes it active for nodes with no children).
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        [LocalizedDescription("LD_DT_P_EnableExpandOnClick")]
        public bool EnableExpandOnClick
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.EnableExpandOnClick, false);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.EnableExpandOnClick, value);
            }
        }

        /// <summary>
        /// Toggles hot tracking (when the user hover over a node).
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        [LocalizedDescription("LD_DT_P_EnableHotTracking")]
        public bool EnableHotTracking
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.EnableHotTracking, false);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.EnableHotTracking, value);
            }
        }

        /// <summary>
        /// Gets or sets the node selection type
        /// </summary>
        [LocalizedDescription("LD_DT_P_SelectionType")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(NodeSelectionTypes.None)]
        public NodeSelectionTypes SelectionType
        {
            get
            {
                return (NodeSelectionTypes)this.RunBot.GetValue((int)DataTreeProps.SelectionType, (int)NodeSelectionTypes.None);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.SelectionType, value);
            }
        }

        /// <summary>
        /// Gets or sets the equation used to animate the node expansion behavior.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_P_AnimationEquationType")]
        [DefaultValue(AnimationEquationTypes.None)]
        public AnimationEquationTypes AnimationEquationType
        {
            get
            {
                return (AnimationEquationTypes)this.RunBot.GetValue((int)DataTreeProps.AnimationEquationType, (int)AnimationEquationTypes.None);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.AnimationEquationType, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of milliseconds it takes the animation to expand a node.
        /// </summary>
        [LocalizedDescription("LD_DT_P_AnimationDuration")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(1000)]
        public int AnimationDuration
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.AnimationDuration, 1000);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.AnimationDuration, value);
            }
        }

        private void addSelectedNodes(List<DataTreeNode> list, DataTreeNode dtn)
        {
            if (dtn.Selected)
                list.Add(dtn);
            NavItemCollection children = dtn.Nodes;
            for (int ii = 0; ii < children.Count; ii++)
            {
                this.addSelectedNodes(list, (DataTreeNode)children.GetItem(ii));
            }
        }

        /// <summary>
        /// Gets the list of selected nodes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<DataTreeNode> SelectedNodes
        {
            get
            {
                List<DataTreeNode> list = new List<DataTreeNode>();
                NavItemCollection nodes = this.Items;
                for (int i = 0; i < nodes.Count; i++)
                {
                    DataTreeNode child = (DataTreeNode)nodes.GetItem(i);
                    addSelectedNodes(list, child);
                }
                return list;
            }
        }

        /// <summary>
        /// Clears the list of selected nodes.
        /// </summary>
        public void ClearSelection()
        {
            foreach (DataTreeNode n in this.SelectedNodes)
            {
                n.Selected = false;
            }
        }

        /// <summary>
        /// (Read only) Returns a List of items representing all checked nodes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<DataTreeNode> CheckedNodes
        {
            get
            {
                List<DataTreeNode> list = new List<DataTreeNode>();

                foreach (DataTreeNode n in this.AllNodes)
                {
                    if (n.CheckBox.State == CheckBoxState.Checked)
                        list.Add(n);
                }
                return list;
            }
        }

        /// <summary>
        /// Gets or sets whether to display check boxes in all nodes and how to propagate checking in the tree
        /// hierarchy.
        /// </summary>
        [DefaultValue(CheckBoxMode.Off)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DT_P_CheckBoxMode")]
        public CheckBoxMode CheckBoxMode
        {
            get
            {
                return (CheckBoxMode)this.RunBot.GetValue(WebDataTree.CheckBoxModeID, (object)CheckBoxMode.Off);
            }
            set
            {
                this.RunBot.SetValue(WebDataTree.CheckBoxModeID, value);
            }
        }

        /// <summary>
        /// Gets or sets whether changing the CheckState of a node will impact other nodes
        /// by implicitly changing the CheckState of  related nodes. 
        /// A value of true indicates that automatic checking will occur
        /// a value of false indicates it will not. 
        /// </summary>
        /// <remarks>
        /// When in use, checking a parent node will automatically check all its descendant nodes. 
        /// In this mode, unchecking a node will automatically uncheck any ancestral node and all other descendant nodes. 
        /// When automatic checking is turned off, changing the check state of a node will have no effect on other nodes.
        /// </remarks>
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DT_P_EnableAutoChecking")]
        public bool EnableAutoChecking
        {
            get
            {
                return this.RunBot.GetValue((int)DataTreeProps.EnableAutoChecking, true);
            }
            set
            {
                this.RunBot.SetValue((int)DataTreeProps.EnableAutoChecking, value);
            }
        }

        /// <summary>
        /// Gets or sets the active node.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTreeNode ActiveNode
        {
            get
            {
                string address = this.RunBot.GetValue((int)DataTreeProps.ActiveNodeAddress, (string)null);
                if (address != null)
                    return (DataTreeNode)this.ResolveItem(address);
                return null;
            }
            set
            {
                string s = null;
                if (value != null)
                    s = value.FullAddress;
                this.RunBot.SetValue((int)DataTreeProps.ActiveNodeAddress, s);
            }
        }

        /// <summary>
        /// Gets the object that represents the position and content of the AJAX loading indicator.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DD_P_AjaxIndicator")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AjaxIndicator AjaxIndicator
        {
            get
            {
                return this.RunBot.AjaxIndicator;
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeAjaxIndicator()
        {
            return !this.AjaxIndicator.IsEmpty;
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAjaxIndicator()
        {
            this.AjaxIndicator.Reset();
        }

        /// <summary>
        /// Gets or sets flags that determine whether the DataTree object should 
        /// automatically perform postbacks when certain events occur. 
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_DT_P_AutoPostBackFlags")]
        public DataTreeAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                if (_autoPostBackFlags == null)
                {
                    _autoPostBackFlags = new DataTreeAutoPostBackFlags(this.IsTrackingViewState);
                }
                return _autoPostBackFlags;
            }
            set
            {
                _autoPostBackFlags = value;
            }
        }

        /// <summary>
        /// Gets the settings for the child nodes.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Behavior")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("LD_DT_P_NodeSettings")]
        public DataTreeNodeSettings NodeSettings
        {
            get
            {
                if (this._nodeSettings == null)
                    this._nodeSettings = new DataTreeNodeSettings();
                return this._nodeSettings;
            }
        }
        /// <summary>
        /// Gets the collection of root nodes in the WebDataTree.
        /// </summary>
        [Editor("Infragistics.Web.UI.Design.HierarchicalCollectionTypeEditor," + RuntimeAssemblyInfo.DesignSR, typeof(UITypeEditor))]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DT_P_Nodes")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DataTreeNodeCollection Nodes
        {
            get
            {
                return this.Items as DataTreeNodeCollection;
            }
        }

        /// <summary>
        /// (Read only) Returns an ArrayList of all child nodes, including
        /// the child nodes of already expanded child nodes.
        /// </summary>
        /// <remarks>
        /// To get a list of all child nodes, including the child nodes that have not yet expanded,
        /// use the BuildArrayListOfDescendantItems method.</remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ArrayList AllNodes
        {
            get
            {
                return this.AllItems;
            }
        }

        /// <exclude/>
        protected override void RaisePostDataChangedEvent()
        {
            if (this.EnableAjax && this.IsInsideCallback)
            {
                this.DataBind();
            }
            else if (!this.EnableViewStateInternal || this.RequiresDataBinding)
            {
                this.DataBind();
            }
            this.RunBot.HandleRaisePostDataChangedEvent();
        }

        #region Event Handling

        /// <exclude/>
        protected override bool OnBubbleEvent(object source, EventArgs e)
        {
            CommandEventArgs commandEvent = e as CommandEventArgs;
            if (commandEvent != null)
            {
                DataTreeNode containingNode = null;
                Control container = source as Control;
                container = container.Parent;
                while (container != null)
                {
                    if (container is TemplateContainer)
                    {
                            containingNode = (DataTreeNode)this.ResolveItem(container.ID);
                        if (containingNode == null)
                            break;
                        DataTreeCommandEventArgs args = new DataTreeCommandEventArgs(containingNode, source, commandEvent);
                        this.OnItemCommand(args);
                        return true;
                    }

                    container = container.Parent;
                }
            }
            return false;
        }

        /// <summary>
        /// Triggered with an item is clicked or when a postback occurs within the item template.
        /// </summary>
        [LocalizedCategory("Data")]
        [LocalizedDescription("LD_DT_E_ItemCommand")]
        public event DataTreeCommandEventHandler ItemCommand
        {
            add
            {
                this.Events.AddHandler(WebDataTree.ItemCommandID, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebDataTree.ItemCommandID, value);
            }
        }
        /// <exclude/>
        protected internal virtual void OnItemCommand(DataTreeCommandEventArgs e)
        {
            DataTreeCommandEventHandler handler = this.Events[WebDataTree.ItemCommandID] as DataTreeCommandEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the selection changes.
        /// </summary>
        [LocalizedDescription("LD_DT_E_SelectionChanged")]
        public event DataTreeSelectionEventHandler SelectionChanged
        {
            add
            {
                this.Events.AddHandler(WebDataTree.SelectionChangedID, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebDataTree.SelectionChangedID, value);
            }
        }
        /// <exclude/>
        protected internal virtual void OnSelectionChanged(DataTreeSelectionEventArgs e)
        {
            DataTreeSelectionEventHandler handler = this.Events[WebDataTree.SelectionChangedID] as DataTreeSelectionEventHandler;
            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// Occurs when the CheckState of a node changes.
        /// </summary>
        [LocalizedDescription("LD_DT_E_CheckBoxSelectionChanged")]
        public event DataTreeCheckBoxSelectionEventHandler CheckBoxSelectionChanged
        {
            add
            {
                this.Events.AddHandler(WebDataTree.CheckBoxSelectionChangedID, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebDataTree.CheckBoxSelectionChangedID, value);
            }
        }
        /// <exclude/>
        protected internal virtual void OnCheckBoxSelectionChanged(DataTreeCheckBoxSelectionEventArgs e)
        {
            DataTreeCheckBoxSelectionEventHandler handler = this.Events[WebDataTree.CheckBoxSelectionChangedID] as DataTreeCheckBoxSelectionEventHandler;
            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// Occurs after DataBinding.
        /// </summary>
        [LocalizedCategory("Data")]
        [LocalizedDescription("LD_DT_E_NodeBound")]
        public event DataTreeNodeEventHandler NodeBound
        {
            add
            {
                this.Events.AddHandler(WebDataTree.NodeBoundID, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebDataTree.NodeBoundID, value);
            }
        }
        /// <exclude/>
        protected internal virtual void OnNodeBound(DataTreeNodeEventArgs e)
        {
            DataTreeNodeEventHandler handler = this.Events[WebDataTree.NodeBoundID] as DataTreeNodeEventHandler;
            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// Occurs when a node is clicked.
        /// </summary>
        [LocalizedDescription("LD_DT_E_NodeClick")]
        public event DataTreeNodeClickEventHandler NodeClick
        {
            add
            {
                this.Events.AddHandler(WebDataTree.NodeClickID, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebDataTree.NodeClickID, value);
            }
        }

        /// <exclude/>
        protected internal bool HasNodeClick
        {
            get
            {
                return this.Events[WebDataTree.NodeClickID] != null;
            }
        }

        /// <exclude/>
        protected internal virtual void OnNodeClick(DataTreeNodeClickEventArgs e)
        {
            DataTreeNodeClickEventHandler handler = this.Events[WebDataTree.NodeClickID] as DataTreeNodeClickEventHandler;
            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// Occurs when a node expansion state changes from expanded to collapsed.
        /// </summary>
        [LocalizedDescription("LD_DT_E_NodeCollapsed")]
        public event DataTreeNodeEventHandler NodeCollapsed
        {
            add
            {
                this.Events.AddHandler(WebDataTree.NodeCollapsedID, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebDataTree.NodeCollapsedID, value);
            }
        }
        /// <exclude/>
        protected internal virtual void OnNodeCollapsed(DataTreeNodeEventArgs e)
        {
            DataTreeNodeEventHandler handler = this.Events[WebDataTree.NodeCollapsedID] as DataTreeNodeEventHandler;
            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// Occurs when the DataTreeNode text is changed when in Edit mode
        /// </summary>
        [LocalizedDescription("LD_DT_E_TextChanged")]
        public event DataTreeNodeEventHandler TextChanged
        {
            add
            {
                this.Events.AddHandler(WebDataTree.TextChangedID, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebDataTree.TextChangedID, value);
            }
        }
        /// <exclude/>
        protected internal virtual void OnTextChanged(DataTreeNodeEventArgs e)
        {
            DataTreeNodeEventHandler handler = this.Events[WebDataTree.TextChangedID] as DataTreeNodeEventHandler;
            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// Occurs when a node expansion state changes from collapsed to expanded.
        /// </summary>
        [LocalizedDescription("LD_DT_E_NodeExpanded")]
        public event DataTreeNodeEventHandler NodeExpanded
        {
            add
            {
                this.Events.AddHandler(WebDataTree.NodeExpandedID, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebDataTree.NodeExpandedID, value);
            }
        }
        /// <exclude/>
        protected internal virtual void OnNodeExpanded(DataTreeNodeEventArgs e)
        {
            DataTreeNodeEventHandler handler = this.Events[WebDataTree.NodeExpandedID] as DataTreeNodeEventHandler;
            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// Occurs when a node is expanded.  If the tree implements an Ajax postback, that event 
        /// is triggered on the server when expanding a node.  
        /// The event handler on the server can add child nodes to be processed and returned via Ajax.
        /// </summary>
        [LocalizedDescription("LD_DT_E_NodePopulate")]
        public event DataTreeNodeEventHandler NodePopulate
        {
            add
            {
                this.Events.AddHandler(WebDataTree.NodePopulateID, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebDataTree.NodePopulateID, value);
            }
        }
		/// <exclude/>
        protected internal virtual void OnNodePopulate(DataTreeNodeEventArgs e)
        {
            DataTreeNodeEventHandler handler = this.Events[WebDataTree.NodePopulateID] as DataTreeNodeEventHandler;
            if (handler != null)
                handler(this, e);
        }

        #endregion Event Handling Code

        /// <summary>
        /// Gets a reference to the ClientSideEvents object.
        /// </summary>
        [LocalizedDescription("LD_DT_P_ClientEvents")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Behavior")]
        public virtual DataTreeClientEvents ClientEvents
        {
            get
            {
                return (DataTreeClientEvents)this.GetClientEventsObject();
            }
        }
        /// <exclude/>
        protected override ClientEventsBase CreateClientEvents()
        {
            return new DataTreeClientEvents(this, this.IsTrackingViewState);
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeClientEvents()
        {
            return !this.ClientEvents.IsEmpty;
        }

        /// <summary>
        /// (Read only) Indicates whether Ajax is currently being called.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsInsideCallback
        {
            get
            {
                return this._isInsideCallback;
            }
        }

        protected internal string CallbackNodeAddress
        {
            get
            {
                return this._callbackNodeAddress;
            }
        }

        protected internal string CallbackType
        {
            get
            {
                return this._callbackType;
            }
        }

        internal bool EnableViewStateInternal
        {
            get
            {
                for (Control c = this; c != null; c = c.Parent)
                {
                    if (!c.EnableViewState)
                        return false;
                }
                return true;
            }
        }

        /// <exclude/>
        protected override void CallbackCreated(CallbackObject callbackObject)
        {
            this._isInsideCallback = true;
            if (callbackObject.Context.ContainsKey("type"))
            {
                this._callbackType = (String) callbackObject.Context["type"];
                String address = null;
                DataTreeNode node = null;
                DataTreeNode parent = null;
                switch (this._callbackType)
                {
                    case "populate":
                        {
                            //create a fake node that reads as the parent that returns the right answer for the address
                            //the populate event is going to ask it to add children. That is where we want it to do something
                            //else. Here we want to create a fake node to represent that.
                            this._callbackNodeAddress = (String) callbackObject.Context["parent"];
                            String dataPath = (String) callbackObject.Context["dataPath"];
                            parent = null;
                            if (this.IsTrackingViewState && this.EnableViewStateInternal)
                            {
                                //clear this out because the binding manager expects it to be empty.  it will be recreated in
                                //a higher level container (TemplateContainer/Item) before ItemDataBound is called. this way
                                //the addresses do not get confused
                                parent = (DataTreeNode)this.ResolveItem(this._callbackNodeAddress);
                                //Make sure nodes are resolved now so we don't lose view state when clear the nodes next step
                                String pid = parent.FullAddress;
                                parent.Nodes.Clear();
                            }
                            else
                            {
                                parent = new CallbackParentNode(this);
                            }

                            parent.NavControl = this;
                            

                            // The CallbackParentNode is used to hold all the post data bound properties.
                            // When we create a new parent node here, we need to apply the data path so that
                            // the child nodes inherit this data path
                            parent.DataPath = dataPath;
                            parent.Expanded = true; //default setting
                            this.DataBindingManager.RootWebObject = parent;
                            callbackObject.Context["parentNode"] = parent;
                            this.OnNodePopulate(new DataTreeNodeEventArgs(parent));
                            
                            break;
                        }
                    case "add":
                        if (this.IsBoundUsingDataSourceID || this.DataSource != null)
                            break;
                        this._callbackNodeAddress = (String)callbackObject.Context["parent"];
                        String text = (String)callbackObject.Context["text"];
                        DataTreeNode serverNode = null;
                        if (!String.IsNullOrEmpty(this._callbackNodeAddress))
                        {
                            parent = (DataTreeNode)this.ResolveItem(this._callbackNodeAddress);
                            serverNode = parent.Nodes.Add(text);
                        }
                        else
                            serverNode = this.Nodes.Add(text);

                        //send back information about the added node - including its address
                        callbackObject.Context["serverAdd"] = serverNode;
                        break;
                    case "remove":
                        address = (String) callbackObject.Context["address"];
                        node = (DataTreeNode)this.ResolveItem(address);
                        node.Remove();
                        break;
                    case "dropItem":
                        address = (String) callbackObject.Context["parent"];
                        node = (DataTreeNode)this.ResolveItem(address);
                        address = (String) callbackObject.Context["droppedItem"];
                        DataTreeNode droppedItem = (DataTreeNode)this.ResolveItem(address);
                        break;
                    case "nodeEdited":
                        address = (String) callbackObject.Context["adr"];
                        node = (DataTreeNode)this.ResolveItem(address);
                        DataTreeNodeEventArgs editedArgs = new DataTreeNodeEventArgs(node);
                        this.RunBot.EventList.Add(new Pair(DataTreeNodeProps.NodeEdited, editedArgs));
                        break;
                }
            }
            else if (callbackObject.Context.ContainsKey("eventName"))
            {
                //these are events that we did not trigger on our own. They come from a client side something and we create the event
                //so we delegate it to the runbot (which see's this all through us)
	            String eventName = (String) callbackObject.Context["eventName"];
                switch (eventName)
                {
                    case NodeClickID:
	                    String adr1 = (String) callbackObject.Context["props1"];
                        DataTreeNode n1 = (DataTreeNode)this.ResolveItem(adr1);
                        int button = -1;
                        if (callbackObject.Context.ContainsKey("props2"))
                        {
                            String prop2 = (String) callbackObject.Context["props2"];
                            button = Int32.Parse(prop2);
                        }
                        DataTreeNodeClickEventArgs dtnc = new DataTreeNodeClickEventArgs(n1, button);
                        this.RunBot.EventList.Add(new Pair(DataTreeNodeProps.Clicked, dtnc));
                        break;
                }
            }
        }

        /// <summary>
        /// Renders the child nodes of a node populated on demand and adds them, together with
        /// their client properties, to the callback response.
        /// </summary>
        /// <param name="callbackObject"></param>
        protected virtual void PopulateExpandedNode(CallbackObject callbackObject)
        {
            DataTreeNode parent = (DataTreeNode) callbackObject.Context["parentNode"];
            if (parent == null) return;
            StringWriter nodesString = new StringWriter();
            HtmlTextWriter writer = new HtmlTextWriter(nodesString);

            this.RunBot.InitializeXAttributes();

            DataTreeRenderer renderer = (DataTreeRenderer) this.Renderer;
            renderer.Initialize(writer);

            renderer.DisplayChain = (String) callbackObject.Context["displayChain"];
            this.InstantiateTemplates(parent.Nodes);
            if (this.CheckBoxMode != CheckBoxMode.Off && this.EnableAutoChecking)
            {
                foreach (DataTreeNode n in parent.Nodes)
                    n.CheckState = parent.CheckState;
            }
            renderer.RenderNodes(parent.Nodes, writer);
            callbackObject.ReturnList.Add(nodesString.ToString());
            foreach (DataTreeNode node in parent.Nodes)
            {
                ((IClientState)node).SaveClientProperties();
                String clientProps = ((IClientState)node).GetClientPropertiesArray();
                callbackObject.ReturnList.Add("['" + node.FullAddress + "'," + clientProps + "]");
            }
        }

        protected override void CallbackRender(CallbackObject callbackObject)
        {
            if (this.CallbackType == "populate")
            {
                this.PopulateExpandedNode(callbackObject);
                return;
            }

			// if the item was added or removed ... render the affected item
			if (this.CallbackType == "add" || this.CallbackType == "remove")
            {

                String address = (String)callbackObject.Context["address"];

                int index = address.LastIndexOf(".");
                DataTreeNode parent = null;

                if (index != -1)
                {
                    String parentAddress = address.Substring(0, index);
                    parent = (DataTreeNode)this.ResolveItem(parentAddress);
                }

                // render the affected nodes
                StringWriter nodesString = new StringWriter();
                HtmlTextWriter writer = new HtmlTextWriter(nodesString);

                this.RunBot.InitializeXAttributes();

                DataTreeRenderer renderer = (DataTreeRenderer)this.Renderer;
                renderer.Initialize(writer);

                renderer.DisplayChain = (String)callbackObject.Context["displayChain"];

                

                if (parent != null)
                {
                    this.InstantiateTemplates(parent.Nodes);
                    renderer.RenderNode(parent, writer, true);
                }
                else
                {
                    renderer.RenderContents(writer);
                }

                callbackObject.ReturnList.Add(nodesString.ToString());

                DataTreeNodeCollection renderedNodes = parent != null ? parent.Nodes : this.Nodes;
                foreach (DataTreeNode node in renderedNodes)
                {
                    ((IClientState)node).SaveClientProperties();
                    String clientProps = ((IClientState)node).GetClientPropertiesArray();
                    callbackObject.ReturnList.Add("['" + node.FullAddress + "'," + clientProps + "]");
                }
            }
            else // render the DataTree as it stands to the client because we received some other piece of information from the client
            {
                StringBuilder data = new StringBuilder();
                ((IClientState)this.RunBot).WriteClientState(data);
                callbackObject.ReturnList.Add(data.ToString());
            }
        }



        /// <summary>
        /// Gets the saved control state when a postback is about to occur.
        /// (This is only really relevant to the data tree - which
        /// saves the expanded state of all its nodes to clone them out to the client-side.)
        /// </summary>
        protected internal object ControlState
        {
            get { return this._controlState; }
        }

        protected override void LoadControlState(object savedState)
        {
            this._controlState = savedState;
        }




        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignMode)
            {
                this.ApplyInitialExpandDepth();
            }
            base.Render(writer);
        }

        private void ApplyInitialExpandDepth()
        {
            if (!this.IsDataBound && this.InitialExpandDepth >= 1)
            {
                if (!this.Page.IsPostBack) // otherwise you get overridden by the expanded state from the viewstate
                {
                    int levelToExpand = this.InitialExpandDepth - 1;
                    foreach ( DataTreeNode node in this.AllNodes)
                    {
                        if (node.Level <= levelToExpand)
                        {
                            node.Expanded = true;
                        }
                    }
                }
            }
        }

        protected internal void EnsureActiveVisible(DataTreeNode node)
        {
            if (this.ActiveNode != null)
            {
                // ensure that the active node is visible.
                DataTreeNode parent = this.ActiveNode.ParentNode;
                bool visible = true;
                while (parent != null)
                {
                    if (!parent.Expanded)
                    {
                        visible = false;
                        break;
                    }
                    parent = parent.ParentNode;
                }
                if (!visible)
                {
                    // remove the active node if it isn't available
                    this.ActiveNode = node;
                }
            }
        }


        protected override object SaveControlState()
        {
            // If you swtich to design view, make sure you are reflecting the changes
            // since the expanded states are saved out to control state.
            this.ApplyInitialExpandDepth();

			List<Pair> expansionList;
			String activeAddress = null;

            if (!this.EnableViewStateInternal && this._controlState != null)
            {
                expansionList = (List<Pair>)((Pair)this._controlState).First;
                activeAddress = (String)((Pair)this._controlState).Second;
            }
            else
            {
                expansionList = new List<Pair>();
                _controlState = new Pair(expansionList, activeAddress);
            }

            if (this.IsInsideCallback && this.CallbackType == "populate")
            {
                //saving the state to load up the nodes that are children of the node clicked.
                expansionList.Add( new Pair(CallbackNodeAddress, true));
            }
            else
            {
                foreach (DataTreeNode n in this.AllNodes)
                {
                    if (n.HasChildren)
                    {
                        String adr = n.FullAddress;
                        expansionList.RemoveAll(delegate(Pair p) { return adr.Equals(p.First); });
                        expansionList.Add( new Pair(adr, n.Expanded));
                    }
                }
            }
			return this._controlState;
        }

        /// <exclude/>
        void IPostBackEventHandler.RaisePostBackEvent(string s)
        {
            if (s.StartsWith(WebDataTree.NodeClickID))
            {
                String[] detail = s.Split(':');

                DataTreeNode n1 = (DataTreeNode)this.ResolveItem(detail[1]);
                int button = Int32.Parse(detail[2]);

                DataTreeNodeClickEventArgs dtnc = new DataTreeNodeClickEventArgs(n1, button);
                this.RunBot.EventList.Add(new Pair(DataTreeNodeProps.Clicked, dtnc));

            }
        }

        /// <summary>
        /// Options for user node editing behavior
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DT_P_NodeEditing")]
        public DataTreeNodeEditing NodeEditing
        {
            get
            {
                if (_nodeEditing == null)
                {
                    _nodeEditing = new DataTreeNodeEditing(this);
                }
                return _nodeEditing;
            }
        }
        private DataTreeNodeEditing _nodeEditing;
    }
}
