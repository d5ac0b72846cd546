using System;
using System.Data;
using System.Data.Odbc;
using CS_Utility_Lib.Database;
using serverlib.Database;

namespace serverlib.Users.Membership
{
    /// <summary>
    /// Contains utility functions used when dealing with memberships on sites.
    /// </summary>
    public static class SiteMembershipUtils
    {
        /// <summary>
        /// Get array of the Site ID's on which the specified user 
        /// is explicitly a member.
        /// </summary>
        /// <param name="UserID">The user id to check explicit memberships.</param>
        /// <returns>An array of a the site ID's of which the user is a member.</returns>
        public static int[] GetExplicitUserMemberships(int UserID)
        {
            // This overload opens its own connection. The using block closes it after the array is
            // built, because the return value holds no reference to it.
            using (OdbcConnection Conn = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                Conn.Open();
                return GetExplicitUserMemberships(UserID, Conn);
            }
        }
        /// <summary>
        /// Get array of the Site ID's on which the specified user 
        /// is explicitly a member.
        /// </summary>
        /// <param name="UserID">The user id to check explicit memberships.</param>
        /// <param name="dbConn">The current database connection.</param>
        /// <returns>An array of a the site ID's of which the user is a member.</returns>
        public static int[] GetExplicitUserMemberships(int UserID, IDbConnection dbConn)
        {
            // DISTINCT keeps each site once even if the user has several rows for it. Rows with a
            // null site_id are skipped.
            DataTable dt = Utils.GetDataTable(
                "SELECT DISTINCT site_id FROM tbl_site_members WHERE " +
                    "site_id IS NOT NULL AND user_id = " + UserID.ToString(),
                dbConn);
            // A null table gives an empty array, never null, so callers can loop without a check.
            if (null == dt) return new int[] { };
            int[] ret = new int[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
                ret[i] = Convert.ToInt32(dt.Rows[i]["site_id"]);
            return ret;
        }
    }
}
