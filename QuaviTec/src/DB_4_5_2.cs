using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Sets the category domain list to use the category definition level rather
    /// than the category level.
    /// </summary>
    class DB_4_5_2 : KWSDBStructUpgradeBase
    {
        public DB_4_5_2()
            : base(4, 5, 2)
        { 
        }

        /// <summary>
        /// Existing tbl_kiosk_stats_det_cat rows get a null acl_id, because the column is nullable.
        /// Its foreign key uses NoAction, so an ACL that is still referenced cannot be deleted.
        /// </summary>
        public bool Run()
        {            
            // Add the acl_id column with its constraint and index in place of the category index.
            ActionList.Add(new ColumnAddAction("tbl_kiosk_stats_det_cat", 
                new ColumnDef("acl_id", COLTYPE.COLTYPE_INT, 4, true)));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_det_cat",
                "FK_tbl_kiosk_stats_det_cat_tbl_kiosk_stats_cat_acl_main", "acl_id",
                "tbl_kiosk_stats_cat_acl_main", "acl_id",
                FKConstraintAddAction.FKActions.NoAction,
                FKConstraintAddAction.FKActions.NoAction));
            // The old composite index on stats_cat_id is dropped, and acl_id gets its own index in
            // its place.
            ActionList.Add(new IndexDropAction("tbl_kiosk_stats_det_cat",
                "IX_tbl_kiosk_stats_det_cat_kiosk_stats_det_id_stats_cat_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_det_cat_acl_id",
                "tbl_kiosk_stats_det_cat", "acl_id"));

            // Drop the foreign key constraint and index on the acl_id column.
            ActionList.Add(new FKConstraintDropAction("tbl_kiosk_stats_cat_acl_site",
                "FK_tbl_kiosk_stats_cat_acl_site_tbl_kiosk_stats_cat_acl_main"));
            ActionList.Add(new IndexDropAction("tbl_kiosk_stats_cat_acl_site",
                "IX_tbl_kiosk_stats_cat_acl_site_acl_id"));

            // The key is re-added with cascade, so deleting or renumbering an ACL also removes or
            // updates its site links.
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_cat_acl_site",
                "FK_tbl_kiosk_stats_cat_acl_site_tbl_kiosk_stats_cat_acl_main",
                "acl_id", "tbl_kiosk_stats_cat_acl_main", 
                "acl_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_cat_acl_site_acl_id",
                "tbl_kiosk_stats_cat_acl_site", true, true, "acl_id"));

            return PerformUpdate();
        }

    }
}
