using System;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// The console's desktop master page: left navigation (the main menu, or the group menu after
/// SwitchleftNav_group), the right header panel the pages restyle, and the page content.
/// </summary>
public partial class lornetix : MasterPage
{
    protected Panel leftnavigation;
    protected MultiView mv_leftnavigation;
    protected View groupsView;
    protected Label lblUserName;
    protected Repeater rptAddonNav;

    /// <summary>Hides the whole left navigation column for pages that need the full width.</summary>
    public bool LeftNavHidden
    {
        get { return !leftnavigation.Visible; }
        set { leftnavigation.Visible = !value; }
    }

    /// <summary>Shows the group menu in the left navigation instead of the main menu.</summary>
    public void SwitchleftNav_group()
    {
        mv_leftnavigation.SetActiveView(groupsView);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (GlobalProperties.cUsertoken != null)
        {
            lblUserName.Text = Server.HtmlEncode(GlobalProperties.cUsertoken.FirstName + " " + GlobalProperties.cUsertoken.LastName);
            // The add-ons' links of the main menu (Nav_Items of tab 0 in their addon.cfg).
            rptAddonNav.DataBind();
        }
    }

    /// <summary>Ends the session (Session_End signs the user off) and returns to the sign-in page.</summary>
    protected void lnkbtn_SignOut_Click(object sender, EventArgs e)
    {
        Session.Abandon();
        Response.Redirect("~/login.aspx");
    }
}
