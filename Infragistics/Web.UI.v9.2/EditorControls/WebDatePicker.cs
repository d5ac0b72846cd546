using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.LayoutControls;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Extended Editor For dates.
    /// </summary>
    [ToolboxData("<{0}:WebDatePicker runat=\"server\"></{0}:WebDatePicker>")]
    [UltraLicense("WebDatePicker")]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    public class WebDatePicker : WebDateTimeEditor
    {
        /// <summary>
        /// Fixed ID of the shared calendar this control adds itself when no DropDownCalendarID is
        /// set. FindSharedCalendar and the posted-key scan in EnsureDefaultCalendar both look for
        /// it.
        /// </summary>
        private const string DefaultCalendarID = "_ig_def_dp_cal";
        // asynchronous partial postback always adds this prefix
        private const string DefaultAsyncPrefixID = "_x_";
        // key used for coordinating shared calendar introduction
        private const string CalendarRegistrationKey = "IG_DATE_PICK_KEY";

        private SlideFadeAnimation _calendarAnimation;
        private string _calendarID;
        private EventHandler _pageLoadComplete;
        private EventHandler _pagePreRenderComplete;

        /// <summary>
        /// Initializes a new date picker.
        /// </summary>
        public WebDatePicker()
            : base()
        {
            _editType = 3;

            Buttons.DefaultCustomButtonDisplay = Buttons.CustomButtonDisplay = ButtonDisplay.OnRight;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the ID of the <see cref="WebMonthCalendar"/> to use when open the drop down.
        /// </summary>
        [LocalizedDescription("LD_DatePicker_DropDownCalendarID")]
        [DefaultValue(""), LocalizedCategory("LC_Behavior"), NotifyParentProperty(true)]
        public string DropDownCalendarID
        {
            get
            {
                object o = ViewState[DropDownCalendarIDID];
                return (o is string) ? (string)o : string.Empty;
            }
            set
            {
                // Clears the cached client ID so GetCalendarID and OnPreRender resolve the new
                // value again rather than keep the old calendar.
                _calendarID = null;
                ViewState[DropDownCalendarIDID] = value;
            }
        }

		/// <summary>
		/// Gets or sets a value indicating if the <see cref="WebMonthCalendar"/> is always put in edit mode or when the Textbox portion is focused or Calendar drop down button is clicked.
		/// </summary>
		[LocalizedDescription("LD_DatePicker_AlwaysInEditMode")]
		[DefaultValue(true), LocalizedCategory("LC_Behavior"), NotifyParentProperty(true)]
		public bool AlwaysInEditMode
		{
			get { return this.RunBot.GetValue<bool>(AlwaysInEditModeID, true); }
			set { this.RunBot.SetValue(AlwaysInEditModeID, value); }
		}

        /// <summary>
        /// Gets or sets a value indicating if the calendar is displayed when focus is given to the editor.
        /// </summary>
        [LocalizedDescription("LD_DatePicker_OpenCalendarOnFocus")]
        [DefaultValue(false), LocalizedCategory("LC_Behavior"), NotifyParentProperty(true)]
        public bool OpenCalendarOnFocus
        {
            get { return this.RunBot.GetValue<bool>(OpenCalendarOnFocusID, false); }
            set { this.RunBot.SetValue(OpenCalendarOnFocusID, value); }
        }

		/// <summary>
		/// Gets or sets the edit mode to use when AlwaysInEditMode is false.
		/// </summary>
		[LocalizedDescription("LD_DatePicker_EditMode")]
		[DefaultValue(DatePickerEditMode.KeyboardAndCalendar), LocalizedCategory("LC_Behavior"), NotifyParentProperty(true)]
		public DatePickerEditMode EditMode
		{
			get { return (DatePickerEditMode)this.RunBot.GetValue(EditModeID, (Int32)0); }
			set { this.RunBot.SetValue(EditModeID, (int)value); }
		}

        #endregion //Properties

        #region Client events

        /// <summary>
        /// Gets the client events of the base editor; use <see cref="ClientSideEvents"/> instead.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override TextEditorClientEvents ClientEvents
        {
            get
            {
                return base.ClientEvents;
            }
        }

        /// <summary>
		/// Gets the client-side events of the date picker.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_ClientEvents")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public new DatePickerClientEvents ClientSideEvents
        {
            get
            {
                return (DatePickerClientEvents)this.GetClientEventsObject();
            }
        }

        /// <summary>
        /// Creates the client-side events.
        /// </summary>
        /// <returns>Returns the client-side events.</returns>
        protected override ClientEventsBase CreateClientEvents()
        {
            return new DatePickerClientEvents(this, this.IsTrackingViewState);
        }

        /// <summary>
        /// Determines if the client side events should be serialized to the server.
        /// </summary>
        /// <returns>True if the client events contain state, false if not.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected new bool ShouldSerializeClientSideEvents()
        {
            return this.ShouldSerializeClientEvents();
        }

        /// <summary>
        /// Resets the client side object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new void ResetClientSideEvents()
        {
            this.ResetClientEvents();
        }
        #endregion //Client Events
     
        #region Animation

        /// <summary>
        /// Exposes a <see cref="SlideFadeAnimation"/> object that specifies a slide animation to be applied as the WebMonthCalendar drops down.
        /// </summary>
        [LocalizedDescription("LD_DatePicker_CalendarAnimation")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        public SlideFadeAnimation CalendarAnimation
        {
            get
            {
                if (this._calendarAnimation == null)
                {
                    this._calendarAnimation = new SlideFadeAnimation(this.RunBot, "CalendarAnimation");
                }
                return this._calendarAnimation;
            }
        }

        /// <summary>
        /// Determines if the <see cref="CalendarAnimation"/> property should be serialized.
        /// </summary>
        /// <returns>True if the property contains state, false if not.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCalendarAnimation()
        {
            return this._calendarAnimation != null && !this._calendarAnimation.IsEmpty;
        }

        /// <summary>
        /// Resets the <see cref="CalendarAnimation"/> property to the initial values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetCalendarAnimation()
        {
            if (this.ShouldSerializeCalendarAnimation())
            {
                this.CalendarAnimation.Reset(); 
            }
        }

        #endregion //Animation

        /// <summary>
        /// Attempts to automatically attach a <see cref="WebMonthCalendar"/> to this
        /// WebDatePicker.
        /// </summary>
        /// <param name="calendar">The calendar to use as the drop down.</param>
        public void SetDropDownCalendar(WebMonthCalendar calendar)
        {
            if (calendar == null)
            {
                return;
            }

            // Filling the cache as well as the view state makes OnPreRender skip its own search
            // for this calendar.
            _calendarID = this.DropDownCalendarID = calendar.ClientID;
            HideCalendar(calendar);
        }

        /// <summary>
        /// Attempts to find the most likely calendar(s) associated with this WebDatePicker,
        /// These are in order of likelihood:
        /// 1) HtmlForm.FindControl("_ig_def_dp_cal")
        /// 2) this.Parent.FindControl(this.ID + "_x_" + "_ig_def_dp_cal")
        /// </summary>
        /// <returns>Null if not found, otherwise a likely calendar.</returns>
        public WebMonthCalendar FindSharedCalendar()
        {
            WebMonthCalendar cal = null;

            Page pg = this.Page;
            if (pg != null && pg.Form != null)
            {
                cal = pg.Form.FindControl(DefaultCalendarID) as WebMonthCalendar;
            }

            if (null == cal
                && null != this.Parent)
            {
                // For a control with ID "dp1", this looks for "dp1_x__ig_def_dp_cal" among its
                // siblings. That is the ID EnsureDefaultCalendar gives a calendar it adds during a
                // partial postback.
                cal = this.Parent.FindControl(this.ID + DefaultAsyncPrefixID
                    + DefaultCalendarID) as WebMonthCalendar;
            }

            return cal;
        }

        #region Overridden Methods

        /// <summary>
        /// Returns the ClientID of the Calendar.
        /// </summary>
        /// <returns>The client id of the drop down calendar.</returns>
        protected internal override string GetCalendarID()
        {
            // A calendar resolved on the server wins over the stored ID. With neither set, the
            // shared default calendar is used.
            string id = _calendarID == null 
                ? DropDownCalendarID : _calendarID;

            if (id.Length > 0)
            {
                return id;
            }

            return DefaultCalendarID;
        }

        /// <summary>
        /// Renders the props.
        /// </summary>
        /// <param name="str">The buffer that receives the client properties.</param>
        public override void RenderProps(StringBuilder str)
        {
            base.RenderProps(str);

            // The animation settings go to the client as one quoted string after the base
            // properties. The client reads them by position, so this must stay last.
            str.Append(",\"");
            str.Append(CalendarAnimation.SaveToClient());
            str.Append('"');

        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // SetDropDownCalendar or an earlier pass already resolved and hid the calendar.
            if (_calendarID != null)
            {
                // if the _calendarID has been set so searching need not be done
                // as its been done in the setter property
                return;
            }            

            // default
            string calendarID = DropDownCalendarID;
            if (calendarID.Length == 0)
            {
                HttpContext context = HttpContext.Current;

                // mark auto-generated calendar (aka DefaultCalendarID) as in use
                if (context != null
                    && context.Items != null)
                {
                    // Value 3 tells Page_PreRenderComplete that a picker uses the shared calendar,
                    // so that calendar must not be made invisible. No calendar is searched for
                    // here because the default ID is used as is.
                    context.Items[CalendarRegistrationKey] = 3;
                }

                return;
            }
            
            HtmlForm form = null == Page ? null : Page.Form;
            if (null == form)
            {
                // unlikely, as the calendar is usually attached within html form tags
                return;
            }

            // The form is searched first, then every ancestor naming container up to the page, so
            // a calendar beside this control in a user control or web part zone is still found.
            WebMonthCalendar cal = form.FindControl(calendarID) as WebMonthCalendar;
            Control ctrl = this;
            while (null == cal && null != (ctrl = ctrl.Parent))
            {
                // we might be in a web part zone or usercontrol
                // calendar is assumed to be sharing naming container
                cal = ctrl.FindControl(calendarID) as WebMonthCalendar;
            }

            // The cache is set only when the calendar's ClientID differs from the given ID, so the
            // client gets the real rendered ID. When no calendar is found, the stored ID is
            // rendered unchanged.
            if (null != cal
                && !cal.ClientID.Equals(calendarID))
            {
                _calendarID = cal.ClientID;
            }

            HideCalendar(cal);
        }

        private void HideCalendar(WebMonthCalendar cal)
        {
            if (cal == null)
            {
                return;
            }
            // Each style is written only when it differs, so the calendar always starts absolutely
            // placed and hidden until the client opens it.
            if (cal.Style[HtmlTextWriterStyle.Position] != "absolute")
            {
                cal.Style.Add(HtmlTextWriterStyle.Position, "absolute");
            }
            if (cal.Style[HtmlTextWriterStyle.Display] != "none")
            {
                cal.Style.Add(HtmlTextWriterStyle.Display, "none");
            }
            if (cal.Style[HtmlTextWriterStyle.Visibility] != "hidden")
            {
                cal.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
            }
        }

        #endregion

        #region Intercepting Default WMC

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The shared calendar is coordinated only for pickers without a named calendar.
            if (DropDownCalendarID.Length == 0)
            {
                EnsureDefaultCalendar(null, null);
            }
        }

        private void EnsureDefaultCalendar(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            Page page = this.Page;
            HttpContext context = HttpContext.Current;
            if (page == null
                || context == null
                || context.Items == null)
            {
                return;
            }

            // OnLoad passes nulls. Only the Page.LoadComplete subscription passes a sender and
            // event args, and only that second call may add the calendar.
            bool willInject = (sender != null && e != null);
            object currentState = context.Items[CalendarRegistrationKey];
            // Per request, 1 means coordination has started, 2 means a calendar was added and 3
            // means a picker uses the shared calendar. Once any state exists, later OnLoad calls
            // do nothing, and LoadComplete calls stop once the state is 2 or more.
            if (null != currentState)
            {
                // subsequent WebDatePickers don't have to do anything
                // already done by first WebDatePicker or PageLoadComplete
                if (!willInject)
                {
                    return;
                }
                else if (currentState is int && ((int)currentState) > 1)
                {
                    return;
                }
                // first WebDatePicker is responsible for coordination
            }

            // WebDatePickers are generally added before the WebMonthCalendar is
            if (!willInject
                && _pageLoadComplete == null)
            {
                _pageLoadComplete = new EventHandler(EnsureDefaultCalendar);
                // run earlier then asp.net generated events (on current page)
                page.LoadComplete += _pageLoadComplete;

                // attempt to ensure last calendar is hidden
                _pagePreRenderComplete = new EventHandler(Page_PreRenderComplete);
                page.PreRenderComplete += _pagePreRenderComplete;
            }

            // (second firing) remove early handler
            if (willInject
                && _pageLoadComplete != null)
            {
                // The LoadComplete handler unsubscribes itself, so it only runs once.
                page.LoadComplete -= _pageLoadComplete;
                _pageLoadComplete = null;
            }

            // mark as handled (in progress)
            // value of 2 indicates injected, value of 1 indicates early coordination
            context.Items[CalendarRegistrationKey] = (willInject) ? 2 : 1;

            HtmlForm form = page.Form;
            // Nothing is added on the early OnLoad call, without a form, or when the form already
            // holds a calendar with the default ID.
            if (!willInject
                || form == null
                || form.FindControl(DefaultCalendarID) != null)
            {
                return;
            }

            int found = 0;
            // During a partial postback, any posted key that contains the default ID without the
            // async prefix means a shared calendar was rendered outside the panel being updated,
            // so no second calendar is added. The loop runs backwards over the keys; order does
            // not matter because any match returns.
            if (page.IsPostBack
                && ScriptManager.GetCurrent(page) != null
                && ScriptManager.GetCurrent(page).IsInAsyncPostBack
                && page.Request != null
                && page.Request.Form != null)
            {
                string[] keys = page.Request.Form.AllKeys;
                // A nonzero key count also selects the prefixed ID and the parent container for
                // the new calendar below.
                found = (null == keys) ? 0 : keys.Length;
                for (int i = found; i-- > 0; )
                {
                    string key = keys[i];
                    // we can't count on all having this at the end
                    // based on subordinate server-control placement
                    if (key != null
                        && key.Length >= DefaultCalendarID.Length
                        && key.Contains(DefaultCalendarID)
                        && !key.Contains(DefaultAsyncPrefixID + DefaultCalendarID))
                    {
                        // ignore since another calendar was found
                        return;
                    }
                }
            }

            WebMonthCalendar cal = new WebMonthCalendar();
            // For ID "dp1" with posted keys, the ID becomes "dp1_x__ig_def_dp_cal"; otherwise it
            // is "_ig_def_dp_cal".
            cal.ID = (found > 0) ? (ID + DefaultAsyncPrefixID + DefaultCalendarID) : DefaultCalendarID;
            // The added calendar keeps no view state, so it does not depend on being re-created at
            // the same place in the tree on the next postback.
            cal.EnableViewState = false;
            HideCalendar(cal);

            if (found > 0)
            {
                // unlikely fallback; assumes mid-update-panel of a partial-postback
                Parent.Controls.Add(cal);
                return;
            }

            form.Controls.Add(cal);
        }

        /// <summary>
        /// Runs once per request. It detaches itself, then hides the shared calendar unless state 3
        /// shows that some picker is using it.
        /// </summary>
        private void Page_PreRenderComplete(object sender, EventArgs e)
        {
            Page page = sender as Page;
            if (page == null)
            {
                // unlikely, but should still work
                page = Page;
            }

            if (_pagePreRenderComplete != null
                && page != null)
            {
                page.PreRenderComplete -= _pagePreRenderComplete;
            }
            _pagePreRenderComplete = null;

            HttpContext context = HttpContext.Current;
            object mode = null;
            if (context != null
                && context.Items != null)
            {
                mode = context.Items[CalendarRegistrationKey];
            }

            // No state means no coordination happened in this request, so the shared calendar is
            // left alone.
            if (!(mode is int)
                || (((int)mode) == 3))
            {
                return;
            }

            WebMonthCalendar cal = FindSharedCalendar();
            if (cal != null)
            {
                cal.Visible = false;
            }
        }

        #endregion
    }
}
