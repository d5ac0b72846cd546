// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class overviewreport
{
    protected global::ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntositemenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntogrpmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntoprojmenu;
    protected global::System.Web.UI.WebControls.Label lblNoKiosks;
    protected global::System.Web.UI.WebControls.GridView gvOverView;
}
