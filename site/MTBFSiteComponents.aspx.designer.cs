// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class MTBFSiteComponents
{
    protected ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.MultiView mvMain;
    protected global::System.Web.UI.WebControls.View vwCompTypeList;
    protected global::System.Web.UI.WebControls.GridView gvMTBFNameList;
    protected global::System.Web.UI.WebControls.View vwEditCompType;
    protected global::System.Web.UI.WebControls.TextBox txtCompTypeDesc;
}
