/*
 * Produces page-hit reports for kiosks. The site, group, project and kiosk entry points each
 * resolve a list of kiosk ids and pass it to one private query builder. The builder chooses the
 * timestamp column from the timezone type and groups detail rows by the SQL expression tied to the
 * report mode. It filters by category and date range and returns hits, print totals and
 * time-on-page figures per group. It then numbers the rows, sets each row's share of all hits as a
 * percentage string and appends a totals row. The Obsolete members carry the error flag, so the
 * compiler rejects any call to them.
 */
using System;

using System.Data;
using System.Data.Odbc;
using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using CS_Utility_Lib.Database;

using serverlib.Kiosks;

using SitesUtilityFunctions = serverlib.Sites.UtilityFunctions;
using GroupsUtilityFunctions = serverlib.Groups.UtilityFunctions;
using ProjectsUtilityFunctions = serverlib.Projects.UtilityFunctions;

using serverlib.Users.Roles;

namespace serverlib.Reports.PageStats
{
	public static partial class PageStatsReport
	{
		#region Datetime and Timezone related functions
		/// <summary>
		/// Maps the timezone choice to the detail column used to filter and sort. DTIsInUTC reports
		/// whether the date bounds must be built as UTC. KioskLocalTime gives
		/// screen_timestamp_local with false, ServerLocalTime gives screen_timestamp with true, and
		/// any other value throws InvalidTimeZoneException. SessionPageListingReport uses this as
		/// well.
		/// </summary>
		public static string GetFieldNameForKTT(KioskTimezoneType ktt, ref bool DTIsInUTC)
		{
			switch(ktt)
			{
			case KioskTimezoneType.KioskLocalTime:
				DTIsInUTC = false;
				return "screen_timestamp_local";
			case KioskTimezoneType.ServerLocalTime:
				DTIsInUTC = true;
				return "screen_timestamp";
			default:
				throw new System.InvalidTimeZoneException("An unsupported datetime timezone type was passed to the method");
			}
		}
		#endregion
		
		#region Obsolete functions
		[Obsolete("Please use serverlib.Statistics.Categories.SiteCategory.GetCategoriesForSite", true)]
		public static string[] SiteCategories(int SiteId, bool ShowInactive)
		{
			return PageStatsReport.Categories(SitesUtilityFunctions.GetKioskIdsForSiteId(SiteId, ShowInactive));
		}

		[Obsolete("Please use serverlib.Statistics.Categories.SiteCategory.GetCategoriesForSite", true)]
		public static string[] GroupCategories(int GroupId, bool ShowInactive)
		{
			return PageStatsReport.Categories(GroupsUtilityFunctions.GetKioskIdsForGroupId(GroupId, ShowInactive));
		}

		[Obsolete("Please use serverlib.Statistics.Categories.SiteCategory.GetCategoriesForSite", true)]
		public static string[] ProjectCategories(int ProjectId, bool ShowInactive)
		{
			return PageStatsReport.Categories(ProjectsUtilityFunctions.GetKioskIdsForProjId(ProjectId, ShowInactive));
		}

		[Obsolete("Please use serverlib.Statistics.Categories.SiteCategory.GetCategoriesForSite", true)]
		public static string[] KioskCategories(int KioskId)
		{
			return PageStatsReport.Categories(new int[] { KioskId });
		}
		#endregion

