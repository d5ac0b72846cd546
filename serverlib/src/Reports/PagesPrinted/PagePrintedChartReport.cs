/*
 * Builds chart data of pages printed for a list of kiosks, either per day over a range or per hour
 * of one day. Totals are read through ChartTotals, then InsertDates or InsertHours fills the gaps
 * with zero-count rows. The result is one chart point per day or hour, with no holes.
 */
using System;
using System.Data;

using CS_Utility_Lib.Database;

using serverlib;
using serverlib.Users.Roles;
using serverlib.Projects;
using serverlib.Kiosks;
using serverlib.Database;


namespace serverlib.Reports.PagesPrinted
{
    public static class PagePrintedChartReport
    {
        /// <summary>
        /// Pages printed per day (page_day, prnt_cnt) from StartDate to EndDate for the kiosks of the
        /// comma-separated KIDs list; once a day has page views, every day of the range has a row.
        /// </summary>
        public static DataTable GetPagesPrintedChartByDayDT(DateTime StartDate, DateTime EndDate, serverlib.Reports.KioskTimezoneType ktt, string KIDs)
        {
            DataTable dt = serverlib.Reports.ChartTotals.Read(SQLStrings.GetPagePrintedChartByDaySQL(StartDate, EndDate, ktt, KIDs), false);
            // Passing StartDate.Date and EndDate.Date drops the time of day, which the filler
            // needs because it compares days for exact equality.
            InsertDates(StartDate.Date, EndDate.Date, ref dt);
            return dt;
        }

        /// <summary>
        /// Pages printed per hour of one day (page_hour, prnt_cnt), a row for every hour from 0 to 23.
        /// </summary>
        public static DataTable GetPagesPrintedChartByHourDT(DateTime SelectedDate, serverlib.Reports.KioskTimezoneType ktt, string KIDs)
        {
            DataTable dt = serverlib.Reports.ChartTotals.Read(SQLStrings.GetPagePrintedChartByHourSQL(SelectedDate, ktt, KIDs), true);
            InsertHours(ref dt);
            return dt;
        }

        /// <summary>
        /// Fills the hours in place and relies on rows sorted by ascending page_hour. For example,
        /// with hours 2 and 5, hour 0 is put in front, the gaps give hours 1, 3 and 4, and the tail
        /// grows one hour per pass up to 23, ending with 24 rows. An empty table stays empty.
        /// </summary>
        private static void InsertHours(ref DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // After hour 0 is inserted, i = -1 restarts the walk at the new first row, which
                // is no longer above 0.
                if (i == 0 && (int)dt.Rows[i]["page_hour"] > 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["prnt_cnt"] = 0;
                    dr["page_hour"] = 0;
                    dt.Rows.InsertAt(dr, 0);
                    dr = null;
                    i = -1;
                    continue;
                }

                // Rows added at the end raise Count, so the loop revisits each new last row until
                // it holds hour 23.
                if (i + 1 == dt.Rows.Count)
                {
                    if ((int)dt.Rows[i]["page_hour"] < 23)
                    {
                        DataRow dr = dt.NewRow();
                        dr["prnt_cnt"] = 0;
                        dr["page_hour"] = (int)dt.Rows[i]["page_hour"] + 1;
                        dt.Rows.Add(dr);
                        dr = null;
                    }
                    continue;
                }

                // The (int) casts unbox, so page_hour must be stored as Int32.
                int LastHr = (int)dt.Rows[i]["page_hour"];
                int NextHr = (int)dt.Rows[i + 1]["page_hour"];

                if (LastHr + 1 != NextHr)
                {
                    DataRow dr = dt.NewRow();
                    dr["prnt_cnt"] = 0;
                    dr["page_hour"] = LastHr + 1;
                    // The filler lands right after row i and is compared with the same next row on
                    // the following pass, so a gap of several hours is filled one hour at a time.
                    dt.Rows.InsertAt(dr, i + 1);
                    dr = null;
                }

            }
        }

        /// <summary>
        /// Works like InsertHours but with days: a missing first day becomes SD, and the gaps and
        /// the tail up to ED are filled one day at a time.
        /// </summary>
        private static void InsertDates(DateTime SD, DateTime ED, ref DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i == 0 && (DateTime)dt.Rows[i]["page_day"] > SD)
                {
                    DataRow dr = dt.NewRow();
                    dr["prnt_cnt"] = 0;
                    dr["page_day"] = SD;
                    dt.Rows.InsertAt(dr, 0);
                    dr = null;
                    i = -1;
                    continue;
                }

                if (i + 1 == dt.Rows.Count)
                {
                    if ((DateTime)dt.Rows[i]["page_day"] < ED)
                    {
                        DataRow dr = dt.NewRow();
                        dr["prnt_cnt"] = 0;
                        dr["page_day"] = ((DateTime)dt.Rows[i]["page_day"]).AddDays(1);
                        dt.Rows.Add(dr);
                        dr = null;
                    }
                    continue;
                }

                DateTime LastDay = (DateTime)dt.Rows[i]["page_day"];
                DateTime NextDay = (DateTime)dt.Rows[i + 1]["page_day"];

                // Because this is an exact comparison, page_day values must be dates with no time
                // of day, or consecutive days would not match.
                if (LastDay.AddDays(1) != NextDay)
                {
                    DataRow dr = dt.NewRow();
                    dr["prnt_cnt"] = 0;
                    dr["page_day"] = LastDay.AddDays(1);
                    dt.Rows.InsertAt(dr, i + 1);
                    dr = null;
                }

            }
        }
    }
}
