/*
 * Shows the rows with no heartbeat_id in the selected kiosk's heartbeat data for a date range,
 * either one per row or grouped into runs. On first load the page fills the timestamp-type list,
 * sets the range to the last seven days and binds. The view button saves the chosen timestamp type
 * as the default and binds again. BindGrid fetches one table and shows exactly one of two grids:
 * gvData2 for the filtered raw rows, or gvData1 for a summary of consecutive rows with no id. The
 * timestamp-type list sets both the query's timezone type and the date column the summary reads.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using serverlib.Reports;
using serverlib.Reports.KioskHeartbeats;
using serverlib.Kiosks;


public class Addons_MissedHBReport_MissedHBReport : System.Web.UI.Page, IRequiresSessionState
{
    protected ctrl_headertextpanel htpHeadText;
    protected CtrlReturnToMenu rtmRetToMenu;
    protected System.Web.UI.WebControls.Label lblStartDate;
    protected includes_CtrlDatePicker dpStartDate;
    protected System.Web.UI.WebControls.Label lblEndDate;
    protected includes_CtrlDatePicker dpEndDate;
    protected Addons_DeviceManager_kbutton kbutton1;
    protected System.Web.UI.WebControls.Image imgUpdateProgress;
    protected System.Web.UI.WebControls.Label LabelTSType;
    protected System.Web.UI.WebControls.DropDownList ddlTimestampType;
    protected System.Web.UI.WebControls.CheckBox chkOnePerRow;
    protected System.Web.UI.WebControls.Panel pnlRptControls;
    protected System.Web.UI.WebControls.GridView gvData1;
    protected System.Web.UI.WebControls.GridView gvData2;
    protected System.Web.UI.UpdatePanel upnlMain;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }
    /// <summary>
    /// Returns the name of the DateTime field that we want to report on
    /// </summary>
    /// <returns>The heartbeat date field name for the selected timestamp type</returns>
    protected string getHBDateTimeFieldName()
    {
        // Maps the selected timezone type to the column name, so the summary reads the same
        // timestamp variant that BindGrid asked the report query for.
        return HeartbeatReport.GetFieldNameForKTT((serverlib.Reports.KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue));
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the master page's header class is set each
        // time.
        System.Web.UI.WebControls.Panel pnlHeader = (Panel)Master.FindControl("rightheader");
        //put the CssClass in so the back button will show up.
        pnlHeader.CssClass = "rightheader_missedheartbeat";

        // Defaults and the first bind happen only on the initial request, so postbacks keep the
        // user's dates and list choice.
        if (!IsPostBack)
        {
            GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType, serverlib.Reports.KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);

            string strKioskName, strBranchName, strChainName;
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    strKioskName = strBranchName = strChainName = string.Empty;
                    UtilityFunctions.GetKioskNameFromID(
                        GlobalProperties.cSelectedKioskID, ref strKioskName, ref strBranchName, ref strChainName);
                    htpHeadText.Text = GlobalProperties.GetKioskHeaderString();
                    break;
            }
            // The default range runs from seven days before today up to today.
            dpStartDate.Value = DateTime.Today.AddDays(-7);
            dpEndDate.Value = DateTime.Today;
            BindGrid();

            
        }
    }

    private void BindGrid()
    {
        // The same list value gives the timezone type here and, through getHBDateTimeFieldName,
        // the date column read below.
        DataTable rptRS = serverlib.Reports.KioskHeartbeats.HeartbeatReport.GetHeartbeatsAndDetailsForKioskDS(
            GlobalProperties.cUsertoken,
            GlobalProperties.cSelectedKioskID,
            dpStartDate.Value, dpEndDate.Value, true, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue));

         if (chkOnePerRow.Checked)
        {
            // Rows that have a heartbeat_id are marked deleted, so the grid bound to this table
            // shows only the rows without one.
            DataRow[] drsHBDets = rptRS.Select("heartbeat_id is not null");
            foreach (DataRow dr in drsHBDets)
            {
                dr.Delete();
            }
            gvData2.DataSource = rptRS;
            gvData2.DataBind();
            gvData2.Visible = true;
            gvData1.Visible = false;

        }
        else
        {
            // Each summary row describes one unbroken run of rows without an id: SD and ED bound
            // the run and CNT counts its rows.
            DataTable dtSummary = new DataTable();
            dtSummary.Columns.Add("SD", typeof(DateTime));
            dtSummary.Columns.Add("ED", typeof(DateTime));
            dtSummary.Columns.Add("CNT", typeof(int));
            DateTime dtStartDate = DateTime.MinValue;
            DateTime dtEndDate = DateTime.MaxValue;
            int iCount = 0;
            DataRow drSummary = null;

            string HBDateFieldName = getHBDateTimeFieldName();
            foreach (DataRow dr in rptRS.Rows)
            {
                // A row without an id either starts a new run, when iCount is 0, or extends the
                // current one.
                if (dr["heartbeat_id"] == null || dr["heartbeat_id"] == DBNull.Value)
                {
                    if (iCount == 0)
                    {
                        drSummary = dtSummary.NewRow();
                        // ED comes from the first row of the run, and SD is overwritten by each
                        // later row, so it ends as the last row's date. For example, null rows at
                        // 10:00 and 9:00 followed by an id row give SD 9:00, ED 10:00 and CNT 2.
                        dtEndDate = Convert.ToDateTime(dr[HBDateFieldName]);
                    }
                    dtStartDate = Convert.ToDateTime(dr[HBDateFieldName]);
                    iCount++;
                }
                else
                {
                    // A row with an id closes any open run. The counters are reset even when no
                    // run is open.
                    if (drSummary != null)
                    {
                        drSummary["SD"] = dtStartDate;
                        drSummary["ED"] = dtEndDate;
                        drSummary["CNT"] = iCount;
                        dtSummary.Rows.Add(drSummary);
                        drSummary = null;
                    }
                    dtStartDate = DateTime.MinValue;
                    dtEndDate = DateTime.MaxValue;
                    iCount = 0;
                }
            }
            // Adds a run that lasts to the end of the table, since no id row follows it to close
            // it.
            if (drSummary != null)
            {
                drSummary["SD"] = dtStartDate;
                drSummary["ED"] = dtEndDate;
                drSummary["CNT"] = iCount;
                dtSummary.Rows.Add(drSummary);
                drSummary = null;
            }

            gvData1.DataSource = dtSummary;
            gvData1.DataBind();
            gvData1.Visible = true;
            gvData2.Visible = false;
        }

    }

    protected void btnViewHBs_Click(object sender, EventArgs e)
    {
        // Stores the chosen timestamp type as the default before binding, so the list opens with
        // this choice the next time it is populated.
        GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);
        BindGrid();
    }

}
