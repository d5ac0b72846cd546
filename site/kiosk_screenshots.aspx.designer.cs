// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class kiosk_screenshots
{
    protected global::ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.LinkButton lb_listview;
    protected global::System.Web.UI.WebControls.LinkButton lb_iconview;
    protected global::System.Web.UI.WebControls.Label lblNoData;
    protected global::System.Web.UI.WebControls.Repeater rptThumbs;
    protected global::System.Web.UI.WebControls.GridView gvThumbs;
    protected global::System.Web.UI.WebControls.Panel pnlBottomButtons;
    protected global::System.Web.UI.WebControls.CheckBox chkSelAll;
    protected global::System.Web.UI.WebControls.Button btnSelAll;
    protected global::System.Web.UI.WebControls.Button btnSelNone;
}
