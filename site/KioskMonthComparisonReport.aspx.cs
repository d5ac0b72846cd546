/*
 * Builds a web report page that compares per-kiosk session and page counts between two date
 * ranges, which default to the previous month and the current month. On first load, Page_Load
 * creates an empty result table with a fixed schema and keeps it in ViewState, sets up the
 * controls, then calls RunReport and ShowReport. RunReport fetches one table per range for the
 * current page mode and passes both to CombineDataTables, which merges them row by row into that
 * stored table. ShowReport sorts the table, builds a one-row totals table and binds both grids.
 * The paging, page-size and CSV handlers reuse the stored table on postback instead of querying
 * again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.WebUI.WebDataInput;

public partial class KioskMonthComparisonReport : System.Web.UI.Page
{
    #region Properties
    /// <summary>
    /// Key used both in ViewState and in the user token, so a chosen page size is kept across
    /// postbacks and later visits.
    /// </summary>
    private const string _gridPageSizeName = "KioskMonthComparisonReport_GridPageSize";

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Holds the merged report in ViewState so postbacks for paging, sorting and CSV export work
    /// from the last result without querying again; null means the last run produced no data.
    /// </summary>
    private DataTable LastStatsData
    {
        get { return ViewState["gvStatsData"] as DataTable; }
        set { ViewState["gvStatsData"] = value; }
    }
    /// <summary>
    /// Seeded from GlobalProperties.ShowInactiveProjSite the first time it is read, or whenever the
    /// stored value is not a bool.
    /// </summary>
    private bool ShowInactive
    {
        get
        {
            if (ViewState["ShowInactive"] == null || ViewState["ShowInactive"].GetType() != typeof(bool))
            {
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            }
            return (bool)ViewState["ShowInactive"];
        }
        set
        {
            ViewState["ShowInactive"] = value;
        }
    }
    /// <summary>
    /// Resolves in this order: ViewState, then the user token, then a default of 15. The setter
    /// writes to both stores so the choice survives beyond the page.
    /// </summary>
    private int GridPageSize
    {
        get
        {
            if (ViewState[_gridPageSizeName] == null)
            {
                if (GlobalProperties.cUsertoken[_gridPageSizeName] == null)
                {
                    ViewState[_gridPageSizeName] = 15;
                }
                else
                {
                    ViewState[_gridPageSizeName] = Convert.ToInt32(GlobalProperties.cUsertoken[_gridPageSizeName]);
                }
            }
            return Convert.ToInt32(ViewState[_gridPageSizeName]);
        }
        set
        {
            GlobalProperties.cUsertoken[_gridPageSizeName] = value.ToString();
            ViewState[_gridPageSizeName] = value;
        }
    }
    #endregion

    #region Overrides

    protected override void OnPreRender(EventArgs e)
    {
        // Re-syncs the ViewState copy with the global setting on every request, so the next
        // RunReport uses the current global choice.
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
        {
            ShowInactive = GlobalProperties.ShowInactiveProjSite;
        }

        base.OnPreRender(e);
    }
    #endregion Overrides


    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the master page header keeps this report's
        // style.
        Panel p = (Panel)Master.FindControl("rightheader");
        p.CssClass = "rightheader_monthlycomparison";

        // On postback the table schema, dates and data already live in ViewState and the controls,
        // so nothing is rebuilt here.
        if (IsPostBack)
        {
            return;
        }

        // Setup data table format, we will create a table based on the data from the two timespans
        LastStatsData = new DataTable();
        // CombineDataTables fills these columns by position, so their order must match the order
        // of the values it passes to Rows.Add.
        LastStatsData.Columns.Add("kiosk_id", typeof(int));
        LastStatsData.Columns.Add("project", typeof(string));
        LastStatsData.Columns.Add("kiosk_name", typeof(string));
        LastStatsData.Columns.Add("unit_name", typeof(string));
        LastStatsData.Columns.Add("T1sessionCnt", typeof(int));
        LastStatsData.Columns.Add("T1pageCnt", typeof(int));
        LastStatsData.Columns.Add("T2sessionCnt", typeof(int));
        LastStatsData.Columns.Add("T2pageCnt", typeof(int));
        // Making kiosk_id the key means a repeated kiosk id from the source data makes Rows.Add
        // throw.
        LastStatsData.PrimaryKey = new DataColumn[] { LastStatsData.Columns["kiosk_id"] };

        // Restores the user's last minimum-pages filter, or uses 1 if none has been saved;
        // RunReport writes this value back.
        string minPages = GlobalProperties.cUsertoken["KioskMonthComparisonReport_MinPages"];
        ((WebTextEdit)numMinPages).Value = minPages != null ? Convert.ToInt32(minPages) : 1;

        // Populate select box for choosing timestamp type and select the default timestamp as the selected item
        GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType, serverlib.Reports.KioskTimezoneType.KioskLocalTime | serverlib.Reports.KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);

        // Kiosk mode, set header name accordingly
        switch (GlobalProperties.cPageMode)
        {
            // Names from the lookups are HTML-encoded because the header text is rendered as
            // markup next to the literal bold label.
            case GlobalProperties.PageModes.Group: Ctrl_headertextpanel1.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID)); break;
            case GlobalProperties.PageModes.Kiosk: Ctrl_headertextpanel1.Text = GlobalProperties.GetKioskHeaderString(); break;
            case GlobalProperties.PageModes.Project: Ctrl_headertextpanel1.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID)); break;
            case GlobalProperties.PageModes.Site: Ctrl_headertextpanel1.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID)); break;
        }
        // The header is hidden when no mode case set any text.
        Ctrl_headertextpanel1.Visible = !string.IsNullOrEmpty(Ctrl_headertextpanel1.Text);
        ((lornetix)Master).LeftNavHidden = true;

        // Months are added to the ctrldatepicker as time 12am/00:00 of first day. i.e. 7/20/2010 12:00:00 AM
        dpStartDateTimespan2.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

        // December needs its own branch because Month + 1 would be 13, which the DateTime
        // constructor rejects; January 1 of the next year minus one day gives December 31.
        if (DateTime.Now.Month == 12 )
        {
            dpEndDateTimespan2.Value = new DateTime(DateTime.Now.Year + 1, 1, 1).AddDays(-1);
        }
        else
        {
            // The first day of next month minus one day gives the last day of this month; for
            // example, in March this gives March 31.
            dpEndDateTimespan2.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1).AddDays(-1);
        }

        // Timespan 1 is the whole previous month. In March it runs from February 1 to the day
        // before March 1, which is February 28 or 29.
        dpStartDateTimespan1.Value = dpStartDateTimespan2.Value.AddMonths(-1);
        dpEndDateTimespan1.Value = dpStartDateTimespan2.Value.AddDays(-1);

        RunReport();
        ShowReport();
    }

    private void RunReport()
    {
        DateTime startDate1, endDate1;
        DateTime startDate2, endDate2;
        DataTable T1data, T2data;
        // The dropdown values are the numeric KioskTimezoneType values, so the selected value is
        // cast straight back to the enum.
        serverlib.Reports.KioskTimezoneType timezoneType = (serverlib.Reports.KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);

        startDate1 = dpStartDateTimespan1.Value;
        endDate1 = dpEndDateTimespan1.Value;

        startDate2 = dpStartDateTimespan2.Value;
        endDate2 = dpEndDateTimespan2.Value;

        // Saves the filter before querying so the next first load starts with the same value.
        GlobalProperties.cUsertoken["KioskMonthComparisonReport_MinPages"] = ((WebTextEdit)numMinPages).Value.ToString();

        // Each mode runs the same query twice with the same scope and filters, once per timespan,
        // so the two results can be paired row by row.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                T1data = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetKioskReport(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, startDate1, endDate1, timezoneType, (int)((WebTextEdit)numMinPages).Value, ShowInactive, GlobalProperties.cDBConn);
                T2data = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetKioskReport(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, startDate2, endDate2, timezoneType, (int)((WebTextEdit)numMinPages).Value, ShowInactive, GlobalProperties.cDBConn);
                break;

            case GlobalProperties.PageModes.Project:
                T1data = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetProjectReport(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, startDate1, endDate1, timezoneType, (int)((WebTextEdit)numMinPages).Value, ShowInactive, GlobalProperties.cDBConn);
                T2data = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetProjectReport(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, startDate2, endDate2, timezoneType, (int)((WebTextEdit)numMinPages).Value, ShowInactive, GlobalProperties.cDBConn);
                break;

            case GlobalProperties.PageModes.Site:
                T1data = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetSiteReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, startDate1, endDate1, timezoneType, (int)((WebTextEdit)numMinPages).Value, ShowInactive, GlobalProperties.cDBConn);
                T2data = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetSiteReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, startDate2, endDate2, timezoneType, (int)((WebTextEdit)numMinPages).Value, ShowInactive, GlobalProperties.cDBConn);
                break;

            case GlobalProperties.PageModes.Group:
                T1data = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetGroupReport(GlobalProperties.cUsertoken, GlobalProperties.cGroupID, startDate1, endDate1, timezoneType, (int)((WebTextEdit)numMinPages).Value, ShowInactive, GlobalProperties.cDBConn);
                T2data = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetGroupReport(GlobalProperties.cUsertoken, GlobalProperties.cGroupID, startDate2, endDate2, timezoneType, (int)((WebTextEdit)numMinPages).Value, ShowInactive, GlobalProperties.cDBConn);
                break;

            // An unknown mode leaves both tables null. CombineDataTables then clears
            // LastStatsData, and ShowReport shows the no-data label.
            default: T1data = null; T2data = null; break;
        }
        CombineDataTables(T1data, T2data);
    }
    private void ShowReport()
    {
        // Null here means the last run had no usable data, so only the no-data label is shown.
        if (LastStatsData == null)
        {
            lblNoSessionData.Visible = true;
            gvStats.Visible = false;
            gvStatsTotal.Visible = false;

            h4Totals.Visible = false;
            h4Stats.Visible = false;

            return;
        }

        lblNoSessionData.Visible = false;
        gvStats.Visible = true;
        gvStatsTotal.Visible = true;

        h4Totals.Visible = true;
        h4Stats.Visible = true;

        DataTable sessions = LastStatsData;
        if (sessions == null)
        {
            sessions = new DataTable();
        }

        // Clone copies only the schema, so the totals table starts empty and ends with just the
        // single row from CreateTotals.
        DataTable totals = sessions.Clone();

        // Create a total row for the bottom of the page.
        CreateTotals(totals);

        // Sets the sort on LastStatsData.DefaultView, the same view bound on the next lines, so
        // the grid pages through sorted rows.
        SortReport();
        gvStats.PageSize = GridPageSize;
        gvStats.DataSource = sessions.DefaultView;
        gvStats.DataBind();

        // A report with zero rows still shows the no-data label instead of an empty grid.
        lblNoSessionData.Visible = (sessions.Rows.Count == 0);
        gvStats.Visible = !lblNoSessionData.Visible;
        gvStatsTotal.DataSource = totals.DefaultView;
        gvStatsTotal.DataBind();
        gvStatsTotal.Visible = gvStats.Visible;

        // Hide the totals if the user does not need to see a total
        // on the report.  If there is only one page and one row or no rows
        // there is no need to show
        if ((gvStats.PageCount <= 1 && gvStats.Rows.Count <= 1) || gvStats.Visible == false)
        {
            gvStatsTotal.Visible = false;
            h4Totals.Visible = false;
            h4Stats.Visible = false;
        }
    }

    private void SortReport()
    {
        if (LastStatsData == null)
        {
            return;
        }

        DataView sessions = LastStatsData.DefaultView;

        // Rows are ordered by project, then kiosk name, then unit name; kiosk_id is not part of
        // the order.
        sessions.Sort = "project, kiosk_name, unit_name";
    }

    /// <summary>
    /// Requires LastStatsData to already hold the schema built in Page_Load. The two inputs are
    /// paired by row position, not looked up by key.
    /// </summary>
    private void CombineDataTables(DataTable firstTimePeriodData, DataTable secondTimePeriodData)
    {
        // If either period has no table, the whole report is treated as having no data.
        if (firstTimePeriodData == null || secondTimePeriodData == null)
        {
            LastStatsData = null;
            return;
        }

        // Pairing by position only works if both periods return the same kiosks, so a difference
        // in row count is an error.
        if (firstTimePeriodData.Rows.Count != secondTimePeriodData.Rows.Count)
        {
            throw new Exception("KioskMonthComparisonReport: Data tables are not the same size.");
        }

        // Clear the LastStatsData table in case it has data in it in case this function is called multiple times
        // This would probably only happen if the RunReport function was called multiple times.
        LastStatsData.Rows.Clear();

        // The column indexes are looked up on the first table and reused for the second, so both
        // tables must have the same column layout.
        int kiosk_id = firstTimePeriodData.Columns.IndexOf("kiosk_id");
        int project = firstTimePeriodData.Columns.IndexOf("project");
        int kiosk_name = firstTimePeriodData.Columns.IndexOf("kiosk_name");
        int unit_name = firstTimePeriodData.Columns.IndexOf("unit_name");

        int T1sessionCount = firstTimePeriodData.Columns.IndexOf("sessionCnt");
        int T1pageCount = firstTimePeriodData.Columns.IndexOf("pageCnt");

        for(int i = 0; i < firstTimePeriodData.Rows.Count; ++i)
        {
            DataRow firstTimePeriodRow = firstTimePeriodData.Rows[i];
            DataRow secondTimePeriodRow = secondTimePeriodData.Rows[i];

            // Each pair of rows must refer to the same kiosk; this catches sources that return the
            // same set of kiosks in a different order.
            if((int)firstTimePeriodRow[kiosk_id] != (int)secondTimePeriodRow[kiosk_id])
            {
                throw new Exception("KioskMonthComparisonReport: Data kiosks id order does not match.");
            }

            // The descriptive fields come from the first period. The counts go into the T1 columns
            // from the first table and the T2 columns from the second.
            LastStatsData.Rows.Add(firstTimePeriodRow[kiosk_id],
                                   firstTimePeriodRow[project],
                                   firstTimePeriodRow[kiosk_name],
                                   firstTimePeriodRow[unit_name],
                                   firstTimePeriodRow[T1sessionCount],
                                   firstTimePeriodRow[T1pageCount],
                                   secondTimePeriodRow[T1sessionCount],
                                   secondTimePeriodRow[T1pageCount]);
        }
    }

    /// <summary>
    /// Fills the single totals row. Placeholder text is used for the kiosk_id and name columns so
    /// the totals grid can share the main grid's schema.
    /// </summary>
    private void CreateTotals(DataTable totals)
    {
        DataRow totalsRow = totals.NewRow();

        // Compute returns DBNull when no row matches the filter. For example, T1sessionCnt values
        // 3, 0 and 5 sum to 8, while all zeros give DBNull, which becomes 0 below.
        object T1sessionCount = LastStatsData.Compute("Sum(T1sessionCnt)", "T1sessionCnt > 0");
        object T1pageCount = LastStatsData.Compute("Sum(T1pageCnt)", "T1pageCnt > 0");
        object T2sessionCount = LastStatsData.Compute("Sum(T2sessionCnt)", "T2sessionCnt > 0");
        object T2pageCount = LastStatsData.Compute("Sum(T2pageCnt)", "T2pageCnt > 0");

        // We want to add ditem count if it is not null, if it is null, we want to add zero
        totalsRow["kiosk_id"] = 0;
        totalsRow["project"] = "-";
        totalsRow["kiosk_name"] = "-";
        totalsRow["unit_name"] = "-";
        totalsRow["T1sessionCnt"] = (T1sessionCount == DBNull.Value) ? 0 : Convert.ToInt32(T1sessionCount);
        totalsRow["T1pageCnt"] = (T1pageCount == DBNull.Value) ? 0 : Convert.ToInt32(T1pageCount);
        totalsRow["T2sessionCnt"] = (T2sessionCount == DBNull.Value) ? 0 : Convert.ToInt32(T2sessionCount);
        totalsRow["T2pageCnt"] = (T2pageCount == DBNull.Value) ? 0 : Convert.ToInt32(T2pageCount);

        // Add the total row so we get totals for each column.
        totals.Rows.Add(totalsRow);
    }

    #region Events
    /// <summary>
    /// Change data sorting type
    /// </summary>
    protected void ddlSort_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Saves a sort order of "0" in the user token and then redraws; ShowReport always sorts by
        // project, kiosk name and unit name.
        GlobalProperties.cUsertoken["KioskMonthComparisonReport_SortOrder"] = "0";
        ShowReport();
    }

    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        // Saves the chosen timestamp type as the default that later page loads use.
        GlobalProperties.KioskTimezoneTypeDDLDefault = (serverlib.Reports.KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);
        RunReport();
        ShowReport();
    }

    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        // DefaultView.ToTable exports every column, kiosk_id included, in the same sorted order as
        // the grid.
        string csvData = CS_Utility_Lib.Database.Utils.DatatableToCSV(LastStatsData.DefaultView.ToTable(), true);

        Response.Clear();
        // Buffering together with Response.End sends only the CSV text and stops the rest of the
        // page from rendering into the download.
        Response.Buffer = true;
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=KioskMonthComparisonReport.csv");
        Response.Charset = "";
        Response.Output.Write(csvData);
        Response.End();
    }

    protected void gvStats_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        #region
        // Keeps the pager shown even when all rows fit on one page, so the page-size list stays
        // available.
        gvStats.PagerSettings.Visible = true;
        #endregion
    }

    protected void gvStats_DataBound(object sender, EventArgs e)
    {
        #region Bind data to paging controls
        gvStats.PagerSettings.Visible = true;

        // The pager row is null when the grid has no pager, for example when there are no rows, so
        // the pager controls cannot be filled.
        GridViewRow pagerRow = gvStats.BottomPagerRow;

        if (pagerRow == null)
        {
            return;
        }
        pagerRow.Visible = true;

        DropDownList pages = (DropDownList)pagerRow.FindControl("ddlPages");
        Label pageCount = (Label)pagerRow.FindControl("lblPageCount");
        DropDownList pageSize = (DropDownList)pagerRow.FindControl("ddlPageSize");

        // Populate page numbers
        for (int x = 0; x < gvStats.PageCount; x++)
        {
            int pageNum = x + 1;
            ListItem page = new ListItem(pageNum.ToString());
            if (x == gvStats.PageIndex)
            {
                page.Selected = true;
            }
            pages.Items.Add(page);
        }

        // Populate page counts
        pageCount.Text = "of " + gvStats.PageCount.ToString();

        // Populate page size count
        ListItem size = pageSize.Items.FindByValue(GridPageSize.ToString());
        if (size != null)
        {
            pageSize.SelectedIndex = pageSize.Items.IndexOf(size);
        }
        else
        {
            // If the size does not exist set it to the first page size in the list and save it off
            GridPageSize = Convert.ToInt32(pageSize.Items[0].Value);
            pageSize.SelectedIndex = 0;
        }
        #endregion
    }

    /// <summary>
    /// Change data view after user changes page number
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow pagerRow = gvStats.BottomPagerRow;

        if (pagerRow == null)
        {
            return;
        }

        DropDownList pages = (DropDownList)pagerRow.FindControl("ddlPages");
        // Because of how the list is filled, the selected index can be used directly as the grid's
        // page index.
        gvStats.PageIndex = pages.SelectedIndex;
        ShowReport();
    }

    /// <summary>
    /// Change data view after user changes number of items displayed per page
    /// </summary>
    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow pagerRow = gvStats.BottomPagerRow;

        if (pagerRow == null)
        {
            return;
        }

        DropDownList pageSize = (DropDownList)pagerRow.FindControl("ddlPageSize");
        // The setter also saves the size to the user token, and ShowReport applies it to the grid
        // before binding.
        GridPageSize = Convert.ToInt32(pageSize.SelectedValue);        
        ShowReport();
    }

    protected void gvStats_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only pager commands are handled here; any other command leaves the grid as it is.
        if (e.CommandName.ToLower() != "page")
        {
            return;
        }

        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first":
                gvStats.PageIndex = 0;
                break;
            case "prev":
                // Prev and Next stay within 0 to PageCount - 1, so clicking them on the first or
                // last page does nothing.
                if (gvStats.PageIndex > 0)
                    gvStats.PageIndex -= 1;
                break;
            case "next":
                if (gvStats.PageIndex < gvStats.PageCount - 1)
                    gvStats.PageIndex += 1;
                break;
            case "last":
                gvStats.PageIndex = gvStats.PageCount - 1;
                break;
            // Unknown page arguments return without redrawing the grid.
            default:
                return;
        }

        // The grid pages through the stored, sorted table, so it has to be rebound after the page
        // index changes.
        ShowReport();
    }

    protected void gvStats_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

    }

    #endregion Events
}
