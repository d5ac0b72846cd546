using System;
using System.Data;
using System.Data.Odbc;
using System.Collections.Generic;

using CS_Utility_Lib.Database;

using serverlib.Database;

namespace serverlib.Projects
{
    /// <summary>
    /// Data helper class for getting project details.
    /// </summary>
    public static class UtilityFunctions
    {
        /// <summary>
        /// Gets kiosk ids for a project id.  Can create a new database object using the built in 
        /// database data. Use 2nd function for reusing an existing connection.
        /// </summary>
        /// <param name="ProjId">Project id</param>
        /// <param name="ShowInactive">Include inactive kiosks?</param>
        /// <returns>Integer array of kiosk ids</returns>
        public static int[] GetKioskIdsForProjId(int ProjId, bool ShowInactive)
        {
            // The connection is disposed when the using block ends, so the array must be fully
            // built before the inner call returns.
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetKioskIdsForProjId(ProjId, ShowInactive, dbc);
            }
        }


        /// <summary>
        /// Gets kiosk id array for project id.  Must pass a valid connection object.
        /// </summary>
        /// <param name="ProjId">Project id</param>
        /// <param name="ShowInactive">Include inactive kiosks?</param>
        /// <param name="dbc">Database connection object</param>
        /// <returns>Integer array of kiosk ids</returns>
        public static int[] GetKioskIdsForProjId(int ProjId, bool ShowInactive, IDbConnection dbc)
        {
            // Only ProjId, an int, is concatenated into the SQL, so the text cannot carry user
            // input; inactive kiosks are those with active of zero or below.
            using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT kiosk_id FROM tbl_kiosk WHERE project_ID = " + ProjId.ToString() + (ShowInactive ? String.Empty : " AND active > 0"), dbc))
            {
                List<int> Kiosks = new List<int>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Convert.ToInt32 accepts whatever numeric type the ODBC driver returns for
                    // kiosk_id; a NULL kiosk_id would throw here.
                    Kiosks.Add(Convert.ToInt32(dt.Rows[i]["kiosk_id"]));
                }
                // An unknown project or one with no kiosks gives an empty array, never null.
                return Kiosks.ToArray();
            }
        }

        /// <summary>
        /// Makes a project revision the one every kiosk of the project downloads (download_rel_ID)
        /// and queues a content update command for them, so each kiosk's next server command poll
        /// starts it.
        /// </summary>
        public static void SetProjectRevToAllKiosks(serverlib.Users.Roles.UserToken ut, int ProjectId, int RevId)
        {
            if (!ut.DoesTokenAllow(serverlib.Users.Roles.RolePerms.EditProjectKioskRevisions, ProjectId, serverlib.Users.Roles.RoleAccessType.Project))
                throw new serverlib.Users.Roles.TokenPermissionException("The user token provided does not have the necessary permissions for updating kiosks in this project.");
            if (!ContentUpdate.UtilityFunctions.ProjectIdLinkedToReleaseId(ProjectId, RevId))
                throw new Exception("The specified release id does not belong to the specified project id.");

            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQLStrings.GetProjToolsProjRevUpdate(ProjectId, RevId), dbc);
            }
            Kiosks.ServerCommands.Utilities.PushCommandToKiosks(GetKioskIdsForProjId(ProjectId, true), Kiosks.ServerCommands.ServerCommandValues.PerformUpdate, DateTime.Now, false);
        }

        /// <summary>
        /// Gets project name from project id. The connection is created for you.
        /// </summary>
        /// <param name="ProjID">Project id</param>
        /// <returns>Name of project.</returns>
        public static String GetProjectNameFromID(Int32 ProjID)
        {
            // This overload does not open the connection, so the two-argument call receives it
            // closed.
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetProjectNameFromID(ProjID, dbc);
            }
        }

        /// <summary>
        /// Gets project name from project id. You must create and manage your own connection.
        /// </summary>
        /// <param name="ProjID">Project id</param>
        /// <param name="dbc">IDbConnection object</param>
        /// <returns>Name of project.</returns>
        public static String GetProjectNameFromID(Int32 ProjID, System.Data.IDbConnection dbc)
        {
            // A missing project or a NULL name yields null; a non-string column value also becomes
            // null through the "as" cast.
            return CS_Utility_Lib.Database.Utils.GetDataObject("SELECT Project FROM tbl_project WHERE Project_ID = " + ProjID.ToString(), dbc) as string;
        }

        /// <summary>
        /// Checks whether a project name already exists in the database.
        /// </summary>
        /// <param name="ProjectName">Project Name</param>
        /// <param name="AllowOne">Whether 1 project with the name is allowed.
        /// This is useful for edit forms.</param>
        /// <returns>Bool, A true value indicates the project name exists.</returns>
        public static bool ProjectNameExists(int SiteID, string ProjectName, bool AllowOne)
        {
            OdbcConnection cn = serverlib.Database.UtilityFunctions.GetDBConnection();
            OdbcCommand cmd = new OdbcCommand("SELECT COUNT(Project_ID) FROM tbl_project WHERE site_id = "
                + SiteID.ToString() + " AND Project = ?", cn);
            // A null name is sent as DBNull, and "Project = NULL" matches no rows, so the count is
            // zero.
            cmd.Parameters.AddWithValue("@Project", (object)ProjectName ?? DBNull.Value);
            cn.Open();
            object answerObject = null;
            // The connection is closed even if the query throws; the exception still propagates to
            // the caller.
            try { answerObject = cmd.ExecuteScalar(); } finally { cn.Close(); }
            if (AllowOne)
            {
                // With AllowOne the record being edited may keep its own name, so only a second
                // match counts as a duplicate. Example: count 1 gives false, count 2 gives true.
                if (Convert.ToInt32(answerObject) <= 1) { return false; } else { return true; }
            }
            else
            {
                // Without AllowOne any single match counts as existing.
                if (Convert.ToInt32(answerObject) <= 0) { return false; } else { return true; }
            }
        }

        public static int GetProjectIdFromKioskId(Int32 KioskID)
        {
            using(System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetProjectIdFromKioskId(KioskID, dbc);
            }
        }


		public static int GetProjectIdFromKioskId(Int32 KioskID, System.Data.IDbConnection dbc)
        {

            Object result = null;
            string Query = null;

            try
            {
                Query = "SELECT project_ID FROM tbl_kiosk WHERE kiosk_id = " + KioskID.ToString();
                result = Utils.GetDataObject(Query, dbc);
                // A missing kiosk is turned into an exception so it is logged with the rest and
                // reported as -1.
                if (null == result) throw new Exception("Query returned null.");
                return Convert.ToInt32(result);
            }
            catch (Exception e)
            {
                Globals.LogEvent("Error in 'GetProjectIdFromKioskId' with kiosk id of '" + KioskID + "'.\r\n\r\n" + e.ToString(),
                                    System.Diagnostics.EventLogEntryType.Error);
                // -1 is the failure value for a missing kiosk, a NULL project_ID or any database
                // error; callers must check for it.
                return -1;
            }
            finally
            {
                result = null;
                Query = null;
            }
        }


        /// <summary>
        /// Returns false when no project matches or on any error; ProjectId is left untouched on no
        /// match but set to -1 on error.
        /// </summary>
        public static bool GetProjectIdFromName(int SiteId, string ProjectName, ref int ProjectId)
        {
            OdbcConnection cn = null;
            OdbcCommand cmd = null;
            Object result = null;

            try
            {
                cn = serverlib.Database.UtilityFunctions.GetDBConnection();
                cmd = new OdbcCommand("SELECT Project_ID FROM tbl_project WHERE site_id = "
                    + SiteId.ToString() + " AND Project = ?", cn);
                cmd.Parameters.AddWithValue("@Project", (object)ProjectName ?? DBNull.Value);
                cn.Open();
                result = cmd.ExecuteScalar();
                // ExecuteScalar gives null when no row matches, so a miss leaves ProjectId as
                // passed in.
                if (null == result) return false;
                ProjectId = Convert.ToInt32(result);
                return true;
            }
            catch
            {
                ProjectId = -1;
                return false;
            }
            finally
            {
                // Close and Dispose each get their own try, so a failure in one does not stop the
                // other or replace the method's result.
                try
                {
                    cn.Close();
                }
                catch
                {
                    //I don't care if this has an error.
                }
                finally
                {
                    cn = null;
                }
                try
                {
                    cmd.Dispose();
                }
                catch
                {
                    //I don't care if this has an error.
                }
                finally
                {
                    cmd = null;
                }
                result = null;
            }
        }

        
    }
}
