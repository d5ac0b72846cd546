/*
 * Deletes aged rows from kiosk monitoring, statistics and content-update tables, and prunes
 * screenshot rows and files, with limits read from the settings INI file and the database
 * configuration tables. An alarm built from dbcleanup_hour and dbcleanup_minute raises a flag.
 * DoWork consumes that flag, opens one connection, refreshes the batch size, runs the per-site
 * table cleanup and then the screenshot cleanup, and re-arms the alarm. Per-site retention days
 * come from tbl_site and are capped by server-wide values from tbl_conf, and each delete repeats
 * in capped batches until a run removes fewer rows than the batch size. Enabled is checked between
 * steps so that a stop request ends a pass early.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using CS_Utility_Lib.Database;
using CS_Utility_Lib;
using Utils = CS_Utility_Lib.Database.Utils;
using serverlib;
using serverlib.Database;
using serverlib.Sites;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceProcess;
using System.Text;

namespace LORNETIX_Service {
    /// <summary>
    /// The configuration properties below read the settings INI on every access, except Debug,
    /// which caches its value for ten seconds. Each one falls back to a fixed default instead of
    /// throwing.
    /// </summary>
    internal class DBCleanupLoop : FENLEMEXTaskBase {
        /// <summary>
        /// Time of the last INI read made for Debug; any read within ten seconds of it reuses
        /// lastdebugvalue.
        /// </summary>
        DateTime lastdebugread = DateTime.MinValue;
        /// <summary>
        /// Format used for every cutoff literal. The time part is literal text, so each cutoff
        /// falls at the start of its day and whole days are compared.
        /// </summary>
        const string Standard_ISO_DateFString = "yyyy-MM-ddT00:00:00.000";
        /// <summary>
        /// Run request flag, 0 or 1, touched only through Interlocked: the alarm handler sets it to
        /// 1 and DoWork swaps it back to 0 before it runs a cleanup.
        /// </summary>
        long runCheckNow;
        /// <summary>
        /// Full paths of screenshot files that were found without a database row on an earlier
        /// pass. It lives only in memory for the life of this object, so a new instance starts the
        /// two-pass check over.
        /// </summary>
        List<string> _screenshotDeleteQueue = new List<string>();
        CS_Utility_Lib.EZAlarm ezaDoClean;

        bool lastdebugvalue = false;
        /// <summary>
        /// Reads dbcleanup_debug from the settings INI; any value above 0 turns on the extra
        /// event-log messages. A missing INI, a non-int result or an exception all yield false.
        /// </summary>
        bool Debug {
            get {
                IniFile kwssini = null;
                object dbgval = null;

                try {
                    // So we don't hit the ini file all freaking time
                    if (lastdebugread.AddSeconds(10.0f) >= System.DateTime.Now) //If it was less than 10 seconds since the last read, return value
                        return lastdebugvalue;
                    // The read time is stamped before the lookup, so a failed read is also not
                    // retried for ten seconds. The exception path returns false without changing
                    // the cached value.
                    lastdebugread = System.DateTime.Now;

                    kwssini = serverlib.Globals.SettingsIni;
                    if (kwssini == null) {
                        lastdebugvalue = false;
                        return false;
                    }

                    dbgval = kwssini.GetInteger(string.Empty, "dbcleanup_debug", 0);

                    //If null dbval was returned, or val type is not int return false
                    if ((dbgval == null) || (dbgval.GetType() != typeof(int))) {
                        lastdebugvalue = false;
                        return false;
                    }

                    lastdebugvalue = (((int)dbgval) > 0);
                    return lastdebugvalue;
                } catch (Exception) {
                    return false;
                } finally {
                    kwssini = null;
                    dbgval = null;
                }
            }
        }
        
        /// <summary>
        /// Batch size shared with readers through Interlocked. It is 0 until updateBatchSize first
        /// runs at the start of a cleanup pass.
        /// </summary>
        int _batchSize = 0;
        int BatchSize {
            get {
                // CompareExchange with equal compare and replacement values never changes the
                // field; it only returns the current value atomically.
                return Interlocked.CompareExchange(ref _batchSize, 0, 0);
            }
        }

        /// <summary>
        /// Refreshes _batchSize from dbcleanup_batch. It falls back to 1000 when the INI is
        /// unavailable or the value is not an int of at least 1, and an exception leaves the
        /// previous value in place.
        /// </summary>
        private void updateBatchSize() {
            IniFile kwssini = null;
            object dbval = null;

            try {
                if (Debug)
                    serverlib.Globals.LogEvent("LORNETIXService", "DBCleanupLoop: Updating batch size.", System.Diagnostics.EventLogEntryType.Information);

                kwssini = serverlib.Globals.SettingsIni;
                if (kwssini == null) {
                    Interlocked.Exchange(ref _batchSize, 1000);

                    if (Debug)
                        serverlib.Globals.LogEvent("LORNETIXService", "DBCleanupLoop: Updating batch size failed because the ini file could not be opened.", System.Diagnostics.EventLogEntryType.Information);
                    
                    return;
                }

                dbval = kwssini.GetInteger(string.Empty, "dbcleanup_batch", 1000);

                //If null dbval was returned, val type is not int or value is below 1, use the default
                if ((dbval == null) || !(dbval is int) || (((int)dbval) < 1)) {
                    Interlocked.Exchange(ref _batchSize, 1000);

                    if (Debug)
                        serverlib.Globals.LogEvent("LORNETIXService", "DBCleanupLoop: Updating batch size failed because the specified value is not valid.", System.Diagnostics.EventLogEntryType.Information);
                    
                    return;
                }

                Interlocked.Exchange(ref _batchSize, (int)dbval);

            } catch (Exception) {
                return;
            } finally {
                kwssini = null;
                dbval = null;
            }
        }

        /// <summary>
        /// Command timeout for each batch delete, from dbcleanup_sqltimeout with a default of
        /// 28800, which IDbCommand.CommandTimeout counts in seconds. Unlike BatchSize, this value
        /// is not range-checked, and it is read anew for every command.
        /// </summary>
        int SqlTimeout {
            get {
                IniFile kwssini = null;
                object dbval = null;

                try {
                    kwssini = serverlib.Globals.SettingsIni;
                    if (kwssini == null)
                        return 28800;

                    dbval = kwssini.GetInteger(string.Empty, "dbcleanup_sqltimeout", 28800);

                    //If null dbval was returned, or val type is not int return the default
                    if ((dbval == null) || (dbval.GetType() != typeof(int))) {
                        return 28800;
                    }

                    return (int)dbval;
                } catch (Exception) {
                    return 28800;
                } finally {
                    kwssini = null;
                    dbval = null;
                }
            }
        }

        /// <summary>
        /// Alarm hour from dbcleanup_hour: 0 to 23 picks a time of day and -1 switches to interval
        /// mode. A value outside -1..23, a non-int or an unreadable setting becomes 0.
        /// </summary>
        int Hour {
            get {
                IniFile kwssini = null;
                object dbval = null;

                try {
                    kwssini = serverlib.Globals.SettingsIni;
                    if (kwssini == null)
                        return 0;

                    dbval = kwssini.GetInteger(string.Empty, "dbcleanup_hour", 0);

                    //If null dbval was returned, or val type is not int return the default
                    if ((dbval == null) || (dbval.GetType() != typeof(int))) {
                        return 0;
                    }

                    if ((((int)dbval) > 23) || (((int)dbval) < -1)) {
                        return 0;
                    }

                    return (int)dbval;
                } catch (Exception) {
                    return 0;
                } finally {
                    kwssini = null;
                    dbval = null;
                }
            }
        }

        /// <summary>
        /// Alarm minute from dbcleanup_minute. In interval mode (Hour is -1) it is the interval
        /// length in minutes, raised to 1 when below 1, with no upper cap; otherwise values outside
        /// 0..59 become 0. For example, 75 stays 75 in interval mode but becomes 0 in time-of-day
        /// mode.
        /// </summary>
        int Minute {
            get {
                IniFile kwssini = null;
                object dbval = null;

                try {
                    kwssini = serverlib.Globals.SettingsIni;
                    if (kwssini == null)
                        return 0;

                    dbval = kwssini.GetInteger(string.Empty, "dbcleanup_minute", 0);

                    //If null dbval was returned, or val type is not int return the default
                    if ((dbval == null) || (dbval.GetType() != typeof(int))) {
                        return 0;
                    }

                    //if we are in a minute interval mode, 0 isn't valid
                    if (this.Hour == -1) {
                        if ((int)dbval < 1) //no zero intervals
                            dbval = 1;
                    } else {
                        //if we are not in minute interval mode we need to validate the number is whithin the normal minute range
                        if ((((int)dbval) > 59) || (((int)dbval) < 0)) {
                            dbval = 0;
                        }
                    }

                    return (int)dbval;
                } catch (Exception) {
                    return 0;
                } finally {
                    kwssini = null;
                    dbval = null;
                }
            }
        }

        /// <summary>
        /// Clears the run flag, builds an alarm with IsDailyAlarm off, wires its event so that it
        /// raises the run flag, and arms it for the first run.
        /// </summary>
        public DBCleanupLoop()
            :
            base(10000)
        {
            Interlocked.Exchange(ref this.runCheckNow, 0L);
            _batchSize = 0;
            ezaDoClean = new CS_Utility_Lib.EZAlarm();
            ezaDoClean.IsDailyAlarm = false;
            ezaDoClean.AlarmTimeReached += new CS_Utility_Lib.EZAlarm.DefaultEventHandler(ezaDoClean_AlarmTimeReached);
            SetupAlarm();
        }

        /// <summary>
        /// Arms the alarm for the next run. In time-of-day mode the configured hour and minute are
        /// used as they stand. In interval mode the minute count is added to the current time, so a
        /// 15 minute interval set at 10:50 arms the alarm for 11:05. The lock keeps the constructor
        /// and DoWork from interleaving their hour and minute writes.
        /// </summary>
        private void SetupAlarm() {
            lock (ezaDoClean) {
                int h, m;
                h = this.Hour;
                m = this.Minute;
                if (this.Hour == -1) {
                    Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Cleanup on " + m.ToString() + " minute interval.", System.Diagnostics.EventLogEntryType.Information);
                    // Only the hour and minute of the sum reach the alarm.
                    DateTime _t = System.DateTime.Now.AddMinutes(m);
                    h = _t.Hour;
                    m = _t.Minute;
                }

                this.ezaDoClean.Hour = h;
                this.ezaDoClean.Minute = m;
                this.ezaDoClean.Enabled = true;
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Cleanup scheduled at " + ezaDoClean.Hour.ToString() + ":" + ezaDoClean.Minute.ToString(), EventLogEntryType.Information);
            }
        }

        public override string Description {
            get {
                return "Database Cleanup Loop";
            }
        }

        /// <summary>
        /// Only raises the flag; the cleanup itself happens on the next DoWork call that sees it.
        /// </summary>
        void ezaDoClean_AlarmTimeReached(object sender, EventArgs e) {
            Interlocked.Exchange(ref this.runCheckNow, 1L);
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  DBCleanupLoop Timer fired.", System.Diagnostics.EventLogEntryType.Information);
            }
        }

        /// <summary>
        /// Runs a cleanup only when the flag is set. CompareExchange turns 1 into 0 and returns the
        /// old value, so one alarm causes at most one pass even if DoWork is entered again. The
        /// request is consumed even when Enabled is false.
        /// </summary>
        protected override void DoWork() {
            if ((Interlocked.CompareExchange(ref this.runCheckNow, 0L, 1L) != 1L) || !this.Enabled)
                return;

            Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Running DB Cleanup.", System.Diagnostics.EventLogEntryType.Information);

            try {
                // One connection is opened per pass and shared by every query in the site loop and
                // the screenshot cleanup; it is disposed when the pass ends.
                using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection()) {
                    dbc.Open();
                    if (this.Debug) {
                        Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  DBCleanupLoop successfully created database connection.", System.Diagnostics.EventLogEntryType.Information);
                    }

                    // Batch size is reloaded here, before any delete is built, so a change to
                    // dbcleanup_batch takes effect from the next pass on.
                    updateBatchSize();

                    // Table cleanup runs before screenshot cleanup. An exception from
                    // ScreenshotLoop is not caught inside this class and leaves DoWork once the
                    // finally block has run.
                    SiteLoop(dbc);
                    ScreenshotLoop(dbc);
                    Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Finished Running DB Cleanup.", System.Diagnostics.EventLogEntryType.Information);
                }
            } finally {
                // The alarm is re-armed after every pass, including one that ends in an error. In
                // interval mode this computes the next run as now plus the interval, so the interval
                // is measured from the end of the previous cleanup, not from its start.
                SetupAlarm();
            }
        }

        /// <summary>
        /// MSSQL row cap: " TOP(n)" placed after DELETE or SELECT when the database is MSSQL, and
        /// empty otherwise. Together with LIMIT, exactly one of the two is non-empty, so each
        /// statement carries one cap in the position its dialect expects.
        /// </summary>
        string TOP {
            get {
                if (serverlib.Database.Settings.DataBaseType != serverlib.Database.LORNETIXDatabaseType.DB_MSSQL)
                    return string.Empty;

                return " TOP(" + this.BatchSize + ")";
            }
        }

        /// <summary>
        /// For each active site, loads its retention days, caps them with the server values, builds
        /// its kiosk id list and runs the three cleanup groups, adding up the rows deleted per
        /// group for the debug log. A failure for one site is logged and the loop moves on, while a
        /// failed server settings load stops the whole loop.
        /// </summary>
        private void SiteLoop(IDbConnection dbc) {
            if (Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Starting Site Loop.", System.Diagnostics.EventLogEntryType.Information);
            }

            long remoteMonitoringDel = 0;
            long statsDel = 0;
            long contentUpdateDel = 0;

            DataTable siteTable = null;
            CleanupSiteSettings ServerSettings = null;

            try {
                siteTable = this.GetActiveSites(dbc);
                if (!this.Enabled)
                    return;

                if ((siteTable == null) || (siteTable.Rows.Count <= 0))
                    return;

                // Server settings are loaded once per pass, after the site list, and shared by all
                // sites.
                if (!LoadServerDBSettings(dbc, out ServerSettings) || (ServerSettings == null)) {
                    Globals.LogEvent("LORNETIXService", "Failed to load server settings from database.  Cleanup will not continue.", EventLogEntryType.Error);
                    return;
                }

                foreach (DataRow drow in siteTable.Rows) {
                    try {
                        if (!this.Enabled)
                            return;

                        // site_id and site_name come from GetActiveSites; a conversion failure
                        // lands in the per-site catch below.
                        int siteid = Convert.ToInt32(drow["site_id"]);
                        string siteName = drow["site_name"].ToString();
                        CleanupSiteSettings SiteSettings = null;
                        
                        if (this.Debug) {
                            Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Checking site " + siteName + " (id: " + siteid.ToString() + ").", System.Diagnostics.EventLogEntryType.Information);
                        }

                        if (!LoadSiteDBSettings(siteid, dbc, out SiteSettings) || (SiteSettings == null)) {
                            Globals.LogEvent("LORNETIXService", "Loading site settings for site " + siteName + " (id: " + siteid.ToString() + ") failed, so the database cleanup will not be performed.", System.Diagnostics.EventLogEntryType.Warning);
                            continue;
                        }

                        //if anything was set in the site it overrides the server setting
                        if (ServerSettings.ContentUpdateDays > 0) {
                            if ((SiteSettings.ContentUpdateDays == 0) || (SiteSettings.ContentUpdateDays > ServerSettings.ContentUpdateDays)) {
                                SiteSettings.ContentUpdateDays = ServerSettings.ContentUpdateDays;
                            }
                        }
                        if (ServerSettings.RemoteMonitoringDays > 0) {
                            if ((SiteSettings.RemoteMonitoringDays == 0) || (SiteSettings.RemoteMonitoringDays > ServerSettings.RemoteMonitoringDays)) {
                                SiteSettings.RemoteMonitoringDays = ServerSettings.RemoteMonitoringDays;
                            }
                        }
                        if (ServerSettings.StatisticsDays > 0) {
                            if ((SiteSettings.StatisticsDays == 0) || (SiteSettings.StatisticsDays > ServerSettings.StatisticsDays)) {
                                SiteSettings.StatisticsDays = ServerSettings.StatisticsDays;
                            }
                        }

                        if (!this.Enabled)
                            return;

                        // Kiosk ids are joined into one string that each cleanup statement embeds
                        // in its IN (...) list.
                        string KIDCSV = this.GetKioskCSVForSite(siteid, dbc);

                        if ((KIDCSV == null) || (KIDCSV.Length < 1)) //skip site if there are no kiosks
                            continue;

                        // The three groups run in this order for each site. Each returns the rows
                        // it deleted, which may be a partial count if Enabled went false part of
                        // the way through.
                        remoteMonitoringDel += this.RemoteMonitoringCleanup(KIDCSV, SiteSettings.RemoteMonitoringDays, dbc);
                        statsDel += this.StatsCleanup(KIDCSV, SiteSettings.StatisticsDays, dbc);
                        contentUpdateDel += this.ContentUpdateCleanup(KIDCSV, SiteSettings.ContentUpdateDays, dbc);

                    } catch (Exception exs) {
                        //Log errors but allow loop to continue
                        serverlib.Globals.LogEvent("LORNETIXService", "Error processing site in FENLEMEX.BDCleanupLoop.SiteLoop().\r\nDetails:\r\n" + exs.ToString(), EventLogEntryType.Error);
                    }
                }
            } finally {
                // The site table is disposed here whether the loop completed, returned early or
                // threw; a failure inside Dispose is ignored.
                if (siteTable != null) {
                    try {
                        siteTable.Dispose();
                    } catch (Exception) { }
                    siteTable = null;
                }

                ServerSettings = null;
                if (this.Debug) {
                    Globals.LogEvent("LORNETIXService", string.Format("DBCleanupLoop:  Finished Site Loop.\r\nDeleted {0} remote monitoring rows, {1} stats rows, and {2} content update rows.", remoteMonitoringDel, statsDel, contentUpdateDel), System.Diagnostics.EventLogEntryType.Information);
                }

            }
        }

        /// <summary>
        /// Returns id and name of the tbl_site rows with active = 1, or null after logging if the
        /// query throws. SiteLoop treats null and an empty table alike and does nothing.
        /// </summary>
        private DataTable GetActiveSites(IDbConnection dbc) {
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Getting active site list.", System.Diagnostics.EventLogEntryType.Information);
            }

            try {
                string sql = "SELECT site_id, site_name FROM tbl_site WHERE active = 1";

                DataTable rvt = Utils.GetDataTable(sql, dbc);

                return rvt;
            } catch (Exception exs) {
                serverlib.Globals.LogEvent("LORNETIXService", "An error occurred in FENLEMEX.DBCleanupLoop.GetActiveSites().\r\nDetails:\r\n" + exs.ToString(), EventLogEntryType.Error);
                return null;
            }
        }

        /// <summary>
        /// Reads the three server-wide retention values from tbl_conf, where each number is stored
        /// as text in the description column. Negative numbers are made positive. Text that
        /// Convert.ToInt32 rejects throws, is logged, and yields false.
        /// </summary>
        private bool LoadServerDBSettings(IDbConnection dbc, out CleanupSiteSettings ServerSettings) {
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Loading server db settings.", System.Diagnostics.EventLogEntryType.Information);
            }

            ServerSettings = new CleanupSiteSettings();
            try {
                string sql = "SELECT parameter, description FROM tbl_conf WHERE parameter = 'dbclean_rm_days' OR parameter = 'dbclean_cu_days' OR parameter = 'dbclean_stats_days'";
                using (DataTable dt = Utils.GetDataTable(sql, dbc)) {
                    // Any row count other than 3 fails the load, which ends the whole site loop.
                    if ((dt == null) || (dt.Rows.Count != 3))
                        return false;

                    foreach (DataRow dr in dt.Rows) {
                        switch (dr["parameter"].ToString()) {
                            case "dbclean_rm_days":
                                ServerSettings.RemoteMonitoringDays = Math.Abs(Convert.ToInt32(dr["description"].ToString()));
                                break;
                            case "dbclean_cu_days":
                                ServerSettings.ContentUpdateDays = Math.Abs(Convert.ToInt32(dr["description"].ToString()));
                                break;
                            case "dbclean_stats_days":
                                ServerSettings.StatisticsDays = Math.Abs(Convert.ToInt32(dr["description"].ToString()));
                                break;
                            default:
                                continue;
                        }
                    }
                }

                return true;
            } catch(Exception exs) {
                serverlib.Globals.LogEvent("LORNETIXService", "An error occurred in FENLEMEX.DBCleanupLoop.LoadServerDBSettings().\r\nDetails:\r\n" + exs.ToString(), EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Reads the site's three dbclean_*_days columns. A value is used only when it arrives as a
        /// boxed Int32; NULL or any other type leaves that field 0, which SiteLoop reads as unset.
        /// Returns false when no row matches the id.
        /// </summary>
        private bool LoadSiteDBSettings(Int32 SiteId, IDbConnection dbc, out CleanupSiteSettings SiteSettings) {
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Loading site db settings for site id " + SiteId.ToString(), System.Diagnostics.EventLogEntryType.Information);
            }

            SiteSettings = new CleanupSiteSettings();
            try {
                string sql = "SELECT dbclean_rm_days, dbclean_cu_days, dbclean_stats_days FROM tbl_site WHERE site_id = " + SiteId.ToString();
                using (DataTable dt = Utils.GetDataTable(sql, dbc)) {
                    if ((dt == null) || (dt.Rows.Count <= 0))
                        return false;

                    if ((dt.Rows[0]["dbclean_rm_days"] != null) && (dt.Rows[0]["dbclean_rm_days"] != DBNull.Value) && (dt.Rows[0]["dbclean_rm_days"].GetType() == typeof(Int32)))
                        SiteSettings.RemoteMonitoringDays = Math.Abs((Int32)dt.Rows[0]["dbclean_rm_days"]);

                    if ((dt.Rows[0]["dbclean_cu_days"] != null) && (dt.Rows[0]["dbclean_cu_days"] != DBNull.Value) && (dt.Rows[0]["dbclean_cu_days"].GetType() == typeof(Int32)))
                        SiteSettings.ContentUpdateDays = Math.Abs((Int32)dt.Rows[0]["dbclean_cu_days"]);

                    if ((dt.Rows[0]["dbclean_stats_days"] != null) && (dt.Rows[0]["dbclean_stats_days"] != DBNull.Value) && (dt.Rows[0]["dbclean_stats_days"].GetType() == typeof(Int32)))
                        SiteSettings.StatisticsDays = Math.Abs((Int32)dt.Rows[0]["dbclean_stats_days"]);
                }

                return true;
            } catch (Exception exs) {
                serverlib.Globals.LogEvent("LORNETIXService", "An error occurred in FENLEMEX.DBCleanupLoop.LoadSiteDBSettings().\r\nDetails:\r\n" + exs.ToString(), EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the site has no kiosks, which makes SiteLoop skip the site; otherwise
        /// returns the ids as one string for IN (...).
        /// </summary>
        private string GetKioskCSVForSite(Int32 SiteId, IDbConnection dbc) {
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Getting kiosk list for site id " + SiteId.ToString(), System.Diagnostics.EventLogEntryType.Information);
            }

            int[] KIDS = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, true, dbc);

            if ((KIDS == null) || (KIDS.Length < 1))
                return null;

            return serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(KIDS);
        }

        /// <summary>
        /// Repeats one capped DELETE until a run affects fewer rows than BatchSize, and returns the
        /// total. With a batch of 1000, 2500 matching rows are removed as 1000, 1000 and 500, and
        /// the third run ends the loop; exactly 2000 rows need a third run that deletes 0. Enabled
        /// is checked before and after each run.
        /// </summary>
        private long PerformBatchDelete(string sql, IDbConnection dbc) {
            long total = 0;

            // Seeding the counter with BatchSize makes sure the first run happens.
            int numRowsAffected = this.BatchSize;
            while (numRowsAffected >= this.BatchSize) {
                if (!this.Enabled)
                    return total;

                using (IDbCommand idbc = dbc.CreateCommand()) {
                    idbc.CommandText = sql;
                    idbc.CommandTimeout = this.SqlTimeout;
                    idbc.CommandType = CommandType.Text;
                    numRowsAffected = idbc.ExecuteNonQuery();

                    total += numRowsAffected;
                }

                if (!this.Enabled)
                    return total;

                // Sleep(0) gives up the rest of the thread's time slice between batches.
                Thread.Sleep(0);
            }

            return total;
        }

        /// <summary>
        /// Row cap for databases other than MSSQL: " LIMIT n" appended at the end of a statement,
        /// and empty on MSSQL, where TOP is used.
        /// </summary>
        private string LIMIT {
            get {
                if (serverlib.Database.Settings.DataBaseType == serverlib.Database.LORNETIXDatabaseType.DB_MSSQL)
                    return string.Empty;

                return " LIMIT " + this.BatchSize;
            }
        }

        /// <summary>
        /// Deletes heartbeat, event, status history and orphaned status detail rows older than
        /// MaxDaysToKeep days for the given kiosks. Returns the rows deleted, or 0 when the day
        /// count is below 1.
        /// </summary>
        private long RemoteMonitoringCleanup(string KIDCSV, int MaxDaysToKeep, IDbConnection dbc) {
            long RowsDeleted = 0;
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Performing remote monitoring cleanup for kiosks " + KIDCSV, System.Diagnostics.EventLogEntryType.Information);
            }

            if (MaxDaysToKeep < 1) //Should be validated before we get here...just a safeguard
                return RowsDeleted;

            // The cutoff is now minus MaxDaysToKeep days. The UTC copy is converted before
            // formatting and is used for event_timestamp, while heartbeat and status history
            // compare against local time.
            string CompareDateUTC = "'" + DateTime.Now.AddDays(0 - MaxDaysToKeep).ToUniversalTime().ToString(Standard_ISO_DateFString) + "'";
            string CompareDateLocal = "'" + DateTime.Now.AddDays(0 - MaxDaysToKeep).ToString(Standard_ISO_DateFString) + "'";
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Remote Monitoring Compare Date:\r\nUTC - " + CompareDateUTC + "\r\nLocal - " + CompareDateLocal, System.Diagnostics.EventLogEntryType.Information);
            }

            ArrayList SQLColl = new ArrayList();
            // The row cap is placed inside the subquery, ordered oldest first, instead of on the
            // outer DELETE. The heartbeat delete therefore removes the oldest rows in batches of
            // BatchSize. The limited subquery sits in a derived table, since MySQL takes no LIMIT
            // directly inside IN.
            SQLColl.Add(string.Format("DELETE FROM tbl_heartbeat WHERE heartbeat_id IN (SELECT heartbeat_id FROM (SELECT{0} heartbeat_id FROM tbl_heartbeat WHERE kiosk_id IN ({1}) AND server_timestamp < {2} ORDER BY server_timestamp ASC{3}) hb_batch)", this.TOP, KIDCSV, CompareDateLocal, this.LIMIT));
            SQLColl.Add(string.Format("DELETE{0} FROM tbl_event_entries WHERE kiosk_id IN ({1}) AND event_timestamp < {2}{3}", this.TOP, KIDCSV, CompareDateUTC, this.LIMIT));
            SQLColl.Add(string.Format("DELETE{0} FROM tbl_status_hist WHERE kiosk_id IN ({1}) AND status_timestamp < {2}{3}", this.TOP, KIDCSV, CompareDateLocal, this.LIMIT));
            // Runs after the status history delete, so detail rows whose parent was just removed
            // are caught. It is not limited by kiosk or date and removes orphans for every site.
            SQLColl.Add(string.Format("DELETE{0} FROM tbl_status_hist_det WHERE statushist_id NOT IN (SELECT statushist_id FROM tbl_status_hist) {1}", this.TOP, this.LIMIT));

            foreach (string SQL in SQLColl) {
                if (!this.Enabled)
                    return RowsDeleted;
                RowsDeleted += this.PerformBatchDelete(SQL, dbc);
            }

            return RowsDeleted;
        }

        /// <summary>
        /// Deletes session master, orphaned session detail and app log rows older than the cutoff,
        /// all compared in UTC.
        /// </summary>
        private long StatsCleanup(string KIDCSV, int MaxDaysToKeep, IDbConnection dbc) {
            long RowsDeleted = 0;
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Performing stats cleanup for kiosks " + KIDCSV, System.Diagnostics.EventLogEntryType.Information);
            }

            if (MaxDaysToKeep < 1) //Should be validated before we get here...just a safeguard
                return RowsDeleted;

            string CompareDateUTC = "'" + DateTime.Now.AddDays(0 - MaxDaysToKeep).ToUniversalTime().ToString(Standard_ISO_DateFString) + "'";
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Stats Compare Date:\r\nUTC - " + CompareDateUTC, System.Diagnostics.EventLogEntryType.Information);
            }

            ArrayList SQLColl = new ArrayList();

            SQLColl.Add(string.Format("DELETE{0} FROM tbl_kiosk_stats_master WHERE kiosk_id IN ({1}) AND session_end_ts < {2}{3}", this.TOP, KIDCSV, CompareDateUTC, this.LIMIT));
            // Detail rows go only when they are older than the cutoff and their session_guid is no
            // longer in tbl_kiosk_stats_master, so this must follow the master delete. The format
            // arguments are ordered TOP, LIMIT, cutoff to match {0}, {1}, {2}.
            SQLColl.Add(string.Format("DELETE{0} FROM tbl_kiosk_stats_det WHERE (screen_timestamp < {2}) AND session_guid NOT IN (SELECT session_guid FROM tbl_kiosk_stats_master){1}", this.TOP, this.LIMIT, CompareDateUTC));

            SQLColl.Add(string.Format("DELETE{0} FROM tbl_app_log WHERE kiosk_id IN ({1}) AND log_ts_utc < {2}{3}", this.TOP, KIDCSV, CompareDateUTC, this.LIMIT));

            foreach (String SQL in SQLColl) {
                if (!this.Enabled)
                    return RowsDeleted;

                RowsDeleted += this.PerformBatchDelete(SQL, dbc);
            }

            return RowsDeleted;
        }

        /// <summary>
        /// Deletes system command, update history, sent server command and kiosk history rows older
        /// than the cutoff, all compared in local time.
        /// </summary>
        private long ContentUpdateCleanup(string KIDCSV, int MaxDaysToKeep, IDbConnection dbc) {
            long RowsDeleted = 0;
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Performing content update cleanup for kiosks " + KIDCSV, System.Diagnostics.EventLogEntryType.Information);
            }

            if (MaxDaysToKeep < 1) //Should be validated before we get here...just a safeguard
                return RowsDeleted;

            string CompareDateLocal = "'" + DateTime.Now.AddDays(0 - MaxDaysToKeep).ToString(Standard_ISO_DateFString) + "'";
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Content Update Compare Date:\r\nLocal - " + CompareDateLocal, System.Diagnostics.EventLogEntryType.Information);
            }

            ArrayList SQLColl = new ArrayList();
            SQLColl.Add(string.Format("DELETE{0} FROM tbl_kiosk_syscmd WHERE kiosk_id IN ({1}) AND SrvCompletedAt < {2}{3}", this.TOP, KIDCSV, CompareDateLocal, this.LIMIT));
            //update history is tricky, hard to limit by timestamp because each update session will have multiple rows and we don't want to partially delete a session
            //so select where max(timestamp) is less than compare date
            SQLColl.Add(string.Format("DELETE{0} FROM tbl_update_history WHERE session_guid IN (SELECT cur_guid FROM (SELECT * FROM (SELECT session_guid as cur_guid, MAX(timestamp) as max_ts FROM tbl_update_history WHERE kiosk_id IN ({1}) GROUP BY session_guid) iv WHERE max_ts < {2}) iv2){3}", this.TOP, KIDCSV, CompareDateLocal, this.LIMIT));
            // Commands without a cmd_sent_server_ts are never removed here, whatever their age.
            SQLColl.Add(string.Format("DELETE{0} FROM tbl_server_cmd WHERE kiosk_id IN ({1}) AND cmd_sent_server_ts IS NOT NULL AND cmd_sent_server_ts < {2}{3}", this.TOP, KIDCSV, CompareDateLocal, this.LIMIT));
            SQLColl.Add(string.Format("DELETE{0} FROM tbl_kiosk_history WHERE kiosk_id IN ({1}) AND timestamp < {2}{3}", this.TOP, KIDCSV, CompareDateLocal, this.LIMIT));

            foreach (String SQL in SQLColl) {
                if (!this.Enabled)
                    return RowsDeleted;

                RowsDeleted += this.PerformBatchDelete(SQL, dbc);
            }

            return RowsDeleted;
        }

        /// <summary>
        /// First trims surplus screenshot rows per kiosk, then walks the root folder, whose
        /// subfolders are named by site id, each holding folders named by kiosk id, which hold the
        /// .dat files. Folders for site or kiosk ids that are absent from the database are deleted
        /// with their contents, and folders with non-numeric names are left alone.
        /// </summary>
        private void ScreenshotLoop(IDbConnection dbc) {
            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Starting screenshot cleanup.", System.Diagnostics.EventLogEntryType.Information);
            }

            this.TrimScreenshotRows(dbc);

            if (!this.Enabled)
                return;

            // A null root, which means the folder does not exist, skips the file walk, but the
            // rows trimmed above stay deleted.
            string ScreenshotRoot = GetScreenShotRootDirectory(dbc);
            if (ScreenshotRoot == null)
                return;

            if (!this.Enabled)
                return;
            
            DirectoryInfo scrnDir = new DirectoryInfo(ScreenshotRoot);
            foreach (DirectoryInfo siteDir in scrnDir.GetDirectories()) {
                if (!this.Enabled)
                    return;

                //iFolderName should be a number that represents a site id, verify that by selecting that siteid from the sites table
                int outval;
                if (int.TryParse(siteDir.Name, out outval)) {
                    string sql = string.Format("SELECT COUNT(*) FROM tbl_site WHERE site_id = {0}", outval);
                    int dbval = Convert.ToInt32(Utils.GetDataObject(sql, dbc));

                    // The deletion is recursive and removes every kiosk folder and file under that
                    // site.
                    if (dbval < 1) //if site id doesn't exist erase the folder
                        siteDir.Delete(true);

                    else {
                        if (!this.Enabled)
                            return;

                        foreach (DirectoryInfo kioskDir in siteDir.GetDirectories()) {
                            if (!this.Enabled)
                                return;

                            if (int.TryParse(kioskDir.Name, out outval)) {
                                sql = string.Format("SELECT COUNT(*) FROM tbl_kiosk WHERE kiosk_id = {0}", outval);
                                dbval = Convert.ToInt32(Utils.GetDataObject(sql, dbc));

                                if (dbval < 1) //if kiosk id doesn't exist delete the folder
                                    kioskDir.Delete(true);

                                else {
                                    if (!this.Enabled)
                                        return;

                                    //*.dat files are the screenshot files
                                    foreach (FileInfo fi in kioskDir.GetFiles("*.dat")) {
                                        if (!this.Enabled)
                                            return;

                                        string databaseSafeName;
                                        // The full path is escaped for the database dialect before
                                        // it goes into the query. Any database type other than
                                        // MSSQL and MySQL throws, which ends the screenshot
                                        // cleanup for this pass.
                                        switch (serverlib.Database.Settings.DataBaseType) {
                                            case serverlib.Database.LORNETIXDatabaseType.DB_MSSQL:
                                                databaseSafeName = CS_Utility_Lib.Utils.MSDBFixStr(fi.FullName);
                                                break;
                                            case serverlib.Database.LORNETIXDatabaseType.DB_MYSQL41:
                                                databaseSafeName = CS_Utility_Lib.Utils.MyDBFixStr(fi.FullName);
                                                break;
                                            default:
                                                throw new Exception();
                                        }
                                        
                                        sql = string.Format("SELECT COUNT(*) FROM tbl_kiosk_screenshot WHERE screenshot_path = '{0}'", databaseSafeName);
                                        dbval = Convert.ToInt32(Utils.GetDataObject(sql, dbc));

                                        //If the database has a corresponding screenshot file, then we want to leave it, and make sure it isn't in our kill queue
                                        if (dbval > 0) {
                                            if (this._screenshotDeleteQueue.Contains(fi.FullName))
                                                this._screenshotDeleteQueue.Remove(fi.FullName);
                                        }

                                        //If there is no corresponding screenshot in the database, we want to see if it is on the kill queue, if so then kill it and remove it from the kill queue
                                        else if (this._screenshotDeleteQueue.Contains(fi.FullName)) {
                                            // The file is deleted before its queue entry is
                                            // removed, so if Delete throws, the entry stays and
                                            // the exception leaves the loop.
                                            fi.Delete();
                                            this._screenshotDeleteQueue.Remove(fi.FullName);
                                        }

                                        //If there is no corresponding screenshot in the database, but the file is not on the kill queue then throw it on the kill queue
                                        else {
                                            // List.Contains is a linear scan, so each check costs
                                            // time in proportion to the queue length.
                                            this._screenshotDeleteQueue.Add(fi.FullName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (this.Debug) {
                Globals.LogEvent("LORNETIXService", "DBCleanupLoop:  Finished screenshot cleanup.", System.Diagnostics.EventLogEntryType.Information);
            }
        }

        /// <summary>
        /// For each kiosk, keeps the newest rows in tbl_kiosk_screenshot up to its site's
        /// screenshot limit and deletes the rest. Only the table is touched here; the .dat files of
        /// removed rows are left to the queue in ScreenshotLoop.
        /// </summary>
        private void TrimScreenshotRows(IDbConnection dbc) {
            string sql = "SELECT tbl_project.site_id, tbl_kiosk.kiosk_id FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID ORDER BY tbl_project.site_id ASC";
            using (DataTable dt = Utils.GetDataTable(sql, dbc)) {

                // Rows are sorted by site, so the site limit is fetched once per site and reused
                // while site_id stays the same.
                int cur_site_id = 0;
                int MaxKioskImages = 0;
                for (int i = 0; i < dt.Rows.Count; i++) {
                    if (!this.Enabled)
                        return;
                    int SiteId = Convert.ToInt32(dt.Rows[i]["site_id"]);
                    if (SiteId != cur_site_id) {
                        MaxKioskImages = serverlib.Sites.UtilityFunctions.GetMaxKioskScreenshots(SiteId, dbc);
                        cur_site_id = SiteId;
                    }
                    int KioskId = Convert.ToInt32(dt.Rows[i]["kiosk_id"]);
                    sql = "SELECT * FROM tbl_kiosk_screenshot WHERE kiosk_id = {0} ORDER BY server_ts DESC";
                    sql = string.Format(sql, KioskId);

                    using (DataTable kdt = Utils.GetDataTable(sql, dbc)) {

                        // Rows come newest first, so the indices from MaxKioskImages up are the
                        // surplus. A limit of 5 with 8 rows deletes indices 5, 6 and 7, the three
                        // oldest, and a limit of 0 deletes every row for the kiosk.
                        if (kdt.Rows.Count > MaxKioskImages) {
                            string[] rows = new string[kdt.Rows.Count - MaxKioskImages];
                            for (int j = MaxKioskImages; j < kdt.Rows.Count; j++) {
                                // Ids are quoted as strings in the IN list, and all surplus ids
                                // for a kiosk go into one statement.
                                rows[j - MaxKioskImages] = "'" + kdt.Rows[j]["kiosk_screenshot_id"].ToString() + "'";
                            }

                            sql = "DELETE FROM tbl_kiosk_screenshot WHERE kiosk_screenshot_id IN ({0})";
                            sql = string.Format(sql, string.Join(",", rows));
                            Utils.ExecuteNonQuery(sql, dbc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses screenshot_base_path from tbl_conf when it is present. Otherwise it appends
        /// data_transfer\Screenshots to ASP_Folder from the settings INI, adding a backslash first
        /// when missing, so D:\web becomes D:\web\data_transfer\Screenshots. Returns null, after a
        /// warning, when the resulting folder does not exist.
        /// </summary>
        private string GetScreenShotRootDirectory(IDbConnection dbc) {
            //Attempt to get the base_path from the tbl_conf
            string sql = "SELECT description FROM tbl_conf WHERE parameter = 'screenshot_base_path'";
            object val = Utils.GetDataObject(sql, dbc);

            //if that fails we attempt to build the base path from the data_transfer root
            if ((val == null) || (val == DBNull.Value)) {
                val = Globals.SettingsIni.GetString(string.Empty, "ASP_Folder", string.Empty);
                if (!((val as string).EndsWith("\\")))
                    val = (val as string) + "\\";
                val = (val as string) + "data_transfer\\Screenshots";
            }

            string ScreenshotRoot = val.ToString();

            if (Directory.Exists(ScreenshotRoot))
                return ScreenshotRoot;

            Globals.LogEvent("LORNETIXService", "DBCleanupLoop: Screenshot root directory does not exist.", System.Diagnostics.EventLogEntryType.Warning);
            return null;
        }
    }
}
