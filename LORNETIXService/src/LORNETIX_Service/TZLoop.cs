#region USINGS

using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Timers;

using System.Data;

using CS_Utility_Lib;

using CS_Utility_Lib.Database;

#endregion

namespace LORNETIX_Service
{
	internal class TZLoop : IKWSSThread
	{
		//The lock object of this class
		private readonly object lockobject = new object();

		//Date format strings
		private const string Standard_ISO_DateFString = @"s";

		//A class instead of a struct because of null checks
		private class KioskTimeZone : IComparable<LORNETIX_Service.TZLoop.KioskTimeZone>
		{
			/// <summary>
			/// Shared sentinel compared by reference; the conversion methods treat it as the
			/// server's local zone, and IsNullOrEmpty treats it the same as null.
			/// </summary>
			internal static readonly LORNETIX_Service.TZLoop.KioskTimeZone Empty = new KioskTimeZone();

			/// <summary>
			/// Sentinel defaults mark a record that was never filled from a tbl_kiosk_timezone row;
			/// GetTimeZoneForKioskID overwrites every field it reads.
			/// </summary>
			public long            KioskTimeZoneID = long.MinValue;
			public int             KioskID = int.MinValue;
			/// <summary>
			/// Bias is in minutes and is added to UTC to get kiosk time, so a zone 5 hours behind
			/// UTC stores -300 and 12:00 UTC becomes 07:00.
			/// </summary>
			public int             KioskTimeZoneBias = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
			public string          KioskTimeZoneSysID = string.Empty;
			public string          KioskTimeZoneDispName = string.Empty;
			public DateTime        TimeZoneRecievedTime = DateTime.MinValue;
			public bool            TimeZoneResolved = false;
			public TimeZoneInfo    TimeZoneInfo = TimeZoneInfo.Local;

			public DateTime UtcToKiosk(DateTime UTCTime)
			{
				// The kind must be Utc or ConvertTimeFromUtc throws; database values usually come
				// back as Unspecified.
				DateTime Ret = DateTime.SpecifyKind(UTCTime, DateTimeKind.Utc);

				// The bias fallback applies one fixed offset, so rows from the other side of a
				// daylight saving change come out an hour off; only a resolved TimeZoneInfo
				// follows the zone's rules.
				if((this.TimeZoneResolved && this.TimeZoneInfo != null) ||
					object.ReferenceEquals(this, LORNETIX_Service.TZLoop.KioskTimeZone.Empty))
				{//Use the dynamic method because we have resolved the timezone
					Ret = System.TimeZoneInfo.ConvertTimeFromUtc(Ret, this.TimeZoneInfo);
				}
				else
				{//Use the static bias
					//Adding a negative number will subtract, a positive number will add so by using
					// the a minus bias we will always have the correct direction
					Ret = Ret.AddMinutes(this.KioskTimeZoneBias);
				}

				return Ret;
			}

			public DateTime KioskToUtc(DateTime KioskTime)
			{
				// ConvertTimeToUtc with an explicit zone throws when the kind is Local, so the
				// value is forced to Unspecified first.
				DateTime Ret = DateTime.SpecifyKind(KioskTime, DateTimeKind.Unspecified);

				if((this.TimeZoneResolved && this.TimeZoneInfo != null) ||
					object.ReferenceEquals(this, LORNETIX_Service.TZLoop.KioskTimeZone.Empty))
				{//Use the dynamic method because we have resolved the timezone
					// A time that does not exist in the zone, such as one inside the skipped
					// spring-forward hour, is converted with the zone's standard offset.
					if(this.TimeZoneInfo.IsInvalidTime(Ret))
					{
						Ret = DateTime.SpecifyKind(Ret - this.TimeZoneInfo.BaseUtcOffset, DateTimeKind.Utc);
					}
					else
					{
						Ret = System.TimeZoneInfo.ConvertTimeToUtc(Ret, this.TimeZoneInfo);
					}
				}
				else
				{//Use the static bias
					//Adding a negative number will subtract, a positive number will add so by using
					// the a plus bias we will always have the correct direction
					Ret = Ret.AddMinutes(-this.KioskTimeZoneBias);
				}

				return Ret;
			}

