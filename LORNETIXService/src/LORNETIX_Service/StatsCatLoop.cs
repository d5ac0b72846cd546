/*
 * Periodically reconciles the rows of tbl_kiosk_stats_det_cat for each active site with the
 * statistics-category ACLs that changed since they were last processed. A one-shot timer sets a
 * flag that MainLoop polls once a second. On a run, MainLoop opens a database connection and calls
 * SiteLoop, which walks StatsLoop, GetACLListForSite and ACLWork, and MainLoop then re-arms the
 * timer. One budget counter is passed by reference through these methods and reduced for SQL
 * statements, and KeepDoingWork ends the run on an exhausted budget, a time limit or ShouldStop,
 * pausing at set intervals. Settings come from the global ini file; some are re-read on every
 * call, some are cached for ten seconds and some for the object's lifetime.
 */
namespace LORNETIX_Service
{
	#region Namespaces

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics;
	using System.Threading;
	using System.Timers;
	using serverlib.DormeRo.ACL;
	using serverlib.Statistics.Categories.ACL;
	using serverlib.Database;

	#endregion Namespaces

	internal class StatsCatLoop : IKWSSThread
	{
		#region Private Fields

		/// <summary>
		/// Serializes every ini-backed setting getter and the cache fields that SqlMaxMinutes,
		/// SqlUpdatesBeforePause and SqlUpdatesPauseLength fill.
		/// </summary>
		private readonly object lockobject = new object();

		private System.Timers.Timer tmrDoWork;
		/// <summary>
		/// Budget value at the most recent pause; KeepDoingWork measures the statements since then
		/// against SqlUpdatesBeforePause, and SiteLoop resets it at the start of each run.
		/// </summary>
		private long lastpausecount;

		#endregion Private Fields

		#region Constructors

		public StatsCatLoop()
		{
			LastDebugRead = DateTime.MinValue;
			LastDebugValue = false;
			ShouldStop = false;
			RunCheckNow = false;

			tmrDoWork = new System.Timers.Timer();
			// MainLoop overwrites this with two minutes before the first start, so Minutes only
			// governs later runs.
			tmrDoWork.Interval = (Minutes * 60 * 1000);
			// A one-shot timer cannot start a second run while one is in progress, and the gap
			// between runs is counted from the end of the previous run.
			tmrDoWork.AutoReset = false;
			tmrDoWork.Elapsed += new System.Timers.ElapsedEventHandler(tmrDoWork_Elapsed);
		}

		#endregion Constructors

		#region Private object fields

		/// <summary>
		/// Each of these objects is both the lock for its property and, once a value has been set,
		/// the boxed value itself; until then the getters return their default.
		/// </summary>
		private object _lastdebugreadobj = new object();

		private object _lastdebugvalueobj = new object();

		private object _shouldstopobj = new object();

		private object _runcheckobj = new object();

		#endregion Private object fields

		#region Properties

		private bool Debug
		{
			get
			{
				lock (lockobject)
				{
					try
					{
						// Within ten seconds of the last ini read, the cached value is returned,
						// so frequent debug logging does not read the ini each time.
						if (LastDebugRead.AddSeconds(10) >= DateTime.Now)
							return LastDebugValue;

						// The timestamp is set before reading, so a failed read is not retried for
						// ten seconds; the catch returns false but leaves the older LastDebugValue
						// in place.
						LastDebugRead = DateTime.Now;

						CS_Utility_Lib.IniFile iniSettings = Globals.SettingsIni;
						if (iniSettings == null)
						{
							LastDebugValue = false;
							return false;
						}

						object readDebug = iniSettings.GetInteger(string.Empty,
															 "fenlemex_statscatloop_debug",
															 0);

						if (readDebug == null || readDebug.GetType() != typeof(int))
						{
							LastDebugValue = false;
							return false;
						}

						// Any positive integer turns debug-only logging on; zero or a negative
						// value turns it off.
						LastDebugValue = Convert.ToInt32(readDebug) > 0;

						return LastDebugValue;
					}
					catch (Exception)
					{
						return false;
					}
				}
			}
		}

