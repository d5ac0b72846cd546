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
                using (DataTable dt = Utils.GetDataTable("SELECT server_member_id, role_id FROM tbl_server_members WHERE user_id = " + _user_id.ToString(), dbc))
                {
                    if (dt.Rows.Count < 1) return;
                    _membership_id = Convert.ToInt32(dt.Rows[0]["server_member_id"]);
                    _role_id = dt.Rows[0]["role_id"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["role_id"]);
                }
                if (_role_id == 0)
                    using (DataTable dt = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_custom_server WHERE user_id = " + _user_id.ToString(), dbc))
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
                using (DataTable dt = Utils.GetDataTable("SELECT gm.group_member_id, gm.group_id, gm.role_id FROM tbl_group_members gm INNER JOIN tbl_group g ON g.group_id = gm.group_id "
                    + "WHERE gm.user_id = " + _user_id.ToString() + " AND g.owner_site_id = " + _site_id.ToString(), dbc))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        int role = dr["role_id"] == DBNull.Value ? 0 : Convert.ToInt32(dr["role_id"]);
                        int gid = Convert.ToInt32(dr["group_id"]);
                        string[] perms = new string[0];
                        if (role == 0)
                            using (DataTable dtp = Utils.GetDataTable("SELECT perm_guid FROM tbl_role_custom_group WHERE user_id = " + _user_id.ToString() + " AND group_id = " + gid.ToString(), dbc))
                                perms = Roles.UtilityFunctions.PermTableToStringArray(dtp);
                        AddMapping(new UserGroupMembership(Convert.ToInt32(dr["group_member_id"]), _user_id, role, gid, perms, false));
                    }
                }
            }
        }
    }
}
