public partial class sessionstats_charts
{
    protected global::System.Web.UI.WebControls.Label lbl_title;
    protected global::ctrl_headertextpanel htp1;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntokioskmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntoprojmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntogrpmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntositemenu;
    protected global::System.Web.UI.WebControls.Image imgUpdateProgress;
    protected global::System.Web.UI.WebControls.Panel pnlUpdateProgress;
    protected global::System.Web.UI.WebControls.RadioButtonList rblReportType;
    protected global::System.Web.UI.WebControls.Label lblStartDate;
    protected global::includes_CtrlDatePicker dpStartDate;
    protected global::System.Web.UI.WebControls.Label lblEndDate;
    protected global::includes_CtrlDatePicker dpEndDate;
    protected global::System.Web.UI.WebControls.Label LabelTSType;
    protected global::System.Web.UI.WebControls.DropDownList ddlTimestampType;
    protected global::System.Web.UI.WebControls.Label lblStartDate2;
    protected global::includes_CtrlDatePicker dpStartDate2;
    protected global::System.Web.UI.WebControls.Label lblEndDate2;
    protected global::includes_CtrlDatePicker dpEndDate2;
    protected global::System.Web.UI.WebControls.Panel pnlCompareDates;
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart ucDayChart;
    protected global::System.Web.UI.UpdatePanel upMainAjaxPnl;
}
