// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class kiosk_heartbeat_det_chart
{
    protected global::ctrl_headertextpanel htp1;
    protected global::System.Web.UI.WebControls.DropDownList ddlReportMode;
    protected global::System.Web.UI.WebControls.DropDownList ddlTimestampType;
    protected global::includes_CtrlDatePicker dpStartDate;
    protected global::includes_CtrlDatePicker dpEndDate;
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart ucMainChart;
}
