using System;
using System.Collections.Generic;
using System.Data;

using UtilityFunctions = serverlib.Database.UtilityFunctions;

namespace serverlib.Reports
{
    /// <summary>
    /// The rows of the statistics charts (page hits, sessions, pages printed): a value summed per day
    /// or per hour of the day over the rows a kiosk table holds for some kiosks in a day range.
    /// </summary>
    internal static class ChartTotals
    {
        /// <summary>
        /// Sums ValueSQL (a column, or 1 to count rows; NULL counts 0) over the rows of Table whose
        /// TimeField lies in the days StartDate to EndDate, for the kiosks of the comma-separated
        /// KIDs list. The result holds one row per day (ByDay; KeyColumn a DateTime at midnight) or
        /// per hour of the day (KeyColumn an Int32, 0 to 23) that has rows, in order, with the sum in
        /// the Int32 column TotalColumn; by hour, hour 0 always has a row, so that the callers' gap
        /// filling gives all 24 hours (the charts that compare two days read 24 rows). A TimeField in
        /// UTC (FieldIsUTC) is compared and grouped in server local time.
        /// </summary>
        internal static DataTable Sum(string Table, string TimeField, bool FieldIsUTC, string ValueSQL, string KIDs,
            DateTime StartDate, DateTime EndDate, bool ByDay, string KeyColumn, string TotalColumn)
        {
            int[] kioskIds = Array.ConvertAll(KIDs.Split(','), int.Parse);
            List<object> values = new List<object>();
            foreach (int kid in kioskIds)
                values.Add(kid);
            values.Add(UtilityFunctions.GetStandardISODateTimeString(StartDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, FieldIsUTC));
            values.Add(UtilityFunctions.GetStandardISODateTimeString(EndDate, UtilityFunctions.ISODateTimeMode.EndofDay, FieldIsUTC));
            string sql = "SELECT " + TimeField + ", " + ValueSQL + " FROM " + Table
                + " WHERE kiosk_id IN (" + String.Join(",", Array.ConvertAll(kioskIds, id => "?")) + ")"
                + " AND " + TimeField + " >= ? AND " + TimeField + " <= ?";

            SortedDictionary<DateTime, int> totals = new SortedDictionary<DateTime, int>();
            using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                foreach (DataRow row in UtilityFunctions.GetDataTableWithValues(dbc, sql, values.ToArray()).Rows)
                {
                    DateTime time = (DateTime)row[0];
                    if (FieldIsUTC)
                        time = DateTime.SpecifyKind(time, DateTimeKind.Utc).ToLocalTime();
                    DateTime key = ByDay ? time.Date : DateTime.MinValue.AddHours(time.Hour);
                    int total;
                    totals.TryGetValue(key, out total);
                    totals[key] = total + (row[1] == DBNull.Value ? 0 : Convert.ToInt32(row[1]));
                }
            }

            if (!ByDay && totals.Count == 0)
                totals[DateTime.MinValue] = 0;

            DataTable dt = new DataTable();
            dt.Columns.Add(KeyColumn, ByDay ? typeof(DateTime) : typeof(int));
            dt.Columns.Add(TotalColumn, typeof(int));
            foreach (KeyValuePair<DateTime, int> total in totals)
                dt.Rows.Add(ByDay ? (object)total.Key : total.Key.Hour, total.Value);
            return dt;
        }
    }
}
