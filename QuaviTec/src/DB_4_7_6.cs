using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrades database schema from 4.7.5 to 4.7.6.
    /// </summary>
    class DB_4_7_6 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Sets DB upgrade from version to version.
        /// </summary>
        public DB_4_7_6()
            : base(4, 7, 6)
        {
        }

        /// <summary>
        /// Runs DB upgrade.
        /// </summary>
        /// <returns>True if successful; otherwise false.</returns>
        public bool Run()
        {
            ColumnDef col;

            // tbl_heartbeat column add
            col = new ColumnDef("computer_name", COLTYPE.COLTYPE_ASTRING, 50, true);
            // The new columns are nullable, so heartbeat rows that already exist need no value
            // when the columns are added.
            ActionList.Add(new ColumnAddAction("tbl_heartbeat", col));
            col = new ColumnDef("vol_serial", COLTYPE.COLTYPE_INT, 4, true);
            ActionList.Add(new ColumnAddAction("tbl_heartbeat", col));

            // This runs both queued column additions and returns whether the upgrade succeeded.
            return PerformUpdate();
        }
    }
}
