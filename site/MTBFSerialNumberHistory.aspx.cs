/*
 * Builds a report of device history for one MTBF device name and a serial-number text, with an
 * optional months-in-service filter. On the first request, Page_Load fills the device-name list
 * from the current site and sets the header text for the current page mode. It then calls
 * btnViewReport_Click directly, so the grid is filled without a click. Later requests run the
 * report only when the button posts back, reading the selected name, serial text and months value
 * from the controls. Site, connection, user token and page mode all come from GlobalProperties.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;
using System.Data;

using serverlib;
using MTBF = serverlib.MTBF;
using Projects = serverlib.Projects;

public class MTBFSerialNumberHistory : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ctrl_headertextpanel htp;
    protected CtrlReturnToMenu CtrlReturnToMenu1;
    protected DropDownList ddlDeviceName;
    protected TextBox txtSerialNum;
    protected DropDownList ddlMonthsInService;
    protected Addons_DeviceManager_kbutton btnViewReport;
    protected Label lblCurrent;
    protected Label lblNoDevices;
    protected GridView gvCurrent;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps the user's dropdown selection across postbacks,
        // because rebinding would replace the items and reset the selection.
        if (!IsPostBack)
        {
            // These fields must be set before DataBind; the value field holds the name id that
            // btnViewReport_Click parses as an integer.
            ddlDeviceName.DataTextField = "Name";
            ddlDeviceName.DataValueField = "NameId";

            ddlDeviceName.DataSource = MTBF.Site.GetMTBFNamesForSite(GlobalProperties.cSiteID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
            ddlDeviceName.DataBind();

            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    htp.Text = GlobalProperties.GetKioskHeaderString();
                    break;
                case GlobalProperties.PageModes.Project:
                    htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                    break;
                case GlobalProperties.PageModes.Site:
                    htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                    break;
                case GlobalProperties.PageModes.Group:
                    ((lornetix)Master).SwitchleftNav_group();
                    htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                    break;
                default:
                    break;
            }
            btnViewReport_Click(this, EventArgs.Empty);
        }
    }


    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        // SelectedItem is null when the site returned no device names, so the label is shown and
        // no query runs.
        if (ddlDeviceName.SelectedItem == null)
        {
            lblNoDevices.Visible = true;
            return;
        }
        else
        {
            lblNoDevices.Visible = false;
        }

        int lMonthsFilter = 0;
        // A missing or non-numeric value leaves 0, which is passed below as null for no months
        // filter, while "12" is passed as 12.
        Int32.TryParse(ddlMonthsInService.SelectedValue, out lMonthsFilter);

        // Both values are HTML-encoded because the label renders its text as markup.
        lblCurrent.Text = "Device History for device name '" + HttpUtility.HtmlEncode(ddlDeviceName.SelectedItem.Text) +
            "' with serial containing '" + HttpUtility.HtmlEncode(txtSerialNum.Text) + "'";

        int nameId = 0;
        // If the value does not parse, the grid is not rebound and keeps its earlier rows.
        if (Int32.TryParse(ddlDeviceName.SelectedValue, out nameId))
        {
            DataTable tblCurrent = null;
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    break;
                case GlobalProperties.PageModes.Project:
                    break;
                case GlobalProperties.PageModes.Site:
                    tblCurrent = MTBF.Site.GetMTBFCompsByNameAndSerial(nameId, txtSerialNum.Text, GlobalProperties.cSiteID, 
                        lMonthsFilter == 0 ? null : (int?)lMonthsFilter, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                    break;
                case GlobalProperties.PageModes.Group:
                    break;
                default:
                    break;
            }
            // In any mode other than Site, tblCurrent is still null here, so the grid binds with
            // no rows.
            gvCurrent.DataSource = tblCurrent;
            gvCurrent.DataBind();
        }
    }


}
