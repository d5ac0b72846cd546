/*
 * Shows kiosk usage statistics as a paged, sortable grid for the current kiosk, project, site or
 * group scope, with a CSV export. On the first request, Page_Load restores the user's saved
 * settings from cUsertoken, sets a seven-day date range, and calls RunReport then ShowReport.
 * RunReport queries the data and stores the resulting DataTable in ViewState through
 * LastStatsData. ShowReport sorts that cached table and binds it to the grid. Sort and paging
 * postbacks rebind only from this cache; only the View Report button queries again.
 * gvStats_DataBound fills the custom pager controls in the bottom pager row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using serverlib;
using serverlib.Reports;

public partial class KioskUsageOverviewReport : System.Web.UI.Page
{
    /// <summary>
    /// The same key is used for the ViewState entry and the user token entry, so the page size is
    /// kept within the page and across visits.
    /// </summary>
    const string _gridPageSizeName = "KioskUsageOverviewReport_GridPageSize";

    #region Global Properties

    /// <summary>
    /// Keeping the last query result in ViewState lets sorting, paging and CSV export work on later
    /// postbacks without running the query again; the table travels with the page on every round
    /// trip.
    /// </summary>
    private DataTable LastStatsData
    {
        get { return ViewState["gvStatsData"] as DataTable; }
        set { ViewState["gvStatsData"] = value; }
    }
    private bool ShowInactive
    {
        get
        {
            // If the ViewState entry is missing or not a bool, it is seeded from the global
            // setting before being read.
            if (ViewState["ShowInactive"] == null || ViewState["ShowInactive"].GetType() != typeof(bool))
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            return (bool)ViewState["ShowInactive"];
        }
        set
        {
            ViewState["ShowInactive"] = value;
        }
    }
    private int GridPageSize
    {
        get
        {
            if (ViewState[_gridPageSizeName] == null)
            {
                // With no saved preference the page size defaults to 15; after the first read, the
                // value comes from ViewState only.
                if (GlobalProperties.cUsertoken[_gridPageSizeName] == null)
                    ViewState[_gridPageSizeName] = 15;
                else
                    ViewState[_gridPageSizeName] = Convert.ToInt32(GlobalProperties.cUsertoken[_gridPageSizeName]);

            }
            return Convert.ToInt32( ViewState[_gridPageSizeName] );
        }
        set
        {
            // Writing to the user token as well makes the chosen size the default on the next
            // first load.
            GlobalProperties.cUsertoken[_gridPageSizeName] = value.ToString();
            ViewState[_gridPageSizeName] = value;
        }
    }
    #endregion
    #region Page Events

    protected override void OnPreRender(EventArgs e)
    {
        // Resyncing here means a change to the global inactive setting reaches RunReport on the
        // next query, because RunReport reads ShowInactive.
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
            ShowInactive = GlobalProperties.ShowInactiveProjSite;

        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Panel m_divPageModel = (Panel)Master.FindControl("rightheader");
        m_divPageModel.CssClass = "rightheader_kioskusageorpt";

        // Postbacks keep control state, so setup runs only on the first request; running it again
        // would reset the user's date, sort and filter choices.
        if (IsPostBack)
            return;

        //Load previously stored 'minimum number of pages' value
        string tokenmin = GlobalProperties.cUsertoken["KioskUsageOverviewReport_MinPages"];
        this.numMinPages.Value = (tokenmin != null) ? Convert.ToInt32(tokenmin) : 1;

        GlobalProperties.PopulateDateTimezoneTypeCombo(this.ddlTimestampType, KioskTimezoneType.KioskLocalTime | KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);

        // The values "0", "1" and "2" are the cases that SortReport switches on.
        this.ddlSort.Items.Add( new ListItem("Name", "0") );
        this.ddlSort.Items.Add( new ListItem("Session Cnt.", "1") );
        this.ddlSort.Items.Add( new ListItem("Page Cnt.", "2") );
        string tokensort = GlobalProperties.cUsertoken["KioskUsageOverviewReport_SortOrder"];
        if(tokensort != null)
            this.ddlSort.SelectedValue = tokensort;

        // set header text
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
                lornetix lornetix = (lornetix)Master;
                lornetix.SwitchleftNav_group();
                Ctrl_headertextpanel1.Text = "<b>Group: </b>" +  HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                break;
        }
        // The header panel is hidden whenever the text is still null or empty, for example when
        // the page mode matches none of the cases above.
        Ctrl_headertextpanel1.Visible = !String.IsNullOrEmpty(Ctrl_headertextpanel1.Text);

        // Set date between the last 7 days by default
        dpStartDate.Value = System.DateTime.Now.AddDays(-7);
        dpEndDate.Value = System.DateTime.Now;

        RunReport();
        ShowReport();
    }
    #endregion

    #region Page Methods

    private void RunReport()
    {
        DateTime startDate = dpStartDate.Value;
        DateTime endDate = dpEndDate.Value;
        // The dropdown values are the integer values of KioskTimezoneType.
        serverlib.Reports.KioskTimezoneType queryTimezone = (serverlib.Reports.KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);

        //Store the currently selected minimum pages count value
        GlobalProperties.cUsertoken["KioskUsageOverviewReport_MinPages"] = this.numMinPages.Value.ToString();
        // Each scope passes its own ID from GlobalProperties. An unknown mode stores null, which
        // ShowReport shows as the no-data message.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                LastStatsData = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetKioskReport(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, startDate, endDate, queryTimezone, (int)numMinPages.Value, ShowInactive, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Project:
                LastStatsData = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetProjectReport(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, startDate, endDate, queryTimezone, (int)numMinPages.Value, ShowInactive, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Site:
                LastStatsData = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetSiteReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, startDate, endDate, queryTimezone, (int)numMinPages.Value, ShowInactive, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Group:
                LastStatsData = serverlib.Reports.KioskUsage.KioskUsageOverviewReport.GetGroupReport(GlobalProperties.cUsertoken, GlobalProperties.cGroupID, startDate, endDate, queryTimezone, (int)numMinPages.Value, ShowInactive, GlobalProperties.cDBConn);
                break;
            default:
                LastStatsData = null;
                break;
        }
    }
    private void ShowReport()
    {
        DataTable sourceData = LastStatsData;
        // A null result is swapped for an empty table so that binding still works and the no-data
        // label is shown.
        if (sourceData == null)
            sourceData = new DataTable();

        // SortReport sets Sort on the DefaultView of the same cached table, so the view bound
        // below is already sorted.
        SortReport();

        // The page size must be set before DataBind so that PageCount and the pager built in
        // gvStats_DataBound use it.
        gvStats.PageSize = this.GridPageSize;
        this.gvStats.DataSource = sourceData.DefaultView;
        this.gvStats.DataBind();
        lblNoSessionData.Visible = (sourceData.Rows.Count == 0);
        gvStats.Visible = !lblNoSessionData.Visible;

    }

    private void SortReport()
    {
        DataTable sourceData = LastStatsData;
        if (sourceData == null)
            return;
        // The sort column names must match the columns returned by the report query.
        int selectedSort = Convert.ToInt32(ddlSort.SelectedValue);
        DataView dv = sourceData.DefaultView;
        switch (selectedSort)
        {
            case 1: dv.Sort = "sessionCnt"; break;
            case 2: dv.Sort = "pageCnt"; break;
            case 0:
            default:
                // Any unknown value falls back to an ascending sort by project, then kiosk name,
                // then unit name.
                dv.Sort = "project, kiosk_name, unit_name"; break;
        }

    }

    #endregion

    #region Page Control Events
    protected void ddlSort_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Saving the choice lets Page_Load restore it on the next first load.
        GlobalProperties.cUsertoken["KioskUsageOverviewReport_SortOrder"] = ddlSort.SelectedValue;
        ShowReport();
    }

    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        // The chosen timestamp type becomes the global default used to preselect the dropdown on
        // later first loads.
        GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)Convert.ToInt32(this.ddlTimestampType.SelectedValue);

        RunReport();
        ShowReport();
    }

    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        // DatatableToCSV uses column.Caption instead of Column.Columnname
        string result = CS_Utility_Lib.Database.Utils.DatatableToCSV(LastStatsData.DefaultView.ToTable(), true);

        Response.Clear();
        Response.Buffer = true;
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=KioskUsageOverviewReport.csv");
        Response.Charset = "";
        Response.Output.Write(result);
        // Response.End stops page processing, so no page markup is added after the CSV content.
        Response.End();
    }

    protected void gvStats_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvStats.PagerSettings.Visible = true;
    }
    protected void gvStats_DataBound(object sender, EventArgs e)
    {
        gvStats.PagerSettings.Visible = true;

        // The bottom pager row can be null, for example when the grid has no rows, so the pager
        // controls are set up only when it exists.
        GridViewRow gvr = this.gvStats.BottomPagerRow;
        if (gvr == null) return;
        gvr.Visible = true;

        DropDownList pageDropDownList = (DropDownList)gvr.FindControl("ddlPages");
        Label pageCountLabel = (Label)gvr.FindControl("lblPageCount");

        DropDownList pageSizeDropDownList = (DropDownList)gvr.FindControl("ddlPageSize");

        // One item is added per page, labelled from 1. For example, 40 rows at a page size of 15
        // give PageCount 3 and items "1", "2", "3". An item's index equals its zero-based page
        // index, which ddlPages_SelectedIndexChanged relies on.
        for (int i = 0; i < gvStats.PageCount; i++)
        {
            int intPageNumber = i + 1;
            ListItem lstItem = new ListItem(intPageNumber.ToString());
            if (i == gvStats.PageIndex)
                lstItem.Selected = true;

            pageDropDownList.Items.Add(lstItem);
        }

        pageCountLabel.Text = "of " + gvStats.PageCount.ToString();


        // If the saved size is not one of the dropdown options, the first option is saved and
        // selected. The grid was already bound with the old size in this render, so the new size
        // takes effect on the next bind.
        ListItem sizeItem = pageSizeDropDownList.Items.FindByValue(GridPageSize.ToString());
        if (sizeItem != null)
            pageSizeDropDownList.SelectedIndex = pageSizeDropDownList.Items.IndexOf(sizeItem);
        else
        {
            this.GridPageSize = Convert.ToInt32(pageSizeDropDownList.Items[0].Value);
            pageSizeDropDownList.SelectedIndex = 0;
        }
    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow gvr = this.gvStats.BottomPagerRow;
        if (gvr == null) return;
        DropDownList ddl = (DropDownList)gvr.FindControl("ddlPages");
        // SelectedIndex can be used directly as PageIndex because items were added in page order
        // starting at zero.
        gvStats.PageIndex = ddl.SelectedIndex;
        ShowReport();
    }

    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow gvr = this.gvStats.BottomPagerRow;
        if (gvr == null) return;
        DropDownList ddl = (DropDownList)gvr.FindControl("ddlPageSize");
        this.GridPageSize = Convert.ToInt32(ddl.SelectedValue);
        ShowReport();
    }

    protected void gvStats_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only Page commands are handled; any other command leaves the grid unchanged.
        if (e.CommandName.ToLower() != "page")
            return;

        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first": gvStats.PageIndex = 0; break;
            case "prev": if (gvStats.PageIndex > 0) gvStats.PageIndex--; break;
            // The index is clamped so it stays in range; for example, with PageCount 3 and
            // PageIndex 2, "next" leaves the index at 2.
            case "next": if (gvStats.PageIndex < gvStats.PageCount - 1) gvStats.PageIndex++; break;
            // If PageCount is 0 this sets PageIndex to -1; ShowReport then rebinds.
            case "last": gvStats.PageIndex = gvStats.PageCount - 1; break;
            default:
                return;             // <------- returning here to avoid calling ShowReport()
        }
        ShowReport();
    }
    /// <summary>
    /// Paging is done in gvStats_RowCommand. When this handler is attached, the GridView's
    /// PageIndexChanging event is handled and does nothing.
    /// </summary>
    protected void gvStats_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

    }

    #endregion


}
