/*
 * Stores and queries content releases in a relational database through ODBC, using static helpers
 * plus an abstract Revision type. The helpers read release categories and list the releases linked
 * to a kiosk, project, group or site as DataTables. They also check id-to-release links, resolve
 * default or latest releases, and purge releases that no mapping table refers to. Many operations
 * come as a chain of overloads: one opens its own connection, one begins and commits a transaction
 * on a given connection, and one works inside a given transaction. Revision loads one release row
 * and its change items, saves edits unless downloads have locked it, and unlinks and possibly
 * deletes it for one owner. The table and field names it builds SQL from are held in internal
 * fields that the class itself never assigns.
 */
using System;
using System.Data.Odbc;
using System.Data;

using System.ComponentModel;
using System.Collections.Generic;

namespace serverlib.ContentUpdate
{
    /// <summary>
    /// Stateless static helpers; every method builds its SQL from its arguments and either uses the
    /// connection or transaction it is given or opens and releases its own.
    /// </summary>
    public static class UtilityFunctions
    {
        #region Properties

        /// <summary>
        /// Builds a new Guid from a fixed string on each read; Revision substitutes it wherever a
        /// category of Guid.Empty would otherwise appear.
        /// </summary>
        public static Guid DefaultReleaseCategory
        { get { return new System.Guid("5c00c318-5eb2-4edf-b103-c2963ba130ae"); } }
        #endregion

        #region Content Security

        /// <summary>
        /// Loads the project settings for PID and applies the rule of the overload below.
        /// </summary>
        public static bool OverrideProjectContentSettings(int PID)
        {
            return OverrideProjectContentSettings(new serverlib.Projects.ProjectSettings(PID));
        }
        public static bool OverrideProjectContentSettings(serverlib.Projects.ProjectSettings proj)
        {
            // GetSystemConfig must run before the restriction indexer is read, or the flags are
            // not yet filled in.
            Configuration.SysConfig sc = new Configuration.SysConfig();
            sc.GetSystemConfig();
            // True when the system-wide content-update path restriction is on, or when the project
            // has no file server host (null or empty string); either condition alone is enough.
            return sc.ASPSecurityRestrictions[Configuration.SysConfig.ASPRestrictionSettings.RestrictContentUpdatePaths] || string.IsNullOrEmpty(proj.FileServerHost);
        }

        #endregion

        #region ReleaseCategory Functions