		private int SqlTimeout
		{
			get
			{
				lock (lockobject)
				{
					try
					{
						// This value is not cached, so every query uses the current ini value,
						// with 300 as the fallback in every failure case.
						CS_Utility_Lib.IniFile iniSettings = Globals.SettingsIni;
						if (iniSettings == null)
							return 300;

						object readTimeout = iniSettings.GetInteger(string.Empty,
															 "fenlemex_statscatloop_sqltimeout",
															 300);

						if (readTimeout == null ||
							readTimeout.GetType() != typeof(int))
						{
							return 300;
						}

						return Convert.ToInt32(readTimeout);
					}
					catch (Exception)
					{
						return 300;
					}
				}
			}
		}

		private int Minutes
		{
			get
			{
				lock (lockobject)
				{
					try
					{
						CS_Utility_Lib.IniFile iniSettings = Globals.SettingsIni;
						if (iniSettings == null)
							return 5;

						object readTimeout = iniSettings.GetInteger(string.Empty,
															 "fenlemex_statscatloop_minutes",
															 5);

						if (readTimeout == null ||
							readTimeout.GetType() != typeof(int))
						{
							return 5;
						}

						// The result is multiplied by 60000 wherever the timer is armed; for
						// example, 5 gives 300000 ms.
						return Convert.ToInt32(readTimeout);
					}
					catch (Exception)
					{
						return 5;
					}
				}
			}
		}

		private DateTime LastDebugRead
		{
			get
			{
				bool _lockthistaken = false;
				object _lockthisobj = _lastdebugreadobj;
				try
				{
					System.Threading.Monitor.Enter(_lockthisobj, ref _lockthistaken);
					// The field holds the boxed DateTime; the plain lock object it starts with is
					// not a DateTime, so MinValue is returned until the constructor's assignment.
					return (_lastdebugreadobj == null || _lastdebugreadobj.GetType() != typeof(DateTime)
								? DateTime.MinValue
								: Convert.ToDateTime(_lastdebugreadobj));
				}
				finally
				{
					if (_lockthistaken)
						System.Threading.Monitor.Exit(_lockthisobj);
				}
			}
			set
			{
				bool _lockthistaken = false;
				object _lockthisobj = _lastdebugreadobj;
				try
				{
					System.Threading.Monitor.Enter(_lockthisobj, ref _lockthistaken);
					_lastdebugreadobj = value;
				}
				finally
				{
					if (_lockthistaken)
						System.Threading.Monitor.Exit(_lockthisobj);
				}
			}
		}

		private bool LastDebugValue
		{
			get
			{
				bool _lockthistaken = false;
				object _lockthisobj = _lastdebugvalueobj;
				try
				{
					System.Threading.Monitor.Enter(_lockthisobj, ref _lockthistaken);
					return (_lastdebugvalueobj != null && _lastdebugvalueobj.GetType() == typeof(bool)
								? Convert.ToBoolean(_lastdebugvalueobj)
								: false);
				}
				finally
				{
					if (_lockthistaken)
						System.Threading.Monitor.Exit(_lockthisobj);
				}
			}
			set
			{
				bool _lockthistaken = false;
				object _lockthisobj = _lastdebugvalueobj;
				try
				{
					System.Threading.Monitor.Enter(_lockthisobj, ref _lockthistaken);
					_lastdebugvalueobj = value;
				}
				finally
				{
					if (_lockthistaken)
						System.Threading.Monitor.Exit(_lockthisobj);
				}
			}
		}

		public bool ShouldStop
		{
			get
			{
				bool _lockthistaken = false;
				object _lockthisobj = _shouldstopobj;
				try
				{
					System.Threading.Monitor.Enter(_lockthisobj, ref _lockthistaken);
					return (_shouldstopobj != null && _shouldstopobj.GetType() == typeof(bool)
								? Convert.ToBoolean(_shouldstopobj)
								: false);
				}
				finally
				{
					if (_lockthistaken)
						System.Threading.Monitor.Exit(_lockthisobj);
				}
			}
			set
			{
				bool _lockthistaken = false;
				object _lockthisobj = _shouldstopobj;
				try
				{
					System.Threading.Monitor.Enter(_lockthisobj, ref _lockthistaken);
					_shouldstopobj = value;
				}
				finally
				{
					if (_lockthistaken)
						System.Threading.Monitor.Exit(_lockthisobj);
				}
			}
		}

