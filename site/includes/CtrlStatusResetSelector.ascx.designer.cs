// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class CtrlStatusResetSelector
{
    protected global::System.Web.UI.WebControls.Label lblStatusResetSelectorHeadText;
    protected global::System.Web.UI.WebControls.CheckBoxList cblStatusReasons;
    protected global::System.Web.UI.WebControls.LinkButton btnSelectAll;
    protected global::System.Web.UI.WebControls.LinkButton btnSelectNone;
    protected global::AjaxControlToolkit.ModalPopupExtender mpeStatusResetSelector;
}
