using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.7.11.
    /// </summary>
    class DB_4_7_11 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_7_11()
            : base(4, 7, 11)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // Each call adds one link row between existing permission identifiers; both entries
            // must already exist.
            ActionList.Add(new AddPermLinkRowInsertAction("{48574F85-C0B7-4b5d-9B49-1B853BCC10FF}", "{FC2F228E-2AB7-4381-B12F-9CDEA5CB75B4}"));
            ActionList.Add(new AddPermLinkRowInsertAction("{48574F85-C0B7-4b5d-9B49-1B853BCC10FF}", "{02D860B1-73B7-40ce-8896-5A60590AED24}"));

            // Runs the queued links and records version 4.7.11.
            return PerformUpdate();
        }
    }
}
