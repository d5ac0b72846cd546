/*
 * Adds a server-type permission row, then migrates kiosk event logs from tbl_kiosk_events and
 * tbl_urgent_events into two new tables. tbl_event_sources holds each source name once.
 * tbl_event_entries holds one row per kiosk_id, client_eventlog_id and event_timestamp, with
 * standard and urgent flags. Steps are queued in dependency order: delete orphans, fill sources,
 * create entries with keys and indexes, copy standard events, flag and delete urgent duplicates,
 * copy the remaining urgent events, then drop the old tables. Engine-specific SQL is chosen by
 * switches over DatabaseEngineType.
 */
using System;
using System.Windows.Forms;
using CS_Database_Lib;

namespace QuaviTec
{
    class DB_4_4_2 : KWSDBStructUpgradeBase
    {
        #region Constructors

        public DB_4_4_2()
            : base(4, 4, 2)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Data steps that scan the old event tables pass 3600 seconds as the second Add argument;
        /// the schema steps pass none.
        /// </summary>
        public bool Run()
        {
            // Add the server events report permission
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_permissions", new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" }, new string[] { "'{D069D1B5-6D02-494d-8B99-C36EB3A4FD0A}'", "'View Server Event Logs'",
                "'Allows a user to view the DormeRo Server event log report.'", ((int)BasePermission.PermType.typ_server).ToString() }));

            #region Create Event Log Migration

            // Due to the amount of data in these tables, we need to allow the process a lot of time to run. Set to 1 hour.

            #region Delete orphan events

            // Delete orphan events that do not have a reference to a kiosk. This normally only happens when a kiosk is reused and re-registered fresh.
            ActionList.Add(new CreateDB.RowDataDeleteAction("tbl_kiosk_events", "kiosk_id IS NULL OR kiosk_id NOT IN (SELECT kiosk_id FROM tbl_kiosk)"), 3600);
            // Both orphan deletes come first because tbl_event_entries gets a kiosk_id foreign key
            // to tbl_kiosk. Events whose kiosk is NULL or gone could not be copied into it.
            ActionList.Add(new CreateDB.RowDataDeleteAction("tbl_urgent_events", "kiosk_id IS NULL OR kiosk_id NOT IN (SELECT kiosk_id FROM tbl_kiosk)"), 3600);

            #endregion

            #region Create Source Table

            // Create sources table
            ActionList.Add(new CreateDB.TableCreateAction(
                new CreateDB.TableDef("tbl_event_sources",
                new CreateDB.ColumnDef[]
                {
                    new CreateDB.PriKeyIntColDef("event_source_id", true, "PK_tbl_event_source"),
                    new CreateDB.ColumnDef("event_source_name", CreateDB.COLTYPE.COLTYPE_STRING, 100, true) // unique
                })));

            // Create index for event entries
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_event_sources_event_source_name", "tbl_event_sources", true, true, "event_source_name"));

            // Insert the distinct list of source names in the transfer table
            ActionList.Add(new CreateDB.GenericSQLStatementAction("INSERT INTO tbl_event_sources (event_source_name) SELECT event_source FROM tbl_kiosk_events " +
                "UNION SELECT event_source FROM tbl_urgent_events"), 3600);

            #endregion

            #region Create Entry Table

            // Create event entry table - Fixed double unique index. Deleted foreign key to link table not needed.
            ActionList.Add(new CreateDB.TableCreateAction(
                new CreateDB.TableDef("tbl_event_entries",
                new CreateDB.ColumnDef[]
                {
                    new CreateDB.PriKeyBigIntColDef("event_entry_id", true, "PK_tbl_event_entries"),
                    new CreateDB.ColumnDef("kiosk_id", CreateDB.COLTYPE.COLTYPE_INT, 0, false), // Changed from logging. This is a foreign key.
                    new CreateDB.ColumnDef("severity", CreateDB.COLTYPE.COLTYPE_INT, 0, true),
                    new CreateDB.ColumnDef("client_eventlog_id", CreateDB.COLTYPE.COLTYPE_INT, 0, true),
                    new CreateDB.ColumnDef("event_string", CreateDB.COLTYPE.COLTYPE_TEXT, 0, true),
                    new CreateDB.ColumnDef("event_source_id", CreateDB.COLTYPE.COLTYPE_INT, 0, false),// Changed from logging. This is a foreign key.
                    new CreateDB.ColumnDef("event_eventid", CreateDB.COLTYPE.COLTYPE_INT, 0, true),
                    new CreateDB.ColumnDef("event_timestamp", CreateDB.COLTYPE.COLTYPE_DATETIME, 0, true),
                    new CreateDB.ColumnDef("server_timestamp_recvd", CreateDB.COLTYPE.COLTYPE_DATETIME, 0, true),
                    new CreateDB.ColumnDef("event_database", CreateDB.COLTYPE.COLTYPE_INT, 0, true),
                    new CreateDB.ColumnDef("client_version", CreateDB.COLTYPE.COLTYPE_INT, 0, true),
                    new CreateDB.ColumnDef("event_standard", CreateDB.COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_event_entries_event_standard"),
                    new CreateDB.ColumnDef("event_urgent", CreateDB.COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_event_entries_event_urgent")
                })));

            // Create relationships
            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_event_entries",
                "FK_tbl_event_entries_tbl_event_sources", "event_source_id",
                "tbl_event_sources", "event_source_id", true, true)); // Cascade

            // Cascading from tbl_kiosk means deleting a kiosk also deletes its migrated entries,
            // as the source key above does for a deleted tbl_event_sources row.
            ActionList.Add(new CreateDB.FKConstraintAddAction("tbl_event_entries",
                "FK_tbl_event_entries_tbl_kiosk", "kiosk_id",
                "tbl_kiosk", "kiosk_id", true, true)); // Cascade

            // Create indexes for event entries
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_event_entries_client_eventlog_id", "tbl_event_entries", "client_eventlog_id"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_event_entries_event_database", "tbl_event_entries", "event_database"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_event_entries_event_timestamp", "tbl_event_entries", "event_timestamp"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_event_entries_kiosk_id", "tbl_event_entries", "kiosk_id")); // non unique!
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_event_entries_severity", "tbl_event_entries", "severity"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_event_entries_event_standard", "tbl_event_entries", "event_standard"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_event_entries_event_urgent", "tbl_event_entries", "event_urgent"));
            // This index is unique over kiosk_id, client_eventlog_id and event_timestamp. Both
            // copy queries below GROUP BY these three columns so each triple becomes one row.
            // Urgent rows matching a copied triple are deleted before the urgent copy, so that
            // copy adds no second row for it.
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_event_entries_unique_client_events", "tbl_event_entries", true, true, "kiosk_id", "client_eventlog_id", "event_timestamp"));

            #endregion

            // Now insert the non-urgent events into the table
            string insertQry = null;
            // Each switch here picks the SQL for the engine. Any other engine throws, and Run then
            // never reaches PerformUpdate, so none of the queued actions are applied.
            switch (CreateDB.Globals.DatabaseEngineType)
            {
                case CreateDB.DatabaseEngineTypes.MicrosoftSQLServer:
                    // Columns outside the group key are each reduced with MIN on their own, so one
                    // output row can mix values from different duplicates. For example, kiosk 5,
                    // log id 10 and one timestamp seen with severity 2 and 3 yields severity 2.
                    // The cast lets MIN work on event_string under SQL Server, where MIN does not
                    // accept large text types; longer strings are cut to 4000 characters.
                    insertQry = @"SELECT kiosk_id, MIN(severity) AS severity, client_eventlog_id, MIN(CAST(event_string AS nvarchar(4000))) AS event_string, MIN(event_source_id) AS event_source_id, " +
                        "MIN(event_eventid) AS event_eventid, event_timestamp, MIN(server_timestamp_recvd) AS server_timestamp_recvd, MIN(event_database) AS event_database, MIN(client_version) AS client_version, 1 AS event_standard FROM " +
                        "tbl_event_sources INNER JOIN " +
                        "tbl_kiosk_events ON tbl_event_sources.event_source_name = tbl_kiosk_events.event_source " +
                        "GROUP BY kiosk_id, client_eventlog_id, event_timestamp";
                    break;

                case CreateDB.DatabaseEngineTypes.MySQLServer:
                    // MySQL applies MIN to event_string directly, so this is the same query
                    // without the cast.
                    insertQry = @"SELECT kiosk_id, MIN(severity) AS severity, client_eventlog_id, MIN(event_string) AS event_string, MIN(event_source_id) AS event_source_id, " +
                        "MIN(event_eventid) AS event_eventid, event_timestamp, MIN(server_timestamp_recvd) AS server_timestamp_recvd, MIN(event_database) AS event_database, MIN(client_version) AS client_version, 1 AS event_standard FROM " +
                        "tbl_event_sources INNER JOIN " +
                        "tbl_kiosk_events ON tbl_event_sources.event_source_name = tbl_kiosk_events.event_source " +
                        "GROUP BY kiosk_id, client_eventlog_id, event_timestamp";
                    break;

                default:
                    throw new Exception("Invalid database engine type.");
            }
            // The column list follows the SELECT order. event_standard is set to 1 and
            // event_urgent keeps its default 0. event_source_id comes from matching event_source
            // against names the UNION stored once each, as the unique index on event_source_name
            // requires. A NULL event_source matches nothing in the inner join and is not copied.
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_event_entries",
                new string[] { "kiosk_id", "severity", "client_eventlog_id", "event_string", "event_source_id", "event_eventid", "event_timestamp", "server_timestamp_recvd", "event_database", "client_version", "event_standard" }, insertQry), 3600);

            // Next we want to cross-reference the urgent table and update matching entries to a urgent event. There is unlikely to be many.
            switch (CreateDB.Globals.DatabaseEngineType)
            {
                case CreateDB.DatabaseEngineTypes.MicrosoftSQLServer:
                    // This flags copied entries whose key triple also appears in
                    // tbl_urgent_events. For SQL Server, the fourth argument is join text naming
                    // both tables rather than a plain condition.
                    ActionList.Add(new CreateDB.RowDataUpdate("tbl_event_entries", "event_urgent", "1", "tbl_event_entries INNER JOIN " +
                    "tbl_urgent_events ON tbl_event_entries.kiosk_id = tbl_urgent_events.kiosk_id AND tbl_event_entries.client_eventlog_id = tbl_urgent_events.client_eventlog_id AND " +
                    "tbl_event_entries.event_timestamp = tbl_urgent_events.event_timestamp"), 3600);
                    break;

                case CreateDB.DatabaseEngineTypes.MySQLServer:
                    // MySQL lists both tables as the update target and puts the triple match in
                    // the condition instead.
                    ActionList.Add(new CreateDB.RowDataUpdate("tbl_event_entries, tbl_urgent_events", "event_urgent", "1", "tbl_event_entries.kiosk_id = tbl_urgent_events.kiosk_id AND " +
                        "tbl_event_entries.client_eventlog_id = tbl_urgent_events.client_eventlog_id AND " +
                        "tbl_event_entries.event_timestamp = tbl_urgent_events.event_timestamp"), 3600);
                    break;

                default:
                    throw new Exception("Invalid database engine type.");
            }

            // Now we are supposed to delete the urgent events that matched the standard events.
            // Issue: (a) Recursive self-join issues on sql server (b) cross-join operator issues on MySQL
            // This filthy solution converts it to a double select to work around the issue
            ActionList.Add(new CreateDB.RowDataDeleteAction("tbl_urgent_events", "urgent_id IN (SELECT urgent_id from " +
            "  (Select tbl_urgent_events.urgent_id FROM tbl_urgent_events INNER JOIN tbl_event_entries " +
            "     ON tbl_urgent_events.kiosk_id = tbl_event_entries.kiosk_id AND " +
            "     tbl_urgent_events.client_eventlog_id = tbl_event_entries.client_eventlog_id AND " +
            "     tbl_urgent_events.event_timestamp = tbl_event_entries.event_timestamp WHERE " +
            "     tbl_event_entries.event_urgent = 1 " +
            "  ) as x)"), 3600);

            // Now we are going to migrate the urgent events and update the standard table to reflect it.
            string insertqry2 = null;
            // The delete queued above removes each urgent row already flagged in
            // tbl_event_entries, so this copy reads only urgent events without a standard twin.
            // They get event_urgent 1 while event_standard stays at its default 0.
            switch (CreateDB.Globals.DatabaseEngineType)
            {
                case CreateDB.DatabaseEngineTypes.MicrosoftSQLServer:
                    // Same grouping and MIN rules as the standard copy, reading tbl_urgent_events
                    // instead.
                    insertqry2 = @"SELECT kiosk_id, MIN(severity) AS severity, client_eventlog_id, MIN(CAST(event_string AS nvarchar(4000))) AS event_string, MIN(event_source_id) AS event_source_id, " +
                        "MIN(event_eventid) AS event_eventid, event_timestamp, MIN(server_timestamp_recvd) AS server_timestamp_recvd, MIN(event_database) AS event_database, MIN(client_version) AS client_version, 1 AS event_urgent FROM " +
                        "tbl_event_sources INNER JOIN " +
                        "tbl_urgent_events ON tbl_event_sources.event_source_name = tbl_urgent_events.event_source " +
                        "GROUP BY kiosk_id, client_eventlog_id, event_timestamp";
                    break;

                case CreateDB.DatabaseEngineTypes.MySQLServer:
                    insertqry2 = @"SELECT kiosk_id, MIN(severity) AS severity, client_eventlog_id, MIN(event_string) AS event_string, MIN(event_source_id) AS event_source_id, " +
                        "MIN(event_eventid) AS event_eventid, event_timestamp, MIN(server_timestamp_recvd) AS server_timestamp_recvd, MIN(event_database) AS event_database, MIN(client_version) AS client_version, 1 AS event_urgent FROM " +
                        "tbl_event_sources INNER JOIN " +
                        "tbl_urgent_events ON tbl_event_sources.event_source_name = tbl_urgent_events.event_source " +
                        "GROUP BY kiosk_id, client_eventlog_id, event_timestamp";
                    break;

                default:
                    throw new Exception("Invalid database engine type.");
            }
            // Target columns mirror the standard insert, except the last one is event_urgent.
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_event_entries",
                new string[] { "kiosk_id", "severity", "client_eventlog_id", "event_string", "event_source_id", "event_eventid", "event_timestamp", "server_timestamp_recvd", "event_database", "client_version", "event_urgent" }, insertqry2), 3600);

            // Remove the old event tables
            ActionList.Add(new CreateDB.TableDropAction("tbl_kiosk_events"));
            // The old tables are dropped only after the copies and delete that read them have been
            // queued ahead of the drops.
            ActionList.Add(new CreateDB.TableDropAction("tbl_urgent_events"));

            // Finally add delete kiosks on create from unknown to the site
            ActionList.Add(new CreateDB.ColumnAddAction("tbl_site", new CreateDB.ColumnDef("allow_auto_kiosk_create", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, true)));

            #endregion

            // Returns PerformUpdate's result for the whole queue. The tbl_site column added just
            // above is the final action.
            return PerformUpdate();
        }

        #endregion
    }
}
