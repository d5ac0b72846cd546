// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class kiosk_settings
{
    protected global::System.Web.UI.WebControls.Label lbl_title;
    protected global::ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.LinkButton lb_settings;
    protected global::System.Web.UI.WebControls.LinkButton lb_properties;
    protected global::System.Web.UI.WebControls.LinkButton lb_contentRev;
    protected global::System.Web.UI.WebControls.MultiView MV_KioskSettings;
    protected global::System.Web.UI.WebControls.TextBox txtKioskName;
    protected global::System.Web.UI.WebControls.TextBox txtUnitName;
    protected global::System.Web.UI.WebControls.TextBox txtDesc;
    protected global::System.Web.UI.WebControls.TextBox txtPhoneNum;
    protected global::System.Web.UI.WebControls.TextBox txtIPAddr;
    protected global::includes_CtrlDatePicker dpInstallDate;
    protected global::System.Web.UI.WebControls.Label lblLastUpdateVal;
    protected global::System.Web.UI.WebControls.CheckBox chkActive;
    protected global::System.Web.UI.WebControls.CheckBoxList cblServerAccess;
    protected global::Infragistics.WebUI.WebDataInput.WebNumericEdit numSvrCmdInt;
    protected global::System.Web.UI.WebControls.GridView gvCKP;
    protected global::System.Web.UI.WebControls.Button btnNewCustomProperty;
    protected global::System.Web.UI.WebControls.Panel pnlAddCustomProperty;
    protected global::System.Web.UI.WebControls.DropDownList ddlPropName;
    protected global::System.Web.UI.WebControls.Label lblNewPropName;
    protected global::System.Web.UI.WebControls.TextBox txtNewPropName;
    protected global::System.Web.UI.WebControls.TextBox txtPropVal;
    protected global::System.Web.UI.WebControls.DropDownList ddlCurKioskRev;
    protected global::System.Web.UI.WebControls.DropDownList ddlDlKioskRev;
    protected global::System.Web.UI.WebControls.DropDownList ddlCurProjRev;
    protected global::System.Web.UI.WebControls.DropDownList ddlDlProjRev;
    protected global::System.Web.UI.WebControls.DropDownList ddlCurSiteRev;
    protected global::System.Web.UI.WebControls.DropDownList ddlDlSiteRev;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.WebControls.Button btnDelKiosk;
}
