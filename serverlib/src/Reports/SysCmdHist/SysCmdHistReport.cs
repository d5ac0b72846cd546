/*
 * Reports the system commands scheduled for one kiosk within a range of whole days. Each command
 * is joined to its description, file and command text, along with when it was downloaded and
 * completed. The permission check on the kiosk's project comes first. The query's ? placeholders
 * are filled in order with the kiosk id, the start of StartDate's day and the end of EndDate's
 * day. defStartDate and defEndDate give a default seven-day range.
 */
using System;
using System.Data.SqlClient;
using CS_Utility_Lib.Database;
using serverlib.Database;
using System.Data.Odbc;
using serverlib.Users.Roles;

namespace serverlib.Reports.SysCmdHist
{
	public static class SysCmdHistReport
	{
		public static string defStartDate
		{
			get
			{
				System.DateTime Today = System.DateTime.Now;
                // Seven days before the current local time, used as the default start.
                System.DateTime Start = Today.AddDays(0.0 - 7.0);
                return Start.ToShortDateString();
			}
		}

		public static string defEndDate
		{
			get
			{
				return System.DateTime.Now.ToShortDateString();
			}
		}

		/// <summary>
		/// The system commands queued for the kiosk to run within the days of the range (whole days),
		/// newest first, with when the kiosk downloaded and completed each.
		/// </summary>
		public static System.Data.DataTable getCommandHistoryDT(UserToken ut, int KioskId, System.DateTime StartDate, System.DateTime EndDate)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewKioskHistoryReports, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId), RoleAccessType.Project))
			{
				throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
			}

			using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
			{
				dbc.Open();
				// Rows with the same PerformUpdateAfter are ordered by KioskSyscmdId descending,
				// so their order stays fixed between runs.
				return serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc,
					"SELECT s.syscmd_desc, s.syscmd_file, s.syscmd_command, ks.PerformUpdateAfter, ks.SrvDownloadedAt, ks.SrvCompletedAt " +
					"FROM tbl_kiosk_syscmd ks INNER JOIN tbl_syscmd s ON ks.syscmd_id = s.syscmd_id " +
					"WHERE ks.kiosk_id = ? AND ks.PerformUpdateAfter >= ? AND ks.PerformUpdateAfter <= ? ORDER BY ks.PerformUpdateAfter DESC, ks.KioskSyscmdId DESC",
					KioskId, serverlib.Database.UtilityFunctions.DateTimeToBeginningOfDay(StartDate), serverlib.Database.UtilityFunctions.DateTimeToEndOfDay(EndDate));
			}
		}
	}
}
