/*
 * Provides server diagnostic reports: the database version, row counts or space used per table,
 * transaction log space, and row counts per kiosk in six kiosk data tables. The table and log
 * reports each run a single query, opening their own connection when none is given. The per-kiosk
 * reports check a server, site, project or group permission and collect the kiosk ids for that
 * scope. They pass the ids to getNumberOfRowsPerKiosk, which fills one DataRow per id through its
 * DataRow overload. A method closes only a connection it opened itself.
 */
using System;
using System.Collections.Generic;
using System.Data;

using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Users.Roles;

namespace serverlib.Reports.DatabaseInformation
{
    public class KioskDatabaseInformation
    {
        public static string GetDatabaseVersion(UserToken ut, IDbConnection dbc)
        {
            return Settings.GetDataBaseVersion(dbc);
        }

        /// <summary>
        /// Requires the server-level View Server Events permission, checked with object id 0. The
        /// columns returned depend on the database type: name and rows on MySQL, and the
        /// sp_spaceused columns otherwise.
        /// </summary>
        public static DataTable GetDatabaseTableSizesReport(UserToken ut, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewServerEvents, 0, RoleAccessType.Server))
                throw new TokenPermissionException("The user token does not have the 'View Server Events' permission.");

            // closeConn marks a connection opened here, so the finally block closes it even if the
            // query throws. A connection passed in by the caller is left open.
            bool closeConn = false;
            if (dbc == null)
            {
                dbc = UtilityFunctions.GetDBConnection();
                dbc.Open();
                closeConn = true;
            }

