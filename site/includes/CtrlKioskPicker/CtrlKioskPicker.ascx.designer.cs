// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class includes_CtrlKioskPicker_CtrlKioskPicker
{
    protected global::System.Web.UI.WebControls.Button btnPostBack;
    protected global::Addons_DeviceManager_kbutton btnShowDialog;
    protected global::System.Web.UI.WebControls.CheckBoxList cblList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDialogWrapper;
}
