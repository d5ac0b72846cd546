// Stand-in for AjaxControlToolkit's extender base: a control that works on the control named by TargetControlID.
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    [NonVisualControl]
    public abstract class ExtenderControlBase : Control
    {
        public string TargetControlID
        {
            get { return (string)ViewState["TargetControlID"] ?? string.Empty; }
            set { ViewState["TargetControlID"] = value; }
        }

        [DefaultValue(true)]
        public bool Enabled
        {
            get { object o = ViewState["Enabled"]; return o == null || (bool)o; }
            set { ViewState["Enabled"] = value; }
        }

        /// <summary>Finds a control by id in this control's naming container, then upwards to the page.</summary>
        protected Control FindControlById(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            for (Control c = NamingContainer; c != null; c = c.NamingContainer)
            {
                Control found = c.FindControl(id);
                if (found != null)
                    return found;
                if (c == Page)
                    break;
            }
            return null;
        }

        protected Control TargetControl
        {
            get { return FindControlById(TargetControlID); }
        }

        /// <summary>Puts a client script in front of what a control already runs on click.</summary>
        internal static void AddClientClick(Control c, string script, bool before)
        {
            if (c == null)
                return;
            string old;
            if (c is Button) { old = ((Button)c).OnClientClick; ((Button)c).OnClientClick = Join(old, script, before); }
            else if (c is LinkButton) { old = ((LinkButton)c).OnClientClick; ((LinkButton)c).OnClientClick = Join(old, script, before); }
            else if (c is ImageButton) { old = ((ImageButton)c).OnClientClick; ((ImageButton)c).OnClientClick = Join(old, script, before); }
            else if (c is WebControl) { old = ((WebControl)c).Attributes["onclick"]; ((WebControl)c).Attributes["onclick"] = Join(old, script, before); }
            else if (c is System.Web.UI.HtmlControls.HtmlControl) { old = ((System.Web.UI.HtmlControls.HtmlControl)c).Attributes["onclick"]; ((System.Web.UI.HtmlControls.HtmlControl)c).Attributes["onclick"] = Join(old, script, before); }
        }

        static string Join(string old, string script, bool before)
        {
            if (string.IsNullOrEmpty(old))
                return script;
            if (old.Contains(script))
                return old;
            if (!old.TrimEnd().EndsWith(";"))
                old += ";";
            return before ? script + old : old + script;
        }

        internal static string JsString(string s)
        {
            return "'" + (s ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n") + "'";
        }

        protected static void SetStyle(Control c, string name, string value)
        {
            if (c is WebControl)
                ((WebControl)c).Style[name] = value;
            else if (c is System.Web.UI.HtmlControls.HtmlControl)
                ((System.Web.UI.HtmlControls.HtmlControl)c).Style[name] = value;
        }
    }
}
