/*
 * Queues four link tables that tie kiosks, projects, groups and sites to rows in tbl_schedule,
 * then runs PerformUpdate. Each table has a composite primary key made of the owner's int id and a
 * GUID schedule_id. Two foreign keys with Cascade actions point to the owner table and to
 * tbl_schedule, and an index covers the owner id. For each table the create action is queued
 * before its constraints and index, since those refer to the new table.
 */
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrades database schema from 4.7.6 to 4.7.7.
    /// </summary>
    class DB_4_7_7 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Sets DB upgrade from version to version.
        /// </summary>
        public DB_4_7_7()
            : base(4, 7, 7)
        {
        }

        /// <summary>
        /// Runs DB upgrade.
        /// </summary>
        /// <returns>True if successful; otherwise false.</returns>
        public bool Run()
        {
            // Reused for each table; a new array is assigned each time, so earlier TableDefs keep
            // their own columns.
            ColumnDef[] cols;

            // Create tbl_quiet_hours_kiosk table
            cols = new ColumnDef[]
            {
                new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 4, false, null, null, false, true, "PK_tbl_quiet_hours_kiosk"),
                new ColumnDef("schedule_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_quiet_hours_kiosk"),
            };
            // The table must exist before the foreign keys and the index below can be added to it.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_quiet_hours_kiosk", cols)));
            // Both actions are Cascade, so changes to a kiosk row carry through to its quiet-hours
            // links instead of being blocked by them.
            ActionList.Add(new FKConstraintAddAction("tbl_quiet_hours_kiosk", "FK_tbl_quiet_hours_kiosk_tbl_kiosk",
                "kiosk_id", "tbl_kiosk", "kiosk_id",
                FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
            // The second foreign key cascades from tbl_schedule, so removing a schedule removes
            // its links for every kiosk.
            ActionList.Add(new FKConstraintAddAction("tbl_quiet_hours_kiosk", "FK_tbl_quiet_hours_kiosk_tbl_schedule",
                "schedule_id", "tbl_schedule", "schedule_id",
                FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
            // Separate index on kiosk_id for lookups by kiosk alone.
            ActionList.Add(new IndexAddAction("IX_tbl_quiet_hours_kiosk_kiosk_id", "tbl_quiet_hours_kiosk", "kiosk_id"));

            // Create tbl_quiet_hours_project table
            cols = new ColumnDef[]
            {
                new ColumnDef("project_id", COLTYPE.COLTYPE_INT, 4, false, null, null, false, true, "PK_tbl_quiet_hours_project"),
                new ColumnDef("schedule_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_quiet_hours_project"),
            };
            // Same layout as the kiosk table, keyed on project_id and schedule_id.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_quiet_hours_project", cols)));
            // Cascade ties these link rows to tbl_project.
            ActionList.Add(new FKConstraintAddAction("tbl_quiet_hours_project", "FK_tbl_quiet_hours_project_tbl_project",
                "project_id", "tbl_project", "project_id",
                FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
            ActionList.Add(new FKConstraintAddAction("tbl_quiet_hours_project", "FK_tbl_quiet_hours_project_tbl_schedule",
                "schedule_id", "tbl_schedule", "schedule_id",
                FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
            // Index on project_id alone.
            ActionList.Add(new IndexAddAction("IX_tbl_quiet_hours_project_project_id", "tbl_quiet_hours_project", "project_id"));

            // Create tbl_quiet_hours_group table
            cols = new ColumnDef[]
            {
                new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 4, false, null, null, false, true, "PK_tbl_quiet_hours_group"),
                new ColumnDef("schedule_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_quiet_hours_group"),
            };
            // Same layout again, keyed on group_id and schedule_id.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_quiet_hours_group", cols)));
            // Cascade ties these link rows to tbl_group.
            ActionList.Add(new FKConstraintAddAction("tbl_quiet_hours_group", "FK_tbl_quiet_hours_group_tbl_group",
                "group_id", "tbl_group", "group_id",
                FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
            ActionList.Add(new FKConstraintAddAction("tbl_quiet_hours_group", "FK_tbl_quiet_hours_group_tbl_schedule",
                "schedule_id", "tbl_schedule", "schedule_id",
                FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
            ActionList.Add(new IndexAddAction("IX_tbl_quiet_hours_group_group_id", "tbl_quiet_hours_group", "group_id"));

            // Create tbl_quiet_hours_site table
            cols = new ColumnDef[]
            {
                new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 4, false, null, null, false, true, "PK_tbl_quiet_hours_site"),
                new ColumnDef("schedule_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_quiet_hours_site"),
            };
            // Last of the four tables, keyed on site_id and schedule_id.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_quiet_hours_site", cols)));
            // Cascade ties these link rows to tbl_site.
            ActionList.Add(new FKConstraintAddAction("tbl_quiet_hours_site", "FK_tbl_quiet_hours_site_tbl_site",
                "site_id", "tbl_site", "site_id",
                FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
            ActionList.Add(new FKConstraintAddAction("tbl_quiet_hours_site", "FK_tbl_quiet_hours_site_tbl_schedule",
                "schedule_id", "tbl_schedule", "schedule_id",
                FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
            ActionList.Add(new IndexAddAction("IX_tbl_quiet_hours_site_site_id", "tbl_quiet_hours_site", "site_id"));

            // Returns whatever PerformUpdate reports for all twelve queued actions.
            return PerformUpdate();
        }
    }
}
