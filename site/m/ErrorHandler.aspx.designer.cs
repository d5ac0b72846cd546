public partial class m_ErrorHandler {
    
    /// <summary>
    /// form1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return (global::System.Web.Profile.DefaultProfile)(base.Context.Profile);
        }
    }
    
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return (global::ASP.global_asax)(base.Context.ApplicationInstance);
        }
    }
}