			public static TimeZoneInfo LookupTimeZoneInfo(string tzName)
			{
				return LookupTimeZoneInfo(tzName, TimeSpan.Zero, false);
			}
			public static TimeZoneInfo LookupTimeZoneInfo(string tzName, TimeSpan tzBias)
			{
				return LookupTimeZoneInfo(tzName, tzBias, true);
			}

			/// <summary>
			/// Tries the registry id first and then the standard or daylight display names. With
			/// checkBias, a candidate must also have tzBias as its offset at the current moment, so
			/// a match can fail during only part of the year.
			/// </summary>
			private static TimeZoneInfo LookupTimeZoneInfo(string tzName, TimeSpan tzBias, bool checkBias)
			{
				if(tzName == null)
				{
					throw new ArgumentNullException("tzName");
				}

				TimeZoneInfo Ret = null;

				//First try to resolve by key
				try
				{
					Ret = TimeZoneInfo.FindSystemTimeZoneById(tzName);
				}
				catch(TimeZoneNotFoundException)
				{
					Ret = null;
				}

				if(Ret != null)
				{
					// If the id is found but its offset does not match, the name scan below still
					// runs, and it can return a different zone.
					if(!checkBias || Ret.GetUtcOffset(DateTime.Now) == tzBias)
					{//Return this one because either we don't care enough or its a match
						return Ret;
					}
				}

				//If we are here then we need to look at all of the time zones for a match
				foreach(TimeZoneInfo TempTZI in TimeZoneInfo.GetSystemTimeZones())
				{
					if(checkBias && TempTZI.GetUtcOffset(DateTime.Now) != tzBias)
					{//Not a match because we need to contend with the bias and they don't match
						continue;
					}

					if(TempTZI.StandardName == tzName)
					{//If this standard name is what we are looking for then return it
						return TempTZI;
					}

					if(TempTZI.SupportsDaylightSavingTime &&
						TempTZI.DaylightName == tzName)
					{//If this daylight saving name is what we are looking for then return it
						return TempTZI;
					}
				}

				//Toss a not found exception
				throw new TimeZoneNotFoundException("No time zone could be found with a name of '" + tzName + "'.");
			}

			public static bool IsNullOrEmpty(LORNETIX_Service.TZLoop.KioskTimeZone ktz)
			{
				if(ktz == null)
				{
					return true;
				}
				else if(object.ReferenceEquals(ktz, LORNETIX_Service.TZLoop.KioskTimeZone.Empty))
				{
					return true;
				}
				else return false;
			}

			/// <summary>
			/// Orders by bias and then by system id and ignores every other field. A null argument
			/// throws NullReferenceException.
			/// </summary>
			public int CompareTo(LORNETIX_Service.TZLoop.KioskTimeZone other)
			{
				int Ret;

				Ret = this.KioskTimeZoneBias.CompareTo(other.KioskTimeZoneBias);
				if(Ret != 0)
				{
					return Ret;
				}

				Ret = this.KioskTimeZoneSysID.CompareTo(other.KioskTimeZoneSysID);
				if(Ret != 0)
				{
					return Ret;
				}

				return 0;
			}
		}

		private System.Timers.Timer tmrDoWork;

		/// <summary>
		/// Settings are read here, so the first interval already reflects the minutes setting;
		/// MainLoop then sets a shorter first interval.
		/// </summary>
		public TZLoop()
		{
			this.LastDebugRead = DateTime.MinValue;
			this.LastDebugValue = false;
			this.ShouldStop = false;
			this.RunCheckNow = false;

			this.tmrDoWork = new System.Timers.Timer();
			// A Minutes value of zero or less makes the Interval setter throw, and any exception
			// thrown here escapes from the constructor.
			this.tmrDoWork.Interval = this.Minutes * 60 * 1000;
			// One-shot timer: MainLoop restarts it only after a run finishes, so runs never
			// overlap and each gap is measured from the end of the previous run.
			this.tmrDoWork.AutoReset = false;
			this.tmrDoWork.Elapsed += new ElapsedEventHandler(tmrDoWork_Elapsed);
		}

