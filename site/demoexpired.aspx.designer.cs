// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class demoexpired
{
    protected global::Infragistics.WebUI.WebDataInput.WebNumericEdit numSiteLicCount;
    protected global::System.Web.UI.WebControls.TextBox txtCompanyName;
    protected global::System.Web.UI.WebControls.TextBox txtLicCode;
}
