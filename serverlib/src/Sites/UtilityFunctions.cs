using System;
using System.Data;
using System.Data.Odbc;
using System.Collections;
using System.Collections.Generic;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Configuration;

namespace serverlib.Sites
{
    /// <summary>
    /// Exception that occurs when the site name is already being used.
    /// </summary>
    public class SiteNameExistsException : Exception
    {
        public SiteNameExistsException(String message)
            : base(message)
        { }
    }
    /// <summary>
    /// Data helper class for getting site details.
    /// </summary>
    public static class UtilityFunctions
    {
        /// <summary>
        /// Gets kiosk ids for a site id.  Can create a new database object using the built in 
        /// database data. Use 2nd function for reusing an existing connection.
        /// </summary>
        /// <param name="SiteId">Site id</param>
        /// <param name="ShowInactive">Include inactive kiosks?</param>
        /// <returns>Integer array of kiosk ids</returns>
        public static int[] GetKioskIdsForSiteId(int SiteId, bool ShowInactive)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetKioskIdsForSiteId(SiteId, ShowInactive, dbc);
            }
        }

        /// <summary>
        /// Gets kiosk id array for site id.  Must pass a valid connection object.
        /// </summary>
        /// <param name="SiteId">Site id</param>
        /// <param name="ShowInactive">Include inactive kiosks?</param>
        /// <param name="dbc">Database connection object</param>
        /// <returns>Integer array of kiosk ids</returns>
        public static int[] GetKioskIdsForSiteId(int SiteId, bool ShowInactive, IDbConnection dbc)
        {
            // Both kiosk and project must be active when inactive ones are hidden, so an active
            // kiosk under an inactive project is left out.
            using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT tbl_kiosk.kiosk_id FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID WHERE tbl_project.site_id = "
                + SiteId.ToString() + (ShowInactive ? String.Empty : " AND tbl_kiosk.active > 0 AND tbl_project.active > 0"), dbc))
            {
                List<int> Kiosks = new List<int>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Kiosks.Add(Convert.ToInt32(dt.Rows[i]["kiosk_id"]));
                }
                // A site with no projects or kiosks gives an empty array.
                return Kiosks.ToArray();
            }
        }

        /// <summary>
        /// Makes a site revision the one every kiosk of the site downloads (Dl_SiteRevId) and queues
        /// a content update command for them, so each kiosk's next server command poll starts it.
        /// </summary>
        public static void SetSiteRevToAllKiosks(serverlib.Users.Roles.UserToken ut, int SiteId, int RevId)
        {
            if (!ut.DoesTokenAllow(serverlib.Users.Roles.RolePerms.EditSiteRevisions, SiteId, serverlib.Users.Roles.RoleAccessType.Site))
                throw new serverlib.Users.Roles.TokenPermissionException("The user token provided does not have the necessary permissions for updating kiosks in this site.");
            if (!ContentUpdate.UtilityFunctions.SiteIdLinkedToReleaseId(SiteId, RevId))
                throw new Exception("The specified release id does not belong to the specified site id.");

            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, false, "UPDATE tbl_kiosk SET Dl_SiteRevId = ? WHERE project_ID IN (SELECT Project_ID FROM tbl_project WHERE site_id = ?)", RevId, SiteId);
            }
            Kiosks.ServerCommands.Utilities.PushCommandToKiosks(GetKioskIdsForSiteId(SiteId, true), Kiosks.ServerCommands.ServerCommandValues.PerformUpdate, DateTime.Now, false);
        }

        /// <summary>
        /// Gets the project ids of a site, stores them in an array.
        /// </summary>
        /// <param name="SiteId">The site id to get the projects from</param>
        /// <param name="ShowInactive">Include inactive projects?</param>
        /// <returns>Array of project ids</returns>
        public static int[] GetProjectIdsFromSiteId(int SiteId, bool ShowInactive)
        {
            OdbcConnection cn = serverlib.Database.UtilityFunctions.GetDBConnection();
            DataTable dt = null;
            ArrayList rvar = null;

            try
            {
                rvar = new ArrayList();
                string SQL = "SELECT tbl_project.Project_id FROM   tbl_project "
                             + "WHERE  tbl_project.site_id = " + SiteId.ToString()
                             + (ShowInactive ? String.Empty : " AND tbl_project.active > 0");
                // The connection is passed unopened to GetDataTable.
                dt = Utils.GetDataTable(SQL, cn);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    rvar.Add(Convert.ToInt32(dt.Rows[i]["Project_id"]));
                }
                // ToArray(typeof(int)) needs every element to be a boxed int, which the Convert
                // above ensures.
                return (int[])rvar.ToArray(typeof(int));
            }
            finally
            {
                // Each cleanup step swallows its own error; dt is still null if the query threw,
                // so its Dispose call throws and is ignored.
                try { cn.Close(); }
                catch { }
                cn = null;
                try { dt.Dispose(); }
                catch { }
                dt = null;
                rvar = null;
            }
        }

        /// <summary>
        /// Checks whether a name already exists in the database.
        /// </summary>
        /// <param name="Site_Name">Site Name to check</param>
        /// <param name="AllowOne">Whether 1 Site with the name is allowed.  This is useful for edit forms.</param>
        /// <returns>Bool, A true value indicates the site name exists.</returns>
        public static bool SiteNameExists(String Site_Name, bool AllowOne)
        {
            OdbcConnection cn = serverlib.Database.UtilityFunctions.GetDBConnection();
            OdbcCommand cmd = new OdbcCommand("SELECT COUNT(site_id) FROM tbl_site WHERE site_name = ?", cn);
            cmd.Parameters.AddWithValue("@site_name", (object)Site_Name ?? DBNull.Value);
            cn.Open();
            object answerObject = null;
            try
            {
                answerObject = cmd.ExecuteScalar();
            }
            finally
            {
                cn.Close();
            }
            if (AllowOne)
            {
                // AllowOne lets an edited site keep its own name: only two or more matches report
                // true.
                if (Convert.ToInt32(answerObject) <= 1) { return false; } else { return true; }
            }
            else
            {
                if (Convert.ToInt32(answerObject) <= 0) { return false; } else { return true; }
            }
        }

        public static DataTable GetSiteUserListDT(int SiteId, bool ShowInactive)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetSiteUserListDT(SiteId, ShowInactive, dbc);
            }
        }

        public static DataTable GetSiteUserListDT(int SiteId, bool ShowInactive, IDbConnection dbc)
        {
            string SQL = null;

            try
            {
                string concatMethodCall = null;

                // Only MSSQL and MySQL 4.1 get a concat expression; any other type leaves it null,
                // and the concatenation turns it into empty text.
                switch (serverlib.Database.Settings.DataBaseType)
                {
                    case serverlib.Database.LORNETIXDatabaseType.DB_MSSQL:
                        concatMethodCall = "(tbl_user.first_name + ' ' + tbl_user.last_name)";
                        break;
                    case serverlib.Database.LORNETIXDatabaseType.DB_MYSQL41:
                        concatMethodCall = "CONCAT(tbl_user.first_name,' ',tbl_user.last_name)";
                        break;
                }
                SysConfig sysconfig = new SysConfig();
                sysconfig.GetSystemConfig();
                // Unless cross-site user lists are restricted, server-wide members are added to
                // the site's own members.
                bool UseServerList = !sysconfig.ASPSecurityRestrictions[SysConfig.ASPRestrictionSettings.RestrictCrossSiteUserList];
                sysconfig = null;

                SQL = "SELECT tbl_user.user_id, " + concatMethodCall + " AS user_name, tbl_user.active FROM tbl_user WHERE user_id IN(";
                if (UseServerList)
                    SQL += "SELECT user_id FROM tbl_server_members UNION ";
                // UNION removes users who are both server and site members, so each user appears
                // once.
                SQL += "SELECT user_id FROM tbl_site_members WHERE site_id = " + SiteId + ") "
                    + (ShowInactive ? String.Empty : "AND tbl_user.active > 0 ") + "ORDER BY user_name";
                return CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbc);
            }
            finally
            {
                SQL = null;
            }
        }


        /// <summary>
        /// Checks whether a site owns the group passed to it
        /// </summary>
        /// <param name="GroupId">Owner group id to check</param>
        public static bool IsGroupIdSiteGroup(int GroupId)
        {
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return IsGroupIdSiteGroup(GroupId, dbc);
            }
        }

        /// <summary>
        /// Checks whether a site owns the group passed to it
        /// </summary>
        /// <param name="GroupId">Owner group id to check</param>
        /// <param name="dbc">An open IDbConnection to use</param>
        public static bool IsGroupIdSiteGroup(int GroupId, System.Data.IDbConnection dbc)
        {
            // The transaction is committed even though it only reads; if the check throws,
            // disposing it rolls back.
            using (IDbTransaction dbt = dbc.BeginTransaction())
            {
                bool retVal = IsGroupIdSiteGroup(GroupId, dbt);
                dbt.Commit();
                return retVal;
            }
        }

        /// <summary>
        /// Checks whether a site owns the group passed to it
        /// </summary>
        /// <param name="GroupId">Owner group id to check</param>
        /// <param name="dbt">An IDbTransaction to use</param>
        public static bool IsGroupIdSiteGroup(int GroupId, System.Data.IDbTransaction dbt)
        {
            try
            {
                    //Here we are counting how many site's own this group id, great for groups but not users.
                    return Convert.ToInt32(Utils.GetDataObject("SELECT COUNT(site_id) FROM tbl_site WHERE group_id = " 
                        + GroupId.ToString(), dbt)) > 0;
            }
            catch
            {
                // Any error reports the group as not site-owned, so a failed query cannot be told
                // apart from a real false.
                return false;
            }
        }

        /// <summary>
        /// Gets the site id from a group. The connection is created for you.
        /// </summary>
        /// <param name="GroupId">Owner group id</param>
        /// <returns>site id.</returns>
        public static int GetSiteIdFromGroupId(int GroupId)
        {
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetSiteIdFromGroupId(GroupId, dbc);
            }
        }

        public static int GetSiteIdFromGroupId(int GroupId, System.Data.IDbConnection dbc)
        {
            Object result = Utils.GetDataObject("SELECT owner_site_id FROM tbl_group WHERE group_id = "
                + GroupId.ToString(), dbc);
            // The direct cast needs the driver to return an Int32; a missing group (null) or
            // another numeric type throws.
            return (int)result;
        }


        /// <summary>
        /// Gets the group id from a site. The connection is created for you.
        /// </summary>
        /// <param name="SiteId">Site id</param>
        /// <returns>group id.</returns>
        public static int GetGroupIdFromSiteId(int SiteId)
        {
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetGroupIdFromSiteId(SiteId, dbc);
            }
        }

        /// <summary>
        /// Gets the group id from a site. You must create and manage your own connection.
        /// </summary>
        /// <param name="SiteId">Site id</param>
        /// <returns>group id.</returns>
        public static int GetGroupIdFromSiteId(int SiteId, System.Data.IDbConnection dbc)
        {
            Object result = Utils.GetDataObject("SELECT group_id FROM tbl_site WHERE site_id = " + SiteId.ToString(), dbc);
            // A missing site or a NULL group_id throws on this cast.
            return (int)result;
        }


		public static String GetSiteNameFromSiteId(Int32 SiteId)
		{
			using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
			{
				return GetSiteNameFromSiteId(SiteId, dbc);
			}
		}


		public static String GetSiteNameFromSiteId(Int32 SiteId, System.Data.IDbConnection dbc)
		{
			Object result = Utils.GetDataObject("SELECT site_name FROM tbl_site WHERE site_id = " + SiteId.ToString(), dbc);
			// An unknown site id gives null.
			return result as string;
		}


		public static int GetSiteIdFromSiteName(string SiteName)
		{
			using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
			{
				dbc.Open();
				int? siteId = UtilityFunctions.GetSiteIdFromSiteName(SiteName, dbc);
				return siteId == null ? -1 : siteId.Value;
			}
		}
		public static int? GetSiteIdFromSiteName(string SiteName, System.Data.IDbConnection dbc)
		{
			Object result = null;
			using (IDbCommand cmd = dbc.CreateCommand())
			{
				cmd.CommandText = "SELECT site_id FROM tbl_site WHERE site_name = ?";
				IDbDataParameter param = cmd.CreateParameter();
				param.ParameterName = "@site_name";
				param.Value = (object)SiteName ?? DBNull.Value;
				cmd.Parameters.Add(param);
				bool opened = false;
				// The connection is opened only when needed and closed again only if opened here,
				// so a caller's open connection is left as it was.
				if (dbc.State != ConnectionState.Open)
				{
					dbc.Open();
					opened = true;
				}
				try
				{
					result = cmd.ExecuteScalar();
				}
				finally
				{
					if (opened) dbc.Close();
				}
			}
			// Null means no site has this name; the one-argument overload maps that to -1.
			if (null == result || DBNull.Value == result) return null;
			return Convert.ToInt32(result);
		}

		public static int GetSiteIdFromProjectId(int ProjectID)
		{
			using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
			{
				return GetSiteIdFromProjectId(ProjectID, dbc);
			}
		}

		public static int GetSiteIdFromProjectId(int ProjectID, System.Data.IDbConnection dbc)
		{
			Object result = Utils.GetDataObject("SELECT site_id FROM tbl_project WHERE Project_ID = " + ProjectID.ToString(), dbc);
			// An unknown project id throws on this cast instead of returning a sentinel.
			return (int)result;
		}

        public static int? GetSiteIdFromKioskId(int KioskID)
        {
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetSiteIdFromKioskId(KioskID, dbc);
            }
        }

        public static int? GetSiteIdFromKioskId(int KioskID, System.Data.IDbConnection dbc)
        {
            string Query = "SELECT tbl_project.site_id FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID WHERE tbl_kiosk.kiosk_id = {0}";
            Query = String.Format(Query, KioskID);
            Object result = Utils.GetDataObject(Query, dbc);
            // Null when the kiosk does not exist or its project has no site.
            if (null == result || DBNull.Value == result) return null;
            return Convert.ToInt32(result);
        }


		public static int GetAllowedKiosksRemaining(int SiteId)
		{
			using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
			{
				dbc.Open();
				return GetAllowedKiosksRemaining(SiteId, dbc);
			}
		}

        /// <summary>
        /// Gets the current allowed kiosks total for a specified site id.
        /// </summary>
        /// <param name="SiteId">Site id</param>
        /// <param name="dbc">Database connection object</param>
        /// <returns>The number of kiosks remaining, or Int32.MaxValue if there is no limit.</returns>
        public static int GetAllowedKiosksRemaining(int SiteId, IDbConnection dbc)
        {
            string Query = "SELECT max_kiosk_count FROM tbl_site WHERE site_id = " + SiteId;
            Object result = Utils.GetDataObject(Query, dbc);
            // A missing site, a NULL or negative limit, or a non-int column type all mean
            // unlimited.
            if (null == result || result is DBNull || !(result is int) || ((int)result < 0))
            {
                return Int32.MaxValue;
            }
            // A limit of exactly zero blocks all kiosks, without counting existing ones.
            if ((int)result == 0)
            {
                return 0;
            }

            // Inactive kiosks and projects are counted too, so they use up the allowance.
            Query = "SELECT COUNT(tbl_kiosk.kiosk_id) FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_id = tbl_project.project_id WHERE tbl_project.site_id = " + SiteId;

            int kioskCount = Convert.ToInt32(Utils.GetDataObject(Query, dbc));

            int remaining = (int)result - kioskCount;

            // Sites already over their limit report 0 rather than a negative number. Example:
            // limit 10 with 12 kiosks gives 0; limit 10 with 7 gives 3.
            if (remaining < 0)
                remaining = 0;

            return remaining;
        }

        /// <summary>
        /// Gets the max screenshot count for the site. The site's value is not allowed to exceed the main configuration
        /// setting... if it does, then the main configuration setting will be returned.
        /// </summary>
        /// <param name="SiteId">Site id</param>
        /// <param name="dbc">Optional database connection; one is created if null.</param>
        /// <returns>The maximum number of kiosk screenshots, between 0 and 255.</returns>
        public static int GetMaxKioskScreenshots(int SiteId, IDbConnection dbc = null)
        {
            bool killDbc = false;
            try
            {
                if (null == dbc)
                {
                    dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
                    killDbc = true;
                    dbc.Open();
                }

                //Get main LORNETIX configuration setting...
                string Query = "SELECT description FROM tbl_conf WHERE parameter = 'max_kiosk_screenshots'";
                object result = Utils.GetDataObject(Query, dbc);
                if (result == null || result == DBNull.Value)
                {
                    // With no global row the cap defaults to 255, the top of the allowed range.
                    result = 255;
                }

                int maxKioskScreenshotGlobal;
                if (!int.TryParse(result.ToString(), out maxKioskScreenshotGlobal))
                    maxKioskScreenshotGlobal = 255;

                // The global value is clamped to 0..255, and text that is not a number also falls
                // back to 255.
                if (maxKioskScreenshotGlobal < 0) maxKioskScreenshotGlobal = 0;
                if (maxKioskScreenshotGlobal > 255) maxKioskScreenshotGlobal = 255;

                //The main configuration setting is at 0 restrictions... it doesn't matter what the local site has.
                if (maxKioskScreenshotGlobal == 0)
                {
                    // A global value of 0 turns screenshots off for every site, so the site value
                    // is not read.
                    return maxKioskScreenshotGlobal;
                }

                //Get the site specific screenshot value that was assigned.

                Query = string.Format("SELECT max_kiosk_screenshots FROM tbl_site WHERE site_id = {0}", SiteId);
                result = Utils.GetDataObject(Query, dbc);
                if (result == null || result == DBNull.Value)
                {
                    // A site with no row or a NULL value defaults to 5, which is still capped by
                    // the global value.
                    result = 5;
                }

                int maxKioskScreenshotSite;
                if (!int.TryParse(result.ToString(), out maxKioskScreenshotSite))
                    maxKioskScreenshotSite = 5;

                if (maxKioskScreenshotSite < 0) maxKioskScreenshotSite = 0;
                if (maxKioskScreenshotSite > 255) maxKioskScreenshotSite = 255;

                //If the local value is valid, use it, otherwise the global config setting is the maximum.
                if (maxKioskScreenshotSite < maxKioskScreenshotGlobal)
                {
                    return maxKioskScreenshotSite;
                }
                else
                {
                    return maxKioskScreenshotGlobal;
                }
            }
            finally
            {
                // Only a connection created here is disposed; a caller's connection is left open.
                if (killDbc)
                {
                    dbc.Dispose();
                }
            }
        }
    
        /// <summary>
        /// Number of active sites on the server.
        /// </summary>
        public static int GetActiveSiteCount()
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return Convert.ToInt32(CS_Utility_Lib.Database.Utils.GetDataObject("SELECT COUNT(*) FROM tbl_site WHERE active > 0", dbc));
            }
        }
    }
}
