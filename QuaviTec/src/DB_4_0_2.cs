/*
 * Queues the 4.0.2 changes. tbl_conf is rebuilt so that parameter can become its primary key,
 * tbl_site.site_server_url is changed, three dbclean settings are seeded, and cleanup-day and SSL
 * columns are added to the site and project tables. Duplicate parameter rows are first collapsed
 * into TempConf, tbl_conf is emptied and refilled from it, and only then are the column change and
 * key applied. Every action goes into the inherited ActionList in this order, and PerformUpdate
 * runs them.
 */
using System.Windows.Forms;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrade step whose base is constructed with 4, 0, 2; Run holds all the work.
    /// </summary>
    class DB_4_0_2 : KWSDBStructUpgradeBase
    {
        public DB_4_0_2()
            :
            base( 4, 0, 2 )
        {
        }

        /// <summary>
        /// Order matters here. The deduplicating copy must be queued before tbl_conf is cleared,
        /// and the primary key can be added only once each parameter appears at most once and the
        /// column is non-null.
        /// </summary>
        public bool Run()
        {
            // Create a temporary table to contain the information that we will lose in the 
            // tbl_conf table when we delete the description column.  This table will be used to
            // populate the tbl_conf table once the columns have been removed and the primary key 
            // has been added.
            ActionList.Add( new TableCreateAction( new TableDef( "TempConf",
                                                                 new ColumnDef[]
	                                                                 {
		                                                                 // Columns for table
                                                                         new ColumnDef("p", COLTYPE.COLTYPE_ASTRING, 100, false),
                                                                         new ColumnDef("d", COLTYPE.COLTYPE_ASTRING, 4000, true)
	                                                                 }
                                                     ), true)); // Create as a temporary table for a MSSQL only

            // On MSSQL the temporary table is addressed with the "#" prefix.
            ActionList.Add( new RowDataInsertAction( Utils.IsMSSQL() ? "#TempConf" : "TempConf",
                            new string[] { "p", "d" },
                            "select distinct parameter as myparam, (Select max(description) from tbl_conf i where o.parameter = i.parameter) as mydesc from tbl_conf o" ) );

            // The existing rows are removed so that the deduplicated copy can be written back; at
            // this point TempConf holds the only copy of the descriptions.
            ActionList.Add( new RowDataDeleteAction( "tbl_conf", "" ) );

            // Refill from the collapsed copy. For rows (timeout,'a') and (timeout,'b'), the select
            // kept one row (timeout,'b') because max picks the larger description, so tbl_conf now
            // has a single timeout row.
            ActionList.Add( new RowDataInsertAction( "tbl_conf",
                                                    new string[] { "parameter", "description" },
                                                    "SELECT p,d FROM " +( Utils.IsMSSQL () ? "#"  : "" ) +"TempConf" ));

            // Dropped under the same prefixed name that the copy used, since on MSSQL the
            // temporary table is addressed as #TempConf.
            ActionList.Add( new TableDropAction( ( Utils.IsMSSQL() ? "#" : "" ) + "TempConf" ) );

            // parameter becomes a non-null 100-character string, the same size as TempConf.p,
            // before PK_tbl_conf is placed on it.
            ActionList.Add( new ColumnModAction( "tbl_conf", new ColumnDef( "parameter", COLTYPE.COLTYPE_ASTRING, 100, false ) ) );

            // From here on, a second row with an existing parameter value is rejected by the
            // database.
            ActionList.Add( new PKConstraintAddAction( "tbl_conf", "PK_tbl_conf", "parameter", false ) );

            // site_server_url is redefined as a nullable text column of length 500.
            ActionList.Add( new ColumnModAction( "tbl_site", new ColumnDef( "site_server_url", COLTYPE.COLTYPE_ASTRING, 500, true ) ) );


            // The three dbclean settings are seeded with '0' after the key exists, so a repeat of
            // any of these names would fail against PK_tbl_conf. Both values keep their quotes
            // because they are passed as SQL literals.
            ActionList.Add( new RowDataInsertAction( "tbl_conf",
                                                     new string[] { "parameter", "description" }, 
                                                     new string[] { "'dbclean_rm_days'", "'0'" } ) );

            ActionList.Add( new RowDataInsertAction( "tbl_conf",
                                                     new string[] { "parameter", "description" },
                                                     new string[] { "'dbclean_cu_days'", "'0'" } ) );

            ActionList.Add( new RowDataInsertAction( "tbl_conf",
                                                     new string[] { "parameter", "description" },
                                                     new string[] { "'dbclean_stats_days'", "'0'" } ) );

            // The per-site day counts are nullable integers with no default, so sites that already
            // exist get null rather than 0.
            ActionList.Add( new ColumnAddAction( "tbl_site",
                                                 new ColumnDef( "dbclean_rm_days",
                                                                COLTYPE.COLTYPE_INT,
                                                                0,
                                                                true ) ) );

            ActionList.Add( new ColumnAddAction( "tbl_site",
                                                 new ColumnDef( "dbclean_cu_days",
                                                                COLTYPE.COLTYPE_INT,
                                                                0,
                                                                true ) ) );

            ActionList.Add( new ColumnAddAction( "tbl_site",
                                                 new ColumnDef( "dbclean_stats_days",
                                                                COLTYPE.COLTYPE_INT,
                                                                0,
                                                                true ) ) );

            // This non-null bit column is given the default "0" through a named constraint, which
            // lets it be added to a table that already has rows. Existing sites read 0, and the
            // project column below works the same way.
            ActionList.Add( new ColumnAddAction( "tbl_site",
                                                 new ColumnDef( "file_server_host_use_ssl",
                                                                COLTYPE.COLTYPE_BIT,
                                                                0,
                                                                false,
                                                                "0",
                                                                "DF_tbl_site_file_server_host_use_ssl" ) ) );

            ActionList.Add( new ColumnAddAction( "tbl_project",
                                                 new ColumnDef( "file_server_host_use_ssl",
                                                                COLTYPE.COLTYPE_BIT,
                                                                0,
                                                                false,
                                                                "0",
                                                                "DF_tbl_project_file_server_host_use_ssl" ) ) );

            // Returns PerformUpdate's result for the whole queued list.
            return PerformUpdate();
        }
    }

}
