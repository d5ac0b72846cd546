/*
 * Summarises kiosk usage sessions over a date range for one site, group, project or kiosk. For
 * each kiosk it reports how many sessions reached a minimum page count and how many pages those
 * sessions had in total. Each entry point checks its permission, resolves the kiosk ids for its
 * scope and calls GetReport. GetReport picks the timestamp columns from the timezone type and runs
 * one nested query. Kiosks with no qualifying sessions are still listed, with zero counts.
 */
using System;


using System.Data;
using System.Data.SqlClient;



using CS_Utility_Lib.DBWrappers;

using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Users.Roles;

namespace serverlib.Reports.KioskUsage
{
    public class KioskUsageOverviewReport
    {
        public static DataTable GetSiteReport(UserToken ut, int sid, DateTime startDate, DateTime endDate, KioskTimezoneType ktt, int minPageCnt, bool showInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, sid, RoleAccessType.Site))
            {
                throw new TokenPermissionException("The user token does not have the 'View Site Session Stats' permission.");
            }

            //get the list of kioskids in the site
            int[] kioskIds = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(sid, showInactive);

            return KioskUsageOverviewReport.GetReport(ut, dbc, kioskIds, startDate, endDate, ktt, minPageCnt);
        }

        public static DataTable GetGroupReport(UserToken ut, int gid, DateTime startDate, DateTime endDate, KioskTimezoneType ktt, int minPageCnt, bool showInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewGroupSessionStatsReport, gid, RoleAccessType.Group))
            {
                throw new TokenPermissionException("The user token does not have the 'View Group Session Stats' permission.");
            }

            //get the list of kioskids in the group
            int[] kioskIds = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(gid, showInactive);

            return KioskUsageOverviewReport.GetReport(ut, dbc, kioskIds, startDate, endDate, ktt, minPageCnt);
        }

        public static DataTable GetProjectReport(UserToken ut, int pid, DateTime startDate, DateTime endDate, KioskTimezoneType ktt, int minPageCnt, bool showInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, pid, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token does not have the 'View Project Session Stats' permission.");
            }

            //get the list of kioskids in the project
            int[] kioskIds = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(pid, showInactive);

            return KioskUsageOverviewReport.GetReport(ut, dbc, kioskIds, startDate, endDate, ktt, minPageCnt);
        }

        public static DataTable GetKioskReport(UserToken ut, int kid, DateTime startDate, DateTime endDate, KioskTimezoneType ktt, int minPageCnt, bool showInactive, IDbConnection dbc)
        {
            // The kiosk is authorised through the id of the project that owns it, looked up from
            // kid, so a single-kiosk report needs project-level permission.
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(kid, dbc), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token does not have the 'View Project Session Stats' permission.");
            }

            int[] kioskIds = new int[] { kid };

            return KioskUsageOverviewReport.GetReport(ut, dbc, kioskIds, startDate, endDate, ktt, minPageCnt);
        }

        //get the report - a passed in connection is not closed in this function
        static private DataTable GetReport(UserToken ut, IDbConnection dbConn, int[] kids, DateTime startDate, DateTime endDate, KioskTimezoneType ktt, int minPageCnt)
        {
            //if no kiosk ids
            if (kids.Length == 0)
                return null;

            bool closeConn = false;
            if (dbConn == null)
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                dbConn.Open();
                closeConn = true;
            }

            try
            {
                // GetStartFieldNameForKTT and GetEndFieldNameForKTT return the
                // tbl_kiosk_stats_master column to filter on for ktt and set these ref flags. Each
                // flag is passed as the third argument of GetStandardISODateTimeString when its
                // bound is formatted.
                bool isStartFieldLocTime = false;
                bool isEndFieldLocTime = false;
                string startFieldName = Reports.SessionStats.SessionStatsReport.GetStartFieldNameForKTT(ktt, ref isStartFieldLocTime);
                string endFieldName = Reports.SessionStats.SessionStatsReport.GetEndFieldNameForKTT(ktt, ref isEndFieldLocTime);

                // The innermost level gives one row per master session with a non-null, non-empty
                // session_guid inside the window, where pgCnt counts the detail rows that share
                // its guid. The middle level drops sessions below the page minimum and groups by
                // kiosk to get sessionCnt and the summed pageCnt. The outer LEFT OUTER JOIN keeps
                // every listed kiosk, and COALESCE turns missing counts into 0. Example: with
                // minPageCnt 2 and sessions of 1, 3 and 4 pages, sessionCnt is 2 and pageCnt is 7.
                string query =
                    "SELECT " +
                    "tbl_kiosk.kiosk_id, tbl_project.Project, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name, " +
                    "COALESCE(tkssm2.sessionCnt, 0) AS sessionCnt, COALESCE(tkssm2.pageCnt, 0) AS pageCnt " +
                    "FROM tbl_kiosk " +
                    "INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID " +
                    "LEFT OUTER JOIN (" +

                        "SELECT " +
                        "tkssm1.kiosk_id, COUNT(tkssm1.session_guid) AS sessionCnt, SUM(tkssm1.pgCnt) AS pageCnt " +
                        "FROM (" +

                            "SELECT " +
                            "tkssm.kiosk_id, tkssm.session_guid, (SELECT COUNT(tbl_kiosk_stats_det.kiosk_stats_det_id) FROM tbl_kiosk_stats_det WHERE tbl_kiosk_stats_det.session_guid = tkssm.session_guid) AS pgCnt " +
                            "FROM tbl_kiosk_stats_master tkssm " +
                            "WHERE tkssm.session_guid IS NOT NULL AND tkssm.session_guid <> '' AND tkssm.{0} >= '{1}' AND tkssm.{2} <= '{3}'" +
                        ") tkssm1 " +

                        "WHERE tkssm1.pgCnt >= {4} " +
                        "GROUP BY tkssm1.kiosk_id" +

                    ") tkssm2 " +
                    "ON tbl_kiosk.kiosk_id = tkssm2.kiosk_id " +

                    "WHERE tbl_kiosk.kiosk_id IN ({5}) " +
                    "ORDER BY tbl_project.Project, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name, tbl_kiosk.kiosk_id";

                // In the format string, {0} and {2} are the column names and {1} and {3} are the
                // formatted bounds, with the start in BeginingofDay mode and the end in EndofDay
                // mode. {4} is the page minimum and {5} the comma-separated id list. Both bounds
                // are inclusive, and the column names are inserted unquoted.
                query = string.Format(query, startFieldName,
                    UtilityFunctions.GetStandardISODateTimeString(startDate,
                        UtilityFunctions.ISODateTimeMode.BeginingofDay, isStartFieldLocTime),
                    endFieldName,
                    UtilityFunctions.GetStandardISODateTimeString(endDate,
                        UtilityFunctions.ISODateTimeMode.EndofDay, isEndFieldLocTime), minPageCnt,
                    UtilityFunctions.ConvertIntArrayToCS(kids));

                // Rows come back ordered by project, kiosk name, unit name and kiosk id.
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
