using System;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.9.6.
    /// </summary>
    class DB_4_9_6 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_9_6()
            : base(4, 9, 6)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // Only SQL Server and MySQL are handled; any other engine stops the upgrade before
            // anything is queued.
            switch(Globals.DatabaseEngineType)
            {
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    {
                        //SQLServer: Add new indexes and statistics to improve MTBF queries on tbl_kiosk_mtbf_history.
                        ActionList.Add(new GenericSQLStatementAction
                        ("CREATE NONCLUSTERED INDEX [IDX_tbl_kiosk_mtbf_history_kiosk_id_mtbf_name_id_mtbf_time] ON [tbl_kiosk_mtbf_history]([kiosk_id] ASC,[mtbf_name_id] ASC,[mtbf_time] ASC)" +
                         " INCLUDE ([mtbf_desc],[mtbf_ts],[serial],[in_service_ts])" +
                         " WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF) ON [PRIMARY]"));

                        ActionList.Add(new GenericSQLStatementAction
                        ("CREATE NONCLUSTERED INDEX [IDX_tbl_kiosk_mtbf_history_kiosk_id_mtbf_name_id] ON [tbl_kiosk_mtbf_history]([kiosk_id] ASC,[mtbf_name_id] ASC)" +
                         " INCLUDE ([mtbf_time]) WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF) ON [PRIMARY]"));
                        // Multi-column statistics are SQL Server only; MySQL gets just the two key
                        // indexes, without the included columns.
                        ActionList.Add(new GenericSQLStatementAction("CREATE STATISTICS [ST_tbl_kiosk_mtbf_history_mtbf_name_id_kiosk_id] ON [tbl_kiosk_mtbf_history]([mtbf_name_id], [kiosk_id])"));
                        ActionList.Add(new GenericSQLStatementAction("CREATE STATISTICS [ST_tbl_kiosk_mtbf_history_mtbf_name_id_mtbf_time] ON [tbl_kiosk_mtbf_history]([mtbf_name_id], [mtbf_time])"));
                        ActionList.Add(new GenericSQLStatementAction("CREATE STATISTICS [ST_tbl_kiosk_mtbf_history_in_service_ts_kiosk_id_mtbf_desc] ON [tbl_kiosk_mtbf_history]([in_service_ts], [kiosk_id], [mtbf_desc])"));
                        ActionList.Add(new GenericSQLStatementAction("CREATE STATISTICS [ST_tbl_kiosk_mtbf_history_kiosk_id_mtbf_name_id_mtbf_desc] ON [tbl_kiosk_mtbf_history]([kiosk_id], [mtbf_name_id], [mtbf_desc])"));
                        ActionList.Add(new GenericSQLStatementAction("CREATE STATISTICS [ST_tbl_kiosk_mtbf_history_mtbf_time_kiosk_id_mtbf_name_id] ON [tbl_kiosk_mtbf_history]([mtbf_time], [kiosk_id], [mtbf_name_id])"));
                        ActionList.Add(new GenericSQLStatementAction("CREATE STATISTICS [ST_tbl_kiosk_mtbf_history_in_service_ts_kiosk_id_mtbf_name_id_mtbf_desc] ON [tbl_kiosk_mtbf_history]([in_service_ts], [kiosk_id], [mtbf_name_id], [mtbf_desc])"));
                    }
                    break;
                case DatabaseEngineTypes.MySQLServer:
                    {
                        // Same key columns as the SQL Server indexes, in the same order, so both
                        // engines serve the same lookups.
                        ActionList.Add(new IndexAddAction("IDX_tbl_kiosk_mtbf_history_kiosk_id_mtbf_name_id_mtbf_time", "tbl_kiosk_mtbf_history", new string[] { "kiosk_id", "mtbf_name_id", "mtbf_time" }));
                        ActionList.Add(new IndexAddAction("IDX_tbl_kiosk_mtbf_history_kiosk_id_mtbf_name_id", "tbl_kiosk_mtbf_history", new string[] { "kiosk_id", "mtbf_name_id" }));
                    }
                    break;
                default:
                    throw new InvalidOperationException();
            }

            // Queued actions do nothing until this call runs them and stamps the version.
            return PerformUpdate();
        }
    }
}
