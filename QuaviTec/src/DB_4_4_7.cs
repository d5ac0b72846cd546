/*
 * Brings the database schema to 4.4.7 by queuing CreateDB actions on the inherited ActionList and
 * passing them to PerformUpdate, whose bool result Run returns. It adds a release category table
 * seeded with one row and links every release to that row through a new column that has a default,
 * an index and a foreign key. It also widens Rev_No to 30 characters and recreates five release
 * views (plain, group, kiosk, project and site) so each exposes rel_cat_id, the category name as
 * rel_cat_name and its display flag as rel_cat_display. Finally it adds an indexed hidden bit to
 * three group link tables. Actions are queued in dependency order, so each table or column exists
 * before anything that refers to it.
 */
using System;

namespace QuaviTec
{
    class DB_4_4_7 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Passes 4, 4, 7 to the base constructor, which records the version this step stands for.
        /// </summary>
        public DB_4_4_7()
            : base(4, 4, 7) { }

        /// <summary>
        /// Run only queues actions; nothing reaches the database until PerformUpdate at the end.
        /// </summary>
        public bool Run()
        {
            // The GUID column carries the constraint name PK_tbl_release_category. The display bit
            // is declared with default "0" under DF_tbl_release_category_display, so rows inserted
            // without a value come out as 0.
            ActionList.Add(new CreateDB.TableCreateAction(new CreateDB.TableDef("tbl_release_category"
                , new CreateDB.ColumnDef[]
                {
                    new CreateDB.ColumnDef("rel_cat_id", CreateDB.COLTYPE.COLTYPE_GUID, 0, false, 
                        String.Empty, String.Empty, false, true, "PK_tbl_release_category")
                    , new CreateDB.ColumnDef("name", CreateDB.COLTYPE.COLTYPE_STRING, 50, false)
                    , new CreateDB.ColumnDef("display", CreateDB.COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_release_category_display")
                })));
            // Indexes the display flag, which the views expose as rel_cat_display.
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_release_category_display", "tbl_release_category", "display"));
            // Seeds the single category row. Its quoted GUID literal must match the default and
            // update values used for tbl_release below, or the foreign key added later would find
            // no parent row.
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_release_category"
                    , new string[] { "rel_cat_id", "name", "display" }
                    , new string[] { "'5C00C318-5EB2-4EDF-B103-C2963BA130AE'", "'Normal'", "1" })
                );

