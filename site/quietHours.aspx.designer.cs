public partial class QuietHoursConfig
{
	protected ctrl_headertextpanel htp;
	protected CtrlReturnToMenu rtm;
	protected System.Web.UI.WebControls.GridView gvList;
	protected Addons_DeviceManager_kbutton btnSaveAll;
	protected Addons_DeviceManager_kbutton btnCancelAll;
	protected Addons_DeviceManager_kbutton btnAddSchedule;
	protected System.Web.UI.WebControls.View vwList;
	protected includes_CtrlScheduleConfig_CtrlScheduleConfig scSchedConf;
	protected Addons_DeviceManager_kbutton btnSaveSched;
	protected Addons_DeviceManager_kbutton btnCancelSched;
	protected Addons_DeviceManager_kbutton btnDeleteSched;
	protected System.Web.UI.WebControls.View vwSchConf;
	protected System.Web.UI.WebControls.MultiView mvMain;
}
