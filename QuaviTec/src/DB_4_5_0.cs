/*
 * Brings the schema to 4.5.0 by moving the free-text screen_category of tbl_kiosk_stats_det into a
 * lookup table and a link table. Each distinct non-null category name becomes a row of
 * tbl_kiosk_stats_category. Each detail row with a category gets a link row that pairs its id with
 * the matching category id. Only after both inserts have read screen_category is that column
 * dropped and IX_tbl_kiosk_stats_det rebuilt on four remaining columns.
 */
namespace QuaviTec
{
    class DB_4_5_0 : KWSDBStructUpgradeBase
    {
        public DB_4_5_0()
            : base(4, 5, 0) { }

        public bool Run()
        {
            // Create new stats tables
            // tbl_kiosk_stats_category
            ActionList.Add(new CreateDB.TableCreateAction(new CreateDB.TableDef("tbl_kiosk_stats_category", 
                new CreateDB.ColumnDef[] 
                { 
                    new CreateDB.PriKeyIntColDef("stats_cat_id", true, "PK_tbl_kiosk_stats_category")
                    , new CreateDB.ColumnDef("stats_cat_name", CreateDB.COLTYPE.COLTYPE_STRING, 50, false)
                })));
            // Indexes stats_cat_name, which the link insert below matches once for every detail
            // row.
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_kiosk_stats_category_stats_cat_name"
                , "tbl_kiosk_stats_category", true, true, "stats_cat_name"));

            // SELECT DISTINCT gives one row per name, so detail rows with 'Home', 'Home', 'Menu'
            // and NULL yield two categories. Only the name is supplied, so stats_cat_id must come
            // from the key column's own definition.
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_kiosk_stats_category", new string[] { "stats_cat_name" }
                , "(SELECT DISTINCT screen_category FROM tbl_kiosk_stats_det WHERE tbl_kiosk_stats_det.screen_category IS NOT NULL)")
                );

            // tbl_kiosk_stats_det_cat
            ActionList.Add(new CreateDB.TableCreateAction(new CreateDB.TableDef("tbl_kiosk_stats_det_cat",
                new CreateDB.ColumnDef[] 
                { 
                    new CreateDB.PriKeyBigIntColDef("stats_det_cat_id", true, "PK_tbl_kiosk_stats_det_cat_stats_det_cat_id")
                    , new CreateDB.ColumnDef("kiosk_stats_det_id", CreateDB.COLTYPE.COLTYPE_INT, 4, false)
                    , new CreateDB.ColumnDef("stats_cat_id", CreateDB.COLTYPE.COLTYPE_INT, 4, false)
                })));
            // Indexes each foreign-key column separately, and then the pair together.
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_kiosk_stats_det_cat_kiosk_stats_det_id"
                , "tbl_kiosk_stats_det_cat", false, "kiosk_stats_det_id"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_kiosk_stats_det_cat_stats_cat_id"
                , "tbl_kiosk_stats_det_cat", false, "stats_cat_id"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_kiosk_stats_det_cat_kiosk_stats_det_id_stats_cat_id"
                , "tbl_kiosk_stats_det_cat", true, true, new string[] {"kiosk_stats_det_id", "stats_cat_id"}));

            // Add FK constraint between tbl_kiosk_stats_det_cat/tbl_kiosk_stats_det & tbl_kiosk_stats_det_cat/tbl_kiosk_stats_category
            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_kiosk_stats_det_cat"
                , "FK_tbl_kiosk_stats_det_cat_tbl_kiosk_stats_det"
                , "kiosk_stats_det_id", "tbl_kiosk_stats_det", "kiosk_stats_det_id", true, true
                ));
            // Both foreign keys exist before the link rows are inserted, so each inserted pair is
            // checked against existing detail and category rows.
            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_kiosk_stats_det_cat"
                , "FK_tbl_kiosk_stats_det_cat_tbl_kiosk_stats_category"
                , "stats_cat_id", "tbl_kiosk_stats_category", "stats_cat_id", true, true
                ));

            // Fill in the tbl_kiosk_stats_det_cat data from tbl_kiosk_stats_det
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_kiosk_stats_det_cat", new string[] { "kiosk_stats_det_id", "stats_cat_id" }, @"
SELECT tksd.kiosk_stats_det_id AS kiosk_stats_det_id
	, (SELECT tksc.stats_cat_id FROM tbl_kiosk_stats_category tksc WHERE tksc.stats_cat_name = tksd.screen_category) AS stats_cat_id 
FROM tbl_kiosk_stats_det tksd WHERE tksd.screen_category IS NOT NULL"));

            // Now get rid of the screen_category column in tbl_kiosk_stats_det and any references 
            // to it (views, indexes, etc).
            if (CreateDB.Utils.IsMSSQL())
            {
                // On SQL Server, the old IX_tbl_kiosk_stats_det and the screen_category index are
                // dropped here before the column itself.
                ActionList.Add(new CreateDB.IndexDropAction("tbl_kiosk_stats_det", "IX_tbl_kiosk_stats_det"));
                ActionList.Add(new CreateDB.IndexDropAction("tbl_kiosk_stats_det", "tbl_kiosk_stats_det_screen_category_idx"));
            }

            ActionList.Add(new CreateDB.ColumnDropAction("tbl_kiosk_stats_det", "screen_category"));

            // This reuses the old index name, so it has to follow the drop above on SQL Server;
            // other engines queue no drop for it.
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_kiosk_stats_det", "tbl_kiosk_stats_det", new string[] { "kiosk_id", "screen_timestamp", "screen_title", "session_guid" }));

            return PerformUpdate();
        }
    }
}
