/*
 * Upgrade step for version 4, 4, 1. It adds a triggered bit column with default 0 to
 * tbl_status_hist_det, indexes it, and resets every row to 0. It then marks rows whose failure
 * counts reached an alert threshold. Kiosk ids are read immediately, not queued. One
 * engine-specific UPDATE is built per kiosk and queued with a 600-second timeout, and
 * PerformUpdate applies the whole queue in order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CS_Database_Lib;

namespace QuaviTec
{
    class DB_4_4_1 : KWSDBStructUpgradeBase
    {
        #region Constructors

        public DB_4_4_1() 
            : base(4, 4, 1)
        { }

        #endregion

        #region Methods

        public bool Run()
        {
            ActionList.Add(new CreateDB.ColumnAddAction("tbl_status_hist_det", new CreateDB.ColumnDef("triggered", CreateDB.COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_status_hist_det_triggered")));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_status_hist_det_triggered", "tbl_status_hist_det", "triggered"));

            // All existing entries will be set as not triggered since we don't know it someone was notified through the events system.
            ActionList.Add(new CreateDB.RowDataUpdate("tbl_status_hist_det", "triggered", "0"));

            // We want to update failures that exceed the count of likely to have been sent notifications but were not marked since this feature was not in place
            DataTable kiosks;
            Exception eRet;
            // This query runs now, with a 60-second timeout, rather than through ActionList. On
            // failure it throws with eRet as the inner exception, so nothing queued in this Run is
            // applied.
            if (!CreateDB.Callbacks.Database.ExecuteQuery("SELECT kiosk_id FROM tbl_kiosk", 60, out kiosks, out eRet))
                throw new Exception("Failed to retrieve the list of kiosk id's from the database.", eRet);

            // With no kiosks, no kiosk_id column, or a non-int kiosk_id, no marking statements are
            // queued and only the column work applies. The int check also means each id pasted
            // into the SQL below is the text of a number.
            if (kiosks != null && kiosks.Rows.Count >= 1 && kiosks.Columns.Contains("kiosk_id") && kiosks.Columns["kiosk_id"].DataType == typeof(int))
            {
                foreach (DataRow row in kiosks.Rows)
                {
                    string statement = null;

                    switch (CreateDB.Globals.DatabaseEngineType)
                    {
                        case CreateDB.DatabaseEngineTypes.MicrosoftSQLServer:
                            // A row is marked in either of two cases. One is when its failure type
                            // has fail_hardoccur 0 and fail_count reaches the kiosk's occur_count
                            // in tbl_failalert_kiosk. The other is when fail_hardoccur is 1 and
                            // fail_count reaches fail_occur_default. For example, occur_count 3
                            // marks fail_count 3 or 4 but not 2. Only rows with a
                            // tbl_failalert_kiosk entry for the kiosk and failure type are
                            // touched.
                            statement = "UPDATE tbl_status_hist_det SET triggered = 1 FROM " +
                            "tbl_status_hist_det INNER JOIN " +
                            "tbl_status_hist ON tbl_status_hist_det.statushist_id = tbl_status_hist.statushist_id INNER JOIN " +
                            "tbl_failtypes ON tbl_status_hist_det.failtype_id = tbl_failtypes.failtype_id INNER JOIN " +
                            "tbl_failalert_kiosk ON tbl_status_hist_det.failtype_id = tbl_failalert_kiosk.failtype_id AND tbl_status_hist.kiosk_id = tbl_failalert_kiosk.kiosk_id WHERE " +
                            "(tbl_failalert_kiosk.kiosk_id = " + row["kiosk_id"].ToString() + ") AND " +
                            "(" +
                            "(tbl_failtypes.fail_hardoccur = 0 AND tbl_status_hist_det.fail_count >= tbl_failalert_kiosk.occur_count) OR " +
                            "(tbl_failtypes.fail_hardoccur = 1 AND tbl_status_hist_det.fail_count >= tbl_failtypes.fail_occur_default)" +
                            ")";

                            break;

                        case CreateDB.DatabaseEngineTypes.MySQLServer:
                            // This is the MySQL form of the same update: all four tables are
                            // listed in the UPDATE and the join conditions move into WHERE.
                            statement = "UPDATE tbl_status_hist_det, tbl_status_hist, tbl_failtypes, tbl_failalert_kiosk SET " +
                            "tbl_status_hist_det.triggered = 1 WHERE " +
                            "(tbl_failalert_kiosk.kiosk_id = " + row["kiosk_id"].ToString() + ") AND " +
                            "(tbl_status_hist_det.failtype_id = tbl_failtypes.failtype_id) AND (tbl_status_hist_det.failtype_id = tbl_failalert_kiosk.failtype_id) AND " +
                            "(tbl_status_hist_det.statushist_id = tbl_status_hist.statushist_id) AND (tbl_status_hist.kiosk_id = tbl_failalert_kiosk.kiosk_id) AND " +
                            "(" +
                            "(tbl_failtypes.fail_hardoccur = 0 AND tbl_status_hist_det.fail_count >= tbl_failalert_kiosk.occur_count) OR " +
                            "(tbl_failtypes.fail_hardoccur = 1 AND tbl_status_hist_det.fail_count >= tbl_failtypes.fail_occur_default)" +
                            ")";

                            break;

                        default:
                            // This is reached only when kiosks exist, so an unsupported engine
                            // with an empty tbl_kiosk still completes.
                            throw new Exception("Invalid database engine type.");
                    }

                    CreateDB.GenericSQLStatementAction sqlStmt = new CreateDB.GenericSQLStatementAction(statement);
                    sqlStmt.SQLExecuteTimeout = 600; // This update may take a while.
                    ActionList.Add(sqlStmt);
                }
            }

            return PerformUpdate();
        }

        #endregion
    }
}
