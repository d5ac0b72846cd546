// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class database_information
{
    protected global::ctrl_headertextpanel Ctrl_headertextpanel1;
    protected global::System.Web.UI.WebControls.Label lb_version;
    protected global::System.Web.UI.WebControls.Label lblNoSessionData;
    protected global::Addons_DeviceManager_kbutton btnGetCSV;
    protected global::System.Web.UI.WebControls.GridView gvDatabaseLogSizesMSSQL;
    protected global::System.Web.UI.WebControls.GridView gvDatabaseSizesMSSQL;
    protected global::System.Web.UI.WebControls.GridView gvDatabaseSizesMySQL;
}
