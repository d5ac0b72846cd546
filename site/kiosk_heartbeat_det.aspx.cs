/*
 * Shows the details of one kiosk heartbeat, chosen by the hbid query string value. Page_Load
 * checks that id, then fills a FormView, a WMI GridView and a device Repeater from HeartbeatReport
 * queries, passing the current user token each time. It hides each panel whose control ends up
 * with no rows. For each device item, rptMonDev_ItemDataBound loads that device's values into a
 * nested GridView. The static helpers turn version numbers, sizes, durations, status bitmasks and
 * epoch seconds into display strings.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;

using serverlib.Reports.KioskHeartbeats;

public class kiosk_heartbeat_det : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected FormView fvHBDet;
    protected Repeater rptMonDev;
    protected Panel pnlMonDev;
    protected GridView gvWMI;
    protected Panel pnlWMIData;
    protected HtmlForm form1;

    /// <summary>
    /// Set at the top of Page_Load, before any query runs, and then used by all three top-level
    /// bindings.
    /// </summary>
    private int HBID;
    #region "Properties"

    #region " Codebehind-Specific properties "
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)(Context.Profile)); }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(Context.ApplicationInstance)); }
    }
    #endregion

    #endregion
    /// <summary>
    /// Runs on every request, postbacks included. A missing or non-numeric hbid throws before
    /// anything is bound.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //we need to get the hbid and validate it's a number
        if(Request.QueryString["hbid"] != null && CS_Utility_Lib.Utils.IsNumeric(Request.QueryString["hbid"]))
        { HBID = Convert.ToInt32(Request.QueryString["hbid"]); }
        else
        { throw new Exception("Invalid heartbeat id specified."); }

        fvHBDet.DataSource = HeartbeatReport.GetHeartbeatDetailsDS(GlobalProperties.cUsertoken, HBID);
        fvHBDet.DataBind();

        gvWMI.DataSource = HeartbeatReport.GetHeartbeatWMIDetailsDT(GlobalProperties.cUsertoken, HBID);
        gvWMI.DataBind();

        // This check must come after DataBind, because Rows is only filled by binding.
        pnlWMIData.Visible = gvWMI.Rows.Count > 0;

        rptMonDev.DataSource = HeartbeatReport.GetDeviceListForHeartbeatID(GlobalProperties.cUsertoken, HBID);
        rptMonDev.DataBind();

        pnlMonDev.Visible = rptMonDev.Items.Count > 0;
    }
    
    /// <summary>
    /// A DBNull version gives "Unknown". Otherwise the version must be a boxed int, or the cast
    /// throws. The revision is appended only when present, so revision 42 gives the version string
    /// followed by " r42".
    /// </summary>
    public static string FormatVersionInfo(object client_version, object client_rev)
    {
        if(client_version == DBNull.Value)
        { return "Unknown"; }

        string str = serverlib.Globals.VersionToString((int)client_version);

        if(client_rev == DBNull.Value)
        { return str; }

        str = str + " r" + client_rev.ToString();
        return str;
    }

    public static string FormatFileSize(int myfilesize, bool KByteBased)
    {
        return serverlib.Globals.FormatFileSize(myfilesize, KByteBased);
    }

    /// <summary>
    /// Builds the text from seconds outward and puts larger units in front only when they are
    /// nonzero, so seconds always appear. For example, 3725 gives "1 hour 2 minutes 5 seconds", and
    /// 0 gives "0 seconds".
    /// </summary>
    public static string GetTimespanString(int Seconds)
    {
        TimeSpan ts = new TimeSpan(0, 0, Seconds);
        string strTimespan;

        strTimespan = ts.Seconds.ToString() + (ts.Seconds != 1 ? " seconds" : " second");

        if(ts.Minutes > 0)
        { strTimespan = ts.Minutes.ToString() + (ts.Minutes != 1 ? " minutes " : " minute ") + strTimespan; }

        if(ts.Hours > 0)
        { strTimespan = ts.Hours.ToString() + (ts.Hours != 1 ? " hours " : " hour ") + strTimespan; }

        if(ts.Days > 0)
        { strTimespan = ts.Days.ToString() + (ts.Days != 1 ? " days " : " day ") + strTimespan; }

        return strTimespan;
    }

    /// <summary>
    /// Adds one red message for each of bits 0 through 12 set in monitor_status, separated by
    /// &lt;br /&gt;. Status 5 (bits 0 and 2) gives the off-line and low-on-paper messages. With no
    /// known bits set, the result is "INDETERMINATE STATUS". A non-negative error time switches the
    /// messages to "a"/"A" wording and appends the last error time.
    /// </summary>
    public static string GetDeviceStatusString(int monitor_status, int monitor_last_error_time)
    {
        string str = string.Empty;
    
        for(int i = 0; i <= 12; i++)
        {
            // True only when bit i is set in monitor_status.
            if ((Convert.ToInt32(monitor_status) & Convert.ToInt32(Math.Pow(2, i))) == Convert.ToInt32(Math.Pow(2, i)))
            { str = str + ((str.Length > 0) ? "<br />" : string.Empty) + "<font color=\"red\">" + getMonDevMessage(i, (monitor_last_error_time >= 0)) + "</font>"; }
        }

        if (string.IsNullOrEmpty(str))
        { str = "INDETERMINATE STATUS"; }

        if(monitor_last_error_time >= 0)
        { str = str + "<br />Last error time: " + ConvertSecondsToLocalTime(monitor_last_error_time); }

        return str;
    }

    /// <summary>
    /// Counts Seconds from midnight 1/1/1970. The parsed reference time has Unspecified kind, which
    /// ToLocalTime treats as UTC. The result shows local time, then the daylight or standard zone
    /// name, then the UTC offset.
    /// </summary>
    public static string ConvertSecondsToLocalTime(int Seconds)
    {
        DateTime utcTime;

        DateTime dtRef = DateTime.ParseExact("1/1/1970 12:00 AM", "M/d/yyyy h:mm tt", DateTimeFormatInfo.InvariantInfo);
        
        utcTime = dtRef.AddSeconds(Seconds);

        return utcTime.ToLocalTime().ToString() + " " + (utcTime.ToLocalTime().IsDaylightSavingTime() ? TimeZone.CurrentTimeZone.DaylightName : TimeZone.CurrentTimeZone.StandardName) + " (GMT " + utcTime.ToLocalTime().ToString("zzz") + ")";
    }
    
    /// <summary>
    /// Maps a status bit index to its message. Any id outside 0 to 12 falls to the default text.
    /// </summary>
    private static string getMonDevMessage(int id, bool MultiDev)
    {
        //give an article so that it can flow better in multi-monitor mode
        string strThe = MultiDev ? "a" : "the";
        string strThe_caps = MultiDev ? "A" : "The";

        switch (id)
        {
            case 0:
                return strThe_caps + " device is off line.";
            case 1:
                return strThe_caps + " device has the cover open.";
            case 2:
                return strThe_caps + " device is low on paper.";
            case 3:
                return strThe_caps + " device is out of paper.";
            case 4:
                return strThe_caps + " device is in an error condition.";
            case 5:
                return strThe_caps + " device has as recoverable error.";
            case 6:
                return strThe_caps + " device has a serial port settings error.";
            case 7:
                return "Could not communicate with " + strThe + " device - send of status query failed.";
            case 8:
                return "Could not communicate with " + strThe + " device - read of status query failed.";
            case 9:
                return strThe_caps + " device has a paper jam.";
            case 10:
                return strThe_caps + " device is busy.";
            case 11:
                return "A monitored value is out of range.";
            case 12:
                return strThe_caps + " device is full.";
            default:
                return "Error - unknown status id.";
        } 
    }

    /// <summary>
    /// Called once for each bound repeater item. It looks up the nested GridView and Panel by ID
    /// inside the item template and fills them for that item's hb_mon_dev_id.
    /// </summary>
    protected void rptMonDev_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        //bind second-level repeater to GridView
        int DeviceID = Convert.ToInt32(DataBinder.Eval(e.Item.DataItem, "hb_mon_dev_id"));
        GridView gv = (GridView)e.Item.FindControl("gvMonDevVals");

        gv.DataSource = HeartbeatReport.GetDeviceDetailsForHBDevID(GlobalProperties.cUsertoken, DeviceID);
        gv.DataBind();

        Panel pnl = (Panel)e.Item.FindControl("pnlMonDevVals");
        // As at the top level, the panel is hidden when the nested grid bound no rows.
        pnl.Visible = gv.Rows.Count > 0;

        pnl = null;
        gv = null;
    }
}
