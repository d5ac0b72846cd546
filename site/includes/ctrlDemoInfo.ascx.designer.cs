// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class CtrlDemoInfo
{
    protected global::System.Web.UI.WebControls.LinkButton btnShowDemoInfo;
    protected global::System.Web.UI.WebControls.Label lblMainText;
    protected global::AjaxControlToolkit.ModalPopupExtender mpeDemoInfo;
}
