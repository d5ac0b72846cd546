// Controls declared in the page's markup (site/Addons/LWContentDistributionAddon/) that its code-behind uses.
public partial class Addons_LWContentDistributionAddon_GroupManage
{
    protected global::System.Web.UI.WebControls.Panel pnlTabs;
    protected global::System.Web.UI.WebControls.MultiView mvMain;
    protected global::System.Web.UI.WebControls.View vwCreateGroup;
    protected global::System.Web.UI.WebControls.TextBox txtNewGroupName;
    protected global::System.Web.UI.WebControls.View vwGroupProps;
    protected global::System.Web.UI.WebControls.TextBox txtGroupName;
    protected global::System.Web.UI.WebControls.View vwGroupProjects;
    protected global::System.Web.UI.WebControls.GridView gvProjects;
    protected global::System.Web.UI.WebControls.View vwGroupKiosks;
    protected global::System.Web.UI.WebControls.GridView gvKiosks;
    protected global::System.Web.UI.WebControls.View vwGroupCatalogs;
    protected global::System.Web.UI.WebControls.GridView gvAssCatalogs;
    protected global::System.Web.UI.WebControls.View vwAddProject;
    protected global::System.Web.UI.WebControls.TreeView tvProjPicker;
    protected global::System.Web.UI.WebControls.View vwAddKiosk;
    protected global::System.Web.UI.WebControls.TreeView tvKioskPicker;
    protected global::System.Web.UI.WebControls.View vwAddCatalog;
    protected global::System.Web.UI.WebControls.DropDownList ddlCatTypeList;
    protected global::System.Web.UI.WebControls.Panel pnlCatList;
    protected global::System.Web.UI.WebControls.DropDownList ddlCatList;
}
