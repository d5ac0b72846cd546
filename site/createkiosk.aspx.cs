/*
 * Handles a page form that creates a kiosk in the current project, using project, site and user
 * values held in GlobalProperties. The add handler validates the input, checks the site's
 * remaining kiosk allowance, then creates the kiosk. It then stamps the install date, saves, and
 * redirects to kiosk management.
 */
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class createkiosk : System.Web.UI.Page
{
    protected ctrl_headertextpanel htp;
    protected Label lbl_title;
    protected TextBox TB_Kiosk_Name;
    protected TextBox TB_Unit_Name;
    protected TextBox TB_Kiosk_Desc;
    protected Addons_DeviceManager_kbutton btnAddKiosk;
    protected Addons_DeviceManager_kbutton btnCancel;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Restyles the master page's header panel for this page on every request.
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_createkiosk";

        // The header text is built only on the first request, not on button postbacks.
        if (!IsPostBack)
        {
            // The project name is HTML-encoded because it is concatenated into markup.
            htp.Text = "<b>Project: </b>" + Server.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
            htp.Text += "<div class='desc'>Add a New Kiosk to this Project</div>";
        }
    }

    protected void btnAddKiosk_Click(object sender, System.EventArgs e)
    {
        //Make sure we have a name and unit
        if (TB_Kiosk_Name.Text.Length == 0 || TB_Unit_Name.Text.Length == 0){
            GlobalProperties.AddStartupAlert(this, "ERROR: You must specify both a kiosk and unit name.");
            return;
        }

        //See if we have kiosks remaining
        if (serverlib.Sites.UtilityFunctions.GetAllowedKiosksRemaining(GlobalProperties.cSiteID, GlobalProperties.cDBConn) < 1){
            GlobalProperties.AddStartupAlert(this, "ERROR: No more kiosks can be created for this site.");
            return;
        }

        //Otherwise - we are allowed to make the kiosk!
        serverlib.Kiosks.KioskSettings ks = null;
        // Each known failure shows an alert and returns; other exceptions propagate.
        try {
            ks = serverlib.Kiosks.KioskSettings.CreateKiosk(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, TB_Kiosk_Name.Text, TB_Unit_Name.Text, TB_Kiosk_Desc.Text);
        }
        catch (serverlib.Users.Roles.TokenPermissionException){
            GlobalProperties.AddStartupAlert(this, "ERROR: You do not have permission to create a kiosk in this Project.");
            return;
        }
        catch ( serverlib.Kiosks.KioskNameUnitNameExistsException )
        {
            GlobalProperties.AddStartupAlert(this, "ERROR: The kiosk/unit already exists.");
            return;
        }

        // ks is non-null here because both catch blocks return.
        GlobalProperties.cSelectedKioskID = ks.KioskID;
        // The install date is set after creation and persisted by a second save with the same
        // token.
        ks.InstallDate = System.DateTime.Now;
        ks.SaveSettings(GlobalProperties.cUsertoken);
        Response.Redirect("~/kioskmgmt.aspx?resettab=true");
    }
    protected void btnCancel_Click(object sender, System.EventArgs e)
    {
        Response.Redirect("~/projectmgmt.aspx");
    }
}
