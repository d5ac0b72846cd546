// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class fileauditconfig
{
    protected global::ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntokioskmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntoprojmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntositemenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntogrpmenu;
    protected global::System.Web.UI.WebControls.MultiView mvMain;
    protected global::System.Web.UI.WebControls.View vwFileList;
    protected global::System.Web.UI.WebControls.View vwAddFileTree;
    protected global::System.Web.UI.WebControls.View vwAddEditFile;
    protected global::System.Web.UI.WebControls.GridView gvFileList;
    protected global::System.Web.UI.WebControls.Label lblNoData;
    protected global::Infragistics.WebUI.UltraWebNavigator.UltraWebTree uwtFileTree;
    protected global::System.Web.UI.WebControls.HiddenField hfFEFileIndex;
    protected global::System.Web.UI.WebControls.Label lblFEHeading;
    protected global::System.Web.UI.WebControls.TextBox txtFEChecksum;
    protected global::System.Web.UI.WebControls.TextBox txtFEFileDir;
    protected global::System.Web.UI.WebControls.TextBox txtFEFileName;
    protected global::Infragistics.WebUI.WebDataInput.WebNumericEdit numFESize;
}
