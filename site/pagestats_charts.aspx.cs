/*
 * Draws page-hit charts for the kiosks in the current scope into one chart control, ucDayChart;
 * the scope is a kiosk, project, site or group, chosen by GlobalProperties.cPageMode. Page_Load
 * runs on every request: on first load it fills the timestamp dropdown, the header panel and the
 * default date ranges, and on every load it clamps the ranges and calls one of four builders for
 * the selected report mode. Each builder gets a kiosk id string from GetKIDS and fetches
 * DataTables from PageStatsChartReport. It then copies them into a new table with string x labels
 * and binds that table to the chart. ShowInactive keeps its flag in ViewState and is re-synced in
 * OnPreRender.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Web.Profile;

using Infragistics.UltraChart.Shared.Styles;

using serverlib.Database;
using serverlib.Reports;
using serverlib.Reports.PageStats;
using serverlib.Groups;
using serverlib.Sites;
using serverlib.Projects;

public class pagestats_charts : System.Web.UI.Page
{
    protected Label lbl_title;
    protected ctrl_headertextpanel htp1;
    protected LinkButton lb_returntokioskmenu;
    protected LinkButton lb_returntoprojmenu;
    protected LinkButton lb_returntogrpmenu;
    protected LinkButton lb_returntositemenu;
    protected System.Web.UI.WebControls.Image imgUpdateProgress;
    protected Panel pnlUpdateProgress;
    protected RadioButtonList rblReportType;
    protected Label lblStartDate;
    protected includes_CtrlDatePicker dpStartDate;
    protected Label lblEndDate;
    protected includes_CtrlDatePicker dpEndDate;
    protected Label LabelTSType;
    protected DropDownList ddlTimestampType;
    protected Label lblStartDate2;
    protected includes_CtrlDatePicker dpStartDate2;
    protected Label lblEndDate2;
    protected includes_CtrlDatePicker dpEndDate2;
    protected Panel pnlCompareDates;
    protected Infragistics.WebUI.UltraWebChart.UltraChart ucDayChart;
    protected UpdatePanel upMainAjaxPnl;

    /// <summary>
    /// Casts the current profile to DefaultProfile; the as cast yields null if the profile is of
    /// any other type.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get { return HttpContext.Current.Profile as DefaultProfile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return this.Context.ApplicationInstance as ASP.global_asax; }
    }

    /// <summary>
    /// Maps the selected timestamp type to a field name through PageStatsReport.GetFieldNameForKTT,
    /// discarding the flag that the call returns by ref.
    /// </summary>
    protected String getHBDateTimeFieldName()
    {
        Boolean b = false;
        return PageStatsReport.GetFieldNameForKTT((KioskTimezoneType)(Convert.ToInt32(ddlTimestampType.SelectedValue)), ref b);
    }


    /// <summary>
    /// The numeric values must match the item values of rblReportType, because ReportMode converts
    /// between the two by integer.
    /// </summary>
    enum ReportModes
    {
        PageHitsPerDay = 0,
        PageHitsPerHour = 1,
        PageHitsPerDayCompare = 2,
        PageHitsPerHourCompare = 3
    }

    ReportModes ReportMode
    {
        get
        {
            // Needs a selected item with an integer value; with nothing selected SelectedValue is
            // an empty string and Convert.ToInt32 throws.
            return (ReportModes)(Convert.ToInt32(rblReportType.SelectedValue));
        }
        set
        {
            // FindByValue returns null when no item has that value, so this setter then throws
            // NullReferenceException.
            rblReportType.Items.FindByValue(((int)value).ToString()).Selected = true;
        }
    }

    private Boolean ShowInactive
    {
        get
        {
            // Seeds the flag from the global setting when it is missing, or when view state holds
            // something other than a Boolean.
            if ((ViewState["ShowInactive"] == null) || (ViewState["ShowInactive"].GetType() != typeof(Boolean)))
            {
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            }

            return (Boolean)ViewState["ShowInactive"];
        }
        set { ViewState["ShowInactive"] = value; }
    }


    protected override void OnPreRender(EventArgs e)
    {
        // GetKIDS reads this flag during Page_Load, so a change to the global setting made during
        // this request reaches the kiosk list only on the next postback.
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
        {
            ShowInactive = GlobalProperties.ShowInactiveProjSite;
        }
        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // Needs the master page to contain a Panel with id rightheader; otherwise the cast or the
        // CssClass assignment throws.
        Panel rightHeader = (Panel)Master.FindControl("rightheader");
        rightHeader.CssClass = "rightheader_pageusagestatchart";

        // Runs on first load only; on postbacks these controls keep their values from view state
        // and posted data.
        if (!IsPostBack)
        {
            // Offers only the kiosk-local and server-local time types, preselecting the saved
            // default that ddlTimestampType_SelectedIndexChanged stores.
            GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType, KioskTimezoneType.KioskLocalTime | KioskTimezoneType.ServerLocalTime,
                GlobalProperties.KioskTimezoneTypeDDLDefault);
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    lb_returntokioskmenu.Visible = true;
                    htp1.Text = GlobalProperties.GetKioskHeaderString();
                    break;

                case GlobalProperties.PageModes.Project:
                    lb_returntoprojmenu.Visible = true;
                    String projName = serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID);
                    // An unknown project id gives a null name, and the header panel is then hidden
                    // rather than showing an empty heading.
                    if (projName != null)
                    {
                        htp1.Visible = true;
                        // The Active Kiosks count passes false as the second argument, while
                        // GetKIDS passes ShowInactive, so this count can differ from the kiosks
                        // charted.
                        htp1.Text = "<p>Project: " + HttpUtility.HtmlEncode(projName) + "</p>" +
                            "<p>Active Kiosks: " + serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(GlobalProperties.cProjectID, false).Length + "</p>";
                    }
                    else
                    {
                        htp1.Text = String.Empty;
                        htp1.Visible = false;
                    }
                    projName = null;
                    break;
                case GlobalProperties.PageModes.Site:
                    lb_returntositemenu.Visible = true;
                    String siteName = serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID);
                    if (siteName != null)
                    {
                        htp1.Visible = true;
                        // Same header pattern as the project case, with the site name HTML-encoded
                        // before it goes into the markup.
                        htp1.Text =
                            "<p>Site: " + HttpUtility.HtmlEncode(siteName) + "</p>" +
                            "<p>Active Kiosks: " + serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(GlobalProperties.cSiteID, false).Length + "</p>";
                    }
                    else
                    {
                        htp1.Visible = false;
                        htp1.Text = String.Empty;
                    }
                    siteName = null;
                    break;
                case GlobalProperties.PageModes.Group:
                    // Group mode needs the lornetix master page; the cast throws under any other
                    // master.
                    lornetix master = (lornetix)this.Master;
                    master.SwitchleftNav_group();
                    lb_returntogrpmenu.Visible = true;
                    String groupName = serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID);
                    if (groupName != null)
                    {
                        htp1.Visible = true;
                        // Same header pattern again, using the group name and the group's kiosk
                        // count.
                        htp1.Text =
                            "<p>Group: " + HttpUtility.HtmlEncode(groupName) + "</p>" +
                            "<p>Active Kiosks: " + serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GlobalProperties.cGroupID, false).Length + "</p>";
                    }
                    else
                    {
                        htp1.Visible = false;
                        htp1.Text = String.Empty;
                    }
                    groupName = null;
                    break;
            }

            // Default ranges are today minus 7 through today, and today minus 14 through today
            // minus 7, so the two ranges share one day.
            dpStartDate.Value = DateTime.Today.AddDays(-7);
            dpEndDate.Value = DateTime.Today;
            dpStartDate2.Value = DateTime.Today.AddDays(-14);
            dpEndDate2.Value = DateTime.Today.AddDays(-7);
        }

        //ensure start is not after end
        if (dpStartDate.Value > dpEndDate.Value)
        {
            // A reversed range collapses to its start day; for example, a start of today with an
            // end of today minus 3 becomes today to today.
            dpEndDate.Value = dpStartDate.Value;
        }
        if (dpStartDate2.Value > dpEndDate2.Value)
        {
            dpEndDate2.Value = dpStartDate2.Value;
        }

        // The timestamp type is read from the dropdown on every request and passed to whichever
        // builder runs.
        KioskTimezoneType ktt = (KioskTimezoneType)(Convert.ToInt32(ddlTimestampType.SelectedValue));
        // SelectedValue already holds the posted choice before Page_Load, so a postback from the
        // radio list draws the newly chosen report; the change handler only adjusts which inputs
        // are shown.
        switch (ReportMode)
        {
            case ReportModes.PageHitsPerDay:
                RunByDayReport(ktt);
                break;
            case ReportModes.PageHitsPerHour:
                RunByHourReport(ktt);
                break;
            case ReportModes.PageHitsPerHourCompare:
                RunByHourCompReport(ktt);
                break;
            case ReportModes.PageHitsPerDayCompare:
                RunByDayCompReport(ktt);
                break;
        }
    	
	
	// The palette is set after the builder on every request, so all four report modes share these
	// four colours.
	this.ucDayChart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
    	this.ucDayChart.ColorModel.CustomPalette = new System.Drawing.Color[] { ColorTranslator.FromHtml("#2c5a5a"), ColorTranslator.FromHtml("#d11b1b"), ColorTranslator.FromHtml("#3c3c3c"), ColorTranslator.FromHtml("#5b8c8c")};


    }

    /// <summary>
    /// Charts one bar per row returned for the first date range, using both its start and end
    /// dates.
    /// </summary>
    private void RunByDayReport(KioskTimezoneType ktt)
    {
       
        string kids = GetKIDS();

        DataTable dt = PageStatsChartReport.GetPageStatsChartByDayDT(dpStartDate.Value, dpEndDate.Value, ktt, kids);

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Days;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        DataTable dtReport = new DataTable(dt.TableName);
        dtReport.Columns.Add("page_count", typeof(Int32));
        dtReport.Columns.Add("page_day", typeof(String));

        DataRow row;
        foreach (DataRow dr in dt.Rows)
        {
            row = dtReport.NewRow();
            row["page_count"] = dr["page_count"];
            // The source column must hold DateTime values or this cast throws; the label follows
            // the current culture's short date format.
            row["page_day"] = ((DateTime)dr["page_day"]).ToShortDateString();
            dtReport.Rows.Add(row);
            row = null;
        }

        ucDayChart.Data.DataSource = dtReport;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Page Hits Per Day";

        ucDayChart.Legend.Visible = false;

    }
    /// <summary>
    /// Pairs the two ranges by position, not by calendar date: row n holds the nth day of each
    /// range, labelled Day n+1.
    /// </summary>
    private void RunByDayCompReport(KioskTimezoneType ktt)
    {

        string kids = GetKIDS();

        DataTable dt1 = PageStatsChartReport.GetPageStatsChartByDayDT(dpStartDate.Value, dpEndDate.Value, ktt, kids);
        DataTable dt2 = PageStatsChartReport.GetPageStatsChartByDayDT(dpStartDate2.Value, dpEndDate2.Value, ktt, kids);

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Days;
        ucDayChart.Axis.X.TickmarkInterval = 1;
        ucDayChart.Axis.X2.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X2.TickmarkIntervalType = AxisIntervalType.Days;
        ucDayChart.Axis.X2.TickmarkInterval = 1;

        DataTable dtReport = new DataTable(dt1.TableName);

        string caption1 = dpStartDate.Value.ToShortDateString() + " - " + dpEndDate.Value.ToShortDateString();
	string caption2 = dpStartDate2.Value.ToShortDateString() + " - " + dpEndDate2.Value.ToShortDateString();

	// Each caption becomes a column name and the series name in the legend; two identical ranges
	// would add a duplicate column name, which DataTable rejects, so the second gets a suffix.
	if (caption1 == caption2)
		caption2 += " (2)";	

        dtReport.Columns.Add(caption1, typeof(Int32));
        // The default of 0 fills cells for which the shorter range has no row, or whose count is
        // null or DBNull.
        dtReport.Columns[caption1].DefaultValue = 0;
        dtReport.Columns.Add(caption2, typeof(Int32));
        dtReport.Columns[caption2].DefaultValue = 0;
        dtReport.Columns.Add("page_day", typeof(String));

        // The longer table sets the row count; for example, 8 rows against 5 gives Day 1 to Day 8,
        // with the second series at 0 for Days 6 to 8.
        int days = ((dt1.Rows.Count > dt2.Rows.Count) ? dt1.Rows.Count : dt2.Rows.Count);

        DataRow row;
        for (int ndx = 0; ndx < days; ndx++)
        {
            row = dtReport.NewRow();
            // The bounds check comes first so the shorter table is never indexed past its end.
            if ((ndx < dt1.Rows.Count) && (dt1.Rows[ndx]["page_count"] != null)
                    && (dt1.Rows[ndx]["page_count"] != DBNull.Value))
            {
                row[caption1] = dt1.Rows[ndx]["page_count"];
            }
            if ((ndx < dt2.Rows.Count) && (dt2.Rows[ndx]["page_count"] != null)
                    && (dt2.Rows[ndx]["page_count"] != DBNull.Value))
            {
                row[caption2] = dt2.Rows[ndx]["page_count"];
            }
            row["page_day"] = "Day " + (ndx + 1).ToString();
            dtReport.Rows.Add(row);
            row = null;
        }

        ucDayChart.Data.DataSource = dtReport;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Page Hits Per Day";

        ucDayChart.Legend.Visible = true;
    }

    /// <summary>
    /// Charts one day hour by hour; only the first start date is used, which is why the end date is
    /// hidden in this mode.
    /// </summary>
    private void RunByHourReport(KioskTimezoneType ktt)
    {

        string kids = GetKIDS();

        DataTable dt = PageStatsChartReport.GetPageStatsChartByHourDT(dpStartDate.Value, ktt, kids);

        // hour intervals every one hours
        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Hours;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        DataTable dtReport = new DataTable(dt.TableName);
        dtReport.Columns.Add("page_count", typeof(Int32));
        dtReport.Columns.Add("page_hour", typeof(String));

        DataRow row;
        foreach (DataRow dr in dt.Rows)
        {
            row = dtReport.NewRow();
            row["page_count"] = dr["page_count"];
            // Unboxing to int throws InvalidCastException unless page_hour holds exactly an Int32.
            row["page_hour"] = ((int)dr["page_hour"]).ToString();
            dtReport.Rows.Add(row);
            row = null;
        }

        ucDayChart.Data.DataSource = dtReport;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Page Hits Per Hour";

        ucDayChart.Legend.Visible = false;
    }
    /// <summary>
    /// Compares the two start dates hour by hour, reading rows 0 to 23 by position, so each table
    /// needs at least 24 rows, with row h being hour h; fewer rows throw IndexOutOfRangeException.
    /// </summary>
    private void RunByHourCompReport(KioskTimezoneType ktt)
    {

        string kids = GetKIDS();

        DataTable dt1 = PageStatsChartReport.GetPageStatsChartByHourDT(dpStartDate.Value, ktt, kids);
        DataTable dt2 = PageStatsChartReport.GetPageStatsChartByHourDT(dpStartDate2.Value, ktt, kids);

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Hours;
        ucDayChart.Axis.X.TickmarkInterval = 1;
        ucDayChart.Axis.X2.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X2.TickmarkIntervalType = AxisIntervalType.Hours;
        ucDayChart.Axis.X2.TickmarkInterval = 1;
        
        DataTable dtReport = new DataTable(dt1.TableName);
        string caption1 = dpStartDate.Value.ToShortDateString();
        string caption2 = dpStartDate2.Value.ToShortDateString();
        if (caption1 == caption2) // if both are same, just rename the second one
            caption2 = caption2 + " (2)";

        // Unlike the day comparison, these columns have no default of 0 and counts are copied
        // without null checks.
        dtReport.Columns.Add(caption1, typeof(Int32));
        dtReport.Columns.Add(caption2, typeof(Int32));
        dtReport.Columns.Add("page_hour", typeof(String));

        DataRow row;
        for (int h = 0; h < 24; h++)
        {
            row = dtReport.NewRow();
            row[caption1] = dt1.Rows[h]["page_count"];
            row[caption2] = dt2.Rows[h]["page_count"];
            row["page_hour"] = h.ToString();
            dtReport.Rows.Add(row);
            row = null;
        }

        ucDayChart.Data.DataSource = dtReport;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Page Hits Per Hour";

        ucDayChart.Legend.Visible = true;
    }

    /// <summary>
    /// Builds the kiosk id argument for every query: the ids of the current site, group or project,
    /// filtered by ShowInactive, or the one selected kiosk in kiosk mode.
    /// </summary>
    private String GetKIDS()
    {
        int[] kids = null;
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                kids = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(
                    GlobalProperties.cSiteID, ShowInactive);
                break;
            case GlobalProperties.PageModes.Group:
                kids = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(
                    GlobalProperties.cGroupID, ShowInactive);
                break;
            case GlobalProperties.PageModes.Project:
                kids = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(
                    GlobalProperties.cProjectID, ShowInactive);
                break;
            case GlobalProperties.PageModes.Kiosk:
                kids = new int[] { GlobalProperties.cSelectedKioskID };
                break;
        }

        // A null or empty list, or an unrecognised mode, becomes the single id 0, so the query
        // always receives at least one id.
        if (kids == null || kids.Length < 1)
        {
            kids = new int[] { 0 };
        }

        // The id array is turned into the string form that the PageStatsChartReport methods take
        // as their kiosk argument.
        return serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(kids);
    }

    /// <summary>
    /// Only toggles the date inputs and labels; the chart for the new mode is drawn by Page_Load.
    /// The visibility set here persists across later postbacks through view state.
    /// </summary>
    protected void rblReportType_SelectedIndexChanged(object sender, EventArgs e)
    {

        switch (ReportMode)
        {
            case ReportModes.PageHitsPerDay:
                dpEndDate.Visible = true;
                lblEndDate.Visible = true;
                lblStartDate.Text = "Start Date:";
                pnlCompareDates.Visible = false;
                break;

            case ReportModes.PageHitsPerHour:
                dpEndDate.Visible = false;
                lblEndDate.Visible = false;
                lblStartDate.Text = "Selected Date:";
                pnlCompareDates.Visible = false;
                break;

            case ReportModes.PageHitsPerHourCompare:
                // Hour modes hide both end dates because the hourly queries take only a start
                // date.
                dpEndDate.Visible = false;
                lblEndDate.Visible = false;
                lblStartDate.Text = "Selected Date:";
                pnlCompareDates.Visible = true;
                dpEndDate2.Visible = false;
                lblEndDate2.Visible = false;
                lblStartDate2.Text = "Selected Date:";
                break;

            case ReportModes.PageHitsPerDayCompare:
                dpEndDate.Visible = true;
                lblEndDate.Visible = true;
                lblStartDate.Text = "Start Date:";
                pnlCompareDates.Visible = true;
                dpEndDate2.Visible = true;
                lblEndDate2.Visible = true;
                lblStartDate2.Text = "Start Date:";
                break;

        }

    }

    protected void ddlTimestampType_SelectedIndexChanged(object sender, EventArgs e)
    {
        GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)(Convert.ToInt32(ddlTimestampType.SelectedValue));
    }

    /// <summary>
    /// Returns to the management page for the current mode; Response.Redirect ends the response,
    /// and an unrecognised mode leaves the user on this page.
    /// </summary>
    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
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
