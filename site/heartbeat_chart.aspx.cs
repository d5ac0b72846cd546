/*
 * Plots, for the currently selected kiosk, whether a heartbeat was received at each point across a
 * chosen date range. Page_Load runs on every request. It keeps the end date from falling before
 * the start date, stretches the range to whole days, fetches heartbeat rows and reduces each one
 * to a timestamp and a 0/1 received flag. The timestamp column comes from the timestamp-type
 * dropdown. The rows are sorted and padded with zero points at the range edges, then the X-axis
 * labels and tick spacing are picked from the range length before binding. Changing the dropdown
 * saves the choice in GlobalProperties.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using serverlib.Reports.KioskHeartbeats;

public class kiosk_heartbeat_chart : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label lbl_title;
    protected ctrl_headertextpanel htp1;
    protected LinkButton btnReturnToKioskMenu;
    protected Image imgUpdateProgress;
    protected Panel pnlUpdateProgress;
    protected Label lblStartDate;
    protected includes_CtrlDatePicker dpStartDate;
    protected Label lblEndDate;
    protected includes_CtrlDatePicker dpEndDate;
    protected Label LabelTSType;
    protected DropDownList ddlTimestampType;
    protected Infragistics.WebUI.UltraWebChart.UltraChart ucMainChart;
    protected UpdatePanel upMainAjaxPnl;

    protected DefaultProfile Profile { get { return (DefaultProfile)Context.Profile; } }
    protected ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)Context.ApplicationInstance; } }

    /// <summary>
    /// Parses the dropdown's selected value as a KioskTimezoneType and asks HeartbeatReport which
    /// heartbeat column holds timestamps of that type; Page_Load calls this once per row.
    /// </summary>
    protected string getHBDateTimeFieldName()
    {
        return HeartbeatReport.GetFieldNameForKTT((serverlib.Reports.KioskTimezoneType)System.Convert.ToInt32(ddlTimestampType.SelectedValue));
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // First-request setup only, so on postbacks the user's dates and dropdown choice are kept.
        if (!IsPostBack)
        {
            // Set the style of the master page's header panel
            Panel rh = (Panel)Master.FindControl("rightheader");
            rh.CssClass = "rightheader_heartbeatTimeline";

            // Setup the date timezone type menus
            GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType,
                serverlib.Reports.KioskTimezoneType.KioskLocalTime | serverlib.Reports.KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);

            // Set header text
            htp1.Text = GlobalProperties.GetKioskHeaderString();

            // Default date range
            dpStartDate.Value = DateTime.Now.Date;
            dpEndDate.Value = DateTime.Now.Date;
        }

        // An end before the start is moved up to the start, so the query always covers at least
        // one day.
        if (dpEndDate.Value < dpStartDate.Value)
        {
            dpEndDate.Value = dpStartDate.Value;
        }

        DateTime startDateTime = dpStartDate.Value;
        // The start becomes 00:00:00.000 and the end 23:59:59.999, so both boundary days are fully
        // included.
        DateTime start_date = new DateTime(startDateTime.Year, startDateTime.Month, startDateTime.Day, 0, 0, 0, 0);
        DateTime endDateTime = dpEndDate.Value;
        DateTime end_date = new DateTime(endDateTime.Year, endDateTime.Month, endDateTime.Day, 23, 59, 59, 999);

        DataTable _dbt_heartbeat = serverlib.Reports.KioskHeartbeats.HeartbeatReport.GetHeartbeatsForKioskDS(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, start_date, end_date, true,
                                    (serverlib.Reports.KioskTimezoneType)System.Convert.ToInt32(ddlTimestampType.SelectedValue));
        DataTable _dbt_plottable_data = new DataTable();
        _dbt_plottable_data.Columns.Add("Date", typeof(DateTime));
        _dbt_plottable_data.Columns.Add("Received", typeof(int));

        foreach (DataRow _dr in _dbt_heartbeat.Rows)
        {
            DataRow _dr_plottable = _dbt_plottable_data.NewRow();
            _dr_plottable["Date"] = _dr[getHBDateTimeFieldName()];
            // A row counts as received only when heartbeat_id holds a non-zero value; null, DBNull
            // and 0 all plot as 0.
            _dr_plottable["Received"] = (_dr["heartbeat_id"] == null || _dr["heartbeat_id"] == System.DBNull.Value || (int)_dr["heartbeat_id"] == 0) ? 0 : 1;
            _dbt_plottable_data.Rows.Add(_dr_plottable);
            _dr_plottable = null;
        }

        _dbt_heartbeat.Dispose();
        _dbt_heartbeat = null;

        _dbt_plottable_data.DefaultView.Sort = "Date ASC";
        // ToTable copies the sorted view into a new table, so Rows[0] and the last row are the
        // earliest and latest points.
        _dbt_plottable_data = _dbt_plottable_data.DefaultView.ToTable();

        // Force start and end date into view
        if (_dbt_plottable_data.Rows.Count < 1 || (DateTime)_dbt_plottable_data.Rows[0]["Date"] > start_date) // this is for query missing the start date
        {
            // A zero point at start_date is added when the table is empty or the first heartbeat
            // comes later. This also guarantees at least one row for the last-row lookup below.
            DataRow _dr_plottable = _dbt_plottable_data.NewRow();
            _dr_plottable["Date"] = start_date;
            _dr_plottable["Received"] = 0;
            _dbt_plottable_data.Rows.InsertAt(_dr_plottable, 0);
            _dr_plottable = null;
        }

        // If end date is today or in the future, the "end date" is really NOW
        if (end_date.Date >= DateTime.Today)
            end_date = DateTime.Now;

        // For example, if the range ends today, the last heartbeat was at 10:00 and it is now
        // 14:30, a zero point at 14:30 carries the line up to the present.
        if ((DateTime)_dbt_plottable_data.Rows[_dbt_plottable_data.Rows.Count - 1]["Date"] < end_date) // this is for the query missing the end date
        {
            DataRow _dr_plottable = _dbt_plottable_data.NewRow();
            _dr_plottable["Date"] = end_date;
            _dr_plottable["Received"] = 0;
            _dbt_plottable_data.Rows.Add(_dr_plottable);
            _dr_plottable = null;
        }

        // end_date may now be the current time, but ToShortDateString shows only its date part.
        ucMainChart.TitleTop.Text = "Heartbeats vs. Time: " + start_date.ToShortDateString() + " - " + end_date.ToShortDateString();
        // A single day gets hourly ticks with time-only labels.
        if (start_date.Date == end_date.Date)
        {
            ucMainChart.TitleTop.Text = "Heartbeats vs. Time: " + start_date.ToShortDateString();
            ucMainChart.Axis.X.Labels.ItemFormatString = "<DATA_VALUE:" + System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern + ">";
            ucMainChart.Axis.X.TickmarkIntervalType = Infragistics.UltraChart.Shared.Styles.AxisIntervalType.Hours;
            ucMainChart.Axis.X.TickmarkInterval = 1;
        } else
        {
            // Days + 1 counts calendar days inclusively. For example, the 1st to the 5th gives a
            // span of 4, so 5 days and a tick every 5 hours.
            TimeSpan interval_span = end_date.Date.Subtract(start_date.Date);
            if (interval_span.Days + 1 <= 12)
            {
                // The culture's month-day pattern is cut down to a numeric month, with spaces
                // replaced by the date separator, and the short time is appended.
                ucMainChart.Axis.X.Labels.ItemFormatString = "<DATA_VALUE:"
                    + System.Globalization.DateTimeFormatInfo.CurrentInfo.MonthDayPattern.Replace("MMMM", "M").Replace("MMM", "M").Replace(" ", System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator)
                    + " " + System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern + ">";
                ucMainChart.Axis.X.TickmarkIntervalType = Infragistics.UltraChart.Shared.Styles.AxisIntervalType.Hours;
                ucMainChart.Axis.X.TickmarkInterval = interval_span.Days + 1;
            }
            else
            {
                // Ranges longer than 12 days switch to daily ticks with short-date labels.
                ucMainChart.Axis.X.Labels.ItemFormatString = "<DATA_VALUE:" + System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern + ">";
                ucMainChart.Axis.X.TickmarkIntervalType = Infragistics.UltraChart.Shared.Styles.AxisIntervalType.Days;
                ucMainChart.Axis.X.TickmarkInterval = 1;
            }
        }

        // The chart is bound only after sorting and padding, so it receives the final set of rows.
        ucMainChart.Data.DataSource = _dbt_plottable_data;
        ucMainChart.Data.DataBind();

        // With CustomLinear, the chart draws its colours from the fixed palette set below.
        ucMainChart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
        Infragistics.UltraChart.Resources.Appearance.ColorAppearance chart_colors = ucMainChart.ColorModel;
        chart_colors.CustomPalette = new System.Drawing.Color[] {
             System.Drawing.ColorTranslator.FromHtml("#2c5a5a"),
             System.Drawing.ColorTranslator.FromHtml("#d11b1b"),
             System.Drawing.ColorTranslator.FromHtml("#3c3c3c"),
             System.Drawing.ColorTranslator.FromHtml("#5b8c8c")
        };
    }

    /// <summary>
    /// Page_Load for this postback has already read SelectedValue, so this request's chart already
    /// uses the new type; saving it makes it the default the next time the menu is populated.
    /// </summary>
    protected void ddlTimestampType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Save selected timestamp
        GlobalProperties.KioskTimezoneTypeDDLDefault = (serverlib.Reports.KioskTimezoneType)System.Convert.ToInt32(ddlTimestampType.SelectedValue);
    }
}
