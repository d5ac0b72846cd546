// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class MTBFComponentStatusReport
{
    protected ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.Label lblCurrent;
    protected global::System.Web.UI.WebControls.GridView gvCurrent;
    protected global::System.Web.UI.WebControls.Label lblHistorical;
    protected global::System.Web.UI.WebControls.GridView gvHistorical;
}
