/*
 * Edits the settings of the current site, or creates a new site when the query string carries
 * createnew=true. Page_Load applies permission and system-config limits, binds the project and
 * release lists, and fills the form from a SiteSettings object cached in ViewState. Postback
 * handlers then copy another site's values into the form, unlock the site name or password fields,
 * send a test email, or delete the site. Saving goes through FormToSettings, which writes the form
 * into either the cached object or a newly created site before it is saved. ViewState is shared
 * state here: it holds the cached settings and any SMTP password copied from another site.
 */
using serverlib;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using System.Net.Mail;
using serverlib.Sites;
using serverlib.Configuration;
using serverlib.Users;
using serverlib.Users.Roles;
using serverlib.Projects;
using serverlib.ContentUpdate;

public class sitesettings : System.Web.UI.Page
{
    protected ctrl_headertextpanel htp;
    protected Label lbl_title;
    protected LinkButton btnReturnToSiteMenu;
    protected RadioButton radBtnCreateNew;
    protected RadioButton radBtnCopySettings;
    protected DropDownList cmbSitesCopy;
    protected CheckBox chckBxCopy_FromAddress;
    protected CheckBox chckBxCopy_SMTPServer;
    protected CheckBox chckBxCopy_STMPAuth;
    protected CheckBox chckBxCopy_ServerURL;
    protected CheckBox chckBxCopy_RemoteManagement;
    protected CheckBox chckBxCopy_FileServer;
    protected CheckBox chckBxCopy_URLBasePath;
    protected CheckBox chckBxCopy_AutoNewKiosk;
    protected CheckBox chckBxCopy_DataCleanUp;
    protected CheckBox chckBxCopy_ServerCommand;
    protected CheckBox chckBxCopy_MaxScreenShots;
    protected Addons_DeviceManager_kbutton butCopyUpdateAll;
    protected HtmlGenericControl divCmbSites;
    protected HtmlGenericControl divCreateOrCopy;
    protected TextBox TB_Site_Name_2;
    protected TextBox TB_Site_Name;
    protected LinkButton btnSiteChangeEnable;
    protected AjaxControlToolkit.ConfirmButtonExtender ajaxConfirmSiteChange;
    protected LinkButton btnSendTestEmail;
    protected HiddenField hfTestEmailAddr;
    protected TextBox TB_From_Addr;
    protected TextBox TB_SMTP_Addr;
    protected Infragistics.WebUI.WebDataInput.WebNumericEdit numSMTPPort;
    protected CheckBox chkSMTP_SSL;
    protected TextBox TB_SMTP_User;
    protected TextBox TB_SMTP_Pass;
    protected Addons_DeviceManager_kbutton btnEnablePassFields;
    protected UpdatePanel SmtpPassUpdatePanel;
    protected TextBox TB_ServerURL;
    protected TextBox TB_RMCHFormat;
    protected TextBox txtFileServerHost;
    protected CheckBox chkFileServerHostUseSSL;
    protected TextBox txtURLBasePath;
    protected CheckBox chkNewKioskCreateEnabled;
    protected Infragistics.WebUI.WebDataInput.WebNumericEdit numNewKioskCreateEnabled;
    protected Literal lit_kiosk_create_1;
    protected DropDownList DDL_DefaultProj;
    protected Literal lit_kiosk_create_2;
    protected DropDownList DDL_DefaultRelease;
    protected CheckBox chckBxDefaultRelease_Active;
    protected UpdatePanel upPnl;
    protected Literal lit_kiosk_create_3;
    protected CheckBox CB_Active;
    protected HtmlGenericControl divActive;
    protected Infragistics.WebUI.WebDataInput.WebNumericEdit numRMDays;
    protected Infragistics.WebUI.WebDataInput.WebNumericEdit numCUDays;
    protected Infragistics.WebUI.WebDataInput.WebNumericEdit numStatsDays;
    protected Panel pnlSiteActive;
    protected Infragistics.WebUI.WebDataInput.WebNumericEdit numMaxScreenshots;
    protected Infragistics.WebUI.WebDataInput.WebNumericEdit numSvrCmdInt;
    protected Addons_DeviceManager_kbutton btnSave;
    protected Addons_DeviceManager_kbutton btnCancel;
    protected Addons_DeviceManager_kbutton btnDelSite;

    /// <summary>
    /// Loaded once per page lifetime and then carried between postbacks in ViewState.
    /// FormToSettings and the test-email handler change this cached copy, and only btnSave_Click
    /// persists it.
    /// </summary>
    private serverlib.Sites.SiteSettings cSiteSettings
    {
        get
        {
            if (ViewState["cSiteSettings"] == null)
            {
                ViewState["cSiteSettings"] = new serverlib.Sites.SiteSettings(GlobalProperties.cSiteID);
            }
            return (serverlib.Sites.SiteSettings)ViewState["cSiteSettings"];
        }
    }

