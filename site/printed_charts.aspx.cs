/*
 * Draws a page-prints chart on one chart control, with four reports chosen from a radio list:
 * counts per day over a date range, counts per hour for one date, or either of these set beside a
 * second range or date. Page_Load runs on every request. On first load it fills the timezone list,
 * the header for the current page mode and the default dates. On every request it then clamps the
 * end dates, runs the selected report and applies a custom palette. Each report method fetches
 * rows through PagePrintedChartReport for the kiosk ID string from GetKIDS, copies them into a new
 * DataTable shaped for the chart and binds it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.WebUI.UltraWebChart;
using serverlib;
using serverlib.Database;
using serverlib.Reports;
using serverlib.Reports.PagesPrinted;

public partial class pagesprinted_charts : System.Web.UI.Page
{
    /// <summary>
    /// The numeric values are read back from rblReportType's selected value strings, so they must
    /// match the item values of that list.
    /// </summary>
    private enum ReportModes
    {
        PagePrintsPerDay = 0x0,
        PagePrintsPerHour = 0x1,
        PagePrintsPerDayCompare = 0x2,
        PagePrintsPerHourCompare = 0x3
    }

    private ReportModes ReportMode
    {
        get
        {
            // Any integer outside 0–3 casts to an enum value that no switch in this page handles,
            // so no report is bound. If no item is selected, SelectedValue is an empty string and
            // Convert.ToInt32 throws.
            return (ReportModes)Convert.ToInt32(this.rblReportType.SelectedValue);
        }
        set
        {
            // Selects the item whose value is the enum's integer as text; for example,
            // PagePrintsPerHourCompare selects the item with value "3".
            this.rblReportType.Items.FindByValue(((int)value).ToString()).Selected = true;
        }
    }

    // Track inactive 'state' here so we know when we should update report
    private bool ShowInactive
    {
        // Falls back to the global setting when the ViewState entry is missing or is not a bool.
        // It writes that value back, so later reads in the same request see the stored value.
        get
        {
            // If not set, initialize it to the global property
            if ((ViewState["ShowInactive"] == null) || (ViewState["ShowInactive"].GetType() != typeof(bool)))
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;

            return (bool)ViewState["ShowInactive"];
        }
        set
        {
            ViewState["ShowInactive"] = value;
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        // OnPreRender runs after Page_Load, and GetKIDS has already read ShowInactive by then. A
        // changed global setting therefore reaches the kiosk lists only from the next postback on.
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
            ShowInactive = GlobalProperties.ShowInactiveProjSite;

        base.OnPreRender(e);
    } // protected override void OnPreRender(EventArgs e)

    protected void Page_Load(object sender, EventArgs e)
    {
        // Restyles the master page's header panel for this chart page on every request, postbacks
        // included.
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_pageprintedchart";

        if (!IsPostBack)
        {
            // Offers only kiosk local and server local time, with the session default preselected.
            // Filling the list only on first load keeps the user's choice across postbacks.
            GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType, KioskTimezoneType.KioskLocalTime | KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);
            // Kiosk mode uses the kiosk header string. The other modes show the HTML-encoded name
            // and a kiosk count fetched with false where GetKIDS passes ShowInactive. The header
            // is hidden when the name lookup returns null.
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    this.lb_returntokioskmenu.Visible = true;
                    this.htp1.Text = GlobalProperties.GetKioskHeaderString();
                    break;
                case GlobalProperties.PageModes.Project:
                    this.lb_returntoprojmenu.Visible = true;
                    string projName = serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID);
                    if (projName != null)
                    {
                        this.htp1.Visible = true;
                        htp1.Text = "<p>Project: " + Server.HtmlEncode(projName) + "</p>" +
                                    "<p>Active Kiosks: " + serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(GlobalProperties.cProjectID, false).Length + "</p>";
                    }
                    else
                    {
                        this.htp1.Visible = false;
                    }
                    break;
                case GlobalProperties.PageModes.Site:
                    this.lb_returntositemenu.Visible = true;
                    string siteName = serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID);
                    if (siteName != null)
                    {
                        this.htp1.Visible = true;
                        htp1.Text = "<p>Site: " + Server.HtmlEncode(siteName) + "</p>" +
                                    "<p>Active Kiosks: " + serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(GlobalProperties.cSiteID, false).Length + "</p>";
                    }
                    else
                    {
                        this.htp1.Visible = false;
                    }
                    break;
                case GlobalProperties.PageModes.Group:
                    // Group mode also switches the master page's left navigation before building
                    // the header.
                    lornetix myMaster = (lornetix)this.Master;
                    myMaster.SwitchleftNav_group();

                    this.lb_returntogrpmenu.Visible = true;
                    string grpName = serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID);
                    if (grpName != null)
                    {
                        this.htp1.Visible = true;
                        htp1.Text = "<p>Group: " + Server.HtmlEncode(grpName) + "</p>" +
                                    "<p>Active Kiosks: " + serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GlobalProperties.cGroupID, false).Length + "</p>";
                    }
                    else
                    {
                        this.htp1.Visible = false;
                    }
                    break;
            }
            // Defaults to the last seven days and the seven days before them: the first range runs
            // from today−7 to today, the second from today−14 to today−7, so both include the day
            // seven days ago.
            dpStartDate.Value = DateTime.Today.AddDays(-7);
            dpEndDate.Value = DateTime.Today;
            dpStartDate2.Value = DateTime.Today.AddDays(-14);
            dpEndDate2.Value = DateTime.Today.AddDays(-7);
        }

        // Runs on every request: a start after its end pulls the end up to the start, which gives
        // a one-day range rather than an inverted one.
        if (dpStartDate.Value > dpEndDate.Value)
            dpEndDate.Value = dpStartDate.Value;

        if (dpStartDate2.Value > dpEndDate2.Value)
            dpEndDate2.Value = dpStartDate2.Value;

		// Runs on every request, the first included, so a chart shows without a postback.
		// rblReportType_SelectedIndexChanged fires after Page_Load, so the report is already built
		// from the newly selected mode and that handler only adjusts the date inputs.
		switch (ReportMode)
        {
            case ReportModes.PagePrintsPerDay:
                RunByDayReport();
                break;

            case ReportModes.PagePrintsPerHour:
                RunByHourReport();
                break;

            case ReportModes.PagePrintsPerHourCompare:
                RunByHourCompReport();
                break;

            case ReportModes.PagePrintsPerDayCompare:
                RunByDayCompReport();
                break;
        }

        // Applied after binding on every request; the chart uses a custom linear colour model with
        // these four colours as its palette.
        this.ucDayChart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
        ColorAppearance colorApp = this.ucDayChart.ColorModel;
        Color[] pColor = new Color[4];
        pColor[0] = System.Drawing.ColorTranslator.FromHtml("#2c5a5a");
        pColor[1] = System.Drawing.ColorTranslator.FromHtml("#d11b1b");
        pColor[2] = System.Drawing.ColorTranslator.FromHtml("#3c3c3c");
        pColor[3] = System.Drawing.ColorTranslator.FromHtml("#5b8c8c");

        colorApp.CustomPalette = pColor;
    } // protected void Page_Load(object sender, EventArgs e) 

    /// <summary>
    /// The count is copied unchanged, while page_day is cast to DateTime and turned into a short
    /// date string, so the X axis shows one text label per returned row.
    /// </summary>
    private void RunByDayReport()
    {
        DataTable data = PagePrintedChartReport.GetPagesPrintedChartByDayDT(
            dpStartDate.Value, dpEndDate.Value, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue), GetKIDS());

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Days;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        // The new table keeps only two columns, count first and then the label, in the layout the
        // chart binds to.
        DataTable resultTable = new DataTable(data.TableName);
        resultTable.Columns.Add("prnt_cnt", typeof(Int32));
        resultTable.Columns.Add("page_day", typeof(string));
        foreach (DataRow row in data.Rows)
        {
            DataRow newRow = resultTable.NewRow();
            newRow["prnt_cnt"] = row["prnt_cnt"];
            newRow["page_day"] = ((DateTime)row["page_day"]).ToShortDateString();
            resultTable.Rows.Add(newRow);
        }
        ucDayChart.Data.DataSource = resultTable;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Page Prints Per Day";
        ucDayChart.Legend.Visible = false;
    } // private void RunByDayReport()

    /// <summary>
    /// Both ranges use the same timezone choice and kiosk list. Rows are matched by position, not
    /// by date, so each row is labelled "Day 1", "Day 2" and so on.
    /// </summary>
    private void RunByDayCompReport()
    {
        DataTable data1 = PagePrintedChartReport.GetPagesPrintedChartByDayDT(
            dpStartDate.Value, dpEndDate.Value, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue), GetKIDS());
        DataTable data2 = PagePrintedChartReport.GetPagesPrintedChartByDayDT(
            dpStartDate2.Value, dpEndDate2.Value, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue), GetKIDS());

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Days;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        ucDayChart.Axis.X2.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X2.TickmarkIntervalType = AxisIntervalType.Days;
        ucDayChart.Axis.X2.TickmarkInterval = 1;



        DataTable resultTable = new DataTable(data1.TableName);

        // Column names become the legend entries. If both ranges print alike, the second gets "
        // (2)", because DataTable column names must be unique and a duplicate Columns.Add would
        // throw.
        string sName = dpStartDate.Value.ToShortDateString() + " - " + dpEndDate.Value.ToShortDateString();
        string sName2 = dpStartDate2.Value.ToShortDateString() + " - " + dpEndDate2.Value.ToShortDateString();
        if (sName == sName2) sName2 += " (2)";

        resultTable.Columns.Add(sName, typeof(Int32));
        // Both count columns default to 0 so a shorter range pads with zeros. For example, with 5
        // rows in data1 and 8 in data2, rows 6–8 show 0 for the first range.
        resultTable.Columns[sName].DefaultValue = 0;
        resultTable.Columns.Add(sName2, typeof(Int32));
        resultTable.Columns[sName2].DefaultValue = 0;
        resultTable.Columns.Add("page_day", typeof(string));

        // The result has as many rows as the longer of the two ranges.
        int newRowCount = data1.Rows.Count > data2.Rows.Count ? data1.Rows.Count : data2.Rows.Count;
        for (int i = 0; i < newRowCount; i++)
        {
            DataRow newRow = resultTable.NewRow();
            // Null or DBNull counts, and positions past a table's end, are skipped and keep the
            // default 0.
            if (i < data1.Rows.Count && data1.Rows[i]["prnt_cnt"] != null && data1.Rows[i]["prnt_cnt"] != System.DBNull.Value)
                newRow[sName] = data1.Rows[i]["prnt_cnt"];
            if (i < data2.Rows.Count && data2.Rows[i]["prnt_cnt"] != null && data2.Rows[i]["prnt_cnt"] != System.DBNull.Value)
                newRow[sName2] = data2.Rows[i]["prnt_cnt"];
            newRow["page_day"] = "Day " + (i + 1).ToString();
            resultTable.Rows.Add(newRow);
        }

        ucDayChart.Data.DataSource = resultTable;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Page Prints Per Day";
        ucDayChart.Legend.Visible = true;
    } // private void RunByDayCompReport()

    /// <summary>
    /// Only the start date is used; page_hour is cast to int and written as its text, so each
    /// returned row becomes one labelled bar.
    /// </summary>
    private void RunByHourReport()
    {
        DataTable data = PagePrintedChartReport.GetPagesPrintedChartByHourDT(
            dpStartDate.Value, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue), GetKIDS());

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Hours;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        DataTable resultTable = new DataTable(data.TableName);

        resultTable.Columns.Add("prnt_cnt", typeof(Int32));
        resultTable.Columns.Add("page_hour", typeof(string));
        foreach (DataRow row in data.Rows)
        {
            DataRow newRow = resultTable.NewRow();
            newRow["prnt_cnt"] = row["prnt_cnt"];
            newRow["page_hour"] = ((int)row["page_hour"]).ToString();
            resultTable.Rows.Add(newRow);
        }
        ucDayChart.Data.DataSource = resultTable;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Page Prints Per Hour";
        ucDayChart.Legend.Visible = false;
    } // private void RunByHourReport()

    /// <summary>
    /// Rows 0–23 of both tables are read by index, so each table must hold at least 24 rows, one
    /// per hour in order, or indexing throws. Unlike the day comparison there is no default of 0,
    /// so DBNull counts are copied as they are.
    /// </summary>
    private void RunByHourCompReport()
    {
        DataTable data1 = PagePrintedChartReport.GetPagesPrintedChartByHourDT(
            dpStartDate.Value, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue), GetKIDS());
        DataTable data2 = PagePrintedChartReport.GetPagesPrintedChartByHourDT(
            dpStartDate2.Value, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue), GetKIDS());

        ucDayChart.Axis.X.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Hours;
        ucDayChart.Axis.X.TickmarkInterval = 1;

        ucDayChart.Axis.X2.TickmarkStyle = AxisTickStyle.Smart;
        ucDayChart.Axis.X2.TickmarkIntervalType = AxisIntervalType.Hours;
        ucDayChart.Axis.X2.TickmarkInterval = 1;

        DataTable resultTable = new DataTable(data1.TableName);

        // The legend names are just the two selected dates, with " (2)" added when they are the
        // same date, for the same uniqueness reason as in the day comparison.
        string sName = dpStartDate.Value.ToShortDateString();
        string sName2 = dpStartDate2.Value.ToShortDateString();
        if (sName == sName2) sName2 += " (2)";

        resultTable.Columns.Add(sName, typeof(Int32));
        resultTable.Columns.Add(sName2, typeof(Int32));
        resultTable.Columns.Add("page_hour", typeof(string));
        for (int i = 0; i < 24; i++)
        {
            DataRow newRow = resultTable.NewRow();
            newRow[sName] = data1.Rows[i]["prnt_cnt"];
            newRow[sName2] = data2.Rows[i]["prnt_cnt"];
            newRow["page_hour"] = i.ToString();
            resultTable.Rows.Add(newRow);
        }
        ucDayChart.Data.DataSource = resultTable;
        ucDayChart.Data.DataBind();

        ucDayChart.TitleTop.Text = "Page Prints Per Hour";
        ucDayChart.Legend.Visible = true;
    } // private void RunByHourCompReport()

    /// <summary>
    /// Builds the kiosk list for the current page mode. Site, group and project modes include
    /// inactive kiosks according to ShowInactive, while kiosk mode uses only the selected kiosk.
    /// </summary>
    private string GetKIDS()
    {
        int[] kids = null;

        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                kids = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(GlobalProperties.cSiteID, ShowInactive);
                break;

            case GlobalProperties.PageModes.Group:
                kids = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GlobalProperties.cGroupID, ShowInactive);
                break;

            case GlobalProperties.PageModes.Project:
                kids = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(GlobalProperties.cProjectID, ShowInactive);
                break;

            case GlobalProperties.PageModes.Kiosk:
                int[] iSingleKioskArr = new int[1];
                iSingleKioskArr[0] = GlobalProperties.cSelectedKioskID;
                kids = iSingleKioskArr;
                break;
        }

        // When the mode matches no case, or the lookup returns null or an empty array, a
        // one-element array is used. new int[1] holds 0, so the report gets a single kiosk ID of 0
        // rather than no list at all.
        if (kids == null || kids.Length < 1)
        {
            int[] noneKioskArr = new int[1];
            kids = noneKioskArr;
        }

        // The ID array is converted by ConvertIntArrayToCS into the string form that every report
        // call passes to PagePrintedChartReport.
        return serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(kids);
    } // private string GetKIDS()

    /// <summary>
    /// Per-hour modes hide the end date and relabel the start as "Selected Date:", while compare
    /// modes also show pnlCompareDates. The non-compare cases leave the second pickers' own
    /// visibility untouched; they are hidden with the panel.
    /// </summary>
    protected void rblReportType_SelectedIndexChanged(object sender, EventArgs e)
    {
        switch (ReportMode)
        {
            case ReportModes.PagePrintsPerDay:
                this.dpEndDate.Visible = true;
                this.lblEndDate.Visible = true;
                this.lblStartDate.Text = "Start Date:";
                this.pnlCompareDates.Visible = false;
                break;

            case ReportModes.PagePrintsPerHour:
                this.dpEndDate.Visible = false;
                this.lblEndDate.Visible = false;
                this.lblStartDate.Text = "Selected Date:";
                this.pnlCompareDates.Visible = false;
                break;

            case ReportModes.PagePrintsPerHourCompare:
                this.dpEndDate.Visible = false;
                this.lblEndDate.Visible = false;
                this.lblStartDate.Text = "Selected Date:";
                this.pnlCompareDates.Visible = true;
                this.dpEndDate2.Visible = false;
                this.lblEndDate2.Visible = false;
                this.lblStartDate2.Text = "Selected Date:";
                break;

            case ReportModes.PagePrintsPerDayCompare:
                this.dpEndDate.Visible = true;
                this.lblEndDate.Visible = true;
                this.lblStartDate.Text = "Start Date:";
                this.pnlCompareDates.Visible = true;
                this.dpEndDate2.Visible = true;
                this.lblEndDate2.Visible = true;
                this.lblStartDate2.Text = "Start Date:";
                break;
        }
    } // protected void rblReportType_SelectedIndexChanged(object sender, EventArgs e)

    /// <summary>
    /// The report for this postback has already read ddlTimestampType directly in Page_Load. The
    /// stored default only matters when Page_Load next fills the list on a first load.
    /// </summary>
    protected void ddlTimestampType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // change the default for the session, will be applied from then on for new session with default value
        GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue);
    }

    /// <summary>
    /// Shared by the return links; each page mode goes back to its own management page.
    /// Response.Redirect ends the response, so the break after it is not reached, and an unmatched
    /// mode simply renders this page again.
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
} // public partial class pagesprinted_charts : System.Web.UI.Page
