// Controls declared in the page's markup (site/Addons/lwpop/) that its code-behind uses.
public partial class Addons_lwpop_ProofOfPlayRpt1
{
    protected global::ctrl_headertextpanel htpHeaderText;
    protected global::includes_CtrlDatePicker dpStartDate;
    protected global::includes_CtrlDatePicker dpEndDate;
    protected global::System.Web.UI.WebControls.DropDownList ddlBusiness;
    protected global::System.Web.UI.WebControls.GridView gvRpt1;
}
