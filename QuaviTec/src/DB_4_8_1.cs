using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.8.1.
    /// </summary>
    class DB_4_8_1 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_8_1()
            : base(4, 8, 1)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // Values are SQL literals, so text is quoted here while isShipped stays numeric.
            ActionList.Add(new RowDataInsertAction("tbl_syscmd",
                    new string[]{"syscmd_desc", "syscmd_file", "syscmd_command", "isShipped"},
                    new string[]{"'Recommended Dialog Management'", "'recommendedDialog.bat'", "'service_cmd'", "1"}));
            
            // The key column is defined with true and a named primary key constraint.
            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_kiosk_history",
                new ColumnDef[]
                {
                    new PriKeyIntColDef("kiosk_history_id", true, "PK_tbl_kiosk_history"),
                    new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("action", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("old_project", COLTYPE.COLTYPE_STRING, 50, false),
                    new ColumnDef("new_project", COLTYPE.COLTYPE_STRING, 50, false),
                    new ColumnDef("old_kiosk_name", COLTYPE.COLTYPE_STRING, 25, false),
                    new ColumnDef("new_kiosk_name", COLTYPE.COLTYPE_STRING, 25, false),
                    new ColumnDef("old_unit_name", COLTYPE.COLTYPE_STRING, 225, false),
                    new ColumnDef("new_unit_name", COLTYPE.COLTYPE_STRING, 225, false),
                    new ColumnDef("old_cur_rev_no_site", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("new_cur_rev_no_site", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("old_download_rev_no_site", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("new_download_rev_no_site", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("old_cur_rev_no_project", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("new_cur_rev_no_project", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("old_download_rev_no_project", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("new_download_rev_no_project", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("old_cur_rev_no_kiosk", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("new_cur_rev_no_kiosk", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("old_download_rev_no_kiosk", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("new_download_rev_no_kiosk", COLTYPE.COLTYPE_STRING, 30, false),
                    new ColumnDef("timestamp", COLTYPE.COLTYPE_DATETIME, 0, false)
                })));
            // The two true flags are passed together with the link from history rows to their
            // kiosk.
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_history", "FK_tbl_kiosk_history_tbl_kiosk", "kiosk_id", "tbl_kiosk", "kiosk_id", true, true));

            // Runs the queued insert, table creation and foreign key, then records version 4.8.1.
            return PerformUpdate();
        }
    }
}
