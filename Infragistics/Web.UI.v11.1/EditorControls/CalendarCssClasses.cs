using System.ComponentModel;

namespace Infragistics.Web.UI.EditorControls
{
	#region CalendarCssClasses Class

	/// <summary>
	/// A collection of string properties used to specify the name of the css to apply to the various elements of the WebDatePicker.
	/// </summary>
	public class CalendarCssClasses
    {
        #region Constants

        /// <summary>
        /// Each key is "CS" followed by a consecutive index from 0 to 23. Reset and IsEmpty rebuild
        /// the keys as "CS" + i. A key outside that pattern, or a gap in the numbering, would be
        /// skipped by both methods.
        /// </summary>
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
        /// Must equal the number of CS keys above (0 to 23, so 24). If a class is added without
        /// raising this value, Reset will not clear it and IsEmpty will not see it.
        /// </summary>
        private const int NumberOfProps = 24;

        #endregion Constants

        #region Private Members

        /// <summary>
        /// Values live in the owner's state rather than in this object. With no owner, every getter
        /// returns an empty string and setters do nothing.
        /// </summary>
        private Infragistics.Web.UI.Framework.RunBot _owner;

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// A null owner is accepted, and every member here checks for it.
        /// </summary>
        internal CalendarCssClasses( Infragistics.Web.UI.Framework.RunBot owner )
		{
            _owner = owner;
        }

        #endregion Constructor

        #region Public

        #region HeaderCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the header.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A class that can be applied to the header part of the calendar. Set to an empty string to prevent a class from being applied. Set to null to use the value of the property from the parent <see cref="WebMonthCalendar" />.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_HeaderCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HeaderCssClass
        {
            // GetValue passes the owner string.Empty as the default, so an unset class name reads
            // as "" rather than null.
            get { return this.GetValue(HeaderCssClassID); }
            set { this.SetValue(HeaderCssClassID, value); }
        }
        #endregion //HeaderCssClass

        #region FooterCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the footer. Set to an empty string to prevent a class from being applied.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A class that can be applied to the footer part of the calendar. Set to null to use the value of the property from the parent calendar.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_FooterCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string FooterCssClass
        {
            get { return this.GetValue(FooterCssClassID); }
            set { this.SetValue(FooterCssClassID, value); }
        }
        #endregion //FooterCssClass

        #region HoverFooterCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the footer on hover.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">Sets the hover state for the the footer section.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_HoverFooterCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverFooterCssClass
        {
            get { return this.GetValue(HoverFooterCssClassID); }
            set { this.SetValue(HoverFooterCssClassID, value); }
        }
        #endregion //HoverFooterCssClass

        #region PressedFooterCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the footer on pressed.
        /// </summary>		
        /// <Remarks>
        /// <para class="body"> Sets the pressed state for the the footer section.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_PressedFooterCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string PressedFooterCssClass
        {
            get { return this.GetValue(PressedFooterCssClassID); }
            set { this.SetValue(PressedFooterCssClassID, value); }
        }
        #endregion //PressedFooterCssClass

        #region DayOfTheWeekCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be display the day of the week header.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class that allows you to change the style of the day of the week header.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_DayOfTheWeekCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DayOfTheWeekCssClass
        {
            get { return this.GetValue(DayOfTheWeekCssClassID); }
            set { this.SetValue(DayOfTheWeekCssClassID, value); }
        }
        #endregion //DayOfTheWeekCssClass

        #region DayCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style a day. Set to an empty string to prevent a class from being applied.
        /// </summary>		
        /// <Remarks>
        /// <para class="body"> A class that can be applied to any single day. Set to null to use the value of the property from the parent <see cref="WebMonthCalendar" />.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_DayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DayCssClass
        {
            get { return this.GetValue(DayCssClassID); }
            set { this.SetValue(DayCssClassID, value); }
        }
        #endregion //DayCssClass

