/*
 * Shows an application-log report in a paged grid for the current kiosk, project, site or group,
 * choosing the data source by GlobalProperties.cPageMode. On first load it fills the timezone and
 * group lists, sets a date range and runs the report once; later postbacks act only through the
 * event handlers. The fetched DataView, with its sort expression, is kept in ViewState as
 * CurrentData. Running, paging, resizing and sorting all end in BindReport, which reads that view
 * back, finds the SORT column to hide and binds the grid. The CSV button writes the same view out
 * as a file download.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using serverlib.Reports;
using serverlib.Reports.AppLog;
using CS_Utility_Lib;

public class applogreport : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ctrl_headertextpanel htp;
    protected CtrlReturnToMenu rtm;
    protected includes_CtrlDatePicker dpStartDate;
    protected includes_CtrlDatePicker dpEndDate;
    protected DropDownList ddlTimestampType;
    protected DropDownList ddlGroups;
    protected Addons_DeviceManager_kbutton btnRunReport;
    protected Addons_DeviceManager_kbutton btnCSV;
    protected GridView gvData;

    new protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    new protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    new public lornetix Master
    {
        get { return (lornetix)base.Master; }
    }

    #region Databound controls

    /// <summary>
    /// Cached in ViewState for the request cycle; on first read it comes from the user token under
    /// a key that includes the page mode, so each mode keeps its own size. A missing or non-numeric
    /// token entry gives 10.
    /// </summary>
    private int AppLogPageSize
    {
        get
        {
            // The type check also reloads when ViewState holds a value that isn't an int.
            if (ViewState["AppLogPageSize"] == null || ViewState["AppLogPageSize"].GetType() != typeof(int))
            {
                if (GlobalProperties.cUsertoken["AppLogPageSize-" + GlobalProperties.cPageMode.ToString()] == null || !Utils.IsNumeric(GlobalProperties.cUsertoken["AppLogPageSize-" + GlobalProperties.cPageMode.ToString()]))
                    ViewState["AppLogPageSize"] = 10;
                else
                    ViewState["AppLogPageSize"] = Convert.ToInt32(GlobalProperties.cUsertoken["AppLogPageSize-" + GlobalProperties.cPageMode.ToString()]);
            }

            return Convert.ToInt32(ViewState["AppLogPageSize"]);
        }
        // Writes both the user token, so the size persists for this page mode, and ViewState.
        set
        {
            GlobalProperties.cUsertoken["AppLogPageSize-" + GlobalProperties.cPageMode.ToString()] = value.ToString();
            ViewState["AppLogPageSize"] = value;
        }
    }

    /// <summary>
    /// Round-trips through ViewState so postbacks can page, sort or export without querying again;
    /// it is null when the last run returned no table.
    /// </summary>
    private DataView CurrentData
    {
        get
        {
            return ViewState["applogreport_CurrentData"] as DataView;
        }
        set
        {
            ViewState["applogreport_CurrentData"] = value;
        }
    }

    #endregion

    /// <summary>
    /// Set in BindReport and read by gvData_RowDataBound during the same DataBind, where -1 means
    /// there is no column to hide; it is not kept across requests, so every bind recomputes it.
    /// </summary>
    private int _sortColumnInd;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Assign page styles.
        Panel rh = (Panel)Master.FindControl("rightheader");
        rh.CssClass = "rightheader_applogreport";

        // On postback the controls restore their own state and the fired handler does the work, so
        // the defaults and the initial run happen only on the first request.
        if (IsPostBack)
            return;       

        Master.LeftNavHidden = true;

        // Populate combo boxes.
        GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType, KioskTimezoneType.KioskLocalTime | KioskTimezoneType.KioskUTCTime, GlobalProperties.KioskTimezoneTypeDDLDefault);

        // The default range is the seven days before today through today.
        dpStartDate.Value = DateTime.Today.AddDays(-7);
        dpEndDate.Value = DateTime.Today;

        BindGroupList();

        // Called directly so the first view already shows data; it reads ddlTimestampType and
        // ddlGroups, so both must be filled before this call.
        btnRunReport_Click(btnRunReport, EventArgs.Empty);

        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                htp.Text = GlobalProperties.GetKioskHeaderString();
                break;
            case GlobalProperties.PageModes.Project:
                htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                break;
            case GlobalProperties.PageModes.Site:
                htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                break;
            case GlobalProperties.PageModes.Group:
                htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                break;
        }
    }

    /// <summary>
    /// Clears and refills the group list for the current page mode, then puts "[ALL GROUPS]" at
    /// index 0 after binding so it stays first.
    /// </summary>
    private void BindGroupList()
    {
        ddlGroups.Items.Clear();

        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                ddlGroups.DataSource = AppLogReport.GetKioskAppLogGroups(GlobalProperties.cSelectedKioskID, GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Project:
                ddlGroups.DataSource = AppLogReport.GetProjectAppLogGroups(GlobalProperties.cProjectID, GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Site:
                ddlGroups.DataSource = AppLogReport.GetSiteAppLogGroups(GlobalProperties.cSiteID, GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Group:
                ddlGroups.DataSource = AppLogReport.GetGroupAppLogGroups(GlobalProperties.cGroupID, GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                break;
        }
        ddlGroups.DataBind();
        ddlGroups.Items.Insert(0, "[ALL GROUPS]");
    }

    protected void btnRunReport_Click(object sender, EventArgs e)
    {
        DataTable dt = null;

        // Index 0 is the inserted "[ALL GROUPS]" entry and is sent as null; any other choice
        // passes its displayed text.
        string groupName = ddlGroups.SelectedIndex == 0 ? null : ddlGroups.SelectedItem.Text;
        // Each item's value in this list is the integer of a KioskTimezoneType.
        KioskTimezoneType timezoneType = (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);

        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                dt = AppLogReport.GetKioskAppLogReport(GlobalProperties.cSelectedKioskID, GlobalProperties.ShowInactiveProjSite, groupName, dpStartDate.Value, dpEndDate.Value, timezoneType, GlobalProperties.cUsertoken, GlobalProperties.cDBConn);

                // Remove the "Kiosk Name" column since we only need a single column for the report.
                if (dt != null)
                    dt.Columns.RemoveAt(0);

                break;
            case GlobalProperties.PageModes.Project:
                dt = AppLogReport.GetProjectAppLogReport(GlobalProperties.cProjectID, GlobalProperties.ShowInactiveProjSite, groupName, dpStartDate.Value, dpEndDate.Value, timezoneType, GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Site:
                dt = AppLogReport.GetSiteAppLogReport(GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite, groupName, dpStartDate.Value, dpEndDate.Value, timezoneType, GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Group:
                dt = AppLogReport.GetGroupAppLogReport(GlobalProperties.cGroupID, GlobalProperties.ShowInactiveProjSite, groupName, dpStartDate.Value, dpEndDate.Value, timezoneType, GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                break;
        }

        if (dt != null)
        {
            // Sorts by Time and then by SORT for equal times, so every returned table must contain
            // both columns.
            dt.DefaultView.Sort = "Time ASC, SORT ASC";

            CurrentData = dt.DefaultView;

            // The export button is shown only when there is a view for btnCSV_Click to read.
            btnCSV.Visible = true;
        }
        else
        {
            CurrentData = null;
            btnCSV.Visible = false;
        }

        BindReport();
    }

    private void BindReport()
    {
        _sortColumnInd = -1;
        // Look up the "SORT" column again on each bind so its cells can be hidden; -1 means the
        // table has none or there is no report, and nothing is hidden.
        for (int i = 0; CurrentData != null && i < CurrentData.Table.Columns.Count; i++)
        {
            if (CurrentData.Table.Columns[i].Caption == "SORT")
            {
                _sortColumnInd = i;
                break;
            }
        }

        // The page size is set before DataBind so paging uses the stored value.
        gvData.PageSize = AppLogPageSize;
        gvData.DataSource = CurrentData;
        gvData.DataBind();
    }

    /// <summary>
    /// Keeps the pager visible; when the grid created no bottom pager row there is nothing to show
    /// and it returns.
    /// </summary>
    protected void gvData_DataBound(object sender, EventArgs e)
    {
        gvData.PagerSettings.Visible = true;

        GridViewRow bottomPagerRow = gvData.BottomPagerRow;
        if (bottomPagerRow == null) return;
        bottomPagerRow.Visible = true;
    }

    protected void gvData_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
    }

    /// <summary>
    /// Runs for each row during DataBind and hides the SORT cell in header and data rows. For local
    /// time it rewrites the timestamp cell from the row's Time value, which must be a DateTime.
    /// </summary>
    protected void gvData_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvData.PagerSettings.Visible = true;

        if (_sortColumnInd != -1)
        {
            if (
                e.Row.RowType == DataControlRowType.DataRow ||
                e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[_sortColumnInd].Visible = false;
            }
        }

        if (e.Row.RowType != DataControlRowType.DataRow) return;

        if (Convert.ToInt32(ddlTimestampType.SelectedValue) == (int)serverlib.Reports.KioskTimezoneType.KioskLocalTime)
            e.Row.Cells[(GlobalProperties.cPageMode == GlobalProperties.PageModes.Kiosk) ? 0 : 1].Text = ((DateTime)DataBinder.Eval(e.Row.DataItem, "Time")).ToLocalTime().ToString();
    }

    protected void gvpPager_SelectedPageChanged(object sender, EventArgs e)
    {
        // The pager counts pages from 1 and GridView from 0, so page 3 becomes PageIndex 2.
        gvData.PageIndex = ((GridViewPager)sender).SelectedPage - 1;
        BindReport();
    }

    protected void gvpPager_SelectePageSizeChanged(object sender, EventArgs e)
    {
        // Set through the property so the new size is also saved in the user token.
        AppLogPageSize = ((GridViewPager)sender).SelectedPageSize;
        BindReport();
    }

    /// <summary>
    /// The clicked column is ignored: every click flips the whole expression, so "Time ASC, SORT
    /// ASC" becomes "Time DESC, SORT DESC" and back. Storing the view again puts the new sort into
    /// ViewState.
    /// </summary>
    protected void gvData_Sorting(object sender, GridViewSortEventArgs e)
    {
        DataView dv = this.CurrentData;

        if (dv.Sort.IndexOf(" ASC", StringComparison.CurrentCultureIgnoreCase) != -1)
            dv.Sort = dv.Sort.Replace(" ASC", " DESC").Replace(" ASC", " DESC");
        else
            dv.Sort = dv.Sort.Replace(" DESC", " ASC").Replace(" DESC", " ASC");

        CurrentData = dv;
        BindReport();
    }

    protected void btnCSV_Click(object sender, EventArgs e)
    {
        // ToTable copies the rows in the view's current sort order, including the SORT column that
        // the grid hides; it needs CurrentData to be non-null.
        using (DataTable dt = CurrentData.ToTable())
        {
            string filedata = CS_Utility_Lib.Database.Utils.DatatableToCSV(dt, true);

            Response.Clear();
            Response.Buffer = true;
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=AppLogData.csv");
            Response.Charset = "";

            Response.Output.Write(filedata);
            // Ending the response stops page processing, so no page markup follows the CSV text in
            // the download.
            Response.End();
        }
    }
}
