/*
 * Code-behind for a user administration page where an administrator picks a user from a dropdown
 * and edits that user's profile, role memberships and notification entries. The current token's
 * admin level (server, site or none) decides which users, sites, groups and projects are listed
 * and whether anything is bound at all. The selected user's settings and membership collections
 * are kept in ViewState and edited in memory across postbacks. Group and project collections are
 * loaded per site on first use and appended to ArrayLists, and btnSaveUser1_Click persists every
 * loaded collection. MultiView activation handlers rebuild each tab when it becomes active, and
 * selecting a tree node opens the membership editor for that node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Runtime.Caching;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using static serverlib.Configuration.SysConfig;
using serverlib.Kiosks.Notifications;
using serverlib.Users;
using serverlib.Users.Membership;
using serverlib.Users.Roles;

public partial class usermgmt : Page
{
    /// <summary>
    /// Scope of user administration the current token grants, as resolved by cAdminLevel. Server
    /// lists every user and site. Site limits lists to sites where the token holds EditSiteUsers.
    /// None makes the binding methods return without building anything.
    /// </summary>
    public enum UserAdminLevel : int
    {
        Server = 0,
        Site = 1,
        None = 2,
    }

    /// <summary>
    /// Page-level copy of GlobalProperties.ShowInactiveProjSite, stored in ViewState so OnPreRender
    /// can tell when the global flag has changed since the list was last bound.
    /// </summary>
    private bool ShowInactive
    {
        get
        {
            // A missing entry, or one of the wrong type, is seeded from the global flag, so the
            // first read never reports a change.
            if (ViewState["ShowInactive"] == null || ViewState["ShowInactive"].GetType() != typeof(bool))
            {
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            }
            return (bool)ViewState["ShowInactive"];
        }
        set
        {
            ViewState["ShowInactive"] = value;
        }
    }

    /// <summary>
    /// Admin level of the current token, cached in ViewState under the key IsServerAdmin. The token
    /// checks therefore run only on the first read, and the result travels with the page through
    /// its postbacks.
    /// </summary>
    private UserAdminLevel cAdminLevel
    {
        get
        {
            if (ViewState["IsServerAdmin"] == null || ViewState["IsServerAdmin"].GetType() != typeof(UserAdminLevel))
            {
                // The server-wide check is tried first (EditAdminUsers at server scope, id 0).
                // EditSiteUsers on the current site is consulted only when that fails, so a token
                // holding both ends up at Server.
                if (GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditAdminUsers, 0, RoleAccessType.Server))
                {
                    ViewState["IsServerAdmin"] = UserAdminLevel.Server;
                }
                else if (GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteUsers, GlobalProperties.cSiteID, RoleAccessType.Site))
                {
                    ViewState["IsServerAdmin"] = UserAdminLevel.Site;
                }
                else
                {
                    ViewState["IsServerAdmin"] = UserAdminLevel.None;
                }
            }
            return (UserAdminLevel)ViewState["IsServerAdmin"];
        }
    }

    /// <summary>
    /// Whether the email address doubles as the logon name for the current viewer, cached in
    /// MemoryCache per page type and viewing user ID.
    /// </summary>
    private bool UseEmailForUserName
    {
        get
        {
            string cacheKey = string.Concat(GetType().FullName, ".UseEmailForUserName::", GlobalProperties.cUsertoken.UserID);
            MemoryCache cache = MemoryCache.Default;
            // The is-bool test rejects both a missing entry and one of the wrong type, so a cached
            // value is used only while its entry holds a bool.
            if (cache[cacheKey] != null && cache[cacheKey] is bool)
            {
                return (bool)cache[cacheKey];
            }
            // The setting must be on and the token must lack RolePerms.GODBIT at server scope. For
            // example, with EnforceEmailAsUserName on and GODBIT held, the result is false, and
            // that viewer keeps separate logon and email fields.
            bool useEmail = ASPRestrictionCollection.GetSettingValue(ASPRestrictionSettings.EnforceEmailAsUserName, GlobalProperties.cDBConn)
                && !GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.GODBIT, 0, RoleAccessType.Server);
            // Absolute 30-second expiry, so a change to the setting reaches this viewer within
            // half a minute without a restart.
            cache.Set(cacheKey, useEmail, DateTimeOffset.UtcNow.AddSeconds(30d));
            return useEmail;
        }
    }

    /// <summary>
    /// Id of the user being edited. 0 means "Add New User", matching the value of the first item
    /// BindUserList puts in ddlUsers, and it is also the default when ViewState holds nothing
    /// usable.
    /// </summary>
    private int SelectedUserId
    {
        get
        {
            if (ViewState["SelectedUserId"] == null || ViewState["SelectedUserId"].GetType() != typeof(int))
            {
                ViewState["SelectedUserId"] = 0;
            }
            return Convert.ToInt32(ViewState["SelectedUserId"]);
        }
        set
        {
            ViewState["SelectedUserId"] = value;
        }
    }

    /// <summary>
    /// Settings of the selected user. Null for a new user or after cancel or delete. Because it
    /// lives in ViewState, edits made on one postback are still present on the next until saved.
    /// </summary>
    private UserSettings SelectedUserSettings
    {
        get
        {
            if (ViewState["SelectedUserSettings"] == null || ViewState["SelectedUserSettings"].GetType() != typeof(UserSettings))
            {
                return null;
            }
            return (UserSettings)ViewState["SelectedUserSettings"];
        }
        set
        {
            ViewState["SelectedUserSettings"] = value;
        }
    }

    /// <summary>
    /// Server-scope membership of the selected user, set only for an existing user. Edited by the
    /// Server branch of btnApplyMembership_Click and saved only by server-level admins.
    /// </summary>
    private UserServerMembership SelectedUserServerMembership
    {
        get
        {
            if (ViewState["SelectedUserServerMembership"] == null || ViewState["SelectedUserServerMembership"].GetType() != typeof(UserServerMembership))
            {
                return null;
            }
            return (UserServerMembership)ViewState["SelectedUserServerMembership"];
        }
        set
        {
            ViewState["SelectedUserServerMembership"] = value;
        }
    }

    /// <summary>
    /// The selected user's site memberships. Tree node values "S,n" and the edit and delete
    /// handlers use n as an index into this collection.
    /// </summary>
    private UserSiteMembershipCollection SelectedUserSiteMemberships
    {
        get
        {
            if (ViewState["SelectedUserSiteMemberships"] == null || ViewState["SelectedUserSiteMemberships"].GetType() != typeof(UserSiteMembershipCollection))
            {
                return null;
            }
            return (UserSiteMembershipCollection)ViewState["SelectedUserSiteMemberships"];
        }
        set
        {
            ViewState["SelectedUserSiteMemberships"] = value;
        }
    }

    /// <summary>
    /// One UserGroupMembershipCollection per site, appended on first use.
    /// GetGroupMembershipCollectionIdx finds an entry by OwnerSiteId, so each site should appear at
    /// most once here.
    /// </summary>
    private ArrayList SelectedUserGroupMemberships
    {
        get
        {
            if (ViewState["SelectedUserGroupMemberships"] == null || ViewState["SelectedUserGroupMemberships"].GetType() != typeof(ArrayList))
            {
                return null;
            }
            return (ArrayList)ViewState["SelectedUserGroupMemberships"];
        }
        set
        {
            ViewState["SelectedUserGroupMemberships"] = value;
        }
    }

    /// <summary>
    /// One UserProjectMembershipCollection per site, kept with the same rules as the group list and
    /// located by GetProjectMembershipCollectionIdx.
    /// </summary>
    private ArrayList SelectedUserProjectMemberships
    {
        get
        {
            if (ViewState["SelectedUserProjectMemberships"] == null || ViewState["SelectedUserProjectMemberships"].GetType() != typeof(ArrayList))
            {
                return null;
            }
            return (ArrayList)ViewState["SelectedUserProjectMemberships"];
        }
        set
        {
            ViewState["SelectedUserProjectMemberships"] = value;
        }
    }

    /// <summary>
    /// Membership object open in the edit view. Its runtime type decides which branch the apply and
    /// delete handlers take, and it is cleared after apply, cancel or delete.
    /// </summary>
    private object CurrentSelectedMembership
    {
        get
        {
            return ViewState["CurrentSelectedMembership"];
        }
        set
        {
            ViewState["CurrentSelectedMembership"] = value;
        }
    }

    /// <summary>
    /// Runs late in the page cycle, so a change to the global show-inactive flag made earlier in
    /// this request is caught. The page copy is updated and the user list rebuilt before rendering.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
        {
            ShowInactive = GlobalProperties.ShowInactiveProjSite;
            BindUserList();
        }
        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The master page must contain a Panel with ID rightheader. Otherwise the cast or the
        // CssClass assignment throws.
        Panel rightHeader = (Panel)Master.FindControl("rightheader");
        rightHeader.CssClass = "rightheader_usermgmt";
        // Only the first request binds the user list. On postbacks the dropdown keeps its items
        // through ViewState, unless OnPreRender or a save rebinds them.
        if (!IsPostBack)
        {
            BindUserList();
        }
    }

    /// <summary>
    /// Rebuilds ddlUsers from the server-wide or current-site user table, depending on admin level,
    /// with "Add New User" (value 0) always first.
    /// </summary>
    private void BindUserList()
    {
        DataTable userList = null;
        // With no admin rights the dropdown is left untouched and no user table is fetched.
        if (cAdminLevel == UserAdminLevel.None)
        {
            return;
        }
        if (cAdminLevel == UserAdminLevel.Server)
        {
            userList = serverlib.Users.UtilityFunctions.GetServerUserListDT(ShowInactive);
        }
        else if (cAdminLevel == UserAdminLevel.Site)
        {
            userList = serverlib.Sites.UtilityFunctions.GetSiteUserListDT(GlobalProperties.cSiteID, ShowInactive);
        }
        ddlUsers.Items.Clear();
        ddlUsers.Items.Add(new ListItem("Add New User", "0"));
        for (int i = 0; i < userList.Rows.Count; i++)
        {
            DataRow row = userList.Rows[i];
            ListItem item = new ListItem(row["user_name"].ToString(), row["user_id"].ToString());
            // Users whose active column is null or not positive are shown in grey. For example,
            // active 0 or DBNull is grey, and active 1 is normal.
            if (row["active"] == DBNull.Value || Convert.ToInt16(row["active"]) <= 0)
            {
                item.Attributes.Add("style", "color: #999999;");
            }
            ddlUsers.Items.Add(item);
        }
    }

    /// <summary>
    /// Builds the membership tree. Server admins get a root "Server" node (value "0") with the
    /// sites beneath it, while site admins get the site nodes at the top level. Requires
    /// SelectedUserSiteMemberships to be loaded, so it only works for an existing user.
    /// </summary>
    private void PopulateMembershipTree()
    {
        if (cAdminLevel == UserAdminLevel.None)
        {
            return;
        }
        tvMemberships.Nodes.Clear();
        if (cAdminLevel == UserAdminLevel.Server)
        {
            TreeNode serverNode = new TreeNode("Server", "0");
            serverNode.SelectAction = TreeNodeSelectAction.SelectExpand;
            tvMemberships.Nodes.Add(serverNode);
            PopulateSiteMemberships(serverNode.ChildNodes);
            // Expanding the root makes the site nodes visible at once without an extra click.
            serverNode.Expand();
        }
        else if (cAdminLevel == UserAdminLevel.Site)
        {
            PopulateSiteMemberships(tvMemberships.Nodes);
        }
    }

    /// <summary>
    /// Turns each row of the user's site-membership table into a site node valued "S,&lt;ID&gt;".
    /// Under each site node it adds non-selectable "Groups" and "Projects" holder nodes, filled by
    /// the group and project builders.
    /// </summary>
    private void PopulateSiteMemberships(TreeNodeCollection ParentCollection)
    {
        if (cAdminLevel == UserAdminLevel.None)
        {
            return;
        }
        ParentCollection.Clear();
        UserSiteMembershipCollection siteMemberships = SelectedUserSiteMemberships;
        // SelectedUserSiteMemberships must be non-null here. It is null when "Add New User" is
        // selected.
        DataTable membershipTable = siteMemberships.GetMembershipDT();
        for (int i = 0; i < membershipTable.Rows.Count; i++)
        {
            DataRow row = membershipTable.Rows[i];
            // Server admins see every site. Others see only sites where their token holds
            // EditSiteUsers.
            if (cAdminLevel == UserAdminLevel.Server || GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteUsers, siteMemberships[i].SiteID, RoleAccessType.Site))
            {
                TreeNode siteNode = new TreeNode((string)row["Name"], "S," + row["ID"].ToString());
                // Implicit memberships cannot be selected, so they never reach the edit or delete
                // views.
                siteNode.SelectAction = (bool)row["Implicit"] ? TreeNodeSelectAction.None : TreeNodeSelectAction.SelectExpand;
                ParentCollection.Add(siteNode);

                TreeNode groupsNode = new TreeNode("Groups", null);
                groupsNode.SelectAction = TreeNodeSelectAction.None;
                siteNode.ChildNodes.Add(groupsNode);
                // The row's ID is used as an index back into the collection to obtain the SiteID
                // for the child lookups.
                PopulateGroupMemberships(siteMemberships[Convert.ToInt32(row["ID"])].SiteID, groupsNode.ChildNodes);

                TreeNode projectsNode = new TreeNode("Projects", null);
                projectsNode.SelectAction = TreeNodeSelectAction.None;
                siteNode.ChildNodes.Add(projectsNode);
                PopulateProjectMemberships(siteMemberships[Convert.ToInt32(row["ID"])].SiteID, projectsNode.ChildNodes);
            }
        }
        membershipTable.Dispose();
    }

    /// <summary>
    /// Fills a site's "Groups" node with one node per group membership, valued "G,&lt;ID&gt;" where
    /// ID indexes that site's group collection.
    /// </summary>
    private void PopulateGroupMemberships(int SiteId, TreeNodeCollection ParentCollection)
    {
        if (cAdminLevel == UserAdminLevel.None)
        {
            return;
        }
        ParentCollection.Clear();
        // The collection is found, or loaded and appended, so later edits and btnSaveUser1_Click
        // work on the same object the tree was built from. ArrayList.Add returns the new element's
        // index, which is used directly.
        int collectionIdx = GetGroupMembershipCollectionIdx(SiteId);
        if (collectionIdx == -1)
        {
            collectionIdx = SelectedUserGroupMemberships.Add(UserGroupMembershipCollection.GetUserGroupMembershipCollection(SelectedUserId, SiteId));
        }
        UserGroupMembershipCollection groupMemberships = (UserGroupMembershipCollection)SelectedUserGroupMemberships[collectionIdx];
        DataTable membershipTable = groupMemberships.GetMembershipDT();
        for (int i = 0; i < membershipTable.Rows.Count; i++)
        {
            DataRow row = membershipTable.Rows[i];
            // Groups that IsGroupIdSiteGroup reports as site groups are left out of the tree.
            // BindNewGrpNameList leaves them out of the add list too.
            if (serverlib.Sites.UtilityFunctions.IsGroupIdSiteGroup(groupMemberships[Convert.ToInt32(row["ID"])].GroupID))
            {
                continue;
            }
            // The check depends only on SiteId, so for one call it either admits every row or
            // none.
            if (cAdminLevel == UserAdminLevel.Server || GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteUsers, SiteId, RoleAccessType.Site))
            {
                TreeNode groupNode = new TreeNode((string)row["Name"], "G," + row["ID"].ToString());
                groupNode.SelectAction = (bool)row["Implicit"] ? TreeNodeSelectAction.None : TreeNodeSelectAction.SelectExpand;
                ParentCollection.Add(groupNode);
            }
        }
        membershipTable.Dispose();
    }

    /// <summary>
    /// Fills a site's "Projects" node with nodes valued "P,&lt;ID&gt;", using the same find-or-load
    /// rule for the per-site project collection as the group builder.
    /// </summary>
    private void PopulateProjectMemberships(int SiteId, TreeNodeCollection ParentCollection)
    {
        if (cAdminLevel == UserAdminLevel.None)
        {
            return;
        }
        ParentCollection.Clear();
        int collectionIdx = GetProjectMembershipCollectionIdx(SiteId);
        if (collectionIdx == -1)
        {
            collectionIdx = SelectedUserProjectMemberships.Add(UserProjectMembershipCollection.GetUserProjectMembershipCollection(SelectedUserId, SiteId));
        }
        UserProjectMembershipCollection projectMemberships = (UserProjectMembershipCollection)SelectedUserProjectMemberships[collectionIdx];
        DataTable membershipTable = projectMemberships.GetMembershipDT();
        for (int i = 0; i < membershipTable.Rows.Count; i++)
        {
            DataRow row = membershipTable.Rows[i];
            if (cAdminLevel == UserAdminLevel.Server || GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteUsers, SiteId, RoleAccessType.Site))
            {
                TreeNode projectNode = new TreeNode((string)row["Name"], "P," + row["ID"].ToString());
                projectNode.SelectAction = (bool)row["Implicit"] ? TreeNodeSelectAction.None : TreeNodeSelectAction.SelectExpand;
                ParentCollection.Add(projectNode);
            }
        }
        membershipTable.Dispose();
    }

    /// <summary>
    /// Rebuilds ddlDefaultSite with one entry per distinct site id. addedSiteIds removes repeats,
    /// because a membership collection can hold several entries for one site, as the arrays
    /// returned by IndicesOf elsewhere show.
    /// </summary>
    private void BindDefaultSiteList()
    {
        ddlDefaultSite.Items.Clear();
        UserSiteMembershipCollection siteMemberships;
        List<int> addedSiteIds = new List<int>();
        // For a new user, the choices are the current administrator's own sites, limited to those
        // the token may edit users in (all of them for server admins).
        if (SelectedUserId == 0)
        {
            siteMemberships = UserSiteMembershipCollection.GetUserSiteMembershipCollection(GlobalProperties.cUsertoken.UserID);
            for (int i = 0; i < siteMemberships.Count; i++)
            {
                int siteId = siteMemberships[i].SiteID;
                if (addedSiteIds.Contains(siteId))
                {
                    continue;
                }
                if (cAdminLevel == UserAdminLevel.Server || GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteUsers, siteId, RoleAccessType.Site))
                {
                    ddlDefaultSite.Items.Add(new ListItem(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(siteId, GlobalProperties.cDBConn), siteId.ToString()));
                    addedSiteIds.Add(siteId);
                }
            }
        }
        else
        {
            // For an existing user, every site the user belongs to is offered, with no permission
            // filter.
            siteMemberships = UserSiteMembershipCollection.GetUserSiteMembershipCollection(SelectedUserId);
            for (int i = 0; i < siteMemberships.Count; i++)
            {
                int siteId = siteMemberships[i].SiteID;
                if (!addedSiteIds.Contains(siteId))
                {
                    ddlDefaultSite.Items.Add(new ListItem(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(siteId, GlobalProperties.cDBConn), siteId.ToString()));
                    addedSiteIds.Add(siteId);
                }
            }
        }
    }

    /// <summary>
    /// Fills the settings form from SelectedUserSettings, or resets it for a new user. Expects
    /// BindDefaultSiteList to have run first.
    /// </summary>
    private void PopulateEditUser()
    {
        if (SelectedUserId == 0)
        {
            txtFirstName.Text = string.Empty;
            txtLastName.Text = string.Empty;
            txtEmail.Text = string.Empty;
            // In email-as-logon mode the separate email row is hidden, the logon field's regex
            // validator is switched on, and the labels speak of an email address.
            if (UseEmailForUserName)
            {
                phEmail.Visible = false;
                rxvLogonName.Enabled = true;
                lblLogonName.Text = "Email Address:";
                btnChangeUsername.Text = "Change Email Address";
            }
            else
            {
                phEmail.Visible = true;
                rxvLogonName.Enabled = false;
                lblLogonName.Text = "Logon Name:";
                btnChangeUsername.Text = "Change Logon Name";
            }
            txtLogonName.ReadOnly = false;
            txtLogonName.Text = string.Empty;
            // New users must get a password, so the panel is shown and its required validator
            // enabled.
            pnlPass.Visible = true;
            rfvPass1.Enabled = true;
            ddlDefaultSite.SelectedIndex = 0;
            chkCanChangePass.Checked = true;
            chkCanChangePass.Enabled = true;
            chkActive.Checked = true;
            chkActive.Enabled = true;
            return;
        }

        // The change level of the token over this user decides the password panel, delete, rename
        // and the general-settings panel below.
        UserSettings.UserChangeLevels changeLevel = UserSettings.CheckUserChangeLevel(GlobalProperties.cUsertoken, SelectedUserSettings.UserID, GlobalProperties.cSiteID, GlobalProperties.cDBConn);
        txtFirstName.Text = SelectedUserSettings.FirstName;
        txtLastName.Text = SelectedUserSettings.LastName;
        txtEmail.Text = SelectedUserSettings.EmailAddress;
        txtLogonName.ReadOnly = false;
        txtLogonName.Text = SelectedUserSettings.Logon;
        if (UseEmailForUserName && string.Compare(SelectedUserSettings.Logon, SelectedUserSettings.EmailAddress, true) == 0)
        {
            phEmail.Visible = false;
            rxvLogonName.Enabled = true;
            lblLogonName.Text = "Email Address:";
            btnChangeUsername.Text = "Change Email Address";
        }
        else
        {
            phEmail.Visible = true;
            rxvLogonName.Enabled = false;
            lblLogonName.Text = "Logon Name:";
            btnChangeUsername.Text = "Change Logon Name";
        }
        // The password fields appear when editing yourself with the right to change your own
        // password, or when the change level is Server.
        pnlPass.Visible = (GlobalProperties.cUsertoken.UserID == SelectedUserSettings.UserID && GlobalProperties.cUsertoken.CanChangeOwnPassword)
            || changeLevel == UserSettings.UserChangeLevels.Server;
        // The password is optional for existing users. A blank box leaves it unchanged, as the
        // save handler checks the length before changing it.
        rfvPass1.Enabled = false;
        ListItem defaultSite = ddlDefaultSite.Items.FindByValue(SelectedUserSettings.DefaultSiteID.ToString());
        // -1 clears the selection when the user's default site is not among the listed sites.
        ddlDefaultSite.SelectedIndex = defaultSite != null ? ddlDefaultSite.Items.IndexOf(defaultSite) : -1;
        chkCanChangePass.Checked = SelectedUserSettings.CanChangeOwnPassword;
        chkActive.Checked = SelectedUserSettings.IsActive;
        // Administrators cannot deactivate themselves or remove their own password-change right.
        chkActive.Enabled = chkCanChangePass.Enabled = SelectedUserId != GlobalProperties.cUsertoken.UserID;
        // These three settings run after btnSelectUser_Click's visibility choices and override
        // them, so below the Server level the delete and rename buttons are hidden and general
        // settings are locked.
        btnDeleteUser2.Visible = changeLevel == UserSettings.UserChangeLevels.Server;
        btnChangeUsername.Visible = changeLevel == UserSettings.UserChangeLevels.Server;
        pnlGeneralSettings.Enabled = changeLevel == UserSettings.UserChangeLevels.Server;
    }

    /// <summary>
    /// Raised when the memberships view becomes active. It marks the memberships tab as current and
    /// rebuilds the tree from the in-memory collections, so edits made before saving show up.
    /// </summary>
    protected void vwMemberships_Activate(object sender, EventArgs e)
    {
        btnUserSettings.CssClass = "tab_usersettings";
        btnUserMemberships.CssClass = "tab_memberships_on";
        btnNotifications.CssClass = "tab_notifications";
        PopulateMembershipTree();
    }

    /// <summary>
    /// Marks the notifications tab and rebinds the alert grid for the email currently in txtEmail.
    /// </summary>
    protected void vwNotifications_Activate(object sender, EventArgs e)
    {
        btnUserSettings.CssClass = "tab_usersettings";
        btnUserMemberships.CssClass = "tab_memberships";
        btnNotifications.CssClass = "tab_notifications_on";
        BindAlertList();
    }

    protected void vwEditUser_Activate(object sender, EventArgs e)
    {
        btnUserSettings.CssClass = "tab_usersettings_on";
        btnUserMemberships.CssClass = "tab_memberships";
        btnNotifications.CssClass = "tab_notifications";
        // The site list must exist before PopulateEditUser, whose FindByValue looks up the user's
        // default site in it.
        BindDefaultSiteList();
        PopulateEditUser();
    }

    /// <summary>
    /// When the settings tab is left, the form values are copied into SelectedUserSettings so
    /// switching tabs keeps unsaved edits. Nothing is written to storage here, and a new user has
    /// no settings object, hence the early return.
    /// </summary>
    protected void vwEditUser_Deactivate(object sender, EventArgs e)
    {
        if (SelectedUserId == 0)
        {
            return;
        }
        SelectedUserSettings.FirstName = txtFirstName.Text;
        SelectedUserSettings.LastName = txtLastName.Text;
        SelectedUserSettings.EmailAddress = txtEmail.Text;
        // A non-numeric selection leaves DefaultSiteID as it was.
        if (CS_Utility_Lib.Utils.IsNumeric(ddlDefaultSite.SelectedValue))
        {
            SelectedUserSettings.DefaultSiteID = Convert.ToInt32(ddlDefaultSite.SelectedValue);
        }
        SelectedUserSettings.IsActive = chkActive.Checked;
    }

    /// <summary>
    /// Opens the editor for the tree node currently selected in tvMemberships.
    /// </summary>
    protected void vwEditMembership_Activate(object sender, EventArgs e)
    {
        btnUserMemberships.CssClass = "tab_memberships_on";
        PopulateEditMembership();
    }

    /// <summary>
    /// Resets the add form to "[Choose a Type]" with every type panel hidden.
    /// </summary>
    protected void vwAddMembership_Activate(object sender, EventArgs e)
    {
        btnUserMemberships.CssClass = "tab_memberships_on";
        BindNewTypeList();
        PopulateAddMembership(0);
    }

    /// <summary>
    /// Loads the chosen user afresh, replacing every in-memory edit. btnSaveUser1_Click also calls
    /// it, passing btnSaveUser1 as sender, to reload after saving.
    /// </summary>
    protected void btnSelectUser_Click(object sender, EventArgs e)
    {
        // Reselecting the same existing user is a no-op, so pending edits survive. "Add New User"
        // always resets, and a call from save always reloads. For example, with SelectedUserId 7
        // and 7 chosen, the select button returns here, while the save call reloads.
        if (sender != btnSaveUser1 && SelectedUserId == Convert.ToInt32(ddlUsers.SelectedValue) && Convert.ToInt32(ddlUsers.SelectedValue) != 0)
        {
            return;
        }
        SelectedUserId = Convert.ToInt32(ddlUsers.SelectedValue);
        // For a new user every state property becomes null. For an existing user, settings and
        // memberships are read fresh and the group and project lists start empty, to be filled per
        // site on demand.
        SelectedUserSettings = SelectedUserId == 0 ? null : new UserSettings(SelectedUserId);
        SelectedUserServerMembership = SelectedUserId == 0 ? null : new UserServerMembership(SelectedUserId);
        SelectedUserSiteMemberships = SelectedUserId == 0 ? null : UserSiteMembershipCollection.GetUserSiteMembershipCollection(SelectedUserId);
        SelectedUserGroupMemberships = SelectedUserId == 0 ? null : new ArrayList();
        SelectedUserProjectMemberships = SelectedUserId == 0 ? null : new ArrayList();
        if (SelectedUserId != 0)
        {
            pnlGeneralSettings.Enabled = true;
            pnlUserTabs.Visible = true;
            rfvLogonName.Enabled = false;
            btnDeleteUser2.Visible = true;
            // The logon box stays locked and grey until btnChangeUsername_Click unlocks it.
            txtLogonName.Enabled = false;
            txtLogonName.ForeColor = System.Drawing.Color.Gray;
            // When editing your own account, the rename and delete buttons are hidden.
            if (GlobalProperties.cUsertoken.UserID != SelectedUserSettings.UserID)
            {
                btnChangeUsername.Visible = true;
            }
            else
            {
                btnChangeUsername.Visible = false;
                btnDeleteUser2.Visible = false;
            }
        }
        else
        {
            pnlGeneralSettings.Enabled = true;
            // The tabs stay hidden for a new user, since memberships and notifications need a
            // saved account.
            pnlUserTabs.Visible = false;
            rfvLogonName.Enabled = true;
            btnDeleteUser2.Visible = false;
            txtLogonName.Enabled = true;
            btnChangeUsername.Visible = false;
        }
        // The direct call refills the form whether or not the view switch itself raises Activate,
        // for instance when vwEditUser was already the active view.
        MV_Main.SetActiveView(vwEditUser);
        vwEditUser_Activate(vwEditUser, EventArgs.Empty);
    }

    /// <summary>
    /// The tab buttons only switch views. Each view's Activate handler does the binding.
    /// </summary>
    protected void btnUserSettings_Click(object sender, EventArgs e)
    {
        MV_Main.SetActiveView(vwEditUser);
    }

    protected void btnUserMemberships_Click(object sender, EventArgs e)
    {
        MV_Main.SetActiveView(vwMemberships);
    }

    protected void btnUserNotifications_Click(object sender, EventArgs e)
    {
        MV_Main.SetActiveView(vwNotifications);
    }

    /// <summary>
    /// Unlocks the logon box for an existing user other than yourself. Color.Empty restores the
    /// default text colour. Save applies a new logon only while the box is enabled.
    /// </summary>
    protected void btnChangeUsername_Click(object sender, EventArgs e)
    {
        if (SelectedUserId > 0 && GlobalProperties.cUsertoken.UserID != SelectedUserSettings.UserID)
        {
            txtLogonName.Enabled = true;
            txtLogonName.ForeColor = System.Drawing.Color.Empty;
            btnChangeUsername.Visible = false;
        }
    }

    /// <summary>
    /// Creates a new user or updates the selected one, then writes the profile fields both paths
    /// share. Finally it rebuilds the user list and reloads the saved user through
    /// btnSelectUser_Click.
    /// </summary>
    protected void btnSaveUser1_Click(object sender, EventArgs e)
    {
        if (SelectedUserId == 0)
        {
            // Problems are gathered into one string so a single alert lists them all.
            string errors = string.Empty;
            if (txtFirstName.Text.Length <= 0)
            {
                // The doubled backslashes put the two-character sequences \r\n into the text
                // rather than real line breaks.
                errors += "The first name cannot be empty.\\r\\n";
            }
            if (txtLastName.Text.Length <= 0)
            {
                errors += "The last name cannot be empty.\\r\\n";
            }
            if (txtLogonName.Text.Length <= 0)
            {
                errors += "The logon name cannot be empty.\\r\\n";
            }
            if (txtPass1.Text.Length <= 0)
            {
                errors += "The password cannot be empty.\\r\\n";
            }
            if (txtPass1.Text != txtPass2.Text)
            {
                errors += "The two password fields do not match.\\r\\n";
            }
            if (!string.IsNullOrEmpty(errors))
            {
                GlobalProperties.AddStartupAlert(this, errors);
                return;
            }
            try
            {
                // On success the new user's settings become SelectedUserSettings, and the shared
                // code below fills in names, email and flags.
                SelectedUserSettings = UserSettings.CreateUser(GlobalProperties.cUsertoken, Convert.ToInt32(ddlDefaultSite.SelectedValue), txtLogonName.Text, txtPass1.Text);
            }
            catch (UserNameExistsException)
            {
                // A duplicate logon ends the save with nothing created, and the settings reference
                // is reset to null.
                GlobalProperties.AddStartupAlert(this, "The logon name '" + txtLogonName.Text + "' is already in use on the server.");
                SelectedUserSettings = null;
                return;
            }
        }
        else
        {
            string errors = string.Empty;
            // The checks run only when the logon text differs from the stored one. Leaving it
            // unchanged skips them.
            if (txtLogonName.Text != SelectedUserSettings.Logon)
            {
                if (txtLogonName.Text == string.Empty)
                {
                    GlobalProperties.AddStartupAlert(this, "The logon name cannot be empty.");
                    return;
                }
                // An existing name is rejected before anything is assigned.
                if (serverlib.Users.UtilityFunctions.UserNameExists(txtLogonName.Text, false))
                {
                    GlobalProperties.AddStartupAlert(this, "The logon name '" + txtLogonName.Text + "' is already in use on the server.");
                    return;
                }
                // The new logon is taken only for another user whose box was unlocked. Otherwise
                // the typed value is ignored even though it passed the checks.
                if (GlobalProperties.cUsertoken.UserID != SelectedUserSettings.UserID && txtLogonName.Enabled)
                {
                    SelectedUserSettings.Logon = txtLogonName.Text;
                }
            }
            // A blank password box means the password is kept.
            if (txtPass1.Text.Length > 0)
            {
                if (txtPass1.Text != txtPass2.Text)
                {
                    errors += "The two password fields do not match.\\r\\n";
                }
                else
                {
                    try
                    {
                        // The password change takes effect at once, before the membership and
                        // profile saves below.
                        UserSettings.ChangePassword(GlobalProperties.cUsertoken, SelectedUserId, txtPass1.Text);
                    }
                    catch (TokenPermissionException)
                    {
                        errors += "You do not have permission to change this user's password.\\r\\n";
                    }
                }
            }
            // Returning here leaves any earlier in-memory assignment, such as a new Logon, pending
            // on SelectedUserSettings without writing it.
            if (!string.IsNullOrEmpty(errors))
            {
                GlobalProperties.AddStartupAlert(this, errors);
                return;
            }
            // The server membership is written only by server-level administrators.
            if (cAdminLevel == UserAdminLevel.Server && SelectedUserServerMembership != null)
            {
                SelectedUserServerMembership.SaveSettings(GlobalProperties.cUsertoken);
            }
            // Only collections loaded during this editing session are present in these lists, so
            // sites never opened in the tree or add form are not rewritten.
            if (SelectedUserSiteMemberships != null)
            {
                SelectedUserSiteMemberships.SaveSiteMembershipCollection(GlobalProperties.cUsertoken);
            }
            if (SelectedUserGroupMemberships != null)
            {
                for (int i = 0; i < SelectedUserGroupMemberships.Count; i++)
                {
                    ((UserGroupMembershipCollection)SelectedUserGroupMemberships[i]).SaveGroupMembershipCollection(GlobalProperties.cUsertoken);
                }
            }
            if (SelectedUserProjectMemberships != null)
            {
                for (int i = 0; i < SelectedUserProjectMemberships.Count; i++)
                {
                    ((UserProjectMembershipCollection)SelectedUserProjectMemberships[i]).SaveProjectMembershipCollection(GlobalProperties.cUsertoken);
                }
            }
        }

        // Evaluated for new and existing users alike. Profile fields are written only at the
        // Server or User change level, and any other level skips the whole block.
        UserSettings.UserChangeLevels changeLevel = UserSettings.CheckUserChangeLevel(GlobalProperties.cUsertoken, SelectedUserSettings.UserID, GlobalProperties.cSiteID, GlobalProperties.cDBConn);
        if (changeLevel == UserSettings.UserChangeLevels.Server || changeLevel == UserSettings.UserChangeLevels.User)
        {
            SelectedUserSettings.FirstName = txtFirstName.Text;
            SelectedUserSettings.LastName = txtLastName.Text;
            // In email mode with the email row hidden, the logon text is also stored as the email
            // address.
            if (UseEmailForUserName && !phEmail.Visible)
            {
                SelectedUserSettings.EmailAddress = txtLogonName.Text;
            }
            else
            {
                SelectedUserSettings.EmailAddress = txtEmail.Text;
            }
            if (CS_Utility_Lib.Utils.IsNumeric(ddlDefaultSite.SelectedValue))
            {
                SelectedUserSettings.DefaultSiteID = Convert.ToInt32(ddlDefaultSite.SelectedValue);
            }
            SelectedUserSettings.CanChangeOwnPassword = chkCanChangePass.Checked;
            SelectedUserSettings.IsActive = chkActive.Checked;
            SelectedUserSettings.SaveSettings(GlobalProperties.cUsertoken);
        }
        // The rebuilt list includes a newly created user. If the saved user is not found, index 0
        // ("Add New User") is chosen.
        BindUserList();
        ListItem savedUser = ddlUsers.Items.FindByValue(SelectedUserSettings.UserID.ToString());
        ddlUsers.SelectedIndex = savedUser != null ? ddlUsers.Items.IndexOf(savedUser) : 0;
        // Passing btnSaveUser1 as sender bypasses the same-user shortcut, so state is re-read from
        // storage after the save.
        btnSelectUser_Click(btnSaveUser1, EventArgs.Empty);
        GlobalProperties.AddStartupAlert(this, "User saved successfully!");
    }

    /// <summary>
    /// Returns to the blank state. ActiveViewIndex -1 shows no view, and the membership properties
    /// are replaced on the next selection.
    /// </summary>
    protected void btnCancelUser1_Click(object sender, EventArgs e)
    {
        ddlUsers.SelectedIndex = 0;
        SelectedUserId = 0;
        SelectedUserSettings = null;
        pnlUserTabs.Visible = false;
        MV_Main.ActiveViewIndex = -1;
    }

    protected void btnDeleteUser2_Click(object sender, EventArgs e)
    {
        // The signed-in user cannot delete their own account.
        if (GlobalProperties.cUsertoken.UserID == SelectedUserSettings.UserID)
        {
            GlobalProperties.AddStartupAlert(this, "You are currently logged in as this user and can not be deleted while logged in.");
            return;
        }
        SelectedUserSettings.DeleteUser(GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
        SelectedUserSettings = null;
        // Redirecting to the same URL ends this response and loads the page fresh, without the old
        // ViewState.
        Response.Redirect(HttpContext.Current.Request.Url.AbsoluteUri);
    }

    /// <summary>
    /// Fills the checkbox list with the permissions of one access type and chooses the column count
    /// from the item count.
    /// </summary>
    private void BindPermList(RoleAccessType PermType)
    {
        cblPerms.Items.Clear();
        cblPerms.DataSource = serverlib.Users.Roles.UtilityFunctions.GetPermissionsFromTypeDT(PermType);
        cblPerms.DataBind();
        // One column per six items, clamped to between 1 and 2. For example, 5 items give 0,
        // raised to 1; 9 items give 1; 30 items give 5, cut to 2.
        int columns = cblPerms.Items.Count / 6;
        if (columns < 1)
        {
            columns = 1;
        }
        if (columns > 2)
        {
            columns = 2;
        }
        cblPerms.RepeatColumns = columns;
    }

    /// <summary>
    /// Only switches the view. vwEditMembership_Activate reads the selected node and fills the
    /// editor.
    /// </summary>
    protected void tvMemberships_SelectedNodeChanged(object sender, EventArgs e)
    {
        MV_Main.SetActiveView(vwEditMembership);
    }

    /// <summary>
    /// Node values encode the target: "0" is the server membership, while "S,n", "G,n" and "P,n"
    /// index the site collection or a site's group or project collection.
    /// </summary>
    private void PopulateEditMembership()
    {
        string selectedValue = tvMemberships.SelectedValue;
        // The index follows the two-character prefix. For example, "P,4" gives 4, and "0" gives 0
        // with no parsing.
        int membershipId = selectedValue[0] == '0' ? 0 : Convert.ToInt32(selectedValue.Substring(2));

        RoleAccessType accessType;
        if (selectedValue[0] == '0')
        {
            accessType = RoleAccessType.Server;
        }
        else if (selectedValue[0] == 'S')
        {
            accessType = RoleAccessType.Site;
        }
        else if (selectedValue[0] == 'G')
        {
            accessType = RoleAccessType.Group;
        }
        else if (selectedValue[0] == 'P')
        {
            accessType = RoleAccessType.Project;
        }
        else
        {
            // No other prefix is expected. The "Groups" and "Projects" holder nodes have no value
            // and cannot be selected.
            throw new Exception();
        }
        BindPermList(accessType);

        if (accessType == RoleAccessType.Server)
        {
            btnDelMembership.Visible = false;
            CurrentSelectedMembership = SelectedUserServerMembership;
            // Server roles are listed with site id 0.
            BindRoleList(0);
            // RoleID 0 means a custom role. The checkboxes are enabled and show the stored custom
            // permissions.
            if (SelectedUserServerMembership.RoleID == 0)
            {
                ddlRole.SelectedIndex = 0;
                cblPerms.Enabled = true;
                PopulateCstmPermListBox(SelectedUserServerMembership.CustomPermissions);
                return;
            }
            int roleId = SelectedUserServerMembership.RoleID;
            RoleSettings role = new RoleSettings(roleId);
            string[] perms = role.RolePermissions;
            // A role's permissions are widened with their equivalents before display, so the
            // checked boxes show everything the role grants.
            BuildPermissionBitField(ref perms);
            PopulateCstmPermListBox(perms);
            ListItem roleItem = ddlRole.Items.FindByValue(roleId.ToString());
            // If the role is missing from the list, selection falls back to the custom entry and
            // the boxes stay editable, still showing the role's permissions.
            ddlRole.SelectedIndex = roleItem != null ? ddlRole.Items.IndexOf(roleItem) : 0;
            cblPerms.Enabled = ddlRole.SelectedIndex == 0;
        }
        else if (accessType == RoleAccessType.Site)
        {
            btnDelMembership.Visible = true;
            // The same index the tree put into "S,n".
            UserSiteMembership siteMembership = SelectedUserSiteMemberships[membershipId];
            CurrentSelectedMembership = siteMembership;
            BindRoleList(siteMembership.SiteID);
            if (siteMembership.RoleID == 0)
            {
                ddlRole.SelectedIndex = 0;
                cblPerms.Enabled = true;
                PopulateCstmPermListBox(siteMembership.CustomPermissions);
                return;
            }
            int roleId = siteMembership.RoleID;
            RoleSettings role = new RoleSettings(roleId);
            string[] perms = role.RolePermissions;
            BuildPermissionBitField(ref perms);
            PopulateCstmPermListBox(perms);
            ListItem roleItem = ddlRole.Items.FindByValue(roleId.ToString());
            ddlRole.SelectedIndex = roleItem != null ? ddlRole.Items.IndexOf(roleItem) : 0;
            cblPerms.Enabled = ddlRole.SelectedIndex == 0;
        }
        else if (accessType == RoleAccessType.Project)
        {
            btnDelMembership.Visible = true;
            // The selected node's parent is the "Groups" or "Projects" holder, and that node's
            // parent is the site node. Its "S,n" value gives the site. For example, "S,2" reads
            // entry 2 and its SiteID.
            string siteNodeValue = tvMemberships.SelectedNode.Parent.Parent.Value;
            int siteId = SelectedUserSiteMemberships[Convert.ToInt32(siteNodeValue.Substring(2))].SiteID;
            // Normally found, since building the tree loaded it. Otherwise it is loaded and
            // appended here.
            int collectionIdx = GetProjectMembershipCollectionIdx(siteId);
            if (collectionIdx == -1)
            {
                collectionIdx = SelectedUserProjectMemberships.Add(UserProjectMembershipCollection.GetUserProjectMembershipCollection(SelectedUserId, siteId));
            }
            // membershipId indexes the per-site project collection, not the site collection.
            UserProjectMembership projectMembership = ((UserProjectMembershipCollection)SelectedUserProjectMemberships[collectionIdx])[membershipId];
            CurrentSelectedMembership = projectMembership;
            BindRoleList(siteId);
            if (projectMembership.RoleID == 0)
            {
                ddlRole.SelectedIndex = 0;
                cblPerms.Enabled = true;
                PopulateCstmPermListBox(projectMembership.CustomPermissions);
                return;
            }
            int roleId = projectMembership.RoleID;
            RoleSettings role = new RoleSettings(roleId);
            string[] perms = role.RolePermissions;
            BuildPermissionBitField(ref perms);
            PopulateCstmPermListBox(perms);
            ListItem roleItem = ddlRole.Items.FindByValue(roleId.ToString());
            ddlRole.SelectedIndex = roleItem != null ? ddlRole.Items.IndexOf(roleItem) : 0;
            cblPerms.Enabled = ddlRole.SelectedIndex == 0;
        }
        else if (accessType == RoleAccessType.Group)
        {
            btnDelMembership.Visible = true;
            string siteNodeValue = tvMemberships.SelectedNode.Parent.Parent.Value;
            int siteId = SelectedUserSiteMemberships[Convert.ToInt32(siteNodeValue.Substring(2))].SiteID;
            int collectionIdx = GetGroupMembershipCollectionIdx(siteId);
            if (collectionIdx == -1)
            {
                collectionIdx = SelectedUserGroupMemberships.Add(UserGroupMembershipCollection.GetUserGroupMembershipCollection(SelectedUserId, siteId));
            }
            UserGroupMembership groupMembership = ((UserGroupMembershipCollection)SelectedUserGroupMemberships[collectionIdx])[membershipId];
            CurrentSelectedMembership = groupMembership;
            BindRoleList(siteId);
            if (groupMembership.RoleID == 0)
            {
                ddlRole.SelectedIndex = 0;
                cblPerms.Enabled = true;
                PopulateCstmPermListBox(groupMembership.CustomPermissions);
                return;
            }
            int roleId = groupMembership.RoleID;
            RoleSettings role = new RoleSettings(roleId);
            string[] perms = role.RolePermissions;
            BuildPermissionBitField(ref perms);
            PopulateCstmPermListBox(perms);
            ListItem roleItem = ddlRole.Items.FindByValue(roleId.ToString());
            ddlRole.SelectedIndex = roleItem != null ? ddlRole.Items.IndexOf(roleItem) : 0;
            cblPerms.Enabled = ddlRole.SelectedIndex == 0;
        }
    }

    /// <summary>
    /// Widens bf in place with every permission linked as equivalent to one already present. If a
    /// pass adds anything, it recurses, so chains are followed to the end. For example, with [A],
    /// where B lists A and C lists B, C is checked before B is added, so the first pass adds only
    /// B. A second pass adds C, and a third adds nothing and stops.
    /// </summary>
    private void BuildPermissionBitField(ref string[] bf)
    {
        bool added = false;
        ArrayList permList = new ArrayList(bf);
        PermissionsLinking linking = new PermissionsLinking();
        LORNETIXPermission[] allPerms = serverlib.Users.Roles.UtilityFunctions.GetAllPermissions();
        foreach (LORNETIXPermission perm in allPerms)
        {
            // Permissions already present need no check.
            if (permList.Contains(perm.Perm))
            {
                continue;
            }
            LORNETIXPermission[] equivalents = linking.GetEquivalentPermsLists(perm.Perm, perm.PermType, false);
            foreach (LORNETIXPermission equivalent in equivalents)
            {
                if (permList.Contains(equivalent.Perm))
                {
                    // Within a pass, additions are visible to later Contains checks, so some
                    // chains finish in one pass.
                    permList.Add(perm.Perm);
                    added = true;
                }
            }
        }
        // The ref parameter hands the widened array back to the caller.
        bf = (string[])permList.ToArray(typeof(string));
        if (added)
        {
            // Each recursion follows a pass that added a permission not present before, and all
            // come from allPerms, so the depth is at most allPerms.Length.
            BuildPermissionBitField(ref bf);
        }
    }

    /// <summary>
    /// Checks exactly the items whose value is in Perms and unchecks all others. An empty array
    /// clears every box, while a null array makes Array.IndexOf throw.
    /// </summary>
    private void PopulateCstmPermListBox(string[] Perms)
    {
        foreach (ListItem item in cblPerms.Items)
        {
            item.Selected = Array.IndexOf(Perms, item.Value) > -1;
        }
    }

    /// <summary>
    /// Linear search by OwnerSiteId. Returns -1 when that site's collection has not been loaded
    /// yet. The list itself must be non-null, that is, a user must be selected.
    /// </summary>
    private int GetProjectMembershipCollectionIdx(int SiteId)
    {
        for (int i = 0; i < SelectedUserProjectMemberships.Count; i++)
        {
            UserProjectMembershipCollection collection = (UserProjectMembershipCollection)SelectedUserProjectMemberships[i];
            if (collection.OwnerSiteId == SiteId)
            {
                return i;
            }
        }
        return -1;
    }

    private int GetGroupMembershipCollectionIdx(int SiteId)
    {
        for (int i = 0; i < SelectedUserGroupMemberships.Count; i++)
        {
            UserGroupMembershipCollection collection = (UserGroupMembershipCollection)SelectedUserGroupMemberships[i];
            if (collection.OwnerSiteId == SiteId)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Lists the roles for SiteId and inserts "[use custom role]" with value 0 afterwards, so
    /// binding does not wipe it. Index 0 and RoleID 0 mean a custom role throughout.
    /// </summary>
    private void BindRoleList(int SiteId)
    {
        ddlRole.Items.Clear();
        ddlRole.DataSource = serverlib.Users.Roles.UtilityFunctions.GetRoleListDT(SiteId);
        ddlRole.DataBind();
        ddlRole.Items.Insert(0, new ListItem("[use custom role]", "0"));
    }

    /// <summary>
    /// Drops the open membership without copying any form values into it.
    /// </summary>
    protected void btnCancelMemberhsip_Click(object sender, EventArgs e)
    {
        CurrentSelectedMembership = null;
        MV_Main.SetActiveView(vwMemberships);
    }

    /// <summary>
    /// Copies the chosen role and the checked permissions into the open membership. The change
    /// stays in memory until btnSaveUser1_Click.
    /// </summary>
    protected void btnApplyMembership_Click(object sender, EventArgs e)
    {
        RoleAccessType accessType;
        Type membershipType = CurrentSelectedMembership.GetType();
        if (membershipType == typeof(UserServerMembership))
        {
            accessType = RoleAccessType.Server;
        }
        else if (membershipType == typeof(UserSiteMembership))
        {
            accessType = RoleAccessType.Site;
        }
        else if (membershipType == typeof(UserGroupMembership))
        {
            accessType = RoleAccessType.Group;
        }
        else if (membershipType == typeof(UserProjectMembership))
        {
            accessType = RoleAccessType.Project;
        }
        else
        {
            throw new Exception();
        }
        // 0 means a custom role. When a role is chosen, the disabled checkboxes still hold its
        // widened permissions, and those are stored as custom permissions too.
        int roleId = Convert.ToInt32(ddlRole.SelectedValue);
        string[] customPerms = GetCustomRoleFromCheckList();
        switch (accessType)
        {
            case RoleAccessType.Server:
                // The server case writes through SelectedUserServerMembership, since that property
                // is the object save persists.
                SelectedUserServerMembership.RoleID = roleId;
                SelectedUserServerMembership.CustomPermissions = customPerms;
                break;
            case RoleAccessType.Site:
                ((UserSiteMembership)CurrentSelectedMembership).RoleID = roleId;
                ((UserSiteMembership)CurrentSelectedMembership).CustomPermissions = customPerms;
                break;
            case RoleAccessType.Group:
                ((UserGroupMembership)CurrentSelectedMembership).RoleID = roleId;
                ((UserGroupMembership)CurrentSelectedMembership).CustomPermissions = customPerms;
                break;
            case RoleAccessType.Project:
                ((UserProjectMembership)CurrentSelectedMembership).RoleID = roleId;
                ((UserProjectMembership)CurrentSelectedMembership).CustomPermissions = customPerms;
                break;
        }
        CurrentSelectedMembership = null;
        MV_Main.SetActiveView(vwMemberships);
    }

    /// <summary>
    /// Index 0 switches to custom editing with every box cleared. Any role locks the boxes and
    /// shows its permissions widened by BuildPermissionBitField.
    /// </summary>
    protected void ddlRole_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlRole.SelectedIndex == 0)
        {
            cblPerms.Enabled = true;
            PopulateCstmPermListBox(new string[0]);
            return;
        }
        cblPerms.Enabled = false;
        RoleSettings role = new RoleSettings(Convert.ToInt32(ddlRole.SelectedValue));
        string[] perms = role.RolePermissions;
        BuildPermissionBitField(ref perms);
        PopulateCstmPermListBox(perms);
    }

    /// <summary>
    /// Returns the values of the checked boxes in list order. The result is empty if none are
    /// checked.
    /// </summary>
    private string[] GetCustomRoleFromCheckList()
    {
        ArrayList selectedPerms = new ArrayList();
        foreach (ListItem item in cblPerms.Items)
        {
            if (item.Selected)
            {
                selectedPerms.Add(item.Value);
            }
        }
        return (string[])selectedPerms.ToArray(typeof(string));
    }

    /// <summary>
    /// Adds tooltip handlers at render time so every item shows its description, whichever bind
    /// produced the list.
    /// </summary>
    protected void cblPerms_PreRender(object sender, EventArgs e)
    {
        for (int i = 0; i < cblPerms.Items.Count; i++)
        {
            // The description is embedded in a single-quoted script string, so backslashes are
            // doubled first and apostrophes escaped after. For example, a\b it's becomes a\\b
            // it\'s. The reverse order would double the escapes just added.
            string description = serverlib.Users.Roles.UtilityFunctions.GetPermissionDescription(cblPerms.Items[i].Value).Replace("\\", "\\\\").Replace("'", "\\'");
            cblPerms.Items[i].Attributes.Add("onmouseover", "ShowTooltip('" + description + "','300','#F3F3F3');");
            cblPerms.Items[i].Attributes.Add("onmouseout", "HideTooltip();");
        }
    }

    protected void btnAddMembership_Click(object sender, EventArgs e)
    {
        MV_Main.SetActiveView(vwAddMembership);
    }

    /// <summary>
    /// Values 1 to 3 match the cases in PopulateAddMembership and btnApplyAdd_Click. 0 is the
    /// prompt.
    /// </summary>
    private void BindNewTypeList()
    {
        ddlNewMembershipType.Items.Clear();
        ddlNewMembershipType.Items.Add(new ListItem("[Choose a Type]", "0"));
        ddlNewMembershipType.Items.Add(new ListItem("Site", "1"));
        ddlNewMembershipType.Items.Add(new ListItem("Group", "2"));
        ddlNewMembershipType.Items.Add(new ListItem("Project", "3"));
        ddlNewMembershipType.SelectedIndex = 0;
    }

    /// <summary>
    /// Hides every panel, then binds and shows the one for the chosen type. The site list is bound
    /// before the name list because the name list reads the selected site. 0 or any other value
    /// leaves all panels hidden.
    /// </summary>
    private void PopulateAddMembership(int MembershipType)
    {
        pnlAddSite.Visible = false;
        pnlAddGroup.Visible = false;
        pnlAddProject.Visible = false;
        switch (MembershipType)
        {
            case 1:
                BindNewSiteNameList(ddlNewSiteName);
                pnlAddSite.Visible = true;
                break;
            case 2:
                BindNewSiteNameList(ddlNewGrpSiteName);
                BindNewGrpNameList();
                pnlAddGroup.Visible = true;
                break;
            case 3:
                BindNewSiteNameList(ddlNewProjSiteName);
                BindNewProjNameList();
                pnlAddProject.Visible = true;
                break;
        }
    }

    /// <summary>
    /// Adds a new mapping to the in-memory collections with 0 as the second constructor argument
    /// and an empty permission array. It is stored only when the user is saved. With the prompt
    /// selected nothing is added.
    /// </summary>
    protected void btnApplyAdd_Click(object sender, EventArgs e)
    {
        switch (Convert.ToInt32(ddlNewMembershipType.SelectedValue))
        {
            case 1:
                SelectedUserSiteMemberships.AddMapping(new UserSiteMembership(SelectedUserId, 0, Convert.ToInt32(ddlNewSiteName.SelectedValue), new string[0]));
                break;
            case 2:
                {
                    // The group collection for that site is found or loaded, so the mapping lands
                    // in a collection that save iterates.
                    int siteId = Convert.ToInt32(ddlNewGrpSiteName.SelectedValue);
                    int collectionIdx = GetGroupMembershipCollectionIdx(siteId);
                    if (collectionIdx == -1)
                    {
                        collectionIdx = SelectedUserGroupMemberships.Add(UserGroupMembershipCollection.GetUserGroupMembershipCollection(SelectedUserId, siteId));
                    }
                    ((UserGroupMembershipCollection)SelectedUserGroupMemberships[collectionIdx]).AddMapping(new UserGroupMembership(SelectedUserId, 0, Convert.ToInt32(ddlNewGrpName.SelectedValue), new string[0]));
                    break;
                }
            case 3:
                {
                    int siteId = Convert.ToInt32(ddlNewProjSiteName.SelectedValue);
                    int collectionIdx = GetProjectMembershipCollectionIdx(siteId);
                    if (collectionIdx == -1)
                    {
                        collectionIdx = SelectedUserProjectMemberships.Add(UserProjectMembershipCollection.GetUserProjectMembershipCollection(SelectedUserId, siteId));
                    }
                    ((UserProjectMembershipCollection)SelectedUserProjectMemberships[collectionIdx]).AddMapping(new UserProjectMembership(SelectedUserId, 0, Convert.ToInt32(ddlNewProjName.SelectedValue), new string[0]));
                    break;
                }
        }
        MV_Main.SetActiveView(vwMemberships);
    }

    protected void btnCancelAdd_Click(object sender, EventArgs e)
    {
        MV_Main.SetActiveView(vwMemberships);
    }

    protected void ddlNewMembershipType_SelectedIndexChanged(object sender, EventArgs e)
    {
        PopulateAddMembership(Convert.ToInt32(ddlNewMembershipType.SelectedValue));
    }

    protected void btnDelMembership_Click(object sender, EventArgs e)
    {
        // Only site, group and project memberships can be deleted. The delete button is hidden for
        // the server node, and a server membership here would throw.
        bool deleted = false;
        RoleAccessType accessType;
        Type membershipType = CurrentSelectedMembership.GetType();
        if (membershipType == typeof(UserSiteMembership))
        {
            accessType = RoleAccessType.Site;
        }
        else if (membershipType == typeof(UserGroupMembership))
        {
            accessType = RoleAccessType.Group;
        }
        else if (membershipType == typeof(UserProjectMembership))
        {
            accessType = RoleAccessType.Project;
        }
        else
        {
            throw new Exception();
        }
        switch (accessType)
        {
            case RoleAccessType.Site:
                {
                    UserSiteMembership membership = (UserSiteMembership)CurrentSelectedMembership;
                    // IndicesOf returns every entry for this user and target. ReferenceEquals
                    // picks the one that is this very object, so another entry for the same target
                    // is not removed in its place.
                    int[] indices = membership.Owner.IndicesOf(membership.UserID, membership.SiteID);
                    for (int i = 0; i < indices.Length; i++)
                    {
                        if (ReferenceEquals(membership.Owner[indices[i]], membership))
                        {
                            membership.Owner.RemoveMappingAt(indices[i]);
                            deleted = true;
                            break;
                        }
                    }
                    break;
                }
            case RoleAccessType.Group:
                {
                    UserGroupMembership membership = (UserGroupMembership)CurrentSelectedMembership;
                    int[] indices = membership.Owner.IndicesOf(membership.UserID, membership.GroupID);
                    for (int i = 0; i < indices.Length; i++)
                    {
                        if (ReferenceEquals(membership.Owner[indices[i]], membership))
                        {
                            membership.Owner.RemoveMappingAt(indices[i]);
                            deleted = true;
                            break;
                        }
                    }
                    break;
                }
            case RoleAccessType.Project:
                {
                    UserProjectMembership membership = (UserProjectMembership)CurrentSelectedMembership;
                    int[] indices = membership.Owner.IndicesOf(membership.UserID, membership.ProjectID);
                    for (int i = 0; i < indices.Length; i++)
                    {
                        if (ReferenceEquals(membership.Owner[indices[i]], membership))
                        {
                            membership.Owner.RemoveMappingAt(indices[i]);
                            deleted = true;
                            break;
                        }
                    }
                    break;
                }
        }
        // The view returns to the tree in either case. The alert then reports whether a matching
        // entry was found and removed.
        CurrentSelectedMembership = null;
        MV_Main.SetActiveView(vwMemberships);
        if (deleted)
        {
            GlobalProperties.AddStartupAlert(this, "Successfully deleted membership.");
            return;
        }
        GlobalProperties.AddStartupAlert(this, "Failed to delete membership.");
    }

    /// <summary>
    /// Fills whichever site dropdown is passed, chosen by reference comparison. If the object
    /// matches none of the three lists, nothing happens.
    /// </summary>
    private void BindNewSiteNameList(object ListToBind)
    {
        if (ListToBind == ddlNewSiteName)
        {
            ddlNewSiteName.Items.Clear();
            DataTable siteList = serverlib.MainMenu.GetSiteListDT(GlobalProperties.cUsertoken, ShowInactive);
            for (int i = 0; i < siteList.Rows.Count; i++)
            {
                DataRow row = siteList.Rows[i];
                int siteId = Convert.ToInt32(row["site_id"]);
                // Non-server admins only get sites where they may edit users.
                if (cAdminLevel != UserAdminLevel.Server && !GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteUsers, siteId, RoleAccessType.Site))
                {
                    continue;
                }
                int[] indices = SelectedUserSiteMemberships.IndicesOf(SelectedUserId, siteId);
                bool hasExplicitMembership = false;
                for (int j = 0; j < indices.Length; j++)
                {
                    if (!SelectedUserSiteMemberships[indices[j]].ImplicitMembership)
                    {
                        hasExplicitMembership = true;
                        break;
                    }
                }
                // Sites where the user already has an explicit membership are left out. Sites with
                // only implicit entries are still offered.
                if (hasExplicitMembership)
                {
                    continue;
                }
                ddlNewSiteName.Items.Add(new ListItem(row["site_name"].ToString(), row["site_id"].ToString()));
            }
            // The apply button is shown only when there is something to add. A ListItem with a
            // null value reports its text as Value, so the placeholder's value is not numeric.
            btnApplyAdd.Visible = ddlNewSiteName.Items.Count > 0;
            if (ddlNewSiteName.Items.Count <= 0)
            {
                ddlNewSiteName.Items.Add(new ListItem("[No Sites Available]", null));
            }
        }
        else if (ListToBind == ddlNewProjSiteName)
        {
            ddlNewProjSiteName.Items.Clear();
            // Group and project targets are limited to sites in the user's site memberships,
            // further filtered by edit permission.
            for (int i = 0; i < SelectedUserSiteMemberships.Count; i++)
            {
                int siteId = SelectedUserSiteMemberships[i].SiteID;
                if (cAdminLevel == UserAdminLevel.Server || GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteUsers, siteId, RoleAccessType.Site))
                {
                    ddlNewProjSiteName.Items.Add(new ListItem(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(siteId), siteId.ToString()));
                }
            }
            btnApplyAdd.Visible = ddlNewProjSiteName.Items.Count > 0;
            if (ddlNewProjSiteName.Items.Count <= 0)
            {
                ddlNewProjSiteName.Items.Add(new ListItem("[No Sites Available]", null));
            }
        }
        else if (ListToBind == ddlNewGrpSiteName)
        {
            ddlNewGrpSiteName.Items.Clear();
            for (int i = 0; i < SelectedUserSiteMemberships.Count; i++)
            {
                int siteId = SelectedUserSiteMemberships[i].SiteID;
                if (cAdminLevel == UserAdminLevel.Server || GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteUsers, siteId, RoleAccessType.Site))
                {
                    ddlNewGrpSiteName.Items.Add(new ListItem(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(siteId), siteId.ToString()));
                }
            }
            btnApplyAdd.Visible = ddlNewGrpSiteName.Items.Count > 0;
            if (ddlNewGrpSiteName.Items.Count <= 0)
            {
                ddlNewGrpSiteName.Items.Add(new ListItem("[No Sites Available]", null));
            }
        }
    }

    /// <summary>
    /// Lists the projects of the chosen site that the user is not yet mapped to, honouring the
    /// show-inactive flag.
    /// </summary>
    private void BindNewProjNameList()
    {
        ddlNewProjName.Items.Clear();
        // A placeholder site entry has a non-numeric value, so the list gets its own placeholder
        // and Apply is hidden.
        if (!CS_Utility_Lib.Utils.IsNumeric(ddlNewProjSiteName.SelectedValue))
        {
            ddlNewProjName.Items.Add(new ListItem("[No Projects Available]", null));
            btnApplyAdd.Visible = false;
            return;
        }
        int siteId = Convert.ToInt32(ddlNewProjSiteName.SelectedValue);
        int collectionIdx = GetProjectMembershipCollectionIdx(siteId);
        if (collectionIdx == -1)
        {
            collectionIdx = SelectedUserProjectMemberships.Add(UserProjectMembershipCollection.GetUserProjectMembershipCollection(SelectedUserId, siteId));
        }
        UserProjectMembershipCollection projectMemberships = (UserProjectMembershipCollection)SelectedUserProjectMemberships[collectionIdx];
        OdbcConnection connection = serverlib.Database.UtilityFunctions.GetDBConnection();
        DataTable projects = new DataTable();
        // ODBC binds ? markers by position, not by parameter name. With ShowInactive false the SQL
        // reads: ... WHERE site_id = ? AND active > 0 ORDER BY Project.
        string sql = "SELECT Project_ID, Project FROM tbl_project WHERE site_id = ?" + (ShowInactive ? string.Empty : " AND active > 0") + " ORDER BY Project";
        using (OdbcCommand command = new OdbcCommand(sql, connection))
        {
            command.Parameters.AddWithValue("@site_id", siteId);
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
            {
                // Fill opens the connection if it is closed and closes it again afterwards.
                adapter.Fill(projects);
            }
        }
        for (int i = 0; i < projects.Rows.Count; i++)
        {
            DataRow row = projects.Rows[i];
            // Projects that already have a mapping for this user in the site's collection are
            // skipped.
            if (projectMemberships.IndicesOf(SelectedUserId, Convert.ToInt32(row["Project_ID"]), false).Length <= 0)
            {
                ddlNewProjName.Items.Add(new ListItem(row["Project"].ToString(), row["Project_ID"].ToString()));
            }
        }
        btnApplyAdd.Visible = ddlNewProjName.Items.Count > 0;
        if (ddlNewProjName.Items.Count <= 0)
        {
            ddlNewProjName.Items.Add(new ListItem("[No Projects Available]", null));
        }
    }

    /// <summary>
    /// Binds the notification grid for the address typed in txtEmail, optionally limited to a set
    /// of site ids.
    /// </summary>
    private void BindAlertList()
    {
        if (txtEmail == null)
        {
            return;
        }
        bool restrictToSites = ASPRestrictionCollection.GetSettingValue(ASPRestrictionSettings.RestrictCrossSiteUserList, GlobalProperties.cDBConn);
        int[] siteIds = new int[0];
        // Server admins pass an empty array, as does any admin when RestrictCrossSiteUserList is
        // off. Otherwise the array holds the sites the token may edit users in.
        if (cAdminLevel != UserAdminLevel.Server && restrictToSites)
        {
            DataTable siteList = serverlib.MainMenu.GetSiteListDT(GlobalProperties.cUsertoken, ShowInactive);
            for (int i = 0; i < siteList.Rows.Count; i++)
            {
                int siteId = Convert.ToInt32(siteList.Rows[i]["site_id"]);
                if (GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteUsers, siteId, RoleAccessType.Site))
                {
                    // The array grows by one for each permitted site. For example, two matching
                    // sites end with length 2.
                    Array.Resize(ref siteIds, siteIds.Length + 1);
                    siteIds[siteIds.Length - 1] = siteId;
                }
            }
        }
        DataTable alerts = Lists.GetEmailAddressNotifiesDT(txtEmail.Text, siteIds);
        gvAlertList.DataSource = alerts;
        gvAlertList.DataBind();
        // The grid is hidden when it has no rows.
        gvAlertList.Visible = gvAlertList.Rows.Count > 0;
    }

    /// <summary>
    /// Removes the notification at once, not on save, using the type and key held in the row's
    /// hidden fields nit and pkid, then rebinds the grid.
    /// </summary>
    protected void gvAlertList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        GridViewRow row = gvAlertList.Rows[e.RowIndex];
        HiddenField notifyItemType = (HiddenField)row.FindControl("nit");
        HiddenField pkId = (HiddenField)row.FindControl("pkid");
        if (notifyItemType.Value != null && pkId.Value != null)
        {
            Lists.RemoveItem(Convert.ToInt32(pkId.Value), (NotifyItemType)Convert.ToInt32(notifyItemType.Value));
            BindAlertList();
        }
    }

    /// <summary>
    /// Lists the groups owned by the chosen site that the user is not yet in, skipping site groups
    /// just as the tree does.
    /// </summary>
    private void BindNewGrpNameList()
    {
        ddlNewGrpName.Items.Clear();
        if (!CS_Utility_Lib.Utils.IsNumeric(ddlNewGrpSiteName.SelectedValue))
        {
            ddlNewGrpName.Items.Add(new ListItem("[No Groups Available]", null));
            btnApplyAdd.Visible = false;
            return;
        }
        int siteId = Convert.ToInt32(ddlNewGrpSiteName.SelectedValue);
        int collectionIdx = GetGroupMembershipCollectionIdx(siteId);
        if (collectionIdx == -1)
        {
            collectionIdx = SelectedUserGroupMemberships.Add(UserGroupMembershipCollection.GetUserGroupMembershipCollection(SelectedUserId, siteId));
        }
        UserGroupMembershipCollection groupMemberships = (UserGroupMembershipCollection)SelectedUserGroupMemberships[collectionIdx];
        OdbcConnection connection = serverlib.Database.UtilityFunctions.GetDBConnection();
        DataTable groups = new DataTable();
        // The query has a single ? marker, bound positionally to siteId.
        using (OdbcCommand command = new OdbcCommand("SELECT group_id, group_name FROM tbl_group WHERE owner_site_id = ? ORDER BY group_name", connection))
        {
            command.Parameters.AddWithValue("@owner_site_id", siteId);
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
            {
                adapter.Fill(groups);
            }
        }
        for (int i = 0; i < groups.Rows.Count; i++)
        {
            DataRow row = groups.Rows[i];
            int groupId = Convert.ToInt32(row["group_id"]);
            if (groupMemberships.IndicesOf(SelectedUserId, groupId, false).Length <= 0 && !serverlib.Sites.UtilityFunctions.IsGroupIdSiteGroup(groupId))
            {
                ddlNewGrpName.Items.Add(new ListItem(row["group_name"].ToString(), row["group_id"].ToString()));
            }
        }
        btnApplyAdd.Visible = ddlNewGrpName.Items.Count > 0;
        if (ddlNewGrpName.Items.Count <= 0)
        {
            ddlNewGrpName.Items.Add(new ListItem("[No Groups Available]", null));
        }
    }

    /// <summary>
    /// Changing the site rebuilds the dependent name list and the Apply button's visibility.
    /// </summary>
    protected void ddlNewProjSiteName_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindNewProjNameList();
    }

    protected void ddlNewGrpSiteName_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindNewGrpNameList();
    }

    /// <summary>
    /// The RowType column drives the layout. Header and empty rows collapse into one centred cell
    /// showing the Notification text, and data rows fill the kiosk label.
    /// </summary>
    protected void gvAlertList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType != DataControlRowType.DataRow)
        {
            return;
        }
        DataRowView data = (DataRowView)e.Row.DataItem;
        NotifTableRowType rowType = (NotifTableRowType)data["RowType"];
        if (rowType == NotifTableRowType.HeaderRow || rowType == NotifTableRowType.EmptyRow)
        {
            e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';");
            // The count is taken before clearing, so the single cell spans the original width. For
            // example, 5 columns give one cell with ColumnSpan 5.
            int cellCount = e.Row.Cells.Count;
            e.Row.Cells.Clear();
            e.Row.Cells.Add(new TableCell());
            e.Row.Cells[0].ColumnSpan = cellCount;
            e.Row.Cells[0].Attributes.Add("align", "center");
            e.Row.Cells[0].Text = data["Notification"].ToString();
            if (rowType == NotifTableRowType.HeaderRow)
            {
                e.Row.Cells[0].CssClass = "GridHotRowStyle";
            }
            else if (rowType == NotifTableRowType.EmptyRow)
            {
                e.Row.Cells[0].CssClass = "GridWarnRowStyle";
            }
        }
        else if (rowType == NotifTableRowType.DataRow)
        {
            Label lblNewKioskNotify = e.Row.FindControl("lblNewKioskNotify") as Label;
            // Enum.Parse accepts a member name or a number and throws ArgumentException for any
            // other text.
            NotifyItemType notification = (NotifyItemType)Enum.Parse(typeof(NotifyItemType), data["Notification"].ToString());
            // A null NewKioskCreate counts as false.
            bool newKioskCreate = data["NewKioskCreate"] != DBNull.Value && Convert.ToBoolean(data["NewKioskCreate"]);
            lblNewKioskNotify.Text = FormatNewKioskNotifyForGrid(notification, newKioskCreate);
        }
    }

    /// <summary>
    /// Kiosk notifications show [N/A]. All others show True or False from bool.ToString.
    /// </summary>
    protected string FormatNewKioskNotifyForGrid(NotifyItemType Notification, bool NewKioskCreate)
    {
        if (Notification == NotifyItemType.Kiosk)
        {
            return "[N/A]";
        }
        return NewKioskCreate.ToString();
    }
}
