namespace Infragistics.Web.UI.EditorControls
{
	using System;
	using Infragistics.Web.UI.Framework;
	using System.Web.UI;
	using System.Drawing.Design;
	using System.ComponentModel;

	/// <summary>
	/// Represents the client-side events of the <see cref="WebTextEditor"/> class.
	/// </summary>
	/// <remarks>
	/// <para class="body">Click the popup (ellipses) button to display the JavaScript Code Editor -&#160;in which you enter the JavaScript to be executed when the specific client-side event takes place.</para>
	/// <para class="body">You can select the object representing the sender and the event argument object specific to the client-side event.</para>
	/// <para class="body">These are useful when using the object model to manipulate the client objects while in the client-side event.</para>
	/// </remarks>
	public class TextEditorClientEvents : ClientEventsBase
	{
		// These are the ids at which specific events are stored in the internal array.
		private const int ValueChangingID			= 3;
		/// <summary>
		/// IDs are consecutive from 3 to 17 and follow the order of _namesLocal, so the name at
		/// position i belongs to ID 3 + i. IDs below 3 are taken by ClientEventsBase.
		/// </summary>
		private const int ValueChangedID			= 4;
		private const int TextChangedID				= 5;
		private const int KeyDownID					= 6;
		private const int KeyPressID				= 7;
		private const int KeyUpID					= 8;
		private const int MouseDownID				= 9;
		private const int MouseUpID					= 10;
		private const int MouseMoveID				= 11;
		private const int MouseOutID				= 12;
		private const int FocusID					= 13;
		private const int BlurID					= 14;
		private const int SpinID					= 15;
		private const int InvalidValueID			= 16;
		private const int CustomButtonClickID		= 17;

		// Local id of common properties.
		private const int NumberOfPropertiesLocal					= 15;

		// The total number of properties = local + derived + updated
		protected const int NumberOfProperties = NumberOfPropertiesLocal + ClientEventsBase.NumberOfProperties;

	#region Constructor

		/// <summary>
		/// Registers this class's event names after the base names, so their positions line up with
		/// the IDs above.
		/// </summary>
		protected internal TextEditorClientEvents( WebTextEditor owner, bool trackViewState )
			: base( owner, trackViewState )
		{
			AddNames( _namesLocal );
		}

	#endregion //Constructor

