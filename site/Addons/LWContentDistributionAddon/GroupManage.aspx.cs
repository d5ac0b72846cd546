/*
 * Manages one group under a root group given in the query string: it either creates a new group or
 * edits an existing one, with tabs for the group's projects, kiosks and catalogs. On the first
 * request Page_Load reads the group, its "kiosks" and "projects" child groups and its linked
 * catalog IDs into ViewState caches. The add and remove handlers change only those caches, using
 * picker views to add items and grid checkboxes to remove them. btnSave_Click writes the three
 * group objects back and replaces the group's tCatGroup rows in one transaction. Creating or
 * deleting a group writes to the store at once and then redirects.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using serverlib;
using serverlib.Groups;
using serverlib.Users;
using Synobex.BO.CatalogNS;
using Database = serverlib.Database;
using Projects = serverlib.Projects;
using Kiosks = serverlib.Kiosks;
using Roles = serverlib.Users.Roles;
using UtilityFunctions = serverlib.Groups.UtilityFunctions;


public partial class Addons_LWContentDistributionAddon_GroupManage : System.Web.UI.Page
{
    #region Local Properties

    /// <summary>
    /// Builds a SQL Server connection string from Database.Settings using a SQL login, because
    /// IntegratedSecurity is false. Only the Catalogs objects use it; the other queries in this
    /// page get their connection from Database.UtilityFunctions.GetDBConnection.
    /// </summary>
    private string DBConnectionString
    {
        get
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = Database.Settings.DataBaseServer;
            builder.InitialCatalog = Database.Settings.DataBaseName;
            builder.IntegratedSecurity = false;
            builder.Password = Database.Settings.DataBasePassword;
            builder.UserID = Database.Settings.DataBaseUser;

            return builder.ToString();
        }
    }

    /// <summary>
    /// Parses the RID query value on every access. It returns null when the value is missing or not
    /// an integer, so "RID=abc" yields null.
    /// </summary>
    private int? RootGroupId
    {
        get
        {
            int intval;
            if (!int.TryParse(Request.QueryString["RID"], out intval))
            {
                return null;
            }
            else
            {
                return intval;
            }
        }
    }

    /// <summary>
    /// Parses the GID query value in the same way. A null result means no group is selected, and
    /// Page_Load then shows the create-group view.
    /// </summary>
    private int? SelectedGroupId
    {
        get
        {
            int intval;
            if (!int.TryParse(Request.QueryString["GID"], out intval))
            {
                return null;
            }
            else
            {
                return intval;
            }
        }
    }

    /// <summary>
    /// Holds the selected group's settings in ViewState, so GroupSettings must be storable there.
    /// It returns null when nothing is stored or the stored object has another type.
    /// </summary>
    private GroupSettings GSCache
    {
        get
        {
            if (ViewState["GSCache"] == null ||
                !(ViewState["GSCache"] is GroupSettings))
            {
                return null;
            }
            else
            {
                return ViewState["GSCache"] as GroupSettings;
            }
        }
        set
        {
            ViewState["GSCache"] = value;
        }
    }

    /// <summary>
    /// Holds the group's "projects" child group, which Page_Load sets only when such a child
    /// exists. The project grid, the project tree and btnSave_Click all read it.
    /// </summary>
    private GroupSettings GSProjCache
    {
        get
        {
            if (ViewState["GSProjCache"] == null ||
                !(ViewState["GSProjCache"] is GroupSettings))
            {
                return null;
            }
            else
            {
                return ViewState["GSProjCache"] as GroupSettings;
            }
        }
        set
        {
            ViewState["GSProjCache"] = value;
        }
    }

    /// <summary>
    /// Holds the group's "kiosks" child group, filled the same way as GSProjCache and read by the
    /// kiosk grid, the kiosk tree and btnSave_Click.
    /// </summary>
    private GroupSettings GSKioskCache
    {
        get
        {
            if (ViewState["GSKioskCache"] == null ||
                !(ViewState["GSKioskCache"] is GroupSettings))
            {
                return null;
            }
            else
            {
                return ViewState["GSKioskCache"] as GroupSettings;
            }
        }
        set
        {
            ViewState["GSKioskCache"] = value;
        }
    }

    /// <summary>
    /// Holds the distinct catalog IDs linked to the group. It is the working copy that
    /// btnSave_Click writes back to tCatGroup.
    /// </summary>
    private List<int> CatalogIDCache
    {
        get
        {
            if (ViewState["CatalogIDCache"] == null ||
                !(ViewState["CatalogIDCache"] is List<int>))
            {
                return null;
            }
            else
            {
                return ViewState["CatalogIDCache"] as List<int>;
            }
        }
        set
        {
            ViewState["CatalogIDCache"] = value;
        }
    }

    #endregion

    #region Page Load

    /// <summary>
    /// Loads data only on the first request; later postbacks rely on the ViewState caches and on
    /// control state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing RID sends the user back to the list. Redirect with true ends the response, so
        // nothing below runs in that case.
        if (!IsPostBack)
        {
            //-- Determine root group ID
            if (!RootGroupId.HasValue) Response.Redirect("GroupList.aspx", true);

            //-- Check for selected group ID
            if (!SelectedGroupId.HasValue)
            {
                // With no GID the page is in create mode. The caches are cleared so that nothing
                // left over in ViewState can reach the edit handlers.
                mvMain.SetActiveView(vwCreateGroup);
                pnlTabs.Visible = false;
                GSCache = null;
                GSKioskCache = null;
                GSProjCache = null;
                CatalogIDCache = null;
                return;
            }
            else
            {
                mvMain.SetActiveView(vwGroupProps);
                pnlTabs.Visible = true;
            }

            //-- Load group settings
            GSCache = new GroupSettings(SelectedGroupId.Value);
            // Child groups are matched by name. Only children named "kiosks" and "projects" fill
            // the two caches, and these are the names btnNewSave_Click gives them.
            for (int i = 0; i < GSCache.Count; i++)
            {
                if (GSCache[i].ItemType == GroupItemType.Groups)
                {
                    string groupName = UtilityFunctions.GetGroupNameFromID(GSCache[i].ChildItemID);
                    switch (groupName)
                    {
                        case "kiosks":
                            GSKioskCache = new GroupSettings(GSCache[i].ChildItemID);
                            break;
                        case "projects":
                            GSProjCache = new GroupSettings(GSCache[i].ChildItemID);
                            break;
                    }
                }
            }

            //-- Load catalog settings
            CatalogIDCache = new List<int>();
            Catalogs catalogs = new Catalogs(DBConnectionString);
            // Selects the catalogs linked to the group through tCatGroup. The Contains check below
            // keeps each catalog ID only once.
            catalogs.WhereClause = "lCatId IN (SELECT lCatId FROM tCatGroup WHERE group_id = " + SelectedGroupId.ToString() + ")";
            catalogs.Load();
            foreach(Catalog catalog in catalogs)
            {
                if (!CatalogIDCache.Contains((int)catalog.CatalogID))
                {
                    CatalogIDCache.Add((int)catalog.CatalogID);
                }
            }

            //-- Bind page controls
            txtGroupName.Text = GSCache.GroupName;
            // The bind calls come after every cache is filled because each one reads from the
            // caches.
            BindProjectList();
            BindKioskList();
            BindCatalogList();
        }
    }

    #endregion

    #region Bind Controls

    /// <summary>
    /// Shows the cached projects sorted by name. The Idx column keeps each item's position in
    /// GSProjCache, because the sorted grid order differs from the cache order and removal uses
    /// that position. For example, a cache [B, A] shows A with Idx 1 and then B with Idx 0.
    /// </summary>
    private void BindProjectList()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Name", typeof(string));
        dt.Columns.Add("ID", typeof(int));
        dt.Columns.Add("Idx", typeof(int));

        for (int i = 0; i < GSProjCache.Count; i++)
        {
            DataRow dr = dt.NewRow();
            dr["Idx"] = i;
            dr["ID"] = GSProjCache[i].ChildItemID;
            dr["Name"] = Projects.UtilityFunctions.GetProjectNameFromID(GSProjCache[i].ChildItemID);
            dt.Rows.Add(dr);
        }

        dt.DefaultView.Sort = "Name ASC";
        gvProjects.DataSource = dt.DefaultView;
        gvProjects.DataBind();
    }

    /// <summary>
    /// Shows the cached kiosks sorted by kiosk name and then unit name. Idx keeps the cache
    /// position for removal, as in BindProjectList.
    /// </summary>
    private void BindKioskList()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("KName", typeof(string));
        dt.Columns.Add("UName", typeof(string));
        dt.Columns.Add("ID", typeof(int));
        dt.Columns.Add("Idx", typeof(int));

        for (int i = 0; i < GSKioskCache.Count; i++)
        {
            string kname = string.Empty;
            string uname = string.Empty;
            // The kiosk and unit names come back through the ref arguments and stay empty strings
            // if nothing is filled in.
            Kiosks.UtilityFunctions.GetKioskNameFromID(GSKioskCache[i].ChildItemID, ref kname, ref uname);

            DataRow dr = dt.NewRow();
            dr["Idx"] = i;
            dr["ID"] = GSKioskCache[i].ChildItemID;
            dr["KName"] = kname;
            dr["UName"] = uname;
            dt.Rows.Add(dr);
        }

        dt.DefaultView.Sort = "KName ASC, UName ASC";
        gvKiosks.DataSource = dt.DefaultView;
        gvKiosks.DataBind();
    }

    /// <summary>
    /// Queries the catalogs whose IDs are in CatalogIDCache and binds them sorted by type, display
    /// name and description.
    /// </summary>
    private void BindCatalogList()
    {
        string idString = Database.UtilityFunctions.ConvertIntArrayToCS(CatalogIDCache.ToArray());
        // An empty cache gives an empty ID string. Using NULL instead makes the clause "lCatId IN
        // (NULL)", which matches no rows, so the grid binds empty rather than failing on "IN ()".
        if (string.IsNullOrEmpty(idString))
        {
            idString = "NULL";
        }

        Catalogs catalogs = new Catalogs(DBConnectionString);
        catalogs.WhereClause = "lCatId IN (" + idString + ")";
        catalogs.Load();
        DataTable dt = catalogs.GetDataSet().Tables[0];
        dt.DefaultView.Sort = "CatType ASC, DisplayName ASC, Description ASC";
        gvAssCatalogs.DataSource = dt.DefaultView;
        gvAssCatalogs.DataBind();
    }
    
    #endregion

    #region Button Events

    /// <summary>
    /// Creates a new group under the root group. It rejects an empty name and any name already used
    /// by a child group of the root.
    /// </summary>
    protected void btnNewSave_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtNewGroupName.Text))
        {
            GlobalProperties.AddStartupAlert(this, "The group name field cannot be empty.");
            return;
        }

        GroupSettings parentGroup = new GroupSettings(RootGroupId.Value);
        DataTable dt = parentGroup.GetGroupChildrenDT(true, true);
        // The duplicate check is done in memory on the root's children table. It matches on name
        // and on the Groups item type, and the text passes through SmartFixStr before it goes into
        // the filter expression.
        DataRow[] results = dt.Select("ActualItemName='" + Database.UtilityFunctions.SmartFixStr(txtNewGroupName.Text) + "' AND ActualItemType=" + ((int)GroupItemType.Groups));
        if (results != null && results.Length > 0)
        {
            GlobalProperties.AddStartupAlert(this, "A group already exists with the specified name.");
            return;
        }

        // Each new group gets three child groups named "kiosks", "projects" and "groups".
        // Page_Load later finds the first two by those names.
        GroupSettings group = GroupSettings.CreateGroup(Roles.UserToken.ServiceToken, GlobalProperties.cSiteID, txtNewGroupName.Text, GroupItemType.Groups);
        GroupSettings childGroup = GroupSettings.CreateGroup(Roles.UserToken.ServiceToken, GlobalProperties.cSiteID, "kiosks", GroupItemType.Kiosks);
        group.AddItem(new GroupItem(childGroup.GroupID, GroupItemType.Groups));
        childGroup = GroupSettings.CreateGroup(Roles.UserToken.ServiceToken, GlobalProperties.cSiteID, "projects", GroupItemType.Projects);
        group.AddItem(new GroupItem(childGroup.GroupID, GroupItemType.Groups));
        childGroup = GroupSettings.CreateGroup(Roles.UserToken.ServiceToken, GlobalProperties.cSiteID, "groups", GroupItemType.Groups);
        group.AddItem(new GroupItem(childGroup.GroupID, GroupItemType.Groups));
        // The new group is saved before it is linked into the parent, and the parent is then saved
        // with the new child item.
        group.SaveSettings(Roles.UserToken.ServiceToken);
        parentGroup.AddItem(new GroupItem(group.GroupID, GroupItemType.Groups));
        parentGroup.SaveSettings(Roles.UserToken.ServiceToken);
        // Reloads this page in edit mode for the new group, keeping the same root ID.
        Response.Redirect("GroupManage.aspx?GID=" + group.GroupID + "&RID=" + RootGroupId);
    }

    protected void btnNewCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("GroupList.aspx", true);
    }

    /// <summary>
    /// Deletes the selected group at once, without going through the caches.
    /// </summary>
    protected void btnDeleteGroup_Click(object sender, EventArgs e)
    {
        GroupSettings group = new GroupSettings(SelectedGroupId.Value);
        // The group's catalog links are removed first. The loop then removes the links of each
        // child group of type Groups and deletes that child before the group itself is deleted.
        CS_Utility_Lib.Database.Utils.ExecuteNonQuery("DELETE FROM tCatGroup WHERE group_id=" + group.GroupID, Database.UtilityFunctions.GetDBConnection());
        for (int i = 0; i < group.Count; i++)
        {
            if (group[i].ItemType == GroupItemType.Groups)
            {
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery("DELETE FROM tCatGroup WHERE group_id=" + group[i].ChildItemID, Database.UtilityFunctions.GetDBConnection());
                GroupSettings.DeleteGroup(group[i].ChildItemID, Roles.UserToken.ServiceToken);
            }
        }

        GroupSettings.DeleteGroup(SelectedGroupId.Value, Roles.UserToken.ServiceToken);
        Response.Redirect("GroupList.aspx", true);
    }

    /// <summary>
    /// Commits every cached change. The name is checked for duplicates only when it differs from
    /// the loaded name, so keeping the same name never counts as a clash with itself.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtGroupName.Text))
        {
            GlobalProperties.AddStartupAlert(this, "The group name field cannot be empty.");
            return;
        }

        if (txtGroupName.Text != GSCache.GroupName)
        {
            GroupSettings parentGroup = new GroupSettings(RootGroupId.Value);
            DataTable dt = parentGroup.GetGroupChildrenDT(true, true);
            DataRow[] results = dt.Select("ActualItemName='" + Database.UtilityFunctions.SmartFixStr(txtGroupName.Text) + "' AND ActualItemType=" + ((int)GroupItemType.Groups));
            if (results != null && results.Length > 0)
            {
                GlobalProperties.AddStartupAlert(this, "A group already exists with the specified name.");
                return;
            }

            GSCache.GroupName = txtGroupName.Text;
        }
        // All three GroupSettings objects are saved. This requires that Page_Load found both the
        // "kiosks" and "projects" children, since otherwise these caches are null.
        GSKioskCache.SaveSettings(Roles.UserToken.ServiceToken);
        GSProjCache.SaveSettings(Roles.UserToken.ServiceToken);
        GSCache.SaveSettings(Roles.UserToken.ServiceToken);

        List<CS_Utility_Lib.Database.TransactionCommand> cmdList = new List<CS_Utility_Lib.Database.TransactionCommand>();
        // The catalog links are replaced as a whole: one delete of every row for the group, then
        // one insert per cached ID, each stamped with the current user's ID and the database time.
        // All of these run as one transaction.
        cmdList.Add("DELETE FROM tCatGroup WHERE group_id=" + GSCache.GroupID);
        foreach (int catID in CatalogIDCache)
        {
            cmdList.Add("INSERT INTO tCatGroup (lCatId,group_id,lUpdUserId,dtUpdDT) VALUES(" + catID + "," + GSCache.GroupID + "," + GlobalProperties.cUsertoken.UserID + ",CURRENT_TIMESTAMP)");
        }
        CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(cmdList.ToArray(), Database.UtilityFunctions.GetDBConnection());

        Response.Redirect("GroupList.aspx", true);
    }

    /// <summary>
    /// Fills a picker tree with a site root node and one node per project. The site node has no
    /// checkbox but can be selected, so clicking it toggles every node below it.
    /// </summary>
    private void BindAddItemTree(TreeView tv)
    {
        tv.Nodes.Clear();
        TreeNode SiteNode = new TreeNode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID), GlobalProperties.cSiteID.ToString());
        SiteNode.ShowCheckBox = false;
        SiteNode.Checked = false;
        SiteNode.SelectAction = TreeNodeSelectAction.Select;
        tv.Nodes.Add(SiteNode);
        BindProjectTree(SiteNode);

        // For the kiosk picker, each project node is refilled with its kiosks. Any project left
        // without kiosk nodes is removed. The loop runs backwards so that RemoveAt does not shift
        // the nodes still to be visited.
        if (tv == tvKioskPicker)
        {
            for (int i = SiteNode.ChildNodes.Count - 1; i >= 0; i--)
            {
                BindKioskTree(SiteNode.ChildNodes[i]);
                if (SiteNode.ChildNodes[i].ChildNodes.Count < 1)
                {
                    SiteNode.ChildNodes.RemoveAt(i);
                }
            }
        }

        tv.Nodes[0].Expand();
    }

    /* Projects Tab */

    protected void btnAddProj_Click(object sender, EventArgs e)
    {
        // The tab strip is hidden while the picker view is shown, and the cancel and add handlers
        // show it again.
        pnlTabs.Visible = false;
        mvMain.SetActiveView(vwAddProject);
        BindAddItemTree(tvProjPicker);
    }

    /// <summary>
    /// Adds one checkable node per project listed for the current user and site. A node's value is
    /// the Project_ID, which GetCheckedItems later parses.
    /// </summary>
    private void BindProjectTree(TreeNode CurrNode)
    {
        DataTable dt = MainMenu.GetProjectListDT(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            TreeNode Node = new TreeNode(dt.Rows[i]["Project"].ToString(), dt.Rows[i]["Project_ID"].ToString());
            Node.ShowCheckBox = false;
            Node.Checked = false;
            Node.SelectAction = TreeNodeSelectAction.None;
            Node.ShowCheckBox = true;
            bool found = false;
            for (int j = 0; j < GSProjCache.Count; j++)
            {
                if (GSProjCache[j].ChildItemID == Convert.ToInt32(dt.Rows[i]["Project_ID"]))
                {
                    found = true;
                    break;
                }
            }
            // Projects already in the group are skipped only for the project picker. While the
            // add-kiosk view is active every project is added, because those nodes only serve as
            // parents for kiosks. This is why btnAddKiosk_Click sets the view before it builds the
            // tree.
            if (!found || mvMain.GetActiveView() == vwAddKiosk) CurrNode.ChildNodes.Add(Node);
            Node = null;
        }
    }

    /// <summary>
    /// Clicking a selectable node flips its checked state and copies the new state to every node
    /// below it.
    /// </summary>
    protected void tvProjPicker_SelectedNodeChanged(object sender, EventArgs e)
    {
        if (tvProjPicker.SelectedNode == null) return;
        tvProjPicker.SelectedNode.Checked = !tvProjPicker.SelectedNode.Checked;
        CheckNodes(tvProjPicker.SelectedNode, tvProjPicker.SelectedNode.Checked);
        tvProjPicker.SelectedNode.ExpandAll();
        // Clearing Selected lets the same node raise this event again on its next click.
        tvProjPicker.SelectedNode.Selected = false;
    }

    /// <summary>
    /// Recursively sets Checked on every node beneath ParentNode, to any depth.
    /// </summary>
    private void CheckNodes(TreeNode ParentNode, bool Checked)
    {
        for (int i = 0; i < ParentNode.ChildNodes.Count; i++)
        {
            ParentNode.ChildNodes[i].Checked = Checked;
            if (ParentNode.ChildNodes[i].ChildNodes.Count > 0)
            {
                CheckNodes(ParentNode.ChildNodes[i], Checked);
            }
        }
    }

    /// <summary>
    /// Turns the tree's checked nodes into GroupItems. The item type depends on which picker is
    /// passed in, and the node values must parse as integers.
    /// </summary>
    private List<GroupItem> GetCheckedItems(TreeView tv)
    {
        GroupItemType type;
        if (tv == tvProjPicker)
        {
            type = GroupItemType.Projects;
        }
        else if (tv == tvKioskPicker)
        {
            type = GroupItemType.Kiosks;
        }
        else
        {
            // Any tree other than the two pickers throws an exception.
            throw new Exception();
        }
        List<GroupItem> ret = new List<GroupItem>();
        TreeNodeCollection nodes = tv.CheckedNodes;
        foreach (TreeNode node in nodes)
        {
            ret.Add(new GroupItem(Convert.ToInt32(node.Value), type));
        }
        return ret;
    }

    /// <summary>
    /// Adds the checked projects to the cache only. The tree already left out projects that were in
    /// the group, and the change is stored only when Save is pressed.
    /// </summary>
    protected void btnAddSelectedProj_Click(object sender, EventArgs e)
    {
        List<GroupItem> items = GetCheckedItems(tvProjPicker);
        foreach (GroupItem item in items)
        {
            GSProjCache.AddItem(item);
        }
        BindProjectList();

        pnlTabs.Visible = true;
        mvMain.SetActiveView(vwGroupProjects);
    }

    /// <summary>
    /// Returns to the projects tab without changing the cache.
    /// </summary>
    protected void btnCancelAddProj_Click(object sender, EventArgs e)
    {
        pnlTabs.Visible = true;
        mvMain.SetActiveView(vwGroupProjects);
    }

    /* Kiosk Tab */

    protected void btnAddKiosk_Click(object sender, EventArgs e)
    {
        // The view is set before the tree is built because BindProjectTree reads the active view.
        pnlTabs.Visible = false;
        mvMain.SetActiveView(vwAddKiosk);
        BindAddItemTree(tvKioskPicker);
    }

    /// <summary>
    /// Replaces a project node's children with checkable kiosk nodes for that project. Each node
    /// shows "kiosk :: unit" and its value is the KioskID. Kiosks already in the group are left
    /// out.
    /// </summary>
    private void BindKioskTree(TreeNode CurrNode)
    {
        CurrNode.ChildNodes.Clear();
        int ProjectID = int.Parse(CurrNode.Value);
        DataTable dt = Kiosks.UtilityFunctions.GetProjectKioskListDT(GlobalProperties.cUsertoken, ProjectID, GlobalProperties.ShowInactiveProjSite);
        
        // The early return leaves the node unchanged and without children, so BindAddItemTree
        // removes it.
        if (dt.Rows.Count <= 0) return;
        
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            TreeNode Node = new TreeNode(dt.Rows[i]["KioskName"].ToString() + " :: " + dt.Rows[i]["UnitName"].ToString(), dt.Rows[i]["KioskID"].ToString());
            Node.ShowCheckBox = true;
            Node.Checked = false;
            Node.SelectAction = TreeNodeSelectAction.None;
            bool found = false;
            for (int j = 0; j < GSKioskCache.Count; j++)
            {
                if (GSKioskCache[j].ChildItemID == Convert.ToInt32(dt.Rows[i]["KioskID"]))
                {
                    found = true;
                    break;
                }
            }
            if (!found) CurrNode.ChildNodes.Add(Node);
            Node = null;
        }
        // A project node that has kiosks loses its checkbox and becomes selectable, so clicking it
        // toggles all of its kiosks.
        CurrNode.ShowCheckBox = false;
        CurrNode.SelectAction = TreeNodeSelectAction.Select;
    }

    /// <summary>
    /// Works the same way as tvProjPicker_SelectedNodeChanged, but for the kiosk picker.
    /// </summary>
    protected void tvKioskPicker_SelectedNodeChanged(object sender, EventArgs e)
    {
        if (tvKioskPicker.SelectedNode == null) return;
        tvKioskPicker.SelectedNode.Checked = !tvKioskPicker.SelectedNode.Checked;
        CheckNodes(tvKioskPicker.SelectedNode, tvKioskPicker.SelectedNode.Checked);
        tvKioskPicker.SelectedNode.ExpandAll();
        tvKioskPicker.SelectedNode.Selected = false;
    }

    /// <summary>
    /// Adds the checked kiosks to the kiosk cache and then rebinds the kiosk grid; nothing is saved
    /// to the store yet.
    /// </summary>
    protected void btnAddSelectedKiosk_Click(object sender, EventArgs e)
    {
        List<GroupItem> items = GetCheckedItems(tvKioskPicker);
        foreach (GroupItem item in items)
        {
            GSKioskCache.AddItem(item);
        }
        BindKioskList();

        pnlTabs.Visible = true;
        mvMain.SetActiveView(vwGroupKiosks);
    }

    protected void btnCancelAddKiosk_Click(object sender, EventArgs e)
    {
        pnlTabs.Visible = true;
        mvMain.SetActiveView(vwGroupKiosks);
    }

    /* Group Tabs */

    protected void btnSelAllP_Click(object sender, EventArgs e)
    {
        // The header checkbox works as a toggle state: each click flips it and copies the new
        // value to every data row's checkbox. btnSelAllK_Click and btnSelAllC_Click do the same
        // for their grids.
        CheckBox chkSelAll = (CheckBox)gvProjects.HeaderRow.FindControl("chkSelAll");
        chkSelAll.Checked = !chkSelAll.Checked;
        foreach (GridViewRow row in gvProjects.Rows)
        {
            if (row.RowType == DataControlRowType.DataRow)
            {
                CheckBox chk = (CheckBox)row.FindControl("chkSel");
                chk.Checked = chkSelAll.Checked;
            }
        }
    }

    protected void btnSelAllK_Click(object sender, EventArgs e)
    {
        CheckBox chkSelAll = (CheckBox)gvKiosks.HeaderRow.FindControl("chkSelAll");
        chkSelAll.Checked = !chkSelAll.Checked;
        foreach (GridViewRow row in gvKiosks.Rows)
        {
            if (row.RowType == DataControlRowType.DataRow)
            {
                CheckBox chk = (CheckBox)row.FindControl("chkSel");
                chk.Checked = chkSelAll.Checked;
            }
        }
    }

    protected void btnSelAllC_Click(object sender, EventArgs e)
    {
        CheckBox chkSelAll = (CheckBox)gvAssCatalogs.HeaderRow.FindControl("chkSelAll");
        chkSelAll.Checked = !chkSelAll.Checked;
        foreach (GridViewRow row in gvAssCatalogs.Rows)
        {
            if (row.RowType == DataControlRowType.DataRow)
            {
                CheckBox chk = (CheckBox)row.FindControl("chkSel");
                chk.Checked = chkSelAll.Checked;
            }
        }
    }

    /// <summary>
    /// Collects the Idx values of the checked rows, which are cache positions and not grid
    /// positions.
    /// </summary>
    private int[] GetRemoveIndexList(GridView gv)
    {
        List<int> intlist = new List<int>();
        foreach (GridViewRow row in gv.Rows)
        {
            if (row.RowType == DataControlRowType.DataRow)
            {
                CheckBox chk = (CheckBox)row.FindControl("chkSel");
                if (chk.Checked)
                {
                    HiddenField hfIdx = (HiddenField)row.FindControl("hfIdx");
                    int idx = Convert.ToInt32(hfIdx.Value);
                    intlist.Add(idx);
                }
            }
        }

        // The list is sorted in descending order so that removing by position goes from the end.
        // For indexes 1 and 3, RemoveAt(3) runs first, so item 1 is still at position 1 when it is
        // removed.
        intlist.Sort();
        intlist.Reverse();
        return intlist.ToArray();
    }

    /// <summary>
    /// Removes the checked projects from the cache and then rebinds the grid so that each row's Idx
    /// matches the new positions.
    /// </summary>
    protected void btnDelProj_Click(object sender, EventArgs e)
    {
        int[] deleteIndexes = GetRemoveIndexList(gvProjects);
        foreach (int deleteIdx in deleteIndexes)
        {
            GSProjCache.RemoveAt(deleteIdx);
        }
        BindProjectList();
    }

    /// <summary>
    /// Removes the checked kiosks from the cache in the same way as btnDelProj_Click.
    /// </summary>
    protected void btnDelKiosk_Click(object sender, EventArgs e)
    {
        int[] deleteIndexes = GetRemoveIndexList(gvKiosks);
        foreach (int deleteIdx in deleteIndexes)
        {
            GSKioskCache.RemoveAt(deleteIdx);
        }
        BindKioskList();
    }

    protected void btnAddCatalog_Click(object sender, EventArgs e)
    {
        pnlTabs.Visible = false;
        mvMain.SetActiveView(vwAddCatalog);
        BindCatalogTypeList();
    }

    protected void btnDelCatalog_Click(object sender, EventArgs e)
    {
        int[] deleteIndexes = GetRemoveIndexList(gvAssCatalogs);
        foreach (int deleteIdx in deleteIndexes)
        {
            CatalogIDCache.Remove(deleteIdx);
        }
        BindCatalogList();
    }

    /* Add Catalogs */

    private void BindCatalogTypeList()
    {
        // Binds every catalog type with a placeholder item first. Calling the change handler
        // directly then hides and empties the catalog list until a real type is chosen.
        ddlCatTypeList.Items.Clear();
        string sql = "SELECT lCatTypeId AS ID, vcName AS Name FROM tCatType";
        DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sql, Database.UtilityFunctions.GetDBConnection());
        ddlCatTypeList.DataSource = dt;
        ddlCatTypeList.DataBind();
        ddlCatTypeList.Items.Insert(0, new ListItem("Select Catalog Type", string.Empty));
        ddlCatTypeList.SelectedIndex = 0;
        ddlCatTypeList_SelectedIndexChanged(null, null);
    }

    /// <summary>
    /// The placeholder's empty value fails TryParse, so the list is hidden. Any real type ID shows
    /// the list filtered by that type.
    /// </summary>
    protected void ddlCatTypeList_SelectedIndexChanged(object sender, EventArgs e)
    {
        int catalogTypeId;
        if (int.TryParse(ddlCatTypeList.SelectedValue, out catalogTypeId))
        {
            pnlCatList.Visible = true;
            BindAddCatalogList(catalogTypeId);
        }
        else
        {
            pnlCatList.Visible = false;
            BindAddCatalogList(null);
        }
    }

    /// <summary>
    /// Lists this site's catalogs of the given type, leaving out IDs already in CatalogIDCache.
    /// With a null type it binds nothing, so only the placeholder remains.
    /// </summary>
    private void BindAddCatalogList(int? CatalogTypeId)
    {
        ddlCatList.Items.Clear();

        if (CatalogTypeId.HasValue)
        {
            string idString = Database.UtilityFunctions.ConvertIntArrayToCS(CatalogIDCache.ToArray());
            // The NOT IN condition is added only when the cache has IDs, because an empty cache
            // would produce an empty list.
            if (!string.IsNullOrEmpty(idString))
            {
                idString = " AND lCatId NOT IN (" + idString + ")";
            }
            Catalogs catalogs = new Catalogs(DBConnectionString);
            catalogs.WhereClause = "SiteId=" + GlobalProperties.cSiteID + " AND lCatTypeId=" + CatalogTypeId.Value + idString;
            catalogs.Load();
            ddlCatList.DataSource = catalogs.GetDataSet().Tables[0];
        }
        else
        {
            ddlCatList.DataSource = null;
        }
        ddlCatList.DataBind();
        ddlCatList.Items.Insert(0, new ListItem("Select Catalog", string.Empty));
        ddlCatList.SelectedIndex = 0;
    }

    /// <summary>
    /// The placeholder's empty value fails TryParse, which triggers the alert. A valid ID is added
    /// once and the catalog grid is rebuilt from the cache.
    /// </summary>
    protected void btnAddSelectedCatalog_Click(object sender, EventArgs e)
    {
        int catalogId;
        if (!int.TryParse(ddlCatList.SelectedValue, out catalogId))
        {
            GlobalProperties.AddStartupAlert(this, "You must select a catalog.");
            return;
        }

        if (!CatalogIDCache.Contains(catalogId))
        {
            CatalogIDCache.Add(catalogId);
        }
        pnlTabs.Visible = true;
        mvMain.SetActiveView(vwGroupCatalogs);        
        BindCatalogList();
    }

    /// <summary>
    /// Returns to the catalogs tab and leaves CatalogIDCache unchanged.
    /// </summary>
    protected void btnCancelAddCatalog_Click(object sender, EventArgs e)
    {
        pnlTabs.Visible = true;
        mvMain.SetActiveView(vwGroupCatalogs);    
    }

    #endregion
}
