/*
 * Tests the console's report pages over HTTP, signed in as admin, against data a fresh kiosk sends
 * through the kiosk endpoint. Most tests run inside WithKiosk, which registers a kiosk, runs the
 * test body and deletes the kiosk through KioskSettings with a token from Admin, even when an
 * assertion throws. The bodies feed heartbeats, events or statistics sessions, open the report
 * from a site menu tab, submit date ranges and compare grid rows and CSV exports. Day and Filetime
 * turn dates into the texts the report fields and the kiosk requests carry, and ReportPageSteps
 * adds reading a numeric label to Browser.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using serverlib;
using serverlib.Kiosks;
using serverlib.Users.Roles;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The kiosk and site reports over HTTP, as admin, on kiosks, heartbeats, events and sessions
    /// the kiosk example sent. Each test uses a kiosk of its own and deletes it afterwards; rows of
    /// other kiosks of the site are left out of the comparisons.
    /// </summary>
    [Collection("web console")]
    public class ReportsTests
    {
        private readonly ConsoleSite _site;

        public ReportsTests(ConsoleSite site) { _site = site; }

        /// <summary>
        /// A range in January 2020; the tests expect it to hold no rows and zero counts.
        /// </summary>
        const string NoDate = "2020-01-01", NoDateEnd = "2020-01-31";

        /// <summary>
        /// The invariant culture keeps the digits and dash separators of the date fields the same
        /// under any thread culture.
        /// </summary>
        internal static string Day(DateTime d) => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// A Windows file time (100-nanosecond ticks since 1601, UTC) as a decimal string, the form
        /// the kiosk requests use for EV@Time and the S@ timestamps; callers pass UtcNow or a
        /// Utc-kind value, which ToFileTimeUtc takes as UTC.
        /// </summary>
        internal static string Filetime(DateTime utc) => utc.ToFileTimeUtc().ToString();

        /// <summary>
        /// Signs in straight against the database, not over HTTP, with a connection of its own that
        /// is disposed on return; the token is what KioskSettings.SaveSettings and DeleteKiosk
        /// take.
        /// </summary>
        internal static UserToken Admin()
        {
            using (var dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return Security.AuthenticateUser("admin", "admin", dbc).UserToken;
            }
        }

        /// <summary>Registers a kiosk through the kiosk example, runs the test and deletes the kiosk as the console does.</summary>
        internal static void WithKiosk(Action<string, int> test)
        {
            string kiosk = KioskExample.NewName("r");
            // Registering sends the first heartbeat, so every test's kiosk already has one
            // heartbeat before its body runs.
            int kid = KioskExample.Register(kiosk);
            // The finally block deletes the kiosk whatever the test does, so a failed test leaves
            // no kiosk behind for the others in the collection.
            try { test(kiosk, kid); }
            finally { KioskSettings.DeleteKiosk(Admin(), kid); }
        }

        /// <summary>An error (disk full) in the kiosk's DormeRo event log, sent now.</summary>
        static void DiskFullEvent(string kiosk) =>
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "mon_kiosk_event_upload", "EV@Log_num=1", "EV@Database=1", "EV@Event_ID=1000", "EV@Type=2",
                "EV@Time=" + Filetime(DateTime.UtcNow), "EV@Source=DormeRo", "EV=Disk full"));

        /// <summary>
        /// One session of the kiosk with the given number of pages a minute apart, as the kiosk
        /// uploads its statistics; each page's detail carries the given values too.
        /// </summary>
        internal static void Session(string kiosk, DateTime beginUtc, int pages, params string[] detail)
        {
            // The one guid ties the summary to each of its page details.
            string guid = Guid.NewGuid().ToString();
            // The end time is the begin plus one minute per page and the duration is 60 seconds
            // per page: with pages = 2 the end is two minutes after the begin and the duration is
            // 120.
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "stat_save_summary", "S@stats_id=1", "S@session_guid=" + guid, "S@session_begin_ts=" + Filetime(beginUtc),
                "S@session_end_ts=" + Filetime(beginUtc.AddMinutes(pages)), "S@session_duration=" + (pages * 60), "S@kiosk_netbios_name=KIOSK1"));
            // Page i gets detail id i + 1 and the begin time plus i minutes; the given detail
            // values are appended after the fixed ones.
            for (int i = 0; i < pages; i++)
                Assert.StartsWith("OK", KioskExample.Send(kiosk, "stat_save_detail", new[] { "S@stats_det_id=" + (i + 1), "S@session_guid=" + guid,
                    "S@screen_timestamp=" + Filetime(beginUtc.AddMinutes(i)), "S@screen_title=Page" + i, "S@screen_url=http://kiosk/" + i,
                    "S@screen_category=Main", "S@time_on_page=60" }.Concat(detail).ToArray()));
        }

        Browser OpenFromSiteMenu(string link, string page) => OpenFromSiteMenu(_site, link, page);

        /// <summary>Signs in as admin and opens the page through its link on a tab of the site menu (the reports tab unless another is named).</summary>
        internal static Browser OpenFromSiteMenu(ConsoleSite site, string link, string page, string tab = "tabSiteReports")
        {
            // The link is clicked on the named tab, and the page is checked by its lower-cased
            // path: KioskCreationReport.aspx must land on /kioskcreationreport.aspx.
            var b = site.SiteMenu(tab);
            Assert.Equal(HttpStatusCode.OK, b.Click(link));
            Assert.Equal("/" + page.ToLowerInvariant(), b.Page);
            return b;
        }

        /// <summary>The active kiosk report is opened from the server settings' licences (sysconf.aspx), not built yet: by its address.</summary>
        [Fact]
        public void ActiveKioskReportCountsAKioskThatJustSentAHeartbeat()
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            b.Open("activekioskreport.aspx");
            // The three counters are read before the kiosk exists, so the later checks compare
            // against them and not against fixed values.
            int total = b.Number("lblTotal"), day = b.Number("lblday"), year = b.Number("lblyear");
            Assert.Contains("Server Administrator (admin)", b.Html);

            WithKiosk((kiosk, kid) =>
            {
                b.Open("activekioskreport.aspx");
                // Registration alone (one heartbeat) must add the kiosk to the total, the day and
                // the year count; this holds only while no other kiosk registers in between.
                Assert.Equal(total + 1, b.Number("lblTotal"));
                Assert.Equal(day + 1, b.Number("lblday"));
                Assert.Equal(year + 1, b.Number("lblyear"));
            });
        }

        [Fact]
        public void KioskCreationReportListsTheKiosksRegisteredInTheRangeAndItsCsvHoldsTheSameRows()
        {
            WithKiosk((kiosk, kid) =>
            {
                var b = OpenFromSiteMenu("LB_KioskCreationReport", "KioskCreationReport.aspx");
                string[] row = b.Row("gvStats", kiosk);
                // A kiosk in no project shows as Unassigned, with the unit U1 every request of the
                // kiosk example names.
                Assert.Equal(new[] { "Unassigned", kiosk, "U1" }, row.Take(3));
                // Only the day of the install time is compared, as the time of day differs from
                // run to run.
                Assert.Equal(DateTime.Today, DateTime.Parse(row[3], CultureInfo.InvariantCulture).Date);

                b.Submit("btnViewReport", "dpStartDate", NoDate, "dpEndDate", NoDateEnd);
                Assert.Contains("No kiosk was created in this period.", b.Html);
                Assert.Empty(b.Rows("gvStats"));

                // The page does not check the order of the dates: a start after the end finds nothing.
                b.Submit("btnViewReport", "dpStartDate", Day(DateTime.Today.AddDays(1)), "dpEndDate", Day(DateTime.Today.AddDays(-1)));
                Assert.Contains("No kiosk was created in this period.", b.Html);

                b.Submit("btnViewReport", "dpStartDate", Day(DateTime.Today), "dpEndDate", Day(DateTime.Today));
                var grid = b.Rows("gvStats");
                // The first CSV row is the header and holds the database column names.
                string[][] csv = b.Csv();
                Assert.Equal(new[] { "Project", "kiosk_name", "unit_name", "Install_Date" }, csv[0]);
                // The grid shows one page of the rows; the CSV holds them all.
                var lines = csv.Skip(1).Select(r => string.Join(",", r)).ToList();
                Assert.NotEmpty(grid);
                // Each grid row, joined with commas, must match a CSV line.
                Assert.All(grid, r => Assert.Contains(string.Join(",", r), lines));
                Assert.Contains(csv, r => r[1] == kiosk);
            });
        }

        [Fact]
        public void KioskHistoryReportShowsARenameWithTheOldAndTheNewName()
        {
            WithKiosk((kiosk, kid) =>
            {
                // The rename the kiosk settings page makes.
                var settings = new KioskSettings(kid);
                // Appending one letter gives a name that is still unique to this test.
                string renamed = kiosk + "x";
                settings.KioskName = renamed;
                // Saving the settings is what records the rename the report lists.
                settings.SaveSettings(Admin());

                var b = OpenFromSiteMenu("LB_KioskHistory", "KioskHistoryReport.aspx");
                string[] row = b.Row("gvStats", kid.ToString());
                Assert.Equal(new[] { kid.ToString(), "Rename", }, row.Take(2));
                // The date cell holds non-breaking spaces, which are turned into plain spaces
                // before parsing.
                Assert.Equal(DateTime.Today, DateTime.Parse(row[2].Replace('\u00a0', ' '), CultureInfo.InvariantCulture).Date);
                // The project before and after the rename, then the name before and after, then
                // the unit before and after.
                Assert.Equal(new[] { "Unassigned", "Unassigned" }, row.Skip(3).Take(2));
                Assert.Equal(new[] { kiosk, renamed, "U1", "U1" }, row.Skip(5).Take(4));

                // The range runs from the first of this month to today, which takes in the rename.
                string start = Day(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1)), end = Day(DateTime.Today);
                // Event type 1 lists no row of the kiosk and type 2 exactly one, so the rename
                // falls under type 2.
                b.Submit("btnViewReport", "ddl_event_type", "1", "dpStartDateTimespan", start, "dpEndDateTimespan", end);
                Assert.DoesNotContain(b.Rows("gvStats"), r => r[0] == kid.ToString());
                b.Submit("btnViewReport", "ddl_event_type", "2", "dpStartDateTimespan", start, "dpEndDateTimespan", end);
                Assert.Single(b.Rows("gvStats"), r => r[0] == kid.ToString());

                // Type 0 with the empty range, then with a range whose start is after its end;
                // both must give the page's empty message.
                b.Submit("btnViewReport", "ddl_event_type", "0", "dpStartDateTimespan", NoDate, "dpEndDateTimespan", NoDateEnd);
                Assert.Contains("No kiosk history in this period.", b.Html);
                b.Submit("btnViewReport", "ddl_event_type", "0", "dpStartDateTimespan", end, "dpEndDateTimespan", Day(DateTime.Today.AddDays(-1)));
                Assert.Contains("No kiosk history in this period.", b.Html);
            });
        }

        [Fact]
        public void KioskUsageOverviewCountsTheSessionsAndPagesOfTheRange()
        {
            WithKiosk((kiosk, kid) =>
            {
                DateTime now = DateTime.UtcNow;
                // Sessions two, three and twenty days back, with 2, 1 and 4 pages.
                Session(kiosk, now.AddDays(-2), 2);
                Session(kiosk, now.AddDays(-3), 1);
                Session(kiosk, now.AddDays(-20), 4);

                var b = OpenFromSiteMenu("LB_KioskUsageOverviewReport", "KioskUsageOverviewReport.aspx");
                string from = Day(DateTime.Today.AddDays(-7)), to = Day(DateTime.Today);
                b.Submit("btnViewReport", "dpStartDate", from, "dpEndDate", to, "numMinPages", "1", "ddlTimestampType", "8");
                // The last seven days take in the first two sessions: 2 sessions with 2 + 1 = 3
                // pages.
                Assert.Equal(new[] { "Unassigned", kiosk, "U1", "2", "3" }, b.Row("gvStats", kiosk));

                // Sessions with fewer pages than asked for are left out.
                b.Submit("btnViewReport", "dpStartDate", from, "dpEndDate", to, "numMinPages", "2", "ddlTimestampType", "8");
                // With a minimum of two pages only the two-page session stays: 1 session, 2 pages.
                Assert.Equal(new[] { "1", "2" }, b.Row("gvStats", kiosk).Skip(3));

                b.Submit("btnViewReport", "dpStartDate", Day(DateTime.Today.AddDays(-30)), "dpEndDate", to, "numMinPages", "1", "ddlTimestampType", "8");
                // Thirty days take in all three: 3 sessions with 2 + 1 + 4 = 7 pages.
                Assert.Equal(new[] { "3", "7" }, b.Row("gvStats", kiosk).Skip(3));

                // Every kiosk of the site stays listed, with nothing counted in an empty range or
                // in a range whose start is after its end.
                b.Submit("btnViewReport", "dpStartDate", NoDate, "dpEndDate", NoDateEnd, "numMinPages", "1", "ddlTimestampType", "8");
                Assert.Equal(new[] { "0", "0" }, b.Row("gvStats", kiosk).Skip(3));
                b.Submit("btnViewReport", "dpStartDate", to, "dpEndDate", from, "numMinPages", "1", "ddlTimestampType", "8");
                Assert.Equal(new[] { "0", "0" }, b.Row("gvStats", kiosk).Skip(3));
            });
        }

        [Fact]
        public void KioskMonthComparisonComparesLastMonthWithThisMonth()
        {
            WithKiosk((kiosk, kid) =>
            {
                // The first of this month at 00:30 UTC; the sessions are placed from it so that
                // each falls inside a known month.
                var thisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 30, 0, DateTimeKind.Utc);
                // Two sessions this month (2 and 1 pages), one on the second day of last month (1
                // page) and one two months back (5 pages), which lies outside both compared
                // ranges.
                Session(kiosk, thisMonth, 2);
                Session(kiosk, thisMonth.AddMinutes(10), 1);
                Session(kiosk, thisMonth.AddMonths(-1).AddDays(1), 1);
                Session(kiosk, thisMonth.AddMonths(-2).AddDays(1), 5);

                var b = OpenFromSiteMenu("LB_KioskMonthlyComparisonReport", "KioskMonthComparisonReport.aspx");
                // The page opens with last month as the first range and this month, up to its last
                // day, as the second.
                Assert.Equal(Day(thisMonth.AddMonths(-1)), b.Value("dpStartDateTimespan1_txtDate"));
                Assert.Equal(Day(thisMonth.AddDays(-1)), b.Value("dpEndDateTimespan1_txtDate"));
                Assert.Equal(Day(thisMonth), b.Value("dpStartDateTimespan2_txtDate"));
                Assert.Equal(Day(thisMonth.AddMonths(1).AddDays(-1)), b.Value("dpEndDateTimespan2_txtDate"));
                b.Submit("btnViewReport", "numMinPages", "1", "ddlTimestampType", "8");
                // Last month counts 1 session with 1 page, this month 2 sessions with 2 + 1 = 3
                // pages.
                Assert.Equal(new[] { "Unassigned", kiosk, "U1", "1", "1", "2", "3" }, b.Row("gvStats", kiosk));

                // The first range is empty and the second runs from the month's last day back to
                // its first; every count must be zero.
                b.Submit("btnViewReport", "dpStartDateTimespan1", NoDate, "dpEndDateTimespan1", NoDateEnd,
                    "dpStartDateTimespan2", Day(thisMonth.AddMonths(1).AddDays(-1)), "dpEndDateTimespan2", Day(thisMonth));
                Assert.Equal(new[] { "0", "0", "0", "0" }, b.Row("gvStats", kiosk).Skip(3));
            });
        }

        [Fact]
        public void ServerActivityReportCountsWhatTheServerReceivedAndItsCsvHoldsTheSameRow()
        {
            WithKiosk((kiosk, kid) =>
            {
                KioskExample.Heartbeat(kiosk);
                KioskExample.Heartbeat(kiosk);
                DiskFullEvent(kiosk);
                Session(kiosk, DateTime.UtcNow.AddDays(-40), 1);

                // Three heartbeats, one event and one session upload, all received today.
                var b = OpenFromSiteMenu("LB_ServerActivityReport", "ServerActivityReport.aspx");
                // The count is 5 even though the session's own time lies forty days back, so the
                // report counts what was received today, not when the kiosk's data happened.
                Assert.Equal(new[] { "Default Site", "Unassigned", kiosk, "U1", "5" }, b.Row("gvStats", kiosk));

                b.Submit("btnViewReport", "dpStartDateTimespan", NoDate, "dpEndDateTimespan", NoDateEnd);
                Assert.Contains("The server received nothing from the kiosks of this site in this period.", b.Html);
                b.Submit("btnViewReport", "dpStartDateTimespan", Day(DateTime.Today), "dpEndDateTimespan", Day(DateTime.Today.AddDays(-1)));
                Assert.Contains("The server received nothing from the kiosks of this site in this period.", b.Html);

                b.Submit("btnViewReport", "dpStartDateTimespan", Day(DateTime.Today), "dpEndDateTimespan", Day(DateTime.Today));
                // The CSV puts the count first and adds the kiosk id after it, then the site,
                // project, kiosk and unit the grid shows.
                Assert.Contains(b.Csv(), r => r.SequenceEqual(new[] { "5", kid.ToString(), "Default Site", "Unassigned", kiosk, "U1" }));
            });
        }

        [Fact]
        public void OverviewReportListsTheKiosksOfTheSiteUnderTheirProject()
        {
            WithKiosk((kiosk, kid) =>
            {
                var b = OpenFromSiteMenu("LB_OverviewReport", "overviewreport.aspx");
                b.Row("gvOverView", kiosk);
                var rows = b.Rows("gvOverView");
                // The kiosk's own row, by the name in its second cell.
                int at = rows.FindIndex(r => r[1] == kiosk);
                Assert.Equal(new[] { "Unassigned", kiosk, "U1" }, rows[at].Take(3));
                // Some earlier row is the project's heading, Unassigned with an empty kiosk cell,
                // so the kiosk is listed under its project.
                Assert.Contains(rows.Take(at), r => r[0] == "Unassigned" && r[1] == "");
                Assert.Contains("Curr. Site Rev.", b.Html);
                // In the CSV the kiosk id comes first, the name second and the project fourth.
                Assert.Contains(b.Csv(), r => r[0] == kid.ToString() && r[1] == kiosk && r[3] == "Unassigned");
            });
        }

        /// <summary>The database information is opened from the server menu (servermgmt.aspx), not built yet: by its address.</summary>
        [Fact]
        public void DatabaseInformationListsTheTablesOfTheDatabase()
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            b.Open("database_information.aspx");
            // The server version is cut at its first dash, and the closing '<' makes the text the
            // whole label, not a prefix of it.
            Assert.Contains("SQL Version: " + ConsoleSite.Sql("SELECT VERSION()").Split('-')[0] + "<", b.Html);
            var tables = b.Rows("gvDatabaseSizesMySQL").Select(r => r[0]).ToList();
            // The grid must list as many tables as the current database has with an engine; MySQL
            // gives views a null engine, so views are left out.
            Assert.Equal(int.Parse(ConsoleSite.Sql("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = DATABASE() AND engine IS NOT NULL")), tables.Count);
            Assert.Contains("tbl_heartbeat", tables);
            // After its header the CSV lists the same tables in the same order.
            Assert.Equal(tables, b.Csv().Skip(1).Select(r => r[0]));
        }

        [Fact]
        public void DatabaseInformationPerKioskCountsTheRecordsEachKioskSent()
        {
            WithKiosk((kiosk, kid) =>
            {
                // With the registration the kiosk now has two heartbeats, one event, two session
                // summaries and three page details in all.
                KioskExample.Heartbeat(kiosk);
                DiskFullEvent(kiosk);
                Session(kiosk, DateTime.UtcNow.AddDays(-1), 2);
                // This session lies 400 days back and is counted all the same, as the expected
                // counts take in both sessions.
                Session(kiosk, DateTime.UtcNow.AddDays(-400), 1);

                var b = OpenFromSiteMenu("LB_DatabaseInformation", "database_information_perkiosk.aspx");
                string[] row = b.Row("gvStats", kiosk);
                Assert.Equal(new[] { kiosk, "U1", "1" }, row.Take(3));
                Assert.Equal(new[] { "2", "2", "3" }, row.Skip(5));
                var totals = b.Rows("gvStatsTotal").Single();
                string[][] csv = b.Csv();
                // The first data row of the CSV is the totals, its first two cells marked <Totals>
                // and the rest equal to the totals grid.
                Assert.Equal(new[] { "<Totals>", "<Totals>" }.Concat(totals), csv[1]);
                // The kiosk's grid row must also appear, unchanged, in the CSV.
                Assert.Contains(csv, r => r.SequenceEqual(row));
            });
        }
    }

    /// <summary>What the report pages show beside the Browser's own readings.</summary>
    public static class ReportPageSteps
    {
        /// <summary>The leading number of the label with the given server id.</summary>
        public static int Number(this Browser b, string id) =>
            int.Parse(Regex.Match(b.Html, "<span id=\"[A-Za-z0-9_]*_" + id + "\">(\\d+)").Groups[1].Value);
    }
}
