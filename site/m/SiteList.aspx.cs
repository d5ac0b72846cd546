/*
 * Shows the mobile site list from GlobalProperties.MobileProperties.cSiteList as an icon list on
 * first load. When the list has a single row, the page instead redirects to SiteView.aspx for that
 * site and passes along any clearhistory flag from its own query string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class m_SiteList : System.Web.UI.Page
{
    protected new global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected new global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    public new m_LORNETIXMobile Master
    {
        get
        {
            return ((m_LORNETIXMobile)(base.Master));
        }
    }

    protected global::m_controls_IconList lSiteList;

    /// <summary>
    /// Gives false when the query value is missing or not a valid boolean for bool.TryParse, so
    /// "yes" gives false while "True" gives true.
    /// </summary>
    private bool ClearHistory
    {
        get
        {
            bool iClearHistory;
            string clearhistory = Request.QueryString["clearhistory"];
            if (bool.TryParse(clearhistory, out iClearHistory))
                return iClearHistory;
            return false;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip both the binding and the redirect.
        if (!IsPostBack)
        {
            Master.TopBannerTitle = "Site List";

            var dtSiteList = GlobalProperties.MobileProperties.cSiteList;
            // The icon list is shown unless there is exactly one site; in that case the user
            // goes straight to the one site.
            if (dtSiteList.Rows.Count != 1)
            {
                lSiteList.DataSource = dtSiteList;
                lSiteList.DataBind();
            }
            else
            {
                string redirectUrl = "~/m/SiteView.aspx?sid={0}{1}";
                // With site_id 42 and clearhistory=true this gives
                // "~/m/SiteView.aspx?sid=42&clearhistory=true".
                redirectUrl = string.Format(redirectUrl, dtSiteList.Rows[0]["site_id"],
                    ClearHistory ? "&clearhistory=true" : string.Empty);
                // Passing true ends the response here.
                Response.Redirect(redirectUrl, true);
            }
        }
    }
}
