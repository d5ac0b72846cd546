using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using serverlib.Database;
using CS_Utility_Lib.Database;
using serverlib.Users.Roles;
using serverlib.Kiosks.Notifications.Push;

namespace serverlib.Kiosks.ServerCommands
{
	using UtilityFunctions = serverlib.Database.UtilityFunctions;
	/// <summary>
	/// Collection class for handling server commands to be sent to a kiosk.
	/// Commands cannot be removed if they have been sent to the kiosk. Only 
	/// commands in the collection that have not been saved to the db will
	/// be included in any of the removals.
	/// </summary>
	public class ServerCommandCollection : ICollection<ServerCommand>, System.Collections.ICollection
	{
		private int _kiosk_id;
		List<ServerCommand> _list;

		public ServerCommand this[int index]
		{
			get { return _list[index]; }
		}

		public ServerCommand this[Guid CmdID]
		{
			// Commands whose ID is still null never match, and null is returned when no command
			// has the ID.
			get { return _list.Find(delegate(ServerCommand sc) { return (sc.ServerCommandID != null && sc.ServerCommandID.Value == CmdID); }); }
		}

		public int Count { get { return _list.Count; } }

		public ServerCommandCollection(int KioskID)
		{
			_kiosk_id = KioskID;
			_list = new List<ServerCommand>();
			Reload();
		}

		public void Reload()
		{
			_list.Clear();
			// Only commands not yet sent by the server are loaded, ordered by run-after time and
			// then by when they were added.
			string SQL = "SELECT * FROM tbl_server_cmd WHERE kiosk_id = {0} AND cmd_sent_server_ts IS NULL ORDER BY cmd_runafter_ts, cmd_added_ts";
			SQL = string.Format(SQL, _kiosk_id);

			DataTable dt;
			using (IDbConnection conn = UtilityFunctions.GetDBConnection())
				dt = Utils.GetDataTable(SQL, conn);
			// A null table leaves the collection empty rather than throwing.
			if (dt == null) return;

			Guid? ID;
			int KID;
			ServerCommandValues Cmd;
			DateTime CmdAdded, CmdRunAfter;
			bool UseKioskTS;
			DateTime? SentToSvr, SentToKsk;
			foreach (DataRow Row in dt.Rows)
			{
				// On MsSql the ID column is read as a Guid; any other database type stores it as
				// text that is parsed into a Guid.
				if (Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL)
					ID = UtilityFunctions.GetTypedNullable<Guid>(Row["server_cmd_id"]); //uniqueidentifier (guid)
				else
					ID = new Guid(UtilityFunctions.GetTypedValue<string>(Row["server_cmd_id"]));

				KID = UtilityFunctions.GetTypedNullable<int>(Row["kiosk_id"]).Value;
				// The stored int is parsed by name through ToString, so a value outside
				// ServerCommandValues is still accepted as a number.
				Cmd = (ServerCommandValues)Enum.Parse(typeof(ServerCommandValues), UtilityFunctions.GetTypedNullable<int>(Row["cmd"]).Value.ToString());
				CmdAdded = UtilityFunctions.GetTypedNullable<DateTime>(Row["cmd_added_ts"]).Value;
				CmdRunAfter = UtilityFunctions.GetTypedNullable<DateTime>(Row["cmd_runafter_ts"]).Value;
				
                //No more bit, have to read in either a bit or a byte.
                if (Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL)
                    UseKioskTS = UtilityFunctions.GetTypedNullable<bool>(Row["use_kiosk_time"]).Value;
                else
                    UseKioskTS = UtilityFunctions.GetTypedNullable<short>(Row["use_kiosk_time"]).Value > 0;
				


				SentToSvr = UtilityFunctions.GetTypedNullable<DateTime>(Row["cmd_sent_server_ts"]);
				SentToKsk = UtilityFunctions.GetTypedNullable<DateTime>(Row["cmd_sent_kiosk_ts"]);
				ServerCommand sc = new ServerCommand(ID.Value, KID, Cmd, CmdAdded, CmdRunAfter, UseKioskTS, SentToSvr, SentToKsk);
				_list.Add(sc);
			}
		}

		public void Add(ServerCommand item) { _list.Add(item); }

		public void Add(ServerCommandValues Cmd, DateTime CmdRun, bool UseKioskTS)
		{
			Add(new ServerCommand(_kiosk_id, Cmd, CmdRun, UseKioskTS));
		}
		
