/*
 * Loads the sessions of a set of kiosks over a day range into one cached table and derives summary
 * figures from it. The static factories check the token's permission for their scope, resolve
 * kiosk ids and call a private constructor, which runs a single query. The properties and
 * GetStatsForKioskDT then read that cached table without querying again. The two field-name
 * helpers map a KioskTimezoneType to local or UTC begin and end columns, so the constructor and
 * GetStatsForKioskDT use consistent column names.
 */
using System;
using System.Collections;
using System.Data;

using CS_Utility_Lib;
using CS_Utility_Lib.Database;

using serverlib.Database;
using serverlib.Groups;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Users.Roles;

namespace serverlib.Reports.SessionStats
{
	public class SessionStatsReport
	{
        /// <summary>
        /// Holds the sessions loaded by the constructor. Every constructor path leaves it non-null,
        /// using an empty table with no columns when there are no kiosks or no query result.
        /// </summary>
        private DataTable sessions;

        /// <summary>
        /// Returns the begin-timestamp column for ktt. It sets DataIsUTC to true for the
        /// server-time column and false for the kiosk-local one. Any other ktt throws
        /// InvalidTimeZoneException and leaves the flag unchanged.
        /// </summary>
        public static String GetStartFieldNameForKTT(KioskTimezoneType ktt, ref Boolean DataIsUTC)
        {
            switch (ktt)
            {
                case KioskTimezoneType.KioskLocalTime:
                    DataIsUTC = false;
                    return "session_begin_ts_local";
                case KioskTimezoneType.ServerLocalTime:
                    DataIsUTC = true;
                    return "session_begin_ts";
                default:
                    throw new InvalidTimeZoneException("An unsupported datetime timezone type was passed to the method");
            }
        }

        /// <summary>
        /// Counterpart for the end-timestamp column, with the same flag values and the same
        /// exception.
        /// </summary>
        public static String GetEndFieldNameForKTT(KioskTimezoneType ktt, ref Boolean DataIsUTC)
        {
            switch (ktt)
            {
                case KioskTimezoneType.KioskLocalTime:
                    DataIsUTC = false;
                    return "session_end_ts_local";
                case KioskTimezoneType.ServerLocalTime:
                    DataIsUTC = true;
                    return "session_end_ts";
                default:
                    throw new InvalidTimeZoneException("An unsupported datetime timezone type was passed to the method");
            }
        }


        #region PROPERTIES

        public DataTable RawData
        {
            get
            {
                if (sessions == null)
                {
                    return null;
                }

                // Works on a copy so callers cannot change the cached sessions. The begin and end
                // columns are the fourth and fifth the query selects: the UTC or the local ones.
                DataTable tmp = sessions.Copy();
                tmp.DefaultView.Sort = "kiosk_id ASC, " + tmp.Columns[3].ColumnName + " ASC, " + tmp.Columns[4].ColumnName + " ASC, session_guid ASC";
                // ToTable turns the view's sort order into a new table, so the caller gets its
                // rows already ordered.
                return tmp.DefaultView.ToTable();
            }
        }

        public Int32 SessionCount
        {
            get
            {
                return sessions.Rows.Count;
            }
        }

        public Int32[] KioskIds
        {
            get
            {
                ArrayList KIDs = new ArrayList();
                // Collects distinct ids in the order they are first met. Rows are ordered by begin
                // time, so kiosks appear in the order of their earliest session. ArrayList.IndexOf
                // compares the boxed ids by value.
                for (Int32 I = 0; I < sessions.Rows.Count; I++)
                {
                    Int32 KID = Convert.ToInt32(sessions.Rows[I]["kiosk_id"]);
                    if (KIDs.IndexOf(KID) <= -1)
                    {
                        KIDs.Add(KID);
                    }
                }
                return (Int32[])KIDs.ToArray(typeof(Int32));
            }
        }

