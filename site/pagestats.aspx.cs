/*
 * Shows a page-usage statistics report for the current kiosk, project, site or group, chosen by
 * GlobalProperties.cPageMode. On the first request Page_Load sets the header text and return link
 * for that mode, sets the date range to the last seven days, fills the category and mode lists and
 * binds the report. GetReportDT turns the current filter controls into a call to the matching
 * PageStatsReport method. BindReport shows the resulting table in the grid, and btnGetCSV_Click
 * sends the same table as a CSV download. The ShowInactive flag lives in view state and is brought
 * back in line with the global setting before each render.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

public class pagestats : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ctrl_headertextpanel htp;
    protected LinkButton lb_returntokioskmenu;
    protected LinkButton lb_returntoprojmenu;
    protected LinkButton lb_returntogrpmenu;
    protected LinkButton lb_returntositemenu;
    protected Label lblStartDate;
    protected includes_CtrlDatePicker dpStartDate;
    protected Label lblEndDate;
    protected includes_CtrlDatePicker dpEndDate;
    protected Label LabelTSType;
    protected DropDownList ddlTimestampType;
    protected Label lblCategory;
    protected DropDownList ddlCategory;
    protected Label lblMode;
    protected DropDownList ddlMode;
    protected Addons_DeviceManager_kbutton btnViewReport;
    protected Addons_DeviceManager_kbutton btnGetCSV;
    protected GridView gvPageStats;
    protected Label lblNoData;

    /// <summary>
    /// Kept in view state so it survives postbacks. The getter reseeds it from
    /// GlobalProperties.ShowInactiveProjSite when the entry is missing or is not a bool, so the
    /// cast below cannot fail.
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

    protected override void OnPreRender(EventArgs e)
    {
        // If the global setting changed during this request, the copy saved into view state is
        // updated so the next postback's report uses it.
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
        {
            ShowInactive = GlobalProperties.ShowInactiveProjSite;
        }
        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included. The master page must contain a Panel with ID
        // rightheader.
        Panel rightHeader = (Panel)Master.FindControl("rightheader");
        rightHeader.CssClass = "rightheader_pageusage";
        // Only the first request initialises the controls, because postbacks restore the user's
        // choices from view state and rebinding here would reset them.
        if (!IsPostBack)
        {
            // The preselected entry comes from KioskTimezoneTypeDDLDefault, which
            // btnViewReport_Click updates, so the user's last choice is offered again.
            GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType, serverlib.Reports.KioskTimezoneType.KioskLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    lb_returntokioskmenu.Visible = true;
                    htp.Text = GlobalProperties.GetKioskHeaderString();
                    break;
                case GlobalProperties.PageModes.Project:
                    lb_returntoprojmenu.Visible = true;
                    // The name is HTML-encoded because htp.Text also carries markup, so a name
                    // cannot inject tags.
                    htp.Text = "<b>Project: </b>" + Server.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                    break;
                case GlobalProperties.PageModes.Site:
                    lb_returntositemenu.Visible = true;
                    htp.Text = "<b>Site: </b>" + Server.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                    break;
                case GlobalProperties.PageModes.Group:
                    // Only group mode switches the master page's left navigation, which requires
                    // the master to be a lornetix.
                    lornetix master = (lornetix)Master;
                    master.SwitchleftNav_group();
                    lb_returntogrpmenu.Visible = true;
                    htp.Text = "<b>Group: </b>" + Server.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                    break;
            }
            // For example, if now is 10:00 on the 15th, the range runs from 10:00 on the 8th to
            // 10:00 on the 15th.
            dpStartDate.Value = DateTime.Now.AddDays(-7d);
            dpEndDate.Value = DateTime.Now;
            BindCategoryList();
            BindModeList();
            BindReport();
        }
    }

    private void BindCategoryList()
    {
        ddlCategory.Items.Clear();
        serverlib.Statistics.Categories.CategorySummary[] categories = serverlib.Statistics.Categories.SiteCategory.GetCategoriesForSite(GlobalProperties.cSiteID);
        ddlCategory.DataValueField = "CategoryID";
        ddlCategory.DataTextField = "CategoryName";
        ddlCategory.DataSource = categories;
        ddlCategory.DataBind();
        // The placeholder with an empty value sits at index 0 and is selected by default, so the
        // report starts unfiltered by category.
        ddlCategory.Items.Insert(0, new ListItem("[All Categories]", string.Empty));
        ddlCategory.SelectedIndex = 0;
    }

    private void BindModeList()
    {
        ddlMode.Items.Clear();
        Type modeType = typeof(serverlib.Reports.PageStats.PageStatsReportMode);
        foreach (object mode in Enum.GetValues(modeType))
        {
            int modeValue = Convert.ToInt32(mode);
            // Each item's text is the enum member name and its value is the underlying integer as
            // a string, which GetReportDT parses back with Enum.Parse.
            ddlMode.Items.Add(new ListItem(Enum.GetName(modeType, mode), modeValue.ToString()));
        }
        ddlMode.SelectedIndex = 0;
    }

    private DataTable GetReportDT()
    {
        DataTable report = null;
        // When the selected value is numeric, the report receives the category's display name
        // rather than its ID; otherwise it receives the raw selected value.
        string category = CS_Utility_Lib.Utils.IsNumeric(ddlCategory.SelectedValue) ? ddlCategory.SelectedItem.Text : ddlCategory.SelectedValue;
        serverlib.Reports.PageStats.PageStatsReportMode mode = (serverlib.Reports.PageStats.PageStatsReportMode)Enum.Parse(typeof(serverlib.Reports.PageStats.PageStatsReportMode), ddlMode.SelectedValue);
        DateTime startDate = dpStartDate.Value;
        DateTime endDate = dpEndDate.Value;
        // The timestamp list holds integer KioskTimezoneType values, so the selection is converted
        // back to the enum.
        serverlib.Reports.KioskTimezoneType timezoneType = (serverlib.Reports.KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);
        // Kiosk mode uses the selected kiosk and takes no ShowInactive argument. Any mode not
        // listed leaves the report null.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                report = serverlib.Reports.PageStats.PageStatsReport.GetSitePageStatsReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, startDate, endDate, mode, category, ShowInactive, timezoneType);
                break;
            case GlobalProperties.PageModes.Group:
                report = serverlib.Reports.PageStats.PageStatsReport.GetGroupPageStatsReport(GlobalProperties.cUsertoken, GlobalProperties.cGroupID, startDate, endDate, mode, category, ShowInactive, timezoneType);
                break;
            case GlobalProperties.PageModes.Project:
                report = serverlib.Reports.PageStats.PageStatsReport.GetProjectPageStatsReport(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, startDate, endDate, mode, category, ShowInactive, timezoneType);
                break;
            case GlobalProperties.PageModes.Kiosk:
                report = serverlib.Reports.PageStats.PageStatsReport.GetKioskPageStatsReport(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, startDate, endDate, mode, category, timezoneType);
                break;
        }
        return report;
    }

    private void BindReport()
    {
        DataTable report = GetReportDT();
        // A null table and an empty table are handled the same way: the grid is hidden and the
        // no-data label is shown.
        if (report != null && report.Rows.Count > 0)
        {
            gvPageStats.DataSource = report;
            gvPageStats.DataBind();
            gvPageStats.Visible = true;
            lblNoData.Visible = false;
            return;
        }
        gvPageStats.Visible = false;
        lblNoData.Visible = true;
    }

    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        // Discards any buffered page output and marks the response as a file attachment, so the
        // browser saves or opens PageStats.csv instead of rendering a page.
        Response.Clear();
        Response.Buffer = true;
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=PageStats.csv");
        Response.Charset = "";
        string csv = string.Empty;
        DataTable report = GetReportDT();
        // If no report comes back, an empty file is still sent.
        if (report != null)
        {
            csv = CS_Utility_Lib.Database.Utils.DatatableToCSV(report, true);
        }
        Response.Output.Write(csv);
        // Ends the request so no page markup is appended after the CSV text.
        Response.End();
    }

    protected void gvPageStats_DataBound(object sender, EventArgs e)
    {
        // This guard avoids indexing row -1 when the grid has no rows.
        if (gvPageStats.Rows.Count < 1)
        {
            return;
        }
        // Only the final grid row gets the highlight style.
        gvPageStats.Rows[gvPageStats.Rows.Count - 1].CssClass = "GridRowStyleHighlite";
    }

    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        // All four return links share this handler, and each mode leads back to its own management
        // page. Any other mode does nothing.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                Response.Redirect("~/kioskmgmt.aspx");
                return;
            case GlobalProperties.PageModes.Project:
                Response.Redirect("~/projectmgmt.aspx");
                return;
            case GlobalProperties.PageModes.Site:
                Response.Redirect("~/sitemgmt.aspx");
                return;
            case GlobalProperties.PageModes.Group:
                Response.Redirect("~/groupview.aspx");
                return;
            default:
                return;
        }
    }

    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        // Stores the chosen timestamp type as the default before rebinding, so the next first load
        // of this page preselects it.
        GlobalProperties.KioskTimezoneTypeDDLDefault = (serverlib.Reports.KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);
        BindReport();
    }
}
