// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class ActiveKioskReport
{
    protected global::System.Web.UI.WebControls.Label lblTotal;
    protected global::System.Web.UI.WebControls.Label lblUser;
    protected global::System.Web.UI.WebControls.Label lblday;
    protected global::System.Web.UI.WebControls.Label lblweek;
    protected global::System.Web.UI.WebControls.Label lblmonth;
    protected global::System.Web.UI.WebControls.Label lblsixmonths;
    protected global::System.Web.UI.WebControls.Label lblyear;
    protected global::System.Web.UI.WebControls.Label lbltime;
    protected global::System.Web.UI.WebControls.Label lblcmp;
}
