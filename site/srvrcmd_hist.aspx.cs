/*
 * Shows a kiosk's server-command history in a grid. On first load it styles the master header,
 * sets the header text and default dates, then binds the grid. Each View Results click rebinds it
 * using the chosen dates, the selected kiosk and the user token.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class kiosk_srvrcmd_hist : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{  
    protected void Page_Load(object sender, EventArgs e)
    {
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_servercmdhist";

        // Defaults are set only on first load, so postbacks keep the dates the user picked.
        if (Page.IsPostBack == false)
        {
            htp.Text = GlobalProperties.GetKioskHeaderString();

            dpStartDate.Value = serverlib.Reports.ServerCommands.ServerCommandHistory.DefaultStartDate;

            dpEndDate.Value = serverlib.Reports.ServerCommands.ServerCommandHistory.DefaultEndDate;
            BindGrid();
        }
    }
    protected void btnViewResults_Click(object sender, EventArgs e)
    {
        BindGrid();
    }

    void BindGrid()
    {
        // The report is fetched again on every bind; nothing is cached between requests.
        gvHistory.DataSource = serverlib.Reports.ServerCommands.ServerCommandHistory.GetKioskReport(
            GlobalProperties.cSelectedKioskID,
            dpStartDate.Value,
            dpEndDate.Value,
            GlobalProperties.cUsertoken
            );
        gvHistory.DataBind();
    }
}
