using System.Linq;
using System.ComponentModel;

namespace Infragistics.Web.UI.NavigationControls
{
  #region WebDataTreeClient Class
  /// <summary>
  /// Client-side script hooks of WebDataTree, stored by numeric ID. Each ID is the 1-based position
  /// of its name in _namesLocal. Adding, removing or reordering a name means renumbering the
  /// constants to match.
  /// </summary>
  public class DataTreeClientEvents : Infragistics.Web.UI.Framework.ClientEventsBase
  {

    #region Constants
    /// <summary>
    /// IDs start at 1: KeyDown is the first entry of _namesLocal.
    /// </summary>
    private const int KeyDownID = 1;
    private const int KeyPressID = 2;
    private const int KeyUpID = 3;

    private const int NodeClickID = 4;

    private const int NodeCollapsedID = 5;
    private const int NodeCollapsingID = 6;
    private const int NodeExpandedID = 7;
    private const int NodeExpandingID = 8;
    private const int NodeHoveredID = 9;
    private const int NodeUnhoveredID = 10;
    private const int NodePopulatedID = 11;
    private const int NodePopulatingID = 12;
    private const int NodeEditingEnteredID = 13;
    private const int NodeEditingEnteringID = 14;
    private const int NodeEditingExitedID = 15;
    private const int NodeEditingExitingID = 16;
    private const int NodeEditingTextChangedID = 17;
    private const int NodeEditingTextChangingID = 18;
    private const int SelectionChangedID = 19;
    private const int SelectionChangingID = 20;
    private const int DragStartID = 21;
    private const int DragEnterID = 22;
    private const int DragMoveID = 23;
    private const int DragLeaveID = 24;
    private const int DragEndID = 25;
    private const int DragCancelID = 26;
    private const int DropID = 27;
    private const int ActivationChangedID = 28;
    private const int ActivationChangingID = 29;
    private const int CheckBoxSelectionChangedID = 30;
    private const int NodeCheckingID = 31;

    /// <summary>
    /// Equals the number of names in _namesLocal, which are IDs 1 through 31.
    /// </summary>
    private const int NumberOfPropertiesLocal = 31;

    protected const int NumberOfProperties = 32;

    #endregion Constants

    #region Member Variables

    WebDataTree _dataTree;

    #endregion Member Variables

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="DataTreeClientEvents"/> class.
    /// </summary>
    public DataTreeClientEvents() : base( null, false )
    {
      this.AddNames( _namesLocal );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataTreeClientEvents"/> class.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="trackViewState">if set to <c>true</c> [track view state].</param>
    public DataTreeClientEvents( WebDataTree owner, bool trackViewState )
      : base( owner, trackViewState )
    {
      // Names are registered before the owner is stored. The base indexes properties by these
      // names.
      this.AddNames( _namesLocal );
      _dataTree = owner;
    }

    #endregion Constructor

    #region Properties

    #region KeyDown

    /// <summary>
    /// Gets or sets the client-side script that executes when the control detects a key being pressed down. 
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the control detects KeyDown event. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty( true )]
    [LocalizedDescription( "LD_DT_CE_KeyDown" )]
    [DefaultValue( "" )]
    public string KeyDown
    {
      get
      {
        // Each getter and setter below passes its ID to the base storage. An unset hook reads back
        // as the base's default for that ID.
        return this.GetProperty( KeyDownID );
      }

      set
      {
        this.SetProperty( KeyDownID, value );
      }
    }

    #endregion KeyDown

    #region KeyPress

    /// <summary>
    /// Gets or sets the client-side script that executes when the control is in focus and a key on the keyboard is pressed.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the control detects a keyPress event. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty( true )]
    [LocalizedDescription( "LD_DT_CE_KeyPress" )]
    [DefaultValue( "" )]
    public string KeyPress
    {
      get
      {
        return this.GetProperty(KeyPressID);
      }

      set
      {
        this.SetProperty(KeyPressID, value);
      }
    }

    #endregion KeyPress

    #region KeyUp

    /// <summary>
    /// Gets or sets the client-side script that executes when the control detects a key being released.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the control detects KeyUp event. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_KeyUp")]
    [DefaultValue("")]
    public string KeyUp
    {
      get
      {
        return this.GetProperty(KeyUpID);
      }

      set
      {
        this.SetProperty(KeyUpID, value);
      }
    }

