/*
 * Produces a per-kiosk usage table of session count, page count, summed session time and that time
 * in hours over a range of whole days. The site, group and project entry points check the token's
 * session-stats permission for their scope. They then reject any requested kiosk id outside that
 * scope before calling RunReport. The kiosk entry point checks the permission of the kiosk's
 * project instead. RunReport widens the range to whole days, picks local or UTC timestamp columns,
 * runs one query and appends a computed hours column.
 */
using System;
using System.Data;

using CS_Utility_Lib;
using CS_Utility_Lib.Database;

using serverlib.Database;
using serverlib.Groups;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Users.Roles;

namespace serverlib.Reports.KioskUsageChart
{
	public static class KioskUsageChart
	{
        public static DataTable GetSiteReport(UserToken ut, Int32 SiteId, Int32[] KIDs, DateTime Start, DateTime End, KioskTimezoneType ktt, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, SiteId, RoleAccessType.Site))
            {
                throw new TokenPermissionException();
            }
            // The second argument is true, the position the traversal reports fill with
            // ShowInactive, so inactive kiosks of the site count as members. The first requested
            // id missing from this list raises an ArgumentException. An empty KIDs passes the
            // check and yields an empty table.
            Int32[] valKIDs = Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, true, dbc);
            foreach (Int32 KID in KIDs)
            {
                if (!Array.Exists(valKIDs, delegate(Int32 input) { return KID == input; }))
                {
                    throw new ArgumentException(String.Format("Kiosk id '{0}' is not a member of site id '{1}'.", KID, SiteId), "KIDs");
                }
            }
            return RunReport(KIDs, Start, End, ktt, dbc);
        }

        public static DataTable GetGroupReport(UserToken ut, Int32 GroupId, Int32[] KIDs, DateTime Start, DateTime End, KioskTimezoneType ktt, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewGroupSessionStatsReport, GroupId, RoleAccessType.Group))
            {
                throw new TokenPermissionException();
            }
            Int32[] valKIDs = Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, true, dbc);
            foreach (Int32 KID in KIDs)
            {
                if (!Array.Exists(valKIDs, delegate(Int32 input) { return KID == input; }))
                {
                    throw new ArgumentException(String.Format("Kiosk id '{0}' is not a member of group id '{1}'.", KID, GroupId), "KIDs");
                }
            }
            return RunReport(KIDs, Start, End, ktt, dbc);
        }

        public static DataTable GetProjectReport(UserToken ut, Int32 ProjectId, Int32[] KIDs, DateTime Start, DateTime End, KioskTimezoneType ktt, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, ProjectId, RoleAccessType.Project))
            {
                throw new TokenPermissionException();
            }
            Int32[] valKIDs = Projects.UtilityFunctions.GetKioskIdsForProjId(ProjectId, true, dbc);
            foreach (Int32 KID in KIDs)
            {
                if (!Array.Exists(valKIDs, delegate(Int32 input) { return KID == input; }))
                {
                    throw new ArgumentException(String.Format("Kiosk id '{0}' is not a member of project id '{1}'.", KID, ProjectId), "KIDs");
                }
            }
            return RunReport(KIDs, Start, End, ktt, dbc);
        }

        public static DataTable GetKioskReport(UserToken ut, Int32 KioskId, DateTime Start, DateTime End, KioskTimezoneType ktt, IDbConnection dbc)
        {
            // The project is looked up before the permission check because access to a kiosk is
            // governed by its project.
            Int32 ProjectId = Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId, dbc);
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, ProjectId, RoleAccessType.Project))
            {
                throw new TokenPermissionException();
            }
            return RunReport(new Int32[] { KioskId }, Start, End, ktt, dbc);
        }

        private static DataTable RunReport(Int32[] KIDs, DateTime dtStart, DateTime dtEnd, KioskTimezoneType ktt, IDbConnection dbc)
        {
            // Both bounds are widened to whole days. A start at 14:30 becomes 00:00:00 of that
            // day, and an end at 09:00 becomes the next midnight minus one second, 23:59:59. The
            // inclusive BETWEEN below therefore covers every second of the end day.
            DateTime Start = dtStart.Date;
            DateTime End = dtEnd.Date.AddDays(1).AddSeconds(-1);
            // An empty id list becomes IN (NULL), which matches no kiosk, so the query still
            // parses and returns no rows.
            String KIDList = (KIDs.Length < 1 ? "NULL" : Database.UtilityFunctions.ConvertIntArrayToCS(KIDs));
            String SessionFieldName;
            String PageFieldname;
            switch (ktt)
            {
                case KioskTimezoneType.KioskLocalTime:
                    SessionFieldName = "session_begin_ts_local";
                    PageFieldname = "screen_timestamp_local";
                    break;
                case KioskTimezoneType.ServerLocalTime:
                    SessionFieldName = "session_begin_ts";
                    PageFieldname = "screen_timestamp";
                    // For server time, the day bounds are taken as local server time and converted
                    // to UTC to match the non-local timestamp columns.
                    Start = Start.ToUniversalTime();
                    End = End.ToUniversalTime();
                    break;
                default:
                    throw new InvalidTimeZoneException("An unsupported datetime timezone type was passed to the method");
            }
            String SQL = "SELECT tkiosk.kiosk_id, tbl_project.Project AS project_name, tkiosk.kiosk_name, tkiosk.unit_name, "
                       + "(SELECT COUNT(kiosk_stats_id) FROM tbl_kiosk_stats_master WHERE kiosk_id = tkiosk.kiosk_id AND {3} BETWEEN '{1}' AND '{2}') AS session_count, "
                       + "(SELECT COUNT(kiosk_stats_det_id) FROM tbl_kiosk_stats_det WHERE kiosk_id = tkiosk.kiosk_id AND {4} BETWEEN '{1}' AND '{2}') AS page_count, "
                       + "(SELECT SUM(session_duration) FROM tbl_kiosk_stats_master WHERE kiosk_id = tkiosk.kiosk_id AND {3} BETWEEN '{1}' AND '{2}') AS session_time "
                       + "FROM tbl_kiosk tkiosk "
                       + "INNER JOIN tbl_project ON tkiosk.project_ID = tbl_project.Project_ID "
                       + "WHERE tkiosk.kiosk_id IN ({0}) "
                       + "ORDER BY tbl_project.Project, tkiosk.kiosk_name, tkiosk.unit_name";
            // The placeholders are: {0} the kiosk ids, {1} and {2} the bounds in the sortable "s"
            // format, {3} the session timestamp column and {4} the page timestamp column. All
            // three subqueries filter on the same bounds.
            SQL = String.Format(SQL, KIDList, Start.ToString("s"), End.ToString("s"), SessionFieldName, PageFieldname);

            DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbc);
            // session_time is null for a kiosk with no sessions and is then taken as 0. The value
            // is divided by 60 twice, multiplied by 100, converted to Int64 and divided by 100,
            // which keeps two decimals. For example, 5400 gives 1.5 and 0 gives 0.
            String computedName = "Convert((((Convert(IIF(session_time IS NULL, 0, session_time), 'System.Double') / 60.0) / 60.0) * 100.0), 'System.Int64') / 100.0";
            dt.Columns.Add("session_time_hours", typeof(Double), computedName);
            return dt;
        }

	}
}
