/*
 * Shows a grid of the selected kiosk's command history for a date range, defaulting to the past
 * seven days on first load; the view button rebinds the grid with the chosen dates.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using serverlib.Reports.SysCmdHist;

public partial class kiosk_syscmd_hist : System.Web.UI.Page 
{
	protected void Page_Load(object sender, EventArgs e)
	{
		Panel rh;

		rh = (Panel)Master.FindControl("rightheader");
		rh.CssClass = "rightheader_customCommandHist";

		// Defaults are set only on the first request, so postbacks keep the dates the user picked.
		if (!Page.IsPostBack)
		{
			htp.Text = GlobalProperties.GetKioskHeaderString();
			dpStartDate.Value = DateTime.Now.AddDays(-7);
			dpEndDate.Value = DateTime.Now;
			BindGrid();
		}
	}

	protected void lb_returntomenu_Click(object sender,EventArgs e)
	{
		Response.Redirect("~/kioskmgmt.aspx");
	}

	protected void btnViewResults_Click(object sender,EventArgs e)
	{
		BindGrid();
	}

	private void BindGrid()
	{
		// Uses the current user token and kiosk ID from GlobalProperties.
		gvHistory.DataSource = SysCmdHistReport.getCommandHistoryDT(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, dpStartDate.Value, dpEndDate.Value);
		gvHistory.DataBind();
	}
}
