/*
 * Builds a server activity report for a date range, shows it in a paged grid, and can send it as a
 * CSV download. On the first request, Page_Load sets the header from the current page mode and
 * defaults the range to the current month. It then calls RunReport, which queries and stores the
 * table in view state, and ShowReport, which sorts and binds it. Pager events and buttons change
 * the page index or page size and call ShowReport again. That rebinds from the stored table, and
 * only btnViewReport_Click queries again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using CS_Utility_Lib.Database;
using CS_Utility_Lib.Logging;

using serverlib.Kiosks;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Groups;
using serverlib.Reports.ServerActivity;

public partial class ServerActivityReport : System.Web.UI.Page
{
    /// <summary>
    /// The same key names the page size in view state and in the user token.
    /// </summary>
    const string _gridPageSizeName = "ServerActivityReport_GridPageSize";

    /// <summary>
    /// Holds the last query result across postbacks, so paging and CSV export reuse it without
    /// querying again; null means no report was produced.
    /// </summary>
    DataTable LastStatsData
    {
        get { return (ViewState["gvStatsData"] as DataTable); }
        set { ViewState["gvStatsData"] = value; }
    }

    /// <summary>
    /// Reads view state first, then the user token, then falls back to 15; for example, a token
    /// value of "25" gives 25 and is cached in view state. The setter writes both stores, so the
    /// choice outlasts this page's view state.
    /// </summary>
    int GridPageSize
    {
        get
        {
            if (ViewState[_gridPageSizeName] == null)
            {
                if (GlobalProperties.cUsertoken[_gridPageSizeName] != null)
                    ViewState[_gridPageSizeName] = Convert.ToInt32(GlobalProperties.cUsertoken[_gridPageSizeName]);
                else
                    ViewState[_gridPageSizeName] = 15; //default
            }
            return Convert.ToInt32(ViewState[_gridPageSizeName]);
        }
        set
        {
            GlobalProperties.cUsertoken[_gridPageSizeName] = value.ToString();
            ViewState[_gridPageSizeName] = value;
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Panel pnlHeader = (Panel)Master.FindControl("rightheader");
        pnlHeader.CssClass = "rightheader_serveractivity";

        // Header text and default dates are set only on the first request, so a postback never
        // overwrites dates the user has picked.
        if (IsPostBack)
            return;

        //Determine what mode we're in and show the proper title
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                Ctrl_headertextpanel1.Text = "KIOSK";

                //Attempt to get the full kiosk name
                string kioskName = null;
                string unitName = null;
                string kioskDesc = null;
                // If the lookup fails, the header text is emptied, and the panel is then hidden
                // below.
                if (serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID, ref kioskName, ref unitName, ref kioskDesc))
                {
                    Ctrl_headertextpanel1.Text = "<b>Kiosk: </b>" + HttpUtility.HtmlEncode(kioskName) + "<b> | Unit: </b>" + HttpUtility.HtmlEncode(unitName) + "<div class='desc'><b>Description: </b>" + ((kioskDesc.Length > 0) ? HttpUtility.HtmlEncode(kioskDesc) : "...") + "</div>";
                }
                else
                {
                    Ctrl_headertextpanel1.Text = String.Empty;
                }
                break;
            case GlobalProperties.PageModes.Project:
                Ctrl_headertextpanel1.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                break;
            case GlobalProperties.PageModes.Site:
                Ctrl_headertextpanel1.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                break;
            case GlobalProperties.PageModes.Group:
                Ctrl_headertextpanel1.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                break;
        }
        // The panel is hidden when no text was set, for example after a failed kiosk lookup or for
        // a mode not in the switch.
        Ctrl_headertextpanel1.Visible = (!String.IsNullOrEmpty(Ctrl_headertextpanel1.Text));

        // The range is day 1 through the last day of the current month: day 1 of the next month
        // minus one day. For April this gives 30 April.
        dpStartDateTimespan.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
		// In December, Month + 1 would be 13, which DateTime rejects, so the year rolls over: 1
		// January of the next year minus one day is 31 December.
		if ( DateTime.Now.Month == 12 )
			{
			dpEndDateTimespan.Value = new DateTime(DateTime.Now.Year + 1, 1, 1).AddDays(-1);
			}
		else
			{
			dpEndDateTimespan.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1).AddDays(-1);
			}

        RunReport();
        ShowReport();
    }

    void RunReport()
    {
        DateTime dateTimeStart = dpStartDateTimespan.Value;
        DateTime dateTimeEnd = dpEndDateTimespan.Value;
        // Only Site mode runs a query; every other mode stores null, and ShowReport then shows the
        // no-data label.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                LastStatsData = KioskServerActivity.GetSiteReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, dateTimeStart, dateTimeEnd, GlobalProperties.cDBConn);
                break;
            default:
                LastStatsData = null;
                break;
        }
    }

    void ShowReport()
    {
        if (LastStatsData == null)
        {
            lblNoSessionData.Visible = true;
            gvStats.Visible = false;
            return;
        }

        lblNoSessionData.Visible = false;
        gvStats.Visible = true;

        DataTable data = LastStatsData;
        if (data == null)
            data = new DataTable();

        // Sorting sets the Sort on the same DefaultView that is bound below, so it has to happen
        // before DataBind.
        SortReport();

        // The page size is applied before binding so that PageCount and the pager reflect it.
        gvStats.PageSize = GridPageSize;

        gvStats.DataSource = data.DefaultView;
        gvStats.DataBind();

        // An empty table shows the label in place of the grid.
        lblNoSessionData.Visible = (data.Rows.Count == 0);
        gvStats.Visible = !lblNoSessionData.Visible;
    }

    void SortReport()
    {
        DataTable data = LastStatsData;
        if (data == null) return;
        DataView dv = data.DefaultView;
                dv.Sort = "Project, kiosk_name, unit_name";
    }

    protected void ddlSort_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowReport();
    }

    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        RunReport();
        ShowReport();
    }

    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        // Exports the default view as a table, so rows come out in the order SortReport set.
        string csv = Utils.DatatableToCSV(LastStatsData.DefaultView.ToTable(), true);

        Response.Clear();
        Response.Buffer = true;
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=ServerActivityReport.csv");
        Response.Charset = "";
        Response.Output.Write(csv);
        // Ending the response stops the page from rendering, so the body holds only the CSV.
        Response.End();
    }

    protected void gvStats_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvStats.PagerSettings.Visible = true;
    }

    protected void gvStats_DataBound(object sender, EventArgs e)
    {
        gvStats.PagerSettings.Visible = true;

        GridViewRow pagerRow = gvStats.BottomPagerRow;
        if (pagerRow == null)
            return;

        pagerRow.Visible = true;

        DropDownList ddlPages = (DropDownList)pagerRow.FindControl("ddlPages");
        Label lblPageCount = (Label)pagerRow.FindControl("lblPageCount");
        DropDownList ddlPageSize = (DropDownList)pagerRow.FindControl("ddlPageSize");

        // Fills the page list with 1..PageCount and selects the current one; for example, 40 rows
        // at 15 per page give items 1, 2 and 3.
        for (int i = 0; i < gvStats.PageCount; i++)
        {
            int intPageNumber = i + 1;
            ListItem lstItem = new ListItem(intPageNumber.ToString());
            if (i == gvStats.PageIndex)
                lstItem.Selected = true;
            ddlPages.Items.Add(lstItem);
        }

        lblPageCount.Text = "of " + gvStats.PageCount.ToString();

        //Select proper Items per Page
        ListItem selected = ddlPageSize.Items.FindByValue(GridPageSize.ToString());
        if (selected != null)
        {
            ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(selected);
        }
        else
        {
            //If item doesn't exist, 'force' selection
            GridPageSize = Convert.ToInt32(ddlPageSize.Items[0].Value);
            ddlPageSize.SelectedIndex = 0;
        }
    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow pagerRow = gvStats.BottomPagerRow;
        if (pagerRow == null)
            return;

        DropDownList ddlPages = (DropDownList)pagerRow.FindControl("ddlPages");

        // Item i holds page i+1, so the selected index is the zero-based page index.
        gvStats.PageIndex = ddlPages.SelectedIndex;

        ShowReport();
    }

    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow pagerRow = gvStats.BottomPagerRow;
        if (pagerRow == null)
            return;

        DropDownList ddlPageSize = (DropDownList)pagerRow.FindControl("ddlPageSize");

        // The setter persists the size, and ShowReport applies it to the grid before rebinding.
        GridPageSize = Convert.ToInt32(ddlPageSize.SelectedValue);

        ShowReport();
    }

    protected void gvStats_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only "page" commands are handled; the name and argument are compared case-insensitively.
        if (e.CommandName.ToLower() != "page")
            return;

        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first":
                gvStats.PageIndex = 0;
                break;
            case "prev":
                // The guards keep PageIndex within 0..PageCount-1.
                if (gvStats.PageIndex > 0)
                    gvStats.PageIndex--;
                break;
            case "next":
                if (gvStats.PageIndex < gvStats.PageCount - 1)
                    gvStats.PageIndex++;
                break;
            case "last":
                gvStats.PageIndex = gvStats.PageCount - 1;
                break;
            default:
                // An unknown argument returns without rebinding.
                return;
        }

        ShowReport();
    }

    /// <summary>
    /// Paging is done in gvStats_RowCommand and the pager dropdowns; this handler takes no further
    /// action on the event.
    /// </summary>
    protected void gvStats_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
    }
}
