// Controls declared in the page's markup (site/) that its code-behind uses.
public partial class kiosk_statsupload_hist
{
    protected global::ctrl_headertextpanel htp;
    protected global::includes_CtrlDatePicker dpStartDate;
    protected global::includes_CtrlDatePicker dpEndDate;
    protected global::System.Web.UI.WebControls.GridView gvStatsUploadHist;
}
