using System;
using System.Data;

using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Users.Roles;
using KioskHistoryEventType = serverlib.Kiosks.KioskHistory.KioskHistoryEventType;

namespace serverlib.Reports.KioskHistory
{
    /// <summary>
    /// The moves, renames, revision changes and downloads recorded in tbl_kiosk_history
    /// (serverlib.Kiosks.KioskHistory) for the kiosks of a site, a project or one kiosk, within a
    /// day range.
    /// </summary>
    public static class KioskHistoryReport
    {
        public static DataTable GetSiteReport(UserToken ut, int sid, DateTime startDate, DateTime endDate, KioskHistoryEventType eventType, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteKioskPropertiesReport, sid, RoleAccessType.Site))
                throw new TokenPermissionException(RolePerms.ViewSiteKioskPropertiesReport);

            // The scope fragment is fixed text with one placeholder. The id binds to it first,
            // ahead of the two dates.
            return GetReport("p.site_id = ?", sid, startDate, endDate, eventType, dbc);
        }

        public static DataTable GetProjectReport(UserToken ut, int pid, DateTime startDate, DateTime endDate, KioskHistoryEventType eventType, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskPropertiesReport, pid, RoleAccessType.Project))
                throw new TokenPermissionException(RolePerms.ViewProjectKioskPropertiesReport);

            // Filters on the kiosk's current project_ID through the join. Entries of kiosks that
            // have since moved to another project are therefore left out, even if recorded while
            // they were here.
            return GetReport("k.project_ID = ?", pid, startDate, endDate, eventType, dbc);
        }

        public static DataTable GetKioskReport(UserToken ut, int kid, DateTime startDate, DateTime endDate, KioskHistoryEventType eventType, IDbConnection dbc)
        {
            // A single kiosk is authorised through the project it currently belongs to, which
            // costs one extra lookup on the same connection.
            if (!ut.DoesTokenAllow(RolePerms.ViewKioskHistoryReports, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(kid, dbc), RoleAccessType.Project))
                throw new TokenPermissionException(RolePerms.ViewKioskHistoryReports);

            return GetReport("h.kiosk_id = ?", kid, startDate, endDate, eventType, dbc);
        }

        /// <summary>
        /// One row per history entry, in the grid's column order (kiosk id, action, timestamp, then
        /// each old value beside its new one). KioskHistoryEventType.None takes every action. The
        /// timestamps are UTC (Record_Kiosk), so the day bounds are converted to UTC as well.
        /// </summary>
        private static DataTable GetReport(string scope, int id, DateTime startDate, DateTime endDate, KioskHistoryEventType eventType, IDbConnection dbc)
        {
            string sql = "SELECT h.kiosk_id, h.action, h.timestamp, h.old_project, h.new_project, h.old_kiosk_name, h.new_kiosk_name, "
                + "h.old_unit_name, h.new_unit_name, h.old_cur_rev_no_site, h.new_cur_rev_no_site, h.old_download_rev_no_site, h.new_download_rev_no_site, "
                + "h.old_cur_rev_no_project, h.new_cur_rev_no_project, h.old_download_rev_no_project, h.new_download_rev_no_project, "
                + "h.old_cur_rev_no_kiosk, h.new_cur_rev_no_kiosk, h.old_download_rev_no_kiosk, h.new_download_rev_no_kiosk "
                + "FROM tbl_kiosk_history h INNER JOIN tbl_kiosk k ON k.kiosk_id = h.kiosk_id INNER JOIN tbl_project p ON p.Project_ID = k.project_ID "
                + "WHERE " + scope + " AND h.timestamp >= ? AND h.timestamp <= ?";
            // startDate is widened to the start of its day and endDate to the end of its day, and
            // both bounds are inclusive. Equal dates therefore cover one whole day.
            string start = UtilityFunctions.GetStandardISODateTimeString(startDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, true);
            string end = UtilityFunctions.GetStandardISODateTimeString(endDate, UtilityFunctions.ISODateTimeMode.EndofDay, true);
            // The value order must follow the placeholders: scope id, start, end, then the action
            // when one is filtered.
            object[] values = new object[] { id, start, end };
            if (eventType != KioskHistoryEventType.None)
            {
                sql += " AND h.action = ?";
                // The comparison is against the member's name text, so renaming a
                // KioskHistoryEventType member changes which rows match.
                values = new object[] { id, start, end, Enum.GetName(typeof(KioskHistoryEventType), eventType) };
            }
            // kiosk_id orders entries that share a timestamp.
            sql += " ORDER BY h.timestamp, h.kiosk_id";

            return UtilityFunctions.GetDataTableWithValues(dbc, sql, values);
        }
    }
}
