// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class DataListPager
{
    protected global::System.Web.UI.WebControls.DropDownList ddlPages;
    protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
    protected global::System.Web.UI.WebControls.Label lblPageCount;
}
