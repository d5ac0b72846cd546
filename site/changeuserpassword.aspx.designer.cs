// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class changeuserpassword
{
    protected global::System.Web.UI.WebControls.Panel pnlCurrPass;
    protected global::System.Web.UI.WebControls.TextBox txtOldPass;
    protected global::System.Web.UI.WebControls.TextBox txtNewPass;
}