		/// <summary>
		/// Allows commands to disappear. For secure commands you should validate that 
		/// the command has NOT been sent to the kiosk, otherwise the command  will still 
		/// be delivered to the kiosk, but will never be updated in the database. You can
		/// use the IsSent() method of the ServerCommand class to handle this.
		/// </summary>
		/// <param name="item">command to try to remove</param>
		/// <returns></returns>
        public bool Remove(ServerCommand item) { return _list.Remove(item); }
		public void RemoveAt(int index) { _list.RemoveAt(index); }

		public bool Remove(Guid CmdID)
		{
			int ind = IndexOf(CmdID);
			if (ind < 0) return false;
			// Removes by looking the index up again, so a command whose ID appears twice drops its
			// first match only; a null-ID command never matches and returns false.
			_list.RemoveAt(IndexOf(CmdID));
			return true;
		}

		public int IndexOf(ServerCommand item) { return _list.IndexOf(item); }
		public int IndexOf(Guid CmdID) { return _list.FindIndex(delegate(ServerCommand sc) { return (sc.ServerCommandID != null && sc.ServerCommandID.Value == CmdID); }); }
		
		/// <summary>
		/// Accepts a user token and verifies that the token has the permissions necessary to update
		/// the kiosk's server commands.
		/// </summary>
		/// <param name="ut">Token to validate against the necessary permissions to update the kiosk.</param>
		public void Save(UserToken ut)
		{
			// Edit rights are checked against the project the kiosk belongs to, before anything is
			// written.
			if (!ut.DoesTokenAllow(RolePerms.EditKioskSystemCommands, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(_kiosk_id), RoleAccessType.Project))
				throw new TokenPermissionException();

			List<string> IDList = new List<string>(this.Count);
            List<TransactionCommand> cmdList = new List<TransactionCommand>(this.Count + 1);
			
			Guid G;
			foreach (ServerCommand sc in this)
			{
				// GetSaveSQL hands back each command's ID through G, and that list of IDs decides
				// what the following DELETE keeps.
				cmdList.Add(sc.GetSaveSQL(out G));
				IDList.Add(string.Format("'{0}'", G.ToString()));
			}

			//this should delete any command that is not in the collection and which hasn't
			//been delivered yet. If the collection is empty, then we need a different command
			//to handle nothing.
			if (IDList.Count > 0)
                cmdList.Add("DELETE FROM tbl_server_cmd WHERE kiosk_id = " + _kiosk_id + " AND server_cmd_id NOT IN (" + string.Join(",", IDList.ToArray()) + ") AND cmd_sent_server_ts IS NULL");
			else
                cmdList.Add("DELETE FROM tbl_server_cmd WHERE kiosk_id = " + _kiosk_id + " AND cmd_sent_server_ts IS NULL");
			
            // All saves and the delete run as one transaction, so a failing statement should leave
            // the kiosk's queue as it was.
            using (IDbConnection conn = UtilityFunctions.GetDBConnection())
                Utils.ExecuteSQLTransaction(cmdList.ToArray(), conn);

			// Rows the server has stamped as sent stop matching the reload query, so they fall out
			// of the list here.
			Reload(); //reload to clear all the commands that have been sent.

            // The kiosk is only told to check for data after the transaction returned; a throw
            // above skips the notification.
            MobileNotifySvcHelper.QueueServerCmdMessage(new int[] { _kiosk_id }); //notifiy the kiosk to check for data.
		}

		public void Sort() { _list.Sort(); }

		#region "Collection method declarations"
		IEnumerator<ServerCommand> System.Collections.Generic.IEnumerable<ServerCommand>.GetEnumerator() { return _list.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }

		bool System.Collections.ICollection.IsSynchronized { get { return ((System.Collections.ICollection)_list).IsSynchronized; } }
		object System.Collections.ICollection.SyncRoot { get { return ((System.Collections.ICollection)_list).SyncRoot; } }
		void System.Collections.ICollection.CopyTo(Array array, int index) { ((System.Collections.ICollection)_list).CopyTo(array, index); }
		
		void System.Collections.Generic.ICollection<ServerCommand>.Clear() { _list.Clear(); }
		bool System.Collections.Generic.ICollection<ServerCommand>.IsReadOnly { get { return ((System.Collections.Generic.ICollection<ServerCommand>)_list).IsReadOnly; } }
		bool System.Collections.Generic.ICollection<ServerCommand>.Contains(ServerCommand item) { return _list.Contains(item); }
		void System.Collections.Generic.ICollection<ServerCommand>.CopyTo(ServerCommand[] array, int arrayIndex) { _list.CopyTo(array, arrayIndex); }
		#endregion
	}
}
