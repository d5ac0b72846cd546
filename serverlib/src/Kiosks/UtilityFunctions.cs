/*
 * Static helpers that read and change kiosk records in tbl_kiosk and in the related heartbeat,
 * status-history, timezone and custom-info tables, plus permission-checked operations such as
 * setting a kiosk's revision or resetting its status. Many methods come in overload chains: the
 * overload without a connection gets one from Database.UtilityFunctions.GetDBConnection and hands
 * it to the overload taking an IDbConnection, which does the work. Queries that want only the
 * newest row add TOP 1 or LIMIT 1 depending on Database.Settings.DataBaseType. A status reset
 * inserts zero-severity rows in one transaction and then, on request, emails each kiosk's notify
 * chain using the status captured before the insert. No fields are kept, so no state is shared
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Net.Mail;

using serverlib.Users.Roles;
using serverlib.FailureMgr;
using serverlib.Database;
using serverlib.Kiosks.Notifications;

using CS_Utility_Lib.Database;
using serverlib.Sites;
using CS_Utility_Lib;
using serverlib.Projects;

namespace serverlib.Kiosks
{
    public static class UtilityFunctions
    {
        /// <summary>
        /// Checks EditKiosksFull on the kiosk's project, records a revision-history entry if the
        /// target differs from the current one, confirms the release is linked to the kiosk in
        /// tbl_kiosk_release, and only then writes Dl_KioskRevId.
        /// </summary>
        public static void SetKioskRev(UserToken ut, int KioskId, int RevId, IDbConnection dbc)
        {
            // Ensure user has access to edit this kiosk/project
            if (!ut.DoesTokenAllow(RolePerms.EditKiosksFull, Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId, dbc), RoleAccessType.Project))
            {
                // Thrown before anything is read or written, so a caller without the permission
                // changes nothing.
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for performing this operation.");
            }

            // Loads the revision record the kiosk currently has, which serves as the "before" side
            // of the comparison and history entry.
            KioskHistory.Kiosk_Revisions origKrev = new KioskHistory.Kiosk_Revisions(KioskId);
            origKrev.Load(dbc);

            // The clone keeps the kiosk fields of the original; only the download id is replaced
            // with RevId before reloading, so newKrev is the "after" side.
            KioskHistory.Kiosk_Revisions newKrev = origKrev.Clone();
            newKrev.kiosk_download_ID = RevId;
            newKrev.Load(dbc);

            // Quick check to ensure no changes are required
            if (!origKrev.Compare(newKrev, true))
            {
                // Runs only when Compare returns false for the two records, so requesting the
                // revision a kiosk already has adds no history entry.
                KioskHistory.Record_RevChanged(origKrev, newKrev, dbc);
            }

            // Ensure the new rev is assigned to this Kiosk
            object o = CS_Utility_Lib.Database.Utils.GetDataObject("SELECT COUNT(kiosk_release_id) FROM tbl_kiosk_release WHERE kiosk_id = " + KioskId.ToString() + " AND release_id = " + RevId.ToString(), dbc);
            // A missing, NULL or non-numeric count cannot be judged, so it fails with a generic
            // message instead of reaching the conversion below.
            if (o == null || o == DBNull.Value || !CS_Utility_Lib.Utils.IsNumeric(o.ToString()))
            {
                throw new Exception("An unknown error occurred in serverlib.Kiosks.UtilityFunctions.SetKioskRev()");
            }

            // A count of zero means the release is not linked to this kiosk; for RevId 7 and
            // KioskId 3 the message reads "Release Id 7 is not a valid release for kiosk id 3."
            if (Convert.ToInt32(o) < 1)
            {
                throw new Exception("Release Id " + RevId.ToString() + " is not a valid release for kiosk id " + KioskId.ToString() + ".");
            }

            // Save the information into the database
            CS_Utility_Lib.Database.Utils.ExecuteNonQuery("UPDATE tbl_kiosk SET Dl_KioskRevId = " + RevId.ToString() + " WHERE kiosk_id = " + KioskId.ToString(), dbc);
        }


        /// <summary>
        /// Creates a group with the specifed name including the kiosks
        /// specified in the list.
        /// </summary>
        /// <param name="ut"></param>
        /// <param name="SiteId"></param>
        /// <param name="GroupName"></param>
        /// <param name="KioskIDList"></param>
        /// <returns></returns>
        public static serverlib.Groups.GroupSettings CreateGroupFromKioskList(UserToken ut, int SiteId, string GroupName, int[] KioskIDList)
        {
            // Create group
            serverlib.Groups.GroupSettings gs = Groups.GroupSettings.CreateGroup(ut, SiteId, GroupName, serverlib.Groups.GroupItemType.Kiosks);

            // Every id becomes a Kiosks item; an empty array leaves the new group without items
            // but it is still saved, and a null array throws here after CreateGroup has already
            // run.
            foreach(int kid in KioskIDList)
                gs.AddItem(new Groups.GroupItem(kid, serverlib.Groups.GroupItemType.Kiosks));

            // Persists the items added above; the group itself already exists once CreateGroup
            // returns.
            gs.SaveSettings(ut);

            // Returns the same settings object that was created and saved, now holding the kiosk
            // items.
            return gs;
        }


        

        /// <summary>
        /// Updates a kiosk identifed by the given id to use its default content.
        /// </summary>
        /// <param name="kiosk_id">The kiosk to update.</param>
        /// <param name="dbConn">A db connection of type <b>IDbConnection</b>. The connection should already be open.</param>
        /// <returns></returns>
        private static bool UpdateDefaultContent(int kiosk_id, bool site, int? id, IDbConnection dbConn)
        {
            // Any failure, including one from ExecuteNonQuery, comes back as false, so
            // UpdateDefaultContentByKioskId can combine the two results without catching.
            try
            {
                string stmt = "UPDATE tbl_kiosk SET {0}={1} WHERE kiosk_id={2}";
                // The site flag picks the column: true writes the site revision, false writes the
                // project revision column.
                string field = site ? "Dl_SiteRevId" : "download_rel_ID";  // download_rel_ID is actually project content.
                // Example: site true, id null, kiosk_id 12 gives "UPDATE tbl_kiosk SET
                // Dl_SiteRevId=0 WHERE kiosk_id=12".
                string releaseId = id.HasValue ? id.Value.ToString() : "0";   // 0 means "use default"
                string sql = String.Format(stmt, field, releaseId, kiosk_id);

                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sql, dbConn);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Update the specified kiosk to use default content from the site and project it belongs to.
        /// </summary>
        /// <param name="kiosk_id"></param>
        /// <param name="dbConn">A <b>IDbConnection</b> object to the database. If this is null, a connection will
        /// be used and opened and used for the function.</param>
        /// <returns></returns>
        public static bool UpdateDefaultContentByKioskId(int kiosk_id, IDbConnection dbConn)
        {
            // Set only when this method opens its own connection, so the finally block closes that
            // one and leaves a connection supplied by the caller open.
            bool closedConn = false;

            if (dbConn == null)
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                dbConn.Open();
                closedConn = true;
            }

            try
            {
                // Value throws when no site id is returned; the catch below turns that into false
                // before any update runs.
                int site_id = Sites.UtilityFunctions.GetSiteIdFromKioskId(kiosk_id).Value;
                int project_id = Projects.UtilityFunctions.GetProjectIdFromKioskId(kiosk_id);

                int? site_release = null;
                int? project_release = null;
                // Stays false unless the site branch runs and succeeds; the project branch can
                // only keep or clear it, so true needs the site update to succeed and the project
                // update either to succeed or to be skipped.
                bool success = false;

                // GetDefaultRevIDForSite() and GetDefaultRevIDForProject() will set release_id to null if no default
                // release could be found, which is okay.

                if (ContentUpdate.UtilityFunctions.GetDefaultRevIDForSite(site_id, ref site_release, dbConn))
                    success = UpdateDefaultContent(kiosk_id, true, site_release, dbConn);

                // The conditional keeps the site result when the project update succeeds and
                // forces false when it fails; a false from GetDefaultRevIDForProject skips it and
                // leaves success unchanged.
                if (ContentUpdate.UtilityFunctions.GetDefaultRevIDForProject(project_id, ref project_release, dbConn))
                    success = UpdateDefaultContent(kiosk_id, false, project_release, dbConn) ? success : false;


                // Example: site lookup and update succeed, project lookup returns false, so the
                // result is true from the site update alone.
                return success;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Closes only a connection opened above, on success, failure or exception alike.
                if (closedConn)
                    dbConn.Close();
            }
        }





        /// <summary>
        /// Returns the newest tbl_update_history timestamp for the kiosk; a kiosk with no rows
        /// makes MAX return NULL, Convert.ToDateTime then throws on DBNull, and the catch returns
        /// DateTime.MinValue.
        /// </summary>
        internal static DateTime GetLastContentUpdateServerTimeForKioskID(int KioskID)
        {
            OdbcConnection oConn = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand oComm = new OdbcCommand("SELECT MAX(timestamp) FROM tbl_update_history WHERE kiosk_id = " + KioskID.ToString() + ";", oConn);

            // Open sits outside the try, so a connection that cannot open throws to the caller
            // instead of yielding DateTime.MinValue.
            oConn.Open();
            try
            {
                return Convert.ToDateTime(oComm.ExecuteScalar());
            }
            catch
            {
                return DateTime.MinValue;
            }
            finally
            {
                // Each cleanup step has its own try so a failing Close still lets Dispose and the
                // command's Dispose run.
                try { oConn.Close() ; }
                catch { }
                try { oConn.Dispose() ; }
                catch { }
                oConn = null;

                try { oComm.Dispose() ; }
                catch { }
                oComm = null;
            }
        }

        /// <summary>
        /// Reads the server-side time of the kiosk's last heartbeat; a missing kiosk yields null
        /// from ExecuteScalar, which converts to DateTime.MinValue, and a NULL column throws and is
        /// caught into the same value.
        /// </summary>
        internal static DateTime GetLastHeartbeatServerTimeForKioskID(int KioskID)
        {
            OdbcConnection oConn = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand oComm = new OdbcCommand("SELECT last_hb_server_ts FROM tbl_kiosk WHERE kiosk_id = " + KioskID.ToString() + ";", oConn);

            oConn.Open();
            try
            {
                return Convert.ToDateTime(oComm.ExecuteScalar());
            }
            catch
            {
                return DateTime.MinValue;
            }
            finally
            {
                try { oConn.Close() ; }
                catch { }
                try { oConn.Dispose() ; }
                catch { }
                oConn = null;

                try { oComm.Dispose() ; }
                catch { }
                oComm = null;
            }
        }

        /// <summary>
        /// Newest heartbeat id by server_timestamp; for kiosk 5 on MSSQL the query is "SELECT TOP 1
        /// heartbeat_id FROM tbl_heartbeat WHERE kiosk_id = 5 ORDER BY server_timestamp DESC", and
        /// on MySQL the TOP clause is dropped and " LIMIT 1" appended.
        /// </summary>
        internal static int? GetLastHeartbeatIDForKioskID(int KioskID)
        {
            using (OdbcConnection oConn = Database.UtilityFunctions.GetDBConnection())
            {
                string q = "SELECT" + (Database.Settings.DataBaseType == Database.LORNETIXDatabaseType.DB_MSSQL ? 
                    " TOP 1" : String.Empty) + " heartbeat_id FROM tbl_heartbeat WHERE kiosk_id = " + KioskID + " ORDER BY server_timestamp DESC"
                    + (Database.Settings.DataBaseType == Database.LORNETIXDatabaseType.DB_MYSQL41 ? " LIMIT 1" : String.Empty);
                object heartbeatId = CS_Utility_Lib.Database.Utils.GetDataObject(q, oConn);

                // Null lets callers tell "no heartbeat yet" apart from a real id.
                if (heartbeatId == null || heartbeatId == DBNull.Value)
                    return null;

                return Convert.ToInt32(heartbeatId);
            }
        }

        /// <summary>
        /// Same newest-heartbeat query as GetLastHeartbeatIDForKioskID but returns that row's
        /// client_rev, or null when there is none.
        /// </summary>
        internal static int? GetDormeRoRevForKiosk(int kid)
        {
            using (OdbcConnection oConn = Database.UtilityFunctions.GetDBConnection())
            {
                string q = "SELECT" + (Database.Settings.DataBaseType == Database.LORNETIXDatabaseType.DB_MSSQL ? 
                    " TOP 1" : String.Empty) + " client_rev FROM tbl_heartbeat WHERE kiosk_id = " + kid + " ORDER BY server_timestamp DESC"
                    + (Database.Settings.DataBaseType == Database.LORNETIXDatabaseType.DB_MYSQL41 ? " LIMIT 1" : String.Empty);
                object o = CS_Utility_Lib.Database.Utils.GetDataObject(q, oConn);

                if (o == null || o == DBNull.Value)
                    return null;

                return Convert.ToInt32(o);
            }
        }

        /// <summary>
        /// Maps a heartbeat id to its kiosk; no matching row gives null, which Convert.ToInt32
        /// turns into 0, and a NULL kiosk_id throws and is caught into 0, so 0 means "not found".
        /// </summary>
        internal static int GetKioskIDFromHBID(int HBID)
        {
            OdbcConnection oConn = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand oComm = new OdbcCommand("SELECT kiosk_id FROM tbl_heartbeat WHERE heartbeat_id = " + HBID.ToString(), oConn);

            oConn.Open();
            try
            {
                return Convert.ToInt32(oComm.ExecuteScalar());
            }
            catch
            {
                return 0;
            }
            finally
            {
                try { oConn.Close() ; }
                catch { }
                try { oConn.Dispose() ; }
                catch { }
                oConn = null;

                try { oComm.Dispose() ; }
                catch { }
                oComm = null;
            }
        }

        /// <summary>
        /// Maps a monitored-device row to its kiosk by joining it to its heartbeat; as with
        /// GetKioskIDFromHBID, a miss or a conversion error returns 0.
        /// </summary>
        internal static int GetKioskIDFromHBDevID(int HBDevID)
        {
            string szQuery = @"SELECT tbl_heartbeat.kiosk_id FROM tbl_heartbeat, tbl_heartbeat_mon_devices WHERE (tbl_heartbeat.heartbeat_id = tbl_heartbeat_mon_devices.heartbeat_id) AND (tbl_heartbeat_mon_devices.hb_mon_dev_id = " + HBDevID + @")";
            OdbcConnection oConn = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand oComm = new OdbcCommand(szQuery, oConn);

            oConn.Open();
            try
            {
                return Convert.ToInt32(oComm.ExecuteScalar());
            }
            catch
            {
                return 0;
            }
            finally
            {
                try { oConn.Close() ; }
                catch { }
                try { oConn.Dispose() ; }
                catch { }
                oConn = null;

                try { oComm.Dispose() ; }
                catch { }
                oComm = null;

                szQuery = null;
            }
        }

        /// <summary>
        /// Gets the kiosk and unit name for the given kioskid
        /// </summary>
        /// <param name="KioskID"></param>
        /// <returns>False if the kiosk id is not found, true if successful</returns>
        public static bool GetKioskNameFromID(int KioskID, ref string KioskName, ref string UnitName, ref string Desc)
        {
            // The ref arguments are forwarded as out, so whatever the caller put in them is
            // ignored and overwritten.
            using(IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
                return GetKioskNameFromID(KioskID, dbc, out KioskName, out UnitName, out Desc);
        }

        /// <summary>
        /// Gets the kiosk and unit name for the given kioskid
        /// </summary>
        /// <param name="KioskID"></param>
        /// <returns>False if the kiosk id is not found, true if successful</returns>
        public static bool GetKioskNameFromID(int KioskID, IDbConnection dbc, out string KioskName, out string UnitName, out string Desc)
        {
            // Assigned first so every out parameter has a value on each return path, including the
            // early false.
            KioskName = null;
            UnitName = null;
            Desc = null;

            using(DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT kiosk_name, unit_name, proj_desc FROM tbl_kiosk WHERE kiosk_id = " + KioskID.ToString(), dbc))
            {
                // Zero rows or more than one row both count as not found, and the outputs stay
                // null.
                if (dt == null || dt.Rows.Count != 1) return false;

                // NULL or non-string values become String.Empty, so on a true result all three
                // outputs are non-null strings.
                if (dt.Rows[0]["kiosk_name"] == null || dt.Rows[0]["kiosk_name"] == DBNull.Value || typeof(string) != dt.Rows[0]["kiosk_name"].GetType())
                    KioskName = String.Empty;
                else
                    KioskName = (string)dt.Rows[0]["kiosk_name"];

                if (dt.Rows[0]["unit_name"] == null || dt.Rows[0]["unit_name"] == DBNull.Value || typeof(string) != dt.Rows[0]["unit_name"].GetType())
                    UnitName = String.Empty;
                else
                    UnitName = (string)dt.Rows[0]["unit_name"];

                if (dt.Rows[0]["proj_desc"] == null || dt.Rows[0]["proj_desc"] == DBNull.Value || typeof(string) != dt.Rows[0]["proj_desc"].GetType())
                    Desc = String.Empty;
                else
                    Desc = (string)dt.Rows[0]["proj_desc"];

                return true;
            }
        }

        /// <summary>
        /// Gets the kiosk and unit name for the given kioskid
        /// </summary>
        /// <param name="KioskID"></param>
        /// <returns>False if the kiosk id is not found, true if successful</returns>
        public static bool GetKioskNameFromID(int KioskID, ref string KioskName, ref string UnitName)
        {
            // Two-name variant that opens its own connection; like the five-value form it
            // overwrites the incoming ref values.
            using(IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
                return GetKioskNameFromID(KioskID, dbc, out KioskName, out UnitName);
        }

        /// <summary>
        /// Gets the kiosk and unit name for the given kioskid
        /// </summary>
        /// <param name="KioskID"></param>
        /// <returns>False if the kiosk id is not found, true if successful</returns>
        public static bool GetKioskNameFromID(int KioskID, IDbConnection dbc, out string KioskName, out string UnitName)
        {
            KioskName = null;
            UnitName = null;

            // Useless variable but required to "try" the function
            string temp;

            // Unlike the five-value overload, exceptions from the query are caught here and
            // reported as false.
            try {
                return GetKioskNameFromID(KioskID, dbc, out KioskName, out UnitName, out temp);
            }
            catch { return false; }
            finally
            {
                temp = null;
            }
        }

        /// <summary>
        /// Opens its own connection and returns the combined display string from the overload
        /// below.
        /// </summary>
        public static string GetKioskNameFromID(int KioskID)
        {
            using(IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
                return GetKioskNameFromID(KioskID, dbc);
        }

        public static string GetKioskNameFromID(int KioskID, IDbConnection dbc)
        {
            // Useless variable but required to "try" the function
            string Kname, Uname;

            try {
                // Example: kiosk name "Lobby" and unit "A1" give "Lobby | A1"; a kiosk that is not
                // found or a failed lookup gives null.
                if (GetKioskNameFromID(KioskID, dbc, out Kname, out Uname)) return Kname + " | " + Uname;

                return null;
            }
            catch { return null; }
            finally
            {
                Kname = null;
                Uname = null;
            }
        }
        

        /// <summary>
        /// Counts kiosks in the site with this kiosk and unit name; with AllowOne a count of 1 is
        /// false and 2 is true, without it any count of 1 or more is true.
        /// </summary>
        public static Boolean KioskNameUnitNameExists(int SiteId, string Kiosk_Name, string Unit_Name, Boolean AllowOne)
        {
            OdbcConnection oConn = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand oComm = new OdbcCommand(SQLStrings.GetKioskSettingsNameExistsSQL(SiteId, Kiosk_Name, Unit_Name), oConn);

            oConn.Open();
            object oCount = null;
            try
            {
                oCount = oComm.ExecuteScalar();
            }
            finally
            {
                // The connection is closed even if the query throws, but the exception still
                // reaches the caller since there is no catch.
                oConn.Close();
            }

            // A null scalar converts to 0, so an empty result reports false under both settings.
            if (AllowOne)
            {
                if (Convert.ToInt32(oCount) <= 1)
                    return false;
                else
                    return true;
            }
            else
            {
                if (Convert.ToInt32(oCount) <= 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Obtains the kiosk id given a SiteId, Kiosk Name and a Unit Name
        /// </summary>
        /// <param name="SiteId"></param>
        /// <param name="Kiosk_Name"></param>
        /// <param name="Unit_Name"></param>
        /// <returns>Kiosk id (a valid id '>0', or '-1' if a kioskid is not found or an error occurs)</returns>
        public static int GetKioskIdFromKioskNameandUnitName(int SiteId,string Kiosk_Name, string Unit_Name)
        {
            // Looks up the kiosk by site id and both names; SmartFixStr is applied to each name
            // before it is placed between the quotes.
            OdbcConnection oConn = null;
            OdbcCommand oComm = null;
            object oKioskId = null;
            
            try
            {
                oConn = Database.UtilityFunctions.GetDBConnection();
                oComm = new OdbcCommand("SELECT kiosk_id FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID WHERE tbl_project.site_id = " + SiteId.ToString() + " AND tbl_kiosk.kiosk_name = '" + Database.UtilityFunctions.SmartFixStr(Kiosk_Name,false) + "' AND tbl_kiosk.unit_name = '" + Database.UtilityFunctions.SmartFixStr(Unit_Name,false) + "'", oConn);
                
                oConn.Open();
                
                oKioskId = oComm.ExecuteScalar();
                // No matching row returns -1; a NULL value throws in the conversion and the catch
                // also returns -1, and when several rows match ExecuteScalar returns the first
                // one's id.
                if (oKioskId == null) return -1;
                
                return Convert.ToInt32(oKioskId);
            }
            catch
            {
                return -1;
            }
            finally
            {
                // If GetDBConnection failed, oConn is still null and Close throws; the empty catch
                // absorbs that so the finally block completes.
                try { oConn.Close() ; }
                catch { }
                oConn = null;
               
                try { oComm.Dispose() ; }
                catch { }
                oComm = null;
                
                oKioskId = null;
            }
        }
            
        /// <summary>
        /// Obtains the kiosk id of a kiosk identified by site, kiosk name and unit name.
        /// </summary>
        /// <param name="Site_Name">Name of the site.</param>
        /// <param name="Kiosk_Name">Name of the kiosk.</param>
        /// <param name="Unit_Name">Name of the unit.</param>
        /// <returns></returns>
        public static int GetKioskIdFromKioskNameandUnitName(string Site_Name, string Kiosk_Name, string Unit_Name)
        {
            // Same lookup keyed by site name, joining kiosk to project to site; NULL, no row or
            // any error returns -1.
            try
            {
                using(OdbcConnection oConn = Database.UtilityFunctions.GetDBConnection())
                {
                    string sSql = @"SELECT tbl_kiosk.kiosk_id FROM tbl_kiosk INNER JOIN tbl_project ON " +
                                "tbl_kiosk.project_ID = tbl_project.Project_ID INNER JOIN tbl_site ON " +
                                "tbl_project.site_id = tbl_site.site_id WHERE (tbl_site.site_name = '" +
                                Database.UtilityFunctions.SmartFixStr(Site_Name, false) + "') AND (tbl_kiosk.kiosk_name = '" +
                                Database.UtilityFunctions.SmartFixStr(Kiosk_Name, false) +
                                "') AND (tbl_kiosk.unit_name = '" +
                                Database.UtilityFunctions.SmartFixStr(Unit_Name, false) + "')";
                    
                    object oKioskId = CS_Utility_Lib.Database.Utils.GetDataObject(sSql, oConn);
                    if (oKioskId == null || oKioskId == DBNull.Value)
                        return -1;

                    return Convert.ToInt32(oKioskId);
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Opens a connection and delegates to the overload below, which builds the project's kiosk
        /// list.
        /// </summary>
        public static DataTable GetProjectKioskListDT(UserToken ut, int ProjectID, Boolean fShowInActiveKiosks)
        {
            using (IDbConnection oConn = Database.UtilityFunctions.GetDBConnection())
                return GetProjectKioskListDT(ut, ProjectID, fShowInActiveKiosks, oConn);
        }

        public static DataTable GetProjectKioskListDT(UserToken ut, int ProjectID, Boolean fShowInActiveKiosks, IDbConnection dbc)
        {
            // Fixed output schema independent of the query columns; rows are copied across one by
            // one so callers always see these seven names.
            DataTable dtReturn = new DataTable();
            DataTable dtKiosks;
            string szQuery = String.Empty;

            dtReturn.Columns.Add("KioskID",typeof(int));
            dtReturn.Columns.Add("KioskName",typeof(string));
            dtReturn.Columns.Add("UnitName",typeof(string));
            dtReturn.Columns.Add("KioskDescription",typeof(string));
            dtReturn.Columns.Add("Last_HB",typeof(String));
            dtReturn.Columns.Add("CurrentStatus",typeof(int));
            dtReturn.Columns.Add("active",typeof(Int16));

            // The subquery picks the newest status row per kiosk, breaking ties on timestamp with
            // the higher statushist_id, and the two branches differ only in TOP 1 versus LIMIT 1.
            switch (Database.Settings.DataBaseType)
            {
                case LORNETIXDatabaseType.DB_MSSQL:
                    szQuery = @"select k.kiosk_id, k.kiosk_name, k.unit_name, k.proj_desc, k.active, " +
                        "(select top 1 severity_level from tbl_status_hist st1 where k.kiosk_id = st1.kiosk_id order by status_timestamp desc, statushist_id desc) as severity_level, " +
                        "k.last_hb_server_ts as server_timestamp " +
                        "from tbl_kiosk k ";
                    break;
                case LORNETIXDatabaseType.DB_MYSQL41:
                    szQuery = @"select k.kiosk_id, k.kiosk_name, k.unit_name, k.proj_desc, k.active, " +
                        "(select severity_level from tbl_status_hist st1 where k.kiosk_id = st1.kiosk_id order by status_timestamp desc, statushist_id desc limit 1) as severity_level, " +
                        "k.last_hb_server_ts as server_timestamp " +
                        "from tbl_kiosk k ";
                    break;
            }

            szQuery = szQuery + " Where k.project_id = " + ProjectID.ToString();
            if(!fShowInActiveKiosks)
                szQuery += " and k.Active = 1";

            // Most severe kiosks come first, then by kiosk name and unit name within the same
            // severity.
            szQuery += " Order By severity_level desc, k.kiosk_name asc";
            szQuery += ", k.unit_name asc";

            dtKiosks = CS_Utility_Lib.Database.Utils.GetDataTable(szQuery, dbc);

            for(int i=0;i<dtKiosks.Rows.Count;i++)
            {
                // With inactive kiosks hidden the SQL filter already applies; this check keeps
                // only rows whose active value prints as "1" in that case.
                if (dtKiosks.Rows[i]["active"].ToString() == "1" || fShowInActiveKiosks)
                {
                    // Data row to be inserted into the returned table
                    DataRow dRow = dtReturn.NewRow();

                    // Build this kiosk's data row
                    dRow["KioskID"] = dtKiosks.Rows[i]["kiosk_id"];
                    dRow["KioskName"] = dtKiosks.Rows[i]["kiosk_name"];
                    dRow["UnitName"] = dtKiosks.Rows[i]["unit_name"];
                    dRow["KioskDescription"] = dtKiosks.Rows[i]["proj_desc"];
                    // A kiosk that never sent a heartbeat gets HTML markup instead of a time, so
                    // consumers are expected to render this column as HTML.
                    dRow["Last_HB"] = dtKiosks.Rows[i]["server_timestamp"] == DBNull.Value ? "<span class=\"HotText\">Never sent heartbeat</span>" : dtKiosks.Rows[i]["server_timestamp"].ToString();

                    // Initializing to zero in case this is blank
                    dRow["CurrentStatus"] = dtKiosks.Rows[i]["severity_level"] == DBNull.Value ? 0 : Convert.ToInt32(dtKiosks.Rows[i]["severity_level"]);
                    dRow["active"] = dtKiosks.Rows[i]["active"];

                    // Add this row to the returned data table
                    dtReturn.Rows.Add(dRow);
                    dRow = null;
                }
            }

            dtKiosks = null;

            // Return Results
            return dtReturn;
        }

        public static FailStatusType GetCurrentKioskStatus(int KioskId)
        {
            using(IDbConnection oConn = Database.UtilityFunctions.GetDBConnection())
            {
                // Opens the connection before passing it on, since the overload below only runs a
                // query on it.
                oConn.Open();
                return GetCurrentKioskStatus(KioskId, oConn);
            }
        }

        /// <summary>
        /// Returns the severity of the newest tbl_status_hist row as a FailStatusType, falling back
        /// to StatusKioskNormal when there is no row, a non-numeric or undefined value, or any
        /// exception (for instance Enum.IsDefined or the unboxing cast rejecting a value whose type
        /// is not the enum's underlying type).
        /// </summary>
        public static FailStatusType GetCurrentKioskStatus(int KioskId, IDbConnection dbc)
        {
            string szQuery = null;
            object o = null;

            try
            {
                szQuery = "select" + (Database.Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL ? 
                    " top 1" : String.Empty) + " severity_level from tbl_status_hist where kiosk_id = " +
                    KioskId.ToString() + " order by status_timestamp desc, statushist_id desc" + 
                    (Database.Settings.DataBaseType == LORNETIXDatabaseType.DB_MYSQL41 ? " limit 1" : String.Empty);
                o = CS_Utility_Lib.Database.Utils.GetDataObject(szQuery, dbc);

                if (o == null || !CS_Utility_Lib.Utils.IsNumeric(o.ToString()) || !Enum.IsDefined(typeof(FailStatusType), o))
                    return FailStatusType.StatusKioskNormal;

                return (FailStatusType)o;
            }
            catch
            {
                return FailStatusType.StatusKioskNormal;
            }
            finally
            {
                szQuery = null;
                o = null;
            }
        }

        public static void ResetKioskStatus(UserToken ut, int[] KIDs)
        {
            ResetKioskStatus(ut, KIDs, false);
        }

        public static void ResetKioskStatus(UserToken ut, int[] KIDs, bool SendEmail)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
                ResetKioskStatus(ut, KIDs, SendEmail, dbc);
        }

        /// <summary>
        /// All permission checks run before any insert, so one unauthorized kiosk in the array
        /// aborts the whole reset with nothing written.
        /// </summary>
        public static void ResetKioskStatus(UserToken ut, int[] KIDs, bool SendEmail, IDbConnection dbc)
        {
            TransactionCommand[] trans = new TransactionCommand[KIDs.Length];
            FailStatusType[] OldStatus = new FailStatusType[KIDs.Length];

            for (int i = 0; i < KIDs.Length; i++)
            {
                // Ensure the user has permissions to do this operation
                if (!ut.DoesTokenAllow(RolePerms.EditKiosksFull, Projects.UtilityFunctions.GetProjectIdFromKioskId(KIDs[i]), RoleAccessType.Project))
                {
                    throw new TokenPermissionException(
                        "You do not have permission to reset the status for kiosk id " + KIDs[i].ToString() + ".");
                }

                // Each kiosk gets a new history row with severity 0 and manual_change 1, stamped
                // with the server's local time in ISO form, for example "2000-01-31T14:05:00"; the
                // string is assigned straight to a TransactionCommand.
                trans[i] = "INSERT INTO tbl_status_hist (kiosk_id, status_timestamp, severity_level, manual_change) VALUES (" +
                    KIDs[i] + ",'" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',0,1)";
                trans[i].CommandType = TransactionCommandTypes.Query;
                // Read before the transaction runs, so it is the status the kiosk had before the
                // reset; this lookup opens its own connection.
                OldStatus[i] = GetCurrentKioskStatus(KIDs[i]);
            }

            // All inserts go through a single ExecuteSQLTransaction call rather than one statement
            // at a time.
            CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(trans, dbc);

            // Emails are sent only after the transaction returns, and not at all unless requested.
            if (!SendEmail) return;

            // Each kiosk's email pairs its captured old status with StatusKioskNormal through the
            // two-argument overload.
            for (int i = 0; i < KIDs.Length; i++)
                SendKioskResetEmail(KIDs[i], OldStatus[i]);
        }

        public static void SendKioskResetEmail(int KID, FailStatusType OldStatus)
        {
            SendKioskResetEmail(KID, OldStatus, FailStatusType.StatusKioskNormal);
        }

        /// <summary>
        /// Builds an HTML and a plain-text message, loads the kiosk's notify chain, and per address
        /// ORs the rule flags: any rule with StatusChange makes it send, and any rule with
        /// SMSDevice switches it to the plain variant; for example, rules {StatusChange off, SMS
        /// on} and {StatusChange on, SMS off} give a plain-text email.
        /// </summary>
        public static void SendKioskResetEmail(int KID, FailStatusType OldStatus, FailStatusType NewStatus)
        {
            // If the statuses are identical, don't do anything
            if (OldStatus == NewStatus) return;

            Dictionary<string, List<EmailNotifyRule>> notify = null;
            SiteSettings ss = null;
            ProjectSettings ps = null;
            KioskSettings ks = null;
            string sHTMLMsg = null;
            string sSubject = null;
            string sPlainMsg = null;
            string sPlainSubject = null;

            // No catch: failures loading settings or sending mail reach the caller, and sending
            // stops at the first address that throws.
            try
            {
                ks = new KioskSettings(KID);
                ps = new ProjectSettings(Projects.UtilityFunctions.GetProjectIdFromKioskId(ks.KioskID));
                ss = new SiteSettings(Sites.UtilityFunctions.GetSiteIdFromProjectId(ps.ProjectID));

                // Setup the message body
                sHTMLMsg = "DormeRo Kiosk '" + ks.KioskName + " - " + ks.UnitName +
                    "' in the '" + ps.ProjectName + "' project of the " + ss.SiteName +
                    " site" + (Sites.UtilityFunctions.GetActiveSiteCount() > 1 ? " from the '" +
                        ss.SiteName + "' site" : String.Empty) + " has changed status from '" +
                        GetFailStatusDescription(OldStatus) + "' to '" + 
                        GetFailStatusDescription(NewStatus) +
                        "'.<br />" + (String.IsNullOrEmpty(ks.KioskDescription) ? String.Empty :
                        "Kiosk Description: '" + ks.KioskDescription + "'<br />") +
                        "<br />The status changed due to one or more of the causes: <br />Manual Reset<br />";

               // The server link is appended only when the site has a non-empty ServerUrl.
               sHTMLMsg += ss.ServerUrl == null || ss.ServerUrl.Length == 0 ? String.Empty :
                    "<br />You can access DormeRo Server at: <a href=\"" + ss.ServerUrl + "\">"
                    + ss.ServerUrl + "</a><br />";

                // Setup the message subject
                sSubject = "DormeRo Status Changed: " + ks.KioskName + " - " + ks.UnitName;

                // Plain Text Variants
                sPlainMsg = "Site: " + ss.SiteName + " Project: " + ps.ProjectName +
                    "\r\nKiosk: " + ks.KioskName + "\r\nUnit: " + ks.UnitName +
                    "\r\nKiosk status changed to: " + GetFailStatusDescription(NewStatus);

                // The plain subject carries no kiosk name, which keeps the SMS-style message
                // short.
                sPlainSubject = "DormeRo Status Changed";

                // Get the notify rules to email
                notify = Lists.GetNotifyItemChainForKiosk(KID, true, true, true);

                // Send email to each address, but only if they are set to notify for status changes
                foreach (string str in notify.Keys)
                {
                    bool BNtStatus = false;
                    bool BNtSMS = false;

                    foreach (EmailNotifyRule en in notify[str])
                    {
                        BNtStatus = BNtStatus | en.StatusChange;
                        BNtSMS = BNtSMS | en.SMSDevice;
                    }

                    if (BNtStatus)
                    {
                        if (BNtSMS)
                        {
                            // Plain variant for addresses with an SMS rule; the flag after
                            // SMTPServer is false here and true in the HTML branch below.
                            Globals.SendEmail(str, ss.FromEmailAddress, sPlainSubject, sPlainMsg,
                                              MailPriority.Normal, ss.SMTPServer, false, ss.SMTPUser, 
                                              ss.SMTPPass, ss.SMTPPort, ss.SMTPSsl);
                        }
                        else
                        {
                            Globals.SendEmail(str, ss.FromEmailAddress, sSubject, sHTMLMsg, 
                                              MailPriority.Normal, ss.SMTPServer, true, 
                                              ss.SMTPUser, ss.SMTPPass, ss.SMTPPort, ss.SMTPSsl);
                        }
                    }
                }
            }
            finally
            {
                // Only clears local references; it does not affect what was sent.
                notify = null;
                ks = null;
                ps = null;
                ss = null;

                sHTMLMsg = null;
                sSubject = null;

                sPlainMsg = null;
                sPlainSubject = null;
            }
        }

        /// <summary>
        /// Returns the enum member's Description attribute text, or the member name when it has
        /// none.
        /// </summary>
        public static string GetFailStatusDescription(FailStatusType Val)
        {
            string StrReturn = null;

            try
            {
                System.Reflection.FieldInfo fi = Val.GetType().GetField(Val.ToString());

                System.ComponentModel.DescriptionAttribute[] attributes =
                    (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(
                        typeof(System.ComponentModel.DescriptionAttribute), false);

                StrReturn = (attributes.Length > 0) ? attributes[0].Description : Val.ToString();
            }
            catch (NullReferenceException) { }
            finally
            {
                // Also maps an empty Description to "Unknown".
                if (String.IsNullOrEmpty(StrReturn)) StrReturn = "Unknown";
            }

            // Return
            return StrReturn;
        }


        /// <summary>
        /// Single-kiosk overloads wrap the id in a one-element array and reuse the array versions,
        /// including their permission check and transaction.
        /// </summary>
        public static void ResetKioskStatus(UserToken ut, int lSelectedKioskID)
        {
            ResetKioskStatus(ut, lSelectedKioskID, false);
        }

        public static void ResetKioskStatus(UserToken ut, int lSelectedKioskID, bool SendEmail)
        {
            ResetKioskStatus(ut, new int[1] { lSelectedKioskID }, SendEmail);
        }

        public static void ResetKioskStatus(UserToken ut, int lSelectedKioskID, bool SendEmail, IDbConnection dbc)
        {
            ResetKioskStatus(ut, new int[1] { lSelectedKioskID }, SendEmail, dbc);
        }




        /// <summary>
        /// Returns the display name from the newest tbl_kiosk_timezone row by received UTC time;
        /// with no rows it falls back to the server's own standard time zone name.
        /// </summary>
        public static string GetTimeZoneDescForKioskID(int KID)
        {
            using (OdbcConnection oConn = Database.UtilityFunctions.GetDBConnection())
            {
                string q = "SELECT " + (Database.Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL ? "TOP 1 " : String.Empty)
                    +"* FROM tbl_kiosk_timezone WHERE kiosk_id = " + KID + " ORDER BY server_time_recvd_utc DESC" +
                    (Database.Settings.DataBaseType == LORNETIXDatabaseType.DB_MYSQL41 ? " LIMIT 1" : String.Empty);
                DataTable oTable = CS_Utility_Lib.Database.Utils.GetDataTable(q, oConn);

                if (oTable == null || oTable.Rows.Count < 1) 
                    return TimeZone.CurrentTimeZone.StandardName;

                // A NULL display name converts to an empty string rather than null.
                return Convert.ToString(oTable.Rows[0]["timezone_disp_name"]);
            }
        }
    
        /// <summary>
        /// The tblDevice id of the kiosk, 0 when it has none.
        /// </summary>
        public static int GetDeviceIDFromKioskID(int KioskID)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // The kiosk id is bound to the ? placeholder rather than concatenated into the SQL
                // text.
                object o = Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT device_id FROM tbl_kiosk WHERE kiosk_id = ?", KioskID);
                return (o == null || o == DBNull.Value) ? 0 : Convert.ToInt32(o);
            }
        }

        /// <summary>
        /// Whether more than one kiosk is tied to the device, so it must stay when one goes.
        /// </summary>
        public static bool DeviceHasPOS(int DeviceID)
        {
            // True when two or more kiosks share the device, e.g. kiosks 8 and 9 both on device 4
            // give a count of 2; a single kiosk gives false.
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return Convert.ToInt32(Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT COUNT(*) FROM tbl_kiosk WHERE device_id = ?", DeviceID)) > 1;
            }
        }

        /// <summary>
        /// The kiosks whose custom property of the given name holds the given text (anywhere in its
        /// value), by kiosk and unit name, with their project and the value.
        /// </summary>
        public static DataTable KioskCustomPropertySearch(int NameId, string Value)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // The value is wrapped as "%" + Value + "%", so "abc" matches "xabcx"; any % or _
                // inside Value keeps its LIKE wildcard meaning.
                return Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT k.kiosk_id, k.kiosk_name, k.unit_name, p.Project, ci.item_data FROM tbl_kiosk_custom_info ci "
                    + "INNER JOIN tbl_kiosk k ON k.kiosk_id = ci.kiosk_id INNER JOIN tbl_project p ON p.Project_ID = k.project_ID "
                    + "WHERE ci.item_name_id = ? AND ci.item_data LIKE ? ORDER BY k.kiosk_name, k.unit_name", NameId, "%" + Value + "%");
            }
        }
    }
}
