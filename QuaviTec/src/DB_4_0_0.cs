/*
 * Builds the ordered list of schema and data actions that upgrades the database to structure
 * version 4.0.0, then executes that list through the base class in one call. Run only queues items
 * on the inherited ActionList, and the queue is arranged so that tables exist before foreign keys
 * point at them and constraints and indexes go before the columns they cover. It also arranges for
 * data to be copied out of tbl_component and tbl_conf before those sources are dropped or deleted.
 * Engine checks through Utils and Globals.DatabaseEngineType choose between SQL Server and MySQL
 * variants of some steps, and PerformUpdate's result becomes Run's result.
 */
using System.Windows.Forms;
using CreateDB;
using System.Text.RegularExpressions;

namespace QuaviTec
{
    /// <summary>
    /// One upgrade step: the constructor fixes its target version, and Run fills the inherited
    /// ActionList and executes it.
    /// </summary>
    class DB_4_0_0 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Passes the 4, 0, 0 version constants to the base class; nothing else is prepared here,
        /// so all the work happens in Run.
        /// </summary>
        public DB_4_0_0()
            : base(LORNETIXConstants.MAJ_VERSION_4, LORNETIXConstants.MIN_VERSION_0, LORNETIXConstants.REV_0)
        {

        }

        /// <summary>
        /// Queues every action first and reaches the database only through the final PerformUpdate
        /// call, so the sequence below is the whole upgrade. A new item must be placed after the
        /// tables, constraints and data it depends on and before anything that removes them.
        /// </summary>
        public bool Run()
        {
            // SQL Server only: removes the paged stored procedures, drops the four kiosk foreign
            // keys that are re-added for every engine just after this block, and swaps the
            // tbl_user primary key.
            if (Utils.IsMSSQL())    
            {
                ActionList.Add(new StoredProcDropAction("sp_PagedComponents"));
                ActionList.Add(new StoredProcDropAction("sp_PagedContentUpdate"));
                ActionList.Add(new StoredProcDropAction("sp_PagedHeartbeat"));
                ActionList.Add(new StoredProcDropAction("sp_PagedKioskEvents"));
                ActionList.Add(new StoredProcDropAction("sp_PagedKioskUrgentEvents"));
                ActionList.Add(new StoredProcDropAction("sp_PagedRevFiles"));
                ActionList.Add(new StoredProcDropAction("sp_PagedSpecialComponents"));
                // Dropping these first lets the adds below reuse the same constraint names on SQL
                // Server; on other engines only the adds run.
                ActionList.Add(new FKConstraintDropAction("tbl_kiosk_stats_master", "FK_tbl_kiosk_stats_master_tbl_kiosk"));
                ActionList.Add(new FKConstraintDropAction("tbl_kiosk_stats_working", "FK_tbl_kiosk_stats_working_tbl_kiosk"));
                ActionList.Add(new FKConstraintDropAction("tbl_kiosk_stats_det", "FK_tbl_kiosk_stats_det_tbl_kiosk"));
                ActionList.Add(new FKConstraintDropAction("tbl_kiosk_srvy", "FK_tbl_kiosk_srvy_tbl_kiosk"));
                // The old key is removed before PK_tbl_user is added, since a table carries one
                // primary key; the foreign keys to tbl_user.user_id added later from tbl_roleperm
                // and tbl_user_custom_info reference this key.
                ActionList.Add(new ConstraintDropAction("tbl_user", "PK_tbl_kiosk_owner"));
                ActionList.Add(new PKConstraintAddAction("tbl_user", "PK_tbl_user", "user_id", true));
            }
            // Re-creates the four kiosk_id foreign keys to tbl_kiosk.kiosk_id on all engines,
            // under the names dropped above on SQL Server.
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_master", "FK_tbl_kiosk_stats_master_tbl_kiosk",
                "kiosk_id", "tbl_kiosk", "kiosk_id", true, true));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_working", "FK_tbl_kiosk_stats_working_tbl_kiosk",
                "kiosk_id", "tbl_kiosk", "kiosk_id", true, true));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_stats_det", "FK_tbl_kiosk_stats_det_tbl_kiosk",
                "kiosk_id", "tbl_kiosk", "kiosk_id", true, true));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_srvy", "FK_tbl_kiosk_srvy_tbl_kiosk",
                "kiosk_id", "tbl_kiosk", "kiosk_id", true, true));
            // Declared with the flag false and default 1, so projects already present get site_id
            // 1, the same id given to the Default Site row inserted further down.
            ActionList.Add(new ColumnAddAction("tbl_project", new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 0, false, "1", null)));
            // tbl_role must exist before FK_tbl_roleperm_tbl_role is added and before the four
            // role rows are inserted near the end.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_role",
                new PriKeyIntColDef("role_id", true, "PK_tbl_role"),
                new ColumnDef("role_name", COLTYPE.COLTYPE_ASTRING, 50, true),
                new ColumnDef("role_longdesc", COLTYPE.COLTYPE_TEXT, 0, true),
                new ColumnDef("role_bitval", COLTYPE.COLTYPE_BIGINT, 0, true),
                new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 0, true))));
            // Rows tie user_id and role_id to site_id, group_id and project_id columns; only
            // perms_bitval is declared with the flag false, and it receives a default of 0 further
            // down.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_roleperm",
                new PriKeyIntColDef("roleperm_id", true, "PK_tbl_roleperm"),
                new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("role_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("perms_bitval", COLTYPE.COLTYPE_BIGINT, 0, false),
                new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("project_id", COLTYPE.COLTYPE_INT, 0, true))));

            // Added straight after the table because tbl_project already exists; the tbl_roleperm
            // keys to tbl_role, tbl_user, tbl_group and tbl_site follow once each target is in
            // place.
            ActionList.Add(new FKConstraintAddAction("tbl_roleperm", "FK_tbl_roleperm_tbl_project", "project_id", "tbl_project", "Project_ID", true, true));

            // The site_id default on tbl_role is added only for SQL Server, while the perms_bitval
            // default on tbl_roleperm below applies on every engine.
            if (Utils.IsMSSQL())
            {
                ActionList.Add(new DefaultConstraintAddAction("tbl_role", "DF_tbl_role_site_id", "0", "site_id"));
            }
            ActionList.Add(new DefaultConstraintAddAction("tbl_roleperm", "DF_tbl_roleperms_perms_bitval", "0", "perms_bitval"));
            // Composite index with user_id leading, so it serves lookups by user alone as well as
            // by user together with site, group and project.
            ActionList.Add(new IndexAddAction("IX_tbl_roleperm_user_id", "tbl_roleperm", new string[] { "user_id", "site_id", "group_id", "project_id" }));
            // One of four foreign keys here built with false, false instead of true, true; the
            // other three are the tbl_site and tbl_group keys further down.
            ActionList.Add(new FKConstraintAddAction("tbl_roleperm", "FK_tbl_roleperm_tbl_role", "role_id", "tbl_role", "role_id", false, false));
            ActionList.Add(new FKConstraintAddAction("tbl_roleperm", "FK_tbl_roleperm_tbl_user", "user_id", "tbl_user", "user_id", true, true));
            
            // Unlike tbl_group, tbl_site, tbl_role and tbl_syscmd, this primary key is declared
            // with false, and its seed rows near the end are inserted with explicit ids and no
            // IdInsert enable/disable pair around them.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_custom_info_name_type",
                new PriKeyIntColDef("custom_info_name_type_id", false, "PK_tbl_custom_info_name_type"),
                new ColumnDef("custom_info_name", COLTYPE.COLTYPE_ASTRING, 25, false))));
            ActionList.Add(new TableCreateAction(new TableDef("tbl_custom_info_names",
                new PriKeyIntColDef("custom_info_name_id", true, "PK_tbl_custom_info_names"),
                new ColumnDef("custom_info_name", COLTYPE.COLTYPE_ASTRING, 50, false),
                new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("custom_info_name_type_id", COLTYPE.COLTYPE_INT, 0, false))));
            // Each custom info name points at one of the five name types seeded near the end.
            ActionList.Add(new FKConstraintAddAction("tbl_custom_info_names", "FK_tbl_custom_info_names_tbl_custom_info_name_type", "custom_info_name_type_id",
                                                    "tbl_custom_info_name_type", "custom_info_name_type_id", true, true));
            // Created here so FK_tbl_roleperm_tbl_group can follow at once; the owner_site_id key
            // to tbl_site waits until tbl_site exists.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_group",
                new PriKeyIntColDef("group_id", true, "PK_tbl_group"),
                new ColumnDef("group_name", COLTYPE.COLTYPE_ASTRING, 50, false),
                new ColumnDef("group_type", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("owner_site_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("Dl_GroupRevId", COLTYPE.COLTYPE_INT, 0, true))));
            ActionList.Add(new FKConstraintAddAction("tbl_roleperm", "FK_tbl_roleperm_tbl_group", "group_id", "tbl_group", "group_id", true, true));

            // tbl_group_group and tbl_group_project receive no foreign keys in this step.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_group_group",
                new PriKeyIntColDef("group_group_id", true, "PK_tbl_group_group"),
                new ColumnDef("group_parent_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("group_child_id", COLTYPE.COLTYPE_INT, 0, true))));
            ActionList.Add(new TableCreateAction(new TableDef("tbl_group_kiosk",
                new PriKeyIntColDef("group_kiosk_id", true, "PK_tbl_group_kiosk"),
                new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, true))));
            // Kiosk-to-group links are keyed to both tbl_kiosk and tbl_group, which both exist by
            // this point.
            ActionList.Add(new FKConstraintAddAction("tbl_group_kiosk", "FK_tbl_group_kiosk_tbl_kiosk", "kiosk_id", 
                "tbl_kiosk", "kiosk_id", true, true));
            ActionList.Add(new FKConstraintAddAction("tbl_group_kiosk", "FK_tbl_group_kiosk_tbl_group", "group_id", 
                "tbl_group", "group_id", true, true));
            ActionList.Add(new TableCreateAction(new TableDef("tbl_group_project",
                new PriKeyIntColDef("group_project_id", true, "PK_tbl_group_project"),
                new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("project_id", COLTYPE.COLTYPE_INT, 0, true))));
            ActionList.Add(new TableCreateAction(new TableDef("tbl_group_release",
                new PriKeyIntColDef("group_release_id", true, "PK_tbl_group_release"),
                new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("release_id", COLTYPE.COLTYPE_INT, 0, false))));
            // tbl_release is referenced through its ID column here, and likewise from
            // tbl_kiosk_release and tbl_project_release.
            ActionList.Add(new FKConstraintAddAction("tbl_group_release", "FK_tbl_group_release_tbl_release", "release_id", "tbl_release", "ID", true, true));
            // Kiosk and user custom values both reference tbl_custom_info_names through
            // item_name_id, with the value itself in item_data.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_kiosk_custom_info",
                new PriKeyIntColDef("kiosk_info_id", true, "PK_tbl_kiosk_custom_info"),
                new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("item_name_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("item_data", COLTYPE.COLTYPE_TEXT, 0, true))));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_custom_info", "FK_tbl_kiosk_custom_info_tbl_custom_info_names",
                                "item_name_id", "tbl_custom_info_names", "custom_info_name_id", true, true));
            // Both foreign keys of this table are queued after tbl_user_custom_info and its keys.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_kiosk_grouprev",
                new PriKeyIntColDef("KioskGroupRevId", true, "PK_tbl_kiosk_grouprev"),
                new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("Cur_GroupRevId", COLTYPE.COLTYPE_INT, 0, true))));
            ActionList.Add(new TableCreateAction(new TableDef("tbl_user_custom_info",
                new PriKeyIntColDef("user_info_id", true, "PK_tbl_user_custom_info"),
                new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("item_name_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("item_data", COLTYPE.COLTYPE_TEXT, 0, true))));
            ActionList.Add(new FKConstraintAddAction("tbl_user_custom_info", "FK_tbl_user_custom_info_tbl_user", "user_id",
                                "tbl_user", "user_id", true, true));
            ActionList.Add(new FKConstraintAddAction("tbl_user_custom_info", "FK_tbl_user_custom_info_tbl_custom_info_names",
                                "item_name_id", "tbl_custom_info_names", "custom_info_name_id", true, true));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_grouprev", "FK_tbl_kiosk_grouprev_tbl_group",
                "group_id", "tbl_group", "group_id", true, true));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_grouprev", "FK_tbl_kiosk_grouprev_tbl_kiosk",
                "kiosk_id", "tbl_kiosk", "kiosk_id", true, true));

            ActionList.Add(new TableCreateAction(new TableDef("tbl_kiosk_release",
                new PriKeyIntColDef("kiosk_release_id", true, "PK_tbl_kiosk_release"),
                new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("release_id", COLTYPE.COLTYPE_INT, 0, false))));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_release", "FK_tbl_kiosk_release_tbl_release", "release_id", "tbl_release", "ID", true, true));
            
            // Created before tbl_syscmd, so its kiosk key can go in immediately while its
            // syscmd_id key is queued only after tbl_syscmd exists.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_kiosk_syscmd",
                new PriKeyIntColDef("KioskSyscmdId", true, "PK_tbl_kiosk_syscmd"),
                new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("syscmd_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("PerformUpdateAfter", COLTYPE.COLTYPE_DATETIME, 0, true),
                new ColumnDef("SrvDownloadedAt", COLTYPE.COLTYPE_DATETIME, 0, true),
                new ColumnDef("SrvCompletedAt", COLTYPE.COLTYPE_DATETIME, 0, true))));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_syscmd", "FK_tbl_kiosk_syscmd_tbl_kiosk", "kiosk_id",
                "tbl_kiosk", "kiosk_id", true, true));

            ActionList.Add(new TableCreateAction(new TableDef("tbl_syscmd",
                new PriKeyIntColDef("syscmd_id", true, "PK_tbl_syscmd"),
                new ColumnDef("syscmd_desc", COLTYPE.COLTYPE_ASTRING, 50, true),
                new ColumnDef("syscmd_file", COLTYPE.COLTYPE_ASTRING, 80, true),
                new ColumnDef("syscmd_command", COLTYPE.COLTYPE_ASTRING, 20, true))));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk_syscmd", "FK_tbl_kiosk_syscmd_tbl_syscmd", 
                "syscmd_id", "tbl_syscmd", "syscmd_id", true, true));
            // tbl_site references tbl_group and tbl_project and is referenced from roles, role
            // permissions, custom info names, groups and devices, so all of those keys are queued
            // after this table; active is not null with default 1 under DF_tbl_site_active.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_site",
                new PriKeyIntColDef("site_id", true, "PK_tbl_site"),
                new ColumnDef("site_name", COLTYPE.COLTYPE_ASTRING, 50, true),
                new ColumnDef("site_pass", COLTYPE.COLTYPE_ASTRING, 10, true),
                new ColumnDef("site_smtp_server", COLTYPE.COLTYPE_ASTRING, 40, true),
                new ColumnDef("site_from_email", COLTYPE.COLTYPE_ASTRING, 50, true),
                new ColumnDef("site_hyperlink_format", COLTYPE.COLTYPE_ASTRING, 50, true),
                new ColumnDef("site_server_url", COLTYPE.COLTYPE_ASTRING, 50, true),
                new ColumnDef("default_project_id", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("file_server_host", COLTYPE.COLTYPE_ASTRING, 255, true),
                new ColumnDef("url_base_path", COLTYPE.COLTYPE_ASTRING, 255, true),
                new ColumnDef("active", COLTYPE.COLTYPE_BIT, 0, false, "1", "DF_tbl_site_active"))));
            // FK_tbl_role_tbl_site is skipped on MySQL, whereas the matching tbl_roleperm key
            // below is added on every engine.
            if (!Utils.IsMySQL())
            {
                ActionList.Add(new FKConstraintAddAction("tbl_role", "FK_tbl_role_tbl_site", "site_id", "tbl_site", "site_id", true, true));
            }
            ActionList.Add(new FKConstraintAddAction("tbl_roleperm", "FK_tbl_roleperm_tbl_site", "site_id", "tbl_site", "site_id", true, true));
            ActionList.Add(new FKConstraintAddAction("tbl_custom_info_names", "FK_tbl_custom_info_names_tbl_site", "site_id",
                "tbl_site", "site_id", true, true));
            // tbl_site.group_id and tbl_group.owner_site_id reference each other; the seed rows
            // later resolve this cycle by inserting the group with a NULL owner, then the site,
            // then setting the owner.
            ActionList.Add(new FKConstraintAddAction("tbl_site", "FK_tbl_site_tbl_group", "group_id", "tbl_group", "group_id", false, false));
            ActionList.Add(new FKConstraintAddAction("tbl_group", "FK_tbl_group_tbl_site", "owner_site_id",
                "tbl_site", "site_id", false, false));
            ActionList.Add(new FKConstraintAddAction("tbl_site", "FK_tbl_site_tbl_project", "default_project_id",
                "tbl_project", "project_id", false, false));

            // Holds project-to-release links; a custom action later fills it from existing
            // revisions.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_project_release",
                new PriKeyIntColDef("project_release_id", true, "PK_tbl_project_release"),
                new ColumnDef("project_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("release_id", COLTYPE.COLTYPE_INT, 0, false))));
            ActionList.Add(new FKConstraintAddAction("tbl_project_release", "FK_tbl_project_release_tbl_release", "release_id", "tbl_release", "ID", true, true));

            // dtUpdDT defaults to CURRENT_TIMESTAMP, and its flag is true on every engine except
            // MySQL, so the column is declared differently per engine.
            ActionList.Add(new TableCreateAction(new TableDef("tblDevice",
                new PriKeyIntColDef("lDeviceId", true, "PK_tblDevice"),
                new ColumnDef("vcDeviceGuid", COLTYPE.COLTYPE_CHAR, 40, false),
                new ColumnDef("vcDesc", COLTYPE.COLTYPE_ASTRING, 50, true),
                new ColumnDef("ISiteId", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("IUpdUserId", COLTYPE.COLTYPE_INT, 0, true),
                new ColumnDef("dtUpdDT", COLTYPE.COLTYPE_TIMESTAMP, 0, !Utils.IsMySQL(), "CURRENT_TIMESTAMP", "DF_tblDevice_dtUpdDT"))));
            ActionList.Add(new FKConstraintAddAction("tblDevice", "FK_tblDevice_tbl_site", "ISiteId", "tbl_site", "site_id", true, true));

            // This queue table gets no foreign key; date_added defaults to CURRENT_TIMESTAMP under
            // a named constraint.
            ActionList.Add(new TableCreateAction(new TableDef("tbl_chksum_queue",
                new PriKeyIntColDef("chksum_queue_id", true, "PK_tbl_chksum_queue"),
                new ColumnDef("release_det_id", COLTYPE.COLTYPE_INT, 0, false),
                new ColumnDef("local_file_path", COLTYPE.COLTYPE_TEXT, 0, false),
                new ColumnDef("date_added", COLTYPE.COLTYPE_TIMESTAMP, 0, false, "CURRENT_TIMESTAMP", "DF_tbl_chksum_queue_date_added"))));
            
            // The tbl_release indexes and FK_tbl_release_tbl_project are removed ahead of dropping
            // tbl_release.Project_ID further down; these drops are queued with
            // ALLOWFAIL_ALLENGINES instead of the default failure handling.
            ActionList.Add(new IndexDropAction("tbl_release", "tbl_release_project_id_idx"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);
            ActionList.Add(new IndexDropAction("tbl_release", "IX_tbl_release"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);
            ActionList.Add(new FKConstraintDropAction("tbl_release", "FK_tbl_release_tbl_project"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);            
            
            // Clears the Comp_ID index on tbl_release_det so the column can be dropped after its
            // component data has been copied.
            ActionList.Add(new IndexDropAction("tbl_release_det", "tbl_release_det_Comp_ID_idx"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);

            // These columns receive the component data copied by the engine-specific UPDATE below;
            // all are added with the flag true so existing rows can hold them before the copy
            // runs.
            ActionList.Add(new ColumnAddAction("tbl_release_det", new ColumnDef("Filename", COLTYPE.COLTYPE_TEXT, 0, true)));
            ActionList.Add(new ColumnAddAction("tbl_release_det", new ColumnDef("server_url", COLTYPE.COLTYPE_TEXT, 0, true)));
            ActionList.Add(new ColumnAddAction("tbl_release_det", new ColumnDef("client_path", COLTYPE.COLTYPE_TEXT, 0, true)));
            ActionList.Add(new ColumnAddAction("tbl_release_det", new ColumnDef("command", COLTYPE.COLTYPE_ASTRING, 20, true)));
            ActionList.Add(new ColumnAddAction("tbl_release_det", new ColumnDef("full_server_url", COLTYPE.COLTYPE_TEXT, 0, true)));
            ActionList.Add(new ColumnAddAction("tbl_release_det", new ColumnDef("checksum", COLTYPE.COLTYPE_CHAR, 32, true)));
            ActionList.Add(new ColumnAddAction("tbl_release_det", new ColumnDef("filelength", COLTYPE.COLTYPE_BIGINT, 0, true)));
            
            // Removing this key lets Comp_ID and tbl_component both be dropped later without a
            // constraint still pointing at them.
            ActionList.Add(new FKConstraintDropAction("tbl_release_det", "FK_tbl_release_det_tbl_component"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);
    
            // device_id links a kiosk to a tblDevice row; the first custom action queued later is
            // described as creating tblDevice entries for tbl_kiosk items.
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("device_id", COLTYPE.COLTYPE_INT, 0, true)));
            ActionList.Add(new FKConstraintAddAction("tbl_kiosk", "FK_tbl_kiosk_tblDevice",
                                            "device_id",
                                            "tblDevice", "lDeviceId", true, true));

            // Adds a primary key on tbl_soaplog with the same ALLOWFAIL_ALLENGINES failure type as
            // the tolerant drops.
            ActionList.Add(new PKConstraintAddAction("tbl_soaplog", "PK_tbl_soaplog", "soaplog_id", false), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);
            // The default constraint here and the index further on are removed before
            // download_sys_ID itself, since SQL Server refuses to drop a column that a default
            // constraint or index still depends on.
            ActionList.Add(new ConstraintDropAction("tbl_kiosk", "DF_tbl_kiosk_download_sys_ID"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);
            ActionList.Add(new FKConstraintDropAction("tbl_kiosk", "FK_tbl_kiosk_tbl_project"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);
            // Each revision counter is added not null with default 0 under its own named default,
            // so existing kiosks start at 0.
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("Cur_KioskRevId", COLTYPE.COLTYPE_INT, 0, false, "0", "DF_tbl_kiosk_Cur_KioskRevId")));
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("Dl_KioskRevId", COLTYPE.COLTYPE_INT, 0, false, "0", "DF_tbl_kiosk_Dl_KioskRevId")));
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("Cur_SiteRevId", COLTYPE.COLTYPE_INT, 0, false, "0", "DF_tbl_kiosk_Cur_SiteRevId")));
            ActionList.Add(new ColumnAddAction("tbl_kiosk", new ColumnDef("Dl_SiteRevId", COLTYPE.COLTYPE_INT, 0, false, "0", "DF_tbl_kiosk_Dl_SiteRevId")));

            ActionList.Add(new IndexDropAction("tbl_kiosk", "tbl_kiosk_download_sys_ID_idx"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);
            ActionList.Add(new ColumnDropAction("tbl_kiosk", "cur_sys_ID"));
            ActionList.Add(new ColumnDropAction("tbl_kiosk", "download_sys_ID"));

            // Gives cur_rel_ID a default of 0 for rows inserted from now on.
            ActionList.Add(new DefaultConstraintAddAction("tbl_kiosk", "DF_tbl_kiosk_cur_rel_ID", "0", "cur_rel_ID"));
            if (Utils.IsMSSQL())
            {   // This index doesn't exist in MySQL and it will return an error of the IndexDropAction runs
                ActionList.Add(new IndexDropAction("tbl_user", "tbl_user_logon_idx"));
            }

            if(Utils.IsMySQL())
            {   // indexes are unfortunately dependent on actual character type for MySQL, so we'll drop it directly.
                ActionList.Add(new IndexDropAction("tbl_user", "logon"));
            }
            
            // The logon index was dropped just above on either engine so this column can be
            // redefined; it is rebuilt under the single name tbl_user_logon_idx once both tbl_user
            // columns are changed.
            ActionList.Add(new ColumnModAction("tbl_user", new ColumnDef("logon", COLTYPE.COLTYPE_ASTRING, 20, false)));
            // Redefined at 32 characters before the password-hashing custom action queued later
            // converts the stored values.
            ActionList.Add(new ColumnModAction("tbl_user", new ColumnDef("password", COLTYPE.COLTYPE_ASTRING, 32, false)));
            ActionList.Add(new ColumnAddAction("tbl_user", new ColumnDef("default_site_id", COLTYPE.COLTYPE_INT, 0, true)));
            // No condition is given, so every existing user gets default_site_id 1, the id of the
            // Default Site inserted below.
            ActionList.Add(new RowDataUpdate("tbl_user", "default_site_id", "1"));
            ActionList.Add(new ColumnAddAction("tbl_user", new ColumnDef("email_address", COLTYPE.COLTYPE_ASTRING, 80, true)));
            // salt is added with the flag true, filled for every row, and only then redefined with
            // the flag false; the fill must stay between the add and the redefinition.
            ActionList.Add(new ColumnAddAction("tbl_user", new ColumnDef("salt", COLTYPE.COLTYPE_CHAR, 40, true)));
            // The value is an expression from the database layer rather than a literal, so the
            // server produces it during the update.
            ActionList.Add(new RowDataUpdate("tbl_user", "salt", Utils.Database.GetDBNewUIIDFunc()));
            ActionList.Add(new ColumnModAction("tbl_user", new ColumnDef("salt", COLTYPE.COLTYPE_CHAR, 40, false)));

            // Rebuilds the logon index after the column change, and adds a plain index on user_id.
            ActionList.Add(new IndexAddAction("tbl_user_logon_idx", "tbl_user", true, 
                                    true, new string[] { "logon" }));
            ActionList.Add(new IndexAddAction("IX_tbl_user", "tbl_user", new string[] { "user_id" }));

            // Identity insert is enabled only around inserts that supply explicit ids, one
            // enable/disable pair per table. Worked order: group 1 goes in with owner_site_id NULL
            // because site 1 does not exist yet, then site 1 pointing at group 1, then group 1's
            // owner is set to 1.
            ActionList.Add(new IdInsertActionEnable("tbl_group"));
            ActionList.Add(new RowDataInsertAction("tbl_group", new string[] { "group_id", "group_name", "group_type", "owner_site_id", "Dl_GroupRevId"},
                new string[] { "1", "'Default Site'", "1", "NULL", "NULL"}));
            ActionList.Add(new IdInsertActionDisable("tbl_group"));
            ActionList.Add(new IdInsertActionEnable("tbl_site"));
            // Values are SQL literal text: strings carry their own single quotes and NULL is
            // written unquoted.
            ActionList.Add(new RowDataInsertAction("tbl_site", new string[] { "site_id", "site_name", "site_pass", "default_project_id", "group_id" },
                new string[] { "1", "'Default Site'", "'dormero'", "NULL", "1"}));
            ActionList.Add(new IdInsertActionDisable("tbl_site"));
            ActionList.Add(new RowDataUpdate("tbl_group", "owner_site_id", "1" , "group_id = 1"));
            // Copies configuration values from tbl_conf into site 1; the value string carries the
            // site_id condition after the subquery, and these parameters are deleted from tbl_conf
            // at the end, so the copies must come first.
            ActionList.Add(new RowDataUpdate("tbl_site", "default_project_id", "(select description from tbl_conf where parameter = 'default_create_project_id') where site_id = 1"));
            ActionList.Add(new RowDataUpdate("tbl_site", "site_smtp_server", "(select description from tbl_conf where parameter = 'smtp_server') where site_id = 1"));
            ActionList.Add(new RowDataUpdate("tbl_site", "site_hyperlink_format", "(select description from tbl_conf where parameter = 'hyperlink_format') where site_id = 1"));
            ActionList.Add(new RowDataUpdate("tbl_site", "site_from_email", "(select description from tbl_conf where parameter = 'from_notify') where site_id = 1"));
            ActionList.Add(new RowDataUpdate("tbl_site", "site_server_url", "(select description from tbl_conf where parameter = 'server_url') where site_id = 1"));
            // Inserts four roles with fixed ids 1 to 4 and a NULL site_id; role_bitval values are
            // stored as given.
            ActionList.Add(new IdInsertActionEnable("tbl_role"));
            ActionList.Add(new RowDataInsertAction("tbl_role", new string[] { "role_id", "role_name", "role_bitval", "site_id" },
                new string[] { "1", "'Server Administrator'", "-1", "NULL"}));
            ActionList.Add(new RowDataInsertAction("tbl_role", new string[] { "role_id", "role_name", "role_bitval", "site_id" },
                new string[] { "2", "'Site Administrator'", "32512", "NULL"}));
            ActionList.Add(new RowDataInsertAction("tbl_role", new string[] { "role_id", "role_name", "role_bitval", "site_id" },
                new string[] { "3", "'Project Administrator'", "3112960", "NULL"}));
            ActionList.Add(new RowDataInsertAction("tbl_role", new string[] { "role_id", "role_name", "role_bitval", "site_id" },
                new string[] { "4", "'Project Read Only User'", "469762048", "NULL"}));
            ActionList.Add(new IdInsertActionDisable("tbl_role"));

            // Seeds the five name types with explicit ids and no identity-insert wrapping,
            // matching the false flag on this table's primary key.
            ActionList.Add(new RowDataInsertAction("tbl_custom_info_name_type", new string[] { "custom_info_name_type_id", "custom_info_name" },
                new string[] { "1", "'Kiosk'"}));
            ActionList.Add(new RowDataInsertAction("tbl_custom_info_name_type", new string[] { "custom_info_name_type_id", "custom_info_name" },
                new string[] { "2", "'User'"}));
            ActionList.Add(new RowDataInsertAction("tbl_custom_info_name_type", new string[] { "custom_info_name_type_id", "custom_info_name" },
                new string[] { "3", "'Site'"}));
            ActionList.Add(new RowDataInsertAction("tbl_custom_info_name_type", new string[] { "custom_info_name_type_id", "custom_info_name" },
                new string[] { "4", "'Project'"}));
            ActionList.Add(new RowDataInsertAction("tbl_custom_info_name_type", new string[] { "custom_info_name_type_id", "custom_info_name" },
                new string[] { "5", "'Group'"}));
            // Custom actions are queued after roles, sites and groups are seeded and before the
            // tbl_user columns kiosks_view, projmgmt, kioskmgmt and statsmgmt are dropped; the
            // third one's description names projmgmt.
            ActionList.Add(new CustomActionItem(false, "Create tblDevice entries for item in tbl_kiosk", CUSTOMACTIONTYPE.CAT_400_CREATEDEVICEFORKIOSK));
            ActionList.Add(new CustomActionItem(false, "Create site entries in tbl_roleperm for existing users", CUSTOMACTIONTYPE.CAT_400_CREATETBLROLEPERMSITE1));
            ActionList.Add(new CustomActionItem(false, "Create server admin entries in tbl_roleperm for existing projmgmt users", CUSTOMACTIONTYPE.CAT_400_CREATEADMINFORPROJMGMTUSERS));
            ActionList.Add(new CustomActionItem(false, "Create view-only entries in tbl_roleperm for existing users", CUSTOMACTIONTYPE.CAT_400_CREATENONADMINUSERS));
            // Queued before tbl_release.Project_ID is dropped further down.
            ActionList.Add(new CustomActionItem(false, "Create tbl_project_release entries for existing revisions", CUSTOMACTIONTYPE.CAT_400_CREATEPROJECTRELEASEITEMS));
            // Removes release details whose comp_id has no tbl_component row, so every remaining
            // row is matched by the join update below; for example, a detail with comp_id 7 when
            // no component 7 exists is deleted rather than left with empty copied columns.
            ActionList.Add(new RowDataDeleteAction("tbl_release_det", "comp_id not in (select comp_id from tbl_component)"));
            // The same copy in each engine's multi-table UPDATE syntax: SQL Server uses UPDATE
            // with a FROM clause and the join condition in WHERE, MySQL lists both tables after
            // UPDATE; any other engine value queues no copy.
            switch (Globals.DatabaseEngineType)
            {
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    // [filename] is bracket-quoted for SQL Server, and the CROSS JOIN filtered by
                    // the Comp_ID equality behaves as an inner join.
                    ActionList.Add(new GenericSQLStatementAction("update tbl_release_det set " +
                                                                    " tbl_release_det.[filename] = tbl_component.[filename], " +
                                                                    " tbl_release_det.description = tbl_component.description, " +
                                                                    " tbl_release_det.full_server_url = tbl_component.server_url, " +
                                                                    " tbl_release_det.client_path = tbl_component.client_path, " +
                                                                    " tbl_release_det.command = tbl_component.command " +
                                                                    " from tbl_release_det CROSS JOIN tbl_component Where tbl_release_det.Comp_ID = tbl_component.Comp_ID"));
                    break;
                case DatabaseEngineTypes.MySQLServer:
                    ActionList.Add(new GenericSQLStatementAction("update tbl_release_det, tbl_component set " +
                                                                    " tbl_release_det.filename = tbl_component.filename, " +
                                                                    " tbl_release_det.description = tbl_component.description, " +
                                                                    " tbl_release_det.full_server_url = tbl_component.server_url, " +
                                                                    " tbl_release_det.client_path = tbl_component.client_path, " +
                                                                    " tbl_release_det.command = tbl_component.command " +
                                                                    "where tbl_release_det.comp_id = tbl_component.comp_id"));
                    break;
            }
            // Both columns go only after the copy and the tbl_project_release custom action, which
            // come earlier in the list.
            ActionList.Add(new ColumnDropAction("tbl_release", "Project_ID"));
            ActionList.Add(new ColumnDropAction("tbl_release_det", "Comp_ID"));
            // Queued after the release detail columns are filled and Comp_ID is gone.
            ActionList.Add(new CustomActionItem(false, "Add kiosk-specific release items in release detail table", CUSTOMACTIONTYPE.CAT_400_CREATEKIOSKSPECIFICRELEASEITEMS));
            // Runs after password was redefined at 32 characters and salt was filled and made
            // required.
            ActionList.Add(new CustomActionItem(false, "Converting password column to hashed values", CUSTOMACTIONTYPE.CAT_400_HASHMD5USERPASS));

            // Seeds the system commands with explicit ids inside their own identity-insert pair.
            ActionList.Add(new IdInsertActionEnable("tbl_syscmd"));
            ActionList.Add(new RowDataInsertAction("tbl_syscmd", new string[] { "syscmd_id", "syscmd_desc", "syscmd_file", "syscmd_command" },
                new string[] { "1", "'Reboot the Kiosk'", "'reboot.bat'", "'service_cmd'" }));
            ActionList.Add(new RowDataInsertAction("tbl_syscmd", new string[] { "syscmd_id", "syscmd_desc", "syscmd_file", "syscmd_command" },
                new string[] { "2", "'Shutdown the Kiosk'", "'halt.bat'", "'service_cmd'" }));
            ActionList.Add(new RowDataInsertAction("tbl_syscmd", new string[] { "syscmd_id", "syscmd_desc", "syscmd_file", "syscmd_command" },
                new string[] { "3", "'Restart DormeRo'", "'KwRestart.bat'", "'cmd'" }));
            ActionList.Add(new IdInsertActionDisable("tbl_syscmd"));
            // The old tbl_user columns are dropped only after the tbl_roleperm custom actions
            // above.
            ActionList.Add(new ColumnDropAction("tbl_user", "kiosks_view"));
            ActionList.Add(new ColumnDropAction("tbl_user", "projmgmt"));
            ActionList.Add(new ColumnDropAction("tbl_user", "kioskmgmt"));
            ActionList.Add(new ColumnDropAction("tbl_user", "statsmgmt"));
            // tbl_component goes only now, after its data was copied into tbl_release_det and
            // FK_tbl_release_det_tbl_component was dropped.
            ActionList.Add(new TableDropAction("tbl_component"));
            ActionList.Add(new TableDropAction("tbl_component_special"));
            ActionList.Add(new TableDropAction("tbl_project_to_owner"));
            // Records 1, the id of the seeded site, under default_site_id in tbl_conf.
            ActionList.Add(new RowDataInsertAction("tbl_conf", new string[] { "parameter", "description" },
                new string[] { "'default_site_id'", "1" }));
            // Deletes the tbl_conf parameters whose values were copied into site 1, along with
            // connection_hyperlink_format, which is not copied.
            ActionList.Add(new RowDataDeleteAction("tbl_conf", "parameter in ('smtp_server','hyperlink_format','connection_hyperlink_format','from_notify','default_create_project_id','server_url')"));

            // The bool from PerformUpdate over the queued list is returned unchanged.
            return PerformUpdate();
        }
    }
}
