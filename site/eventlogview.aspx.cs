using System;
using System.Data;
using System.Web.UI.WebControls;
using serverlib.Reports.EventLogs;

/// <summary>
/// The event log view: kiosk management's Events and Urgent Events (?urgent=true) post to it and
/// it shows the selected kiosk's log; opened any other way (the server menu's Server Event Log,
/// the error page's link) it shows the server's "DormeRo Server" log.
/// </summary>
public partial class eventlogview : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label lbl_title;
    protected Label lbl_titledetail;
    protected includes_CtrlDatePicker dpStartDate;
    protected includes_CtrlDatePicker dpEndDate;
    protected Panel pnlEvtLog;
    protected DropDownList ddlEvtLog;
    protected Addons_DeviceManager_kbutton btnViewEvents;
    protected GridView gvEvents;

    /// <summary>
    /// Settled on the first request from the page that posted to this one and kept in ViewState
    /// for the post-backs of this page, which come from no other page.
    /// </summary>
    private EventLogMode cReportMode
    {
        get { return (EventLogMode)ViewState["EventLogMode"]; }
        set { ViewState["EventLogMode"] = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // As the mobile kiosk view reads them, KioskLogsAppSec asks for the urgent entries.
            if (PreviousPage is kioskmgmt)
                cReportMode = Request.QueryString["urgent"] == "true" ? EventLogMode.KioskLogsAppSec : EventLogMode.KioskLogs;
            else
                cReportMode = EventLogMode.ServerLogs;

            if (cReportMode == EventLogMode.ServerLogs)
            {
                lbl_title.Text = "Server Event Log";
                pnlEvtLog.Visible = false;
            }
            else
            {
                lbl_title.Text = cReportMode == EventLogMode.KioskLogsAppSec ? "Urgent Events" : "Events";
                lbl_titledetail.Text = GlobalProperties.GetKioskHeaderString();
                ddlEvtLog.Items.Add(new ListItem("Application", ((int)EventType.Application).ToString()));
                ddlEvtLog.Items.Add(new ListItem("DormeRo", ((int)EventType.DormeRo).ToString()));
                ddlEvtLog.Items.Add(new ListItem("Security", ((int)EventType.Security).ToString()));
                ddlEvtLog.Items.Add(new ListItem("System", ((int)EventType.System).ToString()));
                ddlEvtLog.SelectedValue = ((int)EventType.DormeRo).ToString();
            }

            // The last seven days up to today.
            dpStartDate.Value = DateTime.Now.AddDays(-7);
            dpEndDate.Value = DateTime.Now;
            BindEvents();
        }
    }

    private void BindEvents()
    {
        DataTable tbl = null;
        switch (cReportMode)
        {
            case EventLogMode.KioskLogsAppSec:
            case EventLogMode.KioskLogs:
                tbl = EventLogReport.GetKioskEventsDS(GlobalProperties.cUsertoken,
                    GlobalProperties.cSelectedKioskID, dpStartDate.Value, dpEndDate.Value,
                    (EventType)Convert.ToInt32(ddlEvtLog.SelectedValue),
                    cReportMode == EventLogMode.KioskLogsAppSec);
                break;
            case EventLogMode.ServerLogs:
                tbl = EventLogReport.GetServerEventsDS(GlobalProperties.cUsertoken, dpStartDate.Value, dpEndDate.Value);
                break;
        }
        gvEvents.DataSource = tbl;
        gvEvents.DataBind();
    }

    protected void btnViewEvents_Click(object sender, EventArgs e)
    {
        BindEvents();
    }
}