        #region HoverDayCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the day on hover.
        /// </summary>		
        /// <Remarks>
        /// <para class="body"> A class that is applied to the date when the mouse hovers over it.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_HoverDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverDayCssClass
        {
            get { return this.GetValue(HoverDayCssClassID); }
            set { this.SetValue(HoverDayCssClassID, value); }
        }
        #endregion //HoverDayCssClass

        #region WeekendDayCssClass
        /// <summary>
        ///  Gets or sets the CSS class name that will be used to style a day marked as a DayType.Weekend type.
        /// </summary>		
        /// <Remarks>
        /// <para class="body"> A class that is applied to the weekend dates. Set to null to use the value of the property from the parent <see cref="WebMonthCalendar" />.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_WeekendDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string WeekendDayCssClass
        {
            get { return this.GetValue(WeekendDayCssClassID); }
            set { this.SetValue(WeekendDayCssClassID, value); }
        }


        #endregion //WeekendDayCssClass

        #region OtherMonthDayCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style a day marked as a DayType.OtherMonth type.
        /// </summary>		
        /// <Remarks>
        /// <para class="body"> A class that is applied to the dates of the adjacent months. Set to null to use the value of the property from the parent <see cref="WebMonthCalendar" />.
        /// This property handles various display settings of dates of a month that are adjacent to the date shown on the first day of the current month.
        /// If you have set the first day of the week to <see cref="System.DayOfWeek.Sunday"/> for example, in May of 2007, the date May 1st falls on a Tuesday.
        /// Other dates that fall in the currently displayed month: May 2nd - May 31st. Dates that do not fall in the currently displayed month
        /// are those that are rendered the OtherMonthCssClass unless you specify to hide those dates.
        /// </para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_OtherMonthDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string OtherMonthDayCssClass
        {
            get { return this.GetValue(OtherMonthDayCssClassID); }
            set { this.SetValue(OtherMonthDayCssClassID, value); }
        }
        #endregion //OtherMonthDayCssClass

        #region TodayDayCssClass
        /// <summary>
        ///  Gets or sets the CSS class name that will be used to style a day that falls on the current system date marked as a DayType.Today type.
        /// </summary>		
        /// <Remarks>
        /// <para class="body"> A class that is applied to the date when the client date equals any cell in the current view. 
        /// Set to null to use the value of the property from the parent <see cref="WebMonthCalendar" />.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_TodayDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string TodayDayCssClass
        {
            get { return this.GetValue(TodayDayCssClassID); }
            set { this.SetValue(TodayDayCssClassID, value); }
        }
        #endregion //TodayDayCssClass

        #region SelectedDayCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style a selected day.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class used to style the selected dates.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_SelectedDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SelectedDayCssClass
        {
            get { return this.GetValue(SelectedDayCssClassID); }
            set { this.SetValue(SelectedDayCssClassID, value); }
        }
        #endregion //SelectedDayCssClass

        #region FocusDayCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the day with focus.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A class that is applied to the date when it has the focus. This is particularly important for accessibility.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_FocusDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string FocusDayCssClass
        {
            get { return this.GetValue(FocusDayCssClassID); }
            set { this.SetValue(FocusDayCssClassID, value); }
        }
        #endregion //FocusDayCssClass

        #region DisabledDayCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style a day marked as a DayType.Disabled type.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class that allows you to change the style of a day disabled individually. </para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_DisabledDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DisabledDayCssClass
        {
            get { return this.GetValue(DisabledDayCssClassID); }
            set { this.SetValue(DisabledDayCssClassID, value); }
        }
        #endregion //DisabledDayCssClass

        #region WeekNumberCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the week number markup.
        /// </summary>		
        /// <Remarks>
        /// A CSS class that is applied when the week of the year is shown to the user. This style is applied if <see cref="WebMonthCalendar.ShowWeekNumbers"/> is set to true.
        /// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_WeekNumberCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string WeekNumberCssClass
        {
            get { return this.GetValue(WeekNumberCssClassID); }
            set { this.SetValue(WeekNumberCssClassID, value); }
        }
        #endregion //WeekNumberCssClass