		public Thread WorkerThread
		{
			get;
			set;
		}

		private bool RunCheckNow
		{
			get
			{
				bool _lockthistaken = false;
				object _lockthisobj = _runcheckobj;
				try
				{
					System.Threading.Monitor.Enter(_lockthisobj, ref _lockthistaken);
					return (_runcheckobj != null && _runcheckobj.GetType() == typeof(bool)
								? Convert.ToBoolean(_runcheckobj)
								: false);
				}
				finally
				{
					if (_lockthistaken)
						System.Threading.Monitor.Exit(_lockthisobj);
				}
			}
			set
			{
				bool _lockthistaken = false;
				object _lockthisobj = _runcheckobj;
				try
				{
					System.Threading.Monitor.Enter(_lockthisobj, ref _lockthistaken);
					_runcheckobj = value;
				}
				finally
				{
					if (_lockthistaken)
						System.Threading.Monitor.Exit(_lockthisobj);
				}
			}
		}

		private long SqlMaxUpdates
		{
			get
			{
				lock (lockobject)
				{
					try
					{
						CS_Utility_Lib.IniFile iniSettings = Globals.SettingsIni;
						if (iniSettings == null)
							return Int32.MaxValue;

						// The value is read as text and parsed as a 64-bit number, and it is not
						// cached, so a change takes effect at the next SiteLoop run.
						string tmpval = iniSettings.GetString(string.Empty,
															 "fenlemex_statscatloop_sql_max_updates",
															 Int64.MaxValue.ToString());

						long max;
						if (!Int64.TryParse(tmpval, out max))
							max = Int64.MaxValue;

						// Zero, negative or unparsable values all mean the run has no statement
						// limit.
						if (max < 1)
							max = Int64.MaxValue;

						return max;
					}
					catch (Exception)
					{
						return Int64.MaxValue;
					}
				}
			}

		}

		private int SqlMaxMinutes
		{
			get
			{
				lock (lockobject)
				{
					try
					{
						// The value is cached for ten seconds because KeepDoingWork calls this
						// getter after nearly every statement.
						if (_sqlmaxminutesread.AddSeconds(10) >= DateTime.UtcNow)
							return _sqlmaxminutesval;

						_sqlmaxminutesread = DateTime.UtcNow;

						CS_Utility_Lib.IniFile iniSettings = Globals.SettingsIni;
						if (iniSettings == null)
						{
							_sqlmaxminutesval = Int32.MaxValue;
							return _sqlmaxminutesval;
						}

						int max = iniSettings.GetInteger(string.Empty,
															 "fenlemex_statscatloop_sql_max_minutes",
															 Int32.MaxValue);

						// Values below 1 switch off the time limit for a run.
						if (max < 1)
							max = Int32.MaxValue;

						_sqlmaxminutesval = max;

						return _sqlmaxminutesval;
					}
					catch (Exception)
					{
						// On an exception the cache fields are left as they were, so the next call
						// retries the read.
						return Int32.MaxValue;
					}
				}
			}
		}
		private DateTime _sqlmaxminutesread = DateTime.MinValue;
		private int _sqlmaxminutesval = Int32.MaxValue;

		private long SqlUpdatesBeforePause
		{
			get
			{
				lock (lockobject)
				{
					// Once filled, this cache is never cleared, so a changed ini value only
					// applies to a new StatsCatLoop instance.
					if (_sqlupdatesbeforepause != null)
						return _sqlupdatesbeforepause.Value;

					try
					{
						CS_Utility_Lib.IniFile iniSettings = Globals.SettingsIni;
						if (iniSettings == null)
						{
							_sqlupdatesbeforepause = new long?(500);
							return 500;
						}

						string tmpval = iniSettings.GetString(string.Empty,
															 "fenlemex_statscatloop_sql_updates_before_pause",
															 (500L).ToString());

						long max;
						if (!Int64.TryParse(tmpval, out max))
							max = 500;

						if (max < 1)
							max = 500;

						_sqlupdatesbeforepause = new long?(max);

						return _sqlupdatesbeforepause.Value;
					}
					catch (Exception)
					{
						_sqlupdatesbeforepause = new long?(500);
						return 500;
					}
				}
			}
		}
		private long? _sqlupdatesbeforepause = null;

