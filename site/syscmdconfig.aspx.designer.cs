// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class syscmdconfig
{
    protected global::ctrl_headertextpanel htp;
    protected global::System.Web.UI.WebControls.Label GridLabel;
    protected global::System.Web.UI.WebControls.DropDownList ddlSiteCommands;
    protected global::System.Web.UI.WebControls.MultiView MV_Main;
    protected global::System.Web.UI.WebControls.View vwEditCommand;
    protected global::System.Web.UI.WebControls.TextBox txtCmdDesc;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvCmdDesc;
    protected global::System.Web.UI.WebControls.DropDownList ddlExecuteType;
    protected global::System.Web.UI.WebControls.DropDownList ddlCommandScope;
    protected global::System.Web.UI.WebControls.Label lblFilename;
    protected global::Krystalware.SlickUpload.Controls.SlickUpload SlickUpload1;
    protected global::System.Web.UI.WebControls.Label uploadResult;
    protected global::System.Web.UI.WebControls.GridView uploadFileList;
    protected global::System.Web.UI.WebControls.Button btnSaveCommand;
    protected global::System.Web.UI.WebControls.Button btnDelCmd;
}
