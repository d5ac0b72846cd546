using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrades database schema from 4.7.2 to 4.7.3.
    /// </summary>
    class DB_4_7_3 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Sets DB upgrade from version to version.
        /// </summary>
        public DB_4_7_3()
            : base(4, 7, 3)
        {
        }

        /// <summary>
        /// Runs DB upgrade.
        /// </summary>
        /// <returns>True if successful; otherwise false.</returns>
        public bool Run()
        {
            // Add default_release_active to tbl_site
            ActionList.Add(new ColumnAddAction("tbl_site",
                new ColumnDef("default_release_active", COLTYPE.COLTYPE_BIT, 1, false, "0", "DF_tbl_site_default_release_active")));

            // Add default_release to tbl_site
            ActionList.Add(new ColumnAddAction("tbl_site",
                new ColumnDef("default_release", COLTYPE.COLTYPE_INT, 4, true)));

            // Add FK to tbl_site
            ActionList.Add(new FKConstraintAddAction("tbl_site", "FK_tbl_site_tbl_release", "default_release",
                    "tbl_release", "ID", FKConstraintAddAction.FKActions.NoAction, FKConstraintAddAction.FKActions.NoAction));

            // Add default_release_active to tbl_project
            ActionList.Add(new ColumnAddAction("tbl_project",
                new ColumnDef("default_release_active", COLTYPE.COLTYPE_BIT, 1, false, "0", "DF_tbl_project_default_release_active")));

            // Add default_release to tbl_project
            ActionList.Add(new ColumnAddAction("tbl_project",
                new ColumnDef("default_release", COLTYPE.COLTYPE_INT, 4, true)));

            // Add FK to tbl_project
            ActionList.Add(new FKConstraintAddAction("tbl_project", "FK_tbl_project_tbl_release", "default_release",
                    "tbl_release", "ID", FKConstraintAddAction.FKActions.NoAction, FKConstraintAddAction.FKActions.NoAction));

            // default_release is added before its foreign key because the constraint needs the
            // column to exist. It is nullable, so null means no default release is set. NO_ACTION
            // blocks deleting a release that a site or project still points to.
            // default_release_active is NOT NULL, so it needs the "0" default to fill the rows
            // that already exist.
            return PerformUpdate();
        }
    }
}
