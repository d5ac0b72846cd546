/*
 * Adds a client revision column to heartbeats and creates the app log storage. This consists of a
 * log table keyed by GUID, a table of named values per log entry, and a lookup table that holds
 * each data name once. Tables come first, then foreign keys and indexes, then the site, group and
 * project permissions for the app log reports with their site-to-group and site-to-project links.
 * Everything is queued in ActionList and run by PerformUpdate when Run returns.
 */
namespace QuaviTec
{
	using System;

	using CreateDB;

	internal class DB_4_7_5 : KWSDBStructUpgradeBase
	{

		public DB_4_7_5()
			: base(4, 7, 5)
		{
		}

		/// <summary>
		/// All three tables are queued before any constraint, so every foreign key target exists.
		/// This includes tbl_app_log_data_name, which is created after the table that references
		/// it.
		/// </summary>
		public bool Run()
		{
			// Add tbl_heartbeat.client_rev field so the rev can be sent with every heartbeat. Nullable

			ActionList.Add(new ColumnAddAction("tbl_heartbeat",
				new ColumnDef("client_rev", COLTYPE.COLTYPE_INT, 4, true)));

			// Create our app_log table

			// Note: app_log_id is the GUID the kiosk gives each log entry (and app_log_data_id each data entry), so a
			// resent entry is recognised and stored once.

			ActionList.Add(new TableCreateAction(new TableDef
                (
                "tbl_app_log", new ColumnDef[]
                {
					new ColumnDef("app_log_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_app_log"),
                    new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("log_ts_utc", COLTYPE.COLTYPE_DATETIME, 8, false),
                    new ColumnDef("log_ts_local", COLTYPE.COLTYPE_DATETIME, 8, true),
                    new ColumnDef("log_message", COLTYPE.COLTYPE_ASTRING, 4000, true),
					new ColumnDef("group_name", COLTYPE.COLTYPE_ASTRING, 255, true),
					new ColumnDef("session_guid", COLTYPE.COLTYPE_ASTRING, 50, true),
                }
                )));

			// Now create the tbl_app_log_data for the dynamic columns

			ActionList.Add(new TableCreateAction(new TableDef
                (
                "tbl_app_log_data", new ColumnDef[]
                {
					new ColumnDef("app_log_data_id", COLTYPE.COLTYPE_GUID, 16, false, null, null, false, true, "PK_tbl_app_log_data"),
                    new ColumnDef("app_log_id", COLTYPE.COLTYPE_GUID, 16, false),
                    new ColumnDef("app_log_data_name_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("data_value", COLTYPE.COLTYPE_ASTRING, 4000, true),
                }
                )));

			// And create the tbl_app_log_data_name table

			ActionList.Add(new TableCreateAction(new TableDef
                (
                "tbl_app_log_data_name", new ColumnDef[]
                {
                    new PriKeyIntColDef("app_log_data_name_id", true, "PK_tbl_app_log_data_name"),
                    new ColumnDef("data_name", COLTYPE.COLTYPE_ASTRING, 100, false),
				})));

			// Create our constraints
			////////////////////////////////////////////////////////////

			// tbl_app_log

			// FKs
			ActionList.Add(new FKConstraintAddAction("tbl_app_log", "FK_tbl_app_log_tbl_kiosk", "kiosk_id", "tbl_kiosk", "kiosk_id", FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
			// IXs
			ActionList.Add(new IndexAddAction("IX_index_tbl_app_log_kiosk_id_log_ts_utc_app_log_id", "tbl_app_log", "kiosk_id", "log_ts_utc", "app_log_id"));
			// Most of these indexes start with kiosk_id, may add group_name, then take a UTC or
			// local timestamp, and end with app_log_id. This lets a kiosk's entries be searched by
			// group and time range in either time base, with the key carried in the index.
			ActionList.Add(new IndexAddAction("IX_index_tbl_app_log_kiosk_id_group_name_log_ts_local_app_log_id", "tbl_app_log", "kiosk_id", "group_name", "log_ts_local", "app_log_id"));
			ActionList.Add(new IndexAddAction("IX_index_tbl_app_log_kiosk_id_group_name_log_ts_utc_app_log_id", "tbl_app_log", "kiosk_id", "group_name", "log_ts_utc", "app_log_id"));
			ActionList.Add(new IndexAddAction("IX_index_tbl_app_log_kiosk_id_log_ts_local_app_log_id", "tbl_app_log", "kiosk_id", "log_ts_local", "app_log_id"));
			// group_name leads here, for searches by group across kiosks.
			ActionList.Add(new IndexAddAction("IX_index_tbl_app_log_group_name_kiosk_id", "tbl_app_log", "group_name", "kiosk_id"));
			ActionList.Add(new IndexAddAction("IX_index_tbl_app_log_kiosk_id", "tbl_app_log", "kiosk_id"));

			// tbl_app_log_data

			// FKs
			ActionList.Add(new FKConstraintAddAction("tbl_app_log_data", "FK_tbl_app_log_data_tbl_app_log_data_name", "app_log_data_name_id", "tbl_app_log_data_name", "app_log_data_name_id", FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.NoAction));
			// Deleting a log entry cascades to its data rows, and deleting a kiosk cascades
			// through tbl_app_log to them as well. The data name key above passes Cascade and
			// NoAction where this one passes Cascade twice.
			ActionList.Add(new FKConstraintAddAction("tbl_app_log_data", "FK_tbl_app_log_data_tbl_app_log", "app_log_id", "tbl_app_log", "app_log_id", FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
			// IXs
			ActionList.Add(new IndexAddAction("IX_tbl_app_log_data_app_log_id_app_log_data_name_id", "tbl_app_log_data", "app_log_id", "app_log_data_name_id"));
			// Indexing the same pair in both orders covers lookups from a log entry to its values
			// and from a data name to the entries that carry it.
			ActionList.Add(new IndexAddAction("IX_index_tbl_app_log_data_app_log_data_name_id_app_log_id", "tbl_app_log_data", "app_log_data_name_id", "app_log_id"));

			// tbl_app_log_data_name

			// IXs, UQ
			ActionList.Add(new IndexAddAction("IX_tbl_app_log_data_name_data_name", "tbl_app_log_data_name", true, true, "data_name"));

			// Insert permissions etc. for new Site/Group/Project app log reports

			// Add the site, group and project permission types
			ActionList.Add(new AddPermRowInsertAction("{52A941E1-126C-4184-BCDB-BC1E1E9B2AAD}", "View Site App Logs",
				"View the site-level app log report.", AddPermRowInsertAction.PermRowTypes.Site));
			// The three permissions are scoped to site, group and project. The two link rows below
			// reference these GUIDs, so the permissions are inserted first.
			ActionList.Add(new AddPermRowInsertAction("{0D3DAE33-48FE-4d68-8635-EBFCC13CBEFA}", "View Group App Logs",
				"View the group-level app log report.", AddPermRowInsertAction.PermRowTypes.Group));
			// One permission covers both the project-level and kiosk-level reports.
			ActionList.Add(new AddPermRowInsertAction("{B0DCB2EB-E918-47ce-AE03-A94A42EA9B01}", "View Project/Kiosk App Logs",
				"View the project-level and kiosk-level app log reports.", AddPermRowInsertAction.PermRowTypes.Project));

			// Add the site->group linkage
			ActionList.Add(new AddPermLinkRowInsertAction("{52A941E1-126C-4184-BCDB-BC1E1E9B2AAD}", "{0D3DAE33-48FE-4d68-8635-EBFCC13CBEFA}"));

			// Add the site->project/kiosk linkage
			ActionList.Add(new AddPermLinkRowInsertAction("{52A941E1-126C-4184-BCDB-BC1E1E9B2AAD}", "{B0DCB2EB-E918-47ce-AE03-A94A42EA9B01}"));

			// Done!

			return this.PerformUpdate();
		}

	}


}