    #endregion KeyUp

    #region Clicked
    /// <summary>
    /// Gets or sets the client-side script that executes when the node in the WebDataTree is clicked.
    /// </summary>
    /// <value>The node click n.</value>
    /// <returns>The client-side script that is executed when the wedatatree is clicked. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeClick")]
    [DefaultValue("")]
    public string NodeClick
    {
      get
      {
        return this.GetProperty(NodeClickID);
      }

      set
      {
        this.SetProperty(NodeClickID, value);
      }
    }
    #endregion Clicked

    #region NodeCollapsed

    /// <summary>
    /// Gets or sets the client-side script that executes when the node in the WebDataTree collapses.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node collapses. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeCollapsed")]
    [DefaultValue("")]
    public string NodeCollapsed
    {
      get
      {
        return this.GetProperty(NodeCollapsedID);
      }

      set
      {
        this.SetProperty(NodeCollapsedID, value);
      }
    }

    #endregion NodeCollapsed

    #region NodeCollapsing

    /// <summary>
    /// Gets or sets the client-side script that executes when the node in the WebDataTree is collapsing.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node is collapsing. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeCollapsing")]
    [DefaultValue("")]
    public string NodeCollapsing
    {
      get
      {
        return this.GetProperty(NodeCollapsingID);
      }

      set
      {
        this.SetProperty(NodeCollapsingID, value);
      }
    }

    #endregion NodeCollapsing

    #region NodeExpanded

    /// <summary>
    /// Gets or sets the client-side script that executes when the node in the WebDataTree expands.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node expands. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeExpanded")]
    [DefaultValue("")]
    public string NodeExpanded
    {
      get
      {
        return this.GetProperty(NodeExpandedID);
      }

      set
      {
        this.SetProperty(NodeExpandedID, value);
      }
    }

    #endregion NodeExpanded

    #region NodeExpanding

    /// <summary>
    /// Gets or sets the client-side script that executes when the node in the WebDataTree is expanding
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node is expanding. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeExpanding")]
    [DefaultValue("")]
    public string NodeExpanding
    {
      get
      {
        return this.GetProperty(NodeExpandingID);
      }

      set
      {
        this.SetProperty(NodeExpandingID, value);
      }
    }

    #endregion NodeExpanding

    #region NodeHovered

    /// <summary>
    /// Gets or sets the client-side script that executes when the node is hovered by the user.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node is hovered. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeHovered")]
    [DefaultValue("")]
    public string NodeHovered
    {
      get
      {
        return this.GetProperty(NodeHoveredID);
      }

      set
      {
        this.SetProperty(NodeHoveredID, value);
      }
    }

    #endregion NodeHovered

    #region NodeUnhovered

    /// <summary>
    /// Gets or sets the client-side script that executes when the node is unhovered by the user.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node is unhovered. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeUnhovered")]
    [DefaultValue("")]
    public string NodeUnhovered
    {
      get
      {
        return this.GetProperty(NodeUnhoveredID);
      }

      set
      {
        this.SetProperty(NodeUnhoveredID, value);
      }
    }

    #endregion NodeUnhovered

    #region NodePopulated

    /// <summary>
    /// Gets or sets the client-side script that executes when the node is populated.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node is populated. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodePopulated")]
    [DefaultValue("")]
    public string NodePopulated
    {
      get
      {
        return this.GetProperty(NodePopulatedID);
      }

      set
      {
        this.SetProperty(NodePopulatedID, value);
      }
    }

    #endregion NodePopulated

    #region NodePopulating

    /// <summary>
    /// Gets or sets the client-side script that executes BEFORE the node children are populated... allows the user to provide an alternative data source, allowing the web tree to be populated client-side
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node is populated. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodePopulating")]
    [DefaultValue("")]
    public string NodePopulating
    {
      get
      {
        return this.GetProperty(NodePopulatingID);
      }

      set
      {
        this.SetProperty(NodePopulatingID, value);
      }
    }

    #endregion NodePopulated

    #region NodeEditingEntered

