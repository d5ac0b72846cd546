/*
 * Represents one row of tbl_server_cmd: a command queued for a kiosk, with a run-after time and
 * optional sent timestamps. Instances come from three constructors: one loads by id from the
 * database, one builds from values already read, and one creates a new command that has no id yet.
 * GetSaveSQL turns an instance into an INSERT or UPDATE statement for the caller to execute,
 * generating a Guid when none exists. Commands compare by run time, then creation time, then id,
 * so a sorted list comes out in schedule order.
 */
using System;
using System.Data;
using CS_Utility_Lib.Database;
using serverlib.Database;

namespace serverlib.Kiosks.ServerCommands
{
	using UtilityFunctions = serverlib.Database.UtilityFunctions;
	public class ServerCommand : IComparable, IComparable<ServerCommand>
	{
		/// <summary>
		/// Null until the command has an id; GetSaveSQL uses this to choose INSERT over UPDATE, and
		/// CompareTo uses it to order commands without an id first.
		/// </summary>
		private Guid? _server_cmd_id;
		private int _kiosk_id;
		private ServerCommandValues _cmd;
		private DateTime _cmd_added_ts;
		private DateTime _cmd_runafter_ts;
		/// <summary>
		/// Read as a bit on MSSQL and as an integer elsewhere; see the loading constructor.
		/// </summary>
		private bool _use_kiosk_time;
		private DateTime? _cmd_sent_server_ts;
		private DateTime? _cmd_sent_kiosk_ts;

		public Guid? ServerCommandID { get { return _server_cmd_id; } }
		public int KioskID { get { return _kiosk_id; } }
		public ServerCommandValues Command { get { return _cmd; } }
		public string CommandName { get { return Utilities.GetDescriptionFromCommandVal(Command); } }
		public DateTime CommandCreated { get { return _cmd_added_ts; } }
		public DateTime CommandRunTime { get { return _cmd_runafter_ts; } }
		public bool RunUsingKioskTime { get { return _use_kiosk_time; } }
		public DateTime? CommandSent_ServerTime { get { return _cmd_sent_server_ts; } }
		public DateTime? CommandSent_KioskTime { get { return _cmd_sent_kiosk_ts; } }

		/// <summary>
		/// Loads a single row by id. The connection is disposed before the row is read, which works
		/// because the DataTable already holds the data. Throws when no row matches, and a NULL in
		/// any required column makes .Value throw.
		/// </summary>
		internal ServerCommand(Guid CmdID)
		{
			_server_cmd_id = CmdID;
			string sql = "SELECT * FROM tbl_server_cmd WHERE server_cmd_id = '{0}'";
			sql = String.Format(sql, CmdID);

			DataTable results;
			using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
			{
				results = Utils.GetDataTable(sql, dbc);
			}
			if (results == null || results.Rows.Count < 1)
			{
				throw new Exception(String.Format("Invalid server command id specified ({0}).", CmdID));
			}

			_kiosk_id = results.Rows[0]["kiosk_id"].GetTypedNullable<Int32>().Value;
			// The integer is turned into its string so that Enum.Parse accepts it; a number with
			// no named member still parses, to an unnamed enum value.
			_cmd = (ServerCommandValues)Enum.Parse(typeof(ServerCommandValues), results.Rows[0]["cmd"].GetTypedNullable<Int32>().Value.ToString());
			_cmd_added_ts = results.Rows[0]["cmd_added_ts"].GetTypedNullable<DateTime>().Value;
			_cmd_runafter_ts = results.Rows[0]["cmd_runafter_ts"].GetTypedNullable<DateTime>().Value;
			// use_kiosk_time comes back as a Boolean on MSSQL and as an integer elsewhere, where
			// any positive value counts as true.
			if (Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL)
				_use_kiosk_time = results.Rows[0]["use_kiosk_time"].GetTypedNullable<Boolean>().Value;
			else
				_use_kiosk_time = (results.Rows[0]["use_kiosk_time"].GetTypedNullable<Int32>().Value > 0);
			_cmd_sent_server_ts = results.Rows[0]["cmd_sent_server_ts"].GetTypedNullable<DateTime>();
			_cmd_sent_kiosk_ts = results.Rows[0]["cmd_sent_kiosk_ts"].GetTypedNullable<DateTime>();
		}

		internal ServerCommand(Guid CmdID, Int32 KID, ServerCommandValues Cmd, DateTime CmdAdded, DateTime CmdRun, bool UseKioskTS, DateTime? ServerTS, DateTime? KioskTS)
		{
			_server_cmd_id = CmdID;
			_kiosk_id = KID;
			_cmd = Cmd;
			_cmd_added_ts = CmdAdded;
			_cmd_runafter_ts = CmdRun;
			_use_kiosk_time = UseKioskTS;
			_cmd_sent_server_ts = ServerTS;
			_cmd_sent_kiosk_ts = KioskTS;
		}

