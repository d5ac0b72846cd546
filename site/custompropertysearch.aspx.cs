/*
 * Lets a user search the site's kiosks by one custom property name and a value, page through the
 * matches, open a kiosk by clicking its row, and put checked kiosks into a new group under a
 * chosen parent group. A second view lists the property names so that checked ones can be deleted.
 * The property name list, the grid page size and the last search results are kept in ViewState, so
 * postbacks can rebind without searching again. Page_Load binds once on the first request, and
 * each handler rebinds only what it changed.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using ASP;
using serverlib;
using CS_Utility_Lib;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Kiosks;
using serverlib.Users.Roles;
using serverlib.Users;
using serverlib.Groups;
using serverlib.CustomData;

public class custompropertysearch : System.Web.UI.Page, IRequiresSessionState
{
    protected ctrl_headertextpanel htp;
    protected Label lbl_title;
    protected Addons_DeviceManager_tabcontrol ktSearch;
    protected Addons_DeviceManager_tabcontrol ktManage;
    protected CtrlReturnToMenu rtmReturnToSite;
    protected Label lblNoProps;
    protected Label lblPropName;
    protected DropDownList ddlPropName;
    protected Label lblPropVal;
    protected TextBox txtPropVal;
    protected Addons_DeviceManager_kbutton btnSearch;
    protected Panel pnlSearchCriteria;
    protected GridView gvResults;
    protected Addons_DeviceManager_kbutton btnCreateGroup;
    protected Panel pnlResults;
    protected Label lblGroupName;
    protected TextBox txtGroupName;
    protected Label lblParentGroup;
    protected TreeView tvParentGroup;
    protected Addons_DeviceManager_kbutton btnSaveGroup;
    protected Addons_DeviceManager_kbutton btnCancelGroup;
    protected Panel pnlCreateGroup;
    protected Label lblNoResults;
    protected View vwSearch;
    protected GridView gvPropList;
    protected Addons_DeviceManager_kbutton btnDelProps;
    protected View vwManage;
    protected MultiView mvMain;

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected global_asax ApplicationInstance
    {
        get
        {
            return (global_asax)(Context.ApplicationInstance);
        }
    }

    /// <summary>
    /// Created on first access for the current site and the kiosk data type, then stored in
    /// ViewState. Later postbacks reuse that stored object, so removals made in btnDelProps_Click
    /// act on the same list that SaveList then writes.
    /// </summary>
    private CustomDataNameList CurrNameList
    {
        get
        {
            if ((ViewState["CurrNameList"] != null) && ( ViewState["CurrNameList"] is CustomDataNameList))
            {
                return (CustomDataNameList)ViewState["CurrNameList"];
            }
            else
            {
                ViewState["CurrNameList"] = new CustomDataNameList(GlobalProperties.cSiteID, CustomDataType.Kiosk);
                return (CustomDataNameList)ViewState["CurrNameList"];
            }
        }
    }

    /// <summary>
    /// Read in this order: ViewState, then the user token's saved setting, then 15. For example, a
    /// token value of "25" gives 25 and caches it in ViewState. A missing or non-numeric token
    /// value gives 15.
    /// </summary>
    private int ResultsGridPageSize
    {
        get
        {
            if ((ViewState["ResultsGridPageSize"] == null) || (ViewState["ResultsGridPageSize"].GetType() != typeof(int)))
            {
                if ((GlobalProperties.cUsertoken["custompropertysearchResultsGridPageSize"] != null) && (Utils.IsNumeric(GlobalProperties.cUsertoken["custompropertysearchResultsGridPageSize"])))
                {
                    ViewState["ResultsGridPageSize"] = Convert.ToInt32( GlobalProperties.cUsertoken["custompropertysearchResultsGridPageSize"] );
                }
                else
                {
                    ViewState["ResultsGridPageSize"] = 15;
                }
            }
            return Convert.ToInt32(ViewState["ResultsGridPageSize"]);
        }
        // Writes to the user token as well as ViewState, so the chosen size carries over to later
        // visits, not only to this page's postbacks.
        set
        {
            GlobalProperties.cUsertoken["custompropertysearchResultsGridPageSize"] = value.ToString();
            ViewState["ResultsGridPageSize"] = value;
        }
    }

    /// <summary>
    /// Holds the full result table in ViewState. Paging and page-size changes rebind from it
    /// without running the search again. It stays null until the first search, and BindResultsGrid
    /// relies on that to show nothing.
    /// </summary>
    private DataTable SearchResults
    {
        get
        {
            if ((ViewState["SearchResults"] == null) || (ViewState["SearchResults"].GetType() != typeof(DataTable)))
            {
                return null;
            }
            return (DataTable)ViewState["SearchResults"];
        }
        set
        {
            ViewState["SearchResults"] = value;
        }
    }

    /// <summary>
    /// Adds the row-click handlers here because a postback reference registered for event
    /// validation can only be created during rendering.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        // Clean Up Edit Link For Grid Links
        for (int iRow = 0; iRow < gvResults.Rows.Count; iRow++)
        {
            if (gvResults.Rows[iRow].RowType == DataControlRowType.DataRow)
            {
                for (int j = 0; j < gvResults.Rows[iRow].Cells.Count; j++)
                {
                    bool bAssignClickEvent = true;
                    for (int i = 0; i < gvResults.Rows[iRow].Cells[j].Controls.Count; i++)
                    {
                        // Cells that hold the row's selection checkbox get no click handler, so
                        // ticking a box does not also open the kiosk.
                        if (gvResults.Rows[iRow].Cells[j].Controls[i].GetType() == typeof(CheckBox))
                        {
                            // Don't process clickability for cells with Chekboxes. We'll do it separately
                            bAssignClickEvent = false;
                            break;
                        }
                    }
                    if (bAssignClickEvent)
                    {
                        // Posting "Edit$n" back to the grid raises gvResults_RowEditing with
                        // NewEditIndex n. RowIndex counts rows on the current page only, and that
                        // matches gvResults.Rows there.
                        gvResults.Rows[iRow].Cells[j].Attributes.Add("onclick", ClientScript.GetPostBackClientHyperlink(gvResults, string.Format("Edit${0}", gvResults.Rows[iRow].RowIndex), true));
                    }
                }
            }
        }
        base.Render(writer);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Panel rightpane = (Panel)Master.FindControl("rightheader");
        // Runs on every request, postbacks included, so the header style survives each round trip.
        rightpane.CssClass = "rightheader_kiosksearch";

        if (!this.IsPostBack)
        {
            htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
            htp.Text += "<div class='desc'>Search and manage custom kiosk properties.</div>";
            // On the first request SearchResults is still null, so this call only hides the
            // results, no-results and create-group areas.
            BindResultsGrid();
            BindPropLists();
            // The search form is shown only when at least one property name exists to choose from,
            // because btnSearch_Click converts the selected value to a number.
            if (ddlPropName.Items.Count > 0)
            {
                pnlSearchCriteria.Visible = true;
                lblNoProps.Visible = false;
                ddlPropName.SelectedIndex = 0;
            }
            else
            {
                pnlSearchCriteria.Visible = false;
                lblNoProps.Visible = true;
            }
            // Set only on the first request; the button's visibility is then carried by the
            // control's own state on postbacks.
            btnCreateGroup.Visible = GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGroupsFull, GlobalProperties.cSiteID, RoleAccessType.Site);
        }
    }

    private void BindPropLists()
    {
        // Reloads the stored list before building the table, so the grid and drop-down show the
        // current names, including after deletions.
        CurrNameList.LoadList();
        DataTable oPropList = CurrNameList.GetNameListDT(true);
        // The returned table must have Name and Count columns for this sort to work. One sorted
        // view feeds both the management grid and the search drop-down, so both show the same
        // order.
        oPropList.DefaultView.Sort = "Name ASC, Count ASC";
        gvPropList.DataSource = oPropList.DefaultView;
        gvPropList.DataBind();
        ddlPropName.Items.Clear();
        ddlPropName.DataSource = oPropList.DefaultView;
        ddlPropName.DataBind();
    }

    private void BindResultsGrid()
    {
        // Hides all three areas first, so each call starts from a known state. As a result, any
        // rebind also closes the create-group form.
        pnlResults.Visible = false;
        lblNoResults.Visible = false;
        pnlCreateGroup.Visible = false;

        if ( SearchResults == null)
        {
            return;
        }
        // The page size must be set before DataBind so that PageCount and the rows shown use it.
        gvResults.PageSize = ResultsGridPageSize;
        gvResults.DataSource = SearchResults;
        gvResults.DataBind();

        if (gvResults.Rows.Count > 0)
        {
            pnlResults.Visible = true;
        }
        else
        {
            lblNoResults.Visible = true;
        }
    }

    /// <summary>
    /// Flips the header box and copies its new state to every row's box. Only rows on the current
    /// grid page exist in Rows, so other pages are left unchanged.
    /// </summary>
    protected void btnSelAll_Click(Object sender, EventArgs e)
    {
        //   Get a programmatic reference to the CheckBox
        CheckBox cbSelAll = (CheckBox)gvResults.HeaderRow.FindControl("chkSelAll");
        cbSelAll.Checked = !cbSelAll.Checked;
        for (int i = 0; i < gvResults.Rows.Count; i++)
        {
            CheckBox cbSel = (CheckBox)gvResults.Rows[i].FindControl("chkSel");
            cbSel.Checked = cbSelAll.Checked;
        }
    }

    /// <summary>
    /// Works like btnSelAll_Click, but for the property list's checkboxes.
    /// </summary>
    protected void btnSelAllProps_Click(Object sender, EventArgs e)
    {
        //   Get a programmatic reference to the CheckBox
        CheckBox cbSelAll = (CheckBox)gvPropList.HeaderRow.FindControl("chkSelAllProps");
        cbSelAll.Checked = !cbSelAll.Checked;
        for (int i = 0; i < gvPropList.Rows.Count; i++)
        {
            CheckBox cbSel = (CheckBox)gvPropList.Rows[i].FindControl("chkSelProp");
            cbSel.Checked = cbSelAll.Checked;
        }
    }

    /// <summary>
    /// Bind the Paging controls to the values selected
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvResults_DataBound(object sender, EventArgs e)
    {
        gvResults.PagerSettings.Visible = true;

        // There is no bottom pager row when the grid has no pager, for example before any search.
        // In that case the custom pager controls are not filled.
        GridViewRow bottomPagerRow = gvResults.BottomPagerRow;
        if (bottomPagerRow == null)
        {
            return;
        }

        bottomPagerRow.Visible = true;
        DropDownList ddlPages = (DropDownList)bottomPagerRow.FindControl("ddlPages");
        Label lblPageCount = (Label)bottomPagerRow.FindControl("lblPageCount");
        DropDownList ddlPageSize = (DropDownList)bottomPagerRow.FindControl("ddlPageSize");
        
        // Populate the drop down page index list
        for (int i = 0; i < gvResults.PageCount; i++)
        {
            int iPageVal = i + 1;
            ListItem lstItem = new ListItem(iPageVal.ToString());
            if (i == gvResults.PageIndex)
            {
                lstItem.Selected = true;
            }
            ddlPages.Items.Add(lstItem);
        }

        lblPageCount.Text = "of " + gvResults.PageCount.ToString();

        // Populate the drop down page size list
        ListItem orgItem = ddlPageSize.Items.FindByValue(ResultsGridPageSize.ToString());
        if (orgItem != null)
        {
            ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(orgItem);
        }
        else
        {
            ResultsGridPageSize = Convert.ToInt32(ddlPageSize.Items[0].Value);
            ddlPageSize.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Handle paging. Rebind the grid
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow bottomPagerRow = gvResults.BottomPagerRow;
        if (bottomPagerRow == null)
        {
            return;
        }
        DropDownList ddlPages = (DropDownList)bottomPagerRow.FindControl("ddlPages");
        // The list's SelectedIndex equals the zero-based page index because items were added in
        // page order from 0.
        gvResults.PageIndex = ddlPages.SelectedIndex;
        BindResultsGrid();
    }

    /// <summary>
    /// Handle paging. Rebind the grid
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow bottomPagerRow = gvResults.BottomPagerRow;
        if (bottomPagerRow == null)
        {
            return;
        }
        DropDownList ddlPageSize = (DropDownList)bottomPagerRow.FindControl("ddlPageSize");
        // Saves the new size through the property, so it is stored in the user token and in
        // ViewState. The grid then rebinds with it.
        ResultsGridPageSize = Convert.ToInt32(ddlPageSize.SelectedValue);
        BindResultsGrid();
    }


    /// <summary>
    /// Process the manual pagers used in the grid
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvResults_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only "page" commands are handled, compared without regard to case. Any other command,
        // including the row-click "Edit", goes to its own event.
        if (e.CommandName.ToLower() != "page")
        {
            return;
        }
        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first":
                gvResults.PageIndex = 0;
                break;
            case "prev":
                // Previous and next stay within the pages. For example, with PageCount 3 at
                // PageIndex 2, "next" leaves the index at 2.
                if (gvResults.PageIndex > 0)
                {
                    gvResults.PageIndex--;
                }
                break;
            case "next":
                if (gvResults.PageIndex < gvResults.PageCount - 1)
                {
                    gvResults.PageIndex++;
                }
                break;
            case "last":
                gvResults.PageIndex = gvResults.PageCount - 1;
                break;
            // An unknown argument returns before rebinding, so the grid stays as it is.
            default:
                return;
        }
        BindResultsGrid();
    }

    protected void gvResults_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {}

    protected void gvResults_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvResults.PagerSettings.Visible = true;
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // The local variable hides the property of the same name, so the next line must use
        // "this." to store the table. The drop-down's value is the numeric id of the chosen
        // property name.
        DataTable SearchResults = serverlib.Kiosks.UtilityFunctions.KioskCustomPropertySearch(Convert.ToInt32(ddlPropName.SelectedValue), txtPropVal.Text);
        this.SearchResults = SearchResults;
        BindResultsGrid();
    }

    protected void btnCreateGroup_Click(object sender, EventArgs e)
    {
        // The tree is rebuilt each time the form opens, so it shows the current group hierarchy.
        BindGroupTree();
        pnlResults.Visible = false;
        pnlCreateGroup.Visible = true;
    }

    private void BindGroupTree()
    {
        tvParentGroup.Nodes.Clear();
        int iSiteGroupId = serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID);
        GroupSettings oSiteGroup = new GroupSettings(iSiteGroupId);
        // Each node's value is the group id as text. btnSaveGroup_Click reads it back through
        // SelectedValue and checks that it is numeric.
        TreeNode tnroot = new TreeNode(oSiteGroup.GroupName, oSiteGroup.GroupID.ToString());
        tvParentGroup.Nodes.Add(tnroot);
        PopulateGroupNode(tnroot, oSiteGroup.GroupID);
        tvParentGroup.CollapseAll();
        // Selecting the root means a parent group is chosen even if the user never picks a node.
        tvParentGroup.Nodes[0].Select();
    }

    // Recursively add tree nodes
    private void PopulateGroupNode(TreeNode ParentNode, int ParentGroupId)
    {
        GroupSettings oParentGroup = new GroupSettings(ParentGroupId);
        // A group that does not hold subgroups ends the walk on this branch.
        if (oParentGroup.GroupType != GroupItemType.Groups)
        {
            return;
        }
        for (int child = 0; child < oParentGroup.Count; child++)
        {
            if (oParentGroup[child].ItemType == GroupItemType.Groups )
            {
                GroupSettings oChildGroup = new GroupSettings(oParentGroup[child].ChildItemID);
                if (oChildGroup.GroupType == GroupItemType.Groups)
                {
                    TreeNode tnNewNode = new TreeNode(oChildGroup.GroupName, oChildGroup.GroupID.ToString());
                    ParentNode.ChildNodes.Add(tnNewNode);
                    PopulateGroupNode(tnNewNode, oChildGroup.GroupID);
                }
            }
        }
    }

    protected void btnCancelGroup_Click(object sender, EventArgs e)
    {
        pnlResults.Visible = true;
        pnlCreateGroup.Visible = false;

    }

    protected void btnSaveGroup_Click(object sender, EventArgs e)
    {
        // Restores the results view before any check, so every early return below still leaves the
        // results on screen.
        pnlResults.Visible = true;
        pnlCreateGroup.Visible = false;
        if (txtGroupName.Text.Length <= 0)
        {
            return;
        }
        System.Collections.ArrayList KioskIds = new System.Collections.ArrayList();
        // Only checked rows on the current grid page are collected; boxes on other pages are not
        // part of Rows.
        for (int i = 0; i < gvResults.Rows.Count; i++)
        {
            CheckBox cbSel = (CheckBox)gvResults.Rows[i].FindControl("chkSel");
            if (cbSel.Checked)
            {
                HiddenField hfKioskId = (HiddenField)gvResults.Rows[i].FindControl("hfKioskId");
                KioskIds.Add(Convert.ToInt32(hfKioskId.Value));
            }
        }
        // Creates nothing when no kiosk is checked, as with an empty group name.
        if (KioskIds.Count <= 0)
        {
            return;
        }
        //adding to selected folder
        if ( !Utils.IsNumeric( tvParentGroup.SelectedValue ))
        {
            return;
        }
        // First creates the new group from the kiosk ids. Then, as a separate step, adds it as a
        // child of the selected parent and saves the parent. Until that save, the new group is not
        // linked under the parent.
        GroupSettings oSelSubGroup = serverlib.Kiosks.UtilityFunctions.CreateGroupFromKioskList(GlobalProperties.cUsertoken, GlobalProperties.cSiteID,txtGroupName.Text, (int[])KioskIds.ToArray(typeof(int)));
        GroupSettings oParentGroup = new GroupSettings(Convert.ToInt32(tvParentGroup.SelectedValue));
        oParentGroup.AddItem( new GroupItem(oSelSubGroup.GroupID,GroupItemType.Groups));
        oParentGroup.SaveSettings(GlobalProperties.cUsertoken);
    }

    protected void gvResults_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // Reads the kiosk id from the clicked row's hidden field, using the "Edit$n" index set up
        // in Render.
        HiddenField hfKioskId = (HiddenField)gvResults.Rows[e.NewEditIndex].FindControl("hfKioskId");
        int SelKioskId = Convert.ToInt32(hfKioskId.Value);
        GlobalProperties.cSelectedKioskID = SelKioskId;
        // Sets the project together with the kiosk, because the kiosk management page works on
        // both. The redirect ends this request.
        GlobalProperties.cProjectID = serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(SelKioskId);
        Response.Redirect("~/kioskmgmt.aspx?resettab=true");
    }

    /// <summary>
    /// Delete Selected Custom Properties
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDelProps_Click(object sender, EventArgs e)
    {
        // Removes each checked name from the in-memory list by its id. The list is saved once
        // after the loop and then rebound, so the grid and the search drop-down both stop offering
        // the deleted names.
        for (int i = 0; i < gvPropList.Rows.Count; i++)
        {
            CheckBox cbSel = (CheckBox)gvPropList.Rows[i].FindControl("chkSelProp");
            if (cbSel.Checked)
            {
                HiddenField hfID = (HiddenField)gvPropList.Rows[i].FindControl("hfID");
                int iPropId = System.Convert.ToInt32(hfID.Value);
                CurrNameList.RemoveAt( CurrNameList.IndexOf(iPropId) );
            }
        }
        CurrNameList.SaveList();
        BindPropLists();
    }
}
