using System;
using System.Data.Odbc;

using serverlib.Database;
using serverlib.Users;
using serverlib.Users.Roles;
using serverlib.ContentUpdate;

namespace serverlib.Projects.Tools
{
	/// <summary>
	/// Sets which release a project's kiosks download.
	/// </summary>
	public class DownloadRevisions
	{

		#region Local vars
		int _LORNETIX_ProjectId;
		int _LORNETIX_ProjectRevId;
		#endregion

		#region Constructor(s)/Destructor(s)/Dispose method
		public DownloadRevisions(int ProjectId)
		{
			this._LORNETIX_ProjectId = ProjectId;
		}

		/// <summary>
		/// default destructor for DownloadRevisions class
		/// </summary>
		~DownloadRevisions()
		{
			this._LORNETIX_ProjectId = 0;
		}

		#endregion // End Constructor(s)/Destructor(s)/Dispose method

		#region Public Access Properties

		public int ProjectId
		{
			get { return this._LORNETIX_ProjectId; }
		}


		public int ProjectRevId
		{
			get { return this._LORNETIX_ProjectRevId; }
			set { this._LORNETIX_ProjectRevId = value; }
		}
		#endregion

		/// <summary>
		/// This function saves the download revision parameters for the current
		/// object to the server as defined in the server connection parameters for 
		/// this object
		/// </summary>
		public void Save(UserToken ut)
		{
			// Needs full kiosk edit rights on the project. The release must already be linked to
			// this project.
			if (!ut.DoesTokenAllow(RolePerms.EditKiosksFull, this._LORNETIX_ProjectId, RoleAccessType.Project))
				throw new TokenPermissionException("The user token provided does not have the necessary permissions for updating kiosks in this project.");
			if (!serverlib.ContentUpdate.UtilityFunctions.ProjectIdLinkedToReleaseId(this.ProjectId, this.ProjectRevId))
				throw new Exception("The specified release id does not belong to the specified project id.");
			string sSQL = String.Empty;  	// Used to hold the OBDC cmd string before it is passed to cmd
			OdbcCommand cmd = null;			// Used on the OdbcCommand pipeline for SQL selects/etc
			OdbcConnection cnlocal = null;	// Used as the connection pipeline to the server

			// The connection is opened and closed without try/finally, so an exception from
			// ExecuteNonQuery leaves it open.
			sSQL = SQLStrings.GetProjToolsProjRevUpdate(
				this._LORNETIX_ProjectId, 
				this._LORNETIX_ProjectRevId);
			//Connect to the database locally
			cnlocal = serverlib.Database.UtilityFunctions.GetDBConnection();
			cnlocal.Open();
			cmd = new OdbcCommand(sSQL, cnlocal);
			cmd.ExecuteNonQuery();
			cmd = null;
			cnlocal.Close();
			cnlocal = null;
		}
	}
}
