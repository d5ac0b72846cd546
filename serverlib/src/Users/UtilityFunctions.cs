using System;
using System.Data;

using CS_Utility_Lib.Database;

namespace serverlib.Users
{
    /// <summary>
    /// User lookups in tbl_user.
    /// </summary>
    public static class UtilityFunctions
    {
        private static string UserNameExpr
        {
            get
            {
                return serverlib.Database.Settings.DataBaseType == serverlib.Database.LORNETIXDatabaseType.DB_MYSQL41
                    ? "CONCAT(tbl_user.first_name,' ',tbl_user.last_name)"
                    : "(tbl_user.first_name + ' ' + tbl_user.last_name)";
            }
        }

        /// <summary>
        /// "First Last" of the user, or an empty string when no user has the id.
        /// </summary>
        public static string GetUserNameFromId(int UserId)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                object o = serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT " + UserNameExpr + " FROM tbl_user WHERE user_id = ?", UserId);
                return (o == null || o == DBNull.Value) ? string.Empty : Convert.ToString(o);
            }
        }

        /// <summary>
        /// Whether the logon name is taken; with AllowOne a single match (the user's own) is allowed.
        /// </summary>
        public static bool UserNameExists(string LogonName, bool AllowOne)
        {
            using (IDbConnection cn = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                int count = Convert.ToInt32(Utils.GetDataObject(SQLStrings.GetUserSettingsNameExistsSQL(LogonName), cn));
                return AllowOne ? count > 1 : count > 0;
            }
        }

        /// <summary>
        /// user_id, user_name ("First Last"), logon and active of every user on the server.
        /// </summary>
        public static DataTable GetServerUserListDT(bool ShowInactive)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return Utils.GetDataTable("SELECT tbl_user.user_id, " + UserNameExpr + " AS user_name, tbl_user.logon, tbl_user.active FROM tbl_user"
                    + (ShowInactive ? string.Empty : " WHERE tbl_user.active > 0") + " ORDER BY user_name", dbc);
            }
        }
    }
}
