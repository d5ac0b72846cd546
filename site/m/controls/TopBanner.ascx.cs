/*
 * Renders a page's top banner as raw HTML: a link wrapping a 48-pixel menu icon, followed by a
 * heading. Title and link target are kept in view state, so values set by the hosting page survive
 * postbacks. The markup is built in OnPreRender, so values set during load and event handling are
 * used.
 */
using System;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

public class m_controls_TopBanner : System.Web.UI.UserControl
{
    protected Literal litContent;
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }
    public string Title
    {
        get { return ViewState["Title"] as string; }
        set { ViewState["Title"] = value; }
    }
    public string NavigateURL
    {
        get { return ViewState["NavigateURL"] as string; }
        set { ViewState["NavigateURL"] = value; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        StringBuilder builder = new StringBuilder();
        // An unset or empty NavigateURL gives a "#" link that goes nowhere, and a null Title gives
        // an empty heading.
        builder.AppendFormat("<div id=\"t\"><a href=\"{0}\" id=\"homebtn\"><img height=\"48px\" width=\"48px\" src=\"{1}\" /></a><h1>{2}</h1></div>",
            string.IsNullOrEmpty(NavigateURL)?"#":ResolveClientUrl(NavigateURL), 
            ResolveClientUrl("~/m/images/menu48.png"),
            Title == null ? string.Empty : Title);
        litContent.Text = builder.ToString();
    }
}
