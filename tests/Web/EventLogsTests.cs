using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The event log view (eventlogview.aspx) from kiosk management's Events and Urgent Events, the
    /// server menu's Server Event Log and the error page's link, and the server menu's Kiosk
    /// Duplicates (kioskduplicates.aspx), as admin.
    /// </summary>
    [Collection("web console")]
    public class EventLogsTests
    {
        private readonly ConsoleSite _site;

        public EventLogsTests(ConsoleSite site) { _site = site; }

        static void Event(string kiosk, int log, int type, params string[] more) =>
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "mon_kiosk_event_upload", new[] { "EV@Log_num=" + type, "EV@Database=" + log, "EV@Event_ID=" + (4700 + type),
                "EV@Type=" + type, "EV@Time=" + ReportsTests.Filetime(DateTime.UtcNow.AddMinutes(-5)), "EV@Source=DormeRo" }.Concat(more).ToArray()));

        /// <summary>The messages the event grid lists.</summary>
        static IEnumerable<string> Messages(Browser b) => b.Rows("gvEvents").Select(r => r[4]).OrderBy(m => m);

        /// <summary>
        /// A routine and an urgent entry in the kiosk's DormeRo log and one in its Application log:
        /// Events lists the DormeRo ones and, with the log switched, the Application one; Urgent
        /// Events only the urgent one; a period without events is answered. The server's log, from
        /// the server menu and from the error page's link, lists the entry the console's first
        /// database connection wrote to the "DormeRo Server" log.
        /// </summary>
        [Fact]
        public void TheKiosksEventsItsUrgentOnesAndTheServersLogAreListed()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                Event(kiosk, 1, 4, "EV=Routine entry");
                Event(kiosk, 1, 1, "EV@urgent_flag=1", "EV=Printer jammed");
                Event(kiosk, 2, 2, "EV=Application entry");

                var b = _site.Admin();
                b.KioskMenu(kid, "lb_reports");
                Assert.Equal(HttpStatusCode.OK, b.Click("btnEvents"));
                Assert.Equal("/eventlogview.aspx", b.Page);
                Assert.Equal(new[] { "Printer jammed", "Routine entry" }, Messages(b));
                Assert.Equal(new[] { "Error", "DormeRo", "4701" }, b.Row("gvEvents", "Printer jammed").Skip(1).Take(3));
                b.Submit("btnViewEvents", "ddlEvtLog", "2");
                Assert.Equal(new[] { "Application entry" }, Messages(b));
                b.Submit("btnViewEvents", "dpStartDate", "2020-01-01", "dpEndDate", "2020-01-31");
                Assert.Empty(b.Rows("gvEvents"));
                Assert.Contains("No events in this period.", b.Html);

                b.KioskMenu(kid, "lb_reports");
                b.Click("btnUrgentEvents");
                Assert.Equal(new[] { "Printer jammed" }, Messages(b));

                b.FollowLink("lnk_server");
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("tabServerReports"));
                b.Click("LB_ServerEventLog");
                Assert.Contains(">Server Event Log</span></h2>", b.Html);
                string driver = "The current ODBC driver name is 'MySQL ODBC 5.2 Unicode Driver'.";
                Assert.Equal(new[] { "Information", "DormeRo Serverlib" }, b.Rows("gvEvents").First(r => r[4] == driver).Skip(1).Take(2));

                b.Open("error.aspx");
                b.FollowMatch("href=\"(eventlogview.aspx)\"");
                Assert.Contains(b.Rows("gvEvents"), r => r[4] == driver);
            });
        }

        /// <summary>
        /// Two kiosks of one site with the same kiosk and unit name: neither the endpoint (which
        /// finds the registered kiosk by its names) nor the console's new kiosk page (which refuses
        /// the pair) makes the second, so its row is written directly.
        /// </summary>
        [Fact]
        public void KiosksSharingNameAndUnitInASiteAreListedWithTheirCount()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                int twin = ConsoleSite.Insert("INSERT INTO tbl_kiosk (kiosk_name, unit_name, project_ID, active, platform_id, Timestamp) VALUES (?, 'U1', ?, 1, 100, NOW())",
                    kiosk, int.Parse(ConsoleSite.Sql("SELECT project_ID FROM tbl_kiosk WHERE kiosk_id = ?", kid)));
                try
                {
                    var b = _site.Admin();
                    b.FollowLink("lnk_server");
                    b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("tabServerReports"));
                    Assert.Equal(HttpStatusCode.OK, b.Click("LB_KioskDuplicates"));
                    Assert.Equal("/kioskduplicates.aspx", b.Page);
                    Assert.Equal(new[] { KioskExample.Site, kiosk, "U1", "2" }, b.Row("gvDuplicates", kiosk));
                }
                finally
                {
                    ConsoleSite.Sql("DELETE FROM tbl_kiosk WHERE kiosk_id = ?", twin);
                }
            });
        }
    }
}
