/*
 * Builds the page that lists three RSS feed links for the kiosk, project, site or group currently
 * selected. Page_Load reads the page mode from GlobalProperties. From it, it picks the entity id
 * and three FeedMode values, fills the header label and shows the matching return link. It then
 * builds each link as rssFeed.aspx?id= plus a token from the entity id, the current user's id and
 * one feed mode. lb_returntomenu_Click reads the same mode to redirect back to that mode's menu
 * page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Security.Cryptography;

using serverlib;
using serverlib.Kiosks;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Groups;
using serverlib.Feeds;


public class FeedLinksPage : System.Web.UI.Page
{
    protected Label lbl_title;
    protected Label lbl_titledetail;
    protected LinkButton lb_returntokioskmenu;
    protected LinkButton lb_returntoprojmenu;
    protected LinkButton lb_returntogrpmenu;
    protected LinkButton lb_returntositemenu;
    protected HyperLink LB_Heartbeat;
    protected HyperLink LB_StatusChanges;
    protected HyperLink LB_StatsSession;

    private int id;
    private string pageModeName;
    /// <summary>
    /// The three modes default to the kiosk variants; the Project, Site and Group cases overwrite
    /// them, while Kiosk and default keep these values.
    /// </summary>
    private FeedMode fm1 = FeedMode.Heartbeat_K;
    private FeedMode fm2 = FeedMode.StatusChange_K;
    private FeedMode fm3 = FeedMode.StatsSession_K;

    protected void Page_Load(object sender, EventArgs e)
    {
        this.Title = "Rss Feed Links";

        // Each known mode appends its name and the closing tag, giving for example "<b>Project:
        // </b>" as the label prefix.
        pageModeName = "<b>";

        Panel p = (Panel)Master.FindControl("rightheader");
        p.CssClass = "rightheader_rssfeeds";

        switch(GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:

                lb_returntokioskmenu.Visible = true;
                id = GlobalProperties.cSelectedKioskID;
                pageModeName = pageModeName + "Kiosk" + ": " + "</b>";
                String kioskName = null;
                String kioskLocation = null;
                // The header text is set only when this lookup returns true; otherwise the label
                // keeps the text it already had.
                if (serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID, ref kioskName, ref kioskLocation))
                {
                    lbl_titledetail.Text = GlobalProperties.GetKioskHeaderString();
                }

                break;
            case GlobalProperties.PageModes.Project:

                lb_returntoprojmenu.Visible = true;
                id = GlobalProperties.cProjectID;
                pageModeName = pageModeName + "Project" + ": " + "</b>";
                fm1 = FeedMode.Heartbeat_P;
                fm2 = FeedMode.StatusChange_P;
                fm3 = FeedMode.StatsSession_P;
                // The name is HTML-encoded because the Label writes its text unencoded, so only
                // the bold prefix renders as markup.
                lbl_titledetail.Text = pageModeName + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));

                break;
            case GlobalProperties.PageModes.Site:

                lb_returntositemenu.Visible = true;
                id = GlobalProperties.cSiteID;
                pageModeName = pageModeName + "Site" + ": " + "</b>";
                fm1 = FeedMode.Heartbeat_S;
                fm2 = FeedMode.StatusChange_S;
                fm3 = FeedMode.StatsSession_S;
                lbl_titledetail.Text = pageModeName + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));

                break;
            case GlobalProperties.PageModes.Group:

                lb_returntogrpmenu.Visible = true;
                id = GlobalProperties.cGroupID;
                pageModeName = pageModeName + "Group" + ": " + "</b>";
                fm1 = FeedMode.Heartbeat_G;
                fm2 = FeedMode.StatusChange_G;
                fm3 = FeedMode.StatsSession_G;
                lbl_titledetail.Text = pageModeName + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));

                break;
            default:

                // With no known mode, id stays 0 and no return link is made visible.
                lbl_titledetail.Text = "Unknown";
                pageModeName = lbl_titledetail.Text;

                break;
        }

        // This runs after the switch, so every mode, including Unknown, gets the description after
        // a line break.
        lbl_titledetail.Text = lbl_titledetail.Text + "<br>" + "Shows a list of available RSS feed links for the current Kiosk, Project, Site or Group.";

        // In Unknown mode the three links get no NavigateUrl.
        if (!(GlobalProperties.cPageMode == GlobalProperties.PageModes.Unknown))
        {
            int userid = GlobalProperties.cUsertoken.UserID;
            // ResolveClientUrl("~/") gives the application root relative to this page, so the
            // links reach rssFeed.aspx at the root wherever this page sits.
            String rssFeedUrl = ResolveClientUrl("~/") + "rssFeed.aspx?id=";
            // Each token encodes the same id and user id and differs only in feed mode, so the
            // three links differ only after "id=".
            LB_Heartbeat.NavigateUrl = rssFeedUrl + serverlib.Feeds.UtilityFunctions.EncryptFeedData(id, userid, fm1);
            LB_StatusChanges.NavigateUrl = rssFeedUrl + serverlib.Feeds.UtilityFunctions.EncryptFeedData(id, userid, fm2);
            LB_StatsSession.NavigateUrl = rssFeedUrl + serverlib.Feeds.UtilityFunctions.EncryptFeedData(id, userid, fm3);
        }
    }

    /// <summary>
    /// Serves all four return links; in an unknown mode it does nothing and the postback re-renders
    /// this page.
    /// </summary>
    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    // Response.Redirect ends the response here, so the following break is not
                    // reached.
                    Response.Redirect("~/kioskmgmt.aspx");
                    break;
                case GlobalProperties.PageModes.Project:
                    Response.Redirect("~/projectmgmt.aspx");
                    break;
                case GlobalProperties.PageModes.Site:
                    Response.Redirect("~/sitemgmt.aspx");
                    break;
                case GlobalProperties.PageModes.Group:
                    Response.Redirect("~/groupview.aspx");
                    break;
                default:
                    break;
            }
    }

}