		private int SqlUpdatesPauseLength
		{
			get
			{
				lock (lockobject)
				{
					if (_sqlupdatespauselength != null)
						return _sqlupdatespauselength.Value;

					try
					{
						CS_Utility_Lib.IniFile iniSettings = Globals.SettingsIni;
						if (iniSettings == null)
						{
							_sqlupdatespauselength = new int?(500);
							return 500;
						}

						int max = iniSettings.GetInteger(string.Empty,
															 "fenlemex_statscatloop_sql_updates_pause_length",
															 500);
						// Zero is accepted and gives Thread.Sleep(0); only negative values fall
						// back to 500 ms.
						if (max < 0)
							max = 500;

						_sqlupdatespauselength = new int?(max);

						return _sqlupdatespauselength.Value;
					}
					catch (Exception)
					{
						_sqlupdatespauselength = new int?(500);
						return 500;
					}
				}
			}
		}
		private int? _sqlupdatespauselength = null;

		#endregion Properties

		public void MainLoop()
		{
			// Locking on the timer keeps this start and the re-arm in the finally block from
			// changing the interval at the same time.
			lock (tmrDoWork)
			{
				tmrDoWork.Interval = (120 * 1000);
				tmrDoWork.Start();
				LogEvent("Update thread started.  Work scheduled for 2 minutes.", EventLogEntryType.Information);
			}

			while (!ShouldStop)
			{
				try
				{
					// The timer thread sets this flag in tmrDoWork_Elapsed, and the loop polls it
					// here once a second.
					if (RunCheckNow)
					{
						LogEvent("Starting work.", EventLogEntryType.Information);
						using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
						{
							if (dbc == null)
							{
								LogEvent("Failed to create a database connection.", EventLogEntryType.Error);
								// continue still runs the finally block, which clears the flag and
								// re-arms the timer, so the next attempt comes after Minutes
								// rather than immediately.
								continue;
							}

							dbc.Open();

							LogEvent("Successfully created and opened a database connection.", EventLogEntryType.Information, true);
							SiteLoop(dbc);
						}
						LogEvent("Finished work.", EventLogEntryType.Information);
					}
				}
				catch (ThreadAbortException)
				{
					// The abort is rethrown so it ends the thread instead of being logged by the
					// general catch and swallowed.
					throw;
				}
				catch (Exception ex)
				{
					LogEvent("An exception occurred in FENLEMEX.StatsCatLoop.MainLoop().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
				}
				finally
				{
					// The timer is re-armed only after a run was attempted, whether the run
					// finished, stopped early or threw.
					if (RunCheckNow)
					{
						RunCheckNow = false;
						lock (tmrDoWork)
						{
							tmrDoWork.Interval = (Minutes * 60 * 1000);
							tmrDoWork.Start();
						}
					}

					// This one-second poll also limits how long ShouldStop takes to end an idle
					// loop.
					Thread.Sleep(1000);
				}
			}
		}

		void tmrDoWork_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Runs on a timer thread and only raises the flag, so all database work stays on the
			// thread that runs MainLoop.
			LogEvent("Timer fired.", EventLogEntryType.Information, true);
			RunCheckNow = true;
		}
		
		private void SiteLoop(IDbConnection dbc)
		{
			LogEvent("SiteLoop() called.", EventLogEntryType.Information, true);
			string query = "SELECT site_id FROM tbl_site WHERE active = 1";

			using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(query, SqlTimeout, dbc))
			{
				if (dt == null || dt.Rows.Count < 1)
					return;

				// The minus one charges the site query itself; for example, SqlMaxUpdates 1000
				// leaves 999 statements, and Int64.MaxValue cannot overflow here.
				long SQLDecrementer = SqlMaxUpdates - 1;
				// Starting at the full budget puts the first pause SqlUpdatesBeforePause
				// statements into the run.
				this.lastpausecount = SQLDecrementer;

				// One stopwatch covers all sites, so SqlMaxMinutes limits the whole run rather
				// than each site.
				Stopwatch SQLTimer = Stopwatch.StartNew();

				foreach (DataRow dr in dt.Rows)
				{
					// Checked before each site, so a stop leaves the remaining sites for the next
					// timer run.
					if (!KeepDoingWork(SQLTimer, SQLDecrementer))
						return;

					if (dr["site_id"] != null && dr["site_id"] != DBNull.Value)
					{
						int siteID = Convert.ToInt32(dr["site_id"]);
						// The budget is passed by ref so that statements for all sites draw on the
						// same counter.
						StatsLoop(siteID, dbc, SQLTimer, ref SQLDecrementer);

					}
				} // foreach (DataRow dr in dt.Rows)
			} // DataTable dt

