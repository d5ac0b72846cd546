/*
 * Shows an overview report for a site, group or project, chosen by the numeric "mode" query string
 * value, in a paged grid with a CSV download. Report data is fetched from OverviewReport and kept
 * in ViewState, so paging postbacks rebind from that copy without querying again. Page_Load sets
 * the header and return links and binds fresh data only on the first request. Pager handlers
 * change PageIndex or page size and then rebind from the cached data, and OnPreRender fetches
 * again if the global show-inactive setting changed.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Web.Profile;
using CS_Utility_Lib;
using serverlib.Groups;
using serverlib.Projects;
using serverlib.Reports.Overview;
using serverlib.Sites;
using System.Data.SqlClient;



public partial class overviewreport : System.Web.UI.Page
{
	#region Properties

	/// <summary>
	/// Reads ViewState first, then a per-mode key in the user token, then falls back to 15; for
	/// example mode=2 reads "OverviewReportGridPageSize-Group". The setter writes both stores, so
	/// the size persists beyond this page's ViewState.
	/// </summary>
	private int GridPageSize
	{
		get
		{
			if ((ViewState["GridPageSize"] == null) ||
					  (ViewState["GridPageSize"].GetType() != typeof(int)))
			{
				if ((GlobalProperties.cUsertoken["OverviewReportGridPageSize-" + PageMode.ToString()] == null) ||
					 !Utils.IsNumeric(GlobalProperties.cUsertoken["OverviewReportGridPageSize-" + PageMode.ToString()]))
				{
					ViewState["GridPageSize"] = 15;
				}
				else
				{
					ViewState["GridPageSize"] = Convert.ToInt32(
						 GlobalProperties.cUsertoken["OverviewReportGridPageSize-" + PageMode.ToString()]);
				}
			}
			return Convert.ToInt32(ViewState["GridPageSize"]);
		}
		set
		{
			GlobalProperties.cUsertoken["OverviewReportGridPageSize-" + PageMode.ToString()] = value.ToString();
			ViewState["GridPageSize"] = value;
		}
	}
	/// <summary>
	/// Report data round-trips in ViewState, so postbacks can rebind without calling OverviewReport
	/// again.
	/// </summary>
	private Object GridDataSource
	{
		get
		{
			return ViewState["GridDataSource"];
		}
		set
		{
			ViewState["GridDataSource"] = value;
		}
	}
	/// <summary>
	/// Parsed from the query string on every access: a missing, non-numeric or undefined value
	/// throws, so mode=3 gives Project and mode=4 throws.
	/// </summary>
	private OverviewMode PageMode
	{
		get
		{
			if ((Request.QueryString["mode"] == null) || !Utils.IsNumeric(Request.QueryString["mode"]))
			{
				throw new Exception("Invalid or no page mode specified.");
			}
			if (!Enum.IsDefined(typeof(OverviewMode), Convert.ToInt32(Request.QueryString["mode"])))
			{
				throw new Exception("Invalid or no page mode specified.");
			}
			return (OverviewMode)Convert.ToInt32(Request.QueryString["mode"]);
		}
	}
	/// <summary>
	/// Defaults to the global setting on first read; OnPreRender compares the two to detect a
	/// change.
	/// </summary>
	private bool ShowInactive
	{
		get
		{
			if (ViewState["ShowInactive"] == null || ViewState["ShowInactive"].GetType() != typeof(bool))
			{
				ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
			}
			return (bool)(ViewState["ShowInactive"]);
		}
		set
		{
			ViewState["ShowInactive"] = value;
		}
	}

	#endregion



	#region Enumerations
	public enum OverviewMode
	{
		Site = 1,
		Group = 2,
		Project = 3,
	}
	#endregion
	/// <summary>
	/// Runs after postback event handlers; if the global setting now differs from the value the
	/// cached data was fetched with, the data is fetched again with the new flag before rendering.
	/// </summary>
	protected override void OnPreRender(EventArgs e)
	{
		if (this.ShowInactive != GlobalProperties.ShowInactiveProjSite)
		{
			this.ShowInactive = GlobalProperties.ShowInactiveProjSite;
			this.BindGrid(true);
		}
		base.OnPreRender(e);
	}

	protected void Page_Load(Object sender, EventArgs e)
	{
		// Throws if the master page has no control named "rightheader".
		Panel rightheadersection = (Panel)Master.FindControl("rightheader");
		rightheadersection.CssClass = "rightheader_overviewreport";

		switch (PageMode)
		{
			case OverviewMode.Site:
				this.lb_returntositemenu.Visible = true;
				this.lb_returntogrpmenu.Visible = false;
				this.lb_returntoprojmenu.Visible = false;
				this.htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
				break;
			case OverviewMode.Group:
				((lornetix)Master).SwitchleftNav_group();
				this.lb_returntositemenu.Visible = false;
				this.lb_returntogrpmenu.Visible = true;
				this.lb_returntoprojmenu.Visible = false;
				this.htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
				break;
			case OverviewMode.Project:
				this.lb_returntositemenu.Visible = false;
				this.lb_returntogrpmenu.Visible = false;
				this.lb_returntoprojmenu.Visible = true;
				this.htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
				break;
		}

		// Postbacks skip this and rely on the ViewState copy, which the pager handlers rebind.
		if (!IsPostBack)
		{
			this.BindGrid(true);
		}
	}




	/// <summary>
	/// Rebinds from the cached GridDataSource without querying.
	/// </summary>
	private void BindGrid()
	{
		BindGrid(false);
	}

	private void BindGrid(bool GetNewData)
	{
		// For example, Site mode gives "Curr. Site Rev." and "New Site Rev.".
		string currentrevheader = "Curr. " + PageMode.ToString() + " Rev.";
		string newrevheader = "New " + PageMode.ToString() + " Rev.";
		if (GetNewData)
		{
			switch (PageMode)
			{
				case OverviewMode.Site:
					GridDataSource = OverviewReport.GetOverviewReportDT(GlobalProperties.cUsertoken,
						serverlib.Reports.ReportLimitType.BySiteID, GlobalProperties.cSiteID, this.ShowInactive);
					break;
				case OverviewMode.Group:
					GridDataSource = OverviewReport.GetOverviewReportDT(GlobalProperties.cUsertoken,
						   serverlib.Reports.ReportLimitType.ByGroupID, GlobalProperties.cGroupID, this.ShowInactive);
					break;
				case OverviewMode.Project:
					GridDataSource = OverviewReport.GetOverviewReportDT(GlobalProperties.cUsertoken,
						serverlib.Reports.ReportLimitType.ByProjectID, GlobalProperties.cProjectID, this.ShowInactive);
					break;
			}
		}
		this.gvOverView.DataSource = GridDataSource;
		// Only columns still headed by the placeholders "Curr. Rev." or "New Rev." are renamed; a
		// renamed header no longer matches, so later calls leave it as it is.
		for (int counter = 0; counter < gvOverView.Columns.Count; counter++)
		{
			if (gvOverView.Columns[counter].HeaderText == "Curr. Rev.")
				gvOverView.Columns[counter].HeaderText = currentrevheader;
			if (gvOverView.Columns[counter].HeaderText == "New Rev.")
				gvOverView.Columns[counter].HeaderText = newrevheader;
		}
		gvOverView.PageSize = GridPageSize;
		this.gvOverView.DataBind();
		// The grid and the empty label are exclusive, based on the rows of the current page.
		gvOverView.Visible = gvOverView.Rows.Count > 0;
		lblNoKiosks.Visible = gvOverView.Rows.Count < 1;
	}

	protected void lb_returntomenu_Click(Object sender, EventArgs e)
	{
		switch (PageMode)
		{
			case OverviewMode.Site:
				Response.Redirect("~/sitemgmt.aspx");
				break;
			case OverviewMode.Group:
				Response.Redirect("~/groupview.aspx");
				break;
			case OverviewMode.Project:
				Response.Redirect("~/projectmgmt.aspx");
				break;
		}
	}


	/// <summary>
	/// Replaces the page output with the CSV text for the current mode as an attachment.
	/// Response.End stops further processing, so no page markup follows the report.
	/// </summary>
	protected void btnGetCSV_Click(object sender, EventArgs e)
	{
		Response.Clear();
		Response.Buffer = true;
		Response.ContentType = "application/vnd.ms-excel";
		Response.AddHeader("Content-Disposition", "attachment;filename=Overview.csv");
		Response.Charset = "";
		this.EnableViewState = false;
		string Report = string.Empty;
		switch (PageMode)
		{
			case OverviewMode.Site:
				Report = OverviewReport.GetOverViewReportCSV(GlobalProperties.cUsertoken,
						serverlib.Reports.ReportLimitType.BySiteID, GlobalProperties.cSiteID, this.ShowInactive);
				break;
			case OverviewMode.Group:
				Report = OverviewReport.GetOverViewReportCSV(GlobalProperties.cUsertoken,
					  serverlib.Reports.ReportLimitType.ByGroupID, GlobalProperties.cGroupID, this.ShowInactive);
				break;
			case OverviewMode.Project:
				Report = OverviewReport.GetOverViewReportCSV(GlobalProperties.cUsertoken,
						serverlib.Reports.ReportLimitType.ByProjectID, GlobalProperties.cProjectID, this.ShowInactive);
				break;
		}
		Response.Output.Write(Report);
		Response.End();
	}

	/// <summary>
	/// Keeps the pager on even when the grid would hide it, so the custom pager row is always
	/// built.
	/// </summary>
	protected void gvOverView_RowDataBound(object sender, GridViewRowEventArgs e)
	{
		gvOverView.PagerSettings.Visible = true;
	}

	/// <summary>
	/// Fills the custom pager template. For example, 40 rows at size 15 give PageCount 3, items "1"
	/// to "3", with the current page selected. If the stored size is not one of the dropdown
	/// options, the first option becomes the size and is saved, but the grid was already bound with
	/// the old size.
	/// </summary>
	protected void gvOverView_DataBound(object sender, EventArgs e)
	{
		gvOverView.PagerSettings.Visible = true;
		GridViewRow bottomrow = gvOverView.BottomPagerRow;
		if (bottomrow == null) return;
		bottomrow.Visible = true;
		DropDownList ddlpages = (DropDownList)bottomrow.FindControl("ddlPages");
		Label lblpgcount = (Label)bottomrow.FindControl("lblPageCount");
		DropDownList ddlpgsize = (DropDownList)bottomrow.FindControl("ddlPageSize");
		for (int counter = 0; counter < gvOverView.PageCount; counter++)
		{
			ListItem li = new ListItem((counter + 1).ToString());
			if (counter == gvOverView.PageIndex)
				li.Selected = true;
			ddlpages.Items.Add(li);
		}
		lblpgcount.Text = "of " + gvOverView.PageCount.ToString();
		ListItem newitem = ddlpgsize.Items.FindByValue(GridPageSize.ToString());
		if (newitem != null)
		{
			ddlpgsize.SelectedIndex = ddlpgsize.Items.IndexOf(newitem);
		}
		else
		{
			GridPageSize = Convert.ToInt32(ddlpgsize.Items[0].Value);
			ddlpgsize.SelectedIndex = 0;
		}
	}

	/// <summary>
	/// Page items are added in order from 0, so the selected index equals the zero-based page
	/// index.
	/// </summary>
	protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
	{
		GridViewRow bottomrow = gvOverView.BottomPagerRow;
		if (bottomrow == null) return;
		DropDownList ddlpages = (DropDownList)bottomrow.FindControl("ddlPages");
		gvOverView.PageIndex = ddlpages.SelectedIndex;
		BindGrid();
	}

	protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
	{
		GridViewRow bottomrow = gvOverView.BottomPagerRow;
		if (bottomrow == null) return;
		DropDownList ddlpgsize = (DropDownList)bottomrow.FindControl("ddlPageSize");
		// Saved per mode into the user token through the GridPageSize setter, then applied by
		// BindGrid.
		GridPageSize = Convert.ToInt32(ddlpgsize.SelectedValue);
		BindGrid();
	}

	protected void gvOverView_RowCommand(object sender, GridViewCommandEventArgs e)
	{
		// Handles the pager's Page commands itself: prev and next are clamped to the valid range,
		// and an unknown argument returns without rebinding.
		if (e.CommandName.ToLower() == "page")
		{
			switch (e.CommandArgument.ToString().ToLower())
			{
				case "first":
					gvOverView.PageIndex = 0;
					break;
				case "prev":
					if (gvOverView.PageIndex > 0)
						gvOverView.PageIndex--;
					break;
				case "next":
					if (gvOverView.PageIndex < (gvOverView.PageCount - 1))
						gvOverView.PageIndex++;
					break;
				case "last":
					gvOverView.PageIndex = gvOverView.PageCount - 1;
					break;
				default:
					return;
			}
			BindGrid();
		}
	}

	/// <summary>
	/// Left empty because RowCommand already sets PageIndex. Handling the event stops GridView from
	/// throwing for an unhandled PageIndexChanging, and the built-in new page index is not applied.
	/// </summary>
	protected void gvOverView_PageIndexChanging(object sender, GridViewPageEventArgs e)
	{
	}
}
