/*
 * Serves one kiosk's management page as three tabs in a MultiView (reports, utilities, history).
 * On each request it may take the kiosk from the query string and derive its project, then restore
 * the last tab from the shared GlobalProperties.cTabIndex unless a resettab flag is present. Tab
 * clicks change the active view, and the view-changed handler writes the index back to that global
 * so later requests reopen the same tab. On first load it fills the header, the status indicator
 * and the remote-connect button. Just before rendering, it enables or disables the active tab's
 * link buttons from the user's role permissions on the current project.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using CS_Utility_Lib;
using serverlib.Kiosks;
using serverlib.Projects;
using serverlib.FailureMgr;
using serverlib.Users.Roles;
using CS_Utility_Lib.DatabaseBindings;
using CS_Utility_Lib.Localization;
using CS_Utility_Lib.Localization.Forms;

public partial class kioskmgmt : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Typed access to the request's profile; the "as" cast yields null rather than throwing when
    /// the profile is not a DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return this.Context.Profile as System.Web.Profile.DefaultProfile;
        }
    }

    /// <summary>
    /// Typed access to the application object; null when the instance is not the site's global_asax
    /// type.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance as ASP.global_asax;
        }
    }

    /// <summary>
    /// Computed on first read from whether a "resettab" query parameter exists, then kept in
    /// ViewState so postbacks reuse that first answer instead of re-reading the query string.
    /// </summary>
    private bool ResetTab
    {
        get
        {
            // The type check recomputes the flag when the slot holds something other than a bool,
            // so the unboxing cast on the return line cannot fail.
            if (ViewState["ResetTab"] == null || ViewState["ResetTab"].GetType() != typeof(bool))
            {
                ViewState["ResetTab"] = (Request.QueryString["resettab"] != null);
            }

            return (bool)ViewState["ResetTab"];
        }
    }

    /// <summary>
    /// Puts all three tab buttons back to their unselected style; each view's Activate handler
    /// calls this first and then marks only its own tab as selected.
    /// </summary>
    protected void resettabs()
    {
        this.lb_reports.CssClass = "tab_reports";
        this.lb_utilities.CssClass = "tab_utilities";
        this.lb_history.CssClass = "tab_history";
    }
	/// <summary>
	/// Runs after Page_Load and the click handlers, so the buttons are set for whichever view ends
	/// up active. Only the active view's buttons are touched. Most checks use the current project
	/// with project-level access.
	/// </summary>
	protected override void OnPreRender(EventArgs e)
	{
        if (MV_KioskMgmt.GetActiveView() == View_Reports)
        {
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnHeartbeats, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewKioskHeartbeats, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnEvents, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewKioskEvents, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnUrgentEvents, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewKioskEvents, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_TraversalReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskTraversalReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionStats, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PageStats, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskPageStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));
            // These dependent buttons copy btnHeartbeats.Enabled, so they must come after
            // btnHeartbeats is set above, or they would read its earlier state.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnHeartbeats_Chart, btnHeartbeats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnHeartbeats_Det_Chart, btnHeartbeats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnMissedHeartbeats, btnHeartbeats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PageStats_Charts, LB_PageStats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionStats_Charts, LB_SessionStats.Enabled);
            // Print-stats charts follow the page-stats permission, not a permission of their own.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PrintStats_Charts, LB_PageStats.Enabled);
            //Session Page list
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionPageList, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionPageListReport, GlobalProperties.cProjectID, RoleAccessType.Project));

            //Kiosk Usage Overview Report
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskUsageOverviewReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));

            //Kiosk Month Comparison Report
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskMonthlyComparisonReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));

            //Database Information Report
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_DatabaseInformationReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, GlobalProperties.cProjectID, RoleAccessType.Project));

            // Screenshot access is checked for the selected kiosk and user token rather than
            // through a project role.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnScreenshots, serverlib.Kiosks.ServerCommands.Screenshots.CanViewScreenshotsForKiosk(GlobalProperties.cSelectedKioskID, GlobalProperties.cUsertoken));

            //Applog report
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_AppLogReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectKioskAppLogReport, GlobalProperties.cProjectID, RoleAccessType.Project));

            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBF_Status, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBF_Devices, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, GlobalProperties.cProjectID, RoleAccessType.Project));
        }
        else if (MV_KioskMgmt.GetActiveView() == View_Utilities)
        {
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnKioskSettings, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditKiosksFull, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnKioskContent, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnChngKskProj, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditKiosksFull, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskNotifications, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditEmailAlerts, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SysCmdMgmt, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditKioskSystemCommands, GlobalProperties.cProjectID, RoleAccessType.Project));

            // LB_SrvrCmdMgmt and btnKioskContentAudit mirror buttons set earlier in this branch,
            // which keeps the same ordering dependency.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SrvrCmdMgmt, LB_SysCmdMgmt.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnKioskContentAudit, btnKioskContent.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskNotifications, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditEmailAlerts, GlobalProperties.cProjectID, RoleAccessType.Project));

            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskFailureMgr, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureMgr, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_QuietHours, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureMgr, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBFKioskComponents, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditProjectMTBFKioskComponents, GlobalProperties.cProjectID, RoleAccessType.Project));
        }
        else if (MV_KioskMgmt.GetActiveView() == View_History)
        {
            // LinkButton2 to LinkButton4 copy this button's state, so one history-report
            // permission gates all four.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LinkButton1, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewKioskHistoryReports, GlobalProperties.cProjectID, RoleAccessType.Project));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LinkButton2, LinkButton1.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LinkButton3, LinkButton1.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LinkButton4, LinkButton1.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskHistory, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewKioskHistoryReports, GlobalProperties.cProjectID, RoleAccessType.Project));
        }

		// The base call comes last so every enabled flag and style is in place before rendering
		// starts.
		base.OnPreRender(e);
	}
 
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Throws if the master page has no control with this ID or it is not a Panel.
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_kioskmgmt";

        //load the specified kiosk ID and project ID from querystring if specified.
        if (Request.QueryString["selected_kiosk_id"] != null && Utils.IsNumeric( Request.QueryString["selected_kiosk_id"] ))
        {
            // Only a numeric kiosk ID is accepted. The project is then looked up from that kiosk,
            // so both shared globals change together. A missing or non-numeric value leaves the
            // previous selection in place.
            GlobalProperties.cSelectedKioskID = Convert.ToInt32(Request.QueryString["selected_kiosk_id"]);
            GlobalProperties.cProjectID = Convert.ToInt32(serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(GlobalProperties.cSelectedKioskID));
        }

        lbl_title.Text  = "Kiosk Management";
  
        // Restores the saved tab. For example, with three views, cTabIndex 2 opens the history
        // view, while cTabIndex 5, or any request carrying resettab, falls back to view 0. Tab
        // click handlers run after Page_Load, so a click still overrides this.
        if (GlobalProperties.cTabIndex < MV_KioskMgmt.Views.Count && !ResetTab)
            MV_KioskMgmt.ActiveViewIndex = GlobalProperties.cTabIndex;
        else
            MV_KioskMgmt.ActiveViewIndex = 0;
        // Header, status and connect button are filled only on the first request; postbacks rely
        // on the controls keeping these values.
        if (!Page.IsPostBack)
        {
            //Get details on specific kiosk we are managing.
            lbl_titledetail.Text = GlobalProperties.GetKioskHeaderString();

            //Display the current Kiosk status.
            FailStatusType currentKioskStatus = serverlib.Kiosks.UtilityFunctions.GetCurrentKioskStatus(GlobalProperties.cSelectedKioskID);

            // A status outside these three cases leaves the image and text as they are.
            switch (currentKioskStatus)
            {
                case FailStatusType.StatusKioskNormal:
                    this.ImgKioskStatusBar.ImageUrl = "~/images/status_normal_g.gif";
                    this.ImgKioskStatusBar.AlternateText = "Normal Status Indicator";
                    this.ImgKioskStatusBar.ToolTip = this.ImgKioskStatusBar.AlternateText;
                    this.lbl_StatusText.Text = "Current Status: OK";
                    break;
                case FailStatusType.StatusKioskWarning:
                    this.ImgKioskStatusBar.ImageUrl = "~/images/status_warning_g.gif";
                    this.ImgKioskStatusBar.AlternateText = "Warning Status Indicator";
                    this.ImgKioskStatusBar.ToolTip = this.ImgKioskStatusBar.AlternateText;
                    this.lbl_StatusText.Text = "Current Status: Warn";
                    break;
                case FailStatusType.StatusKioskError:
                    this.ImgKioskStatusBar.ImageUrl = "~/images/status_error_g.gif";
                    this.ImgKioskStatusBar.AlternateText = "Error Status Indicator";
                    this.ImgKioskStatusBar.ToolTip = this.ImgKioskStatusBar.AlternateText;
                    this.lbl_StatusText.Text = "Current Status: Error";
                    break;
            }

            //set remote connect button
            String RemoteConnectURL;
            RemoteConnectURL = KioskSettings.GetRemoteConnectString(GlobalProperties.cSelectedKioskID);
            if (!String.IsNullOrEmpty(RemoteConnectURL))
            {
                // Single quotes are escaped because the URL is placed inside a JavaScript
                // single-quoted string; for example, a'b becomes a\'b.
                LB_connect.OnClientClick = "window.open('" + RemoteConnectURL.Replace("'", "\\'") + "');";
                LB_connect.CssClass = "KioskConnectButton";
                LB_connect.Enabled = true;
            }
            else
            {
                // Clearing the client script means the disabled button opens no window even if it
                // is clicked.
                LB_connect.OnClientClick = String.Empty;
                LB_connect.CssClass = "KioskConnectButtonDisabled";
                LB_connect.Enabled = false;
            }
        }
    }


    protected void lbl_returntoprojectmenu_Click(object sender, EventArgs e)
    {
        // Adds the resettab flag to the query string on the way to the project page.
        Response.Redirect("projectmgmt.aspx?resettab=true");
    }


    /// <summary>
    /// The indices assume the view order reports (0), utilities (1), history (2), matching the
    /// else-branch default of 0 in Page_Load.
    /// </summary>
    protected void lb_utilities_Click(object sender, EventArgs e)
    {
        MV_KioskMgmt.ActiveViewIndex = 1;

    }
    protected void lb_reports_Click(object sender, EventArgs e)
    {
        MV_KioskMgmt.ActiveViewIndex = 0;
        
    }
    protected void lb_history_Click(object sender, EventArgs e)
    {
        MV_KioskMgmt.ActiveViewIndex = 2;

    }
    /// <summary>
    /// Marks the reports tab as selected after clearing the others, then rebinds the add-on reports
    /// repeater so it reflects the current kiosk.
    /// </summary>
    protected void View_Reports_Activate(object sender, EventArgs e)
    {
        resettabs();

        this.lb_reports.CssClass = "tab_reports_on";

        this.rptAddonReports.DataBind();
    }
    /// <summary>
    /// The same pattern as the reports view, for the utilities tab and its add-on repeater.
    /// </summary>
    protected void View_Utilities_Activate(object sender, EventArgs e)
    {
        resettabs();
        
        lb_utilities.CssClass = "tab_utilities_on";

        this.rptAddonUtils.DataBind();
    }
    /// <summary>
    /// The same pattern again, for the history tab and its add-on repeater.
    /// </summary>
    protected void View_History_Activate(object sender, EventArgs e)
    {
        resettabs();

        lb_history.CssClass = "tab_history_on";

        this.rptAddonHist.DataBind();
    }
    
    /// <summary>
    /// Saves the new index into the shared global that Page_Load reads, so the next request reopens
    /// this tab unless resettab is given.
    /// </summary>
    protected void MV_KioskMgmt_ActiveViewChanged(object sender, EventArgs e)
    {
        GlobalProperties.cTabIndex = MV_KioskMgmt.ActiveViewIndex;
        
    }
    /// <summary>
    /// Leaves this page for the status history page, which is expected to use the same shared kiosk
    /// selection.
    /// </summary>
    protected void ImgKioskStatusBar_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect("~/kiosk_status_hist.aspx");
    }
}
