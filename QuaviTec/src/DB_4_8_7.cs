using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.8.7.
    /// </summary>
    class DB_4_8_7 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_8_7()
            : base(4, 8, 7)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // Column order matters: the index serves lookups filtered first by kiosk and then by
            // event time, with the remaining columns included so such queries can be covered by
            // the index.
            ActionList.Add(new IndexAddAction("IX_tbl_event_entries_kid_ets_eeid_esid_edb_estd_eurg_celid", "tbl_event_entries", new[] {
                "kiosk_id",
                "event_timestamp",
                "event_entry_id",
                "event_source_id",
                "event_database",
                "event_standard",
                "event_urgent",
                "client_eventlog_id"
            }));
            
            // Runs the queued index creation and records version 4.8.7.
            return PerformUpdate();
        }
    }
}
