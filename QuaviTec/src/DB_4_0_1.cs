/*
 * Builds the list of schema changes for the 4.0.1 upgrade and runs them. Run queues actions into
 * the inherited ActionList in a fixed order, then hands the whole list to PerformUpdate and
 * returns its result. The group, project, server and site custom-info tables are each created and
 * then given a foreign key to tbl_custom_info_names and their indexes. A unique constraint on site
 * names and one name-type row are queued last.
 */
using System.Windows.Forms;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrade step whose base is constructed with 4, 0, 1; all of its work is done in Run.
    /// </summary>
    class DB_4_0_1 : KWSDBStructUpgradeBase
    {
        public DB_4_0_1() :
            base( 4, 0, 1 )
        {
           
        }

        /// <summary>
        /// Adds the 4.0.1 upgrade actions to the action list and performs the update.
        /// </summary>
        public bool Run()
        {

            // Each custom-info table follows one shape: an integer primary key, with the true flag
            // and the constraint name passed to PriKeyIntColDef, an owner id, a non-null
            // item_name_id and a nullable item_data text column. item_data is passed -1 as its
            // length, where the integer columns pass 0.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_group_custom_info",
                                                    new ColumnDef[]
				                                        {
				                                          // Columns for table
				                                          new PriKeyIntColDef( "group_info_id", true, "PK_tbl_group_custom_info" ),
				                                          new ColumnDef( "group_id", COLTYPE.COLTYPE_INT, 0, false),
				                                          new ColumnDef( "item_name_id", COLTYPE.COLTYPE_INT, 0, false),
                                                          new ColumnDef( "item_data", COLTYPE.COLTYPE_ASTRING,  -1, true)
				                                        }
													)
							   ));

            // The foreign key is queued after the table it belongs to, so the table exists by the
            // time the key is added. tbl_custom_info_names is not created in this upgrade, so it
            // must already be in the database for this step to succeed.
            ActionList.Add( new FKConstraintAddAction( "tbl_group_custom_info",
                                       "FK_tbl_group_custom_info_tbl_custom_info_names",
                                       "item_name_id",
                                       "tbl_custom_info_names",
                                       "custom_info_name_id",
                                       false,
                                       false));

            // group_id and item_name_id each get their own single-column index, so a lookup by
            // either column alone has an index to use.
            ActionList.Add( new IndexAddAction( "IX_tbl_group_custom_info_group_id",
                                                "tbl_group_custom_info",
                                                "group_id"
                                                ));

            ActionList.Add( new IndexAddAction( "IX_tbl_group_custom_info_item_name_id",
                                                "tbl_group_custom_info",
                                                "item_name_id"
                                                                                          ) );
            
            
            
            // Same four-column layout as the group table, with project_id taking the place of
            // group_id.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_project_custom_info",
                                                    new ColumnDef[]
				                                        {
				                                          // Columns for table
				                                          new PriKeyIntColDef( "project_info_id", true, "PK_tbl_project_custom_info" ),
				                                          new ColumnDef( "project_id", COLTYPE.COLTYPE_INT, 0, false),
				                                          new ColumnDef( "item_name_id", COLTYPE.COLTYPE_INT, 0, false),
                                                          new ColumnDef( "item_data", COLTYPE.COLTYPE_ASTRING,  -1, true)
				                                        }
													)
							   ));

            // Same key as for the group table, pointing project rows at tbl_custom_info_names with
            // both trailing flags false.
            ActionList.Add( new FKConstraintAddAction( "tbl_project_custom_info",
                                       "FK_tbl_project_custom_info_tbl_custom_info_names",
                                       "item_name_id",
                                       "tbl_custom_info_names",
                                       "custom_info_name_id",
                                       false,
                                       false));

            // The project table is indexed the same way as the group table, once on its owner id
            // and once on item_name_id.
            ActionList.Add( new IndexAddAction( "IX_tbl_project_custom_info_project_id",
                                                "tbl_project_custom_info",
                                                "project_id"
                                                ) );

            ActionList.Add( new IndexAddAction( "IX_tbl_project_custom_info_item_name_id",
                                                "tbl_project_custom_info",
                                                "item_name_id"
                                                                                          ) );



            // The server table has only three columns and no owner id, so its rows are tied to
            // nothing but an item name, and it gets a single index.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_server_custom_info",
                                                    new ColumnDef[]
				                                        {
				                                          // Columns for table
				                                          new PriKeyIntColDef( "server_info_id", true, "PK_tbl_server_custom_info" ),
				                                          new ColumnDef( "item_name_id", COLTYPE.COLTYPE_INT, 0, false),
                                                          new ColumnDef( "item_data", COLTYPE.COLTYPE_ASTRING,  -1, true)
				                                        }
													)
							   ));

            // Both trailing flags are false here, as for the group and project keys.
            ActionList.Add( new FKConstraintAddAction( "tbl_server_custom_info",
                                       "FK_tbl_server_custom_info_tbl_custom_info_names",
                                       "item_name_id",
                                       "tbl_custom_info_names",
                                       "custom_info_name_id",
                                       false,
                                       false ) );

            ActionList.Add( new IndexAddAction( "IX_tbl_server_custom_info_item_name_id",
                                                "tbl_server_custom_info",
                                                "item_name_id"
                                                                                          ) );

            // Site rows are tied to their owner through site_id, in the same layout as the group
            // and project tables.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_site_custom_info",
                                                    new ColumnDef[]
				                                        {
				                                          // Columns for table
				                                          new PriKeyIntColDef( "site_info_id", true, "PK_tbl_site_custom_info" ),
				                                          new ColumnDef( "site_id", COLTYPE.COLTYPE_INT, 0, false),
				                                          new ColumnDef( "item_name_id", COLTYPE.COLTYPE_INT, 0, false),
                                                          new ColumnDef( "item_data", COLTYPE.COLTYPE_ASTRING,  -1, true)
				                                        }
													)
							   ));

            // The two trailing flags are true for this key, whereas the group, project and server
            // keys pass false, false. Whatever behaviour they switch on applies to the site table
            // alone.
            ActionList.Add( new FKConstraintAddAction( "tbl_site_custom_info",
                                       "FK_tbl_site_custom_info_tbl_custom_info_names",
                                       "item_name_id",
                                       "tbl_custom_info_names",
                                       "custom_info_name_id",
                                       true,
                                       true ) );

            

            ActionList.Add( new IndexAddAction( "IX_tbl_site_custom_info_item_name_id",
                                                "tbl_site_custom_info",
                                                "item_name_id"
                                                                                          ) );

            // The constraint is named IX_tbl_site and covers site_name only. If tbl_site already
            // holds two rows with the same site_name, the database rejects the constraint and this
            // action fails.
            ActionList.Add( new UniqueConstraintAddAction( "tbl_site",
                                     "IX_tbl_site",                          
                                     "site_name" ));

            // Needed in this upgrade since the SQLServer engine doesn't auto commit.
            ActionList.Add( new RowDataInsertAction(
                "tbl_custom_info_name_type",
                new string[] { "custom_info_name_type_id", "custom_info_name" },
                new string[] { "6", "'Server'" } ) );

            // The queued actions go to PerformUpdate, including the row insert above, whose values
            // are written as SQL literals ('Server' quoted, 6 bare). Its bool is passed back
            // unchanged.
            return PerformUpdate();
        }
    }

}
