/*
 * Loads one project's database row into private fields, exposes them for editing through
 * properties, and writes them back with SaveSettings after a permission check and a project-name
 * check. Both constructors load at once, so building an instance requires exactly one matching
 * row. CreateProject inserts a row, reads back its identity and returns a freshly loaded instance.
 * DeleteProject deletes the project's kiosks first, then its dependent rows and the project row in
 * a single transaction.
 */
using System;
using System.Data;
using System.Data.Odbc;

using serverlib.Database;
using serverlib.Users.Roles;
using System.Text.RegularExpressions;
using CS_Utility_Lib.Database;

namespace serverlib.Projects
{
	public class ProjectSettings
	{
		#region Local Variables
		private int _Project_ID;
		private int _site_id;
		private string _Project;
		private int _User_id;
		private string _file_server_host;
		private string _url_base_path;
		/// <summary>
		/// Stored as a number rather than a bool; IsActive treats any value above zero as active.
		/// </summary>
		private Int16 _active;
		/// <summary>
		/// Any nonzero value reads as SSL; the setter only ever writes 1 or 0.
		/// </summary>
		private byte _file_server_host_use_ssl;
		private string _kiosk_name_regex;
		private string _unit_name_regex;
		private bool _default_release_active;
		/// <summary>
		/// Stays null when the project has no default release; LoadSettings fills it by ref.
		/// </summary>
		private int? _default_release_id = null;
		#endregion

		#region Properties

		public int ProjectID
		{
			get { return this._Project_ID; }
		}
		public int SiteID
		{
			get { return this._site_id; }
		}
		public string ProjectName
		{
			get { return this._Project; }
			set
			{
				this._Project = value;
			}
		}
		/// <summary>
		/// Comes from the User_id column; SaveSettings writes ut.UserID instead, so this value only
		/// changes after the settings are loaded again.
		/// </summary>
		public int LastModifiedByID
		{
			get { return this._User_id; }
		}

		public string FileServerHost
		{
			get
			{
				return this._file_server_host;
			}
			set
			{
				this._file_server_host = value;
			}
		}

		public bool FileServerHostIsSSL
		{
			get
			{
				return this._file_server_host_use_ssl > 0;
			}
			set
			{
				this._file_server_host_use_ssl = value ? (byte)1 : (byte)0;
			}
		}

		public string URLBasePath
		{
			get
			{
				return this._url_base_path;
			}
			set
			{
				this._url_base_path = value;
			}
		}

		public bool IsActive
		{
			get
			{
				// A missing column loads as Int16.MinValue, which is negative, so it reads as
				// inactive.
				if (this._active > 0)
					return true;
				return false;
			}
			set
			{
				this._active = value ? Convert.ToInt16(1) : Convert.ToInt16(0);
			}
		}

