/*
 * Supplies two event reports: a kiosk's events, read from the database through SQL built by
 * SQLStrings, and server events, read directly from the Windows event log named "DormeRo Server".
 * Each public form either opens a connection and forwards, or fills in an all-types mask, until it
 * reaches the overload that checks the caller's token and does the work. Entry types travel as an
 * EventLogEntryType bit mask, so several types can be requested at once.
 */
using System;
using System.Data;
using System.Diagnostics;

using CS_Utility_Lib.Database;

using serverlib.Kiosks;
using serverlib.Users.Roles;
using serverlib.Database;

namespace serverlib.Reports.EventLogs
{
    public class EventLogReport
    {
        /// <summary>
        /// Retrives a dataset containing a log of kiosk events
        /// </summary>
        /// <param name="ut">The user token to use for the request</param>
        /// <param name="KioskID">The ID of the kiosk to retrieve the events for</param>
        /// <param name="StartDate">The range start date</param>
        /// <param name="EndDate">The range end date</param>
        /// <param name="EvtType">The type of event to filter the results by</param>
        /// <param name="IsUrgent">An event urgency flag to filter the results by</param>
        public static DataTable GetKioskEventsDS(UserToken ut, int KioskID, DateTime StartDate, DateTime EndDate, EventType EvtType, bool IsUrgent)
        {
            // The connection made here is disposed when the inner call returns; callers that run
            // several reports can pass their own connection instead.
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetKioskEventsDS(ut, KioskID, StartDate, EndDate, EvtType, IsUrgent, dbc);
            }
        }

        public static DataTable GetKioskEventsDS(UserToken ut, int KioskID, DateTime StartDate, DateTime EndDate, EventType EvtType, bool IsUrgent, EventLogEntryType entryTypes)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetKioskEventsDS(ut, KioskID, StartDate, EndDate, EvtType, IsUrgent, entryTypes, dbc);
            }
        }

        public static DataTable GetKioskEventsDS(UserToken ut, int KioskID, DateTime StartDate, DateTime EndDate, EventType EvtType, bool IsUrgent, IDbConnection dbc)
        {
            // ~default(EventLogEntryType) has every bit set (-1 as an int), so this mask admits
            // every entry type.
            return GetKioskEventsDS(ut, KioskID, StartDate, EndDate, EvtType, IsUrgent, ~default(EventLogEntryType), dbc);
        }

        public static DataTable GetKioskEventsDS(UserToken ut, int KioskID, DateTime StartDate, DateTime EndDate, EventType EvtType, bool IsUrgent, EventLogEntryType entryTypes, IDbConnection dbc)
        {
            // Permission is judged on the project the kiosk belongs to, with project-level access.
            if (!ut.DoesTokenAllow(RolePerms.ViewKioskEvents, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskID), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for viewing this report.");
            }

            DataTable dt;

            // The event type goes through object to Convert.ToInt32, which yields its underlying
            // integer; the type mask is passed as a plain int.
            string strSQL = SQLStrings.GetKioskEventsSQL(KioskID, StartDate, EndDate, Convert.ToInt32((object)EvtType), IsUrgent, (int)entryTypes);

            dt = Utils.GetDataTable(strSQL, dbc);
            return dt;
        }

        public static DataTable GetServerEventsDS(UserToken ut, DateTime StartDate, DateTime EndDate)
        {
            return GetServerEventsDS(ut, StartDate, EndDate, ~default(EventLogEntryType));
        }

        public static DataTable GetServerEventsDS(UserToken ut, DateTime StartDate, DateTime EndDate, EventLogEntryType logTypes)
        {
            // Server events need server-level access, and 0 is passed as the container ID.
            if (!ut.DoesTokenAllow(RolePerms.ViewServerEvents, 0, RoleAccessType.Server))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for viewing this report.");
            }

            // The range is widened to whole days: the start moves to midnight and the end to
            // 23:59:59.999, so a one-day range covers all of that day.
            DateTime SD = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0, 0);
            DateTime ED = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59, 999);

            DataTable dt = new DataTable("Server Events");
            dt.Columns.Add("Index", typeof(Int32));
            dt.Columns.Add("EntryType", typeof(Int32));
            dt.Columns.Add("Message", typeof(string));
            dt.Columns.Add("Source", typeof(string));
            dt.Columns.Add("EventID", typeof(int));
            dt.Columns.Add("TimeGenerated", typeof(DateTime));

            EventLog el = new EventLog("DormeRo Server");
            
            // Walks the entries from the highest index down, which is newest first when the log is
            // in time order. That lets the loop stop at the first matching entry older than the
            // range.
            for (int i = el.Entries.Count-1; i >= 0; i--)
            {
                EventLogEntry ele = el.Entries[i];

                // An entry passes only when all of its type bits lie inside logTypes. For example,
                // with Error|Warning (3), an Information entry (4) gives 4 & 3 = 0, which is not
                // 4, so it is skipped. Entries later than the end of the range are skipped too.
                if (((ele.EntryType & logTypes) == ele.EntryType) && !(ele.TimeGenerated > ED))
                {
                    // The break sits inside the type test, so only an admitted entry older than
                    // the start ends the walk; older entries of other types are passed over.
                    if (ele.TimeGenerated < SD)
                        break;

                    DataRow dr = dt.NewRow();
                    dr["Index"] = ele.Index;
                    dr["EntryType"] = ele.EntryType;
                    dr["Message"] = ele.Message;
                    dr["Source"] = ele.Source;
                    dr["EventID"] = ele.InstanceId;
                    dr["TimeGenerated"] = ele.TimeGenerated;
                    dt.Rows.Add(dr);
                }
            }

            // Sorting the view and copying it with ToTable returns a new table, newest first, with
            // equal times ordered by EventID descending.
            dt.DefaultView.Sort = "TimeGenerated DESC, EventID DESC";
            return dt.DefaultView.ToTable();
        }

    }
}
