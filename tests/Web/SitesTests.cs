using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Web
{
    /// <summary>The site menu (sitemgmt.aspx) and the site and project pages reached from it, over HTTP.</summary>
    [Collection("web console")]
    public class SitesTests
    {
        private readonly ConsoleSite _site;

        public SitesTests(ConsoleSite site) { _site = site; }

        /// <summary>Signs in as admin and opens the site menu through the left navigation of the landing page.</summary>
        Browser SiteMenu()
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            Assert.Equal("/main.aspx", b.Page);
            Match nav = Regex.Match(b.Html, "<a[^>]*id=\"[^\"]*lnk_sites\"[^>]*href=\"([^\"]+)\"");
            Assert.True(nav.Success, "No Site Management link in the left navigation");
            Assert.Equal(HttpStatusCode.OK, b.Open(WebUtility.HtmlDecode(nav.Groups[1].Value)));
            Assert.Equal("/sitemgmt.aspx", b.Page);
            return b;
        }

        [Fact]
        public void TheSiteMenuShowsTheProjectsToolsAndReportsTabsAndItsLinksLeadToTheirPages()
        {
            var b = SiteMenu();
            Assert.Contains("Default Site", b.Html);
            Assert.Contains(">Unassigned</a>", b.Html);

            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("tabSiteTools"));
            Assert.Contains("class=\"tab_SiteMgmt_on\"", b.Html);
            foreach (string link in new[] { "LB_SiteSettings", "LB_AddProject", "LB_ContentManagement", "LB_SysCmdMgmt", "LB_SiteNotifications", "LB_MultiDeleteKiosks" })
                Assert.Matches("<a[^>]*id=\"[^\"]*" + link + "\"[^>]*class=\"m_item\"[^>]*href=", b.Html);

            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("tabSiteReports"));
            Assert.Contains("class=\"tab_reports_on\"", b.Html);
            Assert.Matches("<a[^>]*id=\"[^\"]*LB_OverviewReport\"[^>]*href=", b.Html);
            Assert.Equal(HttpStatusCode.OK, b.Click("LB_OverviewReport"));
            Assert.Equal("/overviewreport.aspx", b.Page);
        }
    }

    static class LinkButtonClick
    {
        /// <summary>
        /// Clicks a link button whose PostBackUrl sends the form to another page, as the browser's
        /// WebForm_DoPostback script does: the page's hidden fields and the button as event target,
        /// posted to the target page.
        /// </summary>
        public static HttpStatusCode Click(this Browser b, string id)
        {
            Match link = Regex.Match(b.Html, "<a[^>]*id=\"[^\"]*" + id + "\"[^>]*href=\"javascript:WebForm_DoPostback\\(&quot;([^&]+)&quot;,&quot;&quot;,&quot;([^&]*(?:&amp;[^&]*)*)&quot;");
            Assert.True(link.Success, "No cross-page link button " + id);
            var form = new StringBuilder("__EVENTTARGET=" + WebUtility.UrlEncode(link.Groups[1].Value) + "&__EVENTARGUMENT=");
            foreach (Match m in Regex.Matches(b.Html, "<input[^>]*type=\"hidden\"[^>]*name=\"(__[A-Z]+)\"[^>]*value=\"([^\"]*)\""))
                if (m.Groups[1].Value != "__EVENTTARGET" && m.Groups[1].Value != "__EVENTARGUMENT")
                    form.Append('&').Append(m.Groups[1].Value).Append('=').Append(WebUtility.UrlEncode(WebUtility.HtmlDecode(m.Groups[2].Value)));
            return b.Open(new Uri(new Uri(b.Url), WebUtility.HtmlDecode(link.Groups[2].Value)).ToString(), form.ToString());
        }
    }
}
