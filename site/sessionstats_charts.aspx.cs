/*
 * Draws one session-count chart for the kiosks covered by the current page mode (kiosk, project,
 * site or group), in one of four layouts picked by a radio list: per day, per hour, or either one
 * comparing two date selections. On every request Page_Load clamps each end date to its start date
 * and runs the report method for the selected mode. That method fetches DataTables through
 * SessionStatsChartReport, using the comma-separated kiosk id list from GetKIDS, and reshapes them
 * into tables with string labels that it binds to ucDayChart. The report-type change handler only
 * toggles which date inputs are visible. ShowInactive lives in ViewState and is resynced to the
 * global setting in OnPreRender, which decides whether GetKIDS includes inactive kiosks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using serverlib.Reports.SessionStats;
using serverlib.Kiosks;
using serverlib.Database;
using serverlib.Groups;
using serverlib.Projects;
using serverlib.Reports;
using serverlib.Sites;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;


public partial class sessionstats_charts : System.Web.UI.Page
{

    /// <summary>
    /// Each integer value must match the value of an item in rblReportType, because ReportMode
    /// converts the selected item's value straight to this enum. Value 2 is the per-day comparison
    /// and 3 is the per-hour comparison, so the numbering does not follow the order of declaration.
    /// </summary>
    private enum ReportModes
    {
        SessionsPerDay = 0,
        SessionsPerHour = 1,
        SessionsPerDayCompare = 2,
        SessionPerHourCompare = 3
    }


    private ReportModes ReportMode
    {
        get
        {
            // Requires a selected item whose value parses as an integer; the cast does not check
            // that the number is a defined ReportModes member.
            return (ReportModes)Convert.ToInt32(rblReportType.SelectedValue);
        }
        set
        {
            rblReportType.Items.FindByValue(((int)value).ToString()).Selected = true;
        }
    }

    private Boolean ShowInactive
    {
        get
        {

            // Fills the value from the global setting when ViewState has no entry or holds
            // something other than a Boolean, so the getter always returns a usable flag.
            if (ViewState["ShowInactive"] == null
                || ViewState["ShowInactive"].GetType() != typeof(Boolean))
            {
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            }
            return (Boolean)ViewState["ShowInactive"];
        }
        set
        {
            ViewState["ShowInactive"] = value;
        }
    }

    protected override void OnPreRender(EventArgs e)
    {

        // Runs after Page_Load and the control event handlers, so the GetKIDS calls made earlier
        // in this request used the stored value. Writing the current global setting here makes it
        // the value the next postback will read.
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
        {
            ShowInactive = GlobalProperties.ShowInactiveProjSite;
        }
        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Panel RFPanel = (Panel)Master.FindControl("rightheader");
        RFPanel.CssClass = "rightheader_sessionstatchart"; // needed so theres some padding space under release number

        // Header text, combo contents and default dates are set only on the first request; on
        // postbacks the controls keep the user's values through their own state.
        if (!IsPostBack)
        {

            // Offers both kiosk-local and server-local time choices, and preselects the choice
            // saved by ddlTimestampType_SelectedIndexChanged.
            GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType, serverlib.Reports.KioskTimezoneType.KioskLocalTime | serverlib.Reports.KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);

            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    lb_returntokioskmenu.Visible = true;
                    htp1.Text = GlobalProperties.GetKioskHeaderString();
                    break;


                case GlobalProperties.PageModes.Project:
                    lb_returntoprojmenu.Visible = true;
                    // A null name hides the header panel instead of showing an empty project line;
                    // the site and group branches below follow the same pattern.
                    String ProjectName = serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID);
                    if (ProjectName != null)
                    {
                        htp1.Visible = true;
                        // The active kiosk count passes false where GetKIDS passes ShowInactive,
                        // so this count can differ from the set of kiosks actually charted.
                        htp1.Text = "<p>Project: " + HttpUtility.HtmlEncode(ProjectName) + "</p>"
                            + "<p>Active Kiosks: " + serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(GlobalProperties.cProjectID, false).Length + "</p>";
                    }
                    else
                    {
                        htp1.Visible = false; ;
                    }
                    break;


                case GlobalProperties.PageModes.Site:
                    lb_returntositemenu.Visible = true;
                    String SiteName = serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID);
                    if (SiteName != null)
                    {
                        htp1.Visible = true;
                        htp1.Text = "<p>Site: " + HttpUtility.HtmlEncode(SiteName) + "</p>"
                            + "<p>Active Kiosks: " + serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(GlobalProperties.cSiteID, false).Length + "</p>";
                    }
                    else
                    {
                        htp1.Visible = false;
                    }
                    break;


                case GlobalProperties.PageModes.Group:
                    ((lornetix)Master).SwitchleftNav_group();
                    lb_returntogrpmenu.Visible = true;
                    String GroupName = serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID);
                    if (GroupName != null)
                    {
                        htp1.Visible = true;
                        htp1.Text = "<p>Group: " + HttpUtility.HtmlEncode(GroupName) + "</p>" +
                            "<p>Active Kiosks: " + serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GlobalProperties.cGroupID, false).Length + "</p>";
                    }
                    else
                    {
                        htp1.Visible = false;
                    }
                    break;
            }

            // The defaults are today minus 7 through today, and today minus 14 through today minus
            // 7, so the two ranges share one boundary day.
            dpStartDate.Value = DateTime.Today.AddDays(-7);
            dpEndDate.Value = DateTime.Today;

            dpStartDate2.Value = DateTime.Today.AddDays(-14);
            dpEndDate2.Value = DateTime.Today.AddDays(-7);
        }

        // check that start date is before end date
        //
        if (dpStartDate.Value > dpEndDate.Value)
        {
            // Runs on every request, not only the first. A reversed range collapses to a single
            // day: start day 10 with end day 5 becomes 10 to 10.
            dpEndDate.Value = dpStartDate.Value;
        }
        if (dpStartDate2.Value > dpEndDate2.Value)
        {
            dpEndDate2.Value = dpStartDate2.Value;
        }

        // The chart is rebuilt from the current control values on every request, including the
        // first load, where the radio list's default item chooses the mode.
        switch (ReportMode)
        {
            case ReportModes.SessionsPerDay:
                RunByDayReport();
                break;
            case ReportModes.SessionsPerHour:
                RunByHourReport();
                break;
            case ReportModes.SessionPerHourCompare:
                RunByHourCompReport();
                break;
            case ReportModes.SessionsPerDayCompare:
                RunByDayCompReport();
                break;
        }

        // custome pallet for the graph; the default is slightly different than what we need
        ucDayChart.ColorModel.ModelStyle = ColorModels.CustomLinear;
        ucDayChart.ColorModel.CustomPalette = new System.Drawing.Color[]
        {
           System.Drawing.ColorTranslator.FromHtml("#2c5a5a"),
           System.Drawing.ColorTranslator.FromHtml("#d11b1b"),
           System.Drawing.ColorTranslator.FromHtml("#3c3c3c"),
           System.Drawing.ColorTranslator.FromHtml("#5b8c8c"),
        };

    }

    private void RunByDayReport()
    {
        // Rows are expected to carry session_count and a DateTime session_day, one row per day in
        // the range.
        DataTable dtChartData = SessionStatsChartReport.GetSessionStatsChartByDayDT(
            dpStartDate.Value, dpEndDate.Value, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue), 
            GetKIDS());

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.SmartIndicator;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Days ;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        // The copy keeps the source table name but turns each day into a short date string, so the
        // x axis shows text labels formatted by the server's current culture.
        DataTable dtChartData2 = new DataTable(dtChartData.TableName);

        dtChartData2.Columns.Add("session_count", typeof(Int32));
        dtChartData2.Columns.Add("session_day", typeof(String));

        foreach (DataRow dr in dtChartData.Rows)
        {
            DataRow dr2 = dtChartData2.NewRow();
            dr2["session_count"] = dr["session_count"];
            // The direct cast requires session_day to be a non-null DateTime; a DBNull value would
            // throw InvalidCastException.
            dr2["session_day"] = ((DateTime)dr["session_day"]).ToShortDateString();
            dtChartData2.Rows.Add(dr2);
        }

        ucDayChart.Data.DataSource = dtChartData2;
        ucDayChart.Data.DataBind();
        ucDayChart.TitleTop.Text = "Sessions Per Day" ;

        ucDayChart.Legend.Visible = false ;
    }

    private void RunByDayCompReport()
    {
        // Both periods use the same timezone type and kiosk list, and GetKIDS is evaluated once
        // for each fetch.
        DataTable dtChartData = SessionStatsChartReport.GetSessionStatsChartByDayDT(
            dpStartDate.Value, dpEndDate.Value, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue),
            GetKIDS());

        DataTable dtChartData3 = SessionStatsChartReport.GetSessionStatsChartByDayDT(
            dpStartDate2.Value, dpEndDate2.Value, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue),
            GetKIDS());

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.SmartIndicator;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Days;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        ucDayChart.Axis.X2.TickmarkStyle = AxisTickStyle.SmartIndicator;
        ucDayChart.Axis.X2.TickmarkIntervalType = AxisIntervalType.Days;
        ucDayChart.Axis.X2.TickmarkInterval = 1;

        DataTable dt = new DataTable(dtChartData.TableName);


        // These labels become the column names and so the series names in the legend, for example
        // "1/1/2020 - 1/8/2020".
        String sDatePeriod1 = dpStartDate.Value.ToShortDateString() + " - " + dpEndDate.Value.ToShortDateString();
        String sDatePeriod2 = dpStartDate2.Value.ToShortDateString() + " - " + dpEndDate2.Value.ToShortDateString();

        // make sure the two column names are not the same, if so add "(2)" to the end of the second one
        if (sDatePeriod1 == sDatePeriod2)
            sDatePeriod2 = sDatePeriod2 + " (2)";


        // Columns.Add throws on a duplicate name, which is why the second label gets " (2)" when
        // both ranges match. A DefaultValue of 0 leaves a cell at 0 rather than DBNull when that
        // period has no row at that position.
        dt.Columns.Add(sDatePeriod1, typeof(Int32));
        dt.Columns[sDatePeriod1].DefaultValue = 0 ;

        dt.Columns.Add(sDatePeriod2, typeof(Int32));
        dt.Columns[sDatePeriod2].DefaultValue = 0 ;

        dt.Columns.Add("session_day", typeof(String));

        // we want to build a table which lists the days
        // on the x axis, just using a counter and print "Day x"
        // the chart doesn't handle missing values so instead of
        // using the parameters, leaving the column empty
        int iMaxRows = dtChartData.Rows.Count > dtChartData3.Rows.Count ? dtChartData.Rows.Count : dtChartData3.Rows.Count ;

        // Rows are paired by position, not by date: row i joins the i-th returned row of each
        // period. If period 1 returns 8 rows and period 2 returns 3, the table has 8 rows,
        // labelled Day 1 to Day 8, and period 2 stays 0 for Days 4 to 8.
        for (int i = 0; i < iMaxRows; i++)
        {
            DataRow dr = dt.NewRow();

            // date period 1
            if (i < dtChartData.Rows.Count
                && dtChartData.Rows[i]["session_count"] != null
                && dtChartData.Rows[i]["session_count"] != DBNull.Value)
                dr[sDatePeriod1] = dtChartData.Rows[i]["session_count"];

            // date period 2
            if (i < dtChartData3.Rows.Count
                && dtChartData3.Rows[i]["session_count"] != null
                && dtChartData3.Rows[i]["session_count"] != DBNull.Value)
                dr[sDatePeriod2] = dtChartData3.Rows[i]["session_count"];

            // the day number
            dr["session_day"] = "Day " + (i + 1).ToString();

            dt.Rows.Add(dr);
        }

        ucDayChart.Data.DataSource = dt;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Sessions Per Day Comparison" ;
        ucDayChart.Legend.Visible = true ;

    }

    private void RunByHourReport()
    {
        // Only the start date is used, because the hourly report covers a single day; the end date
        // picker is hidden in this mode.
        DataTable dtChartData = SessionStatsChartReport.GetSessionStatsChartByHourDT(
            dpStartDate.Value,(KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue),GetKIDS());

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.SmartIndicator;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Hours;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        DataTable dtChartData2 = new DataTable(dtChartData.TableName);

        dtChartData2.Columns.Add("session_count", typeof(Int32));
        dtChartData2.Columns.Add("session_hour", typeof(String));

        foreach (DataRow dr in dtChartData.Rows)
        {
            DataRow dr2 = dtChartData2.NewRow();
            dr2["session_count"] = dr["session_count"];
            // The cast requires session_hour to be a boxed Int32; any other integer type or DBNull
            // would throw InvalidCastException.
            dr2["session_hour"] = ((Int32)dr["session_hour"]).ToString();
            dtChartData2.Rows.Add(dr2);
        }

        ucDayChart.Data.DataSource = dtChartData2;
        ucDayChart.Data.DataBind();
        ucDayChart.TitleTop.Text = "Sessions Per Hour";

        ucDayChart.Legend.Visible = false;
    }

    private void RunByHourCompReport()
    {
        DataTable dtChartData = SessionStatsChartReport.GetSessionStatsChartByHourDT(
            dpStartDate.Value, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue), GetKIDS());

        // The second period uses only its own start date, so the comparison is between two single
        // days.
        DataTable dtChartData3 = SessionStatsChartReport.GetSessionStatsChartByHourDT(
            dpStartDate2.Value, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue), GetKIDS());

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.SmartIndicator;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Hours;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        ucDayChart.Axis.X2.TickmarkStyle = AxisTickStyle.SmartIndicator;
        ucDayChart.Axis.X2.TickmarkIntervalType = AxisIntervalType.Hours;
        ucDayChart.Axis.X2.TickmarkInterval = 1;

        // hours are always the same
        DataTable dt = new DataTable(dtChartData.TableName);


        // The column names are the two selected dates and become the series names; identical dates
        // get " (2)" so that Columns.Add does not throw on a duplicate name.
        String sDatePeriod1 = dpStartDate.Value.ToShortDateString() ;
        String sDatePeriod2 = dpStartDate2.Value.ToShortDateString();

        // make sure the two column names are not the same, if so add "(2)" to the end of the second one
        if (sDatePeriod1 == sDatePeriod2)
            sDatePeriod2 = sDatePeriod2 + " (2)";


        dt.Columns.Add(sDatePeriod1, typeof(Int32));
        dt.Columns.Add(sDatePeriod2, typeof(Int32));
        dt.Columns.Add("session_hour", typeof(String));

        // Assumes each source table has at least 24 rows, ordered by hour, with row i holding hour
        // i; fewer rows throw IndexOutOfRangeException. These columns have no DefaultValue, so a
        // DBNull count is copied through unchanged.
        for (int i = 0; i < 24; i++)
        {
            DataRow dr = dt.NewRow();

            dr[sDatePeriod1] = dtChartData.Rows[i]["session_count"];
            dr[sDatePeriod2] = dtChartData3.Rows[i]["session_count"];

            dr["session_hour"] = i.ToString();

            dt.Rows.Add(dr);
        }

        ucDayChart.Data.DataSource = dt;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Sessions Per Hour Comparison";
        ucDayChart.Legend.Visible = true;

    }

    /// <summary>
    ///  returns a string of the kiosk ids we are selecting on,
    ///  based on which page we are on.
    ///  Returns the ids in a ","-delimited string list
    /// </summary>
    /// <returns></returns>
    private String GetKIDS()
    {

        // set kioskids based on which page we're on
        Int32[] iKioskIdsArray = null;
        // Project, site and group modes look up their kiosks with ShowInactive, while kiosk mode
        // charts only the selected kiosk. Any other page mode leaves the array null.
        switch (GlobalProperties.cPageMode)
        {

            case GlobalProperties.PageModes.Site:
                iKioskIdsArray = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(GlobalProperties.cSiteID, ShowInactive);
                break;

            case GlobalProperties.PageModes.Group:
                iKioskIdsArray = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GlobalProperties.cGroupID, ShowInactive);
                break;

            case GlobalProperties.PageModes.Project:
                iKioskIdsArray = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(GlobalProperties.cProjectID, ShowInactive);
                break;

            case GlobalProperties.PageModes.Kiosk:
                Int32[] formKioskIdsArray = { GlobalProperties.cSelectedKioskID };
                iKioskIdsArray = formKioskIdsArray;
                break;
        }
        // shouldn't happen but if there are no values set one with 0
        // so no data is returned
        if (iKioskIdsArray == null || iKioskIdsArray.Length < 1)
        {
            Int32[] formKioskIdsArray = { 0 };
            iKioskIdsArray = formKioskIdsArray;
        }

        // The fallback above means the returned list is never empty, holding only id 0 when
        // nothing was found.
        return serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(iKioskIdsArray);
    }

    protected void rblReportType_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Only changes which inputs are visible; the chart for the new mode is built by Page_Load.
        // The hourly modes hide the end date pickers because their reports read only start dates,
        // and the comparison panel is shown only in the two comparison modes.
        switch (ReportMode)
        {
            case ReportModes.SessionsPerDay:
                dpEndDate.Visible = true;
                lblEndDate.Visible = true;
                lblStartDate.Text = "Start Date:";
                pnlCompareDates.Visible = false;
                break;

            case ReportModes.SessionsPerHour:
                dpEndDate.Visible = false;
                lblEndDate.Visible = false;
                lblStartDate.Text = "Selected Date:";
                pnlCompareDates.Visible = false;
                break;

            case ReportModes.SessionPerHourCompare:
                dpEndDate.Visible = false;
                lblEndDate.Visible = false;
                lblStartDate.Text = "Selected Date:";

                pnlCompareDates.Visible = true;
                dpEndDate2.Visible = false;
                lblEndDate2.Visible = false;
                lblStartDate2.Text = "Selected Date:";

                break;

            case ReportModes.SessionsPerDayCompare:
                dpEndDate.Visible = true;
                lblEndDate.Visible = true;
                lblStartDate.Text = "Start Date:";

                pnlCompareDates.Visible = true;
                dpEndDate2.Visible = true;
                lblEndDate2.Visible = true;
                lblStartDate2.Text = "Start Date:";

                break;
            default:
                break;

        }
    }

    protected void ddlTimestampType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // var to remeber user's last selection
        GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);

    }

    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {

        // The redirect target depends only on the current page mode, not on which link was
        // clicked; in an unmatched mode nothing happens and the page stays.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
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
        }

    }
}
