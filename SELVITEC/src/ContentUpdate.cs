/*
 * Builds the per-kiosk lists a client uses to update and audit its files, and answers the current
 * client request through EndResponse. For the update list, ContentListSGPK reads a kiosk's current
 * and download revision ids for one scope (site, group, project or kiosk). It collects the
 * releases between them back to the latest base revision, loads their file rows into a table
 * shaped by GetContentDT, and records the chosen revision in a cache column. MergeTables is the
 * shared merge step: a later row for the same file replaces an earlier one, so callers merge
 * scopes and revisions from lowest to highest precedence, and GetGroupsEx walks group hierarchies
 * adding ancestors before their children. The audit list follows the same pattern with audit
 * tables, full Windows paths built by dbAuditToAuditListDT and a table keyed on Filename alone.
 * Database work uses Globals.GlobalDBConn, and the two request handlers read
 * Globals.CurrentClientData, whose first row must exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Text.RegularExpressions;
using CS_Utility_Lib.Database;

namespace SELVITEC
{
    public partial class ContentUpdate
    {
        #region "Download Table Related Functions"

        /// <summary>
        /// Creates the empty schema shared by update lists: string columns for names, paths and
        /// URLs, two hash columns, a bool Force_DL, a uint FileSize and VersionDir/ID strings.
        /// Every column defaults to DBNull, so a row added without a value stays null until
        /// TweakTable or the responders fill it.
        /// </summary>
        public static DataTable GetContentDT()
        {
            var dt = new DataTable("Content");
            DataColumn dc = null;

            dc = new DataColumn("Filename", typeof(string));
            dc.DefaultValue = DBNull.Value;
            // 1073741823 is 2^30 − 1, the length given to each long text column of this table.
            dc.MaxLength = 1073741823;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("path", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 1073741823;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("client_path", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 1073741823;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("command", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 20;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("url", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 1073741823;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("url_old", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 1073741823;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("temp_loc", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 1073741823;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("check_sum", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 50;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("MD5Hash", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 50;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("Force_DL", typeof(bool));
            dc.DefaultValue = DBNull.Value;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("FileSize", typeof(uint));
            dc.DefaultValue = DBNull.Value;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("VersionDir", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("ID", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dt.Columns.Add(dc);
            dc = null;

            // Set Primary Key
            dt.PrimaryKey = new DataColumn[] { dt.Columns["Filename"], dt.Columns["client_path"] };

            // The key on Filename plus client_path makes Rows.Add throw on a second row for the
            // same file and folder; MergeTables deletes matches before inserting, and
            // CommandListKiosk clears the key.
            return dt;
        }

        // This function is only here to eliminate a lot of lines of code in ContentListSGPK()
        private static string GetGroupDLRelCacheSQL(int GID, int KID, int RID, ref OdbcConnection dbConn)
        {
            // Only builds the statement; ContentListSGPK runs it. The count decides between INSERT
            // and UPDATE because a kiosk may have no tbl_kiosk_grouprev row yet for this group.
            string SQL = null;
            object o = null;

            try
            {
                SQL = "SELECT COUNT(*) FROM tbl_kiosk_grouprev WHERE kiosk_id = " + KID + " AND group_id = " + GID;
                o = Utils.GetDataObject(SQL, dbConn);


                // A null, DBNull or zero count means no row exists; for example KID 7, GID 3 and
                // RID 42 with no row give an INSERT of (7, 3, 42).
                if (o == null || ((o == DBNull.Value) || (Convert.ToInt64(o) < 1)))
                {
                    return "INSERT INTO tbl_kiosk_grouprev (kiosk_id, group_id, Dl_GroupRevId_Cache) VALUES(" + KID + "," + GID + ", " + RID + ")";
                }
                else
                {
                    return "UPDATE tbl_kiosk_grouprev SET Dl_GroupRevId_Cache=" + RID + " WHERE kiosk_id=" + KID + " AND group_id=" + GID;
                }
            }
            finally
            {
                SQL = null;
                o = null;
            }
        }

        #endregion

        #region "Content Update Core Functions"

        // Updated for cache revision index references
        // Added support for VersionDir
        // Updated GetContent Functions for contral cache handling, support includions of group base references

        public static void con_list_standard()
        {
            // Serves the update list request: validates the client data, resolves the base path,
            // stamps the kiosk with a fresh session and that path, builds the list and answers in
            // the format the request arrived in.
            int kiosk_id;
            string Base_Path = string.Empty;
            DataRow dr = null;
            DataTable dt = null;

            try
            {
                if (Globals.CurrentClientData == null)
                {
                    throw new Exception("No data provided.");
                }

                // Rows[0] throws when the client table is empty; only a null table gets the "No
                // data provided." message.
                dr = Globals.CurrentClientData.Rows[0];
                kiosk_id = Globals.UtilityFunctions.GetKioskIdFromClientData();

                // A typed request's BasePath wins; the Base_Path column of the raw client row is
                // the fallback, and without either the path stays empty.
                var updateListRequest = Globals.CurrentClientRequest as ClientRequestData_Update_List;

                if (updateListRequest != null && updateListRequest.BasePath != null)
                {
                    Base_Path = updateListRequest.BasePath;
                }
                else if (Globals.CurrentClientData.Columns.Contains("Base_Path") && dr["Base_Path"] != null && dr["Base_Path"] != DBNull.Value)
                {
                    Base_Path = dr["Base_Path"].ToString();
                }

                // A new GUID is written on each call, so every list request starts a new
                // ContentUpdateSession on tbl_kiosk; the base path passes through DBFixString
                // before it is embedded.
                Utils.ExecuteNonQuery($"UPDATE tbl_kiosk SET ContentUpdateSession='{System.Guid.NewGuid().ToString()}', ContentUpdateBasePath='{Globals.UtilityFunctions.DBFixString(Base_Path, false)}' WHERE kiosk_id={kiosk_id}", Globals.GlobalDBConn);

                dt = dt_con_list_standard(kiosk_id, Base_Path);

                // No typed request means a DataTable reply: url_old and ID are dropped and a null
                // FileSize becomes 0 before returning.
                if (Globals.CurrentClientRequest == null)
                {
                    if (dt.Columns.CanRemove(dt.Columns["url_old"]))
                    {
                        dt.Columns.Remove("url_old");
                    }

                    if (dt.Columns.CanRemove(dt.Columns["ID"]))
                    {
                        dt.Columns.Remove("ID");
                    }

                    foreach (DataRow dtTempNullRow in dt.Rows)
                    {
                        if (dtTempNullRow["FileSize"] == null || dtTempNullRow["FileSize"] == DBNull.Value)
                        {
                            dtTempNullRow["FileSize"] = 0;
                        }
                    }

                    EndResponse.ReturnSuccess(dt);
                }
                else
                {
                    // Typed requests get XML built from the same table, with all columns kept.
                    var xmlDoc = ClientResponseData.GetUpdateListXML(dt);
                    EndResponse.ReturnSuccess(xmlDoc);
                }
            }
            finally
            {
                Base_Path = null;
                dr = null;

                // dt is still null if an exception came before it was assigned; the empty catch
                // absorbs that so the original exception keeps propagating.
                try
                {
                    dt.Dispose();
                }
                catch (Exception ex) { }

                dt = null;
            }
        }

        /// <summary>
        /// Returns the kiosk's reported LocalDateTime, falling back to the server's DateTime.Now
        /// when the row, column or value is missing or the value does not convert. CommandListKiosk
        /// uses it to compare scheduled commands against the kiosk's own clock.
        /// </summary>
        private static DateTime GetKioskLocalTimeFromDataRow(DataRow dr)
        {
            try
            {
                if (dr == null)
                {
                    return DateTime.Now;
                }

                if (!dr.Table.Columns.Contains("LocalDateTime"))
                {
                    return DateTime.Now;
                }

                if (dr["LocalDateTime"] == null || dr["LocalDateTime"] == DBNull.Value)
                {
                    return DateTime.Now;
                }

                return Convert.ToDateTime(dr["LocalDateTime"]);
            }
            catch (Exception ex)
            {
                return DateTime.Now;
            }
        }

        // Relevant changed tables for Table Diff
        // Content Changes Only!
        //  tbl_group_group, tbl_group_project, tbl_group_kiosk, tbl_group_release
        //  tbl_kiosk, tbl_site, tbl_project, tbl_project_release, tbl_release, tbl_site_release, tbl_release_det

        private static DataTable ContentListSGPK(ContentModes mode, int site_id, int group_id, int project_id, int kiosk_id, ref ArrayList IncludedRevIds)
        {
            // BEGIN NEW - Merge Optimized Release Boundary Methods
            var trimmings = new char[] { '\r', '\n', ' ', '\0', '\\' };

            // Result table; each early exit returns it empty, except the invalid release date
            // path, which returns null after writing an error response.
            DataTable dtAll = GetContentDT();
            DataTable dtCurRevs = null;

            object o = null;

            string SQL = null;
            int cur_rev_id;
            int dl_rev_id;

            // priorpDate starts at 1970-01-01 and newestpDate is set once the download revision's
            // date is read; together they bound the release window below.
            DateTime priorpDate;
            DateTime newestpDate;
            // LNow caps the window so that releases dated in the future are not sent yet.
            DateTime LNow = DateTime.Now;

            OdbcConnection dbConn = Globals.GlobalDBConn;

            cur_rev_id = 0;
            dl_rev_id = 0;
            priorpDate = new DateTime(1970, 1, 1);

            try
            {
                string dateStringFormat;

                // Each mode reads a pair of ids: cur_id, what the kiosk already has, and dl_id,
                // what it should move to. Group mode joins tbl_group to the kiosk's own
                // tbl_kiosk_grouprev row, so cur_id is NULL when that row is absent.
                switch (mode)
                {
                    case ContentModes.Site:

                        SQL = "SELECT Cur_SiteRevId AS cur_id, Dl_SiteRevId AS dl_id FROM tbl_kiosk WHERE kiosk_id=" + kiosk_id;
                        break;

                    case ContentModes.Group:

                        SQL = "SELECT tbl_kiosk_grouprev.Cur_GroupRevId AS cur_id, tbl_group.Dl_GroupRevId AS dl_id FROM tbl_group LEFT OUTER JOIN tbl_kiosk_grouprev ON tbl_group.group_id = tbl_kiosk_grouprev.group_id AND tbl_kiosk_grouprev.kiosk_id = " + kiosk_id + " WHERE (tbl_group.group_id = " + group_id + ")";
                        break;

                    case ContentModes.Project:

                        SQL = "SELECT cur_rel_ID AS cur_id, download_rel_ID AS dl_id FROM tbl_kiosk WHERE kiosk_id=" + kiosk_id;
                        break;

                    case ContentModes.Kiosk:

                        SQL = "SELECT Cur_KioskRevId AS cur_id, Dl_KioskRevId AS dl_id FROM tbl_kiosk WHERE kiosk_id=" + kiosk_id;
                        break;
                }
                // A null result from the query helper is treated as a database error and throws.
                dtCurRevs = Utils.GetDataTable(SQL, dbConn);

                if (dtCurRevs == null)
                {
                    throw new Exception("Error getting revision id values from database.");
                }

                // Site, project and kiosk modes read tbl_kiosk and must find exactly one row;
                // group mode allows zero rows and keeps both ids at 0.
                if (dtCurRevs.Rows.Count != 1 && mode != ContentModes.Group)
                {
                    throw new Exception("No revision id values returned for specified kiosk id.");
                }

                if (dtCurRevs.Rows.Count > 0)
                {
                    // NULL ids become 0, and 0 stands for "none" in the checks that follow.
                    cur_rev_id = (dtCurRevs.Rows[0]["cur_id"] == null || dtCurRevs.Rows[0]["cur_id"] == DBNull.Value) ? (0) : (Convert.ToInt32(dtCurRevs.Rows[0]["cur_id"]));
                    dl_rev_id = (dtCurRevs.Rows[0]["dl_id"] == null || dtCurRevs.Rows[0]["dl_id"] == DBNull.Value) ? (0) : (Convert.ToInt32(dtCurRevs.Rows[0]["dl_id"]));
                }

                dtCurRevs = null;

                // If both are equal that means the kiosk group has no download entry configured for the group in question so pass an empty table back.
                if (dl_rev_id == 0 || dl_rev_id == cur_rev_id)
                {
                    return dtAll;
                }

                // Select the Timestamps #2
                if (cur_rev_id != 0)
                {
                    // With cur_rev_id 0 the lower bound stays at 1970, so every release up to the
                    // download one qualifies; a rel_date that is not a DateTime also leaves it
                    // there.
                    SQL = "SELECT rel_date FROM tbl_release WHERE ID=" + cur_rev_id;
                    o = Utils.GetDataObject(SQL, dbConn);

                    if (o != null && o != DBNull.Value && o.GetType() == typeof(DateTime))
                    {
                        priorpDate = Convert.ToDateTime(o);
                    }
                }

                // The download revision must have a real DateTime rel_date, since it is the upper
                // bound of the window.
                SQL = "SELECT rel_date FROM tbl_release WHERE ID=" + dl_rev_id;
                o = Utils.GetDataObject(SQL, dbConn);

                if (o == null || o == DBNull.Value || o.GetType() != typeof(DateTime))
                {
                    // Builds an error naming the mode and the id relevant to it, sends it through
                    // EndResponse.ReturnError and returns null instead of the table.
                    string invalidRelTimeMsg = mode.ToString() + " with ID ";

                    switch (mode)
                    {
                        case ContentModes.Kiosk:
                            invalidRelTimeMsg += kiosk_id;
                            break;

                        case ContentModes.Project:
                            invalidRelTimeMsg += project_id;
                            break;

                        case ContentModes.Site:
                            invalidRelTimeMsg += site_id;
                            break;

                        case ContentModes.Group:
                            invalidRelTimeMsg += group_id;
                            break;
                    }

                    invalidRelTimeMsg += " has an invalid release date for Rev ID " + dl_rev_id + ".  Set it to something valid in the server console (tbl_release in database).";

                    EndResponse.ReturnError(invalidRelTimeMsg);

                    return null;
                }

                newestpDate = Convert.ToDateTime(o);

                dateStringFormat = null;
                // The literal date format depends on the database type, and MSSQL keeps
                // milliseconds. For any other type the format stays null, and
                // DateTime.ToString(null) uses the general format.
                switch (Globals.Settings.DatabaseType)
                {
                    case SqlDatabaseTypes.MSSQL:
                        dateStringFormat = "yyyy-MM-ddTHH:mm:ss.fff";
                        break;
                    case SqlDatabaseTypes.MySQL:
                        dateStringFormat = "yyyy-MM-ddTHH:mm:ss";
                        break;
                }

                string release_check = null;
                string release_joins = null;

                // release_joins closes the parenthesis opened by "FROM (tbl_release", and
                // release_check closes the outer one opened after WHERE, so both pieces must stay
                // paired with that text. Site mode reaches releases through the site's group in
                // tbl_group_release.
                switch (mode)
                {
                    case ContentModes.Site:
                        release_check = "(tbl_site.Site_ID=" + site_id + ")) AND ";
                        release_joins = " INNER JOIN tbl_group_release ON tbl_release.ID = tbl_group_release.release_id) INNER JOIN tbl_site ON tbl_group_release.group_id = tbl_site.group_id ";
                        break;

                    case ContentModes.Group:
                        release_check = "(tbl_group_release.group_id = " + group_id + ")) AND ";
                        release_joins = " INNER JOIN tbl_group_release ON tbl_release.ID = tbl_group_release.release_id) ";
                        break;

                    case ContentModes.Project:
                        release_check = "(tbl_project_release.Project_ID=" + project_id + ")) AND ";
                        release_joins = " INNER JOIN tbl_project_release ON tbl_release.ID = tbl_project_release.release_id) ";
                        break;

                    case ContentModes.Kiosk:
                        release_check = "(tbl_kiosk_release.kiosk_id=" + kiosk_id + ")) AND ";
                        release_joins = " INNER JOIN tbl_kiosk_release ON tbl_release.ID = tbl_kiosk_release.release_id) ";
                        break;
                }
                // Selects the scope's releases dated after the kiosk's current release and up to
                // the download release, oldest first; LastUpdate orders releases that share a
                // date.
                SQL = "SELECT tbl_release.ID AS rev_id, tbl_release.is_base_revision ";
                SQL += "FROM (tbl_release" + release_joins;
                SQL += "WHERE (((tbl_release.Rel_date) IS NOT NULL) AND ";

                if (cur_rev_id != 0)
                {
                    // The lower bound is exclusive, so the kiosk's current release is not sent
                    // again.
                    SQL += "((tbl_release.Rel_date)>'" + priorpDate.ToString(dateStringFormat) + "') AND ";
                }

                // The upper bound is inclusive, so the download release itself is in the window.
                SQL += "((tbl_release.Rel_date)<='" + newestpDate.ToString(dateStringFormat) + "') AND ";
                
                SQL += release_check;

                // This is not redundant. Might be more Trues than Falses put on the front end in joins or whatnot.
                // MySQL is supposed to be intelligent about how it executes queries 
                SQL += "((tbl_release.Rel_date) <= '" + LNow.ToString(dateStringFormat) + "') ORDER BY tbl_release.Rel_date ASC, tbl_release.LastUpdate ASC;";

                var releases = new List<int>();

                // Walking oldest to newest, a base revision clears everything gathered so far and
                // each id is inserted at the front. The list therefore ends newest first and holds
                // only the last base revision and what follows it; for example 10, 11 (base), 12
                // gives [12, 11].
                using (DataTable dtRevisions = Utils.GetDataTable(SQL, dbConn))
                {
                    foreach (DataRow dr in dtRevisions.Rows)
                    {
                        if (Convert.ToInt32(dr["is_base_revision"]) > 0)
                        {
                            releases.Clear();
                        }

                        releases.Insert(0, Convert.ToInt32(dr["rev_id"]));
                    }
                }

                // An empty window, for example when the download release is dated after LNow,
                // leaves the table empty and the cache untouched.
                if (releases.Count < 1)
                {
                    return dtAll;
                }

                // The newest release actually in the window replaces the configured download id,
                // and it is what the cache is set to below.
                dl_rev_id = releases[0];

                // Nothing new is sent when the newest release in the window is the one the kiosk
                // already has.
                if (dl_rev_id == cur_rev_id)
                {
                    return dtAll;
                }

                // Each file row carries fixed values: path 'C:\', Force_DL 'False' and temp_loc
                // copied from client_path. VersionDir is the id of the release the file came from.
                SQL = "SELECT tbl_release_det.Change_ID AS ID, tbl_release_det.Filename, 'C:\\' AS path, tbl_release_det.client_path, tbl_release_det.command, tbl_release_det.server_url AS url, tbl_release_det.full_server_url AS url_old, ";
                SQL += "tbl_release_det.client_path AS temp_loc, tbl_release_det.checksum AS check_sum, tbl_release_det.checksum AS MD5Hash, 'False' AS Force_DL, tbl_release_det.filelength AS FileSize, tbl_release.ID AS VersionDir ";
                // MySQL reads a backslash in a string literal as an escape, so the backslashes in
                // the select list are doubled there; the replace runs before the FROM text is
                // appended.
                if (Globals.Settings.DatabaseType == SqlDatabaseTypes.MySQL) {
                    SQL = SQL.Replace("\\", "\\\\");
                }

                SQL += "FROM tbl_release_det INNER JOIN tbl_release ON tbl_release_det.ID = tbl_release.ID ";
                // Fetches files from every release in the list, oldest release first, so that
                // merging leaves the newest version of each file.
                SQL += "WHERE tbl_release.ID IN (" + Globals.UtilityFunctions.ConvertIntArrayToCS(releases.ToArray()) + ") ";
                SQL += "ORDER BY tbl_release.Rel_date ASC, tbl_release.LastUpdate ASC;";

                dateStringFormat = null;
                release_joins = null;
                release_check = null;

                var dtContent = Utils.GetDataTable(SQL, dbConn);

                // pull out content
                if (dtContent == null || dtContent.Rows.Count < 1)
                {
                    return dtAll;
                }

                // log content IDs for release map used in command list

                foreach (int r in releases)
                {
                    // Records which releases fed the list, once each, in the ArrayList shared with
                    // the caller.
                    if (!(IncludedRevIds.Contains(r)))
                    {
                        IncludedRevIds.Add(r);
                    }
                }

                // Cleanup
                releases = null;

                // Trims whitespace, NULs and backslashes from both ends of client_path, then
                // collapses repeated backslashes until none remain; for example \media\\img\
                // becomes media\img.
                foreach (DataRow dr in dtContent.Rows)
                {
                    var tmp = dr["client_path"].ToString();
                    tmp = tmp.Trim(trimmings);

                    while (tmp.Contains(@"\\"))
                    {
                        tmp = tmp.Replace(@"\\", @"\");
                    }
                    
                    dr["client_path"] = tmp;
                }

                // Rows are merged in release order, so a later release's row for the same file
                // replaces the earlier one.
                MergeTables(TableMergeTypes.ContentRevisions, ref dtAll, dtContent);

                string UpdateSQL = null;

                // The chosen download release is stored in a per-mode cache column; group mode
                // writes its per-kiosk row through GetGroupDLRelCacheSQL.
                switch (mode)
                {
                    case ContentModes.Site:

                        UpdateSQL = $"UPDATE tbl_kiosk SET Dl_SiteRevId_Cache = {dl_rev_id} WHERE kiosk_id = {kiosk_id}";
                        break;

                    case ContentModes.Group:

                        UpdateSQL = GetGroupDLRelCacheSQL(group_id, kiosk_id, dl_rev_id, ref dbConn);
                        break;

                    case ContentModes.Project:

                        UpdateSQL = $"UPDATE tbl_kiosk SET download_rel_ID_Cache = {dl_rev_id} WHERE kiosk_id = {kiosk_id}";
                        break;

                    case ContentModes.Kiosk:

                        UpdateSQL = $"UPDATE tbl_kiosk SET Dl_KioskRevId_Cache = {dl_rev_id} WHERE kiosk_id = {kiosk_id}";
                        break;
                }

                // This cache write runs only after content was found; every empty exit above skips
                // it.
                Utils.ExecuteNonQuery(UpdateSQL, dbConn);

                return dtAll;
            }
            finally
            {
                o = null;
                dtCurRevs = null;
            }
        }

        /// <summary>
        /// Each of these four wrappers fixes the mode and passes 0 for the ids that mode does not
        /// use.
        /// </summary>
        private static DataTable ContentListSite(int site_id, int kiosk_id, ref ArrayList IncludedRevIds)
        {
            return ContentListSGPK(ContentModes.Site, site_id, 0, 0, kiosk_id, ref IncludedRevIds);
        }

        private static DataTable ContentListProject(int project_id, int kiosk_id, ref ArrayList IncludedRevIds)
        {
            return ContentListSGPK(ContentModes.Project, 0, 0, project_id, kiosk_id, ref IncludedRevIds);
        }

        private static DataTable ContentListKiosk(int kiosk_id, ref ArrayList IncludedRevIds)
        {
            return ContentListSGPK(ContentModes.Kiosk, 0, 0, 0, kiosk_id, ref IncludedRevIds);
        }

        private static DataTable ContentListGroup(int group_id, int kiosk_id, ref ArrayList IncludedRevIds)
        {
            return ContentListSGPK(ContentModes.Group, 0, group_id, 0, kiosk_id, ref IncludedRevIds);
        }

        /// <summary>
        /// Rewrites each row in place for the client. client_path becomes base_path plus the row's
        /// trimmed client_path, url becomes a full address built from the scheme, the file server
        /// host and the row's URL, and null hashes and VersionDir become empty strings. Example:
        /// base_path D:\app\ and client_path \media\ give D:\app\media.
        /// </summary>
        private static void TweakTable(ref DataTable working, String file_server, String base_path, String url_base, bool use_ssl)
        {
            String URI_Protocol = string.Empty;
            String urlPath = string.Empty;

            char[] trimChars = new char[] { '\r', '\n', ' ', '\0', '\\' };

            foreach (DataRow dr in working.Rows)
            {
                // Modify Windows Path
                URI_Protocol = base_path.TrimEnd(trimChars) + "\\";
                URI_Protocol += dr["client_path"].ToString().Trim(trimChars);
                dr["client_path"] = URI_Protocol;

                // URI_Protocol is reused: after holding the path it restarts as the scheme.
                if (use_ssl)
                {
                    URI_Protocol = "https://";
                }
                else
                {
                    URI_Protocol = "http://";
                }

                // Generate URL
                if (dr["url"] != DBNull.Value)
                {
                    urlPath = url_base;
                    //Append slash if needed
                    if (!url_base.EndsWith("/") && !dr["url"].ToString().StartsWith("/"))
                    {
                        urlPath += "/";
                    }

                    urlPath += dr["url"].ToString();
                }
                else
                {
                    urlPath = dr["url_old"].ToString();
                }

                // Clean Protocol from file server if needed
                URI_Protocol += file_server.Replace("http://", string.Empty).Replace("https://", string.Empty).Replace("ftp://", string.Empty).Replace("/", string.Empty);

                //Append slash if needed
                if (!urlPath.StartsWith("/") && !URI_Protocol.EndsWith("/"))
                {
                    // file_server has already lost any http, https or ftp prefix and every slash,
                    // so it contributes only its host text; this slash joins that host to a path
                    // that does not start with one.
                    URI_Protocol += "/";
                }

                //Add URL to Protocol URL
                URI_Protocol += urlPath.Replace("//", "/");

                dr["url"] = URI_Protocol;

                // Fix nulls HERE
                if (dr["check_sum"] == null || dr["check_sum"] == DBNull.Value)
                {
                    // Null hashes and VersionDir are sent as empty strings rather than nulls.
                    dr["check_sum"] = string.Empty;
                }

                if (dr["MD5Hash"] == null || dr["MD5Hash"] == DBNull.Value)
                {
                    dr["MD5Hash"] = string.Empty;
                }

                if (dr["VersionDir"] == null || dr["VersionDir"] == DBNull.Value)
                {
                    dr["VersionDir"] = string.Empty;
                }
            }
        }

        #region "System Commands"
        // WORKMODE / AUTORUN list of commands

        private static DataTable CommandListKiosk(int kiosk_id, ref OdbcConnection dbConn)
        {
            // Starts from the content schema but without its key, so several pending commands may
            // name the same file and folder.
            DataTable dtAll = GetContentDT();
            dtAll.PrimaryKey = null;

            DataTable dt = null;
            // MapPath needs a live HTTP request through HttpContext.Current; the folder sits under
            // the application root.
            string syscommand_path = System.Web.HttpContext.Current.Request.MapPath(@"~/dormero_lornetix_syscmd\");
            string SQL = string.Empty;

            SQL = "SELECT tbl_kiosk_syscmd.*, tbl_syscmd.syscmd_desc, tbl_syscmd.syscmd_file, tbl_syscmd.syscmd_command FROM tbl_kiosk_syscmd INNER JOIN tbl_syscmd ";
            SQL = SQL + "ON tbl_kiosk_syscmd.syscmd_id = tbl_syscmd.syscmd_id WHERE (tbl_kiosk_syscmd.kiosk_id = " + kiosk_id + ") AND ";
            // Lists only commands not yet completed on the server whose PerformUpdateAfter is at
            // or before the kiosk's local time.
            SQL = SQL + " (tbl_kiosk_syscmd.SrvCompletedAt IS NULL) AND (tbl_kiosk_syscmd.PerformUpdateAfter <= '";

            // The kiosk time is formatted for the database type; for any other type nothing is
            // appended and the comparison is against an empty string literal.
            switch (Globals.Settings.DatabaseType)
            {
                case SqlDatabaseTypes.MSSQL:
                    SQL += GetKioskLocalTimeFromDataRow(Globals.CurrentClientData.Rows[0]).ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    break;
                case SqlDatabaseTypes.MySQL:
                    SQL += GetKioskLocalTimeFromDataRow(Globals.CurrentClientData.Rows[0]).ToString("yyyy-MM-ddTHH:mm:ss");
                    break;
            }

            SQL = SQL + "');";

            dt = Utils.GetDataTable(SQL, dbConn);

            // A failed query gives an empty list rather than an error.
            if (dt == null)
            {
                return dtAll;
            }

            foreach (DataRow dr in dt.Rows)
            {
                string SyscmdFileName = string.Format(@"{0}\{1}", syscommand_path, dr["syscmd_file"]);

                // A missing command file aborts the whole list with an exception naming the file
                // and the command description.
                if (!System.IO.File.Exists(SyscmdFileName))
                {
                    string errorReport = string.Format("Could not find file \"{0}\" for custom command \"{1}\"", SyscmdFileName, dr["syscmd_desc"]);
                    throw new Exception(errorReport);
                }

                var fi = new System.IO.FileInfo(SyscmdFileName);
                // Each command becomes a content row: url and path use forward slashes, temp_loc
                // and client_path use backslashes, Force_DL is True and FileSize comes from the
                // file on disk.
                DataRow newRow = dtAll.NewRow();

                newRow["url"] = "dormero_lornetix_syscmd\\".Replace(@"\", @"/");
                newRow["path"] = "dormero_lornetix_syscmd\\".Replace(@"\", @"/");
                newRow["Filename"] = dr["syscmd_file"];
                newRow["command"] = dr["syscmd_command"];
                newRow["temp_loc"] = @"dormero_lornetix_syscmd\";
                newRow["client_path"] = @"dormero_lornetix_syscmd\";
                newRow["Force_DL"] = "True";
                newRow["check_sum"] = string.Empty;
                newRow["FileSize"] = (uint)fi.Length;
                // VersionDir combines the command id and the file length, so id 4 with a 1024-byte
                // file gives cmd_4_1024 and a change of size yields a new value. ID gets the
                // prefix cmd:, which sets it apart from release change ids.
                newRow["VersionDir"] = "cmd_" + dr["syscmd_id"] + "_" + fi.Length;
                newRow["ID"] = "cmd:" + dr["syscmd_id"];

                dtAll.Rows.Add(newRow);
                newRow = null;
            }

            return dtAll;
        }
        #endregion

        // assumption is that groups are ordered, group_id is not reliable due to hierarchical cross-table stuff
        private static DataTable ContentListGroup(int kiosk_id, ref ArrayList GroupIds, ref ArrayList IncludedRevIds)
        {
            // Runs the single-group list for each id in GroupIds order and merges the non-empty
            // results, so a later group's row for the same file replaces an earlier group's. Each
            // call also updates that group's cache row and adds to IncludedRevIds.
            DataTable dtAll = GetContentDT();
            DataTable dtGroup = null;

            foreach (int GID in GroupIds)
            {
                dtGroup = ContentListGroup(GID, kiosk_id, ref IncludedRevIds);

                if (dtGroup.Rows.Count > 0)
                {
                    MergeTables(TableMergeTypes.ContentRevisions, ref dtAll, dtGroup);
                }

                dtGroup.Dispose();
                dtGroup = null;
            }
            
            return dtAll;
        }

        #region "Merge Tables"

        // Update for Audit
        private static void MergeTables(TableMergeTypes mode, ref DataTable into, DataTable from)
        {
            // Copies every row of from into into, first deleting the rows of into that match it,
            // so into keeps one row per file and the copied row moves to the end.
            var trimChars = new char[] { '\r', '\n', ' ', '\0', '\\' };

            foreach (DataRow dr in from.Rows)
            {
                string dc_select = null,
                       tmp = null;

                DataRow[] deletable = null;

                // FileAudit matches on Filename alone, since audit Filenames are already full
                // paths. ContentRevisions matches Filename plus any of five client_path spellings:
                // as stored, trimmed, and trimmed with a leading, a trailing or both backslashes,
                // so media, \media and media\ count as one folder.
                switch (mode)
                {
                    case TableMergeTypes.FileAudit:
                        
                        tmp = CS_Utility_Lib.Utils.MSDBFixStr(dr["Filename"].ToString());
                        dc_select = "Filename = '" + tmp + "'";
                        break;

                    case TableMergeTypes.ContentRevisions:
                        
                        tmp = CS_Utility_Lib.Utils.MSDBFixStr(dr["Filename"].ToString());
                        dc_select = "Filename='" + tmp + "' AND (";

                        tmp = dr["client_path"].ToString();
                        tmp = CS_Utility_Lib.Utils.MSDBFixStr(tmp);
                        dc_select = dc_select + "client_path='" + tmp + "'";

                        tmp = dr["client_path"].ToString().Trim(trimChars);
                        tmp = CS_Utility_Lib.Utils.MSDBFixStr(tmp);
                        dc_select = dc_select + " OR client_path='" + tmp + "'";
                        dc_select = dc_select + @" OR client_path='\" + tmp + "'";
                        dc_select = dc_select + @" OR client_path='" + tmp + @"\'";
                        dc_select = dc_select + @" OR client_path='\" + tmp + @"\'";
                        dc_select = dc_select + ")";

                        break;
                }

                // DataTable.Select evaluates the filter; the values pass through MSDBFixStr before
                // they are quoted into it.
                deletable = into.Select(dc_select);

                foreach (DataRow delRow in deletable)
                {
                    into.Rows.Remove(delRow);
                }

                // Update Force_DL
                if (mode == TableMergeTypes.ContentRevisions && deletable != null && deletable.Length > 0)
                {
                    // Applies only when a content row replaced an existing one. Force_DL is set on
                    // the source row: False when FileSize holds a numeric value, True when it is
                    // null or not numeric.
                    if (from.Columns.Contains("Force_DL"))
                    {
                        if (from.Columns.Contains("FileSize") && dr["FileSize"] != DBNull.Value && CS_Utility_Lib.Utils.IsNumeric(dr["FileSize"].ToString()) && (uint.Parse(dr["FileSize"].ToString()) >= 0))
                        {
                            dr["Force_DL"] = "False";
                        }
                        else
                        {
                            dr["Force_DL"] = "True";
                        }
                    }
                }

                deletable = null;
                dc_select = null;

                // Insert into datatable
 
                DataRow insRow = into.NewRow();

                foreach (DataColumn dc in into.Columns)
                {
                    // Copies by the target's column names, so from must have every column of into.
                    // Non-null values are converted to the target type with Convert.ChangeType,
                    // for example the string False to a bool and a numeric filelength to uint;
                    // null and DBNull are copied unchanged.
                    insRow[dc.ColumnName] = (dr[dc.ColumnName] == null || dr[dc.ColumnName] == DBNull.Value) ? dr[dc.ColumnName] : Convert.ChangeType(dr[dc.ColumnName], dc.DataType);
                }

                // Adding enforces into's primary key, and the deletion above is what lets a repeat
                // of the same file through.
                into.Rows.Add(insRow);
                insRow = null;
            }
        }
        #endregion
    #endregion

        #region "Group/Cache Related Functions"

        /// <summary>
        /// Scopes that content and audit entries can be assigned to; the same values select the SQL
        /// in the list, group and audit methods.
        /// </summary>
        internal enum ContentModes
        {
            Site,
            Group,
            Project,
            Kiosk
        }

        /// <summary>
        /// Compiles a list of all Group IDs in a given Group by way of recursion to the root mode node
        /// </summary>
        internal static void GetGroups(ContentModes mode, Int32 ID, ref ArrayList Groups)
        {
            // Group ancestry only: project and kiosk lookups add just their directly assigned
            // groups, without ancestors.
            GetGroupsEx(mode, ID, ref Groups, false);
        }

        /// <summary>
        /// Compiles a list of all Group IDs in a given Group by way of recursion to the root mode node
        /// </summary>
        /// <param name="RecurseAllContentModes">Whether to recurse all content modes (Kiosk, Project, Site) + in addition to Groups. If false, only recurses Group Content Mode.</param>
        internal static void GetGroupsEx(ContentModes mode, Int32 ID, ref ArrayList Groups, bool RecurseAllContentModes)
        {
            // Appends group ids to Groups without duplicates. In group mode it reads the parents
            // of ID and recurses on each parent before adding it, so ancestors come before
            // descendants and ID itself is not added; for example group 5 under 3 under 1 gives
            // [1, 3].
            OdbcConnection dbConn = Globals.GlobalDBConn;
            DataTable dt = null;

            string SQL = null;
            string group_field = null;

            try
            {
                // Project and kiosk modes read their assigned groups ordered by group_name; Site
                // mode adds nothing.
                switch (mode)
                {
                    case ContentModes.Group:
                        group_field = "group_parent_id";
                        SQL = "SELECT group_parent_id FROM tbl_group_group WHERE (group_child_id = " + ID + ");";
                        break;

                    case ContentModes.Project:
                        group_field = "group_id";
                        SQL = "SELECT tbl_group.group_id FROM tbl_group_project INNER JOIN tbl_group ON tbl_group_project.group_id = tbl_group.group_id WHERE (project_id = " + ID + ") ORDER BY group_name;";
                        break;

                    case ContentModes.Kiosk:
                        group_field = "group_id";
                        SQL = "SELECT tbl_group.group_id FROM tbl_group_kiosk INNER JOIN tbl_group ON tbl_group_kiosk.group_id = tbl_group.group_id WHERE (kiosk_id = " + ID + ") ORDER BY group_name;";
                        break;

                    default:
                        return;
                }

                dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbConn);

                if (dt == null)
                {
                    return;
                }

                foreach (DataRow dr in dt.Rows)
                {
                    if (dr[group_field] != null && dr[group_field] != DBNull.Value)
                    {
                        int nextID = Convert.ToInt32(dr[group_field]);

                        // With RecurseAllContentModes, a project's or kiosk's groups are also
                        // expanded, each ancestor chain added before the group itself.
                        if (mode.Equals(ContentModes.Group) || RecurseAllContentModes)
                        {
                            GetGroupsEx(ContentModes.Group, nextID, ref Groups, RecurseAllContentModes);

                            if (!Groups.Contains(nextID))
                            {
                                Groups.Add(nextID);
                            }
                        }
                        else
                        {
                            // Without that flag only the assigned group itself is added.
                            if (!Groups.Contains(nextID))
                            {
                                Groups.Add(nextID);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Disposal errors, including a null dt after an early exception, are ignored.
                try
                {
                    dt.Dispose();
                }
                catch (Exception ex) { }

                dt = null;

                dbConn = null;
                SQL = null;
                group_field = null;
            }
        }

        /// <summary>
        /// These three helpers call GetGroups with a fixed mode; GetGroupGroups adds only the
        /// ancestors of the group, not the group itself.
        /// </summary>
        private static void GetKioskGroups(int kiosk_id, ref ArrayList KioskGroups)
        {
            GetGroups(ContentModes.Kiosk, kiosk_id, ref KioskGroups);
        }

        private static void GetProjectGroups(int project_id, ref ArrayList ProjectGroups)
        {
            GetGroups(ContentModes.Project, project_id, ref ProjectGroups);
        }
        
        private static void GetGroupGroups(int group_id, ref ArrayList GroupGroups)
        {
            GetGroups(ContentModes.Group, group_id, ref GroupGroups);
        }

        #endregion

        #region "Grouping Function"

        /// <summary>
        /// Reorders Groups by group_name as stored in tbl_group; an empty list is left alone.
        /// </summary>
        private static void SortGroups(ref ArrayList Groups)
        {
            OdbcConnection dbConn = Globals.GlobalDBConn;
            DataTable dt = null;

            try
            {
                if (Groups.Count < 1)
                {
                    return;
                }

                // The cast requires every element to be a boxed int.
                dt = Utils.GetDataTable("SELECT group_id FROM tbl_group WHERE (group_id IN (" + Globals.UtilityFunctions.ConvertIntArrayToCS((int[])Groups.ToArray(typeof(int))) + ")) ORDER BY group_name;", dbConn);

                // If the query fails or returns a different count, for example when an id is
                // missing from tbl_group, the list keeps its order.
                if (dt == null || dt.Rows.Count != Groups.Count)
                {
                    return;
                }

                // Clearing happens only after the counts agree, so the rebuilt list holds the same
                // ids in name order.
                Groups.Clear();

                foreach (DataRow dr in dt.Rows)
                {
                    Groups.Add(Convert.ToInt32(dr["group_id"]));
                }
            }
            finally
            {
                dbConn = null;

                try
                {
                    dt.Dispose();
                }
                catch (Exception ex) { }

                dt = null;
            }
        }

        #endregion

        #region "Content Audit Functions"

        /// <summary>
        /// Serves the file audit request the same way the update list is served. It resolves the
        /// base, Windows and install paths from the typed request or the client row, builds the
        /// audit list and replies as a DataTable or as XML.
        /// </summary>
        public static void upd_file_audit()
        {
            int kiosk_id;
            string Base_Path = string.Empty;
            string Windows_Path = string.Empty;
            string Install_Path = string.Empty;
            DataRow dr = null;
            DataTable dt = null;

            try
            {
                if (Globals.CurrentClientData == null)
                {
                    throw new System.Exception("No data provided.");
                }

                dr = Globals.CurrentClientData.Rows[0];
                kiosk_id = Globals.UtilityFunctions.GetKioskIdFromClientData();

                var auditListRequest = Globals.CurrentClientRequest as ClientRequestData_Audit_List;

                if (auditListRequest != null && auditListRequest.BasePath != null)
                {
                    Base_Path = auditListRequest.BasePath;
                }
                else if (Globals.CurrentClientData.Columns.Contains("Base_Path") && dr["Base_Path"] != null && dr["Base_Path"] != DBNull.Value)
                {
                    Base_Path = dr["Base_Path"].ToString();
                }

                if (auditListRequest != null && auditListRequest.WindowsPath != null)
                {
                    Windows_Path = auditListRequest.WindowsPath;
                }
                else if (Globals.CurrentClientData.Columns.Contains("Windows_path") && dr["Windows_path"] != null && dr["Windows_path"] != DBNull.Value)
                {
                    Windows_Path = dr["Windows_path"].ToString();
                }

                if (auditListRequest != null && auditListRequest.InstallPath != null)
                {
                    Install_Path = auditListRequest.InstallPath;
                }
                else if (Globals.CurrentClientData.Columns.Contains("Install_path") && dr["Install_path"] != null && dr["Install_path"] != DBNull.Value)
                {
                    Install_Path = dr["Install_path"].ToString();
                }

                // Install_Path is passed as the DormeRoPath argument and Windows_Path as WinDir.
                dt = dt_FileAuditList(kiosk_id, Base_Path, Windows_Path, Install_Path);

                // An empty audit list is reported as an error, not as an empty reply.
                if (dt.Rows.Count < 1)
                {
                    throw new System.Exception("File audit is not configured on the server.");
                }

                if (Globals.CurrentClientRequest == null)
                {
                    EndResponse.ReturnSuccess(dt);
                }
                else
                {
                    var AuditListXML = ClientResponseData.GetAuditListXML(dt);

                    EndResponse.ReturnSuccess(AuditListXML);
                }
            }
            finally
            {
                Base_Path = null;
                Windows_Path = null;
                Install_Path = null;

                dr = null;

                try
                {
                    dt.Dispose();
                }
                catch (Exception ex) { }

                dt = null;
            }
        }

        #region "Audit List Internals + Tools"

        /// <summary>
        /// Audit rows hold a full file path, a size as long and a 32-character MD5 hex hash. The
        /// key on Filename keeps each path to a single row.
        /// </summary>
        private static DataTable GetFileAuditDT()
        {
            var dt = new DataTable("Audit");
            DataColumn dc = null;

            dc = new DataColumn("Filename", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 1073741823;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("FileSize", typeof(long));
            dc.DefaultValue = DBNull.Value;
            dt.Columns.Add(dc);
            dc = null;

            dc = new DataColumn("MD5Hash", typeof(string));
            dc.DefaultValue = DBNull.Value;
            dc.MaxLength = 32;
            dt.Columns.Add(dc);
            dc = null;

            // Set Primary Key
            dt.PrimaryKey = (new DataColumn[] { dt.Columns["Filename"] });

            return dt;
        }

        /// <summary>
        /// Audit merging is MergeTables matching on Filename alone.
        /// </summary>
        private static void AuditMergeTables(ref DataTable into, DataTable from)
        {
            MergeTables(TableMergeTypes.FileAudit, ref into, from);
        }

        // Support for System Path Constants
        private static bool isFullDrivePath(string PathToTest)
        {
            // Delegates to the FullDriveRegex in Globals.Constants; dbAuditToAuditListDT uses it
            // to skip constant expansion and base path prefixing for paths it matches.
            return Globals.Constants.FullDriveRegex.IsMatch(PathToTest);
        }

        /// <summary>
        /// Only a path that starts with a constant is expanded. :windir: is tested first, so a
        /// :dormero: path is expanded as well.
        /// </summary>
        private static string PathReplaceConstants(string PathToModify, string WindowsPath, string DormeRoPath)
        {
            // Once the path starts with a constant, every occurrence of that constant is replaced,
            // not just the prefix. Example: :windir:\system32 with WindowsPath C:\Windows gives
            // C:\Windows\system32.
            string PathBuffer = PathToModify;

            if (PathBuffer.StartsWith(":windir:"))
            {
                PathBuffer = PathBuffer.Replace(":windir:", WindowsPath);
            }

            if (PathBuffer.StartsWith(":dormero:"))
            {
                PathBuffer = PathBuffer.Replace(":dormero:", DormeRoPath);
            }

            return PathBuffer;
        }

        #endregion

        #region "Audit List Subroutines"

        /// <summary>
        /// Loads one scope's audit rows, converts them to full paths and merges them into tblIn.
        /// Site mode reads tblAudit_Group, so callers pass the site's group id as ID.
        /// </summary>
        private static void GenerateAuditSubList(ContentModes mode, int ID, ref DataTable tblIn, string BasePath, string WinDir, string DormeRoPath)
        {
            string SQL = null;

            DataTable dt = null;

            OdbcConnection dbConn = Globals.GlobalDBConn;

            try
            {
                switch (mode)
                {
                    case ContentModes.Site:

                        SQL = "SELECT * FROM tblAudit_Group WHERE (group_id = " + ID + ");";
                        break;

                    case ContentModes.Project:

                        SQL = "SELECT * FROM tblAudit_Project WHERE (project_id = " + ID + ");";
                        break;

                    case ContentModes.Kiosk:

                        SQL = "SELECT * FROM tblAudit_Kiosk WHERE (kiosk_id = " + ID + ");";
                        break;
                }

                dt = Utils.GetDataTable(SQL, dbConn);

                // No rows or a failed query leaves tblIn unchanged.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return;
                }

                AuditMergeTables(ref tblIn, dbAuditToAuditListDT(dt, BasePath, WinDir, DormeRoPath));
            }
            finally
            {
                try
                {
                    dt.Dispose();
                }
                catch (Exception ex) { }

                dt = null;
                SQL = null;
                dbConn = null;
            }
        }

        /// <summary>
        /// Merges each group's tblAudit_Group rows into tblIn in list order, so a later group's
        /// entry for the same full path replaces an earlier one.
        /// </summary>
        private static void GroupAuditLoop(ref DataTable tblIn, ArrayList Groups, string BasePath, string WinDir, string DormeRoPath)
        {
            DataTable dt;
            OdbcConnection conn;

            var loopSQL = new string[]{"SELECT * FROM tblAudit_Group WHERE (group_id = ",
            "",
            ");"};

            foreach (int i in Groups)
            {
                // Only the middle part changes; the three parts joined for group 9 end in
                // (group_id = 9);.
                loopSQL[1] = i.ToString();

                dt = null;
                conn = Globals.GlobalDBConn;

                try
                {
                    dt = CS_Utility_Lib.Database.Utils.GetDataTable(loopSQL[0] + loopSQL[1] + loopSQL[2], (IDbConnection)conn);

                    // continue still runs the finally block, so the dispose attempt also happens
                    // for skipped groups.
                    if (dt == null || dt.Rows.Count < 1)
                    {
                        continue;
                    }

                    AuditMergeTables(ref tblIn, dbAuditToAuditListDT(dt, BasePath, WinDir, DormeRoPath));
                }
                finally
                {
                    try
                    {
                        dt.Dispose();
                    }
                    catch (Exception ex) { }

                    dt = null;
                    conn = null;
                }
            }
        }

        #endregion

        #region "Content Audit List"

        /// <summary>
        /// Layers audit rows from the broadest scope to the narrowest; each merge replaces an
        /// existing entry for the same full path, so the narrower scope wins. The order is the
        /// site's group, ancestor groups by name, project groups, kiosk groups, the project, then
        /// the kiosk.
        /// </summary>
        private static DataTable dt_FileAuditList(int kiosk_id, string BasePath, string WinDir, string DormeRoPath)
        {
            DataTable tblIn = GetFileAuditDT();

            int SiteID = 0,
                GroupID = 0,
                ProjectID = 0;

            OdbcConnection dbConn = Globals.GlobalDBConn;

            // The chain from kiosk to project to site to group yields the site's group id used for
            // the first layer.
            ProjectID = Globals.UtilityFunctions.GetProjectIdFromKioskId(kiosk_id);
            SiteID = Globals.UtilityFunctions.GetSiteIdFromProjectId(ProjectID);
            GroupID = Globals.UtilityFunctions.GetGroupIdFromSiteId(SiteID);

            GenerateAuditSubList(ContentModes.Site, GroupID, ref tblIn, BasePath, WinDir, DormeRoPath);

            // Get Group IDs
            ArrayList Groups = new ArrayList();
            ArrayList ProjGroups = new ArrayList();
            ArrayList KioskGroups = new ArrayList();

            // Kiosk and project groups arrive ordered by name; Groups then collects the ancestors
            // of each, which GetGroupGroups adds without the groups themselves.
            GetKioskGroups(kiosk_id, ref KioskGroups);
            GetProjectGroups(ProjectID, ref ProjGroups);

            for (int i = 0; i < KioskGroups.Count; i++)
            {
                GetGroupGroups((int)KioskGroups[i], ref Groups);
            }

            for (int i = 0; i < ProjGroups.Count; i++)
            {
                GetGroupGroups(((Int32)ProjGroups[i]), ref Groups);
            }

            // The site's group is removed because it was applied first; SortGroups then puts the
            // ancestors in name order, replacing the ancestors-first order from GetGroupsEx.
            Groups.Remove(GroupID);
            SortGroups(ref Groups);

            GroupAuditLoop(ref tblIn, Groups, BasePath, WinDir, DormeRoPath);
            GroupAuditLoop(ref tblIn, ProjGroups, BasePath, WinDir, DormeRoPath);
            GroupAuditLoop(ref tblIn, KioskGroups, BasePath, WinDir, DormeRoPath);

            // The project and kiosk audit tables go last so their entries override every group
            // entry.
            GenerateAuditSubList(ContentModes.Project, ProjectID, ref tblIn, BasePath, WinDir, DormeRoPath);
            GenerateAuditSubList(ContentModes.Kiosk, kiosk_id, ref tblIn, BasePath, WinDir, DormeRoPath);


            return tblIn;
        }

        /// <summary>
        /// Converts the Database File Audit Format + Structure to the Application Format + Structure (Expects all fields other SQL NULLs!)
        /// </summary>
        private static DataTable dbAuditToAuditListDT(DataTable dbTable, string BasePath, string WinDir, string DormeRoDir)
        {
            // Makes each client_path absolute: constants are expanded unless the path already
            // matches a full drive path, and a path still not absolute gets BasePath in front with
            // one backslash between. Example: BasePath D:\app, client_path cfg and Filename a.ini
            // give D:\app\cfg\a.ini.
            var retTbl = GetFileAuditDT();

            foreach (DataRow dr in dbTable.Rows)
            {
                var newRow = retTbl.NewRow();
                string tmpPathBuffer = dr["client_path"].ToString();

                if (!isFullDrivePath(tmpPathBuffer))
                {
                    tmpPathBuffer = PathReplaceConstants(tmpPathBuffer, WinDir, DormeRoDir);
                }

                if (!isFullDrivePath(tmpPathBuffer))
                {
                    if (!tmpPathBuffer.StartsWith("\\") && !BasePath.EndsWith("\\"))
                    {
                        tmpPathBuffer = "\\" + tmpPathBuffer;
                    }

                    tmpPathBuffer = BasePath + tmpPathBuffer;
                }

                // A separator is added unless the path already ends with one or the Filename
                // starts with one.
                if (!tmpPathBuffer.EndsWith("\\") && !dr["Filename"].ToString().StartsWith("\\"))
                {
                    tmpPathBuffer += "\\";
                }

                tmpPathBuffer += dr["Filename"].ToString();
                // Doubled backslashes left by the joins are collapsed in a single pass.
                tmpPathBuffer = tmpPathBuffer.Replace(@"\\", @"\");
                newRow["Filename"] = tmpPathBuffer;
                
                // A NULL filelength becomes -1 and a NULL checksum becomes an empty string.
                newRow["FileSize"] = dr["filelength"] == DBNull.Value ? -1L : Convert.ToInt64(dr["filelength"]);
                newRow["MD5Hash"] = dr["checksum"] == DBNull.Value ? string.Empty : dr["checksum"].ToString();

                retTbl.Rows.Add(newRow);

                newRow = null;
                tmpPathBuffer = null;
            }

            return retTbl;
        }

        #endregion

        #endregion

        #region "Merge Tables Settings"
        /// <summary>
        /// Selects the match rule in MergeTables: Filename alone for audit lists, Filename plus the
        /// client_path variants for content lists.
        /// </summary>
        private enum TableMergeTypes
        {
            FileAudit,
            ContentRevisions
        }
        #endregion
    }
}
