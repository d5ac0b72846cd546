/*
 * Defines a chain of database schema upgrade steps, one class per version, each built on
 * KWSDBStructUpgradeBase and given a three-part version number through its constructor. Each Run
 * method only adds action objects to ActionList, such as column, table, key, index, row, trigger,
 * raw SQL and callback actions, and then returns the bool from PerformUpdate. Within a step,
 * tables are queued before the foreign keys and indexes that name them, and new columns before
 * rows that fill them. Some steps branch on Globals.DatabaseEngineType to emit SQL Server or MySQL
 * specific statements.
 */
using System;

namespace QuaviTec {
    using CreateDB;
    using static CreateDB.Utils;

    /// <summary>
    /// Adding new user mobile columns and mobile notification tables
    /// </summary>
    class DB_4_6_4 : KWSDBStructUpgradeBase {
        /// <summary>
        /// Passes 4, 6, 4 to the base constructor as this step's version.
        /// </summary>
        public DB_4_6_4() : base(4, 6, 4) {}

        /// <summary>
        /// Adds the pushed id column and six mobile notification tables, then their foreign keys
        /// and indexes, and returns PerformUpdate's result.
        /// </summary>
        public bool Run() {
            #region Add new `android_push_id` column to `tbl_user_mobile` and index it
            // Adds a 1024-length string column to the existing tbl_user_mobile table. The trailing
            // true here is the same flag given to the optional notify_ts and read_ts columns
            // below.
            ActionList.Add(new ColumnAddAction("tbl_user_mobile", new ColumnDef("android_push_id", COLTYPE.COLTYPE_STRING, 1024, true)));
            // Queued right after the column it covers, since the index cannot be built on a column
            // that does not yet exist.
            ActionList.Add(new IndexAddAction("IX_tbl_user_mobile_android_push_id", "tbl_user_mobile", "android_push_id"));
            #endregion

            #region Create mobile notification status preference tables
            // The group, kiosk, project and site tables share one shape: a 16-byte GUID key named
            // through the last ColumnDef argument, an int target id, an int user_id and a bit
            // status_changes flag.
            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_mobile_notify_group", new ColumnDef[] {
                    new ColumnDef("notify_group_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_mobile_notify_group"),
                    new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("status_changes", COLTYPE.COLTYPE_BIT, 1, false)
                }
            )));

            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_mobile_notify_kiosk", new ColumnDef[] {
                    new ColumnDef("notify_kiosk_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_mobile_notify_kiosk"),
                    new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("status_changes", COLTYPE.COLTYPE_BIT, 1, false)
                }
            )));

            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_mobile_notify_project", new ColumnDef[] {
                    new ColumnDef("notify_project_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_mobile_notify_project"),
                    new ColumnDef("project_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("status_changes", COLTYPE.COLTYPE_BIT, 1, false)
                }
            )));

            // Holds queued notifications per user mobile row; queue_ts is created with false,
            // while notify_ts and read_ts are created with true.
            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_mobile_notify_queue", new ColumnDef[] {
                    new ColumnDef("notify_queue_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_mobile_notify_queue"),
                    new ColumnDef("user_mobile_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("notify_type", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("notify_summary", COLTYPE.COLTYPE_STRING, 500, false),
                    new ColumnDef("notify_msg", COLTYPE.COLTYPE_TEXT, 0, false),
                    new ColumnDef("queue_ts", COLTYPE.COLTYPE_DATETIME, 8, false),
                    new ColumnDef("notify_ts", COLTYPE.COLTYPE_DATETIME, 8, true),
                    new ColumnDef("read_ts", COLTYPE.COLTYPE_DATETIME, 8, true)
                }
            )));

            // notify_queue_id is a 16-byte GUID so it matches the key type of
            // tbl_mobile_notify_queue, which the foreign key added later references.
            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_mobile_notify_queue_extras", new ColumnDef[] {
                    new ColumnDef("extra_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_mobile_notify_queue_extras"),
                    new ColumnDef("notify_queue_id", COLTYPE.COLTYPE_GUID, 16, false),
                    new ColumnDef("extra_key", COLTYPE.COLTYPE_STRING, 50, false),
                    new ColumnDef("extra_value", COLTYPE.COLTYPE_STRING, 255, false)
                }
            )));

            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_mobile_notify_site", new ColumnDef[] {
                    new ColumnDef("notify_site_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_mobile_notify_site"),
                    new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("status_changes", COLTYPE.COLTYPE_BIT, 1, false)
                }
            )));
            #endregion

            #region Add foreign keys and indexes
            #region mobile notify group
            // Every foreign key comes after all six tables are queued. Both action arguments are
            // Cascade, so in SQL terms changes to the referenced group row carry into these
            // preference rows.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_group", 
                "FK_tbl_mobile_notify_group_tbl_group",
                "group_id", "tbl_group", "group_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            // Every preference table gets a second key to tbl_user on user_id, so a user's
            // preference rows follow that user row as well.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_group",
                "FK_tbl_mobile_notify_group_tbl_user",
                "user_id", "tbl_user", "user_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            // Each preference table gets single-column indexes on its target id, user_id and
            // status_changes.
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_group_group_id", "tbl_mobile_notify_group", "group_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_group_user_id", "tbl_mobile_notify_group", "user_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_group_status_changes", "tbl_mobile_notify_group", "status_changes"));
            #endregion

            #region mobile notify kiosk
            // Same pattern as the group table, pointing kiosk_id at tbl_kiosk.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_kiosk",
                "FK_tbl_mobile_notify_kiosk_tbl_kiosk",
                "kiosk_id", "tbl_kiosk", "kiosk_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_kiosk",
                "FK_tbl_mobile_notify_kiosk_tbl_user",
                "user_id", "tbl_user", "user_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_kiosk_kiosk_id", "tbl_mobile_notify_kiosk", "kiosk_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_kiosk_user_id", "tbl_mobile_notify_kiosk", "user_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_kiosk_status_changes", "tbl_mobile_notify_kiosk", "status_changes"));
            #endregion

            #region mobile notify project
            // The referenced column is passed as Project_ID, which differs in case from the other
            // referenced names in this step.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_project",
                "FK_tbl_mobile_notify_project_tbl_project",
                "project_id", "tbl_project", "Project_ID",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_project",
                "FK_tbl_mobile_notify_project_tbl_user",
                "user_id", "tbl_user", "user_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_project_project_id", "tbl_mobile_notify_project", "project_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_project_user_id", "tbl_mobile_notify_project", "user_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_project_status_changes", "tbl_mobile_notify_project", "status_changes"));
            #endregion

            #region mobile notify queue & extras
            // With Cascade here and on the extras key below, deleting a tbl_user_mobile row
            // removes its queued notifications and, through them, their extras rows.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_queue",
                "FK_tbl_mobile_notify_queue_tbl_user_mobile",
                "user_mobile_id", "tbl_user_mobile", "user_mobile_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            // Separate indexes on each timestamp column plus the composite one below.
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_queue_user_mobile_id", "tbl_mobile_notify_queue", "user_mobile_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_queue_queue_ts", "tbl_mobile_notify_queue", "queue_ts"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_queue_notify_ts", "tbl_mobile_notify_queue", "notify_ts"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_queue_read_ts", "tbl_mobile_notify_queue", "read_ts"));
            // Uses the string array form of IndexAddAction to index notify_ts and read_ts together
            // in that column order.
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_queue_notify_ts_read_ts", "tbl_mobile_notify_queue", new string[] { "notify_ts", "read_ts" }));

            // Must follow the queue table's creation because it references that table's GUID key.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_queue_extras",
                "FK_tbl_mobile_notify_queue_extras_tbl_mobile_notify_queue",
                "notify_queue_id", "tbl_mobile_notify_queue", "notify_queue_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_queue_extras_notify_queue_id", "tbl_mobile_notify_queue_extras", "notify_queue_id"));
            #endregion

            #region mobile notify site
            // Same pattern as the group table, pointing site_id at tbl_site.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_site",
                "FK_tbl_mobile_notify_site_tbl_site",
                "site_id", "tbl_site", "site_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            ActionList.Add(new FKConstraintAddAction(
                "tbl_mobile_notify_site",
                "FK_tbl_mobile_notify_site_tbl_user",
                "user_id", "tbl_user", "user_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_site_site_id", "tbl_mobile_notify_site", "site_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_site_user_id", "tbl_mobile_notify_site", "user_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_mobile_notify_site_status_changes", "tbl_mobile_notify_site", "status_changes"));
            #endregion
            #endregion

            // Nothing queued above touches the database until this call; its bool is returned to
            // the caller.
            return PerformUpdate();
        }
    }

    /// <summary>
    /// Adds server command interval columns and a new failure type that refers to them.
    /// </summary>
    class DB_4_6_1 : KWSDBStructUpgradeBase {
        public DB_4_6_1() : base(4, 6, 1) {}

        public bool Run() {
            // 600.ToString() yields the string "600", passed as the default along with its DF
            // constraint name, so existing site rows receive 600.
            ActionList.Add(new ColumnAddAction("tbl_site", new ColumnDef("server_cmd_delta", COLTYPE.COLTYPE_INT, 4, false, 600.ToString(), "DF_tbl_site_server_cmd_delta")));
            // The kiosk column gets no default, only the true flag.
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("server_cmd_delta", COLTYPE.COLTYPE_INT, 4, true)));

            // Given default 0 so existing tbl_failtypes rows get a value when the column is added.
            ActionList.Add(new ColumnAddAction("tbl_failtypes", new ColumnDef("new_status_default", COLTYPE.COLTYPE_INT, 4, false, "0", "DF_tbl_failtypes_new_status_default")));
            // Values are SQL literals: text carries its own single quotes, as in 'Other', while
            // numbers are bare. Group 400 is queued before the failtype row that names it as
            // fail_group_id.
            ActionList.Add(new RowDataInsertAction("tbl_failtypes_group", new string[] { "fail_group_id", "fail_group_desc" }, new string[] { "400", "'Other'" }));
            // Sets new_status_default to 1, so this insert must come after the column is added
            // above.
            ActionList.Add(new RowDataInsertAction("tbl_failtypes", new string[] { "failtype_id", "failtype_desc_short", "failtype_desc_full", "fail_hardoccur", "fail_occur_default", "fail_sort_order", "fail_group_id", "new_status_default" },
                new string[] { "13", "'Server Command Interval Low'", "'The kiosk has a server command interval that is lower than the default for a preset number of consecutive checks.'", "0", "5", "100", "400", "1" }
            ));

            return PerformUpdate();
        }
    }

    /// <summary>
    /// Clears invalid release file lengths, installs engine-specific triggers to keep them cleared,
    /// and adds content lock columns to tbl_kiosk.
    /// </summary>
    class DB_4_6_0 : KWSDBStructUpgradeBase {
        public DB_4_6_0() : base(4, 6, 0) {}

        /// <summary>
        /// The one-off update also catches zero (filelength &lt;= 0), while the triggers below only
        /// act when filelength is below zero, so a later zero is kept.
        /// </summary>
        public bool Run() {
            //Force non valid file lengths to NULL
            ActionList.Add(new RowDataUpdate("tbl_release_det", "filelength", "NULL", "filelength <= 0"));

            #region Add database specific triggers
            // Only two engine types are handled; any other throws before PerformUpdate is reached.
            switch (Globals.DatabaseEngineType) {
            case DatabaseEngineTypes.MicrosoftSQLServer:
                // SQL Server triggers run after the statement and update the table again, matching
                // affected rows by Change_ID against the table name returned by
                // GetDBTriggerTable(true).
                ActionList.Add(new TriggerCreateAction(
                    "tbl_release_det_ins_check_file_length_tgr", "tbl_release_det", TriggerTime.AfterAction, TriggerEvent.OnInsert,
                    new ActionItem[] { new RowDataUpdate("tbl_release_det", "filelength", "NULL", "filelength < 0 AND Change_ID IN (SELECT Change_ID FROM " + Utils.Database.GetDBTriggerTable(true) + ")") }
                ));
                // Same update as the insert trigger, fired on update instead.
                ActionList.Add(new TriggerCreateAction(
                    "tbl_release_det_upd_check_file_length_tgr", "tbl_release_det", TriggerTime.AfterAction, TriggerEvent.OnUpdate,
                    new ActionItem[] { new RowDataUpdate("tbl_release_det", "filelength", "NULL", "filelength < 0 AND Change_ID IN (SELECT Change_ID FROM " + Utils.Database.GetDBTriggerTable(true) + ")") }
                ));
                break;

            case DatabaseEngineTypes.MySQLServer:
                // MySQL triggers run before the row is stored and rewrite NEW.filelength directly,
                // so no second update of the table is needed; for example, an insert with -5 is
                // stored as NULL.
                ActionList.Add(new TriggerCreateAction(
                    "tbl_release_det_ins_check_file_length_tgr", "tbl_release_det", TriggerTime.BeforeAction, TriggerEvent.OnInsert,
                    new ActionItem[] { new GenericSQLStatementAction("IF NEW.filelength < 0 THEN set NEW.filelength = NULL; END IF;") }
                ));
                // Same body as the insert trigger, fired on update.
                ActionList.Add(new TriggerCreateAction(
                    "tbl_release_det_upd_check_file_length_tgr", "tbl_release_det", TriggerTime.BeforeAction, TriggerEvent.OnUpdate,
                    new ActionItem[] { new GenericSQLStatementAction("IF NEW.filelength < 0 THEN set NEW.filelength = NULL; END IF;") }
                ));
                break;

            default:
                // Aborts Run for an unsupported engine; the update queued above stays unexecuted
                // by this Run.
                throw (new System.Exception("Unknown database engine type."));
            }
            #endregion

            #region Add content lock columns
            // Both lock columns are added with true and no default.
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("ContentUpdateSession", COLTYPE.COLTYPE_GUID, 16, true)));
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("ContentUpdateBasePath", COLTYPE.COLTYPE_STRING, 255, true)));
            #endregion

            return PerformUpdate();
        }
    }

    /// <summary>
    /// Creates the schedule table and, on MySQL, makes its byte columns unsigned.
    /// </summary>
    class DB_4_5_9 : KWSDBStructUpgradeBase {
        public DB_4_5_9() : base(4, 5, 9) {}

        public bool Run() {
            #region Add schedule table
            // The TINYINT columns mode, interval, day_of_week and day_of_month carry defaults 0,
            // 0, 0 and 1 with named DF constraints.
            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_schedule", new ColumnDef[] {
                    new ColumnDef("schedule_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_schedule"),
                    new ColumnDef("description", COLTYPE.COLTYPE_STRING, 255, true),
                    new ColumnDef("mode", COLTYPE.COLTYPE_TINYINT, 1, false, "0", "DF_tbl_schedule_mode"),
                    new ColumnDef("interval", COLTYPE.COLTYPE_TINYINT, 1, false, "0", "DF_tbl_schedule_interval"),
                    new ColumnDef("active_start_date", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("active_end_date", COLTYPE.COLTYPE_DATETIME, 8, true),
                    new ColumnDef("start_time", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("duration", COLTYPE.COLTYPE_INT, 4, false, "0", "DF_tbl_schedule_duration"),
                    new ColumnDef("day_of_week", COLTYPE.COLTYPE_TINYINT, 1, false, "0", "DF_tbl_schedule_day_of_week"),
                    new ColumnDef("day_of_month", COLTYPE.COLTYPE_TINYINT, 1, false, "1", "DF_tbl_schedule_day_of_month")
                }
            )));
            #endregion

            #region MySQL: Convert byte columns to unsigned bytes
            // Must come after the table creation above. TINYINT is signed in MySQL (-128 to 127),
            // so each column is redeclared UNSIGNED (0 to 255) with the same default and NOT NULL
            // as its ColumnDef.
            if (Globals.DatabaseEngineType == DatabaseEngineTypes.MySQLServer) {
                // ActionList also accepts a raw SQL string, run as written, so this text is
                // MySQL-only syntax.
                ActionList.Add("ALTER TABLE tbl_schedule MODIFY mode TINYINT UNSIGNED DEFAULT 0 NOT NULL");
                // interval is a MySQL reserved word, so the column name is backquoted here.
                ActionList.Add("ALTER TABLE tbl_schedule MODIFY `interval` TINYINT UNSIGNED DEFAULT 0 NOT NULL");
                ActionList.Add("ALTER TABLE tbl_schedule MODIFY day_of_week TINYINT UNSIGNED DEFAULT 0 NOT NULL");
                ActionList.Add("ALTER TABLE tbl_schedule MODIFY day_of_month TINYINT UNSIGNED DEFAULT 1 NOT NULL");
            }
            #endregion

            return PerformUpdate();
        }
    }

    /// <summary>
    /// Makes the screenshot limit unsigned on MySQL and adds four screenshot permissions with their
    /// links.
    /// </summary>
    class DB_4_5_8 : KWSDBStructUpgradeBase {
        public DB_4_5_8() : base(4, 5, 8) {}

        public bool Run() {
            // max_kiosk_screenshots was added as TINYINT with default 5 in the 4.5.7 step. Signed
            // it would cap at 127, below the 255 stored in tbl_conf there.
            if (Globals.DatabaseEngineType == DatabaseEngineTypes.MySQLServer) {
                // The DEFAULT 5 is repeated here because MODIFY redeclares the column's whole
                // definition in MySQL.
                ActionList.Add("ALTER TABLE tbl_site MODIFY max_kiosk_screenshots TINYINT UNSIGNED DEFAULT 5 NOT NULL");
            }

            // Each permission gets a fixed GUID string, a name, a description and a scope from
            // PermRowTypes: Server, Site, Group and Project.
            ActionList.Add(new AddPermRowInsertAction("{E905343B-195A-4cf5-9F2C-3BD766269C65}", "View Server Screenshots", "Allows viewing and deleting of screenshots for all kiosks on the server.", AddPermRowInsertAction.PermRowTypes.Server));
            ActionList.Add(new AddPermRowInsertAction("{7F9DC751-C88D-4d75-846C-E0F3E4D16ED5}", "View Site Screenshots", "Allows viewing and deleting of screenshots for all kiosks in a site.", AddPermRowInsertAction.PermRowTypes.Site));
            ActionList.Add(new AddPermRowInsertAction("{8E12DCD5-8B46-4d0d-8970-F9424A5B84B8}", "View Group Screenshots", "Allows viewing and deleting of screenshots for all kiosks in a group.", AddPermRowInsertAction.PermRowTypes.Group));
            ActionList.Add(new AddPermRowInsertAction("{156F3788-7833-4add-A631-FD0896C7E425}", "View Project Screenshots", "Allows viewing and deleting of screenshots for all kiosks in a project.", AddPermRowInsertAction.PermRowTypes.Project));

            // Links refer to the permissions by the same GUID strings used above, so these must
            // match them exactly and be queued after them. The links run server to site, then site
            // to group and site to project.
            ActionList.Add(new AddPermLinkRowInsertAction("{E905343B-195A-4cf5-9F2C-3BD766269C65}", "{7F9DC751-C88D-4d75-846C-E0F3E4D16ED5}"));
            ActionList.Add(new AddPermLinkRowInsertAction("{7F9DC751-C88D-4d75-846C-E0F3E4D16ED5}", "{8E12DCD5-8B46-4d0d-8970-F9424A5B84B8}"));
            ActionList.Add(new AddPermLinkRowInsertAction("{7F9DC751-C88D-4d75-846C-E0F3E4D16ED5}", "{156F3788-7833-4add-A631-FD0896C7E425}"));

            return PerformUpdate();
        }
    }

    /// <summary>
    /// Adds screenshot limits and the kiosk screenshot and server command tables, each keyed to
    /// tbl_kiosk.
    /// </summary>
    class DB_4_5_7 : KWSDBStructUpgradeBase {
        public DB_4_5_7() : base(4, 5, 7) {}

        public bool Run() {
            #region tbl_conf
            // Values are quoted SQL literals; the parameter is given the text '255' in its
            // description column.
            ActionList.Add(new RowDataInsertAction("tbl_conf", new string[] { "parameter", "description" }, new string[] { "'max_kiosk_screenshots'", "'255'" }));
            #endregion

            #region tbl_site
            // Default 5 gives every existing site a limit when the column is added.
            ActionList.Add(new ColumnAddAction("tbl_site", new ColumnDef("max_kiosk_screenshots", COLTYPE.COLTYPE_TINYINT, 1, false, "5", "DF_tbl_site_max_kiosk_screenshots")));
            #endregion

            #region Add kiosk screenshot bookeeping table
            // Tracks screenshots with both a server and a kiosk timestamp and a 1024-length path.
            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_kiosk_screenshot", new ColumnDef[] {
                    new ColumnDef("kiosk_screenshot_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_kiosk_screenshot"),
                    new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("server_ts", COLTYPE.COLTYPE_DATETIME, 8, false),
                    new ColumnDef("kiosk_ts", COLTYPE.COLTYPE_DATETIME, 8, false),
                    new ColumnDef("screenshot_path", COLTYPE.COLTYPE_STRING, 1024, false)
                }
            )));
            #endregion
            
            #region Add server command table
            // use_kiosk_time defaults to 0; both sent timestamps are created with true.
            ActionList.Add(new TableCreateAction(new TableDef(
                "tbl_server_cmd",
                new ColumnDef[] {
                    new ColumnDef("server_cmd_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_server_cmd"),
                    new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("cmd", COLTYPE.COLTYPE_INT, 4, false),
                    new ColumnDef("cmd_added_ts", COLTYPE.COLTYPE_DATETIME, 8, false),
                    new ColumnDef("cmd_runafter_ts", COLTYPE.COLTYPE_DATETIME, 8, false),
                    new ColumnDef("use_kiosk_time", COLTYPE.COLTYPE_BIT, 1, false, "0", "DF_tbl_server_cmd_use_kiosk_time"),
                    new ColumnDef("cmd_sent_server_ts", COLTYPE.COLTYPE_DATETIME, 8, true),
                    new ColumnDef("cmd_sent_kiosk_ts", COLTYPE.COLTYPE_DATETIME, 8, true)
                }
            )));
            #endregion

            #region Add foreign keys and indexes
            // Cascade on both actions, so a kiosk's screenshot rows follow its tbl_kiosk row.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_kiosk_screenshot", "FK_tbl_kiosk_screenshot_tbl_kiosk", "kiosk_id",
                "tbl_kiosk", "kiosk_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            // Indexes the kiosk id and both timestamps.
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_screenshot_kiosk_id", "tbl_kiosk_screenshot", "kiosk_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_screenshot_server_ts", "tbl_kiosk_screenshot", "server_ts"));
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_screenshot_kiosk_ts", "tbl_kiosk_screenshot", "kiosk_ts"));

            // Same cascade as the screenshot table, for queued server commands.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_server_cmd", "FK_tbl_server_cmd_tbl_kiosk", "kiosk_id",
                "tbl_kiosk", "kiosk_id",
                FKConstraintAddAction.FKActions.Cascade,
                FKConstraintAddAction.FKActions.Cascade
            ));

            // Each timestamp column and kiosk_id of tbl_server_cmd gets its own index.
            ActionList.Add(new IndexAddAction("IX_tbl_server_cmd_cmd_added_ts", "tbl_server_cmd", "cmd_added_ts"));
            ActionList.Add(new IndexAddAction("IX_tbl_server_cmd_cmd_runafter_ts", "tbl_server_cmd", "cmd_runafter_ts"));
            ActionList.Add(new IndexAddAction("IX_tbl_server_cmd_cmd_sent_server_ts", "tbl_server_cmd", "cmd_sent_server_ts"));
            ActionList.Add(new IndexAddAction("IX_tbl_server_cmd_kiosk_id", "tbl_server_cmd", "kiosk_id"));
            ActionList.Add(new IndexAddAction("IX_tbl_server_cmd_cmd_sent_kiosk_ts", "tbl_server_cmd", "cmd_sent_kiosk_ts"));
            #endregion

            return PerformUpdate();
        }
    }

    /// <summary>
    /// Redefines the update history filename column and adds download cache columns.
    /// </summary>
    class DB_4_5_6 : KWSDBStructUpgradeBase {
        public DB_4_5_6() : base(4, 5, 6) {}

        public bool Run() {
            #region tbl_update_history
            // ColumnModAction redefines an existing column; here filename becomes a 255-length
            // string with the true flag.
            ActionList.Add(new ColumnModAction("tbl_update_history", new ColumnDef("filename", COLTYPE.COLTYPE_STRING, 255, true)));
            #endregion
            
            #region tbl_kiosk_grouprev
            // Added with true and no default, unlike the tbl_kiosk cache columns below.
            ActionList.Add(new ColumnAddAction("tbl_kiosk_grouprev", new ColumnDef("Dl_GroupRevId_Cache", COLTYPE.COLTYPE_INT, 4, true)));
            #endregion
            
            #region tbl_kiosk
            // Each kiosk cache column defaults to 0 through its own DF constraint, so existing
            // kiosks start at 0.
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("Dl_SiteRevId_Cache", COLTYPE.COLTYPE_INT, 4, false, "0", "DF_tbl_kiosk_Dl_SiteRevId_Cache")));
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("download_rel_ID_Cache", COLTYPE.COLTYPE_INT, 4, false, "0", "DF_tbl_kiosk_download_rel_ID_Cache")));
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("Dl_KioskRevId_Cache", COLTYPE.COLTYPE_INT, 4, false, "0", "DF_tbl_kiosk_Dl_KioskRevId_Cache")));
            #endregion
            
            return PerformUpdate();
        }
    }

    /// <summary>
    /// Adds the lic_model_num row to tbl_conf only when it is not already present.
    /// </summary>
    class DB_4_5_5 : KWSDBStructUpgradeBase {
        public DB_4_5_5() : base(4, 5, 5) {}

        public bool Run() {
            #region tbl_conf: add lic_model_num
            // A callback is used instead of RowDataInsertAction so the insert can depend on a
            // query made when the step runs.
            MethodInvoker callback = delegate(ActionItem ai) {
                System.Exception eX;
                int exists;
                // Counts existing rows for the parameter before any insert.
                string query = "SELECT COUNT(*) FROM tbl_conf WHERE parameter = 'lic_model_num'";
                object rObj;

                // A failed query rethrows the exception handed back through eX, stopping the
                // callback, using the action item's own SQL timeout.
                if (!Callbacks.Database.ExecuteScalar(query, ai.SQLExecuteTimeout, out rObj, out eX))
                    throw (eX);
                // A null, DBNull or unparsable result counts as 0 rows, which leads to the insert.
                if ((rObj == null) || (rObj == System.DBNull.Value) || !int.TryParse(rObj.ToString(), out exists))
                    exists = 0;
                // For example a count of 1 returns here, so running this step again adds no
                // duplicate row.
                if (exists > 0)
                    return;
                // Inserts the parameter with '0' in the description column, as tbl_conf rows in
                // the 4.5.7 step do with '255'.
                query = "INSERT INTO tbl_conf (parameter, description) VALUES('lic_model_num', '0')";
                if (!Callbacks.Database.ExecuteNonQuery(query, ai.SQLExecuteTimeout, out eX))
                    throw (eX);
            };
            // Wraps the callback as a queued action, so it runs when PerformUpdate runs, not here.
            ActionList.Add(new MethodInvokeAction(callback));
            #endregion
            
            return PerformUpdate();
        }
    }

    /// <summary>
    /// Redefines one tbl_site column.
    /// </summary>
    class DB_4_5_4 : KWSDBStructUpgradeBase {
        public DB_4_5_4() : base(4, 5, 4) {}

        public bool Run() {
            #region tbl_site_hyperlink_format
            // Redefines site_hyperlink_format as a 500-length string with the true flag.
            ActionList.Add(new ColumnModAction("tbl_site", new ColumnDef("site_hyperlink_format", COLTYPE.COLTYPE_STRING, 500, true)));
            #endregion
            
            return PerformUpdate();
        }
    }
}