		/// <summary>
		/// Polls the flag once a second instead of doing work on the timer thread, so all database
		/// work stays on this thread and ShouldStop is checked between runs.
		/// </summary>
		public void MainLoop()
		{
			lock(this.tmrDoWork)
			{//Fire off an initial loop after starting
				this.tmrDoWork.Interval = 2 * 60 * 1000;
				this.tmrDoWork.Start();
				this.LogEvent("Update thread started.  Work scheduled for 2 minutes.", EventLogEntryType.Information);
			}

			while(!this.ShouldStop)
			{
				try
				{
					if(!this.RunCheckNow)
					{//We don't need to run iterate yet
						// The continue still goes through finally, so the one-second sleep also
						// paces the idle loop.
						continue;
					}

					this.LogEvent("Starting work.", EventLogEntryType.Information);

					using(System.Data.IDbConnection DBC = serverlib.Database.UtilityFunctions.GetDBConnection())
					{
						if(DBC == null)
						{
							this.LogEvent("Failed to create a database connection.", EventLogEntryType.Error);
							// RunCheckNow is still true here, so finally schedules the next
							// attempt a full interval later instead of retrying at once.
							continue;
						}

						DBC.Open();
						this.LogEvent("Successfully created and opened a database connection.", EventLogEntryType.Information, true);
						
						this.WorkLoop(DBC);
						
						this.LogEvent("Finished work.", EventLogEntryType.Information);
					}
				}
				catch(ThreadAbortException)
				{//Rethrow
					throw;
				}
				catch(Exception ex)
				{
					this.LogEvent("An exception occurred in FENLEMEX.TZLoop.MainLoop().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
				}
				finally
				{//If we need to start the timer again then do so here
					// This runs after failures as well as after successes, so an exception never
					// stops future runs.
					if(this.RunCheckNow)
					{
						this.RunCheckNow = false;

						lock(this.tmrDoWork)
						{
							this.tmrDoWork.Interval = this.Minutes * 60 * 1000;
							this.tmrDoWork.Start();
						}
					}

					//Sleep for 1 second to prevent the while loop from stealing all of the CPU
					Thread.Sleep(1000);
				}
			}
		}

		private void tmrDoWork_Elapsed(object sender, ElapsedEventArgs e)
		{
			this.LogEvent("Timer fired.", EventLogEntryType.Information, true);

			this.RunCheckNow = true;
		}

		private object _lastdebugreadobj = new object();
		/// <summary>
		/// The setting is cached for 10 seconds so that debug-only log calls do not reread the ini
		/// file every time.
		/// </summary>
		private bool Debug
		{
			get
			{
				lock(this.lockobject)
				{
					try
					{
						if(this.LastDebugRead.AddSeconds(10) < System.DateTime.Now)
						{//10 seconds since we last read the settings so read them again
							this.LastDebugRead = System.DateTime.Now;

							object TempObj;

							CS_Utility_Lib.IniFile Settings = Globals.SettingsIni;
							if(Settings == null)
							{//Can't go any further without settings
								this.LastDebugValue = false;
								return false;
							}

							TempObj = Settings.GetInteger(string.Empty, "fenlemex_tzupdate_debug", 0);
							if(TempObj == null || TempObj.GetType() != typeof(int))
							{//Failed to get a usable setting so keep the debug off
								this.LastDebugValue = false;
								return false;
							}
							else
							{//Save what the settings say
								this.LastDebugValue = ((int)TempObj) > 0;
							}
						}

						//Return the value that we know
						return this.LastDebugValue;
					}
					catch(Exception)
					{//Turn off debugging and don't log anything
						return false;
					}
				}
			}
		}

		private int SqlTimeout
		{
			get
			{
				lock(this.lockobject)
				{
					try
					{
						CS_Utility_Lib.IniFile Settings = Globals.SettingsIni;
						if(Settings == null)
						{//Can't possibly return anything useful
							return 300;
						}

						object TempObj = Settings.GetInteger(string.Empty, "fenlemex_tzupdate_sqltimeout", 300);
						if(TempObj == null || TempObj.GetType() != typeof(int))
						{//Can't get any settings so use the default
							return 300;
						}
						else
						{
							return (int)TempObj;
						}
					}
					catch(Exception)
					{//Error processing so use the default
						return 300;
					}
				}
			}
		}

		private int Minutes
		{
			get
			{
				lock(this.lockobject)
				{
					try
					{
						CS_Utility_Lib.IniFile Settings = Globals.SettingsIni;
						if(Settings == null)
						{//Can't possibly return anything useful
							return 60;
						}

						object TempObj = Settings.GetInteger(string.Empty, "fenlemex_tzupdate_minutes", 60);
						if(TempObj == null || TempObj.GetType() != typeof(int))
						{//Can't get any settings so use the default
							return 60;
						}
						else
						{
							return (int)TempObj;
						}
					}
					catch(Exception)
					{//Error processing so use the default
						return 60;
					}
				}
			}
		}

		private object _shouldstopobj = new object();
		/// <summary>
		/// The backing object is replaced by the boxed value, and each later lock uses whatever
		/// object the field holds at that moment. The initial plain object fails the type check, so
		/// the getter reads false until the value is first set.
		/// </summary>
		public bool ShouldStop
		{
			get
			{
				lock(this._shouldstopobj)
				{
					if(this._shouldstopobj == null ||
						this._shouldstopobj.GetType() != typeof(bool))
					{
						return false;
					}

					return (bool)this._shouldstopobj;
				}
			}
			set
			{
				lock(this._shouldstopobj)
				{
					this._shouldstopobj = value;
				}
			}
		}

		public Thread WorkerThread { get; set; }

		private System.DateTime LastDebugRead
		{
			get
			{
				lock(this._lastdebugreadobj)
				{
					if(this._lastdebugreadobj == null ||
						this._lastdebugreadobj.GetType() != typeof(System.DateTime))
					{//We don't have a value for this so return the default
						return System.DateTime.MinValue;
					}

					return (System.DateTime)this._lastdebugreadobj;
				}
			}
			set
			{
				lock(this._lastdebugreadobj)
				{
					this._lastdebugreadobj = value;
				}
			}
		}

		private object _lastdebugvalueobj = new object();
		private bool LastDebugValue
		{
			get
			{
				lock(this._lastdebugvalueobj)
				{
					if(this._lastdebugvalueobj == null ||
						this._lastdebugvalueobj.GetType() != typeof(bool))
					{//We don't have a value for this so return the default
						return false;
					}

					return (bool)this._lastdebugvalueobj;
				}
			}
			set
			{
				lock(this._lastdebugvalueobj)
				{
					this._lastdebugvalueobj = value;
				}
			}
		}

		private object _runcheckobj = new object();
		private bool RunCheckNow
		{
			get
			{
				lock(this._runcheckobj)
				{
					if(this._runcheckobj == null ||
						this._runcheckobj.GetType() != typeof(bool))
					{//We don't have a value for this so return the default
						return false;
					}

					return (bool)this._runcheckobj;
				}
			}
			set
			{
				lock(this._runcheckobj)
				{
					this._runcheckobj = value;
				}
			}
		}

		private int SqlSleep
		{
			get
			{
				lock(this.lockobject)
				{
					try
					{
						CS_Utility_Lib.IniFile Settings = Globals.SettingsIni;
						if(Settings == null)
						{//Can't possibly return anything useful
							return 0;
						}

						int TempRet = Settings.GetInteger(string.Empty, "fenlemex_tzupdate_sql_sleep", 0);

						//Make sure that a bad value will reset the value to 0
						if(TempRet < 0) TempRet = 0;

						return TempRet;
					}
					catch(Exception)
					{//Error processing so use the default
						return 0;
					}
				}
			}
		}

		private int SqlMaxUpdates
		{
			get
			{
				lock(this.lockobject)
				{
					try
					{
						CS_Utility_Lib.IniFile Settings = Globals.SettingsIni;
						if(Settings == null)
						{//Can't possibly return anything useful
							return int.MaxValue;
						}

						int TempRet = Settings.GetInteger(string.Empty, "fenlemex_tzupdate_sql_max_updates", int.MaxValue);

						//Make sure that a bad value will reset the value to the max value
						if(TempRet < 1) TempRet = int.MaxValue;

						return TempRet;
					}
					catch(Exception)
					{//Error processing so use the default
						return int.MaxValue;
					}
				}
			}
		}

		private DateTime _sqlmaxminutesread = DateTime.MinValue;
		private int _sqlmaxminutesval = int.MaxValue;

		/// <summary>
		/// Cached for 10 seconds because it is checked after every single update.
		/// </summary>
		private int SqlMaxMinutes
		{
			get
			{
				lock(this.lockobject)
				{
					try
					{
						// Uses UtcNow, so the cache age is not affected by local clock changes.
						if(this._sqlmaxminutesread.AddSeconds(10) >= DateTime.UtcNow)
						{
							return this._sqlmaxminutesval;
						}

						this._sqlmaxminutesread = DateTime.UtcNow;

						CS_Utility_Lib.IniFile Settings = Globals.SettingsIni;
						if(Settings == null)
						{//Can't possibly return anything useful
							this._sqlmaxminutesval = int.MaxValue;
							return this._sqlmaxminutesval;
						}

						int TempRet = Settings.GetInteger(string.Empty, "fenlemex_tzupdate_sql_max_minutes", int.MaxValue);

						//Make sure that a bad value will reset the value to the max value
						if(TempRet < 1) TempRet = int.MaxValue;

						this._sqlmaxminutesval = TempRet;

						return this._sqlmaxminutesval;
					}
					catch(Exception)
					{//Error processing so use the default
						return int.MaxValue;
					}
				}
			}
		}

		/// <summary>
		/// A budget counter and a stopwatch are shared across all kiosks, so the caps limit the
		/// whole run and not each kiosk. Kiosks that are not reached wait for a later run, and the
		/// query sets no order to decide which kiosks those are.
		/// </summary>
		private void WorkLoop(IDbConnection dbc)
		{
			string SQLCmd = "SELECT DISTINCT kiosk_id FROM tbl_kiosk_timezone";
			using(DataTable dtKiosks = CS_Utility_Lib.Database.Utils.GetDataTable(SQLCmd, this.SqlTimeout, dbc))
			{
				if(dtKiosks == null || dtKiosks.Rows.Count < 1)
				{//Nothing to do
					return;
				}

				//Keep track of how many sql commands we ran
				int SQLCMDCalls = this.SqlMaxUpdates;

				//Keep track of how long the sql updates took
				Stopwatch SQLTimer = Stopwatch.StartNew();

				foreach(DataRow drKiosk in dtKiosks.Rows)
				{
					if(drKiosk["kiosk_id"] == null ||
						drKiosk["kiosk_id"] == DBNull.Value)
					{//Can't do anything
						continue;
					}

					int KID = Convert.ToInt32(drKiosk["kiosk_id"]);

					// The budget is passed by ref so updates made inside the table loops count
					// against the caps checked here.
					this.KioskWork(KID, dbc, SQLTimer, ref SQLCMDCalls);

					if(SQLCMDCalls < 1)
					{//No more sql commands can be run
						return;
					}

					// Compared in minutes against the configured cap; the default int.MaxValue
					// effectively removes the cap.
					if(SQLTimer.Elapsed.TotalMinutes >= this.SqlMaxMinutes)
					{//No more can be done
						return;
					}
				}
			}
		}

		/// <summary>
		/// Tables are processed in a fixed order, so when the caps are reached, later tables such
		/// as the app log get updated last.
		/// </summary>
		private void KioskWork(int KID, IDbConnection dbc, Stopwatch SQLTimer, ref int SQLDecrementer)
		{
			LORNETIX_Service.TZLoop.KioskTimeZone KTZ = this.GetTimeZoneForKioskID(KID, dbc);
			if(LORNETIX_Service.TZLoop.KioskTimeZone.IsNullOrEmpty(KTZ))
			{//Nothing that we can do for this kiosk
				return;
			}

			//event entries need to be a reverse conversion
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, "tbl_event_entries", "event_entry_id",
					"event_timestamp", "event_timestamp_utc", "event_timestamp DESC", true);
			if(SQLDecrementer < 1)
			{//No more sql commands can run
				return;
			}

			if(SQLTimer.Elapsed.TotalMinutes >= this.SqlMaxMinutes)
			{//No more we can do at this time
				return;
			}

			//Heartbeats need to be a non-reverse conversion
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, "tbl_heartbeat", "heartbeat_id",
					"kiosk_timestamp", "kiosk_timestamp_local", "kiosk_timestamp DESC", false);
			if(SQLDecrementer < 1)
			{//No more sql commands can run
				return;
			}

