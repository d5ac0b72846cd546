using System;
using System.Data;

using CS_Utility_Lib;
using serverlib;
using serverlib.Database;
using serverlib.Users.Roles;
using serverlib.Sites;
using serverlib.Projects;
using serverlib.Kiosks;
using CS_Utility_Lib.Database;
using Utils = CS_Utility_Lib.Database.Utils;

namespace serverlib.Reports.FailureStatus
{
    /// <summary>
    /// Unlike the other reports, this class checks no permission itself; the token is passed only
    /// to the SQL builder.
    /// </summary>
    public static class OverviewReport
    {
        /// <summary>
        /// Retrieves a datatable with the data necessary for reporting on current failure status of a kiosk
        /// </summary>
        /// <param name="ut">The user token to use for the request</param>
        /// <param name="SiteId">The ID of the site for which to report</param>
        /// <param name="fShowInActiveKiosks">A flag to report on inactive kiosks</param>
        /// <returns>A datatable containg the necessary data</returns>
        public static DataTable GetOverviewDT(UserToken ut, int SiteId, bool fShowInActiveKiosks)
        {
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetOverviewDT(ut, SiteId, fShowInActiveKiosks, true, dbc);
            }
        }

        public static DataTable GetOverviewDT(UserToken ut, int SiteId, bool fShowInActiveKiosks, bool insertHeaderRows)
        {
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetOverviewDT(ut, SiteId, fShowInActiveKiosks, insertHeaderRows, dbc);
            }
        }

        public static DataTable GetOverviewDT(UserToken ut, int SiteId, bool fShowInActiveKiosks, IDbConnection dbc)
        {
            return GetOverviewDT(ut, SiteId, fShowInActiveKiosks, true, dbc);
        }

        public static DataTable GetOverviewDT(UserToken ut, int SiteId, bool fShowInActiveKiosks, bool insertHeaderRows, IDbConnection dbc)
        {
            DataTable dt = null, dtOut = null;
            DataRow dr = null;
            int groupSeverityLevel;

            string strSQL = SQLStrings.GetOverviewSQL(ut, SiteId, fShowInActiveKiosks);
            // Seed severity that a real row is presumed not to have, so the first row always gets
            // a group header.
            groupSeverityLevel = 7734;

            dt = Utils.GetDataTable(strSQL, dbc);

            // A null result is returned as-is.
            if (dt == null)
            {
                return null;
            }

            if (!insertHeaderRows)
            {
                //We are not going to create group header rows - simply return the dt without further processing
                return dt;
            }


            // Clone copies only the schema, so rows are added one by one below.
            dtOut = dt.Clone();

            //Iterate through the rows of the datatable, inserting rows where required to create the visual effect of groups of rows upon displaying the table
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows must be sorted by severity_level; a header row with only severity set is
                // emitted each time the level changes, and a DBNull level makes the conversion
                // throw.
                if (dt.Rows[i]["severity_level"] != null && Convert.ToInt32(dt.Rows[i]["severity_level"]) != groupSeverityLevel)
                {
                    //Insert a header row
                    dr = dtOut.NewRow();
                    dr["kiosk_id"] = DBNull.Value; //Void out the kiosk ID simply to be safe - at some point we may need to display a result of 0
                    dr["severity_level"] = dt.Rows[i]["severity_level"];
                    dtOut.Rows.Add(dr);

                    groupSeverityLevel = Convert.ToInt32(dt.Rows[i]["severity_level"]);

                    dr = null;
                }

                dr = dtOut.NewRow();
                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    // Each data row is copied by column position, which matches because dtOut is a
                    // clone of dt.
                    dr[c] = dt.Rows[i][c];
                }
                dtOut.Rows.Add(dr);

                dr = null;
            }

            return dtOut;
        }
    }
}
