// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class lost_passwd
{
    protected global::System.Web.UI.WebControls.Label lblLogonMessage;
    protected global::System.Web.UI.WebControls.TextBox txtUsername;
}
