// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class custompropertyreport
{
    protected global::ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntositemenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntoprojmenu;
    protected global::System.Web.UI.WebControls.CheckBoxList cblKioskProps;
    protected global::System.Web.UI.WebControls.CheckBoxList cblCustomProps;
    protected global::System.Web.UI.WebControls.Label lblNoProps;
}
