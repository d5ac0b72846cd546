/*
 * Code-behind for a session-statistics report page that works in kiosk, project, site or group
 * mode, as chosen by GlobalProperties.cPageMode. Page_Load sets up the header text and an RSS link
 * for the current scope, and on first load it fills the controls and calls BindReport. BindReport
 * gets a SessionStatsReport through GetReportDT, keeps it in Session, and fills the summary labels
 * and, if chosen, the per-kiosk repeater. The repeater's ItemDataBound handler reads that stored
 * report back, so the report must be stored before the repeater binds. The CSV export builds a
 * fresh report from the current control values rather than using the stored one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using serverlib;
using serverlib.Reports;
using serverlib.Reports.SessionStats;

public partial class sessionstats : System.Web.UI.Page
{
    protected string GetStartDateTimeFieldName()
    {
        // The flag that the call sets through ref is thrown away; only the field name for the
        // selected timestamp type is returned.
        bool bReportIsForDevice = false;
        return SessionStatsReport.GetStartFieldNameForKTT((KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue), ref bReportIsForDevice);
    }
    protected string GetEndDateTimeFieldName()
    {
        bool bReportIsForDevice = false;
        return SessionStatsReport.GetEndFieldNameForKTT((KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue), ref bReportIsForDevice);
    }
    protected string GetFullDateString(DateTime dtField, string tz)
    {
        // In ServerLocalTime mode, and whenever no zone name is given, the time is shown in the web
        // server's local zone and the given zone name is ignored.
        if (String.IsNullOrEmpty(tz) || Convert.ToInt32(this.ddlTimestampType.SelectedValue) == (int)KioskTimezoneType.ServerLocalTime)
        {
            // ToLocalTime converts from UTC when the value's Kind is Utc or Unspecified, and
            // leaves a Local value as it is.
            return dtField.ToLocalTime() + " " + TimeZoneInfo.Local.DisplayName;
        }
        // Otherwise the value is printed unchanged, followed by the supplied zone name.
        return dtField + " " + tz;
    }

    private SessionStatsReport CurrentReportData
    {
        get
        {
            // Returns null both when nothing is stored and when the session slot holds an object
            // of another type, so callers get either a report or null, never a bad cast.
            if (Session["sessionstatsreportdata"] == null || Session["sessionstatsreportdata"].GetType() != typeof(SessionStatsReport)) { return null; }
            else { return (SessionStatsReport)Session["sessionstatsreportdata"]; }
        }
        set
        {
            Session["sessionstatsreportdata"] = value;
        }
    }

    private bool ShowInactive
    {
        get
        {
            // A missing or non-bool entry is seeded from the global setting, so the first read on
            // a page sets the ViewState value.
            if (this.ViewState["ShowInactive"] == null || this.ViewState["ShowInactive"].GetType() != typeof(bool))
            {
                this.ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            }

            return (bool)this.ViewState["ShowInactive"];
        }
        set
        {
            this.ViewState["ShowInactive"] = value;
        }
    }
    private bool UserShowDetails
    {
        get
        {
            bool fRetVal;
            // The key is prefixed with the page mode, so kiosk, project, site and group views each
            // keep their own detail preference; a missing or unparsable value reads as false.
            if (!Boolean.TryParse(GlobalProperties.cUsertoken[GlobalProperties.cPageMode.ToString() + "sessionstatsUserShowDetails"], out fRetVal))
            {
                fRetVal = false;
            }
            return fRetVal;
        }
        set { GlobalProperties.cUsertoken[GlobalProperties.cPageMode.ToString() + "sessionstatsUserShowDetails"] = value.ToString(); }
    }

    protected override void OnPreRender(EventArgs e)
    {
        // Runs before ViewState is saved, so the global inactive setting at render time becomes
        // the value GetReportDT reads on the next postback.
        if (this.ShowInactive != GlobalProperties.ShowInactiveProjSite)
        {
            this.ShowInactive = GlobalProperties.ShowInactiveProjSite;
        }
        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        //add the rss link
        HtmlLink rssFeedLink = new HtmlLink();
        rssFeedLink.Attributes["type"] = "application/rss+xml";
        rssFeedLink.Attributes["rel"] = "alternate";
        rssFeedLink.Attributes["title"] = "Session Stats RSS Feed";

        // Kiosk mode is the default: feed mode, request id and header are replaced below for
        // project, site and group modes.
        serverlib.Feeds.FeedMode ddfeedMode = serverlib.Feeds.FeedMode.StatsSession_K;
        int requestid = GlobalProperties.cSelectedKioskID;
        htp.Text = GlobalProperties.GetKioskHeaderString();

        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Project:
                ddfeedMode = serverlib.Feeds.FeedMode.StatsSession_P;
                requestid = GlobalProperties.cProjectID;
                // Names from the database are HTML-encoded before they go into markup.
                htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                break;
            case GlobalProperties.PageModes.Site:
                ddfeedMode = serverlib.Feeds.FeedMode.StatsSession_S;
                requestid = GlobalProperties.cSiteID;
                htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                break;
            case GlobalProperties.PageModes.Group:
                // In group mode the master page must be of type lornetix, or this cast throws.
                lornetix mymaster = (lornetix)Master;
                mymaster.SwitchleftNav_group();
                ddfeedMode = serverlib.Feeds.FeedMode.StatsSession_G;
                requestid = GlobalProperties.cGroupID;
                htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                break;
        }
        // The feed link carries an encrypted token made from the scope id, the current user's id
        // and the feed mode, rather than plain query parameters.
        string mydata = serverlib.Feeds.UtilityFunctions.EncryptFeedData(requestid, GlobalProperties.cUsertoken.UserID, ddfeedMode);
        rssFeedLink.Href = this.ResolveClientUrl("~/rssFeed.aspx?id=" + mydata);

        // The master page must contain a control with id "_HEAD"; otherwise FindControl returns
        // null and this line throws.
        Master.FindControl("_HEAD").Controls.Add(rssFeedLink);
        this.rssLink.NavigateUrl = rssFeedLink.Href;
        // Set Title
        Page.Title = GlobalProperties.cUsertoken.FirstName;

        // Likewise the cast needs a Panel with id "rightheader" on the master page.
        Panel rightheaderpane = (Panel)Master.FindControl("rightheader");
        rightheaderpane.CssClass = "rightheader_SessionStats";

        // On postbacks the controls keep their posted values and the report is rebuilt only by the
        // button handlers.
        if (!IsPostBack)
        {
            // The dropdown offers kiosk-local and server-local timestamps, and its starting choice
            // is the user's last saved default.
            GlobalProperties.PopulateDateTimezoneTypeCombo(this.ddlTimestampType, KioskTimezoneType.KioskLocalTime | KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    this.lb_returntokioskmenu.Visible = true;
                    break;
                case GlobalProperties.PageModes.Project:
                    this.lb_returntoprojmenu.Visible = true;
                    break;
                case GlobalProperties.PageModes.Site:
                    this.lb_returntositemenu.Visible = true;
                    break;
                case GlobalProperties.PageModes.Group:
                    this.lb_returntogrpmenu.Visible = true;
                    break;
            }

            this.chkShowDetails.Checked = this.UserShowDetails;
            // The default range is the seven days ending now, e.g. opening the page at noon on the
            // 10th covers noon on the 3rd to noon on the 10th.
            this.dpStartDate.Value = (DateTime.Now).AddDays(-7);
            this.dpEndDate.Value = (DateTime.Now);
            this.BindReport();
        }
    }

    private SessionStatsReport GetReportDT()
    {
        SessionStatsReport dtRetDT = null;
        DateTime dtStart, dtEnd;

        dtStart = this.dpStartDate.Value;
        dtEnd = this.dpEndDate.Value;
        // Only the kiosk report takes no inactive flag; the other three pass the ViewState value
        // of ShowInactive.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                dtRetDT = SessionStatsReport.GetSiteReport(GlobalProperties.cUsertoken
                        , GlobalProperties.cSiteID
                        , dtStart
                        , dtEnd
                        , this.ShowInactive
                        , (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue));
                break;
            case GlobalProperties.PageModes.Group:
                dtRetDT = SessionStatsReport.GetGroupReport(GlobalProperties.cUsertoken
                        , GlobalProperties.cGroupID
                        , dtStart
                        , dtEnd
                        , this.ShowInactive
                        , (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue));
                break;
            case GlobalProperties.PageModes.Project:
                dtRetDT = SessionStatsReport.GetProjectReport(GlobalProperties.cUsertoken
                        , GlobalProperties.cProjectID
                        , dtStart
                        , dtEnd
                        , this.ShowInactive
                        , (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue));
                break;
            case GlobalProperties.PageModes.Kiosk:
                dtRetDT = SessionStatsReport.GetKioskReport(GlobalProperties.cUsertoken
                        , GlobalProperties.cSelectedKioskID
                        , dtStart
                        , dtEnd
                        , (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue));
                break;
        }
        // Null is returned when the page mode matches none of the four cases.
        return dtRetDT;
    }

    private void BindReport()
    {
        // The report is stored in Session first because the labels below and
        // rptKiosks_ItemDataBound read it from there.
        this.CurrentReportData = GetReportDT();
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                this.lblSummaryHead.Text = "Site Summary :: " + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                // The multi-kiosk panel is shown for the three modes that cover several kiosks and
                // hidden in kiosk mode.
                this.pnlMultiKiosk.Visible = true;
                break;
            case GlobalProperties.PageModes.Group:
                this.lblSummaryHead.Text = "Group Summary :: " + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                this.pnlMultiKiosk.Visible = true;
                break;
            case GlobalProperties.PageModes.Project:
                this.lblSummaryHead.Text = "Project Summary :: " + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                this.pnlMultiKiosk.Visible = true;
                break;
            case GlobalProperties.PageModes.Kiosk:
                this.lblSummaryHead.Text = "Kiosk Summary :: " + HttpUtility.HtmlEncode(serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID));
                this.pnlMultiKiosk.Visible = false;
                break;
        }

        this.lblAvgSessionTime.Text = "Avg. Session Time: " + this.CurrentReportData.AvgSessionLengthString;
        this.lblMaxSessionTime.Text = "Max. Session Time: " + this.CurrentReportData.MaxSessionLengthString;
        this.lblMinSessionTime.Text = "Min. Session Time: " + this.CurrentReportData.MinSessionLengthString;
        this.lblNumKiosks.Text = "Kiosks in Report: " + this.CurrentReportData.KioskIds.Length.ToString();
        this.lblNumSessions.Text = "Number of Sessions: " + this.CurrentReportData.SessionCount.ToString();
        // Integer division: 25 sessions over 4 kiosks shows 6, not 6.25; with no kiosks the guard
        // shows "0" instead of dividing by zero.
        this.lblSessionsPerKiosk.Text = "Average Sessions/Kiosk: " + (this.CurrentReportData.KioskIds.Length > 0 ? (this.CurrentReportData.SessionCount / this.CurrentReportData.KioskIds.Length).ToString() : "0");
        this.lblTtlSessionTime.Text = "Total Session Time: " + this.CurrentReportData.TtlSessionLengthString;

        if (this.chkShowDetails.Checked)
        {
            // The repeater is bound to the kiosk id array only when details are wanted; its item
            // handler relies on DataSource being that int array.
            rptKiosks.DataSource = this.CurrentReportData.KioskIds;
            rptKiosks.DataBind();
        }
        // When details are off the repeater is hidden, and any items from an earlier request are
        // not rebound.
        rptKiosks.Visible = this.chkShowDetails.Checked;
    }

    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        Response.Clear();
        Response.Buffer = true;
        // Response output is replaced by a download: the content type names a spreadsheet, while
        // the attachment name ends in .csv.
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=SessionStats.csv");
        Response.Charset = "";
        string strCSVString = String.Empty;
        // The export uses the current date pickers, timestamp type and inactive setting, so it can
        // differ from the report shown if those were changed without pressing View.
        SessionStatsReport gdRepStatsDT = this.GetReportDT();

        DataTable gdStatsDT = gdRepStatsDT.RawData;
        // A report without raw data downloads as an empty file.
        if (gdStatsDT != null)
        {
            // The second argument is passed as true to the CSV helper.
            strCSVString = CS_Utility_Lib.Database.Utils.DatatableToCSV(gdStatsDT, true);
        }
        Response.Output.Write(strCSVString);
        // Response.End stops the request here, so the page itself is not rendered after the file.
        Response.End();
    }

    protected void rptKiosks_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // DataSource is only this int array during the DataBind call in BindReport, and ItemIndex
        // gives each item's position in it, e.g. item 2 shows the kiosk at iKioskIds[2].
        int[] iKioskIds = (int[])this.rptKiosks.DataSource;
        GridView gvKioskDet = (GridView)e.Item.FindControl("gvKioskDet");
        // Each item's grid is filled from the report in Session, using the selected timestamp
        // type.
        gvKioskDet.DataSource = this.CurrentReportData.GetStatsForKioskDT(iKioskIds[e.Item.ItemIndex], (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue));
        gvKioskDet.DataBind();
    }
    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        // The chosen timestamp type becomes the user's default, which Page_Load uses the next time
        // the dropdown is filled.
        GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue);
        // The preference is written only when it changed, which avoids a needless write to the
        // user token.
        if (this.UserShowDetails != this.chkShowDetails.Checked) { this.UserShowDetails = this.chkShowDetails.Checked; }
        // Rebinding stores a new report in Session using the posted dates and options.
        this.BindReport();
    }
    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {

        // One handler serves all four return links; only the link made visible for the current
        // mode appears, and this switch on the same mode picks the matching management page.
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
