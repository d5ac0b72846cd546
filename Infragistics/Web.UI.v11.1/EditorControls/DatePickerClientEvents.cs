using System;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using System.Drawing.Design;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Represents the client-side events of the <see cref="WebDatePicker"/> control.
	/// </summary>
	public class DatePickerClientEvents : TextEditorClientEvents
	{
		// These are the ids at which specific events are stored in the internal array.
		private const int CalendarOpeningID				= 18;
		/// <summary>
		/// Continues after the last base ID (17); _namesLocal must stay in the same order, with
		/// "CalendarOpening" at 18.
		/// </summary>
		private const int CalendarOpenedID				= 19;
		private const int CalendarClosedID				= 20;
		private const int CalendarAnimationStoppedID	= 21;

		// Local id of common properties.
		private const int NumberOfPropertiesLocal		= 4;

		// The total number of properties = local + derived + updated
		protected const int NumberOfProperties = NumberOfPropertiesLocal + TextEditorClientEvents.NumberOfProperties;

		#region Constructor

		/// <summary>
		/// Base names are added first in the base constructor, then these, so the calendar names
		/// come after the text editor names.
		/// </summary>
		protected internal DatePickerClientEvents(WebDatePicker owner, bool trackViewState)
			: base(owner, trackViewState)
		{
			this.AddNames(_namesLocal);
		}

		#endregion
		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebDatePicker.CalendarOpening"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebDatePicker.CalendarOpening"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebDatePicker", "eventArgs", "Infragistics.Web.UI.CancelEventArgs" )]
		[LocalizedDescription( "LD_DatePickerClientEvents_CalendarOpening" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string CalendarOpening
		{
			get
			{
				return GetProperty( CalendarOpeningID );
			}
			set
			{
				SetProperty( CalendarOpeningID, value );
			}
		}
		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebDatePicker.CalendarOpened"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebDatePicker.CalendarOpened"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebDatePicker", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
		[LocalizedDescription( "LD_DatePickerClientEvents_CalendarOpened" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string CalendarOpened
		{
			get
			{
				return GetProperty( CalendarOpenedID );
			}
			set
			{
				SetProperty( CalendarOpenedID, value );
			}
		}
		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebDatePicker.CalendarClosed"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebDatePicker.CalendarClosed"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebDatePicker", "eventArgs", "Infragistics.Web.UI.TextEditorValueChangingEventArgs" )]
		[LocalizedDescription( "LD_DatePickerClientEvents_CalendarClosed" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string CalendarClosed
		{
			get
			{
				return GetProperty( CalendarClosedID );
			}
			set
			{
				SetProperty( CalendarClosedID, value );
			}
		}
		/// <summary>
		/// Sets or gets the name of the function that is to be invoked when the <see cref="WebDatePicker.CalendarAnimationStopped"/> event is called causing a client-side event.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property represents the client-side event that occurs when <see cref="WebDatePicker.CalendarAnimationStopped"/> event fires.</p>
		/// <p class="body">Click the popup (at run-time) to display the Code Editor -&#160;in which you enter the JavaScript that is to be executed when the specific client-side event takes place.</p>
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebDatePicker", "eventArgs", "Infragistics.Web.UI.DatePickerAnimationStoppedEventArgs" )]
		[LocalizedDescription( "LD_DatePickerClientEvents_CalendarAnimationStopped" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[SwitchToDesignView( true )]
		public string CalendarAnimationStopped
		{
			get
			{
				return GetProperty( CalendarAnimationStoppedID );
			}
			set
			{
				SetProperty( CalendarAnimationStoppedID, value );
			}
		}

		// private static array to allow client events to be serialized
		private static string[] _namesLocal = new string[] { "CalendarOpening", "CalendarOpened", "CalendarClosed", "CalendarAnimationStopped" };

	}


}
