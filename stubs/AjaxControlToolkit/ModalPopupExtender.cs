// Stand-in for AjaxControlToolkit.ModalPopupExtender: the popup panel shows for the response in which Show() was called, or when its target is clicked.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : ExtenderControlBase
    {
        bool _show;

        public string PopupControlID { get { return (string)ViewState["PopupControlID"] ?? string.Empty; } set { ViewState["PopupControlID"] = value; } }
        public string BackgroundCssClass { get { return (string)ViewState["BackgroundCssClass"] ?? string.Empty; } set { ViewState["BackgroundCssClass"] = value; } }
        public string CancelControlID { get { return (string)ViewState["CancelControlID"] ?? string.Empty; } set { ViewState["CancelControlID"] = value; } }

        public void Show() { _show = true; }
        public void Hide() { _show = false; }

        string BackgroundId { get { return ClientID + "_bg"; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Control popup = FindControlById(PopupControlID);
            if (popup == null || !Enabled)
                return;
            SetStyle(popup, "position", "fixed");
            SetStyle(popup, "z-index", "10001");
            SetStyle(popup, "left", "50%");
            SetStyle(popup, "top", "15%");
            SetStyle(popup, "transform", "translateX(-50%)");
            SetStyle(popup, "display", _show ? "block" : "none");
            string show = "document.getElementById('" + popup.ClientID + "').style.display='block';document.getElementById('" + BackgroundId + "').style.display='block';";
            string hide = "document.getElementById('" + popup.ClientID + "').style.display='none';document.getElementById('" + BackgroundId + "').style.display='none';";
            AddClientClick(TargetControl, show + "return false;", false);
            if (CancelControlID.Length > 0)
                AddClientClick(FindControlById(CancelControlID), hide + "return false;", true);
        }

        /// <summary>
        /// Renders the background as plain markup instead of a client behavior, so there is no
        /// OkControlID, no dragging and no client show or hide API as in the toolkit.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!Enabled)
                return;
            writer.Write("<div id=\"" + BackgroundId + "\" class=\"" + BackgroundCssClass + "\" style=\"position:fixed;left:0;top:0;width:100%;height:100%;z-index:10000;display:" + (_show ? "block" : "none") + "\"></div>");
        }
    }
}
