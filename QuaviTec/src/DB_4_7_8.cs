/*
 * Extends the kiosk schema for MTBF tracking. It adds uptime and runtime columns to existing
 * tables, creates a name table, a current-value table and a history table, links them with foreign
 * keys, and installs a site-delete trigger for the active database engine. Each change is appended
 * to the inherited ActionList in the order written, and Run ends by calling PerformUpdate.
 */
namespace QuaviTec
{
    class DB_4_7_8 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Passes 4, 7 and 8 to the base constructor; the class keeps no state of its own.
        /// </summary>
        public DB_4_7_8()
            : base(4, 7, 8)
        {
        }

        public bool Run()
        {
            // The new column is NOT NULL, so it carries default "0" under the constraint
            // DF_tbl_kiosk_last_hb_uptime, and rows already in tbl_kiosk receive that value when
            // the column is added.
            ActionList.Add(new CreateDB.ColumnAddAction("tbl_kiosk",
                                                        new CreateDB.ColumnDef("last_hb_uptime", CreateDB.COLTYPE.COLTYPE_BIGINT, 8,
                                                                               false, "0",
                                                                               "DF_tbl_kiosk_last_hb_uptime")));

            // Nullable with no default, so existing heartbeat rows hold NULL for total_runtime.
            ActionList.Add(new CreateDB.ColumnAddAction("tbl_heartbeat",
                                                        new CreateDB.ColumnDef("total_runtime", CreateDB.COLTYPE.COLTYPE_BIGINT, 8,
                                                                               true)));

            // MTBF names are scoped to a site through a required site_id, and PriKeyIntColDef
            // builds the integer primary key named PK_tbl_mtbf_names.
            ActionList.Add(
                new CreateDB.TableCreateAction(
                    new CreateDB.TableDef("tbl_mtbf_names",
                                          new CreateDB.ColumnDef[]
                                              {                                                  
                                                  new CreateDB.PriKeyIntColDef("mtbf_name_id", true, "PK_tbl_mtbf_names"),
                                                  new CreateDB.ColumnDef("mtbf_name", CreateDB.COLTYPE.COLTYPE_ASTRING, 60,
                                                                         false),
                                                  new CreateDB.ColumnDef("site_id", CreateDB.COLTYPE.COLTYPE_INT, 4, false)
                                              })));

            // Holds a kiosk, an MTBF name and mtbf_time per row, plus warning and error thresholds
            // that are NOT NULL with default 0; only mtbf_desc, up to 150 characters, may be NULL.
            ActionList.Add(
                new CreateDB.TableCreateAction(
                    new CreateDB.TableDef("tbl_kiosk_mtbf",
                                          new CreateDB.ColumnDef[]
                                              {
                                                  new CreateDB.PriKeyIntColDef("kiosk_mtbf_id", true, "PK_tbl_kiosk_mtbf"),
                                                  new CreateDB.ColumnDef("kiosk_id", CreateDB.COLTYPE.COLTYPE_INT, 4, false),
                                                  new CreateDB.ColumnDef("mtbf_name_id", CreateDB.COLTYPE.COLTYPE_INT, 4, false),
                                                  new CreateDB.ColumnDef("mtbf_time", CreateDB.COLTYPE.COLTYPE_BIGINT, 8, false),
                                                  new CreateDB.ColumnDef("mtbf_desc", CreateDB.COLTYPE.COLTYPE_ASTRING, 150,
                                                                         true),
                                                  new CreateDB.ColumnDef("mtbf_warn_time", CreateDB.COLTYPE.COLTYPE_BIGINT, 8,
                                                                         false, "0",
                                                                         "DF_tbl_kiosk_mtbf_mtbf_warn_time"),
                                                  new CreateDB.ColumnDef("mtbf_err_time", CreateDB.COLTYPE.COLTYPE_BIGINT, 8,
                                                                         false, "0",
                                                                         "DF_tbl_kiosk_mtbf_mtbf_err_time")
                                              })));

            // Mirrors tbl_kiosk_mtbf without the thresholds and adds a required datetime mtbf_ts.
            ActionList.Add(
                new CreateDB.TableCreateAction(
                    new CreateDB.TableDef("tbl_kiosk_mtbf_history",
                                          new CreateDB.ColumnDef[]
                                              {
                                                  new CreateDB.PriKeyIntColDef("kiosk_mtbf_hist_id", true,
                                                                               "PK_tbl_kiosk_mtbf_history"),
                                                  new CreateDB.ColumnDef("kiosk_id", CreateDB.COLTYPE.COLTYPE_INT, 4, false),
                                                  new CreateDB.ColumnDef("mtbf_name_id", CreateDB.COLTYPE.COLTYPE_INT, 4, false),
                                                  new CreateDB.ColumnDef("mtbf_time", CreateDB.COLTYPE.COLTYPE_BIGINT, 8, false),
                                                  new CreateDB.ColumnDef("mtbf_desc", CreateDB.COLTYPE.COLTYPE_ASTRING, 150,
                                                                         true),
                                                  new CreateDB.ColumnDef("mtbf_ts", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, false)
                                              })));

            // The foreign keys come after all three table creations because each one names a table
            // created above. NoAction on both arguments means a referenced name or kiosk cannot be
            // removed while rows still point at it.
            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_kiosk_mtbf","FK_tbl_kiosk_mtbf_tbl_mtbf_names", "mtbf_name_id","tbl_mtbf_names", "mtbf_name_id", 
                CreateDB.FKConstraintAddAction.FKActions.NoAction, CreateDB.FKConstraintAddAction.FKActions.NoAction));
            
            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_kiosk_mtbf","FK_tbl_kiosk_mtbf_tbl_kiosk", "kiosk_id","tbl_kiosk", "kiosk_id",
                CreateDB.FKConstraintAddAction.FKActions.NoAction, CreateDB.FKConstraintAddAction.FKActions.NoAction));

            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_kiosk_mtbf_history", "FK_tbl_kiosk_mtbf_history_tbl_mtbf_names", "mtbf_name_id","tbl_mtbf_names", "mtbf_name_id",
                CreateDB.FKConstraintAddAction.FKActions.NoAction, CreateDB.FKConstraintAddAction.FKActions.NoAction));
            
            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_kiosk_mtbf_history", "FK_tbl_kiosk_mtbf_history_tbl_kiosk", "kiosk_id","tbl_kiosk", "kiosk_id",
                CreateDB.FKConstraintAddAction.FKActions.NoAction, CreateDB.FKConstraintAddAction.FKActions.NoAction));
            
            // Unlike the four links above, both action arguments here are Cascade, so site deletes
            // and key changes carry into tbl_mtbf_names.
            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_mtbf_names", "FK_tbl_mtbf_names_tbl_site", "site_id","tbl_site", "site_id", 
                CreateDB.FKConstraintAddAction.FKActions.Cascade, CreateDB.FKConstraintAddAction.FKActions.Cascade));

            // The trigger text differs per engine, and for any engine type other than the two
            // cases below no trigger action is added.
            switch (CreateDB.Globals.DatabaseEngineType)
            {
                case CreateDB.DatabaseEngineTypes.MicrosoftSQLServer:
                    // An INSTEAD OF DELETE trigger replaces the original delete, so its body must
                    // delete the tbl_site row itself after clearing that site's MTBF names. The
                    // cursor walks every row in Deleted, so a statement removing sites 3 and 5
                    // runs the loop twice.
                    ActionList.Add(
                        new CreateDB.GenericSQLStatementAction(
                            @"CREATE TRIGGER [dbo].[trig_delete_site_mtbfname] ON [dbo].[tbl_site] 
INSTEAD OF DELETE
AS
Declare @delSiteID int
DECLARE IterateDeletes CURSOR FOR
      SELECT site_id FROM Deleted
OPEN IterateDeletes
FETCH NEXT FROM IterateDeletes
INTO @delSiteID
WHILE (@@FETCH_STATUS = 0) BEGIN
   DELETE FROM [dbo].[tbl_mtbf_names] WHERE (site_id = @delSiteID)
   DELETE FROM [dbo].[tbl_site] WHERE (site_id = @delSiteID)
   FETCH NEXT FROM IterateDeletes
   INTO @delSiteID
END
CLOSE IterateDeletes
DEALLOCATE IterateDeletes"));
                    break;

                case CreateDB.DatabaseEngineTypes.MySQLServer:
                    // MySQL fires this BEFORE DELETE trigger once per row and removes names
                    // matching OLD.site_id, while the original statement still deletes the site
                    // row.
                    ActionList.Add(new CreateDB.GenericSQLStatementAction("CREATE TRIGGER trig_delete_site_mtbfname BEFORE DELETE ON tbl_site FOR EACH ROW BEGIN DELETE FROM tbl_mtbf_names where site_id = OLD.site_id; END;"));
                    break;
            }
            
            // The bool returned is PerformUpdate's result for the whole list built above.
            return PerformUpdate();
        }
    }
}
