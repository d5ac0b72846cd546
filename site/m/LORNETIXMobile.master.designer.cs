public partial class m_LORNETIXMobile {
    
    protected global::System.Web.UI.WebControls.Literal jsAppScript;
    
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Head;
    
    protected global::m_controls_TopBanner tbTop;
    
    protected global::System.Web.UI.WebControls.ContentPlaceHolder MainForm;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm formMain;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl eleBody;
    
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Footer;
    
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
