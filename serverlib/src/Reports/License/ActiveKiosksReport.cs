/*
 * Builds a snapshot of kiosk activity: when it was taken, who took it, the company names on valid
 * licenses, and how many kiosks were last heard from within 1, 7, 30, 180 and 365 days. The
 * constructor does all the work. It checks a server permission, reads the licenses from the system
 * config, queries six timestamps per kiosk, and fills the counters that the read-only properties
 * expose.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

using serverlib.Configuration;
using serverlib.Database;
using serverlib.Users.Roles;

namespace serverlib.Reports.License
{
    public class ActiveKiosksReport
    {
        public DateTime TimeStamp { get; private set; }
        public string UserInfo { get; private set; }
        /// <summary>
        /// total is the number of kiosk rows. The day counters below are cumulative, so a kiosk
        /// counted in oneday is also counted in every wider range.
        /// </summary>
        private int total;
        public int Total
        {
            get { return total; }
        }
        private int oneday;
        public int Oneday
        {
            get { return oneday; }
        }
        private int oneweek;
        public int Oneweek
        {
            get { return oneweek; }
        }
        private int onemonth;
        public int Onemonth
        {
            get { return onemonth; }
        }
        private int sixmonths;
        public int Sixmonths
        {
            get { return sixmonths; }
        }
        private int oneyear;
        public int Oneyear
        {
            get { return oneyear; }
        }
        /// <summary>
        /// Counts kiosks that have none of the six timestamps; they are included in Total but in no
        /// day range.
        /// </summary>
        private int nullcount;
        public int NullCount
        {
            get { return nullcount; }
        }
        private List<string> companynamelist;
        /// <summary>
        /// Returns a new array on each read, so callers cannot change the internal list through it.
        /// </summary>
        public string[] CompanyNameList
        {
            get { return companynamelist.ToArray(); }
        }

        public ActiveKiosksReport(UserToken ut, IDbConnection dbConn)
        {
            //check for the appropriate permission.
            if (!ut.DoesTokenAllow(RolePerms.EditGlobalSysConfig, 0, RoleAccessType.Server))
                throw new TokenPermissionException("The user token does not have the 'Edit Global Sys Config' permission.");

            TimeStamp = DateTime.Now;
            UserInfo = String.Format("{0} {1} ({2})", ut.FirstName, ut.LastName, ut.UserName);

            companynamelist = new List<string>();
            SysConfig sysConfig = new SysConfig();
            sysConfig.GetSystemConfig();
            // Only valid licenses contribute. Each company name is kept once, in the order it is
            // first seen.
            foreach (var license in sysConfig.Licenses)
            {
                if (license.IsValid)
                {
                    if (!companynamelist.Contains(license.Company))
                        companynamelist.Add(license.Company);
                }
            }

            // Each subquery must return only the newest timestamp. SQL Server takes TOP 1 after
            // SELECT and MySQL takes LIMIT 1 at the end, so {0} and {1} receive one of these and
            // the other is left empty.
            var tempTop = (Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL ? "TOP 1" : string.Empty);
            var limit = Settings.DataBaseType == LORNETIXDatabaseType.DB_MYSQL41 ? "LIMIT 1" : string.Empty;
            string query = "SELECT kiosk_name, unit_name, last_hb_server_ts as HeartBeat, last_stats_transfer_ts as StatsTransfer," +
                "(SELECT {0} server_timestamp_recvd FROM tbl_event_entries as te WHERE (kiosk_id = tk.kiosk_id) ORDER BY server_timestamp_recvd DESC  {1}) AS LastEvent," +
                "(SELECT {0} timestamp FROM tbl_update_history AS up WHERE (kiosk_id = tk.kiosk_id) ORDER BY timestamp DESC {1}) AS LastUpdate," +
                "(SELECT {0} server_ts FROM tbl_kiosk_screenshot AS ss WHERE (kiosk_id = tk.kiosk_id) ORDER BY server_ts DESC {1}) AS ScreenShot," +
                "(SELECT {0} cmd_sent_server_ts FROM tbl_server_cmd AS cmd WHERE (kiosk_id = tk.kiosk_id) ORDER BY cmd_sent_server_ts DESC {1}) AS ServerCmd " +
                "FROM tbl_kiosk AS tk";
            query = string.Format(query, tempTop, limit);
            DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(query, dbConn);

            total = dt.Rows.Count;
            oneday = 0;
            oneweek = 0;
            onemonth = 0;
            sixmonths = 0;
            oneyear = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // maxTs becomes the latest of the six timestamps that are present. A missing value
                // is skipped, so it never replaces a real timestamp.
                DateTime? maxTs = null;
                DateTime? tempTs;
                tempTs = getDateFromRow(dr, "HeartBeat");
                if (tempTs.HasValue)
                {
                    if (!maxTs.HasValue || tempTs.Value > maxTs.Value)
                        maxTs = tempTs;
                }
                tempTs = getDateFromRow(dr, "StatsTransfer");
                if (tempTs.HasValue)
                {
                    if (!maxTs.HasValue || tempTs.Value > maxTs.Value)
                        maxTs = tempTs;
                }
                tempTs = getDateFromRow(dr, "LastEvent");
                if (tempTs.HasValue)
                {
                    if (!maxTs.HasValue || tempTs.Value > maxTs.Value)
                        maxTs = tempTs;
                }
                tempTs = getDateFromRow(dr, "ScreenShot");
                if (tempTs.HasValue)
                {
                    if (!maxTs.HasValue || tempTs.Value > maxTs.Value)
                        maxTs = tempTs;
                }
                tempTs = getDateFromRow(dr, "Lastupdate");
                if (tempTs.HasValue)
                {
                    if (!maxTs.HasValue || tempTs.Value > maxTs.Value)
                        maxTs = tempTs;
                }
                tempTs = getDateFromRow(dr, "ServerCmd");
                if (tempTs.HasValue)
                {
                    if (!maxTs.HasValue || tempTs.Value > maxTs.Value)
                        maxTs = tempTs;
                }

                if (!maxTs.HasValue)
                {
                    nullcount++;
                }
                else
                {
                    // The age is DateTime.Now minus maxTs. Example: a kiosk last seen 3.5 days ago
                    // has TotalDays 3.5, so it fails the 1-day test and increments oneweek,
                    // onemonth, sixmonths and oneyear.
                    TimeSpan ts = DateTime.Now - maxTs.Value;

                    if (ts.TotalDays <= 1)
                        oneday++;
                    if (ts.TotalDays <= 7)
                        oneweek++;
                    if (ts.TotalDays <= 30)
                        onemonth++;
                    if (ts.TotalDays <= 180)
                        sixmonths++;
                    if (ts.TotalDays <= 365)
                        oneyear++;
                }
            }
        }
        /// <summary>
        /// Returns null for null or DBNull so the caller can skip the value. Any other value goes
        /// through Convert.ToDateTime, which throws if the value cannot be converted.
        /// </summary>
        private DateTime? getDateFromRow(DataRow dr, string col)
        {
            if (dr[col] == null) return null;
            if (dr[col] == System.DBNull.Value) return null;
            return Convert.ToDateTime(dr[col]);
        }
    }
}
