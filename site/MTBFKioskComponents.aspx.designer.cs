// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class MTBFKioskComponents
{
    protected ctrl_headertextpanel htpHeaderText;
    protected global::System.Web.UI.WebControls.Label lbl_titledetail;
    protected global::System.Web.UI.WebControls.Label MacroMessage;
    protected global::System.Web.UI.WebControls.MultiView mvMain;
    protected global::System.Web.UI.WebControls.View vwCompList;
    protected global::System.Web.UI.WebControls.GridView gvMTBFCompList;
    protected global::System.Web.UI.WebControls.Button btnReplaceComp;
    protected global::System.Web.UI.WebControls.CheckBox chkNewOnly;
    protected global::System.Web.UI.WebControls.Button btnApplyMacro;
    protected global::System.Web.UI.WebControls.View vwAddKioskComp;
    protected global::System.Web.UI.WebControls.DropDownList ddlMTBF;
    protected global::System.Web.UI.WebControls.Label lblNoMTBFTypes;
    protected global::System.Web.UI.WebControls.TextBox txtDesc;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trSerial;
    protected global::System.Web.UI.WebControls.TextBox txtSerial;
    protected global::System.Web.UI.WebControls.CheckBox chkClientManaged;
    protected global::System.Web.UI.WebControls.TextBox txtWarnTime;
    protected global::System.Web.UI.WebControls.DropDownList ddlWarnIncr;
    protected global::System.Web.UI.WebControls.TextBox txtErrorTime;
    protected global::System.Web.UI.WebControls.DropDownList ddlErrIncr;
    protected global::System.Web.UI.WebControls.Button btnSaveAddComps;
    protected global::System.Web.UI.WebControls.View vwEditKioskComp;
    protected global::System.Web.UI.WebControls.HiddenField hfID;
    protected global::System.Web.UI.WebControls.Label lblECompName;
    protected global::System.Web.UI.WebControls.TextBox txtECompDesc;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trESerial;
    protected global::System.Web.UI.WebControls.TextBox txtESerial;
    protected global::System.Web.UI.WebControls.CheckBox chkEClientManaged;
    protected global::System.Web.UI.WebControls.TextBox txtEWarnIncr;
    protected global::System.Web.UI.WebControls.DropDownList ddlEWarnIncr;
    protected global::System.Web.UI.WebControls.TextBox txtEErrIncr;
    protected global::System.Web.UI.WebControls.DropDownList ddlEErrIncr;
}
