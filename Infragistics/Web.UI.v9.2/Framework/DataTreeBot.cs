/*
 * Connects a WebDataTree to its client-side script object and carries node state across postbacks.
 * On render it registers the tree's scripts, names the client type, and writes client-only
 * properties: CSS classes (with style fallbacks), tooltips, checkbox mode and image URLs. On
 * postback it keeps the raw event argument and loads posted node state. It then snapshots the
 * selected and checked nodes and turns changed node properties into event-argument entries queued
 * in EventList. RaisePostDataChangedEvent later fires the matching tree events in queue order,
 * using the snapshots as the "old" lists, while ApplyControlState restores each node's expanded
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web;
using System.Linq;
using System.Text;
using System.Collections.Specialized;
using Infragistics.Web.UI;
using Infragistics.Web.UI.NavigationControls;


namespace Infragistics.Web.UI.Framework
{
internal class DataTreeBot : NavBot
{

  /// <summary>
  /// Owning tree; every method below works through this field.
  /// </summary>
  WebDataTree _dataTree;
  /// <summary>
  /// Selected nodes as they were right after posted node state was loaded;
  /// RaisePostDataChangedEvent reports them as the previous selection.
  /// </summary>
  private List<DataTreeNode> _oldSelectedNodes;
  /// <summary>
  /// Checked-node counterpart of _oldSelectedNodes, reported as the previous checked set.
  /// </summary>
  private List<DataTreeNode> _oldCheckedNodes;
  /// <summary>
  /// Raw __EVENTARGUMENT of the current postback, read by the Selection case of
  /// FormatCollectionEvent to detect node clicks.
  /// </summary>
  private string PostArguments;

  /// <summary>
  /// Initializes a new instance of the <see cref="DataTreeBot"/> class.
  /// </summary>
  /// <param name="iControlMain">The i control main.</param>
 	public DataTreeBot( IControlMain iControlMain ) : base( iControlMain )
	{
		// The owner must be a WebDataTree: `as` leaves the field null otherwise, and most members
		// here dereference it.
		_dataTree = iControlMain as WebDataTree;
	}
	#region Members

	#region Internal Property: DataTree


	private WebDataTree DataTree
	{
		get { return _dataTree; }
	}


	#endregion Internal Property: DataTree

	#endregion Members


	#region Methods

	#region Internal
	#region PopulateScriptDescriptor
	/// <summary>
	/// Creates client object
	/// </summary>
	/// <param name="descriptor"></param>
	protected internal override void PopulateScriptDescriptor( ScriptBehaviorDescriptor descriptor )
	{
		// Name and Type are assigned after the base call, so they replace anything the base put
		// there.
		base.PopulateScriptDescriptor( descriptor );

		descriptor.Name = Control.ID;
		descriptor.Type = "Infragistics.Web.UI.WebDataTree";
	}



	#endregion PopulateScriptDescriptor

	#region RegisterScripts
	protected override void RegisterScripts( List<ScriptReference> scriptReferences )
	{
		base.RegisterScripts( scriptReferences );

		// The tree and node scripts come from the tree's own assembly; the animation and drag-drop
		// scripts come from the framework assembly that holds ControlMain.
		string treeAssembly = typeof( WebDataTree ).Assembly.FullName;

		ScriptReference reference = new ScriptReference();
		reference.Assembly = typeof( ControlMain ).Assembly.FullName;
		// Each resource name is picked by FrameworkAssemblyRef.IsDebug between two builds of the
		// same script; the four references follow the base's entries in the order animation, tree,
		// node, drag-drop.
		reference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.SharedScripts.igAnimation.js" : "Infragistics.Web.UI.SharedScripts_obf.igAnimation.js";
		scriptReferences.Add( reference );

		reference = new ScriptReference();
		reference.Assembly = treeAssembly;
		reference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.NavigationControls.WebDataTree.js.igWebDataTree.js" : "Infragistics.Web.UI.NavigationControls.WebDataTree.js_obf.igWebDataTree.js";
		scriptReferences.Add( reference );

		reference = new ScriptReference();
		reference.Assembly = treeAssembly;
		reference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.NavigationControls.WebDataTree.js.igWebDataTreeNode.js" : "Infragistics.Web.UI.NavigationControls.WebDataTree.js_obf.igWebDataTreeNode.js";
		scriptReferences.Add( reference );

		reference = new ScriptReference();
		reference.Assembly = typeof( ControlMain ).Assembly.FullName;
		reference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.SharedScripts.igDragDrop.js" : "Infragistics.Web.UI.SharedScripts_obf.igDragDrop.js";
		scriptReferences.Add( reference );
	}
	#endregion RegisterScripts
	#endregion Internal

	#region Protected


#region ProcessUIState

  protected internal void WriteClientProperties( StringBuilder builder )
	{
    base.WriteClientProperties( builder );
	}

#region SaveRestore


	#region Save
	protected override void SaveClientCollections( ArrayList collectionList )
	{
		base.SaveClientCollections( collectionList );
		// The full node list is appended after whatever collections the base saved.
		ArrayList nodes = _dataTree.AllNodes;
		collectionList.Add( nodes );
	}
	#endregion Save

	#region Load
	protected override void LoadClientCollections( object[] data )
	{
		// data[0] is expected to map node keys to per-node property arrays; keys that ResolveItem
		// cannot match to a node are skipped.
		Dictionary<string, object> nodesState = data[ 0 ] as Dictionary<string, object>;
		foreach ( KeyValuePair<string, object> kvp in nodesState )
		{
			DataTreeNode node = ( DataTreeNode )ResolveItem( kvp.Key );
			if ( node != null )
			{
				node.CallLoadClientProperties( kvp.Value as object[] );
			}
		}

    // Taken after posted node properties are applied; later changes made in FormatCollectionEvent
    // show up only in the current SelectedNodes and CheckedNodes, not in these snapshots.
    _oldSelectedNodes = _dataTree.SelectedNodes;
    _oldCheckedNodes = _dataTree.CheckedNodes;
	}
	#endregion Load

	#region Save Restore Optional

	protected override void SaveClientObjects( ArrayList propertyObjectList )
	{
    // NodeSettings and NodeEditing are added before the base call, so they sit ahead of the base's
    // objects in the list.
    propertyObjectList.Add( _dataTree.NodeSettings );
    propertyObjectList.Add( _dataTree.NodeEditing );
   
		base.SaveClientObjects( propertyObjectList );
	}

	#endregion Save Restore Optional

#endregion SaveRestore

#region SaveClientProperties

  protected override void SaveClientProperties()
  {
    // Dragging and dropping are forced off on the client, the same flags EnsureFlags sets.
    this.SetValue( ClientUIFlags.Draggable, DefaultableBoolean.False );
    this.SetValue( ClientUIFlags.Droppable, DefaultableBoolean.False );

    // Client gets the application root resolved from "~" as a client URL.
    WriteClientOnlyProperty( "res", Control.Page.ResolveClientUrl( "~" ) );

    WriteClientOnlyProperty( "cssControl", StyleBot.GetStyleClassString( 0 ) );
    WriteClientOnlyProperty( "cssControlActive", StyleBot.GetStyleClassString( 1 ) );
    WriteClientOnlyProperty( "cssControlDisabled", StyleBot.GetStyleClassString( 2 ) );

    string nodeCss = _dataTree.NodeSettings.CssClass;
    // An empty node CssClass falls back to the style class at index 8, which is also the position
    // of the Node role in the array AppStyleInfo builds; the other node classes below fall back
    // the same way.
    if ( String.IsNullOrEmpty( nodeCss ) )
      nodeCss = StyleBot.GetStyleClassString( 8 );
    WriteClientOnlyProperty( "cssNode", nodeCss );

    string activeCss = _dataTree.NodeSettings.ActiveCssClass;
    if ( String.IsNullOrEmpty( activeCss ) )
      activeCss = StyleBot.GetStyleClassString( 12 );
    WriteClientOnlyProperty( "cssNodeActive", activeCss );

    string hoverCss = _dataTree.NodeSettings.HoverCssClass;
    if ( String.IsNullOrEmpty( hoverCss ) )
      hoverCss = StyleBot.GetStyleClassString( 13 );
    WriteClientOnlyProperty( "cssNodeHover", hoverCss );

    string selectedCss = _dataTree.NodeSettings.SelectedCssClass;
    if ( String.IsNullOrEmpty( selectedCss ) )
      selectedCss = StyleBot.GetStyleClassString( 11 );
    WriteClientOnlyProperty( "cssNodeSelected", selectedCss );

    string disabledCss = _dataTree.NodeSettings.DisabledCssClass;
    if ( String.IsNullOrEmpty( disabledCss ) )
      disabledCss = StyleBot.GetStyleClassString( 14 );
    WriteClientOnlyProperty( "cssNodeDisabled", disabledCss );

    // The inline editor class has no NodeSettings override; it always comes from style index 15.
    string editorCss = StyleBot.GetStyleClassString( 15 );
    WriteClientOnlyProperty( "cssInternalNodeEditor", editorCss );

    WriteClientOnlyProperty( "collapseImageToolTip", _dataTree.CollapseImageToolTip );
    WriteClientOnlyProperty( "expandImageToolTip", _dataTree.ExpandImageToolTip );

    // Mode goes to the client as its integer value.
    WriteClientOnlyProperty( "checkBoxMode", ( int )_dataTree.CheckBoxMode );
    // Checkbox image URLs are written only when checkboxes are on; with CheckBoxMode.Off the
    // client gets just the mode.
    if ( _dataTree.CheckBoxMode != CheckBoxMode.Off )
    {
      WriteClientOnlyProperty( "uncheckedImageURL", StyleBot.ResolveImageUrl( "ig_checkbox_off.gif" ) );
      WriteClientOnlyProperty( "checkedImageURL", StyleBot.ResolveImageUrl( "ig_checkbox_on.gif" ) );
      WriteClientOnlyProperty( "partialImageURL", StyleBot.ResolveImageUrl( "ig_checkbox_partial.gif" ) );
    }

    base.SaveClientProperties();
  }
  #endregion SaveClientProperties






  #endregion ProcessUIState

#region LoadProcessUIState
  protected override void LoadClientCollectionsTransactionList( object[] collections )
  {
    base.LoadClientCollectionsTransactionList( collections );
  }

#region HandlePostDataCollectionChanged

  /// <summary>
  /// Formats the event.
  /// </summary>
  /// <param name="item">The item.</param>
  /// <param name="propIndex">Index of the prop.</param>
  /// <param name="value">The value.</param>
  /// <returns></returns>
  protected override bool FormatCollectionEvent( NavItem item, int propIndex, object value )
  {
    // The Text, Expanded and Node Checking cases return true without calling the base; Selection
    // and Node Selection break out and still reach the base call at the end.
    switch ( propIndex )
    {
      case 4:     // Text
        {
          DataTreeNodeEventArgs ea = new DataTreeNodeEventArgs( item as DataTreeNode );
          EventList.Add( new Pair( propIndex, ea ) );
          return true;
        }
      case 7:     // Expanded
        {
          DataTreeNodeEventArgs ea = new DataTreeNodeEventArgs( item as DataTreeNode );
          EventList.Add( new Pair( propIndex, ea ) );
          return true;
        }
      case 16: // Node Checking
        {
          DataTreeNode checkBoxNode = ( DataTreeNode )item;
          // Node state and the queue change only when the posted state differs from the node's
          // current CheckState.
          if ( checkBoxNode.CheckState != ( CheckBoxState )value )
          {
            checkBoxNode.CheckState = ( CheckBoxState )value;

            DataTreeCheckBoxSelectionEventArgs ske = null;
            // At most one DataTreeCheckBoxSelectionEventArgs is queued per postback however many
            // nodes change; its old and new lists are filled in RaisePostDataChangedEvent.
            foreach ( Pair p in EventList )
            {
              if ( ( int )p.First == ( int )DataTreeNodeProps.CheckState )
              {
                ske = p.Second as DataTreeCheckBoxSelectionEventArgs;
                break;
              }
            }
            if ( ske == null )
            {
              ske = new DataTreeCheckBoxSelectionEventArgs();
              EventList.Add( new Pair( DataTreeNodeProps.CheckState, ske ) );
            }
          }
          return true;
        }
      case 17: // Selection
        {
          DataTreeNode selectionNode = ( DataTreeNode )item;
  
          int clickIndex = -1;

          if ( PostArguments != null )
          {
            // A click is recognised only when the argument has at least three colon-separated
            // fields and the first is "NodeClick"; "NodeClick:a:3" splits into three fields and
            // gives clickIndex 3, and the third field must parse as an int.
            string[] pargs = PostArguments.Split( ':' );
            if ( pargs.Length >= 3 && pargs[0] == "NodeClick" )
            {
              clickIndex = int.Parse( pargs[ 2 ] );
              DataTreeNodeClickEventArgs ska = new DataTreeNodeClickEventArgs(selectionNode, clickIndex);
              EventList.Add( new Pair( DataTreeNodeProps.Clicked, ska ) );
            }
          }

          break;
        }
      case 0: // Node Selection
        {
          DataTreeNode selectionNode = ( DataTreeNode )item;
          // Posted value is a flag set; CheckBoolFlag pulls out the Selected bit, and nothing
          // changes when it already matches the node.
          if ( selectionNode.Selected != StateBot.CheckBoolFlag( ( int )value, ClientUIFlags.Selected ) )
          {
            selectionNode.Selected = StateBot.CheckBoolFlag( ( int )value, ClientUIFlags.Selected );

            DataTreeSelectionEventArgs ske = null;
            // As with checking, one shared DataTreeSelectionEventArgs stands for all selection
            // changes in this postback.
            foreach ( Pair p in EventList )
            {
              if ( ( int )p.First == ( int )DataTreeNodeProps.Selected )
              {
                ske = p.Second as DataTreeSelectionEventArgs;
                break;
              }
            }
            if ( ske == null )
            {
                ske = new DataTreeSelectionEventArgs();
              EventList.Add( new Pair( DataTreeNodeProps.Selected, ske ) );
            }
          }
          break;
        }
    }
    return base.FormatCollectionEvent( item, propIndex, value );
  }

	#endregion HandlePostDataCollectionChanged	

	
	/// <summary>
	/// Exposes the base's EventList and TransactionLists to other internal tree code.
	/// </summary>
	internal List<Pair> EventListInternal { get { return EventList; } }
	internal object[] TransactionListsInternal { get { return TransactionLists; } }

#region raisePostDataChanged
  /// <summary>
  /// Raises the post data changed event.
  /// </summary>
  protected override void RaisePostDataChangedEvent()
	{
    // Events fire in the order their entries were queued; entries whose key matches no case are
    // passed over.
    foreach ( Pair kvp in EventList )
    {
      switch ( ( int )kvp.First )
      {
        case ( int )DataTreeNodeProps.Expanded: // Expanded
          DataTreeNodeEventArgs ea = ( DataTreeNodeEventArgs )kvp.Second;
          // Whether Expanded or Collapsed fires depends on the node's Expanded value at the time
          // the event is raised.
          if ( ea.Node.Expanded )
            _dataTree.OnNodeExpanded( kvp.Second as DataTreeNodeEventArgs );
          else
            _dataTree.OnNodeCollapsed( kvp.Second as DataTreeNodeEventArgs );
          break;
        case ( int )DataTreeNodeProps.Clicked: // Selection
          DataTreeNodeClickEventArgs ska = ( DataTreeNodeClickEventArgs )kvp.Second;
          _dataTree.OnNodeClick( ska );
          break;
        case ( int )DataTreeNodeProps.Text: // Editing
          DataTreeNodeEventArgs ea2 = ( DataTreeNodeEventArgs )kvp.Second;
          _dataTree.OnTextChanged( ea2 );
          break;

        case ( int )DataTreeNodeProps.Selected:
          DataTreeSelectionEventArgs sea = kvp.Second as DataTreeSelectionEventArgs;
          // Old lists come from the snapshots taken in LoadClientCollections, new lists from the
          // tree's current state.
          sea._oldSelectedNodes = _oldSelectedNodes;
          sea._newSelectedNodes = _dataTree.SelectedNodes;
          _dataTree.OnSelectionChanged( sea );
          break;

        case ( int )DataTreeNodeProps.CheckState:
          DataTreeCheckBoxSelectionEventArgs ccea = kvp.Second as DataTreeCheckBoxSelectionEventArgs;
          ccea._oldCheckedNodes = _oldCheckedNodes;
          ccea._newCheckedNodes = _dataTree.CheckedNodes;
          _dataTree.OnCheckBoxSelectionChanged( ccea );
          break;
      }
    }
	}
#endregion raisePostDataChanged

#region DeferLoadPostDataProcessing
  protected override bool DeferLoadPostDataProcessing
  {
    get
    {
      // Post data is deferred only when view state has not been loaded and the tree has no nodes
      // yet, so posted node keys are not resolved against an empty tree.
      return ( !LoadViewStateCalled && _dataTree.Nodes.Count == 0 );
    }
  }
#endregion DeferLoadPostDataProcessing

#region HandleRaisePostDataChangedEvent
  /// <summary>
  /// Invokes the RaisePostDataChangedEvent.
  /// </summary>
  protected internal override void HandleRaisePostDataChangedEvent()
  {
    base.HandleRaisePostDataChangedEvent();
  }
#endregion HandleRaisePostDataChangedEvent


#region HandleLoadPostData

	protected internal override bool HandleLoadPostData( string postDataKey, NameValueCollection postCollection )
	{
    // Stored before the base call, so FormatCollectionEvent work done while this post data loads
    // sees the current argument.
    PostArguments = postCollection.Get( "__EVENTARGUMENT" );
    return base.HandleLoadPostData( postDataKey, postCollection );
	}


#endregion HandleLoadPostData
#endregion LoadProcessUIState


	protected override int PropCount { get { return 21; } }

#region EnsureFlags
	/// <summary>
	/// Dragging and dropping default to off, matching what SaveClientProperties writes.
	/// </summary>
	protected override void EnsureFlags()
	{
    base.EnsureFlags();
    EnsureFlag( ClientUIFlags.Draggable, DefaultableBoolean.False );
    EnsureFlag( ClientUIFlags.Droppable, DefaultableBoolean.False );
	}
#endregion EnsureFlags
#region ApplyControlState
  /// <summary>
	/// Applies the control state. 
	/// </summary>
	protected override void ApplyControlState()
	{
    // Control state is expected as a Pair whose First is a list of (node key, expanded flag)
    // pairs. A null state changes nothing, and keys that do not resolve are skipped.
    Pair p = ( Pair )_dataTree.ControlState;
    if ( p != null )
    {
      List<Pair> nodes = ( List<Pair> )p.First;
      foreach ( Pair b in nodes )
      {
        DataTreeNode node = ResolveItem( ( string )b.First ) as DataTreeNode;
        if ( node != null )
        {
          node.Expanded = ( bool )b.Second;
        }
      }
    }
	}
#endregion ApplyControlState


	#endregion Protected
	#endregion Methods



	/// <summary>
	/// Roles are positional: Control sits at 0, Node at 8, NodeSelected at 11, NodeActive at 12,
	/// NodeHover at 13, NodeDisabled at 14 and InternalNodeEditor at 15, the same numbers
	/// SaveClientProperties passes to GetStyleClassString for those classes.
	/// </summary>
	protected override AppStyling.AppStyleInfo AppStyleInfo()
  {
    AppStyling.RoleInfo[] roles = new AppStyling.RoleInfo[] {

        new AppStyling.RoleInfo( "Control", 0, null, 0 ),
        new AppStyling.RoleInfo( "ControlActive", -1, null, 0 ),
        new AppStyling.RoleInfo( "ControlDisabled", -1, null, 0 ),

        new AppStyling.RoleInfo( "DataLoadingContainer", -1, null, 0 ),
        new AppStyling.RoleInfo( "DataLoadingMessage", -1, null, 0 ),

        new AppStyling.RoleInfo( "NodeGroup", -1, null, 0 ),
        new AppStyling.RoleInfo( "NodeHolder", -1, null, 0 ),
        new AppStyling.RoleInfo( "NodeImage", -1, null, 0 ),

        new AppStyling.RoleInfo( "Node", -1, null, 0 ),
        new AppStyling.RoleInfo( "NodeRoot", -1, null, 0 ),
        new AppStyling.RoleInfo( "NodeParent", -1, null, 0 ),
        new AppStyling.RoleInfo( "NodeSelected", -1, null, 0 ),
        new AppStyling.RoleInfo( "NodeActive", -1, null, 0 ),
        new AppStyling.RoleInfo( "NodeHover", -1, null, 0 ),
        new AppStyling.RoleInfo( "NodeDisabled", -1, null, 0 ),

        new AppStyling.RoleInfo( "InternalNodeEditor", -1, null, 0 )
    };
    // Styles are described by the name "WebDataTree", the stylesheet ig_datatree.css and the class
    // prefix "igdt_".
    return new AppStyling.AppStyleInfo( "WebDataTree", "ig_datatree.css", "igdt_", roles );
  }

  protected override bool SupportsAjaxIndicator
  {
    get
    {
      // Supports AJAX load indicator when the user IS NOT using its own public loading message/template
      return ( string.IsNullOrEmpty( _dataTree.DataLoadingMessage ) && _dataTree.DataLoadingTemplate == null );
    }
  }
}

}
