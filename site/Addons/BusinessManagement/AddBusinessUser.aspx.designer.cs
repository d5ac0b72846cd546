// Controls declared in the page's markup (site/Addons/BusinessManagement/) that its code-behind uses.
public partial class Addons_BusinessManagement_AddBusinessUser
{
    protected global::ctrl_headertextpanel Head_panel1;
    protected global::System.Web.UI.WebControls.MultiView MV_MAIN;
    protected global::System.Web.UI.WebControls.GridView gvBusUsers;
    protected global::System.Web.UI.WebControls.GridView gvUsers;
    protected global::System.Web.UI.WebControls.HiddenField hdnChangeUserRows;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanKbtnPanel;
}