        public String MaxSessionLengthString
        {
            get
            {
                try
                {
                    // Sorting in descending order and reading the first row gives the longest
                    // session. An empty table, or one without the session_duration column, throws,
                    // and the result is reported as ERR.
                    DataView dv = new DataView(sessions);
                    dv.Sort = "session_duration DESC";
                    return CS_Utility_Lib.Utils.GetTimespanString(Convert.ToInt32(dv[0]["session_duration"]));
                }
                catch
                {
                    return "ERR";
                }
            }
        }

        public String MinSessionLengthString
        {
            get
            {
                try
                {
                    DataView dv = new DataView(sessions);
                    dv.Sort = "session_duration ASC";
                    return CS_Utility_Lib.Utils.GetTimespanString(Convert.ToInt32(dv[0]["session_duration"]));
                }
                catch
                {
                    return "ERR";
                }
            }
        }

        public String AvgSessionLengthString
        {
            get
            {
                try
                {
                    // Uses integer division, so a total of 125 over 2 sessions gives 62. With no
                    // sessions the division by zero throws and ERR is returned.
                    return CS_Utility_Lib.Utils.GetTimespanString(TtlSessionLength / sessions.Rows.Count);
                }
                catch
                {
                    return "ERR";
                }
            }
        }

        public Int32 TtlSessionLength
        {
            get
            {
                try
                {
                    // Any failed conversion, such as a null duration, turns the whole total into
                    // -1 rather than a partial sum. A table with no rows gives 0.
                    Int32 Total = 0;
                    for (Int32 I = 0; I < sessions.Rows.Count; I++)
                    {
                        Total += Convert.ToInt32(sessions.Rows[I]["session_duration"]);
                    }
                    return Total;
                }
                catch
                {
                    return -1;
                }
            }
        }

        public String TtlSessionLengthString
        {
            get
            {
                try
                {
                    Int32 tsLength = TtlSessionLength;
                    // -1 is the failure value of TtlSessionLength and is shown as ERR.
                    if (tsLength == -1)
                    {
                        return "ERR";
                    }

                    return CS_Utility_Lib.Utils.GetTimespanString(tsLength);
                }
                catch
                {
                    return "ERR";
                }
            }
        }

        #endregion

        private SessionStatsReport(Int32[] Kiosks, DateTime StartDate, DateTime EndDate, KioskTimezoneType ktt)
            : this(Kiosks, StartDate, EndDate, ktt, Database.UtilityFunctions.GetDBConnection()) { }

        private SessionStatsReport(Int32[] Kiosks, DateTime StartDate, DateTime EndDate, KioskTimezoneType ktt, IDbConnection dbc)
        {
            // With no kiosks no query is run, since the IN list would be empty, and the report has
            // zero sessions.
            if (Kiosks.Length == 0)
            {
                sessions = new DataTable();
                return;
            }

            Boolean UseUtc = false;
            Boolean DataIsUTC = false;

            String SQL;
            // DataIsUTC and UseUtc each receive the flag for their own column; they go with the
            // start bound and the end bound respectively.
            String startFieldName = GetStartFieldNameForKTT(ktt, ref DataIsUTC);
            String endFieldName = GetEndFieldNameForKTT(ktt, ref UseUtc);

            String KIDList = Database.UtilityFunctions.ConvertIntArrayToCS(Kiosks);
            // A session is included only if its begin time is on or after StartDate in
            // BeginingofDay mode and its end time is on or before EndDate in EndofDay mode, so
            // sessions crossing either bound are left out. Rows with a null client_version, or one
            // not above 506, are excluded. The start column is selected fourth and the end column
            // fifth, which RawData relies on.
            SQL = "SELECT tbl_kiosk_stats_master.kiosk_id, session_guid, session_duration, " + startFieldName + ", " + endFieldName + ", timezone_disp_name "
                + "FROM tbl_kiosk_stats_master "
                + "LEFT OUTER JOIN tbl_kiosk_timezone on (tbl_kiosk_stats_master.kiosk_timezone_id = tbl_kiosk_timezone.kiosk_timezone_id) "
                + "WHERE (tbl_kiosk_stats_master.kiosk_id IN (" + KIDList + ")) "
                + "AND (client_version IS NOT NULL) "
                + "AND (client_version > 506) "
                + "AND (" + startFieldName + " >= '" + Database.UtilityFunctions.GetStandardISODateTimeString(StartDate, Database.UtilityFunctions.ISODateTimeMode.BeginingofDay, DataIsUTC) + "') "
                + "AND (" + endFieldName + " <= '" + Database.UtilityFunctions.GetStandardISODateTimeString(EndDate, Database.UtilityFunctions.ISODateTimeMode.EndofDay, UseUtc) + "') "
                + "ORDER BY " + startFieldName + ", " + endFieldName + ", session_guid";

            sessions = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbc);
            // A null result is replaced by an empty table, so members such as SessionCount can
            // read sessions.Rows directly.
            if (sessions == null)
            {
                sessions = new DataTable();
                return;
            }
        }

