namespace Infragistics.WebUI.WebControls.Buttons
{
	using Infragistics.WebUI.Shared;
	using System;
	using System.ComponentModel;
	using System.Web.UI;

	/// <summary>
	/// <para><b>Group</b>: WebButton</para>
	/// <para><b>Task</b>: Client Side Events</para>
	/// <para><b>Purpose</b></para>
	/// <para>Simplified implementation of the Client Side Events for the button</para> 
	/// </summary>
	public class ButtonClientSideEvents : IStateManager
	{
		#region Private Members
		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string InitializeID = "A";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string ClickID = "B";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string PaintID = "C";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string KeyDownID = "D";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string KeyUpID = "E";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string BlurID = "F";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string FocusID = "H";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string MouseDownID = "G";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string MouseUpID = "K";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string MouseMoveID = "L";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string MouseOutID = "M";

		/// <summary>
		/// A constant identifier used in the view state.
		/// </summary>
		private const string MouseOverID = "N";

		/// <summary>
		/// A constant editor string for the button ClientSide events
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// A flag indicating whether the control's view state is to be tracked.
		/// </summary>
		private bool isTrackingViewState;
        
		/// <summary>
		/// The container for the control's view state.
		/// </summary>
		private StateBag viewState;

		#endregion // Private Members 

		#region Constructors

		/// <summary>
		/// Constructs a ButtonClientSideEvents object.
		/// </summary>
		public ButtonClientSideEvents( ) 
		{
		}

		/// <summary>
		/// Constructs a ButtonClientSideEvents object.
		/// </summary>
		/// <param name="isTrack">Flag to turn the tracking of the ClientSideEvents on or off</param>
		internal ButtonClientSideEvents( bool isTrack ) 
		{
			// At this point no bag exists yet, so this only sets the flag. The ViewState getter
			// applies tracking when the bag is created.
			if ( isTrack ) 
			{
				((IStateManager) this).TrackViewState( );
			}
		}

		#endregion // Constructors

		#region Properties

		#region Public

