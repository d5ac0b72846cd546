/*
 * Lists the kiosk sessions in a date range together with every page viewed in each, returned as
 * SessionPageList objects that hold SessionPageEntry items. Four public entry points each check
 * the token against the kiosk's project, the project, the group or the site. They then resolve the
 * kiosk ids and call RunReport. RunReport reads matching session master rows joined to kiosk
 * names. For each session it runs a second query for that session's detail rows on the same open
 * connection. Missing columns become null, DateTime.MinValue or -1. The result classes have
 * internal setters, so only this assembly fills them.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.Odbc;
using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using CS_Utility_Lib.Database;
using serverlib.Reports.SessionStats;
using serverlib.Reports.PageStats;

using serverlib.Kiosks;
using serverlib.Users.Roles;
using SitesUtilityFunctions = serverlib.Sites.UtilityFunctions;
using GroupsUtilityFunctions = serverlib.Groups.UtilityFunctions;
using ProjectsUtilityFunctions = serverlib.Projects.UtilityFunctions;

namespace serverlib.Reports.SessionPageListing
{
	public static class SessionPageListingReport
	{
		public static SessionPageList[] RunKioskReport(UserToken ut, int KID, DateTime StartDate, DateTime EndDate, KioskTimezoneType ktt)
		{
			// A single-kiosk report is authorised through the project the kiosk belongs to, using
			// the same permission as the project report.
			if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionPageListReport,
				ProjectsUtilityFunctions.GetProjectIdFromKioskId(KID), RoleAccessType.Project))
			{
				throw new TokenPermissionException();
			}

			return RunReport(new int[] { KID }, StartDate, EndDate, ktt);
		}

		public static SessionPageList[] RunProjectReport(UserToken ut, int PID, DateTime StartDate, DateTime EndDate, bool ShowInactive, KioskTimezoneType ktt)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskSessionPageListReport, PID, RoleAccessType.Project))
			{
				throw new TokenPermissionException();
			}

			int[] KIDS = ProjectsUtilityFunctions.GetKioskIdsForProjId(PID, ShowInactive);
			return RunReport(KIDS, StartDate, EndDate, ktt);
		}

		public static SessionPageList[] RunGroupReport(UserToken ut, int GID, DateTime StartDate, DateTime EndDate, bool ShowInactive, KioskTimezoneType ktt)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewGroupSessionPageListReport, GID, RoleAccessType.Group))
			{
				throw new TokenPermissionException();
			}

			int[] KIDS = GroupsUtilityFunctions.GetKioskIdsForGroupId(GID, ShowInactive);
			return RunReport(KIDS, StartDate, EndDate, ktt);
		}

		public static SessionPageList[] RunSiteReport(UserToken ut, int SID, DateTime StartDate, DateTime EndDate, bool ShowInactive, KioskTimezoneType ktt)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewSiteSessionPageListReport, SID, RoleAccessType.Site))
			{
				throw new TokenPermissionException();
			}

			int[] KIDS = SitesUtilityFunctions.GetKioskIdsForSiteId(SID, ShowInactive);
			return RunReport(KIDS, StartDate, EndDate, ktt);
		}

		/// <summary>
		/// Builds the result array in two levels: first sessions, then the pages of each session.
		/// </summary>
		private static SessionPageList[] RunReport(int[] KIDS, DateTime StartDate, DateTime EndDate, KioskTimezoneType ktt)
		{
			bool SFIsInUTC = false;
			bool EFIsInUTC = false;
			bool SPFIsInUTC = false;

			// DateTime Field name to lookup for date range selection, based on Kiosk vs Server timezone selection
			string SFname = SessionStatsReport.GetStartFieldNameForKTT(ktt, ref SFIsInUTC);
			// The session begin/end column names and the page timestamp column name all follow the
			// chosen timezone. Each lookup sets its own UTC flag for building its bound. These
			// lookups run before the empty-list check, so an unsupported timezone type throws even
			// when there are no kiosks.
			string EFname = SessionStatsReport.GetEndFieldNameForKTT(ktt, ref EFIsInUTC);
			string SPFname = PageStatsReport.GetFieldNameForKTT(ktt, ref SPFIsInUTC);

			if (KIDS.Length < 1)
			{
				// An empty kiosk list returns an empty array, whereas PageStatsReport returns null
				// in that case.
				return new SessionPageList[0];
			}

			List<SessionPageList> ret = new List<SessionPageList>();

			using (OdbcConnection dbc = UtilityFunctions.GetDBConnection())
			{
				dbc.Open();

				// A session is kept only if it starts on or after the beginning of StartDate and
				// ends on or before the end of EndDate, so a session that crosses either bound is
				// left out. Rows whose client_version is missing or not above 506 are also
				// excluded. Sessions come back ordered by start, end, duration, kiosk name and
				// unit name.
				string SQ = "SELECT tbl_kiosk_stats_master.*, " +
						"tbl_kiosk.kiosk_name, " +
						"tbl_kiosk.unit_name " +
						"FROM " +
						"tbl_kiosk_stats_master INNER JOIN tbl_kiosk " +
						"ON tbl_kiosk_stats_master.kiosk_id = tbl_kiosk.kiosk_id " +
						"WHERE " +
						"(tbl_kiosk_stats_master.kiosk_id IN (" + UtilityFunctions.ConvertIntArrayToCS(KIDS) + ")) AND " +
                        "(tbl_kiosk_stats_master." + SFname + " >= '" + UtilityFunctions.GetStandardISODateTimeString(StartDate, UtilityFunctions.ISODateTimeMode.BeginingofDay, SFIsInUTC) + "') AND " +
                        "(tbl_kiosk_stats_master." + EFname + " <= '" + UtilityFunctions.GetStandardISODateTimeString(EndDate, UtilityFunctions.ISODateTimeMode.EndofDay, EFIsInUTC) + "') AND " +
						"(tbl_kiosk_stats_master.client_version IS NOT NULL) AND " +
						"(tbl_kiosk_stats_master.client_version > 506) " +
						"ORDER BY " +
						"tbl_kiosk_stats_master." + SFname + ", " +
						"tbl_kiosk_stats_master." + EFname + ", " +
						"tbl_kiosk_stats_master.session_duration, " +
						"tbl_kiosk.kiosk_name, " +
						"tbl_kiosk.unit_name";

				DataTable dt = Utils.GetDataTable(SQ, dbc);
				
				// Each session triggers one more query, so N sessions cost N+1 queries on the one
				// open connection.
				foreach (DataRow sessionrow in dt.Rows)
				{
					SessionPageList spl = new SessionPageList();

					if (sessionrow["kiosk_name"] == null || sessionrow["kiosk_name"] == System.DBNull.Value)
					{
						spl.KioskName = null;
					}
					else
					{
						spl.KioskName = System.Convert.ToString(sessionrow["kiosk_name"]);
					}

					// A missing begin or end time becomes DateTime.MinValue and a missing duration
					// becomes -1. Callers must check for these values rather than for null.
					if (sessionrow[SFname] == null || sessionrow[SFname] == System.DBNull.Value)
					{
						spl.SessionBeginTime = DateTime.MinValue;
					}
					else
					{
						spl.SessionBeginTime = System.Convert.ToDateTime(sessionrow[SFname]);
					}

					if (sessionrow["session_duration"] == null || sessionrow["session_duration"] == System.DBNull.Value)
					{
						spl.SessionDuration = -1;
					}
					else
					{
						spl.SessionDuration = System.Convert.ToInt32(sessionrow["session_duration"]);
					}

					if (sessionrow[EFname] == null || sessionrow[EFname] == System.DBNull.Value)
					{
						spl.SessionEndTime = DateTime.MinValue;
					}
					else
					{
						spl.SessionEndTime = System.Convert.ToDateTime(sessionrow[EFname]);
					}

					if (sessionrow["session_guid"] == null || sessionrow["session_guid"] == System.DBNull.Value)
					{
						spl.SessionGuid = null;
					}
					else
					{
						spl.SessionGuid = System.Convert.ToString(sessionrow["session_guid"]);
					}

					if (sessionrow["unit_name"] == null || sessionrow["unit_name"] == System.DBNull.Value)
					{
						spl.UnitName = null;
					}
					else
					{
						spl.UnitName = System.Convert.ToString(sessionrow["unit_name"]);
					}

					// Detail rows are matched only by session_guid plus the same client_version
					// filter, not by kiosk or date. Every page of a selected session is listed,
					// ordered by page timestamp, then level, time on page, title and URL.
					string SQ2 = "SELECT * FROM tbl_kiosk_stats_det WHERE " +
						"(session_guid='" + UtilityFunctions.SmartFixStr(spl.SessionGuid, false) + "') AND " +
						"(client_version IS NOT NULL) AND " +
						"(client_version > 506) " +
						"ORDER BY " + SPFname + ", screen_level, time_on_page, screen_title, screen_url";

					DataTable dt2 = Utils.GetDataTable(SQ2, dbc);
					foreach (DataRow dr2 in dt2.Rows)
					{
						SessionPageEntry spe = new SessionPageEntry();

						// As with the session fields, a missing count, level or time becomes -1
						// and a missing timestamp becomes DateTime.MinValue.
						if (dr2["print_count"] == null || dr2["print_count"] == System.DBNull.Value)
						{
							spe.PrintCount = -1;
						}
						else
						{
							spe.PrintCount = System.Convert.ToInt32(dr2["print_count"]);
						}

						if (dr2["screen_level"] == null || dr2["screen_level"] == System.DBNull.Value)
						{
							spe.ScreenLevel = -1;
						}
						else
						{
							spe.ScreenLevel = System.Convert.ToInt32(dr2["screen_level"]);
						}

						if (dr2[SPFname] == null || dr2[SPFname] == System.DBNull.Value)
						{
							spe.ScreenTimestamp = DateTime.MinValue;
						}
						else
						{
							spe.ScreenTimestamp = System.Convert.ToDateTime(dr2[SPFname]);
						}

						if (dr2["screen_title"] == null || dr2["screen_title"] == System.DBNull.Value)
						{
							spe.ScreenTitle = null;
						}
						else
						{
							spe.ScreenTitle = System.Convert.ToString(dr2["screen_title"]);
						}

						if (dr2["screen_url"] == null || dr2["screen_url"] == System.DBNull.Value)
						{
							spe.ScreenUrl = null;
						}
						else
						{
							spe.ScreenUrl = System.Convert.ToString(dr2["screen_url"]);
						}

						if (dr2["session_guid"] == null || dr2["session_guid"] == System.DBNull.Value)
						{
							spe.SessionGuid = null;
						}
						else
						{
							spe.SessionGuid = System.Convert.ToString(dr2["session_guid"]);
						}

						if (dr2["time_on_page"] == null || dr2["time_on_page"] == System.DBNull.Value)
						{
							spe.TimeOnPage = -1;
						}
						else
						{
							spe.TimeOnPage = System.Convert.ToInt32(dr2["time_on_page"]);
						}

						// Entries go straight into the internal list; PageEntries copies it on
						// read.
						spl._entries.Add(spe);
					}

					ret.Add(spl);
				}

				// The using block disposes the connection in any case; this Close only runs when
				// no exception was thrown.
				dbc.Close();
			}

			return ret.ToArray();
		}
	}

	// This class is used to return the list of summary data from the session overview query
	public class SessionPageList
	{
		/// <summary>
		/// The default values match the values RunReport writes for missing columns, so an unset
		/// property and a DBNull column look the same.
		/// </summary>
		private string _kioskName = null;
		private string _unitName = null;
		private string _session_guid = null;
		private DateTime _session_begin_ts = DateTime.MinValue;
		private DateTime _session_end_ts = DateTime.MinValue;
		private int _session_duration = -1;

		public string KioskName { get { return _kioskName; } internal set { _kioskName = value; } }
		public string UnitName { get { return _unitName; } internal set { _unitName = value; } }
		public string SessionGuid { get { return _session_guid; } internal set{_session_guid = value;}}
		public DateTime SessionBeginTime { get { return _session_begin_ts; } internal set{_session_begin_ts = value;}}
		public DateTime SessionEndTime { get { return _session_end_ts; } internal set{_session_end_ts = value;}}
		public int SessionDuration { get { return _session_duration; } internal set { _session_duration = value; } }

		/// <summary>
		/// RunReport fills this list directly. PageEntries builds a new array on every read, so
		/// changing that array does not change the list.
		/// </summary>
		internal List<SessionPageEntry> _entries = new List<SessionPageEntry>();
		public SessionPageEntry[] PageEntries { get { return _entries.ToArray();} }
	}

	/// <summary>
	/// One viewed page within a session. A value of -1 or DateTime.MinValue means the column was
	/// absent in the database.
	/// </summary>
	public class SessionPageEntry
	{
		private string _session_guid = null;
		private DateTime _screen_timestamp = DateTime.MinValue;
		private string _screen_title = null;
		private string _screen_url = null;
		private int _time_on_page = -1;
		private int _screen_level = -1;
		private int _print_count = -1;

		public string SessionGuid { get { return _session_guid; } internal set { _session_guid = value; } }
		public DateTime ScreenTimestamp { get { return _screen_timestamp; } internal set { _screen_timestamp = value; } }
		public string ScreenTitle { get { return _screen_title; } internal set { _screen_title = value; } }
		public string ScreenUrl { get { return _screen_url; } internal set { _screen_url = value; } }
		public int TimeOnPage { get { return _time_on_page; } internal set { _time_on_page = value; } }
		public int ScreenLevel { get { return _screen_level; } internal set { _screen_level = value; } }
		public int PrintCount { get { return _print_count; } internal set { _print_count = value; } }
	}
}
