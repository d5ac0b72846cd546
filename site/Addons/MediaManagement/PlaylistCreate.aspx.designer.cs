// Controls declared in the page's markup (site/Addons/MediaManagement/) that its code-behind uses.
public partial class Addons_MediaManagement_PlaylistCreate
{
    protected global::System.Web.UI.WebControls.Label lblHeaderDetail;
    protected global::Addons_DeviceManager_tabcontrol ktabReturnToMediaMgmt;
    protected global::System.Web.UI.WebControls.MultiView MV_MAIN;
    protected global::System.Web.UI.WebControls.Label lblPlaylistId;
    protected global::System.Web.UI.WebControls.TextBox txtDisplayName;
    protected global::System.Web.UI.WebControls.TextBox txtDescription;
    protected global::System.Web.UI.WebControls.RadioButtonList rbPlaylistType;
    protected global::Addons_DeviceManager_kbutton kbtnCancel;
    protected global::Addons_DeviceManager_kbutton kbtnDelete;
    protected global::System.Web.UI.WebControls.Label lblErrorMsg;
    protected global::System.Web.UI.WebControls.Panel pnlPlaylistItem;
    protected global::System.Web.UI.WebControls.GridView gvPlaylistItems;
    protected global::System.Web.UI.WebControls.GridView gvAds;
}
