// Stand-in for AjaxControlToolkit.CollapsiblePanelExtender: the target is shown collapsed (no height) or at ExpandedSize.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Only sets a height on the server, with no client collapse or expand.
    /// </summary>
    public class CollapsiblePanelExtender : ExtenderControlBase
    {
        public bool Collapsed { get { object o = ViewState["Collapsed"]; return o != null && (bool)o; } set { ViewState["Collapsed"] = value; } }
        public int ExpandedSize { get { object o = ViewState["ExpandedSize"]; return o == null ? 0 : (int)o; } set { ViewState["ExpandedSize"] = value; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Control target = TargetControl;
            if (!Enabled || target == null)
                return;
            SetStyle(target, "overflow", "hidden");
            SetStyle(target, "height", Collapsed ? "0px" : (ExpandedSize > 0 ? ExpandedSize + "px" : "auto"));
        }
    }
}
