using System;
using System.Data;

using UtilityFunctions = serverlib.Database.UtilityFunctions;

namespace serverlib.Reports
{
    /// <summary>
    /// The rows of the statistics charts (page hits, sessions, pages printed), read with their
    /// queries in SQLStrings (Get*ChartByDaySQL / Get*ChartByHourSQL: the total, then the day or the
    /// hour of the day).
    /// </summary>
    internal static class ChartTotals
    {
        /// <summary>
        /// Runs the chart query on a connection of its own. By hour, a day without rows still gets
        /// hour 0 with a total of 0, so that the callers' gap filling gives all 24 hours (the charts
        /// that compare two days read 24 rows).
        /// </summary>
        internal static DataTable Read(string SQL, bool ByHour)
        {
            DataTable dt;
            using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbc);
            }
            if (ByHour && dt.Rows.Count == 0)
                dt.Rows.Add(0, 0);
            return dt;
        }
    }
}
