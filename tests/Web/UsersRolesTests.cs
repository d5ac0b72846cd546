using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// Users (usermgmt.aspx), roles (rolemgmt.aspx) and the RSS feed (rssfeedlinks.aspx, rssFeed.aspx)
    /// over HTTP, as admin on the database CreateDB made; every user and role gets a new name.
    /// </summary>
    [Collection("web console")]
    public class UsersRolesTests
    {
        private readonly ConsoleSite _site;

        public UsersRolesTests(ConsoleSite site) { _site = site; }

        /// <summary>Opens a page of the server menu through the left navigation.</summary>
        static void ServerMenu(Browser b, string link)
        {
            b.FollowLink("lnk_server");
            b.FollowLink(link);
        }

        /// <summary>Opens the role page, fills a new role with the permissions of these labels and saves it; returns its id.</summary>
        static int CreateRole(Browser b, string name, params string[] permissions)
        {
            ServerMenu(b, "lnkRoles");
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlRoles"), "0" } }, eventTarget: b.NameOf("btnSelectRole_l_button"));
            var fields = new Dictionary<string, string> { { b.NameOf("txtRoleName"), name } };
            foreach (string p in permissions)
                fields.Add(b.CheckBoxName(p), b.CheckBoxValue(p));
            b.Post(fields, eventTarget: b.NameOf("btnSave_l_button"));
            return int.Parse(b.OptionValue("ddlRoles", name) ?? "0");
        }

        /// <summary>Opens the user page and saves a new active user of the default site (the page's answer stays in b.Html).</summary>
        internal static void CreateUser(Browser b, string logon, string password)
        {
            ServerMenu(b, "lnkUsers");
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlUsers"), "0" } }, eventTarget: b.NameOf("btnSelectUser_l_button"));
            b.Post(new Dictionary<string, string>
            {
                { b.NameOf("txtFirstName"), logon }, { b.NameOf("txtLastName"), "Tester" }, { b.NameOf("txtEmail"), logon + "@example.com" },
                { b.NameOf("txtLogonName"), logon }, { b.NameOf("txtPass1"), password }, { b.NameOf("txtPass2"), password },
                { b.NameOf("chkCanChangePass"), "on" }, { b.NameOf("chkActive"), "on" },
            }, eventTarget: b.NameOf("btnSaveUser2_l_button"));
        }

        /// <summary>Selects the user on the user page (listed by first and last name).</summary>
        static void SelectUser(Browser b, string logon)
        {
            ServerMenu(b, "lnkUsers");
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlUsers"), b.OptionValue("ddlUsers", logon + " Tester") } }, eventTarget: b.NameOf("btnSelectUser_l_button"));
        }

        internal static void RemoveUser(string logon) => ConsoleSite.Sql("DELETE FROM tbl_user WHERE logon = ?", logon);

        [Fact]
        public void ANewUserWithARoleOfTwoPermissionsSeesTheLinksTheyAllowAndNotTheOthers()
        {
            string roleName = KioskExample.NewName("role"), logon = KioskExample.NewName("u");
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            try
            {
                int role = CreateRole(b, roleName, "Edit Site Configuration", "View Site Overview Report");
                Assert.Contains("alert('The role was successfully saved.');", b.Html);
                Assert.NotEqual(0, role);

                // the role read back: its two permissions ticked, no other
                b.Post(new Dictionary<string, string> { { b.NameOf("ddlRoles"), role.ToString() } }, eventTarget: b.NameOf("btnSelectRole_l_button"));
                Assert.Equal(roleName, b.Value("txtRoleName"));
                Assert.Equal(2, Regex.Matches(b.Html, "type=\"checkbox\"[^>]*checked=\"checked\"").Count);
                Assert.True(b.IsChecked("Edit Site Configuration") && b.IsChecked("View Site Overview Report"));

                // a server role read next shows the server permissions, which the site role hides
                Assert.DoesNotContain("cblServerPerms", b.Html);
                b.Post(new Dictionary<string, string> { { b.NameOf("ddlRoles"), b.OptionValue("ddlRoles", "Server Administrator") } }, eventTarget: b.NameOf("btnSelectRole_l_button"));
                Assert.Equal("Server Administrator", b.Value("txtRoleName"));
                Assert.Contains("cblServerPerms", b.Html);

                CreateUser(b, logon, "pw-" + logon);
                Assert.Contains("alert('User saved successfully!');", b.Html);

                // the user's membership of the default site gets the role, and the user is saved
                b.PostForm(new Dictionary<string, string>(), b.NameOf("btnUserMemberships"));
                b.ClickTreeNode("Default Site");
                b.Post(new Dictionary<string, string> { { b.NameOf("ddlRole"), role.ToString() } }, eventTarget: b.NameOf("btnApplyMembership_l_button"));
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnSaveUser1_l_button"));
                Assert.Contains("alert('User saved successfully!');", b.Html);

                // the new user may view the site overview, so the status overview is the landing
                // page; its left navigation leads to the site menu, where the role's two links are
                // enabled and the others not
                var user = new Browser(_site);
                user.SignIn(logon, "pw-" + logon);
                Assert.Equal("/main.aspx", user.Page);
                user.SiteMenu("tabSiteTools");
                Assert.True(user.LinkEnabled("LB_SiteSettings"));
                foreach (string other in new[] { "LB_AddProject", "LB_ContentManagement", "LB_SiteNotifications", "LB_SiteFailureMgr", "LB_SysCmdMgmt" })
                    Assert.False(user.LinkEnabled(other), other + " is enabled");
                user.Post(new Dictionary<string, string>(), eventTarget: user.NameOf("tabSiteReports"));
                Assert.True(user.LinkEnabled("LB_OverviewReport"));
                foreach (string other in new[] { "LB_KioskPropertyReport", "LB_SessionStats", "LB_PageStats", "LB_AppLogReport" })
                    Assert.False(user.LinkEnabled(other), other + " is enabled");

                // deleting the role asks with the count of its users; the membership keeps no role
                ServerMenu(b, "lnkRoles");
                b.Post(new Dictionary<string, string> { { b.NameOf("ddlRoles"), role.ToString() } }, eventTarget: b.NameOf("btnSelectRole_l_button"));
                Assert.Contains("There are currently 1 users using this role.", b.Html);
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnDelete"));
                Assert.Null(b.OptionValue("ddlRoles", roleName));
                Assert.Equal("", ConsoleSite.Sql("SELECT role_id FROM tbl_site_members m INNER JOIN tbl_user u ON u.user_id = m.user_id WHERE u.logon = ?", logon));

                // signed in again without the role, the user lands on the site menu, and a post to
                // the status overview sends them there too
                var without = new Browser(_site);
                without.SignIn(logon, "pw-" + logon);
                Assert.Equal("/sitemgmt.aspx", without.Page);
                without.Open("main.aspx", "__EVENTTARGET=&__EVENTARGUMENT=");
                Assert.Equal("/sitemgmt.aspx", without.Page);
            }
            finally
            {
                RemoveUser(logon);
                ConsoleSite.Sql("DELETE FROM tbl_role WHERE role_name = ?", roleName);
            }
        }

        [Fact]
        public void AdminResetsAUsersPasswordAndTheOldOneIsRefused()
        {
            string logon = KioskExample.NewName("u");
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            try
            {
                CreateUser(b, logon, "old-" + logon);
                SelectUser(b, logon);
                b.Post(new Dictionary<string, string>
                {
                    { b.NameOf("txtPass1"), "new-" + logon }, { b.NameOf("txtPass2"), "new-" + logon }, { b.NameOf("chkCanChangePass"), "on" }, { b.NameOf("chkActive"), "on" },
                }, eventTarget: b.NameOf("btnSaveUser2_l_button"));
                Assert.Contains("alert('User saved successfully!');", b.Html);

                var user = new Browser(_site);
                user.SignIn(logon, "old-" + logon);
                Assert.Equal("/login.aspx", user.Page);
                Assert.Contains("Invalid Logon or Password.", user.Html);
                user.SignIn(logon, "new-" + logon);
                Assert.NotEqual("/login.aspx", user.Page);
            }
            finally { RemoveUser(logon); }
        }

        /// <summary>
        /// A kiosk whose rule makes a low drive an error (the failure manager's row) reports a
        /// nearly full drive through the kiosk example; the site's status-change feed holds it.
        /// </summary>
        [Fact]
        public void AKioskInErrorIsAnItemOfTheStatusFeedOpenedFromTheFeedLinks()
        {
            string kiosk = KioskExample.NewName();
            int id = KioskExample.Register(kiosk);
            ConsoleSite.Sql("INSERT INTO tbl_failalert_kiosk (kiosk_id, failtype_id, event_newstatus) VALUES (?, 3, 2)", id);
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "mon_kiosk_heartbeat", "HB@heartbeat_interval=15", "HB/DRV/D@l=C:;f=1048576"));
            Assert.Equal("2", ConsoleSite.Sql("SELECT severity_level FROM tbl_status_hist WHERE kiosk_id = ? ORDER BY statushist_id DESC LIMIT 1", id));

            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            // no built menu links the feed-links page yet: it is opened in site mode (mode=1)
            b.Open("rssfeedlinks.aspx?mode=1");
            b.FollowLink("LB_StatusChanges");
            Assert.Contains("rssFeed.aspx?id=", b.Url);

            var rss = new XmlDocument();
            rss.LoadXml(b.Html.TrimStart('\uFEFF'));
            Assert.Equal("2.0", rss.DocumentElement.GetAttribute("version"));
            Assert.StartsWith("Status Changes Feed for [Site: ", rss.SelectSingleNode("/rss/channel/title").InnerText);
            Assert.NotEmpty(rss.SelectSingleNode("/rss/channel/link").InnerText);
            Assert.NotEmpty(rss.SelectSingleNode("/rss/channel/description").InnerText);
            // RFC 822 dates and one guid per item, as feed readers need them
            Assert.Matches(@"^\w{3}, \d{2} \w{3} \d{4} \d{2}:\d{2}:\d{2} [+-]\d{4}$", rss.SelectSingleNode("/rss/channel/pubDate").InnerText);
            var guids = new HashSet<string>();
            foreach (XmlNode g in rss.SelectNodes("/rss/channel/item/guid"))
                Assert.True(guids.Add(g.InnerText), "guid " + g.InnerText + " twice");
            XmlNode item = rss.SelectSingleNode("/rss/channel/item[contains(title, '(" + kiosk + " | U1)')]");
            Assert.NotNull(item);
            Assert.Contains("alt='ERROR'", item.SelectSingleNode("description").InnerText);
            Assert.Contains("Hard Drive Low on Space", item.SelectSingleNode("description").InnerText);

            // a feed reader has no session: the feed opens without signing in
            var reader = new Browser(_site);
            reader.Open(b.Url);
            Assert.Equal("/rssfeed.aspx", reader.Page);
            Assert.Contains("(" + kiosk + " | U1)", reader.Html);
        }

        [Fact]
        public void AUsersActiveBoxSurvivesAVisitToTheMembershipsAndASaveThere()
        {
            string logon = KioskExample.NewName("u");
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            try
            {
                CreateUser(b, logon, "pw-" + logon);
                SelectUser(b, logon);
                string active = "name=\"" + b.NameOf("chkActive") + "\" checked=\"checked\"";
                Assert.Contains(active, b.Html);

                // Saved from the memberships tab, which does not show the box.
                b.PostForm(new Dictionary<string, string>(), b.NameOf("btnUserMemberships"));
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnSaveUser1_l_button"));
                Assert.Contains("alert('User saved successfully!');", b.Html);
                Assert.Equal("1", ConsoleSite.Sql("SELECT active FROM tbl_user WHERE logon = ?", logon));
                Assert.Contains(active, b.Html);
            }
            finally { RemoveUser(logon); }
        }

        [Fact]
        public void NamesInUseAreRefusedWithThePagesMessages()
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            int users = int.Parse(ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_user"));
            CreateUser(b, "admin", "whatever");
            Assert.Contains("alert('The logon name \\'admin\\' is already in use on the server.');", b.Html);
            Assert.Equal(users, int.Parse(ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_user")));

            int roles = int.Parse(ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_role"));
            CreateRole(b, "Site Administrator", "Edit Site Configuration");
            Assert.Contains("alert('The specified role name is already in use.');", b.Html);
            Assert.Equal(roles, int.Parse(ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_role")));
        }
    }

    /// <summary>What a browser reads from the console's pages, beyond ConsoleSite's Browser.</summary>
    static class UsersRolesBrowser
    {
        /// <summary>Whether the link is shown enabled (a disabled link button renders without href).</summary>
        public static bool LinkEnabled(this Browser b, string id) => b.LinkHref(id) != null;
    }
}
