using System;
using System.Collections.Generic;
using System.Data;

using serverlib.Reports.KioskHeartbeats;
using serverlib.Users.Roles;
using UtilityFunctions = serverlib.Database.UtilityFunctions;

namespace serverlib.Reports.KioskUptimeChart
{
	/// <summary>
	/// How much of each day, week or month of a range the kiosks were up: a kiosk counts as up from
	/// each heartbeat until its next heartbeat would be late (the heartbeat report's rule), and a
	/// period that has not ended yet counts up to now. One table per kiosk, named "kiosk :: unit",
	/// with the kiosk's id as the extended property kiosk_id and the columns day, week or month (the
	/// period's label) and uptime_percent. The caller's KIDs must all belong to the requested scope.
	/// </summary>
	public static class KioskUptimeChart
	{
		public static DataSet RunSiteReport(UserToken ut, Int32 SiteId, Int32[] KIDs, DateTime Start, DateTime End, ReportMode Mode, KioskTimezoneType ktt, IDbConnection dbc)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewSiteUptimeChart, SiteId, RoleAccessType.Site))
			{
				throw new TokenPermissionException(RolePerms.ViewSiteUptimeChart);
			}
			CheckMembers(KIDs, Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, true, dbc), "site", SiteId);
			return RunReport(KIDs, Start, End, Mode, ktt, dbc);
		}

		public static DataSet RunGroupReport(UserToken ut, Int32 GroupId, Int32[] KIDs, DateTime Start, DateTime End, ReportMode Mode, KioskTimezoneType ktt, IDbConnection dbc)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewGroupUptimeChart, GroupId, RoleAccessType.Group))
			{
				throw new TokenPermissionException(RolePerms.ViewGroupUptimeChart);
			}
			CheckMembers(KIDs, Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, true, dbc), "group", GroupId);
			return RunReport(KIDs, Start, End, Mode, ktt, dbc);
		}

		public static DataSet RunProjectReport(UserToken ut, Int32 ProjectId, Int32[] KIDs, DateTime Start, DateTime End, ReportMode Mode, KioskTimezoneType ktt, IDbConnection dbc)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewProjectUptimeChart, ProjectId, RoleAccessType.Project))
			{
				throw new TokenPermissionException(RolePerms.ViewProjectUptimeChart);
			}
			CheckMembers(KIDs, Projects.UtilityFunctions.GetKioskIdsForProjId(ProjectId, true, dbc), "project", ProjectId);
			return RunReport(KIDs, Start, End, Mode, ktt, dbc);
		}

		public static DataSet RunKioskReport(UserToken ut, Int32 KioskId, DateTime Start, DateTime End, ReportMode Mode, KioskTimezoneType ktt, IDbConnection dbc)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewProjectUptimeChart, Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId, dbc), RoleAccessType.Project))
			{
				throw new TokenPermissionException(RolePerms.ViewProjectUptimeChart);
			}
			return RunReport(new Int32[] { KioskId }, Start, End, Mode, ktt, dbc);
		}

		/// <summary>
		/// Every requested id must be a member (inactive kiosks included); the first one that is not
		/// aborts the report.
		/// </summary>
		private static void CheckMembers(Int32[] KIDs, Int32[] Members, String Scope, Int32 ScopeId)
		{
			foreach (Int32 KID in KIDs)
			{
				if (Array.IndexOf(Members, KID) < 0)
				{
					throw new ArgumentException(String.Format("Kiosk id '{0}' is not a member of {1} id '{2}'.", KID, Scope, ScopeId), "KIDs");
				}
			}
		}

		private static DataSet RunReport(Int32[] KIDs, DateTime Start, DateTime End, ReportMode Mode, KioskTimezoneType ktt, IDbConnection dbc)
		{
			String timeField = HeartbeatReport.GetFieldNameForKTT(ktt);
			String periodColumn = Mode == ReportMode.Weekly ? "week" : (Mode == ReportMode.Monthly ? "month" : "day");
			// A heartbeat of the day before the range can still cover its first minutes.
			String sql = "SELECT " + timeField + ", heartbeat_interval FROM tbl_heartbeat "
				+ "WHERE kiosk_id = ? AND " + timeField + " >= ? AND " + timeField + " <= ? ORDER BY " + timeField;
			String from = UtilityFunctions.GetStandardISODateTimeString(Start.Date.AddDays(-1), UtilityFunctions.ISODateTimeMode.BeginingofDay, false);
			String to = UtilityFunctions.GetStandardISODateTimeString(End, UtilityFunctions.ISODateTimeMode.EndofDay, false);

			DataSet ds = new DataSet("KioskUptime");
			foreach (Int32 KID in KIDs)
			{
				String kioskName, unitName;
				Kiosks.UtilityFunctions.GetKioskNameFromID(KID, dbc, out kioskName, out unitName);

				// The times the kiosk was up, joined where they overlap.
				List<KeyValuePair<DateTime, DateTime>> upTimes = new List<KeyValuePair<DateTime, DateTime>>();
				foreach (DataRow hb in UtilityFunctions.GetDataTableWithValues(dbc, sql, KID, from, to).Rows)
				{
					if (hb[0] == DBNull.Value)
					{
						continue;
					}
					DateTime received = (DateTime)hb[0];
					DateTime until = HeartbeatReport.CalcMaxNextHBTime(received, hb[1] == DBNull.Value ? 0 : Convert.ToInt32(hb[1]));
					if (upTimes.Count > 0 && received <= upTimes[upTimes.Count - 1].Value)
					{
						DateTime last = upTimes[upTimes.Count - 1].Value;
						upTimes[upTimes.Count - 1] = new KeyValuePair<DateTime, DateTime>(upTimes[upTimes.Count - 1].Key, until > last ? until : last);
					}
					else
					{
						upTimes.Add(new KeyValuePair<DateTime, DateTime>(received, until));
					}
				}

				DataTable dt = new DataTable(kioskName + " :: " + unitName);
				dt.ExtendedProperties["kiosk_id"] = KID;
				dt.Columns.Add(periodColumn, typeof(String));
				dt.Columns.Add("uptime_percent", typeof(Double));
				for (DateTime periodStart = Start.Date; periodStart <= End.Date; )
				{
					DateTime periodEnd = Mode == ReportMode.Weekly ? periodStart.AddDays(7 - (7 + periodStart.DayOfWeek - System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek) % 7)
						: (Mode == ReportMode.Monthly ? new DateTime(periodStart.Year, periodStart.Month, 1).AddMonths(1) : periodStart.AddDays(1));
					if (periodEnd > End.Date.AddDays(1))
					{
						periodEnd = End.Date.AddDays(1);
					}
					// Only the part of the period that has passed is measured; a period still to
					// come has no row.
					DateTime measuredEnd = periodEnd < DateTime.Now ? periodEnd : DateTime.Now;
					if (measuredEnd > periodStart)
					{
						double upMinutes = 0;
						foreach (KeyValuePair<DateTime, DateTime> up in upTimes)
						{
							DateTime s = up.Key > periodStart ? up.Key : periodStart;
							DateTime e = up.Value < measuredEnd ? up.Value : measuredEnd;
							if (e > s)
							{
								upMinutes += (e - s).TotalMinutes;
							}
						}
						String label = Mode == ReportMode.Monthly ? periodStart.ToString("Y") : periodStart.ToShortDateString();
						dt.Rows.Add(label, upMinutes * 100.0 / (measuredEnd - periodStart).TotalMinutes);
					}
					periodStart = periodEnd;
				}
				ds.Tables.Add(dt);
			}
			return ds;
		}
	}
}