    /// <summary>
    /// Holds an SMTP password copied from another site, kept out of the textbox. btnSave_Click
    /// applies it to a newly created site before the form values are written over it.
    /// </summary>
    private string CopiedSMTPPassword
    {
        get { return ViewState["sitesettings_CopiedSMTPPassword"] as string; }
        set { ViewState["sitesettings_CopiedSMTPPassword"] = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Asks ASP.NET to encrypt ViewState, because ViewState here carries the settings object
        // and may carry a copied SMTP password.
        this.RegisterRequiresViewStateEncryption();

        Panel panel = (Panel)this.Master.FindControl("rightheader");
        panel.CssClass = "rightheader_sitesettings";

        if (Request["createnew"] == "true")
        {
            panel.CssClass = "rightheader_createsite";
            lbl_title.Text = "Create New Site";
            htp.Visible = false;
            btnReturnToSiteMenu.Visible = false;
            btnDelSite.Visible = false;
        }

        DataTable Sites = serverlib.MainMenu.GetSiteListDT(GlobalProperties.cUsertoken, GlobalProperties.ShowInactiveProjSite);
        // Delete stays visible only for users with full site-edit rights on this site, and only
        // when at least two sites are listed, so the last remaining site cannot be deleted here.
        if (!GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSitesFull, cSiteSettings.SiteID, RoleAccessType.Server) || Sites.Rows.Count < 2)
        {
            btnDelSite.Visible = false;
        }

        ajaxConfirmSiteChange.ConfirmText = "Are you sure you REALLY want to change the Site name?\n\nIf any kiosks are communicating with the server, keep in mind that they will stop working until the Site names match here and on each kiosk.";

        if (!IsPostBack)
        {
            // The client script prompts for a recipient. If the prompt is cancelled or left empty
            // it returns false and no postback happens; otherwise the hidden field receives the
            // address that btnSendTestEmail_Click reads.
            btnSendTestEmail.OnClientClick = "var szTestEmailAddr = prompt('Enter an email address to send to.','kiosk-problem-solver@example.com');if (szTestEmailAddr == null || szTestEmailAddr.length < 1) return false;document.getElementById('" + hfTestEmailAddr.ClientID + "').value = szTestEmailAddr;";

            if (Request["createnew"] != "true")
            {
                htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
            }

            SysConfig conf = new SysConfig();
            conf.GetSystemConfig();
            // A positive system-wide cleanup limit caps the per-site value and raises the minimum
            // to 1. Zero means no system cap, so the range becomes 0 to int.MaxValue. Example: a
            // config value of 30 gives a range of 1..30, and 0 gives 0..int.MaxValue.
            numRMDays.MaxValue = conf.DBCleanRemoteMonitoringDays > 0 ? conf.DBCleanRemoteMonitoringDays : int.MaxValue;
            numCUDays.MaxValue = conf.DBCleanContentUpdateDays > 0 ? conf.DBCleanContentUpdateDays : int.MaxValue;
            numStatsDays.MaxValue = conf.DBCleanStatisticsDays > 0 ? conf.DBCleanStatisticsDays : int.MaxValue;
            numMaxScreenshots.MaxValue = conf.MaxKioskScreenshots;
            numRMDays.MinValue = conf.DBCleanRemoteMonitoringDays > 0 ? 1 : 0;
            numCUDays.MinValue = conf.DBCleanContentUpdateDays > 0 ? 1 : 0;
            numStatsDays.MinValue = conf.DBCleanStatisticsDays > 0 ? 1 : 0;
            numMaxScreenshots.MinValue = 0;

            // Each restriction applies only when the config flag is set and the user lacks the
            // global system-config permission. Users with that permission keep every field
            // editable.
            if (conf.ASPSecurityRestrictions[SysConfig.ASPRestrictionSettings.RestrictContentUpdatePaths] && !GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGlobalSysConfig, 0, RoleAccessType.Server))
            {
                txtFileServerHost.ReadOnly = true;
                chkFileServerHostUseSSL.Enabled = false;
                txtURLBasePath.ReadOnly = true;
            }
            if (conf.ASPSecurityRestrictions[SysConfig.ASPRestrictionSettings.RestrictMaxScreenshotValue] && !GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGlobalSysConfig, 0, RoleAccessType.Server))
            {
                numMaxScreenshots.ReadOnly = true;
            }
            if (conf.ASPSecurityRestrictions[SysConfig.ASPRestrictionSettings.RestrictSiteNameChange] && !GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGlobalSysConfig, 0, RoleAccessType.Server))
            {
                btnSiteChangeEnable.Visible = false;
            }
            if (conf.ASPSecurityRestrictions[SysConfig.ASPRestrictionSettings.RestrictSiteDeletion] && !GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGlobalSysConfig, 0, RoleAccessType.Server))
            {
                btnDelSite.Visible = false;
            }
            conf = null;

            // Both lists must be bound before PopulateForm, because it selects the stored default
            // project in DDL_DefaultProj, and BindSiteRevisionList also sets the release
            // selection.
            BindProjectList();
            BindSiteRevisionList();
            
            PopulateForm();

            // The active flag, cleanup days and screenshot limit are shown only when more than one
            // site is allowed. FormToSettings reads those fields only while this panel is visible.
            pnlSiteActive.Visible = Globals.MaxSiteCount > 1;
        }
    }

    /// <summary>
    /// Fills the form in one of two modes. Create mode uses fixed defaults, and edit mode copies
    /// the cached settings into the controls, clamping numeric values into the ranges set in
    /// Page_Load.
    /// </summary>
    private void PopulateForm()
    {
        BindProjSiteList(cmbSitesCopy);
        if (Request["createnew"] == "true")
        {
            radBtnCreateNew.Checked = true;
            radBtnCopySettings.Checked = false;
            ShowNew();

            TB_Site_Name_2.Text = "New Site";
            TB_SMTP_Addr.Text = String.Empty;
            TB_From_Addr.Text = String.Empty;
            TB_ServerURL.Text = String.Empty;
            TB_RMCHFormat.Text = "http://%a:5800";
            txtFileServerHost.Text = String.Empty;
            txtURLBasePath.Text = String.Empty;
            numSvrCmdInt.ValueInt = 600;
            CB_Active.Checked = true;
            btnEnablePassFields.Visible = false;
            TB_SMTP_Pass.ReadOnly = false;
            // The default of 5 screenshots is clamped into the configured range. Example: with
            // MaxValue 3 the field shows 3; with MinValue 0 and MaxValue 10 it shows 5.
            if (5 > numMaxScreenshots.MaxValue)
            {
                numMaxScreenshots.Value = numMaxScreenshots.MaxValue;
            }
            else if (5 < numMaxScreenshots.MinValue)
            {
                numMaxScreenshots.Value = numMaxScreenshots.MinValue;
            }
            else
            {
                numMaxScreenshots.Value = 5d;
            }

            // The default project and release controls are hidden on create, because btnSave_Click
            // makes an "Unassigned" project and assigns it as the default.
            lit_kiosk_create_1.Visible = lit_kiosk_create_2.Visible =
                lit_kiosk_create_3.Visible = DDL_DefaultProj.Visible = upPnl.Visible = false;
        }
        else
        {
            ShowCopy();
            divCreateOrCopy.Visible = false;

            TB_Site_Name.Text = cSiteSettings.SiteName;
            TB_Site_Name_2.Text = cSiteSettings.SiteName;
            TB_SMTP_Addr.Text = cSiteSettings.SMTPServer;
            TB_From_Addr.Text = cSiteSettings.FromEmailAddress;
            TB_ServerURL.Text = cSiteSettings.ServerUrl;
            TB_RMCHFormat.Text = cSiteSettings.ManagementUrlFormat;
            txtFileServerHost.Text = cSiteSettings.FileServerHost;
            chkFileServerHostUseSSL.Checked = cSiteSettings.FileServerHostIsSSL;
            txtURLBasePath.Text = cSiteSettings.URLBasePath;

            // Falls back to the "Unassigned" project when the stored default is 0 or no longer in
            // the list, and to the first item if no such project exists.
            if (cSiteSettings.DefaultProjectId != 0 && DDL_DefaultProj.Items.FindByValue(cSiteSettings.DefaultProjectId.ToString()) != null)
            {
                DDL_DefaultProj.SelectedValue = cSiteSettings.DefaultProjectId.ToString();
            }
            else
            {
                ListItem unassignedItem = DDL_DefaultProj.Items.FindByText("Unassigned");
                if (unassignedItem == null)
                {
                    DDL_DefaultProj.SelectedIndex = 0;
                }
                else
                {
                    DDL_DefaultProj.SelectedIndex = DDL_DefaultProj.Items.IndexOf(unassignedItem);
                }
            }

            CB_Active.Checked = cSiteSettings.Active;
            TB_SMTP_User.Text = cSiteSettings.SMTPUser;
            // The stored password is never sent back to the browser. It is replaced only when the
            // user unlocks the field and FormToSettings copies the new text.
            TB_SMTP_Pass.Text = String.Empty;
            numSMTPPort.Text = cSiteSettings.SMTPPort.ToString();
            chkSMTP_SSL.Checked = cSiteSettings.SMTPSsl;

            // A stored 0 under a config that requires at least 1 is shown as the maximum rather
            // than the minimum. Example: a config of 30 with stored 0 shows 30, stored 45 shows
            // 30, and stored 12 shows 12. The two blocks below follow the same rules.
            if (cSiteSettings.DBCleanRemoteMonitoringDays > numRMDays.MaxValue)
            {
                numRMDays.Value = numRMDays.MaxValue;
            }
            else if (cSiteSettings.DBCleanRemoteMonitoringDays == 0 && numRMDays.MinValue != 0)
            {
                numRMDays.Value = numRMDays.MaxValue;
            }
            else if (cSiteSettings.DBCleanRemoteMonitoringDays < numRMDays.MinValue)
            {
                numRMDays.Value = numRMDays.MinValue;
            }
            else
            {
                numRMDays.Value = cSiteSettings.DBCleanRemoteMonitoringDays;
            }

            if (cSiteSettings.DBCleanContentUpdateDays > numCUDays.MaxValue)
            {
                numCUDays.Value = numCUDays.MaxValue;
            }
            else if (cSiteSettings.DBCleanContentUpdateDays == 0 && numCUDays.MinValue != 0)
            {
                numCUDays.Value = numCUDays.MaxValue;
            }
            else if (cSiteSettings.DBCleanContentUpdateDays < numCUDays.MinValue)
            {
                numCUDays.Value = numCUDays.MinValue;
            }
            else
            {
                numCUDays.Value = cSiteSettings.DBCleanContentUpdateDays;
            }

            if (cSiteSettings.DBCleanStatisticsDays > numStatsDays.MaxValue)
            {
                numStatsDays.Value = numStatsDays.MaxValue;
            }
            else if (cSiteSettings.DBCleanStatisticsDays == 0 && numStatsDays.MinValue != 0)
            {
                numStatsDays.Value = numStatsDays.MaxValue;
            }
            else if (cSiteSettings.DBCleanStatisticsDays < numStatsDays.MinValue)
            {
                numStatsDays.Value = numStatsDays.MinValue;
            }
            else
            {
                numStatsDays.Value = cSiteSettings.DBCleanStatisticsDays;
            }

            // The minutes field may count up to the epoch maximum from now.
            numNewKioskCreateEnabled.MaxValue = Math.Round((Globals.GetEpochMax() - DateTime.UtcNow).TotalMinutes, 0);
            // Auto-creation counts as enabled while its deadline lies in the future. A deadline
            // equal to the epoch maximum means no time limit and is shown as 0 minutes. Example: a
            // deadline 90.4 minutes ahead shows 90.
            chkNewKioskCreateEnabled.Checked = (DateTime.UtcNow < cSiteSettings.AutoKioskCreateAllowedDateMax);
            if (!chkNewKioskCreateEnabled.Checked || cSiteSettings.AutoKioskCreateAllowedDateMax == Globals.GetEpochMax())
            {
                numNewKioskCreateEnabled.Value = 0;
            }
            else
            {
                numNewKioskCreateEnabled.Value = Math.Round((cSiteSettings.AutoKioskCreateAllowedDateMax - DateTime.UtcNow).TotalMinutes, 0);
            }

            if (cSiteSettings.MaxKioskScreenshots > numMaxScreenshots.MaxValue)
            {
                numMaxScreenshots.Value = numMaxScreenshots.MaxValue;
            }
            else if (cSiteSettings.MaxKioskScreenshots < numMaxScreenshots.MinValue)
            {
                numMaxScreenshots.Value = numMaxScreenshots.MinValue;
            }
            else
            {
                numMaxScreenshots.Value = cSiteSettings.MaxKioskScreenshots;
            }

            // Unlike the other numeric fields, the range is widened to fit the stored interval, so
            // the stored value is always shown unchanged.
            if (cSiteSettings.ServerCommandInterval > numSvrCmdInt.MaxValue)
            {
                numSvrCmdInt.MaxValue = cSiteSettings.ServerCommandInterval;
            }
            if (cSiteSettings.ServerCommandInterval < numSvrCmdInt.MinValue)
            {
                numSvrCmdInt.MinValue = cSiteSettings.ServerCommandInterval;
            }
            numSvrCmdInt.Value = cSiteSettings.ServerCommandInterval;
        }
    }

    private void FormToSettings()
    {
        FormToSettings(cSiteSettings);
    }

    /// <summary>
    /// Copies every form field into the given settings object without saving it. It is used both
    /// for the cached current site and for a newly created site.
    /// </summary>
    private void FormToSettings(serverlib.Sites.SiteSettings ss)
    {
        // The editable name box counts only after btnSiteChangeEnable_Click has unlocked it. In
        // create mode the second name box always wins.
        if (!TB_Site_Name.ReadOnly)
            ss.SiteName = TB_Site_Name.Text;
        if (Request["createnew"] == "true")
            ss.SiteName = TB_Site_Name_2.Text;
        ss.SMTPServer = TB_SMTP_Addr.Text;
        ss.FromEmailAddress = TB_From_Addr.Text;
        ss.ServerUrl = TB_ServerURL.Text;
        ss.ManagementUrlFormat = TB_RMCHFormat.Text;
        ss.FileServerHost = txtFileServerHost.Text;
        if (ss.FileServerHost.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
        {
            ss.FileServerHost = ss.FileServerHost.Substring(7);
        }
        else if (ss.FileServerHost.StartsWith("https://", StringComparison.CurrentCultureIgnoreCase))
        {
            ss.FileServerHost = ss.FileServerHost.Substring(8);
        }
        else if (ss.FileServerHost.StartsWith("ftp://", StringComparison.CurrentCultureIgnoreCase))
        {
            ss.FileServerHost = ss.FileServerHost.Substring(6);
        }
        ss.FileServerHostIsSSL = chkFileServerHostUseSSL.Checked;
        ss.URLBasePath = txtURLBasePath.Text;
        // Throws if the selected value is not an integer. In create mode the value is overwritten
        // afterwards by the new "Unassigned" project.
        ss.DefaultProjectId = Convert.ToInt32(DDL_DefaultProj.SelectedValue);
        ss.SMTPUser = TB_SMTP_User.Text;

        // An unlocked password field is saved as typed, so an empty box stores an empty password.
        // Calling the toggle handler then locks the field again and resets the button to its
        // "Enable Password Changing" state.
        if (!TB_SMTP_Pass.ReadOnly)
        {
            ss.SMTPPass = TB_SMTP_Pass.Text;
            btnSmtpPassEnable_Click(btnEnablePassFields, EventArgs.Empty);
        }


        ss.SMTPPort = numSMTPPort.ValueInt;
        ss.SMTPSsl = chkSMTP_SSL.Checked;

        // When the panel is hidden, these properties keep whatever the target object already had.
        if (pnlSiteActive.Visible)
        {
            ss.Active = CB_Active.Checked;
            ss.DBCleanRemoteMonitoringDays = numRMDays.ValueInt;
            ss.DBCleanContentUpdateDays = numCUDays.ValueInt;
            ss.DBCleanStatisticsDays = numStatsDays.ValueInt;
            ss.MaxKioskScreenshots = numMaxScreenshots.ValueByte;
        }

        // Unchecked sets a deadline that is already past. Checked with 0 minutes sets
        // DateTime.MaxValue, meaning no limit. Any other value sets a deadline that many minutes
        // from now, for example 60 gives UtcNow plus one hour.
        if (!chkNewKioskCreateEnabled.Checked)
        {
            ss.AutoKioskCreateAllowedDateMax = DateTime.MinValue;
        }
        else
        {
            if (numNewKioskCreateEnabled.ValueInt == 0)
            {
                ss.AutoKioskCreateAllowedDateMax = DateTime.MaxValue;
            }
            else
            {
                ss.AutoKioskCreateAllowedDateMax = DateTime.UtcNow.AddMinutes(numNewKioskCreateEnabled.ValueDouble);
            }
        }

        ss.ServerCommandInterval = numSvrCmdInt.ValueInt;
        
        if (chckBxDefaultRelease_Active.Checked)
        {
            ss.DefaultReleaseActive = true;
            ss.DefaultReleaseReferenceId = null;
            Int32 rID;
            // "NULL" is the value of the "Newest Release" entry, so it leaves the reference id
            // null. Any non-integer value does the same.
            if (DDL_DefaultRelease.SelectedValue != "NULL" && Int32.TryParse(DDL_DefaultRelease.SelectedValue, out rID))
            {
                ss.DefaultReleaseReferenceId = rID;
            }
        }
        else
        {
            ss.DefaultReleaseActive = false;
            ss.DefaultReleaseReferenceId = null;
        }
    }

    /// <summary>
    /// Lists the release revisions of the current site's group and selects the stored default
    /// release.
    /// </summary>
    private void BindSiteRevisionList()
    {
        DataTable revisionItems = serverlib.ContentUpdate.UtilityFunctions.GetGroupRevListDT(serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID));

        DDL_DefaultRelease.Items.Clear();
        ListItem listItem;
        foreach (DataRow row in revisionItems.Rows)
        {
            listItem = new ListItem(Convert.ToString(row["DispName"]), Convert.ToString(row["ID"]));
            // The first revision row, and any row flagged as a base revision, is shown bold red
            // with a trailing "*".
            if (DDL_DefaultRelease.Items.Count < 1 || Convert.ToInt32(row["is_base_revision"]) > 0)
            {
                listItem.Attributes["style"] = "font-weight: bold; color: red;";
                listItem.Text = listItem.Text + "*";
            }
            DDL_DefaultRelease.Items.Add(listItem);
        }
        // The "Newest Release" entry is inserted after the loop, so it becomes index 0, and the
        // selection fallbacks below rely on that.
        DDL_DefaultRelease.Items.Insert(0, new ListItem("Newest Release", "NULL"));

        chckBxDefaultRelease_Active.Checked = cSiteSettings.DefaultReleaseActive;
        if (cSiteSettings.DefaultReleaseActive)
        {
            DDL_DefaultRelease.Enabled = true;
            // A stored release that is no longer in the list falls back to "Newest Release".
            if (cSiteSettings.DefaultReleaseReferenceId != null && (listItem = DDL_DefaultRelease.Items.FindByValue(cSiteSettings.DefaultReleaseReferenceId + "")) != null)
            {
                Int32 i = DDL_DefaultRelease.Items.IndexOf(listItem);
                DDL_DefaultRelease.SelectedIndex = i;
            }
            else
            {
                DDL_DefaultRelease.SelectedIndex = 0;
            }
        }
        else
        {
            DDL_DefaultRelease.Enabled = false;
        }
    }

    private void BindProjectList()
    {
        DDL_DefaultProj.DataSource = serverlib.MainMenu.GetProjectListDT(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, false);
        DDL_DefaultProj.DataTextField = "Project";
        DDL_DefaultProj.DataValueField = "Project_ID";
        DDL_DefaultProj.DataBind();
    }

    /// <summary>
    /// Fills a dropdown with sites; column names and data are set up only for cmbSitesCopy.
    /// </summary>
    protected void BindProjSiteList(DropDownList ListToBind)
    {
        String NameColumn = null;
        String IDColumn = null;
        String ActiveColumn = null;
        DataTable Items = null;
        String UnknownCaption = null;
        String UnknownValue = null;

        if (ListToBind == cmbSitesCopy)
        {
            NameColumn = "site_name";
            IDColumn = "site_id";
            ActiveColumn = "active";
            Items = serverlib.MainMenu.GetSiteListDT(GlobalProperties.cUsertoken, GlobalProperties.ShowInactiveProjSite);
        }

        ListToBind.Items.Clear();

        // Index -1 is kept for an optional placeholder item, added only when both its caption and
        // value are set.
        for (int i = -1; i < Items.Rows.Count; i++)
        {
            ListItem newItem = null;
            if (i == -1)
            {
                if (UnknownCaption == null || UnknownValue == null)
                {
                    continue;
                }
                newItem = new ListItem(UnknownCaption, UnknownValue);
            }
            else
            {
                newItem = new ListItem(Items.Rows[i][NameColumn].ToString(), Items.Rows[i][IDColumn].ToString());
                // Inactive sites stay selectable but are greyed out.
                if (Convert.ToInt16(Items.Rows[i][ActiveColumn]) == 0)
                {
                    newItem.Attributes.Add("style", "color: #999999;");
                }
            }

            ListToBind.Items.Add(newItem);
            
            newItem = null;
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Create mode makes the site first, so a duplicate name or a license limit leaves nothing
        // created and shows an alert instead.
        if (Request["createnew"] == "true")
        {
            serverlib.Sites.SiteSettings newSite = null;
            try
            {
                newSite = serverlib.Sites.SiteSettings.CreateSite(GlobalProperties.cUsertoken, TB_Site_Name_2.Text);
            }
            catch (SiteNameExistsException)
            {
                GlobalProperties.AddStartupAlert(this, "The site name specified is already in use.");
                return;
            }
            catch (serverlib.License.LicenseLimitExceededExeption exp)
            {
                GlobalProperties.AddStartupAlert(this, exp.Message);
                return;
            }

            // Each new site gets an active "Unassigned" project, which is later set as its default
            // project.
            ProjectSettings newProj = ProjectSettings.CreateProject(GlobalProperties.cUsertoken, newSite.SiteID, "Unassigned");
            newProj.IsActive = true;
            newProj.SaveSettings(GlobalProperties.cUsertoken);

            // The copied password and the active flag are set before FormToSettings. A password
            // typed into an unlocked field replaces the copied one, and a visible active panel
            // replaces the flag.
            newSite.SMTPPass = CopiedSMTPPassword;
            newSite.Active = true;

            FormToSettings(newSite);
            // Set after FormToSettings so the hidden project dropdown cannot override the new
            // project.
            newSite.DefaultProjectId = newProj.ProjectID;
            newSite.SaveSettings(GlobalProperties.cUsertoken);

            // Makes the new site the current one before returning to the main page.
            GlobalProperties.cSiteID = newSite.SiteID;

            Response.Redirect("~/main.aspx");
        }
        else
        {
            // Writes the form into the ViewState-cached settings, saves them, and returns to site
            // management.
            FormToSettings();
            cSiteSettings.SaveSettings(GlobalProperties.cUsertoken);

            Response.Redirect("~/sitemgmt.aspx");
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        if (Request["createnew"] == "true")
        {
            Response.Redirect("~/main.aspx");
        }
        else
        {
            Response.Redirect("~/sitemgmt.aspx");
        }
    }

    /// <summary>
    /// Turning the default release off resets the list to "Newest Release", so a later save stores
    /// a null reference.
    /// </summary>
    protected void chckBxDefaultRelease_Active_Changed(object sender, EventArgs e)
    {
        DDL_DefaultRelease.Enabled = chckBxDefaultRelease_Active.Checked;
        if (!DDL_DefaultRelease.Enabled)
        {
            DDL_DefaultRelease.SelectedIndex = 0;
        }
    }

    protected void radBtnCreateOrCopy_Changed(object sender, EventArgs e)
    {
        if (radBtnCreateNew.Checked)
        {
            ShowNew();
        }
        else
        {
            ShowCopy();
        }
    }

    /// <summary>
    /// Loads the chosen site and copies only the checked groups into the form controls. Nothing is
    /// saved until btnSave_Click.
    /// </summary>
    protected void butCopyUpdateAll_Click(object sender, EventArgs e)
    {
        Int32 iCopyThisSite = Convert.ToInt32(cmbSitesCopy.SelectedValue);
        serverlib.Sites.SiteSettings ssToCopy = new serverlib.Sites.SiteSettings(iCopyThisSite);

        if (chckBxCopy_AutoNewKiosk.Checked)
        {
            // Same derivation as in PopulateForm: a future deadline means enabled, and the epoch
            // maximum shows as 0 minutes remaining.
            chkNewKioskCreateEnabled.Checked = (DateTime.UtcNow < ssToCopy.AutoKioskCreateAllowedDateMax);
            if (!chkNewKioskCreateEnabled.Checked || ssToCopy.AutoKioskCreateAllowedDateMax == Globals.GetEpochMax())
            {
                numNewKioskCreateEnabled.Value = 0;
            }
            else
            {
                numNewKioskCreateEnabled.Value = Math.Round((ssToCopy.AutoKioskCreateAllowedDateMax - DateTime.UtcNow).TotalMinutes, 0);
            }
        }
        if (chckBxCopy_DataCleanUp.Checked)
        {
            numRMDays.Value = ssToCopy.DBCleanRemoteMonitoringDays;
            numCUDays.Value = ssToCopy.DBCleanContentUpdateDays;
            numStatsDays.Value = ssToCopy.DBCleanStatisticsDays;
        }
        if (chckBxCopy_FileServer.Checked)
        {
            txtFileServerHost.Text = ssToCopy.FileServerHost;
            chkFileServerHostUseSSL.Checked = ssToCopy.FileServerHostIsSSL;
        }
        if (chckBxCopy_FromAddress.Checked)
        {
            TB_From_Addr.Text = ssToCopy.FromEmailAddress;
        }
        if (chckBxCopy_MaxScreenShots.Checked)
        {
            numMaxScreenshots.Value = ssToCopy.MaxKioskScreenshots;
        }
        if (chckBxCopy_RemoteManagement.Checked)
        {
            TB_RMCHFormat.Text = ssToCopy.ManagementUrlFormat;
        }
        if (chckBxCopy_ServerCommand.Checked)
        {
            numSvrCmdInt.Value = ssToCopy.ServerCommandInterval;
        }
        if (chckBxCopy_ServerURL.Checked)
        {
            TB_ServerURL.Text = ssToCopy.ServerUrl;
        }
        if (chckBxCopy_SMTPServer.Checked)
        {
            TB_SMTP_Addr.Text = ssToCopy.SMTPServer;
            numSMTPPort.Text = ssToCopy.SMTPPort.ToString();
            chkSMTP_SSL.Checked = ssToCopy.SMTPSsl;
        }
        if (chckBxCopy_STMPAuth.Checked)
        {
            TB_SMTP_User.Text = ssToCopy.SMTPUser;
            // The copied password goes into ViewState instead of the textbox. Locking the field
            // keeps FormToSettings from overwriting it unless the user unlocks it again.
            CopiedSMTPPassword = ssToCopy.SMTPPass;
            TB_SMTP_Pass.ReadOnly = true;
            btnEnablePassFields.Visible = true;
        }
        if (chckBxCopy_URLBasePath.Checked)
        {
            txtURLBasePath.Text = ssToCopy.URLBasePath;
        }

        // After copying, the page switches back to the create-new view so the copied values can be
        // reviewed.
        radBtnCreateNew.Checked = true;
        radBtnCopySettings.Checked = false;
        ShowNew();
    }

    protected void btnSiteChangeEnable_Click(object sender, EventArgs e)
    {
        TB_Site_Name.ReadOnly = false;
        btnSiteChangeEnable.Visible = false;
    }

    /// <summary>
    /// Toggles whether the password field is editable and updates the button to match.
    /// FormToSettings also calls it to lock the field again after reading a new password.
    /// </summary>
    protected void btnSmtpPassEnable_Click(object sender, EventArgs e)
    {
        TB_SMTP_Pass.ReadOnly = !TB_SMTP_Pass.ReadOnly;
        if (TB_SMTP_Pass.ReadOnly)
        {
            btnEnablePassFields.Text = "Enable Password Changing";
            btnEnablePassFields.ColorState = Addons_DeviceManager_kbutton.buttonclass.grey;
        }
        else
        {
            btnEnablePassFields.Text = "Cancel";
            btnEnablePassFields.ColorState = Addons_DeviceManager_kbutton.buttonclass.red;
        }
    }

    protected void btnSendTestEmail_Click(object sender, EventArgs e)
    {
        // Applies the form to the cached settings first, so the test uses the values currently on
        // screen even though they are not saved.
        FormToSettings();

        String szMsg;
        try
        {
            MailMessage email = new MailMessage(cSiteSettings.FromEmailAddress, hfTestEmailAddr.Value);
            email.Subject = "DormeRo Server Test Email";
            email.Body = "This is a test email sent from a DormeRo Server console.";
            email.Priority = MailPriority.Normal;
            email.IsBodyHtml = false;

            SmtpClient smtpClient = new SmtpClient(cSiteSettings.SMTPServer);
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            // A port of 0 leaves the SmtpClient default port in place.
            if (cSiteSettings.SMTPPort != 0)
            {
                smtpClient.Port = cSiteSettings.SMTPPort;
            }
            smtpClient.EnableSsl = cSiteSettings.SMTPSsl;
            // Credentials are sent when either the user or the password is set; a missing one
            // becomes an empty string.
            if (!String.IsNullOrEmpty(cSiteSettings.SMTPUser) || !String.IsNullOrEmpty(cSiteSettings.SMTPPass))
            {
                string szUser = cSiteSettings.SMTPUser;
                string szPass = cSiteSettings.SMTPPass;
                if (szUser == null)
                {
                    szUser = String.Empty;
                }
                if (szPass == null)
                {
                    szPass = String.Empty;
                }
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = new NetworkCredential(szUser, szPass);
            }
            smtpClient.Send(email);

            szMsg = "Sent test message to '" + hfTestEmailAddr.Value + "'.";
        }
        catch (Exception ex)
        {
            szMsg = "Failed to send test message to '" + hfTestEmailAddr.Value + "'.\\r\\n\\r\\nDetails:\\r\\n" + ex.Message;
        }

        GlobalProperties.AddStartupAlert(this, szMsg);
    }

    /// <summary>
    /// Shows the source-site chooser and the active-flag section; ShowNew hides both.
    /// </summary>
    private void ShowCopy()
    {
        divCmbSites.Visible = true;
        divActive.Visible = true;
    }

    private void ShowNew()
    {
        divCmbSites.Visible = false;
        divActive.Visible = false;
    }

    /// <summary>
    /// Deletes the current site using the shared database connection, then returns to the main
    /// page.
    /// </summary>
    protected void btnDelSite_Click(object sender, EventArgs e)
    {
        serverlib.Sites.SiteSettings.DeleteSite(GlobalProperties.cUsertoken, this.cSiteSettings.SiteID, GlobalProperties.cDBConn);
        Response.Redirect("~/main.aspx");
    }
}
