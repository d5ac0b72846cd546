/*
 * Defines the grid's cell-editing behavior and the editor providers a column can use to edit or
 * display its cell values. Most providers are thin wrappers: each typed property reads and writes
 * a setting on an underlying editor through GetEditorProp and SetEditorProp. When nothing of the
 * expected type is stored, the property falls back to a fixed default. DropDownProvider is
 * different: it keeps its two settings in keyed storage, sends them to the client, and turns a
 * cell value into the text of a matching list item. CellEditing builds its per-column
 * EditingColumnSettings, restores their state from client data, registers its client script and
 * creates its client events object.
 */
#pragma warning disable 1591

namespace Infragistics.Web.UI.GridControls
{

    /// <summary>
    /// Provides numeric editing for a Currency.# This class is obsolete.# Use the CurrencyEditorProvider instead.
    /// </summary>
    [System.Obsolete("This class is obsolete. Use the CurrencyEditorProvider instead.")]
    public class WebCurrencyEditProvider : Infragistics.Web.UI.GridControls.WebNumericEditProvider
    {
        public WebCurrencyEditProvider()
        {
        }

        /// <summary>
        /// Hands the id to the numeric provider's constructor, so any id handling happens there
        /// rather than here.
        /// </summary>
        public WebCurrencyEditProvider(string id)
            : base(id)
        {
        }

        /// <summary>
        /// Apart from its two constructors, this editor name is all the class adds to the numeric
        /// provider.
        /// </summary>
        public override string Name
        {
            get
            {
                return "WebCurrencyEdit";
            }
        }

    }

    /// <summary>
    /// Provides editing for a DateTime using an external control.# This class is obsolete.# Use the DatePickerProvider instead.
    /// </summary>
    [System.Obsolete("This class is obsolete. Use the DatePickerProvider instead.")]
    public class WebDateChooserProvider : Infragistics.Web.UI.GridControls.ExternalEditorProvider
    {
        /// <summary>
        /// Assembly-qualified name of the design-time editor attached to the three color properties
        /// below. Because it is given as a string, the type is only resolved by name when a
        /// designer asks for it.
        /// </summary>
        private const string ColorEditorTypeName = "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

        public WebDateChooserProvider()
        {
        }

        /// <summary>
        /// A null or empty id leaves ID as it was instead of assigning it.
        /// </summary>
        public WebDateChooserProvider(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                ID = id;
            }
        }

        public override string AssemblyName
        {
            get { return "Infragistics4.WebUI.WebDateChooser.v11.1"; }
        }

        /// <summary>
        /// Built by appending version, culture and key token to AssemblyName, so changing
        /// AssemblyName changes both names together.
        /// </summary>
        public override string QualifiedAssemblyName
        {
            get { return AssemblyName + ", Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb"; }
        }

        /// <summary>
        /// Together with the assembly names above, this identifies the hosted control type by name.
        /// </summary>
        public override string TypeName
        {
            get { return "Infragistics.WebUI.WebSchedule.WebDateChooser"; }
        }

        protected override string ClientObjectClassName
        {
            get { return "Infragistics.Web.UI.DateChooserProvider"; }
        }

        /// <summary>
        /// The check is a substring test on the full name, so a nullable DateTime also qualifies:
        /// typeof(DateTime?).FullName contains System.DateTime inside its generic argument list. A
        /// null type would throw here.
        /// </summary>
        protected override bool CanEditType(System.Type t)
        {
            return t.FullName.Contains("System.DateTime");
        }

        /// <summary>
        /// Sets the editor's starting look: no border, a white edit background and drop-downs not
        /// hidden. The white matches the DefaultValue declared on BackColor, and the border matches
        /// the None that BorderStyle reports, so a designer sees these as unchanged values.
        /// </summary>
        protected override void InitializeEditor()
        {
            GetEditor().BorderStyle = System.Web.UI.WebControls.BorderStyle.None;
            SetEditorProp(System.Drawing.Color.White, new string[] { "EditStyle", "BackColor" });
            SetEditorProp(false, "HideDropDowns");
        }

