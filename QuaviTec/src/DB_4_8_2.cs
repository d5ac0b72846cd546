using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.8.2.
    /// </summary>
    class DB_4_8_2 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_8_2()
            : base(4, 8, 2)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // The column is NOT NULL with a default of 1, so existing users get the value 1 when
            // the column is added.
            ActionList.Add(new ColumnAddAction("tbl_user", new ColumnDef("can_change_own_password", COLTYPE.COLTYPE_BIT, 1, false, "1", "DF_tbl_user_can_change_own_password")));
            // Runs the single column addition and records version 4.8.2.
            return PerformUpdate();
        }
    }
}
