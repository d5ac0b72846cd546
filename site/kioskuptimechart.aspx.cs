/*
 * Runs a kiosk uptime report for the current site, group, project or kiosk scope and draws each
 * returned DataTable as a line series on Chart1. On the first load, Page_Load fills the controls
 * with defaults and with choices saved per user. Run Report calls RunReport, which fetches a
 * DataSet, keeps it in ViewState, builds the chart and saves the user's choices back. A chart
 * postback carrying a series' legend value (its table index) makes Chart1_Click send that table as
 * a CSV download. When debugging is enabled, rptData also shows the raw tables.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CS_Utility_Lib.Database;
using serverlib.Sites;
using serverlib.Projects;
using serverlib.Groups;
using serverlib.Kiosks;
using serverlib.Reports.KioskUptimeChart;

public partial class KioskUptimeChart : System.Web.UI.Page
{
    #region Properties

    /// <summary>
    /// Kept in ViewState so the DataSet survives later postbacks; Chart1_Click reads it after
    /// RunReport has set it. It is null before any report has run, because the "as" cast yields
    /// null for a missing entry.
    /// </summary>
    private DataSet cReportData
    {
        get
        {
            return ViewState["KioskUptimeChart_cReportData"] as DataSet;
        }
        set
        {
            ViewState["KioskUptimeChart_cReportData"] = value;
        }
    }

    /// <summary>
    /// Put in front of the chart title text in RunReport.
    /// </summary>
    private const string TITLEOFFSETSPACE = "  ";

    /// <summary>
    /// Stored in the user token under a key that holds the picker's page mode and container id, so
    /// each scope remembers its own kiosk selection. With no stored value, the getter returns an
    /// empty array.
    /// </summary>
    private int[] lastSelectedKiosks
    {
        get
        {
            // Get the usertoken key
            string strKey = string.Format("KioskUptimeChart_lastSelectedKiosks_{0}_{1}", (int)kpSelectedKiosks.cPageMode, kpSelectedKiosks.cContainerId);

            // Get the usertoken value
            string strValue = GlobalProperties.cUsertoken[strKey];

            // zero if no value
            if (String.IsNullOrEmpty(strValue))
                return (new int[0]);

            // convert value to integer array
            string[] myStr;
            int[] myInt;

            // The stored text is split on commas, for example "3,17" gives { 3, 17 }. int.Parse
            // throws on any entry that is not an integer.
            myStr = strValue.Split(new char[] { ',' });
            myInt = new int[myStr.Length];

            for (int i = 0; i < myStr.Length; i++)
                myInt[i] = int.Parse(myStr[i]);

            // return it
            return myInt;
        }
        // Writes the value the getter parses back, using the same per-scope key.
        set
        {
            // Get the usertoken key
            string strKey = string.Format("KioskUptimeChart_lastSelectedKiosks_{0}_{1}", (int)kpSelectedKiosks.cPageMode, kpSelectedKiosks.cContainerId);

            // Set the value
            GlobalProperties.cUsertoken[strKey] = serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(value);
        }
    }

    /// <summary>
    /// Index into ddlReportMode, saved per scope like lastSelectedKiosks.
    /// </summary>
    private int lastReportMode
    {
        get
        {
            // Get the usertoken key
            string strKey = string.Format("KioskUptimeChart_lastReportMode_{0}_{1}", (int)kpSelectedKiosks.cPageMode, kpSelectedKiosks.cContainerId);

            // Get the usertoken value
            string strValue = GlobalProperties.cUsertoken[strKey];

            // empty if no value
            if (String.IsNullOrEmpty(strValue))
                return (0);

            // try to convert to integer
            int retval;

            // A missing, non-numeric or out-of-range value gives 0. For example, a stored "5" with
            // three items in the list fails the range check and gives the first item.
            if (!int.TryParse(strValue, out retval))
                return (0);

            // ensure retval is in the proper range
            if (retval < 0 || retval > (ddlReportMode.Items.Count - 1))
                return (0);

            // return it
            return retval;
        }
        set
        {
            // Get the usertoken key
            string strKey = string.Format("KioskUptimeChart_lastReportMode_{0}_{1}", (int)kpSelectedKiosks.cPageMode, kpSelectedKiosks.cContainerId);

            // Set the value
            GlobalProperties.cUsertoken[strKey] = value.ToString();
        }
    }

    /// <summary>
    /// Value of an item in ddlTimeMode. The getter only returns a value that exists in the list, so
    /// assigning it to SelectedValue in Page_Load cannot point at an item that is not there.
    /// </summary>
    private string lastTimeMode
    {
        get
        {
            // Get the usertoken key
            string strKey = string.Format("KioskUptimeChart_lastTimeMode_{0}_{1}", (int)kpSelectedKiosks.cPageMode, kpSelectedKiosks.cContainerId);

            // Get the usertoken value
            string strValue = GlobalProperties.cUsertoken[strKey];

            // blank if no value
            if (String.IsNullOrEmpty(strValue))
                return (ddlTimeMode.Items[0].Value);

            // chcek it's a legitimate value
            ListItem li = ddlTimeMode.Items.FindByValue(strValue);

            // An unknown stored value falls back to the first item's value, as a missing value
            // does.
            if (li == null)
                return (ddlTimeMode.Items[0].Value);

            // return it
            return li.Value;
        }
        set
        {
            // Get the usertoken key
            string strKey = string.Format("KioskUptimeChart_lastTimeMode_{0}_{1}", (int)kpSelectedKiosks.cPageMode, kpSelectedKiosks.cContainerId);

            // Set the value
            GlobalProperties.cUsertoken[strKey] = value;
        }
    }

    #endregion

    // INIT

    protected void Page_Load(object sender, EventArgs e)
    {
        // Nav
        var div = (Panel)Master.FindControl("rightheader");

        // Gives the master page's header panel a page-specific style and hides the left navigation
        // on every request.
        div.CssClass = "rightheader_kioskuptimechart";
        Master.LeftNavHidden = true;

        // PAGE CONFIG
        if (!IsPostBack)
        {
            // Set Default Values
            dpStartDate.Value = DateTime.Today.AddDays(-7);
            // Together with the line above, this sets the default range to the seven days ending
            // today.
            dpEndDate.Value = DateTime.Today;

            // The getters check against the dropdown items, so these assignments need the lists
            // filled before they run.
            ddlReportMode.SelectedIndex = lastReportMode;
            ddlTimeMode.SelectedValue = lastTimeMode;
            // Restores the kiosks picked on the last run in this scope, or none.
            kpSelectedKiosks.SelectedIds = lastSelectedKiosks;

            // Header Text
            switch (GlobalProperties.cPageMode)
            {
                // The header names the current scope. A page mode not listed here leaves the
                // header text unset.
                case GlobalProperties.PageModes.Site:
                    htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID, GlobalProperties.cDBConn));
                    break;

                case GlobalProperties.PageModes.Group:
                    htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID, GlobalProperties.cDBConn));
                    break;

                case GlobalProperties.PageModes.Project:
                    htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID, GlobalProperties.cDBConn));
                    break;

                case GlobalProperties.PageModes.Kiosk:
                    htp.Text = "<b>Kiosk: </b>" + serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID, GlobalProperties.cDBConn);
                    break;
            }
        }

        // GENERAL BUTTONS
        string sScript = string.Format("$('#{0}').click(function() {{ " +  
                                       "var mycountofstuff = CtrlKioskPickerGetSelectedCount('#{1}'); " + 
                                       "if (mycountofstuff > 0) return true; " +
                                       "alert('You must select at least one kiosk to run this report.'); return false; " + 
                                       "}});", 
                                       btnRunReport.GetInnerButtonClientId(), 
                                       kpSelectedKiosks.ClientID);
        // Registered on every request, postbacks included, so the check stays bound. It stops the
        // Run Report submit on the client when the picker reports zero selected kiosks.
        ClientScript.RegisterStartupScript(typeof(string), "KioskUptimeChart_InitScript", sScript, true);
    }

    /// <summary>
    /// Handler for Run Report. It builds the chart and, only when debugging is enabled, binds each
    /// report table to rptData.
    /// </summary>
    protected void btnRunReport_Click(object sender, EventArgs e)
    {
        RunReport();

        if (HttpContext.Current.IsDebuggingEnabled)
        {
            // Passes the DataSet's table collection, so each repeater item is one DataTable, as
            // rptData_ItemDataBound expects.
            rptData.DataSource = cReportData.Tables;
            rptData.DataBind();
            rptData.Visible = true;
        }
    }

    /// <summary>
    /// Fetches the report for the current page mode and draws one series per returned table. The
    /// report mode is cast from the dropdown's index, so the item order must match ReportMode. The
    /// time mode's value is parsed as an integer KioskTimezoneType.
    /// </summary>
    private void RunReport()
    {
        // setup report data
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                cReportData = serverlib.Reports.KioskUptimeChart.KioskUptimeChart.RunSiteReport(GlobalProperties.cUsertoken, 
                                                                                                GlobalProperties.cSiteID, 
                                                                                                kpSelectedKiosks.SelectedIds, 
                                                                                                dpStartDate.Value, 
                                                                                                dpEndDate.Value, 
                                                                                                (ReportMode)this.ddlReportMode.SelectedIndex, 
                                                                                                (serverlib.Reports.KioskTimezoneType)int.Parse(this.ddlTimeMode.SelectedValue), 
                                                                                                GlobalProperties.cDBConn);
                // Site, group and project modes also pass the picker's selected kiosk ids.
                break;

            case GlobalProperties.PageModes.Group:
                cReportData = serverlib.Reports.KioskUptimeChart.KioskUptimeChart.RunGroupReport(GlobalProperties.cUsertoken, 
                                                                                                 GlobalProperties.cGroupID, 
                                                                                                 kpSelectedKiosks.SelectedIds, 
                                                                                                 dpStartDate.Value, 
                                                                                                 dpEndDate.Value, 
                                                                                                 (ReportMode)this.ddlReportMode.SelectedIndex, 
                                                                                                 (serverlib.Reports.KioskTimezoneType)int.Parse(this.ddlTimeMode.SelectedValue), 
                                                                                                 GlobalProperties.cDBConn);
                break;

            case GlobalProperties.PageModes.Project:
                cReportData = serverlib.Reports.KioskUptimeChart.KioskUptimeChart.RunProjectReport(GlobalProperties.cUsertoken, 
                                                                                                   GlobalProperties.cProjectID, 
                                                                                                   kpSelectedKiosks.SelectedIds, 
                                                                                                   dpStartDate.Value, 
                                                                                                   dpEndDate.Value, 
                                                                                                   (ReportMode)this.ddlReportMode.SelectedIndex, 
                                                                                                   (serverlib.Reports.KioskTimezoneType)int.Parse(this.ddlTimeMode.SelectedValue), 
                                                                                                   GlobalProperties.cDBConn);
                break;

            case GlobalProperties.PageModes.Kiosk:
                // Kiosk mode reports on cKioskID alone and does not pass the picker selection.
                cReportData = serverlib.Reports.KioskUptimeChart.KioskUptimeChart.RunKioskReport(GlobalProperties.cUsertoken, 
                                                                                                 GlobalProperties.cKioskID, 
                                                                                                 dpStartDate.Value, 
                                                                                                 dpEndDate.Value, 
                                                                                                 (ReportMode)this.ddlReportMode.SelectedIndex, 
                                                                                                 (serverlib.Reports.KioskTimezoneType)int.Parse(this.ddlTimeMode.SelectedValue), 
                                                                                                 GlobalProperties.cDBConn);
                break;

            default:
                // An unknown mode throws before cReportData, the chart or the saved choices
                // change.
                throw new Exception("Unknown page mode.");
        }

        // Name of the column in each table that supplies the X values. A ReportMode other than the
        // three below leaves it null.
        string xaxisfield = null;

        switch ((ReportMode)ddlReportMode.SelectedIndex)
        {
            case ReportMode.Daily:
                xaxisfield = "day";
                break;

            case ReportMode.Weekly:
                xaxisfield = "week";
                break;

            case ReportMode.Monthly:
                xaxisfield = "month";
                break;
        }

        // update the chart
        this.Chart1.Visible = true;
        // Removes the series from any earlier run before the new ones are added.
        this.Chart1.Series.Clear();

        foreach (DataTable dt in cReportData.Tables)
        {
           // One series per table, named after the table, which also serves as the legend text.
           Series s = this.Chart1.Series.Add(dt.TableName);

            s.ChartType = SeriesChartType.Line;
            s.BorderWidth = 2;
            s.MarkerSize = 6;
            s.Legend = "Legend1";
            s.LegendText = dt.TableName;
            // The table's position in the DataSet goes back in a legend postback. For example, the
            // third table posts "2", which Chart1_Click uses to find that table.
            s.LegendPostBackValue = cReportData.Tables.IndexOf(dt).ToString();
            s.MarkerStyle = MarkerStyle.Circle;
            // X comes from xaxisfield and Y from uptime_percent. Each point also gets custom
            // properties: Tooltip2 holds the X value, and Tooltip1 holds the uptime with a literal
            // percent sign, for example 97.5 gives "97.5%".
            s.Points.DataBind(dt.DefaultView, xaxisfield, "uptime_percent", "Tooltip2=" + xaxisfield + ",Tooltip1=uptime_percent{##0.##\\%}");

            foreach (DataPoint p in s.Points)
            {
                // Joins the two custom properties into the hover text, in the form "X value,
                // uptime%".
                p.ToolTip = p.GetCustomProperty("Tooltip2") + ", " + p.GetCustomProperty("Tooltip1");
            }
        }

        // update graph and titles
        Chart1.ChartAreas["ChartArea1"].AxisY.Title = "Percent Uptime";
        Chart1.Titles["Title1"].Text = string.Format("{0}Total Kiosk Uptime(%) - {1} to {2}", TITLEOFFSETSPACE, dpStartDate.Value.ToShortDateString(), dpEndDate.Value.ToShortDateString());

        // save config
        lastReportMode = ddlReportMode.SelectedIndex;
        // These saves run only after the report and the chart have succeeded, so an exception
        // earlier keeps the stored choices unchanged.
        lastTimeMode = ddlTimeMode.SelectedValue;
        lastSelectedKiosks = kpSelectedKiosks.SelectedIds;
    }

    /// <summary>
    /// Fills each repeater item with one report table and skips header, footer and separator items.
    /// </summary>
    protected void rptData_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType != ListItemType.Item && e.Item.ItemType != ListItemType.AlternatingItem)
            return;

        // get the data item and controls
        GridView gvData = e.Item.FindControl("gvData") as GridView;
        // Both controls must exist in the item template and the data item must be a DataTable;
        // otherwise the lines below throw.
        Label lblData = e.Item.FindControl("lblData") as Label;
        DataTable dtData = e.Item.DataItem as DataTable;

        // update the grid
        gvData.DataSource = dtData;
        // Shows every row and column of the table in the item's grid.
        gvData.DataBind();

        // update the label
        lblData.Text = dtData.TableName;
    }

    /// <summary>
    /// Sends the table that matches a chart postback as a CSV attachment.
    /// </summary>
    protected void Chart1_Click(object sender, ImageMapEventArgs e)
    {
        if (String.IsNullOrEmpty(e.PostBackValue))
            return;

        int index;

        if (!int.TryParse(e.PostBackValue, out index))
            return;

        // Ignores an index outside the stored tables, or a click before any report has run. For
        // example, with 2 tables only "0" and "1" pass.
        if (cReportData == null || index < 0 || index >= cReportData.Tables.Count)
            return;

        // get the selected table and write the download
        DataTable table = cReportData.Tables[index];

        Response.Clear();
        Response.Buffer = true;
        Response.ContentType = "application/vnd.ms-excel";
        // The file name uses the table's kiosk_id extended property. If that property is absent,
        // the name becomes KioskUptime_.csv.
        Response.AddHeader("Content-Disposition", "attachment;filename=\"KioskUptime_" + table.ExtendedProperties["kiosk_id"] + ".csv\"");
        Response.Charset = "";

        string data = CS_Utility_Lib.Database.Utils.DatatableToCSV(table, true);

        // emit the data
        Response.Output.Write(data);
        // Ends the response so that the page's own markup is not written after the CSV.
        Response.End();
    }
}
