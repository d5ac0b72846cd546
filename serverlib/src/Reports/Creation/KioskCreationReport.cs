/*
 * Lists the kiosks whose install date falls in a date range, for one site or one project. Each
 * public entry point checks the caller's token for the matching site or project permission,
 * gathers the kiosk ids for that scope and hands them to GetReport. GetReport builds one query
 * that joins each kiosk to its project name and returns the rows. The showInactive flag is only
 * passed on to the kiosk id lookup.
 */
using System;
using System.Data;


using System.Data.SqlClient;

using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Users.Roles;

namespace serverlib.Reports.Creation
{
    public class KioskCreationReport
    {
        /// <summary>
        /// Throws TokenPermissionException before any database work if the token lacks the site
        /// permission for sid.
        /// </summary>
        public static DataTable GetSiteReport(UserToken ut, int sid, DateTime startDate, DateTime endDate, bool showInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, sid, RoleAccessType.Site))
            {
                throw new TokenPermissionException("The user token does not have the 'View Site Session Stats' permission.");
            }

            //get the list of kioskids in the site
            int[] kioskIds = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(sid, showInactive);

            return GetReport(dbc, kioskIds, startDate, endDate);
        }

        /// <summary>
        /// Works like GetSiteReport, except that the permission is checked against project pid and
        /// the kiosk ids come from the project lookup.
        /// </summary>
        public static DataTable GetProjectReport(UserToken ut, int pid, DateTime startDate, DateTime endDate, bool showInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, pid, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token does not have the 'View Project Session Stats' permission.");
            }

            //get the list of kioskids in the project
            int[] kioskIds = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(pid, showInactive);

            return GetReport(dbc, kioskIds, startDate, endDate);
        }

        //get the report - a passed in connection is not closed in this function
        static private DataTable GetReport(IDbConnection dbConn, int[] kids, DateTime startDate, DateTime endDate)
        {
            //if no kiosk ids
            if (kids.Length == 0)
                return null;

            // closeConn is set only when the connection is created here, so the finally block
            // closes that connection even if the query throws.
            bool closeConn = false;
            if (dbConn == null)
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                dbConn.Open();
                closeConn = true;
            }

            try
            {
                // The ids go into an IN clause as the comma-separated text from
                // ConvertIntArrayToCS, and both date bounds are inclusive: startDate is formatted
                // in BeginingofDay mode and endDate in EndofDay mode, both with the local-time
                // flag false. Because of the early return above, the query is never built with an
                // empty IN list.
                string query = 
                    "SELECT tbl_project.Project, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name, tbl_kiosk.Install_Date " +
                    "From tbl_kiosk INNER JOIN tbl_project ON tbl_project.Project_ID = tbl_kiosk.project_ID " +
                    "WHERE tbl_kiosk.kiosk_id IN (" + UtilityFunctions.ConvertIntArrayToCS(kids) + ") AND tbl_kiosk.Install_Date >= '" + UtilityFunctions.GetStandardISODateTimeString(startDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, false) + "' AND tbl_kiosk.Install_Date <= '" + UtilityFunctions.GetStandardISODateTimeString(endDate, UtilityFunctions.ISODateTimeMode.EndofDay, false) + "'";

                return CS_Utility_Lib.Database.Utils.GetDataTable(query, dbConn);
            }
            finally
            {
                if (closeConn)
                    dbConn.Close();
            }
        }
    }
}