		#region Private get stat functions
		/// <summary>
		/// Adds up the hits column and skips DBNull cells. Any exception in the loop or in a
		/// conversion returns 0, not a partial sum.
		/// </summary>
		private static int TotalHits(DataTable _ReportData)
		{
			try
			{
				int TotalHits = 0;
				for (int Index = 0; Index < _ReportData.Rows.Count; Index++)
				{
					if (_ReportData.Rows[Index]["hits"] != null && _ReportData.Rows[Index]["hits"] != System.DBNull.Value)
					{
						TotalHits += System.Convert.ToInt32(_ReportData.Rows[Index]["hits"]);
					}
				}
				return TotalHits;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Same pattern as TotalHits, applied to the printcnt column.
		/// </summary>
		private static int TotalPrints(DataTable _ReportData)
		{
			try
			{
				int TotalPrints = 0;
				for (int Index = 0; Index < _ReportData.Rows.Count; Index++)
				{
					if (_ReportData.Rows[Index]["printcnt"] != null && _ReportData.Rows[Index]["printcnt"] != System.DBNull.Value)
					{
						TotalPrints += System.Convert.ToInt32(_ReportData.Rows[Index]["printcnt"]);
					}
				}
				return TotalPrints;
			}
			catch
			{
				return 0;
			}
		}
        
		/// <summary>
		/// Same pattern as TotalHits, applied to the summed time-on-page column ttltime.
		/// </summary>
		private static int TotalStay(DataTable _ReportData)
		{
			try
			{
				int Total = 0;
				for (int Index = 0; Index < _ReportData.Rows.Count; Index++)
				{
					if (_ReportData.Rows[Index]["ttltime"] != null && _ReportData.Rows[Index]["ttltime"] != System.DBNull.Value)
					{
						Total += System.Convert.ToInt32(_ReportData.Rows[Index]["ttltime"]);
					}
				}
				return Total;
			}
			catch
			{
				return 0;
			}
		}
		#endregion

        #region Report generation functions
		/// <summary>
		/// Resolves the site's kiosk ids, including inactive kiosks when ShowInactive is set, and
		/// hands them to the shared builder. The group and project variants below differ only in
		/// how the ids are resolved.
		/// </summary>
		public static DataTable GetSitePageStatsReport(UserToken ut, int SiteId, System.DateTime StartDate, 
			System.DateTime EndDate, PageStatsReportMode Mode, string Category, bool ShowInactive, KioskTimezoneType ktt)
		{
			int[] KioskIds = SitesUtilityFunctions.GetKioskIdsForSiteId(SiteId, ShowInactive);
			return GetPageStatsReport(KioskIds, StartDate, EndDate, Mode, Category, ktt);
		}

		public static DataTable GetGroupPageStatsReport(UserToken ut, int GroupId, System.DateTime StartDate, 
			System.DateTime EndDate, PageStatsReportMode Mode, string Category, bool ShowInactive, KioskTimezoneType ktt)
		{
			int[] KioskIds = GroupsUtilityFunctions.GetKioskIdsForGroupId(GroupId, ShowInactive);
			return GetPageStatsReport(KioskIds, StartDate, EndDate, Mode, Category, ktt);
		}

		public static DataTable GetProjectPageStatsReport(UserToken ut, int ProjectId, System.DateTime StartDate, 
			System.DateTime EndDate, PageStatsReportMode Mode, string Category, bool ShowInactive, KioskTimezoneType ktt)
		{
			int[] KioskIds = ProjectsUtilityFunctions.GetKioskIdsForProjId(ProjectId, ShowInactive);
			return GetPageStatsReport(KioskIds, StartDate, EndDate, Mode, Category, ktt);
		}
        
		/// <summary>
		/// Opens a connection, runs the overload that takes a connection, and disposes the
		/// connection after the table is returned.
		/// </summary>
		public static DataTable GetKioskPageStatsReport(UserToken ut, int KioskId, System.DateTime StartDate, 
			System.DateTime EndDate, PageStatsReportMode Mode, string Category, KioskTimezoneType ktt)
		{
			using(IDbConnection dbc = UtilityFunctions.GetDBConnection())
			{
				dbc.Open();
				return PageStatsReport.GetKioskPageStatsReport(ut, KioskId, StartDate, EndDate, Mode, Category, ktt, dbc);
			}
		}

        /// <summary>
        /// Wraps the single kiosk id in a one-element array so it takes the same path as the
        /// multi-kiosk reports.
        /// </summary>
        public static DataTable GetKioskPageStatsReport(UserToken ut, int KioskId, System.DateTime StartDate,
            System.DateTime EndDate, PageStatsReportMode Mode, string Category, KioskTimezoneType ktt, IDbConnection dbc)
        {
            int[] KioskIds = new int[] { KioskId };
            return GetPageStatsReport(KioskIds, StartDate, EndDate, Mode, Category, ktt, dbc);
        }

		/// <summary>
		/// Opens and disposes its own connection around the builder below.
		/// </summary>
		private static DataTable GetPageStatsReport(int[] Kiosks, System.DateTime StartDate, System.DateTime EndDate, 
			PageStatsReportMode Mode, string Category, KioskTimezoneType ktt)
		{
			using(IDbConnection dbc = UtilityFunctions.GetDBConnection())
			{
				dbc.Open();
				return PageStatsReport.GetPageStatsReport(Kiosks, StartDate, EndDate, Mode, Category, ktt, dbc);
			}
		}

		private static DataTable GetPageStatsReport(int[] Kiosks, System.DateTime StartDate, System.DateTime EndDate,
			PageStatsReportMode Mode, string Category, KioskTimezoneType ktt, IDbConnection dbc)
		{
			try
			{
				// An empty kiosk list returns null, not an empty table, so callers must handle
				// null.
				if (Kiosks.Length == 0)
				{
					return null;
				}

				// Timezone offset for query
				bool UTCQ = false;

				// DateTime Field name to lookup for date range selection, based on Kiosk vs Server timezone selection
				string DTFname = GetFieldNameForKTT(ktt, ref UTCQ);

				// Generate a query string that will pull back the URL's and titles and hitcounts and total screen times for each screen
				DataTable _ReportData;
				string ReportCommand;
				// The string value attached to Mode is inserted as a SQL expression twice, once in
				// the select list as url_title and once in GROUP BY. Each distinct value of that
				// expression becomes one report row.
				string strMode = StringEnum.GetStringValue(Mode);
				// num and prcnt start as empty strings and are filled in after the query. The
				// inner query picks distinct detail ids because the left joins to categories can
				// repeat a detail row once per category; counting from that id list counts each
				// hit once. With no Category, rows are kept if their category name is not
				// NO_DISPLAY in any letter case or if they have no category. With a Category, only
				// rows in that exact category are kept.
				ReportCommand =
					"SELECT " +
					"'' AS num, " +
					"'' AS prcnt, " +
					"COUNT(tbl_kiosk_stats_det.kiosk_stats_det_id) AS hits, " +
					strMode + " AS url_title, " +
					"SUM(tbl_kiosk_stats_det.print_count) AS printcnt, " +
					"MAX(tbl_kiosk_stats_det.time_on_page) AS maxtime, " +
					"SUM(tbl_kiosk_stats_det.time_on_page) AS ttltime, " +
					"AVG(tbl_kiosk_stats_det.time_on_page) As avgtime " +
					"FROM tbl_kiosk_stats_det " +
					"WHERE tbl_kiosk_stats_det.kiosk_stats_det_id IN (" +
					"SELECT DISTINCT tbl_kiosk_stats_det.kiosk_stats_det_id " +
					"FROM tbl_kiosk_stats_det LEFT OUTER JOIN " +
					"tbl_kiosk_stats_det_cat ON " +
					"tbl_kiosk_stats_det.kiosk_stats_det_id = tbl_kiosk_stats_det_cat.kiosk_stats_det_id LEFT OUTER JOIN " +
					"tbl_kiosk_stats_category ON " +
					"tbl_kiosk_stats_det_cat.stats_cat_id = tbl_kiosk_stats_category.stats_cat_id " +
					"WHERE (tbl_kiosk_stats_det.kiosk_id IN(" + UtilityFunctions.ConvertIntArrayToCS(Kiosks) + ")) " +

					((string.IsNullOrEmpty(Category) == true) ?
					("AND ((UPPER(tbl_kiosk_stats_category.stats_cat_name) <> 'NO_DISPLAY') OR (tbl_kiosk_stats_category.stats_cat_name IS NULL)) ") :
					("AND (tbl_kiosk_stats_category.stats_cat_name = '" + UtilityFunctions.SmartFixStr(Category, false) + "') ")) +

					"AND (tbl_kiosk_stats_det." + DTFname + " >= '" + UtilityFunctions.GetStandardISODateTimeString(StartDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, UTCQ) + "') " +
					"AND (tbl_kiosk_stats_det." + DTFname + " <= '" + UtilityFunctions.GetStandardISODateTimeString(EndDate, UtilityFunctions.ISODateTimeMode.EndofDay, UTCQ) + "') " +
					") " +
					"GROUP BY " + strMode + " " +
					"ORDER BY hits DESC, ttltime DESC";

				_ReportData = Utils.GetDataTable(ReportCommand, dbc);

				// Total number of hits, used for calculating the hits percentage out of total hits
				int MasterHits = TotalHits(_ReportData);

				// Calculate the percentage of hit for each screen out of the total number of hits
				int _Hits;
				decimal _Prcnt;
				// Rows are numbered from 1 in hit order. Example: hits 1 and 2 give MasterHits 3,
				// so the rows show 33.3% and 66.7%. When MasterHits is 0, every row shows 0%.
				for (int Index = 0; Index < _ReportData.Rows.Count; Index++)
				{
					_ReportData.Rows[Index]["num"] = (Index + 1).ToString();
					if (_ReportData.Rows[Index]["hits"] != null || _ReportData.Rows[Index]["hits"] != System.DBNull.Value)
					{
						_Hits = System.Convert.ToInt32(_ReportData.Rows[Index]["hits"]);
						_Prcnt = 0;
						if (MasterHits > 0)
						{
							_Prcnt = (decimal)_Hits / (decimal)MasterHits;
						}
						_ReportData.Rows[Index]["prcnt"] = Math.Round((_Prcnt * 100), 1).ToString() + "%";
					}
				}

				// Calculate and add the Totals row
				DataRow dr = _ReportData.NewRow();
				dr["num"] = "Tot:";
				// The totals are summed before this row is added, so they cover only the grouped
				// rows. maxtime, avgtime, url_title and prcnt stay DBNull in the totals row.
				dr["hits"] = MasterHits;
				dr["ttltime"] = TotalStay(_ReportData);
				dr["printcnt"] = TotalPrints(_ReportData);
				_ReportData.Rows.Add(dr);

				return _ReportData;
			}
			catch (NullReferenceException)
			{
				// A NullReferenceException anywhere while the report is built or filled becomes a
				// null result, the same as an empty kiosk list. Other exceptions still propagate.
				return null;
			}
		}
		#endregion
	}
}
