// Stand-in for Infragistics.WebUI.WebDataInput.WebDateTimeEdit: a date input kept between MinValue and MaxValue.
using System;
using System.Globalization;

namespace Infragistics.WebUI.WebDataInput
{
    public class WebDateTimeEdit : WebTextEdit
    {
        public DateTime MinValue { get { object o = ViewState["MinValue"]; return o == null ? DateTime.MinValue : (DateTime)o; } set { ViewState["MinValue"] = value; } }
        public DateTime MaxValue { get { object o = ViewState["MaxValue"]; return o == null ? DateTime.MaxValue : (DateTime)o; } set { ViewState["MaxValue"] = value; } }
        const string EditModeFormat = "yyyy-MM-dd HH:mm";

        public override object Value
        {
            get { return ViewState["Value"]; }
            set { base.Value = value == null ? null : (object)Clamp(Convert.ToDateTime(value, CultureInfo.CurrentCulture)); }
        }

        /// <summary>The date held, or DateTime.MinValue when the box is empty.</summary>
        public DateTime Date
        {
            get { return Value == null ? DateTime.MinValue : (DateTime)Value; }
            set { Value = value; }
        }

        DateTime Clamp(DateTime d)
        {
            if (d < MinValue) d = MinValue;
            if (d > MaxValue) d = MaxValue;
            return d;
        }

        protected override string FormatValue(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString(EditModeFormat, CultureInfo.InvariantCulture) : base.FormatValue(value);
        }

        protected override object ParseText(string text, object previous)
        {
            DateTime d;
            if (DateTime.TryParseExact(text, EditModeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                return Clamp(d);
            return text.Length == 0 ? null : previous;
        }
    }
}
