// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class login
{
    protected global::System.Web.UI.WebControls.Label lblLogonMessage;
    protected global::System.Web.UI.WebControls.Label lblPoolingWarn;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl logonbuttons;
    protected global::System.Web.UI.WebControls.Button lostpasswordbutton;
    protected global::AjaxControlToolkit.NoBot NoBot1;
    protected global::System.Web.UI.WebControls.Panel pnlPoolingWarn;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.TextBox txtUsername;
}
