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
    /// links of the site menu and of the kiosk menu.
    /// </summary>
    [Collection("web console")]
    public class FailuresNotificationsTests
    {
        private readonly ConsoleSite _site;
        static readonly Dictionary<string, string> None = new Dictionary<string, string>();

        public FailuresNotificationsTests(ConsoleSite site) { _site = site; }

        /// <summary>Signs in as admin, opens the site menu from the left navigation and follows one of its links on the given tab to its page.</summary>
        Browser FromSiteMenu(string tab, string link, string page) => ReportsTests.OpenFromSiteMenu(_site, link, page, tab);

        /// <summary>Opens the kiosk's menu as the landing page's status grid links it and follows one of its utilities links.</summary>
        static void FromKioskMenu(Browser b, int kiosk, string link)
        {
            b.KioskMenu(kiosk, "lb_utilities");
            Assert.Equal(HttpStatusCode.OK, b.Click(link));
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
            var b = FromSiteMenu("tabSiteTools", "LB_SiteFailureMgr", "failuremgr.aspx");
            string row = RowPrefix(b, failType, "numThreshold");
            b.Press("btnSave", new Dictionary<string, string> { { row + "numThreshold", "0" }, { row + "ddlNewStatus", "2" } });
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
                b.Press("btnResetDefaults");
            }
            b.Open(b.Url);
            Assert.Contains("name=\"" + row + "numThreshold\" value=\"3\"", b.Html);
            Assert.Matches("(?s)name=\"" + Regex.Escape(row) + "ddlNewStatus\"((?!</select>).)*<option selected=\"selected\" value=\"0\">Ignore</option>", b.Html);
            Assert.Equal("0", Status(kiosk));
        }

        /// <summary>
        /// A mail address set on the site's notifications for missed heartbeats gets the LORNETIX
        /// service's mail (scripts/service.sh, its SMTP log) once a kiosk registered through the
        /// kiosk example has missed its heartbeats. The address typed again in capitals is added
        /// beside it, and the page still opens.
        /// </summary>
        [Fact]
        public void ASiteNotificationMailsTheAddressWhenAKioskMissesItsHeartbeats()
        {
            string name = KioskExample.NewName("n"), address = "ops-" + name + "@example.test";
            int kiosk = KioskExample.Register(name);
            var b = FromSiteMenu("tabSiteTools", "LB_SiteNotifications", "kiosknotifications.aspx");
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlSelectAddr"), "0" } }, b.NameOf("btnSelectAddr"));
            b.Post(new Dictionary<string, string> { { b.NameOf("txtEmailAddr"), address }, { b.NameOf("chkMissedHB"), "on" } }, b.NameOf("btnAddRule"));
            Assert.Contains("Currently Editing " + address, b.Html);
            b.Post(None, b.NameOf("btnSaveAddr"));
            Assert.Contains(">" + address + "</option>", b.Html);

            string site = ConsoleSite.Sql("SELECT site_id FROM tbl_site WHERE site_name = ?", KioskExample.Site);
            string[] smtp = { ConsoleSite.Sql("SELECT site_smtp_server FROM tbl_site WHERE site_id = ?", site), ConsoleSite.Sql("SELECT site_smtp_port FROM tbl_site WHERE site_id = ?", site),
                ConsoleSite.Sql("SELECT site_from_email FROM tbl_site WHERE site_id = ?", site) };
            string log = Path.Combine(Environment.GetEnvironmentVariable("DORMERO_RUN") ?? Path.Combine(ServiceRun.Top, ".run"), "service", "smtp.log");
            try
            {
                // The address typed again in capitals is added beside it, and the page opens again.
                b = FromSiteMenu("tabSiteTools", "LB_SiteNotifications", "kiosknotifications.aspx");
                b.Post(new Dictionary<string, string> { { b.NameOf("ddlSelectAddr"), "0" } }, b.NameOf("btnSelectAddr"));
                b.Post(new Dictionary<string, string> { { b.NameOf("txtEmailAddr"), address.ToUpperInvariant() }, { b.NameOf("chkMissedHB"), "on" } }, b.NameOf("btnAddRule"));
                Assert.Contains("Currently Editing " + address.ToUpperInvariant(), b.Html);
                b.Post(None, b.NameOf("btnSaveAddr"));
                Assert.Contains(">" + address + "</option>", b.Html);
                b = FromSiteMenu("tabSiteTools", "LB_SiteNotifications", "kiosknotifications.aspx");
                Assert.Contains(">" + address + "</option>", b.Html);

                // The site's mail goes through the SMTP server scripts/service.sh starts.
                b = FromSiteMenu("tabSiteTools", "LB_SiteSettings", "sitesettings.aspx");
                var f = b.Fields();
                f[b.NameOf("TB_From_Addr")] = "server@example.test";
                f[b.NameOf("TB_SMTP_Addr")] = "127.0.0.1";
                f[b.NameOf("numSMTPPort")] = "2525";
                b.Press("btnSave", f);
                Assert.Equal("/sitemgmt.aspx", b.Page);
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
                const string ofAddress = "SELECT e.email_site_id FROM tbl_email_site e JOIN tbl_email_address a ON a.email_address_id = e.email_address_id WHERE LOWER(a.email_address) = ?";
                ConsoleSite.Sql("DELETE FROM tbl_emailrules_site WHERE email_site_id IN (" + ofAddress + ")", address);
                ConsoleSite.Sql("DELETE FROM tbl_email_site WHERE email_site_id IN (SELECT email_site_id FROM (" + ofAddress + ") AS t)", address);
            }
        }

        /// <summary>The value of the option with the given text in the select list.</summary>
        static string Option(Browser b, string select, string text)
        {
            string value = b.OptionValue(select, text);
            Assert.True(value != null, "No option " + text + " in " + select);
            return value;
        }

        /// <summary>
        /// Adds the component type on the site menu's MTBF component types page, then opens the MTBF
        /// components page of a new kiosk of that name, registered through the kiosk example, from its kiosk menu.
        /// </summary>
        Browser KioskComponentsWithNewType(string type, string kiosk)
        {
            int id = KioskExample.Register(kiosk);
            var b = FromSiteMenu("tabSiteTools", "LB_MTBFEditCompTypes", "mtbfsitecomponents.aspx");
            b.Post(None, b.NameOf("btnAddComp"));
            b.Post(new Dictionary<string, string> { { b.NameOf("txtCompTypeDesc"), type } }, b.NameOf("btnSaveCompType"));
            Assert.Contains("MTBF Component Type saved successfully.", b.Html);
            Assert.Contains("<td>" + type + "</td>", b.Html);
            FromKioskMenu(b, id, "LB_MTBFKioskComponents");
            Assert.Equal("/mtbfkioskcomponents.aspx", b.Page);
            Assert.Contains("<span class='kiosklbl'>Kiosk: </span>" + kiosk, b.Html);
            return b;
        }

        /// <summary>Adds a component of the type to the kiosk shown on the MTBF components page.</summary>
        static void AddComponent(Browser b, string type, string description, string serial)
        {
            b.Post(None, b.NameOf("btnAddComp"));
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlMTBF"), Option(b, "ddlMTBF", type) }, { b.NameOf("txtDesc"), description }, { b.NameOf("txtSerial"), serial } }, b.NameOf("btnSaveAddComps"));
            Assert.Contains("MTBF Component saved successfully.", b.Html);
        }

        /// <summary>
        /// A component type added on the site menu, a kiosk given two components with serial numbers
        /// and one of them replaced (the new part's serial entered): the device overview lists the
        /// replaced part with the date it went out, the serial-number history finds both parts of
        /// that place, and the status report shows the type now and in its history.
        /// </summary>
        [Fact]
        public void AKiosksComponentsAreReplacedAndTheMtbfPagesShowThem()
        {
            string type = KioskExample.NewName("type"), name = KioskExample.NewName("m"), serial = name.ToUpperInvariant();
            var b = KioskComponentsWithNewType(type, name);
            AddComponent(b, type, "front printer", serial + "-A1");
            AddComponent(b, type, "back printer", serial + "-B1");
            string row = RowPrefix(b, serial + "-A1", "chkSelComp");
            b.Post(new Dictionary<string, string> { { row + "chkSelComp", "on" } }, b.NameOf("btnReplaceComp"));
            Assert.Contains("MTBF Component(s) replaced successfully.", b.Html);
            b.PostForm(None, row + "lbEdit");
            Assert.Contains("value=\"" + serial + "-A1\"", b.Html);
            b.Post(new Dictionary<string, string> { { b.NameOf("txtESerial"), serial + "-A2" } }, b.NameOf("btnSaveEditComps"));
            Assert.Contains("<td>" + serial + "-A2</td>", b.Html);
            Assert.Contains("<td>" + serial + "-B1</td>", b.Html);

            b = FromSiteMenu("tabSiteReports", "LB_MTBF_Devices", "mtbfdeviceoverview.aspx");
            Assert.Contains("<td>" + serial + "-A2</td>", b.Html);
            Assert.DoesNotContain(serial + "-A1", b.Html);
            b.Post(None, eventTarget: b.NameOf("chkShowCurrentOnly"));
            Assert.Matches("<td>" + serial + "-A1</td>((?!</tr>).)*<td>\\d+/\\d+/\\d+ [\\d:]+</td><td>\\d+/\\d+/\\d+ [\\d:]+</td>", b.Html);

            // Nothing in the console links the serial-number history; it is opened by its address.
            b.Open("MTBFSerialNumberHistory.aspx?mode=1");
            b.Press("btnViewReport", new Dictionary<string, string> { { b.NameOf("ddlDeviceName"), Option(b, "ddlDeviceName", type) }, { b.NameOf("txtSerialNum"), serial + "-A" } });
            Assert.Contains("<td>" + serial + "-A1</td>", b.Html);
            Assert.Contains("<td>" + serial + "-A2</td>", b.Html);
            Assert.DoesNotContain(serial + "-B1", b.Html);

            b = FromSiteMenu("tabSiteReports", "LB_MTBF_Status", "mtbfcomponentstatusreport.aspx");
            Assert.Matches("(?s)Current Average MTBF Data for Site.*<td>" + type + "</td>.*Historical MTBF DATA for Site.*<td>" + type + "</td>", b.Html);
        }

        /// <summary>Editing a component that another session has removed meanwhile is answered with the page's own message.</summary>
        [Fact]
        public void EditingAComponentRemovedMeanwhileIsAnsweredWithThePagesMessage()
        {
            string type = KioskExample.NewName("type"), name = KioskExample.NewName("m");
            var b = KioskComponentsWithNewType(type, name);
            AddComponent(b, type, "kiosk printer", name + "-P1");

            var other = new Browser(_site);
            other.SignIn("admin", "admin");
            FromKioskMenu(other, int.Parse(ConsoleSite.Sql("SELECT kiosk_id FROM tbl_kiosk WHERE kiosk_name = ?", name)), "LB_MTBFKioskComponents");
            other.Post(new Dictionary<string, string> { { RowPrefix(other, name + "-P1", "chkSelComp") + "chkSelComp", "on" } }, other.NameOf("btnDeleteComp"));
            Assert.Contains("MTBF Component(s) deleted successfully.", other.Html);

            b.PostForm(None, RowPrefix(b, name + "-P1", "chkSelComp") + "lbEdit");
            Assert.Contains("Kiosk Component failed to load.", b.Html);
        }

        /// <summary>
        /// The kiosk menu's push notifications page reads the mobile users from tbl_user_mobile,
        /// which CreateDB's 4.8.4 module drops: on the current schema it ends on the error page.
        /// </summary>
        [Fact]
        public void PushNotificationsEndOnTheErrorPageOnTheCurrentSchema()
        {
            int kiosk = KioskExample.Register(KioskExample.NewName("p"));
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            FromKioskMenu(b, kiosk, "LB_PushNotify");
            Assert.Equal("/error.aspx", b.Page);
            Assert.Contains("tbl_user_mobile&#39; doesn&#39;t exist", b.Html);
        }

        /// <summary>A weekly quiet-hours window of the site is kept after a reload, and deleting it takes it off the list.</summary>
        [Fact]
        public void QuietHoursAreKeptAfterAReload()
        {
            string description = KioskExample.NewName("quiet");
            var b = FromSiteMenu("tabSiteTools", "LB_QuietHours", "quiethours.aspx");
            b.Press("btnAddSchedule");
            b.Press("btnSaveSched", new Dictionary<string, string>
            {
                { b.NameOf("txtDescription"), description }, { b.NameOf("ddlMode"), "2" }, { b.NameOf("cblDaysOfWeek_0"), "on" },
                { b.NameOf("txtStartTime"), "01:30" }, { b.NameOf("txtDuration"), "90" },
            });
            b.Press("btnSaveAll");

            b.Open(b.Url);
            Match row = Regex.Match(b.Html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;(Select\\$\\d+)&#39;\\)\"[^>]*>((?!</tr>).)*" + description, RegexOptions.Singleline);
            Assert.True(row.Success, "The schedule is not listed after a reload");
            Assert.Matches(description + "((?!</tr>).)*Weekly((?!</tr>).)*01:30:00((?!</tr>).)*01:30:00", b.Html);

            b.PostForm(None, row.Groups[1].Value, row.Groups[2].Value);
            Assert.Contains("value=\"" + description + "\"", b.Html);
            b.Press("btnDeleteSched");
            b.Press("btnSaveAll");
            b.Open(b.Url);
            Assert.DoesNotContain(description, b.Html);
        }
    }
}
