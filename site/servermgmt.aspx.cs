/*
 * Runs a server administration page with two tabs held in the MV_Main MultiView. The last tab
 * shown is stored in the shared GlobalProperties.cTabIndex and restored on each load, unless the
 * query string carries resettabServer. Activating a view restyles the tab headers and rebinds that
 * view's addon repeater. Before rendering, the link buttons of the active view are enabled or
 * disabled according to the current user token's server-level permissions.
 */
using System;
using serverlib;
using Users = serverlib.Users;
using System.Web.UI.WebControls;

public class ServerMgmt : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	protected HyperLink rssLink;
	protected LinkButton tabServerManagement;
	protected LinkButton tabServerReports;
	protected LinkButton LB_SystemConfiguration;
	protected Repeater rptAddonMgmt;
	protected View Vw_ServerManagement;
	protected LinkButton LB_ServerEventLog;
	protected LinkButton LB_DatabaseInformation_perKiosk;
	protected LinkButton LB_DatabaseInformation;
	protected LinkButton LB_KioskDuplicates;
	protected Repeater rptAddonReport;
	protected View Vw_Reports;
	protected MultiView MV_Main;

	protected System.Web.Profile.DefaultProfile Profile
	{
		get{ return (System.Web.Profile.DefaultProfile)Context.Profile; }
	}

	protected ASP.global_asax ApplicationInstance
	{
		get{ return (ASP.global_asax)Context.ApplicationInstance; }
	}

	/// <summary>
	/// Reads the query string only when ViewState holds no bool yet, then keeps that answer so
	/// later postbacks still reset to the first tab.
	/// </summary>
	private bool ResetTab {
		get {
			if(ViewState["ResetTabServer"] == null || ViewState["ResetTabServer"].GetType() != typeof(bool) ) {
				ViewState["ResetTabServer"] = (Request.QueryString["resettabServer"] != null);
			}
			return (bool) ViewState["ResetTabServer"];
		}
	}

    protected override void OnPreRender(EventArgs e)
    {
        // Runs in PreRender, after click handlers may have switched views, so it updates only the
        // buttons of the view that will actually be rendered.
        if (MV_Main.GetActiveView() == Vw_ServerManagement)
        {
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SystemConfiguration, GlobalProperties.cUsertoken.DoesTokenAllow(Users.Roles.RolePerms.EditGlobalSysConfig, 0, Users.Roles.RoleAccessType.Server));
        }
        else if (MV_Main.GetActiveView() == Vw_Reports)
        {
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_ServerEventLog, GlobalProperties.cUsertoken.DoesTokenAllow(Users.Roles.RolePerms.ViewServerEvents, 0, Users.Roles.RoleAccessType.Server));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_DatabaseInformation, GlobalProperties.cUsertoken.DoesTokenAllow(Users.Roles.RolePerms.ViewServerEvents, 0, Users.Roles.RoleAccessType.Server));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_DatabaseInformation_perKiosk, GlobalProperties.cUsertoken.DoesTokenAllow(Users.Roles.RolePerms.ViewServerEvents, 0, Users.Roles.RoleAccessType.Server));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskDuplicates, GlobalProperties.cUsertoken.DoesTokenAllow(Users.Roles.RolePerms.ViewServerEvents, 0, Users.Roles.RoleAccessType.Server));
        }

        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
		// Falls back to view 0 when a reset was requested or the stored index is out of range;
		// with two views, a stored 2 gives 0.
		if(GlobalProperties.cTabIndex < MV_Main.Views.Count && !ResetTab)
			MV_Main.ActiveViewIndex = GlobalProperties.cTabIndex;
		else
			MV_Main.ActiveViewIndex = 0;


		// The master page must contain a Panel with ID rightheader, because the result is used
		// without a null check.
		Panel rightHdr = (Panel)Master.FindControl("rightheader");
		rightHdr.CssClass = "rightheader_ServerMgmt";
    }

    /// <summary>
    /// Sets both tabs to their off style, so each Activate handler only has to mark its own tab as
    /// on.
    /// </summary>
    protected void resettabs()
    {
        tabServerManagement.CssClass = "tab_Server";
        tabServerReports.CssClass = "tab_reports";
    }

    protected void tabServerManagement_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 0;
    }

    protected void tabServerReports_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 1;
    }

    protected void MV_Main_ActiveViewChanged(object sender, EventArgs e)
    {
        // Saves the new index so the next Page_Load can reopen the same tab.
        GlobalProperties.cTabIndex = MV_Main.ActiveViewIndex;
    }

    protected void Vw_ServerManagement_Activate(object sender, EventArgs e)
    {
        resettabs();
        tabServerManagement.CssClass = "tab_Server_on";
        rptAddonMgmt.DataBind();
    }

    protected void Vw_Reports_Activate(object sender, EventArgs e)
    {
        resettabs();
        tabServerReports.CssClass = "tab_reports_on";
        rptAddonReport.DataBind();
    }
}
