// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class ctrl_headertextpanel
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl text;
}
