using System;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.ListControls
{
	/// <summary>
	/// Defines the client-side events when using the ClientScripting object model.
	/// </summary>
	/// <exclude/>
	public class DropDownClientEvents : ClientEventsBase
	{

		#region Members

		/// <summary>
		/// Event names in the order that the ID constants below expect. Each name's ID is its
		/// position here plus 3, so ItemMouseDown at position 0 is ID 3 and ItemRendered at
		/// position 29 is ID 32. Inserting, removing or reordering an entry shifts every later name
		/// onto a different property slot unless the constants are renumbered to match.
		/// </summary>
		private static string[] _namesLocal =
			{  "ItemMouseDown", 
				"ItemMouseOut", 
				"ItemMouseOver",
				"ValueChanging", 
				"ValueChanged",
				"Focus",
				"Blur",
				"SelectionChanging", 
				"SelectionChanged",
				"DropDownClosing",
				"DropDownOpening",
				"ItemsRequested",
                "AutoFilterStarted",
                "AutoFilterStarting",
				"DropDownClosed",
				"DropDownOpened",
				"InputMouseDown",
				"InputMouseOut",
				"InputMouseOver",
				"InputKeyDown",
				"InputKeyUp",
				"ItemAdded", 
				"ItemRemoved",
				"ItemInserted",
				"ActivationChanging",
				"ActivationChanged",
				"DataBinding",
				"DataBound",
				"ItemRendering",
				"ItemRendered"
			};

		/// <summary>
		/// The local IDs begin at 3, so indices 0 through 2 are not covered by this class's name
		/// list. Each constant must equal its name's position in _namesLocal plus 3.
		/// </summary>
		private const int ItemMouseDownID = 3;
		private const int ItemMouseOutID = 4;
		private const int ItemMouseOverID = 5;
		private const int ValueChangingID = 6;
		private const int ValueChangedID = 7;
		private const int FocusID = 8;
		private const int BlurID = 9;
		private const int SelectionChangingID = 10;
		private const int SelectionChangedID = 11;
		private const int DropDownClosingID = 12;
		private const int DropDownOpeningID = 13;
		private const int ItemsRequestedID = 14;
		/// <summary>
		/// AutoFilterStarted comes before AutoFilterStarting here because that is the order in
		/// _namesLocal. The pairing is by position, not by the order in which the events fire.
		/// </summary>
		private const int AutoFilterStartedID = 15;
		private const int AutoFilterStartingID = 16;
		private const int DropDownClosedID = 17;
		private const int DropDownOpenedID = 18;
		private const int InputMouseDownID = 19;
		private const int InputMouseOutID = 20;
		private const int InputMouseOverID = 21;
		private const int InputKeyDownID = 22;
		private const int InputKeyUpID = 23;
		private const int ItemAddedID = 24;
		private const int ItemRemovedID = 25;
		private const int ItemInsertedID = 26;
		private const int ActivationChangingID = 27;
		private const int ActivationChangedID = 28;
		private const int DataBindingID = 29;
		private const int DataBoundID = 30;
		private const int ItemRenderingID = 31;
		/// <summary>
		/// ItemRendered is the last local slot: 3 + 30 - 1 = 32.
		/// </summary>
		private const int ItemRenderedID = 32;
		/// <summary>
		/// This equals the number of entries in _namesLocal, which is 30. Adding an event name
		/// means raising this and NumberOfProperties together.
		/// </summary>
		private const int NumberOfPropertiesLocal = 30;
		
		/// <summary>
		/// This is the total slot count: the 3 indices below the first local ID plus the 30 local
		/// names, so 3 + 30 = 33. It stays one more than the highest ID, 32.
		/// </summary>
		protected const int NumberOfProperties = 33;

		

		/// <summary>
		/// This is the owning control. PostBackAction reads its AutoPostBack setting and
		/// AutoPostBackFlags each time an event index is checked, so changes made to the control
		/// after construction are seen.
		/// </summary>
		private WebDropDown _dropDown;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Defines the client-side events when using the ClientScripting object model.
		/// </summary>
		/// <param name="owner">The WebDropDown control.</param>
		/// <param name="trackViewState">
		/// if set to <c>true</c> [track view state].
		/// </param>
		/// <exclude/>
		protected internal DropDownClientEvents(WebDropDown owner, bool trackViewState)
			: base(owner, trackViewState)
		{
			// This registers the local names with the base class. It runs before any property is
			// read, so that the indices used by GetProperty and SetProperty line up with the names
			// listed above.
			AddNames(_namesLocal);
			// This is kept so PostBackAction can consult the owner's postback settings. It is not
			// null whenever a non-null owner is passed in.
			this._dropDown = owner;
		}


		#endregion // Constructor

		#region Properties

		#region ItemMouseDown

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// item is mouse down.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called on item mouse down.</value>
		/// <seealso cref="ItemMouseDown"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_ItemMouseDown")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ItemMouseDown
		{
			// The value is the handler name stored in slot ItemMouseDownID. When nothing has been
			// set, the designer default is the empty string, as given by DefaultValue.
			get
			{
				return GetProperty(ItemMouseDownID);
			}
			set
			{
				// This stores the handler name in slot 3. The same pattern repeats for every
				// property below, each using its own ID.
				SetProperty(ItemMouseDownID, value);
			}
		}

		#endregion ItemMouseDown
		#region ItemMouseOut

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// an item is mouse out.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event-handler that is called when item is mouse out.</value>
		/// <seealso cref="ItemMouseOut"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_ItemMouseOut")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ItemMouseOut
		{
			get
			{
				return GetProperty(ItemMouseOutID);
			}
			set
			{
				SetProperty(ItemMouseOutID, value);
			}
		}

		#endregion ItemMouseOut
		#region ItemMouseOver

		/// <summary>
		/// Gets or sets the name of the client-side event that is called when
		/// an item is mouse over.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when on item mouse over.</value>
		/// <seealso cref="ItemMouseOver"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_ItemMouseOver")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ItemMouseOver
		{
			get
			{
				return GetProperty(ItemMouseOverID);
			}
			set
			{
				SetProperty(ItemMouseOverID, value);
			}
		}

		#endregion ItemMouseOver
		#region ValueChanging

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// the value is changing.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownEditEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client side event-handler that is called when value is changing.</value>
		/// <seealso cref="ValueChanging"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownEditEventArgs">DropDownEditEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownEditEventArgs")]
		[LocalizedDescription("LD_DD_CE_ValueChanging")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ValueChanging
		{
			get
			{
				// ValueChanging uses slot 6. Only ValueChanged, not ValueChanging, is considered
				// by PostBackAction.
				return GetProperty(ValueChangingID);
			}
			set
			{
				SetProperty(ValueChangingID, value);
			}
		}

		#endregion ValueChanging
		#region ValueChanged

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// the value is changed.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownEditEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when value is changed.</value>
		/// <seealso cref="ValueChanged"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownEditEventArgs">DropDownEditEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownEditEventArgs")]
		[LocalizedDescription("LD_DD_CE_ValueChanged")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ValueChanged
		{
			get
			{
				// ValueChanged uses slot 7. This is the only index for which the control's
				// AutoPostBack switch forces a postback.
				return GetProperty(ValueChangedID);
			}
			set
			{
				SetProperty(ValueChangedID, value);
			}
		}

		#endregion ValueChanged
		#region Focus

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// the dropdown gets focus.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when dropdown gets focus.</value>
		/// <seealso cref="Focus"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_Focus")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string Focus
		{
			get
			{
				return GetProperty(FocusID);
			}
			set
			{
				SetProperty(FocusID, value);
			}
		}

		#endregion Focus

		#region Blur

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// the dropdown loses focus in client-side events of WebDropDown.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when the dropdown loses focus in client-side events of WebDropDown.</value>
		/// <seealso cref="Blur"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_Blur")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string Blur
		{
			get
			{
				return GetProperty(BlurID);
			}
			set
			{
				SetProperty(BlurID, value);
			}
		}

		#endregion Blur
		#region InputKeyDown

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// key gets down for input element.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when key gets down for input element.</value>
		/// <seealso cref="InputKeyDown"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_InputKeyDown")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string InputKeyDown
		{
			get
			{
				return GetProperty(InputKeyDownID);
			}
			set
			{
				SetProperty(InputKeyDownID, value);
			}
		}

		#endregion InputKeyDown
		#region InputKeyUp

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// key gets Up for input element.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when key gets Up for input element.</value>
		/// <seealso cref="InputKeyUp"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_InputKeyUp")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string InputKeyUp
		{
			get
			{
				return GetProperty(InputKeyUpID);
			}
			set
			{
				SetProperty(InputKeyUpID, value);
			}
		}

		#endregion InputKeyUp

		#region SelectionChanging

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// the selection is changing.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownSelectionEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when selection is changing.</value>
		/// <seealso cref="SelectionChanging"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownSelectionEventArgs">DropDownSelectionEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownSelectionEventArgs")]
		[LocalizedDescription("LD_DD_CE_SelectionChanging")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string SelectionChanging
		{
			get
			{
				// SelectionChanging uses slot 10. Unlike SelectionChanged, it never causes a
				// postback through PostBackAction.
				return GetProperty(SelectionChangingID);
			}
			set
			{
				SetProperty(SelectionChangingID, value);
			}
		}

		#endregion SelectionChanging
		#region SelectionChanged

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		///  selection changed for the client-side events of WebDropDown.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownSelectionEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when  selection changed for the client-side events of WebDropDown.</value>
		/// <seealso cref="SelectionChanged"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownSelectionEventArgs">DropDownSelectionEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownSelectionEventArgs")]
		[LocalizedDescription("LD_DD_CE_SelectionChanged")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string SelectionChanged
		{
			get
			{
				// SelectionChanged uses slot 11. Its postback behaviour comes only from
				// AutoPostBackFlags.SelectionChanged, and AutoPostBack is ignored for it.
				return GetProperty(SelectionChangedID);
			}
			set
			{
				SetProperty(SelectionChangedID, value);
			}
		}


		#endregion SelectionChanged
		#region DropDownClosing

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called on client 
		/// when the dropdown is closing.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownContainerEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called on client  when the dropdown is closing.</value>
		/// <seealso cref="DropDownClosing"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownContainerEventArgs">DropDownContainerEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownContainerEventArgs")]
		[LocalizedDescription("LD_DD_CE_DropDownClosing")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DropDownClosing
		{
			get
			{
				return GetProperty(DropDownClosingID);
			}
			set
			{
				SetProperty(DropDownClosingID, value);
			}
		}

		#endregion DropDownClosing
		#region DropDownOpening

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when the 
		/// dropdown is opening.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownContainerEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when the dropdown is opening.</value>
		/// <seealso cref="DropDownOpening"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownContainerEventArgs">DropDownContainerEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownContainerEventArgs")]
		[LocalizedDescription("LD_DD_CE_DropDownOpening")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DropDownOpening
		{
			get
			{
				return GetProperty(DropDownOpeningID);
			}
			set
			{
				SetProperty(DropDownOpeningID, value);
			}
		}

		#endregion DropDownOpening
		#region DropDownClosed

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called on client 
		/// when the dropdown is closed.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownContainerEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called on client when the dropdown is closed.</value>
		/// <seealso cref="DropDownClosed"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownContainerEventArgs">DropDownContainerEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownContainerEventArgs")]
		[LocalizedDescription("LD_DD_CE_DropDownClosed")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DropDownClosed
		{
			get
			{
				return GetProperty(DropDownClosedID);
			}
			set
			{
				SetProperty(DropDownClosedID, value);
			}
		}

		#endregion DropDownClosed
		#region DropDownOpened

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called on client 
		/// when the dropdown is opened.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownContainerEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called on client when the dropdown is opened.</value>
		/// <seealso cref="DropDownOpened"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownContainerEventArgs">DropDownContainerEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownContainerEventArgs")]
		[LocalizedDescription("LD_DD_CE_DropDownOpened")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DropDownOpened
		{
			get
			{
				return GetProperty(DropDownOpenedID);
			}
			set
			{
				SetProperty(DropDownOpenedID, value);
			}
		}

		#endregion DropDownOpened
		#region ItemsRequested

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// items is requested.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when items is requested.</value>
		/// <seealso cref="ItemsRequested"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_ItemsRequested")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ItemsRequested
		{
			get
			{
				return GetProperty(ItemsRequestedID);
			}
			set
			{
				SetProperty(ItemsRequestedID, value);
			}
		}

		#endregion ItemsRequested
		#region AutoFilterStarted

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called before auto filtering 
		/// of items starts.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client-side event handler should be a function taking two parameters. The first
		/// argument represents the id of the WebDropDown firing the event. The second parameter represents the
		/// event arguments and it is of type <b>Infragistics.Web.UI.ListControls.DropDownEditEventArgs</b>.</span>
		/// </remarks>
		/// <value>The name of the client-side event-handler that is called before auto filtering of items starts.</value>
		/// <seealso cref="AutoFilterStarted"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownEditEventArgs">DropDownEditEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownEditEventArgs")]
		[LocalizedDescription("LD_DD_CE_AutoFilterStarted")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string AutoFilterStarted
		{
			get
			{
				// AutoFilterStarted maps to slot 15, the position of its name in _namesLocal plus
				// 3.
				return GetProperty(AutoFilterStartedID);
			}
			set
			{
				SetProperty(AutoFilterStartedID, value);
			}
		}

		#endregion AutoFilterStarted
		#region AutoFilterStarting

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called before auto filtering 
		/// of items starts.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client-side event handler should be a function taking two parameters. The first
		/// argument represents the id of the WebDropDown firing the event. The second parameter represents the
		/// event arguments and it is of type <b>Infragistics.Web.UI.ListControls.DropDownEditEventArgs</b>.</span>
		/// </remarks>
		/// <value>The name of the client-side event-handler that is called before auto filtering of items starts.</value>
		/// <seealso cref="AutoFilterStarting"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownEditEventArgs">DropDownEditEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownEditEventArgs")]
		[LocalizedDescription("LD_DD_CE_AutoFilterStarting")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string AutoFilterStarting
		{
			get
			{
				// AutoFilterStarting maps to slot 16.
				return GetProperty(AutoFilterStartingID);
			}
			set
			{
				SetProperty(AutoFilterStartingID, value);
			}
		}

		#endregion AutoFilterStarting
		

		#region InputMouseDown

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// control is mouse down for input element.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when control is mouse down for input element.</value>
		/// <seealso cref="InputMouseDown"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_InputMouseDown")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string InputMouseDown
		{
			get
			{
				return GetProperty(InputMouseDownID);
			}
			set
			{
				SetProperty(InputMouseDownID, value);
			}
		}

		#endregion InputMouseDown
		#region InputMouseOver

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// control is mouse over for input element.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when control is mouse over for input element.</value>
		/// <seealso cref="InputMouseOver"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_InputMouseOver")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string InputMouseOver
		{
			get
			{
				return GetProperty(InputMouseOverID);
			}
			set
			{
				SetProperty(InputMouseOverID, value);
			}
		}

		#endregion InputMouseOver
		#region InputMouseOut

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// control is mouse out for input element.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event-handler that is called when control is mouse out for input element.</value>
		/// <seealso cref="InputMouseOut"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_InputMouseOut")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string InputMouseOut
		{
			get
			{
				return GetProperty(InputMouseOutID);
			}
			set
			{
				SetProperty(InputMouseOutID, value);
			}
		}

		#endregion InputMouseOut

		#region ItemAdded

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// an item is added.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when item is added.</value>
		/// <seealso cref="ItemAdded"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_ItemAdded")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ItemAdded
		{
			get
			{
				return GetProperty(ItemAddedID);
			}
			set
			{
				SetProperty(ItemAddedID, value);
			}
		}

		#endregion ItemAdded
		#region ItemRemoved

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called on client 
		/// when an item is removed.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>           The name of the client-side event handler that is called on client 
		/// when an item is removed.</value>
		/// <seealso cref="ItemRemoved"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_ItemRemoved")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ItemRemoved
		{
			get
			{
				return GetProperty(ItemRemovedID);
			}
			set
			{
				SetProperty(ItemRemovedID, value);
			}
		}

		#endregion ItemRemoved
		#region ItemInserted

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when an 
		/// item is added to the dropdown via a call to addItemAt.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when an item is added to the dropdown via a call to addItemAt.</value>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_ItemInserted")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ItemInserted
		{
			get
			{
				return GetProperty(ItemInsertedID);
			}
			set
			{
				SetProperty(ItemInsertedID, value);
			}
		}

		#endregion ItemInserted
		#region ActivationChanging

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called on client 
		/// when the activation state is changing.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownActivationEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called on client when the activation state is changing.</value>
		/// <seealso cref="ActivationChanging"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownActivationEventArgs">DropDownActivationEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownActivationEventArgs")]
		[LocalizedDescription("LD_DD_CE_ActivationChanging")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ActivationChanging
		{
			get
			{
				return GetProperty(ActivationChangingID);
			}
			set
			{
				SetProperty(ActivationChangingID, value);
			}
		}

		#endregion ActivationChanging
		#region ActivationChanged

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called on client 
		/// when the activation state is changed.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownActivationEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called on client when the activation state is changed.</value>
		/// <seealso cref="ActivationChanged"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownActivationEventArgs">DropDownActivationEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownActivationEventArgs")]
		[LocalizedDescription("LD_DD_CE_ActivationChanged")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ActivationChanged
		{
			get
			{
				return GetProperty(ActivationChangedID);
			}
			set
			{
				SetProperty(ActivationChangedID, value);
			}
		}

		#endregion ActivationChanged
		#region DataBinding

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when
		/// data binding is done.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when data binding is done.</value>
		/// <seealso cref="DataBinding"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[LocalizedDescription("LD_DD_CE_DataBinding")]
        [SwitchToDesignView(true)]
        
		public string DataBinding
		{
			get
			{
				return GetProperty(DataBindingID);
			}
			set
			{
				SetProperty(DataBindingID, value);
			}
		}

		#endregion DataBinding
		#region DataBound

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when data is bound.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when data is bound.</value>
		/// <seealso cref="DataBound"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [SwitchToDesignView(true)]
        
		[LocalizedDescription("LD_DD_CE_DataBound")]
		public string DataBound
		{
			get
			{
				return GetProperty(DataBoundID);
			}
			set
			{
				SetProperty(DataBoundID, value);
			}
		}

		#endregion DataBound
		#region ItemRendering

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called on client when 
		/// a dropdown item is rendered.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called on client 
		/// when a dropdown item is rendered.</value>
		/// <seealso cref="ItemRendering"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[LocalizedDescription("LD_DD_CE_ItemRendering")]
        [SwitchToDesignView(true)]
        
		public string ItemRendering
		{
			get
			{
				return GetProperty(ItemRenderingID);
			}
			set
			{
				SetProperty(ItemRenderingID, value);
			}
		}

		#endregion ItemRendering
		#region ItemRendered

		/// <summary>
		/// Gets or sets the name of the client-side event handler that is called when 
		/// a dropdown item is rendered.
		/// </summary>
		/// <remarks>
		/// <span class='note'>Note: the client event handler should be a function taking 
		/// two parameters. The first argument represents the id of the WebDropDown 
		/// firing the event. The second parameter is of type <b>Infragistics.Web.UI.ListControls.DropDownControlEventArgs</b></span>
		/// </remarks>
		/// <value>The name of the client-side event handler that is called when a dropdown item is rendered.</value>
		/// <seealso cref="ItemRendered"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.DropDownControlEventArgs">DropDownControlEventArgs class</seealso>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs")]
		[LocalizedDescription("LD_DD_CE_ItemRendered")]
        [SwitchToDesignView(true)]
        
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ItemRendered
		{
			get
			{
				// This is the highest local slot, 32, which is one less than NumberOfProperties.
				return GetProperty(ItemRenderedID);
			}
			set
			{
				SetProperty(ItemRenderedID, value);
			}
		}

		#endregion ItemRendered
		#endregion //Properties

		#region Base class overrides

		#region PostBackAction


		/// <summary>
		/// When the dropdown performs auto postback, it sets the update mode of its inner web panel 
		/// control to Always. And even though its methods perform update to the UCs and HF in server
		/// code, we need to explicitly specify which of the server-side events it has are going to 
		/// result in the partial-update back, and what would be the rendering on which the server UCs 
		/// and HF are going to be brought back. Because setting the TriggerPostback flag to On for ALL 
		/// client-side events will produce rendering on EACH event even when that's not needed, we 
		/// choose to set it for just the AutoPostBack event for which we have a flag in AutoPostbackFlags.
		/// 
		/// If the dropdown has AutoPostBack = true, we TriggerPostBack, ELSE based on the AutoPostBack Flags
		/// value within the dropdown, we specify whether to TriggerPostback for a client TriggerEvent.
		/// </summary>
		/// <param name="indexOfClientEventName">The index of client event name.</param>
		/// <returns>
		/// PostBackAction Flag which specifies whether to TriggerPostback for a client event
		/// </returns>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			// This is true only for the ValueChanged index, which is 7. The ValueChanging index,
			// 6, does not match, so ValueChanging always falls through to Off.
			bool isValueChanging = ( indexOfClientEventName == ((int)DropDownClientEvents.ValueChangedID) );
			// If the combo's ValueChanged client event is raised, and the control has AutoPostBack = true,
			// return AutoPostBackFlage
			if ( this._dropDown.AutoPostBack && isValueChanging )
			{
				// AutoPostBack on the control takes precedence: ValueChanged posts back whatever
				// AutoPostBackFlags.ValueChanged is set to.
				return AutoPostBackFlag.On;
			}
			else if ( isValueChanging )
			{
				// With AutoPostBack off, the per-event flag decides the behaviour for
				// ValueChanged.
				return this._dropDown.AutoPostBackFlags.ValueChanged;
			}
			else if ( indexOfClientEventName == ( (int)( DropDownClientEvents.SelectionChangedID ) ) )
			{
				// SelectionChanged, which is 11, is governed only by its own flag. AutoPostBack
				// being true does not force it on.
				return this._dropDown.AutoPostBackFlags.SelectionChanged;
			}
			else
			{
				// Every other event index, including any outside the local range, never triggers a
				// postback. This avoids a partial-update render on events that have no postback
				// flag.
				return AutoPostBackFlag.Off;
			}
		}

		#endregion

		#endregion
	}
}