			LogEvent("SiteLoop finished.", EventLogEntryType.Information, true);
		}

		private void StatsLoop(int siteID, IDbConnection dbc, Stopwatch SQLTimer, ref long SQLDecrementer)
		{
			LogEvent("StatsLoop() called for siteID '" + siteID.ToString() + ".", EventLogEntryType.Information, true);
			StatsCategoryACL[] arrACL;
			Dictionary<int, string> aclGuids;

			//check each entry in tbl_kiosk_stats_cat_acl_main
			//where tbl_kiosk_stats_cat_acl_main.acl_update_guid != tbl_kiosk_stats_cat_acl_main.process_acl_guid
			GetACLListForSite(siteID, dbc, SQLTimer, ref SQLDecrementer, out arrACL, out aclGuids);
			// This must come before arrACL.Length, because GetACLListForSite leaves arrACL null
			// when it stops right after its query; an exhausted budget or time limit still holds
			// here and returns first.
			if (!KeepDoingWork(SQLTimer, SQLDecrementer))
				return;

			if (arrACL.Length < 1)
				return;

			// siteID is an int, so the concatenation yields a plain numeric literal.
			string query = "SELECT kiosk_stats_det_id, screen_url FROM tbl_kiosk_stats_det " +
						   "WHERE kiosk_id IN (SELECT tbl_kiosk.kiosk_id FROM tbl_kiosk INNER JOIN tbl_project " +
						   "ON tbl_kiosk.project_ID = tbl_project.Project_ID WHERE " +
						   "tbl_project.site_id = " + siteID.ToString() + ")";

			using (DataTable dtStatsDet = CS_Utility_Lib.Database.Utils.GetDataTable(query, SqlTimeout, dbc))
			{
				if (!KeepDoingWorkDecrement(SQLTimer, ref SQLDecrementer))
					return;

				foreach (DataRow drDet in dtStatsDet.Rows)
				{
					if (drDet["kiosk_stats_det_id"] != null && drDet["kiosk_stats_det_id"] != DBNull.Value
						&& drDet["screen_url"] != null && drDet["screen_url"] != DBNull.Value)
					{
						// Every detail row is checked against every pending ACL, so the statement
						// count grows as rows times ACLs.
						foreach (StatsCategoryACL currAcl in arrACL)
						{
							ACLWork(currAcl,
									Convert.ToInt32(drDet["kiosk_stats_det_id"]),
									Convert.ToString(drDet["screen_url"]),
									dbc,
									SQLTimer,
									ref SQLDecrementer);

							// This check also acts on the decrement that ACLWork makes without
							// checking on its delete path.
							if (!KeepDoingWork(SQLTimer, SQLDecrementer))
								return;
						} // foreach acl
					} // if row is valid
				} // foreach (DataRow drDet in dtStatsDet.Rows)
			} // dtStatsDet

			// Copying acl_update_guid into process_acl_guid marks each ACL as processed, so
			// GetACLListForSite skips it next time; an early return before this point leaves the
			// site's ACLs pending for a full retry.
			foreach (int aclID in aclGuids.Keys)
			{
				// The dictionary values are already SQL literals, either NULL or quoted, so no
				// quoting is added here.
				query = "UPDATE tbl_kiosk_stats_cat_acl_main SET process_acl_guid = " +
					aclGuids[aclID] +  " WHERE acl_id = " + aclID;
				CS_Utility_Lib.Database.Utils.ExecuteNonQuery(query, SqlTimeout, dbc);

				if (!KeepDoingWorkDecrement(SQLTimer, ref SQLDecrementer))
					return;
			}

			LogEvent("StatsLoop() finished.", EventLogEntryType.Information, true);
		}

