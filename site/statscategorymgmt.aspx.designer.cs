// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class StatsCategoryMgmt
{
    protected global::ctrl_headertextpanel htpHeaderText;
    protected global::System.Web.UI.WebControls.MultiView mvMain;
    protected global::System.Web.UI.WebControls.View vwRuleList;
    protected global::System.Web.UI.WebControls.View vwEditRule;
    protected global::System.Web.UI.WebControls.View vwEditACL;
    protected global::System.Web.UI.WebControls.GridView gvRuleList;
    protected global::System.Web.UI.WebControls.Label lblFootNote;
    protected global::System.Web.UI.WebControls.TextBox txtRuleDesc;
    protected global::System.Web.UI.WebControls.TextBox txtRuleCat;
    protected global::System.Web.UI.WebControls.Button btnEditACL;
    protected global::System.Web.UI.WebControls.DropDownList ddlACLType;
    protected global::Infragistics.WebUI.UltraWebNavigator.UltraWebTree tvACLMain;
    protected global::System.Web.UI.WebControls.Button btnAddDomain;
    protected global::System.Web.UI.WebControls.Button btnAddPage;
    protected global::System.Web.UI.WebControls.Button btnEditACLEntry;
    protected global::System.Web.UI.WebControls.Button btnDeleteACLEntry;
    protected global::System.Web.UI.WebControls.Button btnACLEntryUp;
    protected global::System.Web.UI.WebControls.Button btnACLEntryDown;
    protected global::System.Web.UI.WebControls.Button btnOKDomainEdit;
    protected global::System.Web.UI.WebControls.Button btnCancelDomainEdit;
    protected global::System.Web.UI.WebControls.Button btnCancelDomainEdit_hid;
}
