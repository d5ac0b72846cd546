using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The mobile console (~/m/) as a phone browser reaches it: signed in at m/login.aspx as admin,
    /// on the default site, with kiosks the kiosk example registers.
    /// </summary>
    [Collection("web console")]
    public class MobileTests
    {
        private readonly ConsoleSite _site;

        public MobileTests(ConsoleSite site) { _site = site; }

        /// <summary>A browser of the mobile application (an Android web view).</summary>
        Browser Phone() => new Browser(_site) { UserAgent = "Mozilla/5.0 (Linux; Android 13; Pixel 7) AppleWebKit/537.36 Chrome/120.0 Mobile Safari/537.36" };

        [Fact]
        public void AdminSignsInSeesTheSiteListAndOpensTheDefaultSiteAndAUserOfNoSiteSeesAnEmptyList()
        {
            var b = Phone();
            b.MobileSignIn("admin", "admin");
            // the site list opens the only site itself; with more sites it lists them
            if (b.Page == "/m/sitelist.aspx")
                Assert.Contains("<span>" + KioskExample.Site + "</span>", b.Html);
            else
                Assert.Equal("/m/siteview.aspx", b.Page);
            b.OpenSite(ConsoleSite.Sql("SELECT site_id FROM tbl_site WHERE site_name = ?", KioskExample.Site));
            Assert.Equal("/m/siteview.aspx", b.Page);
            Assert.Contains("<h1>Site: '" + KioskExample.Site + "'</h1>", b.Html);
            Assert.Contains("<span>" + ConsoleSite.Sql("SELECT MIN(Project) FROM tbl_project p INNER JOIN tbl_site s ON s.site_id = p.site_id WHERE s.site_name = ?", KioskExample.Site) + "</span>", b.Html);

            // A user of no site (made in the desktop console, then taken out of the default site)
            // sees the site list, empty.
            string logon = KioskExample.NewName("u");
            try
            {
                var d = _site.Admin();
                UsersRolesTests.CreateUser(d, logon, "pw-" + logon);
                Assert.Contains("alert('User saved successfully!');", d.Html);
                ConsoleSite.Sql("DELETE FROM tbl_site_members WHERE user_id = (SELECT user_id FROM tbl_user WHERE logon = ?)", logon);
                var user = Phone();
                user.MobileSignIn(logon, "pw-" + logon);
                Assert.Equal("/m/sitelist.aspx", user.Page);
                Assert.Contains("<h1>Site List</h1>", user.Html);
            }
            finally
            {
                ConsoleSite.Sql("DELETE FROM tbl_site_members WHERE user_id = (SELECT user_id FROM tbl_user WHERE logon = ?)", logon);
                UsersRolesTests.RemoveUser(logon);
            }
        }

        [Fact]
        public void AProjectOfTheDefaultSiteListsItsKioskAndOpensIt()
        {
            string kiosk = KioskExample.NewName("m");
            int kid = MobileKiosk.Register(kiosk);
            var b = Phone();
            b.MobileSignIn("admin", "admin");
            b.OpenSite(MobileKiosk.SiteOf(kid));
            b.Follow("ProjectView.aspx?sid=" + MobileKiosk.SiteOf(kid) + "&pid=" + MobileKiosk.ProjectOf(kid));
            Assert.Contains("<h1>Project: '" + ConsoleSite.Sql("SELECT Project FROM tbl_project WHERE Project_ID = ?", MobileKiosk.ProjectOf(kid)) + "'</h1>", b.Html);
            Assert.Contains(kiosk, b.Html);

            b.Follow("KioskView.aspx?sid=" + MobileKiosk.SiteOf(kid) + "&pid=" + MobileKiosk.ProjectOf(kid) + "&kid=" + kid);
            Assert.Equal("/m/kioskview.aspx", b.Page);
            Assert.Contains("<span class=\"lbl\">Kiosk:</span>" + kiosk + "</span>", b.Html);
            Assert.Contains("<span class=\"l\">Memory Load:</span> 1.95 MB", b.Html);
            Assert.Contains("<span class=\"l\">Up Time:</span> 1h 0s", b.Html);
        }

        [Fact]
        public void AGroupOnTheGroupsTabOpensItsKioskInASessionThatOpenedNoProject()
        {
            string kiosk = KioskExample.NewName("m"), group = KioskExample.NewName("g");
            int kid = MobileKiosk.Register(kiosk);
            // The group and its kiosk are made in the desktop console's group view.
            var none = new Dictionary<string, string>();
            var d = _site.Admin();
            d.FollowLink("lnk_groupview");
            d.CreateGroup(group, "3");
            d.Post(none, eventTarget: d.NameOf("tab_Grpmgmt"));
            d.Click("LB_GroupItems");
            d.Post(none, eventTarget: d.NameOf("ImageButton3_l_button"));
            d.Post(new Dictionary<string, string> { { d.PickerBox(kiosk + " / U1"), "on" } }, eventTarget: d.NameOf("ImageButton4_l_button"));
            d.Post(none, eventTarget: d.NameOf("btnSave_l_button"));
            int gid = int.Parse(ConsoleSite.Sql("SELECT group_id FROM tbl_group WHERE group_name = ?", group));
            try
            {
                var b = Phone();
                b.MobileSignIn("admin", "admin");
                b.OpenSite(MobileKiosk.SiteOf(kid));
                b.Follow("SiteView.aspx?sid=" + MobileKiosk.SiteOf(kid) + "&gid=" + gid + "&ti=2");
                b.Follow("KioskView.aspx?sid=" + MobileKiosk.SiteOf(kid) + "&gid=" + gid + "&pid=");
                Assert.Equal("/m/kioskview.aspx", b.Page);
                Assert.Contains("<span class=\"lbl\">Kiosk:</span>" + kiosk + "</span>", b.Html);
            }
            finally
            {
                ConsoleSite.Sql("DELETE FROM tbl_group_kiosk WHERE group_id = ?", gid);
                ConsoleSite.Sql("DELETE FROM tbl_group_group WHERE group_child_id = ?", gid);
                ConsoleSite.Sql("DELETE FROM tbl_group WHERE group_id = ?", gid);
            }
        }

        [Fact]
        public void AKioskInWarningLinksToItsStatusWithTheFailure()
        {
            string kiosk = KioskExample.NewName("m");
            int kid = MobileKiosk.Register(kiosk);
            var b = Phone();
            b.MobileSignIn("admin", "admin");
            MobileKiosk.Open(b, kid);
            // a kiosk in order links nowhere
            Assert.Contains("<span class=\"l\">Status:</span> OK</li>", b.Html);
            Assert.DoesNotContain("KioskStatus.aspx", b.Html);

            // polling more often than the site's interval five times sets the kiosk to warning (a
            // second apart: the endpoint finds the kiosk's current status by its time in seconds)
            for (int i = 0; i < 5; i++)
            {
                Thread.Sleep(1100);
                KioskExample.Send(kiosk, "server_command", "Delta=1");
            }
            MobileKiosk.Open(b, kid);
            Assert.Contains("<span class=\"l\">Status:</span> Warning</li>", b.Html);
            b.Follow("KioskStatus.aspx?ksid=");
            Assert.Equal("/m/kioskstatus.aspx", b.Page);
            Assert.Contains("<td>Kiosk:</td><td>" + kiosk + "</td>", b.Html);
            Assert.Contains("<li class='warn'><div class='c'><span class='l'>Status:</span></div>Warning</li>", b.Html);
            Assert.Contains("<li>Server Command Interval Low (5)</li>", b.Html);
        }

        [Fact]
        public void AnUrgentEventLogEntryIsListedAndShownInDetailAndAStaleLinkIsAnswered()
        {
            string kiosk = KioskExample.NewName("m");
            int kid = MobileKiosk.Register(kiosk);
            string time = DateTime.UtcNow.AddMinutes(-5).ToFileTimeUtc().ToString();
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "mon_kiosk_event_upload", "EV@Log_num=1", "EV@Database=1", "EV@Event_ID=4711", "EV@Type=2",
                "EV@Time=" + time, "EV@Source=DormeRo", "EV=Routine entry"));
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "mon_kiosk_event_upload", "EV@Log_num=2", "EV@Database=1", "EV@Event_ID=4712", "EV@Type=1",
                "EV@Time=" + time, "EV@Source=DormeRo", "EV@urgent_flag=1", "EV=Printer jammed"));
            var b = Phone();
            b.MobileSignIn("admin", "admin");
            MobileKiosk.Open(b, kid);
            // the mobile view lists the urgent entries of the DormeRo log
            Assert.DoesNotContain("Routine entry", b.Html);
            Assert.Contains("<b>DormeRo</b>:<br />Printer jammed", b.Html);

            b.Follow("EventLogDetail.aspx?elidx=0");
            Assert.Equal("/m/eventlogdetail.aspx", b.Page);
            Assert.Contains("<span class=\"l\">Type:</span> Error</li>", b.Html);
            Assert.Contains("<span class=\"l\">Source:</span> DormeRo</li>", b.Html);
            Assert.Contains("<span class=\"l\">Event ID:</span> 4712</li>", b.Html);
            Assert.Contains("<span class=\"l\">Description:</span> Printer jammed</li>", b.Html);

            b.Open("m/EventLogDetail.aspx?elidx=0&eldid=gone");
            Assert.Equal("/error.aspx", b.Page);
            Assert.Contains("Data seems to have expired.", b.Html);
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithThePagesMessage()
        {
            var b = Phone();
            b.MobileSignIn("admin", "not-the-password");
            Assert.Equal("/m/login.aspx", b.Page);
            Assert.Contains("alert('Invalid Logon or Password.');", b.Html);
        }

        [Fact]
        public void APageOpenedWithoutSigningInGoesToItsSignInPage()
        {
            var b = Phone();
            Assert.Equal(HttpStatusCode.OK, b.Open("m/SiteView.aspx?sid=1"));
            Assert.Equal("/m/login.aspx", b.Page);
            Assert.Contains("<h1>Server Login</h1>", b.Html);
            // the desktop console keeps its own sign-in page
            b.Open("main.aspx");
            Assert.Equal("/login.aspx", b.Page);
        }
    }

    /// <summary>Kiosks for the mobile pages, through the kiosk example.</summary>
    static class MobileKiosk
    {
        /// <summary>Registers the kiosk with a first heartbeat that carries the values the kiosk view shows (memory, up time).</summary>
        public static int Register(string kiosk) => KioskExample.Register(kiosk, "HB@swap_kio_used=2048000");

        public static string ProjectOf(int kid) => ConsoleSite.Sql("SELECT project_ID FROM tbl_kiosk WHERE kiosk_id = ?", kid);

        public static string SiteOf(int kid) => ConsoleSite.Sql("SELECT site_id FROM tbl_project WHERE Project_ID = ?", int.Parse(ProjectOf(kid)));

        /// <summary>Opens the kiosk's view from the site view through its project, as the links lead.</summary>
        public static void Open(Browser b, int kid)
        {
            b.OpenSite(SiteOf(kid));
            b.Follow("ProjectView.aspx?sid=" + SiteOf(kid) + "&pid=" + ProjectOf(kid));
            b.Follow("KioskView.aspx?sid=" + SiteOf(kid) + "&pid=" + ProjectOf(kid) + "&kid=" + kid);
        }
    }

    static class MobileBrowser
    {
        /// <summary>Signs in on the mobile sign-in page as a phone browser does.</summary>
        public static void MobileSignIn(this Browser b, string user, string password)
        {
            b.Open("m/login.aspx");
            b.Post(new Dictionary<string, string> { { b.NameOf("txtUser"), user }, { b.NameOf("txtPass"), password } }, b.NameOf("btnLogin"));
        }

        /// <summary>Opens the site from the site list (which opens the only site itself).</summary>
        public static void OpenSite(this Browser b, string sid)
        {
            b.Open("m/SiteList.aspx");
            if (b.Page == "/m/sitelist.aspx")
                b.Follow("SiteView.aspx?sid=" + sid);
        }

        /// <summary>
        /// Opens the first link of the page that starts with the given address (a number at its
        /// end is not the start of a longer one): the mobile lists link through
        /// onclick="window.location..." (the list items escape '&amp;' for script).
        /// </summary>
        public static void Follow(this Browser b, string start)
        {
            string html = b.Html.Replace("\\u0026", "&").Replace("&amp;", "&").Replace("&#39;", "'");
            Match m = Regex.Match(html, "window\\.location(\\.href)?\\s*=\\s*'(" + Regex.Escape(start) + "(?:(?<=\\D)|(?!\\d))[^']*)'");
            Assert.True(m.Success, "No link " + start + " on " + b.Url);
            b.Open(new Uri(new Uri(b.Url), m.Groups[2].Value).ToString());
        }
    }
}