		private void ACLWork(StatsCategoryACL acl, int statsDetID, string statsURL, IDbConnection dbc, Stopwatch SQLTimer, ref long SQLDecrementer)
		{
			string query = "SELECT * FROM tbl_kiosk_stats_det_cat WHERE kiosk_stats_det_id = " +
						   statsDetID + " AND acl_id = " + acl.ACLID;
			using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(query, SqlTimeout, dbc))
			{
				if (!KeepDoingWorkDecrement(SQLTimer, ref SQLDecrementer))
					return;

				bool urlAlowed;
				try
				{
					// The URL check runs only after the existing link rows are read and the query
					// is charged to the budget.
					urlAlowed = acl.URLAllowed(statsURL);
				}
				catch (UriFormatException)
				{
					//catch malformed URI getting passed to Uri class constructor
					LogEvent("Malformed URL in ACLWork().\r\n\r\n" + statsURL, EventLogEntryType.Warning);
					// A malformed URL returns before any change, so existing links for this row
					// and ACL stay as they are.
					return;
				}
				
				if (!urlAlowed)
				{
					if (dt.Rows.Count < 1)
						return; // not already linked, nothing to do

					//entry exists, but the URL is not allowed by this ACL, remove the existing row
					query = "DELETE FROM tbl_kiosk_stats_det_cat WHERE acl_id = " + acl.ACLID +
							" AND kiosk_stats_det_id = " + statsDetID;

					CS_Utility_Lib.Database.Utils.ExecuteNonQuery(query, SqlTimeout, dbc);
					// The decrement is made without KeepDoingWork; StatsLoop checks the budget as
					// soon as ACLWork returns.
					SQLDecrementer = SQLDecrementer - 1;

					return;
				} // if (!acl.URLAllowed(statsURL))

				//acl.URLAllowed(statsURL) is true, url is allowed
				foreach (DataRow dr in dt.Rows)
				{
					//update the stats_cat_id if it doesn't match with the ACL
					if (Convert.ToInt32(dr["stats_cat_id"]) != acl.StatisticsCategoryID)
					{
						// For example, with ACL category 7 and an existing row holding 3, that row
						// is set to 7; rows that already hold 7 cost nothing.
						query = "UPDATE tbl_kiosk_stats_det_cat SET stats_cat_id = " +
								acl.StatisticsCategoryID + " WHERE stats_det_cat_id = " +
								dr["stats_det_cat_id"];

						CS_Utility_Lib.Database.Utils.ExecuteNonQuery(query, SqlTimeout, dbc);
						if (!KeepDoingWorkDecrement(SQLTimer, ref SQLDecrementer))
							return;
					} // if stats_cat_id needs updated
				} // foreach (DataRow dr in dt.Rows)

				// Any existing row means the link is present, so only zero rows fall through to
				// the insert.
				if (dt.Rows.Count > 0)
					return; // done if update occurred, or no update needed
			} // DataTable dt

			//no row exists, insert one
			query = "INSERT INTO tbl_kiosk_stats_det_cat (kiosk_stats_det_id, stats_cat_id, acl_id) " +
					"VALUES(" + statsDetID + ", " + acl.StatisticsCategoryID + ", " + acl.ACLID + ")";
			// For example, detail row 12 with ACL 4 of category 7 inserts VALUES(12, 7, 4).
			CS_Utility_Lib.Database.Utils.ExecuteNonQuery(query, SqlTimeout, dbc);

