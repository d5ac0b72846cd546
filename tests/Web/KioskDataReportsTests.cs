/*
 * Drives the console's kiosk-data reports end to end through a signed-in browser, checking the
 * grids, messages and CSV exports against data the tests send themselves. The helpers Session and
 * Log push statistics and log entries through the kiosk example. SetProperties and WithCategories
 * build custom properties and statistics categories by posting the console's own forms.
 * WithPropertyKiosks and WithCategories wrap each test in try/finally so the names and rules they
 * make are removed even when an assertion fails. Every report is first asked for the fixed Past
 * day and then for the day after, which holds no data and so shows the report's empty state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using serverlib.CustomData;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The reports on what the kiosks send and hold (application log, content traversal, custom
    /// properties, page and session statistics) over HTTP, as admin, opened from the site menu.
    /// The kiosk example sends its logs and statistics on a day long past that no other test uses,
    /// and the reports are asked for that day, so other kiosks of the site stay out of the
    /// comparisons; custom properties and statistics categories are made on the console's pages.
    /// </summary>
    [Collection("web console")]
    public class KioskDataReportsTests
    {
        /// <summary>
        /// The shared console site that every browser in these tests signs in to.
        /// </summary>
        private readonly ConsoleSite _site;

        /// <summary>
        /// The site comes in through the constructor, which xUnit fills for the "web console"
        /// collection.
        /// </summary>
        public KioskDataReportsTests(ConsoleSite site) { _site = site; }

        /// <summary>
        /// A day between 1000 and 3999 days before today (Next(3000) gives 0 to 2999). It is
        /// static, so all tests of the class in one run share it, and reports for that day hold
        /// only what these tests sent.
        /// </summary>
        static readonly DateTime Past = DateTime.UtcNow.Date.AddDays(-1000 - new Random().Next(3000));

        /// <summary>
        /// Appends six hex digits of a new GUID, so names made by one run do not clash with names
        /// left by another, e.g. "Maps" becomes "Maps3f9a1c".
        /// </summary>
        static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// One session of the kiosk as its statistics upload sends it (client version 600: the
        /// session reports leave out older clients); each page, "url|title|category", is shown a minute.
        /// </summary>
        static void Session(string kiosk, DateTime beginUtc, params string[] pages)
        {
            // The GUID ties the summary to its detail rows, which send the same session_guid.
            string guid = Guid.NewGuid().ToString();
            // The summary takes the session's begin and end as file times, with the end one minute
            // per page after the begin and the duration in seconds. Three pages from 10:00, for
            // example, end at 10:03 with a duration of 180.
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "stat_save_summary", "S@stats_id=1", "S@session_guid=" + guid, "S@session_begin_ts=" + ReportsTests.Filetime(beginUtc),
                "S@session_end_ts=" + ReportsTests.Filetime(beginUtc.AddMinutes(pages.Length)), "S@session_duration=" + (pages.Length * 60), "S@client_version=600"));
            // Each page gets detail id i + 1, a timestamp i minutes after the begin and level i,
            // so pages keep the order they were given.
            for (int i = 0; i < pages.Length; i++)
            {
                // "url|title|category", and "|prints" for a page printed from
                string[] page = pages[i].Split('|');
                // Every page is sent with 60 seconds on it. A fourth field adds print_count, while
                // pages with only three fields send no print count at all.
                Assert.StartsWith("OK", KioskExample.Send(kiosk, "stat_save_detail", new[] { "S@stats_det_id=" + (i + 1), "S@session_guid=" + guid,
                    "S@screen_timestamp=" + ReportsTests.Filetime(beginUtc.AddMinutes(i)), "S@screen_url=" + page[0], "S@screen_title=" + page[1],
                    "S@screen_category=" + page[2], "S@time_on_page=60", "S@screen_level=" + i, "S@client_version=600" }
                    .Concat(page.Skip(3).Select(prints => "S@print_count=" + prints)).ToArray()));
            }
        }

        /// <summary>One application log entry of the kiosk with its data ("name=value").</summary>
        static void Log(string kiosk, DateTime utc, string message, string group, params string[] data)
        {
            // The master entry's id is sent again with each data row, which links the row to this
            // entry.
            string id = Guid.NewGuid().ToString();
            // Sends the message and group, with the time as a file time.
            Assert.StartsWith("OK", KioskExample.Send(kiosk, "app_log_master", "S@app_log_id=" + id, "S@app_log_ts=" + ReportsTests.Filetime(utc),
                "S@log_message=" + message, "S@group_name=" + group));
            // Each data string must be "name=value", split at '=' into the name and the value.
            foreach (string d in data)
                Assert.StartsWith("OK", KioskExample.Send(kiosk, "app_log_data", "S@app_log_data_id=" + Guid.NewGuid(), "S@app_log_id=" + id,
                    "S@data_name=" + d.Split('=')[0], "S@data_value=" + d.Split('=')[1]));
        }

        /// <summary>The form values that ask a report for the day of the test data.</summary>
        static string[] OnPastDay(params string[] more) =>
            new[] { "dpStartDate", ReportsTests.Day(Past), "dpEndDate", ReportsTests.Day(Past) }.Concat(more).ToArray();

        /// <summary>
        /// Sends two entries in two new groups on Past, then checks the listing, the group filter
        /// and the empty day.
        /// </summary>
        [Fact]
        public void AppLogReportListsTheEntriesOfTheDayWithTheirDataAndFiltersByLogGroup()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                // Unique group names make sure the filter at 88 sees only this test's entries, and
                // the unique user name can only show up in the row that carries it.
                string startup = Unique("Startup"), shutdown = Unique("Shutdown"), user = Unique("anna");
                Log(kiosk, Past.AddHours(9), "Started", startup, "Screen=Home", "User=" + user);
                Log(kiosk, Past.AddHours(17), "Stopped", shutdown, "Screen=Bye");

                // The new groups have to appear in the group dropdown before a report is run.
                var b = ReportsTests.OpenFromSiteMenu(_site, "LB_AppLogReport", "AppLogReport.aspx");
                Assert.NotNull(b.OptionValue("ddlGroups", startup));
                Assert.NotNull(b.OptionValue("ddlGroups", shutdown));

                // Run with no group chosen, the report lists both entries in time order. Each row
                // starts with the kiosk's name and "::U1", followed by the time and then the
                // message.
                b.Submit("btnRunReport", OnPastDay());
                var rows = b.Rows("gvData");
                Assert.Equal(new[] { "Started", "Stopped" }, rows.Select(r => r[2]));
                Assert.All(rows, r => Assert.Equal(kiosk + "::U1", r[0]));
                // The time shown parses back to 9:00 on Past, exactly the time that was sent.
                Assert.Equal(Past.AddHours(9), DateTime.Parse(rows[0][1]));
                Assert.Contains("Home", rows[0]);
                Assert.Contains(user, rows[0]);
                Assert.Contains("Bye", rows[1]);
                // The user name appears only in the row of the entry it was logged with.
                Assert.DoesNotContain(user, rows[1]);

                // With the shutdown group chosen, only the 17:00 entry is left.
                b.Submit("btnRunReport", OnPastDay("ddlGroups", shutdown));
                Assert.Equal(new[] { "Stopped" }, b.Rows("gvData").Select(r => r[2]));

                // The day after Past holds no entries, so the grid is empty and the page shows its
                // message instead.
                b.Submit("btnRunReport", "dpStartDate", ReportsTests.Day(Past.AddDays(1)), "dpEndDate", ReportsTests.Day(Past.AddDays(1)), "ddlGroups", "[ALL GROUPS]");
                Assert.Empty(b.Rows("gvData"));
                Assert.Contains("No application log entries in this period.", b.Html);
            });
        }

        /// <summary>
        /// Gives the kiosk custom properties ("name=value") on its settings page, opened from kiosk
        /// management: a name the site does not have yet is added as its "&lt;add new name&gt;".
        /// </summary>
        void SetProperties(int kid, params string[] nameValues)
        {
            // An empty dictionary, for posts that send only the page's own fields.
            var none = new Dictionary<string, string>();
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            // Starts on the kiosk's utilities in kiosk management, then goes to the settings page
            // and opens its properties tab through a postback.
            b.KioskMenu(kid, "lb_utilities");
            b.Click("btnKioskSettings");
            b.Post(none, eventTarget: b.NameOf("lb_properties"));
            foreach (string[] nv in nameValues.Select(p => p.Split('=')))
            {
                // Opens a new property row before each name is chosen.
                b.Post(none, b.NameOf("btnNewCustomProperty"));
                // When the name is not among the dropdown's options, the fixed value -666 is
                // posted. The name then goes into txtNewPropName at 115.
                string nameId = b.OptionValue("ddlPropName", nv[0]) ?? "-666";
                // Posting the dropdown as the event target sends the name choice as a postback
                // before the value is filled in.
                b.Post(new Dictionary<string, string> { { b.NameOf("ddlPropName"), nameId } }, eventTarget: b.NameOf("ddlPropName"));
                var fields = new Dictionary<string, string> { { b.NameOf("txtPropVal"), nv[1] } };
                if (nameId == "-666") fields[b.NameOf("txtNewPropName")] = nv[0];
                // Saves this one property, then the loop goes on with the next pair.
                b.Post(fields, b.NameOf("btnSubmitProp"));
            }
            // Saved from the settings tab, where the ticked Active box goes with the form.
            b.Post(none, eventTarget: b.NameOf("lb_settings"));
            b.Post(new Dictionary<string, string> { { b.NameOf("chkActive"), "on" } }, b.NameOf("btnSave"));
            // After a save the console is back on kiosk management, which shows that the save was
            // accepted.
            Assert.Equal("/kioskmgmt.aspx", b.Page);
        }

        /// <summary>Two kiosks with the properties Floor and Colour (names of their own); the names are deleted afterwards, their values with them.</summary>
        void WithPropertyKiosks(Action<string, int, string, int, string, string> test)
        {
            // The two kiosks are nested, so test runs while both exist.
            ReportsTests.WithKiosk((k1, kid1) => ReportsTests.WithKiosk((k2, kid2) =>
            {
                // Unique names keep the search, report and manage-tab counts limited to the two
                // kiosks set up here.
                string floor = Unique("Floor"), colour = Unique("Colour");
                try
                {
                    // The first kiosk gets both properties and the second gets only Floor. This
                    // gives the counts 2 and 1 and the empty Colour cell that the tests expect.
                    SetProperties(kid1, floor + "=Level 2 East", colour + "=blue");
                    SetProperties(kid2, floor + "=Level 3");
                    test(k1, kid1, k2, kid2, floor, colour);
                }
                finally
                {
                    // Loads the site's list of kiosk custom-data names from the site id looked up
                    // by the site's name.
                    var names = new CustomDataNameList(int.Parse(ConsoleSite.Sql("SELECT site_id FROM tbl_site WHERE site_name = ?", KioskExample.Site)), CustomDataType.Kiosk);
                    // The index is looked up again for each name, because RemoveAt shifts every
                    // later entry. A name already deleted by the test is skipped by the Where.
                    foreach (string name in new[] { floor, colour }.Where(n => names.IndexOf(n) >= 0))
                        names.RemoveAt(names.IndexOf(name));
                    // The removals take effect only once the list is saved.
                    names.SaveList();
                }
            }));
        }

        /// <summary>
        /// Searches by Floor for a partial value, for an empty value and for an absent value, then
        /// deletes Floor on the manage tab.
        /// </summary>
        [Fact]
        public void CustomPropertySearchFindsTheKiosksWhosePropertyHoldsTheValue()
        {
            WithPropertyKiosks((k1, kid1, k2, kid2, floor, colour) =>
            {
                // The search page is opened from the site tools tab of the site menu.
                var b = ReportsTests.OpenFromSiteMenu(_site, "LB_CstmPropSrch", "custompropertysearch.aspx", "tabSiteTools");
                string floorId = b.OptionValue("ddlPropName", floor);

                // "2 east" finds "Level 2 East", so the match ignores case and matches part of the
                // value. Only the first kiosk's row comes back.
                b.Submit("btnSearch", "ddlPropName", floorId, "txtPropVal", "2 east");
                Assert.Equal(new[] { new[] { "", k1, "U1", "Unassigned", "Level 2 East" } }, b.Rows("gvResults"));

                // The page searches with an empty value too: every kiosk that has the property.
                b.Submit("btnSearch", "ddlPropName", floorId, "txtPropVal", "");
                // The grid lists the kiosks in name order, as the sorted expectation requires.
                Assert.Equal(new[] { k1, k2 }.OrderBy(k => k), b.Rows("gvResults").Select(r => r[1]));

                // No kiosk holds "Level 4", so the grid is empty and the message is shown.
                b.Submit("btnSearch", "ddlPropName", floorId, "txtPropVal", "Level 4");
                Assert.Empty(b.Rows("gvResults"));
                Assert.Contains("No kiosk has this property value.", b.Html);

                // The manage tab lists each name with the number of kiosks that have it, and deletes the ticked names.
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("ktManage_LinkButton1"));
                // Floor is counted for 2 kiosks and Colour for 1.
                Assert.Equal(new[] { "", floor, "2" }, b.Row("gvPropList", floor));
                Assert.Equal(new[] { "", colour, "1" }, b.Row("gvPropList", colour));
                // Finds the name of the checkbox in Floor's row: a name ending in chkSelProp,
                // followed by that row's Floor cell before any </tr>. The (?!</tr>) guard stops
                // the match from crossing into another row.
                string tick = Regex.Match(b.Html, "name=\"([^\"]*chkSelProp)\"(?:(?!</tr>).)*<td>" + floor + "</td>", RegexOptions.Singleline).Groups[1].Value;
                // Posts the whole form with only that box ticked and presses the delete button.
                b.PostForm(new Dictionary<string, string> { { tick, "on" } }, b.NameOf("btnDelProps_l_button"));
                // Floor is gone from the list and Colour stays.
                Assert.DoesNotContain(floor, b.Html);
                Assert.Contains(colour, b.Html);
            });
        }

        /// <summary>Posts the property report's form with the boxes of the given labels ticked, as a click on the button sends it.</summary>
        static void Tick(Browser b, string button, params string[] labels) =>
            b.PostForm(labels.ToDictionary(l => b.CheckBoxName(l), l => b.CheckBoxValue(l)), b.NameOf(button + "_l_button"));

        /// <summary>
        /// Checks the report's empty selection, its rows for the two kiosks and a CSV export with
        /// the same rows.
        /// </summary>
        [Fact]
        public void KioskPropertyReportShowsTheTickedPropertiesOfEachKioskAndItsCsvHoldsTheSameRows()
        {
            WithPropertyKiosks((k1, kid1, k2, kid2, floor, colour) =>
            {
                var b = ReportsTests.OpenFromSiteMenu(_site, "LB_KioskPropertyReport", "custompropertyreport.aspx");
                // The report page is kept because following the report at 195 leaves it.
                // Open(page) at 200 comes back to it for the CSV.
                string page = b.Url;

                // The boxes ticked last time are ticked again.
                Tick(b, "btnSelectNone");
                // With no label given, Tick sends no box at all, so nothing is selected and the
                // page answers with the alert.
                Tick(b, "btnViewReport");
                Assert.Contains("alert('No properties were selected.');", b.Html);

                Tick(b, "btnViewReport", "Kiosk Name", floor, colour);
                // The page opens the report in a window of its own.
                b.FollowMatch("window.open\\('([^']+)'\\)");
                Assert.Equal("/custompropertyreport_det.aspx", b.Page);
                // Only the two test kiosks are kept, since other kiosks of the site are listed
                // too.
                var rows = b.Rows("gvKioskProps").Where(r => r[1] == k1 || r[1] == k2).ToList();
                // The columns are id, name, Colour and then Floor, and the second kiosk's Colour
                // is empty. The rows are expected in kiosk-name order.
                Assert.Equal(new[] { new[] { kid1.ToString(), k1, "blue", "Level 2 East" }, new[] { kid2.ToString(), k2, "", "Level 3" } }.OrderBy(r => r[1]), rows);

                b.Open(page);
                Tick(b, "btnGetCSV", "Kiosk Name", floor, colour);
                // The CSV is split into lines at CRLF and into fields at commas. Its header names
                // the property columns in the same order as the grid.
                var csv = b.Html.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(',')).ToList();
                Assert.Equal(new[] { "Kiosk ID", "Kiosk Name", colour, floor }, csv[0]);
                // The CSV's rows for the two kiosks match the grid's rows field for field.
                Assert.Equal(rows, csv.Where(r => r[1] == k1 || r[1] == k2));
            });
        }

        /// <summary>Makes two statistics categories on the site's category page (a rule each, every page counted) and deletes the rules afterwards.</summary>
        void WithCategories(Action<string, string> test)
        {
            // Both names are unique, so the category dropdown's option values at 243 belong only
            // to this test.
            var none = new Dictionary<string, string>();
            string maps = Unique("Maps"), shops = Unique("Shops");
            // The browser stays open across the try block, and the finally clause uses it to
            // delete the rules.
            var b = ReportsTests.OpenFromSiteMenu(_site, "LB_StatsCatMgmt", "statscategorymgmt.aspx", "tabSiteTools");
            try
            {
                foreach (string category in new[] { maps, shops })
                {
                    // Each category gets a new rule whose description is the category name plus "
                    // rule".
                    b.Post(none, b.NameOf("btnNewRule"));
                    b.Post(new Dictionary<string, string> { { b.NameOf("txtRuleDesc"), category + " rule" }, { b.NameOf("txtRuleCat"), category } }, b.NameOf("btnSaveRule"));
                    Assert.Contains("Rule saved successfully.", b.Html);
                }
                // The test runs only after both rules have been saved.
                test(maps, shops);
            }
            finally
            {
                foreach (string category in new[] { maps, shops })
                {
                    // The rule list is loaded again for each category, since the delete command
                    // changes the page.
                    b.Open("statscategorymgmt.aspx?mode=1");
                    // A rule is deleted only if its description is still on the page, so a rule
                    // that was never saved is skipped.
                    if (b.Html.Contains(category + " rule")) b.RuleCommand(category + " rule", "lbDelRule");
                }
            }
        }

        [Fact]
        public void PageStatisticsCountThePagesOfEachCategoryAndTheCsvHoldsTheSameRows()
        {
            // The categories are made before the kiosk sends its sessions.
            WithCategories((maps, shops) => ReportsTests.WithKiosk((kiosk, kid) =>
            {
                Session(kiosk, Past.AddHours(10), "http://kiosk/home|Home|" + maps, "http://kiosk/maps|Floor plan|" + maps, "http://kiosk/shop|Shop|" + shops);
                // The second visit to Home sends 2 prints, and the Service page falls in
                // NO_DISPLAY.
                Session(kiosk, Past.AddHours(11), "http://kiosk/home|Home|" + maps + "|2", "http://kiosk/shop|Shop|" + shops, "http://kiosk/admin|Service|NO_DISPLAY");

                var b = ReportsTests.OpenFromSiteMenu(_site, "LB_PageStats", "pagestats.aspx");
                string mapsId = b.OptionValue("ddlCategory", maps), shopsId = b.OptionValue("ddlCategory", shops);
                Assert.NotNull(mapsId);
                Assert.NotNull(shopsId);

                // All categories but NO_DISPLAY, the last row the totals.
                b.Submit("btnViewReport", OnPastDay("ddlCategory", ""));
                var rows = b.Rows("gvPageStats");
                // The first three columns after the rank are title, hits and share. These rows are
                // sorted before comparing, because Home and Shop tie.
                Assert.Equal(new[] { "Floor plan 1 20.0%", "Home 2 40.0%", "Shop 2 40.0%" }, rows.Take(3).Select(r => string.Join(" ", r.Skip(1).Take(3))).OrderBy(r => r));
                // A page printed from on one visit only is still one row, with the prints of both.
                Assert.Equal("2", rows.Single(r => r[1] == "Home")[4]);
                // The totals row holds the 5 hits.
                Assert.Equal(new[] { "Tot:", "", "5", "" }, rows[3].Take(4));
                // The total time is 300, five counted pages at 60 seconds each.
                Assert.Equal("300", rows[3][7]);

                // The Maps category alone holds Home twice and Floor plan once, which gives 66.7%
                // and 33.3% out of 3 hits.
                b.Submit("btnViewReport", OnPastDay("ddlCategory", mapsId));
                Assert.Equal(new[] { "1 Home 2 66.7%", "2 Floor plan 1 33.3%", "Tot:  3 " }, b.Rows("gvPageStats").Select(r => string.Join(" ", r.Take(4))));

                // The day after Past with all categories shows only the totals row, with 0 hits.
                b.Submit("btnViewReport", "dpStartDate", ReportsTests.Day(Past.AddDays(1)), "dpEndDate", ReportsTests.Day(Past.AddDays(1)), "ddlCategory", "");
                // The report always ends with its totals row, so an empty period shows that row alone.
                Assert.Equal(new[] { "Tot: 0" }, b.Rows("gvPageStats").Select(r => r[0] + " " + r[2]));

                b.Submit("btnViewReport", OnPastDay("ddlCategory", shopsId, "ddlMode", "1"));
                rows = b.Rows("gvPageStats");
                Assert.Equal(new[] { "1 http://kiosk/shop 2 100%", "Tot:  2 " }, rows.Select(r => string.Join(" ", r.Take(4))));
                string[][] csv = b.Csv();
                Assert.Equal(new[] { "num", "prcnt", "hits", "url_title", "printcnt", "maxtime", "ttltime", "avgtime" }, csv[0]);
                // The CSV reorders the grid's columns: rank, share, hits, URL, prints, max time,
                // total time and average time, taken from grid columns 0, 3, 2, 1, 4, 5, 7 and 6.
                Assert.Equal(rows.Select(r => new[] { r[0], r[3], r[2], r[1], r[4], r[5], r[7], r[6] }), csv.Skip(1));
            }));
        }

        [Fact]
        public void SessionPageListShowsEachSessionWithItsPagesAndTheCsvOneRowAPage()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                // Two sessions of 3 pages and 2 pages, one hour apart, give durations of 3 and 2
                // minutes.
                Session(kiosk, Past.AddHours(10), "http://kiosk/home|Home|Main", "http://kiosk/maps|Maps|Main", "http://kiosk/shop|Shop|Main");
                Session(kiosk, Past.AddHours(11), "http://kiosk/help|Help|Main", "http://kiosk/home|Home|Main");

                var b = ReportsTests.OpenFromSiteMenu(_site, "LB_SessionPageList", "SessionPageListReport.aspx");
                b.Submit("btnViewReport", OnPastDay("ddlTimestampType", "2"));
                // Reads each session heading with its whitespace squeezed to single spaces, so the
                // text can be compared whole.
                var sessions = Regex.Matches(b.Html, "<h4 class=\"session\">([^<]*)</h4>").Cast<Match>().Select(m => Regex.Replace(m.Groups[1].Value, "\\s+", " ").Trim()).ToList();
                Assert.Equal(2, sessions.Count);
                // The first heading holds the kiosk, "U1", the date, the begin and end times 3
                // minutes apart, and the duration.
                Assert.StartsWith(kiosk + " (U1): " + Past.AddHours(10).ToShortDateString() + " " + Past.AddHours(10).ToLongTimeString() + " - " + Past.AddHours(10).AddMinutes(3).ToLongTimeString() + " (3m 0s)", sessions[0]);
                Assert.Contains("(2m 0s)", sessions[1]);
                // The first session's pages, in the order they were shown.
                Assert.Equal(new[] { "Home http://kiosk/home 60 -1", "Maps http://kiosk/maps 60 -1", "Shop http://kiosk/shop 60 -1" },
                    b.Rows("gvSessionDet").Select(r => string.Join(" ", r.Skip(1))));

                // The day after Past shows the message and no session headings.
                b.Submit("btnViewReport", "dpStartDate", ReportsTests.Day(Past.AddDays(1)), "dpEndDate", ReportsTests.Day(Past.AddDays(1)));
                Assert.Contains("No session in this period.", b.Html);
                Assert.DoesNotContain("<h4 class=\"session\">", b.Html);
                // The report is run again for Past, so the CSV at 295 exports that day.
                b.Submit("btnViewReport", OnPastDay("ddlTimestampType", "2"));

                string[][] csv = b.Csv();
                // Columns are found by header name, so the test does not depend on where they
                // stand.
                int title = Array.IndexOf(csv[0], "ScreenTitle"), name = Array.IndexOf(csv[0], "KioskName");
                // One CSV row per page, in session order and then page order: five rows in all.
                Assert.Equal(new[] { "Home", "Maps", "Shop", "Help", "Home" }, csv.Skip(1).Select(r => r[title]));
                Assert.All(csv.Skip(1), r => Assert.Equal(kiosk, r[name]));
            });
        }

        [Fact]
        public void SessionStatisticsSumUpTheSessionsOfTheSiteAndListThoseOfEachKiosk()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                // Sessions of 3 pages and 1 page give 180 and 60 seconds.
                Session(kiosk, Past.AddHours(10), "http://kiosk/home|Home|Main", "http://kiosk/maps|Maps|Main", "http://kiosk/shop|Shop|Main");
                Session(kiosk, Past.AddHours(11), "http://kiosk/help|Help|Main");

                var b = ReportsTests.OpenFromSiteMenu(_site, "LB_SessionStats", "sessionstats.aspx");
                Assert.Contains("Site Summary :: " + KioskExample.Site, b.Html);
                b.Submit("btnViewReport", OnPastDay("ddlTimestampType", "2", "chkShowDetails", "on"));
                // From 180 and 60: max 3 minutes, min 1 minute, average 2 minutes and total 4
                // minutes, with 2 sessions on 1 kiosk.
                foreach (string label in new[] { "Number of Sessions: 2", "Kiosks in Report: 1", "Average Sessions/Kiosk: 2", "Max. Session Time: 3 minutes 0 seconds",
                    "Min. Session Time: 1 minute 0 seconds", "Avg. Session Time: 2 minutes 0 seconds", "Total Session Time: 4 minutes 0 seconds" })
                    Assert.Contains(">" + label + "</span>", b.Html);
                Assert.Contains("<h4 class=\"kiosk\">" + kiosk + " | U1</h4>", b.Html);
                // The kiosk's detail grid lists the durations in seconds, in the order the
                // sessions began.
                Assert.Equal(new[] { "180", "60" }, b.Rows("gvKioskDet").Select(r => r[2]));

                // A day without sessions: the times cannot be worked out.
                b.Submit("btnViewReport", "dpStartDate", ReportsTests.Day(Past.AddDays(1)), "dpEndDate", ReportsTests.Day(Past.AddDays(1)), "chkShowDetails", "on");
                Assert.Contains(">Number of Sessions: 0</span>", b.Html);
                // With no sessions the page shows ERR in place of the times.
                Assert.Contains(">Max. Session Time: ERR</span>", b.Html);
                Assert.DoesNotContain("<h4 class=\"kiosk\">", b.Html);

                // The CSV in Kiosk Local Time holds the sessions the page lists.
                b.Submit("btnViewReport", OnPastDay("ddlTimestampType", "2"));
                string[][] csv = b.Csv();
                Assert.Equal(new[] { "kiosk_id", "session_guid", "session_duration", "session_begin_ts_local", "session_end_ts_local", "timezone_disp_name" }, csv[0]);
                // The CSV holds one row per session, with the kiosk id and the duration in
                // seconds.
                Assert.Equal(new[] { kid + " 180", kid + " 60" }, csv.Skip(1).Select(r => r[0] + " " + r[2]));
            });
        }

        /// <summary>The routes of the content traversal report: each rank's session count and its pages.</summary>
        static List<string> Routes(Browser b) =>
            Regex.Matches(b.Html, "(?s)<table[^>]*id=\"[A-Za-z0-9_]*_gvRoute\".*?</table>").Cast<Match>()
                .Select(t => Regex.Match(t.Value, "Rank #\\d+ : \\((\\d+) Sessions\\)").Groups[1].Value + " " + string.Join(" ",
                    Regex.Matches(t.Value, "<td>\\d+\\. http://kiosk/([^<]*)</td>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value))))
                .ToList();

        /// <summary>
        /// Three sessions: two take home, maps and shop with different map query strings, and one
        /// takes home and help.
        /// </summary>
        [Fact]
        public void ContentTraversalCountsTheSessionsThatTookEachRoute()
        {
            ReportsTests.WithKiosk((kiosk, kid) =>
            {
                Session(kiosk, Past.AddHours(10), "http://kiosk/home|Home|Main", "http://kiosk/maps?floor=1|Maps|Main", "http://kiosk/shop|Shop|Main");
                Session(kiosk, Past.AddHours(11), "http://kiosk/home|Home|Main", "http://kiosk/maps?floor=2|Maps|Main", "http://kiosk/shop|Shop|Main");
                Session(kiosk, Past.AddHours(12), "http://kiosk/home|Home|Main", "http://kiosk/help|Help|Main");

                var b = ReportsTests.OpenFromSiteMenu(_site, "LB_TraversalReport", "contenttraversal.aspx");
                // Routes of 2 pages: home→maps and maps→shop come from 2 sessions each, and
                // home→help from 1.
                b.Submit("btnViewReport", OnPastDay("numRouteSize", "2", "numMaxRoutes", "5"));
                var routes = Routes(b);
                // The two routes with 2 sessions tie, so they are sorted before comparing, and the
                // single-session route follows them.
                Assert.Equal(new[] { "2 home maps", "2 maps shop" }, routes.Take(2).OrderBy(r => r));
                Assert.Equal(new[] { "1 home help" }, routes.Skip(2));

                // Told apart by their query strings, the two visits of the maps are different pages.
                b.Submit("btnViewReport", OnPastDay("numRouteSize", "2", "numMaxRoutes", "5", "chkUseQueryStrings", "on"));
                // With query strings the floor=1 and floor=2 visits are apart, so every route is
                // taken by 1 session.
                Assert.Equal(new[] { "1 home help", "1 home maps?floor=1", "1 home maps?floor=2", "1 maps?floor=1 shop", "1 maps?floor=2 shop" }, Routes(b).OrderBy(r => r));

                b.Submit("btnViewReport", OnPastDay("numRouteSize", "3", "numMaxRoutes", "1"));
                // Only the first two sessions have 3 pages, so home→maps→shop counts 2. A maximum
                // of 1 route shows just that one.
                Assert.Equal(new[] { "2 home maps shop" }, Routes(b));

                b.Submit("btnViewReport", OnPastDay("numRouteSize", "4", "numMaxRoutes", "5"));
                // No session has 4 pages, so no route is found and the message is shown.
                Assert.Empty(Routes(b));
                Assert.Contains("No route was travelled in this period.", b.Html);
            });
        }
    }
}
