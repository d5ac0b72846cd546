// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class kiosknotifications
{
    protected global::System.Web.UI.WebControls.Label lbl_titledetail;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntokioskmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntoprojmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntogrpmenu;
    protected global::System.Web.UI.WebControls.LinkButton lb_returntositemenu;
    protected global::System.Web.UI.WebControls.Panel pnlSelectAddr;
    protected global::System.Web.UI.WebControls.DropDownList ddlSelectAddr;
    protected global::System.Web.UI.WebControls.Panel pnlAddEdit;
    protected global::System.Web.UI.WebControls.TextBox txtEmailAddr;
    protected global::System.Web.UI.WebControls.CheckBox chkSMS;
    protected global::System.Web.UI.WebControls.CheckBox chkEventError;
    protected global::System.Web.UI.WebControls.CheckBox chkEventWarn;
    protected global::System.Web.UI.WebControls.CheckBox chkEventInfo;
    protected global::System.Web.UI.WebControls.CheckBox chkMatchString;
    protected global::System.Web.UI.WebControls.TextBox txtMatchString;
    protected global::System.Web.UI.WebControls.CheckBox chkMissedHB;
    protected global::System.Web.UI.WebControls.CheckBox chkStatusChange;
    protected global::System.Web.UI.WebControls.CheckBox chkNewKioskCreate;
    protected global::System.Web.UI.WebControls.Panel pnlRuleList;
    protected global::System.Web.UI.WebControls.Label lblCurrAddr;
    protected global::System.Web.UI.WebControls.GridView gvAlertList;
    protected global::System.Web.UI.WebControls.Label lblNoRules;
}
