using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.8.4.
    /// </summary>
    class DB_4_8_4 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_8_4()
            : base(4, 8, 4)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // The mobile notification tables are dropped first, and tbl_user_mobile last, before
            // the mobile device limit column is removed from tbl_user.
            ActionList.Add(new TableDropAction("tbl_mobile_notify_site"));
            ActionList.Add(new TableDropAction("tbl_mobile_notify_queue_extras"));
            ActionList.Add(new TableDropAction("tbl_mobile_notify_queue"));
            ActionList.Add(new TableDropAction("tbl_mobile_notify_project"));
            ActionList.Add(new TableDropAction("tbl_mobile_notify_kiosk"));
            ActionList.Add(new TableDropAction("tbl_mobile_notify_group"));
            ActionList.Add(new TableDropAction("tbl_user_mobile"));

            if(Globals.DatabaseEngineType == DatabaseEngineTypes.MicrosoftSQLServer)
            {
                // SQL Server will not drop a column that still has a default constraint, so the
                // constraint goes first; MySQL keeps defaults inside the column definition.
                ActionList.Add(new ConstraintDropAction("tbl_user", "DF_tbl_user_max_mobile_devices"));
            }
            ActionList.Add(new ColumnDropAction("tbl_user", "max_mobile_devices"));

            //No need to match the currently-implemented field size so we'll opt to use the PayloadMaxSize define in KFAsync.h on KioskPush.
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("push_notify_id", COLTYPE.COLTYPE_STRING, 1024, true)));
            // The index is on a nullable column of up to 1024 characters.
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_push_notify_id", "tbl_kiosk", "push_notify_id"));

            return PerformUpdate();
        }
    }
}
