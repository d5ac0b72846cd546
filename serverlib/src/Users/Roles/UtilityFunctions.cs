/*
 * Caches the permission definitions from tbl_permissions in a static table and answers lookups
 * against that cache, while role lists and role user counts are queried fresh on each call. The
 * Permissions property loads the table on first use, and every permission method below reads
 * through it. Lookups match GUIDs case-insensitively; an unknown GUID throws in GetPermissionType
 * but gives an empty description. Each database call opens its own connection and disposes it
 * before returning.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CS_Utility_Lib.Database;

namespace serverlib.Users.Roles
{
    /// <summary>
    /// Permission metadata from tbl_permissions and the role list from tbl_role.
    /// </summary>
    public static class UtilityFunctions
    {
        private static readonly object _lock = new object();
        private static DataTable _permissions;

        /// <summary>
        /// tbl_permissions is only changed by CreateDB, so it is read once per process.
        /// </summary>
        private static DataTable Permissions
        {
            get
            {
                // The lock makes concurrent first requests wait, so only one of them runs the
                // query; later callers still pass through the lock but find the table already set.
                lock (_lock)
                {
                    if (_permissions == null)
                    {
                        using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
                        {
                            dbc.Open();
                            DataTable dt = Utils.GetDataTable("SELECT perm_guid, perm_name, perm_desc, perm_type FROM tbl_permissions ORDER BY perm_type, perm_name", dbc);
                            // The field is assigned only after the query returns, so if loading
                            // throws it stays null and the next access tries again.
                            _permissions = dt;
                        }
                    }
                    return _permissions;
                }
            }
        }

        private static DataRow FindPermission(string PermGuid)
        {
            // A null GUID finds nothing, so PermissionDefined returns false and GetPermissionType
            // throws ArgumentException.
            if (PermGuid == null) return null;
            // This is a linear scan of the cached rows; the true argument ignores case, and the
            // first matching row wins.
            foreach (DataRow dr in Permissions.Rows)
                if (string.Compare(Convert.ToString(dr["perm_guid"]), PermGuid, true) == 0)
                    return dr;
            return null;
        }

        public static bool PermissionDefined(string PermGuid)
        {
            return FindPermission(PermGuid) != null;
        }

        /// <summary>
        /// The level (server, site, project, group) a permission applies to.
        /// </summary>
        public static RoleAccessType GetPermissionType(string PermGuid)
        {
            DataRow dr = FindPermission(PermGuid);
            if (dr == null) throw new ArgumentException("The permission '" + PermGuid + "' is not defined.");
            return (RoleAccessType)Convert.ToInt32(dr["perm_type"]);
        }

        public static RoleAccessType GetPermissionType(RolePerms Permission)
        {
            return GetPermissionType(RolePermConversion.GetGuidFromRolePerm(Permission));
        }

        public static string GetPermissionDescription(string PermGuid)
        {
            DataRow dr = FindPermission(PermGuid);
            // Unlike GetPermissionType, an unknown GUID is not an error here and yields an empty
            // string.
            return dr == null ? string.Empty : Convert.ToString(dr["perm_desc"]);
        }

        public static LORNETIXPermission[] GetAllPermissions()
        {
            List<LORNETIXPermission> ret = new List<LORNETIXPermission>();
            foreach (DataRow dr in Permissions.Rows)
            {
                // Entries keep the cached order, by perm_type and then perm_name.
                LORNETIXPermission p;
                p.Perm = Convert.ToString(dr["perm_guid"]);
                p.PermType = (RoleAccessType)Convert.ToInt32(dr["perm_type"]);
                ret.Add(p);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// perm_guid, perm_name and perm_desc of the permissions of one level.
        /// </summary>
        public static DataTable GetPermissionsFromTypeDT(RoleAccessType PermType)
        {
            // For a type whose value is 2 the filter reads "perm_type = 2"; ToTable with false
            // keeps duplicate rows and drops perm_type from the result.
            DataView dv = new DataView(Permissions, "perm_type = " + ((int)PermType).ToString(), "perm_name ASC", DataViewRowState.CurrentRows);
            return dv.ToTable(false, "perm_guid", "perm_name", "perm_desc");
        }

        /// <summary>
        /// The first column of each row (perm_guid), as strings.
        /// </summary>
        public static string[] PermTableToStringArray(DataTable PermTable)
        {
            // A null table gives an empty array rather than an exception.
            if (PermTable == null) return new string[0];
            string[] ret = new string[PermTable.Rows.Count];
            for (int i = 0; i < ret.Length; i++)
                ret[i] = Convert.ToString(PermTable.Rows[i][0]);
            return ret;
        }

        /// <summary>
        /// Server-wide roles (no site) and the roles of the given site.
        /// </summary>
        public static DataTable GetRoleListDT(int SiteId)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // A site_id of NULL or 0 both count as server-wide, so those roles appear for
                // every site.
                return serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT role_id, role_name FROM tbl_role WHERE site_id IS NULL OR site_id = 0 OR site_id = ? ORDER BY role_name", SiteId);
            }
        }

        /// <summary>
        /// The number of users holding the role in a server, site, group or project membership.
        /// </summary>
        public static int UserCountForRole(int RoleId)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // The same id fills all four placeholders in order; UNION and COUNT(DISTINCT)
                // count a user once even when they hold the role at several levels.
                return Convert.ToInt32(serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, true,
                    "SELECT COUNT(DISTINCT user_id) FROM (SELECT user_id FROM tbl_server_members WHERE role_id = ? UNION SELECT user_id FROM tbl_site_members WHERE role_id = ?"
                    + " UNION SELECT user_id FROM tbl_group_members WHERE role_id = ? UNION SELECT user_id FROM tbl_project_members WHERE role_id = ?) m",
                    RoleId, RoleId, RoleId, RoleId));
            }
        }
    }
}
