using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrades database schema from 4.7.1 to 4.7.2.
    /// </summary>
    class DB_4_7_2 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Sets DB upgrade from version to version.
        /// </summary>
        public DB_4_7_2()
            : base(4, 7, 2)
        {
        }

        /// <summary>
        /// Runs DB upgrade.
        /// </summary>
        /// <returns>True if successful; otherwise false.</returns>
        public bool Run()
        {
            // Create tbl_kiosk_platform
            ActionList.Add(new TableCreateAction(new TableDef("tbl_kiosk_platform",
                new ColumnDef[]
                {
                    new PriKeyIntColDef("platform_id", false, "PK_tbl_kiosk_platform"),
                    new ColumnDef("platform_name", COLTYPE.COLTYPE_ASTRING, 50, false),
                }
            )));
            // Each platform name is quoted inside the value string because the value is written
            // into the SQL as a literal. Number names the row ids as given.
            ActionList.Add(new RowDataInsertAction("tbl_kiosk_platform", new string[] { "platform_id", "platform_name" }, new string[] { "100", "'Windows'" }));
            // These ids must match the values that tbl_kiosk.platform_id will reference.
            ActionList.Add(new RowDataInsertAction("tbl_kiosk_platform", new string[] { "platform_id", "platform_name" }, new string[] { "200", "'Android'" }));
            // These rows must be inserted before the foreign key is added and before existing
            // kiosks are set to 100.
            ActionList.Add(new RowDataInsertAction("tbl_kiosk_platform", new string[] { "platform_id", "platform_name" }, new string[] { "300", "'iOS'" }));

            // Create platform_id column in tbl_kiosk
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("platform_id", COLTYPE.COLTYPE_INT, 4, true)));

            // Create FK to tbl_kiosk_platform
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk", "FK_tbl_kiosk_tbl_kiosk_platform",
                "platform_id", "tbl_kiosk_platform", "platform_id",
                false, false));

            // Update column to default value
            ActionList.Add(new RowDataUpdate("tbl_kiosk", "platform_id", "100"));

            // Update column to non-nullable
            ActionList.Add(new ColumnModAction("tbl_kiosk", new ColumnDef("platform_id", COLTYPE.COLTYPE_INT, 4, false)));

            // Create index
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_platform_id", "tbl_kiosk", "platform_id"));

            // The order is required: add the column as nullable, add the foreign key, set every
            // kiosk to 100, and only then make the column NOT NULL. Making it non-nullable sooner
            // would fail on kiosks that already exist.
            return PerformUpdate();
        }
    }
}
