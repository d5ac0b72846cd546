public partial class groupsettings
{
    protected global::System.Web.UI.WebControls.Label lbl_title;

    protected global::ctrl_headertextpanel htp;

    protected global::System.Web.UI.WebControls.TextBox txtGroupName;

    protected global::System.Web.UI.WebControls.DropDownList ddlDLRev;

    protected global::Addons_DeviceManager_kbutton btnSave;

    protected global::Addons_DeviceManager_kbutton btnCancel;

    protected global::Addons_DeviceManager_kbutton btnDelGrpHid;
}
