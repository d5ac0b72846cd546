/*
 * Code-behind for a site screen whose MultiView holds three views: the project list, site tools
 * and reports. Page_Load restores the tab index kept in GlobalProperties.cTabIndex, or falls back
 * to the first view when the index is out of range or the resettab query key is present.
 * MV_Main_ActiveViewChanged writes each new index back to cTabIndex. Each view's Activate handler
 * restyles the tab strip and binds that view's data. OnPreRender enables link buttons from role
 * permissions for whichever view is active, and it rebinds the project list when the global
 * show-inactive flag differs from the copy kept in ViewState.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Linq;

using CS_Utility_Lib;
using serverlib;
using serverlib.Users.Roles;
using serverlib.Configuration;

public partial class Sites : System.Web.UI.Page
{
    /// <summary>
    /// Page size for the project pager. It is cached in ViewState and seeded from the user token.
    /// When the token has no value or a non-numeric one, the size is 1000000, so any list shorter
    /// than that fits on a single page.
    /// </summary>
    protected int ProjectGridPageSize
    {
        get
        {
            // The type check means a ViewState entry that is not an int is reloaded rather than
            // cast.
            if ((ViewState["SiteProjectGridPageSize"] == null) || (ViewState["SiteProjectGridPageSize"].GetType() != typeof(int)))
            {
                if (((GlobalProperties.cUsertoken["SiteProjectGridPageSize"] == null)) || !Utils.IsNumeric(GlobalProperties.cUsertoken["SiteProjectGridPageSize"]))
                {
                    ViewState["SiteProjectGridPageSize"] = 1000000;
                }
                else
                {
                    ViewState["SiteProjectGridPageSize"] = Convert.ToInt32(GlobalProperties.cUsertoken["SiteProjectGridPageSize"]);
                }
            }
            return Convert.ToInt32(ViewState["SiteProjectGridPageSize"]);
        }
        // The new size goes into both the user token and ViewState. A pager choice of 25 stores
        // "25" in the token and 25 in ViewState, so later page loads start from 25 instead of the
        // default.
        set
        {
            GlobalProperties.cUsertoken["SiteProjectGridPageSize"] = value.ToString();
            ViewState["SiteProjectGridPageSize"] = value;
        }
    }

    #region EnablementAndClasses

    /// <summary>
    /// Read once and then kept in ViewState for later postbacks. Only the presence of the resettab
    /// key is tested, not its value, so "?resettab=false" also yields true.
    /// </summary>
    private bool ResetTab
    {
        get
        {
            if( (ViewState["ResetTab"]== null) ||(ViewState["ResetTab"].GetType() != typeof(bool)) )
            {
                ViewState["ResetTab"] = (Request.QueryString["resettab"] == null) ? false : true;
            }
            return (bool)ViewState["ResetTab"];
        }
    }

    /// <summary>
    /// Snapshot of GlobalProperties.ShowInactiveProjSite taken in ViewState. OnPreRender compares
    /// it with the live global to notice a change between requests.
    /// </summary>
    private bool ShowInactive
    {
        get
        {
            if ((ViewState["ShowInactive"] == null) || (ViewState["ShowInactive"].GetType() != typeof(bool)))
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

    protected override void OnPreRender(EventArgs e)
    {
        // When the global flag no longer matches the snapshot, the snapshot is updated first and
        // the list is then rebound through the projects Activate handler, which reads the new flag
        // in BindProjList.
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
        {
            ShowInactive = GlobalProperties.ShowInactiveProjSite;
            Vw_SiteProjects_Activate(Vw_SiteProjects, EventArgs.Empty);
        }

        // Only the buttons of the active view are evaluated, and each one is enabled when the user
        // token grants the named permission at site scope for cSiteID.
        if (MV_Main.GetActiveView() == Vw_SiteManagement)
        {
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SiteSettings, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteConfig, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_AddProject, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditProjectsFull, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_ContentManagement, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteRevisions, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_CstmPropSrch, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditProjectsFull, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SysCmdMgmt, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteSystemCommands, GlobalProperties.cSiteID, RoleAccessType.Site));
            // Some buttons copy another button's Enabled state. That state must already be set
            // above, so LB_SysCmdMgmt has to be handled before this line. Likewise,
            // LB_ContentManagement must come before btnContentAudit and btnFileManager.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SrvrCmdMgmt, LB_SysCmdMgmt.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SysCmdConfig, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ConfigSiteSysCmds, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnContentAudit, LB_ContentManagement.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SiteNotifications, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditNotificationsSite, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SiteFailureMgr, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureAlertsSite, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_StatsCatMgmt, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditStatsCategoryRules, GlobalProperties.cSiteID, RoleAccessType.Site));
            // Multi-delete uses its own permission check, which also takes the database
            // connection, instead of a single RolePerms value.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MultiDeleteKiosks, MultiKioskDelete.HasSitePermission(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, GlobalProperties.cDBConn));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_QuietHours, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureAlertsSite, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBFEditCompTypes, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditMTBFComponentTypes, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBFSiteComponents, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteMTBFKioskComponents, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnFileManager, LB_ContentManagement.Enabled);
            // Visibility comes from the ini setting and defaults to false when the setting is
            // absent. It is separate from the enabled state set just above.
            btnFileManager.Visible = SysConfig.GetIniBoolean("ASP Host Config", "EnableFileManager", false);
        }

        if (MV_Main.GetActiveView() == Vw_Reports)
        {
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_OverviewReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteOverviewReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskPropertyReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteKioskPropertiesReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_TraversalReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteTraversalReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionStats, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PageStats, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSitePageStatsReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionPageList, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteSessionPageListReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskUsageOverviewReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            // Mirrors LB_KioskUsageOverviewReport, which must be set on the line above.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskUsageChart, LB_KioskUsageOverviewReport.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskMonthlyComparisonReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskCreationReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_DatabaseInformation, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_ServerActivityReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_AppLogReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteAppLogReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_Uptime_Chart, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteUptimeChart, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBF_Status, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteMTBFKioskCompStatus, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBF_Devices, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteMTBFKioskCompStatus, GlobalProperties.cSiteID, RoleAccessType.Site));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskHistory, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewSiteKioskPropertiesReport, GlobalProperties.cSiteID, RoleAccessType.Site));
            // The chart buttons follow the stats buttons set earlier in this block. Print charts
            // reuse the page-stats permission.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PageStats_Charts, LB_PageStats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionStats_Charts, LB_SessionStats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PrintStats_Charts, LB_PageStats.Enabled);
        }

        base.OnPreRender(e);   
    }
    #endregion

    #region constructors

    // Set default view (Project List)
    protected void Page_Load(object sender, EventArgs e)
    {
        // The stored index is restored only when it names an existing view and no reset was asked
        // for. For example, a cTabIndex of 2 with three views opens the reports view, but with
        // resettab present it opens view 0.
        if ((GlobalProperties.cTabIndex < MV_Main.Views.Count) && !ResetTab)
        {
            // Setting ActiveViewIndex here raises ActiveViewChanged when the index differs. That
            // writes the index back to cTabIndex, so a reset to 0 is remembered too. Mono raises the
            // events for an unchanged index as well, and the rebind would drop the posted pager.
            if (MV_Main.ActiveViewIndex != GlobalProperties.cTabIndex)
                MV_Main.ActiveViewIndex = GlobalProperties.cTabIndex;
        }
        else if (MV_Main.ActiveViewIndex != 0)
        {
            MV_Main.ActiveViewIndex = 0;
        }

        // Relies on the master page holding a control with ID rightheader. The cast throws if that
        // control is not a Panel.
        System.Web.UI.WebControls.Panel panelHeader = (System.Web.UI.WebControls.Panel)Master.FindControl("rightheader");

        panelHeader.CssClass = "rightheader_SiteMgmt";
        
        // The site name is set only on the first request. The name is HTML-encoded because it is
        // placed into markup right after the literal bold tag.
        if (!IsPostBack)
        {
            htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
        }
    }

    /// <summary>
    /// Loads the projects visible to the current user for the current site, honouring the
    /// show-inactive flag, and binds them through the DataTable's default view. Any exception from
    /// DataBind is caught and ignored.
    /// </summary>
    private void BindProjList()
    {
        dlProjects.DataSource = serverlib.MainMenu.GetProjectListDT(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite).DefaultView;
        try
        {
            dlProjects.DataBind();
        }
        catch(Exception)
        {
        }
    }
    #endregion constructors

    #region navigation

    /// <summary>
    /// Puts all three tabs back to their "off" classes, and each Activate handler then switches one
    /// tab to its "_on" class.
    /// </summary>
    protected void resettabs()
    {
        tabProjects.CssClass = "tab_SiteProjs";
        tabSiteTools.CssClass = "tab_SiteMgmt";
        tabSiteReports.CssClass = "tab_reports";
    }

    /// <summary>
    /// The tab handlers only change ActiveViewIndex. MultiView then raises ActiveViewChanged, which
    /// stores the index, and the new view's Activate event, which restyles the tabs and binds the
    /// view.
    /// </summary>
    protected void tabProjects_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 0;
    }
    protected void tabSiteTools_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 1;
    }
    protected void tabSiteReports_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 2;
    }

    /// <summary>
    /// Besides handling view activation, OnPreRender calls this directly to rebind the list after
    /// the show-inactive flag changes.
    /// </summary>
    protected void Vw_SiteProjects_Activate(object sender, EventArgs e)
    {
        resettabs();
        tabProjects.CssClass = "tab_SiteProjs_on";

        //Build Project List
        BindProjList();
    }
    protected void Vw_SiteManagement_Activate(object sender, EventArgs e)
    {
        resettabs();
        tabSiteTools.CssClass = "tab_SiteMgmt_on";

        // The add-on repeater is rebound each time the site tools view becomes active.
        rptAddonMgmt.DataBind();
    }
    protected void Vw_Reports_Activate(object sender, EventArgs e)
    {
        resettabs();
        tabSiteReports.CssClass = "tab_reports_on";

        // The add-on reports repeater is rebound each time the reports view becomes active.
        rptAddonReports.DataBind();
    }

    #endregion navigation

    #region setTabPosition
    /// <summary>
    /// Saving the index lets the next load of this page reopen the same tab in Page_Load.
    /// </summary>
    protected void MV_Main_ActiveViewChanged(object sender, EventArgs e)
    {
        GlobalProperties.cTabIndex = MV_Main.ActiveViewIndex;
    }
    #endregion setTabPosition

    #region loadprojects
    /// <summary>
    /// The selected project's key becomes the global current project before the redirect. The URL
    /// carries resettab=true, the same key that ResetTab reads on this page.
    /// </summary>
    protected void dlProjects_SelectedIndexChanged(object sender, EventArgs e)
    {
        GlobalProperties.cProjectID = Convert.ToInt32(dlProjects.SelectedValue);
        Response.Redirect("~/projectmgmt.aspx?resettab=true");        
    }
    #endregion loadprojects

    /// <summary>
    /// The pager changes which rows are shown, so the list is rebound from fresh data on every page
    /// change.
    /// </summary>
    protected void DataListPager1_SelectedPageChanged(object sender, EventArgs e)
    {
        BindProjList();
    }
    /// <summary>
    /// The new size is persisted through ProjectGridPageSize before rebinding, so it survives into
    /// later requests.
    /// </summary>
    protected void DataListPager1_SelectePageSizeChanged(object sender, EventArgs e)
    {
        ProjectGridPageSize = ((DataListPager)sender).SelectedPageSize;
        BindProjList();
    }
    /// <summary>
    /// Rebinds only when pagechanged is false, so a click that does change the page does not rebind
    /// here.
    /// </summary>
    protected void DataListPager1_PagerButtonClicked(object sender, bool pagechanged, EventArgs e)
    {
        if (!pagechanged)
        {
            BindProjList();
        }
    }
}
