/*
 * Moves journal text out of tbl_kiosk_journal into a shared tbl_journal_entries table, keeping
 * each old kiosk_journal_id as its journal_entry_id, and reduces tbl_kiosk_journal to a link table
 * keyed by kiosk_id and journal_entry_id. It then adds matching link tables for sites, groups and
 * projects, one view per link table that shows the old column layout, and one stored procedure per
 * link table that inserts an entry and its link together. Run only queues actions on the inherited
 * ActionList and hands them to PerformUpdate at the end. The queue order matters: data is copied
 * before old columns are dropped, and link keys are filled in before constraints are added. The
 * stored procedure text is chosen by database engine.
 */
using CreateDB;
using System;
using System.Linq;

namespace QuaviTec
{
    /// <summary>
    /// Transfers kiosk journal rows to new tables, adds journal entries to sites 
    /// and groups and view tables that equate to the current tables but include some 
    /// additional data for replication exporting.
    /// </summary>
    class DB_4_5_3 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Passes 4, 5 and 3 to the base constructor, the same pattern the neighbouring upgrade
        /// classes use for their own numbers.
        /// </summary>
        public DB_4_5_3()
            : base(4, 5, 3)
        { 
        }

        /// <summary>
        /// Builds the whole action list first and returns whatever PerformUpdate reports. An
        /// unsupported engine type throws from the switch below before PerformUpdate is reached.
        /// </summary>
        public bool Run()
        {
            // Create the tbl_journal_entries table.
            ActionList.Add(new TableCreateAction("tbl_journal_entries", new ColumnDef[] {
                new PriKeyIntColDef("journal_entry_id", true, "PK_tbl_journal_entries"),
                new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 4, false),
                new ColumnDef("entry_date", COLTYPE.COLTYPE_DATETIME, 8, false),
                new ColumnDef("entry_summary", COLTYPE.COLTYPE_STRING, 50, true),
                new ColumnDef("entry_text", COLTYPE.COLTYPE_TEXT, 0, true),
                new ColumnDef("is_public", COLTYPE.COLTYPE_BIT, 1, true) }));

            // Add indexes on the tbl_journal_entries table.
            ActionList.Add(new IndexAddAction("IX_tbl_journal_entries_entry_date",
                "tbl_journal_entries", "entry_date"));
            // Indexes user_id as well as entry_date, so the foreign key to tbl_user added next has
            // an index on its referencing column.
            ActionList.Add(new IndexAddAction("IX_tbl_journal_entries_user_id",
                "tbl_journal_entries", "user_id"));

