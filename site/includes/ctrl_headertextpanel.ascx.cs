/*
 * Adds this control's stylesheet link to the page head on each load, when the page has a
 * server-side head, and exposes Text as the inner HTML of the text element.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class ctrl_headertextpanel : UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Header is null when the page's head tag lacks runat="server"; returning here skips the
        // stylesheet instead of throwing.
        if (Page.Header == null)
            return;

        HtmlLink cssheadlink = new HtmlLink();
        cssheadlink.Attributes["type"] = "text/css";
        cssheadlink.Attributes["rel"] = "stylesheet";
        cssheadlink.Href = "~/includes/ctrl_headertextpanel.css";
        Page.Header.Controls.Add(cssheadlink);
    }
    public string Text
    {
        get { return text.InnerHtml; }
        // Null is stored as an empty string, and the value goes in as raw HTML without encoding.
        set { text.InnerHtml = value == null ? string.Empty : value; }
    }
}
