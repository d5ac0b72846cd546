/*
 * Builds a mobile kiosk dashboard and a list of that kiosk's event log entries. OnInit runs on
 * every request: it fills the status summary, rebuilds the log-type dropdown and, when a hidden
 * field posts a type, clears the cached event table and rebinds it. Page_Load runs only on the
 * first request: it sets the banner, binds the dashboard again and binds the events. The event
 * table lives in the ASP.NET cache under a key built from the eldid query value, and each list
 * item hands its index and that same id to the detail page. The dropdown's onchange script copies
 * its value into a hidden field that OnPreRenderComplete registers, so the next postback carries
 * the chosen type.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using serverlib.Users;
using serverlib.Reports.EventLogs;
using System.Collections.Generic;
using serverlib.Kiosks;
using serverlib.FailureMgr;
using serverlib.Reports.KioskHeartbeats;
using CS_Utility_Lib;
using serverlib.Reports.PageStats;
using serverlib.Reports.SessionStats;
using System.Diagnostics;
using serverlib.Reports.ContentUpdate;
using serverlib.Reports.StatsUpload;
using serverlib.Reports.FailureStatus;
using serverlib.Reports;
using serverlib;
using ASP;
using UserToken = serverlib.Users.Roles.UserToken;

public class m_KioskView : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState  {

    protected Literal litKioskStatus;
    protected HtmlGenericControl liKioskStatus;
    protected Literal litLastHB;
    protected Literal litMemLoad;
    protected Literal litUpTime;
    protected Literal litPageHits;
    protected Literal litSessions;
    protected Literal litTotalStats;
    protected Literal litLastUpdate;
    protected Literal litLastStats;
    protected m_controls_TabControl tabOverview;
    protected DropDownList ddlEvtLog;
    protected m_controls_List lEvents;
    protected m_controls_TabControl tabEvents;
    protected m_controls_TabContainer tcTabs;

    /// <summary>
    /// Readonly and set to KioskLogsAppSec, so GetDataSource takes the kiosk-logs branch and passes
    /// true as its last argument.
    /// </summary>
    private readonly eventlogview.EventLogMode cReportMode = eventlogview.EventLogMode.KioskLogsAppSec;

    new protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)Context.Profile; } }

    new protected ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)Context.ApplicationInstance; } }

    /// <summary>
    /// The master page is cast to its concrete type so that Page_Load can reach Body and
    /// TopBannerTitle.
    /// </summary>
    public new m_LORNETIXMobile Master { get { return (m_LORNETIXMobile)base.Master; } }

   
    /// <summary>
    /// Keys the cached event table for this page instance and is handed on to the detail link. When
    /// it is missing, the page redirects to itself with a fresh id. Redirect with true ends the
    /// request, so the return is only reached with a non-empty id. The separator is "&amp;" when
    /// the URL already has a query string, else "?".
    /// </summary>
    private string DataID {
        get {
            string result = Request.QueryString["eldid"];
            if (string.IsNullOrEmpty(result)) {
                Response.Redirect(Request.RawUrl + (Request.RawUrl.Contains("?") ? "&" : "?") + "eldid=" + Utils.EncodeGuid(Guid.NewGuid()), true);
            }
            return result;
        }
    }

    /// <summary>
    /// Any empty, non-numeric or undefined dropdown value falls back to DormeRo, so callers always
    /// get a valid EventType.
    /// </summary>
    private EventType cEventType {
        get {
            string ddlVal = ddlEvtLog.SelectedValue;
            if (string.IsNullOrEmpty(ddlVal)) return EventType.DormeRo;
            int val;
            if (!int.TryParse(ddlVal, out val)) return EventType.DormeRo;
            if (!Enum.IsDefined(typeof(EventType), val)) return EventType.DormeRo;
            return (EventType)val;
        }
        set {
            ddlEvtLog.SelectedValue = ((int)value).ToString();
        }
    }

    /// <summary>
    /// Reads the raw form value of the hidden field, under the same name that OnPreRenderComplete
    /// registers and the onchange script writes. OnInit can therefore use it before posted control
    /// data is applied. A missing field fails TryParse, and a number outside EventType also gives
    /// null.
    /// </summary>
    private EventType? PostedEventType {
        get {
            string ddlVal = Request.Form[
                ddlEvtLog.ClientID + ClientIDSeparator + "hfEventType"];
            int val;
            if (!int.TryParse(ddlVal, out val)) return null;
            if (!Enum.IsDefined(typeof(EventType), val)) return null;
            return (EventType)val;
        }
    }

    /// <summary>
    /// A cache miss calls GetDataSource and stores the result with a 10-minute sliding expiration,
    /// so paging reuses one table. Setting null removes the entry, so the next read queries again
    /// with the current cEventType. Every access reads DataID, which may redirect.
    /// </summary>
    private System.Data.DataTable cDataSet {
        get {
            System.Data.DataTable tbl = Cache.Get("m_EventLogView.cDataSet::" + DataID) as System.Data.DataTable;
            if (tbl == null) {
                tbl = GetDataSource();
                Cache.Insert("m_EventLogView.cDataSet::" + DataID,
                    tbl, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(10));
            }
            return tbl;
        }
        set {
            if (value == null) {
                Cache.Remove("m_EventLogView.cDataSet::" + DataID);
                return;
            }
            Cache.Insert("m_EventLogView.cDataSet::" + DataID,
                value, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(10));
        }
    }

    protected override void OnInit(EventArgs e) {
        base.OnInit(e);
        BindDashboard(false);

        // The items must exist before the cEventType setter below selects one, and they are
        // rebuilt on every request.
        BindEventLogDropDown();
        EventType? postedEvtType = PostedEventType;
        if (postedEvtType.HasValue) {
            // The dropdown is set first so that the cDataSet getter, after the cache entry is
            // cleared, loads rows for the newly posted type.
            cEventType = PostedEventType.Value;
            cDataSet = null;
            BindEvents();
        }
    }
    
    protected void Page_Load(object sender, EventArgs e) {
        if (!IsPostBack) {
            Master.Body.Attributes.Add("class", "kioskdash");
            string kioskName, unitName;
            // Names come from the kiosk id in GlobalProperties and are HTML-encoded below because
            // the banner title is inserted as markup.
            serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID, GlobalProperties.cDBConn, out kioskName, out unitName);
            
            Master.TopBannerTitle = string.Format(@"<span class=""kioskrow""><span class=""lbl"">Kiosk:</span>{0}</span><span class=""unitrow""><span class=""lbl"">Unit:</span>{1}</span>",
                HttpUtility.HtmlEncode(kioskName),
                HttpUtility.HtmlEncode(unitName));


            BindDashboard(true);
            BindEvents();

        }
    }

    protected override void OnPreRenderComplete(EventArgs e) {
        base.OnPreRenderComplete(e);
        // Registered late so its value reflects the final cEventType. RegisterHiddenField uses the
        // string as both the name and the id, which lets the jQuery selector and Request.Form find
        // it.
        ClientScript.RegisterHiddenField(
            ddlEvtLog.ClientID + ClientIDSeparator + "hfEventType",
            ((int)cEventType).ToString());
    }

    private void BindEventLogDropDown() {
        DropDownList ddl = ddlEvtLog;
        ddl.Items.Clear();
        ddl.Items.Add(new ListItem("Application", ((int)EventType.Application).ToString()));
        ddl.Items.Add(new ListItem("DormeRo", ((int)EventType.DormeRo).ToString()));
        ddl.Items.Add(new ListItem("Security", ((int)EventType.Security).ToString()));
        ddl.Items.Add(new ListItem("System", ((int)EventType.System).ToString()));
        // With no posted type, DormeRo is selected, the same fallback that cEventType uses.
        ddl.SelectedValue = PostedEventType == null ? ((int)EventType.DormeRo).ToString() :
            ((int)PostedEventType).ToString();
        // The onchange script copies the selected value into the hidden field for the next
        // postback.
        ddl.Attributes["onchange"] = string.Format(
            "$('#{1}').val($('#{0}').val());", ddlEvtLog.ClientID,
            ddlEvtLog.ClientID + ClientIDSeparator + "hfEventType");
    } 

    private void BindEvents() {
        lEvents.DataSource = cDataSet;
        lEvents.DataBind();
    }

    private void BindDashboard(bool forceRefresh) {
        DataTable dt = HistoryReport.GetHistoryDT(UserToken.ServiceToken, GlobalProperties.cSelectedKioskID, 1, GlobalProperties.cDBConn);
        FailStatusType kioskSev = FailStatusType.StatusKioskNormal;
        // Only the newest history row is used, and its severity is taken only when it is numeric
        // and a defined FailStatusType. Otherwise the status stays Normal.
        if (dt.Rows.Count > 0 && Utils.IsNumeric(dt.Rows[0]["severity_level"].ToString()) &&
            Enum.IsDefined(typeof(FailStatusType), dt.Rows[0]["severity_level"])) {
            kioskSev = (FailStatusType)dt.Rows[0]["severity_level"];
        }
        // A non-normal status makes the item open the status page, passing the history row id and
        // its severity.
        if (kioskSev != FailStatusType.StatusKioskNormal && dt.Rows.Count > 0) {
            liKioskStatus.Attributes["onclick"] = string.Format(
                @"window.location = '{0}?ksid={1}&ks={2}';",
                ResolveClientUrl("~/m/KioskStatus.aspx"),
                dt.Rows[0]["statushist_id"],
                dt.Rows[0]["severity_level"]);
        }
        switch(kioskSev) {
            case FailStatusType.StatusKioskError:
                liKioskStatus.Attributes["class"] = "err";
                litKioskStatus.Text = "Error";
                break;
            case FailStatusType.StatusKioskWarning:
                liKioskStatus.Attributes["class"] = "warn";
                litKioskStatus.Text = "Warning";
                break;
            default:
                liKioskStatus.Attributes["class"] = "ok";
                litKioskStatus.Text = "OK";
                // A normal status clears any click handler, so the OK item links nowhere.
                liKioskStatus.Attributes["onclick"] = string.Empty;
                break;
        }



        // Heartbeats from the last seven days.
        DataTable hbTable = HeartbeatReport.GetHeartbeatsForKioskDS(UserToken.ServiceToken,
            GlobalProperties.cSelectedKioskID, DateTime.Now.AddDays(-7), DateTime.Now, true,
            GlobalProperties.cDBConn);
        // The first row counts as suspect when it has no heartbeat id but reports more than one
        // unit of up_time. The figures are then shown in red as too old.
        bool hbMightBeBad = hbTable.Rows.Count > 0 &&
            hbTable.Rows[0]["heartbeat_id"] == DBNull.Value &&
            Convert.ToInt32(hbTable.Rows[0]["up_time"]) > 1;
        int? hbID = null;
        // Finds the first row that has a real heartbeat id. Its details supply the values shown
        // below.
        for (int i = 0; i < hbTable.Rows.Count; i++) {
            DataRow hbRow = hbTable.Rows[i];
            if (hbRow["heartbeat_id"] == DBNull.Value) continue;
            hbID = Convert.ToInt32(hbRow["heartbeat_id"]);
            break;
        }

        if (hbID.HasValue) {
            hbTable = HeartbeatReport.GetHeartbeatDetailsDS(UserToken.ServiceToken, (int)hbID, 
                GlobalProperties.cDBConn);
            DataRow hbRecord = hbTable.Rows[0];
            DateTime lastHB = Convert.ToDateTime(hbRecord["server_timestamp"]);
            TimeSpan hbElapsed = DateTime.Now - lastHB;
            // An elapsed time of 13.26 hours shows "13.3 hours ago", while one of 5 hours shows
            // the clock time of the heartbeat.
            if (hbElapsed.TotalHours >= 12) litLastHB.Text = Math.Round(hbElapsed.TotalHours, 1) + " hours ago";
            else litLastHB.Text = lastHB.ToShortTimeString();
            if (!hbMightBeBad) {
                long swap = Convert.ToInt64(hbRecord["swap_kio_used"]);
                litMemLoad.Text = Globals.FormatFileSize(swap, false);

                Int32 upTime = Convert.ToInt32(hbRecord["up_time"]);
                litUpTime.Text = Utils.GetTimespanString(upTime, true);
            }
            else {
                // Literals render their text as is, so the span markup styles the value red.
                litLastHB.Text = "<span style='color:red;'>" + litLastHB.Text + "</span>";
                litMemLoad.Text = "<span style='color:red;'>[Too Old]</span>";
                litUpTime.Text = "<span style='color:red;'>[Too Old]</span>";
            }
        }
        else {
            litLastHB.Text = "[N/A]";
            litMemLoad.Text = "[N/A]";
            litUpTime.Text = "[N/A]";
        }

        // Page stats by title from midnight to now.
        dt = PageStatsReport.GetKioskPageStatsReport(UserToken.ServiceToken,
            GlobalProperties.cSelectedKioskID, DateTime.Today, DateTime.Now, PageStatsReportMode.Title,
            null, KioskTimezoneType.ServerLocalTime, GlobalProperties.cDBConn);
        // Shows one less than the number of rows, so 5 rows display as 4.
        litPageHits.Text = (dt.Rows.Count - 1).ToString();

        SessionStatsReport report = SessionStatsReport.GetKioskReport(UserToken.ServiceToken,
            GlobalProperties.cSelectedKioskID,
            DateTime.Today, DateTime.Now, KioskTimezoneType.ServerLocalTime,
            GlobalProperties.cDBConn);
        litSessions.Text = report.SessionCount.ToString();
        // A negative total session length is shown as a red N/A.
        litTotalStats.Text = report.TtlSessionLength >= 0 ? Utils.GetTimespanString(report.TtlSessionLength, true) :
            "<span style='color:red;'>[N/A]</span>";

        dt = ContentUpdateReport.getUpdateHistoryDT(UserToken.ServiceToken,
            GlobalProperties.cSelectedKioskID, DateTime.Now.AddDays(-14), DateTime.Now,
            GlobalProperties.cDBConn);
        // Takes the first row in the last 14 days that has an update timestamp. If no row sets the
        // text, the check below shows the red fallback.
        for (int i = 0; i < dt.Rows.Count; i++) {
            DataRow row = dt.Rows[i];
            if (row["UpdateTS"] == DBNull.Value) continue;
            litLastUpdate.Text = Convert.ToDateTime(dt.Rows[i]["UpdateTS"]).ToString();
            break;
        }
        if (string.IsNullOrEmpty(litLastUpdate.Text)) litLastUpdate.Text =
            "<span style='color:red;'>[Older than 2 weeks]</span>";

        dt = StatsUploadReport.getStatsUploadDT(UserToken.ServiceToken, GlobalProperties.cSelectedKioskID,
            DateTime.Now.AddDays(-7), DateTime.Now, GlobalProperties.cDBConn);
        // Uses the first stats upload row from the last seven days, or a red fallback when there
        // is none.
        litLastStats.Text = dt.Rows.Count > 0 ? Convert.ToDateTime(dt.Rows[0]["ServerTS"]).ToString() :
            "<span style='color:red;'>[Older than 1 week]</span>";

    }

    private DataTable GetDataSource() {
        // The window runs from midnight 14 days ago to the next midnight. For today D, that is
        // D-14 00:00 up to D+1 00:00, which covers all of today. The log type comes from the
        // dropdown through cEventType.
        DateTime fromDT = DateTime.Today;
        fromDT = fromDT.AddDays(-14);
        DateTime toDT = DateTime.Today.AddDays(1);
        DataTable tbl = null;
        switch (cReportMode) {
            case eventlogview.EventLogMode.KioskLogsAppSec:
            case eventlogview.EventLogMode.KioskLogs:
                tbl = EventLogReport.GetKioskEventsDS(GlobalProperties.cUsertoken,
                    GlobalProperties.cSelectedKioskID, fromDT, toDT, cEventType,
                    cReportMode == eventlogview.EventLogMode.KioskLogsAppSec);
                break;
            case eventlogview.EventLogMode.ServerLogs:
                tbl = EventLogReport.GetServerEventsDS(GlobalProperties.cUsertoken, fromDT, toDT);
                break;
        }
        return tbl;
    }

    protected void lEvents_ListItemDataBound(m_controls_List sender, m_controls_List.ListItemDataBoundEventArgs e) {
        e.ListItem.Title = DataBinder.Eval(e.DataItem, "TimeGenerated").ToString();
        string message = DataBinder.Eval(e.DataItem, "Message").ToString();
        // Long messages are cut to 57 characters plus "...". A 100-character message therefore
        // becomes 60 characters.
        if (message != null && message.Length > 60) {
            message = message.Substring(0, 57) + "...";
        }
        // Source and message are HTML-encoded because the item text is built as markup.
        e.ListItem.Text = "<b>" + HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(e.DataItem, "Source"))) + "</b>:<br />" +
            HttpUtility.HtmlEncode(message);
        // The detail link passes the item index and the same eldid, which keys the cached table.
        e.ListItem.NavigateURL = "~/m/EventLogDetail.aspx?elidx=" + e.ItemIndex +
            "&eldid=" + DataID;
        // EntryType is unboxed as an int and mapped to a color: Error is red, Warning yellow and
        // Information green. Any other type gets no bar.
        switch ((EventLogEntryType)(int)DataBinder.Eval(e.DataItem, "EntryType")) {
            case EventLogEntryType.Error:
                e.ListItem.ColorBar = m_controls_ListItem.ColorBarModes.Red;
                break;
            case EventLogEntryType.Warning:
                e.ListItem.ColorBar = m_controls_ListItem.ColorBarModes.Yellow;
                break;
            case EventLogEntryType.Information:
                e.ListItem.ColorBar = m_controls_ListItem.ColorBarModes.Green;
                break;
            default:
                e.ListItem.ColorBar = m_controls_ListItem.ColorBarModes.None;
                break;
        }
    }

    protected void lEvents_PageIndexChanged(object sender, EventArgs e) {
        // Rebinds from the cached table, so a page change keeps the same rows and indexes.
        BindEvents();
    }
}
