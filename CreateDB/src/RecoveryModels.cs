namespace CreateDB
{
    /// <summary>
    /// Defines Microsoft SQL Server recovery mode options
    /// </summary>
    public enum RecoveryModels
    {
        /// <summary>
        /// Full recovery
        /// </summary>
        FULL = 1,
        /// <summary>
        /// Bulk-logged recovery
        /// </summary>
        BULK_LOGGED = 2,
        /// <summary>
        /// Simple recovery
        /// </summary>
        SIMPLE = 3
    }
}
