/*
 * Shows per-kiosk database row counts for the current scope: one kiosk, a project, a site, a
 * group, or the whole server, as chosen by GlobalProperties.cPageMode. On the first request
 * Page_Load sets the header and return buttons for that mode. RunReport then stores the query
 * result in ViewState through LastStatsData, and ShowReport binds it to the stats grid plus a
 * one-row totals grid built by CreateTotals. Postbacks for paging, page size, sorting and CSV
 * export all reuse that ViewState copy rather than querying again. The grid page size is kept both
 * in ViewState and in the user token store, so it carries across visits.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using serverlib.Kiosks;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Groups;
using serverlib.Reports;
using serverlib.Reports.DatabaseInformation;
using serverlib;
using CS_Utility_Lib;


public class databaseInformationPerKiosk : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// One key is used for both the ViewState entry and the user token entry, so the two stores
    /// stay paired for the page size.
    /// </summary>
    const string _gridPageSizeName = "databaseInfo_PerKiosk_GridPageSize";

    protected ctrl_headertextpanel Ctrl_headertextpanel1;
    protected LinkButton btnReturnToServerMenu;
    protected LinkButton btnReturnToKioskMenu;
    protected LinkButton btnReturnToSiteMenu;
    protected LinkButton btnReturnToProjectMenu;
    protected LinkButton btnReturnToGroupMenu;
    protected Addons_DeviceManager_kbutton btnGetCSV;
    protected Label lblNoSessionData;
    protected GridView gvStatsTotal;
    protected HtmlGenericControl divTotals;
    protected HtmlGenericControl perKioskID;
    protected GridView gvStats;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)HttpContext.Current.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)HttpContext.Current.ApplicationInstance;
        }
    }


    /// <summary>
    /// The report data from the last query, kept in the ViewState
    /// </summary>
    private DataTable LastStatsData
    {
        // Because the table lives in ViewState, it travels with the page on every postback; the
        // grid and CSV handlers read it back from there, and only the first load runs RunReport.
        get { return ViewState["gvStatsData"] as DataTable; }
        set { ViewState["gvStatsData"] = value; }
    }
    // tells the page if it should show in active kiosks and projects/sites
    private bool ShowInactive
    {
        get
        {
            // A missing or non-bool entry is replaced by the global setting, so the first read
            // seeds ViewState and later reads return that stored value.
            if ((ViewState["ShowInactive"] == null) || (ViewState["ShowInactive"].GetType() != typeof(System.Boolean)))
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            return (bool)ViewState["ShowInactive"];
        }
        set { ViewState["ShowInactive"] = value; }
    }

    /// <summary>
    /// Property get the pagesize saved into the DB for the particular page.
    /// If the property is not there it sets it to 15.
    /// </summary>
    private Int32 GridPageSize
    {
        get 
        {
            // The lookup order is ViewState, then the user token store, then a default of 15. For
            // example, a token value of "25" is converted and cached as 25, and later reads of the
            // property skip the token store.
            if (ViewState[ _gridPageSizeName] == null)
            {
                if (GlobalProperties.cUsertoken[_gridPageSizeName] == null)
                {
                    ViewState[ _gridPageSizeName] = 15;
                }
                else
                {
                    ViewState[ _gridPageSizeName] = Convert.ToInt32(GlobalProperties.cUsertoken[ _gridPageSizeName]);
                }
            }
            // Convert.ToInt32 handles the cached value, whether it is the int default or the
            // converted token string.
            return Convert.ToInt32(ViewState[ _gridPageSizeName]); 
        }
        set
        {
            GlobalProperties.cUsertoken[ _gridPageSizeName] = value.ToString();  // you can only save the DB as strings
            ViewState[ _gridPageSizeName] = value; 
        }
    }
    
    
    /// <summary>
    /// This runs after the postback events have already rebound the grid, so a changed global
    /// setting only affects the next RunReport, which happens on a fresh, non-postback load.
    /// </summary>
    protected override void  OnPreRender(EventArgs e)
    {
        // check for changed in ShowInactive Items
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite )
            ShowInactive = GlobalProperties.ShowInactiveProjSite;

        base.OnPreRender(e);
    }

    #region PageLoad
    protected void Page_Load(object sender, EventArgs e)
    {
        // This sits above the postback check so the header skin is applied on every request, not
        // just the first.
        Panel rPanel = (Panel)Master.FindControl("rightheader");        // Skin the upper header
        rPanel.CssClass = "rightheader_databaseInfoPerKiosk";

        // Postbacks stop here; event handlers redisplay the data already held in LastStatsData
        // instead of reloading it.
        if (IsPostBack == true)
            return;

        // Set the HeaderTextPanel properly.
        switch (GlobalProperties.cPageMode)
        {
            // Each mode shows only the return button for its own scope. The default case is server
            // scope, which clears the header and shows only the server return button.
            case GlobalProperties.PageModes.Kiosk:
                this.Ctrl_headertextpanel1.Text = "KIOSK";
                this.Ctrl_headertextpanel1.Text = GlobalProperties.GetKioskHeaderString();
                this.btnReturnToServerMenu.Visible = false;
                this.btnReturnToSiteMenu.Visible = false;
                this.btnReturnToProjectMenu.Visible = false;
                this.btnReturnToKioskMenu.Visible = true;
                this.btnReturnToGroupMenu.Visible = false;
                break;

            case GlobalProperties.PageModes.Project:
                this.Ctrl_headertextpanel1.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                this.btnReturnToServerMenu.Visible = false; 
                this.btnReturnToSiteMenu.Visible = false;
                this.btnReturnToProjectMenu.Visible = true;
                this.btnReturnToKioskMenu.Visible = false;
                this.btnReturnToGroupMenu.Visible = false;
                break;
            case GlobalProperties.PageModes.Site:
                this.Ctrl_headertextpanel1.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                this.btnReturnToServerMenu.Visible = false;
                this.btnReturnToSiteMenu.Visible = true;
                this.btnReturnToProjectMenu.Visible = false;
                this.btnReturnToKioskMenu.Visible = false;
                this.btnReturnToGroupMenu.Visible = false;
                break;
            case GlobalProperties.PageModes.Group:
                this.Ctrl_headertextpanel1.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                this.btnReturnToServerMenu.Visible = false;
                this.btnReturnToSiteMenu.Visible = false;
                this.btnReturnToProjectMenu.Visible = false;
                this.btnReturnToKioskMenu.Visible = false;
                this.btnReturnToGroupMenu.Visible = true;
                break;
            default:
                this.Ctrl_headertextpanel1.Text = string.Empty;
                this.btnReturnToServerMenu.Visible = true;
                this.btnReturnToSiteMenu.Visible = false;
                this.btnReturnToProjectMenu.Visible = false;
                this.btnReturnToKioskMenu.Visible = false;
                this.btnReturnToGroupMenu.Visible = false;
                break;
        }
        // hide the ctrl_headertextpanel if there is no text in the top
        this.Ctrl_headertextpanel1.Visible = !String.IsNullOrEmpty(this.Ctrl_headertextpanel1.Text);

        ((lornetix)this.Master).LeftNavHidden = true;

        // Order matters: RunReport must fill LastStatsData before ShowReport reads it.
        RunReport();
        ShowReport();
    }// end of Page_Load()
    #endregion

    #region query/calculation routines 
    private void RunReport()         // query the database
    {
        // Each mode passes the user token, its scope id from GlobalProperties and the ShowInactive
        // flag. Server scope takes no id.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                LastStatsData = KioskDatabaseInformation.GetKioskReport(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, ShowInactive, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Project:
                LastStatsData = KioskDatabaseInformation.GetProjectReport(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, ShowInactive, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Site:
                LastStatsData = KioskDatabaseInformation.GetSiteReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, ShowInactive, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Group:
                LastStatsData = KioskDatabaseInformation.GetGroupReport(GlobalProperties.cUsertoken, GlobalProperties.cGroupID, ShowInactive, GlobalProperties.cDBConn);
                break;
            default:
                LastStatsData = KioskDatabaseInformation.GetServerReport(GlobalProperties.cUsertoken, ShowInactive, GlobalProperties.cDBConn);
                break;
        }
    }

    private void ShowReport()
    {
        // An empty table stands in for missing data so the clone and bind below have a schema to
        // work with.
        DataTable dt = this.LastStatsData;
        if (dt == null)
            dt = new DataTable();
        DataTable totals;
        // Clone copies only the columns, so the totals table matches the stats grid's layout and
        // starts with no rows until CreateTotals adds one.
        totals = dt.Clone();
        CreateTotals(totals);


        // SortReport sets the sort on LastStatsData.DefaultView, which is the same view bound next
        // whenever dt came from LastStatsData.
        SortReport();
        // Bind the data to the Grid
        gvStats.PageSize = this.GridPageSize;
        gvStats.DataSource = dt.DefaultView;
        gvStats.DataBind();
        // The grid's visibility follows the no-data label's state at this point. The empty-result
        // block at the end hides the grid again when there are no rows.
        gvStats.Visible = !lblNoSessionData.Visible;

        // Bind the totals data
        gvStatsTotal.DataSource = totals.DefaultView;
        gvStatsTotal.DataBind();

        // In kiosk mode there is only one kiosk, so the totals grid is hidden. The pager row is
        // still shown, but every navigation and page-size control in it is hidden.
        if (GlobalProperties.cPageMode == GlobalProperties.PageModes.Kiosk)
        {
            divTotals.Visible = false;
            GridViewRow _bottomPagerRow = this.gvStats.BottomPagerRow;
            if (_bottomPagerRow == null) return;            // The GridView is not visible...should never happen
            _bottomPagerRow.Visible = true;
            LinkButton _btnFirstPage = (LinkButton)_bottomPagerRow.FindControl("btnFirstPage");
            LinkButton _btnPrevPage = (LinkButton)_bottomPagerRow.FindControl("btnPrevPage");
            DropDownList _ddlPages = (DropDownList)_bottomPagerRow.FindControl("ddlPages");
            Label _lblPageCount = (Label)_bottomPagerRow.FindControl("lblPageCount");
            DropDownList _ddlPageSize = (DropDownList)_bottomPagerRow.FindControl("ddlPageSize");
            LinkButton _btnNextPage = (LinkButton)_bottomPagerRow.FindControl("btnNextPage");
            LinkButton _btnLastPage = (LinkButton)_bottomPagerRow.FindControl("btnLastPage");
            Label _lblPageSize = (Label)_bottomPagerRow.FindControl("lblPageSize");
            _btnFirstPage.Visible = false;
            _btnPrevPage.Visible = false;
            _ddlPages.Visible = false;
            _lblPageCount.Visible = false;
            _ddlPageSize.Visible = false;
            _btnNextPage.Visible = false;
            _btnLastPage.Visible = false;
            _lblPageSize.Visible = false;
        }

        // An empty result hides the grids, the CSV button and the per-kiosk section, and shows the
        // no-data label instead.
        if (LastStatsData.Rows.Count == 0)
        {
            this.divTotals.Visible = false;
            this.lblNoSessionData.Visible = true;

            this.btnGetCSV.Visible = false;
            this.perKioskID.Visible = false;
            this.gvStats.Visible = false;
        }
    }

    /// <summary>
    /// The function adds exactly one row of sums to the given table. Each count column is summed
    /// only over rows whose value is above zero. For example, values 10, 0 and 5 give 15. When no
    /// row passes the filter, Compute returns DBNull, which is written as 0. The name columns get
    /// "-" as a placeholder.
    /// </summary>
    private void CreateTotals(DataTable totals)
    {
        // create a row of totals
        DataRow tRow = totals.NewRow();  // add this to the total data table

        tRow["kiosk_name"] = "-";
        tRow["unit_name"] = "-";
        // do the totals

        object tblKioskEvents = LastStatsData.Compute("Sum(tbl_kiosk_events)", "tbl_kiosk_events > 0");
        object tblStatusHist = LastStatsData.Compute("Sum(tbl_status_hist)", "tbl_status_hist > 0");
        object tblStatusHistDet = LastStatsData.Compute("Sum(tbl_status_hist_det)", "tbl_status_hist_det > 0");
        object tblHeartbeat = LastStatsData.Compute("Sum(tbl_heartbeat)", "tbl_heartbeat > 0");
        object tblStatsMaster = LastStatsData.Compute("Sum(tbl_kiosk_stats_master)", "tbl_kiosk_stats_master > 0");
        object tblStatsDet = LastStatsData.Compute("Sum(tbl_kiosk_stats_det)", "tbl_kiosk_stats_det > 0");

        // DBNull here means no row passed the filter, or the table had no rows.
        tRow["tbl_kiosk_events"] = (tblKioskEvents == System.DBNull.Value) ? 0 : Convert.ToInt32(tblKioskEvents);
        tRow["tbl_status_hist"] = (tblStatusHist == System.DBNull.Value) ? 0 : Convert.ToInt32(tblStatusHist);
        tRow["tbl_status_hist_det"] = (tblStatusHistDet == System.DBNull.Value) ? 0 : Convert.ToInt32(tblStatusHistDet);
        tRow["tbl_heartbeat"] = (tblHeartbeat == System.DBNull.Value) ? 0 : Convert.ToInt32(tblHeartbeat);
        tRow["tbl_kiosk_stats_master"] = (tblStatsMaster == System.DBNull.Value) ? 0 : Convert.ToInt32(tblStatsMaster);
        tRow["tbl_kiosk_stats_det"] = (tblStatsDet == System.DBNull.Value) ? 0 : Convert.ToInt32(tblStatsDet);

        totals.Rows.Add(tRow);
    }

    private void SortReport()
    {
        DataTable dt = this.LastStatsData;
        if (dt == null) return;
        DataView dv = dt.DefaultView;
        dv.Sort = "kiosk_name, unit_name";
    }
    #endregion

    #region Control Changed Events
    protected void ddlSort_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The stored sort-order entry is reset to "0" before the cached data is redisplayed.
        GlobalProperties.cUsertoken["KioskMonthComparisonReport_SortOrder"] = "0";    // selecting a new Sort, erase the selected sort
        ShowReport();
    }
    /// <summary>
    ///  Output the CSV info.
    ///  
    ///  Note that we output the totals in the same table array as the current data.
    /// </summary>
    protected void btnGetCSV_Click(object sender, System.EventArgs e)
    {
        // The totals are rebuilt from the cached data, so the export matches what the page showed
        // without a new query.
        DataTable totals = LastStatsData.Clone();
        CreateTotals(totals);

        // CreateTotals always adds one row, so row 0 exists; its "-" placeholders are swapped for
        // a label that stands out in the file.
        if (totals.Rows.Count > 0)
        {
            // Replace the Totals' kiosk and unit names with "<Totals>"
            totals.Rows[0]["kiosk_name"] = "<Totals>";
            totals.Rows[0]["unit_name"] = "<Totals>";
        }
        // ToTable copies the rows in the view's current sort and filter. The totals block is
        // written first and the stats block directly after it, in one download.
        string csvOutTotals = CS_Utility_Lib.Database.Utils.DatatableToCSV(totals.DefaultView.ToTable(), true);
        string csvOutStats = CS_Utility_Lib.Database.Utils.DatatableToCSV(LastStatsData.DefaultView.ToTable(), true);

        // The buffered response is cleared so only the CSV text is sent. Response.End then stops
        // the rest of the page from rendering.
        Response.Clear();
        Response.Buffer = true;
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=databaseInformation_Server_perKiosk.csv");
        Response.Charset = "";
        Response.Output.Write(csvOutTotals);
        Response.Output.Write(csvOutStats);
        Response.End();
    }
    protected void gvStats_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // The pager is forced visible as each row binds, so the custom pager stays on.
        gvStats.PagerSettings.Visible = true;
    }

    #region GridView Paging controls
    protected void gvStats_DataBound(object sender, EventArgs e)
    {
        // The bottom pager row is shown even when there is a single page, so the page-size
        // selector can still be reached.
        this.gvStats.PagerSettings.Visible = true;
        GridViewRow _bottomPagerRow = this.gvStats.BottomPagerRow;
        if (_bottomPagerRow == null) return;            // The GridView is not visible...should never happen
        _bottomPagerRow.Visible = true;
        DropDownList _ddlPages = (DropDownList)_bottomPagerRow.FindControl("ddlPages");
        Label _lblPageCount = (Label)_bottomPagerRow.FindControl("lblPageCount");
        DropDownList _ddlPageSize = (DropDownList)_bottomPagerRow.FindControl("ddlPageSize");

        ListItem _pageItem;
        // The page list gets one item per page, numbered from 1, with the current page selected.
        // For example, 47 rows at 15 per page give PageCount 4 and items "1" to "4", and PageIndex
        // 2 selects "3".
        for (int i = 0; i < this.gvStats.PageCount; i++)
        {
            _pageItem = new ListItem((i + 1).ToString());
            if (i == this.gvStats.PageIndex)
            {   // current page
                _pageItem.Selected = true;
            }
            _ddlPages.Items.Add(_pageItem);
        }
        _lblPageCount.Text = "of " + this.gvStats.PageCount.ToString();

        // The page-size dropdown is matched on the item's value.
        ListItem _pageSizeItem = _ddlPageSize.Items.FindByValue(this.GridPageSize.ToString());
        if (_pageSizeItem != null)
        {   // NOTE:  This code is extremely odd.
            // The only way I got this to work was to give the ddlPageSize dropdown a single default item.
            // I had to set the SelectedIndex to the IndexOf of the _pageSizeItem I found above.  That was
            // the easy part, and it basically made no sense.
            // You would think you could just assign the SelectedValue property, but nope.
            // The second odd thing was the Else portion below.  It should never get there, but apparently
            // it happens randomly-ish.  But when it hit that code, it just reset everything, and it worked
            // just like it was supposed to.
            _ddlPageSize.SelectedIndex = _ddlPageSize.Items.IndexOf(_pageSizeItem);
        }
        else
        {
            // When the stored size has no matching item, the first item's value is used instead.
            // The setter also writes it back to the user token store, so the mismatch does not
            // persist.
            this.GridPageSize = Convert.ToInt32(_ddlPageSize.Items[0].Value);
            _ddlPageSize.SelectedIndex = 0;
        }
    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow _bottomPagerRow = this.gvStats.BottomPagerRow;
        if (_bottomPagerRow == null) return;            // The GridView is not visible...should never happen
        DropDownList _ddlPages = (DropDownList)_bottomPagerRow.FindControl("ddlPages");

        // The items were added in page order starting at 1, so the zero-based SelectedIndex equals
        // the target PageIndex.
        this.gvStats.PageIndex = _ddlPages.SelectedIndex;
        this.ShowReport();
    }

    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow _bottomPagerRow = this.gvStats.BottomPagerRow;
        if (_bottomPagerRow == null) return;            // The GridView is not visible...should never happen
        DropDownList _ddlPageSize = (DropDownList)_bottomPagerRow.FindControl("ddlPageSize");

        // The setter saves the new size to the user token store and ViewState; ShowReport then
        // applies it as the grid's PageSize before rebinding.
        this.GridPageSize = Convert.ToInt32(_ddlPageSize.SelectedValue);
        this.ShowReport();
    }

    protected void gvStats_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only paging commands are handled, matched case-insensitively; all other commands leave
        // the grid as it is.
        if (e.CommandName.ToLower() != "page") return;                  // We don't handle anything but paging commands.
        switch (e.CommandArgument.ToString().ToLower())
        {   // We have the paging buttons go to the first, previous, next, and last pages.
            case "first":
                this.gvStats.PageIndex = 0;
                break;
            case "prev":
                // The prev and next moves are clamped to the range 0 to PageCount - 1, so pressing
                // them at either end does nothing.
                if (this.gvStats.PageIndex > 0) this.gvStats.PageIndex--;
                break;
            case "next":
                if (this.gvStats.PageIndex < this.gvStats.PageCount - 1) this.gvStats.PageIndex++;
                break;
            case "last":
                this.gvStats.PageIndex = this.gvStats.PageCount - 1;
                break;
            // An unknown argument returns without rebinding.
            default:
                return;
        }
        // After a page change, the grid is rebound from the cached data at the new PageIndex.
        this.ShowReport();
    }

    /// <summary>
    /// The page index is moved in gvStats_RowCommand. This empty handler only gives the grid a
    /// PageIndexChanging handler to raise for its Page commands.
    /// </summary>
    protected void gvStats_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
    }

    #endregion        // GridView Paging controls

    #endregion        // Control Changed Events

}
