/*
 * Shows one project's kiosks, its management links and its report links as three views of a
 * MultiView, with one tab for each view. Page_Load restores the saved tab index from
 * GlobalProperties.cTabIndex unless a resettab query key is present. Each view's Activate handler
 * restyles the tabs and rebinds that view's content. BindKioskListing fills either the icon
 * DataList or the list GridView, depending on CurrentViewMode. OnPreRender rebinds the kiosks if
 * the show-inactive flag changed, then enables only the active view's links that the user token
 * allows. The view mode and the page size are cached in ViewState and also stored in the user
 * token, so they carry over to later visits.
 */
using CS_Utility_Lib;
using serverlib;
using serverlib.Kiosks;
using serverlib.Projects;
using serverlib.Users.Roles;
using serverlib.Sites;
using serverlib.Users;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

public partial class projectmgmt : System.Web.UI.Page
{
    /// <summary>
    /// Reads ViewState first, then the user token's string value, and falls back to 1000000 when
    /// neither gives a number, so any listing under a million rows fits on one page.
    /// </summary>
    protected int KioskGridPageSize
    {
        get
        {
            // The type test also reloads the value when ViewState holds something that is not an
            // int, so the Convert below always gets a value the getter chose.
            if ((ViewState["projkioskgridepagesize"] == null) || (!ViewState["projkioskgridepagesize"].GetType().Equals(typeof(int))))
            {
                if ((GlobalProperties.cUsertoken["projkioskgridepagesize"] == null) ||
                    (!Utils.IsNumeric(GlobalProperties.cUsertoken["projkioskgridepagesize"])))
                {
                    ViewState["projkioskgridepagesize"] = 1000000;
                }
                else
                {
                    ViewState["projkioskgridepagesize"] = Convert.ToInt32(GlobalProperties.cUsertoken["projkioskgridepagesize"]);
                }
            }

            return  Convert.ToInt32(ViewState["projkioskgridepagesize"]);
        }
        // Writes both stores: ViewState keeps the value across postbacks of this page, and the
        // token keeps it as a string for the next time the getter has to reload.
        set
        {
            GlobalProperties.cUsertoken["projkioskgridepagesize"] =  value.ToString();
            ViewState["projkioskgridepagesize"] = value;
        }
    }

    /// <summary>
    /// The token stores the enum as its number, so "1" gives List and "2" gives Icon. A number that
    /// is not a defined member, such as "3", or a non-numeric value falls back to Icon.
    /// </summary>
    private ViewMode CurrentViewMode
    {
        get
        {
            if ((ViewState["CurrentViewMode"] == null) || (!ViewState["CurrentViewMode"].GetType().Equals(typeof(ViewMode))))
            {
                if (   (GlobalProperties.cUsertoken["projectmgmtviewmode"] != null) &&
                       (Utils.IsNumeric(GlobalProperties.cUsertoken["projectmgmtviewmode"]))  &&
                       (Enum.IsDefined(typeof(ViewMode), Convert.ToInt32(GlobalProperties.cUsertoken["projectmgmtviewmode"]))))
                {
                    ViewState["CurrentViewMode"] = (ViewMode)Convert.ToInt32(GlobalProperties.cUsertoken["projectmgmtviewmode"]);
                }
                else
                {
                    ViewState["CurrentViewMode"] = ViewMode.Icon;
                } 
            }
            return (ViewMode)ViewState["CurrentViewMode"];
        }
        set
        {
            ViewState["CurrentViewMode"] = value;
            GlobalProperties.cUsertoken["projectmgmtviewmode"] = Convert.ToInt32(value).ToString();
        }
    }
    
    /// <summary>
    /// True when the resettab key is present in the query string, whatever its value. It is cached
    /// in ViewState on first read.
    /// </summary>
    private bool ResetTab
    {
        get
        {
            if ((ViewState["ResetTab"] == null) || (!ViewState["ResetTab"].GetType().Equals(typeof(Boolean))))
            {
                ViewState["ResetTab"] = !(Request.QueryString["resettab"] == null);
            }
            return (Boolean)(ViewState["ResetTab"]);
        }
    }

    /// <summary>
    /// Holds a snapshot of GlobalProperties.ShowInactiveProjSite taken on first read. OnPreRender
    /// compares the snapshot with the live flag to detect a change.
    /// </summary>
    private bool ShowInactive
    {
        get
        {
            if ((ViewState["ShowInactive"] == null) || (!ViewState["ShowInactive"].GetType().Equals(typeof(Boolean))))
            {
                ViewState["ShowInactive"] =  GlobalProperties.ShowInactiveProjSite;
            }
            return (Boolean)(ViewState["ShowInactive"]);
        }
        set
        {
            ViewState["ShowInactive"] = value;
        }
    }

