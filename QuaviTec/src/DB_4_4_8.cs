/*
 * Brings the schema to 4.4.8 by replacing tbl_kiosk's upload_null and upload_pause columns with
 * one kiosk_server_access bit, which is set to 1 where either old value is above zero before both
 * are dropped. On SQL Server the named default constraints are dropped first, because a column
 * that still has a default constraint cannot be dropped there.
 */
namespace QuaviTec
{
    class DB_4_4_8 : KWSDBStructUpgradeBase
    {
        public DB_4_4_8()
            : base(4, 4, 8) { }

        public bool Run()
        {
            ActionList.Add(new CreateDB.ColumnAddAction("tbl_kiosk", new CreateDB.ColumnDef("kiosk_server_access", CreateDB.COLTYPE.COLTYPE_BIT, 8, true)));
            ActionList.Add(new CreateDB.RowDataUpdate("tbl_kiosk", "kiosk_server_access", "1"
                , "((upload_null > 0) OR (upload_pause > 0))"));

            if (CreateDB.Globals.DatabaseEngineType == CreateDB.DatabaseEngineTypes.MicrosoftSQLServer)
            {
                ActionList.Add(new CreateDB.ConstraintDropAction("tbl_kiosk", "DF_tbl_kiosk_upload_null"));
                ActionList.Add(new CreateDB.ConstraintDropAction("tbl_kiosk", "DF_tbl_kiosk_upload_pause"));
            }

            ActionList.Add(new CreateDB.ColumnDropAction("tbl_kiosk", "upload_null"));
            ActionList.Add(new CreateDB.ColumnDropAction("tbl_kiosk", "upload_pause"));

            return PerformUpdate();
        }
    }
}
