// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class groupview
{
    protected global::ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.Repeater rptrGroupTrail;
    protected global::System.Web.UI.WebControls.Button btnUpOneLevel;
    protected global::System.Web.UI.WebControls.LinkButton tab_GrpItems;
    protected global::System.Web.UI.WebControls.LinkButton tab_Grpmgmt;
    protected global::System.Web.UI.WebControls.LinkButton tab_reports;
    protected global::System.Web.UI.WebControls.MultiView MV_Main;
    protected global::System.Web.UI.WebControls.View Vw_GroupItems;
    protected global::System.Web.UI.WebControls.View Vw_GroupManagement;
    protected global::System.Web.UI.WebControls.View Vw_Reports;
    protected global::System.Web.UI.WebControls.DataList dlGrpItems;
    protected global::CtrlStatusResetSelector csrsResetKiosks;
    protected global::System.Web.UI.WebControls.LinkButton LB_GroupSettings;
    protected global::System.Web.UI.WebControls.LinkButton LB_GroupItems;
    protected global::System.Web.UI.WebControls.LinkButton LB_ContentManagement;
    protected global::System.Web.UI.WebControls.LinkButton btnContentAudit;
    protected global::System.Web.UI.WebControls.LinkButton LB_SysCmdMgmt;
    protected global::System.Web.UI.WebControls.LinkButton LB_SrvrCmdMgmt;
    protected global::System.Web.UI.WebControls.LinkButton LB_GroupNotifications;
    protected global::System.Web.UI.WebControls.LinkButton LB_GroupFailureMgr;
    protected global::System.Web.UI.WebControls.LinkButton LB_QuietHours;
    protected global::System.Web.UI.WebControls.LinkButton LB_MTBFGroupComponents;
    protected global::System.Web.UI.WebControls.Repeater rptAddonMgmt;
    protected global::System.Web.UI.WebControls.LinkButton LB_OverviewReport;
    protected global::System.Web.UI.WebControls.LinkButton LB_TraversalReport;
    protected global::System.Web.UI.WebControls.LinkButton LB_SessionStats;
    protected global::System.Web.UI.WebControls.LinkButton LB_SessionStats_Charts;
    protected global::System.Web.UI.WebControls.LinkButton LB_PageStats;
    protected global::System.Web.UI.WebControls.LinkButton LB_PageStats_Charts;
    protected global::System.Web.UI.WebControls.LinkButton LB_PrintStats_Charts;
    protected global::System.Web.UI.WebControls.LinkButton LB_SessionPageList;
    protected global::System.Web.UI.WebControls.LinkButton LB_KioskUsageOverviewReport;
    protected global::System.Web.UI.WebControls.LinkButton LB_KioskUsageChart;
    protected global::System.Web.UI.WebControls.LinkButton LB_KioskMonthlyComparisonReport;
    protected global::System.Web.UI.WebControls.LinkButton LB_DatabaseInformationReport;
    protected global::System.Web.UI.WebControls.LinkButton LB_AppLogReport;
    protected global::System.Web.UI.WebControls.LinkButton LB_Uptime_Chart;
    protected global::System.Web.UI.WebControls.LinkButton LB_MTBF_Status;
    protected global::System.Web.UI.WebControls.LinkButton LB_MTBF_Devices;
    protected global::System.Web.UI.WebControls.Repeater rptAddonReport;
}
