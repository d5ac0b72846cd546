// Stand-in for AjaxControlToolkit.AlwaysVisibleControlExtender: pins the target to a side of the window.
using System;

namespace AjaxControlToolkit
{
    public enum HorizontalSide { Left = 0, Center = 1, Right = 2 }
    public enum VerticalSide { Top = 0, Middle = 1, Bottom = 2 }

    public class AlwaysVisibleControlExtender : ExtenderControlBase
    {
        public HorizontalSide HorizontalSide { get; set; }
        public VerticalSide VerticalSide { get; set; }
        public int HorizontalOffset { get; set; }
        public int VerticalOffset { get; set; }
        public float ScrollEffectDuration { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!Enabled || TargetControl == null)
                return;
            SetStyle(TargetControl, "position", "fixed");
            SetStyle(TargetControl, "z-index", "9000");
            if (HorizontalSide == HorizontalSide.Right) SetStyle(TargetControl, "right", HorizontalOffset + "px");
            else if (HorizontalSide == HorizontalSide.Center) SetStyle(TargetControl, "left", "50%");
            else SetStyle(TargetControl, "left", HorizontalOffset + "px");
            if (VerticalSide == VerticalSide.Bottom) SetStyle(TargetControl, "bottom", VerticalOffset + "px");
            else if (VerticalSide == VerticalSide.Middle) SetStyle(TargetControl, "top", "50%");
            else SetStyle(TargetControl, "top", VerticalOffset + "px");
        }
    }
}
