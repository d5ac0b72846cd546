// Controls declared in the page's markup (site/Addons/MediaManagement/) that its code-behind uses.
public partial class Addons_MediaManagement_AdCreate
{
    protected global::System.Web.UI.WebControls.Label lblHeaderDetail;
    protected global::Addons_DeviceManager_tabcontrol ktabReturnToMediaMgmt;
    protected global::System.Web.UI.WebControls.MultiView MV_MAIN;
    protected global::System.Web.UI.WebControls.Panel pnlTree;
    protected global::Infragistics.WebUI.UltraWebNavigator.UltraWebTree uwtDirectories;
    protected global::System.Web.UI.WebControls.Panel pnlCopyGrid;
    protected global::System.Web.UI.WebControls.GridView gvCopy;
    protected global::System.Web.UI.WebControls.Panel pnlAdData;
    protected global::System.Web.UI.WebControls.TextBox txtCopyId;
    protected global::System.Web.UI.WebControls.TextBox txtFilePath;
    protected global::System.Web.UI.WebControls.DropDownList ddlOwner;
    protected global::System.Web.UI.WebControls.TextBox txtDescription;
    protected global::System.Web.UI.WebControls.TextBox txtDuration;
    protected global::System.Web.UI.WebControls.CheckBox chkFullScreenOverride;
    protected global::System.Web.UI.WebControls.CheckBox chkLoggingEnabled;
    protected global::System.Web.UI.WebControls.TextBox txtLogText;
    protected global::Addons_DeviceManager_kbutton kbtnCancel;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanKbtnDeletePanel;
    protected global::Addons_DeviceManager_kbutton kbtnDelete;
    protected global::System.Web.UI.WebControls.Label lblErrorMsg;
    protected global::System.Web.UI.WebControls.Label lblAdEditId;
    protected global::System.Web.UI.WebControls.TextBox txtAdEditFilePath;
    protected global::System.Web.UI.WebControls.TextBox txtAdEditDescription;
    protected global::System.Web.UI.WebControls.TextBox txtAdEditDuration;
    protected global::System.Web.UI.WebControls.CheckBox chkAdEditFullScreenOverride;
    protected global::System.Web.UI.WebControls.CheckBox chkAdEditLoggingEnabled;
    protected global::System.Web.UI.WebControls.TextBox txtAdEditLogText;
    protected global::System.Web.UI.WebControls.Label lblErrorMsgEditAd;
}