			// The result is ignored, because the caller's next KeepDoingWork sees the same budget.
			KeepDoingWorkDecrement(SQLTimer, ref SQLDecrementer);
		}

		private void GetACLListForSite(int siteID, IDbConnection dbc, Stopwatch SQLTimer, ref long SQLDecrementer,
										out StatsCategoryACL[] arrACL, out Dictionary<int, string> aclGuids)
		{
			LogEvent("GetACLListForSite() called for siteID '" + siteID + "'.", EventLogEntryType.Information, true);
			arrACL = null;
			aclGuids = null;

			// The two NULL clauses are needed because <> is not true when either side is NULL;
			// together the three clauses select every ACL for the site whose two guids differ in
			// any way.
			string query = "SELECT tbl_kiosk_stats_cat_acl_main.acl_id, " +
							"tbl_kiosk_stats_cat_acl_main.acl_update_guid " +
							"FROM tbl_kiosk_stats_cat_acl_main " +
							"INNER JOIN tbl_kiosk_stats_cat_acl_site " +
							"ON tbl_kiosk_stats_cat_acl_main.acl_id " +
							"= tbl_kiosk_stats_cat_acl_site.acl_id " +
							"WHERE (tbl_kiosk_stats_cat_acl_site.site_id = " + siteID + ") " +
							"AND ((tbl_kiosk_stats_cat_acl_main.acl_update_guid IS NOT NULL " +
							"AND tbl_kiosk_stats_cat_acl_main.process_acl_guid IS NULL) OR " +
							"(tbl_kiosk_stats_cat_acl_main.acl_update_guid IS NULL " +
							"AND tbl_kiosk_stats_cat_acl_main.process_acl_guid IS NOT NULL) OR " +
							"(tbl_kiosk_stats_cat_acl_main.acl_update_guid <> " +
							"tbl_kiosk_stats_cat_acl_main.process_acl_guid))";
			using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(query, SqlTimeout, dbc))
			{
				if (!KeepDoingWorkDecrement(SQLTimer, ref SQLDecrementer))
					return;

				// The dictionary is keyed by acl_id, so a repeated acl_id in the result would make
				// Add throw, which MainLoop catches and logs.
				aclGuids = new Dictionary<int, string>(dt.Rows.Count);

				List<StatsCategoryACL> lstACL = new List<StatsCategoryACL>(dt.Rows.Count);
				StatsCategoryACL foundACL;
				foreach (DataRow dr in dt.Rows)
				{
					foundACL = new StatsCategoryACL(Convert.ToInt32(dr["acl_id"]));
					lstACL.Add(foundACL);

					// The value is stored as a ready SQL literal: NULL, or the guid in single
					// quotes with any embedded quote doubled, so a'b becomes 'a''b'.
					if (dr["acl_update_guid"] == null || dr["acl_update_guid"] == DBNull.Value)
						aclGuids.Add(foundACL.ACLID, "NULL");
					else
						aclGuids.Add(foundACL.ACLID, "'" + dr["acl_update_guid"].ToString().Replace("'", "''") + "'");

					// Each ACL row costs three budget units.
					SQLDecrementer = SQLDecrementer - 3;
					if (!KeepDoingWork(SQLTimer, SQLDecrementer))
					{
						// The list built so far is returned, and StatsLoop's next check sees the
						// same stop condition and returns before using it.
						arrACL = lstACL.ToArray();
						return;
					}
				}

				arrACL = lstACL.ToArray();
			}

			LogEvent("GetACLListForSite() finished.", EventLogEntryType.Information, true);
		}

		private bool KeepDoingWorkDecrement(Stopwatch SQLTimer, ref long SQLDecrementer)
		{
			// The budget is decremented before the check, so the statement just run counts against
			// the budget being checked.
			SQLDecrementer = SQLDecrementer - 1;

			return KeepDoingWork(SQLTimer, SQLDecrementer);
		}

		private bool KeepDoingWork(Stopwatch SQLTimer, long SQLDecrementer)
		{
			// A budget below 1 stops the run, so the last statement allowed is the one that brings
			// the budget to zero.
			if (SQLDecrementer < 1)
				return false;

			if (SQLTimer.Elapsed.TotalMinutes >= SqlMaxMinutes)
				return false;

			if (ShouldStop)
				return false;

			// For example, if the budget starts at 9999 and SqlUpdatesBeforePause is 500, the
			// thread sleeps when the budget reaches 9499, then again at 8999, and so on.
			if ((this.lastpausecount - SQLDecrementer) >= this.SqlUpdatesBeforePause)
			{
				this.lastpausecount = SQLDecrementer;
				Thread.Sleep(this.SqlUpdatesPauseLength);
			}

			return true;
		}

		private void LogEvent(string Message, EventLogEntryType EntryType)
		{
			LogEvent(Message, EntryType, false);
		}

		private void LogEvent(string Message, EventLogEntryType EntryType, bool DebugOnly)
		{
			// Debug-only messages are dropped unless Debug is on; all other messages are always
			// logged.
			if (DebugOnly && !Debug)
				return;
			
			Globals.LogEvent("LORNETIXService", "StatsCatLoop: " + Message, EntryType);
		}
	} // class StatsCatLoop
}