        #region NextPrevButtonCssClass
        /// <summary>
        ///  Gets or sets the CSS class name that will be used to style the NextPrevButton element in the markup.
        /// </summary>		
        /// <Remarks>
        /// <para class="body"> A class used to style the previous and next text or images.</para>
        /// <para class="body"><i>Note: When theme is set in the container control, combination of the theme images and this CSS class styles might not get appropriately applied.</i></para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_NextPrevButtonCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string NextPrevButtonCssClass
        {
            get { return this.GetValue(NextPrevButtonCssClassID); }
            set { this.SetValue(NextPrevButtonCssClassID, value); }
        }
        #endregion //NextPrevButtonCssClass

        #region HoverNextPrevButtonCssClass
        /// <summary>
        ///  Gets or sets the CSS class name that will be used to style the NextPrevButton element in the markup when it is in the hover state.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A class used to style the Hover state of the previous and next text or images.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_HoverNextPrevButtonCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverNextPrevButtonCssClass
        {
            get { return this.GetValue(HoverNextPrevButtonCssClassID); }
            set { this.SetValue(HoverNextPrevButtonCssClassID, value); }
        }
        #endregion //HoverNextPrevButtonCssClass

        #region PressedNextPrevButtonCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the NextPrevButton element in the markup when it is in the presses state.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A class used to style the Pressed state of the previous and next text or images.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_PressedNextPrevButtonCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string PressedNextPrevButtonCssClass
        {
            get { return this.GetValue(PressedNextPrevButtonCssClassID); }
            set { this.SetValue(PressedNextPrevButtonCssClassID, value); }
        }
        #endregion //PressedNextPrevButtonCssClass

        #region MonthYearCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the month-year drop-down element.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class that allows you to change the style of the month and year drop down element.</para>
        /// <para class="body"><i>Note: When theme is set in the container control, combination of the theme images and this CSS class styles might not get appropriately applied.</i></para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_MonthYearCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string MonthYearCssClass
        {
            get { return this.GetValue(MonthYearCssClassID); }
            set { this.SetValue(MonthYearCssClassID, value); }
        }
        #endregion //MonthYearCssClass

        #region HoverMonthYearCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the month-year drop-down element in the hover state.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class that allows you to change the style of the month and year drop down element in the hover state.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_HoverMonthYearCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverMonthYearCssClass
        {
            get { return this.GetValue(HoverMonthYearCssClassID); }
            set { this.SetValue(HoverMonthYearCssClassID, value); }
        }
        #endregion //HoverMonthYearCssClass

        #region PressedMonthYearCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the month-year drop-down element in the pressed state.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class that allows you to change the style of the month and year drop down element in the pressed state.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_PressedMonthYearCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string PressedMonthYearCssClass
        {
            get { return this.GetValue(PressedMonthYearCssClassID); }
            set { this.SetValue(PressedMonthYearCssClassID, value); }
        }
        #endregion //PressedMonthYearCssClass

        #region DropDownListCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style the drop-down list element.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class that allows you to change the style of the month and year drop down list.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_DropDownListCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DropDownListCssClass
        {
            get { return this.GetValue(DropDownListCssClassID); }
            set { this.SetValue(DropDownListCssClassID, value); }
        }
        #endregion //DropDownListCssClass

        #region ListItemCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style a <see cref="WebCalendarListItem"/> element.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class used to style a <see cref="WebCalendarListItem"/>. </para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_ListItemCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ListItemCssClass
        {
            get { return this.GetValue(ListItemCssClassID); }
            set { this.SetValue(ListItemCssClassID, value); }
        }
        #endregion //ListItemCssClass