            try
            {
                string query;

                // On MySQL, TABLE_ROWS is read from information_schema for the connection's
                // current schema. ENGINE != 'null' filters the rows on their storage engine. The
                // alias rows is quoted: MariaDB 10.2 and MySQL 8 reserve ROWS.
                if (Settings.DataBaseType == LORNETIXDatabaseType.DB_MYSQL41)
                {
                    query = "SELECT TABLE_NAME AS name, TABLE_ROWS AS `rows` FROM information_schema.tables as t1 WHERE TABLE_SCHEMA = '"
                        + dbc.Database + "' AND ENGINE != 'null'";

                    return CS_Utility_Lib.Database.Utils.GetDataTable(query, dbc);
                }
                
                // The non-MySQL branch sends one SQL Server batch. It creates the local temp table
                // #tblResults, has sp_MSforeachtable run sp_spaceused for each user table with '?'
                // replaced by that table's name, inserts each result row, and then selects them
                // all. The size columns are varchar because sp_spaceused returns sizes as text.
                query = "CREATE TABLE #tblResults ([name] nvarchar(50), [rows] int, [reserved] varchar(18), [data]   varchar(18), [index_size]   varchar(18), [unused]   varchar(18)) EXEC sp_MSforeachtable @command1= \"INSERT INTO #tblResults ([name],[rows],[reserved],[data],[index_size],[unused])  EXEC sp_spaceused '?'\"SELECT * FROM #tblResults";

                return CS_Utility_Lib.Database.Utils.GetDataTable(query, dbc);
            }
            finally
            {
                if (closeConn)
                    dbc.Close();
            }
        }

        public static DataTable GetDatabaseLogSizeReport(UserToken ut, IDbConnection dbc)
        {
            // The MySQL check runs before the permission check, so on MySQL every caller gets the
            // unsupported exception whatever the token allows.
            if (Database.Settings.DataBaseType == LORNETIXDatabaseType.DB_MYSQL41)
                throw new Exception("This report is not supported when using MySQL.");

            if (!ut.DoesTokenAllow(RolePerms.ViewServerEvents, 0, RoleAccessType.Server))
                throw new TokenPermissionException("The user token does not have the 'View Server Events' permission.");

            bool closeConn = false;
            if (dbc == null)
            {
                dbc = UtilityFunctions.GetDBConnection();
                dbc.Open();
                closeConn = true;
            }

            try
            {
                // DBCC SQLPERF(LOGSPACE) is a SQL Server command that returns one row per database
                // with its log size and the percent of it in use.
                string query = "DBCC SQLPERF (LOGSPACE)";

                return CS_Utility_Lib.Database.Utils.GetDataTable(query, dbc);
            }
            finally
            {
                if (closeConn)
                    dbc.Close();
            }
        }

        public static DataTable GetServerReport(UserToken ut, bool showInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewServerEvents, 0, RoleAccessType.Server))
                throw new TokenPermissionException("The user token does not have the 'View Server Events' permission.");

            // Ids are appended site by site and repeats are not removed, so an id returned for two
            // sites produces two rows in the report.
            List<int> kioskIds = new List<int>();

            //Get the list of sites associated with the user.
            DataTable sites = MainMenu.GetSiteListDT(ut, showInactive);

            // The (int) cast unboxes site_id, so the column must hold a non-null Int32; DBNull or
            // another type throws InvalidCastException.
            for (int i = 0; i < sites.Rows.Count; i++)
            {
                int sid = (int)sites.Rows[i]["site_id"];
                int[] currKioskIds = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(sid, showInactive);
                kioskIds.AddRange(currKioskIds);
            }

            //query all kiosks for the list of kiosk ids
            return getNumberOfRowsPerKiosk(dbc, kioskIds.ToArray());
        }


        /// <summary>
        /// Counts rows for every kiosk in site sid. A site with no kiosks gives an empty table that
        /// still has all eight columns, not null.
        /// </summary>
        public static DataTable GetSiteReport(UserToken ut, int sid, bool showInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, sid, RoleAccessType.Site))
            {
                throw new TokenPermissionException("The user token does not have the 'View Site Session Stats' permission.");
            }

            //get the list of kioskids in the site
            int[] kioskIds = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(sid, showInactive);

            return getNumberOfRowsPerKiosk(dbc, kioskIds);
        }

        public static DataTable GetProjectReport(UserToken ut, int pid, bool showInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, pid, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token does not have the 'View Project Session Stats' permission.");
            }

            //get the list of kioskids in the project
            int[] kioskIds = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(pid, showInactive);

            return getNumberOfRowsPerKiosk(dbc, kioskIds);
        }

        public static DataTable GetGroupReport(UserToken ut, int gid, bool showInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewGroupSessionStatsReport, gid, RoleAccessType.Group))
            {
                throw new TokenPermissionException("The user token does not have the 'View Group Session Stats' permission.");
            }

            // Kiosk ids come from the group lookup, and the permission is checked at group level
            // against gid.
            int[] kioskIds = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(gid, showInactive);

            return getNumberOfRowsPerKiosk(dbc, kioskIds);
        }

        public static DataTable GetKioskReport(UserToken ut, int kid, bool showInactive, IDbConnection dbc)
        {
            // A single kiosk is authorised through the project that owns it. The project id is
            // looked up from kid and checked against the project-level permission.
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionStatsReport, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(kid, dbc), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token does not have the 'View Project Session Stats' permission.");
            }

            int[] kioskIds = new int[] { kid };

            return getNumberOfRowsPerKiosk(dbc, kioskIds);
        }


        /// <summary>
        /// The result schema is built before the empty check, so callers get the same eight columns
        /// even when the id list is empty.
        /// </summary>
        private static DataTable getNumberOfRowsPerKiosk(IDbConnection dbConn, int[] kiosk_ids)
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("kiosk_name");
            rows.Columns.Add("unit_name");

            rows.Columns.Add("tbl_kiosk_events");
            rows.Columns.Add("tbl_status_hist");
            rows.Columns.Add("tbl_status_hist_det");
            rows.Columns.Add("tbl_heartbeat");
            rows.Columns.Add("tbl_kiosk_stats_master");
            rows.Columns.Add("tbl_kiosk_stats_det");

            // Columns.Add with only a name creates string columns. The six count columns are
            // switched to long while the table is still empty, so their values are held as numbers
            // and sort and compare numerically.
            rows.Columns["tbl_kiosk_events"].DataType = typeof(long);
            rows.Columns["tbl_status_hist"].DataType = typeof(long);
            rows.Columns["tbl_status_hist_det"].DataType = typeof(long);
            rows.Columns["tbl_heartbeat"].DataType = typeof(long);
            rows.Columns["tbl_kiosk_stats_master"].DataType = typeof(long);
            rows.Columns["tbl_kiosk_stats_det"].DataType = typeof(long);  

            if (kiosk_ids.Length == 0)
            {            
                return rows;
            }

            bool closeConn = false;
            if (dbConn == null)
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                dbConn.Open();
                closeConn = true;
            }

            try
            {
                // Every kiosk shares one connection and runs six COUNT queries, so 10 kiosks run
                // 60 count queries plus their name lookups.
                for (int i = 0; i < kiosk_ids.Length; i++)
                {
                    // NewRow returns a row with this table's schema but does not attach it. The
                    // overload fills the row and Rows.Add attaches it.
                    rows.Rows.Add(getNumberOfRowsPerKiosk(rows.NewRow(), kiosk_ids[i], dbConn));
                }

                return rows;
            }
            finally
            {
                if (closeConn)
                    dbConn.Close();
            }
        }

        /// <summary>
        /// Fills the given row for one kiosk and returns it without adding it to any table;
        /// attaching it is left to the caller.
        /// </summary>
        private static DataRow getNumberOfRowsPerKiosk(DataRow dataRow, int kioskId, IDbConnection dbConn)
        {
            string kname, unit_name;

            // The kiosk name and unit name come back through out parameters and go into the two
            // string columns.
            Kiosks.UtilityFunctions.GetKioskNameFromID(kioskId, dbConn, out kname, out unit_name);

            dataRow["kiosk_name"] = kname;
            dataRow["unit_name"] = unit_name;

            string query = "SELECT COUNT(event_entry_id) FROM tbl_event_entries" +
                            " WHERE tbl_event_entries.kiosk_id = " + kioskId;
            // GetDataObject fetches the single scalar that each COUNT query returns, and that
            // value is stored in the matching long column.
            dataRow["tbl_kiosk_events"] = CS_Utility_Lib.Database.Utils.GetDataObject(query, dbConn);

            query = "SELECT COUNT(statushist_id) FROM tbl_status_hist" +
                     " WHERE tbl_status_hist.kiosk_id = " + kioskId;
            dataRow["tbl_status_hist"] = CS_Utility_Lib.Database.Utils.GetDataObject(query, dbConn);

            // tbl_status_hist_det is counted through a join on statushist_id, because the kiosk
            // filter applies to the parent tbl_status_hist row. Detail rows whose parent belongs
            // to another kiosk are not counted.
            query = "SELECT COUNT(*) FROM tbl_status_hist" +
                    " INNER JOIN tbl_status_hist_det ON tbl_status_hist.statushist_id = tbl_status_hist_det.statushist_id" +
                    " WHERE tbl_status_hist.kiosk_id = " + kioskId;
            dataRow["tbl_status_hist_det"] = CS_Utility_Lib.Database.Utils.GetDataObject(query, dbConn);

            query = "SELECT COUNT(heartbeat_id) FROM tbl_heartbeat" +
                    " WHERE tbl_heartbeat.kiosk_id = " + kioskId;
            dataRow["tbl_heartbeat"] = CS_Utility_Lib.Database.Utils.GetDataObject(query, dbConn);                    

            query = "SELECT COUNT(kiosk_stats_id) FROM tbl_kiosk_stats_master" +
                    " WHERE tbl_kiosk_stats_master.kiosk_id = " + kioskId;
            dataRow["tbl_kiosk_stats_master"] = CS_Utility_Lib.Database.Utils.GetDataObject(query, dbConn);            

            query = "SELECT COUNT(kiosk_stats_det_id) FROM tbl_kiosk_stats_det" +
                    " WHERE tbl_kiosk_stats_det.kiosk_id = " + kioskId;
            dataRow["tbl_kiosk_stats_det"] = CS_Utility_Lib.Database.Utils.GetDataObject(query, dbConn);            

            return dataRow;
        }
    }
}
