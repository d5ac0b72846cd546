using System.Web;

public partial class kiosk_status_hist : System.Web.UI.Page
{
        protected System.Web.UI.WebControls.Label lbl_title;
        protected System.Web.UI.WebControls.HyperLink rssLink;
        protected ctrl_headertextpanel htp;
        protected System.Web.UI.WebControls.LinkButton btnReturnToKioskMenu;
        protected System.Web.UI.WebControls.GridView HistoryGrid;
        protected CtrlStatusResetSelector csrsResetKiosks;

        /// <summary>
        /// Typed access to the profile of the current request.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// Typed access to the application instance of the current request.
        /// </summary>
        protected ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
}
