using System;

namespace Infragistics.Web.UI.NavigationControls
{
    #region QA


    /// <summary>
    /// Defines the selectable options for how end-users can use drag and drop in the WebDataTree.
    /// </summary>
    public enum DragDropMode
    {
        /// <summary>
        /// If dragged to the middle of a node, the source node would be a child of the target node. If dragged between nodes, it becomes a sibling. Defaults to Copy.        
        /// </summary>
        Move = 1,
        /// <summary>
        /// If dragged to the middle of a node, a copy of the source node would be a child of the target node. If dragged between nodes, the copy becomes a sibling.
        /// </summary>
        Copy = 2,
        /// <summary>
        /// The default drag and drop mode is Copy, meaning source nodes are copies of the dropped nodes. If the target node is in the middle of the node, the source node would be a child of this node. If the target node is collapsed and is in the middle of the node, the source node becomes its sibling node. If the target node is at top of the group, the source node is placed before it. If the target node is at bottom of the group, the source node is placed after it.
        /// </summary>
        Default = 3,
    }
	
	    /// <summary>
    /// Allows you to specify if and how multiple nodes can be selected.
    /// </summary>
	public enum NodeSelectionTypes
	{
        /// <summary>
        /// No nodes can be selected.
        /// </summary>
        None = 0,
        /// <summary>
        /// Only one node can be selected at a time, and the interface does not indicate a selected state.
        /// </summary>
        Single = 1,
        /// <summary>
        /// You can select multiple node simultaneously.
        /// </summary>
        Multiple = 2
	}

    /// <summary>
    /// Specifies how end-users can select multiple nodes.
    /// </summary>
    public enum NodeMultipleSelectionType
    {
        /// <summary>
        /// With the Keyboard setting, enables users to select multiple nodes by holding the CTRL or SHIFT keys while clicking.
        /// </summary>
        Keyboard = 0,
        /// <summary>
        /// Displays a check box next to each node so that end-users can click the check boxes to select multiple nodes.
        /// </summary>
        Checkbox = 1,
        /// <summary>
        /// Similar to the Checkbox setting, but allows for tri-state check box so that when you check a parent node it  also checks all the child nodes, and child nodes can have three states.
        /// </summary>
        TriStateCheckbox = 2
    }

    #endregion

    /// <summary>
    /// The three states of a node's Editable setting. Auto is 0, so it is the value a
    /// zero-initialised field holds.
    /// </summary>
    public enum DataTreeNodeEditableProps
    {
        Auto = 0,
        Off = 1,
        On = 2
    }

    /// <summary>
    /// Editing identifiers start at 0, and Count is 4, the number of members.
    /// </summary>
    public enum DataTreeNodeEditingProps
    {
        Enabled = 0,
        EnableOnF2 = 1,
        EnableOnDoubleClick = 2,
        InternalEditorCssClass = 3,
        Count = 4
    }

    /// <summary>
    /// Node property identifiers start at 7 and end with Clicked at 17, so Count is 18.
    /// </summary>
    public enum DataTreeNodeProps
    {
        Expanded = 7,
        NodeEdited = 8,
        Selected = 9,
        Editable = 10,
        CssClass = 11,
        SelectedCssClass = 12,
        ActiveCssClass = 13,
        HoverCssClass = 14,
        DisabledCssClass = 15,
        CheckState = 16,
        Clicked = 17,
        Count = 18,
		Text = 4,   // the node text, posted as property 4 (DataTreeBot.FormatCollectionEvent)
    }

    /// <summary>
    /// Node settings identifiers start at 0, so Count, at 20, equals the number of members.
    /// </summary>
    public enum DataTreeNodeSettingsProps
    {
        CssClass = 0,
        DisabledCssClass = 1,
        ActiveCssClass = 2,
        HoverCssClass = 3,
        ImageUrl = 4,
        LeafNodeImageUrl = 5,
        Target = 6,
        NavigateUrl = 7,
        ParentNodeImageUrl = 8,
        SelectedCssClass = 9,
        SelectedImageUrl = 10,
        SelectedLeafNodeImageUrl = 11,
        SelectedParentNodeImageUrl = 12,
        ImageCssClass = 13,
        AnchorCssClass = 14,
        HolderCssClass = 15,
        GroupCssClass = 16,
        ImageToolTip = 17,
        LeafNodeImageToolTip = 18,
        ParentNodeImageToolTip = 19,
        Count = 20
    }

    /// <summary>
    /// Tree property identifiers start at 1, and Count is 21, one past EnableAutoChecking.
    /// </summary>
    public enum WebDataTreeProps
    {
        CollapsedIndicatorImageUrl = 1,
        DataLoadingMessage = 2,
        EnableAjax = 3,
        EnableConnectorLines = 4,
        Enabled = 5,
        EnableExpandImages = 6,
        EnableExpandOnClick = 7,
        ExpandedIndicatorImageUrl = 8,
        NodeDataMessage = 9,
        EnableDropInsertion = 10,
        DragDropMode = 11,
        NodeSelectionType = 12,
        EnableWordWrapping = 13,
        ActiveNodeAddress = 14,
        DataLoadingMessageCssClass = 15,
        EnableHotTracking = 16,
        AnimationEquationType = 17,
        AnimationDuration = 18,
        ControlFocused = 19,
        EnableAutoChecking = 20,
        Count = 21
    }

    /// <summary>
    /// Style roles for the tree, numbered from 0 so that Count, at 16, is the number of roles.
    /// </summary>
    public enum WebDataTreeRoles
    {
        Control = 0,
        ControlActive = 1,
        ControlDisabled = 2,
        DataLoadingContainer = 3,
        DataLoadingMessage = 4,
        NodeGroup = 5,
        NodeHolder = 6,
        NodeImage = 7,
        Node = 8,
        NodeRoot = 9,
        NodeParent = 10,
        NodeSelected = 11,
        NodeActive = 12,
        NodeHover = 13,
        NodeDisabled = 14,
        InternalNodeEditor = 15,
        Count = 16
    }
}
