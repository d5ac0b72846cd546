// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class custompropertyreport_det
{
    protected global::System.Web.UI.WebControls.GridView gvKioskProps;
}
