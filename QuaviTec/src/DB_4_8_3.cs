using System;
using System.Linq;
using System.Data;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.8.3.
    /// </summary>
    class DB_4_8_3 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_8_3()
            : base(4, 8, 3)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            //index creation
            ActionList.Add(new IndexAddAction("IX_tbl_event_entries_event_entry_id", "tbl_event_entries", "event_entry_id"));
            // Composite indexes list equality columns first and the range column, such as
            // timestamps, last.
            ActionList.Add(new IndexAddAction("IX_tbl_event_entries_kiosk_id_kiosk_timezone_id_event_timestamp", "tbl_event_entries", new string[]{"kiosk_id", "kiosk_timezone_id", "event_timestamp"}));
            ActionList.Add(new IndexAddAction("IX_tbl_failalert_kiosk_kiosk_id_failtype_id_failalert_kiosk_id", "tbl_failalert_kiosk", new string[] { "kiosk_id", "failtype_id", "failalert_kiosk_id" }));
            ActionList.Add(new IndexAddAction("IX_tbl_heartbeat_kiosk_id_kiosk_tmzn_id_hrtbt_id_kiosk_tmstmp", "tbl_heartbeat", new string[]{"kiosk_id", "kiosk_timezone_id", "heartbeat_id", "kiosk_timestamp"}));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_kiosk_name_unit_name_project_ID_Timestamp", "tbl_kiosk", new string[]{"kiosk_name", "unit_name", "project_ID", "Timestamp"}));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_timezone_kiosk_id_kiosk_tmzn_id_server_tm_rcvd_utc", "tbl_kiosk_timezone", new string[]{"kiosk_id", "kiosk_timezone_id", "server_time_recvd_utc"}));
            ActionList.Add(new IndexAddAction("IX_tbl_status_hist_det_fltyp_id_statushist_id_statushistdet_id", "tbl_status_hist_det", new string[]{"failtype_id", "statushist_id", "statushistdet_id"}));

            if (Globals.DatabaseEngineType == DatabaseEngineTypes.MicrosoftSQLServer)
            {
                // These clustered indexes are SQL Server only.
                ActionList.Add(new GenericSQLStatementAction("CREATE CLUSTERED INDEX IX_tbl_kiosk_kiosk_id ON tbl_kiosk (kiosk_id)"));
                ActionList.Add(new GenericSQLStatementAction("CREATE CLUSTERED INDEX IX_tbl_kiosk_stats_det_kiosk_timezone_id_kiosk_id ON tbl_kiosk_stats_det (kiosk_timezone_id,kiosk_id)"));
                ActionList.Add(new GenericSQLStatementAction("CREATE CLUSTERED INDEX IX_tbl_kiosk_stats_master_kiosk_timezone_id_kiosk_id ON tbl_kiosk_stats_master (kiosk_timezone_id,kiosk_id)"));
            }

            //Column additions to support new kiosk create email notification from KWSWS and for editability.
            ActionList.Add(new ColumnAddAction("tbl_emailrules_group", new ColumnDef("new_kiosk_create", COLTYPE.COLTYPE_BIT, 0, true)));
            ActionList.Add(new ColumnAddAction("tbl_emailrules_project", new ColumnDef("new_kiosk_create", COLTYPE.COLTYPE_BIT, 0, true)));
            ActionList.Add(new ColumnAddAction("tbl_emailrules_site", new ColumnDef("new_kiosk_create", COLTYPE.COLTYPE_BIT, 0, true)));

            //Increase the size of the site_smtp_pass field to 250 to allow for the encrypted string. More for future proofness than current need.
            ActionList.Add(new ColumnModAction("tbl_site", new ColumnDef("site_smtp_pass", COLTYPE.COLTYPE_STRING, 250, true)));
            DataTable dt;
            Exception ex;
            // Runs immediately, not as a queued action, so it reads passwords as they are before
            // any queued step has executed; the encrypted values are then queued as per-row
            // updates.
            if (!Callbacks.Database.ExecuteQuery("SELECT site_id, site_smtp_pass FROM tbl_site", 120, true, out dt, out ex))
                throw new Exception("Failed to retrieve site SMTP settings.", ex);

            foreach (DataRow dr in dt.Rows)
            {
                int siteID = Convert.ToInt32(dr["site_id"]);
                string oldPass = dr["site_smtp_pass"] as string;
                // A NULL password is encrypted as an empty string, so every row ends up holding an
                // encrypted value.
                if (oldPass == null)
                    oldPass = string.Empty;

                // The Base64 text is escaped and quoted here because the row update takes a
                // literal SQL expression.
                string newPass = "'" + Callbacks.Database.DBFixStr(Convert.ToBase64String(Utilities.EncryptString(oldPass))) + "'";
                // Running the queue re-encrypts each row once, keyed by its site id; rows added
                // between the read and the update are not touched.
                ActionList.Add(new RowDataUpdate("tbl_site", "site_smtp_pass", newPass, "site_id = " + siteID));
            }

            return PerformUpdate();
        }
    }
}
