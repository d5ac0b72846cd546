using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Net;
using System.Text.RegularExpressions;
using KioskClient;
using serverlib.Kiosks;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// A kiosk's histories over HTTP, opened from kiosk management as admin: heartbeats and the
    /// detail of one, status changes, server and system commands, statistics uploads, content
    /// updates and the user journal the pages embed, on what the kiosk example sent. Each test
    /// uses a kiosk of its own and deletes it afterwards (ReportsTests.WithKiosk).
    /// </summary>
    [Collection("web console")]
    public class HistoriesTests
    {
        private readonly ConsoleSite _site;

        public HistoriesTests(ConsoleSite site) { _site = site; }

        static readonly Dictionary<string, string> None = new Dictionary<string, string>();

        static DateTime Cell(string text) => DateTime.Parse(text, CultureInfo.InvariantCulture);

        static void Heartbeat(string kiosk, int upTime, long freeOnC, params string[] more) =>
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "mon_kiosk_heartbeat", new[] { "HB@heartbeat_interval=15", "HB@up_time=" + upTime, "HB@time_zone_bias=0",
                "HB/DRV/D@l=C:;f=" + freeOnC }.Concat(more).ToArray()));

        /// <summary>Signs in as admin, opens kiosk management for the kiosk and shows the given tab.</summary>
        Browser KioskManagement(int kid, string tab)
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            b.KioskMenu(kid, tab);
            return b;
        }

        /// <summary>Opens a history page through its link on the given tab of kiosk management.</summary>
        Browser History(int kid, string tab, string link, string page)
        {
            var b = KioskManagement(kid, tab);
            Assert.Equal(HttpStatusCode.OK, b.Click(link));
            Assert.Equal(page, b.Page);
            return b;
        }

        /// <summary>
        /// Three heartbeats, the second with drive C: almost full, a printer low on paper and a WMI
        /// value; a heartbeat id that is no number is refused with the detail page's message.
        /// </summary>
        [Fact]
        public void TheHeartbeatsAKioskSentAreListedAndOneShowsItsDrivesInDetail()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                Heartbeat(kiosk, 4500, 104857600, "HB/DRV/D@l=D:;f=21474836480", "HB/MD/DV@n=Receipt printer;s=4;t=1", "HB/MD/DV/NV@n=Paper;v=low",
                    "HB/WMI/I@c=Win32_BIOS;p=Version;v=1.2");
                Heartbeat(kiosk, 5400, 943718400);

                var b = History(kid, "lb_reports", "btnHeartbeats", "/kiosk_heartbeat.aspx");
                var rows = b.Rows("gvHBs");
                // The three came within a second or two: the page orders them by time, not by up time.
                Assert.Equal(new[] { "1 hour 0 seconds", "1 hour 15 minutes 0 seconds", "1 hour 30 minutes 0 seconds" }, rows.Select(r => r[2]).OrderBy(t => t));
                Assert.All(rows, r => Assert.Equal("15", r[1]));

                Match full = Regex.Match(b.Html, "(?s)kiosk_heartbeat_det.aspx\\?hbid=(\\d+)(?:(?!</tr>).)*1 hour 15 minutes 0 seconds");
                Assert.True(full.Success, "No heartbeat with its detail link");
                Assert.Equal(HttpStatusCode.OK, b.Open("kiosk_heartbeat_det.aspx?hbid=" + full.Groups[1].Value));
                Assert.Contains("<th>Drive C:</th><td>100 MB free</td>", b.Html);
                Assert.Contains("<th>Drive D:</th><td>20 GB free</td>", b.Html);
                Assert.Contains("<th>Up Time</th><td>1 hour 15 minutes 0 seconds</td>", b.Html);
                Assert.Contains("Receipt printer", b.Html);
                Assert.Contains("The device is low on paper.", b.Html);
                Assert.Contains("<td>Paper</td><td>low</td>", b.Html);
                Assert.Contains("<td>Win32_BIOS</td><td>Version</td><td>1.2</td>", b.Html);

                b.Open("kiosk_heartbeat_det.aspx?hbid=latest");
                Assert.Equal("/error.aspx", b.Page);
                Assert.Contains("Invalid heartbeat id specified.", b.Html);
            });
        }

        /// <summary>
        /// The kiosk's failure settings make a nearly full drive C: an error and an error in its
        /// DormeRo event log a warning (the failure manager page that stores them is not in the
        /// build yet, so they are written as it stores them); the status history shows each change
        /// with its reason.
        /// </summary>
        [Fact]
        public void TheStatusChangesOfAKioskAreListedWithTheirReasons()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                ConsoleSite.Sql("INSERT INTO tbl_failalert_kiosk (kiosk_id, failtype_id, occur_count, event_newstatus) VALUES (?, 3, 1, 2), (?, 7, 1, 1)", kid, kid);
                // The endpoint finds the kiosk's current status by its time in whole seconds: one
                // request a second, as a kiosk sends them.
                Thread.Sleep(1100);
                Heartbeat(kiosk, 4500, 104857600);
                Thread.Sleep(1100);
                Heartbeat(kiosk, 5400, 943718400);
                Thread.Sleep(1100);
                Assert.StartsWith("OK", KioskExample.Send(kiosk, "mon_kiosk_event_upload", "EV@Log_num=1", "EV@Database=1", "EV@Event_ID=1001", "EV@Type=1",
                    "EV@Time=" + ReportsTests.Filetime(DateTime.UtcNow), "EV@Source=DormeRo", "EV=Printer jammed"));

                var b = KioskManagement(kid, "lb_reports");
                Assert.Contains("Current Status: Warn", b.Html);
                b.Post(new Dictionary<string, string> { { b.NameOf("ImgKioskStatusBar") + ".x", "1" }, { b.NameOf("ImgKioskStatusBar") + ".y", "1" } });
                Assert.Equal("/kiosk_status_hist.aspx", b.Page);
                Assert.Equal(new[] { "1", "0", "2" }, b.Rows("HistoryGrid").Select(r => r[1]));
                Assert.Contains("ShowTooltip(&#39;Hard Drive Low on Space ( &lt; 500M free )&lt;br />", b.Html);
                Assert.Contains("ShowTooltip(&#39;Event log of type &quot;App Log (Dormero)&quot; - &quot;Error&quot; (1)&lt;br />", b.Html);
            });
        }

        /// <summary>
        /// A command queued on the kiosk's server command page reaches the kiosk on its poll; the
        /// history shows it with the time the kiosk's own clock gave.
        /// </summary>
        [Fact]
        public void AServerCommandTheKioskWasSentIsListedWithTheKiosksTime()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                var b = History(kid, "lb_utilities", "LB_SrvrCmdMgmt", "/server_cmd_mgmt.aspx");
                b.Post(None, eventTarget: b.NameOf("btnNew_l_button"));
                b.Post(new Dictionary<string, string> { { b.NameOf("ddlCommandType"), "7" } }, eventTarget: b.NameOf("btnAdd_l_button"));
                Assert.Contains("Command successfully queued.", b.Html);
                DateTime kioskClock = DateTime.UtcNow.AddHours(-3);
                Assert.Contains("Cmd=\"7\"", new KioskRequest(KioskExample.Site, kiosk, "U1", "server_command", "Delta=600") { Time = kioskClock }.Post(KioskExample.Url));

                b = History(kid, "lb_history", "LinkButton3", "/srvrcmd_hist.aspx");
                string[] row = b.Rows("gvHistory").Single();
                Assert.Equal("7", row[0]);
                Assert.True(Math.Abs((Cell(row[3]) - DateTime.Now).TotalMinutes) < 5, "Sent at " + row[3]);
                Assert.True(Math.Abs((Cell(row[4]) - kioskClock).TotalMinutes) < 5, "Kiosk time " + row[4]);
            });
        }

        [Fact]
        public void TheStatisticsAKioskUploadedAreListedBySession()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                DateTime begin = DateTime.UtcNow.AddMinutes(-30);
                Assert.StartsWith("OK", KioskExample.Send(kiosk, "stat_save_summary", "S@stats_id=1", "S@session_guid=" + Guid.NewGuid(), "S@session_begin_ts=" + ReportsTests.Filetime(begin),
                    "S@session_end_ts=" + ReportsTests.Filetime(begin.AddSeconds(185)), "S@session_duration=185", "S@kiosk_netbios_name=KIOSK1"));

                var b = History(kid, "lb_history", "LinkButton4", "/kiosk_statsupload_hist.aspx");
                string[] row = b.Rows("gvStatsUploadHist").Single();
                Assert.Equal("185", row[2]);
                Assert.True(Math.Abs((Cell(row[0]) - begin.ToLocalTime()).TotalSeconds) < 2, "Session begin " + row[0]);
                Assert.Contains("Uploaded on ", b.Html);
            });
        }

        /// <summary>
        /// A system command applied to the kiosk on its custom command page is downloaded and
        /// completed by the kiosk: the system command history shows when, and the content update
        /// history the file it fetched.
        /// </summary>
        [Fact]
        public void ASystemCommandTheKioskRanAndTheFileItDownloadedAreListed()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                var b = History(kid, "lb_utilities", "LB_SysCmdMgmt", "/syscmdmgmt.aspx");
                b.Press("btnAddNew", new Dictionary<string, string> { { b.NameOf("ddlAction"), "1" }, { b.NameOf("wdteExecDate"), DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm") } });
                string list = KioskExample.Send(kiosk, "upd_con_list_stdcomp", @"Base=C:\Kiosk");
                Assert.StartsWith("OK", list);
                Assert.Contains("File=\"reboot.bat\"", list);
                Assert.StartsWith("OK", KioskExample.Send(kiosk, "upd_file_log", "ID=cmd:1"));
                Assert.StartsWith("OK", KioskExample.Send(kiosk, "upd_con_update_complete"));

                b = History(kid, "lb_history", "LinkButton2", "/syscmd_hist.aspx");
                string[] row = b.Rows("gvHistory").Single();
                Assert.Equal(new[] { "Reboot the Kiosk", "reboot.bat", "service_cmd" }, row.Take(3));
                Assert.True(Cell(row[4]) <= Cell(row[5]), "Downloaded " + row[4] + ", completed " + row[5]);

                b = History(kid, "lb_history", "LinkButton1", "/kiosk_update_hist.aspx");
                row = b.Rows("gvUpdateHist").Single();
                Assert.Equal(new[] { @"C:\Kiosk\dormero_lornetix_syscmd", "reboot.bat" }, row.Take(2));
                Assert.Contains("Update Session ID " + ConsoleSite.Sql("SELECT ContentUpdateSession FROM tbl_kiosk WHERE kiosk_id = ?", kid), b.Html);
            });
        }

        /// <summary>
        /// An entry written through the journal control of a history page is listed back by the
        /// control, on that page and on another of the kiosk's pages.
        /// </summary>
        [Fact]
        public void AJournalEntryWrittenThroughTheControlIsListedBack()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                string summary = KioskExample.NewName("note");
                var b = History(kid, "lb_history", "LinkButton3", "/srvrcmd_hist.aspx");
                Assert.Matches("Journal \\(<span id=\"[^\"]*lblShowJournal\">0</span>\\)", b.Html);
                b.Post(None, eventTarget: b.NameOf("btnShowJournal_hid"));
                Assert.Contains("No journal entries.", b.Html);
                string tabs = Regex.Match(b.Html, "__doPostBack\\(&#39;([^&]*tcJournalTabs)&#39;,&#39;1&#39;\\)").Groups[1].Value;
                b.Post(new Dictionary<string, string> { { "__EVENTTARGET", tabs }, { "__EVENTARGUMENT", "1" } });
                b.Post(new Dictionary<string, string>
                {
                    { b.NameOf("txtAddEntrySum"), summary }, { b.NameOf("txtAddEntryText"), "Replaced the receipt printer." },
                    { b.NameOf("btnAddEntry") + ".x", "1" }, { b.NameOf("btnAddEntry") + ".y", "1" },
                });
                Assert.Equal(summary, b.Rows("gvPrivateEntries").Single()[2]);
                Assert.Matches("Journal \\(<span id=\"[^\"]*lblShowJournal\">1</span>\\)", b.Html);

                b = History(kid, "lb_reports", "btnHeartbeats", "/kiosk_heartbeat.aspx");
                b.Post(None, eventTarget: b.NameOf("btnShowJournal_hid"));
                Assert.Equal(summary, b.Rows("gvPrivateEntries").Single()[2]);
                b.Post(new Dictionary<string, string> { { "__EVENTTARGET", Regex.Match(b.Html, "__doPostBack\\(&#39;([^&]*gvPrivateEntries)&#39;,&#39;Select\\$0&#39;\\)").Groups[1].Value }, { "__EVENTARGUMENT", "Select$0" } });
                Assert.Contains("Replaced the receipt printer.</textarea>", b.Html);
            });
        }

        /// <summary>
        /// A kiosk deleted while its heartbeat history is open: the page, asked again, finds
        /// nothing for the kiosk id and says so.
        /// </summary>
        [Fact]
        public void AHistoryPageAskedForAKioskThatNoLongerExistsListsNothing()
        {
            string kiosk = KioskExample.NewName("h");
            int kid = KioskExample.Register(kiosk);
            var b = History(kid, "lb_reports", "btnHeartbeats", "/kiosk_heartbeat.aspx");
            Assert.Single(b.Rows("gvHBs"));
            KioskSettings.DeleteKiosk(ReportsTests.Admin(), kid);
            b.Submit("btnViewHBs");
            Assert.Equal("/kiosk_heartbeat.aspx", b.Page);
            Assert.Contains("No heartbeats in this period.", b.Html);
            Assert.Empty(b.Rows("gvHBs"));
        }
    }
}
