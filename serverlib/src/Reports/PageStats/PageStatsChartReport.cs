using System;
using System.Data;
using System.Data.SqlClient;
using CS_Utility_Lib.Database;
using serverlib.Database;
using System.Data.Odbc;

namespace serverlib.Reports.PageStats
{
	public static class PageStatsChartReport
	{
		/// <summary>
		/// Page hits per day (page_day, page_count) from StartDate to EndDate for the kiosks of the
		/// comma-separated KIDs list; once a day has hits, every day of the range has a row.
		/// </summary>
		public static DataTable GetPageStatsChartByDayDT(DateTime StartDate, DateTime EndDate, serverlib.Reports.KioskTimezoneType ktt, string KIDs)
		{
			DataTable dt = serverlib.Reports.ChartTotals.Read(SQLStrings.GetPageStatsChartByDaySQL(StartDate, EndDate, ktt, KIDs), false);
			InsertDates(StartDate.Date, EndDate.Date, ref dt);
			return dt;
		}

		/// <summary>
		/// Page hits per hour of one day (page_hour, page_count), a row for every hour from 0 to 23.
		/// </summary>
		public static DataTable GetPageStatsChartByHourDT(DateTime SelectedDate, serverlib.Reports.KioskTimezoneType ktt, string KIDs)
		{
			DataTable dt = serverlib.Reports.ChartTotals.Read(SQLStrings.GetPageStatsChartByHourSQL(SelectedDate, ktt, KIDs), true);
			InsertHours(ref dt);
			return dt;
		}

		private static void InsertDates(DateTime SD, DateTime ED, ref DataTable dt)
		{
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				// Add any rows necessary at the beginning with 0 count
				if (i == 0 && (DateTime)dt.Rows[i]["page_day"] > SD)
				{
					DataRow drTemp = dt.NewRow();
					drTemp["page_count"] = 0;
					drTemp["page_day"] = SD;
					dt.Rows.InsertAt(drTemp, 0);
					drTemp = null;

					//Since there was added a blank row to the beginning of the report start from the beginning again
					i = -1;
				}
				else
				{
					if ((i + 1) == dt.Rows.Count)
					{
						if ((DateTime)dt.Rows[i]["page_day"] < ED)
						{
							DataRow drTemp = dt.NewRow();
							drTemp["page_count"] = 0;
							drTemp["page_day"] = ((DateTime)dt.Rows[i]["page_day"]).AddDays(1);
							dt.Rows.Add(drTemp);
							drTemp = null;
						}
					}
					else
					{
						DateTime dt1 = (DateTime)dt.Rows[i]["page_day"];
						DateTime dt2 = (DateTime)dt.Rows[i + 1]["page_day"];

						if (dt1.AddDays(1) != dt2)
						{
							DataRow drTemp = dt.NewRow();
							drTemp["page_count"] = 0;
							drTemp["page_day"] = dt1.AddDays(1);
							dt.Rows.InsertAt(drTemp, (i + 1));
							drTemp = null;
						}
					}
				}
			}
		}

		private static void InsertHours(ref DataTable dt)
		{
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				// Add any rows necessary at the beginning with 0 count
				if (i == 0 && (int)dt.Rows[i]["page_hour"] > 0)
				{
					DataRow drTemp = dt.NewRow();
					drTemp["page_count"] = 0;
					drTemp["page_hour"] = 0;
					dt.Rows.InsertAt(drTemp, 0);
					drTemp = null;

					//Since there was added a blank row to the beginning of the report start from the beginning again
					i = -1;
				}
				else
				{
					if ((i + 1) == dt.Rows.Count)
					{
						if ((int)dt.Rows[i]["page_hour"] < 23)
						{
							DataRow drTemp = dt.NewRow();
							drTemp["page_count"] = 0;
							drTemp["page_hour"] = ((int)dt.Rows[i]["page_hour"]) + 1;
							dt.Rows.Add(drTemp);
							drTemp = null;
						}
					}
					else
					{
						int int1 = (int)dt.Rows[i]["page_hour"];
						int int2 = (int)dt.Rows[i + 1]["page_hour"];

						if ((int1 + 1) != int2)
						{
							DataRow drTemp = dt.NewRow();
							drTemp["page_count"] = 0;
							drTemp["page_hour"] = int1 + 1;
							dt.Rows.InsertAt(drTemp, (i + 1));
							drTemp = null;
						}
					}
				}
			}
		}
	}
}
