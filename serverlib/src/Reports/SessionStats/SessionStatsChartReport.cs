/*
 * Produces chart tables of session counts, either per day over a range or per hour of one day, and
 * fills gaps so the charted axis has no missing points. The two public methods read totals through
 * ChartTotals using SQL from SQLStrings. They then pass the table to InsertDates or InsertHours,
 * which insert zero-count rows in place.
 */
using System;
using System.Data;

namespace serverlib.Reports.SessionStats
{
    public class SessionStatsChartReport
    {
        /// <summary>
        /// Sessions ended per day (session_day, session_count) from StartDate to EndDate for the
        /// kiosks of the comma-separated KIDs list; once a day has sessions, every day of the range
        /// has a row.
        /// </summary>
        public static DataTable GetSessionStatsChartByDayDT(DateTime StartDate, DateTime EndDate, KioskTimezoneType ktt, String KIDs)
        {
            DataTable dt = ChartTotals.Read(SQLStrings.GetSessionStatsChartByDaySQL(StartDate, EndDate, ktt, KIDs), false);
            InsertDates(StartDate.Date, EndDate.Date, ref dt);
            return dt;
        }

        /// <summary>
        /// Sessions ended per hour of one day (session_hour, session_count), a row for every hour
        /// from 0 to 23.
        /// </summary>
        public static DataTable GetSessionStatsChartByHourDT(DateTime SelectedDate, KioskTimezoneType ktt, String KIDs)
        {
            DataTable dt = ChartTotals.Read(SQLStrings.GetSessionStatsChartByHourSQL(SelectedDate, ktt, KIDs), true);
            InsertHours(ref dt);
            return dt;
        }

        /// <summary>
        /// Walks rows that must be ordered by ascending, distinct session_hour and inserts zero
        /// rows in three cases: at hour 0 if the first row starts later, after any row whose
        /// successor is not the next hour, and after the last row while it is below 23. Inserted
        /// rows are visited in turn, so gaps fill one hour at a time. For example, hours 2 and 5
        /// become hours 0 through 23, with zeros at 0, 1, 3, 4 and 6 to 23. An empty table stays
        /// empty.
        /// </summary>
        private static void InsertHours(ref DataTable dt)
        {
            for (int date = 0; date < dt.Rows.Count; date++)
            {
                if (date == 0 && (Int32)dt.Rows[date]["session_hour"] > 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["session_count"] = 0;
                    dr["session_hour"] = 0;
                    dt.Rows.InsertAt(dr, 0);
                    // Setting the counter to -1 makes the loop increment restart the walk at the
                    // newly inserted first row.
                    date = -1;
                    continue;
                }
                if (date + 1 == dt.Rows.Count) // we are the last element
                {
                    if ((Int32)dt.Rows[date]["session_hour"] < 23) // not quite the last hour
                    {
                        DataRow dr = dt.NewRow();
                        dr["session_count"] = 0;
                        dr["session_hour"] = (Int32)dt.Rows[date]["session_hour"] + 1;
                        dt.Rows.Add(dr);
                    }
                }
                else
                {
                    Int32 DateDT1 = (Int32)dt.Rows[date]["session_hour"];
                    Int32 DateDT2 = (Int32)dt.Rows[date + 1]["session_hour"];

                    if (DateDT1 + 1 != DateDT2)
                    {
                        DataRow dr = dt.NewRow();
                        dr["session_count"] = 0;
                        dr["session_hour"] = DateDT1 + 1;
                        dt.Rows.InsertAt(dr, date + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Same gap filling, by day between SD and ED. The session_day values must be ascending,
        /// distinct and at midnight, because a gap is detected by comparing each day with the
        /// previous day plus exactly one day.
        /// </summary>
        private static void InsertDates(DateTime SD, DateTime ED, ref DataTable dt)
        {
            for (int date = 0; date < dt.Rows.Count; date++)
            {
                if (date == 0 && (DateTime)dt.Rows[date]["session_day"] > SD)
                {
                    DataRow dr = dt.NewRow();
                    dr["session_count"] = 0;
                    dr["session_day"] = SD;
                    dt.Rows.InsertAt(dr, 0);
                    date = -1;
                    continue;
                }
                if (date + 1 == dt.Rows.Count) // we are the last element
                {
                    // Days are appended only while the last row is before ED, so the walk stops
                    // once it reaches ED; a last row already past ED gets nothing appended.
                    if ((DateTime)dt.Rows[date]["session_day"] < ED) // not quite the last day
                    {
                        DataRow dr = dt.NewRow();
                        dr["session_count"] = 0;
                        dr["session_day"] = ((DateTime)dt.Rows[date]["session_day"]).AddDays(1);
                        dt.Rows.Add(dr);
                    }
                }
                else
                {
                    DateTime DateDT1 = (DateTime)dt.Rows[date]["session_day"];
                    DateTime DateDT2 = (DateTime)dt.Rows[date + 1]["session_day"];

                    if (DateDT1.AddDays(1) != DateDT2)
                    {
                        DataRow dr = dt.NewRow();
                        dr["session_count"] = 0;
                        dr["session_day"] = DateDT1.AddDays(1);
                        dt.Rows.InsertAt(dr, date + 1);
                    }
                }
            }
        }
    }
}
