#pragma warning disable 1591

/// <summary>
///kiosk_heartbeat class.
///</summary>
/// <remarks>
///Auto-generated class.
///</remarks>
public partial class kiosk_heartbeat : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    ///lbl_title control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.Label lbl_title;
    
    /// <summary>
    ///rssLink control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.HyperLink rssLink;
    
    /// <summary>
    ///lbl_titledetail control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.Label lbl_titledetail;
    
    /// <summary>
    ///btnReturnToKioskMenu control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.LinkButton btnReturnToKioskMenu;
    
    /// <summary>
    ///lblStartDate control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.Label lblStartDate;
    
    /// <summary>
    ///dpStartDate control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::includes_CtrlDatePicker dpStartDate;
    
    /// <summary>
    ///lblEndDate control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.Label lblEndDate;
    
    /// <summary>
    ///dpEndDate control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::includes_CtrlDatePicker dpEndDate;
    
    /// <summary>
    ///btnViewHBs control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::Addons_DeviceManager_kbutton btnViewHBs;
    
    /// <summary>
    ///LabelTSType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.Label LabelTSType;
    
    /// <summary>
    ///ddlTimestampType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList ddlTimestampType;
    
    /// <summary>
    ///pnlLogDateType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.Panel pnlLogDateType;
    
    /// <summary>
    ///gvHBs control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.GridView gvHBs;
    
    /// <summary>
    ///lblNoHBs control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.Label lblNoHBs;
    
    /// <summary>
    ///Profile property.
    ///</summary>
    /// <remarks>
    ///Auto-generated property.
    ///</remarks>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        // Casts the context profile to the default profile type; the getter does no null check, so
        // it relies on a profile being present for the request.
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    ///ApplicationInstance property.
    ///</summary>
    /// <remarks>
    ///Auto-generated property.
    ///</remarks>
    protected new global::ASP.global_asax ApplicationInstance {
        // Exposes the application instance as the site's global application class, so page code
        // can use its members without casting; the getter does no type check.
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}

#pragma warning restore 1591
