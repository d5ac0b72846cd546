/*
 * Builds SQL command text for a kiosk management server covering projects, kiosks, roles, users,
 * sites, groups, failure alerts, e-mail notification rules, heartbeats, events and usage charts.
 * Each static method concatenates values into a string. Text values pass through a fix-up helper
 * picked by serverlib.Database.Settings.DataBaseType, and where the dialects differ the method
 * writes MSSQL or MySQL syntax. Methods that return string arrays give ordered batches whose
 * statements depend on earlier ones, through @@IDENTITY or child-before-parent deletes, so they
 * must run in array order. A few builders query the database or check a UserToken while building.
 */
using System;
using System.Collections;

using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Users.Roles;
using serverlib.Groups;
using serverlib.FailureMgr;
using serverlib.Kiosks.Notifications;
using serverlib.Reports.KioskHeartbeats;
using serverlib.Reports;
using serverlib.Reports.PageStats;
using serverlib.Reports.SessionStats;

using CS_Utility_Lib;
using CS_Utility_Lib.EZCrypto;

namespace serverlib
{
	/// <summary>
	/// Summary description for SQLStrings.
	/// </summary>
	class SQLStrings
	{
		public static string GetProjectSettingsSelectSQL(int ProjectID)
		{
			// Returns every column of the single project row; the id is formatted as an integer,
			// so it is appended without quotes.
			return "SELECT * from tbl_project WHERE Project_ID = " + ProjectID.ToString();
		}

		public static string GetProjectSettingsNameExistsSQL(int SiteID, string ProjectName)
		{
			// Text values go through the MSSQL or MySQL fix-up helper that matches the configured
			// backend. This switch has no default, so for any other DataBaseType the name is used
			// unchanged. Most builders below follow the same pattern.
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					ProjectName = Utils.MSDBFixStr(ProjectName);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					ProjectName = Utils.MyDBFixStr(ProjectName);
					break;
			}
			// A count rather than a row list lets the caller test for a duplicate name within one
			// site. A result of 0 means the name is free in SiteID; projects with the same name in
			// other sites are not counted.
			return "SELECT COUNT(Project_ID) FROM tbl_project WHERE site_id = " + SiteID.ToString() + " AND Project = '" + ProjectName + "'";
		}

