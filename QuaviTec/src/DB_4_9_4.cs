/*
 * Extends the MTBF tables with serial, client_managed and time columns, adds indexes, and rewrites
 * stored MTBF times into UTC. A time zone comes first from the SQLTZNAME command-line argument and
 * otherwise from the database server, and lookupTZI resolves it. The time-zone and history queries
 * run at once inside Run, while each history row becomes its own update action. The new time
 * columns are added nullable, filled, then made NOT NULL.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace QuaviTec
{
	class DB_4_9_4 : KWSDBStructUpgradeBase
	{
		public DB_4_9_4()
			: base(4, 9, 4)
		{
		}

		public bool Run()
		{
			ActionList.Add(new CreateDB.ColumnAddAction("tbl_kiosk_mtbf",
													   new CreateDB.ColumnDef("serial", CreateDB.COLTYPE.COLTYPE_ASTRING, 1024, true)));
			ActionList.Add(new CreateDB.ColumnAddAction("tbl_kiosk_mtbf_history",
													   new CreateDB.ColumnDef("serial", CreateDB.COLTYPE.COLTYPE_ASTRING, 1024, true)));

			// client_managed is added nullable, filled with 0 and only then altered to NOT NULL.
			// Altering it first could fail on rows that still hold NULL.
			ActionList.Add(new CreateDB.ColumnAddAction("tbl_kiosk_mtbf",
													   new CreateDB.ColumnDef("client_managed", CreateDB.COLTYPE.COLTYPE_BIT, 1, true, "0",
																			   "DF_tbl_kiosk_mtbf_client_managed")));

			ActionList.Add(new CreateDB.RowDataUpdate("tbl_kiosk_mtbf", "client_managed", "0"));
			
			ActionList.Add(new CreateDB.ColumnModAction("tbl_kiosk_mtbf",
													   new CreateDB.ColumnDef("client_managed", CreateDB.COLTYPE.COLTYPE_BIT, 1, false)));

			ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_kiosk_mtbf_kiosk_id_mtbf_name_id", "tbl_kiosk_mtbf", new string[] { "kiosk_id", "mtbf_name_id" }));			
			ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_mtbf_names_site_id", "tbl_mtbf_names", "site_id"));
            ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_mtbf_names_site_id_mtbf_name", "tbl_mtbf_names", true, true, new string[] {"site_id", "mtbf_name" }));
            
			// TZI stays null when the argument is absent or names no known zone, and that sends
			// the engine branches below to ask the server.
			TimeZoneInfo TZI = null;
			try
			{
				string SQLTZName;
				if (CreateDB.Globals.CommandLineArguments != null && CreateDB.Globals.CommandLineArguments.TryGetValue("SQLTZNAME", out SQLTZName))
				{
					TZI = lookupTZI(SQLTZName);
				}
			}
			catch (TimeZoneNotFoundException)
			{
				TZI = null;
			}

			ActionList.Add(new CreateDB.ColumnAddAction("tbl_kiosk_mtbf",
														new CreateDB.ColumnDef("timestamp", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, true)));
			ActionList.Add(new CreateDB.ColumnAddAction("tbl_kiosk_mtbf_history",
													   new CreateDB.ColumnDef("in_service_ts", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, true)));

			switch (CreateDB.Globals.DatabaseEngineType)
			{					
				case CreateDB.DatabaseEngineTypes.MicrosoftSQLServer:
					// The UTC time is formatted with "s" when Run builds the action, so timestamp
					// becomes that moment minus mtbf_time seconds. For example, if Run executes at
					// 12:00:00 UTC and mtbf_time is 3600, the row gets 11:00:00.
					ActionList.Add(new CreateDB.RowDataUpdate("tbl_kiosk_mtbf",
													   "timestamp", "DATEADD(second, 0-mtbf_time, '" + DateTime.UtcNow.ToString("s") + "')"));

					if (TZI == null)
					{
						object result;
						Exception SQLException;                    
						// Reads the Windows time-zone key name through xp_regread. If the name is
						// not found, lookupTZI throws TimeZoneNotFoundException, which is not
						// caught here and ends Run.
						if (!CreateDB.Callbacks.Database.ExecuteScalar(@"DECLARE @TimeZone VARCHAR(50);" +
																		@"EXEC MASTER.dbo.xp_regread 'HKEY_LOCAL_MACHINE', 'SYSTEM\CurrentControlSet\Control\TimeZoneInformation', 'TimeZoneKeyName',@TimeZone OUT;" +
																		@"SELECT @TimeZone;", 0, out result, out SQLException))
						{
							throw new System.Exception("Failed to get SQL Server Timezone name.", SQLException);
						}                    
						TZI = lookupTZI(result as string);
					}
					break;

				case CreateDB.DatabaseEngineTypes.MySQLServer:
					ActionList.Add(new CreateDB.RowDataUpdate("tbl_kiosk_mtbf",
													   "timestamp", "DATE_SUB('" + DateTime.UtcNow.ToString("s") + "', INTERVAL mtbf_time SECOND)"));

					if (TZI == null)
					{
						object result;
						Exception SQLException;
						if (!CreateDB.Callbacks.Database.ExecuteScalar(@"SELECT @@system_time_zone", 0, out result, out SQLException))
						{
							throw new System.Exception("Failed to get MySQL Timezone name.", SQLException);
						}
						TZI = lookupTZI(result as string);
					}        
					break;

				default:
					// Any other engine type throws here, before PerformUpdate is reached.
					throw new InvalidOperationException();
			}

			DataTable dataTable;
			Exception sqException;
			// Reads every history row now, so the per-row updates are based on the data present
			// when Run executes.
			if (!CreateDB.Callbacks.Database.ExecuteQuery(@"SELECT kiosk_mtbf_hist_id, mtbf_ts, mtbf_time FROM tbl_kiosk_mtbf_history", 0, out dataTable, out sqException))
			{
				throw new System.Exception("Failed to get mtbf history data.", sqException);
			}
			// Use a similar approach as above, where the utc date is calculated and updated in UTC time (converting via TZI).
			foreach (DataRow row in dataTable.Rows)
			{				
				// mtbf_ts is read as wall-clock time in TZI and converted to UTC, and
				// in_service_ts gets that value minus mtbf_time seconds. For 10:00 in a zone five
				// hours behind UTC with mtbf_time 7200, mtbf_ts becomes 15:00 and in_service_ts
				// becomes 13:00.
				var inServiceDateTime = TimeZoneInfo.ConvertTimeToUtc(Convert.ToDateTime(row["mtbf_ts"]), TZI);				
				var warningDateTime = inServiceDateTime.AddSeconds(-Convert.ToInt64(row["mtbf_time"]));

				// Each update is limited by kiosk_mtbf_hist_id, so an empty history table adds no
				// actions here.
				ActionList.Add(new CreateDB.RowDataUpdate("tbl_kiosk_mtbf_history",
													   new string[] { "mtbf_ts", "in_service_ts" },
													   new string[] { "'" + inServiceDateTime.ToString("s") + "'", "'" + warningDateTime.ToString("s") + "'" }, 
													   "kiosk_mtbf_hist_id=" + row["kiosk_mtbf_hist_id"].ToString()));
			}

			// The two new datetime columns are made NOT NULL only after the fills above.
			ActionList.Add(new CreateDB.ColumnModAction("tbl_kiosk_mtbf",
													   new CreateDB.ColumnDef("timestamp", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, false)));

			ActionList.Add(new CreateDB.ColumnModAction("tbl_kiosk_mtbf_history",
													   new CreateDB.ColumnDef("in_service_ts", CreateDB.COLTYPE.COLTYPE_DATETIME, 8, false)));
             
			return PerformUpdate();
		}

		/// <summary>
		/// Tries an exact id first and ignores any exception from that attempt. It then scans the
		/// system zones case-insensitively by Id, StandardName, DaylightName (only for zones with
		/// daylight saving) and DisplayName, returning the first match in list order. If nothing
		/// matches, it throws TimeZoneNotFoundException naming the input.
		/// </summary>
		private static TimeZoneInfo lookupTZI(string name)
		{
			try
			{
				TimeZoneInfo foundTZI = TimeZoneInfo.FindSystemTimeZoneById(name);
				if (foundTZI != null)
				{
					return foundTZI;
				}
			}
			catch (Exception)
			{
				// Do nothing
			}

			ReadOnlyCollection<TimeZoneInfo> systemTZIs = TimeZoneInfo.GetSystemTimeZones();

			foreach (var tzi in systemTZIs)
			{
				if (string.Compare(tzi.Id, name, true) == 0) { return tzi; }
				if (string.Compare(tzi.StandardName, name, true) == 0) { return tzi; }
				if (tzi.SupportsDaylightSavingTime && string.Compare(tzi.DaylightName, name, true) == 0) { return tzi; }
				if (string.Compare(tzi.DisplayName, name, true) == 0) { return tzi; }
			}

			throw new TimeZoneNotFoundException(string.Format("Failed to locate timezone from name '{0}'", name));
		}  
	}
}
