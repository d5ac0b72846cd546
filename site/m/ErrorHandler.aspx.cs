public partial class m_ErrorHandler : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

    /// <summary>
    /// Runs on each request for this page before rendering; the body is empty.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
    }
}
