using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.7.10.
    /// </summary>
    class DB_4_7_10 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_7_10()
            : base(4, 7, 10)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // The same permission is registered once each for site, group and project scope, each
            // under its own identifier.
            ActionList.Add(new AddPermRowInsertAction("{DE6A20A3-FC9D-416a-9FB6-9A40A9610DDE}", "View Kiosk Uptime Chart", "Allows viewing of the kiosk uptime chart for a site.", AddPermRowInsertAction.PermRowTypes.Site));
            ActionList.Add(new AddPermRowInsertAction("{6D174C24-E602-4434-94F7-8A5076056C45}", "View Kiosk Uptime Chart", "Allows viewing of the kiosk uptime chart for a group.", AddPermRowInsertAction.PermRowTypes.Group));
            ActionList.Add(new AddPermRowInsertAction("{9A98C2A3-AF5D-4db8-9664-356363E0673C}", "View Kiosk Uptime Chart", "Allows viewing of the kiosk uptime chart for a project.", AddPermRowInsertAction.PermRowTypes.Project));

            // The first identifier of each pair is the parent; the site permission hangs under an
            // existing entry and the group and project permissions hang under the site one.
            ActionList.Add(new AddPermLinkRowInsertAction("{7F90883B-E914-4316-BF8D-E6AEC0F4676D}", "{DE6A20A3-FC9D-416a-9FB6-9A40A9610DDE}"));
            ActionList.Add(new AddPermLinkRowInsertAction("{DE6A20A3-FC9D-416a-9FB6-9A40A9610DDE}", "{6D174C24-E602-4434-94F7-8A5076056C45}"));
            ActionList.Add(new AddPermLinkRowInsertAction("{DE6A20A3-FC9D-416a-9FB6-9A40A9610DDE}", "{9A98C2A3-AF5D-4db8-9664-356363E0673C}"));

            // Runs the queued permission rows and records version 4.7.10.
            return PerformUpdate();
        }
    }
}
