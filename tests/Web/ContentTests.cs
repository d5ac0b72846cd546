using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// Content management, the content audit list and the statistics categories over HTTP, as admin,
    /// from the site menu's tools tab, with kiosks and statistics the kiosk example sent. Packages,
    /// audit entries and rules get unique names and are deleted through the pages afterwards.
    /// </summary>
    [Collection("web console")]
    public class ContentTests
    {
        private readonly ConsoleSite _site;

        public ContentTests(ConsoleSite site) { _site = site; }

        static readonly Dictionary<string, string> None = new Dictionary<string, string>();

        /// <summary>Signs in as admin and follows the given link of the site menu's tools tab.</summary>
        Browser SiteTool(string link, string page) => ReportsTests.OpenFromSiteMenu(_site, link, page, "tabSiteTools");

        /// <summary>
        /// Makes a content package of the site on content management (a new release with the given
        /// files added by hand, saved) and returns its release id.
        /// </summary>
        static int NewPackage(Browser b, string name, params string[] clientDirAndFile)
        {
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlSelRev"), "-666" } }, b.NameOf("btnSelRev"));
            b.Post(new Dictionary<string, string> { { b.NameOf("txtRevNum"), name } }, b.NameOf("btnSaveRev1"));
            int rev = int.Parse(b.SelectedOption("ddlSelRev"));
            b.Post(None, eventTarget: b.NameOf("lb_files"));
            for (int i = 0; i < clientDirAndFile.Length; i += 2)
            {
                b.Post(None, b.NameOf("btnManAddFile"));
                b.Post(new Dictionary<string, string> { { b.NameOf("txtFEFileName"), clientDirAndFile[i + 1] }, { b.NameOf("txtFEServerPath"), "/content/" + name + "/" },
                    { b.NameOf("txtFEClientPath"), clientDirAndFile[i] }, { b.NameOf("txtFECheckSum"), "0123456789abcdef0123456789abcdef" }, { b.NameOf("numFEFileSize"), "2048" } }, b.NameOf("btnSaveFile"));
            }
            b.Post(None, b.NameOf("btnSaveRev2"));
            Assert.Equal(name, b.OptionText("ddlSelRev", rev.ToString()).TrimEnd('*'));
            return rev;
        }

        /// <summary>Deletes the package on content management, as its Delete Release button does.</summary>
        void DeletePackage(int rev)
        {
            var b = SiteTool("LB_ContentManagement", "contentmgmt.aspx");
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlSelRev"), rev.ToString() } }, b.NameOf("btnSelRev"));
            b.Post(None, b.NameOf("btnDelRev"));
            Assert.Null(b.OptionText("ddlSelRev", rev.ToString()));
        }

        [Fact]
        public void APackagePushedToTheSitesKiosksIsAskedForByEachKiosksNextServerCommand()
        {
            int[] kiosks = { KioskExample.Register(KioskExample.NewName("c")), KioskExample.Register(KioskExample.NewName("c")) };
            string name = KioskExample.NewName("pkg");
            var b = SiteTool("LB_ContentManagement", "contentmgmt.aspx");
            int rev = NewPackage(b, name, "\\web\\", "menu.html");
            try
            {
                Assert.Contains("1 File(s)", b.Html);
                b.Post(None, eventTarget: b.NameOf("lb_files"));
                Assert.Equal(new[] { "", "/content/" + name + "/menu.html", "", "Copy File" }, b.Rows("gvFileList").Single().Take(4));

                // A path leaving its folder is refused with the page's message and the package keeps its one file.
                b.Post(None, b.NameOf("btnManAddFile"));
                b.Post(new Dictionary<string, string> { { b.NameOf("txtFEFileName"), "x.html" }, { b.NameOf("txtFEServerPath"), "/content/" }, { b.NameOf("txtFEClientPath"), "\\web\\..\\..\\" } }, b.NameOf("btnSaveFile"));
                Assert.Contains("Neither Client Path nor Server Path can contain ..", b.Html);
                b.Post(None, b.NameOf("btnCancelFile"));
                Assert.Single(b.Rows("gvFileList"));

                b.Post(None, b.NameOf("btnPushToKiosks"));
                Assert.Contains("Successfully set all kiosks to download this revision.", b.Html);
                foreach (int kid in kiosks)
                {
                    string kiosk = ConsoleSite.Sql("SELECT kiosk_name FROM tbl_kiosk WHERE kiosk_id = ?", kid);
                    Assert.Equal(rev.ToString(), ConsoleSite.Sql("SELECT Dl_SiteRevId FROM tbl_kiosk WHERE kiosk_id = ?", kid));
                    Assert.Contains("Cmd=\"5\"", KioskExample.Send(kiosk, "server_command", "Delta=600"));
                    Assert.Contains("Cmd=\"0\"", KioskExample.Send(kiosk, "server_command", "Delta=600"));
                }
            }
            finally { DeletePackage(rev); }
        }

        [Fact]
        public void FilesCheckedInTheAuditTreeAreSavedToTheSitesAuditListAndADuplicateIsRefused()
        {
            string name = KioskExample.NewName("aud");
            var content = SiteTool("LB_ContentManagement", "contentmgmt.aspx");
            int rev = NewPackage(content, name, "\\" + name + "\\web\\", "menu.html", "\\" + name + "\\media\\", "logo.png");
            try
            {
                var b = SiteTool("btnContentAudit", "fileauditconfig.aspx");
                b.Post(None, b.NameOf("btnAddFile"));
                // Checking the package checks the files under it (the page's NodeChecked handler), and both are added.
                b.Post(new Dictionary<string, string> { { b.TreeCheckBox(name), "on" } }, b.NameOf("btnAddSel"));
                b.Post(None, b.NameOf("btnSaveList"));
                Assert.Contains("Audit list successfully saved!", b.Html);

                b.Open("fileauditconfig.aspx?mode=1");
                var files = b.Rows("gvFileList").Where(r => r[1].Contains(name)).Select(r => r[1] + r[2]).OrderBy(f => f).ToArray();
                Assert.Equal(new[] { "\\" + name + "\\media\\logo.png", "\\" + name + "\\web\\menu.html" }, files);

                b.Post(None, b.NameOf("btnManAddFile"));
                b.Post(new Dictionary<string, string> { { b.NameOf("txtFEFileDir"), "\\" + name + "\\web\\" }, { b.NameOf("txtFEFileName"), "menu.html" } }, b.NameOf("btnSaveFile"));
                Assert.Contains("A file with the specified name and client path\\r\\nalready exists in this audit list.", b.Html);

                b.Open("fileauditconfig.aspx?mode=1");
                var selected = new Dictionary<string, string>();
                foreach (Match row in Regex.Matches(b.Html, "(?s)<tr[^>]*>((?:(?!</tr>).)*" + name + ".*?)</tr>"))
                    selected[Regex.Match(row.Value, "name=\"([^\"]*chkFileSel)\"").Groups[1].Value] = "on";
                Assert.Equal(2, selected.Count);
                b.Post(selected, b.NameOf("btnDelSelFiles"));
                b.Post(None, b.NameOf("btnSaveList"));
                b.Open("fileauditconfig.aspx?mode=1");
                Assert.DoesNotContain(name, b.Html);
            }
            finally { DeletePackage(rev); }
        }

        [Fact]
        public void ACategoryWithAnAccessListCountsTheKiosksStatisticsUnderItsNameAndAfterARename()
        {
            string kiosk = KioskExample.NewName("s");
            KioskExample.Register(kiosk);
            string rule = KioskExample.NewName("rule"), first = KioskExample.NewName("cat"), renamed = KioskExample.NewName("cat");
            var b = SiteTool("LB_StatsCatMgmt", "statscategorymgmt.aspx");
            b.Post(None, b.NameOf("btnNewRule"));
            b.Post(new Dictionary<string, string> { { b.NameOf("txtRuleDesc"), rule }, { b.NameOf("txtRuleCat"), first } }, b.NameOf("btnSaveRule"));
            Assert.Contains("Rule saved successfully.", b.Html);
            Assert.Equal(new[] { rule, first, "0 *" }, b.Row("gvRuleList", rule).Take(3));

            // Its access list: a domain with one page under it, added as the page's scripts add them (rows posted in the tree's field).
            b.RuleCommand(rule, "lbEditRule");
            b.Post(None, b.NameOf("btnEditACL"));
            b.EditTree("tvACLMain", "[0,\"1\",\"kiosk.example\"]", "[1,\"\",\"menu.html\"]");
            Assert.Matches("(?s)kiosk\\.example</a>\\s*<ul>.*?menu\\.html</a>", b.Html);
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlACLType"), "Only the listed domains and pages" } }, b.NameOf("btnSaveACL"));
            b.Post(None, b.NameOf("btnSaveRule"));

            Statistics(kiosk, first, 2);
            b.Open("statscategorymgmt.aspx?mode=1");
            Assert.Equal("2", b.Row("gvRuleList", rule)[2].TrimEnd(' ', '*'));

            b.RuleCommand(rule, "lbEditRule");
            Assert.Equal(first, b.Value("txtRuleCat"));
            b.Post(new Dictionary<string, string> { { b.NameOf("txtRuleCat"), renamed } }, b.NameOf("btnSaveRule"));
            Assert.Equal(new[] { rule, renamed, "0" }, b.Row("gvRuleList", rule).Take(3).Select(c => c.TrimEnd(' ', '*')));
            Statistics(kiosk, renamed, 1);
            b.Open("statscategorymgmt.aspx?mode=1");
            Assert.Equal("1", b.Row("gvRuleList", rule)[2].TrimEnd(' ', '*'));

            b.RuleCommand(rule, "lbEditRule");
            b.Post(None, b.NameOf("btnEditACL"));
            Assert.Equal("Only the listed domains and pages", Regex.Match(b.Html, "<option selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value);
            Assert.Matches("(?s)kiosk\\.example</a>\\s*<ul>.*?menu\\.html</a>", b.Html);

            b.Open("statscategorymgmt.aspx?mode=1");
            b.RuleCommand(rule, "lbDelRule");
            Assert.Contains("Rule deleted successfully.", b.Html);
            Assert.DoesNotContain(rule, b.Html);
        }

        [Fact]
        public void ContentManagementAndTheMissedHeartbeatAndAppLogReportsOpenAtTheLevelOfTheMenuThatLinksThem()
        {
            string kiosk = KioskExample.NewName("c");
            int id = KioskExample.Register(kiosk);
            // The project menu of the kiosk's project (its link on the site menu), its tools tab.
            var b = _site.SiteMenu();
            b.Post(None, eventTarget: b.Href("__doPostBack\\(&#39;([^&]*lbProject)&#39;,&#39;&#39;\\)\">Unassigned</a>"));
            b.Post(None, eventTarget: b.NameOf("lb_Prjmgmt"));
            Assert.Equal(HttpStatusCode.OK, b.Click("LB_ContentManagement"));
            Assert.Contains("<b>Project: </b>Unassigned", b.Html);

            b.KioskMenu(id, "lb_utilities");
            Assert.Equal(HttpStatusCode.OK, b.Click("btnKioskContent"));
            Assert.Contains("Kiosk: </span>" + kiosk + " | ", b.Html);
            b.KioskMenu(id, "lb_reports");
            Assert.Equal(HttpStatusCode.OK, b.Click("btnMissedHeartbeats"));
            Assert.Contains("Kiosk: </span>" + kiosk + " | ", b.Html);

            // A group made in the group view (left navigation, Create Group), deleted through its settings afterwards.
            string group = KioskExample.NewName("g");
            b.FollowLink("lnk_groupview");
            b.CreateGroup(group, "3");
            try
            {
                b.Post(None, eventTarget: b.NameOf("tab_Grpmgmt"));
                Assert.Equal(HttpStatusCode.OK, b.Click("LB_ContentManagement"));
                Assert.Contains("<b>Group: </b>" + group, b.Html);

                // The group has no kiosks: its application log report opens without entries.
                b.Open("groupview.aspx?resettab=true");
                b.Post(None, eventTarget: b.NameOf("tab_reports"));
                Assert.Equal(HttpStatusCode.OK, b.Click("LB_AppLogReport"));
                Assert.Equal("/applogreport.aspx", b.Page);
                Assert.Contains("<b>Group: </b>" + group, b.Html);
                Assert.Empty(b.Rows("gvData"));
            }
            finally
            {
                b.Open("groupview.aspx?resettab=true");
                b.Post(None, eventTarget: b.NameOf("tab_Grpmgmt"));
                b.Click("LB_GroupSettings");
                b.Press("btnDelGrpHid");
                Assert.Equal("", ConsoleSite.Sql("SELECT group_id FROM tbl_group WHERE group_name = ?", group));
            }
        }

        /// <summary>One session of the kiosk with the given number of pages, all in the category.</summary>
        static void Statistics(string kiosk, string category, int pages)
        {
            string guid = Guid.NewGuid().ToString();
            long begin = DateTime.UtcNow.AddHours(-1).ToFileTimeUtc();
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "stat_save_summary", "S@stats_id=1", "S@session_guid=" + guid, "S@session_begin_ts=" + begin,
                "S@session_end_ts=" + (begin + pages * 600000000L), "S@session_duration=" + (pages * 60), "S@kiosk_netbios_name=KIOSK1"));
            for (int i = 0; i < pages; i++)
                Assert.StartsWith("OK", KioskExample.Send(kiosk, "stat_save_detail", "S@stats_det_id=" + (i + 1), "S@session_guid=" + guid,
                    "S@screen_timestamp=" + (begin + i * 600000000L), "S@screen_title=Page" + i, "S@screen_url=http://kiosk.example/menu.html",
                    "S@screen_category=" + category, "S@time_on_page=60"));
        }
    }

    static class ContentPageSteps
    {
        /// <summary>The value of the selected option of a drop-down list.</summary>
        public static string SelectedOption(this Browser b, string id) =>
            WebUtility.HtmlDecode(Regex.Match(Select(b, id), "<option selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value);

        /// <summary>The text of the drop-down list's option with the given value, or null.</summary>
        public static string OptionText(this Browser b, string id, string value)
        {
            Match m = Regex.Match(Select(b, id), "<option[^>]*value=\"" + Regex.Escape(value) + "\"[^>]*>([^<]*)</option>");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        static string Select(Browser b, string id) => Regex.Match(b.Html, "(?s)<select[^>]*id=\"[A-Za-z0-9_]*_" + id + "\".*?</select>").Value;

        /// <summary>The form name of the check box of the tree node with the given text (a star after it marks a base release).</summary>
        public static string TreeCheckBox(this Browser b, string text)
        {
            Match m = Regex.Match(b.Html, "<input type=\"checkbox\" name=\"([^\"]+)\"[^>]*/><a [^>]*>(<img[^>]*>)?" + Regex.Escape(WebUtility.HtmlEncode(text)) + "\\*?</a>");
            Assert.True(m.Success, "No tree node " + text);
            return m.Groups[1].Value;
        }

        /// <summary>
        /// Adds rows ([level, "tag", "text"] in JSON) to the tree's rows in its hidden field and posts
        /// them back, as the page's scripts do when a domain or page is added.
        /// </summary>
        public static void EditTree(this Browser b, string tree, params string[] rows)
        {
            Match field = Regex.Match(b.Html, "<input type=\"hidden\" name=\"([^\"]*\\$" + tree + ")\"[^>]*value=\"([^\"]*)\"");
            Assert.True(field.Success, "No tree " + tree);
            string all = WebUtility.HtmlDecode(field.Groups[2].Value).TrimEnd(']');
            all += (all.Length > 1 ? "," : "") + string.Join(",", rows) + "]";
            b.Post(new Dictionary<string, string> { { field.Groups[1].Value, all } }, eventTarget: field.Groups[1].Value);
        }
    }
}
