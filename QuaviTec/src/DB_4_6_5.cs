/*
 * Cleans bad kiosk stats data, then makes session_guid and mdb_id non-null columns and rebuilds
 * their indexes. Run first calls FixStatsMDBID. That method queries the database at once, prompts
 * the user through message boxes, and then either throws or appends row updates to the inherited
 * ActionList. Run then appends deletes, index drops, column changes and new indexes, and returns
 * whatever PerformUpdate reports. Order matters: null and duplicate rows must go before the
 * columns become non-null, and indexes are dropped before the column change and re-added after it.
 */
using System;
using System.Reflection;
using System.Data;
using System.Windows.Forms;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrades database schema from 4.6.4 to 4.6.5.
    /// </summary>
    class DB_4_6_5 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Passed with most queued actions and to the detail queries in FixStatsMDBID; the first
        /// count query uses 1200 instead.
        /// </summary>
        const int timeout = 7200;

        /// <summary>
        /// Sets DB upgrade from version to version.
        /// </summary>
        public DB_4_6_5()
            : base(4, 6, 5)
        {
        }

        /// <summary>
        /// Runs DB upgrade.
        /// </summary>
        /// <returns>True if successful; otherwise false.</returns>
        public bool Run()
        {
            // Clean up master GUIDs with missing detail records so we can add FK
            // Since currently nonexistent GUIDs can exist in master, we don't need
            // to do the same for detail - just delete the bogus records
            FixStatsMDBID();
            // Rows with a null session_guid would block the later change of session_guid to
            // non-nullable, so they are deleted first; these two Add calls pass no timeout.
            ActionList.Add(new RowDataDeleteAction("tbl_kiosk_stats_master", "session_guid IS NULL"));
            ActionList.Add(new RowDataDeleteAction("tbl_kiosk_stats_det", "session_guid IS NULL"));

            // Delete duplicate stats
            if (Globals.DatabaseEngineType == DatabaseEngineTypes.MicrosoftSQLServer) {
	            // Keeps, for each session_guid, only the row with the smallest kiosk_stats_id: ids
	            // 5, 9 and 12 sharing a GUID have minimum 5, so 9 and 12 are deleted.
	            ActionList.Add(new GenericSQLStatementAction(
                    "DELETE T1 FROM tbl_kiosk_stats_master T1 WHERE kiosk_stats_id > "
                        + "(SELECT MIN(kiosk_stats_id) FROM tbl_kiosk_stats_master T2 "
                        + "WHERE T1.session_guid = T2.session_guid)"), timeout);
	            // Detail duplicates are keyed on the pair session_guid and mdb_id, the same pair
	            // the last index covers; rows still holding a null mdb_id never match, because
	            // NULL = NULL is not true in SQL.
	            ActionList.Add(new GenericSQLStatementAction(
                    "DELETE T1 FROM tbl_kiosk_stats_det T1 "
                        + "WHERE kiosk_stats_det_id > "
                        + "(SELECT MIN(kiosk_stats_det_id) FROM tbl_kiosk_stats_det T2 "
                        + "WHERE T1.session_guid = T2.session_guid AND T1.mdb_id = T2.mdb_id)"), timeout);

                // Drop existing indices to facilitate column change
                ActionList.Add(new IndexDropAction("tbl_kiosk_stats_master", "tbl_kiosk_stats_master_session_guid_idx"), timeout);
                // Index names differ by engine, so each branch drops its own set;
                // IX_tbl_kiosk_stats_det is dropped after the branch on both engines.
                ActionList.Add(new IndexDropAction("tbl_kiosk_stats_master", "IX_tbl_kiosk_stats_master"), timeout);
                ActionList.Add(new IndexDropAction("tbl_kiosk_stats_det", "tbl_kiosk_stats_det_session_guid_idx"), timeout);
            }
            else {
	            // Self-join form of the same cleanup: any row that has a lower-id twin is deleted,
	            // so with ids 5, 9 and 12, 9 pairs with 5 and 12 pairs with 5 and 9, leaving only
	            // 5.
	            ActionList.Add(new GenericSQLStatementAction(
                    "DELETE T1 FROM tbl_kiosk_stats_master T1, tbl_kiosk_stats_master T2 "
                        + "WHERE T1.session_guid = T2.session_guid AND T1.kiosk_stats_id > T2.kiosk_stats_id"), timeout);
	            ActionList.Add(new GenericSQLStatementAction(
                    "DELETE T1 FROM tbl_kiosk_stats_det T1, tbl_kiosk_stats_det T2 "
                        + "WHERE T1.session_guid = T2.session_guid AND T1.mdb_id = T2.mdb_id "
                        + "AND T1.kiosk_stats_det_id > T2.kiosk_stats_det_id"), timeout);

                // Drop existing indices to facilitate column change
                ActionList.Add(new IndexDropAction("tbl_kiosk_stats_master", "session_guid"), timeout);
                // On this engine the indexes being dropped are named session_guid.
                ActionList.Add(new IndexDropAction("tbl_kiosk_stats_det", "session_guid"), timeout);
            }
	        ActionList.Add(new IndexDropAction("tbl_kiosk_stats_det", "IX_tbl_kiosk_stats_det"), timeout);

            // Modify existing table tbl_kiosk_stats_master
            ActionList.Add(new ColumnModAction("tbl_kiosk_stats_master",
                new ColumnDef("session_guid", COLTYPE.COLTYPE_ASTRING, 50, false)), timeout);

            // Modify existing table tbl_kiosk_stats_det
            ActionList.Add(new ColumnModAction("tbl_kiosk_stats_det",
                new ColumnDef("session_guid", COLTYPE.COLTYPE_ASTRING, 50, false)), timeout);
            // Turning mdb_id non-null only works once every null has been filled, which the
            // updates queued by FixStatsMDBID ahead of these actions are there to do.
            ActionList.Add(new ColumnModAction("tbl_kiosk_stats_det",
                new ColumnDef("mdb_id", COLTYPE.COLTYPE_INT, 4, false)), timeout);

            // Add new indices
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_master_session_guid", "tbl_kiosk_stats_master", true, true, "session_guid"), timeout);
            // Composite index recreated with session_guid as its last column after the type
            // change.
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_master", "tbl_kiosk_stats_master",
                                                                            new string[] { "kiosk_id", "session_begin_ts",
                                                                                                    "session_end_ts", "session_guid" }), timeout);
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_det_session_guid", "tbl_kiosk_stats_det", "session_guid"), timeout);
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_det", "tbl_kiosk_stats_det",
                                                                            new string[] { "kiosk_id", "screen_timestamp",
                                                                                                    "screen_title", "session_guid" }), timeout);
            // Built last, after the duplicate deletes and mdb_id numbering, so each session_guid
            // and mdb_id pair is distinct.
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_det_session_guid_mdb_id", "tbl_kiosk_stats_det", true, true,
                                                                            new string[] { "session_guid", "mdb_id" }), timeout);

            // Nothing queued above changes the schema before this call, though FixStatsMDBID may
            // already have thrown.
            return PerformUpdate();
        }
        
        /// <summary>
        /// Gives every detail row in a session that has any null mdb_id a fresh position number. It
        /// returns with nothing queued when there are no nulls, and throws on a query failure or
        /// when the user declines.
        /// </summary>
        void FixStatsMDBID()
        {
            // Logs the fully qualified method name, read through reflection.
            Utilities.DebugWriteToLog(string.Format("Running '{0}'.", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name));
            string strSQL;
            System.Data.DataTable datData = null;
            System.Exception exepErr = null;

            // One-row query with three scalar subqueries: the count of null mdb_id rows, the total
            // detail rows, and the latest screen_timestamp among the null rows.
            strSQL = "SELECT (SELECT COUNT(kiosk_stats_det_id) FROM tbl_kiosk_stats_det WHERE mdb_id IS NULL) as null_cnt, (SELECT COUNT(kiosk_stats_det_id) FROM tbl_kiosk_stats_det) as ttl_cnt, (SELECT MAX(screen_timestamp) FROM tbl_kiosk_stats_det WHERE mdb_id IS NULL) as max_date";
            Utilities.DebugWriteToLog("Execute Operation : Generic SQL Statement", "SQL = " + strSQL);
            // Fails unless exactly one row comes back; exepErr is attached as the inner exception.
            if (Callbacks.Database.ExecuteQuery(strSQL, 1200, true, out datData, out exepErr) == false || datData.Rows.Count != 1) {
                throw new Exception("Failed to query for corrupt stats data.", exepErr);
            }

            int intCount = Convert.ToInt32(datData.Rows[0]["null_cnt"]);
            // With no null rows, max_date is DBNull and Convert.ToDateTime would throw, so this
            // early return must stay before the conversion.
            if (intCount < 1) {
                Utilities.DebugWriteToLog(string.Format("Skipping '{0}'.", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name));
                return;
            }

            int intTotal = Convert.ToInt32(datData.Rows[0]["ttl_cnt"]);
            DateTime datMax = Convert.ToDateTime(datData.Rows[0]["max_date"]);
            // Filled by the placeholders, for example "3 of your 1000 total stats records", plus
            // the latest bad timestamp.
            string strMessage = "{0} of your {1} total stats records\r\nare corrupted. The offending data is older\r\nthan {2}.  The data may be recoverable,\r\nbut the process may be slow.\r\n\r\nClick 'Yes' to clean up your data.\r\nClick 'No' to cancel the upgrade process.";
            strMessage = string.Format(strMessage, intCount, intTotal, datMax);

            Utilities.DebugWriteToLog("Prompting for mdb_id fix approval.");
            // No, then Yes on the confirmation, throws; No then No shows the prompt again; Yes
            // then OK breaks out; Yes then Cancel shows it again. The loop exits only by break or
            // exception.
            do {
                if (Callbacks.ShowMessageBox("Fix Corrupt Stats?", strMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) {
                    if (Callbacks.ShowMessageBox("Are you sure?", "Are you sure that you want\r\nto skip the data cleanup?\r\nThis will cause the upgrade to fail.", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes) {
                        Utilities.DebugWriteToLog("User declined mdb_id fix.");
                        throw new Exception("User opted to skip mdb_id corruption cleanup.");
                    }
                }
                else {
                    if (Callbacks.ShowMessageBox("Are you sure?", "The cleanup process may be slow.\r\nClick OK to begin.", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.Cancel) {
                        break;
                    }
                }
            } while (true);
            Utilities.DebugWriteToLog("User approved mdb_id fix.");

            datData = null;
            exepErr = null;
            // Lists each session that has at least one null mdb_id.
            strSQL = "SELECT DISTINCT session_guid FROM tbl_kiosk_stats_det WHERE mdb_id IS NULL";
            Utilities.DebugWriteToLog("Execute Operation : Generic SQL Statement", "SQL = " + strSQL);
            if (Callbacks.Database.ExecuteQuery(strSQL, timeout, true, out datData, out exepErr) == false) {
                throw new Exception("Failed to query for corrupt stats GUIDs.", exepErr);
            }

            foreach (DataRow row in datData.Rows) {
                System.Data.DataTable dt;
                // Selects every detail row of the session, including rows that already have an
                // mdb_id, so the whole session is renumbered; single quotes are doubled to keep
                // the GUID a valid literal.
                strSQL = string.Format("SELECT kiosk_stats_det_id FROM tbl_kiosk_stats_det WHERE session_guid = '{0}'", Convert.ToString(row["session_guid"]).Replace("'", "''"));
                Utilities.DebugWriteToLog("Execute Operation : Generic SQL Statement", "SQL = " + strSQL);
                if (Callbacks.Database.ExecuteQuery(strSQL, timeout, true, out dt, out exepErr) == false) {
                    // Unlike the other failures, this one does not attach exepErr.
                    throw new Exception("Failed to query for detail records for session '" + row["session_guid"] + "'.");
                }
                // Sets mdb_id to the row's 0-based position in the result: rows 40, 41 and 57 get
                // 0, 1 and 2. The query has no ORDER BY, so the order is whatever the database
                // returns.
                for (int i = 0; i < dt.Rows.Count; i++) {
                    ActionList.Add(new RowDataUpdate("tbl_kiosk_stats_det", "mdb_id", i.ToString(), "kiosk_stats_det_id = " + dt.Rows[i]["kiosk_stats_det_id"]));
                }
                // Each per-session table is disposed once its updates are queued.
                dt.Dispose();
            }
            Utilities.DebugWriteToLog(string.Format("Finished '{0}'.", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name));
        }
    }
}
