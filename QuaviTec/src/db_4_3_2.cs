/*
 * Upgrade step for version 4, 3, 2. It creates tbl_consolenoauth with an integer primary key and a
 * 400-length vdirpath column, indexes it, and seeds three page paths. It then reworks the tbl_role
 * to tbl_site foreign key by engine. MySQL gets a cascading key. SQL Server gets a key with no
 * action plus two after-delete triggers that clear role references in the member tables and remove
 * a deleted site's roles. Everything is queued on ActionList and applied by PerformUpdate at the
 * end.
 */
using System.Windows.Forms;
using CS_Database_Lib;

namespace QuaviTec
{
    class DB_4_3_2 : KWSDBStructUpgradeBase
    {
        #region Constructors

        public DB_4_3_2()
            : base(4, 3, 2)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Actions are queued in dependency order: the table before its index and rows, and the
        /// constraint drop before its re-add.
        /// </summary>
        public bool Run()
        {
            // Create the new table
            ActionList.Add(new CreateDB.TableCreateAction(
                new CreateDB.TableDef("tbl_consolenoauth", 
                new CreateDB.ColumnDef[] 
                { 
                    new CreateDB.PriKeyIntColDef("noauth_id", true, "PK_tbl_consolenoauth"),
                    new CreateDB.ColumnDef("vdirpath", CreateDB.COLTYPE.COLTYPE_STRING, 400, false)
                })));

            // Add column index
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_consolenoauth_vdirpath", "tbl_consolenoauth", false, "vdirpath"));

            // Insert the correct pages
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_consolenoauth", new string[] { "vdirpath" }, new string[] { "'/data_transfer/default.aspx'" }));
            // Each value carries its own single quotes because RowDataInsertAction is given SQL
            // literal text. One action per path gives one row each, three rows in all.
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_consolenoauth", new string[] { "vdirpath" }, new string[] { "'/lost_passwd.aspx'" }));
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_consolenoauth", new string[] { "vdirpath" }, new string[] { "'/rssfeed.aspx'" }));

            // Fix the database relations
            if (CreateDB.Utils.IsMySQL())
            {
                // Add the foreign key constraint on tbl_role to cascade
                ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_role", "FK_tbl_role_tbl_site", "site_id", "tbl_site", "site_id", CreateDB.FKConstraintAddAction.FKActions.Cascade, CreateDB.FKConstraintAddAction.FKActions.Cascade));
            }
            // SQL Server requires more fixing due to multiple cascade paths.
            if (CreateDB.Utils.IsMSSQL2K())
            {
                // First, drop the existing constraint and add the new correct one
                ActionList.Add(new CreateDB.FKConstraintDropAction("tbl_role", "FK_tbl_role_tbl_site"), CreateDB.ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);
                // With NoAction, SQL Server no longer removes tbl_role rows when a site is
                // deleted. The tbl_site trigger below reads the deleted site_id into d_siteid and
                // deletes that site's roles and the site by that value. The tbl_role trigger sets
                // role_id to NULL in tbl_group_members, tbl_project_members and tbl_server_members
                // for the trigger-table roles before deleting those roles. The drop above is
                // queued with ALLOWFAIL_ALLENGINES, so its failure is allowed.
                ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_role", "FK_tbl_role_tbl_site", "site_id", "tbl_site", "site_id", CreateDB.FKConstraintAddAction.FKActions.NoAction, CreateDB.FKConstraintAddAction.FKActions.NoAction));

                // Now add the trigger for the role delete to fix permissions
                ActionList.Add(new CreateDB.TriggerCreateAction(
                    "tbl_role_delrole_Deltrg",
                    "tbl_role",
                    CreateDB.TriggerTime.AfterAction,
                    CreateDB.TriggerEvent.OnDelete,
                    new CreateDB.ActionItem[] {
                        new CreateDB.GenericSQLStatementAction("declare " + CreateDB.Utils.Database.GetLocalDBVarName("d_roleid") + " int;"), 
                        new CreateDB.GenericSQLStatementAction("set " + CreateDB.Utils.Database.GetLocalDBVarName("d_roleid") + " = (select min(role_id) from " + 
                            CreateDB.Utils.Database.GetDBTriggerTable(false) + ");"),

                        new CreateDB.RowDataUpdate("tbl_group_members", "role_id", "NULL", "role_id in (select role_id from " + CreateDB.Utils.Database.GetDBTriggerTable(false) + ")"),
                        new CreateDB.RowDataUpdate("tbl_project_members", "role_id", "NULL", "role_id in (select role_id from " + CreateDB.Utils.Database.GetDBTriggerTable(false) + ")"),
                        new CreateDB.RowDataUpdate("tbl_server_members", "role_id", "NULL", "role_id in (select role_id from " + CreateDB.Utils.Database.GetDBTriggerTable(false) + ")")
                    },
                    new CreateDB.RowDataDeleteAction("tbl_role", "role_id in (select role_id from " + CreateDB.Utils.Database.GetDBTriggerTable(false) + ")")));

                // Now add the trigger for the site delete to fix permissions
                ActionList.Add(new CreateDB.TriggerCreateAction(
                    "tbl_site_delsite_Deltrg",
                    "tbl_site",
                    CreateDB.TriggerTime.AfterAction,
                    CreateDB.TriggerEvent.OnDelete,
                    new CreateDB.ActionItem[] {
                        new CreateDB.GenericSQLStatementAction("declare " + CreateDB.Utils.Database.GetLocalDBVarName("d_siteid") + " int;"), 
                        new CreateDB.GenericSQLStatementAction("set " + CreateDB.Utils.Database.GetLocalDBVarName("d_siteid") + " = (select site_id from " + 
                            CreateDB.Utils.Database.GetDBTriggerTable(false) + ");"),

                        new CreateDB.RowDataDeleteAction("tbl_role", "site_id = " + CreateDB.Utils.Database.GetLocalDBVarName("d_siteid"))
                    },
                    new CreateDB.RowDataDeleteAction("tbl_site", "site_id = " + CreateDB.Utils.Database.GetLocalDBVarName("d_siteid"))));
            }

            // Only engines passing IsMySQL or IsMSSQL2K get relation changes; any other engine
            // still gets the new table, index and rows. Run returns PerformUpdate's result for the
            // queue.
            return PerformUpdate();
        }

        #endregion
    }
}
