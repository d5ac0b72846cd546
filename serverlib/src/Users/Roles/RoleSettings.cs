using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

using CS_Utility_Lib.Database;

namespace serverlib.Users.Roles
{
    /// <summary>
    /// A role (tbl_role) and the permissions it grants (tbl_role_perm). A role without a site
    /// (site_id NULL) is server-wide and reads SiteID 0.
    /// </summary>
    public class RoleSettings
    {
        /// <summary>
        /// Name as last loaded or saved. SaveSettings compares against it to decide whether the
        /// duplicate-name check is needed.
        /// </summary>
        private int _role_id;
        private string _role_name;
        private string _origRoleName;
        private string _role_longdesc;
        private int _site_id;
        private List<string> _perms = new List<string>();

        public string RoleName
        {
            get { return this._role_name; }
            set { this._role_name = value; }
        }

        public string RoleDescription
        {
            get { return this._role_longdesc; }
            set { this._role_longdesc = value; }
        }

        /// <summary>
        /// **READ ONLY** The site of the role; 0 for a server-wide role.
        /// </summary>
        public int SiteID
        {
            get { return this._site_id; }
        }

        /// <summary>
        /// **READ ONLY** The GUIDs of the permissions the role grants.
        /// </summary>
        public string[] RolePermissions
        {
            // ToArray hands out a copy, so changing the array leaves the role untouched. Use the
            // indexer to grant or revoke.
            get { return this._perms.ToArray(); }
        }

        /// <summary>
        /// Whether the role grants the permission with this GUID; setting it adds or removes the
        /// permission (written by SaveSettings).
        /// </summary>
        public bool this[string PermGuid]
        {
            get { return this.IndexOfPermission(PermGuid) > -1; }
            set
            {
                // Matching ignores case, so a GUID is never added twice in differing case, and
                // SaveSettings never inserts the same permission twice.
                int idx = this.IndexOfPermission(PermGuid);
                if (value && idx == -1)
                    this._perms.Add(PermGuid);
                else if (!value && idx > -1)
                    this._perms.RemoveAt(idx);
            }
        }

        public RoleSettings(int RoleID)
        {
            this._role_id = RoleID;
            this.LoadSettings();
        }

        /// <summary>
        /// Linear search that ignores case. Returns -1 when the GUID is not granted.
        /// </summary>
        private int IndexOfPermission(string PermGuid)
        {
            for (int i = 0; i < this._perms.Count; i++)
                if (string.Compare(this._perms[i], PermGuid, true) == 0)
                    return i;
            return -1;
        }

        private void LoadSettings()
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (DataTable dt = Utils.GetDataTable(SQLStrings.GetRoleSettingsSelectSQL(this._role_id), dbc))
                {
                    // An unknown id fails here, so both the constructor and DeleteRole throw for
                    // it.
                    if (dt.Rows.Count < 1) throw new Exception("No role exists with the id specified (" + this._role_id.ToString() + ")");

                    this._role_name = serverlib.Database.UtilityFunctions.GetRowValString(dt.Rows[0], "role_name", string.Empty);
                    this._origRoleName = this._role_name;
                    this._role_longdesc = serverlib.Database.UtilityFunctions.GetRowValString(dt.Rows[0], "role_longdesc", string.Empty);
                    // 0 is the fallback for site_id, the value CheckEditPermission treats as
                    // server-wide.
                    this._site_id = serverlib.Database.UtilityFunctions.GetRowValInt32(dt.Rows[0], "site_id", 0);
                }

                // Cleared first so that a reload replaces the list rather than merging into it.
                this._perms.Clear();
                using (DataTable dt = serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT perm_guid FROM tbl_role_perm WHERE role_id = ?", this._role_id))
                {
                    // Going through the indexer drops rows that differ only in case.
                    foreach (string perm in UtilityFunctions.PermTableToStringArray(dt))
                        this[perm] = true;
                }
            }
        }

        /// <summary>
        /// Server-wide roles need Edit Server Roles; the roles of a site need Edit Site Roles on it.
        /// </summary>
        private static void CheckEditPermission(UserToken ut, int SiteID)
        {
            // 0 means server-wide, so the check runs against the server scope instead of a site.
            if (SiteID == 0)
            {
                if (!ut.DoesTokenAllow(RolePerms.EditRolesFull, 0, RoleAccessType.Server))
                    throw new TokenPermissionException(RolePerms.EditRolesFull);
            }
            else if (!ut.DoesTokenAllow(RolePerms.EditRolesSimple, SiteID, RoleAccessType.Site))
                throw new TokenPermissionException(RolePerms.EditRolesSimple);
        }

        private static bool RoleNameExists(int SiteID, string RoleName, IDbConnection dbc)
        {
            return Convert.ToInt32(Utils.GetDataObject(SQLStrings.GetRoleSettingsNameExistsSQL(SiteID, RoleName), dbc)) > 0;
        }

        /// <summary>
        /// Creates a role without permissions in the site (0: server-wide).
        /// </summary>
        public static RoleSettings CreateRole(UserToken ut, int SiteID, string RoleName)
        {
            CheckEditPermission(ut, SiteID);

            OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            dbc.Open();
            try
            {
                if (RoleNameExists(SiteID, RoleName, dbc))
                    throw new RoleNameExistsException("The specified role name is already in use.");

                Utils.ExecuteNonQuery(SQLStrings.GetRoleSettingsInsertSQL(RoleName, SiteID), dbc);
                // The identity is read on the same open connection as the insert, before finally
                // closes it. The new object then reloads the row on its own connection.
                return new RoleSettings(Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(ref dbc)));
            }
            finally
            {
                dbc.Close();
            }
        }

        /// <summary>
        /// Saves the name, the description and the permissions of the role.
        /// </summary>
        public void SaveSettings(UserToken ut)
        {
            CheckEditPermission(ut, this._site_id);

            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // Only a changed name is checked. The comparison ignores case, so a change of case
                // alone skips the lookup.
                if (string.Compare(this._role_name, this._origRoleName, true) != 0 && RoleNameExists(this._site_id, this._role_name, dbc))
                    throw new RoleNameExistsException("The specified role name is already in use.");

                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    // A null description is written as empty.
                    Utils.ExecuteNonQuery(SQLStrings.GetRoleSettingsUpdateSQL(this._role_id, this._role_name, this._role_longdesc ?? string.Empty), dbt);
                    // Permissions are replaced wholesale: delete all, then insert the current
                    // list. Without Commit the transaction is disposed and the stored permissions
                    // stay as they were.
                    serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "DELETE FROM tbl_role_perm WHERE role_id = ?", this._role_id);
                    foreach (string perm in this._perms)
                        serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tbl_role_perm (role_id, perm_guid) VALUES (?, ?)", this._role_id, perm);
                    dbt.Commit();
                }
            }
            // Updated only after Commit, so a failed save rechecks the name next time.
            this._origRoleName = this._role_name;
        }

        /// <summary>
        /// Deletes the role; the memberships that used it are left without a role.
        /// </summary>
        public static void DeleteRole(UserToken ut, int RoleID)
        {
            // The role is loaded first to learn its site for the permission check. An unknown id
            // throws before any check runs.
            RoleSettings rs = new RoleSettings(RoleID);
            CheckEditPermission(ut, rs.SiteID);

            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    // All delete statements share one transaction.
                    foreach (string sql in SQLStrings.GetRoleSettingsDeleteSQL(RoleID))
                        Utils.ExecuteNonQuery(sql, dbt);
                    dbt.Commit();
                }
            }
        }
    }
}
