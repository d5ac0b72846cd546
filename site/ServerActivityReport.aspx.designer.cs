// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class ServerActivityReport
{
    protected global::ctrl_headertextpanel Ctrl_headertextpanel1;
    protected global::includes_CtrlDatePicker dpStartDateTimespan;
    protected global::includes_CtrlDatePicker dpEndDateTimespan;
    protected global::System.Web.UI.WebControls.Label lblNoSessionData;
    protected global::System.Web.UI.WebControls.GridView gvStats;
}
