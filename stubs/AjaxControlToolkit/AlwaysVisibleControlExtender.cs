// Stand-in for AjaxControlToolkit.AlwaysVisibleControlExtender: pins the target to the window's top left corner.
using System;

namespace AjaxControlToolkit
{
    public class AlwaysVisibleControlExtender : ExtenderControlBase
    {
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!Enabled || TargetControl == null)
                return;
            SetStyle(TargetControl, "position", "fixed");
            SetStyle(TargetControl, "z-index", "9000");
            SetStyle(TargetControl, "left", "0px");
            SetStyle(TargetControl, "top", "0px");
        }
    }
}
