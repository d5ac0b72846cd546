using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using serverlib.Kiosks;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The chart pages over HTTP, as admin, on heartbeats, sessions and page views the kiosk example
    /// sent: each page's chart image is fetched from the URL its &lt;img&gt; names and read as a PNG.
    /// Each test uses kiosks of its own, deleted afterwards; the statistics go to a day years back
    /// that no other test uses, so the site-wide charts of that day show only them, and the
    /// heartbeats to yesterday by the kiosk's clock, read in kiosk time.
    /// </summary>
    [Collection("web console")]
    public class ChartsTests
    {
        private readonly ConsoleSite _site;

        public ChartsTests(ConsoleSite site) { _site = site; }

        /// <summary>The first two colours of the palette the UltraChart pages set.</summary>
        static readonly Color First = ColorTranslator.FromHtml("#2c5a5a"), Second = ColorTranslator.FromHtml("#d11b1b");

        /// <summary>The first two series colours of the chart stand-in the uptime and usage charts use (their pages set none).</summary>
        static readonly Color ChartFirst = Color.SteelBlue, ChartSecond = Color.Firebrick;

        static string Day(DateTime d) => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>A day between one and seven years back (midnight UTC, the server's time here).</summary>
        static DateTime PastDay() => DateTime.Today.AddDays(-400 - new Random().Next(2000));

        /// <summary>Registers kiosks through the kiosk example, runs the test and deletes them as the console does.</summary>
        static void WithKiosks(int count, Action<string[], int[]> test)
        {
            string[] names = Enumerable.Range(0, count).Select(i => KioskExample.NewName("c")).ToArray();
            int[] ids = names.Select(n => KioskExample.Register(n)).ToArray();
            try { test(names, ids); }
            finally { foreach (int kid in ids) KioskSettings.DeleteKiosk(ReportsTests.Admin(), kid); }
        }

        /// <summary>One session of the kiosk: its pages a minute apart, each printed the given number of times.</summary>
        static void Session(string kiosk, DateTime beginUtc, int pages, int prints = 0) =>
            ReportsTests.Session(kiosk, beginUtc, pages, "S@print_count=" + prints);

        /// <summary>Signs in as admin and opens the chart through its link on the reports tab of the site menu.</summary>
        Browser OpenFromSiteMenu(string link, string page) => ReportsTests.OpenFromSiteMenu(_site, link, page);

        /// <summary>A heartbeat of the kiosk sent at the given time of the kiosk's clock (UTC, no time zone bias).</summary>
        static void Heartbeat(string kiosk, DateTime kioskTime, params string[] values) =>
            Assert.StartsWith("OK", new KioskClient.KioskRequest(KioskExample.Site, kiosk, "U1", "mon_kiosk_heartbeat",
                new[] { "HB@heartbeat_interval=15", "HB@time_zone_bias=0" }.Concat(values).ToArray()) { Time = kioskTime }.Post(KioskExample.Url));

        /// <summary>Opens kiosk management for the kiosk (the landing page's link) and follows the link of its reports tab.</summary>
        static void FromKioskManagement(Browser b, int kid, string link, string page)
        {
            b.KioskMenu(kid, "lb_reports");
            Assert.Equal(HttpStatusCode.OK, b.Click(link));
            Assert.Equal("/" + page, b.Page);
        }

        /// <summary>The kiosk picker's check box for the kiosk as Submit takes it: its server id and the value it posts when checked.</summary>
        static string[] PickerBox(Browser b, string kiosk)
        {
            Match box = Regex.Match(b.Html, "<input id=\"[A-Za-z0-9_]*_(kpSelectedKiosks_cblList_\\d+)\"[^>]*value=\"(\\d+)\" /><label[^>]*>[^<]*::" + kiosk + "::");
            Assert.True(box.Success, "No kiosk " + kiosk + " in the kiosk picker");
            return new[] { box.Groups[1].Value, box.Groups[2].Value };
        }

        [Fact]
        public void HeartbeatTimelineDrawsTheHeartbeatsOfThePickedKioskAndKeepsTheRangeInOrder()
        {
            WithKiosks(2, (kiosks, ids) =>
            {
                DateTime yesterday = DateTime.Today.AddDays(-1);
                foreach (int minutes in new[] { 480, 495, 510 })
                    Heartbeat(kiosks[1], yesterday.AddMinutes(minutes));
                var b = new Browser(_site);
                b.SignIn("admin", "admin");

                FromKioskManagement(b, ids[1], "btnHeartbeats_Chart", "heartbeat_chart.aspx");
                Assert.Contains(kiosks[1], b.Html);
                b.Submit("btnShow", "ddlTimestampType", "2", "dpStartDate", Day(yesterday), "dpEndDate", Day(yesterday));
                ChartImage received = b.Chart("ucMainChart");
                Assert.StartsWith("Heartbeats vs. Time: ", received.Alt);
                Assert.DoesNotContain(" - ", received.Alt);
                // Received heartbeats are drawn at 1, the top of the chart.
                Assert.True(received.Count(First, 200) > 0);

                // The other kiosk sent none that day: its line stays at 0.
                FromKioskManagement(b, ids[0], "btnHeartbeats_Chart", "heartbeat_chart.aspx");
                b.Submit("btnShow", "ddlTimestampType", "2", "dpStartDate", Day(yesterday), "dpEndDate", Day(yesterday));
                ChartImage none = b.Chart("ucMainChart");
                Assert.Equal(0, none.Count(First, 200));
                Assert.True(none.Count(First) > 0);
                Assert.NotEqual(received.Png, none.Png);

                // An end before the start is moved to the start: the chart shows that one day.
                b.Submit("btnShow", "dpStartDate", Day(yesterday), "dpEndDate", Day(yesterday.AddDays(-3)));
                Assert.Equal(Day(yesterday), b.Value("dpEndDate_txtDate"));
                Assert.DoesNotContain(" - ", b.Chart("ucMainChart").Alt);
            });
        }

        [Fact]
        public void HeartbeatDetailsChartDrawsTheChosenValueAndRemembersTheChoice()
        {
            WithKiosks(2, (kiosks, ids) =>
            {
                DateTime yesterday = DateTime.Today.AddDays(-1);
                Heartbeat(kiosks[1], yesterday.AddHours(8), "HB@memory_load=20", "HB/DRV/D@l=C:;f=900000000", "HB/DRV/D@l=D:;f=700000000");
                Heartbeat(kiosks[1], yesterday.AddHours(9), "HB@memory_load=90", "HB/DRV/D@l=C:;f=800000000", "HB/DRV/D@l=D:;f=600000000");
                var b = new Browser(_site);
                b.SignIn("admin", "admin");

                FromKioskManagement(b, ids[1], "btnHeartbeats_Det_Chart", "kiosk_heartbeat_det_chart.aspx");
                b.Submit("btnShow", "ddlReportMode", "1", "ddlTimestampType", "2", "dpStartDate", Day(yesterday), "dpEndDate", Day(yesterday));
                ChartImage memory = b.Chart("ucMainChart");
                Assert.StartsWith("Memory Load % vs. Time: ", memory.Alt);
                Assert.True(memory.Count(First, 200) > 0);

                // Free disk space: one series per drive, told apart by the legend.
                b.Submit("btnShow", "ddlReportMode", "8");
                ChartImage drives = b.Chart("ucMainChart");
                Assert.StartsWith("Free Disk Space vs. Time: ", drives.Alt);
                Assert.True(drives.Count(First, 200) > 0 && drives.Count(Second, 200) > 0);
                Assert.NotEqual(memory.Png, drives.Png);

                // The mode chosen last is preselected the next time; the other kiosk has no value that day.
                FromKioskManagement(b, ids[0], "btnHeartbeats_Det_Chart", "kiosk_heartbeat_det_chart.aspx");
                Assert.Matches("<option selected=\"selected\" value=\"8\">Free Disk Space</option>", b.Html);
                b.Submit("btnShow", "ddlReportMode", "1", "ddlTimestampType", "2", "dpStartDate", Day(yesterday), "dpEndDate", Day(yesterday));
                Assert.Equal(0, b.Chart("ucMainChart").Count(First, 200));
            });
        }

        [Fact]
        public void PageStatisticsChartDrawsThePageHitsOfTheRangePerDayAndPerHour()
        {
            WithKiosks(1, (kiosks, ids) =>
            {
                DateTime day = PastDay();
                Session(kiosks[0], day.AddHours(9), 3);
                Session(kiosks[0], day.AddDays(2).AddHours(14), 1);

                var b = OpenFromSiteMenu("LB_PageStats_Charts", "pagestats_charts.aspx");
                b.Submit("btnShow", "dpStartDate", Day(day), "dpEndDate", Day(day.AddDays(2)));
                ChartImage days = b.Chart("ucDayChart");
                Assert.Equal("Page Hits Per Day", days.Alt);
                Assert.True(days.Count(First) > 0);

                // The same range per hour of its first day: another drawing of other data.
                b.Submit("btnShow", "rblReportType_1", "1");
                ChartImage hours = b.Chart("ucDayChart");
                Assert.Equal("Page Hits Per Hour", hours.Alt);
                Assert.True(hours.Count(First) > 0);
                Assert.NotEqual(days.Png, hours.Png);

                // A range without page views: the chart has nothing to draw.
                b.Submit("btnShow", "rblReportType_0", "0");
                b.Submit("btnShow", "dpStartDate", Day(day.AddDays(10)), "dpEndDate", Day(day.AddDays(12)));
                ChartImage none = b.Chart("ucDayChart");
                Assert.Equal(0, none.Count(First));
            });
        }

        [Fact]
        public void SessionStatisticsChartComparesTheSessionsOfTwoRanges()
        {
            WithKiosks(1, (kiosks, ids) =>
            {
                DateTime day = PastDay();
                Session(kiosks[0], day.AddHours(9), 1);
                Session(kiosks[0], day.AddHours(10), 2);
                Session(kiosks[0], day.AddDays(1).AddHours(15), 1);

                var b = OpenFromSiteMenu("LB_SessionStats_Charts", "sessionstats_charts.aspx");
                b.Submit("btnShow", "rblReportType_2", "2");
                b.Submit("btnShow", "dpStartDate", Day(day), "dpEndDate", Day(day.AddDays(1)), "dpStartDate2", Day(day), "dpEndDate2", Day(day.AddDays(1)));
                ChartImage same = b.Chart("ucDayChart");
                Assert.Equal("Sessions Per Day Comparison", same.Alt);
                Assert.True(same.Count(First, 200) > 0 && same.Count(Second, 200) > 0);

                // A second range without sessions: its series stays at 0.
                b.Submit("btnShow", "dpStartDate2", Day(day.AddDays(20)), "dpEndDate2", Day(day.AddDays(21)));
                ChartImage other = b.Chart("ucDayChart");
                Assert.True(other.Count(First, 200) > 0);
                Assert.Equal(0, other.Count(Second, 200));
                Assert.NotEqual(same.Png, other.Png);

                b.Submit("btnShow", "dpStartDate", Day(day.AddDays(20)), "dpEndDate", Day(day.AddDays(21)));
                Assert.Equal(0, b.Chart("ucDayChart").Count(First, 200));
            });
        }

        [Fact]
        public void PrintStatisticsChartDrawsThePagesPrintedPerDayAndComparesTwoDaysPerHour()
        {
            WithKiosks(1, (kiosks, ids) =>
            {
                DateTime day = PastDay();
                Session(kiosks[0], day.AddHours(10), 2, 3);
                Session(kiosks[0], day.AddDays(1).AddHours(16), 2, 2);

                var b = OpenFromSiteMenu("LB_PrintStats_Charts", "printed_charts.aspx");
                b.Submit("btnShow", "dpStartDate", Day(day), "dpEndDate", Day(day));
                ChartImage one = b.Chart("ucDayChart");
                Assert.Equal("Page Prints Per Day", one.Alt);
                Assert.True(one.Count(First) > 0);
                b.Submit("btnShow", "dpStartDate", Day(day), "dpEndDate", Day(day.AddDays(1)));
                ChartImage two = b.Chart("ucDayChart");
                Assert.NotEqual(one.Png, two.Png);

                b.Submit("btnShow", "rblReportType_3", "3");
                b.Submit("btnShow", "dpStartDate", Day(day), "dpStartDate2", Day(day.AddDays(1)));
                ChartImage hours = b.Chart("ucDayChart");
                Assert.Equal("Page Prints Per Hour", hours.Alt);
                Assert.True(hours.Count(First, 200) > 0 && hours.Count(Second, 300) > 0);

                b.Submit("btnShow", "rblReportType_0", "0");
                b.Submit("btnShow", "dpStartDate", Day(day.AddDays(10)), "dpEndDate", Day(day.AddDays(11)));
                Assert.Equal(0, b.Chart("ucDayChart").Count(First));
            });
        }

        [Fact]
        public void KioskUptimeChartDrawsEachPickedKioskAndItsLegendDownloadsTheKiosksUptime()
        {
            WithKiosks(2, (kiosks, ids) =>
            {
                // Up from 8:00 until the last heartbeat's next one is late (8:30 + 15 + 3 minutes): 48 minutes of the day.
                DateTime yesterday = DateTime.Today.AddDays(-1);
                foreach (int minutes in new[] { 480, 495, 510 })
                    Heartbeat(kiosks[0], yesterday.AddMinutes(minutes));

                var b = OpenFromSiteMenu("LB_Uptime_Chart", "kioskuptimechart.aspx");
                Func<string[], string[]> run = fields => PickerBox(b, kiosks[0]).Concat(PickerBox(b, kiosks[1])).Concat(new[] { "ddlTimeMode", "2", "ddlReportMode", "Day" }).Concat(fields).ToArray();
                b.Submit("btnRunReport", run(new[] { "dpStartDate", Day(yesterday.AddDays(-2)), "dpEndDate", Day(yesterday) }));
                ChartImage both = b.Chart("Chart1");
                Assert.Contains("Total Kiosk Uptime(%)", both.Alt);
                // One series per kiosk, in the picker's order.
                Assert.True(both.Count(ChartFirst, 200) + both.Count(ChartSecond, 200) > 0);
                Assert.Matches("<area [^>]*title=\"[^\"]+, 3.33%\"", b.Html);

                // The second kiosk alone was down all along; so were both in a range without heartbeats.
                b.Submit("btnRunReport", PickerBox(b, kiosks[1]).Concat(new[] { "ddlTimeMode", "2", "ddlReportMode", "Day" }).ToArray());
                ChartImage down = b.Chart("Chart1");
                Assert.Equal(0, down.Count(ChartFirst, 200));
                Assert.NotEqual(both.Png, down.Png);
                b.Submit("btnRunReport", run(new[] { "dpStartDate", "2020-01-01", "dpEndDate", "2020-01-03" }));
                Assert.Equal(0, b.Chart("Chart1").Count(ChartFirst, 200));

                // A click on a kiosk's legend item downloads that kiosk's uptime per day.
                b.Submit("btnRunReport", run(new[] { "dpStartDate", Day(yesterday.AddDays(-2)), "dpEndDate", Day(yesterday) }));
                Match legend = Regex.Match(b.Html, "<area [^>]*title=\"" + kiosks[0] + " :: U1\"[^>]*href=\"javascript:__doPostBack\\(([^,]+),([^)]+)\\)\"");
                Assert.True(legend.Success, "No legend item for " + kiosks[0]);
                b.Post(new Dictionary<string, string> { { "__EVENTTARGET", WebUtility.HtmlDecode(legend.Groups[1].Value).Trim('\'') },
                    { "__EVENTARGUMENT", WebUtility.HtmlDecode(legend.Groups[2].Value).Trim('\'') } });
                string[] rows = b.Html.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(4, rows.Length);
                Assert.Equal(0.0, double.Parse(rows[1].Split(',')[1], CultureInfo.InvariantCulture));
                Assert.Equal(48 * 100.0 / 1440, double.Parse(rows[3].Split(',')[1], CultureInfo.InvariantCulture), 6);
            });
        }

        [Fact]
        public void KioskUptimeChartRunAgainAfterALegendDownloadDrawsOnlyTheKioskLeftTicked()
        {
            WithKiosks(2, (kiosks, ids) =>
            {
                var b = OpenFromSiteMenu("LB_Uptime_Chart", "kioskuptimechart.aspx");
                b.Submit("btnRunReport", PickerBox(b, kiosks[0]).Concat(PickerBox(b, kiosks[1])).Concat(new[] { "ddlTimeMode", "2", "ddlReportMode", "Day" }).ToArray());
                Assert.Contains("title=\"" + kiosks[0] + " :: U1\"", b.Html);

                // The download leaves the page as it was: Run Report is then posted from it with the first kiosk unticked.
                var again = b.Fields();
                foreach (Match h in Regex.Matches(b.Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                    again[h.Groups[1].Value] = WebUtility.HtmlDecode(h.Groups[2].Value);
                again.Remove(b.NameOf(PickerBox(b, kiosks[0])[0]));
                again["__EVENTTARGET"] = b.NameOf("btnRunReport_l_button");
                Match legend = Regex.Match(b.Html, "<area [^>]*title=\"" + kiosks[0] + " :: U1\"[^>]*href=\"javascript:__doPostBack\\(([^,]+),([^)]+)\\)\"");
                b.PostForm(new Dictionary<string, string>(), WebUtility.HtmlDecode(legend.Groups[1].Value).Trim('\''), WebUtility.HtmlDecode(legend.Groups[2].Value).Trim('\''));
                Assert.DoesNotContain("<html", b.Html);

                b.Post(again);
                Assert.Contains("title=\"" + kiosks[1] + " :: U1\"", b.Html);
                Assert.DoesNotContain("title=\"" + kiosks[0] + " :: U1\"", b.Html);
            });
        }

        [Fact]
        public void KioskUsageChartDrawsTheSessionsAndPagesOfEachPickedKioskAndItsCsvHoldsThem()
        {
            WithKiosks(2, (kiosks, ids) =>
            {
                DateTime day = PastDay();
                Session(kiosks[0], day.AddHours(9), 3);
                Session(kiosks[0], day.AddHours(11), 1);
                Session(kiosks[1], day.AddHours(12), 2);

                var b = OpenFromSiteMenu("LB_KioskUsageChart", "kioskusagechart.aspx");
                Func<string, string, string[]> run = (mode, date) => PickerBox(b, kiosks[0]).Concat(PickerBox(b, kiosks[1]))
                    .Concat(new[] { "ddlTimeMode", "8", "ddlReportMode", mode, "dpStartDate", date, "dpEndDate", date }).ToArray();
                b.Submit("btnRunReport", run("Session Count", Day(day)));
                ChartImage sessions = b.Chart("Chart1");
                Assert.Contains("Total Session Count", sessions.Alt);
                Assert.True(sessions.Count(ChartFirst) > 0);
                b.Submit("btnRunReport", run("Page Count", Day(day)));
                ChartImage pages = b.Chart("Chart1");
                Assert.Contains("Total Page Count", pages.Alt);
                Assert.NotEqual(sessions.Png, pages.Png);

                string[] row = b.Csv().Single(r => r.Contains(kiosks[0]));
                Assert.Equal(new[] { "2", "4" }, row.Skip(Array.IndexOf(row, kiosks[0]) + 2).Take(2));

                b.Open("kioskusagechart.aspx?mode=1");
                b.Submit("btnRunReport", run("Session Count", "2020-01-01"));
                Assert.Equal(0, b.Chart("Chart1").Count(ChartFirst));
            });
        }
    }

    /// <summary>A chart as the browser shows it: the PNG its &lt;img&gt; names, and the image's alternative text (the chart's title).</summary>
    public sealed class ChartImage
    {
        public byte[] Png;
        public Bitmap Bitmap;
        public string Alt;

        /// <summary>How many pixels above the given row have exactly the given colour.</summary>
        public int Count(Color color, int rows = int.MaxValue)
        {
            int n = 0;
            for (int x = 0; x < Bitmap.Width; x++)
                for (int y = 0; y < Math.Min(rows, Bitmap.Height); y++)
                    if (Bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                        n++;
            return n;
        }
    }

    public static class ChartPageSteps
    {
        /// <summary>Fetches the image of the chart with the given server id from the URL its &lt;img&gt; names; asserts it answers with a PNG.</summary>
        public static ChartImage Chart(this Browser b, string id)
        {
            Match img = Regex.Match(b.Html, "<img[^>]*id=\"[A-Za-z0-9_]*" + id + "\"[^>]*>");
            Assert.True(img.Success, "No chart " + id + " on " + b.Url);
            string src = WebUtility.HtmlDecode(Regex.Match(img.Value, "src=\"([^\"]+)\"").Groups[1].Value);
            var chart = new ChartImage { Png = b.Download(src, "image/png"), Alt = WebUtility.HtmlDecode(Regex.Match(img.Value, "alt=\"([^\"]*)\"").Groups[1].Value) };
            chart.Bitmap = new Bitmap(new MemoryStream(chart.Png));
            return chart;
        }
    }
}
