/*
 * Keeps the names of client-side script handlers for a month calendar's events as string
 * properties. Each value is read and written through the base class's GetProperty and SetProperty
 * under a fixed integer ID. The constructor registers the sixteen local event names with the base
 * through AddNames, and each public property pairs one of those names with its ID. PostBackAction
 * is overridden so that, of these events, only SelectionChanged and VisibleMonthChanged take their
 * postback behaviour from the owning calendar's AutoPostBackFlags; every other ID gets
 * AutoPostBackFlag.Off.
 */
using System.ComponentModel;
using System.Web;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
	#region CalendarClientEvents class
    /// <summary>
    /// Event handler names for a WebMonthCalendar. The owner passed to the constructor is typed as
    /// WebMonthCalendar, which keeps the casts of Owner in PostBackAction valid.
    /// </summary>
    public class CalendarClientEvents : ClientEventsBase
    {
        #region Constants

        /// <summary>
        /// Each ID is 3 plus the position of its name in _namesLocal. For example,
        /// VisibleMonthChanging at position 0 has ID 3, and ListAnimationStopped at position 15 has
        /// ID 18. Adding or reordering a name therefore means renumbering these constants to match.
        /// </summary>
        private const int VisibleMonthChangingID = 3;
        private const int VisibleMonthChangedID = 4;
        private const int SelectionChangingID = 5;
        private const int SelectionChangedID = 6;
        
        /// <summary>
        /// RenderDay through MouseOut continue the sequence at positions 4 to 7 of _namesLocal.
        /// </summary>
        private const int RenderDayID = 7;
        private const int MouseDownID = 8;
        private const int MouseOverID = 9;
        private const int MouseOutID = 10;

        /// <summary>
        /// The keyboard and focus events follow at positions 8 to 10 of _namesLocal.
        /// </summary>
        private const int KeyDownID = 11;
        private const int FocusID = 12;
        private const int BlurID = 13;

        /// <summary>
        /// The drop-down list events take the last five IDs, 14 to 18, matching the last five
        /// entries of _namesLocal.
        /// </summary>
        private const int ListOpeningID = 14;
        private const int ListOpenedID = 15;
        private const int ListClosingID = 16;
        private const int ListClosedID = 17;
        private const int ListAnimationStoppedID = 18;

        /// <summary>
        /// The order of this array must follow the ID constants above, because each property looks
        /// its value up by ID rather than by name.
        /// </summary>
        private static string[] _namesLocal = new string[] {
			"VisibleMonthChanging",
			"VisibleMonthChanged",
			"SelectionChanging",
			"SelectionChanged",
			"RenderDay",
			"MouseDown",
			"MouseOver",
			"MouseOut",
            "KeyDown",
            "Focus",
            "Blur",
			"ListOpening",
			"ListOpened",
			"ListClosing",
			"ListClosed",
			"ListAnimationStopped" };

		/// <summary>
		/// Equals the number of entries in _namesLocal and the number of ID constants in this
		/// class.
		/// </summary>
		private const int NumberOfPropertiesLocal = 16;

        /// <summary>
        /// One past the highest local ID, 18, so 19 = 3 + NumberOfPropertiesLocal.
        /// </summary>
        protected const int NumberOfProperties = 19; 

		#endregion Constants

		#region Constructor

		/// <summary>
		/// trackViewState is passed through unchanged to the base constructor together with the
		/// owning calendar.
		/// </summary>
		protected internal CalendarClientEvents( WebMonthCalendar owner, bool trackViewState )
			: base( owner, trackViewState )
		{
            // Registers the local names after the base construction has run, so that the IDs 3 to
            // 18 resolve to these names.
            AddNames(_namesLocal);
		}

		#endregion Constructor

		#region Implementation

		#region API

		/// <summary>
		/// The attributes only affect designers and serialization. DefaultValue("") marks an empty
		/// string as the unset value. ClientSideEventArguments records that the handler receives a
		/// WebMonthCalendar sender and a VisibleMonthChangingEventArgs.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_VisibleMonthChanging")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.VisibleMonthChangingEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
        public string VisibleMonthChanging
		{
			get
			{
				// Returns whatever the base stores under ID 3.
				return GetProperty( VisibleMonthChangingID );
			}
			set
			{
				// Stores the handler name under ID 3 with no validation in this class.
				SetProperty( VisibleMonthChangingID, value );
			}
		}


		/// <summary>
		/// VisibleMonthChanged is one of the two events whose postback setting is read from the
		/// owner's AutoPostBackFlags in PostBackAction.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_VisibleMonthChanged")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.VisibleMonthChangedEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		public string VisibleMonthChanged
		{
			get
			{
				// Reads ID 4, the same ID that PostBackAction tests against.
				return GetProperty( VisibleMonthChangedID );
			}
			set
			{
				SetProperty( VisibleMonthChangedID, value );
			}
		}


		/// <summary>
		/// SelectionChanging maps to ID 5. PostBackAction returns Off for it, unlike
		/// SelectionChanged.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_SelectionChanging")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarSelectionChangingEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		public string SelectionChanging
		{
			get
			{
				return GetProperty( SelectionChangingID );
			}
			set
			{
				// Stores the value under ID 5.
				SetProperty( SelectionChangingID, value );
			}
		}


		/// <summary>
		/// SelectionChanged, ID 6, is the other event that can post back according to the owner's
		/// AutoPostBackFlags.SelectionChanged.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_SelectionChanged")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarSelectionChangedEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		public string SelectionChanged
		{
			get
			{
				return GetProperty( SelectionChangedID );
			}
			set
			{
				// Writes ID 6, the ID that the first branch of PostBackAction checks.
				SetProperty( SelectionChangedID, value );
			}
		}



		/// <summary>
		/// RenderDay handlers receive a CalendarRenderDayEventArgs. The value is stored under ID 7.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_RenderDay")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarRenderDayEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
        public string RenderDay
		{
			get
			{
				return GetProperty( RenderDayID );
			}
			set
			{
				SetProperty( RenderDayID, value );
			}
		}


		/// <summary>
		/// MouseDown declares CancelEventArgs as its handler argument. Among these events, only
		/// KeyDown shares that argument type.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_MouseDown")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CancelEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
        public string MouseDown
		{
			get
			{
				return GetProperty( MouseDownID );
			}
			set
			{
				// Stores the value under ID 8.
				SetProperty( MouseDownID, value );
			}
		}

		/// <summary>
		/// MouseOver and MouseOut both declare the plain EventArgs type, with IDs 9 and 10.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_MouseOver")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
        public string MouseOver
		{
			get
			{
				return GetProperty( MouseOverID );
			}
			set
			{
				SetProperty( MouseOverID, value );
			}
		}

		/// <summary>
		/// Stored under ID 10, the last of the mouse events.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_MouseOut")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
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
        /// KeyDown declares CancelEventArgs, like MouseDown. Its ID is 11.
        /// </summary>
        [LocalizedDescription("LD_CalendarClientEvents_KeyDown")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CancelEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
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
		/// Focus and Blur use IDs 12 and 13 and the plain EventArgs type.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_Focus")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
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
		/// Blur reads and writes ID 13.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_Blur")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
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
		/// ListOpening, ID 14, is the first of the drop-down list events. It declares its own
		/// CalendarListOpeningEventArgs.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_ListOpening")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListOpeningEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
        public string ListOpening
		{
			get
			{
				return GetProperty( ListOpeningID );
			}
			set
			{
				SetProperty( ListOpeningID, value );
			}
		}

		/// <summary>
		/// ListOpened is stored under ID 15.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_ListOpened")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListOpenedEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
        public string ListOpened
		{
			get
			{
				return GetProperty( ListOpenedID );
			}
			set
			{
				SetProperty( ListOpenedID, value );
			}
		}

		/// <summary>
		/// ListClosing and ListClosed both declare CalendarListCloseEventArgs, but they keep
		/// separate IDs, 16 and 17.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_ListClosing")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListCloseEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
        public string ListClosing
		{
			get
			{
				return GetProperty( ListClosingID );
			}
			set
			{
				SetProperty( ListClosingID, value );
			}
		}

		/// <summary>
		/// Reads and writes ID 17.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientEvents_ListClosed")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListCloseEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
        public string ListClosed
		{
			get
			{
				return GetProperty( ListClosedID );
			}
			set
			{
				SetProperty( ListClosedID, value );
			}
		}

        /// <summary>
        /// ListAnimationStopped has the highest ID, 18, which is why NumberOfProperties is 19.
        /// </summary>
        [LocalizedDescription("LD_CalendarClientEvents_ListAnimationStopped")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListAnimationStoppedEventArgs")]
        [Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
        public string ListAnimationStopped
		{
			get
			{
				return GetProperty( ListAnimationStoppedID );
			}
			set
			{
				// Stores the value under ID 18.
				SetProperty( ListAnimationStoppedID, value );
			}
		}

		#endregion // API

		#region Overrides

		/// <summary>
		/// Receives an ID from the constants above and decides how that event posts back. The
		/// answer for the two changed events comes from the owner's flags, and every other ID gets
		/// Off.
		/// </summary>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			// The IDs are compared directly. For example, 6 returns the owner's SelectionChanged
			// flag, 4 returns its VisibleMonthChanged flag, and 5 (SelectionChanging) falls
			// through to AutoPostBackFlag.Off.
			if ( indexOfClientEventName == SelectionChangedID )
				return ((WebMonthCalendar)Owner).AutoPostBackFlags.SelectionChanged;
			else if ( indexOfClientEventName == VisibleMonthChangedID )
				return ((WebMonthCalendar)Owner).AutoPostBackFlags.VisibleMonthChanged;
			else
				return AutoPostBackFlag.Off;
		}


		#endregion // Overrides

		#endregion // Implementation
	}

	#endregion // CalendarClientEvents class	
}
