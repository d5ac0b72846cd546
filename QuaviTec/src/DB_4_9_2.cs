/*
 * Adds a required integer log_ts_sort column to tbl_app_log and two composite indexes that place
 * it before the UTC timestamp and before the local timestamp.
 */
namespace QuaviTec
{
    class DB_4_9_2 : KWSDBStructUpgradeBase
    {
        public DB_4_9_2()
            : base(4, 9, 2)
        {
        }

        public bool Run()
        {            
            // Because the column is NOT NULL, it gets default 0 under DF_tbl_app_log_log_ts_sort,
            // which fills the rows already in the log.
            ActionList.Add(new CreateDB.ColumnAddAction("tbl_app_log",
                                                       new CreateDB.ColumnDef("log_ts_sort", CreateDB.COLTYPE.COLTYPE_INT, 0,
                                                                              false, "0",
                                                                              "DF_tbl_app_log_log_ts_sort")));

            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_app_log_log_ts_sort_log_ts_utc", "tbl_app_log", new string[]{"log_ts_sort","log_ts_utc"}));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_app_log_log_ts_sort_log_ts_local", "tbl_app_log", new string[] { "log_ts_sort", "log_ts_local" }));
            
            return PerformUpdate();
        }
    }

    
}
