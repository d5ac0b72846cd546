namespace Infragistics.Web.UI.EditorControls
{
    using System.ComponentModel;

    using Infragistics.Web.UI;
    using Infragistics.Web.UI.Framework;
	using System.ComponentModel.Design;

    /// <summary>
    /// Adds the calendar events; their IDs continue after the base class's IDs.
    /// </summary>
    public class DatePickerClientEvents : TextEditorClientEvents
    {
        /// <summary>
        /// The client-side name of the CalendarOpening event
        /// </summary>
        private const int CalendarOpeningID = TextEditorClientEvents.NumberOfProperties;
        
        /// <summary>
        /// The client-side name of the CalendarOpened event
        /// </summary>
        private const int CalendarOpenedID = 17;
        /// <summary>
        /// The client-side name of the CalendarClosed event
        /// </summary>
        private const int CalendarClosedID = 18;
        /// <summary>
        /// The client-side name of the CalendarAnimationStopped event
        /// </summary>
        private const int CalendarAnimationStoppedID = 19;


        private static string[] _namesLocal = new string[]{
            "CalendarOpening",
            "CalendarOpened",
            "CalendarClosed",
            "CalendarAnimationStopped"
            };


        /// <summary>
        /// Events for the control
        /// </summary>
        private const int NumberOfPropertiesLocal = 4;

        /// <summary>
        /// Derived classes that add events should start their IDs here.
        /// </summary>
        protected new const int NumberOfProperties = CalendarAnimationStoppedID + 1;



        /// <summary>
        /// Constructs a list which identifies the names of the client events used by the control
        /// </summary>
        protected internal DatePickerClientEvents(WebDatePicker owner, bool trackViewState)
            : base(owner, trackViewState)
        {
            // Appended after the base names, so "CalendarOpening" lines up with ID 16 only while
            // the base registers exactly 15 names.
            this.AddNames(_namesLocal);
        }

        /// <summary>
        /// Client-side event that is fired before the calendar is opened.
        /// </summary>
        [LocalizedDescription("LD_DatePickerClientEvents_CalendarOpening")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string CalendarOpening
        {
            get
            {
                return this.GetProperty(CalendarOpeningID);
            }
            set
            {
                this.SetProperty(CalendarOpeningID, value);
            }
        }


        /// <summary>
        /// Client-side event that is fired after the calendar is opened.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_DatePickerClientEvents_CalendarOpened")]
        [NotifyParentProperty(true)]
        public string CalendarOpened
        {
            get
            {
                return this.GetProperty(CalendarOpenedID);
            }
            set
            {
                this.SetProperty(CalendarOpenedID, value);
            }
        }



        /// <summary>
        /// Client-side event that is fired after the calendar is closed.
        /// </summary>
        [LocalizedDescription("LD_DatePickerClientEvents_CalendarClosed")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string CalendarClosed
        {
            get
            {
                return this.GetProperty(CalendarClosedID);
            }
            set
            {
                this.SetProperty(CalendarClosedID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired after the calendar animation stops.
        /// </summary>
        [LocalizedDescription("LD_DatePickerClientEvents_CalendarAnimationStopped")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string CalendarAnimationStopped
        {
            get
            {
                return this.GetProperty(CalendarAnimationStoppedID);
            }
            set
            {
                this.SetProperty(CalendarAnimationStoppedID, value);
            }
        }
    }
}
