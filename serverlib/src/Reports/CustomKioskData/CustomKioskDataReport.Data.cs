using System;
using System.Collections.Generic;
using System.Data;

using serverlib.Users.Roles;

namespace serverlib.Reports.CustomKioskData
{
    public static partial class CustomKioskDataReport
    {
        /// <summary>
        /// One row per kiosk: the standard columns the flags ask for, then one column per custom
        /// data name (named after it) with the kiosk's value.
        /// </summary>
        private static DataTable GetReport(UserToken ut, int[] NameIds, int[] KioskIds, bool ShowSiteName, bool ShowProjName, bool ShowKioskName, bool ShowUnitName,
            bool ShowLastHB, bool ShowSiteRevs, bool ShowProjRevs, bool ShowKioskRevs, bool ShowLastJE, bool ShowSrvComDisabled, bool ShowContUpdate, bool ShowDormeRoRev)
        {
            List<string> cols = new List<string>();
            // Kiosk ID is always selected, because the custom-value loop matches rows by it.
            cols.Add("k.kiosk_id AS \"Kiosk ID\"");
            if (ShowSiteName) cols.Add("s.site_name AS \"Site\"");
            if (ShowProjName) cols.Add("p.Project AS \"Project\"");
            if (ShowKioskName) cols.Add("k.kiosk_name AS \"Kiosk Name\"");
            if (ShowUnitName) cols.Add("k.unit_name AS \"Unit Name\"");
            if (ShowLastHB) cols.Add("k.last_hb_server_ts AS \"Last Heartbeat\"");
            // Each revision flag adds two columns in one entry. The subquery gives NULL when the
            // id has no release.
            if (ShowSiteRevs) cols.Add(RevCol("k.Cur_SiteRevId", "Current Site Rev") + ", " + RevCol("k.Dl_SiteRevId", "New Site Rev"));
            if (ShowProjRevs) cols.Add(RevCol("k.cur_rel_ID", "Current Project Rev") + ", " + RevCol("k.download_rel_ID", "New Project Rev"));
            if (ShowKioskRevs) cols.Add(RevCol("k.Cur_KioskRevId", "Current Kiosk Rev") + ", " + RevCol("k.Dl_KioskRevId", "New Kiosk Rev"));
            if (ShowLastJE) cols.Add("(SELECT MAX(j.entry_date) FROM vw_kiosk_journal j WHERE j.kiosk_id = k.kiosk_id) AS \"Last Journal Entry\"");
            if (ShowSrvComDisabled) cols.Add("k.kiosk_server_access AS \"Server Access\"");
            if (ShowContUpdate) cols.Add("k.ContentUpdateSession AS \"Content Update Session\"");
            if (ShowDormeRoRev) cols.Add("(SELECT MAX(h.client_version) FROM tbl_heartbeat h WHERE h.kiosk_id = k.kiosk_id) AS \"DormeRo Rev\"");
            // An empty KioskIds gives "IN (NULL)", which matches no row, so the result is an empty
            // table that still has its columns.
            string sql = "SELECT " + string.Join(", ", cols.ToArray()) + " FROM tbl_kiosk k INNER JOIN tbl_project p ON p.Project_ID = k.project_ID "
                + "INNER JOIN tbl_site s ON s.site_id = p.site_id WHERE k.kiosk_id IN ("
                + (KioskIds.Length > 0 ? Database.UtilityFunctions.ConvertIntArrayToCS(KioskIds) : "NULL") + ") ORDER BY k.kiosk_name, k.unit_name";
            // The aliases are double-quoted identifiers. For MySQL every double quote in the query
            // becomes a backtick, so no literal in it may contain one.
            if (Database.Settings.DataBaseType == Database.LORNETIXDatabaseType.DB_MYSQL41) sql = sql.Replace('"', '`');

            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sql, dbc);
                // This column exists only with ShowDormeRoRev. A NULL revision leaves the version
                // NULL.
                if (dt.Columns.Contains("DormeRo Rev"))
                {
                    DataColumn ver = dt.Columns.Add("DormeRo Version", typeof(string));
                    foreach (DataRow dr in dt.Rows)
                        if (dr["DormeRo Rev"] != DBNull.Value) dr[ver] = Globals.VersionToString(Convert.ToInt32(dr["DormeRo Rev"]));
                }
                foreach (int nid in NameIds ?? new int[0])
                {
                    // A name id with no name falls back to the id as text.
                    string name = Database.UtilityFunctions.GetNameFromNameId(nid) ?? nid.ToString();
                    // A name that is already a column gets its id appended, for example "Site
                    // (12)".
                    DataColumn dc = dt.Columns.Add(dt.Columns.Contains(name) ? name + " (" + nid.ToString() + ")" : name, typeof(string));
                    using (DataTable vals = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT kiosk_id, item_data FROM tbl_kiosk_custom_info WHERE item_name_id = ?", nid))
                    {
                        Dictionary<int, string> byKiosk = new Dictionary<int, string>();
                        // When a kiosk has several values for the name, the last row read wins.
                        // Kiosks with no value keep DBNull.
                        foreach (DataRow vr in vals.Rows) byKiosk[Convert.ToInt32(vr[0])] = Convert.ToString(vr[1]);
                        foreach (DataRow dr in dt.Rows)
                        {
                            string v;
                            if (byKiosk.TryGetValue(Convert.ToInt32(dr["Kiosk ID"]), out v)) dr[dc] = v;
                        }
                    }
                }
                return dt;
            }
        }

        private static string RevCol(string idExpr, string title)
        {
            return "(SELECT r.Rev_No FROM tbl_release r WHERE r.ID = " + idExpr + ") AS \"" + title + "\"";
        }
    }
}
