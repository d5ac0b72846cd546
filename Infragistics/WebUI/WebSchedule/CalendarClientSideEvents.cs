using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using Infragistics.WebUI.Design;

namespace Infragistics.WebUI.WebSchedule
{
    #region CalendarClientSideEvents
	/// <summary>
	/// Contains the client events for the calendar.
	/// </summary>
	public class CalendarClientSideEvents : IStateManager
	{		
		#region Private Vars

		/// <summary>
		/// These keys name the entries in the state bag that is saved and restored between
		/// requests. Changing one means state saved under the old key is no longer read back.
		/// </summary>
		internal const string InitializeCalendarID				= "A";
		internal const string DateClickedID						= "B";
		internal const string MonthChangedID					= "C";
		internal const string MonthChangingID					= "D";
		internal const string ValueChangedID					= "E";
		internal const string ValueChangingID					= "F";
		internal const string RenderDayID						= "G";
		private const string ClientSideEventEditor				= "Infragistics.WebUI.Design.ClientSideEventEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		
		/// <summary>
		/// Tracking state is kept even before the bag exists, so a bag created later by ViewState
		/// starts tracking too.
		/// </summary>
		internal bool isTrackingViewState						= false;
		internal StateBag viewState								= null;	
		#endregion //Private Vars

		#region Constructors

		/// <summary>
		/// Creates a new instance of the object.
		/// </summary>
		public CalendarClientSideEvents()
		{}

		/// <summary>
		/// When isTrack is true the object starts tracking at once. Values set after that are
		/// marked dirty and go into saved view state.
		/// </summary>
		internal CalendarClientSideEvents(bool isTrack)
		{
			if (isTrack)
			{
				( (IStateManager)this ).TrackViewState();
			}
		}
		#endregion //Constructors
		
