using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using serverlib;
using MTBF = serverlib.MTBF;
using Projects = serverlib.Projects;
using Groups = serverlib.Groups;
using System.Data.OleDb;

/// <summary>
/// Shows a grid of MTBF device data whose scope (kiosk, project, group or site) comes from
/// GlobalProperties.cPageMode, with a checkbox that narrows the rows to current ones; implementing
/// IRequiresSessionState gives the page session access.
/// </summary>
public class MTBFDeviceOverview : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ctrl_headertextpanel htp;
    protected CtrlReturnToMenu CtrlReturnToMenu1;
    protected System.Web.UI.WebControls.CheckBox chkShowCurrentOnly;
    protected System.Web.UI.WebControls.GridView gvCurrent;

    /// <summary>
    /// Hides the base property with a typed cast; the cast throws if the running application object
    /// is not ASP.global_asax.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    /// <summary>
    /// The header text is set only on the first request, but RunReport runs on every load,
    /// postbacks included, so a change to chkShowCurrentOnly is reflected when the page posts back.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!this.IsPostBack)
        {
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    htp.Text = GlobalProperties.GetKioskHeaderString();
                    break;
                case GlobalProperties.PageModes.Project:
                    // Names are HTML-encoded because they are joined to literal <b> markup and
                    // then assigned to htp.Text.
                    htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                    break;
                // Group mode also switches the master page's left navigation; the cast throws if
                // the master is not lornetix.
                case GlobalProperties.PageModes.Group:
                    ((lornetix)this.Master).SwitchleftNav_group();

                    htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                    break;
                case GlobalProperties.PageModes.Site:
                    htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                    break;
            }
        }
        RunReport();
    }
    protected void RunReport()
    {
        DataTable dt;
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                // The second argument is the checkbox inverted: unchecked passes true and checked
                // passes false, so ticking "current only" sends false to the data call.
                dt = MTBF.Kiosk.GetMTBFDeviceOverview(GlobalProperties.cKioskID, !chkShowCurrentOnly.Checked, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                break;
            case GlobalProperties.PageModes.Project:
                dt = MTBF.Project.GetMTBFDeviceOverview(GlobalProperties.cProjectID, !chkShowCurrentOnly.Checked, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                break;
            case GlobalProperties.PageModes.Site:
                dt = MTBF.Site.GetMTBFDeviceOverview(GlobalProperties.cSiteID, !chkShowCurrentOnly.Checked, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                break;
            case GlobalProperties.PageModes.Group:
                dt = MTBF.Group.GetMTBFDeviceOverview(GlobalProperties.cGroupID, !chkShowCurrentOnly.Checked, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                break;
            // Any mode without a case throws here, before the grid is touched.
            default:
                throw new InvalidOperationException();
        }

        // Columns are matched by header text, so renaming "Date Out" or "Kiosk" in the markup
        // stops these toggles. Date Out is hidden in current-only view; Kiosk is hidden in Kiosk
        // mode, where every row belongs to the one kiosk.
        foreach (DataControlField dcf in gvCurrent.Columns)
            switch (dcf.HeaderText)
            {
                case "Date Out":
                    dcf.Visible = !chkShowCurrentOnly.Checked;
                    break;
                case "Kiosk":
                    dcf.Visible = GlobalProperties.cPageMode != GlobalProperties.PageModes.Kiosk;
                    break;
            }


        // Binding comes after the visibility loop so the toggled columns apply to this render.
        gvCurrent.DataSource = dt;
        gvCurrent.DataBind();
    }

    protected void gvCurrent_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }
}
