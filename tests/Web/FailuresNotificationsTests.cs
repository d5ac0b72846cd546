using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Tests.Service;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The failure manager, notifications, quiet hours and MTBF pages over HTTP, opened from the
    /// site menu's tools and reports tabs.
    /// </summary>
    [Collection("web console")]
    public class FailuresNotificationsTests
    {
        private readonly ConsoleSite _site;

        public FailuresNotificationsTests(ConsoleSite site) { _site = site; }

        /// <summary>Signs in as admin, opens the site menu from the left navigation and follows one of its links on the given tab.</summary>
        Browser FromSiteMenu(string tab, string link)
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            Match nav = Regex.Match(b.Html, "<a[^>]*id=\"[^\"]*lnk_sites\"[^>]*href=\"([^\"]+)\"");
            Assert.True(nav.Success, "No Site Management link in the left navigation");
            b.Open(WebUtility.HtmlDecode(nav.Groups[1].Value));
            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf(tab));
            Assert.Equal(HttpStatusCode.OK, b.Click(link));
            return b;
        }

        /// <summary>The form-name prefix of the controls in the grid row that shows the text.</summary>
        static string RowPrefix(Browser b, string text, string control)
        {
            Match row = Regex.Match(b.Html, "<tr[^>]*>((?!</tr>).)*" + Regex.Escape(text) + "((?!</tr>).)*</tr>", RegexOptions.Singleline);
            Assert.True(row.Success, "No row showing " + text);
            Match name = Regex.Match(row.Value, "name=\"([^\"]*\\$)" + control + "\"");
            Assert.True(name.Success, "No " + control + " in the row showing " + text);
            return name.Groups[1].Value;
        }

        static string Status(int kiosk)
        {
            return ConsoleSite.Sql("SELECT severity_level FROM tbl_status_hist WHERE kiosk_id = ? ORDER BY statushist_id DESC LIMIT 1", kiosk);
        }

        /// <summary>
        /// The site's handling of missed heartbeats is set to Error from the first miss: it is kept
        /// after a reload, reaches the site's kiosks (whose status follows at once), and Reset to
        /// Defaults brings back the default threshold and status.
        /// </summary>
        [Fact]
        public void FailTypeHandlingIsKeptAfterAReloadAndResetToTheDefaults()
        {
            const string failType = "Kiosk Missed Consecutive Heartbeats";
            int kiosk = KioskExample.Register(KioskExample.NewName("f"));
            var b = FromSiteMenu("tabSiteTools", "LB_SiteFailureMgr");
            Assert.Equal("/failuremgr.aspx", b.Page);
            string row = RowPrefix(b, failType, "numThreshold");
            b.Post(new Dictionary<string, string> { { row + "numThreshold", "0" }, { row + "ddlNewStatus", "2" } }, eventTarget: b.NameOf("btnSave_l_button"));
            try
            {
                b.Open(b.Url);
                Assert.Contains("name=\"" + row + "numThreshold\" value=\"0\"", b.Html);
                Assert.Matches("(?s)name=\"" + Regex.Escape(row) + "ddlNewStatus\"((?!</select>).)*<option selected=\"selected\" value=\"2\">Error</option>", b.Html);
                Assert.Equal("0|2", ConsoleSite.Sql("SELECT CONCAT(occur_count, '|', event_newstatus) FROM tbl_failalert_kiosk WHERE kiosk_id = ? AND failtype_id = 1", kiosk));
                Assert.Equal("2", Status(kiosk));
            }
            finally
            {
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnResetDefaults_l_button"));
            }
            b.Open(b.Url);
            Assert.Contains("name=\"" + row + "numThreshold\" value=\"3\"", b.Html);
            Assert.Matches("(?s)name=\"" + Regex.Escape(row) + "ddlNewStatus\"((?!</select>).)*<option selected=\"selected\" value=\"0\">Ignore</option>", b.Html);
            Assert.Equal("0", Status(kiosk));
        }

        /// <summary>
        /// A mail address set on the site's notifications for missed heartbeats gets the LORNETIX
        /// service's mail (scripts/service.sh, its SMTP log) once a kiosk registered through the
        /// kiosk example has missed its heartbeats.
        /// </summary>
        [Fact]
        public void ASiteNotificationMailsTheAddressWhenAKioskMissesItsHeartbeats()
        {
            string name = KioskExample.NewName("n"), address = "ops-" + name + "@example.test";
            int kiosk = KioskExample.Register(name);
            var b = FromSiteMenu("tabSiteTools", "LB_SiteNotifications");
            Assert.Equal("/kiosknotifications.aspx", b.Page);
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlSelectAddr"), "0" } }, b.NameOf("btnSelectAddr"));
            b.Post(new Dictionary<string, string> { { b.NameOf("txtEmailAddr"), address }, { b.NameOf("chkMissedHB"), "on" } }, b.NameOf("btnAddRule"));
            Assert.Contains("Currently Editing " + address, b.Html);
            b.Post(new Dictionary<string, string>(), b.NameOf("btnSaveAddr"));
            Assert.Contains(">" + address + "</option>", b.Html);

            string site = ConsoleSite.Sql("SELECT site_id FROM tbl_site WHERE site_name = ?", KioskExample.Site);
            string[] smtp = { ConsoleSite.Sql("SELECT site_smtp_server FROM tbl_site WHERE site_id = ?", site), ConsoleSite.Sql("SELECT site_smtp_port FROM tbl_site WHERE site_id = ?", site),
                ConsoleSite.Sql("SELECT site_from_email FROM tbl_site WHERE site_id = ?", site) };
            string log = Path.Combine(Environment.GetEnvironmentVariable("DORMERO_RUN") ?? Path.Combine(ServiceRun.Top, ".run"), "service", "smtp.log");
            try
            {
                ConsoleSite.Sql("UPDATE tbl_site SET site_smtp_server = '127.0.0.1', site_smtp_port = 2525, site_from_email = 'server@example.test' WHERE site_id = ?", site);
                // The kiosk's last heartbeat two hours back: at its 15 minute interval, 6 missed.
                ConsoleSite.Sql("UPDATE tbl_heartbeat SET server_timestamp = ? WHERE kiosk_id = ?", DateTime.Now.AddHours(-2), kiosk);
                Assert.Equal(0, ServiceRun.Bash("bash scripts/service.sh start"));
                string mail = string.Empty;
                for (var sw = Stopwatch.StartNew(); sw.Elapsed.TotalSeconds < 120 && !mail.Contains("Missed heartbeat: " + name); Thread.Sleep(2000))
                    mail = File.Exists(log) ? File.ReadAllText(log) : string.Empty;
                Assert.Matches("To: [^\\n]*" + Regex.Escape(address) + "[^\\n]*\\nSubject: DormeRo Missed heartbeat: " + name + " - U1", mail);
            }
            finally
            {
                ServiceRun.Bash("bash scripts/service.sh stop");
                ConsoleSite.Sql("UPDATE tbl_site SET site_smtp_server = NULLIF(?, ''), site_smtp_port = NULLIF(?, ''), site_from_email = NULLIF(?, '') WHERE site_id = ?", smtp[0], smtp[1], smtp[2], site);
                const string ofAddress = "SELECT e.email_site_id FROM tbl_email_site e JOIN tbl_email_address a ON a.email_address_id = e.email_address_id WHERE a.email_address = ?";
                ConsoleSite.Sql("DELETE FROM tbl_emailrules_site WHERE email_site_id IN (" + ofAddress + ")", address);
                ConsoleSite.Sql("DELETE FROM tbl_email_site WHERE email_site_id IN (SELECT email_site_id FROM (" + ofAddress + ") AS t)", address);
            }
        }

        /// <summary>A weekly quiet-hours window of the site is kept after a reload, and deleting it takes it off the list.</summary>
        [Fact]
        public void QuietHoursAreKeptAfterAReload()
        {
            string description = KioskExample.NewName("quiet");
            var b = FromSiteMenu("tabSiteTools", "LB_QuietHours");
            Assert.Equal("/quiethours.aspx", b.Page);
            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnAddSchedule_l_button"));
            b.Post(new Dictionary<string, string>
            {
                { b.NameOf("txtDescription"), description }, { b.NameOf("ddlMode"), "2" }, { b.NameOf("cblDaysOfWeek_0"), "on" },
                { b.NameOf("txtStartTime"), "01:30" }, { b.NameOf("txtDuration"), "90" },
            }, eventTarget: b.NameOf("btnSaveSched_l_button"));
            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnSaveAll_l_button"));

            b.Open(b.Url);
            Match row = Regex.Match(b.Html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;(Select\\$\\d+)&#39;\\)\"[^>]*>((?!</tr>).)*" + description, RegexOptions.Singleline);
            Assert.True(row.Success, "The schedule is not listed after a reload");
            Assert.Matches(description + "((?!</tr>).)*Weekly((?!</tr>).)*01:30:00((?!</tr>).)*01:30:00", b.Html);

            b.Post(new Dictionary<string, string> { { "__EVENTTARGET", row.Groups[1].Value }, { "__EVENTARGUMENT", row.Groups[2].Value } });
            Assert.Contains("value=\"" + description + "\"", b.Html);
            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnDeleteSched_l_button"));
            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnSaveAll_l_button"));
            b.Open(b.Url);
            Assert.DoesNotContain(description, b.Html);
        }
    }
}
