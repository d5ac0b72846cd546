/*
 * Builds a kiosk's content-update history for a date range as a DataTable, after checking that the
 * caller's token may view history reports for the kiosk's project. The query returns update rows
 * newest first, and rows with the same timestamp are sorted by session. The loop adds a header row
 * each time session_guid differs from the previous row; only SessionGUID is set in it and the
 * other columns are DBNull. One detail row per update follows each header. defStartDate and
 * defEndDate give a default range of the last seven days as short date strings.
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

namespace serverlib.Reports.ContentUpdate
{
	public static class ContentUpdateReport
	{
		public static string defStartDate
		{
			get
			{
				System.DateTime Today = System.DateTime.Now;
                // Seven days before the current local time, formatted with the current culture's
                // short date pattern.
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
		/// Opens a connection for the overload below and disposes it when the using block ends,
		/// which is after the table has been filled.
		/// </summary>
		public static DataTable getUpdateHistoryDT(UserToken ut, int KioskId, System.DateTime StartDate, System.DateTime EndDate)
		{
			using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
			{
				dbc.Open();
				return getUpdateHistoryDT(ut, KioskId, StartDate, EndDate, dbc);
			}
		}

		public static DataTable getUpdateHistoryDT(UserToken ut, int KioskId, System.DateTime StartDate, System.DateTime EndDate, IDbConnection dbc)
		{
			// The permission check runs before any query, so a refused token reads nothing and
			// gets TokenPermissionException.
			if (!ut.DoesTokenAllow(RolePerms.ViewKioskHistoryReports, ProjectsUtilityFunctions.GetProjectIdFromKioskId(KioskId), RoleAccessType.Project))
			{
				throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
			}

			DataTable data = new DataTable("UpdateHistory");
			DataTable tbl = null;
			DataRow dr = null;
			string SessionGUID = string.Empty;
			string sqlQuery = null;

			data.Columns.Add("SessionGUID", typeof(string));
			data.Columns.Add("Path", typeof(string));
			data.Columns.Add("Filename", typeof(string));
			data.Columns.Add("UpdateTS", typeof(DateTime));

			// StartDate is widened to the beginning of its day and EndDate to the end of its day,
			// so passing the same date twice covers that whole day. The false flag builds the
			// bounds as non-UTC.
			sqlQuery = "select * from tbl_update_history where (kiosk_id = " + KioskId.ToString() + ") and ";
			sqlQuery = sqlQuery + "(tbl_update_history.timestamp >= '" + UtilityFunctions.GetStandardISODateTimeString(StartDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, false) + "') and ";
			sqlQuery = sqlQuery + "(tbl_update_history.timestamp <= '" + UtilityFunctions.GetStandardISODateTimeString(EndDate, UtilityFunctions.ISODateTimeMode.EndofDay, false) + "') ";
			sqlQuery += "order by tbl_update_history.timestamp desc, session_guid; ";
			tbl = Utils.GetDataTable(sqlQuery, dbc);

			// If no table comes back, the caller gets an empty table that still has its four
			// columns.
			if (tbl != null)
			{
				for (int i = 0; i < tbl.Rows.Count; i++)
				{
					// SessionGUID starts empty, so the first row gets a header unless its own
					// session_guid is empty. A header is added on every change, so a session whose
					// rows are not adjacent gets one header per run.
					if (tbl.Rows[i]["session_guid"].ToString() != SessionGUID)
					{
						SessionGUID = tbl.Rows[i]["session_guid"].ToString();

						dr = data.NewRow();
						dr["SessionGUID"] = SessionGUID;
						dr["Path"] = DBNull.Value;
						dr["Filename"] = DBNull.Value;
						dr["UpdateTS"] = DBNull.Value;
						data.Rows.Add(dr);
						dr = null;
					}

					dr = data.NewRow();
					dr["SessionGUID"] = SessionGUID;
					dr["Path"] = tbl.Rows[i]["Path"];
					dr["Filename"] = tbl.Rows[i]["Filename"];
					dr["UpdateTS"] = tbl.Rows[i]["timestamp"];
					data.Rows.Add(dr);
					dr = null;
				}
			}

			return data;
		}
		#endregion
	}
}