    /// <summary>
    /// These numbers are what CurrentViewMode writes into the token, so renumbering them would
    /// change how stored preferences are read.
    /// </summary>
    private enum ViewMode
    {
        List=1,
        Icon=2,
    }

    protected override void OnPreRender(EventArgs e)
    {
        // When the global flag differs from the snapshot, the snapshot is updated and the kiosk
        // listing is rebound with the new filter. This is done through the Activate handler,
        // whichever view is active.
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
        {
            ShowInactive = GlobalProperties.ShowInactiveProjSite;
            View_Kiosks_Activate(View_Kiosks, new EventArgs());
        }

        // Only the controls of the view that is about to render get their permission checks; the
        // links of the other views keep their previous state.
        if (MV_Main.GetActiveView() == View_Kiosks)
        {
            csrsResetKiosks.Visible = GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditKiosksFull, GlobalProperties.cProjectID , RoleAccessType.Project);
        }
        else if (MV_Main.GetActiveView() == View_ProjectMgmt)
        {
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_ProjectSettings, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditProjectProperties, GlobalProperties.cProjectID , RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_ProjectFailureMgr, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureMgr, GlobalProperties.cProjectID , RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_ContentManagement, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, GlobalProperties.cProjectID , RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SysCmdMgmt, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditKioskSystemCommands, GlobalProperties.cProjectID , RoleAccessType.Project));
            // Server command management follows the enabled state just set on the system command
            // link, so this line must stay after that one.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SrvrCmdMgmt, LB_SysCmdMgmt.Enabled);
            // Needs both an allowance above zero and full kiosk edit rights. For example, with 0
            // kiosks remaining the link is disabled even for a user with full edit rights.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_CreateKiosk, serverlib.Sites.UtilityFunctions.GetAllowedKiosksRemaining(GlobalProperties.cSiteID, GlobalProperties.cDBConn) > 0 && GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditKiosksFull, GlobalProperties.cProjectID , RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnChngKskProj, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditKiosksFull, GlobalProperties.cProjectID , RoleAccessType.Project));
            // Mirrors the content management link set above it, so it depends on that earlier
            // line.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnContentAudit, LB_ContentManagement.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_ProjectNotifications , GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditEmailAlerts, GlobalProperties.cProjectID , RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_ProjectFailureMgr, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureMgr, GlobalProperties.cProjectID , RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_IgnoreStrings , GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditIgnoreStrings, GlobalProperties.cProjectID , RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MultiDeleteKiosks , GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditKiosksFull, GlobalProperties.cProjectID , RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_QuietHours, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureMgr, GlobalProperties.cProjectID , RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBFProjectComponents, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditProjectMTBFKioskComponents, GlobalProperties.cProjectID, RoleAccessType.Project));
        }
        else if (MV_Main.GetActiveView() == View_Reports)
        {
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_OverviewReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectOverviewReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskPropertyReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskPropertiesReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_TraversalReport , GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskTraversalReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionStats , GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PageStats, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskPageStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionPageList, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionPageListReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskUsageOverviewReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            // The usage chart copies the overview report link's state, which is why it is set
            // after that link.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskUsageChart, LB_KioskUsageOverviewReport.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskMonthlyComparisonReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskDatabaseInformationReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskCreationReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_AppLogReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskAppLogReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_Uptime_Chart, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectUptimeChart, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBF_Status, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBF_Devices , GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskHistory, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskPropertiesReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            // These chart links copy the stats links above them; the print stats chart follows the
            // page stats permission.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PageStats_Charts, LB_PageStats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionStats_Charts, LB_SessionStats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PrintStats_Charts, LB_PageStats.Enabled);
        }
        base.OnPreRender(e);
    }
    /// <summary>
    /// In list mode, each data row gets an onclick that posts "Select$" plus its index back to the
    /// grid, e.g. "Select$3" for row 3. Clicking anywhere on the row then raises
    /// gvKiosks_SelectedIndexChanged. Passing true registers the postback for event validation,
    /// which is why this is done during Render.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        // Registering control to have postback and event validation 
        // Add row click for gridview
        if (CurrentViewMode == ViewMode.List)
        {
            for (int i = 0; i < gvKiosks.Rows.Count; i++)
            {
                // Header, footer and pager rows are skipped, so only kiosk rows become clickable.
                if (gvKiosks.Rows[i].RowType == DataControlRowType.DataRow)
                {
                    gvKiosks.Rows[i].Attributes.Add("onclick",
                        Page.ClientScript.GetPostBackClientHyperlink(this.gvKiosks,
                        "Select$" + gvKiosks.Rows[i].RowIndex, true));
                }
            }
        }
        // End add

        base.Render(writer);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Swaps the master page's right header panel to this page's CSS class.
        Panel pnlRightHeader = (Panel)Master.FindControl("rightheader");
        pnlRightHeader.CssClass = "rightheader_PrjMgmt";
        // The project name is HTML-encoded before it goes into the label, so markup in a name is
        // shown as text.
        lbl_titleProject.Text = HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));

        // An index outside the view count or a resettab request falls back to the kiosks view. For
        // example, a cTabIndex of 5 with three views gives view 0.
        if (
                (GlobalProperties.cTabIndex < MV_Main.Views.Count)
                &&
                (!ResetTab)
           )
        {
            // Setting ActiveViewIndex raises ActiveViewChanged and the view's Activate event,
            // which rebinds that view's content. It is set only when it differs, as Mono raises
            // them for an unchanged index too, and that rebind would drop the posted pager.
            if (MV_Main.ActiveViewIndex != GlobalProperties.cTabIndex)
                MV_Main.ActiveViewIndex = GlobalProperties.cTabIndex;
        }
        else if (MV_Main.ActiveViewIndex != 0)
        {
            // This is also set only when it differs, for the same reason given for the saved index
            // above.
            MV_Main.ActiveViewIndex = 0;
        }
    }

    /// <summary>
    /// Clears every tab's "_on" style; each Activate handler calls this and then highlights its own
    /// tab.
    /// </summary>
    protected void resettabs()
    {
        lb_kiosks.CssClass = "tab_kiosks";
        lb_Prjmgmt.CssClass = "tab_prjmgmt";
        lb_reports.CssClass = "tab_reports";
    }
    /// <summary>
    /// Setting the index leads to MV_Main_ActiveViewChanged, which saves it to cTabIndex, and to
    /// the new view's Activate handler.
    /// </summary>
    protected void lb_kiosks_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 0; //activates view_kiosk!
    }

    protected void lb_Prjmgmt_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 1;//activates view_project!
    }

    protected void lb_reports_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 2;//activates view_reports!
    }

    protected void DLKiosks_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Stores the chosen kiosk for the kiosk page before redirecting; Response.Redirect ends
        // this request, so nothing after it runs.
        GlobalProperties.cSelectedKioskID = Convert.ToInt32(DLKiosks.SelectedValue);
        Response.Redirect("~/kioskmgmt.aspx?resettab=true");
    }
    protected void gvKiosks_SelectedIndexChanged(object sender, EventArgs e)
    {
        // grid row select to select a kiosk
        GlobalProperties.cSelectedKioskID = Convert.ToInt32(gvKiosks.SelectedDataKey.Value);
        // Reads the row's data key rather than a cell, so the grid's DataKeyNames must name the
        // kiosk id column.
        Response.Redirect("~/kioskmgmt.aspx?resettab=true");
    }
    

    /// <summary>
    /// Also called directly from OnPreRender to rebind after the show-inactive flag changes.
    /// </summary>
    protected void View_Kiosks_Activate(object sender, EventArgs e)
    {
        resettabs();
        lb_kiosks.CssClass = "tab_kiosks_on";
        BindKioskListing();
    }

    /// <summary>
    /// Every call re-queries the kiosk list using the user token, the project id and ShowInactive.
    /// The data goes only to the control matching CurrentViewMode, and the other control is hidden.
    /// </summary>
    private void BindKioskListing()
    {
        if (CurrentViewMode == ViewMode.Icon)
        {
            DataTable dtKiosks = serverlib.Kiosks.UtilityFunctions.GetProjectKioskListDT(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, ShowInactive );

            lb_listview.CssClass = "tab_listview";
            lb_iconview.CssClass = "tab_iconview_on";
            // Binds the table's default DataView.
            DLKiosks.DataSource = dtKiosks.DefaultView;
            try
            {
                DLKiosks.DataBind();
            }
            catch (Exception)
            {
                // swallow exception that is handled with the data pager
            }

            DLKiosks.Visible = true;
            gvKiosks.Visible = false;
        }
        else if (CurrentViewMode == ViewMode.List)
        {

            DataTable dtKiosks = serverlib.Kiosks.UtilityFunctions.GetProjectKioskListDT(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, ShowInactive);


            lb_listview.CssClass = "tab_listview_on";
            lb_iconview.CssClass = "tab_iconview";
            // The page size must be applied before DataBind so the grid splits the rows with the
            // current size.
            gvKiosks.PageSize = KioskGridPageSize;
            gvKiosks.DataSource = dtKiosks.DefaultView;
            gvKiosks.DataBind();


            DLKiosks.Visible = false;
            gvKiosks.Visible = true;
        }
    }

    protected void View_ProjectMgmt_Activate(object sender, EventArgs e)
    {
        resettabs();
        lb_Prjmgmt.CssClass = "tab_prjmgmt_on";

        // Rebinds the add-on management repeater each time this view becomes active.
        rptAddonMgmt.DataBind();
    }
    protected void View_Reports_Activate(object sender, EventArgs e)
    {
        resettabs();
        lb_reports.CssClass = "tab_reports_on";
        // Rebinds the add-on reports repeater each time this view becomes active.
        rptAddonReports.DataBind();
    }

    protected void MV_Main_ActiveViewChanged(object sender, EventArgs e)
    {
        // Saving the index here is what lets Page_Load restore the same tab on later requests.
        GlobalProperties.cTabIndex = MV_Main.ActiveViewIndex;
    }
    protected void lb_returntositemenu_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/sitemgmt.aspx?resettab=true");
    }
    protected void lb_iconview_Click(object sender, EventArgs e)
    {
        // The setter saves the mode to ViewState and the token; the immediate rebind swaps which
        // control is visible in this same postback.
        CurrentViewMode = ViewMode.Icon;
        BindKioskListing();
    }
    protected void lb_listview_Click(object sender, EventArgs e)
    {
        CurrentViewMode = ViewMode.List;
        BindKioskListing();
    }

    protected void lb_listview_PreRender(object sender, EventArgs e)
    {
    }
    protected void csrsResetKiosks_StatusChangeSuccessful(object sender, EventArgs e)
    {
        // Rebinds so the listing shows the kiosks' state after the reset control reports success.
        BindKioskListing();
    }
    protected void GridViewPager1_SelectedPageChanged(object sender, EventArgs e)
    {
        // The pager counts pages from 1 and the grid from 0, so SelectedPage 1 becomes PageIndex
        // 0. Rebinding afterwards renders that page.
        gvKiosks.PageIndex = (sender as GridViewPager).SelectedPage - 1;
        BindKioskListing();
    }
    protected void GridViewPager1_SelectePageSizeChanged(object sender, EventArgs e)
    {
        // Goes through the property so the new size is saved, and BindKioskListing then applies it
        // to the grid.
        KioskGridPageSize = (sender as GridViewPager).SelectedPageSize;
        BindKioskListing();
    }
    protected void gvKiosks_DataBound(object sender, EventArgs e)
    {
        // Keeps the pager on even when all rows fit on one page.
        gvKiosks.PagerSettings.Visible = true;
        GridViewRow pagerRow = gvKiosks.BottomPagerRow;
        // When the grid produced no bottom pager row, there is nothing to show.
        if (pagerRow == null)
            return;
        pagerRow.Visible = true;
    }
    protected void gvKiosks_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

    }
    protected void gvKiosks_RowDataBound(object sender, GridViewRowEventArgs e)
    {

        // Runs for every row bound and keeps the pager setting on.
        gvKiosks.PagerSettings.Visible = true;
    }
    protected void DataListPager1_SelectedPageChanged(object sender, EventArgs e)
    {
        // Rebinds the icon listing after the DataList pager moves to another page.
        BindKioskListing();
    }
    protected void DataListPager1_SelectePageSizeChanged(object sender, EventArgs e)
    {
        // Writes the same KioskGridPageSize used by the grid, so both views share one stored page
        // size.
        KioskGridPageSize = (sender as DataListPager).SelectedPageSize;
        BindKioskListing();
    }
    protected void DataListPager1_PagerButtonClicked(object sender, bool pagechanged, EventArgs e)
    {
        // Rebinds only for pager clicks that leave the page unchanged; when pagechanged is true,
        // no rebind happens here.
        if (!pagechanged)
        {
            BindKioskListing();
        }
    }
}