		public static string GetProjectSettingsCreateSQL(int SiteID, string ProjectName)
		{
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					ProjectName = Utils.MSDBFixStr(ProjectName);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					ProjectName = Utils.MyDBFixStr(ProjectName);
					break;
			}
			// Only the name and owning site are set here; the other project columns keep their
			// table defaults until GetProjectSettingsUpdateSQL writes them.
			return "INSERT INTO tbl_project (Project, site_id) VALUES('" + ProjectName + "', " + SiteID.ToString() + ")";
		}
		
		public static string GetProjectSettingsUpdateSQL(int ProjectID, string ProjectName, int UserID, string FileServerHost, byte FileServerHostIsSSL, string URLBasePath, short Active, string kiosk_name_regex, string unit_name_regex)
		{
			// Convenience overload that forwards with default_release_active false and
			// default_release_id null, so those columns are written as 0 and NULL.
			return GetProjectSettingsUpdateSQL(ProjectID, ProjectName, UserID, FileServerHost, FileServerHostIsSSL, URLBasePath, Active, kiosk_name_regex, unit_name_regex, false, null);
		}

		public static string GetProjectSettingsUpdateSQL(int ProjectID, string ProjectName, int UserID, string FileServerHost, byte FileServerHostIsSSL, string URLBasePath, short Active, string kiosk_name_regex, string unit_name_regex, bool default_release_active, int? default_release_id)
		{
			// Null text becomes empty before the fix-up, so the helpers always receive a string
			// and the three quoted columns are written as '' instead of NULL.
			if (ProjectName == null)
				ProjectName = string.Empty;
			if (FileServerHost == null)
				FileServerHost = string.Empty;
			if (URLBasePath == null)
				URLBasePath = string.Empty;

			// strNULL is the SQL keyword written for each optional column that is left unset.
			string strNULL = "NULL";
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					ProjectName = Utils.MSDBFixStr(ProjectName);
					FileServerHost = Utils.MSDBFixStr(FileServerHost);
					URLBasePath = Utils.MSDBFixStr(URLBasePath);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					ProjectName = Utils.MyDBFixStr(ProjectName);
					FileServerHost = Utils.MyDBFixStr(FileServerHost);
					URLBasePath = Utils.MyDBFixStr(URLBasePath);
					break;
			}
			// Sentinel values map to NULL: Active equal to short.MinValue, an empty or null regex,
			// and a null default_release_id each write NULL. A regex that is present is run
			// through SmartFixStr and quoted, and the bool flag becomes 1 or 0. Example: Active
			// -32768, kiosk_name_regex "" and default_release_id 5 give active=NULL,
			// kiosk_name_regex=NULL and default_release=5.
			return "UPDATE tbl_project SET Project='" + ProjectName
								+ "', User_id=" 
								+ UserID.ToString() 
								+ ", file_server_host='" 
								+ FileServerHost 
								+ "', file_server_host_use_ssl=" 
								+ FileServerHostIsSSL.ToString()
								+ ", url_base_path='" 
								+ URLBasePath 
								+ "', active=" 
								+ (Active == short.MinValue ? strNULL : Active.ToString() )
								+ ", kiosk_name_regex=" 
								+ (string.IsNullOrEmpty(kiosk_name_regex) ? strNULL : '\'' + UtilityFunctions.SmartFixStr(kiosk_name_regex, false) + '\'')
								+ ", unit_name_regex=" 
								+ (string.IsNullOrEmpty(unit_name_regex) ? strNULL : '\'' + UtilityFunctions.SmartFixStr(unit_name_regex, false) + '\'')
								+ ", default_release_active=" 
								+ (default_release_active ? "1" : "0")
								+ ", default_release=" 
								+ (default_release_id.HasValue ? default_release_id.Value.ToString() : strNULL)
								+ " WHERE Project_ID=" 
								+ ProjectID.ToString();
		}
		
		public static string[] GetProjectSettingsMoveProjectSQL(int ProjectID, int NewSiteID)
		{
			// Two statements, run in order. The project is first reassigned to the new site. Then
			// every kiosk in that project has Cur_SiteRevId and Dl_SiteRevId reset to 0, so no
			// kiosk keeps a site revision number from the old site.
			return new ArrayList()
			{
				"UPDATE tbl_project SET site_id = " + NewSiteID.ToString() + " WHERE Project_ID = " + ProjectID.ToString(),
				"UPDATE tbl_kiosk SET Cur_SiteRevId = 0, Dl_SiteRevId = 0 WHERE project_ID = " + ProjectID.ToString()
			}.ToArray(typeof(string)) as string[];
		}

		public static string[] GetKioskSettingsCreateSQL(int UserId, int ProjectID, string KioskName, string UnitName)
		{
			// Forwards with an empty description.
			return GetKioskSettingsCreateSQL(UserId, ProjectID, KioskName, UnitName, string.Empty);
		}

		public static string[] GetKioskSettingsCreateSQL(int UserId, int ProjectID, string KioskName, string UnitName, string Description)
		{
			// Only Description is defaulted; KioskName and UnitName reach the fix-up exactly as
			// given.
			if (Description == null)
				Description = string.Empty;

			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					KioskName = Utils.MSDBFixStr(KioskName);
					UnitName = Utils.MSDBFixStr(UnitName);
					Description = Utils.MSDBFixStr(Description);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					KioskName = Utils.MyDBFixStr(KioskName);
					UnitName = Utils.MyDBFixStr(UnitName);
					Description = Utils.MyDBFixStr(Description);
					break;
			}
			// Two statements that must run in this order on one connection. The device row is
			// inserted first, and the kiosk insert then takes its device_id from @@IDENTITY, which
			// holds the identity value generated by that device insert.
			ArrayList rgsDevSQL = new ArrayList();
			// A fresh Guid identifies the device. The site id is looked up from the project while
			// the SQL is being built, so the project must already exist when this method is
			// called.
			rgsDevSQL.Add("INSERT INTO tblDevice (vcDeviceGuid, ISiteId, IUpdUserId)" + 
						  "VALUES('" + serverlib.Database.UtilityFunctions.SmartFixStr(Guid.NewGuid().ToString(), false) + "'," + 
						  serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(ProjectID).ToString() + "," + UserId.ToString() + ")");
			// The new kiosk starts active, with both release ids and every current and download
			// revision id set to 0. platform_id is 100, and Timestamp is the server's local time
			// at build time in yyyy-MM-ddTHH:mm:ss form.
			rgsDevSQL.Add("INSERT INTO tbl_kiosk (device_id, kiosk_name, unit_name, project_ID, cur_rel_ID, download_rel_ID, active, Timestamp, Cur_KioskRevId, Dl_KioskRevId, Cur_SiteRevId," +
						  " Dl_SiteRevId, platform_id, proj_desc) VALUES(@@IDENTITY, '" + KioskName + "', '" + UnitName 
						  + "', " + ProjectID.ToString() + ", 0, 0, 1, '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") 
						  + "', 0, 0, 0, 0, " + 100.ToString() + ", '" + Description + "')");
			// ToArray(typeof(string)) yields a string[] in insertion order, which preserves the
			// device-then-kiosk sequence.
			return rgsDevSQL.ToArray(typeof(string)) as string[];
		}

		public static string GetKioskSettingsSelectSQL(int KioskID)
		{
			return "SELECT * from tbl_kiosk WHERE kiosk_id = " + KioskID.ToString();
		}

		/// <summary>
		/// Rewrites every editable kiosk column in one statement. Callers must pass the current
		/// values for fields they are not changing, because each parameter is written.
		/// </summary>
		public static string GetKioskSettingsUpdateSQL(int KioskID, string KioskName, string UnitName, string Description, int CurrentProjRelID, int DownloadProjRelID, int CurrentKioskRelID, int DownloadKioskRelID, int CurrentSiteRelID, int DownloadSiteRelID, short Active, string PhoneNumber, DateTime InstallDate, string IP, long serverAccess, int? serverCmdDelta)
		{
			//
			// Set defaults
			//
			if (KioskName == null)
				KioskName = string.Empty;
			if (UnitName == null)
				UnitName = string.Empty;
			if (Description == null)
				Description = string.Empty;
			if (PhoneNumber == null)
				PhoneNumber = string.Empty;
			if (IP == null)
				IP = string.Empty;

			//
			// Field length checks
			//
			if (PhoneNumber.Length > DataBaseFieldLengths.tbl_kiosk.phone_num)
				throw new ArgumentOutOfRangeException("PhoneNumber is too long, limit is " + DataBaseFieldLengths.tbl_kiosk.phone_num + " characters.");

			// The phone length limit is checked on the raw value, before the fix-up, so any
			// characters the fix-up adds are not counted. The role and user builders instead check
			// after escaping.
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					KioskName = Utils.MSDBFixStr(KioskName);
					UnitName = Utils.MSDBFixStr(UnitName);
					Description = Utils.MSDBFixStr(Description);
					PhoneNumber = Utils.MSDBFixStr(PhoneNumber);
					IP = Utils.MSDBFixStr(IP);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					KioskName = Utils.MyDBFixStr(KioskName);
					UnitName = Utils.MyDBFixStr(UnitName);
					Description = Utils.MyDBFixStr(Description);
					PhoneNumber = Utils.MyDBFixStr(PhoneNumber);
					IP = Utils.MyDBFixStr(IP);
					break;
			}
			//
			// Build the SQL
			//
			string strSQL = "UPDATE tbl_kiosk SET kiosk_name = '" + KioskName
										+ "', unit_name = '" + UnitName
										+ "', proj_desc = '" + Description
										+ "', cur_rel_ID = " + CurrentProjRelID.ToString()
										+ ", download_rel_ID = " + DownloadProjRelID.ToString()
										+ ", active = " + Active.ToString()
										+ ", phone_num = '" + PhoneNumber
										+ "', Install_Date = "
										+ (InstallDate == System.DateTime.MinValue ? "NULL" : "'" + InstallDate.ToString("yyyy-MM-ddT00:00:00") + "'")
										+ ", ip_address = '" + IP
										+ "', Cur_KioskRevId = " + CurrentKioskRelID.ToString()
										+ ", Dl_KioskRevId = " + DownloadKioskRelID.ToString()
										+ ", Cur_SiteRevId = " + CurrentSiteRelID.ToString()
										+ ", Dl_SiteRevId = " + DownloadSiteRelID.ToString()
										+ ", kiosk_server_access = " + serverAccess
										+ ", server_cmd_delta = " + (serverCmdDelta.HasValue ? serverCmdDelta.Value.ToString() : "NULL" )
										+ " WHERE kiosk_id = " + KioskID.ToString();
			//
			// All done!
			//
			return strSQL;
		}

		/// <summary>
		/// Builds the full removal batch for one kiosk. Order matters: release details are deleted
		/// before releases, releases before the kiosk-release links used to find them, status
		/// details before status history, and the kiosk row after the rows that carry its kiosk_id.
		/// </summary>
		public static string[] GetKioskSettingsDeleteSQL(int KioskID)
		{
			ArrayList rgsQuery = new ArrayList();

			// The first two deletes find the kiosk's releases through tbl_kiosk_release, so they
			// must run before those link rows are removed. Run later, their joins would match
			// nothing and the release rows would remain.
			rgsQuery.Add("DELETE tbl_release_det " + 
						  "FROM tbl_release INNER JOIN tbl_release_det ON tbl_release.ID = tbl_release_det.ID INNER JOIN tbl_kiosk_release ON tbl_release.ID = tbl_kiosk_release.release_id " +
						  "WHERE tbl_kiosk_release.kiosk_id = " + KioskID.ToString());

			rgsQuery.Add("DELETE tbl_release " +
						  "FROM tbl_release INNER JOIN tbl_kiosk_release ON tbl_release.ID = tbl_kiosk_release.release_id " +
						  "WHERE tbl_kiosk_release.kiosk_id = " + KioskID.ToString());

			rgsQuery.Add("DELETE FROM tbl_kiosk_release WHERE kiosk_id = " + KioskID.ToString());

			// Each of these tables is cleared by kiosk_id before the tbl_kiosk row itself is
			// deleted at the end of the kiosk-keyed group.
			rgsQuery.Add("DELETE FROM tbl_kiosk_custom_info WHERE kiosk_id = " + KioskID.ToString());
			rgsQuery.Add("DELETE FROM tbl_heartbeat WHERE kiosk_id = " + KioskID.ToString());
			rgsQuery.Add("DELETE FROM tbl_email_kiosk WHERE kiosk_id = " + KioskID.ToString());
			rgsQuery.Add("DELETE FROM tbl_failalert_kiosk WHERE kiosk_id = " + KioskID.ToString());
			rgsQuery.Add("DELETE FROM tbl_event_entries WHERE kiosk_id = " + KioskID.ToString());
			rgsQuery.Add("DELETE FROM tbl_kiosk_srvy WHERE kiosk_id = " + KioskID.ToString());
			rgsQuery.Add("DELETE FROM tbl_kiosk_stats_master WHERE kiosk_id = " + KioskID.ToString());
			rgsQuery.Add("DELETE FROM tbl_kiosk_stats_det WHERE kiosk_id = " + KioskID.ToString());

			// Remove status detail history
			rgsQuery.Add("DELETE FROM tbl_status_hist_det WHERE (statushist_id IN (SELECT statushist_id FROM tbl_status_hist WHERE kiosk_id = " 
						  				+ KioskID.ToString() + "))");
							
			// Remove status history
			rgsQuery.Add("DELETE FROM tbl_status_hist WHERE kiosk_id = " + KioskID.ToString());

			// Remove update project history
			rgsQuery.Add("DELETE FROM tbl_update_history WHERE kiosk_id = " + KioskID.ToString());
			
			// Remove any group items
			rgsQuery.Add("DELETE FROM tbl_group_kiosk WHERE kiosk_id = " + KioskID.ToString());
			// Remove group revisions
			rgsQuery.Add("DELETE FROM tbl_kiosk_grouprev WHERE kiosk_id = " + KioskID.ToString());

			// The kiosk row is deleted after every kiosk-keyed table above.
			rgsQuery.Add("DELETE FROM tbl_kiosk WHERE kiosk_id = " + KioskID.ToString());

			//
			// Don't leave behind a dangling device
			//
			int iDeviceID = serverlib.Kiosks.UtilityFunctions.GetDeviceIDFromKioskID(KioskID);
			// The device id is read now, while the kiosk row still exists, because the batch has
			// not yet run. A result of 0 adds no device delete.
			if (iDeviceID != 0)
			{
				// A device for which DeviceHasPOS returns true is kept. Otherwise its delete is
				// appended after the kiosk delete, so the kiosk row is gone before the device row
				// it references.
				if ( !serverlib.Kiosks.UtilityFunctions.DeviceHasPOS(iDeviceID) )
				{
					// No POS tied to this device, remove it.
					rgsQuery.Add("DELETE FROM tblDevice WHERE lDeviceId = " + iDeviceID.ToString());
				}
			}

			return rgsQuery.ToArray(typeof(string)) as string[];
		}

		public static string[] GetKioskSettingsMoveSQL(int ProjectID, int KioskID)
		{
			// Moves one kiosk and resets both project release ids to 0.
			return GetKioskSettingsMoveSQL(ProjectID, KioskID, 0, 0);
		}

		public static string[] GetKioskSettingsMoveSQL(int ProjectID, int KioskID, int CurrProjRelID, int DLProjeRelID)
		{
			// Wraps the single id in an array so that one UPDATE path serves both the single-kiosk
			// and the many-kiosk case.
			return GetKioskSettingsMoveSQL(ProjectID, new int[] {KioskID}, CurrProjRelID, DLProjeRelID);
		}

		public static string[] GetKioskSettingsMoveSQL(int ProjectID, int[] KioskIDs, int CurrProjRelID, int DLProjeRelID)
		{
			// The text from ConvertIntArrayToCS is placed inside IN ( ... ), so moving several
			// kiosks runs as a single UPDATE that sets the same project and release ids on each of
			// them.
			string sKioskIDs = UtilityFunctions.ConvertIntArrayToCS(KioskIDs);

			// Returned as a one-element array so callers can run it the same way as the
			// multi-statement builders.
			return new string[] {"UPDATE tbl_kiosk set project_ID = " 
			                   + ProjectID.ToString()
							   + ", cur_rel_id = "
							   + CurrProjRelID
							   + ", download_rel_id = "
							   + DLProjeRelID
							   + " WHERE kiosk_id IN ("
							   + sKioskIDs
							   + ")"};
		}
		
		public static string GetKioskSettingsNameExistsSQL(int SiteId, string KioskName, string UnitName)
		{
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					KioskName = Utils.MSDBFixStr(KioskName);
					UnitName = Utils.MSDBFixStr(UnitName);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					KioskName = Utils.MyDBFixStr(KioskName);
					UnitName = Utils.MyDBFixStr(UnitName);
					break;
			}
			// Uniqueness is per site, not per project. The join to tbl_project lets the count
			// include kiosks in any project of SiteId, and a row counts only when both kiosk_name
			// and unit_name match.
			return "SELECT COUNT(kiosk_id) FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID WHERE tbl_project.site_id = " + SiteId.ToString() + " AND tbl_kiosk.kiosk_name = '" + KioskName + "' AND tbl_kiosk.unit_name = '" + UnitName + "'";
		}


		public static string GetUserTokenUserPropertiesSQL(int UserID)
		{
			return "SELECT first_name, last_name, logon, default_site_id, can_change_own_password FROM tbl_user WHERE user_id = " + UserID.ToString();
		}

		public static string GetRoleSettingsSelectSQL(int RoleID)
		{
			return "SELECT * from tbl_role WHERE role_id = " + RoleID.ToString();
		}

		public static string GetRoleSettingsNameExistsSQL(int SiteID, string RoleName)
		{
			// Escape single quote marks in RoleName
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					RoleName = Utils.MSDBFixStr(RoleName);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					RoleName = Utils.MyDBFixStr(RoleName);
					break;
			}
			// Roles stored with a NULL site_id, which GetRoleSettingsInsertSQL writes when SiteID
			// is 0, are counted for every site. Example: SiteID 2 with the name Admin counts
			// matches in site 2 plus all NULL-site roles named Admin.
			return "SELECT COUNT(role_id) FROM tbl_role WHERE (site_id IS NULL OR site_id = " + SiteID.ToString() + ") AND role_name = '" + RoleName + "'";
		}

		public static string[] GetRoleSettingsDeleteSQL(int RoleID)
		{
			// Memberships at server, site, group and project level are detached first by setting
			// role_id to NULL. The role's permission rows are deleted next, and the role row last.
			// In this order no remaining row points at the removed role.
			return new ArrayList()
			{
				"UPDATE tbl_server_members SET role_id = NULL WHERE role_id = " + RoleID.ToString(),
				"UPDATE tbl_site_members SET role_id = NULL WHERE role_id = " + RoleID.ToString(),
				"UPDATE tbl_group_members SET role_id = NULL WHERE role_id = " + RoleID.ToString(),
				"UPDATE tbl_project_members SET role_id = NULL WHERE role_id = " + RoleID.ToString(),
				"DELETE FROM tbl_role_perm WHERE role_id = " + RoleID.ToString(),
				"DELETE FROM tbl_role WHERE role_id = " + RoleID.ToString()
			}.ToArray(typeof(string)) as string[];
		}

		/// <summary>
		/// The length check runs on the escaped name, so characters added by the fix-up count
		/// toward the tbl_role.role_name limit. A SiteID of 0 stores NULL in site_id, creating a
		/// role that GetRoleSettingsNameExistsSQL matches for every site.
		/// </summary>
		public static string GetRoleSettingsInsertSQL(string RoleName, int SiteID)
		{
			// Escape single quote marks in RoleName
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					RoleName = Utils.MSDBFixStr(RoleName);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					RoleName = Utils.MyDBFixStr(RoleName);
					break;
			}

			//
			// Field length checks
			//
			if (RoleName.Length > DataBaseFieldLengths.tbl_role.role_name)
				throw new ArgumentOutOfRangeException("RoleName is too long, limit is " + DataBaseFieldLengths.tbl_role.role_name + " characters.");

			// AddNewRole
			return "INSERT INTO tbl_role (role_name, site_id) VALUES('" + RoleName + "', " + (SiteID == 0 ? "NULL" : SiteID.ToString()) + ")";
		}

		/// <summary>
		/// Both text fields are escaped before their length checks, so the limits apply to the
		/// escaped text. role_id is an int appended directly into the WHERE clause.
		/// </summary>
		public static string GetRoleSettingsUpdateSQL(int role_id, string role_name, string role_longdesc)
		{
			// Escape single quote marks in RoleName
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					role_name = Utils.MSDBFixStr(role_name);
					role_longdesc = Utils.MSDBFixStr(role_longdesc);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					role_name = Utils.MyDBFixStr(role_name);
					role_longdesc = Utils.MyDBFixStr(role_longdesc);
					break;
			}
			//
			// Field length checks
			//
			if (role_name.Length > DataBaseFieldLengths.tbl_role.role_name)
				throw new ArgumentOutOfRangeException("role_name is too long, limit is " + DataBaseFieldLengths.tbl_role.role_name + " characters.");
			if (role_longdesc.Length > DataBaseFieldLengths.tbl_role.role_longdesc)
				throw new ArgumentOutOfRangeException("role_longdesc is too long, limit is " + DataBaseFieldLengths.tbl_role.role_longdesc + " characters.");


			return "UPDATE tbl_role SET role_name = '" + role_name 
						+ "', role_longdesc = '" + role_longdesc + "' WHERE role_id = " + role_id;
		}

		/// <summary>
		/// Returns a kiosk's status history newest first, with ties on timestamp broken by the
		/// higher statushist_id. The caller's token must grant ViewKioskFailureHistory on the
		/// project that owns the kiosk; otherwise TokenPermissionException is thrown before any SQL
		/// is built.
		/// </summary>
		public static string GetStatusHistorySQL(UserToken ut, int lSelectedKioskID, int limit)
		{
			//
			// Verify the requestor has permissions
			//
			if (!ut.DoesTokenAllow(RolePerms.ViewKioskFailureHistory, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(lSelectedKioskID), RoleAccessType.Project))
			{
				throw new TokenPermissionException("You do not have permission to view the status history for kiosks in this project.");
			}

			// Query Status History
			string sSQLStatusHistory = "SELECT";
			// The column and filter part is kept apart from SELECT so that a row cap can be
			// inserted where each dialect needs it.
			string strColumn = " * FROM tbl_status_hist WHERE kiosk_id = " +  lSelectedKioskID + " ORDER BY status_timestamp desc, statushist_id desc";

			//
			// Add support to limit number of returned rows
			//
			if (limit>0 && limit<UInt16.MaxValue)
			{
				// A cap applies only when limit is above 0 and below 65535; 0, negatives and
				// larger values return all rows. Example: limit 50 gives SELECT top 50 * FROM ...
				// on MSSQL, and the same query ending in LIMIT 50 on MySQL. Other backends get no
				// cap.
				switch(serverlib.Database.Settings.DataBaseType)
				{
					// Prepend for this dbms
					case LORNETIXDatabaseType.DB_MSSQL:
						sSQLStatusHistory += " top " + limit;
						break;
					// Append for this dbms
					case LORNETIXDatabaseType.DB_MYSQL41:
						strColumn += " LIMIT " + limit;
						break;
					// Default pass-through no change
					default:
						break;
				}
			}

			return sSQLStatusHistory + strColumn;
		}

		// Takes the status history id and the kiosk id as ? parameters, in that order.
		public static string GetStatusHistoryReasonSQL()
		{
			// Because kiosk_id is checked through the join to tbl_status_hist, a detail row is
			// returned only when its history row belongs to the given kiosk.
			string sSQL = null;

			sSQL = "SELECT tbl_status_hist_det.statushist_id, tbl_status_hist_det.fail_count, tbl_failtypes.fail_hardoccur, tbl_failtypes.failtype_desc_short ";
			sSQL += " FROM tbl_status_hist_det INNER JOIN tbl_status_hist ON tbl_status_hist_det.statushist_id = tbl_status_hist.statushist_id";
			// The LEFT JOIN keeps detail rows whose failtype_id has no tbl_failtypes entry; for
			// those rows fail_hardoccur and failtype_desc_short come back NULL.
			sSQL += " LEFT JOIN tbl_failtypes ON tbl_status_hist_det.failtype_id = tbl_failtypes.failtype_id ";
			sSQL += " WHERE tbl_status_hist_det.statushist_id = ? AND tbl_status_hist.kiosk_id = ?";
			// Only detail rows with triggered above 0 are returned.
			sSQL += " AND tbl_status_hist_det.triggered > 0";

			return sSQL;
		}

		/// <summary>
		/// Lists the kiosks of one site whose latest status has a severity above 0. Each row
		/// carries that latest status's severity, id and timestamp.
		/// </summary>
		public static string GetOverviewSQL(UserToken ut, int site_id, bool fShowInActiveKiosks)
		{
			//
			// Build the SQL
			//
			string sSQL = null;

			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					// Each correlated subquery picks the newest tbl_status_hist row for the kiosk
					// by status_timestamp, then statushist_id, so all three columns describe the
					// same row. The WHERE repeats the severity subquery because a select alias
					// cannot be used in WHERE. A kiosk with no history gets NULL severity and is
					// excluded, since NULL > 0 is not true.
					sSQL = "select k.*, p.project, p.site_id, (select top 1 severity_level " +
						"from tbl_status_hist st1 " +
						"   where k.kiosk_id = st1.kiosk_id " +
						"order by status_timestamp desc, statushist_id desc) as severity_level, " +
						// Add in the statushist_id and current status timestamp to account for recent changes, but no new data in the visible page (VSCS00008162)
						"(select top 1 statushist_id " +
						"from tbl_status_hist st2 " +
						"   where k.kiosk_id = st2.kiosk_id " +
						"order by status_timestamp desc, statushist_id desc) as statushist_id, " +
						"(select top 1 status_timestamp " +
						"from tbl_status_hist st3 " +
						"   where k.kiosk_id = st3.kiosk_id " +
						"order by status_timestamp desc, statushist_id desc) as status_timestamp " +
						" from tbl_kiosk k, tbl_project p" +
						" where p.site_id = " + site_id.ToString() +
						" and p.project_id = k.project_id " +
						"and ((select top 1 severity_level " +
						"from tbl_status_hist st1 " +
						"   where k.kiosk_id = st1.kiosk_id " +
						"order by status_timestamp desc, statushist_id desc) > 0)";
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					// The same query in MySQL syntax: LIMIT 1 inside each subquery replaces top 1.
					sSQL = "select k.*, p.project, p.site_id, (select severity_level " +
						"from tbl_status_hist st1 " +
						"   where k.kiosk_id = st1.kiosk_id " +
						"order by status_timestamp desc, statushist_id desc limit 1) as severity_level, " +
						// Add in the statushist_id and current status timestamp to account for recent changes, but no new data in the visible page (VSCS00008162)
						"(select statushist_id " +
						"from tbl_status_hist st2 " +
						"   where k.kiosk_id = st2.kiosk_id " +
						"order by status_timestamp desc, statushist_id desc limit 1) as statushist_id, " +
						"(select status_timestamp " +
						"from tbl_status_hist st3 " +
						"   where k.kiosk_id = st3.kiosk_id " +
						"order by status_timestamp desc, statushist_id desc limit 1) as status_timestamp " +
						" from tbl_kiosk k, tbl_project p" +
						" where p.site_id = " + site_id.ToString() +
						" and p.project_id = k.project_id " +
						"and ((select severity_level " +
						"from tbl_status_hist st1" +
						"   where k.kiosk_id = st1.kiosk_id " +
						"order by status_timestamp desc, statushist_id desc limit 1) > 0)";
					break;
				default:
					// An unknown backend throws ArgumentOutOfRangeException here rather than
					// returning a null or partial query.
					throw new ArgumentOutOfRangeException("Database backend type " + serverlib.Database.Settings.DataBaseType + " is invalid.");
			}

			// Inactive kiosks are excluded unless requested. The filter is appended after the
			// dialect-specific part, so it applies to both backends.
			if (fShowInActiveKiosks == false)
			{
				sSQL += " and k.Active = 1";
			}

			// Sorted by worst severity first, then alphabetically by project, kiosk name and unit
			// name.
			sSQL += " Order By severity_level desc, p.project asc, k.kiosk_name asc, k.unit_name asc";

			return sSQL;
		}
		public static string GetSystemSettingsSQL(string parameter_name)
		{
			// Reads one tbl_conf row by parameter name. The name is escaped into a separate
			// variable, and an unknown backend throws instead of using the raw name.
			string parameter_name_esc = string.Empty;

			// Escape single quote marks in parameter_name
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					parameter_name_esc = Utils.MSDBFixStr(parameter_name);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					parameter_name_esc = Utils.MyDBFixStr(parameter_name);
					break;
				default:
					throw new ArgumentOutOfRangeException("Database backend type " + serverlib.Database.Settings.DataBaseType + " is invalid.");
			}

			return "select * from tbl_conf where parameter='" + parameter_name_esc + "';";
		}
		
		public static string GetUserSettingsNameExistsSQL(string UserName)
		{
			// Escape single quote marks in UserName
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					UserName = Utils.MSDBFixStr(UserName);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					UserName = Utils.MyDBFixStr(UserName);
					break;
			}
			// Logon names are checked across all users, not within one site.
			return "SELECT COUNT(user_id) FROM tbl_user WHERE logon = '" + UserName + "'";
		}

		public static string GetUserSettingsSelectSQL(int UserID)
		{
			return "SELECT * FROM tbl_user WHERE user_id = " + UserID.ToString();
		}

		public static string GetUserSettingsCreateSQL(string UserName, string Password, int DefaultSiteID)
		{
			// Escape single quote marks in UserName
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					UserName = Utils.MSDBFixStr(UserName);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					UserName = Utils.MyDBFixStr(UserName);
					break;
			}
			//
			// Field length checks
			//
			if (UserName.Length > DataBaseFieldLengths.tbl_user.logon)
				throw new ArgumentOutOfRangeException("UserName is too long, limit is " + DataBaseFieldLengths.tbl_user.logon + " characters.");
			// The password limit is checked on the clear text before hashing, while UserName was
			// checked after escaping.
			if (Password.Length > DataBaseFieldLengths.tbl_user.password)
				throw new ArgumentOutOfRangeException("Password is too long, limit is " + DataBaseFieldLengths.tbl_user.password + " characters.");

			// A new Guid string is the per-user salt and is stored in its own column. The password
			// column holds Crypto.MD5_HashA of the salt followed by the password, so any
			// comparison must join them in that same order.
			string sSalt = Guid.NewGuid().ToString();

			// The new user is active (1), timestamped with the server's local time, and assigned
			// DefaultSiteID.
			return "INSERT INTO tbl_user (logon, password, active, timestamp, default_site_id, salt) VALUES('" + UserName + "', '"
					+ Crypto.MD5_HashA(sSalt + Password) + "', 1, '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "', " + DefaultSiteID.ToString() + ", '" + sSalt + "')";
		}

		/// <summary>
		/// A null first name, last name or e-mail address writes NULL. The length checks skip nulls
		/// and measure the escaped text. timestamp is reset to the current local time on every
		/// update. The logon is fixed with SmartFixStr rather than the backend switch.
		/// </summary>
		public static string GetUserSettingsUpdateSQL(int UserID, string FirstName, string LastName, short Active, int DefaultSiteID, string EmailAddress, string logonName, bool canChangePassword)
		{
			//
			// Escape any signle quotes
			//
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					FirstName = Utils.MSDBFixStr(FirstName);
					LastName = Utils.MSDBFixStr(LastName);
					EmailAddress = Utils.MSDBFixStr(EmailAddress);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					FirstName = Utils.MyDBFixStr(FirstName);
					LastName = Utils.MyDBFixStr(LastName);
					EmailAddress = Utils.MyDBFixStr(EmailAddress);
					break;
			}

			//
			// Field length checks
			//
			if (FirstName != null && FirstName.Length > DataBaseFieldLengths.tbl_user.first_name)
				throw new ArgumentOutOfRangeException("FirstName is too long, limit is " + DataBaseFieldLengths.tbl_user.first_name + " characters.");
			if (LastName != null && LastName.Length > DataBaseFieldLengths.tbl_user.last_name)
				throw new ArgumentOutOfRangeException("LastName is too long, limit is " + DataBaseFieldLengths.tbl_user.last_name + " characters.");
			if (EmailAddress != null && EmailAddress.Length > DataBaseFieldLengths.tbl_user.email_address)
				throw new ArgumentOutOfRangeException("EmailAddress is too long, limit is " + DataBaseFieldLengths.tbl_user.email_address + " characters.");

			return "UPDATE tbl_user SET first_name = " + (FirstName == null ? "NULL" : "'" + FirstName + "'") +
														 ", last_name = " + (LastName == null ? "NULL" : "'" + LastName + "'") +
														 ", active = " + Active.ToString() +
														 ", timestamp = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") +
			                                             "', default_site_id = " + DefaultSiteID.ToString() + 
														 ", email_address = " + (EmailAddress == null ? "NULL" : "'" + EmailAddress + "'") +
														 ", logon = '" + UtilityFunctions.SmartFixStr(logonName, false) + "'" +
														 ", can_change_own_password = " + (canChangePassword ? "1" : "0") + 
														 " WHERE user_id = " + UserID.ToString();
		}
		/// <summary>
		/// Every password change draws a new salt, so the salt and hash are always replaced
		/// together. The hash is built the same way as in GetUserSettingsCreateSQL.
		/// </summary>
		public static string GetUserSettingsPasswordSQL(int UserID, string NewPassword)
		{
			string sSalt = Guid.NewGuid().ToString();

			return "UPDATE tbl_user SET password = '" + Crypto.MD5_HashA(sSalt + NewPassword) + "', salt = '" + sSalt + "' WHERE user_id = " + UserID.ToString();
		}

		/// <summary>
		/// Updates one tbl_site column. When stringValue is true the value is escaped and quoted.
		/// Otherwise it is inserted as given, without quotes, so the caller must pass literal SQL
		/// text such as a number.
		/// </summary>
		public static string GetSiteSettingsUpdateSQL(int SiteId, string parameter_name, string parameter_value, bool stringValue)
		{
			string parameter_name_db = string.Empty;
			string parameter_value_esc = string.Empty;

			if (stringValue == true)
			{
				// Escape single quote marks in parameter_value
				switch(serverlib.Database.Settings.DataBaseType)
				{
					case LORNETIXDatabaseType.DB_MSSQL:
						parameter_value_esc = Utils.MSDBFixStr(parameter_value);
						break;
					case LORNETIXDatabaseType.DB_MYSQL41:
						parameter_value_esc = Utils.MyDBFixStr(parameter_value);
						break;
					default:
						throw new ArgumentOutOfRangeException("Database backend type: " + serverlib.Database.Settings.DataBaseType + " is invalid.");
				}
			}
			else
			{
				parameter_value_esc = parameter_value;
			}


			// Only names in this list are accepted, and several are mapped to different column
			// names. Anything else throws, so the column in the statement is always one of these
			// fixed strings. Example: smtp_server maps to site_smtp_server, while max_kiosk_count
			// passes through unchanged.
			switch (parameter_name)
			{
					
				case "smtp_server":
					parameter_name_db = "site_smtp_server";
					break;
				case "from_notify":
					parameter_name_db = "site_from_email";
					break;
				case "server_url":
					parameter_name_db = "site_server_url";
					break;
				case "hyperlink_format":
					parameter_name_db = "site_hyperlink_format";
					break;
				case "default_create_project_id":
					parameter_name_db = "default_project_id";
					break;
				
					// Fixed value names
				case "site_name":
				case "site_pass":
				case "group_id":
				case "file_server_host":
				case "url_base_path":
				case "active":
				case "dbclean_rm_days":
				case "dbclean_cu_days":
				case "dbclean_stats_days":
				case "file_server_host_use_ssl":
				case "allow_auto_kiosk_create":
				case "site_smtp_user":
				case "site_smtp_pass":
				case "site_smtp_port":
				case "site_smtp_ssl":
				case "max_kiosk_screenshots":
				case "server_cmd_delta":
				case "default_release_active":
				case "default_release":
				case "max_kiosk_count":
				case "expire_time":
                case "expired_deletion_days":
					parameter_name_db = parameter_name;
					break;
					
				default:
					throw new ArgumentOutOfRangeException("parameter_name: " + parameter_name + " is invalid.");
			}

			// Example: SiteId 3, active, "1" with stringValue false gives update tbl_site set
			// active=1 where site_id=3; the same call with true gives active='1'.
			if (stringValue) {
				return "update tbl_site set " + parameter_name_db + "='" + parameter_value_esc + "' where site_id=" + SiteId.ToString() + ";";
			}
			else {
				return "update tbl_site set " + parameter_name_db + "=" + parameter_value_esc + " where site_id=" + SiteId.ToString() + ";";
			}
		}

		/// <summary>
		/// Reads one site setting under the alias description, using the same name list as
		/// GetSiteSettingsUpdateSQL. Both lists must be changed together when a setting is added.
		/// </summary>
		public static string GetSiteSettingsSQL(int SiteId, string parameter_name)
		{
			string sSQLQuery = string.Empty;
			string parameter_name_db = string.Empty;

			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
				case LORNETIXDatabaseType.DB_MYSQL41:
					switch (parameter_name)
					{
						    case "smtp_server":
								parameter_name_db = "site_smtp_server";
								break;
							case "from_notify":
								parameter_name_db = "site_from_email";
								break;
							case "server_url":
								parameter_name_db = "site_server_url";
								break;
							case "hyperlink_format":
								parameter_name_db = "site_hyperlink_format";
								break;
							case "default_create_project_id":
								parameter_name_db = "default_project_id";
								break;
							// Fixed value names
							case "site_name":
							case "site_pass":
							case "group_id":
							case "file_server_host":
							case "url_base_path":
							case "active":
							case "dbclean_rm_days":
							case "dbclean_cu_days":
							case "dbclean_stats_days":
							case "file_server_host_use_ssl":
							case "allow_auto_kiosk_create":
							case "site_smtp_user":
							case "site_smtp_pass":
							case "site_smtp_port":
							case "site_smtp_ssl":
							case "max_kiosk_screenshots":
							case "max_kiosk_count":
							case "server_cmd_delta":
							case "default_release_active":
							case "default_release":
							case "expire_time":
                            case "expired_deletion_days":
								parameter_name_db = parameter_name;
								break;

							default:
								throw new ArgumentOutOfRangeException("parameter_name: " + parameter_name + " is invalid.");
						}
					sSQLQuery = "select " + parameter_name_db + " AS description from tbl_site where site_id=" + SiteId.ToString() + ";";
					break;
				default:
					throw new ArgumentOutOfRangeException("Database backend type: " + serverlib.Database.Settings.DataBaseType + " is invalid.");
			}
			return sSQLQuery;
		}

		public static string[] GetSiteSettingsCreateSQL(string SiteName)
		{
			string SiteNameSQL = string.Empty;

			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					SiteNameSQL = Utils.MSDBFixStr(SiteName);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					SiteNameSQL = Utils.MyDBFixStr(SiteName);
					break;
				default:
					throw new ArgumentOutOfRangeException("Database backend type: " + serverlib.Database.Settings.DataBaseType + " is invalid.");
			}

			// Three statements run in order, each relying on @@IDENTITY from the insert before it.
			// First a group named after the site is inserted with group_type 1. The site insert
			// then stores that new group id. In the last statement @@IDENTITY is the new site id,
			// used both to find the site's group and to set its owner_site_id.
			return new string[] {
										"INSERT INTO tbl_group (group_name, group_type) VALUES ('"
										+ SiteNameSQL + "', 1);",
										"INSERT INTO tbl_site (site_name, group_id) VALUES ('"
										+ SiteNameSQL
										+ "', @@IDENTITY);",
										"UPDATE tbl_group SET owner_site_id = @@IDENTITY WHERE group_id = (SELECT group_id FROM tbl_site WHERE site_id = @@IDENTITY);"};
		}
		
		// Group settings SQL
		public static string GetGroupSettingsCreateSQL(int SiteID, string GName, GroupItemType GType)
		{
			// prevent and escape any internal '
			GName = UtilityFunctions.SmartFixStr(GName, false);

			// GroupItemType is written as its integer value, and the owner site is set directly
			// here rather than in a follow-up update.
			return "INSERT INTO tbl_group (group_name, group_type, owner_site_id) VALUES('" + GName + "', " + Convert.ToInt32(GType).ToString() + ", " + SiteID.ToString() + ")";
		}

		public static string GetGroupSettingsLoadSQL(int GID)
		{
			return "SELECT * FROM tbl_group WHERE group_id = " + GID.ToString();
		}
		
		/// <summary>
		/// Each item type lives in its own link table with its own key and column names. The
		/// aliases ItemID, ChildItemID, ParentGroupID and Hidden give callers one result shape for
		/// all three. Example: Kiosks reads tbl_group_kiosk where group_id = GID, returning
		/// group_kiosk_id as ItemID and kiosk_id as ChildItemID.
		/// </summary>
		public static string GetGroupSettingsLoadItemsSQL(int GID, GroupItemType GIT)
		{
			string ItemsTable = null;
			string ItemFieldID = null;
			string ItemFieldChildItemID = null;
			string ItemFieldParentGroupID = null;
			
			switch(GIT)
			{
				case GroupItemType.Groups:
					ItemsTable = "tbl_group_group";
					ItemFieldID = "group_group_id";
					ItemFieldChildItemID = "group_child_id";
					ItemFieldParentGroupID = "group_parent_id";
					break;
				case GroupItemType.Projects:
					ItemsTable = "tbl_group_project";
					ItemFieldID = "group_project_id";
					ItemFieldChildItemID = "project_id";
					ItemFieldParentGroupID = "group_id";
					break;
				case GroupItemType.Kiosks:
					ItemsTable = "tbl_group_kiosk";
					ItemFieldID = "group_kiosk_id";
					ItemFieldChildItemID = "kiosk_id";
					ItemFieldParentGroupID = "group_id";
					break;
			}

			return "SELECT " + ItemFieldID + " AS ItemID, " + ItemFieldChildItemID 
						+ " AS ChildItemID, " + ItemFieldParentGroupID 
						+ " AS ParentGroupID, hidden AS Hidden  FROM " + ItemsTable
						+ " WHERE " + ItemFieldParentGroupID + " = " + GID.ToString();
		}

		/// <summary>
		/// A GroupRevisionId of 0 writes NULL to Dl_GroupRevId.
		/// </summary>
		public static string GetGroupSettingsSaveSQL(int GID, string GName, int GroupRevisionId)
		{
			// prevent and escape any internal '
			GName = UtilityFunctions.SmartFixStr(GName, false);

			return "UPDATE tbl_group SET group_name = '" + GName
								+ "', Dl_GroupRevId = " + (GroupRevisionId == 0 ? "NULL" : GroupRevisionId.ToString())
								+ " WHERE group_id = " + GID.ToString();
		}

		public static string GetGroupSettingsSaveItemSQL(int PGID, int CIID, GroupItemType GIT, bool HDN)
		{
			string ItemsTable = null;
			string ItemFieldChildItemID = null;
			string ItemFieldParentGroupID = null;

			switch(GIT)
			{
				case GroupItemType.Groups:
					ItemsTable = "tbl_group_group";
					ItemFieldChildItemID = "group_child_id";
					ItemFieldParentGroupID = "group_parent_id";
					break;
				case GroupItemType.Projects:
					ItemsTable = "tbl_group_project";
					ItemFieldChildItemID = "project_id";
					ItemFieldParentGroupID = "group_id";
					break;
				case GroupItemType.Kiosks:
					ItemsTable = "tbl_group_kiosk";
					ItemFieldChildItemID = "kiosk_id";
					ItemFieldParentGroupID = "group_id";
					break;
			}

			// Inserts one link row, with the child id in the item column, PGID in the parent
			// column, and hidden as 1 or 0. Example: PGID 8, CIID 15, Projects, hidden false gives
			// INSERT INTO tbl_group_project (project_id, group_id, hidden) VALUES(15, 8, 0).
			return "INSERT INTO " + ItemsTable + " (" + ItemFieldChildItemID + ", " + ItemFieldParentGroupID + ", hidden) VALUES(" 
						+ CIID.ToString() + ", " + PGID.ToString() + ", " + (HDN ? "1" : "0") + ")";
		}
		
		public static string[] GetGroupSettingsDeleteSQL(int GID)
		{
			// Removes the group's child links, its appearances as a child of other groups and its
			// revision rows, then the group row last. The two tbl_group_group deletes cover both
			// directions of nesting.
			return new ArrayList() {
				"DELETE FROM tbl_group_group WHERE group_parent_id = " + GID.ToString(),
				"DELETE FROM tbl_group_project WHERE group_id = " + GID.ToString(),
				"DELETE FROM tbl_group_kiosk WHERE group_id = " + GID.ToString(),
				"DELETE FROM tbl_group_group WHERE group_child_id = " + GID.ToString(),
				"DELETE FROM tbl_kiosk_grouprev WHERE group_id = " + GID.ToString(),
				"DELETE FROM tbl_group WHERE group_id = " + GID.ToString()}.ToArray(typeof(string)) as string[];
		}

		/// <summary>
		/// Deletes by the link row's own key, the ItemID from GetGroupSettingsLoadItemsSQL, not by
		/// the child item id. Only that one membership is removed.
		/// </summary>
		public static string GetGroupSettingsDelItemSQL(int IID, GroupItemType GIT)
		{
			string ItemsTable = null;
			string ItemFieldKey = null;

			switch(GIT)
			{
				case GroupItemType.Groups:
					ItemsTable = "tbl_group_group";
					ItemFieldKey = "group_group_id";
					break;
				case GroupItemType.Projects:
					ItemsTable = "tbl_group_project";
					ItemFieldKey = "group_project_id";
					break;
				case GroupItemType.Kiosks:
					ItemsTable = "tbl_group_kiosk";
					ItemFieldKey = "group_kiosk_id";
					break;
			}

			return "DELETE FROM " + ItemsTable + " WHERE " + ItemFieldKey + " = " 
				+ IID.ToString();
		}
		
		
		//
		// Failure Manager and friends
		//
		public static string GetWriteFailureLevelMacroSQL(FailureEntry fe, int[] rgiKioskArray)
		{
			// Normal SQL
			string sSQL = "update tbl_failalert_kiosk set ";
			// When HasOverrideDefault is false, occur_count is cleared to NULL, the same state
			// GetFailureMgrRestoreDefaultsSQL sets.
			if (fe.HasOverrideDefault)
				sSQL += "occur_count = " + fe.OccurCount.ToString() + ", ";
			else
				sSQL += "occur_count = NULL, ";
			// The enum is cast to int so that its numeric value is stored.
			sSQL += "event_newstatus = " + ( (int) fe.EventNewStatus ).ToString();
			sSQL += " where failtype_id = " + fe.FailtypeID.ToString();
			// Applies one fail type's setting to every listed kiosk in a single statement,
			// matching rows by failtype_id and kiosk_id.
			sSQL += " and kiosk_id in (" + UtilityFunctions.ConvertIntArrayToCS(rgiKioskArray) + ")";
			return sSQL;
		}

		
		public static string GetWriteFailureEntrySQL(FailureEntry fe)
		{
			// Normal SQL
			string sSQL = "update tbl_failalert_kiosk set ";
			if (fe.HasOverrideDefault)
				sSQL += "occur_count = " + fe.OccurCount.ToString() + ", ";
			else
				sSQL += "occur_count = NULL, ";
			sSQL += "event_newstatus = " + ( (int) fe.EventNewStatus ).ToString();
			// Targets a single row by its own failalert_kiosk_id, unlike
			// GetWriteFailureLevelMacroSQL, which matches on fail type and a kiosk list.
			sSQL += " where failalert_kiosk_id = " + fe.FailAlertKioskID.ToString();
			return sSQL;
		}

		
		public static string GetFailureMgrRestoreDefaultsSQL(int[] rgiKioskArray)
		{
			// Clears both override columns to NULL for every fail type of each listed kiosk.
			return "update tbl_failalert_kiosk set occur_count = NULL, event_newstatus = NULL where kiosk_id in (" + UtilityFunctions.ConvertIntArrayToCS(rgiKioskArray) + ")";
		}
	

		
		public static string GetFailureMgrBigBangSQL(int kiosk_id)
		{
			// Adds one tbl_failalert_kiosk row for each fail type the kiosk lacks. The NOT IN
			// subquery skips types already present, so running it a second time adds nothing. New
			// rows set only kiosk_id and failtype_id.
			string sSQL = "insert into tbl_failalert_kiosk (kiosk_id, failtype_id) select " + kiosk_id.ToString() 
					+ ", failtype_id from tbl_failtypes where failtype_id not in (select failtype_id from tbl_failalert_kiosk where kiosk_id = " 
					+ kiosk_id.ToString() + ")";
			
			return sSQL;
		}

		
		public static string GetFailTypesGroupsSQL()
		{
			string sSQL = "SELECT tbl_failtypes_group.fail_group_id, tbl_failtypes_group.fail_group_desc FROM tbl_failtypes_group order by fail_group_id"; 
			return sSQL;
		}

		
		public static string GetFailTypesSQL(int kiosk_id, int fail_group_id)
		{
			// Returns per-kiosk settings beside each fail type's definition. Because the WHERE
			// tests fa.kiosk_id, only fail types that already have a row for this kiosk are
			// returned; GetFailureMgrBigBangSQL creates those rows.
			string sSQL = "SELECT fa.occur_count, fa.event_newstatus, fa.failalert_kiosk_id, ft.* FROM tbl_failtypes ft LEFT JOIN tbl_failalert_kiosk fa ON ft.failtype_id = fa.failtype_id where fa.kiosk_id = " + kiosk_id.ToString() + " and ft.fail_group_id = " + fail_group_id.ToString() + " order by fail_sort_order"; 
			return sSQL;
		}

		public static string GetEmptyCacheFailSettingSQL(int fail_group_id)
		{
			// Returns fail type defaults under the same column names GetFailTypesSQL uses, so one
			// reader handles both. Here failalert_kiosk_id carries failtype_id, because this query
			// reads no per-kiosk row.
			string sSQL = "SELECT ft.fail_occur_default as occur_count, ft.new_status_default as event_newstatus, ft.failtype_id as failalert_kiosk_id, ft.* FROM tbl_failtypes ft WHERE ft.fail_group_id = " + fail_group_id.ToString() + " order by fail_sort_order"; 
			return sSQL;
		}

		//
		// Support for Cooling failures for Kiosks
		//
		public static string GetProjToolsKioskFailStatResetInsert(int kiosk_id)
		{
			// Build out the insert to create set the failure state to it's NORMAL state
			return "insert into tbl_status_hist (kiosk_id, status_timestamp, severity_level, manual_change) values (" + kiosk_id.ToString() + ",'" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',0,1)";
		}

		/// <summary>
		/// Loads every notify entry and rule for one e-mail address on one item type. Table and key
		/// names come from GetDataStructureItems. The address id is found by its text in a
		/// subquery; the rule key is returned as pkid and the item key as itemfkid.
		/// </summary>
		public static string GetNotifiesByEmailAddress(NotifyItemType nit, string EmailAddress)
		{
			DSData dsd = new SQLStrings.DSData();

			GetDataStructureItems(nit, ref dsd);
			
			// new_kiosk_create is selected only for non-kiosk types, as GetItemEmailNotifyRulesSQL
			// and GetWriteKioskNotifyRuleSQL also do.
			string szQuery = "SELECT er." + dsd.EmailRulesPrimaryKey + " as pkid, en." + dsd.EmailNotifyPrimaryKey + ", en." 
				+ dsd.EmailNotifyForeignKey + " as itemfkid, use_string_match, substring_match, event_type_info, event_type_warning, event_type_error, hb_miss, sms_device, statuschg_email"
				+ (nit == NotifyItemType.Kiosk ? String.Empty : ", new_kiosk_create")
				+ " FROM " +  dsd.EmailRulesTableName + " er, "
				+ dsd.EmailNotifyTableName + " en where er." + dsd.EmailRulesForeignKey 
				+ " = en." + dsd.EmailNotifyPrimaryKey 
				+ " and en.email_address_id = (select email_address_id from tbl_email_address where email_address = '" + UtilityFunctions.SmartFixStr(EmailAddress, false) + "')";

			return szQuery;
		}

	
		
		public static string GetRemoveItemRuleSQL(int pkid, NotifyItemType nit)
		{
			DSData dsd = new SQLStrings.DSData();
			GetDataStructureItems(nit, ref dsd);

			// Deletes one rule row by its primary key, in the rules table for nit.
			return "delete from " + dsd.EmailRulesTableName 
				+ " where " + dsd.EmailRulesPrimaryKey + " = " + pkid.ToString();
		}

		
		public static string GetRemoveItemSQL(int pkid, NotifyItemType nit)
		{
			DSData dsd = new SQLStrings.DSData();
			GetDataStructureItems(nit, ref dsd);

			// Deletes the parent notify row of rule pkid only when that rule is its last one: the
			// count of other rules with the same parent, excluding pkid, must be 0. Both
			// subqueries read the parent key from rule pkid itself, so this must run before the
			// rule's own delete. Once the rule is gone the subqueries return NULL and nothing is
			// deleted. Example: a notify row with rules 4 and 9 is kept when pkid is 4, because
			// rule 9 remains.
			string szSQL = "delete from " + dsd.EmailNotifyTableName + " where " + 
				"(select count(" + dsd.EmailRulesPrimaryKey + ") from " + 
				dsd.EmailRulesTableName + " where " + dsd.EmailRulesPrimaryKey +
				" <> " + pkid.ToString() + " and " +
				dsd.EmailRulesForeignKey + " = (select " + 
				dsd.EmailRulesForeignKey + " from " + dsd.EmailRulesTableName +
				" where " + dsd.EmailRulesPrimaryKey + " = " + pkid.ToString() + ")) = 0 and "
				+ dsd.EmailRulesForeignKey + " = (select " + dsd.EmailRulesForeignKey + " from " + dsd.EmailRulesTableName + 
				" where " + dsd.EmailRulesPrimaryKey + " = " + pkid.ToString() + ")";

			return szSQL;
		}

		
		public static string GetRemoveDeletedNotifySQL(EmailNotifyItem eni)
		{
			DSData dsd = new SQLStrings.DSData();
			// Uses the item type from the entry's parent list to choose the table, then deletes by
			// the entry's key.
			GetDataStructureItems(eni.ParentList.nit, ref dsd);

			return "delete from " + 
				dsd.EmailNotifyTableName + " where " 
				+ dsd.EmailNotifyPrimaryKey + " = " + eni.pkID.ToString();
		}

			
		public static string GetRemoveDeletedNotifyRuleSQL(EmailNotifyRule enr)
		{
			DSData dsd = new SQLStrings.DSData();
			// Follows the rule's parents up to the list to find the item type, then deletes the
			// rule by its key.
			GetDataStructureItems(enr.parentENRL.ParentENI.ParentList.nit, ref dsd);

			return "delete from " + 
				dsd.EmailRulesTableName + " where " + 
				dsd.EmailRulesPrimaryKey + " = " + enr.pkID.ToString();
		}
		
		public static string GetAddEmailAddressSQL(string szEmailAddressToAdd)
		{
			// Stores the address text after SmartFixStr. GetQueryEmailAddressSQL reads the
			// generated id back by the same text.
			return "insert into tbl_email_address (email_address) values ('" + UtilityFunctions.SmartFixStr(szEmailAddressToAdd, false) + "')";
		}

		
		public static string GetQueryEmailAddressSQL(string szEmailAddress)
		{
			return "select email_address_id from tbl_email_address where email_address = '" + UtilityFunctions.SmartFixStr(szEmailAddress, false) + "'";
		}

		
		public static string GetWriteKioskNotifySQL(EmailNotifyItem eni)
		{
			string szQuery = String.Empty;

			DSData dsd = new SQLStrings.DSData();
			GetDataStructureItems(eni.ParentList.nit, ref dsd);

			// pkID 0 marks an unsaved entry and produces an INSERT. Any other value updates that
			// row in place, rewriting both the item key and the e-mail address id.
			if (eni.pkID == 0)
			{
				szQuery = "insert into " + dsd.EmailNotifyTableName + " (";
				szQuery += dsd.EmailNotifyForeignKey + ", email_address_id) values (";
				szQuery += eni.ParentList.fkID.ToString() + "," + eni.EmailAddressID.ToString() + ")";
			}
			else
			{
				szQuery = "update " + dsd.EmailNotifyTableName + " set " +
					dsd.EmailNotifyForeignKey + " = " + eni.ParentList.fkID.ToString()
					+ ", email_address_id = " + eni.EmailAddressID.ToString() + " where " +
					dsd.EmailNotifyPrimaryKey + " = " + eni.pkID;
			}

			return szQuery;
		}

		
		public static string GetWriteKioskNotifyRuleSQL(EmailNotifyRule enr)
		{
			string szQuery = String.Empty;

			DSData dsd = new SQLStrings.DSData();
			GetDataStructureItems(enr.parentENRL.ParentENI.ParentList.nit, ref dsd);

			// Kiosk rule rows are written without new_kiosk_create; every other item type includes
			// it, in both the INSERT and the UPDATE form.
			bool bNotKiosk = enr.parentENRL.ParentENI.ParentList.nit != NotifyItemType.Kiosk;

			if (enr.pkID == 0)
			{
				szQuery = "insert into " + dsd.EmailRulesTableName + " (";
				szQuery += dsd.EmailRulesForeignKey + ",use_string_match, substring_match, ";
				szQuery += "event_type_info, event_type_warning, event_type_error, hb_miss, sms_device, statuschg_email" 
						+ (bNotKiosk ? ", new_kiosk_create" : String.Empty) + ") values (";

				// The parent key written is the notify entry's pkID at call time, so the entry
				// needs its stored key before its rules are written.
				szQuery += enr.parentENRL.ParentENI.pkID.ToString() + ", ";

				szQuery += (enr.IsUsingStringMatch ? "1" : "0") + ",";

				// substring_match is always written, even when IsUsingStringMatch is false.
				szQuery += "'" + UtilityFunctions.SmartFixStr(enr.SubStringToMatch, false) + "',";

				szQuery += (enr.EventTypeInfo ? "1" : "0") + ", ";
				szQuery += (enr.EventTypeWarning ?  "1" : "0") + ", ";
				szQuery += (enr.EventTypeError ? "1" : "0") + ", ";
				szQuery += (enr.HBMiss ? "1" : "0") + ", ";
				szQuery += (enr.SMSDevice ? "1" : "0") + ", ";
				// Example: a project rule with info and error set and every other flag false ends
				// its values with 1, 0, 1, 0, 0, 0, 0).
				szQuery += (enr.StatusChange ? "1" : "0") + (bNotKiosk ? ", " + (enr.NewKioskCreate ? "1" : "0") : string.Empty) + ")";
			}
			else
			{
				szQuery = "update " + dsd.EmailRulesTableName + " set ";
				szQuery += dsd.EmailRulesForeignKey + " = " + enr.parentENRL.ParentENI.pkID.ToString() + ", ";
				szQuery += "use_string_match = " + (enr.IsUsingStringMatch ? "1" : "0") + ", ";

				szQuery += "substring_match = '" + UtilityFunctions.SmartFixStr(enr.SubStringToMatch, false) + "', ";

				szQuery += "event_type_info = " + (enr.EventTypeInfo ? "1" : "0") + ", ";
				szQuery += "event_type_warning = " + (enr.EventTypeWarning ?  "1" : "0") + ", ";
				szQuery += "event_type_error = " + (enr.EventTypeError ? "1" : "0") + ", ";
				szQuery += "hb_miss = " + (enr.HBMiss ? "1" : "0") + ", ";
				szQuery += "sms_device = " + (enr.SMSDevice ? "1" : "0") + ", ";
				szQuery += "statuschg_email = " + (enr.StatusChange ? "1" : "0") + (bNotKiosk ? ", new_kiosk_create = " + (enr.NewKioskCreate ? "1" : "0") : string.Empty);
				szQuery += " where " + dsd.EmailRulesPrimaryKey + " = " + enr.pkID.ToString();
			}

			return szQuery;
		}
	

		/// <summary>
		/// Holds the table and key names for one notify item type, filled by GetDataStructureItems;
		/// the rules table's foreign key is the notify table's primary key.
		/// </summary>
		public struct DSData {
			public string EmailNotifyPrimaryKey;
			public string EmailNotifyForeignKey;
			public string EmailNotifyTableName;

			public string EmailRulesPrimaryKey;
			public string EmailRulesForeignKey;
			public string EmailRulesTableName;
		}
		/// <summary>
		/// Derives all six names from one type word. Example: Project gives email_project_id,
		/// project_id and tbl_email_project for the notify table, plus emailrules_project_id and
		/// tbl_emailrules_project for the rules table. dsd is passed by ref because DSData is a
		/// struct, and a copy would leave the caller's fields unset.
		/// </summary>
		public static void GetDataStructureItems(NotifyItemType nit, ref DSData dsd)
		{
			string szNitType = String.Empty;
			switch (nit)
			{
				case NotifyItemType.Kiosk:
					szNitType = "kiosk";
					break;
				case NotifyItemType.Project:
					szNitType = "project";
					break;
				case NotifyItemType.Group:
					szNitType = "group";
					break;
				case NotifyItemType.Site:
					szNitType = "site";
					break;
			}

			dsd.EmailNotifyPrimaryKey = "email_" + szNitType + "_id";
			dsd.EmailNotifyForeignKey = szNitType + "_id";
			dsd.EmailNotifyTableName = "tbl_email_" + szNitType;

			dsd.EmailRulesPrimaryKey = "emailrules_" + szNitType + "_id";
			dsd.EmailRulesTableName = "tbl_emailrules_" + szNitType;
			// Reusing the notify primary key name as the rules foreign key lets the rule queries
			// link a rule to its entry through one column name.
			dsd.EmailRulesForeignKey = dsd.EmailNotifyPrimaryKey;
		}
	
		
		public static string GetItemEmailNotifiesSQL(NotifyItemType nit, int id)
		{
			DSData dsd = new SQLStrings.DSData();
			GetDataStructureItems(nit, ref dsd);

			// Lists the e-mail addresses attached to item id, joining tbl_email_address for the
			// address text and sorting by address.
			string szQuery = 
				"SELECT en." + dsd.EmailNotifyPrimaryKey + ", en." + dsd.EmailNotifyForeignKey + ", en.email_address_id, ea.email_address FROM " + 
				  dsd.EmailNotifyTableName + " en, tbl_email_address ea where en.email_address_id = ea.email_address_id and " +
				  " en." + dsd.EmailNotifyForeignKey + " = " + id.ToString() + " order by ea.email_address";

			return szQuery;
		}

		
		public static string GetItemEmailNotifyRulesSQL(NotifyItemType nit, int id)
		{
			DSData dsd = new SQLStrings.DSData();
			GetDataStructureItems(nit, ref dsd);

			bool bNotKiosk = nit != NotifyItemType.Kiosk;

			// Rules are selected by the rules foreign key, which holds a notify entry's key. The
			// id here is therefore that entry's pkID, not the item's id.
			string szQuery = "SELECT " + dsd.EmailRulesPrimaryKey + 
				", use_string_match, substring_match, event_type_info, event_type_warning, event_type_error, hb_miss, sms_device, statuschg_email" 
				+ (bNotKiosk ? ", new_kiosk_create" : string.Empty) + " FROM " + 
				   dsd.EmailRulesTableName + " where " + dsd.EmailRulesForeignKey + " = " + id.ToString();

			return szQuery;
		}

	
		
		/// <summary>
		/// Returns heartbeats for one kiosk from the start of mindate's day to the end of maxdate's
		/// day, both bounds inclusive, newest first. HeartbeatReport.GetFieldNameForKTT chooses the
		/// timestamp column used for both the range and the ordering.
		/// </summary>
		public static string GetHeartbeatsForKioskSQL(System.DateTime mindate, System.DateTime maxdate, int KioskId, KioskTimezoneType ktt)
		{
			string sStartDate = string.Empty;
			string sEndDate = string.Empty;
			string sKioskId = string.Empty;

			// Set default start date to the start of the day, cutoff time information
			sStartDate = UtilityFunctions.GetStandardISODateTimeString(mindate, UtilityFunctions.ISODateTimeMode.BeginingofDay, false);
			// Set default end date to the end of the day, cutoff time information
			sEndDate = UtilityFunctions.GetStandardISODateTimeString(maxdate, UtilityFunctions.ISODateTimeMode.EndofDay, false);

			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					sStartDate = Utils.MSDBFixStr(sStartDate);
					sEndDate = Utils.MSDBFixStr(sEndDate);
					sKioskId = Utils.MSDBFixStr(KioskId.ToString());
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					sStartDate = Utils.MyDBFixStr(sStartDate);
					sEndDate = Utils.MyDBFixStr(sEndDate);
					sKioskId = Utils.MyDBFixStr(KioskId.ToString());
					break;
			}
			
			string sTargetField = HeartbeatReport.GetFieldNameForKTT(ktt);
			
			// Selects six named columns. GetHeartbeatsAndDetailsForKioskSQL below is the same
			// query except that it selects every column.
			return "SELECT heartbeat_id, server_timestamp, kiosk_timestamp_local, pages, up_time, heartbeat_interval " +
					"FROM tbl_heartbeat " +
					"WHERE     (kiosk_id = " + sKioskId + ") " +
					"AND (" + sTargetField + " >= '" + sStartDate + "') " +
					"AND (" + sTargetField + " <= '" + sEndDate + "') " +
					"ORDER BY " + sTargetField + " desc";
		}
		
		public static string GetHeartbeatsAndDetailsForKioskSQL(System.DateTime mindate, System.DateTime maxdate, int KioskId, KioskTimezoneType ktt)
		{
			string sStartDate = string.Empty;
			string sEndDate = string.Empty;
			string sKioskId = string.Empty;

			// Set default start date to the start of the day, cutoff time information
			sStartDate = UtilityFunctions.GetStandardISODateTimeString(mindate, UtilityFunctions.ISODateTimeMode.BeginingofDay, false);
			// Set default end date to the end of the day, cutoff time information
			sEndDate = UtilityFunctions.GetStandardISODateTimeString(maxdate, UtilityFunctions.ISODateTimeMode.EndofDay, false);

			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					sStartDate = Utils.MSDBFixStr(sStartDate);
					sEndDate = Utils.MSDBFixStr(sEndDate);
					sKioskId = Utils.MSDBFixStr(KioskId.ToString());
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					sStartDate = Utils.MyDBFixStr(sStartDate);
					sEndDate = Utils.MyDBFixStr(sEndDate);
					sKioskId = Utils.MyDBFixStr(KioskId.ToString());
					break;
			}			


			string sTargetField = HeartbeatReport.GetFieldNameForKTT(ktt);
			
			return "SELECT * " +
					"FROM tbl_heartbeat " +
					"WHERE     (kiosk_id = " + sKioskId + ") " +
					"AND (" + sTargetField + " >= '" + sStartDate + "') " +
					"AND (" + sTargetField + " <= '" + sEndDate + "') " +
					"ORDER BY " + sTargetField + " desc";
		}
		
		/// <summary>
		/// Returns events for one kiosk strictly between the start of startdate's day and the end
		/// of enddate's day, from event database EvtDB. Both bounds are exclusive, unlike the
		/// heartbeat queries. Results are newest first, with client_eventlog_id breaking ties.
		/// </summary>
		public static string GetKioskEventsSQL(int kioskId, System.DateTime startdate, System.DateTime enddate, int EvtDB, bool is_urgent, int entryTypes)
		{
			string sStartDate = string.Empty;
			string sEndDate = string.Empty;

			// Set default start date to the start of the day, cuttoff time information
			sStartDate = UtilityFunctions.GetStandardISODateTimeString(startdate, UtilityFunctions.ISODateTimeMode.BeginingofDay, false);
			// Set default end date to the end of the day, cutoff time information
			sEndDate = UtilityFunctions.GetStandardISODateTimeString(enddate, UtilityFunctions.ISODateTimeMode.EndofDay, false);

			// Escape/fix sStartDate and sEndDate string values
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					sStartDate = Utils.MSDBFixStr(sStartDate);
					sEndDate = Utils.MSDBFixStr(sEndDate);
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					sStartDate = Utils.MyDBFixStr(sStartDate);
					sEndDate = Utils.MyDBFixStr(sEndDate);
					break;
			}
			// The severity test keeps an event only when all of its bits are in entryTypes.
			// Example: entryTypes 3 keeps severity 2 (2 & 3 = 2) but drops severity 4 (4 & 3 = 0).
			// is_urgent returns only urgent events; otherwise standard events are returned along
			// with those flagged neither standard nor urgent.
			return	"SELECT tbl_event_entries.client_eventlog_id AS 'Index', tbl_event_entries.severity AS 'EntryType', tbl_event_entries.event_string AS 'Message', " +
					"tbl_event_sources.event_source_name AS 'Source', tbl_event_entries.event_eventid AS 'EventID', tbl_event_entries.event_timestamp AS 'TimeGenerated' " +
					"FROM tbl_event_entries INNER JOIN tbl_event_sources ON tbl_event_entries.event_source_id = tbl_event_sources.event_source_id " +
					"WHERE (event_timestamp > '" + sStartDate + "') AND (event_timestamp < '" + sEndDate + "') " +
					"AND ((tbl_event_entries.severity & " + entryTypes + ") = tbl_event_entries.severity) " +
					"AND (kiosk_id = " + kioskId + ") AND (event_database = " + EvtDB.ToString() + ") AND " +
					(is_urgent ? "(tbl_event_entries.event_urgent=1) " : 
								(
								"((tbl_event_entries.event_standard=1) OR " +
								"((tbl_event_entries.event_standard=0) AND (tbl_event_entries.event_urgent=0))) "
								)
					) +
					"ORDER BY event_timestamp DESC, client_eventlog_id DESC";
		}
		
		
		/// <summary>
		/// Counts page views per day for a set of kiosks. The range uses the raw timestamp column
		/// chosen by ktt. Grouping shifts each timestamp by sTzOffset minutes before cutting it to
		/// midnight, so each day boundary follows the selected zone.
		/// </summary>
		public static string GetPageStatsChartByDaySQL(System.DateTime SD, System.DateTime ED, KioskTimezoneType ktt, string szKioskIDs)
		{
			bool isLocal = false;
			string sTargetField = PageStatsReport.GetFieldNameForKTT(ktt, ref isLocal);

			// Set default start date to the start of the day, no cutoff time information
			string sStartDate = UtilityFunctions.GetStandardISODateTimeString(SD, UtilityFunctions.ISODateTimeMode.BeginingofDay, isLocal);
			// Set default end date to the end of the day, no cutoff time information
			string sEndDate = UtilityFunctions.GetStandardISODateTimeString(ED, UtilityFunctions.ISODateTimeMode.EndofDay, isLocal);

			// The offset is computed once, for SD, and applied to every row in the range.
			string sTzOffset = GetTzOffsetForKioskTimezoneType(ktt, SD);
			string sTzAdjustedDateOnlyField = string.Empty;
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					// DATEDIFF(d,0,x) counts whole days from the base date and DATEADD adds them
					// back, dropping the time of day. Example: an offset of -300 moves 03:30 to
					// 22:30 of the previous day, so that view counts toward the previous day.
					sTzAdjustedDateOnlyField = "DATEADD(d,DATEDIFF(d,0,DATEADD(mi," + sTzOffset + "," + sTargetField + ")),0)";
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					// The MySQL equivalent formats the shifted time with the time part fixed at
					// 00:00:00 and parses it back into a datetime.
					sTzAdjustedDateOnlyField = "STR_TO_DATE(DATE_FORMAT(DATE_ADD(" + sTargetField + ", INTERVAL " + sTzOffset 
									+ " MINUTE), '%Y-%m-%d 00:00:00'),'%Y-%m-%d %H:%i:%s')";
					break;
				default:
					// An unknown backend returns null instead of SQL, as do the other chart
					// builders below.
					return null;
			}

			// The GROUP BY repeats the full expression because the page_day alias is not used for
			// grouping.
			string sSQLQuery = "SELECT COUNT(kiosk_stats_det_id) AS page_count, " + sTzAdjustedDateOnlyField
						+ " AS page_day FROM tbl_kiosk_stats_det WHERE tbl_kiosk_stats_det.kiosk_id IN (" + szKioskIDs + ")"
						+ " AND " + sTargetField + " >= '" + sStartDate + "' AND " + sTargetField + " <= '" + sEndDate
						+ "' GROUP BY " + sTzAdjustedDateOnlyField
						+ " ORDER BY page_day ASC";

			return sSQLQuery;
		}

		
		/// <summary>
		/// Counts page views per hour for one day. The day filter compares the zone-shifted
		/// timestamp, cut to midnight, with the start of D's day, so a row belongs to its day in
		/// the selected zone rather than its raw date.
		/// </summary>
		public static string GetPageStatsChartByHourSQL(System.DateTime D, KioskTimezoneType ktt, string szKioskIDs)
		{
			// Translate KioskTimezoneType to correct database field (*-only KTT only)
			bool isLocal = false;
			string sTargetField = PageStatsReport.GetFieldNameForKTT(ktt, ref isLocal);	

			// Set default start date to the start of the day, no cutoff time information
			string sStartDate = UtilityFunctions.GetStandardISODateTimeString(D, UtilityFunctions.ISODateTimeMode.BeginingofDay, false);
			
			string sTzOffset = GetTzOffsetForKioskTimezoneType(ktt, D);
			string sTzAdjustedHourOnlyField = string.Empty;
			string sTzAdjustedDateOnlyField = string.Empty;
			switch(serverlib.Database.Settings.DataBaseType)
			{
				//
				// Verified for SQL 2005 Express
				//
				case LORNETIXDatabaseType.DB_MSSQL:
					// The hour is taken from the shifted timestamp after truncating it to the
					// hour, so page_hour runs from 0 to 23. Hours with no rows do not appear in
					// the result.
					sTzAdjustedHourOnlyField = "DATEPART(hh, DATEADD(hh, DATEDIFF(hh, 0, DATEADD(mi, " + sTzOffset + ", " + sTargetField + ")), 0))";
					sTzAdjustedDateOnlyField = "(DATEADD(d, DATEDIFF(d, 0, DATEADD(mi, " + sTzOffset + ", " + sTargetField + ")), 0) = '" + sStartDate + "')";
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					sTzAdjustedHourOnlyField = "HOUR(STR_TO_DATE(DATE_FORMAT(DATE_ADD(" + sTargetField + ", INTERVAL " + sTzOffset 
													+ " MINUTE), '%Y-%m-%d %H:00:00'),'%Y-%m-%d %H:%i:%s'))";
					sTzAdjustedDateOnlyField = "STR_TO_DATE(DATE_FORMAT(DATE_ADD(" + sTargetField + ", INTERVAL " + sTzOffset 
													+ " MINUTE), '%Y-%m-%d 00:00:00'),'%Y-%m-%d %H:%i:%s') = '" + sStartDate + "'";
					break;
				default:
					return null;
			}

			
			string sSQLQuery = "SELECT COUNT(kiosk_stats_det_id) AS page_count, " + sTzAdjustedHourOnlyField + " AS page_hour"
								+ " FROM tbl_kiosk_stats_det WHERE (tbl_kiosk_stats_det.kiosk_id IN (" + szKioskIDs 
								+ ")) AND " + sTzAdjustedDateOnlyField
								+ " GROUP BY " + sTzAdjustedHourOnlyField
								+ " ORDER BY page_hour ASC";

			return sSQLQuery;
		}
		
		
		/// <summary>
		/// Counts sessions per day by their end time: the END field from SessionStatsReport drives
		/// both the range and the grouping.
		/// </summary>
		public static string GetSessionStatsChartByDaySQL(System.DateTime SD, System.DateTime ED, KioskTimezoneType ktt, string szKioskIDs)
		{
			bool isLocalSTART = false;
			bool isLocalEND = false;
			string sTargetFieldSTART = SessionStatsReport.GetStartFieldNameForKTT(ktt, ref isLocalSTART);
			string sTargetFieldEND = SessionStatsReport.GetEndFieldNameForKTT(ktt, ref isLocalEND);

			// Set default start date to the start of the day, no cutoff time information
			string sStartDate = UtilityFunctions.GetStandardISODateTimeString(SD, UtilityFunctions.ISODateTimeMode.BeginingofDay, isLocalSTART);
			// Set default end date to the end of the day, no cutoff time information
			string sEndDate = UtilityFunctions.GetStandardISODateTimeString(ED, UtilityFunctions.ISODateTimeMode.EndofDay, isLocalEND);

			string sTzAdjustedDateOnlyField = string.Empty;
			string sTzOffset = GetTzOffsetForKioskTimezoneType(ktt, SD);
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					sTzAdjustedDateOnlyField = "DATEADD(d,DATEDIFF(d,0,DATEADD(mi," + sTzOffset + "," + sTargetFieldEND + ")),0)";
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					sTzAdjustedDateOnlyField = "STR_TO_DATE(DATE_FORMAT(DATE_ADD(" + sTargetFieldEND + ", INTERVAL " + sTzOffset 
													+ " MINUTE), '%Y-%m-%d 00:00:00'),'%Y-%m-%d %H:%i:%s')";
					break;
				default:
					return null;
			}
		
			string sSQLQuery = "SELECT COUNT(kiosk_stats_id) AS session_count, " + sTzAdjustedDateOnlyField + " AS session_day"
								+ " FROM tbl_kiosk_stats_master WHERE tbl_kiosk_stats_master.kiosk_id IN (" + szKioskIDs + ")"
								+ " AND " + sTargetFieldEND + " >= '" + sStartDate + "' AND " + sTargetFieldEND + " <= '" + sEndDate
								+ "' GROUP BY " + sTzAdjustedDateOnlyField
								+ " ORDER BY session_day ASC";

			return sSQLQuery;
		}

		/// <summary>
		/// Counts sessions per hour for one day, again keyed on session end time. The day filter
		/// compares the shifted end time, cut to midnight, with the start of D's day.
		/// </summary>
		public static string GetSessionStatsChartByHourSQL(System.DateTime D, KioskTimezoneType ktt, string szKioskIDs)
		{
			bool isLocalSTART = false;
			bool isLocalEND = false;

			string sTargetFieldSTART = SessionStatsReport.GetStartFieldNameForKTT(ktt, ref isLocalSTART);
			string sTargetFieldEND = SessionStatsReport.GetEndFieldNameForKTT(ktt, ref isLocalEND);


			// Set default start date to the start of the day, no cutoff time information
			// NOTE: Only check the END date for the date only range
			string sStartDate = UtilityFunctions.GetStandardISODateTimeString(D, UtilityFunctions.ISODateTimeMode.BeginingofDay, false);

			string sTzAdjustedHourOnlyField = string.Empty;
			string sTzAdjustedDateOnlyField = string.Empty;
			string sTzOffset = GetTzOffsetForKioskTimezoneType(ktt, D);
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					sTzAdjustedHourOnlyField = "DATEPART(hh,DATEADD(hh,DATEDIFF(hh,0,DATEADD(mi," + sTzOffset + "," + sTargetFieldEND + ")),0))";
					sTzAdjustedDateOnlyField = "DATEADD(d,DATEDIFF(d,0,DATEADD(mi," + sTzOffset + "," + sTargetFieldEND + ")),0) = '" + sStartDate + "'";
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					sTzAdjustedHourOnlyField = "HOUR(STR_TO_DATE(DATE_FORMAT(DATE_ADD(" + sTargetFieldEND + ", INTERVAL " + sTzOffset + " MINUTE),"
														+ " '%Y-%m-%d %H:00:00'),'%Y-%m-%d %H:%i:%s'))";
					sTzAdjustedDateOnlyField = "STR_TO_DATE(DATE_FORMAT(DATE_ADD(" + sTargetFieldEND + ", INTERVAL " + sTzOffset + " MINUTE), '%Y-%m-%d 00:00:00')"
													+ ",'%Y-%m-%d %H:%i:%s') = '" + sStartDate + "' ";
					break;
				default:
					return null;
			}


			string sSQLQuery = "SELECT COUNT(kiosk_stats_id) AS session_count, " + sTzAdjustedHourOnlyField + " AS session_hour"
								+ " FROM tbl_kiosk_stats_master WHERE tbl_kiosk_stats_master.kiosk_id IN (" + szKioskIDs + ")"
								+ " AND " + sTzAdjustedDateOnlyField
								+ " GROUP BY " + sTzAdjustedHourOnlyField
								+ " ORDER BY session_hour ASC";

			return sSQLQuery;
		}
				
		
		/// <summary>
		/// Built like GetPageStatsChartByDaySQL but sums print_count instead of counting rows. A
		/// day whose rows all have NULL print_count returns NULL.
		/// </summary>
		public static string GetPagePrintedChartByDaySQL(System.DateTime StartDate, System.DateTime EndDate, KioskTimezoneType ktt, string szKioskIDs)
		{
			// Translate KioskTimezoneType to correct database field (*-only KTT only)
			bool isLocal = false;
			string sTargetField = PageStatsReport.GetFieldNameForKTT(ktt, ref isLocal);	

			// Set default start date to the start of the day, no cutoff time information
			string sStartDate = UtilityFunctions.GetStandardISODateTimeString(StartDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, isLocal);
			// Set default end date to the end of the day, no cutoff time information
			string sEndDate = UtilityFunctions.GetStandardISODateTimeString(EndDate, UtilityFunctions.ISODateTimeMode.EndofDay, isLocal);

			string sTzAdjustedDateOnlyField = string.Empty;
			string sTzOffset = GetTzOffsetForKioskTimezoneType(ktt, StartDate);
			switch(serverlib.Database.Settings.DataBaseType)
			{
				case LORNETIXDatabaseType.DB_MSSQL:
					sTzAdjustedDateOnlyField = "DATEADD(d,DATEDIFF(d,0,DATEADD(mi," + sTzOffset + "," + sTargetField + ")),0)";
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					sTzAdjustedDateOnlyField = "STR_TO_DATE(DATE_FORMAT(DATE_ADD(" + sTargetField + ", INTERVAL " + sTzOffset 
													+ " MINUTE), '%Y-%m-%d 00:00:00'),'%Y-%m-%d %H:%i:%s')";
					break;
				default:
					return null;
			}
		

			string sSQLQuery = "SELECT SUM(print_count) AS prnt_cnt, " + sTzAdjustedDateOnlyField
									+ " AS page_day FROM tbl_kiosk_stats_det WHERE tbl_kiosk_stats_det.kiosk_id IN (" + szKioskIDs 
									+ ") AND " + sTargetField + " >= '" + sStartDate + "' AND " + sTargetField + " <= '" + sEndDate
									+ "' GROUP BY " + sTzAdjustedDateOnlyField
									+ " ORDER BY page_day ASC";

			return sSQLQuery;
		}

		
		/// <summary>
		/// Hourly print totals for one day, built like GetPageStatsChartByHourSQL but using
		/// SUM(print_count).
		/// </summary>
		public static string GetPagePrintedChartByHourSQL(System.DateTime StartDate, KioskTimezoneType ktt, string szKioskIDs)
		{
			// Translate KioskTimezoneType to correct database field (*-only KTT only)
			bool isLocal = false;
			string sTargetField = PageStatsReport.GetFieldNameForKTT(ktt, ref isLocal);	

			// Set default start date to the start of the day, no cutoff time information
			string sStartDate = UtilityFunctions.GetStandardISODateTimeString(StartDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, false);
			
			string sTzAdjustedHourOnlyField = string.Empty;
			string sTzAdjustedDateOnlyField = string.Empty;
			string sTzOffset = GetTzOffsetForKioskTimezoneType(ktt, StartDate);
			switch(serverlib.Database.Settings.DataBaseType)
			{
				//
				// Verified for SQL 2005 Express
				//
				case LORNETIXDatabaseType.DB_MSSQL:
					sTzAdjustedHourOnlyField = "DATEPART(hh,DATEADD(hh,DATEDIFF(hh,0,DATEADD(mi," + sTzOffset + "," + sTargetField + ")),0))";
					sTzAdjustedDateOnlyField = "DATEADD(d,DATEDIFF(d,0,DATEADD(mi," + sTzOffset + "," + sTargetField + ")),0) = '" + sStartDate + "'";
					break;
				case LORNETIXDatabaseType.DB_MYSQL41:
					sTzAdjustedHourOnlyField = "HOUR(STR_TO_DATE(DATE_FORMAT(DATE_ADD(" + sTargetField + ", INTERVAL " + sTzOffset 
													+ " MINUTE), '%Y-%m-%d %H:00:00'),'%Y-%m-%d %H:%i:%s'))";
					sTzAdjustedDateOnlyField = "STR_TO_DATE(DATE_FORMAT(DATE_ADD(" + sTargetField + ", INTERVAL " + sTzOffset 
													+ " MINUTE), '%Y-%m-%d 00:00:00'),'%Y-%m-%d %H:%i:%s') = '" + sStartDate + "'";
					break;
				default:
					return null;
			}
		
			string sSQLQuery = "SELECT SUM(print_count) AS prnt_cnt, " + sTzAdjustedHourOnlyField + " AS page_hour"
									+ " FROM tbl_kiosk_stats_det WHERE tbl_kiosk_stats_det.kiosk_id IN (" + szKioskIDs + ")" 
									+ " AND " + sTzAdjustedDateOnlyField
									+ " GROUP BY " + sTzAdjustedHourOnlyField
									+ " ORDER BY page_hour ASC";

			return sSQLQuery;
		}


		/// <summary>
		/// Returns the minute count spliced into DATEADD or DATE_ADD by the chart builders.
		/// KioskLocalTime gives "0", so no shift is applied. ServerLocalTime gives the server
		/// zone's UTC offset at dt, for example -300 for a zone five hours behind UTC. Any other
		/// type returns null.
		/// </summary>
		private static string GetTzOffsetForKioskTimezoneType(KioskTimezoneType ktt, DateTime dt) {
			switch (ktt) {
				case KioskTimezoneType.KioskLocalTime:
					return "0";
				case KioskTimezoneType.ServerLocalTime:
					return TimeZone.CurrentTimeZone.GetUtcOffset(dt).TotalMinutes.ToString();
			}
			return null;
		}


		internal static string GetProjToolsProjRevUpdate(int ProjectId, int ProjectRevId) 
		{
			// Points every kiosk in the project at ProjectRevId for download; current release ids
			// are left as they are.
			return "UPDATE tbl_kiosk SET download_rel_ID=" 
					+  ProjectRevId + " WHERE project_ID = "
					+ ProjectId + ";";
		}

		
		internal static string GetIgnoreStringSQL(int ProjectID)
		{
			string sSQL = "SELECT IgnoreStr_Id, IgnoreStr_Desc, IgnoreStr_Action FROM tbl_event_ignore_strings where project_id = " + ProjectID.ToString();
			return sSQL;
		}

			
		internal static string GetIgnoreStringDeleteSQL(int IgnoreStr_Id)
		{
			// Deletes one ignore string by its own key.
			return "DELETE from tbl_event_ignore_strings where IgnoreStr_Id = " + IgnoreStr_Id.ToString();
		}

			
		internal static string GetIgnoreStringAddSQL(int ProjectID, string IgnoreStr_Desc)
		{
			// New ignore strings are always stored with IgnoreStr_Action 1, and the description is
			// fixed with SmartFixStr before quoting.
			return "Insert into tbl_event_ignore_strings (project_id, IgnoreStr_Action, IgnoreStr_Desc) values (" + ProjectID.ToString() + ",1,'" + UtilityFunctions.SmartFixStr(IgnoreStr_Desc, false) + "')";
		}


	}
}
