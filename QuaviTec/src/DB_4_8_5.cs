using System;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.8.5.
    /// </summary>
    class DB_4_8_5 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_8_5()
            : base(4, 8, 5)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // Both new limit columns are nullable, so existing rows need no value.
            ActionList.Add(new ColumnAddAction("tbl_site", new ColumnDef("max_kiosk_count", COLTYPE.COLTYPE_INT, 4, true)));
            ActionList.Add(new ColumnAddAction("tbl_site", new ColumnDef("expire_time", COLTYPE.COLTYPE_DATETIME, 8, true)));
            // The column is added nullable with a default of 30, back-filled, and only then made
            // NOT NULL; tightening first would fail on existing rows.
            ActionList.Add(new ColumnAddAction("tbl_site", new ColumnDef("expired_deletion_days", COLTYPE.COLTYPE_INT, 4, true, "30", "DF_tbl_site_expired_deletion_days")));
            ActionList.Add(new RowDataUpdate("tbl_site", "expired_deletion_days", "30"));
            // On SQL Server the default lives in a named constraint that survives the column
            // change, while the MySQL column redefinition must restate the default or it is lost.
            if (Globals.DatabaseEngineType == DatabaseEngineTypes.MicrosoftSQLServer)
                ActionList.Add(new ColumnModAction("tbl_site", new ColumnDef("expired_deletion_days", COLTYPE.COLTYPE_INT, 4, false)));
            else if(Globals.DatabaseEngineType == DatabaseEngineTypes.MySQLServer)
                ActionList.Add(new ColumnModAction("tbl_site", new ColumnDef("expired_deletion_days", COLTYPE.COLTYPE_INT, 4, false, "30", "DF_tbl_site_expired_deletion_days")));
            else
                throw new Exception("Unknown database type.");

            ActionList.Add(new TableCreateAction("tbl_user_api_key",
                new ColumnDef("api_key", COLTYPE.COLTYPE_STRING, 128, false),
                new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 4, false)));
            // The API key itself is the primary key, so one key maps to exactly one user while a
            // user may own several keys.
            ActionList.Add(new PKConstraintAddAction("tbl_user_api_key", "PK_tbl_user_api_key", "api_key"));
            // The two true flags are passed together when linking keys to tbl_user.
            ActionList.Add(new FKConstraintAddAction("tbl_user_api_key", "FK_tbl_user_api_key_tbl_user", "user_id", "tbl_user", "user_id", true, true));
            ActionList.Add(new IndexAddAction("IX_tbl_user_api_key_user_id", "tbl_user_api_key", "user_id"));

            return PerformUpdate();
        }
    }
}
