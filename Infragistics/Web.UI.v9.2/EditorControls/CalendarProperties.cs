using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Defines a class for the client-side events that WebMonthCalendar supports.
	/// </summary>
	public class CalendarClientEvents: ClientEventsBase
	{
		#region Constants

		// IDs
		private const int VisibleMonthChangingID = 1;
		private const int VisibleMonthChangedID = 2;
		private const int SelectionChangingID = 3;
		private const int SelectionChangedID = 4;
		private const int RenderDayID = 5;
		private const int MouseDownID = 6;
		private const int MouseOverID = 7;
		private const int MouseOutID = 8;
		private const int KeyDownID = 9;
		private const int FocusID = 10;
		private const int BlurID = 11;
		private const int ListOpeningID = 12;
		private const int ListOpenedID = 13;
		private const int ListClosingID = 14;
		private const int ListClosedID = 15;
		private const int ListAnimationStoppedID = 16;

		// Number of ID
		private const int NumberOfPropertiesLocal = 16;
		
		protected const int NumberOfProperties = 17;

		#endregion //Constants

		#region Private Members

		/// <summary>
		/// The names are in the same order as the IDs 1 to 16 above. Adding an event means
		/// extending both lists in step.
		/// </summary>
		private static string[] _namesLocal = { "VisibleMonthChanging", "VisibleMonthChanged", "SelectionChanging", "SelectionChanged", "RenderDay", "MouseDown", "MouseOver", "MouseOut", "KeyDown", "Focus", "Blur", "ListOpening", "ListOpened", "ListClosing", "ListClosed", "ListAnimationStopped"};

		#endregion //Private Members

		#region Constructor

		
		protected internal CalendarClientEvents(WebMonthCalendar owner, bool trackViewState): base(owner, trackViewState)
		{
			// The calendar's event names are registered on top of those of the base class.
			AddNames(_namesLocal);
		}

		#endregion //Constructor

		#region Base class overrides

		#region PostBackAction

        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // Only SelectionChanged and VisibleMonthChanged can post back. Their flags come from
            // the owning WebMonthCalendar, so the owner passed in must be of that type.
            if (indexOfClientEventName == SelectionChangedID)
            {
                return ((WebMonthCalendar)Owner).AutoPostBackFlags.SelectionChanged;
            }
            else if (indexOfClientEventName == VisibleMonthChangedID)
            {
                return ((WebMonthCalendar)Owner).AutoPostBackFlags.VisibleMonthChanged;
            }
            // All other client events stay on the client.
            return AutoPostBackFlag.Off;
        }

        #endregion //PostBackAction
 
        #endregion //Base class Overrides

		#region Properties

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser <see cref="WebMonthCalendar.VisibleMonthChanging"/> 
        /// server-side event. The VisibleMonthChanging client-side event fires before the visible month of WebDateChooser is changed.
        /// </summary>
        /// <seealso cref="WebMonthCalendar.VisibleMonthChanging"/>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_VisibleMonthChanging")]
        public string VisibleMonthChanging
        {
            get { return GetProperty(VisibleMonthChangingID); }
            set { SetProperty(VisibleMonthChangingID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser <see cref="WebMonthCalendar.VisibleMonthChanged"/> 
        /// server-side event. The VisibleMonthChanged client-side event fires after the visible month of WebDateChooser is changed.
        /// </summary>
        /// <seealso cref="WebMonthCalendar.VisibleMonthChanged"/>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_VisibleMonthChanged")]
        public string VisibleMonthChanged
        {
            get { return GetProperty(VisibleMonthChangedID); }
            set { SetProperty(VisibleMonthChangedID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser <see cref="WebMonthCalendar.SelectionChanging"/> 
        /// server-side event. The SelectionChanging client-side event fires before the selected date of WebDateChooser is changed.
        /// </summary>
        /// <seealso cref="WebMonthCalendar.SelectionChanging"/>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_SelectionChanging")]
        public string SelectionChanging
        {
            get { return GetProperty(SelectionChangingID); }
            set { SetProperty(SelectionChangingID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to WebDateChooser SelectionChanged server-side event. The SelectionChanged client-side event fires after the selected date of WebDateChooser is changed.
        /// </summary>
        /// <seealso cref="WebMonthCalendar.SelectionChanged"/>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_SelectionChanged")]
        public string SelectionChanged
        {
            get { return GetProperty(SelectionChangedID); }
            set { SetProperty(SelectionChangedID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser <see cref="WebMonthCalendar.RenderDay"/> 
        /// server-side event.<br/>
        /// The RenderDay client-side event fires for every day cell that is being rendered in the calendar.
        /// </summary>
        /// <seealso cref="WebMonthCalendar.RenderDay"/>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_RenderDay")]
        public string RenderDay
        {
            get { return GetProperty(RenderDayID); }
            set { SetProperty(RenderDayID, value); }
        }
        
        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser Focus client-side event. The Focus
        /// client-side event fires before the WebDateChooser receives focus.
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_Focus")]
        public string Focus
        {
            get { return GetProperty(FocusID); }
            set { SetProperty(FocusID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser Blur client-side event. The Blur
        /// client-side event fires before the Webdatetimeeditor loses focus.
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_Blur")]
        public string Blur
        {
            get { return GetProperty(BlurID); }
            set { SetProperty(BlurID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser KeyPressDown client-side event. The KeyDown
        /// client-side event fires before the WebDateChooser handles the keydown event.
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_KeyDown")]
        public string KeyDown
        {
            get { return GetProperty(KeyDownID); }
            set { SetProperty(KeyDownID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser MouseDown client-side event. The MouseDown
        /// client-side event fires before the WebDateChooser handles the mousedown event.
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_MouseDown")]
        public string MouseDown
        {
            get { return GetProperty(MouseDownID); }
            set { SetProperty(MouseDownID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser MouseOver client-side event. The MouseOver
        /// client-side event fires before the WebDateChooser handles the mouseover event.
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_MouseOver")]
        public string MouseOver
        {
            get { return GetProperty(MouseOverID); }
            set { SetProperty(MouseOverID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser MouseOut client-side event. The MouseOut
        /// client-side event fires before the WebDateChooser handles the mouseout event.
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_MouseOut")]
        public string MouseOut
        {
            get { return GetProperty(MouseOutID); }
            set { SetProperty(MouseOutID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser ListOpening client-side event. The ListOpening
        /// client-side event fires before the WebDateChooser list is opened
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_ListOpening")]
        public string ListOpening
        {
            get { return GetProperty(ListOpeningID); }
            set { SetProperty(ListOpeningID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser ListOpened client-side event. The ListOpened
        /// client-side event fires after the WebDateChooser list is opened
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_ListOpened")]
        public string ListOpened
        {
            get { return GetProperty(ListOpenedID); }
            set { SetProperty(ListOpenedID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser ListClosing client-side event. The ListClosing
        /// client-side event fires before the WebDateChooser list is closed
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_ListClosing")]
        public string ListClosing
        {
            get { return GetProperty(ListClosingID); }
            set { SetProperty(ListClosingID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser ListClosed client-side event. The ListClosed
        /// client-side event fires after the WebDateChooser list is closed
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_ListClosed")]
        public string ListClosed
        {
            get { return GetProperty(ListClosedID); }
            set { SetProperty(ListClosedID, value); }
        }

        /// <summary>
        /// Specifies the client-side event or events handled in response to the WebDateChooser ListAnimationStopped client-side event. The ListAnimationStopped
        /// client-side event fires when animation of the list is stopped
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), LocalizedDescription("LD_CalendarClientEvents_ListAnimationStopped")]
        public string ListAnimationStopped
        {
            get { return GetProperty(ListAnimationStoppedID); }
            set { SetProperty(ListAnimationStoppedID, value); }
        }

		#endregion //Properties
	}

    /// <summary>
    /// Class that exposes css classes used for
    /// different parts of the WebDateChooser
    /// </summary>
    public class CalendarCssClasses
    {
        #region Members
        // properties ids
        private const string HeaderCssClassID = "CS0";
        private const string FooterCssClassID = "CS1";
        private const string HoverFooterCssClassID = "CS2";
        private const string PressedFooterCssClassID = "CS3";
        private const string DayOfTheWeekCssClassID = "CS4";
        private const string NextPrevButtonCssClassID = "CS5";
        private const string HoverNextPrevButtonCssClassID = "CS6";
        private const string PressedNextPrevButtonCssClassID = "CS7";
        private const string MonthYearCssClassID = "CS8";
        private const string HoverMonthYearCssClassID = "CS9";
        private const string PressedMonthYearCssClassID = "CS10";
        private const string WeekNumberCssClassID = "CS11";
        private const string DayCssClassID = "CS12";
        private const string WeekendDayCssClassID = "CS13";
        private const string OtherMonthDayCssClassID = "CS14";
        private const string TodayDayCssClassID = "CS15";
        private const string HoverDayCssClassID = "CS16";
        private const string SelectedDayCssClassID = "CS17";
        private const string FocusDayCssClassID = "CS18";
        private const string DisabledDayCssClassID = "CS19";
        private const string DropDownListCssClassID = "CS20";
        private const string ListItemCssClassID = "CS21";
        private const string HoverListItemCssClassID = "CS22";
        private const string SelectedListItemCssClassID = "CS23";


        /// <summary>
        /// Reset and IsEmpty build the keys as "CS" + i, so the IDs must stay contiguous from CS0
        /// and this count must equal the number of IDs.
        /// </summary>
        private const int NumberOfProps = 24;
        private RunBot _owner;
        #endregion Members

        #region Constructor
        internal CalendarCssClasses(RunBot owner)
        {
            _owner = owner;
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets/sets the css class for the calendar header.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_HeaderCssClass")]
        public string HeaderCssClass
        {
            get { return GetValue(HeaderCssClassID); }
            set { SetValue(HeaderCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the calendar footer.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_FooterCssClass")]
        public string FooterCssClass
        {
            get { return GetValue(FooterCssClassID); }
            set { SetValue(FooterCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the footer when the mouse is over the footer area.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_HoverFooterCssClass")]
        public string HoverFooterCssClass
        {
            get { return GetValue(HoverFooterCssClassID); }
            set { SetValue(HoverFooterCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the footer when the mouse button is being pressed down on the footer area.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_PressedFooterCssClass")]
        public string PressedFooterCssClass
        {
            get { return GetValue(PressedFooterCssClassID); }
            set { SetValue(PressedFooterCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the row of days of the week representation.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_DayOfTheWeekCssClass")]
        public string DayOfTheWeekCssClass
        {
            get { return GetValue(DayOfTheWeekCssClassID); }
            set { SetValue(DayOfTheWeekCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the day cells.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_DayCssClass")]
        public string DayCssClass
        {
            get { return GetValue(DayCssClassID); }
            set { SetValue(DayCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for hovered over day cells.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_HoverDayCssClass")]
        public string HoverDayCssClass
        {
            get { return GetValue(HoverDayCssClassID); }
            set { SetValue(HoverDayCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the weekend day cells.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_WeekendDayCssClass")]
        public string WeekendDayCssClass
        {
            get { return GetValue(WeekendDayCssClassID); }
            set { SetValue(WeekendDayCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for days belonging to the previous or next month that are a part of the days displayed on the current calendar.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_OtherMonthDayCssClass")]
        public string OtherMonthDayCssClass
        {
            get { return GetValue(OtherMonthDayCssClassID); }
            set { SetValue(OtherMonthDayCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the day that is "today" (the <see cref="WebMonthCalendar.TodaysDate"/> on the calendar month.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_TodayDayCssClass")]
        public string TodayDayCssClass
        {
            get { return GetValue(TodayDayCssClassID); }
            set { SetValue(TodayDayCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for selected day cells.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_SelectedDayCssClass")]
        public string SelectedDayCssClass
        {
            get { return GetValue(SelectedDayCssClassID); }
            set { SetValue(SelectedDayCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the day cell that currently has focus.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_FocusDayCssClass")]
        public string FocusDayCssClass
        {
            get { return GetValue(FocusDayCssClassID); }
            set { SetValue(FocusDayCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for disabled day cells.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_DisabledDayCssClass")]
        public string DisabledDayCssClass
        {
            get { return GetValue(DisabledDayCssClassID); }
            set { SetValue(DisabledDayCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the week number cells.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_WeekNumberCssClass")]
        public string WeekNumberCssClass
        {
            get { return GetValue(WeekNumberCssClassID); }
            set { SetValue(WeekNumberCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the next/previous month navigation buttons.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_NextPrevButtonCssClass")]
        public string NextPrevButtonCssClass
        {
            get { return GetValue(NextPrevButtonCssClassID); }
            set { SetValue(NextPrevButtonCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the next/previous month navigation buttons when the mouse is over the buttons.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_HoverNextPrevButtonCssClass")]
        public string HoverNextPrevButtonCssClass
        {
            get { return GetValue(HoverNextPrevButtonCssClassID); }
            set { SetValue(HoverNextPrevButtonCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the next/previous month navigation buttons when the mouse button is being pressed down on the buttons.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_PressedNextPrevButtonCssClass")]
        public string PressedNextPrevButtonCssClass
        {
            get { return GetValue(PressedNextPrevButtonCssClassID); }
            set { SetValue(PressedNextPrevButtonCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the month and year display portion of the calendar header.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_MonthYearCssClass")]
        public string MonthYearCssClass
        {
            get { return GetValue(MonthYearCssClassID); }
            set { SetValue(MonthYearCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the month and year display portion of the calendar header when the mouse is over the area.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_HoverMonthYearCssClass")]
        public string HoverMonthYearCssClass
        {
            get { return GetValue(HoverMonthYearCssClassID); }
            set { SetValue(HoverMonthYearCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the month and year display portion of the calendar header when the mouse button is being pressed down in the area.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_PressedMonthYearCssClass")]
        public string PressedMonthYearCssClass
        {
            get { return GetValue(PressedMonthYearCssClassID); }
            set { SetValue(PressedMonthYearCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the month/year drop-down list.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_DropDownListCssClass")]
        public string DropDownListCssClass
        {
            get { return GetValue(DropDownListCssClassID); }
            set { SetValue(DropDownListCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the list items in the month/year drop-down list.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_ListItemCssClass")]
        public string ListItemCssClass
        {
            get { return GetValue(ListItemCssClassID); }
            set { SetValue(ListItemCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the list items in the month/year drop-down list when the mouse is over the area.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_HoverListItemCssClass")]
        public string HoverListItemCssClass
        {
            get { return GetValue(HoverListItemCssClassID); }
            set { SetValue(HoverListItemCssClassID, value); }
        }

        /// <summary>
        /// Gets/sets the css class for the selected item in the month/year drop-down list.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCssClasses_SelectedListItemCssClass")]
        public string SelectedListItemCssClass
        {
            get { return GetValue(SelectedListItemCssClassID); }
            set { SetValue(SelectedListItemCssClassID, value); }
        }

        #endregion // Properties
        
        #region Methods

        /// <summary>
        /// Method that retrieves css style from the Webdatetimeeditor control.
        /// Method uses RunBot inner implementation.
        /// </summary>
        /// <param name="id">
        /// </param>
        internal string GetValue(string id)
        {
            // Without an owner, every class reads as empty.
            if (_owner != null)
                return _owner.GetValue(id, String.Empty);
            return string.Empty;
        }

        /// <summary>
        /// Method that sets css style that should be applied to Webdatetimeeditor.
        /// Method uses RunBot inner implementation to save values.
        /// </summary>
        /// <param name="id">id of property to save</param>
        /// <param name="val">css style</param>
        /// <exception cref="NotSupportedException">the value contains a comma, a quote or an apostrophe</exception>
        internal void SetValue(string id, string val)
        {
            // Without an owner, values are discarded without error.
            if (_owner == null)
                return;

            if (val != null)
            {
                // Commas and quotes are rejected because other values stored through the same
                // owner are comma separated, and a class name holding them could not be told apart
                // from the separators.
                if (val.IndexOf(',') >= 0 || val.IndexOf('"') >= 0 || val.IndexOf('\'') >= 0)
				{					
					SR.GetString("LS_CalendarCssClasses_CssValueException");
                    throw new NotSupportedException("The value for property should not contain Coma and Quot characters.");
				}
            }
            _owner.SetValue(id, val);
        }

        /// <summary>
        /// Method that sets all Css styles applied for Webdatetimeeditor object to empty.
        /// </summary>
        /// <seealso cref="RunBot.SetValue"/> 
        public void Reset()
        {
            if (_owner == null)
                return;

            for (int i = 0; i < NumberOfProps; i++)
            {
                // Only keys that hold a value are written, so unset keys are not given an empty
                // entry.
                if (GetValue("CS" + i).Length > 0)
                    SetValue("CS" + i, string.Empty);
            }
        }

        #endregion // Methods
        
        #region Object Overrides

        /// <summary>
        /// Is used by Visual Studio to show/hide this property on the property grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Without an owner, nothing can be stored, so the set counts as empty.
                if (_owner == null)
                    return true;

                for (int i = 0; i < NumberOfProps; i++)
                {
                    if (GetValue("CS" + i).Length > 0)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Shows simple ToString view in PropertyGrid for WC
        /// </summary>
        public override string ToString()
        {
            if (IsEmpty)
                return string.Empty;

            // The property grid shows a summary label rather than listing the 24 classes.
            return SR.GetString("LD_HasData");
        }

        #endregion //Object Overrides

    }

    /// <summary>
    /// Class that stores the custom days
    /// for a specific month/year.<br/>
    /// The days created by this class override normal day characteristics.
    /// </summary>
    public class CalendarCustomDays : System.Collections.CollectionBase
    {
        #region Members

        #region Private Members
        private RunBot _owner;
        private string _value;
        #endregion //Private Members

        #endregion //Members

        #region Constructor
        internal CalendarCustomDays(RunBot owner)
        {
            _owner = owner;
            for( int i = this.Count; i-- > 0; )
                this[i].owner = this;
        }
        #endregion //Constructor

        #region Methods

        #region Add
		
		/// <summary>
		/// Creates a new day and adds it to the collection
		/// </summary>
		/// <returns>The new <see cref="CalendarCustomDay"/> instance.</returns>
		public CalendarCustomDay Add( ) 
		{
			CalendarCustomDay day = new CalendarCustomDay();
			// The owner is set before the day is added, so later property changes on the returned
			// day reserialize the collection.
			day.owner = this;
			this.InnerList.Add(day);
			this.SaveProps();
			
			return day;
		}

		/// <summary>
		/// Adds a <see cref="CalendarCustomDay"/> instance to the collection
		/// </summary>
        /// <param name="day">The <see cref="CalendarCustomDay"/> instance to add.</param>
		public void Add( CalendarCustomDay day ) 
		{
            if (day == null)
            {
                return;
            }
            
            // Null is ignored silently. A day added here is rebound to this collection, so its
            // setters write back here.
            day.owner = this;
			this.InnerList.Add(day);
			this.SaveProps( );
		}

        #endregion //Add

        #region OnRemoveComplete
        /// <summary>
        /// CollectionBase calls this after RemoveAt and list removals, so removals not made through
        /// Remove still reserialize.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            this.SaveProps();   
        }
        #endregion OnRemoveComplete

        #region OnClearComplete
        /// <summary>
        /// Clear empties the list. The stored value then becomes "0" through GetValue.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            SaveProps();
        }
        #endregion OnClearComplete

        #region Remove
        /// <summary>
        /// Removes the specified <see cref="CalendarCustomDay"/> instance the collection.
        /// </summary>
        /// <param name="day">The <see cref="CalendarCustomDay"/> instance to remove.</param>
        public void Remove(CalendarCustomDay day)
        {
            // The owner is cleared first so that later edits to the detached day no longer rewrite
            // this collection's stored value.
            day.owner = null;
            RemoveAt(InnerList.IndexOf(day));
            SaveProps();
        }

        #endregion Remove

        #region SetValue

        /// <summary>
        /// Reads the state for the collection and recreates the
        /// collection items
        /// </summary>
        /// <param name="prop"></param>
        internal void SetValue(string prop)
        {
            if (prop == null || prop.Length == 0)
                return;

            // The input string is cached as the serialized form, so GetValue returns it verbatim
            // until the next SaveProps clears the cache.
            _value = prop;
            InnerList.Clear();

            // The stored value has seven comma separated fields per day: year, month, day,
            // weekday, css class, text and a disabled flag. For example, a disabled day on the
            // 15th of month 3 with no year, weekday, class or text is ",3,15,,,,1". Two days give
            // fourteen fields.
            string[] p = prop.Split(',');
            // An empty collection is saved as "0". Its length is under 6, so no days are rebuilt
            // and the list is left cleared. Any real record has at least six commas, so it always
            // passes this check.
            if (prop.Length > 5)
            {
                // The loop steps seven fields at a time. It reads p[i + 6], so the field count
                // must be a multiple of seven. GetValue always writes exactly seven fields per
                // day.
                for (int i = 0; i < p.Length; i += 7)
                {
                    CalendarCustomDay day = new CalendarCustomDay();
                    day.Year = p[i].Length > 0 ? int.Parse(p[i], CultureInfo.InvariantCulture) : 0;
                    day.Month = p[i + 1].Length > 0 ? int.Parse(p[i + 1], CultureInfo.InvariantCulture) : 0;
                    day.Day = p[i + 2].Length > 0 ? int.Parse(p[i + 2], CultureInfo.InvariantCulture) : 0;
                    // An empty weekday field becomes 7. GetValue writes a weekday only when it is
                    // 0 to 6, so an unset weekday leaves the field empty and reads back as 7.
                    day.DayOfWeek = (CalendarDayOfWeek)(p[i + 3].Length > 0 ? int.Parse(p[i + 3], CultureInfo.InvariantCulture) : 7);
                    day.CssClass = p[i + 4];
                    day.Text = p[i + 5];
                    // Any non-empty flag counts as disabled. GetValue writes '1' for disabled days
                    // and nothing otherwise.
                    day.Disabled = p[i + 6].Length > 0;

                    InnerList.Add(day);
                    day.owner = this;
                }
            }

        }
        #endregion //SetValue

        #region GetValue

        /// <summary>
        /// Gets the serialized representation
        /// of the collection.
        /// </summary>
        /// <returns>serialized results</returns>
        internal string GetValue()
        {
            // The cache is cleared by SaveProps. Without that step, edits made after a SetValue or
            // an earlier GetValue would not show up in the returned string.
            if (_value != null)
                return _value;

            StringBuilder sb = new StringBuilder();

            int i = -1,
                s = Count;
            while (++i < s)
            {
                CalendarCustomDay day = this[i];
                // This puts the separator between records. Each record appends at least six
                // commas, so after the first record the length is always above 1. The first record
                // gets no leading comma.
                if (sb.Length > 1)
                    sb.Append(',');

                int v = day.Year;
                // The Year setter keeps only 0 or 2 through 9999, so this writes every set year
                // and leaves the field empty when the year is unset.
                if (v > 1)
                    sb.Append(v.ToString(CultureInfo.InvariantCulture));
                sb.Append(',');

                v = day.Month;
                if (v > 0)
                    sb.Append(v.ToString(CultureInfo.InvariantCulture));
                sb.Append(',');

                v = day.Day;
                if (v > 0)
                    sb.Append(v.ToString(CultureInfo.InvariantCulture));
                sb.Append(',');

                v = (int)day.DayOfWeek;
                // Only weekdays 0 to 6 are written. Any other weekday value is saved as an empty
                // field, which SetValue reads back as 7.
                if (v >= 0 && v <= 6)
                    sb.Append(v.ToString(CultureInfo.InvariantCulture));
                sb.Append(',');

                string y = day.CssClass;
                // The CssClass and Text setters have already removed or escaped commas and quotes,
                // so these fields cannot break the seven-field split.
                if (y.Length > 0)
                    sb.Append(y);
                sb.Append(',');

                y = day.Text;
                if (y.Length > 0)
                    sb.Append(y);
                sb.Append(',');

                // A day that is not disabled leaves the last field empty. SetValue treats an empty
                // last field as enabled.
                if (day.Disabled)
                    sb.Append('1');
            }

            // If i is still 0 here, no day was written, and "0" is stored instead of an empty
            // string.
            _value = i < 1 ? "0" : sb.ToString();
            return _value;
        }
        #endregion //GetValue

        #region SaveProps
        
        /// <summary>
        /// Stores the structure in its serialized format in the CV 
        /// </summary>
        internal void SaveProps()
        {
            // The cache is dropped first so that GetValue rebuilds the string from the current
            // items rather than returning the stale one.
            _value = null;
            string v = GetValue();
            if (v != null)
                _owner.SetValue("Z2", v);
        }

        #endregion //SaveProps

        #region ToString
        public override string ToString()
        {
            // Any day, even an empty one, makes the grid show the summary label.
            if (Count == 0)
                return string.Empty;

            return SR.GetString("LD_HasData");
        }

        #endregion ToString
        
        #endregion //Methods

        #region Properties

        #region Item

        /// <summary>
        /// Returns a <see cref="CalendarCustomDay"/> instance from its position in the collection
        /// </summary>
        [LocalizedDescription("LD_CalendarCustomDays_Item")]
        public CalendarCustomDay this[int index]
        {
            get
            {
                return (CalendarCustomDay)List[index];
            }
            set
            {
                // This goes through List rather than InnerList, so the CollectionBase hooks run.
                // The new item's owner is set here and the collection is reserialized.
                if (value != null)
                    value.owner = this;
                List[index] = value;
                if (value != null)
                    SaveProps();
            }
        }

        #endregion //Item

        #endregion //Properties
    }

    /// <summary>
    /// Defines a single instance of a CalendarCustomDay
    /// </summary>
    public class CalendarCustomDay
    {
		#region Members
		private int _year = 0,
			        _month = 0,
			        _day = 0;
		private bool _disabled = false;
		private CalendarDayOfWeek _dow = CalendarDayOfWeek.None;
		private string _css = string.Empty,
					   _text = string.Empty;

        internal CalendarCustomDays owner;
		#endregion Members

		#region Constructor
		/// <summary>
		/// Constructor for CalendarCustomDay
		/// </summary>
		public CalendarCustomDay( )
		{ }

		#endregion //Constructor
      
        #region CalendarCustomDay(DateTime date)
        /// <summary>
        /// Constructor for CalendarCustomDay.
        /// </summary>
		/// <param name="date">the <see cref="DateTime"/> to create the calendar day from.</param>
        public CalendarCustomDay(DateTime date)
        {
            // The time part of the date is ignored. The weekday is left as None, so this day
            // matches by date only.
            this._day = date.Day;
            this._month = date.Month;
            this._year = date.Year;
        }
        #endregion //CalendarCustomDay(DateTime date)

        #region Properties
		/// <summary>
		/// Specifies the value of the CssClass for the element(s) of this CustomDay
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCustomDay_CssClass")]
		public string CssClass
		{
			get { return _css; }
			set 
            { 
                // Quotes and commas are removed, not escaped, because they would split the
                // serialized record. Null becomes empty, so GetValue can rely on Length.
                _css = value == null ? string.Empty : value.Trim().Replace("\"", "").Replace(",", ""); 
                if (owner != null)
                    owner.SaveProps();
            }
		}

		/// <summary>
		/// Specifies the value of the Text for the element(s) of this CustomDay
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(""), LocalizedDescription("LD_CalendarCustomDay_Text")]
		public string Text
		{
			get { return _text; }
			set
			{
                // Quotes and commas are replaced with entity text instead of being dropped, so the
                // text still shows them. For example, a text value of a,b is stored as "a&coma;b",
                // which keeps one field per value.
                _text = value == null ? string.Empty : value.Trim().Replace("\"", "&quot;").Replace(",", "&coma;"); 
                if (owner != null)
                    owner.SaveProps();
			}
		}

		/// <summary>
		/// Specifies the Enabledness of the element(s) of this CustomDay
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(false), LocalizedDescription("LD_CalendarCustomDay_Disabled")]
		public bool Disabled
		{
			get { return _disabled; }
			set 
            { 
                _disabled = value; 
                if (owner != null)
                    owner.SaveProps();
            }
		}

		/// <summary>
		/// Specifies the year that this Custom Day is valid for.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(0), LocalizedDescription("LD_CalendarCustomDay_Year")]
		public int Year
		{
			get { return _year; }
			set
			{
				// Out-of-range years collapse to 0, meaning no year. Year 1 is treated as unset
				// too, which matches the "> 1" checks in GetValue and ToString.
				_year = value < 2 || value > 9999 ? 0 : value;
                if (owner != null)
                    owner.SaveProps();
			}
		}

		/// <summary>
		/// Specifies the Month that this Custom Day is valid for.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(0), LocalizedDescription("LD_CalendarCustomDay_Month")]
		public int Month
		{
			get { return _month; }
			set
			{
                // Months are kept within 1 to 12 or set to 0. ToString depends on this when it
                // indexes MonthNames with Month - 1.
                _month = value < 1 || value > 12 ? 0 : value;
                if (owner != null)
                    owner.SaveProps();
			}
		}

		/// <summary>
		/// Specifies the day of that month that this Custom Day is valid for.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(0), LocalizedDescription("LD_CalendarCustomDay_Day")]
		public int Day
		{
			get { return _day; }
			set
			{
                // The only range check is 1 to 31. Whether the day exists in a given month is not
                // checked here.
                _day = value < 1 || value > 31 ? 0 : value;
                if (owner != null)
                    owner.SaveProps();
			}
		}

		/// <summary>
		/// Specifies the day of the week that this Custom Day is valid for.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(CalendarDayOfWeek.None), LocalizedDescription("LD_CalendarCustomDay_DayOfWeek")]
		public CalendarDayOfWeek DayOfWeek
		{
			get { return _dow; }
			set 
            { 
                _dow = value; 
                if (owner != null)
                    owner.SaveProps();
            }
		}
        #endregion //Properties

        #region Object Overrides

		/// <summary>
        /// Is used by Visual Studio to show/hide this property on the property grid.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// A day counts as empty only when every field holds its default. ToString then
				// returns an empty string for the property grid.
				return _day == 0 && _month == 0 && _year == 0 &&
					_dow == CalendarDayOfWeek.None && !_disabled &&
					_css.Length == 0 && _text.Length == 0;
			}
		}

        public override string ToString()
		{
			if ( this.IsEmpty )
				return string.Empty;

			StringBuilder sb = new StringBuilder();
			if ( this.Year > 1 )
				sb.Append(this.Year); 

			if ( this.Month > 0 )
			{
				if ( sb.Length > 0 )
					sb.Append(", ");

				// Month is 1 to 12 here, so index 0 to 11 is within the twelve month names of the
				// current culture.
				sb.Append(CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[this.Month-1]);
			}

			if ( this.Day > 0 )
			{
				if ( sb.Length > 0 )
					sb.Append(", ");

				sb.Append(this.Day);
			}

			if ( this.DayOfWeek != CalendarDayOfWeek.None )
			{
				if ( sb.Length > 0 )
					sb.Append(", ");

				// DayOfWeek is used directly as an index into the seven day names of the current
				// culture. This is only in range for values 0 to 6.
				sb.Append(CultureInfo.CurrentCulture.DateTimeFormat.DayNames[(int)this.DayOfWeek]);
			}

			// A day with no year, month, day or weekday applies to all days, so that label is
			// shown instead of an empty string.
			if ( sb.Length == 0 )
			{
				string s = SR.GetString("LS_CalendarCustomDay_AllDays");
				sb.Append(s);
			}

			return sb.ToString();
		}
        #endregion //Object Overrides
    }

}
