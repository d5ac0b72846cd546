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
    }
}
