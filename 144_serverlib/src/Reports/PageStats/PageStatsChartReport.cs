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