        #region HoverListItemCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style a <see cref="WebCalendarListItem"/> elements in the hover state.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class used to style a <see cref="WebCalendarListItem"/> in the hover state.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_HoverListItemCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverListItemCssClass
        {
            get { return this.GetValue(HoverListItemCssClassID); }
            set { this.SetValue(HoverListItemCssClassID, value); }
        }
        #endregion //HoverListItemCssClass

        #region SelectedListItemCssClass
        /// <summary>
        /// Gets or sets the CSS class name that will be used to style a <see cref="WebCalendarListItem"/> element in the selected state.
        /// </summary>		
        /// <Remarks>
        /// <para class="body">A CSS class used to style a <see cref="WebCalendarListItem"/> in the selected state.</para>
		/// </Remarks>
        [LocalizedDescription("LD_CalendarCssClasses_SelectedListItemCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SelectedListItemCssClass
        {
            get { return this.GetValue(SelectedListItemCssClassID); }
            set { this.SetValue(SelectedListItemCssClassID, value); }
        }
        #endregion //SelectedListItemCssClass

        #region GetValue
        /// <summary>
        /// Returns the owner's stored value for the key, defaulting to an empty string. Reset and
        /// IsEmpty call .Length on the result, so they depend on this returning a string.
        /// </summary>
        internal string GetValue( string id )
        {
            if ( this._owner != null )
                return this._owner.GetValue(id, string.Empty);
            else
                return string.Empty;
        }
        #endregion //GetValue

        #region SetValue
        internal void SetValue( string id, string val )
        {
            if ( this._owner == null )
                return;

            // Null skips validation and is passed through to the owner as is. The property remarks
            // describe null as meaning inherit from the parent calendar.
            if ( val != null )
            {
                // Commas and both quote characters are rejected before anything is stored. For
                // example, "a,b" throws and the previous value stays in place. A class name with
                // spaces, such as "a b", is accepted.
                if ( val.IndexOf(',') >= 0 ||
                    val.IndexOf('"') >= 0 ||
                    val.IndexOf('\'') >= 0 )
                {
                    string message = SR.GetString( "LS_CalendarCssClasses_CssValueException" );
                    throw new System.NotSupportedException(message);
                }
            }
            
            // The value is passed as an object, so a null reaches the owner unchanged. How the
            // owner treats null is up to the owner.
            this._owner.SetValue(id, (object)val);
        }
        #endregion //SetValue

        #region Reset
		/// <summary>
		/// Clears all the css class names held by this object.
		/// </summary>
		public void Reset()
        {
            // With no owner there is no stored state to clear.
            if ( this._owner == null )
                return;

            // Walks keys CS0 through CS23. Only non-empty entries are written, so untouched slots
            // are not set just to store an empty string.
            for ( int i = 0; i < CalendarCssClasses.NumberOfProps; i++ )
            {
                // Clearing writes string.Empty, not null. A cleared class therefore reads back as
                // empty rather than as unset.
                if ( this.GetValue("CS" + i).Length > 0 )
                    this.SetValue("CS" + i, string.Empty);
            }
        }
        #endregion //Reset

        #region IsEmpty
        /// <summary>
        /// Returns true if this object is empty.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // An object without an owner counts as empty, consistent with GetValue returning
                // "" for every key.
                if ( this._owner == null )
                    return true;

                // Returns false on the first non-empty class name. For example, if only CS12 is
                // set, the loop stops at i = 12.
                for ( int i = 0; i < CalendarCssClasses.NumberOfProps; i++ )
                {
                    if ( this.GetValue("CS" + i).Length > 0 )
                        return false;
                }

                return true;
            }
        }
        #endregion //IsEmpty

        #region ToString
        /// <summary>
        /// Returns an empty string when nothing is set. Otherwise it returns the localized
        /// "LD_HasData" text rather than listing the values.
        /// </summary>
        public override string ToString()
        {
            if ( this.IsEmpty )
                return string.Empty;
            else
                return SR.GetString( "LD_HasData" );
        }

        #endregion //ToString


        #endregion //Public
    } 
	#endregion // CalendarCssClasses Class
}
