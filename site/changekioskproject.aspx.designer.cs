// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class ChangeKioskProject
{
    protected global::ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntoprojmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntokioskmenu;
    protected global::System.Web.UI.WebControls.DropDownList cmbProjects;
    protected global::System.Web.UI.WebControls.GridView gvKiosks;
    protected global::System.Web.UI.WebControls.Panel pnlRevs;
    protected global::System.Web.UI.WebControls.DropDownList cmbCurrRev;
    protected global::System.Web.UI.WebControls.DropDownList cmbDLRev;
    protected global::System.Web.UI.WebControls.Button btnMoveKiosk;
}