            // Add constraints on the tbl_journal_entries table.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_journal_entries", "FK_tbl_journal_entries_tbl_user", "user_id",
                "tbl_user", "user_id", true, true));

            // Enable inserting values into identity columns on the tbl_journal_entries table.
            ActionList.Add(new IdInsertActionEnable("tbl_journal_entries"));

            // Transfer the current tbl_kiosk_journal data into the tbl_journal_entries table.
            ActionList.Add(new RowDataInsertAction(
                "tbl_journal_entries",
                new string[] { "journal_entry_id", "user_id", "entry_date", "entry_summary", "entry_text",
                    "is_public"  },
                "(SELECT kiosk_journal_id AS journal_entry_id, user_id, entry_date, entry_summary, entry_text, is_public FROM tbl_kiosk_journal)"));

            // Disable inserting values into identity columns on the tbl_journal_entries table.
            ActionList.Add(new IdInsertActionDisable("tbl_journal_entries"));

            // Remove constraints, indexes and columns from the tbl_kiosk_journal table.
            ActionList.Add(new FKConstraintDropAction("tbl_kiosk_journal",
                "FK_tbl_kiosk_journal_tbl_user"));
            // Both indexes on tbl_kiosk_journal are dropped before their columns, because an index
            // that covers a column blocks dropping that column. The foreign key on user_id is
            // removed first for the same reason.
            ActionList.Add(new IndexDropAction("tbl_kiosk_journal",
                "IX_tbl_kiosk_journal_user_id"));
            // Must come before the entry_date column is dropped below.
            ActionList.Add(new IndexDropAction("tbl_kiosk_journal", 
                "IX_tbl_kiosk_journal_entry_date"));
            // These drops are safe only because RowDataInsertAction above has already copied
            // user_id, entry_date, entry_summary, entry_text and is_public into
            // tbl_journal_entries. Moving them earlier in the list would lose that data.
            ActionList.Add(new ColumnDropAction("tbl_kiosk_journal", "user_id"));
            ActionList.Add(new ColumnDropAction("tbl_kiosk_journal", "entry_date"));
            ActionList.Add(new ColumnDropAction("tbl_kiosk_journal", "entry_summary"));
            ActionList.Add(new ColumnDropAction("tbl_kiosk_journal", "entry_text"));
            ActionList.Add(new ColumnDropAction("tbl_kiosk_journal", "is_public"));

            // Modify the kiosk_journal_id, selecting it through the tbl_journal_entries.
            ActionList.Add(new ColumnAddAction("tbl_kiosk_journal",
                new ColumnDef("journal_entry_id", COLTYPE.COLTYPE_INT, 4, false, "0", "DF_tbl_kiosk_journal_journal_entry_id")));

            // The copied entries kept kiosk_journal_id as their journal_entry_id, so filling
            // journal_entry_id from kiosk_journal_id points each kiosk row at its own entry. For
            // example, kiosk row 42 gets journal_entry_id 42. This has to run before the foreign
            // key below, because the column's default of 0 would leave rows pointing at no
            // matching entry. It also has to run before kiosk_journal_id is dropped.
            ActionList.Add(new RowDataUpdate("tbl_kiosk_journal", 
                "journal_entry_id", "kiosk_journal_id"));

            // Add constraints and indexes to the tbl_kiosk_journal
            ActionList.Add(new FKConstraintAddAction(
                "tbl_kiosk_journal", "FK_tbl_kiosk_journal_tbl_journal_entries", 
                "journal_entry_id", "tbl_journal_entries",
                "journal_entry_id", true, true));
            // Indexes the join column used by vw_kiosk_journal and by the foreign key just added.
            ActionList.Add(new IndexAddAction("IX_tbl_kiosk_journal_journal_entry_id", 
                "tbl_kiosk_journal", "journal_entry_id"));
            
            // Change the journal entry id to not be an identity column (we handle
            // inserting into it explicitly now).
            ActionList.Add(new ColumnModAction("tbl_kiosk_journal", new ColumnDef("kiosk_journal_id",
                COLTYPE.COLTYPE_INT, 4, false, null, null, false, false, null)));

            // Change the primary key contraint on the tbl_kiosk_journal.
            ActionList.Add(new PKConstraintDropAction("tbl_kiosk_journal", "PK_tbl_kiosk_journal"));
            // The old primary key is dropped first, so the column can be removed. Any later action
            // that reads kiosk_journal_id would fail after this point.
            ActionList.Add(new ColumnDropAction("tbl_kiosk_journal", "kiosk_journal_id"));
            // The new composite key allows one kiosk to link to a given entry only once. Inserting
            // the same (kiosk_id, journal_entry_id) pair twice is rejected.
            ActionList.Add(new PKConstraintAddAction("tbl_kiosk_journal", "PK_tbl_kiosk_journal",
                new string[] { "kiosk_id", "journal_entry_id" }));

            // Set not null on journal_entry_id
            ActionList.Add(new ColumnModAction("tbl_kiosk_journal", new ColumnDef("journal_entry_id",
                COLTYPE.COLTYPE_INT, 4, false)));

            // remove the DF_tbl_kiosk_journal_journal_entry_id constraint since it will break inserts
            if(!CreateDB.Utils.IsMySQL())
                ActionList.Add(new ConstraintDropAction("tbl_kiosk_journal", "DF_tbl_kiosk_journal_journal_entry_id"));

            // Create the view for kiosk journal
            ActionList.Add(new ViewCreateAction("vw_kiosk_journal",
                "SELECT tbl_journal_entries.journal_entry_id AS kiosk_journal_id, "
                    + "tbl_kiosk_journal.kiosk_id, tbl_journal_entries.user_id, "
                    + "tbl_journal_entries.entry_date, tbl_journal_entries.entry_summary, "
                    + "tbl_journal_entries.entry_text, tbl_journal_entries.is_public "
                    + "FROM tbl_kiosk_journal "
                    + "INNER JOIN tbl_journal_entries "
                    + "ON tbl_kiosk_journal.journal_entry_id = tbl_journal_entries.journal_entry_id"));

            // Create the tbl_site_journal table.
            ActionList.Add(new TableCreateAction("tbl_site_journal", new ColumnDef[] {
                new PriKeyIntColDef("site_id", false, "PK_tbl_site_journal"),
                new PriKeyIntColDef("journal_entry_id", false, "PK_tbl_site_journal") }));

            // Create constraints and indexes
            ActionList.Add(new FKConstraintAddAction(
                "tbl_site_journal", "FK_tbl_site_journal_tbl_site", 
                "site_id", "tbl_site",
                "site_id", true, true));
            // Site link rows start the same way as kiosk links: a foreign key to the owner table,
            // then an index on the owner id.
            ActionList.Add(new IndexAddAction("IX_tbl_site_journal_site_id", 
                "tbl_site_journal", "site_id"));
            // A site link must name an existing entry, so the entry row has to be inserted before
            // its link row. sp_AddSiteJournalEntry below follows that order.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_site_journal", "FK_tbl_site_journal_tbl_journal_entries", 
                "journal_entry_id", "tbl_journal_entries",
                "journal_entry_id", true, true));
            // Supports the join in vw_site_journal and lookups from an entry back to the sites
            // that link it.
            ActionList.Add(new IndexAddAction("IX_tbl_site_journal_journal_entry_id", 
                "tbl_site_journal", "journal_entry_id"));

            // Create the view vw_site_journal
            ActionList.Add(new ViewCreateAction("vw_site_journal",
                "SELECT tbl_journal_entries.journal_entry_id AS site_journal_id, "
                    + "tbl_site_journal.site_id, tbl_journal_entries.user_id, "
                    + "tbl_journal_entries.entry_date, tbl_journal_entries.entry_summary, "
                    + "tbl_journal_entries.entry_text, tbl_journal_entries.is_public "
                    + "FROM tbl_site_journal "
                    + "INNER JOIN tbl_journal_entries "
                    + "ON tbl_site_journal.journal_entry_id = tbl_journal_entries.journal_entry_id"));

            // Create the tbl_group_journal table.
            ActionList.Add(new TableCreateAction("tbl_group_journal", new ColumnDef[] {
                new PriKeyIntColDef("group_id", false, "PK_tbl_group_journal"),
                new PriKeyIntColDef("journal_entry_id", false, "PK_tbl_group_journal") }));

            // Create constraints and indexes
            ActionList.Add(new FKConstraintAddAction(
                "tbl_group_journal", "FK_tbl_group_journal_tbl_group", 
                "group_id", "tbl_group",
                "group_id", true, true));
            // Group links get the same owner index as sites, on group_id.
            ActionList.Add(new IndexAddAction("IX_tbl_group_journal_group_id", 
                "tbl_group_journal", "group_id"));
            // A group link must reference an existing tbl_journal_entries row, just as site and
            // kiosk links do.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_group_journal", "FK_tbl_group_journal_tbl_journal_entries", 
                "journal_entry_id", "tbl_journal_entries",
                "journal_entry_id", true, true));
            // Indexes the join column used by vw_group_journal.
            ActionList.Add(new IndexAddAction("IX_tbl_group_journal_journal_entry_id", 
                "tbl_group_journal", "journal_entry_id"));            

            // Create the view vw_group_journal
            ActionList.Add(new ViewCreateAction("vw_group_journal",
                "SELECT tbl_journal_entries.journal_entry_id AS group_journal_id, "
                    + "tbl_group_journal.group_id, tbl_journal_entries.user_id, "
                    + "tbl_journal_entries.entry_date, tbl_journal_entries.entry_summary, "
                    + "tbl_journal_entries.entry_text, tbl_journal_entries.is_public "
                    + "FROM tbl_group_journal "
                    + "INNER JOIN tbl_journal_entries "
                    + "ON tbl_group_journal.journal_entry_id = tbl_journal_entries.journal_entry_id"));

            // Create the tbl_project_journal table.
            ActionList.Add(new TableCreateAction("tbl_project_journal", new ColumnDef[] {
                new PriKeyIntColDef("project_id", false, "PK_tbl_project_journal"),
                new PriKeyIntColDef("journal_entry_id", false, "PK_tbl_project_journal") }));

            // Create constraints and indexes
            ActionList.Add(new FKConstraintAddAction(
                "tbl_project_journal", "FK_tbl_project_journal_tbl_project", 
                "project_id", "tbl_project",
                "project_id", true, true));
            // Project links repeat the pattern, keyed on project_id.
            ActionList.Add(new IndexAddAction("IX_tbl_project_journal_project_id", 
                "tbl_project_journal", "project_id"));
            // The entry must exist before a project link is inserted, which
            // sp_AddProjectJournalEntry below ensures.
            ActionList.Add(new FKConstraintAddAction(
                "tbl_project_journal", "FK_tbl_project_journal_tbl_journal_entries", 
                "journal_entry_id", "tbl_journal_entries",
                "journal_entry_id", true, true));
            // Indexes the join column used by vw_project_journal.
            ActionList.Add(new IndexAddAction("IX_tbl_project_journal_journal_entry_id", 
                "tbl_project_journal", "journal_entry_id"));

            // Create the view vw_project_journal
            ActionList.Add(new ViewCreateAction("vw_project_journal",
                "SELECT tbl_journal_entries.journal_entry_id AS project_journal_id, "
                    + "tbl_project_journal.project_id, tbl_journal_entries.user_id, "
                    + "tbl_journal_entries.entry_date, tbl_journal_entries.entry_summary, "
                    + "tbl_journal_entries.entry_text, tbl_journal_entries.is_public "
                    + "FROM tbl_project_journal "
                    + "INNER JOIN tbl_journal_entries "
                    + "ON tbl_project_journal.journal_entry_id = tbl_journal_entries.journal_entry_id"));

            // Add stored procedure to create a new journal entry for a site and link it.
            // Pay attention to differences in insert/values sql syntax between mysql and sql server.
            string site_sp, project_sp, group_sp, kiosk_sp;
            // Only the procedure text is built here. Nothing is sent to the database until
            // PerformUpdate runs the queued actions.
            switch (Globals.DatabaseEngineType)
            {
                // In the SQL Server bodies, SET NOCOUNT ON suppresses the row-count messages from
                // the two inserts, so the final SELECT is the result set the caller reads. BEGIN
                // TRAN and COMMIT TRAN make the entry and its link commit together.
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    // Returns the new id under the column name kiosk_journal_id, the same name
                    // vw_kiosk_journal uses for it. For example, if the new entry gets identity
                    // 17, tbl_kiosk_journal gets (kiosk_id, 17) and the caller receives one row
                    // with kiosk_journal_id 17.
                    kiosk_sp = "CREATE PROCEDURE [sp_AddKioskJournalEntry] "
                                + "@kiosk_id INT, @user_id INT, @entry_date DATETIME, "
                                + "@entry_summary NVARCHAR(50), @entry_text NTEXT, @is_public TINYINT "
                                + "AS BEGIN "
                                + "DECLARE @rv INT "
                                + "SET NOCOUNT ON "
                                + "BEGIN TRAN "
                                + "INSERT INTO tbl_journal_entries (user_id, entry_date, entry_summary, entry_text, is_public) "
                                + "VALUES(@user_id, @entry_date, @entry_summary, "
                                    + "@entry_text, @is_public) "
                                + "SELECT @rv=@@IDENTITY "
                                + "INSERT INTO tbl_kiosk_journal (kiosk_id, journal_entry_id) "
                                    + "VALUES(@kiosk_id, @rv) "
                                + "COMMIT TRAN "
                                + "SET NOCOUNT OFF "
                                + "SELECT 'kiosk_journal_id' = @rv "
                                + "RETURN "
                                + "END "
                                + ";";
                    // Differs from the kiosk procedure only in its link table, its first parameter
                    // and its result column, project_journal_id.
                    project_sp = "CREATE PROCEDURE [sp_AddProjectJournalEntry] "
                                + "@project_id INT, @user_id INT, @entry_date DATETIME, "
                                + "@entry_summary NVARCHAR(50), @entry_text NTEXT, @is_public TINYINT "
                                + "AS BEGIN "
                                + "DECLARE @rv INT "
                                + "SET NOCOUNT ON "
                                + "BEGIN TRAN "
                                + "INSERT INTO tbl_journal_entries (user_id, entry_date, entry_summary, entry_text, is_public) "
                                + "VALUES(@user_id, @entry_date, @entry_summary, "
                                    + "@entry_text, @is_public) "
                                + "SELECT @rv=@@IDENTITY "
                                + "INSERT INTO tbl_project_journal (project_id, journal_entry_id) "
                                    + "VALUES(@project_id, @rv) "
                                + "COMMIT TRAN "
                                + "SET NOCOUNT OFF "
                                + "SELECT 'project_journal_id' = @rv "
                                + "RETURN "
                                + "END "
                                + ";";
                    // Same shape, linking through tbl_group_journal and returning
                    // group_journal_id.
                    group_sp = "CREATE PROCEDURE [sp_AddGroupJournalEntry] "
                                + "@group_id INT, @user_id INT, @entry_date DATETIME, "
                                + "@entry_summary NVARCHAR(50), @entry_text NTEXT, @is_public TINYINT "
                                + "AS BEGIN "
                                + "DECLARE @rv INT "
                                + "SET NOCOUNT ON "
                                + "BEGIN TRAN "
                                + "INSERT INTO tbl_journal_entries (user_id, entry_date, entry_summary, entry_text, is_public) "
                                + "VALUES(@user_id, @entry_date, @entry_summary, "
                                    + "@entry_text, @is_public) "
                                + "SELECT @rv=@@IDENTITY "
                                + "INSERT INTO tbl_group_journal (group_id, journal_entry_id) "
                                    + "VALUES(@group_id, @rv) "
                                + "COMMIT TRAN "
                                + "SET NOCOUNT OFF "
                                + "SELECT 'group_journal_id' = @rv "
                                + "RETURN "
                                + "END "
                                + ";";
                    // Same shape, linking through tbl_site_journal and returning site_journal_id,
                    // the alias used by vw_site_journal.
                    site_sp = "CREATE PROCEDURE [sp_AddSiteJournalEntry] "
                                + "@site_id INT, @user_id INT, @entry_date DATETIME, "
                                + "@entry_summary NVARCHAR(50), @entry_text NTEXT, @is_public TINYINT "
                                + "AS BEGIN "
                                + "DECLARE @rv INT "
                                + "SET NOCOUNT ON "
                                + "BEGIN TRAN "
                                + "INSERT INTO tbl_journal_entries (user_id, entry_date, entry_summary, entry_text, is_public) "
                                + "VALUES(@user_id, @entry_date, @entry_summary, "
                                    + "@entry_text, @is_public) "
                                + "SELECT @rv=@@IDENTITY "
                                + "INSERT INTO tbl_site_journal (site_id, journal_entry_id) "
                                    + "VALUES(@site_id, @rv) "
                                + "COMMIT TRAN "
                                + "SET NOCOUNT OFF "
                                + "SELECT 'site_journal_id' = @rv "
                                + "RETURN "
                                + "END "
                                + ";";
                    // All four SQL Server strings are assigned by this point.
                    break;
                // In the MySQL bodies, parameters carry an underscore prefix so they stay distinct
                // from the column names in the same statements. @rv is a session user variable
                // here rather than a declared local. SQL SECURITY INVOKER runs each procedure with
                // the caller's privileges, and the statements are separated by semicolons inside a
                // single string.
                case DatabaseEngineTypes.MySQLServer:
                    // Unlike the SQL Server version, this one returns the id row before COMMIT,
                    // still under the name kiosk_journal_id. Callers therefore see the same column
                    // name on either engine.
                    kiosk_sp = "CREATE PROCEDURE sp_AddKioskJournalEntry"
                                + "("
                                + "IN _kiosk_id INT,"
                                + "IN _user_id INT,"
                                + "IN _entry_date DATETIME,"
                                + "IN _entry_summary VARCHAR(50),"
                                + "IN _entry_text TEXT,"
                                + "IN _is_public TINYINT"
                                + ")"
                                + "SQL SECURITY INVOKER "
                                + "BEGIN "
                                + "START TRANSACTION;"
                                + "INSERT INTO tbl_journal_entries (user_id, entry_date, entry_summary, entry_text, is_public) "
                                + "VALUES(_user_id, _entry_date, _entry_summary, "
                                    + "_entry_text, _is_public);"
                                + "SELECT @@IDENTITY INTO @rv;"
                                + "INSERT INTO tbl_kiosk_journal (kiosk_id, journal_entry_id) "
                                    + "VALUES(_kiosk_id, @rv);"
                                + "SELECT @rv AS kiosk_journal_id;"
                                + "COMMIT;"
                                + "END";
                    // Matches the SQL Server project procedure's parameters and result column, in
                    // MySQL syntax.
                    project_sp = "CREATE PROCEDURE sp_AddProjectJournalEntry"
                                + "("
                                + "IN _project_id INT,"
                                + "IN _user_id INT,"
                                + "IN _entry_date DATETIME,"
                                + "IN _entry_summary VARCHAR(50),"
                                + "IN _entry_text TEXT,"
                                + "IN _is_public TINYINT"
                                + ")"
                                + "SQL SECURITY INVOKER "
                                + "BEGIN "
                                + "START TRANSACTION;"
                                + "INSERT INTO tbl_journal_entries (user_id, entry_date, entry_summary, entry_text, is_public) "
                                + "VALUES(_user_id, _entry_date, _entry_summary, "
                                    + "_entry_text, _is_public);"
                                + "SELECT @@IDENTITY INTO @rv;"
                                + "INSERT INTO tbl_project_journal (project_id, journal_entry_id) "
                                    + "VALUES(_project_id, @rv);"
                                + "SELECT @rv AS project_journal_id;"
                                + "COMMIT;"
                                + "END";
                    // Matches the SQL Server group procedure, returning group_journal_id.
                    group_sp = "CREATE PROCEDURE sp_AddGroupJournalEntry"
                                + "("
                                + "IN _group_id INT,"
                                + "IN _user_id INT,"
                                + "IN _entry_date DATETIME,"
                                + "IN _entry_summary VARCHAR(50),"
                                + "IN _entry_text TEXT,"
                                + "IN _is_public TINYINT"
                                + ")"
                                + "SQL SECURITY INVOKER "
                                + "BEGIN "
                                + "START TRANSACTION;"
                                + "INSERT INTO tbl_journal_entries (user_id, entry_date, entry_summary, entry_text, is_public) "
                                + "VALUES(_user_id, _entry_date, _entry_summary, "
                                    + "_entry_text, _is_public);"
                                + "SELECT @@IDENTITY INTO @rv;"
                                + "INSERT INTO tbl_group_journal (group_id, journal_entry_id) "
                                    + "VALUES(_group_id, @rv);"
                                + "SELECT @rv AS group_journal_id;"
                                + "COMMIT;"
                                + "END";
                    // Matches the SQL Server site procedure, returning site_journal_id.
                    site_sp = "CREATE PROCEDURE sp_AddSiteJournalEntry"
                                + "("
                                + "IN _site_id INT,"
                                + "IN _user_id INT,"
                                + "IN _entry_date DATETIME,"
                                + "IN _entry_summary VARCHAR(50),"
                                + "IN _entry_text TEXT,"
                                + "IN _is_public TINYINT"
                                + ")"
                                + "SQL SECURITY INVOKER "
                                + "BEGIN "
                                + "START TRANSACTION;"
                                + "INSERT INTO tbl_journal_entries (user_id, entry_date, entry_summary, entry_text, is_public) "
                                + "VALUES(_user_id, _entry_date, _entry_summary, "
                                    + "_entry_text, _is_public);"
                                + "SELECT @@IDENTITY INTO @rv;"
                                + "INSERT INTO tbl_site_journal (site_id, journal_entry_id) "
                                    + "VALUES(_site_id, @rv);"
                                + "SELECT @rv AS site_journal_id;"
                                + "COMMIT;"
                                + "END";
                    // All four MySQL strings are assigned by this point.
                    break;
                // Any other engine type ends up here.
                default:
                    // Throwing here means the four procedure strings are always definitely
                    // assigned on the paths that reach the actions below, as C# requires. It also
                    // means PerformUpdate is never called for an unknown engine.
                    throw new Exception("Invalid database engine type.");
            }
            // Each procedure is created before its execute permission is granted, because a grant
            // needs the procedure to already exist.
            ActionList.Add(new StoredProcCreateAction(kiosk_sp));
            // Grants execute on the procedure created just above, by the same name it was created
            // with.
            ActionList.Add(new StoredProcGrantExecuteAction("sp_AddKioskJournalEntry"));
            // The project procedure is created and then granted, in the same order as the kiosk
            // pair.
            ActionList.Add(new StoredProcCreateAction(project_sp));
            ActionList.Add(new StoredProcGrantExecuteAction("sp_AddProjectJournalEntry"));
            // The group procedure follows the same create-then-grant order.
            ActionList.Add(new StoredProcCreateAction(group_sp));
            ActionList.Add(new StoredProcGrantExecuteAction("sp_AddGroupJournalEntry"));
            // The site procedure is last in the sequence; its grant follows on the next line.
            ActionList.Add(new StoredProcCreateAction(site_sp));
            ActionList.Add(new StoredProcGrantExecuteAction("sp_AddSiteJournalEntry"));

            // On MySQL, FLUSH PRIVILEGES reloads the grant tables after the four grants above. It
            // is queued only for that engine.
            if (Utils.IsMySQL())
                ActionList.Add(new GenericSQLStatementAction("FLUSH PRIVILEGES"));

            // Runs every queued action in the order it was added and returns the result as this
            // method's result.
            return PerformUpdate();
        }

    }
}
