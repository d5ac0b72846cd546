/*
 * Tests of the site menu and the site and project pages, driven over HTTP by a Browser that signs
 * in, follows links and sends ASP.NET postbacks whose event target is a control's name. Each test
 * moves from the site menu through tabs and links, posts form fields read back from the current
 * page, then checks both the page reached and the rows in the database through ConsoleSite.Sql.
 * The ConsoleSite fixture, and with it one database and one site folder, is shared by every class
 * in the "web console" collection. For that reason, tests that change the Default Site, the ini
 * file, projects or users undo those changes in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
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

        /// <summary>
        /// Sends a postback with no form fields and the tab's control name as the event target.
        /// Links such as LB_SiteSettings are reached only once their tab is the one shown.
        /// </summary>
        static void Tab(Browser b, string tab) { b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf(tab)); }

        /// <summary>From the site menu, the site tools tab and its Site Settings link.</summary>
        static void OpenSiteSettings(Browser b)
        {
            Tab(b, "tabSiteTools");
            // Click returns the HTTP status, so a page that fails to render shows up as a status
            // other than OK and not as a missing page name.
            Assert.Equal(HttpStatusCode.OK, b.Click("LB_SiteSettings"));
            Assert.Equal("/sitesettings.aspx", b.Page);
        }

        /// <summary>From the site menu, a project's menu (its link in the project list).</summary>
        static void OpenProject(Browser b, string project)
        {
            // Matches the anchor whose id ends in lbProject and whose text is exactly the project
            // name. Regex.Escape makes names with regex characters match literally. Group 1 is the
            // id, which NameOf turns into the postback target.
            Match link = Regex.Match(b.Html, "<a[^>]*id=\"([^\"]*lbProject)\"[^>]*>" + Regex.Escape(project) + "</a>");
            Assert.True(link.Success, "No project " + project + " on the site menu");
            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf(link.Groups[1].Value));
            Assert.Equal("/projectmgmt.aspx", b.Page);
        }

        /// <summary>From the site menu, Add Project; ends on the new project's menu.</summary>
        static void AddProject(Browser b, string project)
        {
            Tab(b, "tabSiteTools");
            b.Click("LB_AddProject");
            Assert.Equal("/projectsettings.aspx", b.Page);
            // Fields() reads every current form value, so posting it back leaves untouched
            // settings as they were and overwrites only the project name.
            var f = b.Fields();
            f[b.NameOf("TB_Project_Name")] = project;
            b.Post(f, eventTarget: b.NameOf("btnSaveProj_l_button"));
            Assert.Equal("/projectmgmt.aspx", b.Page);
            Assert.Contains(project, b.Html);
        }

        /// <summary>Deletes a project from its settings page, reached through the site menu.</summary>
        void DeleteProject(string project)
        {
            var b = _site.SiteMenu();
            // Returns without doing anything when the project isn't listed, so finally blocks can
            // call this for projects that were never created.
            if (!b.Html.Contains(">" + project + "</a>"))
                return;
            OpenProject(b, project);
            Tab(b, "lb_Prjmgmt");
            b.Click("LB_ProjectSettings");
            b.Post(b.Fields(), eventTarget: b.NameOf("btnDelProject_l_button"));
            Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_project WHERE Project = ?", project));
        }

        /// <summary>
        /// Returns the prefix plus the first eight hex digits of a new GUID, so "proj-a-" gives
        /// something like "proj-a-3f2a9c1e". Names then don't clash between runs or with rows that
        /// earlier runs left behind.
        /// </summary>
        static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        [Fact]
        public void TheSiteMenuShowsTheProjectsToolsAndReportsTabsAndItsLinksLeadToTheirPages()
        {
            var b = _site.SiteMenu();
            Assert.Contains("Default Site", b.Html);
            Assert.Contains(">Unassigned</a>", b.Html);

            Tab(b, "tabSiteTools");
            Assert.Contains("class=\"tab_SiteMgmt_on\"", b.Html);
            // The regex requires the id, the m_item class and an href in that order within one
            // anchor tag, so each tools link must be present and must be a real link.
            foreach (string link in new[] { "LB_SiteSettings", "LB_AddProject", "LB_ContentManagement", "LB_SysCmdMgmt", "LB_SiteNotifications", "LB_MultiDeleteKiosks" })
                Assert.Matches("<a[^>]*id=\"[^\"]*" + link + "\"[^>]*class=\"m_item\"[^>]*href=", b.Html);

            Tab(b, "tabSiteReports");
            Assert.Contains("class=\"tab_reports_on\"", b.Html);
            Assert.Matches("<a[^>]*id=\"[^\"]*LB_OverviewReport\"[^>]*href=", b.Html);
            Assert.Equal(HttpStatusCode.OK, b.Click("LB_OverviewReport"));
            Assert.Equal("/overviewreport.aspx", b.Page);

            // The menu comes back on the tab last shown, and on the projects tab when asked to.
            b.Open("sitemgmt.aspx");
            // After the reports tab was used, a plain reload reopens on that tab, while
            // resettab=true brings back the projects tab.
            Assert.Contains("class=\"tab_reports_on\"", b.Html);
            b.Open("sitemgmt.aspx?resettab=true");
            Assert.Contains("class=\"tab_SiteProjs_on\"", b.Html);

            Tab(b, "tabSiteTools");
            Assert.Equal(HttpStatusCode.OK, b.Click("LB_AddProject"));
            Assert.Equal("/projectsettings.aspx", b.Page);
            Assert.Contains("Add a New Project Definition", b.Html);
        }

        [Fact]
        public void SiteSettingsAreSavedAndShownAgainAfterAReload()
        {
            // Saves the four columns as one '|'-joined string, with nulls turned into '' or 0. A
            // null server with port 25 would start "|25|", which the finally block splits again.
            string before = ConsoleSite.Sql("SELECT CONCAT_WS('|', COALESCE(site_smtp_server, ''), COALESCE(site_smtp_port, 0), COALESCE(dbclean_rm_days, 0), server_cmd_delta) FROM tbl_site WHERE site_name = 'Default Site'");
            try
            {
                var b = _site.SiteMenu();
                OpenSiteSettings(b);
                var f = b.Fields();
                f[b.NameOf("TB_SMTP_Addr")] = "smtp.sites-test.example";
                f[b.NameOf("numSMTPPort")] = "2526";
                f[b.NameOf("numRMDays")] = "45";
                f[b.NameOf("numSvrCmdInt")] = "900";
                b.Post(f, eventTarget: b.NameOf("btnSave_l_button"));
                Assert.Equal("/sitemgmt.aspx", b.Page);

                OpenSiteSettings(b);
                f = b.Fields();
                Assert.Equal("smtp.sites-test.example", f[b.NameOf("TB_SMTP_Addr")]);
                Assert.Equal("2526", f[b.NameOf("numSMTPPort")]);
                Assert.Equal("45", f[b.NameOf("numRMDays")]);
                Assert.Equal("900", f[b.NameOf("numSvrCmdInt")]);

                // Saving again without touching the port keeps it.
                f[b.NameOf("TB_SMTP_Addr")] = "smtp2.sites-test.example";
                b.Post(f, eventTarget: b.NameOf("btnSave_l_button"));
                OpenSiteSettings(b);
                Assert.Equal("2526", b.Fields()[b.NameOf("numSMTPPort")]);
            }
            finally
            {
                string[] v = before.Split('|');
                // NULLIF turns an empty saved server back into NULL; the other three parts are
                // parsed from the text of the snapshot.
                ConsoleSite.Sql("UPDATE tbl_site SET site_smtp_server = NULLIF(?, ''), site_smtp_port = ?, dbclean_rm_days = ?, server_cmd_delta = ? WHERE site_name = 'Default Site'",
                    v[0], int.Parse(v[1]), int.Parse(v[2]), int.Parse(v[3]));
            }
        }

        /// <summary>
        /// A second site is made through the console's create mode of the site settings page; the
        /// session that made it is on it, and deletes it again from there.
        /// </summary>
        [Fact]
        public void ASiteCannotBeCreatedOrRenamedWithTheNameOfAnotherSite()
        {
            string name = Unique("site-");
            var creator = new Browser(_site);
            creator.SignIn("admin", "admin");
            // createnew=true opens the settings page in create mode. A successful save lands on
            // main.aspx with the creator's session now on the new site.
            creator.Open("SiteSettings.aspx?createnew=true");
            var f = creator.Fields();
            f[creator.NameOf("TB_Site_Name_2")] = name;
            creator.Post(f, eventTarget: creator.NameOf("btnSave_l_button"));
            Assert.Equal("/main.aspx", creator.Page);
            try
            {
                var again = new Browser(_site);
                again.SignIn("admin", "admin");
                again.Open("SiteSettings.aspx?createnew=true");
                f = again.Fields();
                // The upper-cased copy of the name must still be refused as already in use.
                f[again.NameOf("TB_Site_Name_2")] = name.ToUpperInvariant();
                again.Post(f, eventTarget: again.NameOf("btnSave_l_button"));
                Assert.Contains("The site name specified is already in use.", again.Html);

                var b = _site.SiteMenu();
                OpenSiteSettings(b);
                // btnSiteChangeEnable makes the name field TB_Site_Name editable. Renaming Default
                // Site to the new site's name then ends on error.aspx, and the count confirms
                // Default Site kept its name.
                b.Post(b.Fields(), eventTarget: b.NameOf("btnSiteChangeEnable"));
                f = b.Fields();
                f[b.NameOf("TB_Site_Name")] = name;
                b.Post(f, eventTarget: b.NameOf("btnSave_l_button"));
                Assert.Equal("/error.aspx", b.Page);
                // &#39; is the HTML-encoded apostrophe around the name in the page's text.
                Assert.Contains("Another site already exists with the name &#39;" + name + "&#39;.", b.Html);
                Assert.Equal("1", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_site WHERE site_name = 'Default Site'"));
            }
            finally
            {
                // The creator session is the one that is on the new site, so its settings page
                // deletes that site and not Default Site.
                creator.Open("SiteSettings.aspx");
                creator.Post(creator.Fields(), eventTarget: creator.NameOf("btnDelSite_l_button"));
                Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_site WHERE site_name = ?", name));
            }
        }

        [Fact]
        public void TwoProjectsAreCreatedOneIsEditedAndBothAreListed()
        {
            string first = Unique("proj-a-"), second = Unique("proj-b-");
            try
            {
                var b = _site.SiteMenu();
                AddProject(b, first);
                // AddProject starts from the site menu, so the menu is reopened before the second
                // project is added.
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("lb_returntositemenu"));
                AddProject(b, second);

                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("lb_returntositemenu"));
                OpenProject(b, first);
                Tab(b, "lb_Prjmgmt");
                b.Click("LB_ProjectSettings");
                Assert.Equal("/projectsettings.aspx", b.Page);
                var f = b.Fields();
                // "([" is not a valid regex, so the save stays on projectsettings.aspx with the
                // page's message. The next post then sends valid values from that page.
                f[b.NameOf("TB_kiosk_name_regex")] = "([";
                b.Post(f, eventTarget: b.NameOf("btnSaveProj_l_button"));
                Assert.Equal("/projectsettings.aspx", b.Page);
                Assert.Contains("The Kiosk Name regex needs to be valid regex.", b.Html);

                f = b.Fields();
                f[b.NameOf("TB_Project_Name")] = first + "-edited";
                f[b.NameOf("TB_kiosk_name_regex")] = "^never-[0-9]+$";
                b.Post(f, eventTarget: b.NameOf("btnSaveProj_l_button"));
                Assert.Equal("/projectmgmt.aspx", b.Page);
                // Keeps the variable on the current name so that the finally block's DeleteProject
                // finds the renamed project.
                first += "-edited";
                Assert.Contains(first, b.Html);
                Assert.Equal("^never-[0-9]+$", ConsoleSite.Sql("SELECT kiosk_name_regex FROM tbl_project WHERE Project = ?", first));

                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("lb_returntositemenu"));
                Assert.Contains(">" + first + "</a>", b.Html);
                Assert.Contains(">" + second + "</a>", b.Html);
            }
            finally
            {
                DeleteProject(first);
                DeleteProject(second);
            }
        }

        [Fact]
        public void AProjectListOnItsSecondPageShowsEveryProjectWhenMoreRowsPerPageArePicked()
        {
            var names = new List<string>();
            // Eleven new projects make the site's project list run onto a second page, which
            // btnNextPage then opens.
            for (int i = 0; i < 11; i++) names.Add(Unique("paged-"));
            try
            {
                foreach (string name in names)
                    ConsoleSite.Insert("INSERT INTO tbl_project (Project, site_id, active) VALUES (?, 1, 1)", name);
                // The first project's kiosk list has two pages as well.
                int project = int.Parse(ConsoleSite.Sql("SELECT Project_ID FROM tbl_project WHERE Project = ?", names[0]));
                for (int i = 0; i < 11; i++)
                    ConsoleSite.Insert("INSERT INTO tbl_kiosk (kiosk_name, unit_name, project_ID, active, platform_id, Timestamp) VALUES (?, 'u1', ?, 1, 100, NOW())", names[0] + "-k" + i, project);
                var b = _site.SiteMenu();
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnNextPage"));
                Assert.Contains(">Unassigned</a>", b.Html);
                var f = b.Fields();
                f[b.NameOf("ddlPageSize")] = "25";
                // Changing ddlPageSize posts back on the list itself. With 25 rows per page, every
                // project must appear together, and the pager must show page 1 selected.
                b.Post(f, eventTarget: b.NameOf("ddlPageSize"));
                foreach (string name in names)
                    Assert.Contains(">" + name + "</a>", b.Html);
                Assert.Matches("<option selected=\"selected\" value=\"1\">1</option>", b.Html);

                OpenProject(b, names[0]);
                f = b.Fields();
                f[b.NameOf("ddlPageSize")] = "25";
                // The project's kiosk list is resized the same way, and each kiosk's link text
                // must read "name / unit".
                b.Post(f, eventTarget: b.NameOf("ddlPageSize"));
                for (int i = 0; i < 11; i++)
                    Assert.Contains(">" + names[0] + "-k" + i + " / u1</a>", b.Html);
            }
            finally
            {
                foreach (string name in names)
                {
                    // Kiosks are deleted before their project, matched by the "-k" suffix the test
                    // gave them.
                    ConsoleSite.Sql("DELETE FROM tbl_kiosk WHERE kiosk_name LIKE ?", name + "-k%");
                    ConsoleSite.Sql("DELETE FROM tbl_project WHERE Project = ?", name);
                }
            }
        }

        [Fact]
        public void AKioskIsMovedToAnotherProject()
        {
            string kiosk = KioskExample.NewName("move-");
            int id = KioskExample.Register(kiosk);
            // Reads the project the kiosk was registered into, which is the source project for the
            // move.
            string from = ConsoleSite.Sql("SELECT p.Project FROM tbl_project p JOIN tbl_kiosk k ON k.project_ID = p.Project_ID WHERE k.kiosk_id = ?", id);
            string target = Unique("proj-m-");
            try
            {
                var b = _site.SiteMenu();
                AddProject(b, target);
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("lb_returntositemenu"));
                OpenProject(b, from);
                Tab(b, "lb_Prjmgmt");
                b.Click("btnChngKskProj");
                Assert.Equal("/changekioskproject.aspx", b.Page);

                var f = b.Fields();
                // Takes the option value of the target project from the drop-down, and the next
                // post selects it with a postback on cmbProjects.
                f[b.NameOf("cmbProjects")] = Regex.Match(b.Html, "<option value=\"(\\d+)\">" + Regex.Escape(target) + "</option>").Groups[1].Value;
                b.Post(f, eventTarget: b.NameOf("cmbProjects"));
                // Pressing Move with no kiosk ticked must give the page's message and move
                // nothing.
                b.Post(b.Fields(), b.NameOf("btnMoveKiosk"));
                Assert.Contains("You must select at least one kiosk to move.", b.Html);

                f = b.Fields();
                // The tempered pattern ((?!</tr>).)* keeps the match inside one table row, and
                // Singleline lets it span newlines. Group 2 is the name of that row's chkSel
                // checkbox, and "on" is the value a browser posts for a ticked box.
                Match row = Regex.Match(b.Html, "<tr[^>]*>((?!</tr>).)*name=\"([^\"]*chkSel)\"((?!</tr>).)*>" + kiosk + "<", RegexOptions.Singleline);
                Assert.True(row.Success, "No row for " + kiosk);
                f[row.Groups[2].Value] = "on";
                b.Post(f, b.NameOf("btnMoveKiosk"));
                Assert.Equal("/projectmgmt.aspx", b.Page);
                Assert.Contains(target, b.Html);
                Assert.Contains(kiosk, b.Html);
                Assert.Equal(target, ConsoleSite.Sql("SELECT p.Project FROM tbl_project p JOIN tbl_kiosk k ON k.project_ID = p.Project_ID WHERE k.kiosk_id = ?", id));
            }
            finally
            {
                // The moved kiosk stays registered; only the target project is removed.
                DeleteProject(target);
            }
        }

        [Fact]
        public void AnIgnoreStringIsAddedAndRemoved()
        {
            string text = Unique("ignore me ");
            var b = _site.SiteMenu();
            OpenProject(b, "Unassigned");
            Tab(b, "lb_Prjmgmt");
            b.Click("LB_IgnoreStrings");
            Assert.Equal("/ignorestrings.aspx", b.Page);

            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnNew_l_button"));
            var f = b.Fields();
            f[b.NameOf("txtNewItem")] = text;
            b.Post(f, eventTarget: b.NameOf("btnSave_l_button"));
            Assert.Contains(text, b.Html);
            Assert.Equal("1", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_event_ignore_strings WHERE IgnoreStr_Desc = ?", text));

            // Finds the __doPostBack call of the Delete link in the same row as the text, with its
            // quotes HTML-encoded. Group 2 is the event target and group 3 the argument, such as
            // Delete$3.
            Match delete = Regex.Match(b.Html, Regex.Escape(text) + "((?!</tr>).)*__doPostBack\\(&#39;([^&]+)&#39;,&#39;(Delete\\$\\d+)&#39;\\)", RegexOptions.Singleline);
            Assert.True(delete.Success, "No Delete link beside " + text);
            // Sends the raw postback pair that the Delete link would send.
            b.Post(new Dictionary<string, string> { { "__EVENTTARGET", delete.Groups[2].Value }, { "__EVENTARGUMENT", delete.Groups[3].Value } });
            Assert.DoesNotContain(text, b.Html);
            Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_event_ignore_strings WHERE IgnoreStr_Desc = ?", text));
        }

        /// <summary>
        /// The file manager shows only where DormeRoServer.ini enables it, and checks the NTFS rights
        /// of the site's content folder before it opens it: Mono keeps no NTFS rights, so the check
        /// answers as for a folder whose rights cannot be read, with the page's own message. A user
        /// without site-edit rights is refused the page.
        /// </summary>
        [Fact]
        public void TheFileManagerLinkFollowsTheIniSwitchAndThePageReportsTheFolderRightsItCannotRead()
        {
            // The ini file is read from the run folder given by DORMERO_RUN, or from .run under
            // the top folder. Its text is saved so that finally can restore it exactly.
            string ini = Path.Combine(Environment.GetEnvironmentVariable("DORMERO_RUN") ?? Path.Combine(ConsoleSite.Top, ".run"), "etc", "DormeRoServer.ini");
            string iniBefore = File.ReadAllText(ini);
            string folder = Unique("content-"), logon = KioskExample.NewName("u");
            string basePath = ConsoleSite.Sql("SELECT COALESCE(url_base_path, '') FROM tbl_site WHERE site_name = 'Default Site'");
            // The folder is created under the site, so the base path ~/folder saved below points
            // to an existing directory.
            Directory.CreateDirectory(Path.Combine(ConsoleSite.Top, "site", folder));
            try
            {
                var b = _site.SiteMenu();
                Tab(b, "tabSiteTools");
                Assert.DoesNotContain("btnFileManager", b.Html);

                // Appends a section that switches the file manager on; before this, the tools tab
                // must not offer btnFileManager.
                File.AppendAllText(ini, "\n[ASP Host Config]\nEnableFileManager=1\n");
                OpenSiteSettings(b);
                var f = b.Fields();
                f[b.NameOf("txtURLBasePath")] = "~/" + folder;
                b.Post(f, eventTarget: b.NameOf("btnSave_l_button"));
                Tab(b, "tabSiteTools");
                Assert.Equal(HttpStatusCode.OK, b.Click("btnFileManager"));
                Assert.Equal("/filemanager.aspx", b.Page);
                Assert.Contains("This web application does not have the proper permissions to manage files for this site.", b.Html);

                // a user of the site without site-edit rights is refused the page, on a post too
                UsersRolesTests.CreateUser(b, logon, "pw-" + logon);
                var user = new Browser(_site);
                user.SignIn(logon, "pw-" + logon);
                // The page is requested once without form data and once with an empty postback
                // body, and both must be refused with the permissions error.
                foreach (string form in new[] { null, "__EVENTTARGET=&__EVENTARGUMENT=" })
                {
                    user.Open("filemanager.aspx?mode=1", form);
                    Assert.Equal("/error.aspx", user.Page);
                    Assert.Contains("The user token does not provide the necessary permissions.", user.Html);
                }
            }
            finally
            {
                // Cleanup removes the user, restores the ini text and base path, and deletes the
                // folder along with anything created in it.
                UsersRolesTests.RemoveUser(logon);
                File.WriteAllText(ini, iniBefore);
                ConsoleSite.Sql("UPDATE tbl_site SET url_base_path = ? WHERE site_name = 'Default Site'", basePath);
                Directory.Delete(Path.Combine(ConsoleSite.Top, "site", folder), true);
            }
        }
    }
}
