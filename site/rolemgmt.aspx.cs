/*
 * Lets a user list, create, edit and delete roles and tick which permissions each role grants,
 * grouped into server, site, group and project check-box lists. The first request fills the role
 * drop-down, hiding server-wide roles (those with no site_id) from users without server-level
 * EditAdminUsers. The hidden field hfRoleId is the shared state naming the role being edited, with
 * 0 meaning a new role. Select copies the drop-down value into it and fills the edit panel from a
 * RoleSettings object. Save and delete read it back, act only on ids still in the drop-down, then
 * rebuild the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using serverlib.Users.Roles;

public class rolemgmt : System.Web.UI.Page
{
    protected ctrl_headertextpanel htp;
    protected Label lblRoles;
    protected DropDownList ddlRoles;
    protected Addons_DeviceManager_kbutton btnSelectRole;
    /// <summary>
    /// Holds the id of the role under edit as a string, "0" for a new role. BindRoleList, select,
    /// cancel and delete write it; PopulateEditPanel, save and delete parse it with
    /// Convert.ToInt32.
    /// </summary>
    protected HiddenField hfRoleId;
    protected Label lblRoleName;
    protected TextBox txtRoleName;
    protected RequiredFieldValidator rfvRoleName;
    protected Label lblRoleDesc;
    protected TextBox txtRoleDesc;
    protected Label lblRoleLevel;
    protected DropDownList ddlRoleLevel;
    protected Panel pnlRoleLevel;
    protected Label lblServerPerms;
    protected CheckBoxList cblServerPerms;
    protected Panel pnlServerPerms;
    protected Label lblSitePerms;
    protected CheckBoxList cblSitePerms;
    protected Label lblGroupPerms;
    protected CheckBoxList cblGroupPerms;
    protected Label lblProjPerms;
    protected CheckBoxList cblProjPerms;
    protected Addons_DeviceManager_kbutton btnSave;
    protected Addons_DeviceManager_kbutton btnCancel;
    protected LinkButton btnDelete;
    protected AjaxControlToolkit.ConfirmButtonExtender cbeDelete;
    protected Panel pnlEditRole;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Restyles the master page's right header panel for this page.
        Panel rightpanel = (Panel)Master.FindControl("rightheader");
        rightpanel.CssClass = "rightheader_rolemgmt";

        // Binding only on the first request lets view state keep the user's drop-down choice
        // across postbacks; rebinding each time would reset it to index 0.
        if (!IsPostBack)
            BindRoleList();
    }

    private void BindRoleList()
    {
        ddlRoles.Items.Clear();
        DataTable dtRoles = UtilityFunctions.GetRoleListDT(GlobalProperties.cSiteID);

        if (!GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditAdminUsers, 0, RoleAccessType.Server))
        {
            // Loops backwards so RemoveAt does not shift rows that are still to be checked. Rows
            // with no site_id are server-wide roles, which only users holding server-level
            // EditAdminUsers may see.
            for (int i = dtRoles.Rows.Count - 1; i >= 0; i--)
            {
                if (dtRoles.Rows[i]["site_id"] == null || dtRoles.Rows[i]["site_id"] == DBNull.Value)
                    dtRoles.Rows.RemoveAt(i);
            }
        }

        // Sorting the default view and copying it with ToTable gives the drop-down a table whose
        // rows are already ordered by name.
        dtRoles.DefaultView.Sort = "role_name ASC";
        ddlRoles.DataSource = dtRoles.DefaultView.ToTable();
        ddlRoles.DataBind();
        // The entry with value "0" is added after binding so it always sits first and stands for a
        // new role; hfRoleId is reset to it so no earlier id stays selected.
        ddlRoles.Items.Insert(0, new ListItem("[Create New Role]", "0"));
        ddlRoles.SelectedIndex = 0;
        hfRoleId.Value = ddlRoles.SelectedValue;
    }

    protected void btnSelectRole_Click(object sender, System.EventArgs e)
    {
        hfRoleId.Value = ddlRoles.SelectedValue;
        PopulateEditPanel();
    }

    private void PopulateEditPanel()
    {
        pnlEditRole.Visible = true;
        int iRoleId = Convert.ToInt32(hfRoleId.Value);

        pnlServerPerms.Visible = GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditAdminUsers, 0, RoleAccessType.Server);
        // Only server-level admins may pick a role's level, and only when creating; an existing
        // role keeps its level.
        pnlRoleLevel.Visible = pnlServerPerms.Visible && (iRoleId == 0);

        // Index 1 is a site-level role (save passes cSiteID for it, 0 otherwise), and site-level
        // roles never show server permissions.
        if (ddlRoleLevel.SelectedIndex == 1)
            pnlServerPerms.Visible = false;

        BindPermsLists();

        if (iRoleId == 0)
        {
            btnDelete.Visible = false;
            txtRoleName.Text = String.Empty;
            txtRoleDesc.Text = String.Empty;
            // New roles default to site level, so even server admins see no server permissions
            // until they switch the level to index 0.
            ddlRoleLevel.SelectedIndex = 1;
            pnlServerPerms.Visible = false;
            SetPermsListsFromRS(null);
        }
        else
        {
            btnDelete.Visible = true;
            cbeDelete.ConfirmText = "There are currently " + UtilityFunctions.UserCountForRole(iRoleId) + " users using this role.\r\nAre you sure you want to delete it?";
            RoleSettings RS = new RoleSettings(iRoleId);
            txtRoleName.Text = RS.RoleName;
            txtRoleDesc.Text = RS.RoleDescription;
            // A SiteID of 0 marks a server-wide role, shown as level index 0.
            ddlRoleLevel.SelectedIndex = RS.SiteID == 0 ? 0 : 1;
            pnlServerPerms.Visible = GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditAdminUsers, 0, RoleAccessType.Server) && ddlRoleLevel.SelectedIndex == 0;
            SetPermsListsFromRS(RS);
        }

    }

    private void BindPermsLists()
    {
        cblServerPerms.Items.Clear();
        cblServerPerms.DataSource = UtilityFunctions.GetPermissionsFromTypeDT(RoleAccessType.Server);
        cblServerPerms.DataBind();
        // The list uses one column below 10 items and two from 10 up. Example: 12 items give 12/5
        // = 2.4, truncated to 2; 4 items give 0, raised to 1; 30 items give 6, capped at 2.
        int RepColumns = Convert.ToInt32(Math.Truncate((decimal)cblServerPerms.Items.Count / 5));
        if (RepColumns < 1) RepColumns = 1; if (RepColumns > 2) RepColumns = 2;
        cblServerPerms.RepeatColumns = RepColumns;

        cblSitePerms.Items.Clear();
        cblSitePerms.DataSource = UtilityFunctions.GetPermissionsFromTypeDT(RoleAccessType.Site);
        cblSitePerms.DataBind();
        RepColumns = Convert.ToInt32(Math.Truncate((decimal)cblSitePerms.Items.Count / 5));
        if (RepColumns < 1) RepColumns = 1; if (RepColumns > 2) RepColumns = 2;
        cblSitePerms.RepeatColumns = RepColumns;

        cblGroupPerms.Items.Clear();
        cblGroupPerms.DataSource = UtilityFunctions.GetPermissionsFromTypeDT(RoleAccessType.Group);
        cblGroupPerms.DataBind();
        RepColumns = Convert.ToInt32(Math.Truncate((decimal)cblGroupPerms.Items.Count / 5));
        if (RepColumns < 1) RepColumns = 1; if (RepColumns > 2) RepColumns = 2;
        cblGroupPerms.RepeatColumns = RepColumns;

        cblProjPerms.Items.Clear();
        cblProjPerms.DataSource = UtilityFunctions.GetPermissionsFromTypeDT(RoleAccessType.Project);
        cblProjPerms.DataBind();
        RepColumns = Convert.ToInt32(Math.Truncate((decimal)cblProjPerms.Items.Count / 5));
        if (RepColumns < 1) RepColumns = 1; if (RepColumns > 2) RepColumns = 2;
        cblProjPerms.RepeatColumns = RepColumns;
    }

    /// <summary>
    /// Runs for a permission list before it renders; a sender whose type is not exactly
    /// CheckBoxList, including a subclass, is ignored.
    /// </summary>
    protected void PermsCBLPreRender(object sender, System.EventArgs e)
    {
        if (sender == null || sender.GetType() != typeof(CheckBoxList))
            return;

        CheckBoxList CBL = (CheckBoxList)sender;

        for (int i = 0; i < CBL.Items.Count; i++)
        {
            // Backslashes are escaped before single quotes so the description forms a valid
            // single-quoted JavaScript string; in the other order the backslash added for each
            // quote would itself be doubled. Example: it's becomes it\'s.
            CBL.Items[i].Attributes.Add("onmouseover", "ShowTooltip('" + UtilityFunctions.GetPermissionDescription(CBL.Items[i].Value).Replace(@"\", @"\\").Replace("'", @"\'") + "','300','#F3F3F3');");
            CBL.Items[i].Attributes.Add("onmouseout", "HideTooltip();");
        }

        CBL = null;
    }

    private void SetRSFromPermsLists(RoleSettings RS)
    {
        CheckBoxList[] CBLs = { cblServerPerms, cblSitePerms, cblGroupPerms, cblProjPerms };

        foreach (CheckBoxList CBL in CBLs)
        {
            foreach (ListItem LI in CBL.Items)
            {
                // Writes every item of all four lists into the role, keyed by the permission
                // value, whether or not its panel is visible.
                RS[LI.Value] = LI.Selected;
            }
        }
    }

    private void SetPermsListsFromRS(RoleSettings RS)
    {
        CheckBoxList[] CBLs = { cblServerPerms, cblSitePerms, cblGroupPerms, cblProjPerms };

        foreach (CheckBoxList CBL in CBLs)
        {
            foreach (ListItem LI in CBL.Items)
            {
                // A null RoleSettings, used for a new role, clears every box.
                LI.Selected = RS == null ? false : RS[LI.Value];
            }
        }
    }

    private bool IsListedRole(int iRoleId)
    {
        // The drop-down holds only the roles this user was shown, so a posted id outside it, such
        // as a server-wide role hidden from a site-level user, is refused.
        return iRoleId == 0 || ddlRoles.Items.FindByValue(iRoleId.ToString()) != null;
    }

    protected void btnSave_Click(object sender, System.EventArgs e)
    {
        int iRoleId = Convert.ToInt32(hfRoleId.Value);
        RoleSettings RS;

        // An unlisted id ends the save with no message.
        if (!IsListedRole(iRoleId))
            return;

        if (iRoleId == 0)
        {
            try
            {
                // The role is created first, at site level for index 1 or server-wide (0)
                // otherwise; a name already in use stops here with an alert.
                RS = RoleSettings.CreateRole(GlobalProperties.cUsertoken, ddlRoleLevel.SelectedIndex == 1 ? GlobalProperties.cSiteID : 0, txtRoleName.Text);
            }
            catch (RoleNameExistsException)
            {
                GlobalProperties.AddStartupAlert(this, "The specified role name is already in use.");
                return;
            }
        }
        else
            RS = new RoleSettings(iRoleId);

        // Name and description are copied for new and existing roles alike, so renaming an
        // existing role can still hit RoleNameExistsException in SaveSettings below.
        RS.RoleName = txtRoleName.Text;
        RS.RoleDescription = txtRoleDesc.Text;
        SetRSFromPermsLists(RS);

        try
        {
            RS.SaveSettings(GlobalProperties.cUsertoken);
        }
        catch (RoleNameExistsException)
        {
            GlobalProperties.AddStartupAlert(this, "The specified role name is already in use.");
            return;
        }

        pnlEditRole.Visible = false;
        // Rebuilding the list shows a new or renamed role and, through BindRoleList, resets the
        // selection and hfRoleId to the new-role entry.
        BindRoleList();
        GlobalProperties.AddStartupAlert(this, "The role was successfully saved.");
    }

    protected void btnCancel_Click(object sender, System.EventArgs e)
    {
        pnlEditRole.Visible = false;
        // Returns the page to the new-role state without saving anything.
        ddlRoles.SelectedIndex = 0;
        hfRoleId.Value = ddlRoles.SelectedValue;
    }

    protected void btnDelete_Click(object sender, System.EventArgs e)
    {
        int iRoleId = Convert.ToInt32(hfRoleId.Value);

        // Id 0 names no stored role, so it is never passed to DeleteRole.
        if (iRoleId != 0 && IsListedRole(iRoleId))
            RoleSettings.DeleteRole(GlobalProperties.cUsertoken, iRoleId);

        pnlEditRole.Visible = false;
        BindRoleList();
        ddlRoles.SelectedIndex = 0;
        hfRoleId.Value = ddlRoles.SelectedValue;
    }


    protected void ddlRoleLevel_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Applies the same visibility rule as PopulateEditPanel whenever the level changes: server
        // permissions only for server-level admins editing a server-wide role.
        pnlServerPerms.Visible = GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditAdminUsers, 0, RoleAccessType.Server);

        if (ddlRoleLevel.SelectedIndex == 1)
            pnlServerPerms.Visible = false;
    }
}