        /// <summary>
        /// Copies the rows of one kiosk into a table with the same columns and sorts them by begin
        /// time, then end time. ktt must match the value the report was built with, because only
        /// those timestamp columns exist in the table and sorting on any other name throws.
        /// </summary>
        public DataTable GetStatsForKioskDT(Int32 KioskId, KioskTimezoneType ktt)
        {
            Boolean UseUtc = false;
            Boolean DataIsUTC = false;
            String startFieldName = GetStartFieldNameForKTT(ktt, ref DataIsUTC);
            String endFieldName = GetEndFieldNameForKTT(ktt, ref UseUtc);

            DataRow[] drFound = sessions.Select("kiosk_id = '" + KioskId.ToString() + "'");
            // Clone copies only the schema, and the matching rows are added through their value
            // arrays so they belong to the new table.
            DataTable dt = sessions.Clone();
            for (Int32 I = 0; I < drFound.Length; I++)
            {
                dt.Rows.Add(drFound[I].ItemArray);
            }

            dt.DefaultView.Sort = startFieldName + "," + endFieldName;
            return dt.DefaultView.ToTable();
        }

        // Report Constructors
        public static SessionStatsReport GetSiteReport(UserToken ut, Int32 SiteId, DateTime StartDate, DateTime EndDate, Boolean ShowInactive, KioskTimezoneType ktt)
        {
            // The permission is checked before kiosk ids are resolved, so a refused token gets no
            // kiosk list.
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, SiteId, RoleAccessType.Site))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }
            Int32[] KIDs = Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, ShowInactive);

            return new SessionStatsReport(KIDs, StartDate, EndDate, ktt);
        }

        public static SessionStatsReport GetGroupReport(UserToken ut, Int32 GroupId, DateTime StartDate, DateTime EndDate, Boolean ShowInactive, KioskTimezoneType ktt)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewGroupSessionStatsReport, GroupId, RoleAccessType.Group))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }
            Int32[] KIDs = Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, ShowInactive);

            return new SessionStatsReport(KIDs, StartDate, EndDate, ktt);
        }

        public static SessionStatsReport GetProjectReport(UserToken ut, Int32 ProjectId, DateTime StartDate, DateTime EndDate, Boolean ShowInactive, KioskTimezoneType ktt)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, ProjectId, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }
            Int32[] KIDs = Projects.UtilityFunctions.GetKioskIdsForProjId(ProjectId, ShowInactive);

            return new SessionStatsReport(KIDs, StartDate, EndDate, ktt);
        }

        public static SessionStatsReport GetKioskReport(UserToken ut, Int32 KioskId, DateTime StartDate, DateTime EndDate, KioskTimezoneType ktt)
        {
            // Opens a connection for the call and disposes of it once the report is built, since
            // the constructor's query runs on it.
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection() )
            {
                dbc.Open();
                return GetKioskReport(ut, KioskId, StartDate, EndDate, ktt, dbc);
            }
        }

        public static SessionStatsReport GetKioskReport(UserToken ut, Int32 KioskId, DateTime StartDate, DateTime EndDate, KioskTimezoneType ktt, IDbConnection dbc)
        {
            // Access to the kiosk is checked through the project permission of the kiosk's owning
            // project.
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }
            Int32[] KIDs = { KioskId };

            return new SessionStatsReport(KIDs, StartDate, EndDate, ktt, dbc);
        }
    }
}
