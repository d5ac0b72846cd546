using System;
using System.Collections;
using System.Data;

using CS_Utility_Lib.Database;
using serverlib.Users.Roles;

namespace serverlib.Users.Membership
{
    public partial class UserServerMembership
    {
        /// <summary>
        /// Reads the user's server membership (tbl_server_members) and, for a custom role (0),
        /// its permissions (tbl_role_custom_server). No row leaves the membership empty.
        /// </summary>
        private void LoadSettings()
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT server_member_id, role_id FROM tbl_server_members WHERE user_id = ?", _user_id))
                {
                    if (dt.Rows.Count < 1) return;
                    _membership_id = Convert.ToInt32(dt.Rows[0]["server_member_id"]);
                    _role_id = dt.Rows[0]["role_id"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["role_id"]);
                }
                if (_role_id == 0)
                    using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT perm_guid FROM tbl_role_custom_server WHERE user_id = ?", _user_id))
                        _cstm_perms = new ArrayList(Roles.UtilityFunctions.PermTableToStringArray(dt));
            }
        }

        /// <summary>
        /// Writes the membership (tbl_server_members, and tbl_role_custom_server for a custom role)
        /// in one transaction. The token must hold Edit Server Users. A user without a row, role
        /// or custom permission gets no row.
        /// </summary>
        public void SaveSettings(UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditAdminUsers, 0, RoleAccessType.Server)) throw new TokenPermissionException(RolePerms.EditAdminUsers);
            if (_membership_id == 0 && _role_id == 0 && _cstm_perms.Count == 0) return;
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    object role = _role_id == 0 ? null : (object)_role_id;
                    if (_membership_id == 0)
                        Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tbl_server_members (user_id, role_id) VALUES (?, ?)", _user_id, role);
                    else
                        Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "UPDATE tbl_server_members SET role_id = ? WHERE server_member_id = ?", role, _membership_id);
                    Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "DELETE FROM tbl_role_custom_server WHERE user_id = ?", _user_id);
                    if (_role_id == 0)
                        foreach (string perm in _cstm_perms)
                            Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tbl_role_custom_server (user_id, perm_guid) VALUES (?, ?)", _user_id, perm);
                    dbt.Commit();
                }
            }
            LoadSettings();
        }
    }

    public partial class UserGroupMembershipCollection
    {
        /// <summary>
        /// Reads the user's memberships of the groups owned by the site (tbl_group_members) with the
        /// custom permissions of custom-role (0) memberships (tbl_role_custom_group).
        /// </summary>
        public void LoadMemberships()
        {
            _UGA_Array.Clear();
            _UGA_Deleted.Clear();
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT gm.group_member_id, gm.group_id, gm.role_id FROM tbl_group_members gm INNER JOIN tbl_group g ON g.group_id = gm.group_id "
                    + "WHERE gm.user_id = ? AND g.owner_site_id = ?", _user_id, _site_id))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        int role = dr["role_id"] == DBNull.Value ? 0 : Convert.ToInt32(dr["role_id"]);
                        int gid = Convert.ToInt32(dr["group_id"]);
                        string[] perms = new string[0];
                        if (role == 0)
                            using (DataTable dtp = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT perm_guid FROM tbl_role_custom_group WHERE user_id = ? AND group_id = ?", _user_id, gid))
                                perms = Roles.UtilityFunctions.PermTableToStringArray(dtp);
                        AddMapping(new UserGroupMembership(Convert.ToInt32(dr["group_member_id"]), _user_id, role, gid, perms, false));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the explicit group memberships (tbl_group_members, and tbl_role_custom_group for
        /// custom roles) in one transaction and reloads the collection. The token must hold Edit
        /// Site Users on the owner site.
        /// </summary>
        public void SaveGroupMembershipCollection(UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditSiteUsers, _site_id, RoleAccessType.Site)) throw new TokenPermissionException(RolePerms.EditSiteUsers);
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    foreach (UserGroupMembership ugm in _UGA_Deleted)
                        MembershipRows.Delete(dbc, dbt, "group", _user_id, ugm.GroupID, ugm.MembershipID);
                    foreach (UserGroupMembership ugm in _UGA_Array)
                    {
                        if (ugm.ImplicitMembership || (ugm.MembershipID != 0 && !ugm.fChanged)) continue;
                        MembershipRows.Write(dbc, dbt, "group", _user_id, ugm.GroupID, ugm.MembershipID, ugm.RoleID, ugm.CustomPermissions);
                    }
                    dbt.Commit();
                }
            }
            LoadMemberships();
        }
    }

    /// <summary>
    /// The rows of one explicit site, group or project membership: tbl_&lt;level&gt;_members and, for a
    /// custom role (0), its permissions in tbl_role_custom_&lt;level&gt;. Level is "site", "group" or
    /// "project".
    /// </summary>
    internal static class MembershipRows
    {
        internal static void Delete(IDbConnection dbc, IDbTransaction dbt, string Level, int UserId, int ItemId, int MembershipId)
        {
            Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "DELETE FROM tbl_role_custom_" + Level + " WHERE user_id = ? AND " + Level + "_id = ?", UserId, ItemId);
            Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "DELETE FROM tbl_" + Level + "_members WHERE " + Level + "_member_id = ?", MembershipId);
        }

        /// <summary>
        /// Adds the membership row (MembershipId 0) or updates it, and writes the custom permissions
        /// again.
        /// </summary>
        internal static void Write(IDbConnection dbc, IDbTransaction dbt, string Level, int UserId, int ItemId, int MembershipId, int RoleId, string[] CustomPermissions)
        {
            object role = RoleId == 0 ? null : (object)RoleId;
            if (MembershipId == 0)
                Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tbl_" + Level + "_members (user_id, " + Level + "_id, role_id) VALUES (?, ?, ?)", UserId, ItemId, role);
            else
                Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "UPDATE tbl_" + Level + "_members SET " + Level + "_id = ?, role_id = ? WHERE " + Level + "_member_id = ?", ItemId, role, MembershipId);
            Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "DELETE FROM tbl_role_custom_" + Level + " WHERE user_id = ? AND " + Level + "_id = ?", UserId, ItemId);
            if (RoleId != 0) return;
            foreach (string perm in CustomPermissions)
                Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tbl_role_custom_" + Level + " (user_id, " + Level + "_id, perm_guid) VALUES (?, ?, ?)", UserId, ItemId, perm);
        }
    }
}
