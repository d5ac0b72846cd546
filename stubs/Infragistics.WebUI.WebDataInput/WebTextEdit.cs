// Stand-in for Infragistics.WebUI.WebDataInput.WebTextEdit: a text input whose typed text comes back as Text and Value.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebDataInput
{
    public class WebTextEdit : WebControl, IPostBackDataHandler
    {
        public WebTextEdit() : base(HtmlTextWriterTag.Input) { }

        public virtual string Text
        {
            get { return (string)ViewState["Text"] ?? string.Empty; }
            set { ViewState["Text"] = value ?? string.Empty; }
        }

        /// <summary>The value last set, or the text last typed, read back in the type of the value set before it.</summary>
        public virtual object Value
        {
            get { object v = ViewState["Value"]; return v ?? (Text.Length == 0 ? null : Text); }
            set { ViewState["Value"] = value; Text = FormatValue(value); }
        }

        public bool ReadOnly { get { object o = ViewState["ReadOnly"]; return o != null && (bool)o; } set { ViewState["ReadOnly"] = value; } }

        protected virtual string FormatValue(object value)
        {
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Turns typed text into a value; the base keeps it in the type of the value held before, where it converts.</summary>
        protected virtual object ParseText(string text, object previous)
        {
            if (text.Length == 0)
                return null;
            if (previous != null && !(previous is string))
            {
                try { return Convert.ChangeType(text, previous.GetType(), CultureInfo.CurrentCulture); }
                catch (FormatException) { }
                catch (OverflowException) { }
            }
            return text;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            if (ReadOnly)
                writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
            base.AddAttributesToRender(writer);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || ReadOnly || !Enabled || posted == Text)
                return false;
            ViewState["Value"] = ParseText(posted.Trim(), ViewState["Value"]);
            Text = FormatValue(ViewState["Value"]);
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
