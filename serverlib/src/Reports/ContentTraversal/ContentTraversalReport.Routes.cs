using System;
using System.Collections;
using System.Data;

using serverlib.Reports.PageStats;

namespace serverlib.Reports.ContentTraversal
{
    public static partial class ContentTraversalReport
    {
        /// <summary>
        /// Walks every browsing session of the kiosks in the date range page by page and counts each
        /// run of RouteSize consecutive pages as a route; the MaxRoutes most travelled routes come
        /// back, most hits first. Without IncludeQuerystrings, pages differing only in their query
        /// string count as one.
        /// </summary>
        private static Route[] GetTraversalRoutes(int[] KIDs, DateTime StartDate, DateTime EndDate, int RouteSize, int MaxRoutes, bool IncludeQuerystrings, bool ShowInactive, KioskTimezoneType ktt)
        {
            // An empty kiosk list or a RouteSize under 1 gives an empty array without querying.
            if (KIDs.Length < 1 || RouteSize < 1) return new Route[0];
            bool isUtc = false;
            // The call sets isUtc for the chosen timezone type, and that decides how the date
            // limits are formatted.
            string tsField = PageStatsReport.GetFieldNameForKTT(ktt, ref isUtc);
            // Ordering by session, then time, then screen_level keeps each session's pages
            // together and in visit order, which the loop below relies on.
            string sql = "SELECT session_guid, screen_url FROM tbl_kiosk_stats_det WHERE kiosk_id IN (" + Database.UtilityFunctions.ConvertIntArrayToCS(KIDs) + ")"
                + " AND " + tsField + " >= ? AND " + tsField + " <= ? ORDER BY session_guid, " + tsField + ", screen_level";

            ArrayList routes = new ArrayList();
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, sql,
                    Database.UtilityFunctions.GetStandardISODateTimeString(StartDate, Database.UtilityFunctions.ISODateTimeMode.BeginingofDay, isUtc),
                    Database.UtilityFunctions.GetStandardISODateTimeString(EndDate, Database.UtilityFunctions.ISODateTimeMode.EndofDay, isUtc)))
                {
                    ArrayList pages = new ArrayList();
                    string session = null;
                    // The extra pass at i == Count has a null session, which flushes the last
                    // session's pages.
                    for (int i = 0; i <= dt.Rows.Count; i++)
                    {
                        string s = i < dt.Rows.Count ? Convert.ToString(dt.Rows[i]["session_guid"]) : null;
                        // On the first row the page list is still empty, so CountRoutes adds
                        // nothing.
                        if (s != session)
                        {
                            CountRoutes(pages, RouteSize, routes);
                            pages.Clear();
                            session = s;
                        }
                        if (i == dt.Rows.Count) break;
                        string url = Convert.ToString(dt.Rows[i]["screen_url"]);
                        // For example, "a.htm?x=1" becomes "a.htm".
                        if (!IncludeQuerystrings && url.IndexOf('?') >= 0) url = url.Substring(0, url.IndexOf('?'));
                        pages.Add(url);
                    }
                }
            }
            routes.Sort();
            routes.Reverse();
            // A MaxRoutes of 0 or less keeps every route.
            if (MaxRoutes > 0 && routes.Count > MaxRoutes) routes.RemoveRange(MaxRoutes, routes.Count - MaxRoutes);
            return (Route[])routes.ToArray(typeof(Route));
        }

        private static void CountRoutes(ArrayList pages, int RouteSize, ArrayList routes)
        {
            // This is a sliding window. For example, 5 pages with RouteSize 3 give routes starting
            // at 0, 1 and 2, while a session shorter than RouteSize adds none. A route repeated
            // within one session counts each time.
            for (int start = 0; start + RouteSize <= pages.Count; start++)
            {
                Route r = new Route();
                for (int j = start; j < start + RouteSize; j++) r.AddURL((string)pages[j]);
                int idx = IndexOfRoute(routes, r);
                if (idx >= 0) ((Route)routes[idx]).IncrementHitCount();
                else routes.Add(r);
            }
        }
    }
}
