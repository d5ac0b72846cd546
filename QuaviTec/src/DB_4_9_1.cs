/*
 * Adds a nullable knox_version column of up to 10 characters to tbl_kiosk, then indexes it alone
 * and together with platform_id.
 */
namespace QuaviTec
{
    class DB_4_9_1 : KWSDBStructUpgradeBase
    {
        public DB_4_9_1()
            : base(4, 9, 1)
        {
        }

        public bool Run()
        {            
			ActionList.Add(new CreateDB.ColumnAddAction("tbl_kiosk",
														new CreateDB.ColumnDef("knox_version", CreateDB.COLTYPE.COLTYPE_ASTRING, 10,
																				true)));

            // Both indexes name the new column, so they are added after the column action.
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_kiosk_knox_version", "tbl_kiosk", "knox_version"));

			ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_kiosk_platform_id_knox_version", "tbl_kiosk", new string[] { "platform_id", "knox_version" }));
			
			return PerformUpdate();
        }
    }
}
