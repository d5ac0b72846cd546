// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class KioskCreationReport
{
    protected global::ctrl_headertextpanel Ctrl_headertextpanel1;
    protected global::System.Web.UI.WebControls.DropDownList ddlSort;
    protected global::includes_CtrlDatePicker dpStartDate;
    protected global::includes_CtrlDatePicker dpEndDate;
    protected global::System.Web.UI.WebControls.Label lblNoSessionData;
    protected global::System.Web.UI.WebControls.GridView gvStats;
}
