#pragma warning disable 1591

/// <summary>
///KioskUptimeChart 的控制項
///</summary>
public partial class KioskUptimeChart {
    
    /// <summary>
    /// htp 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::ctrl_headertextpanel htp;
    
    /// <summary>
    /// rtm 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::CtrlReturnToMenu rtm;
    
    /// <summary>
    /// dpStartDate 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::includes_CtrlDatePicker dpStartDate;
    
    /// <summary>
    /// dpEndDate 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::includes_CtrlDatePicker dpEndDate;
    
    /// <summary>
    /// kpSelectedKiosks 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::includes_CtrlKioskPicker_CtrlKioskPicker kpSelectedKiosks;
    
    /// <summary>
    /// btnRunReport 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::Addons_DeviceManager_kbutton btnRunReport;
    
    /// <summary>
    /// ddlTimeMode 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlTimeMode;
    
    /// <summary>
    /// ddlReportMode 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlReportMode;
    
    /// <summary>
    /// Chart1 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;
    
    /// <summary>
    /// rptData 控制項。
    /// 自動產生的欄位定義。
    /// 修改為宣告式欄位，請移動產生的欄位定義從
    /// 設計檔到偏離碼檔案。
    /// </summary>
    protected global::System.Web.UI.WebControls.Repeater rptData;
}

#pragma warning restore 1591
