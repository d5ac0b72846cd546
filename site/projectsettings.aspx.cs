/*
 * Either creates a project under the current site or edits the current project, depending on the
 * "anp" query value, which is cached in view state. On first load in edit mode it fills the form
 * from a ProjectSettings object and builds the default-release list; in create mode it hides the
 * active and default-release panels and relabels the save button. In create mode, saving creates
 * and activates the project, may make it the site's default project, stores its ID in
 * GlobalProperties and redirects. In edit mode, saving copies the form into the settings and saves
 * them unless a regex setter throws. Cancel and delete only act and redirect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


using serverlib;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Users;

public class projectsettings : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label lbl_title;
    protected ctrl_headertextpanel htp;
    protected TextBox TB_Project_Name;
    protected TextBox TB_File_Server_Host;
    protected CheckBox chkFileServerHostUseSSL;
    protected TextBox TB_URL_Base_Path;
    protected Panel pnlContentUpdate;
    protected TextBox TB_kiosk_name_regex;
    protected Label Lbl_Error_kiosk_name_regex;
    protected TextBox TB_unit_name_regex;
    protected Label Lbl_Error_unit_name_regex;
    protected DropDownList DDL_DefaultRelease;
    protected HtmlGenericControl Label1;
    protected CheckBox chckBxDefaultRelease_Active;
    protected UpdatePanel upPnl;
    protected Panel pnlDynDefProj;
    protected CheckBox CB_Active;
    protected Panel pnlActive;
    protected Addons_DeviceManager_kbutton btnSaveProj;
    protected Addons_DeviceManager_kbutton btnCancelProj;
    protected Addons_DeviceManager_kbutton btnDelProject;

    /// <summary>
    /// Parsed from the query string once, then kept in ViewState so postbacks stay in the same
    /// mode. "1" or "5" gives true, "0" or "-2" gives false, "true"/"false" parse as bools, and a
    /// missing or unparseable value gives false (editing).
    /// </summary>
    private bool CreateNewProj
    {
        get
        {
            // The type check makes a stored value that is not a bool fall through and be re-read
            // from the query string.
            object stored = ViewState["anp"];
            if (stored != null && stored.GetType() == typeof(bool))
                return (bool)stored;

            string anp = Request.QueryString["anp"];
            if (string.IsNullOrEmpty(anp))
            {
                ViewState["anp"] = false;
                return false;
            }

            int number;
            if (int.TryParse(anp, out number))
            {
                ViewState["anp"] = (number > 0);
                return (number > 0);
            }

            bool flag;
            if (bool.TryParse(anp, out flag))
            {
                ViewState["anp"] = flag;
                return flag;
            }

            //Default to false/editing
            ViewState["anp"] = false;
            return false; 
        }
        set
        {
            ViewState["anp"] = value;
        }
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the header style always matches the mode.
        Panel pnlNav = (Panel)Master.FindControl("rightheader");
        pnlNav.CssClass = ((CreateNewProj) ? "rightheader_newproj" : "rightheader_editproj");

        // Reset on each request so an error label only shows after a failed save in the same
        // postback.
        Lbl_Error_kiosk_name_regex.Visible = false;
        Lbl_Error_unit_name_regex.Visible = false;

        if (!IsPostBack)
        {
            if (CreateNewProj == false)
            {
                // The name is HTML-encoded because it is joined into markup shown by the header
                // panel.
                htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                PopulateForm();
                BindSiteRevisionList();

            }
            else
            {
                htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                htp.Text += "<div class='desc'>Add a New Project Definition to DormeRo Server.</div>";

                // A new project has no active flag or release list to edit yet, so these panels
                // stay hidden until it exists.
                pnlActive.Visible = false;
                pnlDynDefProj.Visible = false;

                btnSaveProj.Text = "Add Project";
                btnDelProject.Visible = false;
            }

            MainMenu.GetSiteListDT(GlobalProperties.cUsertoken, GlobalProperties.ShowInactiveProjSite);
        }//if(!IsPostBack)
    }//Page_Load

    private void PopulateForm()
    {
        ProjectSettings _oProj = new ProjectSettings(GlobalProperties.cProjectID);

        TB_Project_Name.Text = _oProj.ProjectName;
        CB_Active.Checked = _oProj.IsActive;
        TB_kiosk_name_regex.Text = _oProj.KioskNameRegex;
        TB_unit_name_regex.Text = _oProj.UnitNameRegex;
        TB_File_Server_Host.Text = _oProj.FileServerHost;
        chkFileServerHostUseSSL.Checked = _oProj.FileServerHostIsSSL;
        TB_URL_Base_Path.Text = _oProj.URLBasePath;
        
        // The content-update fields are shown only when OverrideProjectContentSettings returns
        // false for this project.
        pnlContentUpdate.Visible = !serverlib.ContentUpdate.UtilityFunctions.OverrideProjectContentSettings(_oProj);
    }

    /// <summary>
    /// Fills the release dropdown from the project's revision table. The first row and any row with
    /// is_base_revision &gt; 0 get a red bold style and a trailing "*". For rows A (base 0), B
    /// (base 1) and C (base 0), the list becomes "Newest Release", "A*", "B*", "C".
    /// </summary>
    private void BindSiteRevisionList()
    {
        System.Data.DataTable _dt = serverlib.ContentUpdate.UtilityFunctions.GetProjectRevListDT(GlobalProperties.cProjectID);

        DDL_DefaultRelease.Items.Clear();
        foreach (System.Data.DataRow _currRow in _dt.Rows)
        {
            ListItem _item = new ListItem(Convert.ToString(_currRow["DispName"]), Convert.ToString(_currRow["ID"]));

            // Items.Count < 1 holds only for the first row, because the placeholder is inserted
            // after the loop.
            if (DDL_DefaultRelease.Items.Count < 1 || Convert.ToInt32(_currRow["is_base_revision"]) > 0)
            {
                _item.Attributes["style"] = "font-weight: bold; color: red;";
                _item.Text += "*";
            }
            DDL_DefaultRelease.Items.Add(_item);
        }

        // Index 0 always holds this placeholder with value "NULL", so SelectedIndex 0 means "no
        // fixed release" here and in the save handler.
        DDL_DefaultRelease.Items.Insert(0, new ListItem("Newest Release", "NULL"));

        if (CreateNewProj == false)
        {
            ProjectSettings _proj = new ProjectSettings(GlobalProperties.cProjectID);
            chckBxDefaultRelease_Active.Checked = _proj.DefaultReleaseActive;
            if (_proj.DefaultReleaseActive == true)
            {
                this.DDL_DefaultRelease.Enabled = true;
                if (_proj.DefaultReleaseReferenceId != null)
                {
                    // Appending "" turns the nullable ID into a string for the value lookup; an ID
                    // no longer in the list falls back to the placeholder.
                    ListItem _resultItem = DDL_DefaultRelease.Items.FindByValue(_proj.DefaultReleaseReferenceId + "");
                    if (_resultItem != null)
                    {
                        int _index = DDL_DefaultRelease.Items.IndexOf(_resultItem);
                        DDL_DefaultRelease.SelectedIndex = _index;
                    }
                    else
                    {
                        DDL_DefaultRelease.SelectedIndex = 0;
                    }
                }
                else
                {
                    DDL_DefaultRelease.SelectedIndex = 0;
                }
            }
            else
            {
                // When the default release is inactive, the list is disabled and keeps its initial
                // selection.
                this.DDL_DefaultRelease.Enabled = false;
            }
        }
        else
        {
            chckBxDefaultRelease_Active.Checked = false;
            DDL_DefaultRelease.SelectedIndex = 0;
        }
    }

    protected void btnSaveProj_Click(object sender, EventArgs e)
    {
        if (CreateNewProj == true)
        {
            ProjectSettings _proj = null;

            // Unlike the edit branch, creation saves only the name and an active flag; the other
            // fields are left to a later edit.
            _proj = ProjectSettings.CreateProject(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, TB_Project_Name.Text);
            _proj.IsActive = true;
            _proj.SaveSettings(GlobalProperties.cUsertoken);

            SiteSettings _siteSettings = null;
            try
            {
                _siteSettings = new SiteSettings(GlobalProperties.cSiteID);
                // The new project becomes the site default only when the site has none (ID 0) and
                // no project named "Unassigned" is found.
                if (_siteSettings.DefaultProjectId == 0 && !serverlib.Projects.UtilityFunctions.ProjectNameExists(_siteSettings.SiteID, "Unassigned", false))
                {
                    _siteSettings.DefaultProjectId = _proj.ProjectID;
                    _siteSettings.SaveSettings(GlobalProperties.cUsertoken);
                }
            }
            catch (serverlib.Users.Roles.TokenPermissionException) { }

            // The new ID is stored before the redirect so project management opens on the new
            // project.
            GlobalProperties.cProjectID = _proj.ProjectID;
            Response.Redirect("~/projectmgmt.aspx?resettab=true");
        }
        else
        {
            ProjectSettings _proj = new ProjectSettings(GlobalProperties.cProjectID);

            _proj.ProjectName = TB_Project_Name.Text;
            _proj.IsActive = CB_Active.Checked;

            _proj.FileServerHost = TB_File_Server_Host.Text;

            if (_proj.FileServerHost.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
                _proj.FileServerHost = _proj.FileServerHost.Substring(7);
            else if (_proj.FileServerHost.StartsWith("https://", StringComparison.CurrentCultureIgnoreCase))
                _proj.FileServerHost = _proj.FileServerHost.Substring(8);
            else if (_proj.FileServerHost.StartsWith("ftp://", StringComparison.CurrentCultureIgnoreCase))
                _proj.FileServerHost = _proj.FileServerHost.Substring(6);

            _proj.FileServerHostIsSSL = chkFileServerHostUseSSL.Checked;

            _proj.URLBasePath = TB_URL_Base_Path.Text;
            
            // Collects regex errors; each message ends with the two characters backslash and n,
            // not a newline.
            string _error = "";

            // Both setters are tried separately so both error labels can show in one postback.
            try { _proj.KioskNameRegex = TB_kiosk_name_regex.Text; }
            catch (Exception _ex) { Lbl_Error_kiosk_name_regex.Visible = true; Lbl_Error_kiosk_name_regex.Text = _ex.Message; _error += "The Kiosk Name regex needs to be valid regex.\\n"; }

            try { _proj.UnitNameRegex = TB_unit_name_regex.Text; }
            catch (Exception _ex) { Lbl_Error_unit_name_regex.Visible = true; Lbl_Error_unit_name_regex.Text = _ex.Message; _error += "The Unit Name regex needs to be valid regex.\\n"; }

            // Returning here skips SaveSettings, so none of the edited fields are saved while
            // either regex is rejected.
            if (_error.Length > 0)
            {
                GlobalProperties.AddStartupAlert(this, _error);
                return;
            }

            if (chckBxDefaultRelease_Active.Checked == true)
            {
                _proj.DefaultReleaseActive = true;
                // Cleared first so the placeholder at index 0, or a value that does not parse as
                // an integer, saves as a null reference.
                _proj.DefaultReleaseReferenceId = null;

                if (DDL_DefaultRelease.SelectedIndex != 0)
                {
                    int _id;
                    if (int.TryParse(DDL_DefaultRelease.SelectedValue, out _id))
                    {
                        _proj.DefaultReleaseReferenceId = _id;
                    }
                }
            }
            else
            {
                _proj.DefaultReleaseActive = false;
                _proj.DefaultReleaseReferenceId = null;
            }

            // Nothing reaches storage until this call; the property assignments above only change
            // the in-memory object.
            _proj.SaveSettings(GlobalProperties.cUsertoken);

            Response.Redirect("~/projectmgmt.aspx");
        }
    }

    protected void btnCancelProj_Click(object sender, EventArgs e)
    {
        // Cancel returns to the page this mode was entered from: site management for a new
        // project, project management for an edit.
        if (CreateNewProj == true)
            Response.Redirect("~/sitemgmt.aspx");
        else
            Response.Redirect("~/projectmgmt.aspx");
    }

    protected void btnDelProject_Click(object sender, EventArgs e)
    {
        // Deletes the project currently held in GlobalProperties, then goes to the main page
        // because that project no longer exists.
        ProjectSettings.DeleteProject(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, GlobalProperties.cDBConn);
        Response.Redirect("~/main.aspx");
    }

    /// <summary>
    /// Keeps the dropdown's enabled state in step with the checkbox; unchecking it also moves the
    /// selection back to the "Newest Release" placeholder.
    /// </summary>
    protected void chckBxDefaultRelease_Active_Changed(object sender, EventArgs e)
    {
        DDL_DefaultRelease.Enabled = chckBxDefaultRelease_Active.Checked;
        if (!DDL_DefaultRelease.Enabled)
        {
            DDL_DefaultRelease.SelectedIndex = 0;
        }
    }
}