	#region Local properties

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.ValueChanging"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.ValueChanging"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// <p class="body">The ValueChanging event fires whenever the text in the editor changes that would cause the value of the editor to change.</p>
		/// <p class="body">That is, if this event fires, the value of the editor should change even if the entire text is different.</p>
		/// <p class="body">When we are typing characters into the text, this is called after each key is typed.</p>
		/// <p class="body">If the value is changed because of a spinner button click, this is called before the ValueChanged event, but after the new text is set</p>
		/// <p class="body">If the text is changed programmatically without changing the value, this event is not called.</p>
		/// <p class="body">If the value is changed because of a postback, the customer can cancel the event argument to cancel the postback.</p>
		/// <p class="body">We call this event before the new text is validated or before the text is set into the editor.</p>
		/// <p class="body">The Value Changing and ValueChanged events are different in that this is cancelable and sends the new text before it has been validated or set.</p>
		/// <p class="body">This event is sent even if the restriction model is set to set the text directly without any validation.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.TextEditorValueChangingEventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_ValueChanging" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string ValueChanging
		{
			get
			{
				return GetProperty( ValueChangingID );
			}
			set
			{
				SetProperty( ValueChangingID, value );
			}
		}

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.ValueChanged"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.ValueChanged"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.TextEditorValueChangedEventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_ValueChanged" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string ValueChanged
		{
			get
			{
				return GetProperty( ValueChangedID );
			}
			set
			{
				SetProperty( ValueChangedID, value );
			}
		}

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.TextChanged"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.TextChanged"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.TextEditorTextChangedEventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_TextChanged" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string TextChanged
		{
			get
			{
				return GetProperty( TextChangedID );
			}
			set
			{
				SetProperty( TextChangedID, value );
			}
		}


		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.KeyDown"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.KeyDown"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.TextEditorKeyEventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_KeyDown" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string KeyDown
		{
			get
			{
				return GetProperty( KeyDownID );
			}
			set
			{
				SetProperty( KeyDownID, value );
			}
		}

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.KeyPress"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.KeyPress"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.TextEditorKeyPressEventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_KeyPress" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string KeyPress
		{
			get
			{
				return GetProperty( KeyPressID );
			}
			set
			{
				SetProperty( KeyPressID, value );
			}
		}

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.KeyUp"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.KeyUp"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.TextEditorKeyEventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_KeyUp" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string KeyUp
		{
			get
			{
				return GetProperty( KeyUpID );
			}
			set
			{
				SetProperty( KeyUpID, value );
			}
		}

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.Focus"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.Focus"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_Focus" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string Focus
		{
			get
			{
				return GetProperty( FocusID );
			}
			set
			{
				SetProperty( FocusID, value );
			}
		}
		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.Blur"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.Blur"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_Blur" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string Blur
		{
			get
			{
				return GetProperty( BlurID );
			}
			set
			{
				SetProperty( BlurID, value );
			}
		}



		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.Spin"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.Spin"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.TextEditorSpinEventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_Spin" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string Spin
		{
			get
			{
				return GetProperty( SpinID );
			}
			set
			{
				SetProperty( SpinID, value );
			}
		}




		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.InvalidValueEntered"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.InvalidValueEntered"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_InvalidValue" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string InvalidValueEntered
		{
			get
			{
				return GetProperty( InvalidValueID );
			}
			set
			{
				SetProperty( InvalidValueID, value );
			}
		}

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.MouseDown"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.MouseDown"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.CancelEventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_MouseDown" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string MouseDown
		{
			get
			{
				return GetProperty( MouseDownID );
			}
			set
			{
				SetProperty( MouseDownID, value );
			}
		}

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.MouseUp"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.MouseUp"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_MouseUp" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string MouseUp
		{
			get
			{
				return GetProperty( MouseUpID );
			}
			set
			{
				SetProperty( MouseUpID, value );
			}
		}

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.MouseMove"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.MouseMove"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_MouseMove" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string MouseMove
		{
			get
			{
				return GetProperty( MouseMoveID );
			}
			set
			{
				SetProperty( MouseMoveID, value );
			}
		}
		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.MouseOut"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.MouseOut"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_MouseOut" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string MouseOut
		{
			get
			{
				return GetProperty( MouseOutID );
			}
			set
			{
				SetProperty( MouseOutID, value );
			}
		}

		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebTextEditor.CustomButtonClick"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebTextEditor.CustomButtonClick"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTextEditor", "eventArgs", "Infragistics.Web.UI.CancelEventArgs" )]
		[LocalizedDescription( "LD_TextEditorClientEvents_CustomButton" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string CustomButtonClick
		{
			get
			{
				return GetProperty( CustomButtonClickID );
			}
			set
			{
				SetProperty( CustomButtonClickID, value );
			}
		}


		#endregion //Local Properties

		// private static array to allow client events to be serialized
		private static string[] _namesLocal = new string[]	{"ValueChanging", "ValueChanged", "TextChanged", "KeyDown"
															, "KeyPress", "KeyUp", "MouseDown", "MouseUp", "MouseMove", "MouseOut"
															, "Focus", "Blur", "Spin", "InvalidValue", "CustomButtonClick", };

		/// <summary>
		/// Overridden. Determines whether to the client event supports post back and returns the appropriate
		/// <see cref="AutoPostBackFlag"/> value.
		/// </summary>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			// The incoming index is compared with the same IDs used for storage, so these cases
			// depend on the ID-to-name ordering.
			switch (indexOfClientEventName)
			{
				case ValueChangedID:
					// The cast needs the owner to be a WebTextEditor; the constructor only takes
					// one, and the date picker passes its owner through that constructor.
					return ((WebTextEditor)this.Owner).AutoPostBackFlags.ValueChanged;
				// Only ValueChanged and CustomButtonClick can post back; they take their setting
				// from the owner's AutoPostBackFlags. Any other event returns Off.
				case CustomButtonClickID:
					return ((WebTextEditor)this.Owner).AutoPostBackFlags.CustomButtonClick;
			}

			return AutoPostBackFlag.Off;
		}



	}
}
