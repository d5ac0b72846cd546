// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class KioskMonthComparisonReport
{
    protected global::ctrl_headertextpanel Ctrl_headertextpanel1;
    protected global::System.Web.UI.WebControls.DropDownList ddlTimestampType;
    protected global::Infragistics.WebUI.WebDataInput.WebNumericEdit numMinPages;
    protected global::includes_CtrlDatePicker dpStartDateTimespan1;
    protected global::includes_CtrlDatePicker dpEndDateTimespan1;
    protected global::includes_CtrlDatePicker dpStartDateTimespan2;
    protected global::includes_CtrlDatePicker dpEndDateTimespan2;
    protected global::System.Web.UI.WebControls.Label lblNoSessionData;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl h4Totals;
    protected global::System.Web.UI.WebControls.GridView gvStatsTotal;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl h4Stats;
    protected global::System.Web.UI.WebControls.GridView gvStats;
}
