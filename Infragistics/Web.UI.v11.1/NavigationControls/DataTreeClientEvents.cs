using System;
using System.Security.Permissions;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using System.Drawing.Design;
using System.ComponentModel;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Contains the events which you may subscribe to on the client.
	/// </summary>
	public class DataTreeClientEvents : ClientEventsBase
	{
		#region Private Var
		/// <summary>
		/// Null when the parameterless constructor is used, in which case PostBackAction always
		/// reports AutoPostBackFlag.Off.
		/// </summary>
		WebDataTree _dataTree;
		/// <summary>
		/// KeyDown event ID
		/// </summary>
		private const int KeyDownID = 3;

		/// <summary>
		/// KeyPress event ID
		/// </summary>
		private const int KeyPressID = 4;

		/// <summary>
		/// KeyUp event ID
		/// </summary>
		private const int KeyUpID = 5;

		/// <summary>
		/// NodeClick event ID
		/// </summary>
		private const int NodeClickID = 6;

		/// <summary>
		/// NodeCollapsed event ID
		/// </summary>
		private const int NodeCollapsedID = 7;

		/// <summary>
		/// NodeCollapsing event ID
		/// </summary>
		private const int NodeCollapsingID = 8;

		/// <summary>
		/// NodeExpanded event ID
		/// </summary>
		private const int NodeExpandedID = 9;

		/// <summary>
		/// NodeExpanding event ID
		/// </summary>
		private const int NodeExpandingID = 10;

		/// <summary>
		/// NodeHovered event ID
		/// </summary>
		private const int NodeHoveredID = 11;

		/// <summary>
		/// NodeUnhovered event ID
		/// </summary>
		private const int NodeUnhoveredID = 12;

		/// <summary>
		/// NodePopulated event ID
		/// </summary>
		private const int NodePopulatedID = 13;

		/// <summary>
		/// NodePopulating event ID
		/// </summary>
		private const int NodePopulatingID = 14;

		/// <summary>
		/// NodeEditingEntered event ID
		/// </summary>
		private const int NodeEditingEnteredID = 15;

		/// <summary>
		/// NodeEditingEntering event ID
		/// </summary>
		private const int NodeEditingEnteringID = 16;

		/// <summary>
		/// NodeEditingExited event ID
		/// </summary>
		private const int NodeEditingExitedID = 17;

		/// <summary>
		/// NodeEditingExiting event ID
		/// </summary>
		private const int NodeEditingExitingID = 18;

		/// <summary>
		/// NodeEditingTextChanged event ID
		/// </summary>
		private const int NodeEditingTextChangedID = 19;

		/// <summary>
		/// NodeEditingTextChanging event ID
		/// </summary>
		private const int NodeEditingTextChangingID = 20;

		/// <summary>
		/// SelectionChanged event ID
		/// </summary>
		private const int SelectionChangedID = 21;

		/// <summary>
		/// SelectionChanging event ID
		/// </summary>
		private const int SelectionChangingID = 22;

		/// <summary>
		/// DragStart event ID
		/// </summary>
		private const int DragStartID = 23;

		/// <summary>
		/// DragEnter event ID
		/// </summary>
		private const int DragEnterID = 24;

		/// <summary>
		/// DragMove event ID
		/// </summary>
		private const int DragMoveID = 25;

		/// <summary>
		/// DragLeave event ID
		/// </summary>
		private const int DragLeaveID = 26;

		/// <summary>
		/// DragEnd event ID
		/// </summary>
		private const int DragEndID = 27;

		/// <summary>
		/// DragCancel event ID
		/// </summary>
		private const int DragCancelID = 28;

		/// <summary>
		/// NodeDropping event ID
		/// </summary>
		private const int NodeDroppingID = 29;

		/// <summary>
		/// NodeDropped event ID
		/// </summary>
		private const int NodeDroppedID = 30;

		/// <summary>
		/// ActivationChanged event ID
		/// </summary>
		private const int ActivationChangedID = 31;

		/// <summary>
		/// ActivationChanging event ID
		/// </summary>
		private const int ActivationChangingID = 32;

		/// <summary>
		/// CheckBoxSelectionChanged event ID
		/// </summary>
		private const int CheckBoxSelectionChangedID = 33;

		/// <summary>
		/// NodeChecking event ID
		/// </summary>
		private const int NodeCheckingID = 34;

		// adding DataBound properties here
		/// <summary>
		/// DataBinding event ID
		/// </summary>
		private const int DataBindingID = 35;

		/// <summary>
		/// DataBound event ID
		/// </summary>
		private const int DataBoundID = 36;

		/// <summary>
		/// The IDs from here on continue the same run without gaps, and each must keep the same
		/// position as its name in _namesLocal. A new event takes the next number after 44, its
		/// name goes at the end of the array, and NumberOfPropertiesLocal goes up by one.
		/// </summary>
		private const int NodeRenderingID = 37;

		private const int NodeRenderedID = 38;

		private const int NodeCollectionRenderingID = 39;

		private const int NodeCollectionRenderedID = 40;

		private const int NodeAddingID = 41;

		private const int NodeAddedID = 42;

		private const int NodeRemovingID = 43;

		private const int NodeRemovedID = 44;

		#endregion //Private Var

		/// <summary>
		/// The number of properties (always update this when adding new properties) from 
		/// this class plus the base class
		/// </summary>
		private const int NumberOfPropertiesLocal = 42;

		/// <summary>
		/// The count of the number of properties from this class plus the base class
		/// </summary>
		protected new const int NumberOfProperties = ClientEventsBase.NumberOfProperties +
			NumberOfPropertiesLocal;

		/// <summary>
		/// The order of these names is the ID order: each event's ID constant equals 3 plus its
		/// position in this array, so "KeyDown" at position 0 pairs with KeyDownID = 3 and
		/// "NodeRemoved" at position 41 pairs with NodeRemovedID = 44. Inserting, removing or
		/// reordering a name without renumbering the constants makes every later property read and
		/// write another event's slot.
		/// </summary>
		private static string[] _namesLocal = new string[]
		{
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
			"NodeDropping",
			"NodeDropped",
			"ActivationChanged",
			"ActivationChanging",
			"CheckBoxSelectionChanged",
			"NodeChecking",
			"DataBinding",
			"DataBound",
			"NodeRendering",
			"NodeRendered",
			"NodeCollectionRendering",
			"NodeCollectionRendered",
			"NodeAdding",
			"NodeAdded",
			"NodeRemoving",
			"NodeRemoved"
		};

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="DataTreeClientEvents"/> class.
		/// </summary>
		public DataTreeClientEvents() : base(null, false)
		{
			// No owner and no view state tracking here. The local names are still registered so
			// that the ID constants resolve the same way as with an owner.
			this.AddNames(_namesLocal);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataTreeClientEvents"/> class.
		/// </summary>
		/// <param name="owner">Object implementing IClient and IStateManager which 
		/// owns this instance.</param>
		/// <param name="trackViewState">if set to <c>true</c> then the state of this
		/// instance is tracked so that it may be persisted across requests.</param>
		public DataTreeClientEvents(WebDataTree owner, bool trackViewState)
			: base(owner, trackViewState)
		{
			// Registers the 42 local event names after whatever the base constructor has set up,
			// so the IDs from 3 upward line up with these names.
			this.AddNames(_namesLocal);
			

			// Kept only so PostBackAction can read the tree's AutoPostBackFlags.
			this._dataTree = owner;
		}

		#endregion //Constructors

		#region Events

		#region KeyDown

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// KeyDown event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_KeyDown"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string KeyDown
		{
			get
			{
				// Each property is a thin wrapper over the base store, keyed by its ID, so the ID
				// passed here must be the one declared for this event.
				return this.GetProperty(KeyDownID);
			}
			set
			{
				// The value is the name or body of a client-side function. The empty string is the
				// declared default.
				this.SetProperty(KeyDownID, value);
			}
		}

		#endregion //KeyDown

		#region KeyPress

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// KeyPress event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_KeyPress"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //KeyPress

		#region KeyUp

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// KeyUp event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_KeyUp"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //KeyUp

		#region NodeClick

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeClick event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeClick"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //NodeClick

		#region NodeCollapsed

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeCollapsed event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeCollapsed"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //NodeCollapsed

		#region NodeCollapsing

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeCollapsing event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeCollapsing"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //NodeCollapsing

		#region NodeExpanded

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeExpanded event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeExpanded"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //NodeExpanded

		#region NodeExpanding

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeExpanding event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeExpanding"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //NodeExpanding

		#region NodeHovered

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeHovered event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeHovered"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //NodeHovered

		#region NodeUnhovered

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeUnhovered event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeUnhovered"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //NodeUnhovered

		#region NodePopulated

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodePopulated event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodePopulated"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //NodePopulated

		#region NodePopulating

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodePopulating event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodePopulating"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //NodePopulating

		#region NodeEditingEntered
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeEditingEntered event.
		/// </summary>
		/// <value><c>NodeEditingEntered</c> property value. </value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.NodeEditingEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeEditingEntered"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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
		#endregion //NodeEditingEntered

		#region NodeEditingEntering
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeEditingEntering event.
		/// </summary>
		/// <value><c>NodeEditingEntering</c> property value.</value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.CancelNodeEditingEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeEditingEntering"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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
		#endregion //NodeEditingEntering

		#region NodeEditingExited
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeEditingExited event.
		/// </summary>
		/// <value><c>NodeEditingExited</c> property value. </value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.NodeEditingEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeEditingExited"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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
		#endregion //NodeEditingExited

		#region NodeEditingExiting
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeEditingExiting event.
		/// </summary>
		/// <value><c>NodeEditingExiting</c> property value.</value>
		[NotifyParentProperty(true),
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.CancelNodeEditingEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeEditingExiting"), 
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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
		#endregion //NodeEditingExiting

		#region NodeEditingTextChanged
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeEditingTextChanged event.
		/// </summary>
		/// <value><c>NodeEditingTextChanged</c> property value.</value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.TextChangeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeEditingTextChanged"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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
		#endregion //NodeEditingTextChanged

		#region NodeEditingTextChanging
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeEditingTextChanging event.
		/// </summary>
		/// <value><c>NodeEditingTextChanging</c> property value.</value>
		[NotifyParentProperty(true),
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.TextChangeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeEditingTextChanging"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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
		#endregion //NodeEditingTextChanging

		#region SelectionChanged

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// SelectionChanged event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeSelectionEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_SelectionChanged"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //SelectionChanged

		#region SelectionChanging

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// SelectionChanging event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeSelectionEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_SelectionChanging"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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
		#endregion //SelectionChanging

		#region CheckBoxSelectionChanged
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// CheckBoxSelectionChanged event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeCheckBoxSelectionEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_CheckBoxSelectionChanged"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]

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
		#endregion //CheckBoxSelectionChanged

		#region NodeChecking
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeChecking event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeChecking"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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
		#endregion //NodeChecking

		#region DragStart

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// DragStart event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeDragMoveEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DragStart"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DragStart
		{
			get
			{
				return this.GetProperty(DragStartID);
			}
			set
			{
				this.SetProperty(DragStartID, value);
			}
		}

		#endregion //DragStart

		#region DragMove

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// DragMove event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeDragMoveEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DragOver"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]

		public string DragMove
		{
			get
			{
				return this.GetProperty(DragMoveID);
			}
			set
			{
				this.SetProperty(DragMoveID, value);
			}
		}

		#endregion //DragMove

		#region DragEnter

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// DragEnter event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DragEnter"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DragEnter
		{
			get
			{
				return this.GetProperty(DragEnterID);
			}
			set
			{
				this.SetProperty(DragEnterID, value);
			}
		}

		#endregion //DragEnter

		#region DragLeave

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// DragLeave event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DragLeave"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DragLeave
		{
			get
			{
				return this.GetProperty(DragLeaveID);
			}
			set
			{
				this.SetProperty(DragLeaveID, value);
			}
		}

		#endregion //DragLeave

		#region DragEnd

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// DragEnd event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DragEnd"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DragEnd
		{
			get
			{
				return this.GetProperty(DragEndID);
			}
			set
			{
				this.SetProperty(DragEndID, value);
			}
		}

		#endregion //DragEnd

		#region DragCancel

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// DragCancel event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DragCancel"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DragCancel
		{
			get
			{
				return this.GetProperty(DragCancelID);
			}
			set
			{
				this.SetProperty(DragCancelID, value);
			}
		}

		#endregion //DragCancel

		#region NodeDropped

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeDropped event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DragDroped"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeDropped
		{
			get
			{
				return this.GetProperty(NodeDroppedID);
			}
			set
			{
				this.SetProperty(NodeDroppedID, value);
			}
		}

		#endregion //NodeDropped

		#region NodeDropping

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeDropping event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DragDroping"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeDropping
		{
			get
			{
				return this.GetProperty(NodeDroppingID);
			}
			set
			{
				this.SetProperty(NodeDroppingID, value);
			}
		}

		#endregion //NodeDropping

		#region ActivationChanged
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// ActivationChanged event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeActivationEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_ActivationChanged"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //ActivationChanged

		#region ActivationChanging

		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// ActivationChanging event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeActivationEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_ActivationChanging"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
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

		#endregion //ActivationChanging
		#region DataBinding
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// DataBinding event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeRangeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DataBinding"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DataBinding
		{
			get
			{
				return this.GetProperty(DataBindingID);
			}
			set
			{
				this.SetProperty(DataBindingID, value);
			}
		}
		#endregion //DataBinding

		#region DataBound
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// DataBound event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeRangeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_DataBound"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DataBound
		{
			get
			{
				return this.GetProperty(DataBoundID);
			}
			set
			{
				this.SetProperty(DataBoundID, value);
			}
		}
		#endregion //DataBound

		#region NodeRendering
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeRendering event.
		/// </summary>
		/// <value><c>NodeRendering</c> property value. </value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeRendering"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeRendering
		{
			get
			{
				return this.GetProperty(NodeRenderingID);
			}
			set
			{
				this.SetProperty(NodeRenderingID, value);
			}
		}
		#endregion //NodeRendering

		#region NodeRendered
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeRendered event.
		/// </summary>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeRendered"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeRendered
		{
			get
			{
				return this.GetProperty(NodeRenderedID);
			}
			set
			{
				this.SetProperty(NodeRenderedID, value);
			}
		}
		#endregion //NodeRendered

		#region NodeCollectionRendering
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeCollectionRendering event.
		/// </summary>
		/// <value><c>NodeCollectionRendering</c> property value.</value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeRangeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeCollectionRendering"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeCollectionRendering
		{
			get
			{
				return this.GetProperty(NodeCollectionRenderingID);
			}
			set
			{
				this.SetProperty(NodeCollectionRenderingID, value);
			}
		}
		#endregion //NodeCollectionRendering

		#region NodeCollectionRendered
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeCollectionRendered event.
		/// </summary>
		/// <value><c>NodeCollectionRendered</c> property value.</value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeRangeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeCollectionRendered"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeCollectionRendered
		{
			get
			{
				return this.GetProperty(NodeCollectionRenderedID);
			}
			set
			{
				this.SetProperty(NodeCollectionRenderedID, value);
			}
		}
		#endregion //NodeCollectionRendered

		#region NodeAdding
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeAdding event.
		/// </summary>
		/// <value><c>NodeAdding</c> property value. </value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeAdding"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeAdding
		{
			get
			{
				return this.GetProperty(NodeAddingID);
			}
			set
			{
				this.SetProperty(NodeAddingID, value);
			}
		}
		#endregion //NodeAdding

		#region NodeAdded
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeAdded event.
		/// </summary>
		/// <value><c>NodeAdded</c> property value.</value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeAdded"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeAdded
		{
			get
			{
				return this.GetProperty(NodeAddedID);
			}
			set
			{
				this.SetProperty(NodeAddedID, value);
			}
		}
		#endregion //NodeAdded

		#region NodeRemoving
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeRemoving event.
		/// </summary>
		/// <value><c>NodeRemoving</c> property value.</value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeRemoving"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeRemoving
		{
			get
			{
				return this.GetProperty(NodeRemovingID);
			}
			set
			{
				this.SetProperty(NodeRemovingID, value);
			}
		}
		#endregion //NodeRemoving

		#region NodeRemoved
		/// <summary>
		/// Gets/sets the client side function that gets bound to the 
		/// NodeRemoved event.
		/// </summary>
		/// <value><c>NodeRemoved</c> property value.</value>
		[NotifyParentProperty(true), 
		DefaultValue(""), 
		ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataTree",
			 "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs"),
		SwitchToDesignView(true),
		LocalizedDescription("LD_DT_CE_NodeRemoved"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string NodeRemoved
		{
			get
			{
				return this.GetProperty(NodeRemovedID);
			}
			set
			{
				this.SetProperty(NodeRemovedID, value);
			}
		}
		#endregion //NodeRemoved

		#endregion //Events

		#region Methods

		#region Protected
		/// <summary>
		/// Returns whether the event registered under the indexOfClientEventName
		/// will trigger a postback.
		/// </summary>
		/// <param name="indexOfClientEventName">Name index of the event</param>
		/// <returns>AutoPostBackFlag</returns>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			// Without an owning tree there are no flags to consult, so every event falls through
			// to Off.
			if (null != this._dataTree)
			{
				//PostBack actions
				if (indexOfClientEventName == NodeClickID)
				{
					// Only nine events can post back: NodeClick, NodeEditingTextChanged,
					// SelectionChanged, CheckBoxSelectionChanged, NodeExpanded, NodeCollapsed,
					// NodeAdded, NodeRemoved and NodeDropped. The IDs are distinct, so the order
					// of these checks does not change the result.
					return _dataTree.AutoPostBackFlags.NodeClick;
				}
				if (indexOfClientEventName == NodeEditingTextChangedID)
				{
					return _dataTree.AutoPostBackFlags.NodeEditingTextChanged;
				}
				if (indexOfClientEventName == SelectionChangedID)
				{
					return _dataTree.AutoPostBackFlags.SelectionChanged;
				}
				if (indexOfClientEventName == CheckBoxSelectionChangedID)
				{
					return _dataTree.AutoPostBackFlags.CheckBoxSelectionChanged;
				}
				if (indexOfClientEventName == NodeExpandedID)
				{
					return _dataTree.AutoPostBackFlags.NodeExpanded;
				}
				if (indexOfClientEventName == NodeCollapsedID)
				{
					return _dataTree.AutoPostBackFlags.NodeCollapsed;
				}
				if (indexOfClientEventName == NodeAddedID)
				{
					return _dataTree.AutoPostBackFlags.NodeAdded;
				}
				if (indexOfClientEventName == NodeRemovedID)
				{
					return _dataTree.AutoPostBackFlags.NodeRemoved;
				}
				if (indexOfClientEventName == NodeDroppedID)
				{
					return _dataTree.AutoPostBackFlags.NodeDropped;
				}

			}
			// Every other event, including all the "-ing" events, the key, hover, drag and render
			// events, never triggers a postback from here, whatever the tree's flags say.
			return AutoPostBackFlag.Off;
		}
		#endregion //Protected

		#endregion // Methods

	}
}
