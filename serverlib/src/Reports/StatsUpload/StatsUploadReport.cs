/*
 * Lists a kiosk's statistics uploads in a date range, after checking that the caller may view
 * history reports for the kiosk's project. Master rows are filtered and sorted by
 * server_timestamp, newest first, and rows within the same timestamp are sorted by session start.
 * A header row with only ServerTS set is added whenever the server timestamp changes. One row per
 * uploaded session follows, with its begin, end and duration. defStartDate and defEndDate give a
 * default range of the last seven days as short date strings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CS_Utility_Lib.Database;
using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using System.Data.Odbc;
using ProjectsUtilityFunctions = serverlib.Projects.UtilityFunctions;
using serverlib.Users.Roles;

namespace serverlib.Reports.StatsUpload
{
	public static class StatsUploadReport
	{
		public static string defStartDate
		{
			get
			{
				System.DateTime Today = System.DateTime.Now;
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

		#region Get Statistic DataTables
		/// <summary>
		/// Opens a connection for the overload below and disposes it once the table is built.
		/// </summary>
		public static DataTable getStatsUploadDT(UserToken ut, int KioskId, System.DateTime StartDate, System.DateTime EndDate)
		{
			using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
			{
				dbc.Open();
				return getStatsUploadDT(ut, KioskId, StartDate, EndDate, dbc);
			}
		}

		public static DataTable getStatsUploadDT(UserToken ut, int KioskId, System.DateTime StartDate, System.DateTime EndDate, IDbConnection dbc)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewKioskHistoryReports, ProjectsUtilityFunctions.GetProjectIdFromKioskId(KioskId), RoleAccessType.Project))
			{
				throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
			}

			DataTable data = new DataTable("StatsHistory");
			DataTable tbl = null;
			DataRow dr = null;
			// STS starts at DateTime.MinValue, so the first row gets a header unless its timestamp
			// has the same string form as MinValue.
			DateTime STS = DateTime.MinValue;
			string sqlQuery = null;

			data.Columns.Add("ServerTS", typeof(DateTime));
			data.Columns.Add("SessionBegin", typeof(DateTime));
			data.Columns.Add("SessionEnd", typeof(DateTime));
			data.Columns.Add("Duration", typeof(int));

			sqlQuery = "select * from tbl_kiosk_stats_master where (kiosk_id = " + KioskId.ToString() + ") and ";
			// The bounds are built as non-UTC and widened to the whole first and last day.
			sqlQuery = sqlQuery + "(tbl_kiosk_stats_master.server_timestamp >= '" + UtilityFunctions.GetStandardISODateTimeString(StartDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, false) + "') and ";
			sqlQuery = sqlQuery + "(tbl_kiosk_stats_master.server_timestamp <= '" + UtilityFunctions.GetStandardISODateTimeString(EndDate, UtilityFunctions.ISODateTimeMode.EndofDay, false) + "') ";
			sqlQuery += "order by server_timestamp desc, session_begin_ts; ";
			tbl = Utils.GetDataTable(sqlQuery, dbc);

			if (tbl != null)
			{
				for (int i = 0; i < tbl.Rows.Count; i++)
				{
					// The comparison uses the string forms of the two values. STS then becomes
					// this row's converted timestamp and is used as the group key.
					if (tbl.Rows[i]["server_timestamp"].ToString() != STS.ToString())
					{
						STS = Convert.ToDateTime(tbl.Rows[i]["server_timestamp"]);

						dr = data.NewRow();
						dr["ServerTS"] = STS;
						dr["SessionBegin"] = DBNull.Value;
						dr["SessionEnd"] = DBNull.Value;
						dr["Duration"] = DBNull.Value;
						data.Rows.Add(dr);
						dr = null;
					}

					dr = data.NewRow();
					// Detail rows carry the group's STS value, not their own server_timestamp
					// cell.
					dr["ServerTS"] = STS;
					dr["SessionBegin"] = tbl.Rows[i]["session_begin_ts"];
					dr["SessionEnd"] = tbl.Rows[i]["session_end_ts"];
					dr["Duration"] = tbl.Rows[i]["session_duration"];
					data.Rows.Add(dr);
					dr = null;
				}
			}

			return data;
		}
		#endregion
	}
}
