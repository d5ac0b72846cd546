/*
 * Code-behind for an ASP.NET page that shows kiosk creation records for a date range in a
 * sortable, paged grid and can download them as CSV. On the first request, Page_Load builds a
 * header for the current page mode, fills the sort list, sets the range to the last seven days,
 * and calls RunReport and then ShowReport. RunReport runs the query and keeps the resulting
 * DataTable in view state. ShowReport sorts that cached table and binds it to the grid. Later
 * postbacks for sorting and paging rebind the cached table, and only the View Report button
 * queries again. The sort choice and page size are saved in the user token so later requests start
 * with them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CS_Utility_Lib.Database;
using serverlib.Groups;
using serverlib.Kiosks;
using serverlib.Projects;
using serverlib.Reports;
using serverlib.Reports.Creation;
using serverlib.Sites;

public partial class KioskCreationReport : Page
{
    /// <summary>
    /// Used as the key for page size in both view state and the user token, so the two stores stay
    /// in step.
    /// </summary>
    const string _gridPageSizeName = "KioskCreationReport_GridPageSize";
    new protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    new protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Keeping the last query result in view state lets the sort, paging and CSV handlers work
    /// without another database call. It is null when the page mode has no report.
    /// </summary>
    DataTable LastStatsData
    {
        get { return ViewState["gvStatsData"] as DataTable; }
        set { ViewState["gvStatsData"] = value; }
    }

    private bool ShowInactive
    {
        get
        {
            // Falls back to the global setting when the value is missing or is not a bool.
            if (ViewState["ShowInactive"] == null || ViewState["ShowInactive"].GetType() != typeof(bool))
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            return (bool)ViewState["ShowInactive"];
        }
        set { ViewState["ShowInactive"] = value; }
    }

    int GridPageSize
    {
        get
        {
            // The value comes from view state first, then from the user token, and otherwise
            // defaults to 15. For example, a token value of "25" is cached here and returned as
            // 25.
            if (ViewState[_gridPageSizeName] == null)
            {
                if (GlobalProperties.cUsertoken[_gridPageSizeName] == null)
                    ViewState[_gridPageSizeName] = 15;
                else
                    ViewState[_gridPageSizeName] = Convert.ToInt32(GlobalProperties.cUsertoken[_gridPageSizeName]);
            }
            return Convert.ToInt32(ViewState[_gridPageSizeName]);
        }
        set
        {
            // Writing to the user token as well as view state keeps the chosen size for later
            // visits, not only for this page's postbacks.
            GlobalProperties.cUsertoken[_gridPageSizeName] = value.ToString();
            ViewState[_gridPageSizeName] = value;
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        // when the page loads we want to see if they have made a selection that has
        // changed the Show inactive / active session properties, and if so we need to change our own
        // session variable.
        if (this.ShowInactive != GlobalProperties.ShowInactiveProjSite)
            this.ShowInactive = GlobalProperties.ShowInactiveProjSite;

        // PreRender runs after the postback event handlers, so a report run in the same request
        // used the value stored before this sync.
        base.OnPreRender(e);
    }

    /// <summary>
    /// This method will respond to the page request or postback. On the first
    /// request it sets up the header, sort options and date range and then
    /// runs and shows the report.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // id of the menu block we are looking for
        System.Web.UI.WebControls.Panel blockbody = (System.Web.UI.WebControls.Panel)Master.FindControl("rightheader");

        // This is set on every request, including postbacks, because it comes before the postback
        // return.
        blockbody.CssClass = "rightheader_creationreport";
        // don't do this stuff again if it's a postback we should be fine loading the page

        if (IsPostBack) return;

        // populate this only when not a postback
        ddlSort.Items.Add(new ListItem("Name", "0"));
        // These values 0 to 2 match the cases in SortReport.
        ddlSort.Items.Add(new ListItem("Project", "1"));
        ddlSort.Items.Add(new ListItem("Time Created", "2"));

        string sortOrder = GlobalProperties.cUsertoken["KioskCreationReport_SortOrder"];
        // Restores the sort that ddlSort_SelectedIndexChanged saved on an earlier visit.
        if (sortOrder != null) ddlSort.SelectedValue = sortOrder;

        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                Ctrl_headertextpanel1.Text = "KIOSK";

                string kioskName = null;       // to be filled in
                string kioskUnitName = null;   // to be filled in
                string kioskDescription = null;// to be filled in
                // Fills the three ref strings. A false result clears the header, which is then
                // hidden below.
                if (serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID, ref kioskName, ref kioskUnitName, ref kioskDescription))
                {
                    // Names are HTML-encoded because Text is written out as markup. An empty
                    // description shows "..." instead.
                    Ctrl_headertextpanel1.Text = "<b>Kiosk: </b>" + HttpUtility.HtmlEncode(kioskName) + "<b> | Unit: </b>" + HttpUtility.HtmlEncode(kioskUnitName) +
                                                 "<div class='desc'><b>Description: </b>" + ((kioskDescription.Length > 0) ? HttpUtility.HtmlEncode(kioskDescription) : "...") + "</div>";
                }
                else
                {
                    Ctrl_headertextpanel1.Text = string.Empty;
                }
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

        // Hides the header when it is empty, such as after a failed kiosk lookup or in a mode that
        // no case handles.
        Ctrl_headertextpanel1.Visible = !string.IsNullOrEmpty(Ctrl_headertextpanel1.Text);

        // The default range is the seven days ending now.
        dpStartDate.Value = DateTime.Now.AddDays(-7);
        dpEndDate.Value = DateTime.Now;

        RunReport();
        ShowReport();
    }

    private void RunReport()
    {
        DateTime startDate = dpStartDate.Value;
        DateTime endDate = dpEndDate.Value;

        // Only Project and Site modes fetch data. Kiosk, Group and any other mode store null, so
        // ShowReport shows the no-data label.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Project:
                LastStatsData = serverlib.Reports.Creation.KioskCreationReport.GetProjectReport(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, startDate, endDate, ShowInactive, GlobalProperties.cDBConn);
                break;

            case GlobalProperties.PageModes.Site:
                LastStatsData = serverlib.Reports.Creation.KioskCreationReport.GetSiteReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, startDate, endDate, ShowInactive, GlobalProperties.cDBConn);
                break;

            default:
                LastStatsData = null;
                break;
        }
    }

    private void ShowReport()
    {
        // An empty table stands in for null so that binding still works and Rows.Count is 0.
        DataTable data = LastStatsData;
        if (data == null)
            data = new DataTable();

        // SortReport sets Sort on the cached table's DefaultView. When data is not null, that is
        // the same view bound just below, so the order applies to the grid.
        SortReport();

        // The page size must be set before DataBind so that the page count is worked out with it.
        gvStats.PageSize = GridPageSize;
        gvStats.DataSource = data.DefaultView;
        gvStats.DataBind();

        // The label and the grid are never shown together.
        lblNoSessionData.Visible = data.Rows.Count == 0;
        gvStats.Visible = !lblNoSessionData.Visible;
    }

    private void SortReport()
    {
        DataTable data = LastStatsData;
        if (data == null) return;

        // An unknown value falls through to the Name ordering.
        int sortType = Convert.ToInt32(ddlSort.SelectedValue);

        DataView dv = data.DefaultView;
        switch (sortType)
        {
            case 1: // Project
                // Each later column breaks ties left by the one before it.
                dv.Sort = "Project, kiosk_name, unit_name, Install_Date"; // default Row sort
                break;

            case 2: // Time Created
                dv.Sort = "Install_Date, Project, kiosk_name, unit_name"; // default Row sort
                break;

            case 0: // Name
            default:
                dv.Sort = "kiosk_name, unit_name, Project, Install_Date"; // default Row sort
                break;
        }
    }

    protected void ddlSort_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Saved so that Page_Load can restore it on the next first request.
        GlobalProperties.cUsertoken["KioskCreationReport_SortOrder"] = ddlSort.SelectedValue;
        ShowReport();
    }

    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        // Queries again using the date pickers' current values.
        RunReport();
        ShowReport();
    }

    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        DataTable data = LastStatsData ?? new DataTable();
        // Rows are written in the order of the table's default view, and the true argument is
        // passed to the CSV helper.
        string csvString = Utils.DatatableToCSV(data.DefaultView.ToTable(), true);

        Response.Clear();
        // Clearing the response and then buffering it keeps page markup out of the download.
        Response.Buffer = true; 
        Response.ContentType = "application/vnd.ms-excel"; 
        // The attachment header makes the browser save the file as KioskCreationReport.csv instead
        // of showing it.
        Response.AddHeader("Content-Disposition", "attachment;filename=KioskCreationReport.csv"); 
        Response.Charset = ""; 

        Response.Output.Write(csvString);
        // Ending the response stops the rest of the page lifecycle, so only the CSV text is sent.
        Response.End();
    }

    #region GridView paging code

    protected void gvStats_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Keeps the pager shown even when all rows fit on one page.
        gvStats.PagerSettings.Visible = true;
    }

    protected void gvStats_DataBound(object sender, EventArgs e)
    {
        gvStats.PagerSettings.Visible = true;
        // There is no bottom pager row when nothing was bound, so the pager setup is skipped.
        GridViewRow pagerRow = gvStats.BottomPagerRow;
        if (pagerRow == null) return;
        pagerRow.Visible = true;

        DropDownList ddlPages = (DropDownList)pagerRow.FindControl("ddlPages");
        Label lblPageCount = (Label)pagerRow.FindControl("lblPageCount");
        DropDownList ddlPageSize = (DropDownList)pagerRow.FindControl("ddlPageSize");

        // Adds one item per page, with 1-based labels and 0-based indexes. For example, 3 pages
        // give "1", "2" and "3", and PageIndex 1 selects "2".
        for (int i = 0; i < gvStats.PageCount; i++)
        {
            // Create a ListItem object to represent a page.
            int pageNumber = i + 1;
            ListItem item = new ListItem(pageNumber.ToString());

            if (i == gvStats.PageIndex)
                item.Selected = true; // Check to see if the page index identifies the current page. 
                                      // If so, select it.

            ddlPages.Items.Add(item); // Add the ListItem object to the DropDownList.
        }

        lblPageCount.Text = "of " + gvStats.PageCount.ToString(); // Display the number of pages.

        // select size as last viewed
        ListItem size = ddlPageSize.Items.FindByValue(GridPageSize.ToString());
        // If the stored size is not among the options (for example 15 when only 10 and 20 exist),
        // the first option is used and also saved through GridPageSize.
        if (size != null)
        {
            ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(size);
        }
        else
        {
            GridPageSize = Convert.ToInt32(ddlPageSize.Items[0].Value);
            ddlPageSize.SelectedIndex = 0;
        }
    }
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow pagerRow = gvStats.BottomPagerRow;
        if (pagerRow == null) return;
        DropDownList ddlPages = (DropDownList)pagerRow.FindControl("ddlPages");
        // Items were added in page order from 0, so the selected index is the page index.
        gvStats.PageIndex = ddlPages.SelectedIndex;

        ShowReport();
    }

    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow pagerRow = gvStats.BottomPagerRow;
        if (pagerRow == null) return;
        DropDownList ddlPageSize = (DropDownList)pagerRow.FindControl("ddlPageSize");
        // The setter saves the size, and ShowReport then applies it through gvStats.PageSize.
        GridPageSize = Convert.ToInt32(ddlPageSize.SelectedValue);

        ShowReport();
    }

    protected void gvStats_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Commands other than paging are ignored here.
        if (e.CommandName.ToLower() != "page") return;

        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first":
                gvStats.PageIndex = 0;
                break;
            case "prev":
                // Prev and Next only move when a neighbouring page exists, so the index stays
                // between 0 and PageCount - 1.
                if (gvStats.PageIndex > 0)
                    gvStats.PageIndex -= 1;
                break;
            case "next":
                if (gvStats.PageIndex < gvStats.PageCount - 1)
                    gvStats.PageIndex += 1;
                break;
            case "last":
                gvStats.PageIndex = gvStats.PageCount - 1;
                break;
            default:
                // An unrecognised argument returns without rebinding the grid.
                return;
        }

        ShowReport();
    }
    /// <summary>
    /// Left empty because RowCommand sets PageIndex itself. GridView needs a handler for this event
    /// when it is bound without a data source control.
    /// </summary>
    protected void gvStats_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
    }
    #endregion
}
