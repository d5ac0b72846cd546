namespace serverlib.CustomData
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a valid type.
    /// </summary>
    public enum CustomDataType
    {
        /// <summary>
        /// Represents a 'kiosk' custom data item
        /// </summary>
        Kiosk = 1,
        /// <summary>
        /// Represents a 'user' custom data item
        /// </summary>
        User,
        /// <summary>
        /// Represents a 'site' custom data item
        /// </summary>
        Site,
        /// <summary>
        /// Represents a 'group' custom data item
        /// </summary>
        Group,
        /// <summary>
        /// Represents a 'project' custom data item
        /// </summary>
        Project,
        /// <summary>
        /// Represents a 'server' custom data item
        /// </summary>
        Server
    } // enum CustomDataType
}
