using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class m_controls_IconItem : System.Web.UI.UserControl {
    protected System.Web.UI.WebControls.Literal litContent;

    /// <summary>
    /// Gets the profile of the current request in the context.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// Gets the global Application Instence.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// This enum defines all the CSS classes used for the icons.
    /// These should not be re ordered as they are tied to integer values.
    /// </summary>
    public enum Icons
    {
        [StringValue("reports")]
        Report,
        [StringValue("kiosk")]
        Kiosk,
        [StringValue("proj")]
        Project,
        [StringValue("content")]
        Content,
        [StringValue("settings")]
        Settings,
        [StringValue("groups")]
        Group,
        [StringValue("tools")]
        Tools,
        [StringValue("drunkcat")]
        DrunkCat,
        [StringValue("projoverview")]
        ProjectOverview,
        [StringValue("sites")]
        Site,
        [StringValue("folder")]
        Folder,
    }

    /// <summary>
    /// This is the title of the button, pull from the View state. It does not need to be set
    /// with a string literal string that are being used can be pulled from other Resource files
    /// like DefaultStrings.
    /// </summary>
    public string Title
    {
        get { return ViewState["ItemTitle"] as string; }
        set { ViewState["ItemTitle"] = value; }
    }

    /// <summary>
    /// The navigate-able URL to take users to the correct page. Use the Absolute path. The page handled
    /// will deal with converting the string into a navigateable URL.
    /// </summary>
    public string NavigateURL
    {
        get { return ViewState["ItemURL"] as string; }
        set { ViewState["ItemURL"] = value; }
    }

    /// <summary>
    /// Sets the icon (in based on the css)
    /// </summary>
    public Icons Icon
    {
        get
        {
            // View state stores the enum boxed, so the type check guards the unboxing cast from a
            // value of another type under the same key.
            if (ViewState["Icon"] != null && ViewState["Icon"] is Icons)
            {
                return (Icons)ViewState["Icon"];
            }
            // Falls back to Kiosk when nothing has been stored or the stored value is not an Icons
            // value, so a tile with no icon set still gets a CSS class.
            return Icons.Kiosk;
        }
        set
        {
            ViewState["Icon"] = value;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// The markup is built in PreRender rather than Load so that Title, NavigateURL and Icon values
    /// set by the hosting page during its own Load or event handlers are included.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        //This is basically a custom built IconTabView, condense the housykeeping down and add the items.
        StringBuilder sb = new StringBuilder();
        // An empty or missing NavigateURL becomes "#", so the click handler stays on the same
        // page; other values pass through ResolveClientUrl so "~/" paths work from any page depth.
        sb.AppendFormat("<li onclick=\"window.location.href='{0}'\"><div class=\"ico {1}\">",
            string.IsNullOrEmpty(NavigateURL) ? "#" : ResolveClientUrl(NavigateURL),
            StringEnum.GetStringValue(Icon));
        //Insert page title if set
        if (Title != null)
            sb.AppendFormat("<span>{0}</span>", Title);
        // Title is skipped only when null, so an empty string still produces an empty span.
        sb.Append("</div></li>");

        litContent.Text = sb.ToString();
    }

}
