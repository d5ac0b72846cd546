using System;
using System.Data;

using serverlib.Users.Roles;

namespace serverlib.Reports.Overview
{
    public static partial class OverviewReport
    {
        /// <summary>
        /// Content revision overview of the kiosks under the container: per kiosk its project, the
        /// revision of the report's level it runs (current) and the one it is to download (new).
        /// With header rows, a row holding only project_name opens each project's kiosks.
        /// </summary>
        public static DataTable GetOverviewReportDT(UserToken ut, ReportLimitType Level, int ContainerId, bool ShowInactive, bool InsertHeaderRows)
        {
            int[] kids;
            string cur, dl, from = string.Empty;
            switch (Level)
            {
                case ReportLimitType.ByGroupID:
                    if (!ut.DoesTokenAllow(RolePerms.ViewGroupOverviewReport, ContainerId, RoleAccessType.Group)) throw new TokenPermissionException(RolePerms.ViewGroupOverviewReport);
                    kids = Groups.UtilityFunctions.GetKioskIdsForGroupId(ContainerId, ShowInactive);
                    cur = "kg.Cur_GroupRevId";
                    // Group scope needs the group id twice, once in this subquery and once in the
                    // join below. That is why ContainerId is passed twice at the query call.
                    dl = "(SELECT g.Dl_GroupRevId FROM tbl_group g WHERE g.group_id = ?)";
                    // The LEFT JOIN keeps kiosks with no row for this group. For those kiosks
                    // current_rev comes back NULL.
                    from = " LEFT JOIN tbl_kiosk_grouprev kg ON kg.kiosk_id = k.kiosk_id AND kg.group_id = ?";
                    break;
                case ReportLimitType.BySiteID:
                    if (!ut.DoesTokenAllow(RolePerms.ViewSiteOverviewReport, ContainerId, RoleAccessType.Site)) throw new TokenPermissionException(RolePerms.ViewSiteOverviewReport);
                    kids = Sites.UtilityFunctions.GetKioskIdsForSiteId(ContainerId, ShowInactive);
                    cur = "k.Cur_SiteRevId"; dl = "k.Dl_SiteRevId";
                    break;
                case ReportLimitType.ByProjectID:
                    if (!ut.DoesTokenAllow(RolePerms.ViewProjectOverviewReport, ContainerId, RoleAccessType.Project)) throw new TokenPermissionException(RolePerms.ViewProjectOverviewReport);
                    kids = Projects.UtilityFunctions.GetKioskIdsForProjId(ContainerId, ShowInactive);
                    cur = "k.cur_rel_ID"; dl = "k.download_rel_ID";
                    break;
                // Any other level treats ContainerId as a kiosk id and checks the project
                // permission of that kiosk's project.
                default:
                    if (!ut.DoesTokenAllow(RolePerms.ViewProjectOverviewReport, Projects.UtilityFunctions.GetProjectIdFromKioskId(ContainerId), RoleAccessType.Project)) throw new TokenPermissionException(RolePerms.ViewProjectOverviewReport);
                    kids = new int[] { ContainerId };
                    cur = "k.Cur_KioskRevId"; dl = "k.Dl_KioskRevId";
                    break;
            }
            string sql = "SELECT k.kiosk_id, k.kiosk_name, k.unit_name, p.Project AS project_name, k.active, k.last_update, "
                + "(SELECT r.Rev_No FROM tbl_release r WHERE r.ID = " + cur + ") AS current_rev, "
                + "(SELECT r.Rev_No FROM tbl_release r WHERE r.ID = " + dl + ") AS new_rev "
                + "FROM tbl_kiosk k INNER JOIN tbl_project p ON p.Project_ID = k.project_ID" + from
                + " WHERE k.kiosk_id IN (" + (kids.Length > 0 ? Database.UtilityFunctions.ConvertIntArrayToCS(kids) : "NULL") + ")"
                + " ORDER BY p.Project, k.kiosk_name, k.unit_name";
            DataTable dt;
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // Only the group query has placeholders. Every other level passes an empty value
                // array.
                dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, sql, Level == ReportLimitType.ByGroupID ? new object[] { ContainerId, ContainerId } : new object[0]);
            }
            if (!InsertHeaderRows) return dt;
            // Clone copies the schema without rows. Lifting AllowDBNull lets header rows leave
            // every column but project_name empty.
            DataTable dtOut = dt.Clone();
            foreach (DataColumn dc in dtOut.Columns) dc.AllowDBNull = true;
            string proj = null;
            foreach (DataRow dr in dt.Rows)
            {
                string p = Convert.ToString(dr["project_name"]);
                // Relies on ORDER BY p.Project keeping each project's kiosks together, which gives
                // one header per project. Because proj starts as null, the first row always gets a
                // header, even when the project name is empty.
                if (p != proj)
                {
                    DataRow hr = dtOut.NewRow();
                    hr["project_name"] = p;
                    dtOut.Rows.Add(hr);
                    proj = p;
                }
                dtOut.ImportRow(dr);
            }
            return dtOut;
        }
    }
}