		#region Properties
		/// <summary>
		/// Gets or sets the client event handler that is called as the calendar is being initialized.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientSideEvents_InitializeCalendar")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oCalendar")]
		[DefaultValue("")]
		public string InitializeCalendar
		{
			get
			{
				// A missing entry or a stored null reads as an empty string, so callers can use
				// Length without a null check. The same rule applies to every handler property
				// below.
				object tempObj = this.ViewState[ InitializeCalendarID ];
				return  tempObj is string ? ( string ) tempObj : string.Empty;
			}
			set
			{
				this.ViewState[ InitializeCalendarID ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the client event handler that is called when a date is clicked.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientSideEvents_DateClicked")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		[DefaultValue("")]
		public string DateClicked
		{
			get
			{
				object tempObj = this.ViewState[ DateClickedID ];
				return  tempObj is string ? ( string ) tempObj : string.Empty;
			}
			set
			{
				this.ViewState[ DateClickedID ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the client event handler that is called after a visible month has been changed.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientSideEvents_MonthChanged")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		[DefaultValue("")]
		public string MonthChanged
		{
			get
			{
				object tempObj = this.ViewState[ MonthChangedID ];
				return  tempObj is string ? ( string ) tempObj : string.Empty;
			}
			set
			{
				this.ViewState[ MonthChangedID ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the client event handler that is called before a visible month is changed.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientSideEvents_MonthChanging")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		[DefaultValue("")]
		public string MonthChanging
		{
			get
			{
				object tempObj = this.ViewState[ MonthChangingID ];
				return  tempObj is string ? ( string ) tempObj : string.Empty;
			}
			set
			{
				this.ViewState[ MonthChangingID ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the client event handler that is called after the calendar value has been changed.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientSideEvents_ValueChanged")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		[DefaultValue("")]
		public string ValueChanged
		{
			get
			{
				object tempObj = this.ViewState[ ValueChangedID ];
				return  tempObj is string ? ( string ) tempObj : string.Empty;
			}
			set
			{
				this.ViewState[ ValueChangedID ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the client event handler which is called before the calendar value has been changed.
		/// </summary>
		[LocalizedDescription("LD_CalendarClientSideEvents_ValueChanging")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		[DefaultValue("")]
		public string ValueChanging
		{
			get
			{
				object tempObj = this.ViewState[ ValueChangingID ];
				return  tempObj is string ? ( string ) tempObj : string.Empty;
			}
			set
			{
				this.ViewState[ ValueChangingID ] = value;
			}
		}

		[LocalizedDescription("LD_CalendarClientSideEvents_RenderDay")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oCalendar, oDay, oEvent")]
		[DefaultValue("")]
		public string RenderDay
		{
			get
			{
				object tempObj = this.ViewState[ RenderDayID ];
				return  tempObj is string ? ( string ) tempObj : string.Empty;
			}
			set
			{
				this.ViewState[ RenderDayID ] = value;
			}
		}
		#endregion //Properties
		
		#region methods

		#region Public Methods

		/// <summary>
		/// Returns a string representation of the object
		/// </summary>
		public override string ToString( )
		{
			// With no handler set the result is an empty string. If the resource string cannot be
			// found, the result is also empty instead of an error.
			string s = string.Empty;
			if ( this.HasData( ) )
			{
				try
				{
					s = SR.GetString( "ToString_HasData" );
				}
				catch ( System.Resources.MissingManifestResourceException )
				{
				}
			}
			return s;
		}

        #region Reset
        /// <summary>
        /// Resets all properties to the default value.
        /// </summary>
        public void Reset()
        {
            // Reset does not create a bag when none exists. Once cleared, every property reads
            // back as an empty string.
            if (this.viewState != null)
                viewState.Clear();
        }
		#endregion //Reset

		#endregion //Public Methods

		#region Internal Methods
		internal bool HasData( )
		{			
			// This check runs before any property is read. Reading a property goes through
			// ViewState, which would otherwise create an empty bag just to answer "no".
			if ( !IsDataPossible( this ) )
				return false;
			
			// check to see if any property has a value
			return ( (string)this.InitializeCalendar ).Length > 0 ||
				( (string)this.DateClicked ).Length > 0 ||
				( (string)this.MonthChanged ).Length > 0 ||
				( (string)this.MonthChanging ).Length > 0 ||
				( (string)this.ValueChanged ).Length > 0 ||
				( (string)this.ValueChanging ).Length > 0 ||
				( (string)this.RenderDay ).Length > 0;
		}

		/// <summary>
		/// Copies the 'evts' properties of the object
		/// </summary>
		public void Copy( CalendarClientSideEvents evts )
		{
			// A null source, or one whose bag was never created or is empty, leaves this object
			// unchanged.
			if ( !IsDataPossible( evts ) )
				return;

			// Only non-empty handlers are copied, so an empty one in the source never clears a
			// handler already set here. The result is a merge, not a replacement.
			string s = evts.InitializeCalendar;
			if ( s.Length > 0 )
				this.InitializeCalendar = s;

			s = evts.DateClicked;
			if ( s.Length > 0 )
				this.DateClicked = s;

			s = evts.MonthChanged;
			if ( s.Length > 0 )
				this.MonthChanged = s;

			s = evts.MonthChanging;
			if ( s.Length > 0 )
				this.MonthChanging = s;

			s = evts.ValueChanged;
			if ( s.Length > 0 )
				this.ValueChanged = s;

			s = evts.ValueChanging;
			if ( s.Length > 0 )
				this.ValueChanging = s;
			s = evts.RenderDay;
			if ( s.Length > 0 )
				this.RenderDay = s;

		}

		internal static bool IsDataPossible( CalendarClientSideEvents evts )
		{
			return evts != null &&
				evts.viewState != null && 
				evts.viewState.Count > 0;
		}
		#endregion //Internal Methods
		
		#endregion //methods

		#region IStateManager Implementation
		internal StateBag ViewState
		{
			get
			{
				// The bag is created only on first use, so an untouched object carries no state.
				// Anything created while tracking must track too, or values set later would not be
				// saved.
				if ( viewState == null )
				{
					viewState = new StateBag( false );
					if ( isTrackingViewState )
					{
						( (IStateManager)viewState ).TrackViewState();
					}
				}
				return viewState;
			}
		}

		bool IStateManager.IsTrackingViewState 
		{
			get { return isTrackingViewState; }
		}

		/// <summary>
		/// Going through ViewState makes sure a bag exists to load into, even when nothing was set
		/// before the restore.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			( (IStateManager)ViewState ).LoadViewState(savedState);
		}

		object IStateManager.SaveViewState() 
		{
			// If the bag was never created, nothing is saved and null is returned.
			if ( viewState != null )
			{
				return ( (IStateManager)viewState ).SaveViewState();
			}
			else
				return null;
		}

		void IStateManager.TrackViewState()
		{
			// Calling this again has no effect. The flag is set before the bag is told to track,
			// so a bag created later also tracks.
			if ( isTrackingViewState ) return;

			isTrackingViewState = true;

			if ( viewState != null )
			{
				( (IStateManager)viewState ).TrackViewState();
			}
		}
		#endregion // IStateManager Implementation
	}
    #endregion //CalendarClientSideEvents

    #region ValueChangedEventArgs

    /// <summary>
	/// Arguments that are passed to the OnValueChanged event handler for when the Value has been changed in the calendar.
	/// </summary>
	public class ValueChangedEventArgs : EventArgs
	{
		#region Private Vars
		private WebCalendar calendar;
		private DateTime oldValue;
		private DateTime value;
		private bool cancel = false;
		#endregion //Private Vars

		#region Constructors
		/// <summary>
		/// The new value comes before the old one in the parameters. Swapping them at a call site
		/// would still compile.
		/// </summary>
		internal ValueChangedEventArgs( WebCalendar calendar, DateTime value, DateTime oldValue ) 
		{
			this.calendar = calendar;
			this.oldValue = oldValue;
			this.value = value;
		}
		#endregion //Constructors

		#region Properties
		/// <summary>
		/// Returns the WebCalendar that raised the event.
		/// </summary>
		public WebCalendar Calendar 
		{ 
			get { return this.calendar; } 
		}

		/// <summary>
		/// Returns the old Value (before the change).
		/// </summary>
		public DateTime OldValue 
		{
			get { return this.oldValue; }
		}

		/// <summary>
		/// Gets/Sets the current Value of the control.
		/// </summary>
		public DateTime Value 
		{
			// Value can be set so a handler can replace the date that gets applied. OldValue
			// cannot be changed.
			get { return this.value; }
			set { this.value = value; }
		}

		/// <summary>
		/// Gets or sets whether the event will be canceled.
		/// </summary>
		public bool Cancel 
		{
			// Cancel starts as false. The raiser decides what a true value does.
			get { return this.cancel; }
			set { this.cancel = value; }
		}
		#endregion //Properties
	}
	#endregion //ValueChangedEventArgs 

	#region VisibleMonthChangedEventArgs
	
	/// <summary>
	/// Arguments that are passed to the event handler for when the visible month has been changed in the calendar.
	/// </summary>
	public class VisibleMonthChangedEventArgs : ValueChangedEventArgs
	{
		#region Constructors

		/// <summary>
		/// Month changes reuse the value-change arguments, so Value and OldValue here are the new
		/// and old visible-month dates.
		/// </summary>
		internal VisibleMonthChangedEventArgs( WebCalendar calendar, DateTime value, DateTime oldValue) : base( calendar, value, oldValue )
		{
		}
		
		#endregion //Constructors
	}
	#endregion //VisibleMonthChangedEventArgs

	#region CalendarAutoPostBack
	
	/// <summary>
	/// Contains the autopostback options for the calendar.
	/// </summary>
	public class CalendarAutoPostBack
	{	
		#region Private Vars
		/// <summary>
		/// These entries are stored in the owner's own bag, not a separate one. The keys must not
		/// collide with any other key the owner stores there.
		/// </summary>
		internal const string MonthChangedID = "MonthID";
		internal const string ValueChangedID = "ValueID";

		private WebCalendar owner;
		#endregion //Private Vars

		#region Constructor
		/// <summary>
		/// Creates a new CalendarAutoPostBack object.
		/// </summary>
		/// <param name="owner">The WebCalendar that this CalendarAutoPostBack's properties apply to. Cannot be null.</param>
		public CalendarAutoPostBack(WebCalendar owner)
		{
			// Every property reads and writes the owner's bag, so an owner is required from the
			// start.
			if ( owner == null )
				throw new ArgumentException( "Null parameter in constructor of CalendarAutoPostBack is not allowed" );
			
			this.owner = owner;
		}
		#endregion //Constructor
		
		#region Props
		private StateBag ViewState
		{
			get
			{
				return this.owner.GetBag( );
			}
		}

		/// <summary>
		/// Gets or sets whether or not the Calendar will automatically submit the form after a Value is selected.
		/// </summary>
		[LocalizedDescription("LD_CalendarAutoPostBack_ValueChanged")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool ValueChanged
		{
			get
			{
				// A missing entry reads as false, which matches DefaultValue.
				object tempObj = this.ViewState[ ValueChangedID ];
				if ( tempObj is bool )
					return (bool)tempObj;
				return false;
			}

			set
			{
				this.ViewState[ ValueChangedID ] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether or not the Calendar will automatically submit the form when the visible month has been changed.
		/// </summary>
		[LocalizedDescription("LD_CalendarAutoPostBack_VisibleMonthChanged")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool VisibleMonthChanged
		{
			get
			{
				object tempObj = this.ViewState[ MonthChangedID ];
				if ( tempObj is bool )
					return (bool)tempObj;
				return false;
			}

			set
			{
				this.ViewState[ MonthChangedID ] = value;
			}
		}
		#endregion //Props

		#region methods
		/// <summary>
		/// Returns a stringrepresentation of the object.
		/// </summary>
		public override string ToString()
		{
			// With both flags set, the result is "VisibleMonthChanged, ValueChanged". With neither
			// set, it is an empty string.
			string s = string.Empty;
			if ( this.VisibleMonthChanged ) 
				s = "VisibleMonthChanged";
			if ( this.ValueChanged )
			{
				if (s.Length > 0) 
					s = s + ", ";
				s = s + "ValueChanged";
			}
			return s;
		}

		#region Reset
		/// <summary>
		/// Resets the AutoPostBack Properties on the Calendar.
		/// </summary>
		public void Reset()
		{
			// Removing the entries, rather than storing false, brings each property back to its
			// default and leaves no entry in the owner's state.
			if ( this.ViewState[ MonthChangedID ] != null )
				this.ViewState.Remove( MonthChangedID );
			if ( this.ViewState[ ValueChangedID ] != null )
				this.ViewState.Remove( ValueChangedID );
		}
		#endregion //Reset
		#endregion

		#region Internals
		/// <summary>
		/// Only a true flag counts here. An entry stored as false reports no data.
		/// </summary>
		internal bool HasData()
		{
			return this.VisibleMonthChanged || this.ValueChanged;
		}
		#endregion //Internals
	}
	#endregion //CalendarAutoPostBack
}