			if(SQLTimer.Elapsed.TotalMinutes >= this.SqlMaxMinutes)
			{//No more we can do at this time
				return;
			}

			//Kiosk stats detail need to be a non-reverse conversion
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, "tbl_kiosk_stats_det", "kiosk_stats_det_id",
					"screen_timestamp", "screen_timestamp_local", "screen_timestamp DESC", false);
			if(SQLDecrementer < 1)
			{//No more sql commands can run
				return;
			}

			if(SQLTimer.Elapsed.TotalMinutes >= this.SqlMaxMinutes)
			{//No more we can do at this time
				return;
			}

			//Kiosk stats master need to be a non-reverse conversion
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, "tbl_kiosk_stats_master", "kiosk_stats_id",
					"session_begin_ts", "session_end_ts",
					"session_begin_ts_local", "session_end_ts_local",
					"session_begin_ts DESC, session_end_ts ASC", false);
			if(SQLDecrementer < 1)
			{//No more sql commands can run
				return;
			}

			if(SQLTimer.Elapsed.TotalMinutes >= this.SqlMaxMinutes)
			{//No more we can do at this time
				return;
			}

			//App log needs to be a non-reverse conversion
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, "tbl_app_log", "app_log_id",
					"log_ts_utc", "log_ts_local", "log_ts_utc DESC", false, false);
			if(SQLDecrementer < 1)
			{//No more sql commands can run
				return;
			}

			if(SQLTimer.Elapsed.TotalMinutes >= this.SqlMaxMinutes)
			{//No more we can do at this time
				return;
			}
		}

		private void UpdateTableGeneric(LORNETIX_Service.TZLoop.KioskTimeZone KTZ, IDbConnection dbc, Stopwatch SQLTimer, ref int SQLDecrementer,
			string TblName, string PriKey, string Utc, string Local, bool ReverseConversionDirection)
		{
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, TblName, PriKey,
					Utc, null, Local, null, null, ReverseConversionDirection);
		}

		private void UpdateTableGeneric(LORNETIX_Service.TZLoop.KioskTimeZone KTZ, IDbConnection dbc, Stopwatch SQLTimer, ref int SQLDecrementer,
			string TblName, string PriKey, string Utc, string Local, string OrderBy, bool ReverseConversionDirection)
		{
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, TblName, PriKey,
					Utc, null, Local, null, OrderBy, ReverseConversionDirection);
		}

		private void UpdateTableGeneric(LORNETIX_Service.TZLoop.KioskTimeZone KTZ, IDbConnection dbc, Stopwatch SQLTimer, ref int SQLDecrementer,
			string TblName, string PriKey, string Utc, string Local, string OrderBy, bool ReverseConversionDirection, bool SetKTZID)
		{
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, TblName, PriKey,
					Utc, null, Local, null, OrderBy, ReverseConversionDirection, SetKTZID);
		}

		private void UpdateTableGeneric(LORNETIX_Service.TZLoop.KioskTimeZone KTZ, IDbConnection dbc, Stopwatch SQLTimer, ref int SQLDecrementer,
			string TblName, string PriKey, string Utc1, string Utc2, string Local1, string Local2, bool ReverseConversionDirection)
		{
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, TblName, PriKey,
					Utc1, Utc2, Local1, Local2, null, ReverseConversionDirection);
		}

		private void UpdateTableGeneric(LORNETIX_Service.TZLoop.KioskTimeZone KTZ, IDbConnection dbc, Stopwatch SQLTimer, ref int SQLDecrementer,
			string TblName, string PriKey, string Utc1, string Utc2, string Local1, string Local2, string OrderBy, bool ReverseConversionDirection)
		{
			this.UpdateTableGeneric(KTZ, dbc, SQLTimer, ref SQLDecrementer, TblName, PriKey,
					Utc1, Utc2, Local1, Local2, OrderBy, ReverseConversionDirection, true);
		}

		private void UpdateTableGeneric(LORNETIX_Service.TZLoop.KioskTimeZone KTZ, IDbConnection dbc, Stopwatch SQLTimer, ref int SQLDecrementer,
			string TblName, string PriKey, string Utc1, string Utc2, string Local1, string Local2, string OrderBy, bool ReverseConversionDirection, bool SetKTZID)
		{
			// The aliases ID, UTC1 and UTC2 let a single loop serve every table layout.
			string SQLCmd = "SELECT " + PriKey + " AS 'ID', " + Utc1 + " AS 'UTC1'";
			if(!string.IsNullOrEmpty(Utc2))
			{
				SQLCmd += ", " + Utc2 + " AS 'UTC2'";
			}
			SQLCmd += " FROM " + TblName + " WHERE kiosk_id = " + KTZ.KioskID + " AND ";
			if(SetKTZID)
			{
				// Rows that already carry a time zone id are skipped, so each row is converted
				// once, using the time zone that was latest when it was first handled.
				SQLCmd += "kiosk_timezone_id IS NULL";
			}
			else
			{
				SQLCmd += "(" + Local1 + " IS NULL";
				if(!string.IsNullOrEmpty(Local2))
				{
					SQLCmd += " OR " + Local2 + " IS NULL";
				}
				SQLCmd += ")";
			}
			if(!string.IsNullOrEmpty(OrderBy))
			{
				SQLCmd += " ORDER BY " + OrderBy;
			}

			using(DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQLCmd, this.SqlTimeout, dbc))
			{
				if(dt == null || dt.Rows.Count < 1)
				{//Nothing to do
					return;
				}

				foreach(DataRow dr in dt.Rows)
				{
					// A NULL in a source timestamp column cannot be converted, so that row is
					// skipped and left pending.
					if(dr["UTC1"] == DBNull.Value ||
						(!string.IsNullOrEmpty(Utc2) && dr["UTC2"] == DBNull.Value))
					{
						continue;
					}
					DateTime ConvUTC1 = ReverseConversionDirection ? KTZ.KioskToUtc(Convert.ToDateTime(dr["UTC1"])) : KTZ.UtcToKiosk(Convert.ToDateTime(dr["UTC1"]));
					DateTime ConvUTC2 = DateTime.MinValue;
					if(!string.IsNullOrEmpty(Utc2))
					{
						ConvUTC2 = ReverseConversionDirection ? KTZ.KioskToUtc(Convert.ToDateTime(dr["UTC2"])) : KTZ.UtcToKiosk(Convert.ToDateTime(dr["UTC2"]));
					}

					SQLCmd = "UPDATE " + TblName + " SET ";
					if(SetKTZID)
					{
						SQLCmd += "kiosk_timezone_id=" + KTZ.KioskTimeZoneID + ", ";
					}
					// The "s" format gives a sortable form with no zone, for example
					// 2000-01-02T03:04:05.
					SQLCmd += Local1 + "='" + ConvUTC1.ToString(Standard_ISO_DateFString) + "'";
					if(!string.IsNullOrEmpty(Local2))
					{
						SQLCmd += ", " + Local2 + "='" + ConvUTC2.ToString(Standard_ISO_DateFString) + "'";
					}
					// Numeric keys are used without quotes. Any other key is quoted, with embedded
					// single quotes doubled.
					SQLCmd += " WHERE " + PriKey + "=" + (CS_Utility_Lib.Utils.IsNumeric(dr["ID"].ToString()) ? dr["ID"] : "'" + dr["ID"].ToString().Replace("'", "''") + "'");

					// Each row is committed in its own transaction, so a failure partway through
					// keeps the rows that were already updated.
					CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(new TransactionCommand[] { SQLCmd }, this.SqlTimeout, dbc);

					//Decrement the update counter
					SQLDecrementer = SQLDecrementer - 1;

					if(SQLDecrementer < 1)
					{//Nothing more we can do
						return;
					}

					if(SQLTimer.Elapsed.TotalMinutes >= this.SqlMaxMinutes)
					{//We can't do anymore updates at this time
						return;
					}

					//Sleep if we should
					System.Threading.Thread.Sleep(this.SqlSleep);
				}
			}
		}

		private void LogEvent(string Message, EventLogEntryType EntryType)
		{
			this.LogEvent(Message, EntryType, false);
		}
		private void LogEvent(string Message, EventLogEntryType EntryType, bool DebugOnly)
		{
			if(DebugOnly && !this.Debug)
			{//Caller only wants this event logged in debug mode
				return;
			}

			Globals.LogEvent("LORNETIXService", "TZUpdateLoop: " + Message, EntryType);
		}

		private LORNETIX_Service.TZLoop.KioskTimeZone GetTimeZoneForKioskID(int KID, IDbConnection dbc)
		{
			// Row limiting is written for MSSQL and MySQL only; other database types get every
			// row, and only the first row is used.
			string SQL = "SELECT " + (serverlib.Database.Settings.DataBaseType == serverlib.Database.LORNETIXDatabaseType.DB_MSSQL ? "TOP 1 " : string.Empty) + "* FROM tbl_kiosk_timezone WHERE kiosk_id = " + KID + " ORDER BY server_time_recvd_utc DESC" +
				(serverlib.Database.Settings.DataBaseType == serverlib.Database.LORNETIXDatabaseType.DB_MYSQL41 ? " LIMIT 1" : string.Empty);
			using(DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQL, SqlTimeout, dbc))
			{
				if(dt == null ||
					dt.Rows.Count < 1)
				{
					return null;
				}

				LORNETIX_Service.TZLoop.KioskTimeZone Ret = new KioskTimeZone();

				Ret.KioskID = KID;
				Ret.KioskTimeZoneBias = Convert.ToInt32(dt.Rows[0]["timezone_bias"]);
				Ret.KioskTimeZoneID = Convert.ToInt64(dt.Rows[0]["kiosk_timezone_id"]);
				Ret.KioskTimeZoneSysID = Convert.ToString(dt.Rows[0]["timezone_sys_id"]);
				Ret.KioskTimeZoneDispName = Convert.ToString(dt.Rows[0]["timezone_disp_name"]);
				Ret.TimeZoneRecievedTime = Convert.ToDateTime(dt.Rows[0]["server_time_recvd_utc"]);
				Ret.TimeZoneResolved = Convert.ToBoolean(dt.Rows[0]["timezone_resolved"]);

				if(Ret.TimeZoneResolved)
				{//Attempt to get the timezone information if it has been resolved
					// Only the system id is used here. If the lookup throws
					// TimeZoneNotFoundException, the stored bias is used instead.
					try
					{
						Ret.TimeZoneInfo = KioskTimeZone.LookupTimeZoneInfo(Ret.KioskTimeZoneSysID);
					}
					catch(TimeZoneNotFoundException)
					{
						Ret.TimeZoneResolved = false;
					}
				}

				return Ret;
			}
		}
	}
}
