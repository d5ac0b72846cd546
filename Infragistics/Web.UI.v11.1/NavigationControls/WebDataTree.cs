using System;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using System.Drawing.Design;
using System.Collections.Generic;
using Infragistics.Shared;
using Infragistics.WebUI.UltraWebTree;
using System.Web;



namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Defines the settings used to enable and customize drag-and-drop operations in a Web DataTree object.
    /// </summary>
    public class DragDropSettings
    {
        #region Constants
        /// <summary>
        /// Each ID is the key under which the owning WebDataTree's RunBot stores a setting. These
        /// keys must stay unique across everything that shares that store, and must not change once
        /// values have been stored under them. The T and D prefixes are used as they stand.
        /// </summary>
        private const string AllowDropID = "T14";
        private const string EnableDragDropID = "T13";
        private const string EnableExpandOnDropID = "D01";
        private const string ExpandDelayID = "D02";
        private const string DragMarkupCssClassID = "D03";
        private const string DropTargetCssClassID = "D04";
        #endregion //Constants


        #region Fields
        private DropIndicator _dropIndicator;
        private WebDataTree _control;
        #endregion //Fields


        #region Ctor
        /// <summary>
        /// Constructs the default drag-drop settings for the WebDataTree.
        /// </summary>
        /// <param name="control">Associated WebDataTree.</param>
        public DragDropSettings(WebDataTree control)
        {
            // This class holds no values of its own. Every property reads from and writes to the
            // control's RunBot, so this reference must not be null before any property is touched.
            this._control = control;

            // The indicator is created with the same control, so its values are stored alongside
            // these settings. It is created once and never replaced, because the DropIndicator
            // property is read-only.
            _dropIndicator = new DropIndicator(control);
        }

        #endregion //Ctor


        #region Public Properties

        /// <summary>
        /// When set to true, allows nodes to be dragged to new locations.
        /// </summary>
        /// <remarks>When set to false, drag-and-drop operations are disabled.</remarks>
        [System.ComponentModel.DefaultValue(false)]
        [LocalizedCategory("LC_Behavior"), System.ComponentModel.NotifyParentProperty(true),System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute),LocalizedDescription("LD_DT_P_EnableDragDrop")]
        public bool EnableDragDrop
        {
            get
            {
                // Drag-and-drop stays off unless something has been stored under this key, which
                // matches DefaultValue(false).
                return _control.RunBot.GetValue(EnableDragDropID, false);
            }
            set
            {
                _control.RunBot.SetValue(EnableDragDropID, value);
            }
        }

        /// <summary>
        /// When set to true, enables other nodes to be dropped on this tree.
        /// </summary>
        /// <remarks>When set to false, no nodes may be dropped on the tree.</remarks>
        [System.ComponentModel.DefaultValue(false)]
        [LocalizedCategory("LC_Behavior"), System.ComponentModel.NotifyParentProperty(true),System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute),LocalizedDescription("LD_DT_P_AllowDrop")]
        public bool AllowDrop
        {
            get
            {
                // Dropping is off by default. This setting is independent of EnableDragDrop, so a
                // tree can accept drops without allowing its own nodes to be dragged.
                return _control.RunBot.GetValue(AllowDropID, false);
            }
            set
            {
                _control.RunBot.SetValue(AllowDropID, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether drag-drop operations offer sibling insertion semantics instead of parent insertion.
        /// </summary>
        /// <remarks>When set to true, drag-drop operations are insertion-based, when set to false, drag-drop operations insert target (dragged) nodes on the node beneath the mouse pointer.</remarks>
        [System.ComponentModel.DefaultValue(true)]
        [LocalizedCategory("LC_Behavior"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_P_EnableDropInsertion")]
        public bool EnableDropInsertion
        {
            get
            {
                // This property keys its stored value by the integer 10 rather than by one of the
                // string constants above, so it lives under a different kind of key than its
                // siblings. Keep the key unchanged, or values already stored for it will no longer
                // be read back.
                return _control.RunBot.GetValue(10, true);
            }
            set
            {
                _control.RunBot.SetValue(10, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether nodes are expanded during drag-drop operations when they contain (collapsed) child nodes.
        /// </summary>
        /// <value>
        /// 	<c>true</c> to expand; otherwise, <c>false</c>.
        /// </value>
        [System.ComponentModel.DefaultValue(true)]
        [LocalizedCategory("LC_Behavior"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_P_EnableExpandOnDrop")]
        public bool EnableExpandOnDrop
        {
            get
            {
                // Defaults to true, consistent with DefaultValue(true) and the check in IsEmpty.
                return _control.RunBot.GetValue(EnableExpandOnDropID, true);
            }
            set
            {
                _control.RunBot.SetValue(EnableExpandOnDropID, value);
            }
        }

        /// <summary>
        /// Gets or sets the drag drop mode.
        /// </summary>
        /// <value>The drag drop mode.</value>
        [System.ComponentModel.DefaultValue(DragDropMode.Default)]
        [LocalizedCategory("LC_Behavior"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_P_DragMode")]
        public DragDropMode DragDropMode
        {
            get
            {
                // The stored value is cast back to DragDropMode, so whatever is held under key 11
                // must be a DragDropMode or something that converts to it. Key 11 is an integer
                // like the one used by EnableDropInsertion, not one of the string constants.
                return (DragDropMode)_control.RunBot.GetValue(11, DragDropMode.Default);
            }
            set
            {
                _control.RunBot.SetValue(11,  value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class applied to a node during drag-and-drop operations.
        /// </summary>
        /// <value>The name of the CSS class that provides style information for a node being dragged. The default value is string.Empty.</value>
        /// <remarks>
        /// <para class="body">You can use the <see cref="DragMarkupCssClass"/> property
        /// to differentiate the style of a node being dragged from other nodes.
        /// </para>
        /// </remarks>
        [System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_DDS_P_DragMarkupCssClass")]
        public string DragMarkupCssClass
        {
            get
            {
                // An empty string is both the fallback and the value that IsEmpty treats as
                // default; setting the property to "" is therefore the same as leaving it unset.
                return _control.RunBot.GetValue(DragMarkupCssClassID, "");
            }
            set
            {
                _control.RunBot.SetValue(DragMarkupCssClassID, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class that represents the drop target during drop operations.
        /// </summary>
        /// <value>The name of the CSS class that provides style information for the drop target during a drag-drop operation. The default value is string.Empty.</value>
        [System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_DDS_P_DropTargetCssClass")]
        public string DropTargetCssClass
        {
            get
            {
                // Same convention as DragMarkupCssClass: "" counts as unset in IsEmpty.
                return _control.RunBot.GetValue(DropTargetCssClassID, "");
            }
            set
            {
                _control.RunBot.SetValue(DropTargetCssClassID, value);
            }
        }

        /// <summary>
        /// The delay time, in milliseconds, before node expansion automatically starts
        /// after the node has been hovered over during a drag and drop operation.
        /// </summary>
        [System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(1000)]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_DDS_P_ExpandDelay")]
        public int ExpandDelay
        {
            get
            {
                // The fallback of 1000 ms has to agree with DefaultValue(1000) on this property
                // and with the check in IsEmpty. Nothing here limits the range, so zero or
                // negative values are stored as given.
                return _control.RunBot.GetValue(ExpandDelayID, 1000);
            }
            set
            {
                _control.RunBot.SetValue(ExpandDelayID, value);
            }
        }

        /// <summary>
        /// Gets the drop indicator.
        /// </summary>
        /// <value>The drop indicator.</value>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Behavior"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), LocalizedDescription("LD_DT_P_DropIndicator")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public DropIndicator DropIndicator
        {
            get
            {
                return this._dropIndicator;
            }
        }

        #endregion // Public Properties


        #region Private/Internal Properties
        /// <summary>
        /// Gets a value indicating whether this <see cref="DragDropSettings"/> instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        [System.ComponentModel.Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Every clause here must match the default returned by the matching getter; if a
                // default changes in one place and not the other, IsEmpty stops reporting an
                // untouched instance as empty and ToString reports data for it. A single
                // non-default value (for example ExpandDelay set to 500) makes the whole instance
                // non-empty.
                return !this.EnableDragDrop && !this.AllowDrop && this.EnableDropInsertion && this.EnableExpandOnDrop &&
                    this.DragDropMode == DragDropMode.Default && this.DragMarkupCssClass == string.Empty && this.DropTargetCssClass == string.Empty &&
                    this.ExpandDelay == 1000 && this.DropIndicator.IsEmpty;
            }
        }

        #endregion // Private/Internal Properties

        #region Public Methods
        /// <summary>
        /// If no properties have been modified, returns an empty string. 
        /// If any properties have been modified, returns a localized string to indicate the object 
        /// has been modified and will be serialized.
        /// </summary>
        /// <returns>A string that indicates whether any property of the object has been modified</returns>
        public override string ToString()
        {
            // Returns "" for an untouched instance, so designers show no summary for settings that
            // keep all their defaults.
            if (this.IsEmpty)
            {
                return string.Empty;
            }
            else
            {
                // Any non-default value yields the localized "has data" text. The property grid
                // displays this text for the object, while an untouched object shows nothing.
                return SR.GetString("LD_HasData");
            }
        }
        #endregion // Public Methods
    }
}
namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Defines settings that determine the appearance of a drop indicator used during a drag-and-drop operation in a Web DataTree control.
    /// </summary>
    /// <remarks>
    /// <para class="body">A drop indicator is an interface element that signifies the drop location during a drag-and-drop operation.
    /// For example, the drop indicator might be a horizontal line segment indicating that a drop operation will result in a node being inserted between two nodes,
    /// a small node image plus an informational tool-tip, or an arbitrary set of pixels highlighted to represent the drop location in a user-visible way.
    /// </para>
    /// </remarks>
    public class DropIndicator
    {
        #region Constants

        /// <summary>
        /// These keys share the owning control's RunBot with DragDropSettings. The DI prefix keeps
        /// them apart from the T and D keys used there; two properties sharing a key would
        /// overwrite each other.
        /// </summary>
        private const string VisibleID = "DI01";
        private const string InsertBeforeTextFormatStringID = "DI02";
        private const string InsertAfterTextFormatStringID = "DI03";
        private const string InsertBetweenTextFormatStringID = "DI04";
        private const string MoveToTextFormatStringID = "DI05";
        private const string CopyToTextFormatStringID = "DI06";
        private const string CssClassID = "DI07";

        #endregion //Constants


        #region Private Members

        private WebDataTree _control;

        #endregion //Private Members


        #region Ctor
        /// <summary>
        /// A collection of DropIndicator properties.
        /// </summary>
        /// <param name="control">Associated WebDataTree.</param>
        public DropIndicator(WebDataTree control)
        {
            this._control = control;
        }
        #endregion // Ctor


        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether the drop indicator is visible during drag-drop operations.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        [System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(true)]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), LocalizedDescription("LD_DT_DDS_P_ShowDropIndicator")]
        public bool Visible
        {
            get
            {
                // Visible defaults to true. IsEmpty requires it to be true, so hiding the
                // indicator alone is enough to mark the settings as modified.
                return this._control.RunBot.GetValue(VisibleID, true);
            }
            set
            {
                this._control.RunBot.SetValue(VisibleID, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class applied to the drop indicator during a drag-and-drop operation.
        /// </summary>
        /// <value>The name of the CSS class that provides style information for the drop indicator. The default value is string.Empty.</value>
        /// <remarks>
        /// <para class="body">You can use the <see cref="CssClass"/> property
        /// to modify the style of the drop indicator.
        /// </para>
        /// </remarks>
        [System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_DDS_P_DropIndicatorCssClass")]
        public string CssClass
        {
            get
            {
                return this._control.RunBot.GetValue(CssClassID, "");
            }
            set
            {
                this._control.RunBot.SetValue(CssClassID, value);
            }
        }

        /// <summary>
        /// Gets or sets the format string to use for displaying the drop indicator text that indicates a drop will result in a node being inserted before the target node.
        /// </summary>
        [System.ComponentModel.Browsable(true), LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorInsertBeforeTextFormatString")]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_DI_D_InsertBeforeTextFormatString")]
        public string InsertBeforeTextFormatString
        {
            get
            {
                // When nothing is stored, the localized resource text is returned, so the default
                // follows the current resource culture rather than being a fixed literal.
                // LocalizedDefaultValue names the same resource key so that the designer treats
                // that text as default.
                return this._control.RunBot.GetValue(InsertBeforeTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorInsertBeforeTextFormatString"));
            }
            set
            {
                this._control.RunBot.SetValue(InsertBeforeTextFormatStringID, value);
            }
        }

        /// <summary>
        /// Gets or sets the format string to use for displaying the drop indicator text that indicates a drop will result in a node being inserted after the target node.
        /// </summary>
        [System.ComponentModel.Browsable(true), LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorInsertAfterTextFormatString")]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_DI_D_InsertAfterTextFormatString")]
        public string InsertAfterTextFormatString
        {
            get
            {
                return this._control.RunBot.GetValue(InsertAfterTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorInsertAfterTextFormatString"));
            }
            set
            {
                this._control.RunBot.SetValue(InsertAfterTextFormatStringID, value);
            }
        }

        /// <summary>
        /// Gets or sets the format string to use for displaying the drop indicator text that indicates a drop will result in a node being inserted between two nodes.
        /// </summary>
        [System.ComponentModel.Browsable(true), LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorInsertBetweenTextFormatString")]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_DI_D_InsertBetweenTextFormatString")]
        public string InsertBetweenTextFormatString
        {
            get
            {
                return this._control.RunBot.GetValue(InsertBetweenTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorInsertBetweenTextFormatString"));
            }
            set
            {
                this._control.RunBot.SetValue(InsertBetweenTextFormatStringID, value);
            }
        }

        /// <summary>
        /// Gets or sets the format string to use for displaying the drop indicator text that indicates a drop will result a modification in a node's position.
        /// </summary>
        [System.ComponentModel.Browsable(true), LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorMoveToTextFormatString")]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_DI_D_MoveToTextFormatString")]
        public string MoveToTextFormatString
        {
            get
            {
                return this._control.RunBot.GetValue(MoveToTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorMoveToTextFormatString"));
            }
            set
            {
                this._control.RunBot.SetValue(MoveToTextFormatStringID, value);
            }
        }

        /// <summary>
        /// Gets or sets the format string to use for displaying the drop indicator text that indicates a drop will result a copy operation.
        /// </summary>
        [System.ComponentModel.Browsable(true), LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorCopyToTextFormatString")]
        [LocalizedCategory("LC_Appearance"), System.ComponentModel.NotifyParentProperty(true), System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute), LocalizedDescription("LD_DT_DI_D_CopyToTextFormatString")]
        public string CopyToTextFormatString
        {
            get
            {
                return this._control.RunBot.GetValue(CopyToTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorCopyToTextFormatString"));
            }
            set
            {
                this._control.RunBot.SetValue(CopyToTextFormatStringID, value);
            }
        }
        #endregion // Public Properties


        #region Private/Internal Properties
        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        [System.ComponentModel.Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Each format string is compared with the same resource lookup that its getter
                // uses as a fallback, so an unset value counts as default under whatever culture
                // SR resolves to at the time of the check. A value set explicitly to text equal to
                // that resource also counts as default.
                return this.Visible && this.CssClass == string.Empty &&
                       this.InsertBeforeTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorInsertBeforeTextFormatString") &&
                       this.InsertAfterTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorInsertAfterTextFormatString") &&
                       this.InsertBetweenTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorInsertBetweenTextFormatString") &&
                       this.MoveToTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorMoveToTextFormatString") &&
                       this.CopyToTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorCopyToTextFormatString");
            }
        }
        #endregion // Private/Internal Properties


        #region Public Methods
        /// <summary>
        /// If no properties have been modified, returns an empty string. 
        /// If any properties have been modified, returns a localized string to indicate the object 
        /// has been modified and will be serialized.
        /// </summary>
        /// <returns>A string that indicates whether any property of the object has been modified</returns>
        public override string ToString()
        {
            // Mirrors DragDropSettings.ToString: "" when every value is at its default, otherwise
            // the localized "has data" text.
            if (this.IsEmpty)
            {
                return string.Empty;
            }
            else
            {
                return SR.GetString("LD_HasData");
            }
        }
        #endregion // Public Methods
    }
}
namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Provides a DataTreeNode as an event argument for event handlers of the WebDataTree
    /// </summary>
    public class DataTreeNodeEventArgs : System.EventArgs
    {

        private DataTreeNode _node;


        /// <summary>
        /// Constructs WebDataTree's EventArgs for DataTreeNode events
        /// </summary>
        /// <param name="node">The node associated with the event.</param>
        public DataTreeNodeEventArgs(DataTreeNode node)
        {
            _node = node;
        }


        /// <summary>
        /// Gets the DataTreeNode
        /// </summary>
        public DataTreeNode Node
        {
            get { return _node; }
        }
    }

    /// <summary>
    /// Provides mouse button information as an event argument for the Click, DoubleClick, as well as other WebDataTree events.
    /// </summary>
    public class DataTreeNodeClickEventArgs : DataTreeNodeEventArgs
    {
        /// <summary>
        /// Defaults to -1 to mean no button information is available; the constructor always
        /// overwrites it, so -1 remains only if a caller passes -1.
        /// </summary>
        private int _button = -1;

        /// <summary>
        /// Constructs WebDataTree's EventArgs for DataTreeNode Click and DoubleClick events.
        /// </summary>
        /// <param name="node">Node being clicked.</param>
        /// <param name="button">Mouse button that was used to invoke the click.</param>
        public DataTreeNodeClickEventArgs(DataTreeNode node, int button) : base(node)
        {
            _button = button;
        }

        /// <summary>
        /// Gets the Button information associated with the event. Contains -1 when no information is available.
        /// </summary>
        public int Button
        {
            get { return _button; }
        }
    }

    /// <summary>
    /// Defines the event arguments used when a selection change event occurs.
    /// </summary>
    public class DataTreeSelectionEventArgs : System.EventArgs
    {
        /// <summary>
        /// These fields are internal so that code in the same assembly can fill or replace the
        /// lists; the public properties expose the same list instances rather than copies.
        /// </summary>
        internal System.Collections.Generic.List<DataTreeNode> _oldSelectedNodes = null;
        internal System.Collections.Generic.List<DataTreeNode> _newSelectedNodes = null;

        /// <summary>
        /// Creates a new instance of the DataTreeSelectionEventArgs class.
        /// </summary>
        public DataTreeSelectionEventArgs()
        {
            // Both lists are created here, so handlers can add to or enumerate them without a null
            // check. They start out empty until the code raising the event fills them.
            this._oldSelectedNodes = new System.Collections.Generic.List<DataTreeNode>();
            this._newSelectedNodes = new System.Collections.Generic.List<DataTreeNode>();
        }

        /// <summary>
        /// Gets the nodes that were unselected when the selection changed.
        /// </summary>
        public System.Collections.Generic.List<DataTreeNode> OldSelectedNodes
        {
            get { return this._oldSelectedNodes; }
        }

        /// <summary>
        /// Gets the nodes that are selected after the selection changed event occurs.
        /// </summary>
        public System.Collections.Generic.List<DataTreeNode> NewSelectedNodes
        {
            get { return this._newSelectedNodes; }
        }
    }

    /// <summary>
    /// Defines the event arguments used when a checkbox event occurs.
    /// </summary>
    public class DataTreeCheckBoxSelectionEventArgs : System.EventArgs
    {
        /// <summary>
        /// Internal so that code raising the event can fill or replace these lists; the getters
        /// below return the same instances.
        /// </summary>
        internal System.Collections.Generic.List<DataTreeNode> _oldCheckedNodes = null;
        internal System.Collections.Generic.List<DataTreeNode> _newCheckedNodes = null;

        /// <summary>
        /// Creates a new instance of the DataTreeCheckBoxSelectionEventArgs class.
        /// </summary>
        public DataTreeCheckBoxSelectionEventArgs()
        {
            // As with the selection arguments, both lists start out empty and non-null.
            this._oldCheckedNodes = new System.Collections.Generic.List<DataTreeNode>();
            this._newCheckedNodes = new System.Collections.Generic.List<DataTreeNode>();
        }

        /// <summary>
        /// Gets the nodes that were checked when the checkbox event fired.
        /// </summary>
        public System.Collections.Generic.List<DataTreeNode> OldCheckedNodes
        {
            get { return this._oldCheckedNodes; }
        }

        /// <summary>
        /// Gets the nodes that will be checked after the checkbox event has fired.
        /// </summary>
        public System.Collections.Generic.List<DataTreeNode> NewCheckedNodes
        {
            get { return this._newCheckedNodes; }
        }
    }

    /// <summary>
    /// Defines the event arguments passed to the event handler for the NodeDropped event of a WebDataTree.
    /// </summary>
    public class DataTreeNodeDroppedEventArgs : System.EventArgs
    {
        private WebDataTree _sourceTree;
        private System.Collections.Generic.List<DataTreeNode> _sourceNodes;
        private DataTreeNode _destNode;
        private DragDropEffect _dragDropEffect;
        private DragDropPoint _dropPoint;

        /// <summary>
        /// Constructs DataTreeNodeDroppedEventArgs with all properties set.
        /// </summary>
        public DataTreeNodeDroppedEventArgs( WebDataTree sourceTree, System.Collections.Generic.List<DataTreeNode> sourceNodes, DataTreeNode destNode, DragDropEffect dragDropEffect, DragDropPoint dropPoint )
        {
            _sourceTree = sourceTree;
            _sourceNodes = sourceNodes;
            _destNode = destNode;
            _dragDropEffect = dragDropEffect;
            _dropPoint = dropPoint;
        }


        /// <summary>
        /// Identifies the WebDataTree from which source nodes originate.
        /// </summary>
        /// <remarks>
        /// The WebDataTree identified by the SourceTree property may be the same instance as the WebDataTree to which the WebDataTreeNodeEventArgs belong.
        /// In other words, drag and drop operations inside a single WebDataTree instance set the SourceTree and the sender objects equal to each other.
        /// </remarks>
        public WebDataTree SourceTree
        {
            get { return _sourceTree; }
        }

        /// <summary>
        /// Gets the collection of nodes being dragged.
        /// </summary>
        public System.Collections.Generic.List<DataTreeNode> SourceNodes
        {
            get { return _sourceNodes; }
        }

        /// <summary>
        /// Gets the node under which the operation will occur.
        /// </summary>
        public DataTreeNode DestNode
        {
            get { return _destNode; }
        }

        /// <summary>
        /// Gets a value that describes the type of operation requested when the drag-drop operation completes.
        /// </summary>
        public DragDropEffect DragDropEffect
        {
            get { return _dragDropEffect; }
        }

        /// <summary>
        /// Gets a value that describes where a drop operation will occur when the drag-drop operation completes.
        /// </summary>
        public DragDropPoint DragDropPoint
        {
            get { return _dropPoint; }
        }
    }

    /// <summary>
    /// Represents configuration values to be passed as arguments to an event-handler responding to a CommandEvent under a DataTreeNode's object scope. 
    /// </summary>
    public class DataTreeCommandEventArgs : System.Web.UI.WebControls.CommandEventArgs
    {
        private object commandSource;
        private DataTreeNode node;

        /// <summary>
        /// Creates a DataTreeCommandEventArgs object that copies information from the original CommandEventArgs.
        /// </summary>
        /// <param name="node">The node associated with the command.</param>
        /// <param name="commandSource">The object that invoked the command.</param>
        /// <param name="originalArgs">The original command event arguments.</param>
        public DataTreeCommandEventArgs(DataTreeNode node, Object commandSource, System.Web.UI.WebControls.CommandEventArgs originalArgs)
            : base(originalArgs)
        {
            this.node = node;
            this.commandSource = commandSource;
        }

        /// <summary>
        /// Gets the command invocation source object.
        /// </summary>
        public object CommandSource
        {
            get { return this.commandSource; }
        }

        /// <summary>
        /// Gets the node
        /// </summary>
        public DataTreeNode Node
        {
            get { return this.node; }
        }
    }

    /// <summary>
    /// Defines the event data that is passed to any WebDataTree event that involves a range or compendium of nodes.
    /// </summary>
    public class DataTreeNodeRangeEventArgs : System.EventArgs
    {
        private DataTreeNodeCollection _nodes;

        /// <summary>
        /// Constructs a DataTreeNodeRangeEventArgs from the given range.
        /// </summary>
        /// <param name="nodes">The nodes in the range.</param>
        public DataTreeNodeRangeEventArgs(DataTreeNodeCollection nodes)
            : base()
        {
            _nodes = nodes;
        }

        /// <summary>
        /// Gets the DataTreeNodeCollection collection of nodes
        /// </summary>
        public DataTreeNodeCollection Nodes
        {
            get { return _nodes; }
        }
    }
}
#if OTHER_COPY // ImageManager is built from Infragistics/Web.UI.v9.2/DataTreeRenderer.cs
namespace Infragistics.Web.UI
{
    /// <summary>
    /// Image Manager
    /// </summary>
    public class ImageManager
    {
        private string[] _imageList = null;
        private string _baseDirectory = null;
        private IList<string> _auxImages;

        /// <summary>
        /// Instantiates and initializes an instance of the ImageManger class
        /// </summary>
        /// <param name="baseDirectory">Directory where the drawing images are located</param>
        /// <param name="imageList">List of image file names</param>
        /// <param name="auxImages">List of auxiliary image file names</param>
        public ImageManager(string baseDirectory, string[] imageList, IList<string> auxImages)
        {
            _baseDirectory = baseDirectory;
            _imageList = imageList;
            _auxImages = auxImages;
        }

        /// <summary>
        /// Gets the image file name at the specified index.
        /// </summary>
        public string this[int index]
        {
            get
            {
                // Passes straight through to the array, so an index outside 0 to Length-1 throws
                // IndexOutOfRangeException.
                return _imageList[index];
            }
        }

        /// <summary>
        /// Renders the images.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="clientID">The client ID.</param>
        public void RenderImages(HtmlTextWriter writer, string clientID)
        {
            // The div id is the client ID plus "_Images", so that script on the page can find this
            // block; renaming the suffix breaks that lookup.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, clientID + "_Images");
            // display:none keeps the images out of the layout while still letting the browser
            // fetch them.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            foreach (string img in _imageList)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, _baseDirectory + img);
                // An empty alt attribute marks each image as decorative for accessibility tools.
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);

                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();

                // Write a new line so the markup looks a little prettier.
                writer.Write(writer.NewLine);
            }
            // This closes the first div before the auxiliary block starts, so the two divs are
            // siblings, not nested.
            writer.RenderEndTag();

            // The auxiliary div is written only when there is at least one auxiliary image, so
            // "_AuxImages" may be absent from the page and client code cannot rely on it existing.
            if (this._auxImages != null && this._auxImages.Count > 0)
            {
                // The id uses the "_AuxImages" suffix so it stays distinct from the main "_Images"
                // div.
                writer.AddAttribute(HtmlTextWriterAttribute.Id, clientID + "_AuxImages");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);

                foreach (string auxImg in _auxImages)
                {
                    // Uses the same baseDirectory prefix as the main images, so auxiliary files
                    // must be in the same directory.
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, _baseDirectory + auxImg);
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);

                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();

                    // Write a new line so the markup looks a little prettier.
                    writer.Write(writer.NewLine);
                }
                writer.RenderEndTag();
            }
        }
    }
}
#endif
