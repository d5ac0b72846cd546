/*
 * For one site, counts each kiosk's rows in five activity tables whose server timestamp falls in a
 * date range. It returns one summed total per kiosk, with the site, project, kiosk and unit names.
 * GetSiteReport builds a list of statements: create a temp table, one INSERT per activity table,
 * and a final SELECT that sums the counts. The statements run in order on one connection, and the
 * finally block drops the temp table.
 */
using System;
using System.Collections.Generic;
using System.Data;

using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Users.Roles;

namespace serverlib.Reports.ServerActivity
{
    public class KioskServerActivity
    {
        public static DataTable GetSiteReport(UserToken ut, int sid, DateTime startDate, DateTime endDate, IDbConnection dbConn)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteSessionStatsReport, sid, RoleAccessType.Site))
            {
                throw new TokenPermissionException("The user token does not have the 'View Site Session Stats' permission.");
            }

            bool closeConn = false;
            List<string> queries = new List<string>();
            // A temp table exists only on the connection that created it, so every statement,
            // including the drop, must use the same dbConn.
            string tempTable = "lornetix_serveractivity_temp";

            string startDateString = "'" + UtilityFunctions.GetStandardISODateTimeString(startDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, false) + "'";
            string endDateString = "'" + UtilityFunctions.GetStandardISODateTimeString(endDate, UtilityFunctions.ISODateTimeMode.EndofDay, false) + "'";

            // Each pair is a table name and its timestamp column, used both for the range filter
            // and in COUNT.
            var tables = new string[][] { 
                new string[] { "tbl_event_entries", "server_timestamp_recvd" },
                new string[] { "tbl_heartbeat", "server_timestamp" },
                new string[] { "tbl_server_cmd", "cmd_sent_server_ts" },
                new string[] { "tbl_update_history", "timestamp" },
                new string[] { "tbl_kiosk_stats_master", "server_timestamp" }            
            };

            if (dbConn == null)
            {
                dbConn = serverlib.Database.UtilityFunctions.GetDBConnection();
                dbConn.Open();
                closeConn = true;
            }

            try
            {
                // On MySQL the table is created with CREATE TEMPORARY TABLE. Otherwise the '#'
                // prefix makes a SQL Server local temp table, and tempTable keeps that prefix for
                // every later statement and for the drop.
                if (Database.Settings.DataBaseType == LORNETIXDatabaseType.DB_MYSQL41)
                    queries.Add("CREATE TEMPORARY TABLE " + tempTable + "(cnt INT, kiosk_id INT); ");
                else
                {
                    tempTable = "#" + tempTable;
                    queries.Add("CREATE TABLE " + tempTable + "(cnt int, kiosk_id INT); ");
                }

                for (int i = 0; i < tables.Length; i++)
                {
                    string tbl = tables[i][0];
                    string dt = tables[i][1];

                    // Each INSERT adds one row per kiosk that has activity in that table. The
                    // joins to tbl_kiosk, tbl_project and tbl_site restrict the rows to kiosks in
                    // site sid.
                    queries.Add("INSERT INTO " + tempTable +
                                        " (cnt, kiosk_id) " +
                                        "SELECT COUNT(" + tbl + "." + dt + ") AS cnt, " + tbl + ".kiosk_id " +
                                        "FROM " + tbl + " " +
                                        "INNER JOIN tbl_kiosk ON tbl_kiosk.kiosk_id = " + tbl + ".kiosk_id " +
                                        "INNER JOIN tbl_project ON tbl_project.Project_ID = tbl_kiosk.project_ID " +
                                        "INNER JOIN tbl_site ON tbl_site.site_id = tbl_project.site_id " +
                                        "WHERE " + tbl + "." + dt + " >= " + startDateString + " AND " + tbl + "." + dt + " <= " + endDateString + " " +
                                        "AND tbl_site.site_id IN (" + sid + ") " +
                                        "GROUP BY " + tbl + ".kiosk_id, tbl_site.site_name, tbl_project.Project, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name; ");
                }

                // Summing per kiosk merges the per-table rows. Example: kiosk 7 with 10 events and
                // 5 heartbeats has the rows (10, 7) and (5, 7), giving cnt 15. A kiosk with no
                // activity in any table has no row in the result.
                queries.Add("SELECT SUM(" + tempTable + ".cnt) AS cnt, " +
                            tempTable + ".kiosk_id, tbl_site.site_name, tbl_project.Project, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name " +
                            "FROM " + tempTable + " INNER JOIN tbl_kiosk ON tbl_kiosk.kiosk_id = " + tempTable + ".kiosk_id INNER JOIN tbl_project ON tbl_project.Project_ID = tbl_kiosk.project_ID INNER JOIN " +
                            " tbl_site ON tbl_site.site_id = tbl_project.site_id " +
                            "GROUP BY " + tempTable + ".kiosk_id, tbl_site.site_name, tbl_project.Project, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name; ");

                // Every statement except the last runs as a non-query, in list order. The last one
                // is the SELECT whose result is returned as the table.
                for (int i = 0; i < queries.Count - 1; i++)
                {
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery(queries[i], dbConn);
                }

                return CS_Utility_Lib.Database.Utils.GetDataTable(queries[queries.Count-1], dbConn);
            }
            finally
            {
                // SQL Server uses DROP TABLE and the other path uses DROP TEMPORARY TABLE. The
                // drop runs whether or not the queries succeeded, and before any connection opened
                // here is closed.
                if (Database.Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL)
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery("DROP TABLE " + tempTable, dbConn);
                else
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery("DROP TEMPORARY TABLE " + tempTable, dbConn);

                if (closeConn)
                    dbConn.Close();
            }
        }
    }
}
