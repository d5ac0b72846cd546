using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;

namespace SELVITEC
{
    public partial class ContentUpdate
    {
        #region "Content Update List"

        /// <summary>
        /// The kiosk's standard content list: the releases of its site, of the groups above the groups
        /// holding the kiosk or its project, of those project groups and kiosk groups, of its project and of the kiosk
        /// itself, merged in that order so the narrower level wins for the same file, with paths and URLs
        /// completed from the kiosk's base path and the project's (else the site's) file server
        /// settings; then the kiosk's pending system commands.
        /// </summary>
        private static DataTable dt_con_list_standard(int kiosk_id, string Base_Path)
        {
            OdbcConnection dbConn = Globals.GlobalDBConn;
            ArrayList IncludedRevIds = new ArrayList();

            int ProjectID = Globals.UtilityFunctions.GetProjectIdFromKioskId(kiosk_id);
            int SiteID = Globals.UtilityFunctions.GetSiteIdFromProjectId(ProjectID);
            int GroupID = Globals.UtilityFunctions.GetGroupIdFromSiteId(SiteID);

            DataTable dtAll = GetContentDT();
            DataTable dtPart = ContentListSite(SiteID, kiosk_id, ref IncludedRevIds);
            if (dtPart == null) return dtAll;
            MergeTables(TableMergeTypes.ContentRevisions, ref dtAll, dtPart);

            ArrayList Groups = new ArrayList();
            ArrayList KioskGroups = new ArrayList();
            ArrayList ProjGroups = new ArrayList();
            GetKioskGroups(kiosk_id, ref KioskGroups);
            GetProjectGroups(ProjectID, ref ProjGroups);
            foreach (int g in KioskGroups) GetGroupGroups(g, ref Groups);
            foreach (int g in ProjGroups) GetGroupGroups(g, ref Groups);
            Groups.Remove(GroupID);
            SortGroups(ref Groups);
            foreach (ArrayList level in new ArrayList[] { Groups, ProjGroups, KioskGroups })
            {
                ArrayList ids = level;
                MergeTables(TableMergeTypes.ContentRevisions, ref dtAll, ContentListGroup(kiosk_id, ref ids, ref IncludedRevIds));
            }

            foreach (DataTable part in new DataTable[] { ContentListProject(ProjectID, kiosk_id, ref IncludedRevIds), ContentListKiosk(kiosk_id, ref IncludedRevIds) })
            {
                if (part == null) return dtAll;
                MergeTables(TableMergeTypes.ContentRevisions, ref dtAll, part);
            }

            DataTable settings = serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbConn, "SELECT tbl_project.file_server_host AS p_host, tbl_project.url_base_path AS p_url, tbl_project.file_server_host_use_ssl AS p_ssl,"
                + " tbl_site.file_server_host AS s_host, tbl_site.url_base_path AS s_url, tbl_site.file_server_host_use_ssl AS s_ssl"
                + " FROM tbl_project INNER JOIN tbl_site ON tbl_project.site_id = tbl_site.site_id WHERE tbl_project.Project_ID = ?", ProjectID);
            string file_server = null, url_base = null;
            bool use_ssl = false;
            if (settings != null && settings.Rows.Count > 0)
            {
                DataRow s = settings.Rows[0];
                bool fromProject = !String.IsNullOrEmpty(s["p_host"] as string);
                file_server = (fromProject ? s["p_host"] : s["s_host"]) as string;
                url_base = (fromProject ? s["p_url"] : s["s_url"]) as string;
                object ssl = fromProject ? s["p_ssl"] : s["s_ssl"];
                use_ssl = ssl != DBNull.Value && Convert.ToInt32(ssl is byte[] ? ((byte[])ssl)[0] : ssl) > 0;
            }
            if (String.IsNullOrEmpty(file_server)) file_server = System.Web.HttpContext.Current.Request.Url.Authority;

            TweakTable(ref dtAll, file_server, Base_Path ?? String.Empty, url_base ?? String.Empty, use_ssl);

            // system commands follow the content as they are: their URL is relative to this endpoint,
            // which serves their files
            dtAll.PrimaryKey = null;
            foreach (DataRow dr in CommandListKiosk(kiosk_id, ref dbConn).Rows)
            {
                dtAll.ImportRow(dr);
            }

            return dtAll;
        }
        #endregion

        #region "Update Session Requests"

