using serverlib.Users.Roles;
using System.Data;
using CS_Utility_Lib.Database;
using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;

namespace serverlib.Reports.FindKioskDuplicates
{
    /// <summary>
    /// Lists kiosks that share the same kiosk name and unit name within one site, with how many
    /// rows share each pair.
    /// </summary>
    public class FindKioskDuplicates
    {
        static public DataTable GetServerReport(UserToken ut, IDbConnection dbConn)
        {
            // Make sure the user can view the server events
            if (!ut.DoesTokenAllow(RolePerms.ViewServerEvents, 0, RoleAccessType.Server))
            {
                // This user does not have permission to view the server events
                throw new TokenPermissionException("The user token does not have the 'View Server Events' permission.");
            }

            // Make sure we have a connection to work with
            bool bNewDBC = false;
            // A null connection means this method owns one: it opens it here and closes it in the
            // finally block, while a caller's connection is left open.
            if (dbConn == null)
            {
                dbConn = UtilityFunctions.GetDBConnection();

                // We created the DB Connection, so we will close it too
                dbConn.Open();
                bNewDBC = true;
            }

            try
            {
                // Get the duplicate kiosk report
                string sSiteReportQ = "SELECT COUNT(tbl_kiosk.kiosk_id) AS cnt, tbl_site.site_name, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID INNER JOIN tbl_site ON tbl_project.site_id = tbl_site.site_id GROUP BY tbl_kiosk.kiosk_name, tbl_kiosk.unit_name, tbl_site.site_name HAVING (COUNT(tbl_kiosk.kiosk_id) > 1)";

				// Query the database for the report
				return Utils.GetDataTable(sSiteReportQ, dbConn);
            }
            finally
            {
                // Close the DBC if we opened it
                if (bNewDBC)
                {
                    dbConn.Close();
                }
            }
        }
    }
}
