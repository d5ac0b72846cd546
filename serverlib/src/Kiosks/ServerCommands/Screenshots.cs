/*
 * Looks up kiosk screenshots, which are stored as encrypted files whose paths are kept in
 * tbl_kiosk_screenshot, and gates reading, deleting and listing them behind the caller's
 * UserToken. Each public entry point first resolves which kiosk the screenshot belongs to. It then
 * calls CanViewScreenshotsForKiosk, which passes on a project-level screenshot permission, or on a
 * group-level one for a group that contains that kiosk. Only after that check does it hand off to
 * a private overload of the same name, which does the database and disk work. Deletion takes a
 * per-kiosk application lock before opening its transaction, so it serializes with any other
 * holder of the same lock name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using CS_Utility_Lib.Database;
using CS_Utility_Lib.EZCrypto;
using serverlib.Database;
using serverlib.Users.Roles;

namespace serverlib.Kiosks.ServerCommands
{
	using UtilityFunctions = serverlib.Database.UtilityFunctions;
	public static class Screenshots
	{
		/// <summary>
		/// Used as part of the decryption passphrase in GetKioskScreenshot, so it must match
		/// whatever encrypted the screenshot files.
		/// </summary>
		private const string Key = "SCREEN_CAPTURE_KEY_PLACEHOLDER";

		/// <summary>
		/// Returns null when no row matches or when kiosk_id is NULL; otherwise the column value is
		/// converted to int.
		/// </summary>
		public static int? GetKioskIDFromScreenshotID(Guid ScreenshotID)
		{
			using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
			{
				string sql;

				sql = "SELECT kiosk_id FROM tbl_kiosk_screenshot WHERE kiosk_screenshot_id = '{0}'";
				sql = String.Format(sql, ScreenshotID);
				object result = Utils.GetDataObject(sql, dbc);

				if (result == null || result == DBNull.Value)
					return null;

				return Convert.ToInt32(result);
			}
		}

		/// <summary>
		/// Joins the screenshot to its kiosk to reach the kiosk's project; the inner join yields no
		/// row, and so null, when either the screenshot or its kiosk row is missing.
		/// </summary>
		public static int? GetProjectIDFromScreenshotID(Guid ScreenshotID)
		{
			using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
			{
				string sql;

				sql = "SELECT tbl_kiosk.project_ID FROM tbl_kiosk INNER JOIN tbl_kiosk_screenshot ON tbl_kiosk.kiosk_id = tbl_kiosk_screenshot.kiosk_id WHERE tbl_kiosk_screenshot.kiosk_screenshot_id = '{0}'";
				sql = String.Format(sql, ScreenshotID);
				object result = Utils.GetDataObject(sql, dbc);

				if (result == null || result == DBNull.Value)
					return null;

				return Convert.ToInt32(result);
			}
		}

		/// <summary>
		/// The project permission is tried first. Failing that, each group in the token is tried in
		/// turn, and a group grants access only if the token has the group-level permission for it
		/// and the kiosk is among that group's kiosks. Example: kiosk 7 in project 3, no project
		/// permission, token groups 10 and 11 with permission only on 11, whose kiosks are {5,7}:
		/// group 10 is skipped, group 11 matches, and the result is true.
		/// </summary>
		public static bool CanViewScreenshotsForKiosk(int KioskID, UserToken ut)
		{
			int projID = Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskID);
			// A kiosk whose project cannot be resolved raises an exception instead of returning
			// false.
			if (projID == -1)
				throw new Exception("Invalid project id.");

			if (ut.DoesTokenAllow(RolePerms.ViewProjectScreenshots, projID, RoleAccessType.Project))
				return true;

			for (int i = 0; i < ut.Groups.Count; ++i)
			{
				int GroupID = ut.Groups.GetAtIndex(i).GroupID;
				if (ut.DoesTokenAllow(RolePerms.ViewGroupScreenshots, GroupID, RoleAccessType.Group))
				{
					// A group's kiosk list is queried only after its permission passes, so groups
					// without the permission cost no query.
					int[] KIDS = Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupID, true);
					if (KIDS.Contains(KioskID))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A missing screenshot row surfaces as "Invalid kiosk id." before any permission check
		/// runs.
		/// </summary>
		public static byte[] GetKioskScreenshot(Guid ScreenshotID, UserToken ut)
		{
			int? kioskID = GetKioskIDFromScreenshotID(ScreenshotID);
			if (kioskID == null)
				throw new Exception("Invalid kiosk id.");

			if (!CanViewScreenshotsForKiosk(kioskID.Value, ut))
				throw new TokenPermissionException();

			return GetKioskScreenshot(ScreenshotID);
		}

		/// <summary>
		/// Reads the stored path, loads the whole file into memory and decrypts it. The passphrase
		/// puts the screenshot id on both sides of Key: id G gives G, then Key, then G again.
		/// </summary>
		private static byte[] GetKioskScreenshot(Guid ScreenshotID)
		{
			using (OdbcConnection conn = UtilityFunctions.GetDBConnection())
			{
				string sql = "SELECT screenshot_path FROM tbl_kiosk_screenshot WHERE kiosk_screenshot_id = '{0}'";
				sql = string.Format(sql, ScreenshotID);

				object obj = Utils.GetDataObject(sql, conn);
				if (obj == null || obj == DBNull.Value)
					throw new Exception("No screenshot exists with the specified id.");

				string FilePath = obj.ToString();
				if (!File.Exists(FilePath))
					throw new Exception("No file exists at the screenshot path.");

				byte[] encrypted;
				using (FileStream encrypted_it = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					encrypted = new byte[encrypted_it.Length];
					encrypted_it.Read(encrypted, 0, encrypted.Length);
				}

				byte[] decrypted = Crypto.AES_Decrypt(encrypted, String.Format("{0}{1}{0}", ScreenshotID, Key));
				return decrypted;
			}
		}

		/// <summary>
		/// Authorization here is CanViewScreenshotsForKiosk, the same check that reading uses.
		/// </summary>
		public static void DeleteKioskScreenshot(Guid ScreenshotID, UserToken ut)
		{
			int? kioskID = GetKioskIDFromScreenshotID(ScreenshotID);
			if (kioskID == null)
				throw new Exception("Invalid kiosk id.");

			if (!CanViewScreenshotsForKiosk(kioskID.Value, ut))
				throw new TokenPermissionException();

			DeleteKioskScreenshot(ScreenshotID);
		}

		/// <summary>
		/// Looks up the kiosk again to build the lock name. Under the lock and a transaction it
		/// reads the path, deletes the row, removes the file if one is present, and commits. If the
		/// row is already gone it returns without committing or raising, so a repeated delete does
		/// nothing.
		/// </summary>
		private static void DeleteKioskScreenshot(Guid ScreenshotID)
		{
			int? kioskID = GetKioskIDFromScreenshotID(ScreenshotID);
			if (kioskID == null)
				throw new Exception("Invalid kiosk id.");

			// The lock name is per kiosk: for kiosk 42 the input to MD5_HashW is
			// "SCREENCAPTURE::KID:42". Deletes of different screenshots on the same kiosk
			// therefore wait on each other.
			string LockName = String.Format("SCREENCAPTURE::KID:{0}", kioskID.Value);
			LockName = Crypto.MD5_HashW(LockName);

			using (OdbcConnection dbc = UtilityFunctions.GetDBConnection())
			{
				// BeginTransaction requires an open connection, and the lock is taken on this same
				// connection.
				dbc.Open();
				using (new DBAppLock(dbc, LockName))
				{
					using (OdbcTransaction trans = dbc.BeginTransaction())
					{
						string sql = "SELECT screenshot_path FROM tbl_kiosk_screenshot WHERE kiosk_screenshot_id = '{0}'";
						sql = String.Format(sql, ScreenshotID);

						// Read through the transaction so that the path lookup and the delete run
						// in the same transaction.
						object result = Utils.GetDataObject(sql, trans);
						if (result == null || result == DBNull.Value)
							return;

						sql = "DELETE FROM tbl_kiosk_screenshot WHERE kiosk_screenshot_id = '{0}'";
						sql = String.Format(sql, ScreenshotID);
						Utils.ExecuteNonQuery(sql, trans);

						string FilePath = result.ToString();
						// A missing file is tolerated; the row is removed either way before the
						// commit.
						if (File.Exists(FilePath))
							File.Delete(FilePath);

						trans.Commit();
					}
				}
			}
		}

		/// <summary>
		/// Checks permission against the kiosk id directly, then returns that kiosk's screenshots
		/// ordered by server_ts, oldest first.
		/// </summary>
		public static Screenshot[] GetKioskScreenshotList(int KioskId, UserToken ut)
		{
			if (!CanViewScreenshotsForKiosk(KioskId, ut))
				throw new TokenPermissionException();

			using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
			{
				string sql = "SELECT * FROM tbl_kiosk_screenshot WHERE kiosk_id = {0} ORDER BY server_ts";
				sql = String.Format(sql, KioskId);

				using (DataTable results = Utils.GetDataTable(sql, dbc))
				{
					List<Screenshot> tmp = new List<Screenshot>(results.Rows.Count);
					foreach (DataRow row in results.Rows)
					{
						Guid SSID;
						// On MSSQL the id column reads back as a Guid; on other databases it comes
						// back as text and is parsed.
						if (Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL)
							SSID = row["kiosk_screenshot_id"].GetTypedNullable<Guid>().Value;
						else
							SSID = new Guid(row["kiosk_screenshot_id"].GetTypedValue<string>());

						int KID = row["kiosk_id"].GetTypedNullable<Int32>().Value;

						DateTime? ServerTS = row["server_ts"].GetTypedNullable<DateTime>();
						DateTime? KioskTS = row["kiosk_ts"].GetTypedNullable<DateTime>();
						string path = row["screenshot_path"].GetTypedValue<string>();

						// Both timestamps are required: a NULL server_ts or kiosk_ts makes .Value
						// throw InvalidOperationException, which aborts the whole list.
						Screenshot ss = new Screenshot(SSID, KID, ServerTS.Value, KioskTS.Value, path);
						tmp.Add(ss);
					}
					return tmp.ToArray();
				}
			}
		}

		/// <summary>
		/// Read-only view of one screenshot row. The id is exposed only in EncodeGuid's string
		/// form, and the file path is stored but has no public accessor.
		/// </summary>
		public class Screenshot
		{
			private string _kiosk_screenshot_id;
			private int _kiosk_id;
			private DateTime _server_ts;
			private DateTime _kiosk_ts;
			private string _screenshot_path;

			public string ScreeshotID { get { return _kiosk_screenshot_id; } }
			public int KioskId { get { return _kiosk_id; } }
			public DateTime ServerTimestamp { get { return _server_ts; } }
			public DateTime KioskTimestamp { get { return _kiosk_ts; } }

			internal Screenshot(Guid SSID, int KID, DateTime ServerTS, DateTime KioskTS, string filePath)
			{
				_kiosk_screenshot_id = CS_Utility_Lib.Utils.EncodeGuid(SSID);
				_kiosk_id = KID;
				_server_ts = ServerTS;
				_kiosk_ts = KioskTS;
				_screenshot_path = filePath;
			}
		}
	}
}
