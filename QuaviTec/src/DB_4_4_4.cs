/*
 * Brings the schema to structure level 4.4.4 by queuing schema actions in ActionList inside Run,
 * then returning the result of PerformUpdate. A per-kiosk time zone table is created first. The
 * heartbeat, stats and event tables then gain timestamp columns and a nullable link to that table.
 * Finally tbl_kiosk_stats_working is dropped, tbl_kiosk gains a last-heartbeat column filled by
 * engine-specific SQL, and tbl_site gains SMTP login settings.
 */
namespace QuaviTec
{
	using System.Linq;

	using CreateDB;

	/// <summary>
	/// This class will upgrade a SmartCMS database from 4.4.3 to 4.4.4
	/// </summary>
	internal class DB_4_4_4 : KWSDBStructUpgradeBase
	{
		public DB_4_4_4()
			: base(4, 4, 4)
		{
		}

		/// <summary>
		/// Execute all of the steps necessary to bring this database to the 4.4.4 structure level, done in a sequential
		/// order.
		/// </summary>
		/// <returns></returns>
		public bool Run()
		{
			#region 1. Add new ksp timezone and heartbeat client-time logic.

			// tbl_kiosk_timezone

			ActionList.Add
				(new TableCreateAction(new TableDef("tbl_kiosk_timezone", new ColumnDef[]
					{
						new PriKeyBigIntColDef("kiosk_timezone_id", true, "PK_tbl_kiosk_timezone"),
						new CreateDB.ColumnDef("kiosk_id", CreateDB.COLTYPE.COLTYPE_INT, 0, false),
						new CreateDB.ColumnDef("timezone_sys_id", CreateDB.COLTYPE.COLTYPE_ASTRING, 32, false),
						new CreateDB.ColumnDef("timezone_disp_name", CreateDB.COLTYPE.COLTYPE_ASTRING, 512, false),
						new CreateDB.ColumnDef("timezone_bias", CreateDB.COLTYPE.COLTYPE_INT, 0, false),
						new CreateDB.ColumnDef("timezone_resolved", CreateDB.COLTYPE.COLTYPE_BIT, 0, false, "0", "DF_tbl_kiosk_timezone_timezone_resolved"),
						new CreateDB.ColumnDef("server_time_recvd_utc", CreateDB.COLTYPE.COLTYPE_TIMESTAMP, 0, false, "CURRENT_TIMESTAMP", "DF_tbl_kiosk_timezone_server_time_recvd_utc"),
					})));
			// Deleting or updating a kiosk cascades to its time zone rows. This is queued after
			// the table creation because the constraint needs tbl_kiosk_timezone to exist.
			ActionList.Add
				(new FKConstraintAddAction("tbl_kiosk_timezone", "FK_tbl_kiosk_timezone_tbl_kiosk", "kiosk_id",
					"tbl_kiosk", "kiosk_id", FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));
			ActionList.Add(new IndexAddAction("IX_tbl_kiosk_timezone_kiosk_id", "tbl_kiosk_timezone", "kiosk_id"));
			// Indexes a column that the database fills with CURRENT_TIMESTAMP when an insert gives
			// no value.
			ActionList.Add(new IndexAddAction("IX_tbl_kiosk_timezone_server_time_recvd_utc", "tbl_kiosk_timezone", "server_time_recvd_utc"));

			// tbl_heartbeat

			ActionList.Add(new ColumnAddAction("tbl_heartbeat",
				new ColumnDef("kiosk_timestamp_local", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, true)));
			// The new heartbeat columns are nullable, so existing heartbeat rows stay valid
			// without a local time or a time zone. kiosk_timezone_id is BIGINT to match the BIGINT
			// primary key of tbl_kiosk_timezone.
			ActionList.Add(new ColumnAddAction("tbl_heartbeat",
				new ColumnDef("kiosk_timezone_id", CreateDB.COLTYPE.COLTYPE_BIGINT, 8, true)));
			ActionList.Add(new IndexAddAction("IX_tbl_heartbeat_kiosk_timestamp_local", "tbl_heartbeat", "kiosk_timestamp_local"));
			// Queued after both the column and the time zone table exist. The same column, index
			// and key pattern repeats below for the stats master, stats detail and event tables.
			ActionList.Add
				(new FKConstraintAddAction("tbl_heartbeat", "FK_tbl_heartbeat_tbl_kiosk_timezone",
					"kiosk_timezone_id", "tbl_kiosk_timezone", "kiosk_timezone_id", false, false));
			
			// tbl_kiosk_stats_master

			ActionList.Add(new ColumnAddAction("tbl_kiosk_stats_master",
				new ColumnDef("session_begin_ts_local", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, true)));
			ActionList.Add(new ColumnAddAction("tbl_kiosk_stats_master",
				new ColumnDef("session_end_ts_local", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, true)));
			ActionList.Add(new ColumnAddAction("tbl_kiosk_stats_master",
				new ColumnDef("kiosk_timezone_id", CreateDB.COLTYPE.COLTYPE_BIGINT, 8, true)));
			ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_master_session_begin_ts_local", "tbl_kiosk_stats_master", "session_begin_ts_local"));
			ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_master_session_end_ts_local", "tbl_kiosk_stats_master", "session_end_ts_local"));
			ActionList.Add
				(new FKConstraintAddAction("tbl_kiosk_stats_master", "FK_tbl_kiosk_stats_master_tbl_kiosk_timezone",
					"kiosk_timezone_id", "tbl_kiosk_timezone", "kiosk_timezone_id", false, false));

			// tbl_kiosk_stats_det

			ActionList.Add(new ColumnAddAction("tbl_kiosk_stats_det",
				new ColumnDef("screen_timestamp_local", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, true)));
			ActionList.Add(new ColumnAddAction("tbl_kiosk_stats_det",
				new ColumnDef("kiosk_timezone_id", CreateDB.COLTYPE.COLTYPE_BIGINT, 8, true)));
			ActionList.Add(new IndexAddAction("IX_tbl_kiosk_stats_det_screen_timestamp_local", "tbl_kiosk_stats_det", "screen_timestamp_local"));
			ActionList.Add
				(new FKConstraintAddAction("tbl_kiosk_stats_det", "FK_tbl_kiosk_stats_det_tbl_kiosk_timezone",
					"kiosk_timezone_id", "tbl_kiosk_timezone", "kiosk_timezone_id", false, false));

			// tbl_event_entries

			ActionList.Add(new ColumnAddAction("tbl_event_entries",
				new ColumnDef("event_timestamp_utc", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, true)));
			// Unlike the tables above, this one gains a UTC timestamp rather than a local one, and
			// it is still nullable for existing events.
			ActionList.Add(new ColumnAddAction("tbl_event_entries",
				new ColumnDef("kiosk_timezone_id", CreateDB.COLTYPE.COLTYPE_BIGINT, 8, true)));
			ActionList.Add(new IndexAddAction("IX_tbl_event_entries_event_timestamp_utc", "tbl_event_entries", "event_timestamp_utc"));
			ActionList.Add
				(new FKConstraintAddAction("tbl_event_entries", "FK_tbl_event_entries_tbl_kiosk_timezone",
					"kiosk_timezone_id", "tbl_kiosk_timezone", "kiosk_timezone_id", false, false));

			#endregion

			#region 2. Finally add the last heartbeat pointer to tbl_kiosk and remove tbl_kiosk_stats_working.

			// The table is dropped outright, so any rows in it are lost when this upgrade runs.
			ActionList.Add(new TableDropAction("tbl_kiosk_stats_working"));
			// Nullable because the backfill below only fills it for kiosks that have heartbeats;
			// other kiosks keep NULL.
			ActionList.Add(new ColumnAddAction("tbl_kiosk",
				new ColumnDef("last_hb_server_ts", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, true)));
			// Only MySQL and SQL Server get a backfill statement. For any other engine type no
			// action is added, and last_hb_server_ts stays NULL for every kiosk.
			switch (CreateDB.Globals.DatabaseEngineType)
			{
				case DatabaseEngineTypes.MySQLServer:
					// Joining tbl_heartbeat limits the update to kiosks with at least one
					// heartbeat. The correlated subquery picks that kiosk's newest
					// server_timestamp, so a kiosk with heartbeats at times 100 and 250 gets 250.
					ActionList.Add(new GenericSQLStatementAction("UPDATE tbl_kiosk k,tbl_heartbeat hb SET k.last_hb_server_ts = (SELECT server_timestamp FROM tbl_heartbeat hb2 WHERE hb2.kiosk_id=k.kiosk_id ORDER BY hb2.server_timestamp DESC LIMIT 1) WHERE k.kiosk_id = hb.kiosk_id;"));
					break;
				case DatabaseEngineTypes.MicrosoftSQLServer:
					// Same result in SQL Server syntax: UPDATE ... FROM carries the join, and TOP
					// 1 takes the place of LIMIT 1 for the newest heartbeat.
					ActionList.Add(new GenericSQLStatementAction("UPDATE tbl_kiosk SET last_hb_server_ts = (SELECT top 1 server_timestamp FROM tbl_heartbeat hb2 WHERE hb2.kiosk_id=k.kiosk_id ORDER BY hb2.server_timestamp DESC) FROM tbl_kiosk k,tbl_heartbeat hb WHERE k.kiosk_id = hb.kiosk_id;"));
					break;
			}

			#endregion

			#region 3. Add SMTP authentification fields on the site table. (Mantis #906 - Send email alerts server should use server SMTP settings for login to mail server.
			
			// All four SMTP columns are nullable, so existing site rows need no values and keep
			// NULL until they are set.
			ActionList.Add(new ColumnAddAction("tbl_site", new CreateDB.ColumnDef("site_smtp_user", CreateDB.COLTYPE.COLTYPE_ASTRING, 80, true)));
			ActionList.Add(new ColumnAddAction("tbl_site", new CreateDB.ColumnDef("site_smtp_pass", CreateDB.COLTYPE.COLTYPE_ASTRING, 50, true)));
			ActionList.Add(new ColumnAddAction("tbl_site", new CreateDB.ColumnDef("site_smtp_port", CreateDB.COLTYPE.COLTYPE_INT, 0, true)));
			ActionList.Add(new ColumnAddAction("tbl_site", new CreateDB.ColumnDef("site_smtp_ssl", CreateDB.COLTYPE.COLTYPE_BIT, 0, true)));
			#endregion

			return this.PerformUpdate();
		}
	}
}
