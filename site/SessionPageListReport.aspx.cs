/*
 * Lists recorded page-view sessions for the kiosk, project, site or group chosen by
 * GlobalProperties.cPageMode, over a date range picked on the page, and can export them as CSV.
 * Page_Load fills the timestamp-type list, writes the header, sets a default range and binds the
 * first report. The view button saves the chosen timestamp type as the new default and rebinds.
 * GetReportData decides which report runs, and both the repeater binding and the CSV export go
 * through it. Each repeater item then binds its own nested grid of page entries from that same
 * array.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.UI.WebControls;
using serverlib;
using CS_Utility_Lib;
using ASP;

using serverlib.Reports;
using serverlib.Reports.SessionPageListing;
using System.Data;
using System.Reflection;
using serverlib.Sites;
using serverlib.Projects;
using serverlib.Groups;
using serverlib.Kiosks;

/// <summary>
/// IRequiresSessionState gives the page read-write session access during the request.
/// </summary>
public class SessionPageListReport : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ctrl_headertextpanel Ctrl_headertextpanel1;
    protected CtrlReturnToMenu CtrlReturnToMenu1;
    protected Label lblStartDate;
    protected includes_CtrlDatePicker dpStartDate;
    protected Label lblEndDate;
    protected includes_CtrlDatePicker dpEndDate;
    protected Label LabelTSType;
    protected DropDownList ddlTimestampType;
    protected Addons_DeviceManager_kbutton btnViewReport;
    protected Addons_DeviceManager_kbutton btnGetCSV;
    protected Label lblNoSessionData;
    protected Repeater rptSessions;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }
    protected global_asax ApplicationInstance
    {
        get { return (global_asax)Context.ApplicationInstance; }
    }

    protected string GetPageStatDateTimeFieldData(DateTime DateTimeFieldData)
    {
        // The selected value is parsed as an int and cast to KioskTimezoneType, so a non-numeric
        // value makes Convert.ToInt32 throw.
        var timeViewMode = (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue);
        switch (timeViewMode)
        {
            // Kiosk time only re-tags the stored value as Local without shifting it, so it prints
            // as stored; ServerLocalTime tags it Utc and converts it to the server's zone.
            case KioskTimezoneType.KioskLocalTime:
                // Kiosk Timezone
                DateTime utc = DateTime.SpecifyKind(DateTimeFieldData, DateTimeKind.Local);//data utc
                return utc.ToString();
            case KioskTimezoneType.ServerLocalTime:
                // Local Timezone
                DateTime local = DateTime.SpecifyKind(DateTimeFieldData, DateTimeKind.Utc);//data utc
                return local.ToLocalTime().ToString();
        }
        // Any other value (the list offers only these two) returns null and shows nothing.
        return null;
    }
    /// <summary>
    /// Returns the zone label matching the conversion GetPageStatDateTimeFieldData applies for the
    /// same selection, or null for any other value.
    /// </summary>
    protected string GetDataTz()
    {
        var timeViewMode = (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue);
        switch (timeViewMode)
        {
            case KioskTimezoneType.KioskLocalTime:
                // Kiosk Timezone
                return serverlib.Kiosks.UtilityFunctions.GetTimeZoneDescForKioskID(GlobalProperties.cSelectedKioskID);
            case KioskTimezoneType.ServerLocalTime:
                // Local Timezone
                return TimeZone.CurrentTimeZone.StandardName;
        }
        return null;
    }

    /// <summary>
    /// Caches GlobalProperties.ShowInactiveProjSite in view state, and the getter reseeds it
    /// whenever the stored entry is missing or not a bool.
    /// </summary>
    bool ShowInactive
    {
        get
        {
            if ((ViewState["ShowInactive"] == null) || (ViewState["ShowInactive"].GetType() != typeof(bool)))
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

    #region "Application Events"
    protected override void OnPreRender(EventArgs e)
    {
        // Re-syncs view state with the global setting before rendering, so the value saved for the
        // next postback follows the current global choice.
        if (this.ShowInactive != GlobalProperties.ShowInactiveProjSite)
        {
            this.ShowInactive = GlobalProperties.ShowInactiveProjSite;

        }
        base.OnPreRender(e);
    }
   
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // The master page must contain a control named "rightheader" that is a Panel; otherwise
        // the cast throws or CssClass is set on null.
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_sessionplr";

        if (!IsPostBack)
        {
            // The combined flags limit the list to kiosk-local and server-local time, preselecting
            // the stored default.
            GlobalProperties.PopulateDateTimezoneTypeCombo(this.ddlTimestampType, KioskTimezoneType.KioskLocalTime | KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);

            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:

                    Ctrl_headertextpanel1.Text = "KIOSK";
                    Ctrl_headertextpanel1.Text = GlobalProperties.GetKioskHeaderString();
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

            // The header is hidden when no page mode matched or the looked-up name was empty.
            Ctrl_headertextpanel1.Visible = !string.IsNullOrEmpty(Ctrl_headertextpanel1.Text);

            ((lornetix)this.Master).LeftNavHidden = true;

            // The range keeps the time of day, e.g. a load at 14:00 on day 10 gives 14:00 on day 3
            // through 14:00 on day 10.
            dpStartDate.Value = DateTime.Now.AddDays(-7);
            dpEndDate.Value = DateTime.Now;

            BindReport();
        }
    }

    /// <summary>
    /// Every mode passes the user token, the matching id, the range and the timestamp type;
    /// project, site and group also pass ShowInactive; an unknown mode yields an empty array, so
    /// BindReport shows the no-data label.
    /// </summary>
    SessionPageList[] GetReportData()
    {
        DateTime dtStart = dpStartDate.Value;
        DateTime dtEnd = dpEndDate.Value;
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                return SessionPageListingReport.RunKioskReport(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, dtStart, dtEnd, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue));

            case GlobalProperties.PageModes.Project:
                return SessionPageListingReport.RunProjectReport(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, dtStart, dtEnd, this.ShowInactive, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue));

            case GlobalProperties.PageModes.Site:
                return SessionPageListingReport.RunSiteReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, dtStart, dtEnd, this.ShowInactive, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue));

            case GlobalProperties.PageModes.Group:
                return SessionPageListingReport.RunGroupReport(GlobalProperties.cUsertoken, GlobalProperties.cGroupID, dtStart, dtEnd, this.ShowInactive, (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue));

            default:
                return new SessionPageList[0];
        }
    }

    private void BindReport()
    {
        rptSessions.DataSource = GetReportData();
        rptSessions.DataBind();

        // Visibility depends on the bound item count, so an empty array hides the repeater and
        // shows lblNoSessionData instead.
        rptSessions.Visible = rptSessions.Items.Count > 0;
        lblNoSessionData.Visible = !rptSessions.Visible;
    }

    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        // Storing the choice makes the next first load of the page preselect it.
        GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue);
        BindReport();
    }

    /// <summary>
    /// The CSV is flattened into one row per page entry, with that entry's session properties
    /// repeated on each row; sessions with no entries add no rows.
    /// </summary>
    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        SessionPageList[] reportData = GetReportData();

        var dt = new DataTable();
        Type typeOfSession = typeof(SessionPageList);
        PropertyInfo[] sessionProps = typeOfSession.GetProperties();
        foreach (PropertyInfo propInfo in sessionProps)
        {
            // PageEntries is the nested collection and is written out as entry columns instead.
            if (propInfo.Name != "PageEntries")
            {
                dt.Columns.Add(propInfo.Name, propInfo.PropertyType);
            }
        }
        Type typeOfEntry = typeof(SessionPageEntry);
        PropertyInfo[] entryProps = typeOfEntry.GetProperties();
        foreach (PropertyInfo propInfo in entryProps)
        {
            // The entry's SessionGuid is skipped; if any other entry property has the same name as
            // a session property, Columns.Add throws a DuplicateNameException.
            if (propInfo.Name != "SessionGuid")
            {
                dt.Columns.Add(propInfo.Name, propInfo.PropertyType);
            }
        }
        foreach (SessionPageList session in reportData)
        {
            foreach (SessionPageEntry entry in session.PageEntries)
            {
                DataRow row = dt.NewRow();
                foreach (PropertyInfo sessionProp in sessionProps)
                {
                    if (sessionProp.Name != "PageEntries")
                    {
                        row[sessionProp.Name] = sessionProp.GetValue(session, null);
                    }

                }
                foreach (PropertyInfo entryProp in entryProps)
                {
                    if (entryProp.Name != "SessionGuid")
                    {
                        row[entryProp.Name] = entryProp.GetValue(entry, null);
                    }

                }
                dt.Rows.Add(row);
            }
        }

        string result = CS_Utility_Lib.Database.Utils.DatatableToCSV(dt,true);
        // Download to client
        Response.Clear();
        Response.Buffer = true;
        // The data is sent as CSV text under an Excel content type, with an attachment header so
        // the browser downloads it as SessionStats.csv.
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=SessionStats.csv");
        Response.Charset = "";
        Response.Output.Write(result);
        // Response.End stops page processing so no page markup is appended after the CSV.
        Response.End();
    }

  
    protected void rptSessions_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Relies on BindReport having set DataSource to the array in this request and on each
        // item's ItemIndex matching its position in that array.
        SessionPageList[] reportData = (SessionPageList[])rptSessions.DataSource;
        GridView gvSessionDet = (GridView)e.Item.FindControl("gvSessionDet");
        // The nested grid gets only that session's PageEntries.
        gvSessionDet.DataSource = reportData[e.Item.ItemIndex].PageEntries;
        gvSessionDet.DataBind();
    }

    /// <summary>
    /// ktt should be KioskLocalTime or ServerLocalTime; any other value leaves both times at
    /// DateTime.MinValue.
    /// </summary>
    public static string FormatSessionTimeString(DateTime utcstart, DateTime utcend, int secduration, KioskTimezoneType ktt)
    {
        // Both times start at DateTime.MinValue and stay there unless one of the two cases below
        // sets them.
        DateTime sessionstart = default(DateTime), sessionend = default(DateTime);

        switch (ktt)
        {
            case KioskTimezoneType.KioskLocalTime:
                // Kiosk Timezone
                sessionstart = DateTime.SpecifyKind(utcstart, DateTimeKind.Local);//data utc
                sessionend = DateTime.SpecifyKind(utcend, DateTimeKind.Local);
                break;
            case KioskTimezoneType.ServerLocalTime:
                // Local Timezone
                DateTime local = DateTime.SpecifyKind(utcstart, DateTimeKind.Utc);//data utc
                sessionstart = local.ToLocalTime();
                sessionend = DateTime.SpecifyKind(utcend, DateTimeKind.Utc).ToLocalTime();
                break;
        }
        string timespanstring;
        // Example: start 09:00:00 and end 09:30:00 on the same day with 1800 seconds gives "date
        // 09:00:00 - 09:30:00 (duration)"; the end date is repeated only when the session crosses
        // midnight, and formats follow the current culture.
        timespanstring = sessionstart.ToShortDateString() + " " + sessionstart.ToLongTimeString() + " - ";
        if (sessionstart.Date == sessionend.Date)
        {
            timespanstring += sessionend.ToLongTimeString();
        }
        else
        {
            timespanstring += sessionend.ToShortDateString() + " " + sessionend.ToLongTimeString();
        }
        // The duration in brackets comes from secduration, not from subtracting the two times.
        timespanstring += " (" + CS_Utility_Lib.Utils.GetTimespanString(secduration, true) + ")";
        return timespanstring;
    }

}