            // Add a new column to tbl_release 
            ActionList.Add(new CreateDB.ColumnAddAction("tbl_release", new CreateDB.ColumnDef("rel_cat_id", CreateDB.COLTYPE.COLTYPE_GUID, 0, false, 
                "'5C00C318-5EB2-4EDF-B103-C2963BA130AE'", "DF_tbl_release_rel_cat_id")));
            // No condition is passed, so every existing release gets the seeded category. This
            // runs before the foreign key is added, so all rows already point to a valid parent
            // when the constraint is created.
            ActionList.Add(new CreateDB.RowDataUpdate("tbl_release", "rel_cat_id", "'5C00C318-5EB2-4EDF-B103-C2963BA130AE'"));
            // Indexes the new column; every view queued below joins tbl_release to
            // tbl_release_category on it.
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_release_cat_rel_id", "tbl_release", "rel_cat_id"));
            // Queued after the column, its data update and its index, so the constraint is created
            // on a column that is already filled. The two FKActions values set how changes to a
            // category row reach dependent releases (Cascade first, NoAction second).
            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_release", "FK_tbl_release_tbl_release_category"
                , "rel_cat_id", "tbl_release_category", "rel_cat_id", CreateDB.FKConstraintAddAction.FKActions.Cascade, CreateDB.FKConstraintAddAction.FKActions.NoAction));

            // Expand the Rev_No column from 20 to 30 characters
            ActionList.Add(new CreateDB.ColumnModAction("tbl_release", new CreateDB.ColumnDef("Rev_No", CreateDB.COLTYPE.COLTYPE_STRING, 30, true)));

            // Update the views that need to be updated
            // vw_release
            ActionList.Add(new CreateDB.ViewCreateAction(
                "CREATE VIEW vw_release" + Environment.NewLine + //1
                    "AS" + Environment.NewLine + //2
                    "SELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id," + Environment.NewLine + //3 
                    "                       tbl_release.download_count, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, " + Environment.NewLine + //4
                    "                      tbl_release_category.display AS rel_cat_display" + Environment.NewLine + //5
                    "FROM         tbl_release INNER JOIN" + Environment.NewLine + //6
                    "                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id" + Environment.NewLine //7
                    ));

            // vw_release_group
            ActionList.Add(new CreateDB.ViewCreateAction(
                "CREATE VIEW vw_release_group" + Environment.NewLine + //1
                    "AS" + Environment.NewLine + //2
                    "SELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id," + Environment.NewLine + //3 
                    "                       tbl_release.download_count, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, " + Environment.NewLine + //4
                    "                      tbl_release_category.display AS rel_cat_display, tbl_group_release.group_id" + Environment.NewLine + //5
                    "FROM         tbl_release INNER JOIN" + Environment.NewLine + //6
                    "                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id INNER JOIN" + Environment.NewLine + //7
                    "                      tbl_group_release ON tbl_release.ID = tbl_group_release.release_id" + Environment.NewLine //8
                    ));

            // vw_release_kiosk
            ActionList.Add(new CreateDB.ViewCreateAction(
                "CREATE VIEW vw_release_kiosk" + Environment.NewLine + //1
                    "AS" + Environment.NewLine + //2
                    "SELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id," + Environment.NewLine + //3 
                    "                       tbl_release.download_count, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, " + Environment.NewLine + //4
                    "                      tbl_release_category.display AS rel_cat_display, tbl_kiosk_release.kiosk_id" + Environment.NewLine + //5
                    "FROM         tbl_release INNER JOIN" + Environment.NewLine + //6
                    "                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id INNER JOIN" + Environment.NewLine + //7
                    "                      tbl_kiosk_release ON tbl_release.ID = tbl_kiosk_release.release_id" + Environment.NewLine //8
                    ));

            // vw_release_project
            ActionList.Add(new CreateDB.ViewCreateAction(
                "CREATE VIEW vw_release_project" + Environment.NewLine + //1
                    "AS" + Environment.NewLine + //2
                    "SELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id," + Environment.NewLine + //3 
                    "                       tbl_release.download_count, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, " + Environment.NewLine + //4
                    "                      tbl_release_category.display AS rel_cat_display, tbl_project_release.project_id" + Environment.NewLine + //5
                    "FROM         tbl_release INNER JOIN" + Environment.NewLine + //6
                    "                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id INNER JOIN" + Environment.NewLine + //7
                    "                      tbl_project_release ON tbl_release.ID = tbl_project_release.release_id" + Environment.NewLine //8
                    ));

            // vw_release_site
            ActionList.Add(new CreateDB.ViewCreateAction(
                "CREATE VIEW vw_release_site" + Environment.NewLine + //1
                    "AS" + Environment.NewLine + //2
                    "SELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id," + Environment.NewLine + //3 
                    "                       tbl_release.download_count, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, " + Environment.NewLine + //4
                    "                      tbl_release_category.display AS rel_cat_display, tbl_site.site_id" + Environment.NewLine + //5
                    "FROM         tbl_release INNER JOIN" + Environment.NewLine + //6
                    "                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id INNER JOIN" + Environment.NewLine + //7
                    "                      tbl_group_release ON tbl_release.ID = tbl_group_release.release_id INNER JOIN" + Environment.NewLine + //8
                    "                      tbl_site ON tbl_group_release.group_id = tbl_site.group_id" + Environment.NewLine //9
                    ));

            // Add 'hidden' columns to the tables where applicable
            ActionList.Add(new CreateDB.ColumnAddAction("tbl_group_group", new CreateDB.ColumnDef("hidden", CreateDB.COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_group_group_hidden")));
            // Writes 0 to the new hidden flag on every existing row before the index is built on
            // it.
            ActionList.Add(new CreateDB.RowDataUpdate("tbl_group_group", "hidden", "0"));
            // Indexes the hidden flag for tbl_group_group.
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_group_group_hidden", "tbl_group_group", "hidden"));

            // tbl_group_project follows the same three steps as tbl_group_group: a non-null bit
            // with default 0 under its own DF_ name, then an update to 0, then an index.
            ActionList.Add(new CreateDB.ColumnAddAction("tbl_group_project", new CreateDB.ColumnDef("hidden", CreateDB.COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_group_project_hidden")));
            ActionList.Add(new CreateDB.RowDataUpdate("tbl_group_project", "hidden", "0"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_group_project_hidden", "tbl_group_project", "hidden"));

            ActionList.Add(new CreateDB.ColumnAddAction("tbl_group_kiosk", new CreateDB.ColumnDef("hidden", CreateDB.COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_group_kiosk_hidden")));
            // Same update and index steps for tbl_group_kiosk, which finishes the three hidden
            // columns.
            ActionList.Add(new CreateDB.RowDataUpdate("tbl_group_kiosk", "hidden", "0"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_group_kiosk_hidden", "tbl_group_kiosk", "hidden"));

            // Executes the queued list in order; the views depend on tbl_release_category and
            // tbl_release.rel_cat_id, which earlier actions create.
            return PerformUpdate();
        }
    }
}
