// Stand-in for AjaxControlToolkit.ConfirmButtonExtender: the target button asks ConfirmText before it posts back.
using System;

namespace AjaxControlToolkit
{
    public class ConfirmButtonExtender : ExtenderControlBase
    {
        public string ConfirmText { get { return (string)ViewState["ConfirmText"] ?? string.Empty; } set { ViewState["ConfirmText"] = value; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Enabled && ConfirmText.Length > 0)
                AddClientClick(TargetControl, "if(!confirm(" + JsString(ConfirmText) + ")){return false;}", true);
        }
    }
}