		/// <summary>
		/// Creates a command that has no id and has never been sent, stamped with the current local
		/// time as its creation time.
		/// </summary>
		internal ServerCommand(Int32 KID, ServerCommandValues Cmd, DateTime CmdRun, bool UseKioskTS)
		{
			_server_cmd_id = null;
			_kiosk_id = KID;
			_cmd = Cmd;
			_cmd_added_ts = DateTime.Now;
			_cmd_runafter_ts = CmdRun;
			_use_kiosk_time = UseKioskTS;
			_cmd_sent_server_ts = null;
			_cmd_sent_kiosk_ts = null;
		}

		/// <summary>
		/// Returns SQL only and executes nothing. The out id is the existing id or a freshly
		/// generated one, so the caller learns the id a new row will get. Timestamps are written to
		/// whole seconds, so 14:05:09.750 becomes T14:05:09, and null sent times become NULL. Two
		/// calls on an instance without an id give two different ids, because the generated one is
		/// not stored back.
		/// </summary>
		internal string GetSaveSQL(out Guid ServerCommandID)
		{
			string sql, FieldValue_ServerCommandID, FieldValue_KioskID, FieldValue_Cmd,
				FieldValue_CmdAdded, FieldValue_CmdRun, FieldValue_UseKioskTS, FieldValue_ServerTS, FieldValue_KioskTS;

			ServerCommandID = this.ServerCommandID ?? Guid.NewGuid();
			FieldValue_ServerCommandID = "'" + ServerCommandID.ToString() + "'";
			FieldValue_KioskID = _kiosk_id.ToString();
			FieldValue_Cmd = ((int)_cmd).ToString();
			FieldValue_CmdAdded = "'" + _cmd_added_ts.ToString("yyyy-MM-ddTHH:mm:ss") + "'";
			FieldValue_CmdRun = "'" + _cmd_runafter_ts.ToString("yyyy-MM-ddTHH:mm:ss") + "'";
			FieldValue_UseKioskTS = (_use_kiosk_time ? "1" : "0");
			FieldValue_ServerTS = (_cmd_sent_server_ts != null ? "'" + _cmd_sent_server_ts.Value.ToString("yyyy-MM-ddTHH:mm:ss") + "'" : "NULL");
			FieldValue_KioskTS = (_cmd_sent_kiosk_ts != null ? "'" + _cmd_sent_kiosk_ts.Value.ToString("yyyy-MM-ddTHH:mm:ss") + "'" : "NULL");

			if (this.ServerCommandID != null)
			{
				// This command is updating. Don't let this command update things that have already been sent.
				sql = "UPDATE tbl_server_cmd SET kiosk_id = {1}, cmd = {2}, cmd_added_ts = {3}, cmd_runafter_ts = {4}, use_kiosk_time = {5}, cmd_sent_server_ts = {6}, cmd_sent_kiosk_ts = {7} WHERE server_cmd_id = {0} AND cmd_sent_server_ts IS NULL";
			}
			else
			{
				// This command is being freshly inserted.
				sql = "INSERT INTO tbl_server_cmd (server_cmd_id, kiosk_id, cmd, cmd_added_ts, cmd_runafter_ts, use_kiosk_time, cmd_sent_server_ts, cmd_sent_kiosk_ts) VALUES({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})";
			}
			sql = String.Format(sql, FieldValue_ServerCommandID, FieldValue_KioskID, FieldValue_Cmd, FieldValue_CmdAdded, FieldValue_CmdRun, FieldValue_UseKioskTS, FieldValue_ServerTS, FieldValue_KioskTS);
			return sql;
		}

		#region IComparable

		int IComparable.CompareTo(object other)
		{
			return ((IComparable<ServerCommand>)this).CompareTo(other as ServerCommand);
		}

		/// <summary>
		/// When both times tie, a command with a null id sorts before any command with an id, and
		/// two null-id commands compare as equal. Example: equal run and added times, one command
		/// without an id and one with: the one without returns -1.
		/// </summary>
		int IComparable<ServerCommand>.CompareTo(ServerCommand other)
		{
			int cmp = _cmd_runafter_ts.CompareTo(other._cmd_runafter_ts);
			if (cmp != 0)
				return cmp;

			cmp = _cmd_added_ts.CompareTo(other._cmd_added_ts);
			if (cmp != 0)
				return cmp;

			if (_server_cmd_id == null && other._server_cmd_id == null)
				return 0;
			if (_server_cmd_id != null && other._server_cmd_id == null)
				return 1;
			if (_server_cmd_id == null && other._server_cmd_id != null)
				return -1;
			return _server_cmd_id.Value.CompareTo(other._server_cmd_id.Value);
		}

		#endregion IComparable
	}
}