        [System.ComponentModel.DefaultValue(typeof(System.DateTime), "")]
        [LocalizedDescription("LD_WDG_WDCP_P_MaxDate")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public System.DateTime MaxDate
        {
            get
            {
                // A missing value, or one that is not a DateTime, reads as DateTime.MinValue, so
                // an unset bound cannot be told apart from a bound set to MinValue.
                object stored = GetEditorProp("MaxDate");
                return stored is System.DateTime ? (System.DateTime)stored : System.DateTime.MinValue;
            }
            set { SetEditorProp(value, "MaxDate"); }
        }

        [LocalizedDescription("LD_WDG_WDCP_P_MinDate")]
        [System.ComponentModel.DefaultValue(typeof(System.DateTime), "")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public System.DateTime MinDate
        {
            get
            {
                // Same fallback as MaxDate, so MinDate and MaxDate both read as DateTime.MinValue
                // until they are set.
                object stored = GetEditorProp("MinDate");
                return stored is System.DateTime ? (System.DateTime)stored : System.DateTime.MinValue;
            }
            set { SetEditorProp(value, "MinDate"); }
        }

        [System.ComponentModel.Editor(ColorEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_WDG_WDCP_P_BackColor")]
        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "White")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public System.Drawing.Color BackColor
        {
            get
            {
                // The back color lives under the EditStyle path rather than on the editor itself.
                // The setter writes that same path, and a missing value reads as Color.Empty.
                object stored = GetEditorProp(new string[] { "EditStyle", "BackColor" });
                return stored is System.Drawing.Color ? (System.Drawing.Color)stored : System.Drawing.Color.Empty;
            }
            set { SetEditorProp(value, new string[] { "EditStyle", "BackColor" }); }
        }

        [System.ComponentModel.Editor(ColorEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_WDG_WDCP_P_ForeColor")]
        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public System.Drawing.Color ForeColor
        {
            get
            {
                object stored = GetEditorProp(new string[] { "EditStyle", "ForeColor" });
                return stored is System.Drawing.Color ? (System.Drawing.Color)stored : System.Drawing.Color.Empty;
            }
            set { SetEditorProp(value, new string[] { "EditStyle", "ForeColor" }); }
        }

        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.Editor(ColorEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_WDG_WDCP_P_BorderColor")]
        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "")]
        public System.Drawing.Color BorderColor
        {
            get
            {
                // Unlike BackColor and ForeColor, the border color is read straight from the
                // editor, not from EditStyle.
                object stored = GetEditorProp("BorderColor");
                return stored is System.Drawing.Color ? (System.Drawing.Color)stored : System.Drawing.Color.Empty;
            }
            set { SetEditorProp(value, "BorderColor"); }
        }

        [System.ComponentModel.DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WDCP_P_BorderWidth")]
        public System.Web.UI.WebControls.Unit BorderWidth
        {
            get
            {
                object stored = GetEditorProp("BorderWidth");
                return stored is System.Web.UI.WebControls.Unit ? (System.Web.UI.WebControls.Unit)stored : System.Web.UI.WebControls.Unit.Empty;
            }
            set { SetEditorProp(value, "BorderWidth"); }
        }

        [LocalizedDescription("LD_WDG_WDCP_P_BorderStyle")]
        [System.ComponentModel.DefaultValue(System.Web.UI.WebControls.BorderStyle.None)]
        [System.ComponentModel.NotifyParentProperty(true)]
        public System.Web.UI.WebControls.BorderStyle BorderStyle
        {
            get
            {
                // A missing value, or one of another type, starts out as None.
                object stored = GetEditorProp("BorderStyle");
                System.Web.UI.WebControls.BorderStyle style = stored is System.Web.UI.WebControls.BorderStyle
                    ? (System.Web.UI.WebControls.BorderStyle)stored
                    : System.Web.UI.WebControls.BorderStyle.None;
                // An explicit NotSet is also reported as None. For example, after BorderStyle =
                // NotSet the getter returns None, which matches the DefaultValue and the border
                // InitializeEditor applies.
                return style != System.Web.UI.WebControls.BorderStyle.NotSet ? style : System.Web.UI.WebControls.BorderStyle.None;
            }
            set { SetEditorProp(value, "BorderStyle"); }
        }

        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WDCP_P_FontSize")]
        [System.ComponentModel.DefaultValue(typeof(System.Web.UI.WebControls.FontUnit), "")]
        public System.Web.UI.WebControls.FontUnit FontSize
        {
            get
            {
                // Each font property uses its own path of three names under EditStyle and Font.
                // The getter and setter must keep the same path, or a written value would never be
                // read back.
                object stored = GetEditorProp(new string[] { "EditStyle", "Font", "Size" });
                return stored is System.Web.UI.WebControls.FontUnit ? (System.Web.UI.WebControls.FontUnit)stored : System.Web.UI.WebControls.FontUnit.Empty;
            }
            set { SetEditorProp(value, new string[] { "EditStyle", "Font", "Size" }); }
        }

        [System.ComponentModel.DefaultValue("")]
        [LocalizedDescription("LD_WDG_WDCP_P_FontName")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public string FontName
        {
            get
            {
                object stored = GetEditorProp(new string[] { "EditStyle", "Font", "Name" });
                // Null or a non-string value yields string.Empty, so this getter never returns
                // null.
                return stored is string ? (string)stored : string.Empty;
            }
            set { SetEditorProp(value, new string[] { "EditStyle", "Font", "Name" }); }
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WDCP_P_FontBold")]
        public bool FontBold
        {
            get
            {
                object stored = GetEditorProp(new string[] { "EditStyle", "Font", "Bold" });
                // An unset flag reads as false, matching the declared default; FontItalic below
                // follows the same rule.
                return stored is bool ? (bool)stored : false;
            }
            set { SetEditorProp(value, new string[] { "EditStyle", "Font", "Bold" }); }
        }

        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(false)]
        [LocalizedDescription("LD_WDG_WDCP_P_FontItalic")]
        public bool FontItalic
        {
            get
            {
                object stored = GetEditorProp(new string[] { "EditStyle", "Font", "Italic" });
                return stored is bool ? (bool)stored : false;
            }
            set { SetEditorProp(value, new string[] { "EditStyle", "Font", "Italic" }); }
        }

        [System.ComponentModel.Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.ComponentModel.CultureInfoConverter))]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WDCP_P_Culture")]
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                // Anything that is not a CultureInfo reads as null. This includes the null the
                // setter stores for the current culture.
                return GetEditorProp(new string[] { "CalendarLayout", "Culture" }) as System.Globalization.CultureInfo;
            }
            set
            {
                // A culture equal to the current thread culture is stored as null, so no fixed
                // culture is kept and the current culture applies later. For example, setting
                // en-US while the thread runs en-US stores null, and the getter then returns null.
                if (value != null && value.Equals(System.Threading.Thread.CurrentThread.CurrentCulture))
                {
                    value = null;
                }
                SetEditorProp(value, new string[] { "CalendarLayout", "Culture" });
            }
        }

        /// <summary>
        /// Follows the component model's ShouldSerialize convention. A culture is persisted only
        /// when one is stored and it differs from the thread culture at the moment of the check.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected bool ShouldSerializeCulture()
        {
            System.Globalization.CultureInfo culture = Culture;
            return culture != null && !culture.Equals(System.Threading.Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Part of the component model's reset convention, paired with ShouldSerializeCulture: it
        /// clears the stored culture, so the property reads null again.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ResetCulture()
        {
            SetEditorProp(null, new string[] { "CalendarLayout", "Culture" });
        }

        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(true)]
        [LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarNextPrevMonth")]
        public bool ShowCalendarNextPrevMonth
        {
            get
            {
                object stored = GetEditorProp(new string[] { "CalendarLayout", "ShowNextPrevMonth" });
                // A missing value reads as true, so calendar parts stay shown until they are
                // explicitly turned off. The next four properties apply the same rule under the
                // CalendarLayout path.
                return stored is bool ? (bool)stored : true;
            }
            set { SetEditorProp(value, new string[] { "CalendarLayout", "ShowNextPrevMonth" }); }
        }

        [LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarTitle")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowCalendarTitle
        {
            get
            {
                object stored = GetEditorProp(new string[] { "CalendarLayout", "ShowTitle" });
                return stored is bool ? (bool)stored : true;
            }
            set { SetEditorProp(value, new string[] { "CalendarLayout", "ShowTitle" }); }
        }

        [LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarMonthDropDown")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowCalendarMonthDropDown
        {
            get
            {
                object stored = GetEditorProp(new string[] { "CalendarLayout", "ShowMonthDropDown" });
                return stored is bool ? (bool)stored : true;
            }
            set { SetEditorProp(value, new string[] { "CalendarLayout", "ShowMonthDropDown" }); }
        }

        [LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarYearDropDown")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        public bool ShowCalendarYearDropDown
        {
            get
            {
                object stored = GetEditorProp(new string[] { "CalendarLayout", "ShowYearDropDown" });
                return stored is bool ? (bool)stored : true;
            }
            set { SetEditorProp(value, new string[] { "CalendarLayout", "ShowYearDropDown" }); }
        }

        [LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarFooter")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        public bool ShowCalendarFooter
        {
            get
            {
                object stored = GetEditorProp(new string[] { "CalendarLayout", "ShowFooter" });
                return stored is bool ? (bool)stored : true;
            }
            set { SetEditorProp(value, new string[] { "CalendarLayout", "ShowFooter" }); }
        }

    }

    /// <summary>
    /// Provides editing for a DateTime.# This class is obsolete.# Use the DateTimeEditorProvider instead.
    /// </summary>
    [System.Obsolete("This class is obsolete. Use the DateTimeEditorProvider instead.")]
    public class WebDateTimeEditProvider : Infragistics.Web.UI.GridControls.WebDataInputProviderBase
    {
        public WebDateTimeEditProvider()
        {
        }

        /// <summary>
        /// As with the other providers, a null or empty id does not overwrite ID.
        /// </summary>
        public WebDateTimeEditProvider(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                ID = id;
            }
        }

        protected override bool CanEditType(System.Type t)
        {
            // Same substring test as WebDateChooserProvider, so nullable DateTime columns are
            // accepted too.
            return t.FullName.Contains("System.DateTime");
        }

        public override string Name
        {
            get { return "WebDateTimeEdit"; }
        }

        [System.ComponentModel.DefaultValue(typeof(System.DateTime), "")]
        [LocalizedDescription("LD_WDG_WDTEP_P_MaxValue")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public System.DateTime MaxValue
        {
            get
            {
                object stored = GetEditorProp("MaxValue");
                // Falls back to DateTime.MinValue when unset, just as MinValue below does.
                return stored is System.DateTime ? (System.DateTime)stored : System.DateTime.MinValue;
            }
            set { SetEditorProp(value, "MaxValue"); }
        }

        [LocalizedDescription("LD_WDG_WDTEP_P_MinValue")]
        [System.ComponentModel.DefaultValue(typeof(System.DateTime), "")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public System.DateTime MinValue
        {
            get
            {
                object stored = GetEditorProp("MinValue");
                return stored is System.DateTime ? (System.DateTime)stored : System.DateTime.MinValue;
            }
            set { SetEditorProp(value, "MinValue"); }
        }

        [System.ComponentModel.DefaultValue(DateDataMode.Date)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WDTEP_P_DataMode")]
        public DateDataMode DataMode
        {
            get
            {
                object stored = GetEditorProp("DataMode");
                // The stored value is unboxed as int and cast to DateDataMode, so the editor's own
                // enum is mapped by numeric value. Nothing stored reads as Date.
                return stored != null ? (DateDataMode)(int)stored : DateDataMode.Date;
            }
            set
            {
                // The stored value supplies the editor's enum type. Without it the type is
                // unknown, so the assignment returns without writing anything.
                object stored = GetEditorProp("DataMode");
                if (stored == null)
                {
                    return;
                }
                // The new value is parsed by name into the stored value's enum type. For example,
                // DateDataMode.Date becomes that type's member named Date. A name that type lacks
                // makes Enum.Parse throw ArgumentException.
                SetEditorProp(System.Enum.Parse(stored.GetType(), value.ToString()), "DataMode");
            }
        }

        [LocalizedDescription("LD_WDG_WDTEP_P_EditModeFormat")]
        [System.ComponentModel.DefaultValue("d")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public string EditModeFormat
        {
            get
            {
                object stored = GetEditorProp("EditModeFormat");
                // "d" is the standard .NET short-date format string. It is returned whenever no
                // string is stored.
                return stored is string ? (string)stored : "d";
            }
            set { SetEditorProp(value, "EditModeFormat"); }
        }

        [LocalizedDescription("LD_WDG_WDTEP_P_PromptChar")]
        [System.ComponentModel.DefaultValue('_')]
        [System.ComponentModel.NotifyParentProperty(true)]
        public char PromptChar
        {
            get
            {
                object stored = GetEditorProp("PromptChar");
                // Only a stored char counts; anything else reads as the underscore default.
                return stored is char ? (char)stored : '_';
            }
            set { SetEditorProp(value, "PromptChar"); }
        }

        [LocalizedDescription("LD_WDG_WDTEP_P_YearToFillCentury")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(29)]
        public int YearToFillCentury
        {
            get
            {
                object stored = GetEditorProp("YearToFillCentury");
                // Returns 29, the same number declared as DefaultValue, whenever no boxed int is
                // stored.
                return stored is int ? (int)stored : 29;
            }
            set { SetEditorProp(value, "YearToFillCentury"); }
        }

        [LocalizedDescription("LD_WDG_WDTEP_P_Culture")]
        [System.ComponentModel.Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.ComponentModel.CultureInfoConverter))]
        [System.ComponentModel.NotifyParentProperty(true)]
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return GetEditorProp("Culture") as System.Globalization.CultureInfo;
            }
            set
            {
                // Same rule as the date chooser: a culture equal to the thread culture is stored
                // as null, and ShouldSerializeCulture then skips it.
                if (value != null && value.Equals(System.Threading.Thread.CurrentThread.CurrentCulture))
                {
                    value = null;
                }
                SetEditorProp(value, "Culture");
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected bool ShouldSerializeCulture()
        {
            System.Globalization.CultureInfo culture = Culture;
            // Persist the culture only when one is stored and it differs from the current thread
            // culture.
            return culture != null && !culture.Equals(System.Threading.Thread.CurrentThread.CurrentCulture);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ResetCulture()
        {
            // Writing null clears the stored culture, so the Culture getter returns null
            // afterwards.
            base.SetEditorProp(null, "Culture");
        }

        [System.ComponentModel.DefaultValue(SpinButtonDisplay.None)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WDTEP_P_SpinButtonDisplay")]
        public SpinButtonDisplay SpinButtonsDisplay
        {
            get
            {
                object stored = GetEditorProp(new string[] { "SpinButtons", "Display" });
                // Maps by numeric value, like DataMode, but under the SpinButtons path. A missing
                // value reads as None.
                return stored != null ? (SpinButtonDisplay)(int)stored : SpinButtonDisplay.None;
            }
            set
            {
                // Needs an existing stored value to learn the editor's enum type. Without one the
                // setter writes nothing, and with one it parses by name, as DataMode does.
                object stored = GetEditorProp(new string[] { "SpinButtons", "Display" });
                if (stored == null)
                {
                    return;
                }
                SetEditorProp(System.Enum.Parse(stored.GetType(), value.ToString()), new string[] { "SpinButtons", "Display" });
            }
        }

        [LocalizedDescription("LD_WDG_WDTEP_P_SpinButtonDelta")]
        [System.ComponentModel.DefaultValue(1d)]
        [System.ComponentModel.NotifyParentProperty(true)]
        public double SpinButtonsDelta
        {
            get
            {
                object stored = GetEditorProp(new string[] { "SpinButtons", "Delta" });
                // The stored value must be a boxed double exactly. A stored int, for instance,
                // fails the test and reads as 1.
                return stored is double ? (double)stored : 1d;
            }
            set { SetEditorProp(value, new string[] { "SpinButtons", "Delta" }); }
        }

        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WDTEP_P_SpinButtonWidth")]
        [System.ComponentModel.DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
        public System.Web.UI.WebControls.Unit SpinButtonsWidth
        {
            get
            {
                object stored = GetEditorProp(new string[] { "SpinButtons", "Width" });
                // A missing width reads as Unit.Empty, matching the empty-string DefaultValue.
                return stored is System.Web.UI.WebControls.Unit ? (System.Web.UI.WebControls.Unit)stored : System.Web.UI.WebControls.Unit.Empty;
            }
            set { SetEditorProp(value, new string[] { "SpinButtons", "Width" }); }
        }

    }

    /// <summary>
    /// Provides editing for using the dropdown functionality.
    /// </summary>
    public class DropDownProvider : Infragistics.Web.UI.GridControls.EditorProvider<Infragistics.Web.UI.ListControls.WebDropDown>
    {
        /// <summary>
        /// Storage keys for StretchHeight and VerticalAlign used with GetValue and SetValue. The
        /// two keys must differ, or one setting would overwrite the other.
        /// </summary>
        private const string StretchHeightValueField = "DDP0";
        private const string VerticalAlignValueField = "DDP1";

        public DropDownProvider()
        {
        }

        /// <summary>
        /// Every column type is accepted for editing; the list items decide what a value looks
        /// like.
        /// </summary>
        protected override bool CanEditType(System.Type t)
        {
            return true;
        }

        /// <summary>
        /// Also claims every type for display, so RenderValue below produces the cell text for any
        /// column.
        /// </summary>
        protected override bool CanRenderType(System.Type t)
        {
            return true;
        }

        /// <summary>
        /// Turns a cell value into display text by looking it up in the editor's list items. The
        /// first matching item's Text wins. Without a match the value's own string form is
        /// returned, or null for a null value.
        /// </summary>
        protected override string RenderValue(object obj)
        {
            // When a ValueType is available, the value is first converted to it. An
            // InvalidCastException leaves the value as it was.
            if (obj != null && ValueType != null)
            {
                try
                {
                    obj = System.Convert.ChangeType(obj, ValueType);
                }
                catch (System.InvalidCastException)
                {
                }
            }

            System.Type objType = obj != null ? obj.GetType() : null;
            // Items are scanned in list order and the first match returns, so when two items share
            // a value, the earlier item's text is shown.
            foreach (Infragistics.Web.UI.ListControls.DropDownItem item in EditorControl.Items)
            {
                // A null value matches only an item whose Value is also null.
                if (obj == null && item.Value == null)
                {
                    return item.Text;
                }
                if (obj != null && item.Value != null)
                {
                    // Values whose runtime type equals ValueType are compared with Equals; all
                    // others compare by string form. For example, int 5 matches an item whose
                    // Value is "5", because both give "5".
                    if (objType == ValueType)
                    {
                        if (obj.Equals(item.Value))
                        {
                            return item.Text;
                        }
                    }
                    else if (obj.ToString() == item.Value.ToString())
                    {
                        return item.Text;
                    }
                }
            }
            // With no matching item, the raw value's string is shown unchanged, and null stays
            // null.
            return obj != null ? obj.ToString() : null;
        }

        protected override string ClientObjectClassName
        {
            get { return "Infragistics.Web.UI.DropDownProvider"; }
        }

        /// <summary>
        /// Appends the two settings after the base client properties under the short keys sh and
        /// va. VerticalAlign goes out as its int value rather than as a name.
        /// </summary>
        protected override void SaveClientProperties()
        {
            base.SaveClientProperties();
            WriteClientOnlyProperty("sh", StretchHeight);
            WriteClientOnlyProperty("va", (int)VerticalAlign);
        }

        /// <summary>
        /// Runs the base setup first so the EditorControl exists, then adjusts the drop-down for
        /// use inside a grid cell.
        /// </summary>
        protected override void InitializeEditor()
        {
            base.InitializeEditor();
            EditorControl.EnableDropDownAsChild = false;
            // The list is capped at 200 pixels so a long item list scrolls inside the grid instead
            // of growing the page, unless the page set its own height.
            if (EditorControl.DropDownContainerMaxHeight.Value == 0)
                EditorControl.DropDownContainerMaxHeight = System.Web.UI.WebControls.Unit.Pixel(200);
            EditorControl.EnableAnimations = false;
        }

        /// <summary>
        /// The base creates the editor; it is flagged as a grid editor before being returned, so
        /// every editor this provider creates carries that flag.
        /// </summary>
        protected override Infragistics.Web.UI.ListControls.WebDropDown CreateEditor()
        {
            Infragistics.Web.UI.ListControls.WebDropDown editor = base.CreateEditor();
            editor.IsGridEditor = true;
            return editor;
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("WDG_EP_WDD_StretchHeight")]
        public bool StretchHeight
        {
            // Reads false when nothing is stored under its key.
            get { return GetValue(StretchHeightValueField, false); }
            set { SetValue(StretchHeightValueField, value); }
        }

        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(typeof(System.Web.UI.WebControls.VerticalAlign), "Middle")]
        [LocalizedDescription("WDG_EP_WDD_VerticalAlign")]
        public System.Web.UI.WebControls.VerticalAlign VerticalAlign
        {
            // Stored as an int and cast back on read. A missing value reads as Middle, which
            // matches the DefaultValue.
            get { return (System.Web.UI.WebControls.VerticalAlign)GetValue(VerticalAlignValueField, (int)System.Web.UI.WebControls.VerticalAlign.Middle); }
            set { SetValue(VerticalAlignValueField, (int)value); }
        }

        private System.Type ValueType
        {
            get { return null; }
        }

    }

    /// <summary>
    /// Provides editing of string using a Mask.# This class is obsolete.# Use the MaskEditorProvider instead.
    /// </summary>
    [System.Obsolete("This class is obsolete. Use the MaskEditorProvider instead.")]
    public class WebMaskEditProvider : Infragistics.Web.UI.GridControls.WebDataInputProviderBase
    {
        /// <summary>
        /// Designer default for InputMask and the getter's fallback whenever no string is stored.
        /// </summary>
        private const string DefInputMask = "CCCCCCCCCCCC";

        public WebMaskEditProvider()
        {
        }

        public WebMaskEditProvider(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                ID = id;
            }
        }

        /// <summary>
        /// An exact full-name match, so only plain string columns qualify, unlike the substring
        /// tests used for DateTime.
        /// </summary>
        protected override bool CanEditType(System.Type t)
        {
            return t.FullName == "System.String";
        }

        public override string Name
        {
            get { return "WebMaskEdit"; }
        }

        [System.ComponentModel.DefaultValue(DefInputMask)]
        [LocalizedDescription("LD_WDG_WMEP_P_InputMask")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public string InputMask
        {
            get
            {
                object stored = GetEditorProp("InputMask");
                return stored is string ? (string)stored : DefInputMask;
            }
            set { SetEditorProp(value, "InputMask"); }
        }

        [LocalizedDescription("LD_WDG_WMEP_P_PromptChar")]
        [System.ComponentModel.DefaultValue('_')]
        [System.ComponentModel.NotifyParentProperty(true)]
        public char PromptChar
        {
            get
            {
                object stored = GetEditorProp("PromptChar");
                return stored is char ? (char)stored : '_';
            }
            set { SetEditorProp(value, "PromptChar"); }
        }

        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(' ')]
        [LocalizedDescription("LD_WDG_WMEP_P_EmptyPositionChar")]
        public char EmptyPositionChar
        {
            get
            {
                object stored = GetEditorProp("EmptyPositionChar");
                // An unset value reads as a space, matching the declared default.
                return stored is char ? (char)stored : ' ';
            }
            set { SetEditorProp(value, "EmptyPositionChar"); }
        }

        [System.ComponentModel.DefaultValue(MaskDataMode.RawTextWithRequiredPrompts)]
        [LocalizedDescription("LD_WDG_WMEP_P_DataMode")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public MaskDataMode DataMode
        {
            get
            {
                object stored = GetEditorProp("DataMode");
                // Like the DateTime provider, the stored value is mapped to MaskDataMode by
                // number. A missing value reads as RawTextWithRequiredPrompts.
                return stored != null ? (MaskDataMode)(int)stored : MaskDataMode.RawTextWithRequiredPrompts;
            }
            set
            {
                // The stored value's type is needed to parse the new value by name. With nothing
                // stored, the assignment writes nothing.
                object stored = GetEditorProp("DataMode");
                if (stored == null)
                {
                    return;
                }
                SetEditorProp(System.Enum.Parse(stored.GetType(), value.ToString()), "DataMode");
            }
        }

    }

    /// <summary>
    /// Provides numeric editing for a Percent.# This class is obsolete.# Use the PercentEditorProvider instead.
    /// </summary>
    [System.Obsolete("This class is obsolete. Use the PercentEditorProvider instead.")]
    public class WebPercentEditProvider : Infragistics.Web.UI.GridControls.WebNumericEditProvider
    {
        public WebPercentEditProvider()
        {
        }

        /// <summary>
        /// Passes the id straight to the numeric provider, as WebCurrencyEditProvider does.
        /// </summary>
        public WebPercentEditProvider(string id)
            : base(id)
        {
        }

        public override string Name
        {
            get
            {
                return "WebPercentEdit";
            }
        }

    }

    /// <summary>
    /// Provides editing of string using regular TextBox.# This class is obsolete.# Use the TextEditorProvider instead.
    /// </summary>
    [System.Obsolete("This class is obsolete. Use the TextEditorProvider instead.")]
    public class WebTextEditProvider : Infragistics.Web.UI.GridControls.WebDataInputProviderBase
    {
        public WebTextEditProvider()
        {
        }

        public WebTextEditProvider(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                ID = id;
            }
        }

        /// <summary>
        /// Accepts every column type, unlike the mask provider, which takes strings only.
        /// </summary>
        protected override bool CanEditType(System.Type t)
        {
            return true;
        }

        public override string Name
        {
            get { return "WebTextEdit"; }
        }

        [LocalizedDescription("LD_WDG_WTEP_P_MaxLength")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(0)]
        public int MaxLength
        {
            get
            {
                object stored = GetEditorProp("MaxLength");
                // Reads 0 when nothing of type int is stored, matching the declared default.
                return stored is int ? (int)stored : 0;
            }
            set { SetEditorProp(value, "MaxLength"); }
        }

    }

    /// <summary>
    /// Grid behavior for editing cells in place. It owns the per-column editing settings and the
    /// cell-editing client events, and declares EditingCore as its parent object type.
    /// </summary>
    [ParentObjectType(typeof(Infragistics.Web.UI.GridControls.EditingCore))]
    [Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_CellEditing")]
    [LocalizedDescription("BHVRD_CellEditing")]
    public class CellEditing : Infragistics.Web.UI.GridControls.EditableBehaviorBase
    {
        /// <summary>
        /// Returned by Name and shared within the assembly as this behavior's identifier.
        /// </summary>
        internal const string BehaviorName = "CellEditing";

        public CellEditing()
        {
        }

        protected override void OnLoad()
        {
            base.OnLoad();
        }

        protected override void OnUnload()
        {
            base.OnUnload();
        }

        public override string Name
        {
            get { return BehaviorName; }
        }

        protected override int PropCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Creates the settings collection bound to the grid. If the behavior is already tracking
        /// view state, the new collection starts tracking at once; otherwise changes made to it
        /// afterwards would not be recorded in view state and would be lost on postback.
        /// </summary>
        public override ColumnSettingCollection CreateColumnSettings()
        {
            EditingColumnSettings settings = new EditingColumnSettings(Grid);
            if (IsTrackingViewState)
            {
                ((System.Web.UI.IStateManager)settings).TrackViewState();
            }
            return settings;
        }

        /// <summary>
        /// Returns true, so the column settings are persisted in every case.
        /// </summary>
        protected bool ShouldSerializeColumnSettings()
        {
            return true;
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_P_ColumnEditors")]
        public EditingColumnSettings ColumnSettings
        {
            // Reaches the settings through the IColumnSettings interface and casts them. If that
            // object is of another type, the property returns null.
            get { return ((IColumnSettings)this).ColumnSettings as EditingColumnSettings; }
        }

        /// <summary>
        /// For each entry, the key looks up a column setting. Keys with no matching setting are
        /// skipped, and a value that is not an object array reaches the setting as null.
        /// </summary>
        protected override void LoadClientCollections(object[] data)
        {
            // data[0] holds a dictionary keyed by column key; a missing or null one loads nothing.
            System.Collections.Generic.Dictionary<string, object> columnStates = (data != null && data.Length > 0) ? data[0] as System.Collections.Generic.Dictionary<string, object> : null;
            if (columnStates != null)
            foreach (System.Collections.Generic.KeyValuePair<string, object> entry in columnStates)
            {
                EditingColumnSetting setting = ColumnSettings[entry.Key];
                if (setting != null)
                {
                    ((IClientState)setting).LoadClientProperties(entry.Value as object[]);
                }
            }
        }

        /// <summary>
        /// Appends this behavior's client script reference after whatever the base registered.
        /// </summary>
        protected override void RegisterScripts(System.Collections.Generic.List<System.Web.UI.ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);
            scriptReferences.Add(ControlRunBot.ResolveScriptReference(
                "Infragistics.Web.UI.GridControls.WebDataGrid.js",
                "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf",
                "igWebDataGridCellEditing.js"));
        }

        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_ClientEvents")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        public CellEditingClientEvents CellEditingClientEvents
        {
            // Casts the base events object; it returns null if the base holds events of another
            // type. CreateClientEvents below is what builds this type.
            get { return base.ClientEvents as CellEditingClientEvents; }
        }

        protected override Infragistics.Web.UI.Framework.ClientEventsBase CreateClientEvents()
        {
            // Builds the events bound to the grid with view-state tracking turned on from the
            // start.
            return new CellEditingClientEvents(Grid, true);
        }

    }

    /// <summary>
    /// Client events for cell editing. The class adds nothing to the editable-behavior events; its
    /// constructor only passes the owning grid and the tracking flag to the base.
    /// </summary>
    public class CellEditingClientEvents : Infragistics.Web.UI.GridControls.EditableClientEvents
    {
        public CellEditingClientEvents(WebDataGrid owner, bool trackViewState)
            : base(owner, trackViewState)
        {
        }

    }

}

#pragma warning restore 1591
