using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.8.0.
    /// </summary>
    class DB_4_8_0 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_8_0()
            : base(4, 8, 0)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // No structural changes at this version; the module still runs so the database is
            // stamped as 4.8.0 and later modules compare against it.
            return PerformUpdate();
        }
    }
}