		/// <summary>
		/// Represents the JavaScript function that fires when the button is initialized.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) ), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton" ), 
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_Initialize")]
		public string Initialize
		{
			get
			{
                // The letter constants are the keys stored in persisted view state. Changing one
                // strands values saved under the old letter. A missing or non-string entry reads
                // as string.Empty, never null.
                object val = this.ViewState[InitializeID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				// Any assignment, even of an empty string, goes through the lazily created bag.
				// That makes IsDataPossible true from then on.
				this.ViewState[InitializeID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when the button is clicked.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) ), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_Click")]
		public string Click
		{
			get
			{
				object val = this.ViewState[ClickID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[ClickID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when the button is painted.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) ), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_Paint")]
		public string Paint
		{
			get
			{
                object val = this.ViewState[PaintID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[PaintID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when a key is pressed down on the button.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) ), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_KeyDown")]
		public string KeyDown
		{
			get
			{
                object val = this.ViewState[KeyDownID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[KeyDownID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when a key is released on the button.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) ), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_KeyUp")]
		public string KeyUp
		{
			get
			{
                object val = this.ViewState[KeyUpID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[KeyUpID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when the button is focused on.
		/// </summary>
		[ Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_Focus")]
		public string Focus
		{
			get
			{
                object val = this.ViewState[FocusID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[FocusID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when the button is blurred out.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) ), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_Blur")]
		public string Blur
		{
			get
			{
                object val = this.ViewState[BlurID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[BlurID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when the mouse button is down.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) ), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_MouseDown")]
		public string MouseDown
		{
			get
			{
                object val = this.ViewState[MouseDownID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[MouseDownID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when the mouse button up.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor )), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_MouseUp")]
		public string MouseUp
		{
			get
			{
                object val = this.ViewState[MouseUpID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[MouseUpID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when the mouse cursor is moved.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) ), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_MouseMove")]
		public string MouseMove
		{
			get
			{
                object val = this.ViewState[MouseMoveID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[MouseMoveID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when the mouse cursor moved off of the button.
		/// </summary>
		[ Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) ), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_MouseOut")]
		public string MouseOut
		{
			get
			{
                object val = this.ViewState[MouseOutID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState[MouseOutID] = value;
			}
		}

		/// <summary>
		/// Represents the JavaScript function that fires when the mouse cursor is positioned over the button.
		/// </summary>
		[ Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
		Infragistics.WebUI.Design.ClientSideEventArguments( "oButton, oEvent" ),
		NotifyParentProperty( true ),
		DefaultValue( "" ),
		LocalizedDescription("LD_ClientSideEvents_MouseOver")]
		public string MouseOver
		{
			get
			{
                object val = this.ViewState[MouseOverID];
				return (val is string) ? (string)val : string.Empty;
			}
			set
			{
                this.ViewState[MouseOverID] = value;
			}
		}

		#endregion // Public

		#endregion // Properties

		#region Base Class Overrides

		/// <summary>
		/// Returns a string representing the state of the object. Only intended to be used while debugging.
		/// </summary>
		/// <returns></returns>
		public override string ToString( )
		{
			// With no handlers set, the result is an empty string.
			string str = string.Empty;
			if ( this.HasData( ) )
			{
				// Use the resource class to split up the string since
				// it - more than likely - would need to be done because of
				// the size.
				//
				try
				{
					// A missing resource is swallowed, and the empty string is returned instead.
					str = SR.GetString( "Button_ToString_HasData" );
				}
				catch ( System.Resources.MissingManifestResourceException )
				{
					
				}
			}

			return str;
		}

		#endregion Base Class Overrides

		#region Public Methods

		/// <summary>
		/// Resets the ClientSideEvents values and removes it from the persisted ViewState.
		/// </summary>
		public void Reset()
		{
			// Entries are removed, but the bag and its tracking state are kept. Afterwards Count
			// is 0, so HasData and Copy treat this instance as empty.
			if( this.viewState != null )
				this.viewState.Clear();
		}
		#endregion Public Methods

		#region Internal Methods

		/// <summary>
		/// Returns an indication of whether there are any ClientSideEvents set.
		/// </summary>
		/// <returns>True indicates there are events</returns>
		internal bool HasData( )
		{
			// The Count check alone is not enough. Copy writes all twelve keys, including empty
			// ones, so the bag can hold entries while every handler is blank. Each value's length
			// is checked as well.
			if ( false == ButtonClientSideEvents.IsDataPossible( this ) )
				return false;

			// Go ahead and check each of the values to see if 
			// they are empty instead relying on it to be in view state
			//
			return  this.Initialize.Length > 0 ||
				this.Click.Length > 0 ||
				this.Blur.Length > 0 ||
				this.Focus.Length > 0 ||
				this.KeyDown.Length > 0 ||
				this.KeyUp.Length > 0 ||
				this.MouseDown.Length > 0 ||
				this.MouseMove.Length > 0 ||
				this.MouseOut.Length > 0 ||
				this.MouseUp.Length > 0 ||
				this.MouseOver.Length > 0 ||
				this.Paint.Length > 0;
		}

		/// <summary>
		/// Copies the client side events to this instance
		/// </summary>
		/// <param name="evts"></param>
		public void Copy( ButtonClientSideEvents evts )
		{
			// If the source holds nothing, this instance is left as it was. Its own handlers are
			// not cleared.
			if ( false == ButtonClientSideEvents.IsDataPossible( evts ) )
				return;

			// Every key is written, even when the source value is empty. Copying one set handler
			// leaves twelve entries here, and each is marked dirty if tracking is on.
			this.Initialize = evts.Initialize;
			this.Click = evts.Click;
			this.KeyUp = evts.KeyUp;
			this.KeyDown = evts.KeyDown;
			this.Blur = evts.Blur;
			this.Focus = evts.Focus;
			this.MouseDown = evts.MouseDown;
			this.MouseMove = evts.MouseMove;
			this.MouseOut = evts.MouseOut;
			this.MouseUp = evts.MouseUp;
			this.MouseOver = evts.MouseOver;
			this.Paint = evts.Paint;
		}
		#endregion Internal Methods

		#region Private Methods

		/// <summary>
		/// Returns a flag indicating if data is possible.
		/// </summary>
		internal static bool IsDataPossible( ButtonClientSideEvents evts )
		{
			// Reads the field rather than the ViewState property, so the check never creates a
			// bag. Without values in the bag nothing can be set, and callers can return early.
			return evts != null && 
				evts.viewState != null && 
				evts.viewState.Count > 0;
		}

		#endregion // Private Methods

		#region ViewState Properties

		/// <summary>
		/// Retrieves the container for the control's view state.
		/// </summary>
		internal StateBag ViewState
		{
			get
			{
				if ( this.viewState == null )
				{
					// Created lazily on first read or write, so a property getter alone creates an
					// empty bag. Keys are case-sensitive (ignoreCase false).
					this.viewState = new StateBag( false );
					// If tracking began before the bag existed, the new bag must start tracking
					// too. Otherwise values set now would not be marked dirty and would be left
					// out of SaveViewState.
					if ( this.isTrackingViewState )
					{
						((IStateManager)this.viewState).TrackViewState( );
					}
				}

				return this.viewState;
			}
		}

		#endregion // ViewState Properties

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState 
		{
			get
			{
				return this.isTrackingViewState;
			}
		}

		/// <summary>
		/// Goes through the property, so loading works even when no value was set before and the
		/// bag does not exist yet.
		/// </summary>
		void IStateManager.LoadViewState( object savedState )
		{
			((IStateManager)this.ViewState).LoadViewState( savedState );
		}

		object IStateManager.SaveViewState( )
		{
			// When the bag was never created there is nothing to persist, and null is returned.
			if ( this.viewState != null )
			{
                return ((IStateManager)this.viewState).SaveViewState();
			}

			return null;
		}

		void IStateManager.TrackViewState( )
		{
			// Calling this again has no effect. Only an existing bag is switched on here; a bag
			// created later picks up tracking in the ViewState getter.
			if ( false == this.isTrackingViewState )
			{
				this.isTrackingViewState = true;

				if ( this.viewState != null )
				{
					((IStateManager)this.viewState).TrackViewState( );
				}
			}
		}

		#endregion // IStateManager Members
	}
}
