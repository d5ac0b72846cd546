/*
 * Reads a kiosk's failure status history and the reasons recorded for one history entry. Each read
 * has a form that makes its own connection and a form that takes one. The form that takes a
 * connection checks the caller's token before any SQL runs.
 */
using CS_Utility_Lib;
using CS_Utility_Lib.Database;
using Utils = CS_Utility_Lib.Database.Utils;

using System.Data;

using serverlib;
using serverlib.Users.Roles;
using serverlib.Sites;
using serverlib.Projects;
using serverlib.Kiosks;
using serverlib.Database;

namespace serverlib.Reports.FailureStatus
{
    public static class HistoryReport
    {
        public static DataTable GetHistoryDT(UserToken ut, int KioskId, int limit)
        {
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                // This form opens the connection before handing it on; the overload below uses dbc
                // as it receives it.
                dbc.Open();
                return GetHistoryDT(ut, KioskId, limit, dbc);
            }
        }

        public static DataTable GetHistoryDT(UserToken ut, int KioskId, int limit, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewKioskFailureHistory, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId), RoleAccessType.Project))
            {
                throw new TokenPermissionException("You do not have permission to view the status history for kiosks in this project.");
            }

            DataTable dt = null;

            // The token is handed to the SQL builder together with the kiosk and the row limit.
            string strSQL = SQLStrings.GetStatusHistorySQL(ut, KioskId, limit);

            dt = Utils.GetDataTable(strSQL, dbc);

            return dt;
        }

        public static DataTable GetHistoryReasonsDT(UserToken ut, int KioskId, int StatusHistId)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                return GetHistoryReasonsDT(ut, KioskId, StatusHistId, dbc);
            }
        }

        public static DataTable GetHistoryReasonsDT(UserToken ut, int KioskId, int StatusHistId, IDbConnection dbc)
        {
            // Either of two grants is enough: site-overview access on the site that owns the
            // kiosk's project, or failure-history access on that project. The kiosk's project ID
            // is looked up separately for each test.
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteOverviewReport, serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId)), RoleAccessType.Site)
                && !ut.DoesTokenAllow(RolePerms.ViewKioskFailureHistory, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId), RoleAccessType.Project))
            {
                throw new TokenPermissionException("You do not have permission to view the status history for kiosks in this project.");
            }

            // Reasons are fetched only when StatusHistId belongs to the kiosk whose permission was
            // checked.
            string strSQL = SQLStrings.GetStatusHistoryReasonSQL();
            // The values follow the placeholder order of the reason SQL: the history entry ID
            // first, then the kiosk ID.
            DataTable dt = serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, strSQL, StatusHistId, KioskId);

            return dt;
        }
    }
}