		public string KioskNameRegex
		{
			get { return this._kiosk_name_regex; }
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					// Building the Regex throws ArgumentException on an invalid pattern before the
					// field is assigned, so a bad pattern leaves the previous value in place. An
					// empty string is stored as null.
					Regex r = new Regex(value);
					this._kiosk_name_regex = value;
				}
				else
					this._kiosk_name_regex = null;
			}
		}
		public string UnitNameRegex
		{
			get { return this._unit_name_regex; }
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					// Same validation as KioskNameRegex: an invalid pattern throws and keeps the
					// old value, and an empty string becomes null.
					Regex r = new Regex(value);
					this._unit_name_regex = value;
				}
				else
					this._unit_name_regex = null;
			}
		}

		public bool DefaultReleaseActive
		{
			get { return this._default_release_active; }
			set { this._default_release_active = value; }
		}

		/// <summary>
		/// Saved together with DefaultReleaseActive as part of the same update.
		/// </summary>
		public Nullable<int> DefaultReleaseReferenceId
		{
			get { return this._default_release_id; }
			set { this._default_release_id = value; }
		}
		#endregion

		#region Constructor/Destructor
		/// <summary>
		/// Loads on its own connection and throws if zero rows or more than one row match the id.
		/// </summary>
		public ProjectSettings(int PID)
		{
			this._Project_ID = PID;
			this.LoadSettings();
		}

		/// <summary>
		/// Loads through the caller's connection instead of obtaining a new one.
		/// </summary>
		public ProjectSettings(int PID, IDbConnection dbc)
		{
			this._Project_ID = PID;
			this.LoadSettings(dbc);
		}
		#endregion

		#region Static/Class Methods
		public static ProjectSettings CreateProject(UserToken ut, int SiteID, string ProjectName)
		{
			// Creating a project needs full project-edit rights on the owning site, and this check
			// runs before anything is written.
			if (!ut.DoesTokenAllow(RolePerms.EditProjectsFull, SiteID, RoleAccessType.Site))
				throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for creating a project under the specified site.");
			// Names must be unique within a site, so the check runs before the insert.
			if (UtilityFunctions.ProjectNameExists(SiteID, ProjectName, false))
				throw new ProjectNameExistsException("The specified project name is already in use for the specified site id.");
			OdbcConnection myConn = serverlib.Database.UtilityFunctions.GetDBConnection();
			OdbcCommand myCmd = new OdbcCommand(SQLStrings.GetProjectSettingsCreateSQL(SiteID, ProjectName),
				myConn);
			myConn.Open();
			try
			{
				myCmd.ExecuteNonQuery();
				// The identity is read on the same connection that ran the insert, before the
				// finally block closes it. The returned instance then loads itself on a separate
				// connection.
				object id = serverlib.Database.UtilityFunctions.GetLastIdentity(ref myConn);
				return new ProjectSettings(Convert.ToInt32(id));
			}
			finally
			{
				myConn.Close();
			}
		}

		#endregion
		#region Instance Methods
		public void LoadSettings()
		{
			// The using block disposes the connection once loading finishes.
			using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
				LoadSettings(dbc);
		}

		public void LoadSettings(IDbConnection dbc)
		{
			DataTable settingsTable = Utils.GetDataTable(SQLStrings.GetProjectSettingsSelectSQL(this._Project_ID), dbc);
			// The select must return exactly one row; zero rows or duplicate rows both throw.
			if (settingsTable.Rows.Count < 1)
				throw new Exception("No project exists with the id specified (" + this._Project_ID + ")");
			if (settingsTable.Rows.Count > 1)
				throw new Exception("More than one project exists with the id specified (" + this._Project_ID + ")");
			DataRow settings = settingsTable.Rows[0];
			// Missing values fall back to defaults: ids become Int32.MinValue, strings become
			// null, and the SSL flag becomes 0.
			this._site_id = serverlib.Database.UtilityFunctions.GetRowValInt32(settings, "site_id", Int32.MinValue);
			this._Project = serverlib.Database.UtilityFunctions.GetRowValString(settings, "Project", null);
			this._User_id = serverlib.Database.UtilityFunctions.GetRowValInt32(settings, "User_id", Int32.MinValue);
			this._file_server_host = serverlib.Database.UtilityFunctions.GetRowValString(settings, "file_server_host", null);
			this._file_server_host_use_ssl = serverlib.Database.UtilityFunctions.GetRowValByte(settings, "file_server_host_use_ssl", 0);
			this._url_base_path = serverlib.Database.UtilityFunctions.GetRowValString(settings, "url_base_path", null);
			this._active = serverlib.Database.UtilityFunctions.GetRowValInt16(settings, "active", Int16.MinValue);
			this._kiosk_name_regex = serverlib.Database.UtilityFunctions.GetRowValString(settings, "kiosk_name_regex", null);
			this._unit_name_regex = serverlib.Database.UtilityFunctions.GetRowValString(settings, "unit_name_regex", null);
			// Returns the default-release active flag and writes the release id, or leaves it
			// null, through the ref argument.
			this._default_release_active = serverlib.ContentUpdate.UtilityFunctions.GetDefaultRevForProject(this._Project_ID, ref this._default_release_id, dbc);
		}

		public void SaveSettings(UserToken ut)
		{
			if (!ut.DoesTokenAllow(RolePerms.EditProjectProperties, this._Project_ID, RoleAccessType.Project))
				throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing this project.");
			// The uniqueness check only runs when the name has changed, compared
			// case-insensitively. For example, renaming "Lobby" to "lobby" compares as equal, so
			// no check is made.
			if (String.Compare(UtilityFunctions.GetProjectNameFromID(this._Project_ID), this._Project, true) != 0
				&& UtilityFunctions.ProjectNameExists(this._site_id, this._Project, false))
				throw new ProjectNameExistsException("The specified project name is already in use for the specified site id.");
			OdbcConnection myConn = serverlib.Database.UtilityFunctions.GetDBConnection();
			OdbcCommand myCmd = new OdbcCommand(SQLStrings.GetProjectSettingsUpdateSQL(
				this._Project_ID,
				this._Project,
				ut.UserID,
				this._file_server_host, 
				this._file_server_host_use_ssl,
				this._url_base_path, 
				this._active, 
				this._kiosk_name_regex, 
				this._unit_name_regex, 
				this._default_release_active, 
				this._default_release_id), 
				myConn);
			myConn.Open();
			try
			{
				myCmd.ExecuteNonQuery();
			}
			finally
			{
				myConn.Close();
			}

		}

		public static void DeleteProject(UserToken ut, int Project_ID, IDbConnection dbConn)
		{
			// Permission is checked against the site that owns the project, looked up from the
			// project id.
			if (!ut.DoesTokenAllow(RolePerms.EditProjectsFull, serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(Project_ID), RoleAccessType.Site))
				throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for deleting a project from this site.");

			// Kiosks are deleted one by one through DeleteKiosk before the transaction below
			// starts, so those deletions are not part of it.
			int[] kids = UtilityFunctions.GetKioskIdsForProjId(Project_ID, true);
			for (int i = 0; i < kids.Length; ++i)
			{
				serverlib.Kiosks.KioskSettings.DeleteKiosk(ut, kids[i]);
			}
			// The method only closes a connection it opened itself; a connection supplied by the
			// caller stays open.
			bool ShouldCloseConn = false;
			if (dbConn == null)
			{
				dbConn = serverlib.Database.UtilityFunctions.GetDBConnection();
				dbConn.Open();
				ShouldCloseConn = true;
			}
			try
			{
				IDbTransaction transaction = dbConn.BeginTransaction();
				string sSQL = "DELETE FROM tbl_event_ignore_strings WHERE tbl_event_ignore_strings.project_id = " + Project_ID + ";"; Utils.ExecuteNonQuery(sSQL, transaction);
				// Email rules are deleted before tbl_email_project because the subquery finds them
				// through that table's rows for this project.
				sSQL = "DELETE FROM tbl_emailrules_project WHERE tbl_emailrules_project.email_project_id IN (SELECT tbl_email_project.email_project_id FROM tbl_email_project WHERE tbl_email_project.project_id = " + Project_ID + ");"; Utils.ExecuteNonQuery(sSQL, transaction);
				sSQL = "DELETE FROM tbl_email_project WHERE tbl_email_project.project_id = " + Project_ID + "; "; Utils.ExecuteNonQuery(sSQL, transaction);
				sSQL = "DELETE FROM tbl_project_journal WHERE tbl_project_journal.project_id = " + Project_ID + "; "; Utils.ExecuteNonQuery(sSQL, transaction);
				sSQL = "DELETE FROM tbl_role_custom_project WHERE tbl_role_custom_project.project_id = " + Project_ID + "; "; Utils.ExecuteNonQuery(sSQL, transaction);
				sSQL = "DELETE FROM tbl_project_members WHERE tbl_project_members.project_id = " + Project_ID + "; "; Utils.ExecuteNonQuery(sSQL, transaction);
				sSQL = "DELETE FROM tbl_project_release WHERE project_id = " + Project_ID + "; "; Utils.ExecuteNonQuery(sSQL, transaction);
				sSQL = "DELETE FROM tblAudit_Project WHERE tblAudit_Project.project_id = " + Project_ID + ";"; Utils.ExecuteNonQuery(sSQL, transaction);
				Utils.ExecuteNonQuery(sSQL, transaction);
				string sSQLString = "DELETE FROM tbl_srvy_ques WHERE project_id = " + Project_ID;
				Utils.ExecuteNonQuery(sSQLString, transaction);
				// Clears any site's default-project pointer to this project before the project row
				// itself is deleted.
				string sUpdate = "UPDATE tbl_site SET tbl_site.default_project_id = null WHERE tbl_site.default_project_id = " + Project_ID;
				Utils.ExecuteNonQuery(sUpdate, transaction);

				string sDel = "DELETE FROM tbl_project WHERE tbl_project.Project_ID = " + Project_ID;
				Utils.ExecuteNonQuery(sDel, transaction);
				// Runs after the project and its release links have been deleted, inside the same
				// transaction, so the cleanup sees those rows as gone.
				serverlib.ContentUpdate.UtilityFunctions.DeleteOrphanedReleases(transaction);
				// The commit is only reached if every statement above succeeded.
				transaction.Commit();
			}
			finally
			{
				if (ShouldCloseConn) dbConn.Close();
			}
		}
		#endregion
	}
}