        /// <summary>
        /// Logs one file the kiosk has downloaded (or, for an ID of the form cmd:N, one system
        /// command file) in tbl_update_history under the current update session.
        /// </summary>
        public static void upd_file_log()
        {
            var req = Globals.CurrentClientRequest as ClientRequestData_Update_File_Log;
            if (req == null || Globals.CurrentClientData == null || Globals.CurrentClientData.Rows.Count < 1)
            {
                throw new Exception("No data provided.");
            }
            DataRow dr = Globals.CurrentClientData.Rows[0];
            OdbcConnection dbConn = Globals.GlobalDBConn;

            string path = dr["Client_Path"].ToString();
            Globals.UtilityFunctions.InsertRow(dbConn, null, "tbl_update_history", new System.Collections.Generic.Dictionary<string, object> {
                { "kiosk_id", req.KioskID }, { "path", path.Length > 255 ? path.Substring(path.Length - 255) : path },
                { "filename", dr["File_Name"].ToString() }, { "timestamp", DateTime.Now }, { "session_guid", dr["Session_GUID"].ToString() } }, false);

            if (req.IsCommand)
            {
                Globals.UtilityFunctions.Scalar(dbConn, null, "UPDATE tbl_kiosk_syscmd SET SrvDownloadedAt = ? WHERE kiosk_id = ? AND syscmd_id = ? AND SrvCompletedAt IS NULL",
                    DateTime.Now, req.KioskID, req.FileID);
            }

            EndResponse.ReturnSuccess();
        }

        /// <summary>
        /// True when the kiosk's standard content list, built for the base path of its last list
        /// request, is not empty.
        /// </summary>
        public static void upd_con_update_needed()
        {
            int kiosk_id = Globals.UtilityFunctions.GetKioskIdFromClientData();
            object basePath = Globals.UtilityFunctions.Scalar(Globals.GlobalDBConn, null, "SELECT ContentUpdateBasePath FROM tbl_kiosk WHERE kiosk_id = ?", kiosk_id);
            using (DataTable dt = dt_con_list_standard(kiosk_id, (basePath == null || basePath == DBNull.Value) ? String.Empty : basePath.ToString()))
            {
                EndResponse.ReturnSuccess(dt.Rows.Count > 0);
            }
        }

        /// <summary>
        /// The kiosk finished its update: the releases last sent (the download ids cached per level
        /// by the list request) become its current ones, and the system commands whose files it
        /// logged are completed.
        /// </summary>
        public static void upd_con_update_complete()
        {
            int kiosk_id = Globals.UtilityFunctions.GetKioskIdFromClientData();
            OdbcConnection dbConn = Globals.GlobalDBConn;
            using (OdbcTransaction trans = dbConn.BeginTransaction())
            {
                Globals.UtilityFunctions.Scalar(dbConn, trans, "UPDATE tbl_kiosk SET"
                    + " cur_rel_ID = CASE WHEN download_rel_ID_Cache > 0 THEN download_rel_ID_Cache ELSE cur_rel_ID END,"
                    + " Cur_SiteRevId = CASE WHEN Dl_SiteRevId_Cache > 0 THEN Dl_SiteRevId_Cache ELSE Cur_SiteRevId END,"
                    + " Cur_KioskRevId = CASE WHEN Dl_KioskRevId_Cache > 0 THEN Dl_KioskRevId_Cache ELSE Cur_KioskRevId END,"
                    + " last_update = ? WHERE kiosk_id = ?", DateTime.Now, kiosk_id);
                Globals.UtilityFunctions.Scalar(dbConn, trans, "UPDATE tbl_kiosk_grouprev SET Cur_GroupRevId = Dl_GroupRevId_Cache WHERE kiosk_id = ? AND Dl_GroupRevId_Cache > 0", kiosk_id);
                Globals.UtilityFunctions.Scalar(dbConn, trans, "UPDATE tbl_kiosk_syscmd SET SrvCompletedAt = ? WHERE kiosk_id = ? AND SrvDownloadedAt IS NOT NULL AND SrvCompletedAt IS NULL",
                    DateTime.Now, kiosk_id);
                trans.Commit();
            }
            EndResponse.ReturnSuccess();
        }

        /// <summary>
        /// The GUID of the kiosk's current update session, set by its last list request.
        /// </summary>
        public static void upd_get_guid()
        {
            int kiosk_id = Globals.UtilityFunctions.GetKioskIdFromClientData();
            object guid = Globals.UtilityFunctions.Scalar(Globals.GlobalDBConn, null, "SELECT ContentUpdateSession FROM tbl_kiosk WHERE kiosk_id = ?", kiosk_id);
            EndResponse.ReturnSuccess((guid == null || guid == DBNull.Value) ? String.Empty : guid.ToString());
        }
        #endregion
    }
}