    /// <summary>
    /// Gets or sets the client-side script that executes when the node text is switched to the node value for editing.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node text is switched to the node value for editing. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeEditingEntered")]
    [DefaultValue("")]
    public string NodeEditingEntered
    {
      get
      {
        return this.GetProperty(NodeEditingEnteredID);
      }

      set
      {
        this.SetProperty(NodeEditingEnteredID, value);
      }
    }

    #endregion NodeEditingEntered

    #region NodeEditingEntering

    /// <summary>
    /// Gets or sets the client-side script that executes when the node text is being switched to the node value for editing.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node text is being switched to the node value for editing. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeEditingEntering")]
    [DefaultValue("")]
    public string NodeEditingEntering
    {
      get
      {
        return this.GetProperty(NodeEditingEnteringID);
      }

      set
      {
        this.SetProperty(NodeEditingEnteringID, value);
      }
    }

    #endregion NodeEditingEntering

    #region NodeEditingExited

    /// <summary>
    /// Gets or sets the client-side script that executes when the node text is switched from the node value editor back to the text.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node text is switched from the node value editor back to the text. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeEditingExited")]
    [DefaultValue("")]
    public string NodeEditingExited
    {
      get
      {
        return this.GetProperty(NodeEditingExitedID);
      }

      set
      {
        this.SetProperty(NodeEditingExitedID, value);
      }
    }

    #endregion NodeEditingExited

    #region NodeEditingExiting

    /// <summary>
    /// Gets or sets the client-side script that executes when the node text is being switched from the node value editor back to the text.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node text is being switched from the node vlaue editor back to the text. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeEditingExiting")]
    [DefaultValue("")]
    public string NodeEditingExiting
    {
      get
      {
        return this.GetProperty(NodeEditingExitingID);
      }

      set
      {
        this.SetProperty(NodeEditingExitingID, value);
      }
    }

    #endregion NodeEditingExiting

    #region NodeEditingTextChanged

    /// <summary>
    /// Gets or sets the client-side script that executes when the node text has changed (after editing).
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node text has changed (after editing). The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeEditingTextChanged")]
    [DefaultValue("")]
    public string NodeEditingTextChanged
    {
      get
      {
        return this.GetProperty(NodeEditingTextChangedID);
      }

      set
      {
        this.SetProperty(NodeEditingTextChangedID, value);
      }
    }

    #endregion NodeEditingTextChanged

    #region NodeEditingTextChanging

    /// <summary>
    /// Gets or sets the client-side script that executes when the node text is changing (during editing).
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node text is changing (during editing). The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeEditingTextChanging")]
    [DefaultValue("")]
    public string NodeEditingTextChanging
    {
      get
      {
        return this.GetProperty(NodeEditingTextChangingID);
      }

      set
      {
        this.SetProperty(NodeEditingTextChangingID, value);
      }
    }

    #endregion NodeEditingTextChanging

    #region SelectionChanged

    /// <summary>
    /// Gets or sets the client-side script that executes when the WebDataTree selection has changed.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the WebDataTree selection has changed. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_SelectionChanged")]
    [DefaultValue("")]
    public string SelectionChanged
    {
      get
      {
        return this.GetProperty(SelectionChangedID);
      }

      set
      {
        this.SetProperty(SelectionChangedID, value);
      }
    }

    #endregion SelectionChanged

    #region SelectionChanging

    /// <summary>
    /// Gets or sets the client-side script that executes when the WebDataTree selection is changing.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the WebDataTree selection is changing. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_SelectionChanging")]
    [DefaultValue("")]
    public string SelectionChanging
    {
      get
      {
        return this.GetProperty(SelectionChangingID);
      }

      set
      {
        this.SetProperty(SelectionChangingID, value);
      }
    }

    #endregion SelectionChanging


    #region CheckBoxSelectionChanged

    /// <summary>
    /// Gets or sets the client-side script that executes when the WebDataTree checkbox selection has changed.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the WebDataTree checkbox selection has changed. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_CheckBoxSelectionChanged")]
    [DefaultValue("")]
    public string CheckBoxSelectionChanged
    {
      get
      {
        return this.GetProperty(CheckBoxSelectionChangedID);
      }

      set
      {
        this.SetProperty(CheckBoxSelectionChangedID, value);
      }
    }

