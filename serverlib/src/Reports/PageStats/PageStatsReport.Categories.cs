using System;
using System.Collections.Generic;
using System.Data;

namespace serverlib.Reports.PageStats
{
	public static partial class PageStatsReport
	{
		/// <summary>
		/// Names of the page categories the kiosks' page statistics carry, sorted, each once.
		/// </summary>
		private static string[] Categories(int[] Kiosks)
		{
			List<string> ret = new List<string>();
			// A null or empty list returns an empty array without opening a connection or building
			// an empty IN list.
			if (Kiosks == null || Kiosks.Length < 1) return ret.ToArray();
			using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
			{
				dbc.Open();
				using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT DISTINCT c.stats_cat_name FROM tbl_kiosk_stats_det d "
					+ "INNER JOIN tbl_kiosk_stats_det_cat dc ON d.kiosk_stats_det_id = dc.kiosk_stats_det_id "
					+ "INNER JOIN tbl_kiosk_stats_category c ON dc.stats_cat_id = c.stats_cat_id "
					+ "WHERE d.kiosk_id IN (" + Database.UtilityFunctions.ConvertIntArrayToCS(Kiosks) + ") ORDER BY c.stats_cat_name", dbc))
				{
					// DISTINCT and ORDER BY in the query make the names unique and sorted. A NULL
					// name is added as an empty string.
					foreach (DataRow dr in dt.Rows) ret.Add(Convert.ToString(dr[0]));
				}
			}
			return ret.ToArray();
		}
	}
}
