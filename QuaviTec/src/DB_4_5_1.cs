using CreateDB;
using System;

namespace QuaviTec
{
    /// <summary>
    /// Makes updates to the domain table to allow an operator to create a list
    /// of domains (kiosk, site or group) that are allowed for statistics or are
    /// denied for a statistic category.
    /// </summary>
    class DB_4_5_1 : KWSDBStructUpgradeBase
    {
        public DB_4_5_1()
            : base(4, 5, 1)
        { 
        }

        /// <summary>
        /// All tables are created before any foreign key is added, because several keys point at
        /// tables created later in this list, such as acl_dom to acl_main. Deleting a statistics
        /// category cascades to acl_main, then to acl_dom and site links, then to acl_pg.
        /// </summary>
        public bool Run()
        {
            // Create the table tbl_kiosk_stats_cat_acl_dom
            ActionList.Add(new TableCreateAction(
                new TableDef("tbl_kiosk_stats_cat_acl_dom", new ColumnDef[] {
                    new PriKeyIntColDef("acl_dom_id", true, "PK_tbl_kiosk_stats_cat_acl_dom"),
                    new ColumnDef("acl_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("dom_name", COLTYPE.COLTYPE_STRING, 2083, false),
                    new ColumnDef("dom_type", COLTYPE.COLTYPE_BIT, 1, false, "1", "DF_tbl_kiosk_stats_cat_acl_dom_dom_type"),
                    new ColumnDef("sort", COLTYPE.COLTYPE_INT, 4, false, "0", "DF_tbl_kiosk_stats_cat_acl_dom_sort") })));
            
            // Create the table tbl_kiosk_stats_cat_acl_main            
            ActionList.Add(new TableCreateAction(
                new TableDef("tbl_kiosk_stats_cat_acl_main", new ColumnDef[] {
                    new PriKeyIntColDef("acl_id", true, "PK_tbl_kiosk_stats_cat_acl_main"),
                    new ColumnDef("stats_cat_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("acl_type", COLTYPE.COLTYPE_BIT, 1, false, "0", "DF_tbl_kiosk_stats_cat_acl_main_acl_type"),
                    new ColumnDef("acl_update_guid", COLTYPE.COLTYPE_GUID, 16, true),
                    new ColumnDef("process_acl_guid", COLTYPE.COLTYPE_GUID, 16, true) })));
            
            // Create the table tbl_kiosk_stats_cat_acl_pg            
            ActionList.Add(new TableCreateAction(
                new TableDef("tbl_kiosk_stats_cat_acl_pg", new ColumnDef[] {
                    new PriKeyIntColDef("acl_page_id", true, "PK_tbl_kiosk_stats_cat_acl_pg"),
                    new ColumnDef("acl_dom_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("page_name", COLTYPE.COLTYPE_STRING, 2083, false),
                    new ColumnDef("sort", COLTYPE.COLTYPE_INT, 4, false, "0", "DF_tbl_kiosk_stats_cat_acl_pg_sort") })));
            
            // Create the table tbl_kiosk_stats_cat_acl_site
            ActionList.Add(new TableCreateAction(
                new TableDef("tbl_kiosk_stats_cat_acl_site", new ColumnDef[] {
                    new PriKeyIntColDef("site_id", false, "PK_tbl_kiosk_stats_cat_acl_site"),
                    new PriKeyIntColDef("acl_id", false, "PK_tbl_kiosk_stats_cat_acl_site"),
                    new ColumnDef("rule_desc", COLTYPE.COLTYPE_STRING, 255, true) })));
                        
            // Add a foreign key constraint on acl_id of the table tbl_kiosk_stats_cat_acl_dom
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_cat_acl_dom",
                "FK_tbl_kiosk_stats_cat_acl_dom_tbl_kiosk_stats_cat_acl_main", 
                "acl_id", "tbl_kiosk_stats_cat_acl_main",
                "acl_id", FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade));

            // Add indexes on acl_id and sort on tbl_kiosk_stats_cat_acl_dom
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_cat_acl_dom_acl_id",
                "tbl_kiosk_stats_cat_acl_dom", "acl_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_cat_acl_dom_sort",
                "tbl_kiosk_stats_cat_acl_dom", "sort"));

            // Add the foreign key constraint on the stats_cat_id of the table tbl_kiosk_stats_cat_acl_main
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_cat_acl_main",
                "FK_tbl_kiosk_stats_cat_acl_main_tbl_kiosk_stats_category",
                "stats_cat_id", "tbl_kiosk_stats_category",
                "stats_cat_id", FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade));

            // Add indexes on stats_cat_id, acl_update_guid and process_acl_guid of the 
            // table tbl_kiosk_stats_cat_acl_main
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_cat_acl_main_stats_cat_id",
                "tbl_kiosk_stats_cat_acl_main", "stats_cat_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_cat_acl_main_guids",
                "tbl_kiosk_stats_cat_acl_main", new string[] { "acl_update_guid", "process_acl_guid" }));
            
            // Add a foreign key constraint on the acl_dom_id of the table tbl_kiosk_stats_cat_acl_pg
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_cat_acl_pg", 
                "FK_tbl_kiosk_stats_cat_acl_pg_tbl_kiosk_stats_cat_acl_dom",
                "acl_dom_id", "tbl_kiosk_stats_cat_acl_dom", 
                "acl_dom_id", FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade));

            // Add indexes on acl_dom_id and sort on the table tbl_kiosk_stats_cat_acl_pg
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_cat_acl_pg_acl_dom_id", 
                "tbl_kiosk_stats_cat_acl_pg", "acl_dom_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_cat_acl_pg_sort",
                "tbl_kiosk_stats_cat_acl_pg", "sort"));

            // Add foreign key constraints on the site_id and acl_id of the table tbl_kiosk_stats_cat_acl_site
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_cat_acl_site",
                "FK_tbl_kiosk_stats_cat_acl_site_tbl_site",
                "site_id", "tbl_site", "site_id",
                FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_cat_acl_site",
                "FK_tbl_kiosk_stats_cat_acl_site_tbl_kiosk_stats_cat_acl_main",
                "acl_id", "tbl_kiosk_stats_cat_acl_main",
                "acl_id", FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade));
            
            // Add indexes on site_id and acl_id of the table tbl_kiosk_stats_cat_acl_site
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_cat_acl_site_site_id",
                "tbl_kiosk_stats_cat_acl_site", "site_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_cat_acl_site_acl_id",
                "tbl_kiosk_stats_cat_acl_site", "acl_id"));

            //Security permissions
            ActionList.Add(new AddPermRowInsertAction("{95A88F6A-E17C-44c2-B069-CDDBCE00F7D8}",
                "Manage Stats Categories", "Allows a user to manage statistics category rules for the site.",
                AddPermRowInsertAction.PermRowTypes.Site));


            // This links an existing permission GUID to the new one, so both GUIDs must already
            // exist when this row is inserted.
            ActionList.Add(new AddPermLinkRowInsertAction(
                "{7F90883B-E914-4316-BF8D-E6AEC0F4676D}",
                "{95A88F6A-E17C-44c2-B069-CDDBCE00F7D8}"));



            return PerformUpdate();
        }
    }
}
