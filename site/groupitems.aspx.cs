/*
 * Edits the member list of one group: a grid shows the current child items, checked rows can be
 * removed, and a tree picker offers items from the current site to add. Every edit changes the
 * GroupSettings object kept in ViewState, so changes carry across postbacks. Nothing is written
 * back until the save button calls SaveSettings and redirects. What the picker tree holds depends
 * on the group type: projects, kiosks nested under projects, or nested groups starting from the
 * site's own group. Items already in the group are never offered as checkable.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;

using serverlib.Groups;
using serverlib.Kiosks;
using serverlib.Sites;

public class groupitems : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label lbl_title;
    protected ctrl_headertextpanel htp;
    protected LinkButton lb_returntomenu;
    protected Label lblNoItems;
    protected GridView gvGroupItems;
    protected Addons_DeviceManager_kbutton ImageButton1;
    protected Addons_DeviceManager_kbutton ImageButton2;
    protected Addons_DeviceManager_kbutton ImageButton3;
    protected Panel pnlItemList;
    protected TreeView tvItemPicker;
    protected Addons_DeviceManager_kbutton ImageButton4;
    protected Addons_DeviceManager_kbutton ImageButton5;
    protected Panel pnlItemPicker;

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// Creates GroupSettings for GlobalProperties.cGroupID on first access, or when the ViewState
    /// slot holds something of another type, and after that returns the stored instance. Because of
    /// this, RemoveAt and AddItem calls made in one postback are still there in the next.
    /// </summary>
    private GroupSettings CurrGroupSettings
    {
        get
        {
            if (ViewState["CurrGroupSettings"] == null || ViewState["CurrGroupSettings"].GetType() != typeof(GroupSettings))
                ViewState["CurrGroupSettings"] = new GroupSettings(GlobalProperties.cGroupID);

            return (GroupSettings)ViewState["CurrGroupSettings"];
        }
    }
 
    /// <summary>
    /// On every request this points the master page's header style and left navigation at the
    /// groups view. The header text and grid are filled only on the first request; postbacks rely
    /// on view state for them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Panel p = (Panel)Master.FindControl("rightheader");
        p.CssClass = "rightheader_GroupItems";

        MultiView m = (MultiView)Master.FindControl("mv_leftnavigation");
        View v = (View)m.FindControl("groupsView");
        m.SetActiveView(v);

        if (!IsPostBack)
        {
            this.htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
            this.BindItemGrid();
        }
    }

    /// <summary>
    /// Binds from the in-memory CurrGroupSettings, so the grid shows unsaved edits. Visibility is
    /// set from Rows.Count after binding: with zero rows the grid is hidden and lblNoItems is
    /// shown.
    /// </summary>
    private void BindItemGrid()
    {
        gvGroupItems.DataSource = CurrGroupSettings.GetGroupChildrenDT(GlobalProperties.ShowInactiveProjSite);
        gvGroupItems.DataBind();

        gvGroupItems.Visible = gvGroupItems.Rows.Count > 0;
        lblNoItems.Visible = gvGroupItems.Rows.Count <= 0;
    }

    /// <summary>
    /// Flips the header checkbox first, then copies its new state to every row. Example: header
    /// unchecked, rows checked/unchecked → header becomes checked and both rows become checked.
    /// </summary>
    protected void btnSelAll_Click(object sender, EventArgs e)
    {
        CheckBox ckSelAll = (CheckBox)gvGroupItems.HeaderRow.FindControl("chkSelAll");
        ckSelAll.Checked = !ckSelAll.Checked;

        for (int i = 0; i < gvGroupItems.Rows.Count; i++)
        {
            CheckBox ckSel = (CheckBox)gvGroupItems.Rows[i].FindControl("chkSel");
            ckSel.Checked = ckSelAll.Checked;
        }
    }

    /// <summary>
    /// Rebuilds the picker from scratch. The root is the current site, without a checkbox; it is
    /// selectable, so clicking it toggles the whole tree through tvItemPicker_SelectedNodeChanged.
    /// </summary>
    private void BindItemTree()
    {
        tvItemPicker.Nodes.Clear();
      
        SiteSettings site = new SiteSettings(GlobalProperties.cSiteID);
        TreeNode trnSiteRoot = new TreeNode(site.SiteName, GlobalProperties.cSiteID.ToString());
        trnSiteRoot.ShowCheckBox = false;
        trnSiteRoot.Checked = false;
        trnSiteRoot.SelectAction = TreeNodeSelectAction.Select;
        tvItemPicker.Nodes.Add(trnSiteRoot);

        // Kiosk groups also go through PopulateProjectTree, which nests kiosks under each project.
        // Any other group type leaves only the root node.
        switch (CurrGroupSettings.GroupType)
        {
            case GroupItemType.Projects:
                PopulateProjectTree(trnSiteRoot);
                break;
            case GroupItemType.Kiosks:
                PopulateProjectTree(trnSiteRoot);
                break;
            case GroupItemType.Groups:
                PopulateGroupTree(serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID), trnSiteRoot);         
                break;
        }

        tvItemPicker.Nodes[0].Expand();
    }  

    /// <summary>
    /// Adds one node per project returned for the user token and site. For Projects groups the
    /// project itself gets a checkbox and is left out if it is already a member. For Kiosks groups,
    /// projects are selectable parents without checkboxes.
    /// </summary>
    private void PopulateProjectTree(TreeNode CurrNode)
    {
        DataTable dtProjects = serverlib.MainMenu.GetProjectListDT(
            GlobalProperties.cUsertoken, GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite);

        for (int i = 0; i < dtProjects.Rows.Count; i++)
        {
            TreeNode trnProjectItem = new TreeNode(
                dtProjects.Rows[i]["Project"].ToString(), dtProjects.Rows[i]["Project_ID"].ToString());

            trnProjectItem.ShowCheckBox = false;
            trnProjectItem.Checked = false;
            trnProjectItem.SelectAction = TreeNodeSelectAction.None;

            if (CurrGroupSettings.GroupType == GroupItemType.Projects)
            {
                trnProjectItem.ShowCheckBox = true;

                // see if we already added the item to the list
                bool bFound = false;

                // Linear scan over current members, matching ChildItemID against this project's
                // id.
                for (int j = 0; j < CurrGroupSettings.Count; j++)
                {
                    if (CurrGroupSettings[j].ChildItemID == Convert.ToInt32(dtProjects.Rows[i]["Project_ID"]))
                    {
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)  // it's not in the list
                {
                    CurrNode.ChildNodes.Add(trnProjectItem);
                }
              
            }
            else if (CurrGroupSettings.GroupType == GroupItemType.Kiosks)
            {
                trnProjectItem.SelectAction = TreeNodeSelectAction.Select;

                // The project node is attached only when PopulateKioskTree returns true, so
                // projects with no kiosks rows never appear.
                if (PopulateKioskTree(Convert.ToInt32(dtProjects.Rows[i]["Project_ID"]), trnProjectItem))
                {
                    CurrNode.ChildNodes.Add(trnProjectItem);
                }
            }

            trnProjectItem = null;
        }
    }

    /// <summary>
    /// Adds a checkable node per kiosk, labelled "KioskName / UnitName" and valued with KioskID,
    /// and skips kiosks already in the group. Returns false only when the query yields no rows. If
    /// every kiosk is already a member it still returns true, and the project appears with no
    /// children.
    /// </summary>
    private bool PopulateKioskTree(int ProjectId, TreeNode CurrNode)
    {
        DataTable dtKiosks = serverlib.Kiosks.UtilityFunctions.GetProjectKioskListDT(GlobalProperties.cUsertoken, ProjectId, GlobalProperties.ShowInactiveProjSite);

        if (dtKiosks.Rows.Count <= 0)
            return false;

        for (int i = 0; i < dtKiosks.Rows.Count; i++)
        {
            TreeNode trnKioskItem = new TreeNode(dtKiosks.Rows[i]["KioskName"].ToString() + " / " + dtKiosks.Rows[i]["UnitName"].ToString(), 
                dtKiosks.Rows[i]["KioskID"].ToString());
            trnKioskItem.ShowCheckBox = true;
            trnKioskItem.Checked = false;
            trnKioskItem.SelectAction = TreeNodeSelectAction.None;

            // see if we already added the item to the list
            bool bFound = false;

            for (int j = 0; j < CurrGroupSettings.Count; j++)
            {
                if (CurrGroupSettings[j].ChildItemID == Convert.ToInt32(dtKiosks.Rows[i]["KioskID"]))
                {
                    bFound = true;
                    break;
                }
            }
            
            if (!bFound)  // it's not in the list
            {
                CurrNode.ChildNodes.Add(trnKioskItem);
            }

            trnKioskItem = null;
        }

        return true;
    }

    /// <summary>
    /// Recursive walk. The type check ends recursion at any id that GetGroupTypeFromGroupID does
    /// not report as a Groups-type group.
    /// </summary>
    private void PopulateGroupTree(int CurrItemId, TreeNode CurrNode)
    {
        // safeguard
        if (serverlib.Groups.UtilityFunctions.GetGroupTypeFromGroupID(CurrItemId) != GroupItemType.Groups)
            return;

        DataTable dtChildren = serverlib.Groups.UtilityFunctions.GetGroupChildren(CurrItemId, GlobalProperties.ShowInactiveProjSite);

        // For a site's own group, the site's orphaned groups are merged into the child list so
        // they can be picked as well.
        if (serverlib.Sites.UtilityFunctions.IsGroupIdSiteGroup(CurrItemId))
            MergeOrphansWithChildren(
                serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(CurrItemId), ref dtChildren);

        for (int i = 0; i < dtChildren.Rows.Count; i++)
        {
            TreeNode trnGroupItem = new TreeNode(
                dtChildren.Rows[i]["ActualItemName"].ToString(), dtChildren.Rows[i]["ActualItemID"].ToString());

            trnGroupItem.ShowCheckBox = false;
            trnGroupItem.Checked = false;
            trnGroupItem.SelectAction = TreeNodeSelectAction.None;

            // see if we already added the item to the list
            bool bFound = false;

            for (int j = 0; j < CurrGroupSettings.Count; j++)
            {
                if (CurrGroupSettings[j].ChildItemID == Convert.ToInt32(dtChildren.Rows[i]["ActualItemID"]))
                {
                    bFound = true;
                    break;
                }
            }
            
            // A checkbox is shown only when the item is not already a member, IsGrpIdParent is
            // false for it, and it is not the group being edited. Matching nodes stay uncheckable
            // but are still walked for children.
            if (bFound)
            {
             
            }
            else if (CurrGroupSettings.IsGrpIdParent(Convert.ToInt32(dtChildren.Rows[i]["ActualItemID"])))
            {

            }
            else if (CurrGroupSettings.GroupID == Convert.ToInt32(dtChildren.Rows[i]["ActualItemID"]))
            {

            }
            else
            {
                trnGroupItem.ShowCheckBox = true;
            }
            
            // Recursion runs before the attach decision, because a node without a checkbox is kept
            // only if it gained children. Example: a member group with two eligible subgroups is
            // kept as a plain parent; a member group with none is dropped.
            PopulateGroupTree(Convert.ToInt32(dtChildren.Rows[i]["ActualItemID"]), trnGroupItem);

            // don't bother adding the node if it has no children, and no check box
            if (trnGroupItem.ChildNodes.Count > 0 || trnGroupItem.ShowCheckBox == true)
                CurrNode.ChildNodes.Add(trnGroupItem);

            // Nodes with children become selectable, so clicking them toggles their whole subtree.
            if (trnGroupItem.ChildNodes.Count > 0)
                trnGroupItem.SelectAction = TreeNodeSelectAction.Select;

            trnGroupItem = null;
        }
    }
  
    /// <summary>
    /// Appends one Groups-type row per orphan, then sorts by name. DefaultView.ToTable returns a
    /// new table, which is why the caller's reference is replaced through ref. A null orphan table
    /// leaves the list unchanged and unsorted.
    /// </summary>
    private void MergeOrphansWithChildren(int SiteId, ref DataTable tblChildren)
    {
        DataTable dtOrphans = serverlib.Groups.UtilityFunctions.GetOrphanedGroupsForSite(SiteId);

        if (dtOrphans == null)
            return;

        for (int i = 0; i < dtOrphans.Rows.Count; i++)
        {
            DataRow row = tblChildren.NewRow();
            row["ActualItemType"] = Convert.ToInt32(GroupItemType.Groups);
            row["ActualItemName"] = (string)dtOrphans.Rows[i]["group_name"];
            row["ActualItemID"] = Convert.ToInt32(dtOrphans.Rows[i]["group_id"]);
            tblChildren.Rows.Add(row);

            row = null;
        }

        tblChildren.DefaultView.Sort = "ActualItemName ASC";
        tblChildren = tblChildren.DefaultView.ToTable();
    }

    /// <summary>
    /// Flips the clicked node's Checked state and copies it to all descendants, then expands the
    /// node. Clearing Selected afterwards lets a second click on the same node raise this event
    /// again, since the event fires only when the selection changes.
    /// </summary>
    protected void tvItemPicker_SelectedNodeChanged(object sender, EventArgs e)
    {
        if (tvItemPicker.SelectedNode == null)
            return;

        // check / uncheck all children nodes from the selected node
        tvItemPicker.SelectedNode.Checked = !tvItemPicker.SelectedNode.Checked;
        CheckNodes(tvItemPicker.SelectedNode, tvItemPicker.SelectedNode.Checked);

        tvItemPicker.SelectedNode.ExpandAll();
        tvItemPicker.SelectedNode.Selected = false;
    }

    /// <summary>
    /// Depth-first; every descendant gets the same value, whether or not it shows a checkbox.
    /// </summary>
    private void CheckNodes(TreeNode ParentNode, bool Checked)
    {
        for (int i = 0; i < ParentNode.ChildNodes.Count; i++)
        {
            ParentNode.ChildNodes[i].Checked = Checked;

            if (ParentNode.ChildNodes[i].ChildNodes.Count > 0)
                this.CheckNodes(ParentNode.ChildNodes[i], Checked);
        }
    }

    /// <summary>
    /// Maps each checked row's hidden item id to its index in CurrGroupSettings. Rows whose id is
    /// not found are skipped.
    /// </summary>
    protected void btnRemoveSelected_Click(object sender, EventArgs e)
    {
        ArrayList alItemsToRemove = new ArrayList();

        for (int i = 0; i < gvGroupItems.Rows.Count; i++)
        {
            CheckBox chkSel = (CheckBox)gvGroupItems.Rows[i].FindControl("chkSel");

            if (chkSel.Checked)
            {
                int ItemIndex = -1;
                HiddenField hfItemId = (HiddenField)gvGroupItems.Rows[i].FindControl("hfItemId");
                int FoundItemId = Convert.ToInt32(hfItemId.Value);

                for (int indx = 0; indx < CurrGroupSettings.Count; indx++)
                {
                    if (CurrGroupSettings[indx].ChildItemID == FoundItemId)
                    {
                        ItemIndex = indx;
                        break;
                    }
                }

                if (ItemIndex != -1)
                    alItemsToRemove.Add(ItemIndex);
            }
        }

        // Indices are sorted and then removed from highest to lowest, so earlier removals don't
        // shift later ones. Example: with indices 1 and 3, removing 3 then 1 is correct; removing
        // 1 first would move the old item 3 to index 2.
        alItemsToRemove.Sort();

        for (int i = alItemsToRemove.Count - 1; i >= 0; i--)
            CurrGroupSettings.RemoveAt(Convert.ToInt32(alItemsToRemove[i]));

        this.BindItemGrid();
    }

    /// <summary>
    /// The tree is rebuilt each time the picker opens, so it reflects current unsaved membership.
    /// </summary>
    protected void btnAddNewItem_Click(object sender, EventArgs e)
    {
        this.BindItemTree();
        pnlItemList.Visible = false;
        pnlItemPicker.Visible = true;
    }

    /// <summary>
    /// The only place edits are persisted. Leaving through the return link discards them.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        CurrGroupSettings.SaveSettings(GlobalProperties.cUsertoken);
        Response.Redirect("~/groupview.aspx");
    }

    /// <summary>
    /// Hides the picker without touching CurrGroupSettings.
    /// </summary>
    protected void btnCancelAdd_Click(object sender, EventArgs e)
    {
        pnlItemList.Visible = true;
        pnlItemPicker.Visible = false;
    }

    protected void btnAddSelected_Click(object sender, EventArgs e)
    {
        pnlItemList.Visible = true;
        pnlItemPicker.Visible = false;

        GroupItem[] arrItemsToAdd = new GroupItem[] { };
        // Gathers checked nodes from the whole tree under the site root.
        this.GetCheckedItems(tvItemPicker.Nodes[0], ref arrItemsToAdd);

        for (int i = 0; i < arrItemsToAdd.Length; i++)
            CurrGroupSettings.AddItem(arrItemsToAdd[i]);

        this.BindItemGrid();
    }

    /// <summary>
    /// Visits descendants before the node itself. Only nodes that show a checkbox count, so parents
    /// checked by the cascade are never added. Each hit grows the array by one with Array.Resize
    /// and is created with the group's own type.
    /// </summary>
    private void GetCheckedItems(TreeNode ParentNode, ref GroupItem[] ItemsToAdd)
    {
        for (int i = 0; i < ParentNode.ChildNodes.Count; i++)
        {
            if (ParentNode.ChildNodes[i].ChildNodes.Count > 0)
                this.GetCheckedItems(ParentNode.ChildNodes[i], ref ItemsToAdd);

            if (ParentNode.ChildNodes[i].ShowCheckBox == true && ParentNode.ChildNodes[i].Checked)
            {
                GroupItem grpItem = new GroupItem(Convert.ToInt32(ParentNode.ChildNodes[i].Value), CurrGroupSettings.GroupType);
                Array.Resize(ref ItemsToAdd, ItemsToAdd.Length + 1);
                ItemsToAdd[ItemsToAdd.Length - 1] = grpItem;
            }
        }
    }

    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/groupview.aspx");
    }

    /// <summary>
    /// Hover highlighting is applied to data rows only; header and footer rows are skipped.
    /// </summary>
    protected void gvGroupItems_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType != DataControlRowType.DataRow)
            return;

        e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';this.style.backgroundColor='lightblue';");
        e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor='white';");
    }
}
