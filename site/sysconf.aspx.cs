/*
 * Edits server-wide system settings and the license list for the server management area. On the
 * first request, Page_Load fills the default-site dropdown and the restriction checkbox list, then
 * loadfields copies values from a SysConfig into the controls. That SysConfig is read once and
 * then carried across postbacks in ViewState, so license adds and removals build up in memory and
 * are kept only when the user saves. Saving copies the control values back, persists the whole
 * object, clears cached license values and returns to servermgmt.aspx; Cancel returns without
 * writing anything.
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Web.SessionState;
using Infragistics.WebUI.WebDataInput;
using serverlib;
using serverlib.Configuration;
using serverlib.License;

using CS_Utility_Lib;

public class sysconf : Page, IRequiresSessionState
{
    protected Label lbl_title;
    protected Label lbl_titledetail;
    protected LinkButton btnReturnToServerManagment;
    protected WebNumericEdit numSHbI;
    protected WebNumericEdit numRMDays;
    protected WebNumericEdit numCUDays;
    protected WebNumericEdit numStatsDays;
    protected WebNumericEdit numMaxScreenshots;
    protected WebNumericEdit numSSLPort;
    protected DropDownList ddlDefaultSite;
    protected CheckBoxList cblASPRestrictions;
    protected Panel pnlRestrictBasePath;
    protected GridView gvLicenses;
    protected Addons_DeviceManager_kbutton btnAddLicense;
    protected Addons_DeviceManager_kbutton btnViewActiveKioskRpt;
    protected View vwLicenseList;
    protected TextBox txtNewLicCompanyName;
    protected WebNumericEdit numNewLicSiteLicCount;
    protected TextBox txtNewLicCode;
    protected Addons_DeviceManager_kbutton btnSaveNewLicense;
    protected Addons_DeviceManager_kbutton btnCancelAddLicense;
    protected View vwAddLicense;
    protected MultiView mvLicenses;
    protected Addons_DeviceManager_kbutton btn_SaveServerChanges;
    protected Addons_DeviceManager_kbutton btnCancel;
    protected Panel PNL_ServerSettings;

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// Built and loaded from storage only when ViewState has no SysConfig under this key; after
    /// that, every postback reuses the copy in ViewState, so edits made to it survive until Save
    /// writes them out.
    /// </summary>
    protected SysConfig CurrSysConf
    {
        get
        {
            object val = ViewState["CurrSysConf"];
            if (val == null || !(val is SysConfig))
            {
                val = new SysConfig();
                (val as SysConfig).GetSystemConfig();
                ViewState["CurrSysConf"] = val;
            }
            return (val as SysConfig);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, because on postback the controls restore their own state
        // and refilling them here would overwrite the user's edits.
        if (!this.Page.IsPostBack)
        {
            ddlDefaultSite.Items.Clear();
            DataTable dt = MainMenu.GetSiteListDT(GlobalProperties.cUsertoken, true);
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                ListItem li = new ListItem(dt.Rows[r]["site_name"].ToString(), dt.Rows[r]["site_id"].ToString());
                // Inactive sites (active <= 0) stay selectable but are shown grayed.
                if (Convert.ToInt16(dt.Rows[r]["active"]) <= 0)
                {
                    li.Attributes.Add("style", "color: #999999;");
                }
                ddlDefaultSite.Items.Add(li);
            }
            if (Globals.MaxSiteCount <= 1)
            {
                pnlRestrictBasePath.Visible = false;
            }
            // Both lists must be filled before loadfields runs, because it selects items in them
            // by value.
            PopulateASPRestrictionList();
            loadfields();
        }
    }
    private void PopulateASPRestrictionList()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Name", typeof(string));
        dt.Columns.Add("Value", typeof(int));
        // Each enum member becomes one row: its display text comes from StringEnum, falling back
        // to the member name, and its value is the member's integer. Rows are sorted by that text,
        // so the boxes appear alphabetically rather than in enum order.
        string[] names = Enum.GetNames(typeof(SysConfig.ASPRestrictionSettings));
        foreach (string n in names)
        {
            SysConfig.ASPRestrictionSettings s = (SysConfig.ASPRestrictionSettings)Enum.Parse(typeof(SysConfig.ASPRestrictionSettings), n);
            string v = StringEnum.GetStringValue(s);
            if (string.IsNullOrEmpty(v))
            {
                v = Enum.GetName(typeof(SysConfig.ASPRestrictionSettings), s);
            }
            int e = (int)s;
            DataRow dr = dt.NewRow();
            dr["Name"] = v;
            dr["Value"] = e;
            dt.Rows.Add(dr);
        }
        dt.DefaultView.Sort = "Name ASC";
        cblASPRestrictions.DataSource = dt.DefaultView;
        cblASPRestrictions.DataBind();
    }
    protected void loadfields()
    {
        Panel p = (Panel)Master.FindControl("rightheader");
        p.CssClass = "rightheader_sysconfig";

        // Rounded to one decimal place, so a stored 2.47 shows as 2.5; Save rounds the same way.
        numSHbI.ValueFloat = (float)Math.Round(CurrSysConf.ServiceHeartbeatInterval, 1);

        BindLicenseGrid();

        ListItem si = ddlDefaultSite.Items.FindByValue(CurrSysConf.DefaultSiteId.ToString());
        if (si != null)
        {
            ddlDefaultSite.SelectedIndex = ddlDefaultSite.Items.IndexOf(si);
        }
        else
        {
            // When the stored site id is not in the list, the first site is shown instead, and
            // saving will store that site.
            ddlDefaultSite.SelectedIndex = 0;
        }

        numCUDays.ValueInt = CurrSysConf.DBCleanContentUpdateDays;
        numRMDays.ValueInt = CurrSysConf.DBCleanRemoteMonitoringDays;
        numStatsDays.ValueInt = CurrSysConf.DBCleanStatisticsDays;
        numMaxScreenshots.ValueByte = CurrSysConf.MaxKioskScreenshots;
        numSSLPort.ValueInt = CurrSysConf.SSLRedirectPort;

        LoadASPRestrictions();
    }
    private void BindLicenseGrid()
    {
        gvLicenses.DataSource = CurrSysConf.Licenses;
        gvLicenses.DataBind();
        // Hidden only when there is exactly one license and it has no hash. With zero licenses, or
        // two or more, the button stays visible.
        btnAddLicense.Visible = CurrSysConf.Licenses.Count != 1 || CurrSysConf.Licenses[0].HasHash;
        // With no licenses, the page opens the add form directly and hides its Cancel button, so
        // the user cannot return to an empty list.
        if (gvLicenses.Rows.Count < 1)
        {
            btnAddLicense_Click(btnAddLicense, EventArgs.Empty);
            btnCancelAddLicense.Visible = false;
        }
        else
        {
            btnCancelAddLicense.Visible = true;
        }
    }
    private void LoadASPRestrictions()
    {
        
        foreach(ListItem li in this.cblASPRestrictions.Items)
        {
            // Items whose value is not a number or not a defined enum member are skipped rather
            // than causing an error.
            if(!string.IsNullOrEmpty(li.Value) && Utils.IsNumeric(li.Value))
            {
                int v = Convert.ToInt32(li.Value);
                if(Enum.IsDefined(typeof(SysConfig.ASPRestrictionSettings),v))
                {
                    SysConfig.ASPRestrictionSettings s = (SysConfig.ASPRestrictionSettings)v;
                    li.Selected = CurrSysConf.ASPSecurityRestrictions[s];
                }
            }
        }
           
        
    }
    protected void btn_SaveServerChanges_Click(Object sender, EventArgs e)
    {
        // Values are copied into the ViewState copy first, then restrictions, and only then is the
        // whole object persisted. The cached license values are cleared after the write so later
        // reads pick up the new license list.
        CurrSysConf.ServiceHeartbeatInterval = (float)Math.Round(numSHbI.ValueFloat, 1);
        CurrSysConf.DefaultSiteId = Convert.ToInt32(ddlDefaultSite.SelectedValue);
        CurrSysConf.DBCleanContentUpdateDays = numCUDays.ValueInt;
        CurrSysConf.DBCleanRemoteMonitoringDays = numRMDays.ValueInt;
        CurrSysConf.DBCleanStatisticsDays = numStatsDays.ValueInt;
        CurrSysConf.MaxKioskScreenshots = numMaxScreenshots.ValueByte;
        CurrSysConf.SSLRedirectPort = numSSLPort.ValueInt;
        SaveASPRestrictions();
        CurrSysConf.SetSystemConfig(GlobalProperties.cUsertoken);
        Globals.ResetCachedLicenseValues();
        Response.Redirect("~/servermgmt.aspx");
    }
    private void SaveASPRestrictions()
    {
        foreach (ListItem li in this.cblASPRestrictions.Items)
        {
            if (!string.IsNullOrEmpty(li.Value) && Utils.IsNumeric(li.Value))
            {
                int v = Convert.ToInt32(li.Value);
                if (Enum.IsDefined(typeof(SysConfig.ASPRestrictionSettings), v))
                {
                    SysConfig.ASPRestrictionSettings s = (SysConfig.ASPRestrictionSettings)v;
                    // Every valid item is written back, unchecked ones as false, so clearing a box
                    // turns that restriction off.
                    CurrSysConf.ASPSecurityRestrictions[s] = li.Selected;
                }
            }
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/servermgmt.aspx");
    }

    /// <summary>
    /// Clears the form and defaults the site license count to 1 before showing the add view.
    /// </summary>
    protected void btnAddLicense_Click(object sender, EventArgs e)
    {
        txtNewLicCompanyName.Text = string.Empty;
        txtNewLicCode.Text = string.Empty;
        numNewLicSiteLicCount.ValueInt = 1;
        mvLicenses.SetActiveView(vwAddLicense);
    }

    protected void btnSaveNewLicense_Click(object sender, EventArgs e)
    {
        // LicenseEntry checks its own validity from code, company name and count. On failure the
        // add view stays open with the user's input.
        LicenseEntry le = new LicenseEntry(txtNewLicCode.Text, txtNewLicCompanyName.Text, numNewLicSiteLicCount.ValueInt);
        if (!le.IsValid)
        {
            // The doubled backslashes put the characters \r\n into the message text itself rather
            // than a C# line break.
            GlobalProperties.AddStartupAlert(this, "The license information provided is not valid.\\r\\nTry re-entering your license information and click save again.");
            return;
        }
        try
        {
            // Add can reject an entry by throwing; its message is shown and the add view stays
            // open. A new license lives only in the ViewState copy until Save is clicked.
            CurrSysConf.Licenses.Add(le);
        }
        catch (Exception ex)
        {
            GlobalProperties.AddStartupAlert(this, "ERROR:\\r\\n" + ex.Message);
            return;
        }

        mvLicenses.SetActiveView(vwLicenseList);
        BindLicenseGrid();
    }

    protected void btnCancelAddLicense_Click(object sender, EventArgs e)
    {
        mvLicenses.SetActiveView(vwLicenseList);
    }

    /// <summary>
    /// For "dellic", the command argument is the row's index into Licenses, and a non-numeric
    /// argument is ignored. Rebinding afterwards switches to the add form if the last license was
    /// removed.
    /// </summary>
    protected void gvLicenses_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "dellic":
                if (!Utils.IsNumeric(e.CommandArgument.ToString()))
                {
                    return;
                }
                CurrSysConf.Licenses.RemoveAt(Convert.ToInt32(e.CommandArgument.ToString()));
                BindLicenseGrid();
                break;
        }
    }
}
