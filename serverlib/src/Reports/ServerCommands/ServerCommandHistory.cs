/*
 * Reports server commands already sent to kiosks within a date range, for one kiosk at a time.
 * GetKioskReport checks that the token may view kiosk history for the kiosk's project, then passes
 * a one-element id array to GetReport. GetReport widens the dates to whole days and returns the
 * matching rows ordered by send time.
 */
using System;
using System.Data;
using CS_Utility_Lib.Database;
using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Users.Roles;

namespace serverlib.Reports.ServerCommands
{
    public static class ServerCommandHistory
    {
        public static DateTime DefaultStartDate
        {
            // Seven days back from now, moved to the start of that day.
            get { return UtilityFunctions.DateTimeToBeginningOfDay(DateTime.Now.AddDays(-7)); }
        }

        public static DateTime DefaultEndDate
        {
            get { return UtilityFunctions.DateTimeToEndOfDay(DateTime.Now); }
        }

        public static DataTable GetKioskReport(int KioskID, DateTime StartDate, DateTime EndDate, UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewKioskHistoryReports, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskID), RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");

            return GetReport(new int[] { KioskID }, StartDate, EndDate);
        }

        private static DataTable GetReport(int[] KIDS, DateTime StartDate, DateTime EndDate)
        {
            // Both ends are widened to whole days, so every send on EndDate is included.
            DateTime StartTime = UtilityFunctions.DateTimeToBeginningOfDay(StartDate);
            DateTime EndTime = UtilityFunctions.DateTimeToEndOfDay(EndDate);

            string Kiosks = UtilityFunctions.ConvertIntArrayToCS(KIDS);
            // If the id string is empty, NULL keeps the IN clause valid and matches no rows.
            if (string.IsNullOrEmpty(Kiosks)) Kiosks = "NULL";

            string SqlTxt = "SELECT * FROM tbl_server_cmd WHERE cmd_sent_server_ts IS NOT NULL AND kiosk_id IN ({0}) AND cmd_sent_server_ts >= '{1:yyyy-MM-ddTHH:mm:ss}' AND cmd_sent_server_ts <= '{2:yyyy-MM-ddTHH:mm:ss}' ORDER BY cmd_sent_server_ts";
            SqlTxt = string.Format(SqlTxt, Kiosks, StartTime, EndTime);

            using (IDbConnection conn = UtilityFunctions.GetDBConnection())
                return Utils.GetDataTable(SqlTxt, conn);
        }
    }
}