    #endregion CheckBoxSelectionChanged

    #region NodeChecking

    /// <summary>
    /// Gets or sets the client-side script that executes when the WebDataTree node has changed its check state.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the WebDataTree node has changed its check selection state. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_NodeChecking")]
    [DefaultValue("")]
    public string NodeChecking
    {
      get
      {
        return this.GetProperty(NodeCheckingID);
      }

      set
      {
        this.SetProperty(NodeCheckingID, value);
      }
    }

    #endregion NodeChecking

    #region ActivationChanged

    /// <summary>
    /// Gets or sets the client-side script that executes when the node active state has been changed.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node is activated. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_ActivationChanged")]
    [DefaultValue("")]
    public string ActivationChanged
    {
      get
      {
        return this.GetProperty(ActivationChangedID);
      }

      set
      {
        this.SetProperty(ActivationChangedID, value);
      }
    }

    #endregion ActivationChanged

    #region ActivationChanging

    /// <summary>
    /// Gets or sets the client-side script that executes when the node is being activated.
    /// </summary>
    /// <value></value>
    /// <returns>The client-side script that is executed when the node is being activated. The default is the null reference (Nothing in Visual Basic), which means that no script is executed.</returns>
    [NotifyParentProperty(true)]
    [LocalizedDescription("LD_DT_CE_ActivationChanging")]
    [DefaultValue("")]
    public string ActivationChanging
    {
      get
      {
        return this.GetProperty(ActivationChangingID);
      }

      set
      {
        this.SetProperty(ActivationChangingID, value);
      }
    }

    #endregion ActivationChanging


    #endregion Properties
    /// <summary>
    /// Only six hooks can post back automatically: node click, text changed, selection changed,
    /// checkbox selection changed, expanded and collapsed. Each reads its setting from the owner's
    /// AutoPostBackFlags. Every other hook, and every hook when there is no owner, returns Off.
    /// </summary>
    protected override Framework.AutoPostBackFlag PostBackAction( int indexOfClientEventName )
    {
      if ( _dataTree != null )
      {
        switch ( indexOfClientEventName )
        {
          case NodeClickID:
            return _dataTree.AutoPostBackFlags.NodeClick;

          case NodeEditingTextChangedID:
            return _dataTree.AutoPostBackFlags.NodeEditingTextChanged;

          case SelectionChangedID:
            return _dataTree.AutoPostBackFlags.SelectionChanged;

          case CheckBoxSelectionChangedID:
            return _dataTree.AutoPostBackFlags.CheckBoxSelectionChanged;

          case NodeExpandedID:
            return _dataTree.AutoPostBackFlags.NodeExpanded;

          case NodeCollapsedID:
            return _dataTree.AutoPostBackFlags.NodeCollapsed;
        }
      }

      return Framework.AutoPostBackFlag.Off;
    }


    #region ProcessUIState

    #region Members

    /// <summary>
    /// The order must match the ID constants: position 0 is ID 1 (KeyDown) and position 30 is ID 31
    /// (NodeChecking). A name's position, not its text, links it to its property.
    /// </summary>
    private static string[] _namesLocal = new string[] {
			"KeyDown",
			"KeyPress",
			"KeyUp",

      "NodeClick",
			"NodeCollapsed",
			"NodeCollapsing",
      "NodeExpanded",
			"NodeExpanding",

			"NodeHovered",
			"NodeUnhovered",

      "NodePopulated",
      "NodePopulating",

      "NodeEditingEntered",
      "NodeEditingEntering",
      "NodeEditingExited",
      "NodeEditingExiting",
      "NodeEditingTextChanged",
      "NodeEditingTextChanging",

      "SelectionChanged",
      "SelectionChanging",

      "DragStart",
      "DragEnter",
      "DragMove",
      "DragLeave",
      "DragEnd",
      "DragCancel",
      "Drop",

			"ActivationChanged",
      "ActivationChanging",
      
      "CheckBoxSelectionChanged",
      "NodeChecking"
    };

		#endregion Members
    #endregion ProcessUIState
  }
  #endregion //WebDataTreeClient Class
}