        /// <summary>
        /// Returns only displayed categories, those with display &gt; 0.
        /// </summary>
        public static Guid[] GetReleaseCategories()
        {
            return GetReleaseCategories(false);
        }
        public static Guid[] GetReleaseCategories(bool IncludeNoDisplay)
        {
            // The connection is opened here and disposed when the using block ends, after the
            // array has been built.
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetReleaseCategories(IncludeNoDisplay, dbc);
            }
        }
        public static Guid[] GetReleaseCategories(bool IncludeNoDisplay, IDbConnection dbc)
        {
            // If the read throws, the transaction is disposed without Commit; otherwise it is
            // committed before the array is returned.
            using (IDbTransaction dbt = dbc.BeginTransaction())
            {
                Guid[] cats = GetReleaseCategories(IncludeNoDisplay, dbt);
                dbt.Commit();
                return cats;
            }
        }
        public static Guid[] GetReleaseCategories(bool IncludeNoDisplay, IDbTransaction dbt)
        {
            //if all we want is valid release categories, grab that SQL
            string SQL = "SELECT rel_cat_id FROM tbl_release_category";
            // Without this filter, hidden categories (display 0, as written by
            // InsertReleaseCategory for Hidden) come back as well.
            if (!IncludeNoDisplay) SQL += " WHERE display > 0";

            //run sql and return array of categories
            using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbt))
            {
                // Capacity is preset to the row count; each rel_cat_id value is turned into text
                // and parsed as a Guid, so the column must hold a parseable GUID.
                List<Guid> ls = new List<Guid>(dt.Rows.Count);
                foreach (DataRow dr in dt.Rows) ls.Add(new Guid(dr["rel_cat_id"].ToString()));
                return ls.ToArray();
            }
        }
        public static void InsertReleaseCategory(Guid ID, string Name, bool Hidden)
        {
            // Hidden maps to display 0 and visible to 1, the value the category reader filters on;
            // Name goes through SmartFixStr before it is embedded in the literal.
            string SQL = "INSERT INTO tbl_release_category (rel_cat_id, name, display) VALUES('" + ID.ToString()
                + "', '" + Database.UtilityFunctions.SmartFixStr(Name, false) + "', " + (Hidden ? "0" : "1") + ")";
            using (OdbcConnection dbConn = serverlib.Database.UtilityFunctions.GetDBConnection())
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, dbConn);
        }

        #endregion

        #region Get Release Data from a Direct Content Update Request

        #region Kiosk Functions

        /// <summary>
        /// Returns ID, DispName and is_base_revision for one kiosk from vw_release_kiosk, limited
        /// by category and ordered by Rel_Date ascending. The connection is created per call and
        /// closed and disposed in finally, with errors from either step swallowed.
        /// </summary>
        public static DataTable GetKioskRevListDT(int KioskID, bool includeNullRelDates, Guid[] ReleaseCategories)
        {
            OdbcConnection dbConn = null;
            DataTable dt = null;
            try
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                string SQL = "SELECT ID AS ID, Rev_No AS DispName, is_base_revision FROM vw_release_kiosk WHERE kiosk_id = " + KioskID;

                // Two GUIDs give "AND rel_cat_id IN (<list>)" with the list built by
                // ConvertGuidArrayToCS; an empty array instead selects only rows with no category;
                // a null array throws on Length.
                if (ReleaseCategories.Length > 0) SQL += " AND rel_cat_id IN (" + Database.UtilityFunctions.ConvertGuidArrayToCS(ReleaseCategories) + ")";
                else SQL += " AND rel_cat_id IS NULL";


                // When false, releases with no release date are dropped; when true they appear
                // among the rows.
                if (!includeNullRelDates) SQL += " AND Rel_Date IS NOT NULL";
                SQL += " ORDER BY Rel_Date ASC";
                dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbConn);

                return dt;
            }
            finally
            {
                // If GetDBConnection threw, dbConn is still null here; the resulting
                // NullReferenceException is swallowed so the original exception propagates.
                try { dbConn.Close(); }
                catch { }
                try { dbConn.Dispose(); }
                catch { }
                dbConn = null;
                // The return value was captured before finally ran, so clearing dt does not affect
                // the table the caller receives.
                dt = null;
            }
        }
        /// <summary>
        /// Uses the displayed categories only, read on a separate connection before the kiosk query
        /// runs.
        /// </summary>
        public static DataTable GetKioskRevListDT(int KioskID, bool includeNullRelDates)
        { return GetKioskRevListDT(KioskID, includeNullRelDates, GetReleaseCategories()); }
        /// <summary>
        /// Keeps releases with a null release date.
        /// </summary>
        public static DataTable GetKioskRevListDT(int KioskID)
        { return GetKioskRevListDT(KioskID, true); }

        #endregion

        #region Project Functions

        /// <summary>
        /// Same query shape and cleanup as the kiosk version, against vw_release_project filtered
        /// by project_id.
        /// </summary>
        public static DataTable GetProjectRevListDT(int ProjectID, bool includeNullRelDates, Guid[] ReleaseCategories)
        {
            OdbcConnection dbConn = null;
            DataTable dt = null;
            try
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                string SQL = "SELECT ID AS ID, Rev_No AS DispName, is_base_revision"
                    + " FROM vw_release_project WHERE project_id = " + ProjectID;

                if (ReleaseCategories.Length > 0)
                    SQL += " AND rel_cat_id IN (" + Database.UtilityFunctions.ConvertGuidArrayToCS(ReleaseCategories) + ")";
                else SQL += " AND rel_cat_id IS NULL";

                if (!includeNullRelDates) SQL += " AND Rel_Date IS NOT NULL";
                SQL += " ORDER BY Rel_Date ASC";
                dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbConn);

                return dt;
            }
            finally
            {
                try { dbConn.Close(); }
                catch { }
                try { dbConn.Dispose(); }
                catch { }
                dbConn = null;
                dt = null;
            }
        }
        public static DataTable GetProjectRevListDT(int ProjectID, bool includeNullRelDates)
        { return GetProjectRevListDT(ProjectID, includeNullRelDates, GetReleaseCategories()); }
        public static DataTable GetProjectRevListDT(int ProjectID)
        { return GetProjectRevListDT(ProjectID, true); }
        #endregion

        #region Group Functions

        /// <summary>
        /// Group lookups follow the connection-then-transaction chain; the connection opened here
        /// is disposed once the table is returned.
        /// </summary>
        public static DataTable GetGroupRevListDT(int GroupID, bool includeNullRelDates, Guid[] ReleaseCategories)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            { dbc.Open(); return GetGroupRevListDT(GroupID, includeNullRelDates, ReleaseCategories, dbc); }
        }
        /// <summary>
        /// Commits only after the table has been read; an exception leaves the transaction
        /// uncommitted and disposed.
        /// </summary>
        public static DataTable GetGroupRevListDT(int GroupID, bool includeNullRelDates, Guid[] ReleaseCategories, IDbConnection dbc)
        { using(IDbTransaction dbt = dbc.BeginTransaction()) { DataTable dt = GetGroupRevListDT(GroupID, includeNullRelDates, ReleaseCategories, dbt); dbt.Commit(); return dt; } }
        /// <summary>
        /// Runs inside the caller's transaction and leaves commit or rollback to the caller.
        /// </summary>
        public static DataTable GetGroupRevListDT(int GroupID, bool includeNullRelDates, Guid[] ReleaseCategories, IDbTransaction dbt)
        {
            string SQL = "SELECT ID AS ID, Rev_No AS DispName, is_base_revision"
                + " FROM vw_release_group WHERE group_id = " + GroupID;

            if (ReleaseCategories.Length > 0) SQL += " AND rel_cat_id IN (" + Database.UtilityFunctions.ConvertGuidArrayToCS(ReleaseCategories) + ")";
            else SQL += " AND rel_cat_id IS NULL";

            if (!includeNullRelDates) SQL += " AND Rel_Date IS NOT NULL";
            SQL += " ORDER BY Rel_Date ASC";
            return CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbt);
        }
        public static DataTable GetGroupRevListDT(int GroupID, bool includeNullRelDates)
        { return GetGroupRevListDT(GroupID, includeNullRelDates, GetReleaseCategories()); }
        /// <summary>
        /// The category read opens and commits its own transaction on dbc before the group query
        /// begins a second one on the same connection.
        /// </summary>
        public static DataTable GetGroupRevListDT(int GroupID, bool includeNullRelDates, IDbConnection dbc)
        { return GetGroupRevListDT(GroupID, includeNullRelDates, GetReleaseCategories(false, dbc), dbc); }
        /// <summary>
        /// Categories and group rows are read in the same transaction, so both see the same state.
        /// </summary>
        public static DataTable GetGroupRevListDT(int GroupID, bool includeNullRelDates, IDbTransaction dbt)
        { return GetGroupRevListDT(GroupID, includeNullRelDates, GetReleaseCategories(false, dbt), dbt); }
        /// <summary>
        /// Keeps releases without a release date and uses displayed categories.
        /// </summary>
        public static DataTable GetGroupRevListDT(int GroupID)
        { return GetGroupRevListDT(GroupID, true); }
        public static DataTable GetGroupRevListDT(int GroupID, IDbConnection dbc)
        { return GetGroupRevListDT(GroupID, true, dbc); }
        public static DataTable GetGroupRevListDT(int GroupID, IDbTransaction dbt)
        { return GetGroupRevListDT(GroupID, true, dbt); }
        #endregion

        #region Site Functions

        /// <summary>
        /// Same query shape and cleanup as the kiosk version, against vw_release_site filtered by
        /// site_id.
        /// </summary>
        public static DataTable GetSiteRevListDT(int SiteID, bool includeNullRelDates, Guid[] ReleaseCategories)
        {
            OdbcConnection dbConn = null;
            DataTable dt = null;
            try
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                string SQL = "SELECT ID AS ID, Rev_No AS DispName, is_base_revision"
                    + " FROM vw_release_site WHERE site_id = " + SiteID;

                if (ReleaseCategories.Length > 0) SQL += " AND rel_cat_id IN (" + Database.UtilityFunctions.ConvertGuidArrayToCS(ReleaseCategories) + ")";
                else SQL += " AND rel_cat_id IS NULL";

                if (!includeNullRelDates) SQL += " AND Rel_Date IS NOT NULL";
                SQL += " ORDER BY Rel_Date ASC";
                dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbConn);

                return dt;
            }
            finally
            {
                try { dbConn.Close(); }
                catch { }
                try { dbConn.Dispose(); }
                catch { }
                dbConn = null;
                dt = null;
            }
        }
        public static DataTable GetSiteRevListDT(int SiteID, bool includeNullRelDates)
        { return GetSiteRevListDT(SiteID, includeNullRelDates, GetReleaseCategories()); }
        public static DataTable GetSiteRevListDT(int SiteID)
        { return GetSiteRevListDT(SiteID, true); }

        #endregion

        #region Check id/release_id Relationship Functions

        //Site
        public static bool SiteIdLinkedToReleaseId(int SiteId, int ReleaseId)
        {
            //run sql count to see if match exists
            string SQL = "SELECT COUNT(ID) FROM vw_release_site WHERE ID = " + ReleaseId + " AND site_id = " + SiteId;
            // The count query returns a single value; the connection is disposed in finally
            // whether or not the query succeeds.
            OdbcConnection dbConn = Database.UtilityFunctions.GetDBConnection();
            try
            {
                object dataObject = CS_Utility_Lib.Database.Utils.GetDataObject(SQL, dbConn);
                // A missing or DBNull scalar is treated as no link; any count above zero means the
                // site maps this release.
                if (dataObject == null || dataObject == DBNull.Value)
                    return false;
                return Convert.ToInt64(dataObject) > 0;
            }
            finally
            { if (dbConn != null) dbConn.Dispose(); }
        }
        //Group
        public static bool GroupIdLinkedToReleaseId(int GroupId, int ReleaseId)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            { dbc.Open(); return GroupIdLinkedToReleaseId(GroupId, ReleaseId, dbc); }
        }
        public static bool GroupIdLinkedToReleaseId(int GroupId, int ReleaseId, IDbConnection dbc)
        { using (IDbTransaction dbt = dbc.BeginTransaction()) { bool b = GroupIdLinkedToReleaseId(GroupId, ReleaseId, dbt); dbt.Commit(); return b; } }
        /// <summary>
        /// Same count test as the site version, against vw_release_group, inside the caller's
        /// transaction.
        /// </summary>
        public static bool GroupIdLinkedToReleaseId(int GroupId, int ReleaseId, IDbTransaction dbt)
        {
            //run sql count to see if match exists
            string SQL = "SELECT COUNT(ID) FROM vw_release_group WHERE ID = " + ReleaseId + " AND group_id = " + GroupId;
            object dataObject = CS_Utility_Lib.Database.Utils.GetDataObject(SQL, dbt);
            if (dataObject == null || dataObject == DBNull.Value)
                return false;
            return Convert.ToInt64(dataObject) > 0;
        }
        //Project
        public static bool ProjectIdLinkedToReleaseId(int ProjectId, int ReleaseId)
        {
            //run sql count to see if match exists
            string SQL = "SELECT COUNT(ID) FROM vw_release_project WHERE ID = " + ReleaseId + " AND project_id = " + ProjectId;
            // Same count test as the site version, against vw_release_project.
            OdbcConnection dbConn = Database.UtilityFunctions.GetDBConnection();
            try
            {
                object dataObject = CS_Utility_Lib.Database.Utils.GetDataObject(SQL, dbConn);
                if (dataObject == null || dataObject == DBNull.Value)
                    return false;
                return Convert.ToInt64(dataObject) > 0;
            }
            finally
            { if (dbConn != null) dbConn.Dispose(); }
        }
        //Kiosk
        public static bool KioskIdLinkedToReleaseId(int KioskId, int ReleaseId)
        {
            //run sql count to see if match exists
            string SQL = "SELECT COUNT(ID) FROM vw_release_kiosk WHERE ID = " + ReleaseId + " AND kiosk_id = " + KioskId;
            // Same count test as the site version, against vw_release_kiosk.
            OdbcConnection dbConn = Database.UtilityFunctions.GetDBConnection();
            try
            {
                object dataObject = CS_Utility_Lib.Database.Utils.GetDataObject(SQL, dbConn);
                if (dataObject == null || dataObject == DBNull.Value)
                    return false;
                return Convert.ToInt64(dataObject) > 0;
            }
            finally
            { if (dbConn != null) dbConn.Dispose(); }
        }

        #endregion

        #endregion

        #region Miscellaneous Utiity Functions

        /// <summary>
        /// Builds a two-column table with one row per UpdateCommand member, in the order
        /// Enum.GetValues returns them (ascending underlying value). The cast to int[] requires the
        /// enum's underlying type to be int.
        /// </summary>
        public static DataTable GetUpdateCommandListDT()
        {
            //build datatable to store list
            DataTable commandList = new DataTable("UpdateCommand");
            commandList.Columns.Add("Name", typeof(string));
            commandList.Columns.Add("Value", typeof(int));

            //populate datatable with update commands
            int[] ucVals = (int[])Enum.GetValues(typeof(UpdateCommand));
            UpdateCommand updateCommand;
            DataRow dr;
            foreach (int uc in ucVals)
            {
                updateCommand = (UpdateCommand)uc;
                dr = commandList.NewRow();
                // Uses the member's Description attribute text when present, else its name; see
                // GetUpdateCommandDesc.
                dr["Name"] = GetUpdateCommandDesc(updateCommand);
                dr["Value"] = uc;
                commandList.Rows.Add(dr);
            }
            return commandList;
        }
        /// <summary>
        /// True when any site or any project names this release as its default_release. A null
        /// dbConn makes the method open its own connection and close it in finally; a connection
        /// passed in is left open.
        /// </summary>
        public static bool IsReleaseDefault(int id, IDbConnection dbConn)
        {
            bool internalCon = false;

            if (dbConn == null)
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                dbConn.Open();
                internalCon = true;
            }

            try
            {

                string siteCheck = "SELECT site_id FROM tbl_site WHERE default_release=" + id.ToString();
                string projectCheck = "SELECT Project_ID FROM tbl_project WHERE default_release=" + id.ToString();

                DataTable siteResult = CS_Utility_Lib.Database.Utils.GetDataTable(siteCheck, dbConn);
                DataTable projectResult = CS_Utility_Lib.Database.Utils.GetDataTable(projectCheck, dbConn);

                // Either table alone is enough; example: no site rows but one project row gives
                // true.
                if (siteResult.Rows.Count > 0 || projectResult.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            finally
            {
                if (internalCon == true)
                    dbConn.Close();
            }

        }
        /// <summary>
        /// Looks up the enum field whose name equals uc.ToString() and returns its first
        /// Description attribute, falling back to that name. A value that is not a single named
        /// member produces no matching field, so GetField returns null and the next line throws.
        /// </summary>
        public static string GetUpdateCommandDesc(UpdateCommand uc)
        {
            System.Reflection.FieldInfo fi = uc.GetType().GetField(uc.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0) return attributes[0].Description;
            else return uc.ToString();
        }

        /// <summary>
        /// Latest release of a site whose release date has already passed.
        /// </summary>
        public static int? GetLatestContentRevForSite(int site_id, ref int? release_id, IDbConnection dbConn)
        { return GetLatestContentRev(site_id, ref release_id, dbConn, true); }
        /// <summary>
        /// Latest release of a project whose release date has already passed.
        /// </summary>
        public static int? GetLatestContentRevForProject(int project_id, ref int? release_id, IDbConnection dbConn)
        { return GetLatestContentRev(project_id, ref release_id, dbConn, false); }
        /// <summary>
        /// Picks the single release of the site or project with the newest Rel_Date earlier than
        /// the current local time. Example for site 7 on MS SQL: "SELECT TOP 1 ID FROM
        /// vw_release_site WHERE site_id=7 AND Rel_Date &lt; '&lt;now&gt;' ORDER BY Rel_Date DESC
        /// ".
        /// </summary>
        private static int? GetLatestContentRev(int id, ref int? release_id, IDbConnection dbConn, bool site)
        {
            // Placeholders: {0} TOP clause, {1} view suffix, {2} id column, {3} id value, {4}
            // LIMIT clause. The "s" format gives a sortable yyyy-MM-ddTHH:mm:ss timestamp, and
            // rows with a null Rel_Date never satisfy the comparison.
            string SQL = "SELECT {0} ID FROM vw_release_{1} WHERE {2}={3} AND Rel_Date < '" + DateTime.Now.ToString("s") + "' ORDER BY Rel_Date DESC {4}";

            string idName = site ? "site_id" : "project_id";
            string tName = site ? "site" : "project";
            object ret = null;

            // Only the row-limiting syntax differs between the two branches; with no matching row
            // the scalar is null and the method returns null.
            if (Database.Settings.DataBaseType == Database.LORNETIXDatabaseType.DB_MSSQL)
            {
                //MS SQL
                //add a TOP 1 statement to the SQL and execute
                SQL = string.Format(SQL, "TOP 1", tName, idName, id, string.Empty);
                ret = CS_Utility_Lib.Database.Utils.GetDataObject(SQL, dbConn);
            }
            else
            {
                //MySQL
                //add a LIMIT 1 clause to the end of the SQL and execute
                SQL = string.Format(SQL, string.Empty, tName, idName, id, "LIMIT 1");
                ret = CS_Utility_Lib.Database.Utils.GetDataObject(SQL, dbConn);
            }

            //null check and format result
            if (ret == null) return null;
            else return Convert.ToInt32(ret);
        }

        /// <summary>
        /// The "ID" variants fall back to the latest released revision when a default is required
        /// but unset; the other two leave the result null in that case.
        /// </summary>
        public static bool GetDefaultRevIDForSite(int site_id, ref int? release_id, IDbConnection dbConn)
        { return GetDefaultRev(site_id, ref release_id, dbConn, "tbl_site", "site_id", true, false); }
        public static bool GetDefaultRevIDForProject(int project_id, ref int? release_id, IDbConnection dbConn)
        { return GetDefaultRev(project_id, ref release_id, dbConn, "tbl_project", "Project_ID", false, false); }
        public static bool GetDefaultRevForSite(int site_id, ref int? release_id, IDbConnection dbConn)
        { return GetDefaultRev(site_id, ref release_id, dbConn, "tbl_site", "site_id", true, true); }
        public static bool GetDefaultRevForProject(int project_id, ref int? release_id, IDbConnection dbConn)
        { return GetDefaultRev(project_id, ref release_id, dbConn, "tbl_project", "Project_ID", false, true); }
        /// <summary>
        /// Reports whether the site or project row requires a default release. It returns false
        /// with a null release_id when the row is not found exactly once or the flag is off.
        /// Otherwise it returns true with default_release, or with null or the latest release when
        /// that column is NULL. Example: flag 1, default_release NULL, returnNullNotId false, site
        /// 5: release_id becomes site 5's latest past release, which may itself be null.
        /// </summary>
        private static bool GetDefaultRev(int table_id, ref int? release_id, IDbConnection dbConn, string tableName, string id_name, bool site, bool returnNullNotId)
        {
            //setup sql
            string SQL = string.Format("SELECT default_release_active, default_release FROM {0} WHERE {0}.{1}={2}", tableName, id_name, table_id);

            //open db connection
            bool internalCon = false;
            // A connection opened here is closed in finally; a caller's connection stays open.
            if (dbConn == null)
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                dbConn.Open();
                internalCon = true;
            }
            try
            {
                //create our datatable and get the defaults based on enabled - do this to make sure we have data to query and only need to query once
                DataTable tempTable = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, dbConn);
                // Zero rows or duplicate rows are both treated as no default.
                if (tempTable.Rows.Count != 1)
                {
                    release_id = null;
                    return false;
                }

                //check required flag - if required, return default_release
                bool requireDefault = Convert.ToBoolean(Convert.ToInt32(tempTable.Rows[0]["default_release_active"]));
                if (requireDefault)
                {
                    object objTemp = tempTable.Rows[0]["default_release"];
                    if (objTemp == DBNull.Value)
                    {
                        // The fallback query reuses the same connection, including one opened by
                        // this method.
                        if (returnNullNotId) release_id = null;
                        else if (site) release_id = GetLatestContentRevForSite(table_id, ref release_id, dbConn);
                        else release_id = GetLatestContentRevForProject(table_id, ref release_id, dbConn);
                    }
                    else release_id = Convert.ToInt32(objTemp);
                    return true;
                }
                else
                {//else return false and set the release to null
                    release_id = null;
                    return false;
                }
            }
            finally
            {
                if (internalCon)
                    dbConn.Close();
            }
        }

        /// <summary>
        /// Deletes releases that no kiosk, project or group mapping refers to, along with their
        /// detail rows, on a connection opened and disposed here.
        /// </summary>
        public static void DeleteOrphanedReleases()
        {
            using(IDbConnection dbc = Database.UtilityFunctions.GetDBConnection()){
                dbc.Open();
                DeleteOrphanedReleases(dbc);
            }
        }
        /// <summary>
        /// Both deletes share one transaction, so they commit together or not at all.
        /// </summary>
        public static void DeleteOrphanedReleases(IDbConnection dbc) { using(IDbTransaction dbt = dbc.BeginTransaction()) { DeleteOrphanedReleases(dbt); dbt.Commit(); } }
        public static void DeleteOrphanedReleases(IDbTransaction dbt)
        {
            //create our sql strings to populate
            string siteSelect = "SELECT DISTINCT ID";
            string siteDelete = "DELETE";
            // {0} becomes the select list or the DELETE keyword, so both statements pick the same
            // set of orphaned releases. Standard SQL NOT IN matches nothing if a subquery returns
            // a NULL release_id.
            string fromClause = "{0} FROM tbl_release WHERE ID NOT IN (SELECT DISTINCT release_id FROM tbl_kiosk_release) AND ID NOT IN (SELECT DISTINCT release_id FROM tbl_project_release) AND ID NOT IN (SELECT DISTINCT release_id FROM tbl_group_release)";

            //Deletes the details - must run first to keep the correct ids intact
            string releaseDetailsSQL = string.Format("DELETE FROM tbl_release_det WHERE ID IN ({0})", string.Format(fromClause, siteSelect));
            // The detail delete finds its ids through a subquery on tbl_release; once those
            // release rows are gone, the subquery could no longer find them.
            CS_Utility_Lib.Database.Utils.ExecuteNonQuery(releaseDetailsSQL, dbt);

            //Delete the actual releases.
            releaseDetailsSQL = string.Format(fromClause, siteDelete);
            // The same string is reused, now holding the tbl_release delete.
            CS_Utility_Lib.Database.Utils.ExecuteNonQuery(releaseDetailsSQL, dbt);
        }

        #endregion
    }

    //This class represents an individual revision to site/group/project content
    //It can be used to add a new revision, modify an existing revision etc...
    public abstract class Revision
    {

        #region instance variables
        //general
        internal string MapTableName;
            /// <summary>
            /// The mapping table rows link a revision to an owner; Delete removes the row for the
            /// owner in ownerid.
            /// </summary>
            internal string MapIDFieldName;
            /// <summary>
            /// Column naming the owner in the mapping table; Delete also compares it with
            /// "group_id" to detect the case where pointers live on kiosks.
            /// </summary>
            internal string MapOwnerIDFieldName;
            /// <summary>
            /// Column in the mapping table holding the release id.
            /// </summary>
            internal string MapRevIDFieldName;
            /// <summary>
            /// Table and column holding an owner's current-revision pointer, reset to 0 by Delete.
            /// </summary>
            internal string CurRevTableName;
            internal string CurRevFieldName;
            /// <summary>
            /// Table and column holding an owner's downloaded-revision pointer, reset to 0 by
            /// Delete.
            /// </summary>
            internal string DlRevTableName;
            internal string DlRevFieldName;
            /// <summary>
            /// Loaded by Load and saved by Save; the class never creates it, so it must be assigned
            /// before either is called.
            /// </summary>
            internal RevisionChangeItemCollection changeitems;
            /// <summary>
            /// revid selects the row in vw_release and tbl_release; ownerid is the owner whose
            /// mapping Delete removes.
            /// </summary>
            internal int revid, ownerid;

            private string _Rev_No;
            /// <summary>
            /// DateTime.MinValue stands for no release date: Load maps a null column to it and Save
            /// writes it back as NULL.
            /// </summary>
            private DateTime _Rel_Date;
            private string _Features;
            private DateTime _LastUpdate;
            private int _user_id;
            private int _download_count;
            private Guid _rel_cat_id;
            /// <summary>
            /// Kept as an integer as stored in the database; IsBaseRevision treats any value above
            /// zero as true.
            /// </summary>
            private int _is_base_revision;
            #endregion

            #region Public Properties

            //lots of basic ones
            public int RevisionId { get { return revid; } }
            public string RevisionNumber { get { return _Rev_No; } set { _Rev_No = value; } }
            public DateTime ReleaseDate { get { return _Rel_Date; } set { _Rel_Date = value; } }
            public string Description { get { return _Features; } set { _Features = value; } }
            /// <summary>
            /// Set only by Load; Save refreshes it by reloading after the update.
            /// </summary>
            public DateTime LastModified { get { return _LastUpdate; } }
            public int LastModifiedById { get { return _user_id; } }
            public int DownloadCount { get { return _download_count; } }
            /// <summary>
            /// Once a revision has been downloaded at least once, Save throws instead of writing.
            /// </summary>
            public bool Locked { get { return DownloadCount > 0; } }

            //these are changed by calling the add/remove functions on the relevent objects
            public RevisionChangeItemCollection Items { get { return changeitems; } set { changeitems = value; } }

            /// <summary>
            /// Guid.Empty is never exposed or stored: both the getter and the setter substitute
            /// DefaultReleaseCategory for it.
            /// </summary>
            public Guid ReleaseCategoryID { 
                get {
                    return (_rel_cat_id == Guid.Empty ? UtilityFunctions.DefaultReleaseCategory : _rel_cat_id);
                } set {
                _rel_cat_id = value == Guid.Empty ? UtilityFunctions.DefaultReleaseCategory : value;
            } 
            }
            /// <summary>
            /// Writing true stores 1 and false stores 0.
            /// </summary>
            public bool IsBaseRevision { get { return _is_base_revision > 0; } set { _is_base_revision = (value ? 1 : 0); } }
            #endregion

            #region Data Handling Functions

            #region Load

            /// <summary>
            /// Entry point of the Load chain; opens a connection, disposed after loading.
            /// </summary>
            public virtual void Load()
            {
                using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
                {
                    dbc.Open();
                    Load(dbc);
                }
            }
            /// <summary>
            /// Loading runs in its own transaction on dbc, committed only if the row and the change
            /// items are both read.
            /// </summary>
            public virtual void Load(IDbConnection dbc) { using (IDbTransaction dbt = dbc.BeginTransaction()) { Load(dbt); dbt.Commit(); } }
            /// <summary>
            /// Requires exactly one vw_release row for revid; zero or several rows raise an
            /// exception naming the id.
            /// </summary>
            public virtual void Load(IDbTransaction dbt)
            {
                //build sql then fetch row and populate fields
                DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT * FROM vw_release WHERE ID = " + revid.ToString(), dbt);

                //check rowcount - if not 1 then we have an issue
                if (dt.Rows.Count < 1) throw new Exception("No release exists with the id specified (" + revid.ToString() + ")");
                if (dt.Rows.Count > 1) throw new Exception("More than one release exists with the id specified (" + revid.ToString() + ")");

                //setup our variables
                DataRow dr = dt.Rows[0];

                //do these first in case we have a failure later - don't want to populate one piece then throw an error
                _Rev_No = Database.UtilityFunctions.GetRowValString(dr, "Rev_No", string.Empty);
                // A null date becomes DateTime.MinValue, which Save turns back into NULL, so an
                // unset date round-trips.
                _Rel_Date = Database.UtilityFunctions.GetRowValDateTime(dr, "Rel_Date", DateTime.MinValue);
                _Features = Database.UtilityFunctions.GetRowValString(dr, "Features", string.Empty);
                _LastUpdate = Database.UtilityFunctions.GetRowValDateTime(dr, "LastUpdate", Globals.GetEpochMin());
                _user_id = Database.UtilityFunctions.GetRowValInt32(dr, "user_id", 1); //default to superuser incase user is deleted later
                _download_count = Database.UtilityFunctions.GetRowValInt32(dr, "download_count", 0);
                _is_base_revision = Database.UtilityFunctions.GetRowValInt32(dr, "is_base_revision", 0);
                // A missing category reads as the default category; the change items are then
                // loaded in the same transaction.
                _rel_cat_id = Database.UtilityFunctions.GetRowValGuid(dr, "rel_cat_id", UtilityFunctions.DefaultReleaseCategory);

                //load our change items list
                changeitems.LoadItems(dbt);
            }
            #endregion

            #region Save

            /// <summary>
            /// Throws RevisionLockedException when the last loaded download count is above zero,
            /// before any SQL runs; example: a revision loaded with download_count 3 is rejected.
            /// Otherwise it writes the fields to tbl_release with LastUpdate set to now and user_id
            /// from the token. It then saves the change items and reloads.
            /// </summary>
            public virtual void Save(serverlib.Users.Roles.UserToken ut)
            {
                //throw exception if we're locked and updating
                if (Locked) throw new RevisionLockedException();

                //update the revision details and store 'em
                using (OdbcConnection dbConn = Database.UtilityFunctions.GetDBConnection())
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery("UPDATE tbl_release SET Rev_No = '" + Database.UtilityFunctions.SmartFixStr(_Rev_No, false) + "', Rel_Date = "
                        + (_Rel_Date == DateTime.MinValue ? "NULL" : "'" + _Rel_Date.ToString("yyyy-MM-ddTHH:mm:ss") + "'") +
                        ", Features = '" + Database.UtilityFunctions.SmartFixStr(_Features, false) + "', LastUpdate = '" +
                        DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "', user_id = "
                        + ut.UserID.ToString() + ", rel_cat_id = '" + ReleaseCategoryID.ToString() +
                        "', is_base_revision = " + _is_base_revision + " WHERE ID = "
                        + revid.ToString(), dbConn);

                //save sub info
                changeitems.SaveItems(ut);

                //reload to update our dates
                Load();
            }
            #endregion

            #region Delete

            /// <summary>
            /// Unlinks this revision from ownerid inside the caller's transaction and deletes the
            /// release itself only when no kiosk, project or group mapping refers to it afterwards.
            /// Example: a revision mapped to project 4 and group 2, deleted for project 4, keeps
            /// its release rows because the group count is 1.
            /// </summary>
            public virtual void Delete(serverlib.Users.Roles.UserToken ut, IDbTransaction dbt)
            {
                //setup list of sql we use to update
                List<string> sql = new List<string>(3);
                // Clears this revision from this owner's current-revision and downloaded-revision
                // pointers first, so the owner is not left pointing at a revision it no longer maps;
                // other owners still mapped to it keep theirs. A site group's pointers are on the
                // kiosks of its site. The value 0 stands for "none" in those fields.
                string ownerWhere = " AND " + (CurRevTableName == "tbl_kiosk" && MapOwnerIDFieldName == "group_id"
                    ? "project_ID IN (SELECT Project_ID FROM tbl_project WHERE site_id IN (SELECT site_id FROM tbl_site WHERE group_id = " + ownerid + "))"
                    : MapOwnerIDFieldName + " = " + ownerid);
                // Only pointers equal to this revision id and belonging to this owner are reset.
                sql.Add("UPDATE " + CurRevTableName + " SET " + CurRevFieldName + " = 0 WHERE " + CurRevFieldName + " = " + revid.ToString() + ownerWhere);
                sql.Add("UPDATE " + DlRevTableName + " SET " + DlRevFieldName + " = 0 WHERE " + DlRevFieldName + " = " + revid.ToString() + ownerWhere);
                // Removes only this owner's mapping row; mappings of other owners to the same
                // revision stay.
                sql.Add("DELETE FROM " + MapTableName + " WHERE " + MapRevIDFieldName + " = " + revid.ToString() + " AND " + MapOwnerIDFieldName + " = " + ownerid);

                //run queries
                for (int i = 0; i < sql.Count; i++)
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sql[i], dbt);

                //now check if our revision id is in use by anything else - if so, don't delete the revision stuff
                sql.Clear();
                // All three mapping tables are checked no matter which one this revision type
                // uses, since any remaining mapping keeps the release alive.
                sql.Add("SELECT COUNT(*) AS cnt FROM tbl_kiosk_release WHERE release_id = " + revid.ToString());
                sql.Add("SELECT COUNT(*) AS cnt FROM tbl_project_release WHERE release_id = " + revid.ToString());
                sql.Add("SELECT COUNT(*) AS cnt FROM tbl_group_release WHERE release_id = " + revid.ToString());

                //run our sql
                for (int i = 0; i < sql.Count; i++)
                    if (Convert.ToInt32(CS_Utility_Lib.Database.Utils.GetDataObject(sql[i], dbt)) > 0)
                        return;

                //now we know nothing uses it - delete .. first delete the parent id to avoid foreign key contstraint if
                //constraint checking is left on for some reason
                sql.Clear();
                // Runs only when all three counts were zero.
                sql.Add("DELETE FROM tbl_release_det WHERE ID = " + revid.ToString());
                sql.Add("DELETE FROM tbl_release WHERE ID = " + revid.ToString());
                for (int i = 0; i < sql.Count; i++)
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sql[i], dbt);
            }

            /// <summary>
            /// Opens its own connection and transaction; the three steps of Delete commit together,
            /// and an exception disposes the transaction uncommitted.
            /// </summary>
            public virtual void Delete(serverlib.Users.Roles.UserToken ut)
            {
                using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
                {
                    dbc.Open();
                    using (IDbTransaction dbt = dbc.BeginTransaction())
                    {
                        Delete(ut, dbt);
                        dbt.Commit();
                    }
                }
            }
            #endregion
            #endregion
        }
}
