/*
 * Defines one schema module that builds a database of 26 tables by queuing actions on the
 * inherited ActionList and then handing the queue to PerformUpdate. The actions are table
 * creations with their columns, per-table indexes, MSSQL-only composite indexes, foreign keys,
 * seven MSSQL-only stored procedures and seed rows. Nearly every step branches on Utils.IsMySQL()
 * or Utils.IsMSSQL(), which changes column types, defaults, index names and which constraints are
 * queued. The constructor queues nothing; it only sets the shared
 * CreateDB.Globals.CurrentModuleNotNeeded flag in Upgrade run mode. Run must therefore be called
 * to queue any work. Every table creation is queued before the foreign keys and inserts that refer
 * to it.
 */
using System.Linq;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Upgrade module whose work is done entirely in Run. ActionList, PerformUpdate and the
    /// handling of the three numbers passed to the base constructor all come from
    /// KWSDBStructUpgradeBase.
    /// </summary>
    class DB_Pre4_0_0_Base : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Passes the numbers 3, 2 and 0 to the base constructor and adds nothing to ActionList.
        /// Tables, indexes, constraints and rows are queued only when Run is called.
        /// </summary>
        public DB_Pre4_0_0_Base()
            : base( 3, 2, 0 )
        {
            // In Upgrade run mode this module flags itself as not needed. Any decision about
            // skipping it is taken by whoever reads CurrentModuleNotNeeded; the constructor itself
            // still completes.
            if( CreateDB.Globals.RunMode == RunModes.Upgrade )
            {
                // CurrentModuleNotNeeded lives in the shared CreateDB.Globals, so the value
                // outlives this instance. Nothing in this class ever sets it back to false, and in
                // any other run mode the constructor leaves it untouched.
                CreateDB.Globals.CurrentModuleNotNeeded = true;
            }
        }
        /// <summary>
        /// Fills ActionList in a fixed sequence and returns PerformUpdate's result. The sequence
        /// is: each table creation followed by its indexes, then the MSSQL composite indexes, the
        /// foreign keys, the MSSQL stored procedures and the seed rows. A new table referenced by a
        /// foreign key or insert must be queued above those regions to keep that order.
        /// Utils.IsMySQL() is called again at every use rather than cached, so it must give the
        /// same answer for the whole run.
        /// </summary>
        public bool Run( )
        {
            #region tbl_component
            // Comp_ID is the key that tbl_release_det later references by foreign key on every
            // backend. Besides the Active index below, Project_ID is indexed only by the MSSQL
            // composite IX_tbl_component. On other backends that column has no index from this
            // module.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_component", new PriKeyIntColDef( "Comp_ID", true, "PK_tbl_component" ),
                   new ColumnDef( "Project_ID", COLTYPE.COLTYPE_INT, 0, false ),
                   new ColumnDef( "Description", COLTYPE.COLTYPE_ASTRING, 50, true ),
                   new ColumnDef( "Filename", COLTYPE.COLTYPE_TEXT, 0, true ),
                   new ColumnDef( "server_url", COLTYPE.COLTYPE_TEXT, 0, true ),
                   new ColumnDef( "client_path", COLTYPE.COLTYPE_TEXT, 0, true ),
                   new ColumnDef( "command", COLTYPE.COLTYPE_ASTRING, 20, true ),
                   new ColumnDef( "Active", COLTYPE.COLTYPE_BIT, 0, false, "1", "DF_tbl_component_Active" ),
                   new ColumnDef( "Timestamp", COLTYPE.COLTYPE_TIMESTAMP, 0, false, "CURRENT_TIMESTAMP", "DF_tbl_component_Timestamp" ),
                   new ColumnDef( "user_id", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // Unlike most tables further down, this index is not split by backend. MySQL therefore
            // receives the same table-prefixed name as every other backend.
            ActionList.Add( new IndexAddAction( "tbl_component_Active_idx", "tbl_component", "Active" ) );
            #endregion

            #region tbl_component_special
            // Same shape as tbl_component, but keyed to a kiosk rather than a project. Kiosk_ID
            // gets a foreign key to tbl_kiosk.kiosk_id on every backend. Active and UpdateItem
            // both default to "1" through their own named default constraints.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_component_special",
                new PriKeyIntColDef( "Comp_ID", true, "PK_tbl_component_special" ),
                   new ColumnDef( "Kiosk_ID", COLTYPE.COLTYPE_INT, 0, false ),
                   new ColumnDef( "Description", COLTYPE.COLTYPE_ASTRING, 50, true ),
                   new ColumnDef( "Filename", COLTYPE.COLTYPE_TEXT, 0, true ),
                   new ColumnDef( "server_url", COLTYPE.COLTYPE_TEXT, 0, true ),
                   new ColumnDef( "command", COLTYPE.COLTYPE_ASTRING, 20, true ),
                   new ColumnDef( "client_path", COLTYPE.COLTYPE_TEXT, 0, true ),
                   new ColumnDef( "Active", COLTYPE.COLTYPE_BIT, 0, false, "1", "DF_tbl_component_special_Active" ),
                   new ColumnDef( "UpdateItem", COLTYPE.COLTYPE_BIT, 0, false, "1", "DF_tbl_component_special_Update" ),
                   new ColumnDef( "last_update", COLTYPE.COLTYPE_DATETIME, 0, true ),
                   new ColumnDef( "Timestamp", COLTYPE.COLTYPE_TIMESTAMP, 0, false, "CURRENT_TIMESTAMP", "DF_tbl_component_special_Timestamp" ),
                   new ColumnDef( "user_id", COLTYPE.COLTYPE_INT, 0, true ),
                   new ColumnDef( "file_checksum", COLTYPE.COLTYPE_ASTRING, 20, true ) ) ) );
            // Both tbl_component_special indexes keep their table-prefixed names on every backend,
            // as with tbl_component.
            ActionList.Add( new IndexAddAction( "tbl_component_special_Kiosk_ID_idx", "tbl_component_special", "Kiosk_ID" ) );
            ActionList.Add( new IndexAddAction( "tbl_component_special_UpdateItem_idx", "tbl_component_special", "UpdateItem" ) );
            #endregion

            #region tbl_conf
            // A two-column parameter table with no key column. parameter and description are TEXT
            // on MySQL and 4000-wide ASTRING elsewhere. The size 4000 is passed in both cases, so
            // what it means for TEXT is left to ColumnDef. The seed rows at the end fill these two
            // columns by position.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_conf",
                new ColumnDef( "parameter", Utils.IsMySQL() ? COLTYPE.COLTYPE_TEXT : COLTYPE.COLTYPE_ASTRING, 4000, false ),
                new ColumnDef( "description", Utils.IsMySQL() ? COLTYPE.COLTYPE_TEXT : COLTYPE.COLTYPE_ASTRING, 4000, true ) ) ) );
            #endregion

            #region tbl_event_ignore_strings
            // project_id is tied to tbl_project.Project_ID by a foreign key queued later on every
            // backend. IgnoreStr_Action passes true in the fourth argument with no default.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_event_ignore_strings",
                new PriKeyIntColDef( "IgnoreStr_Id", true, "PK_tbl_event_ignore_strings" ),
                new ColumnDef( "IgnoreStr_Desc", COLTYPE.COLTYPE_ASTRING, 255, false ),
                new ColumnDef( "project_id", COLTYPE.COLTYPE_INT, 0, false ),
                new ColumnDef( "IgnoreStr_Action", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // This split repeats for most tables below. Outside MySQL each index name is prefixed
            // with its table name. On MySQL the bare column name is used, so names such as
            // project_id or kiosk_id recur across several tables. Renaming an index in one branch
            // leaves the other branch unchanged, and any later action that refers to an index must
            // use the branch-specific name.
            if( !Utils.IsMySQL() )
            {
				// Outside MySQL this queues tbl_event_ignore_strings_project_id_idx over
				// project_id, and the next line does the same for IgnoreStr_Action.
				ActionList.Add(new IndexAddAction("tbl_event_ignore_strings_project_id_idx", "tbl_event_ignore_strings", "project_id"));
				ActionList.Add(new IndexAddAction("tbl_event_ignore_strings_IgnoreStr_Action_idx", "tbl_event_ignore_strings", "IgnoreStr_Action"));
            }
            else
            {
				// On MySQL the same two columns are indexed under the names project_id and
				// IgnoreStr_Action. Unlike several tables below, no extra index on the key column
				// IgnoreStr_Id is added here.
				ActionList.Add(new IndexAddAction("project_id", "tbl_event_ignore_strings", "project_id"));
				ActionList.Add(new IndexAddAction("IgnoreStr_Action", "tbl_event_ignore_strings", "IgnoreStr_Action"));
            }
            #endregion
            #region tbl_failtypes
            // failtype_id is not a PriKeyIntColDef. It uses the long ColumnDef overload, which
            // carries the key constraint name PK_tblFailTypes, with the seventh argument false and
            // the eighth true. The seed rows below supply every failtype_id explicitly.
            // fail_hardoccur is FLOAT with default "0" through a named default constraint.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_failtypes",
                new ColumnDef( "failtype_id", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty, false, true, "PK_tblFailTypes" ),
                new ColumnDef( "failtype_desc_short", COLTYPE.COLTYPE_ASTRING, 100, true ),
                new ColumnDef( "failtype_desc_full", COLTYPE.COLTYPE_TEXT, 0, true ),
                new ColumnDef( "fail_hardoccur", COLTYPE.COLTYPE_FLOAT, 0, true, "0", "DF_tbl_failtypes_fail_hardoccur" ),
                new ColumnDef( "fail_occur_default", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "fail_sort_order", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "fail_group_id", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // Outside MySQL two prefixed indexes are queued. MySQL gets three, the extra one on
            // the key column failtype_id.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_failtypes_fail_group_id_idx", "tbl_failtypes", "fail_group_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_failtypes_fail_sort_order_idx", "tbl_failtypes", "fail_sort_order" ) );
            }
            else
            {
                // MySQL index names for tbl_failtypes match their column names, so fail_group_id
                // here shares its name with the index of the same name on tbl_failtypes_group.
                ActionList.Add( new IndexAddAction( "fail_group_id", "tbl_failtypes", "fail_group_id" ) );
                ActionList.Add( new IndexAddAction( "fail_sort_order", "tbl_failtypes", "fail_sort_order" ) );
                ActionList.Add( new IndexAddAction( "failtype_id", "tbl_failtypes", "failtype_id" ) );
            }
            #endregion
            #region tbl_failtypes_group
            // Keyed like tbl_failtypes, through the long ColumnDef overload with constraint name
            // PK_tbl_fail_group and a MySQL-only "0" default. No foreign key links
            // tbl_failtypes.fail_group_id to this table. The group ids 100, 200 and 300 used by
            // the failtype seed rows are matched only by the values inserted further down.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_failtypes_group",
                new ColumnDef( "fail_group_id", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty, false, true, "PK_tbl_fail_group" ),
                new ColumnDef( "fail_group_desc", COLTYPE.COLTYPE_ASTRING, 50, true ) ) ) );
            // Only MySQL gets an index here, on the key column fail_group_id. Other backends queue
            // no index for this table.
            if( Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "fail_group_id", "tbl_failtypes_group", "fail_group_id" ) );
            }
            #endregion
            #region tbl_heartbeat
            // Holds one wide row of metrics per heartbeat. Unlike the other tables, kiosk_id and
            // server_timestamp take their fourth argument from Utils.IsMSSQL() rather than
            // !Utils.IsMySQL(). On MSSQL that argument is true. On MySQL it is false, with default
            // "0" or the zero-date literal. On a backend that is neither, it is false with no
            // default.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_heartbeat",
                new PriKeyIntColDef( "heartbeat_id", true, "PK_tbl_heartbeat" ),
                new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, Utils.IsMSSQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "server_timestamp", COLTYPE.COLTYPE_DATETIME, 0, Utils.IsMSSQL(), Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : string.Empty, string.Empty ),
                new ColumnDef( "kiosk_timestamp", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "heartbeat_interval", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "CPU_idle", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "CPU_kernel", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "CPU_user", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "GDI_objects", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "USER_objects", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "handle_count", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "registry_used", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "registry_allowed", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "memory_load", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "memory_used", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "memory_total", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "ws_current", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "ws_peak", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "virt_used", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "virt_total", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "swap_sys_used", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "swap_sys_total", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "swap_kio_used", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "swap_kio_peak", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "io_reads", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "io_read_bytes", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "io_writes", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "io_write_bytes", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "internet_conn", COLTYPE.COLTYPE_ASTRING, 255, true ),
                new ColumnDef( "drive_1", COLTYPE.COLTYPE_ASTRING, 10, true ),
                new ColumnDef( "drive_1_free", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "drive_2", COLTYPE.COLTYPE_ASTRING, 10, true ),
                new ColumnDef( "drive_2_free", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "drive_3", COLTYPE.COLTYPE_ASTRING, 10, true ),
                new ColumnDef( "drive_3_free", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "pages", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "error_pages", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "restrict_pages", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "print_pages", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "last_page_URL", COLTYPE.COLTYPE_ASTRING, 255, true ),
                new ColumnDef( "last_error_URL", COLTYPE.COLTYPE_ASTRING, 255, true ),
                new ColumnDef( "last_page_time", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "up_time", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "active_time", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "script_errors", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "monitor_status", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "monitor_last_error_time", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "last_ipaddress", COLTYPE.COLTYPE_ASTRING, 40, true ),
                new ColumnDef( "client_version", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // The MySQL branch adds an index on heartbeat_id. On MSSQL, kiosk_id and
            // server_timestamp are also covered together by IX_tbl_heartbeat, queued later.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_heartbeat_kiosk_id_idx", "tbl_heartbeat", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_heartbeat_server_timestamp_idx", "tbl_heartbeat", "server_timestamp" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_heartbeat", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "server_timestamp", "tbl_heartbeat", "server_timestamp" ) );
                ActionList.Add( new IndexAddAction( "heartbeat_id", "tbl_heartbeat", "heartbeat_id" ) );
            }
            #endregion
            #region tbl_kiosk
            // PriKeyIntColDef gets a fourth argument true here, as it does for tbl_kiosk_srvy, the
            // three stats tables, tbl_project, tbl_release, tbl_release_det, tbl_srvy_ques and
            // tbl_update_history. active defaults to "1" outside MySQL and "0" on MySQL. Timestamp
            // defaults to CURRENT_TIMESTAMP outside MySQL and to the zero-date literal on MySQL.
            // kiosk_id is the target of five foreign keys queued later, one of which is queued on
            // MySQL.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_kiosk",
                new PriKeyIntColDef( "kiosk_id", true, "PK_tbl_kiosk", true ),
                new ColumnDef( "kiosk_name", COLTYPE.COLTYPE_ASTRING, 25, false ),
                new ColumnDef( "unit_name", COLTYPE.COLTYPE_ASTRING, 255, false ),
                new ColumnDef( "proj_desc", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "project_ID", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "cur_rel_ID", COLTYPE.COLTYPE_INT, 0, false ),
                new ColumnDef( "download_rel_ID", COLTYPE.COLTYPE_INT, 0, false, "0", "DF_tbl_kiosk_download_rel_ID" ),
                new ColumnDef( "last_update", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "active", Utils.IsMySQL() ? COLTYPE.COLTYPE_BIT : COLTYPE.COLTYPE_BIT, 0, false, !Utils.IsMySQL() ? "1" : "0", "DF_tbl_kiosk_active" ),
                new ColumnDef( "cur_sys_ID", COLTYPE.COLTYPE_INT, 0, false ),
                new ColumnDef( "download_sys_ID", COLTYPE.COLTYPE_INT, 0, false, "0", "DF_tbl_kiosk_download_sys_ID" ),
                new ColumnDef( "phone_num", COLTYPE.COLTYPE_ASTRING, 12, true ),
                new ColumnDef( "Install_Date", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "Timestamp", COLTYPE.COLTYPE_DATETIME, 0, false, Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : "CURRENT_TIMESTAMP", "DF_tbl_kiosk_Timestamp" ),
                new ColumnDef( "upload_pause", COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_kiosk_upload_pause"  ),
                new ColumnDef( "upload_null", COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_kiosk_upload_null"  ),
                new ColumnDef( "ip_address", COLTYPE.COLTYPE_ASTRING, 15, true ),
                new ColumnDef( "hb_missed_email", COLTYPE.COLTYPE_BIT, 0, true, "0", "DF_tbl_kiosk_hb_missed_email" ),
                new ColumnDef( "last_stats_transfer_ts", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "last_survey_transfer_ts", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "max_evt_1", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "max_evt_2", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "max_evt_3", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "max_evt_4", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "max_urg_evt_1", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "max_urg_evt_2", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "max_urg_evt_3", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "max_urg_evt_4", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // Fourteen prefixed indexes are queued outside MySQL. The MySQL branch also has
            // fourteen, but it is not a renamed copy: it has no download_sys_ID index and adds one
            // on the key column kiosk_id.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_kiosk_kiosk_name_idx", "tbl_kiosk", "kiosk_name" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_unit_name_idx", "tbl_kiosk", "unit_name" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_project_ID_idx", "tbl_kiosk", "project_ID" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_download_rel_ID_idx", "tbl_kiosk", "download_rel_ID" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_download_sys_ID_idx", "tbl_kiosk", "download_sys_ID" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_active_idx", "tbl_kiosk", "active" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_max_evt_1_idx", "tbl_kiosk", "max_evt_1" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_max_evt_2_idx", "tbl_kiosk", "max_evt_2" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_max_evt_3_idx", "tbl_kiosk", "max_evt_3" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_max_evt_4_idx", "tbl_kiosk", "max_evt_4" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_max_urg_evt_1_idx", "tbl_kiosk", "max_urg_evt_1" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_max_urg_evt_2_idx", "tbl_kiosk", "max_urg_evt_2" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_max_urg_evt_3_idx", "tbl_kiosk", "max_urg_evt_3" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_max_urg_evt_4_idx", "tbl_kiosk", "max_urg_evt_4" ) );
            }
            else
            {
                // On MySQL these names repeat column names used on other tables, for example
                // kiosk_id, which recurs on most kiosk-related tables below.
                ActionList.Add( new IndexAddAction( "kiosk_name", "tbl_kiosk", "kiosk_name" ) );
                ActionList.Add( new IndexAddAction( "unit_name", "tbl_kiosk", "unit_name" ) );
                ActionList.Add( new IndexAddAction( "project_ID", "tbl_kiosk", "project_ID" ) );
                ActionList.Add( new IndexAddAction( "download_rel_ID", "tbl_kiosk", "download_rel_ID" ) );
                ActionList.Add( new IndexAddAction( "active", "tbl_kiosk", "active" ) );
                ActionList.Add( new IndexAddAction( "max_evt_1", "tbl_kiosk", "max_evt_1" ) );
                ActionList.Add( new IndexAddAction( "max_evt_2", "tbl_kiosk", "max_evt_2" ) );
                ActionList.Add( new IndexAddAction( "max_evt_3", "tbl_kiosk", "max_evt_3" ) );
                ActionList.Add( new IndexAddAction( "max_evt_4", "tbl_kiosk", "max_evt_4" ) );
                ActionList.Add( new IndexAddAction( "max_urg_evt_1", "tbl_kiosk", "max_urg_evt_1" ) );
                ActionList.Add( new IndexAddAction( "max_urg_evt_2", "tbl_kiosk", "max_urg_evt_2" ) );
                ActionList.Add( new IndexAddAction( "max_urg_evt_3", "tbl_kiosk", "max_urg_evt_3" ) );
                ActionList.Add( new IndexAddAction( "max_urg_evt_4", "tbl_kiosk", "max_urg_evt_4" ) );
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_kiosk", "kiosk_id" ) );
            }
            #endregion
            #region tbl_kiosk_email
            // kiosk_id passes !Utils.IsMySQL() as its fourth argument and defaults to "0" on
            // MySQL. Most id and timestamp columns from here on follow this pattern. Of the column
            // types chosen by backend, only sms_device differs: it is BIT on MySQL and FLOAT
            // elsewhere, while the others resolve to BIT on both sides.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_kiosk_email",
                new PriKeyIntColDef( "kiosk_email_id", true, "PK_tbl_kiosk_email" ),
                new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "email_address", COLTYPE.COLTYPE_ASTRING, 80, true ),
                new ColumnDef( "use_string_match", Utils.IsMySQL() ? COLTYPE.COLTYPE_BIT : COLTYPE.COLTYPE_BIT, 0, true ),
                new ColumnDef( "substring_match", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "event_type_info", Utils.IsMySQL() ? COLTYPE.COLTYPE_BIT : COLTYPE.COLTYPE_BIT, 0, true ),
                new ColumnDef( "event_type_warning", Utils.IsMySQL() ? COLTYPE.COLTYPE_BIT : COLTYPE.COLTYPE_BIT, 0, true ),
                new ColumnDef( "event_type_error", Utils.IsMySQL() ? COLTYPE.COLTYPE_BIT : COLTYPE.COLTYPE_BIT, 0, true ),
                new ColumnDef( "hb_miss", Utils.IsMySQL() ? COLTYPE.COLTYPE_BIT : COLTYPE.COLTYPE_BIT, 0, true ),
                new ColumnDef( "sms_device", Utils.IsMySQL() ? COLTYPE.COLTYPE_BIT : COLTYPE.COLTYPE_FLOAT, 0, true ) ) ) );
            // MySQL adds a third index on kiosk_email_id. No foreign key from this kiosk_id to
            // tbl_kiosk is queued on any backend.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_kiosk_email_kiosk_id_idx", "tbl_kiosk_email", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_email_email_address_idx", "tbl_kiosk_email", "email_address" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_kiosk_email", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "email_address", "tbl_kiosk_email", "email_address" ) );
                ActionList.Add( new IndexAddAction( "kiosk_email_id", "tbl_kiosk_email", "kiosk_email_id" ) );
            }
            #endregion

            #region tbl_kiosk_events
            // Has the same columns as tbl_urgent_events, minus emailed. On MySQL, kiosk_id,
            // severity, event_timestamp and event_database pass false in the fourth argument and
            // get "0" or the zero-date default. Elsewhere they pass true with no default.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_kiosk_events",
                new PriKeyIntColDef( "kiosk_event_id", true, "PK_tbl_kiosk_events" ),
                new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "severity", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "client_eventlog_id", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "event_string", COLTYPE.COLTYPE_TEXT, 0, true ),
                new ColumnDef( "event_source", COLTYPE.COLTYPE_ASTRING, 100, true ),
                new ColumnDef( "event_eventid", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "event_timestamp", COLTYPE.COLTYPE_DATETIME, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : string.Empty, string.Empty ),
                new ColumnDef( "server_timestamp_recvd", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "event_database", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "client_version", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // Both backends index the same five columns, and MySQL adds kiosk_event_id. On MSSQL
            // the first four are also combined, in this order, in IX_tbl_kiosk_events.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_kiosk_events_kiosk_id_idx", "tbl_kiosk_events", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_events_severity_idx", "tbl_kiosk_events", "severity" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_events_event_database_idx", "tbl_kiosk_events", "event_database" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_events_event_timestamp_idx", "tbl_kiosk_events", "event_timestamp" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_events_client_eventlog_id_idx", "tbl_kiosk_events", "client_eventlog_id" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_kiosk_events", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "severity", "tbl_kiosk_events", "severity" ) );
                ActionList.Add( new IndexAddAction( "event_database", "tbl_kiosk_events", "event_database" ) );
                ActionList.Add( new IndexAddAction( "event_timestamp", "tbl_kiosk_events", "event_timestamp" ) );
                ActionList.Add( new IndexAddAction( "client_eventlog_id", "tbl_kiosk_events", "client_eventlog_id" ) );
                ActionList.Add( new IndexAddAction( "kiosk_event_id", "tbl_kiosk_events", "kiosk_event_id" ) );
            }
            #endregion
            #region tbl_kiosk_srvy
            // kiosk_id passes a literal false in the fourth argument on every backend and gets a
            // "0" default only on MySQL. A foreign key from this column to tbl_kiosk is queued
            // only outside MySQL.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_kiosk_srvy",
                new PriKeyIntColDef( "data_id", true, "PK_tbl_kiosk_srvy",true ),
                new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "timestamp", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "column_name", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "column_value", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "category", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "mdb_id", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "k_netbios", COLTYPE.COLTYPE_ASTRING, 15, true ),
                new ColumnDef( "k_ip", COLTYPE.COLTYPE_ASTRING, 40, true ),
                new ColumnDef( "client_version", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // Both branches index the same four columns. Unlike most tables, MySQL gets no extra
            // index on the key column data_id.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_kiosk_srvy_kiosk_id_idx", "tbl_kiosk_srvy", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_srvy_column_value_idx", "tbl_kiosk_srvy", "column_value" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_srvy_column_name_idx", "tbl_kiosk_srvy", "column_name" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_srvy_timestamp_idx", "tbl_kiosk_srvy", "timestamp" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_kiosk_srvy", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "column_value", "tbl_kiosk_srvy", "column_value" ) );
                ActionList.Add( new IndexAddAction( "column_name", "tbl_kiosk_srvy", "column_name" ) );
                ActionList.Add( new IndexAddAction( "timestamp", "tbl_kiosk_srvy", "timestamp" ) );
            }
            #endregion

            #region tbl_kiosk_stats_det
            // kiosk_id is false in the fourth argument on every backend. screen_timestamp follows
            // the !Utils.IsMySQL() pattern, with the zero-date default on MySQL.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_kiosk_stats_det",
                new PriKeyIntColDef( "kiosk_stats_det_id", true, "PK_tbl_kiosk_stats_det",true ),
                new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "session_guid", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "screen_timestamp", COLTYPE.COLTYPE_DATETIME, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : string.Empty, string.Empty ),
                new ColumnDef( "screen_title", COLTYPE.COLTYPE_ASTRING, 255, true ),
                new ColumnDef( "screen_url", COLTYPE.COLTYPE_ASTRING, 255, true ),
                new ColumnDef( "screen_category", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "time_on_page", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "mdb_id", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "screen_level", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "print_count", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "client_version", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // Eight indexes are queued outside MySQL and ten on MySQL. The MySQL branch also
            // indexes screen_url and the key kiosk_stats_det_id. On MSSQL, five of these columns
            // are combined again in IX_tbl_kiosk_stats_det.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_det_kiosk_id_idx", "tbl_kiosk_stats_det", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_det_session_guid_idx", "tbl_kiosk_stats_det", "session_guid" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_det_screen_timestamp_idx", "tbl_kiosk_stats_det", "screen_timestamp" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_det_screen_title_idx", "tbl_kiosk_stats_det", "screen_title" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_det_screen_category_idx", "tbl_kiosk_stats_det", "screen_category" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_det_screen_level_idx", "tbl_kiosk_stats_det", "screen_level" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_det_print_count_idx", "tbl_kiosk_stats_det", "print_count" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_det_client_version_idx", "tbl_kiosk_stats_det", "client_version" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_kiosk_stats_det", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "session_guid", "tbl_kiosk_stats_det", "session_guid" ) );
                ActionList.Add( new IndexAddAction( "screen_timestamp", "tbl_kiosk_stats_det", "screen_timestamp" ) );
                ActionList.Add( new IndexAddAction( "screen_title", "tbl_kiosk_stats_det", "screen_title" ) );
                ActionList.Add( new IndexAddAction( "screen_url", "tbl_kiosk_stats_det", "screen_url" ) );
                ActionList.Add( new IndexAddAction( "screen_category", "tbl_kiosk_stats_det", "screen_category" ) );
                ActionList.Add( new IndexAddAction( "screen_level", "tbl_kiosk_stats_det", "screen_level" ) );
                ActionList.Add( new IndexAddAction( "print_count", "tbl_kiosk_stats_det", "print_count" ) );
                ActionList.Add( new IndexAddAction( "client_version", "tbl_kiosk_stats_det", "client_version" ) );
                ActionList.Add( new IndexAddAction( "kiosk_stats_det_id", "tbl_kiosk_stats_det", "kiosk_stats_det_id" ) );
            }
            #endregion

            #region tbl_kiosk_stats_master
            // Both session timestamps get the zero-date default on MySQL. server_timestamp and
            // client_version pass true in the fourth argument on every backend, yet on MySQL they
            // still receive defaults: the zero date and "0".
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_kiosk_stats_master",
                new PriKeyIntColDef( "kiosk_stats_id", true, "PK_tbl_kiosk_stats_master",true ),
                new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "session_guid", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "session_begin_ts", COLTYPE.COLTYPE_DATETIME, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : string.Empty, string.Empty ),
                new ColumnDef( "session_end_ts", COLTYPE.COLTYPE_DATETIME, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : string.Empty, string.Empty ),
                new ColumnDef( "session_duration", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "kiosk_netbios_name", COLTYPE.COLTYPE_ASTRING, 15, true ),
                new ColumnDef( "server_timestamp", COLTYPE.COLTYPE_DATETIME, 0, true, Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : string.Empty, string.Empty ),
                new ColumnDef( "client_version", COLTYPE.COLTYPE_INT, 0, true, Utils.IsMySQL() ? "0" : string.Empty, string.Empty ) ) ) );
            // Both branches index the same four columns, with no extra key index on MySQL.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_master_kiosk_id_idx", "tbl_kiosk_stats_master", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_master_session_guid_idx", "tbl_kiosk_stats_master", "session_guid" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_master_session_begin_ts_idx", "tbl_kiosk_stats_master", "session_begin_ts" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_master_session_end_ts_idx", "tbl_kiosk_stats_master", "session_end_ts" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_kiosk_stats_master", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "session_guid", "tbl_kiosk_stats_master", "session_guid" ) );
                ActionList.Add( new IndexAddAction( "session_begin_ts", "tbl_kiosk_stats_master", "session_begin_ts" ) );
                ActionList.Add( new IndexAddAction( "session_end_ts", "tbl_kiosk_stats_master", "session_end_ts" ) );
            }
            #endregion

            #region tbl_kiosk_stats_working
            // The smallest of the three session tables: a kiosk, a session_guid and a begin time,
            // with the same MySQL defaults as tbl_kiosk_stats_master.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_kiosk_stats_working",
                new PriKeyIntColDef( "kiosk_stats_working_id", true, "PK_tbl_kiosk_stats_working",true ),
                new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "session_guid", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "session_begin_ts", COLTYPE.COLTYPE_DATETIME, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : string.Empty, string.Empty ) ) ) );
            // Both branches index kiosk_id and session_guid. On MSSQL the pair is also combined as
            // IX_tbl_kiosk_stats_working.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_working_kiosk_id_idx", "tbl_kiosk_stats_working", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_kiosk_stats_working_session_guid_idx", "tbl_kiosk_stats_working", "session_guid" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_kiosk_stats_working", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "session_guid", "tbl_kiosk_stats_working", "session_guid" ) );
            }
            #endregion

            #region tbl_proj_fail
            // Pairs a failtype_id with a project_id and two counters. No foreign key is queued for
            // either id column, so nothing in this module ties their values to tbl_failtypes or
            // tbl_project.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_proj_fail",
                new PriKeyIntColDef( "projfail_id", true, "PK_tbl_proj_fail" ),
                new ColumnDef( "failtype_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "project_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "occur_count", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "event_newstatus", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // Both branches index failtype_id and project_id, and MySQL adds no key index here.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_proj_fail_failtype_id_idx", "tbl_proj_fail", "failtype_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_proj_fail_project_id_idx", "tbl_proj_fail", "project_id" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "failtype_id", "tbl_proj_fail", "failtype_id" ) );
                ActionList.Add( new IndexAddAction( "project_id", "tbl_proj_fail", "project_id" ) );
            }
            #endregion

            #region tbl_project
            // Project_ID is the target of foreign keys from tbl_event_ignore_strings, tbl_kiosk,
            // tbl_release and tbl_srvy_ques on every backend. The only row this module inserts
            // here, with id 1, is queued at the end.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_project",
                new PriKeyIntColDef( "Project_ID", true, "PK_tbl_project", true ),
                new ColumnDef( "Project", COLTYPE.COLTYPE_ASTRING, 50, false ),
                new ColumnDef( "User_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "file_server_host", COLTYPE.COLTYPE_ASTRING, 255, true ),
                new ColumnDef( "url_base_path", COLTYPE.COLTYPE_ASTRING, 255, true ),
                new ColumnDef( "active", COLTYPE.COLTYPE_BIT, 0, true ) ) ) );
            // MySQL adds an index on the key column Project_ID.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_project_active_idx", "tbl_project", "active" ) );
                ActionList.Add( new IndexAddAction( "tbl_project_Project_idx", "tbl_project", "Project" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "active", "tbl_project", "active" ) );
                ActionList.Add( new IndexAddAction( "Project", "tbl_project", "Project" ) );
                ActionList.Add( new IndexAddAction( "Project_ID", "tbl_project", "Project_ID" ) );
            }
            #endregion

			#region tbl_project_to_owner
			// Both id columns pass true in the fourth argument with no defaults. As with
			// tbl_component, the indexes below keep prefixed names on every backend. No foreign
			// keys are queued from this table.
			ActionList.Add(new TableCreateAction(new TableDef("tbl_project_to_owner",
				new PriKeyIntColDef("project_own_id", true, "PK_tbl_project_to_owner"),
				new ColumnDef("project_id", COLTYPE.COLTYPE_INT, 0, true),
				new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, true))));
			ActionList.Add(new IndexAddAction("tbl_project_to_owner_project_id_idx", "tbl_project_to_owner", "project_id"));
			ActionList.Add(new IndexAddAction("tbl_project_to_owner_user_id_idx", "tbl_project_to_owner", "user_id"));
			#endregion

			#region tbl_release
			// ID is the target of foreign keys from tbl_release_det and tbl_srvy_ques. LastUpdate
			// defaults to CURRENT_TIMESTAMP outside MySQL and to the zero-date literal on MySQL,
			// through DF_tbl_release_LastUpdate.
			ActionList.Add(new TableCreateAction(new TableDef("tbl_release",
				new PriKeyIntColDef("ID", true, "PK_tbl_release",true),
				new ColumnDef("Project_ID", COLTYPE.COLTYPE_INT, 0, false),
				new ColumnDef("Rev_No", COLTYPE.COLTYPE_ASTRING, 10, true),
				new ColumnDef("Rel_Date", COLTYPE.COLTYPE_DATETIME, 0, true),
				new ColumnDef("Features", COLTYPE.COLTYPE_TEXT, 0, true),
                new ColumnDef("LastUpdate", COLTYPE.COLTYPE_DATETIME, 0, false, Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : "CURRENT_TIMESTAMP", "DF_tbl_release_LastUpdate"),
				new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, true),
				new ColumnDef("download_count", COLTYPE.COLTYPE_INT, 0, true))));
			// The branches index different columns. Outside MySQL the first index covers the
			// project id column, which the MySQL branch leaves out, while MySQL adds an index on
			// ID.
			if( !Utils.IsMySQL() )
            {
                ActionList.Add(new IndexAddAction("tbl_release_project_id_idx", "tbl_release", "project_id"));
                ActionList.Add(new IndexAddAction("tbl_release_Rel_Date_idx", "tbl_release", "Rel_Date"));
                ActionList.Add(new IndexAddAction("tbl_release_Rev_No_idx", "tbl_release", "Rev_No"));
                ActionList.Add(new IndexAddAction("tbl_release_LastUpdate_idx", "tbl_release", "LastUpdate"));
            }
            else
            {
                ActionList.Add(new IndexAddAction("Rel_Date", "tbl_release", "Rel_Date"));
                ActionList.Add(new IndexAddAction("Rev_No", "tbl_release", "Rev_No"));
                ActionList.Add(new IndexAddAction("LastUpdate", "tbl_release", "LastUpdate"));
                ActionList.Add(new IndexAddAction("ID", "tbl_release", "ID"));
            }
			#endregion

			#region tbl_release_det
			// Each row points to a release through ID and to a component through Comp_ID, and both
			// get foreign keys on every backend. ID defaults to "0" only on MySQL.
			ActionList.Add(new TableCreateAction(new TableDef("tbl_release_det",
				new PriKeyIntColDef("Change_ID", true, "PK_tbl_release_det",true),
				new ColumnDef("ID", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty),
				new ColumnDef("Local_Rev", COLTYPE.COLTYPE_ASTRING, 10, true),
				new ColumnDef("Comp_ID", COLTYPE.COLTYPE_INT, 0, false),
				new ColumnDef("Description", COLTYPE.COLTYPE_TEXT, 0, true),
				new ColumnDef("QA_Init_Alpha_user_id", COLTYPE.COLTYPE_INT, 0, true),
				new ColumnDef("QA_Init_Beta_user_id", COLTYPE.COLTYPE_INT, 0, true),
				new ColumnDef("QA_Init_Rel_user_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("LastUpdate", COLTYPE.COLTYPE_DATETIME, 0, false, Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : "CURRENT_TIMESTAMP", "DF_tbl_release_det_LastUpdate"),
				new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, true))));
            // Outside MySQL, ID and Comp_ID are indexed. On MySQL it is ID and the key Change_ID,
            // with no separate Comp_ID index from this block.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add(new IndexAddAction("tbl_release_det_ID_idx", "tbl_release_det", "ID"));
                ActionList.Add(new IndexAddAction("tbl_release_det_Comp_ID_idx", "tbl_release_det", "Comp_ID"));
            }
            else
            {
                ActionList.Add(new IndexAddAction("ID", "tbl_release_det", "ID"));
                ActionList.Add(new IndexAddAction("Change_ID", "tbl_release_det", "Change_ID"));
            }
			#endregion

			#region tbl_soaplog
			// soaplog_id uses the long ColumnDef overload with the seventh argument true, the
			// eighth true only on MySQL, and an empty constraint name. This contrasts with
			// failtype_id, where the seventh is false and a name is given. ts is a TIMESTAMP that
			// defaults to CURRENT_TIMESTAMP on MySQL and elsewhere passes true with no default. No
			// indexes are queued for this table.
			ActionList.Add(new TableCreateAction(new TableDef("tbl_soaplog",
				new ColumnDef("soaplog_id", COLTYPE.COLTYPE_INT, 0, false, string.Empty, string.Empty, true, Utils.IsMySQL(), string.Empty),
				new ColumnDef("kiosk_name", COLTYPE.COLTYPE_ASTRING, 25, false),
				new ColumnDef("unit_name", COLTYPE.COLTYPE_ASTRING, 25, false),
				new ColumnDef("data", COLTYPE.COLTYPE_TEXT, 0, true),
				new ColumnDef("result", COLTYPE.COLTYPE_TEXT, 0, true),
				new ColumnDef("ts", COLTYPE.COLTYPE_TIMESTAMP, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "CURRENT_TIMESTAMP" : string.Empty, string.Empty))));
			#endregion

			#region tbl_srvy_ques
			// Active defaults to "0" on MySQL and "1" elsewhere, the same split as
			// tbl_kiosk.active. Project_ID and ID get foreign keys to tbl_project and tbl_release
			// on every backend.
			ActionList.Add(new TableCreateAction(new TableDef("tbl_srvy_ques",
				new PriKeyIntColDef("Ques_ID", true, "PK_tbl_srvy_ques", true),
				new ColumnDef("Project_ID", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty),
				new ColumnDef("ID", COLTYPE.COLTYPE_INT, 0, false, Utils.IsMySQL() ? "0" : string.Empty, string.Empty),
				new ColumnDef("column_name", COLTYPE.COLTYPE_ASTRING, 50, false),
				new ColumnDef("Question", COLTYPE.COLTYPE_ASTRING, 50, true),
                new ColumnDef("Active", COLTYPE.COLTYPE_BIT, 0, false, Utils.IsMySQL() ? "0" : "1", "DF_tbl_srvy_ques_Active"),
                new ColumnDef("Timestamp", COLTYPE.COLTYPE_DATETIME, 0, false, Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : "CURRENT_TIMESTAMP", "DF_tbl_srvy_ques_Timestamp"))));
			// MySQL adds an index on the key column Ques_ID.
			if( !Utils.IsMySQL() )
            {
                ActionList.Add(new IndexAddAction("tbl_srvy_ques_Project_ID_idx", "tbl_srvy_ques", "Project_ID"));
                ActionList.Add(new IndexAddAction("tbl_srvy_ques_ID_idx", "tbl_srvy_ques", "ID"));
                ActionList.Add(new IndexAddAction("tbl_srvy_ques_Active_idx", "tbl_srvy_ques", "Active"));
            }
            else
            {
                ActionList.Add(new IndexAddAction("Project_ID", "tbl_srvy_ques", "Project_ID"));
                ActionList.Add(new IndexAddAction("ID", "tbl_srvy_ques", "ID"));
                ActionList.Add(new IndexAddAction("Active", "tbl_srvy_ques", "Active"));
                ActionList.Add(new IndexAddAction("Ques_ID", "tbl_srvy_ques", "Ques_ID"));
            }
			#endregion

			#region tbl_status_hist
			// manual_change is FLOAT with a "0" default outside MySQL and an empty default on
			// MySQL. The default constraint name is passed in both cases.
			ActionList.Add(new TableCreateAction(new TableDef("tbl_status_hist",
				new PriKeyIntColDef("statushist_id", true, "PK_tbl_status_hist"),
				new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty),
				new ColumnDef("severity_level", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty),
				new ColumnDef("status_timestamp", COLTYPE.COLTYPE_DATETIME, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : string.Empty, string.Empty),
				new ColumnDef("manual_change", COLTYPE.COLTYPE_FLOAT, 0, true, !Utils.IsMySQL() ? "0" : string.Empty, "DF_tbl_status_hist_manual_change"))));
            // MySQL also indexes the key statushist_id.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add(new IndexAddAction("tbl_status_hist_kiosk_id_idx", "tbl_status_hist", "kiosk_id"));
                ActionList.Add(new IndexAddAction("tbl_status_hist_severity_level_idx", "tbl_status_hist", "severity_level"));
                ActionList.Add(new IndexAddAction("tbl_status_hist_status_timestamp_idx", "tbl_status_hist", "status_timestamp"));
            }
            else
            {
                ActionList.Add(new IndexAddAction("kiosk_id", "tbl_status_hist", "kiosk_id"));
                ActionList.Add(new IndexAddAction("severity_level", "tbl_status_hist", "severity_level"));
                ActionList.Add(new IndexAddAction("status_timestamp", "tbl_status_hist", "status_timestamp"));
                ActionList.Add(new IndexAddAction("statushist_id", "tbl_status_hist", "statushist_id"));
            }
			#endregion

			#region tbl_status_hist_det
			// Links a tbl_status_hist row to a failtype with a count. fail_count passes true in
			// the fourth argument on every backend, yet still takes "0" as its MySQL default. No
			// foreign keys are queued for this table.
			ActionList.Add(new TableCreateAction(new TableDef("tbl_status_hist_det",
				new PriKeyIntColDef("statushistdet_id", true, "PK_tbl_status_hist_det"),
				new ColumnDef("statushist_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty),
				new ColumnDef("failtype_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty),
				new ColumnDef("fail_count", COLTYPE.COLTYPE_INT, 0, true, Utils.IsMySQL() ? "0" : string.Empty, string.Empty))));
            if( !Utils.IsMySQL() )
            {
                ActionList.Add(new IndexAddAction("tbl_status_hist_det_statushist_id_idx", "tbl_status_hist_det", "statushist_id"));
                ActionList.Add(new IndexAddAction("tbl_status_hist_det_failtype_id_idx", "tbl_status_hist_det", "failtype_id"));
            }
            else
            {
                ActionList.Add(new IndexAddAction("statushist_id", "tbl_status_hist_det", "statushist_id"));
                ActionList.Add(new IndexAddAction("failtype_id", "tbl_status_hist_det", "failtype_id"));
            }
            #endregion

            #region tbl_update_history
            // On MySQL, session_guid passes false in the fourth argument and gets a quoted
            // empty-string literal as its default. It is the only character column in this module
            // handled that way.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_update_history",
                new PriKeyIntColDef( "hist_id", true, "PK_tbl_update_history",true ),
                new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "path", COLTYPE.COLTYPE_ASTRING, 255, true ),
                new ColumnDef( "filename", COLTYPE.COLTYPE_ASTRING, 50, true ),
                new ColumnDef( "timestamp", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "session_guid", COLTYPE.COLTYPE_ASTRING, 50, !Utils.IsMySQL(), Utils.IsMySQL() ? "''" : string.Empty, string.Empty ) ) ) );
            // MySQL adds an index on the key hist_id.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_update_history_kiosk_id_idx", "tbl_update_history", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_update_history_session_guid_idx", "tbl_update_history", "session_guid" ) );
                ActionList.Add( new IndexAddAction( "tbl_update_history_timestamp_idx", "tbl_update_history", "timestamp" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_update_history", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "session_guid", "tbl_update_history", "session_guid" ) );
                ActionList.Add( new IndexAddAction( "timestamp", "tbl_update_history", "timestamp" ) );
                ActionList.Add( new IndexAddAction( "hist_id", "tbl_update_history", "hist_id" ) );
            }
            #endregion
            #region tbl_urgent_events
            // Matches tbl_kiosk_events column for column, plus emailed, a BIT column that passes
            // true in the fourth argument with no default.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_urgent_events",
                new PriKeyIntColDef( "urgent_id", true, "PK_tbl_urgent_events" ),
                new ColumnDef( "kiosk_id", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "severity", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "client_eventlog_id", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "event_string", COLTYPE.COLTYPE_TEXT, 0, true ),
                new ColumnDef( "event_source", COLTYPE.COLTYPE_ASTRING, 100, true ),
                new ColumnDef( "event_eventid", COLTYPE.COLTYPE_INT, 0, true ),
                new ColumnDef( "event_timestamp", COLTYPE.COLTYPE_DATETIME, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "'0000-00-00 00:00:00'" : string.Empty, string.Empty ),
                new ColumnDef( "server_timestamp_recvd", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "emailed", COLTYPE.COLTYPE_BIT, 0, true ),
                new ColumnDef( "event_database", COLTYPE.COLTYPE_INT, 0, !Utils.IsMySQL(), Utils.IsMySQL() ? "0" : string.Empty, string.Empty ),
                new ColumnDef( "client_version", COLTYPE.COLTYPE_INT, 0, true ) ) ) );
            // On MSSQL the composite IX_tbl_urgent_events lists severity first, whereas
            // IX_tbl_kiosk_events leads with kiosk_id.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_urgent_events_kiosk_id_idx", "tbl_urgent_events", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "tbl_urgent_events_severity_idx", "tbl_urgent_events", "severity" ) );
                ActionList.Add( new IndexAddAction( "tbl_urgent_events_event_database_idx", "tbl_urgent_events", "event_database" ) );
                ActionList.Add( new IndexAddAction( "tbl_urgent_events_event_timestamp_idx", "tbl_urgent_events", "event_timestamp" ) );
                ActionList.Add( new IndexAddAction( "tbl_urgent_events_client_eventlog_id_idx", "tbl_urgent_events", "client_eventlog_id" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "kiosk_id", "tbl_urgent_events", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "severity", "tbl_urgent_events", "severity" ) );
                ActionList.Add( new IndexAddAction( "event_database", "tbl_urgent_events", "event_database" ) );
                ActionList.Add( new IndexAddAction( "event_timestamp", "tbl_urgent_events", "event_timestamp" ) );
                ActionList.Add( new IndexAddAction( "client_eventlog_id", "tbl_urgent_events", "client_eventlog_id" ) );
                ActionList.Add( new IndexAddAction( "urgent_id", "tbl_urgent_events", "urgent_id" ) );
            }
            #endregion
            #region tbl_user
            // The key constraint here is named PK_tbl_kiosk_owner and the default on active is
            // DF_tbl_kiosk_owner_active with value "0". Any later action that drops or renames
            // them must use these names. The single seed user queued at the end leaves user_id out
            // of its column list.
            ActionList.Add( new TableCreateAction( new TableDef( "tbl_user",
                new PriKeyIntColDef( "user_id", true, "PK_tbl_kiosk_owner" ),
                new ColumnDef( "first_name", COLTYPE.COLTYPE_ASTRING, 30, true ),
                new ColumnDef( "last_name", COLTYPE.COLTYPE_ASTRING, 30, true ),
                new ColumnDef( "logon", COLTYPE.COLTYPE_ASTRING, 20, true ),
                new ColumnDef( "password", COLTYPE.COLTYPE_ASTRING, 20, true ),
                new ColumnDef( "active", COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_kiosk_owner_active" ),
                new ColumnDef( "timestamp", COLTYPE.COLTYPE_DATETIME, 0, true ),
                new ColumnDef( "projmgmt", COLTYPE.COLTYPE_BIT, 0, true ),
                new ColumnDef( "kioskmgmt", COLTYPE.COLTYPE_BIT, 0, true ),
                new ColumnDef( "statsmgmt", COLTYPE.COLTYPE_BIT, 0, true ),
                new ColumnDef( "kiosks_view", COLTYPE.COLTYPE_ASTRING,10, true ) ) ) );
            // MySQL adds an index on user_id.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new IndexAddAction( "tbl_user_active_idx", "tbl_user", "active" ) );
                ActionList.Add( new IndexAddAction( "tbl_user_logon_idx", "tbl_user", "logon" ) );
                ActionList.Add( new IndexAddAction( "tbl_user_last_name_idx", "tbl_user", "last_name" ) );
                ActionList.Add( new IndexAddAction( "tbl_user_first_name_idx", "tbl_user", "first_name" ) );
            }
            else
            {
                ActionList.Add( new IndexAddAction( "active", "tbl_user", "active" ) );
                ActionList.Add( new IndexAddAction( "logon", "tbl_user", "logon" ) );
                ActionList.Add( new IndexAddAction( "last_name", "tbl_user", "last_name" ) );
                ActionList.Add( new IndexAddAction( "first_name", "tbl_user", "first_name" ) );
                ActionList.Add( new IndexAddAction( "user_id", "tbl_user", "user_id" ) );
            }
            #endregion

            #region MSSQL indexes
            // Runs only when Utils.IsMSSQL() is true. A backend that is neither MySQL nor MSSQL
            // gets the single-column indexes from the non-MySQL branches above but none of these.
            // Each action lists several columns after the table name, in the order passed. On
            // MSSQL these sit alongside the single-column indexes already queued on the same
            // columns.
            if( Utils.IsMSSQL() )
            {
                // tbl_component.Project_ID gets no other index in this module, so on non-MSSQL
                // backends it stays unindexed.
                ActionList.Add( new IndexAddAction( "IX_tbl_component", "tbl_component", "Project_ID" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_component_special", "tbl_component_special", "Kiosk_ID" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_heartbeat", "tbl_heartbeat", "kiosk_id", "server_timestamp" ) );
                // Seven columns in one index, in the order listed. cur_rel_ID and hb_missed_email
                // are not indexed anywhere else in this module.
                ActionList.Add( new IndexAddAction( "IX_tbl_kiosk", "tbl_kiosk", "kiosk_name", "unit_name", "project_ID", "cur_rel_ID", "download_rel_ID", "hb_missed_email", "active" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_kiosk_email", "tbl_kiosk_email", "kiosk_id" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_kiosk_events", "tbl_kiosk_events", "kiosk_id", "severity", "event_database", "event_timestamp" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_kiosk_srvy", "tbl_kiosk_srvy", "kiosk_id", "timestamp" ) );
                // Five columns, starting with kiosk_id and screen_timestamp. screen_url is not
                // included, although MySQL indexes it separately.
                ActionList.Add( new IndexAddAction( "IX_tbl_kiosk_stats_det", "tbl_kiosk_stats_det", "kiosk_id", "screen_timestamp", "screen_title", "session_guid", "screen_category" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_kiosk_stats_master", "tbl_kiosk_stats_master", "kiosk_id", "session_begin_ts", "session_end_ts", "session_guid" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_kiosk_stats_working", "tbl_kiosk_stats_working", "kiosk_id", "session_guid" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_proj_fail", "tbl_proj_fail", "failtype_id", "project_id" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_project_to_owner", "tbl_project_to_owner", "project_id", "user_id" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_release", "tbl_release", "Project_ID" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_release_det", "tbl_release_det", "ID" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_srvy_ques", "tbl_srvy_ques", "Project_ID", "ID" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_status_hist", "tbl_status_hist", "kiosk_id", "severity_level", "status_timestamp" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_status_hist_det", "tbl_status_hist_det", "statushist_id", "failtype_id" ) );
                ActionList.Add( new IndexAddAction( "IX_tbl_update_history", "tbl_update_history", "kiosk_id", "session_guid" ) );
                // Same columns as the events composite, but severity comes first and kiosk_id
                // last.
                ActionList.Add( new IndexAddAction( "IX_tbl_urgent_events", "tbl_urgent_events", "severity", "event_database", "event_timestamp", "kiosk_id" ) );
            }
            #endregion

            #region FK constraints
            // Every foreign key is queued after all 26 table creations, so both tables of each
            // constraint are already in the queue. The last two arguments are false on every
            // constraint here. Twelve constraints are queued outside MySQL and eight on MySQL.
            ActionList.Add( new FKConstraintAddAction( "tbl_component_special", "FK_tbl_component_special_tbl_kiosk", "Kiosk_ID", "tbl_kiosk", "kiosk_id", false, false ) );
            ActionList.Add( new FKConstraintAddAction( "tbl_event_ignore_strings", "FK_PK_tbl_event_ignore_strings_tbl_project", "project_id", "tbl_project", "Project_ID", false, false ) );
            ActionList.Add( new FKConstraintAddAction( "tbl_kiosk", "FK_tbl_kiosk_tbl_project", "project_ID", "tbl_project", "Project_ID", false, false ) );
            // On MySQL the survey and stats tables get no foreign key to tbl_kiosk at all. Only
            // tbl_component_special references tbl_kiosk there.
            if( !Utils.IsMySQL() )
            {
                ActionList.Add( new FKConstraintAddAction( "tbl_kiosk_srvy", "FK_tbl_kiosk_srvy_tbl_kiosk", "kiosk_id", "tbl_kiosk", "kiosk_id", false, false ) );
                ActionList.Add( new FKConstraintAddAction( "tbl_kiosk_stats_det", "FK_tbl_kiosk_stats_det_tbl_kiosk", "kiosk_id", "tbl_kiosk", "kiosk_id", false, false ) );
                ActionList.Add( new FKConstraintAddAction( "tbl_kiosk_stats_master", "FK_tbl_kiosk_stats_master_tbl_kiosk", "kiosk_id", "tbl_kiosk", "kiosk_id", false, false ) );
                ActionList.Add( new FKConstraintAddAction( "tbl_kiosk_stats_working", "FK_tbl_kiosk_stats_working_tbl_kiosk", "kiosk_id", "tbl_kiosk", "kiosk_id", false, false ) );
            }
			// tbl_release references tbl_project on every backend.
			ActionList.Add(new FKConstraintAddAction("tbl_release", "FK_tbl_release_tbl_project", "Project_ID", "tbl_project", "Project_ID", false, false));
			// tbl_release_det carries two foreign keys: Comp_ID to tbl_component and ID to
			// tbl_release.
			ActionList.Add(new FKConstraintAddAction("tbl_release_det", "FK_tbl_release_det_tbl_component", "Comp_ID", "tbl_component", "Comp_ID", false, false));
			ActionList.Add(new FKConstraintAddAction("tbl_release_det", "FK_tbl_release_det_tbl_release", "ID", "tbl_release", "ID", false, false));
			// tbl_srvy_ques also carries two: Project_ID to tbl_project and ID to tbl_release.
			ActionList.Add(new FKConstraintAddAction("tbl_srvy_ques", "FK_tbl_srvy_ques_tbl_project", "Project_ID", "tbl_project", "Project_ID", false, false));
			ActionList.Add(new FKConstraintAddAction("tbl_srvy_ques", "FK_tbl_srvy_ques_tbl_release", "ID", "tbl_release", "ID", false, false));
			#endregion

			// Only MSSQL gets these seven procedures, each created with the same one-statement
			// body, select 1;.
			if( Utils.IsMSSQL() )
            {
                ActionList.Add( new StoredProcCreateAction( "sp_PagedComponents", "select 1;" ) );
                ActionList.Add( new StoredProcCreateAction( "sp_PagedContentUpdate", "select 1;" ) );
                ActionList.Add( new StoredProcCreateAction( "sp_PagedHeartbeat", "select 1;" ) );
                ActionList.Add( new StoredProcCreateAction( "sp_PagedKioskEvents", "select 1;" ) );
                ActionList.Add( new StoredProcCreateAction( "sp_PagedKioskUrgentEvents", "select 1;" ) );
                ActionList.Add( new StoredProcCreateAction( "sp_PagedRevFiles", "select 1;" ) );
                ActionList.Add( new StoredProcCreateAction( "sp_PagedSpecialComponents", "select 1;" ) );
            }

            #region Data inserts
            // tbl_conf
            ActionList.Add( new RowDataInsertAction( "tbl_conf", new string[] { }, new string[] { "'ds_version'", "'0.0.0'" } ) );
            // An empty column array means the values are given in table column order, which for
            // tbl_conf is parameter and then description. This row therefore stores
            // connection_hyperlink_format as the parameter. Each value is a ready-made SQL
            // literal, with strings already wrapped in single quotes.
            ActionList.Add( new RowDataInsertAction( "tbl_conf", new string[] { }, new string[] { "'connection_hyperlink_format'", "'http://%a:5800'" } ) );
            // 7.5 is quoted and lands in a character column, so it is stored as text; tbl_conf has
            // no numeric column.
            ActionList.Add( new RowDataInsertAction( "tbl_conf", new string[] { }, new string[] { "'service_hb_interval'", "'7.5'" } ) );

            // tbl_failtypes
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "1", "'Kiosk Missed Consecutive Heartbeats'", "'Sets the number of consecutive heartbeats that must be missed to trigger the severity level change.'", "0", "3", "400", "100" } ) );
            // The failtype rows also depend on column order. Their seven values map to
            // failtype_id, failtype_desc_short, failtype_desc_full, fail_hardoccur,
            // fail_occur_default, fail_sort_order and fail_group_id. For example, id 1 above gets
            // fail_hardoccur 0, fail_occur_default 3, sort order 400 and group 100, and this id 2
            // gets 1, 1, 300 and 100.
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "2", "'Monitored Device Reported Other Error Condition'", "'If any of the monitored devices attached to the kiosk report an error condition, such as offline, etc, this will cause this change in severity.'", "1", "1", "300", "100" } ) );
            // Group 200 appears only on this row. Group ids here match rows queued for
            // tbl_failtypes_group a few lines below only by value, since no foreign key links the
            // two tables.
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "3", "'Hard Drive Low on Space ( < 500M free )'", "'When the primary hard drive (C:) has less than 500 Megabytes of free space, this condition will cause a severity level change.'", "1", "1", "100", "200" } ) );
            // Ids 5 through 10 all use group 300 with fail_hardoccur 0. Their sort orders step
            // 100, 200 up to 600, and fail_occur_default alternates between error rows (1 or 2)
            // and warning rows (5).
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "5", "'Event log of type \"System Log\" - \"Error\"'", "'When the server receives an event log entry from the kiosk\'s System Event Log, where the severity is \"Error\", this condition will cause a severity level change.'", "0", "1", "100", "300" } ) );
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "6", "'Event log of type \"System Log\" - \"Warning\"'", "'When the server receives an event log entry from the kiosk\'s System Event Log, where the severity is \"Warning\", this condition will cause a severity level change.'", "0", "5", "200", "300" } ) );
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "7", "'Event log of type \"App Log (Dormero)\" - \"Error\"'", "'When the server receives an event log entry from the kiosk\'s Application Event Log, generated by Dormero, where the severity is \"Error\", this condition will cause a severity level change.'", "0", "1", "300", "300" } ) );
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "8", "'Event log of type \"App Log (Dormero)\" - \"Warning\"'", "'When the server receives an event log entry from the kiosk\'s Application Event Log, generated by Dormero, where the severity is \"Warning\", this condition will cause a severity level change.'", "0", "5", "400", "300" } ) );
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "9", "'Event log of type \"App Log (non-Dormero)\" - \"Error\"'", "'When the server receives an event log entry from the kiosk\'s Application Event Log, generated by an application other than Dormero, where the severity is \"Error\", this condition will cause a severity level change.'", "0", "2", "500", "300" } ) );
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "10", "'Event log of type \"App Log (non-Dormero)\" - \"Warning\"'", "'When the server receives an event log entry from the kiosk\'s Application Event Log, generated by an application other than Dormero, where the severity is \"Warning\", this condition will cause a severity level change.'", "0", "5", "600", "300" } ) );
            // Ids 11 and 12 return to group 100 with fail_hardoccur 1 and fail_occur_default 1,
            // sorted 100 and 200.
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "11", "'Monitored Device Reported Low Paper'", "'When a kiosk reports a low paper condition on any of the monitored devices, this condition will cause a severity level change.'", "1", "1", "100", "100" } ) );
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes", new string[] { },
                new string[] { "12", "'Monitored Device Reported Out of Paper'", "'When a kiosk reports an out-of-paper condition on any of the monitored devices, this condition will cause a severity level change.'", "1", "1", "200", "100" } ) );

            // tbl_failtypes_group
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes_group", new string[] { "fail_group_id", "fail_group_desc" }, new string[] { "100", "'Availibility Monitoring'" } ) );
            // Unlike the tbl_conf and tbl_failtypes rows, these inserts name their columns, so
            // they do not depend on column order.
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes_group", new string[] { "fail_group_id", "fail_group_desc" }, new string[] { "200", "'System Resources'" } ) );
            ActionList.Add( new RowDataInsertAction( "tbl_failtypes_group", new string[] { "fail_group_id", "fail_group_desc" }, new string[] { "300", "'Event Logs'" } ) );

            // tbl_project
            ActionList.Add( new IdInsertActionEnable( "tbl_project" ) );
            // The only insert that supplies a PriKeyIntColDef key value explicitly. It is also the
            // only one placed between IdInsertActionEnable and IdInsertActionDisable for its
            // table.
            ActionList.Add( new RowDataInsertAction( "tbl_project", new string[] { "project_id", "project", "active" }, new string[] { "1", "'Unassigned'", "1" } ) );
            // Queued right after the single insert, so the pair brackets nothing else.
            ActionList.Add( new IdInsertActionDisable( "tbl_project" ) );

            // tbl_user
            ActionList.Add( new RowDataInsertAction( "tbl_user",
                new string[] { "first_name", "last_name", "logon", "password", "active", "timestamp", "projmgmt", "kioskmgmt", "statsmgmt", "kiosks_view" },
                new string[] { "'Server'", "'Administrator'", "'admin'", "'admin'", "1", "'2005-09-28T16:51:43'", "1", "0", "0", "'details'" } ) );
            #endregion

            // Run's result is whatever PerformUpdate returns once the queue is complete. Run
            // itself inspects none of the queued actions and never returns early.
            return PerformUpdate();
        }
    }
}
