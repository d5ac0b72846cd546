/*
 * Lists the kiosks of the current site or project, lets the user tick rows, and deletes the ticked
 * kiosks one at a time. On first load the page mode picks which MultiKioskDelete query builds the
 * table. That table is kept in view state so later postbacks can rebind the grid without querying
 * again. Paging is done by hand: the bottom pager row's dropdowns and the RowCommand handler
 * change PageIndex or the page size, then rebind through ShowReport. MultiKioskDelete checks
 * EditKiosksFull rights per project before it gathers kiosk ids and reads each kiosk's latest
 * heartbeat.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using serverlib.Kiosks;
using serverlib.Users.Roles;
using System.Web.UI.HtmlControls;

public class multi_kiosk_delete : System.Web.UI.Page, IRequiresSessionState
{
    protected ctrl_headertextpanel htp;
    protected CtrlReturnToMenu rtm;
    protected HtmlGenericControl deleteTitle;
    protected HtmlGenericControl noKiosks;
    protected GridView gvStats;
    protected HtmlGenericControl postDeleteMessage;
    protected Addons_DeviceManager_kbutton btnDelete;
    protected HyperLink btnCancel;
    protected Panel pnlCommandList;

    /// <summary>
    /// Constant value for the gridview's name used when getting/setting the grid's pagesize within and accross pages.
    /// </summary>
    private const string _gridPageSizeName = "multiDeleteKiosks_GridPageSize";

    /// <summary>
    /// The datatable where the kiosk data is stored.
    /// </summary>
    private DataTable cTable
    {
        // Kept in view state so it survives postbacks. It is null when the scope has no kiosks,
        // because GetDataTableForKiosks returns null for an empty id list, and BindGrid treats
        // null as the no-kiosks case.
        get { return ViewState["gvStatsData"] as DataTable; }
        set { ViewState["gvStatsData"] = value; }
    }

    /// <summary>
    /// Property to get/set the grid's page size.
    /// </summary>
    private int GridPageSize
    {
        // Looks in view state first, then in the user token, then falls back to 15, and caches the
        // result in view state. Example: the token holds "25", so view state becomes 25 and the
        // getter returns 25.
        get
        {
            if (ViewState[_gridPageSizeName] == null)
            {
                if (GlobalProperties.cUsertoken[_gridPageSizeName] == null)
                {
                    ViewState[_gridPageSizeName] = 15;
                }
                else
                {
                    ViewState[_gridPageSizeName] = Convert.ToInt32(GlobalProperties.cUsertoken[_gridPageSizeName]);
                }
            }
            return Convert.ToInt32(ViewState[_gridPageSizeName]);
        }
        // Writes to both stores so the choice lasts through postbacks (view state) and beyond this
        // page (user token).
        set
        {
            //Kiosk pagesize changed, save to GlobalProperties's usertoken and ViewState
            GlobalProperties.cUsertoken[_gridPageSizeName] = value.ToString();
            ViewState[_gridPageSizeName] = value;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, because it sits before the early return.
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_MultiKioskDelete";

        // On postback the data comes from view state and each event handler rebinds as needed, so
        // the query runs only on first load.
        if (IsPostBack)
        {
            return;
        }
        // Only site and project modes have a kiosk scope; in any other mode the grid is never
        // bound.
        if (GlobalProperties.cPageMode != GlobalProperties.PageModes.Project && GlobalProperties.cPageMode != GlobalProperties.PageModes.Site)
        {
            return;
        }
        RunReport();
        ShowReport();

        //Must be set to true or pagetool pagelist won't re-sort on paging
        gvStats.PagerSettings.Visible = true;
    }


    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
    }

    /// <summary>
    /// Sets the cancel target, the header text and the table according to the page mode.
    /// GetTableForSite and GetTableForProject throw TokenPermissionException when the token lacks
    /// rights, and that exception is not caught here. Names are HTML-encoded because htp.Text is
    /// rendered as markup.
    /// </summary>
    protected void RunReport()
    {
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                btnCancel.NavigateUrl = "~/sitemgmt.aspx";
                htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                cTable = MultiKioskDelete.GetTableForSite(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Project:
                btnCancel.NavigateUrl = "~/projectmgmt.aspx";
                htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                cTable = MultiKioskDelete.GetTableForProject(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, GlobalProperties.ShowInactiveProjSite, GlobalProperties.cDBConn);
                break;
        }
    }

    private void ShowReport()
    {
        BindGrid();
    }

    /// <summary>
    /// A null table hides the grid and both buttons and shows noKiosks. Otherwise the grid binds
    /// the table's DefaultView, using GridPageSize and whatever PageIndex the paging handlers last
    /// set.
    /// </summary>
    private void BindGrid()
    {
        if (cTable == null)
        {
            gvStats.Visible = false;
            noKiosks.Visible = true;
            btnCancel.Visible = false;
            btnDelete.Visible = false;
            deleteTitle.Visible = true;
        }
        else
        {
            gvStats.Visible = true;
            noKiosks.Visible = false;
            btnCancel.Visible = true;
            btnDelete.Visible = true;
            deleteTitle.Visible = true;

            //Set up GridView properties
            gvStats.PageSize = GridPageSize;

            //Use DataView instead of DataTable, consistency for paging
            gvStats.DataSource = cTable.DefaultView;

            //Bind the GridView and show
            gvStats.DataBind();
        }
    }

    /// <summary>
    /// Reads ids only from gvStats.Rows, which holds the rows of the displayed page. All ids are
    /// collected before any delete runs.
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        if (GlobalProperties.cPageMode != GlobalProperties.PageModes.Project && GlobalProperties.cPageMode != GlobalProperties.PageModes.Site)
        {
            return;
        }

        List<int> kioskIds = new List<int>();
        //For each checked kiosk, delete it.
        for (int i = 0; i < gvStats.Rows.Count; ++i)
        {
            GridViewRow row = gvStats.Rows[i];
            System.Web.UI.WebControls.CheckBox chkDelete = (System.Web.UI.WebControls.CheckBox)row.FindControl("checkBox_delete");
            int kiosk_id = 0;
            if (chkDelete.Checked)
            {
                // The first cell holds kiosk_id. A cell whose text does not parse as an integer is
                // skipped without notice.
                if (int.TryParse(row.Cells[0].Text, out kiosk_id))
                {
                    kioskIds.Add(kiosk_id);
                }
            }
        }
        int successfulCount = 0;
        foreach (int id in kioskIds)
        {
            // Each delete is tried on its own, so one failure lowers successfulCount but does not
            // stop the rest. Example: three kiosks are ticked and one delete throws, so the
            // message reads "2 out of 3".
            try
            {
                KioskSettings.DeleteKiosk(GlobalProperties.cUsertoken, id);
                ++successfulCount;
            }
            catch (Exception)
            {
            }
        }

        // When nothing is ticked, no message is shown and no reload happens. Otherwise the table
        // is queried again so the deleted kiosks disappear.
        if (kioskIds.Count > 0)
        {
            postDeleteMessage.InnerHtml = "<h4 style='margin-bottom: 5px;'>You have successfully deleted " + successfulCount + " out of " + kioskIds.Count + " kiosks.</h4>";
            RunReport();
            ShowReport();
        }
    }

    protected void btnSelectAll_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < gvStats.Rows.Count; i++)
        {
            CheckBox chkDelete = (CheckBox)(gvStats.Rows[i].FindControl("checkBox_delete"));
            chkDelete.Checked = true;
        }
    }

    protected void btnUnselectAll_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < gvStats.Rows.Count; i++)
        {
            CheckBox chkDelete = (CheckBox)(gvStats.Rows[i].FindControl("checkBox_delete"));
            chkDelete.Checked = false;
        }
    }

    /// <summary>
    /// Ticks rows whose heartbeat label holds the exact text gvStats_RowDataBound writes when the
    /// query found no heartbeat, so both strings must stay the same.
    /// </summary>
    protected void btnSelectAllDeadbeats_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < gvStats.Rows.Count; i++)
        {
            Label heartbeat = (Label)(gvStats.Rows[i].FindControl("heartbeat_timestamp_text"));
            if (heartbeat.Text == "No Heartbeat")
            {
                CheckBox chkDelete = (CheckBox)(gvStats.Rows[i].FindControl("checkBox_delete"));
                chkDelete.Checked = true;
            }
        }
    }

    /// <summary>
    /// Hides the first column (kiosk_id) for every row type except the pager, so header and data
    /// cells stay aligned while the pager row keeps its single cell.
    /// </summary>
    protected void gvStats_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType != DataControlRowType.Pager)
        {
            e.Row.Cells[0].Visible = false;
        }
        if (e.Row.RowType != DataControlRowType.DataRow)
        {
            return;
        }
        if (e.Row.DataItem == null)
        {
            return;
        }

        gvStats.PagerSettings.Visible = true;

        Label heartbeat = (Label)e.Row.FindControl("heartbeat_timestamp_text");
        object hb = ((System.Data.DataRowView)e.Row.DataItem)["heartbeat_timestamp"];
        string hbstr = "No Heartbeat";
        // DBNull here comes from the LEFT JOIN in GetDataTableForKiosks and means the kiosk has no
        // heartbeat rows at all.
        if (hb != DBNull.Value)
        {
            hbstr = ((DateTime)((System.Data.DataRowView)e.Row.DataItem)["heartbeat_timestamp"]).ToString();

        }
        heartbeat.Text = hbstr;
    }

    /// <summary>
    /// Fills the bottom pager's page list with 1..PageCount and selects the current page. Example:
    /// 40 rows at page size 15 give PageCount 3, so the items are "1", "2" and "3" and the label
    /// reads "of 3".
    /// </summary>
    protected void gvStats_DataBound(object sender, EventArgs e)
    {
        //Ensure the PagerSettings.Visible remains true on DataBound, and that the BottomPagerRow is set to visible
        gvStats.PagerSettings.Visible = true;
        GridViewRow BPRow = gvStats.BottomPagerRow;
        if (BPRow == null) { return; }
        BPRow.Visible = true;

        //Get the controls from the BottomPagerRow that need to be populated
        DropDownList pagenumDropDown = (DropDownList)BPRow.FindControl("ddlPages");
        Label pageCountLabel = (Label)BPRow.FindControl("lblPageCount");
        DropDownList pagedropDropDown = (DropDownList)BPRow.FindControl("ddlPageSize");

        for (int i = 0; i < gvStats.PageCount; i++)
        {
            int intPageNumber = i + 1;
            ListItem item = new ListItem(intPageNumber.ToString());
            if (i == gvStats.PageIndex)
            {
                item.Selected = true;
            }
            pagenumDropDown.Items.Add(item);
        }
        pageCountLabel.Text = "of " + gvStats.PageCount.ToString();

        //Make our selection in the page size drop down based off of our GridPageSize property
        ListItem newPageSelection = pagedropDropDown.Items.FindByValue(GridPageSize.ToString());
        // If GridPageSize is not one of the dropdown's values, the first option is used instead
        // and saved through the setter, which also writes it to the user token.
        if (newPageSelection != null)
        {
            pagedropDropDown.SelectedIndex = pagedropDropDown.Items.IndexOf(newPageSelection);
        }
        else
        {
            GridPageSize = Convert.ToInt32(pagedropDropDown.Items[0].Value);
            pagedropDropDown.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// SelectedIndex maps straight to the zero-based PageIndex, because page 1 sits at position 0
    /// in the list.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow BPRow = gvStats.BottomPagerRow;
        if (BPRow == null) { return; }
        DropDownList ddlPages = (DropDownList)BPRow.FindControl("ddlPages");

        gvStats.PageIndex = ddlPages.SelectedIndex;
        ShowReport();
    }

    /// <summary>
    /// Saves the new size in both stores, then rebinds; PageIndex is left as it was.
    /// </summary>
    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow BPRow = gvStats.BottomPagerRow;
        if (BPRow == null) { return; }
        DropDownList pagedropDropDown = (DropDownList)BPRow.FindControl("ddlPageSize");

        GridPageSize = Convert.ToInt32(pagedropDropDown.SelectedValue);
        ShowReport();
    }

    /// <summary>
    /// Handles the Page command with the arguments first, prev, next and last, compared without
    /// regard to case. Prev and next are bounds-checked so PageIndex stays within 0..PageCount-1,
    /// and any other argument returns without a rebind.
    /// </summary>
    protected void gvStats_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.ToLower() != "page")
        {
            return;
        }

        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first":
                gvStats.PageIndex = 0;
                break;
            case "prev":
                if (gvStats.PageIndex > 0)
                {
                    gvStats.PageIndex -= 1;
                }
                break;
            case "next":
                if (gvStats.PageIndex < (gvStats.PageCount - 1))
                {
                    gvStats.PageIndex += 1;
                }
                break;
            case "last":
                gvStats.PageIndex = gvStats.PageCount - 1;
                break;
            default:
                return;
        }

        ShowReport();
    }

    /// <summary>
    /// Left empty: the page change itself is done in gvStats_RowCommand, and this handler only
    /// gives the GridView a PageIndexChanging handler for its built-in Page command.
    /// </summary>
    protected void gvStats_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

    }
}

public class MultiKioskDelete
{
    /// <summary>
    /// Returns true as soon as any project of the site grants EditKiosksFull, and false when none
    /// does or the site has no projects.
    /// </summary>
    public static bool HasSitePermission(UserToken ut, int siteId, System.Data.IDbConnection dbc)
    {
        //Check if the UserToken has edit access to any project of the site
        int[] projectIds = serverlib.Sites.UtilityFunctions.GetProjectIdsFromSiteId(siteId, true);
        foreach (int pId in projectIds)
        {
            if (ut.DoesTokenAllow(RolePerms.EditKiosksFull, pId, RoleAccessType.Project))
            {
                return true;
            }
        }

        //User Doesn't have access
        return false;
    }
    /// <summary>
    /// Gathers kiosk ids only from the projects the token may edit and silently skips the others.
    /// It throws only when no project grants the right, which includes a site with no projects.
    /// Example: of projects 1, 2 and 3, only 2 is allowed, so only project 2's kiosks are listed.
    /// </summary>
    public static System.Data.DataTable GetTableForSite(UserToken ut, int siteId, bool showActive, System.Data.IDbConnection dbc)
    {
        bool hasPerm = false;
        List<int> kioskIds = new List<int>();
        int[] projectIds = serverlib.Sites.UtilityFunctions.GetProjectIdsFromSiteId(siteId, showActive);
        foreach (int pId in projectIds)
        {
            if (ut.DoesTokenAllow(RolePerms.EditKiosksFull, pId, RoleAccessType.Project))
            {
                hasPerm = true;
                kioskIds.AddRange(serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(pId, showActive));
            }
        }
        if (!hasPerm)
        {
            throw new serverlib.Users.Roles.TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
        }

        return GetDataTableForKiosks(kioskIds.ToArray(), dbc);
    }
    /// <summary>
    /// Checks the single project's right before reading any kiosk ids, so a refused token throws
    /// instead of getting a table.
    /// </summary>
    public static System.Data.DataTable GetTableForProject(UserToken ut, int projectId, bool showActive, System.Data.IDbConnection dbc)
    {
        if (!ut.DoesTokenAllow(RolePerms.EditKiosksFull, projectId, RoleAccessType.Project))
        {
            throw new serverlib.Users.Roles.TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
        }

        int[] kioskIds = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(projectId, showActive);
        return GetDataTableForKiosks(kioskIds, dbc);
    }
    /// <summary>
    /// Returns null for an empty id list, which the page shows as no kiosks.
    /// </summary>
    private static System.Data.DataTable GetDataTableForKiosks(int[] kiosk_id, System.Data.IDbConnection dbc)
    {
        if (kiosk_id.Length == 0)
        {
            return null;
        }

        string kiosk_id_str = serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(kiosk_id);
        // The LEFT JOIN against each kiosk's MAX(server_timestamp) keeps kiosks with no heartbeat,
        // giving them a NULL heartbeat_timestamp. The inner joins leave out kiosks whose project
        // or site row is missing. kiosk_id must stay the first column, because the page hides that
        // cell and reads ids from it.
        string cstr = "SELECT tbl_kiosk.kiosk_id, tbl_kiosk.unit_name, tbl_site.site_name, tbl_project.Project AS project_name, tbl_kiosk.kiosk_name, heartbeat.server_timestamp AS heartbeat_timestamp FROM tbl_kiosk LEFT JOIN ( SELECT heartbeat.server_timestamp, heartbeat.kiosk_id FROM ( SELECT MAX(tbl_heartbeat.server_timestamp) AS server_timestamp, tbl_heartbeat.kiosk_id FROM tbl_heartbeat WHERE tbl_heartbeat.kiosk_id IN (" + kiosk_id_str + ") GROUP By tbl_heartbeat.kiosk_id ) heartbeat ) heartbeat ON tbl_kiosk.kiosk_id = heartbeat.kiosk_id INNER JOIN tbl_project ON tbl_project.Project_ID = tbl_kiosk.project_ID INNER JOIN tbl_site ON tbl_site.site_id = tbl_project.site_id WHERE tbl_kiosk.kiosk_id IN (" + kiosk_id_str + ") ORDER BY tbl_site.site_name, tbl_project.project, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name";

        // When the caller passes null, this method opens its own connection and closes it in the
        // finally block, even if the query throws. A connection passed in is used as is and left
        // open.
        bool flag_dbc_needs_opening_and_closing = false;
        if (dbc == null)
        {
            dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            dbc.Open();
            flag_dbc_needs_opening_and_closing = true;
        }
        System.Data.DataTable dt;
        try
        {
            dt = CS_Utility_Lib.Database.Utils.GetDataTable(cstr, dbc);
        }
        finally
        {
            if (flag_dbc_needs_opening_and_closing == true)
            {
                dbc.Close();
            }
        }
        return dt;
    }
}
