/*
 * Runs a timed check that walks the active sites, their active projects and the kiosks of each
 * project, and builds and sends the missed-heartbeat and status-change messages, including plain
 * short messages to SMS-device addresses. MainLoop polls once a second. A one-shot timer sets
 * RunCheckNow when the configured interval runs out. Each due check then opens a database
 * connection, reads the interval from tbl_conf and runs SiteLoop, which calls ProjectLoop, which
 * hands each project to KioskLoop. Per-site mail settings and the site, project and group
 * quiet-hours objects live in fields that each loop level sets before going down and clears on the
 * way out, so helpers that read them only work inside that walk. The query helpers that open the
 * shared connection themselves close it again, leaving a connection the caller opened still open.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.Threading;
using System.Timers;

using serverlib.Database;
using serverlib.Sites;
using FenmeVan;
using Globals = LORNETIX_Service.Globals;

namespace LORNETIX_Service
{
    public partial class HBLoop : IKWSSThread
    {
        #region Constants
        /// <summary>
        /// In milliseconds. It is both the polling sleep in MainLoop and the floor for a configured
        /// check interval.
        /// </summary>
        private const int MinTimerInterval        =   1000;
        /// <summary>
        /// In milliseconds; 450000 ms is 7.5 minutes. It is used when tbl_conf has no usable
        /// interval, after an error in LoadDBSettings, and by MainLoop's error path.
        /// </summary>
        private const int DefaultTimerInterval    = 450000;

        /// <summary>
        /// Selects which membership query GetGroups runs; Site makes GetGroups return without
        /// adding anything.
        /// </summary>
        private enum ContentModes {Site, Group, Project, Kiosk};
        #endregion

        #region Class Members
        /// <summary>
        /// MainLoop reads it once per iteration, so a stop request takes effect after the current
        /// check and at most one more one-second sleep.
        /// </summary>
        private bool shouldStop = false;

        /// <summary>
        /// Time of the first failure in the current run of failed settings loads; DateTime.MinValue
        /// means no recent failure. It is read and written only through LoadFailed.
        /// </summary>
        private DateTime  LastLoadFailure = DateTime.MinValue;

        /// <summary>
        /// One-shot timer whose Elapsed handler only raises RunCheckNow; MainLoop arms it again
        /// after each check.
        /// </summary>
        private System.Timers.Timer mainTmr;
        /// <summary>
        /// Set by the timer thread and cleared by MainLoop after it runs a check. Starting as true
        /// makes the first loop iteration check at once instead of waiting a full interval.
        /// </summary>
        private bool RunCheckNow    = true;
        /// <summary>
        /// Milliseconds until the next check. LoadDBSettings sets it from tbl_conf, and MainLoop
        /// applies it when it restarts the timer.
        /// </summary>
        private int  TimerInterval  = DefaultTimerInterval;

        /// <summary>
        /// Per-site mail settings. LoadSiteDBSettings fills them for the site being walked, and
        /// SendHBEmail, SendSCEmail and GetSCEmailBody read them; null means the site had no value.
        /// </summary>
        private string EmailSmtpServer   = null;
        private string EmailFromAddr     = null;
        private string ServerURL         = null;
        /// <summary>
        /// SMTP credentials; an empty value from SiteSettings is stored as null.
        /// </summary>
        private string EmailSmtpUser     = null;
        private string EmailSmtpPass     = null;
        private int    EmailSmtpPort;
        private bool   EmailSmtpSsl      = false;

        /// <summary>
        /// Quiet-hours objects for the site and project currently being walked. SiteLoop and
        /// ProjectLoop set them and null them on exit, so IsInQuietHours can only use them during
        /// that walk.
        /// </summary>
        private serverlib.Scheduling.QuietHours.SiteQuietHours cSiteQuietHours = null;
        private serverlib.Scheduling.QuietHours.ProjectQuietHours cProjQuietHours = null;
        /// <summary>
        /// Group quiet-hours objects keyed by group id, filled lazily by IsInQuietHours_Group. The
        /// cache is shared by every site in one SiteLoop pass and emptied when SiteLoop finishes.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, serverlib.Scheduling.QuietHours.GroupQuietHours> cGroupQuietHours
            = new System.Collections.Generic.Dictionary<int, serverlib.Scheduling.QuietHours.GroupQuietHours>();
        #endregion

        #region Properties
        /// <summary>
        /// True only when both the SMTP server and the sender address hold a non-empty value for
        /// the current site.
        /// </summary>
        private bool EmailSettingsLoaded
        { get {
            if (EmailSmtpServer == null || EmailSmtpServer.Length == 0 ||
                EmailFromAddr == null ||  EmailFromAddr.Length  == 0)
                { return false; }

            return true;
        } }

        /// <summary>
        /// True for eight hours after the first failure in a run of failed loads, and used so a
        /// load error is logged once per window rather than on every check. Example: a failure at
        /// hour 0 followed by more failures keeps the stored time at hour 0. The error is logged
        /// again only after hour 8, or after a success clears the flag and a new failure occurs.
        /// </summary>
        private bool LoadFailed
        {   
            get
            {
                try {
                    // AddHours throws only when the result would pass DateTime.MaxValue; the catch
                    // then reports no failure.
                    return (LastLoadFailure.AddHours(8.0) > DateTime.Now);
                } catch {
                    return false;
                }
            }

            set
            {
                // Setting true while still inside the window keeps the earlier time, so repeated
                // failures do not extend the eight hours.
                if (value == true && !LoadFailed) { LastLoadFailure = DateTime.Now; return; }
                // Clearing resets to MinValue, whose eight-hour mark is long past, so the getter
                // returns false at once.
                if (value == false) { LastLoadFailure = DateTime.MinValue; }
            }
        }

        /// <summary>
        /// Set from another thread to end MainLoop; the loop reads the backing field each
        /// iteration.
        /// </summary>
        public bool ShouldStop
        {
            get { return shouldStop; }
            set { shouldStop = value; }
        }

        public Thread WorkerThread { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves the timer stopped. MainLoop starts it only after its first check, which runs
        /// immediately because RunCheckNow is true.
        /// </summary>
        public HBLoop()
        {
            shouldStop = false;
            LoadFailed = false;
            RunCheckNow = true;

            this.cSiteQuietHours = null;
            this.cProjQuietHours = null;

            // set up a timer
            mainTmr = new System.Timers.Timer();
            // With AutoReset false the timer fires once per Start. Because MainLoop arms it only
            // after a check finishes, the next interval is counted from the end of the previous
            // check.
            mainTmr.AutoReset = false;
            mainTmr.Enabled = false;
            // The handler runs on a thread-pool thread, not on the thread running MainLoop; it
            // only signals through RunCheckNow.
            mainTmr.Elapsed += new ElapsedEventHandler(mainTmr_Elapsed);

            TimerInterval = DefaultTimerInterval;
            mainTmr.Interval = TimerInterval;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs until ShouldStop is set. Most iterations only sleep one second. When the timer has
        /// raised RunCheckNow, an iteration loads settings, walks the sites and re-arms the timer
        /// with the interval just loaded. The connection a check opens is closed and disposed in
        /// the outer finally of that same iteration, so no connection is kept between checks.
        /// </summary>
        public void MainLoop()
        {
            // Passed by ref through the helpers so they all share the connection that LoadSettings
            // creates.
            OdbcConnection DBConn = null;

            while (!shouldStop)
            {
                try
                {
                    // Errors from a check are caught per iteration so the loop survives them. An
                    // empty ThreadAbortException handler does not stop an abort, because the
                    // runtime raises that exception again at the end of the catch; the finally
                    // still runs first.
                    try
                    {
                        // if there is no timer set, or the time is up, run a check
                        if (RunCheckNow)
                        {
                            // LoadSettings reads LoadFailed before this assignment to decide
                            // whether to log. The first failure is therefore logged, and the ones
                            // that follow within eight hours are not.
                            LoadFailed = !LoadSettings(ref DBConn);

                            // Reads the property just set: false after a successful load and true
                            // after a failure, so SiteLoop is skipped when settings could not be
                            // loaded.
                            if (!LoadFailed)
                            {
                                SiteLoop(ref DBConn);
                            }

                            // The next check starts TimerInterval milliseconds after this point,
                            // because the timer is only armed here and in the error path.
                            RunCheckNow = false;
                            // Uses the value LoadDBSettings just stored. After an error inside
                            // LoadDBSettings that value is DefaultTimerInterval. After an earlier
                            // failure in LoadSettings it is whatever the previous check left.
                            mainTmr.Interval = TimerInterval;
                            mainTmr.Start();
                        }

                        // wait a bit
                        try { Thread.Sleep(MinTimerInterval); } catch { }
                    }
                    catch (ThreadAbortException) { /* thread is stopping, do nothing */ }
                    catch (Exception ex)
                    {
                        // The full exception text goes to the event log with Error severity; the
                        // loop then continues.
                        Globals.LogEvent("LORNETIXService", "An exception occurred in FENLEMEX.HBLoop.MainLoop().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);

                        // in an error, if a check was due or there is no timer running then
                        // restart the timer with the default interval
                        if (RunCheckNow || !mainTmr.Enabled)
                        {
                            // Reached when the exception came before the timer was re-armed or
                            // when no timer is running. Clearing RunCheckNow and arming the
                            // default interval makes a failing check wait 7.5 minutes before its
                            // retry, instead of retrying every second. The Stop makes Start begin
                            // a fresh count.
                            if (mainTmr.Enabled) { mainTmr.Stop(); }

                            RunCheckNow = false;
                            mainTmr.Interval = DefaultTimerInterval;
                            mainTmr.Start();
                        }

                        // wait a bit
                        try { Thread.Sleep(MinTimerInterval); } catch { }
                    }
                }
                finally
                {
                    // Runs after every iteration, including sleep-only ones where DBConn is
                    // already null. Close and Dispose each have their own empty catch, so a
                    // failing Close still lets Dispose run and the variable be cleared.
                    try { if (DBConn != null) { try { DBConn.Close(); }  catch { } try { DBConn.Dispose(); } catch { } DBConn = null; } } catch {}
                }
            }
        }

        /// <summary>
        /// For each active site, this loads the site's mail settings and site quiet hours and then
        /// walks its projects. An exception for one site is logged and the walk goes on with the
        /// next site. The site quiet hours and the group quiet hours cache are cleared at the end.
        /// </summary>
        private void SiteLoop(ref OdbcConnection dbConn)
        {
            DataTable dtSites = null;
            try
            {
                // get the list of sites
                dtSites = GetActiveSites(ref dbConn);
                // GetActiveSites returns null after logging its own error. Either that or an empty
                // result ends the pass with no sites checked, and the finally still clears the
                // caches.
                if (dtSites == null || dtSites.Rows.Count <= 0) { return; }

                //load the settings from the database
                int siteId; string siteName;
                foreach (DataRow drSite in dtSites.Rows)
                {
                    try
                    {
                        // Convert.ToInt32 throws on a DBNull site_id; the per-site catch logs that
                        // and moves on to the next row.
                        siteId = Convert.ToInt32(drSite["site_id"]);
                        siteName = drSite["site_name"].ToString();

                        // A false result here means an exception while reading SiteSettings.
                        // Missing mail values on their own only log warnings and still return
                        // true.
                        if (!LoadSiteDBSettings(siteId, siteName, ref dbConn))
                        {
                            Globals.LogEvent("LORNETIXService", "Loading site settings for site " + siteName + " (id: " + siteId.ToString() +
                                ") failed, so the heartbeat check will not be performed.", EventLogEntryType.Warning);
                            continue;
                        }

                        // Must be set before ProjectLoop, because IsInQuietHours reads it for each
                        // kiosk of this site.
                        this.cSiteQuietHours = new serverlib.Scheduling.QuietHours.SiteQuietHours(serverlib.Users.Roles.UserToken.ServiceToken, siteId, dbConn);

                        ProjectLoop(siteId, siteName, ref dbConn);
                    }
                    catch (Exception ex)
                    {
                        Globals.LogEvent("LORNETIXService", "An error occurred in SiteLoop() for one site.\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                    }
                    finally
                    {
                        // Cleared after each site, whether or not it succeeded. The SMTP user,
                        // password, port and SSL fields are not cleared here; LoadSiteDBSettings
                        // overwrites them for the next site.
                        EmailFromAddr   = null;
                        EmailSmtpServer = null;
                        ServerURL       = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in SiteLoop().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
            }
            finally
            {
                // free the resources
                this.cSiteQuietHours = null;
                // The group cache is kept across all sites of one pass and dropped only here, so
                // each pass reads group quiet hours fresh from the database.
                this.cGroupQuietHours.Clear();

                if (dtSites != null) { try { dtSites.Dispose(); } catch { } dtSites = null; }
            }
        }

        /// <summary>
        /// An exception for one project is logged and the loop goes on with the next project. Other
        /// exceptions are logged here, so SiteLoop carries on with the next site.
        /// </summary>
        private void ProjectLoop(int SiteId, string SiteName, ref OdbcConnection dbConn)
        {
            DataTable dtProjects = null;
            try
            {
                dtProjects = GetActiveProjects(SiteId, ref dbConn);
                // GetActiveProjects returns null after logging its own error. Either that or no
                // active projects leaves this site with nothing to check.
                if (dtProjects == null || dtProjects.Rows.Count <= 0) { return; }

                int projId; string projName;
                foreach (DataRow drProject in dtProjects.Rows)
                {
                    try
                    {
                        // Column names match those selected by GetActiveProjects.
                        projId = Convert.ToInt32(drProject["Project_ID"]);
                        projName = drProject["Project"].ToString();

                        // Replaced for each project before KioskLoop runs. IsInQuietHours reads it
                        // for the kiosks of this project.
                        this.cProjQuietHours = new serverlib.Scheduling.QuietHours.ProjectQuietHours(serverlib.Users.Roles.UserToken.ServiceToken, projId, dbConn);

                        KioskLoop(SiteName, SiteId, projId, projName, ref dbConn);
                    }
                    catch (Exception ex)
                    {
                        Globals.LogEvent("LORNETIXService", "An error occurred in ProjectLoop() for a project of site " + SiteName + ".\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in ProjectLoop().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
            }
            finally
            {
                // After this point cProjQuietHours is null, so IsInQuietHours needs to be called
                // from within ProjectLoop's walk.
                this.cProjQuietHours = null;

                if (dtProjects != null) { try { dtProjects.Dispose(); } catch { } dtProjects = null; }
            }
        }

        /// <summary>
        /// Checks from the narrowest scope outward: kiosk, project, the kiosk's groups, then site.
        /// It stops at the first object whose CheckDateTime returns true. The kiosk object is built
        /// fresh for each call. The project and site objects come from the fields set by
        /// ProjectLoop and SiteLoop, and the group objects come from the per-pass cache.
        /// </summary>
        private bool IsInQuietHours(int kioskId, IDbConnection dbc)
        {
            // if this kiosk is in quiet hours
            serverlib.Scheduling.QuietHours.KioskQuietHours kqh = new serverlib.Scheduling.QuietHours.KioskQuietHours(serverlib.Users.Roles.UserToken.ServiceToken, kioskId, dbc);
            if (kqh.CheckDateTime()) { return true; }

            // if this kiosks project is in quiet hours
            if (this.cProjQuietHours.CheckDateTime()) { return true; }

            // if any of this kiosks groups is in quiet hours
            if (this.IsInQuietHours_Group(kioskId, dbc)) { return true; }

            // finally, check the site
            if (this.cSiteQuietHours.CheckDateTime()) { return true; }

            // if they have all passed
            return false;
        }

        /// <summary>
        /// Walks the group ids that GetGroupIDChain returns for this kiosk and returns true at the
        /// first group whose CheckDateTime returns true. Each group's quiet-hours object is built
        /// only the first time that group is seen in a pass, so a group shared by many kiosks is
        /// read from the database once.
        /// </summary>
        private bool IsInQuietHours_Group(int kioskId, IDbConnection dbc)
        {
            int[] groups = serverlib.Groups.UtilityFunctions.GetGroupIDChain(serverlib.Groups.GroupItemType.Kiosks, kioskId, dbc);

            serverlib.Scheduling.QuietHours.GroupQuietHours cWorkGQH;
            foreach (int groupId in groups)
            {
                // On a cache miss the object is built with the current connection and stored
                // before it is checked.
                if (!this.cGroupQuietHours.ContainsKey(groupId))
                {
                    cWorkGQH = new serverlib.Scheduling.QuietHours.GroupQuietHours(serverlib.Users.Roles.UserToken.ServiceToken, groupId, dbc);
                    this.cGroupQuietHours.Add(groupId, cWorkGQH);
                }
                else
                {
                    cWorkGQH = this.cGroupQuietHours[groupId];
                }

                if (cWorkGQH.CheckDateTime()) { return true; }
            }
            
            // if they have all passed
            return false;
        }

        /// <summary>
        /// Creates the connection, opens it and loads the check interval. DBConn is assigned before
        /// Open, so the connection reaches MainLoop even if Open throws, and MainLoop's finally can
        /// close it. The method returns false on an exception or when LoadDBSettings fails.
        /// </summary>
        private bool LoadSettings(ref OdbcConnection DBConn)
        {
            try
            {
                bool retVal = true;
                
                // load the database settings
                DBConn = serverlib.Database.UtilityFunctions.GetDBConnection();
                // Opened here, so the helpers that follow find it open and leave it open.
                if (DBConn != null && DBConn.State != ConnectionState.Open) { DBConn.Open(); }

                if (DBConn != null && !LoadDBSettings(ref DBConn))
                { retVal = false; }

                return retVal;
            }
            catch (Exception ex)
            {
                // LoadFailed still holds its value from before this check, because MainLoop
                // assigns it only after this returns. The error is therefore logged once per
                // eight-hour window.
                if (!LoadFailed)
                { Globals.LogEvent("LORNETIXService", "An error occurred in LoadSettings().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error); }
                return false;
            }
        }

        /// <summary>
        /// Copies one site's mail settings from SiteSettings into the fields. A missing sender,
        /// server or URL is logged as a warning and stored as null, but the method still returns
        /// true. Only an exception returns false, and it nulls those three fields. An empty SMTP
        /// user or password becomes null without a warning.
        /// </summary>
        private bool LoadSiteDBSettings(int SiteId, string SiteName, ref OdbcConnection DBConn)
        {
            SiteSettings siteset = null;
            bool WasClosed = false;
            
            try
            {
                // Opens the connection only if it is closed and records that, so the finally
                // closes only a connection this method opened. The same WasClosed pattern repeats
                // in the query helpers below.
                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                siteset = new SiteSettings(SiteId, DBConn);

                if (siteset.FromEmailAddress == null || siteset.FromEmailAddress.Length <= 0)
                {
                    Globals.LogEvent("LORNETIXService", "'From Email' is null or empty for site '" + SiteName + "' (id: " + SiteId.ToString() + ").", EventLogEntryType.Warning);
                    EmailFromAddr = null;
                }
                else
                { EmailFromAddr = siteset.FromEmailAddress; }

                if (siteset.SMTPServer == null || siteset.SMTPServer.Length <= 0)
                {
                    Globals.LogEvent("LORNETIXService", "'SMTP Server' is null or empty for site '" + SiteName + "' (id: " + SiteId.ToString() + ").", EventLogEntryType.Warning);
                    EmailSmtpServer = null;
                }
                else
                { EmailSmtpServer = siteset.SMTPServer; }

                if (siteset.ServerUrl == null || siteset.ServerUrl.Length <= 0)
                {
                    Globals.LogEvent("LORNETIXService", "'Server URL' is null or empty for site '" + SiteName + "' (id: " + SiteId.ToString() + ").", EventLogEntryType.Warning);
                    ServerURL = null;
                }
                else
                { ServerURL = siteset.ServerUrl; }

                if (siteset.SMTPUser == null || siteset.SMTPUser.Length <= 0)
                { EmailSmtpUser = null; }
                else
                { EmailSmtpUser = siteset.SMTPUser; }

                if (siteset.SMTPPass == null || siteset.SMTPPass.Length <= 0)
                { EmailSmtpPass = null; }
                else
                { EmailSmtpPass = siteset.SMTPPass; }

                // Port and SSL are copied as they are, with no check.
                EmailSmtpPort = siteset.SMTPPort;
                EmailSmtpSsl  = siteset.SMTPSsl;

                return true;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in LoadSiteDBSettings().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                
                EmailFromAddr = null;
                EmailSmtpServer = null;
                ServerURL = null;
                
                return false;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                siteset = null;
            }
        }

        /// <summary>
        /// Reads the heartbeat check interval from the tbl_conf row whose parameter is
        /// service_hb_interval. The value is held in the description column and given in minutes.
        /// It returns false only on an exception, after storing the default interval.
        /// </summary>
        private bool LoadDBSettings(ref OdbcConnection DBConn)
        {
            DataTable tblSettings = null;
            string SqlStmt = null;
            OdbcDataAdapter da = null;
            bool WasClosed = false;
        
            try
            {
                SqlStmt = "SELECT * FROM tbl_conf WHERE ((parameter = 'service_hb_interval'))";

                da      = new OdbcDataAdapter(SqlStmt, DBConn);
                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                tblSettings = new DataTable();

                da.Fill(tblSettings);
            
                // If there is no service_hb_interval row, the default interval is used and the
                // method returns true, so the current pass still runs SiteLoop.
                if (tblSettings == null || tblSettings.Rows.Count <= 0)
                {
                    TimerInterval   = DefaultTimerInterval;
                    return true;
                }

                double workDbl;
                // The query returns only service_hb_interval rows, so every row reaches the case
                // below; if there are several rows, the last one wins.
                for (int i = 0; i < tblSettings.Rows.Count; i++)
                {
                    switch (tblSettings.Rows[i]["parameter"].ToString())
                    {
                        case "service_hb_interval":
                            // double.TryParse here uses the current culture's number format. A
                            // null, DBNull or unparsable value falls to the default.
                            if (tblSettings.Rows[i]["description"] != null &&
                                tblSettings.Rows[i]["description"] != DBNull.Value &&
                                double.TryParse(tblSettings.Rows[i]["description"].ToString(), out workDbl))
                            {
                                // Converts minutes to milliseconds with rounding. For example, 2.5
                                // gives 2.5 × 60 × 1000 = 150000, and 0.0004 gives 24, which the
                                // check below raises to 1000.
                                TimerInterval = (int) Math.Round(workDbl * 60.0 * 1000.0, 0);
                            }
                            else
                            {
                                Globals.LogEvent("LORNETIXService", "'service_hb_interval' in 'tbl_conf' had a non-numeric value.  Using the default of 5 minutes.", EventLogEntryType.Warning);
                                TimerInterval = DefaultTimerInterval;
                            }

                            // Any result under one second, including zero and negative values, is
                            // raised to MinTimerInterval.
                            if (TimerInterval < MinTimerInterval)
                            {
                                Globals.LogEvent("LORNETIXService", "'service_hb_interval' in 'tbl_conf' had a value less than the minimum of 5 minutes.  Using the default of 5 minutes.", EventLogEntryType.Warning);
                                TimerInterval = MinTimerInterval;
                            }
                            break;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Same once-per-window logging as LoadSettings. Storing the default interval means
                // MainLoop re-arms the timer with it.
                if (!LoadFailed)
                { Globals.LogEvent("LORNETIXService", "An error occurred in LoadDB().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error); }

                TimerInterval   = DefaultTimerInterval;

                return false;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                if (tblSettings != null) { tblSettings.Dispose(); }
                tblSettings = null;
                SqlStmt = null;
                if (da != null) { da.Dispose(); }
                da = null;
            }
        }

        /// <summary>
        /// Leaves the timer stopped and raises RunCheckNow. MainLoop notices the flag within one
        /// second and runs the check on its own thread.
        /// </summary>
        private void mainTmr_Elapsed(object sender, ElapsedEventArgs e)
        {
            mainTmr.Stop();

            RunCheckNow = true;
        }

        /// <summary>
        /// Counts how many whole heartbeat periods fit into the whole minutes since LastHeartbeat,
        /// treating HeartbeatInterval as minutes. Each period is the interval plus a grace of 10%
        /// of it, with at least 3 minutes of grace. Example: an interval of 10 gives a grace of
        /// max(1, 3) = 3 and a period of 13, so 40 minutes gives 40 / 13 = 3.07, truncated to 3. An
        /// interval of 60 gives 6 + 60 = 66, so 200 minutes gives 3.
        /// </summary>
        private int CalcMissedHeartbeats(DateTime LastHeartbeat, int HeartbeatInterval)
        {
            try
            {
                // A heartbeat stamped after the current time counts as no misses and is logged as
                // a warning.
                if (LastHeartbeat > DateTime.Now) { Globals.LogEvent("LORNETIXService", "The last heartbeat time happened in the future in CalcMissedHeartbeats().", EventLogEntryType.Warning); return 0; }

                // Elapsed minutes are truncated; 12 minutes 59 seconds counts as 12.
                int minsSinceLastHb = decimal.ToInt32(decimal.Truncate((decimal)(new TimeSpan(Math.Abs(DateTime.Now.Ticks - LastHeartbeat.Ticks))).TotalMinutes));
                decimal threshold = new Decimal(0.1) * HeartbeatInterval;
                if (threshold < new Decimal(3)) { threshold = new Decimal(3); }
                threshold += HeartbeatInterval;
                decimal cnt = (decimal)minsSinceLastHb / threshold;
                // Caps the quotient so decimal.ToInt32 cannot overflow.
                if (cnt > int.MaxValue) { cnt = int.MaxValue; }
                return decimal.ToInt32(decimal.Truncate(cnt));
            }
            catch (Exception ex)
            {
                // Any error is logged and reported as 0 missed. That includes a zero period, which
                // a HeartbeatInterval of -3 would produce.
                Globals.LogEvent("LORNETIXService", "An error occurred in CalcMissedHeartbeats().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return 0;
            }
        }

        /// <summary>
        /// Returns the number of active sites. It returns 0 when the result is null or not numeric,
        /// or when the query fails. The mail bodies add the site name only when this count is above
        /// 1.
        /// </summary>
        private int GetActiveSiteCount(ref OdbcConnection DBConn)
        {
            OdbcCommand cmd = null;
            bool WasClosed = false;
            object cntObj = null;

            try
            {
                cmd = new OdbcCommand("SELECT COUNT(site_id) FROM tbl_site WHERE active = 1", DBConn);

                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                cntObj = cmd.ExecuteScalar();

                if (cntObj == null || cntObj == DBNull.Value || !CS_Utility_Lib.Utils.IsNumeric(cntObj.ToString())) { return 0; }

                return Convert.ToInt32(cntObj.ToString());
            }
            catch (Exception ex)
            {
                Globals.LogEvent(string.Empty, "An error occurred while getting the site count.\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Warning);
                return 0;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                if (cmd != null) { try { cmd.Dispose(); } catch {} cmd = null; }
                cntObj = null;
            }
        }

        /// <summary>
        /// Returns site_id and site_name of active sites, or null after logging an error. Nulling
        /// retVal in finally does not change what is returned, because the return value is fixed
        /// before finally runs.
        /// </summary>
        private DataTable GetActiveSites(ref OdbcConnection DBConn)
        {
            DataTable retVal = null;
            string SqlStmt = null;
            OdbcDataAdapter da = null;
            bool WasClosed = false;
        
            try
            {
                SqlStmt = "SELECT site_id, site_name FROM tbl_site WHERE active = 1";

                da      = new OdbcDataAdapter(SqlStmt, DBConn);
                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                retVal = new DataTable("tbl_site");

                da.Fill(retVal);

                return retVal;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in GetActiveSites().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return null;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                if (retVal != null) { retVal.Dispose(); }
                retVal = null;
                SqlStmt = null;
                if (da != null) { da.Dispose(); }
                da = null;
            }
        }

        /// <summary>
        /// Returns Project_ID and Project for the active projects of one site, or null after
        /// logging an error. The same return-value rule as GetActiveSites applies.
        /// </summary>
        private DataTable GetActiveProjects(int SiteId, ref OdbcConnection DBConn)
        {
            DataTable retVal = null;
            string SqlStmt = null;
            OdbcDataAdapter da = null;
            bool WasClosed = false;
        
            try
            {
                SqlStmt = "SELECT Project_ID,Project FROM tbl_project WHERE site_id = " + SiteId.ToString() + " AND active = 1";

                da      = new OdbcDataAdapter(SqlStmt, DBConn);
                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                retVal = new DataTable("tbl_project");

                da.Fill(retVal);

                return retVal;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in GetActiveProjects().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return null;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                if (retVal != null) { retVal.Dispose(); }
                retVal = null;
                SqlStmt = null;
                if (da != null) { da.Dispose(); }
                da = null;
            }
        }

        /// <summary>
        /// Reads event_newstatus from the kiosk's failure-alert row for failtype 1. A missing row
        /// or null value gives 0. A non-numeric value or any error is logged and gives -1, so -1
        /// marks an error and 0 a missing action.
        /// </summary>
        private int GetFailureAction(int kiosk_id, ref OdbcConnection DBConn)
        {
            object result = null;
            string SqlStmt = null;
            OdbcCommand cmd = null;
            bool WasClosed = false;
        
            try
            {
                SqlStmt = "SELECT event_newstatus FROM tbl_failalert_kiosk WHERE failtype_id = 1 AND kiosk_id = " + kiosk_id.ToString();

                cmd     = new OdbcCommand(SqlStmt, DBConn);
                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                result = cmd.ExecuteScalar();
            
                // The boxed 0 passes the numeric check below and converts to 0.
                if (result == null || result == DBNull.Value) { result = 0; }

                if (!CS_Utility_Lib.Utils.IsNumeric(result.ToString()))
                { throw new Exception("Failure Action is not numeric."); }

                return Convert.ToInt32(result);
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in GetFailureAction().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return -1;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                SqlStmt = null;
                if (cmd != null) { try { cmd.Dispose(); } catch {} cmd = null; }
                result = null;
            }
        }

        /// <summary>
        /// Reads occur_count for failtype 1 on this kiosk. If the kiosk has none, it falls back to
        /// fail_occur_default in tbl_failtypes, and to 3 when that is also missing or its query
        /// fails. It returns -1 after logging when the value is not numeric or the first query
        /// fails.
        /// </summary>
        private int GetHBMissLimit(int kiosk_id, ref OdbcConnection DBConn)
        {
            object result = null;
            string SqlStmt = null;
            OdbcCommand cmd = null;
            bool WasClosed = false;
        
            try
            {
                SqlStmt = "SELECT occur_count FROM tbl_failalert_kiosk WHERE failtype_id = 1 AND kiosk_id = " + kiosk_id.ToString();

                cmd     = new OdbcCommand(SqlStmt, DBConn);
                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                result = cmd.ExecuteScalar();
            
                if (result == null || result == DBNull.Value)
                {
                    // let's set the count to the default for the fail action heartbeat miss logic
                    // try to set it by getting the default from the database
                    try
                    {
                        // The connection is normally still open here. If it is not, reopening sets
                        // WasClosed so the finally closes it.
                        if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }
                        // The same command object is reused with new text, so the finally disposes
                        // it once.
                        cmd.CommandText = "SELECT fail_occur_default FROM tbl_failtypes WHERE failtype_id = 1";
                        result = cmd.ExecuteScalar();

                        if (result == null || result == DBNull.Value) { result = 3; }
                    }
                    catch { result = 3; }
                }

                if (!CS_Utility_Lib.Utils.IsNumeric(result.ToString()))
                { throw new Exception("Heartbeat Limit is not numeric."); }

                return Convert.ToInt32(result);
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in GetHBMissLimit().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return -1;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                SqlStmt = null;
                if (cmd != null) { try { cmd.Dispose(); } catch {} cmd = null; }
                result = null;
            }
        }
        
        /// <summary>
        /// Returns the active kiosks of one project with kiosk_id, kiosk_name, unit_name, proj_desc
        /// and the hb_missed_email flag that SendHBEmail sets, or null after logging an error.
        /// </summary>
        private DataTable GetActiveKiosksForProject(int Project_ID, ref OdbcConnection DBConn)
        {
            DataTable retVal = null;
            string SqlStmt = null;
            OdbcDataAdapter da = null;
            bool WasClosed = false;
        
            try
            {
                SqlStmt = "SELECT kiosk_id,kiosk_name,unit_name,proj_desc,hb_missed_email FROM tbl_kiosk WHERE active = 1 AND project_ID = " + Project_ID.ToString();

                da      = new OdbcDataAdapter(SqlStmt, DBConn);
                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                retVal = new DataTable();

                da.Fill(retVal);

                return retVal;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in GetActiveKiosksForProject().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return null;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                if (retVal != null) { retVal.Dispose(); }
                retVal = null;
                SqlStmt = null;
                if (da != null) { da.Dispose(); }
                da = null;
            }
        }

        /// <summary>
        /// Adds to Groups the ids of the groups linked directly to a kiosk or project and,
        /// recursively through tbl_group_group, all of their parent groups. A group's parents are
        /// added before the group itself, and Contains keeps each id once. Example: a kiosk in
        /// group 7, whose parent is 3, whose parent is 1, yields 1, 3, 7. There is no catch, so
        /// query errors reach the caller.
        /// </summary>
        private static void GetGroups(ContentModes mode, int ID, ref ArrayList Groups, ref OdbcConnection dbConn)
        {
            DataTable rows = null;
            string SQLStmt = null;
            string field = null;

            try
            {
                // Group mode asks for the parents of the given group. Project and Kiosk modes ask
                // for the groups joined to that project or kiosk, ordered by group name. field
                // names the column read back in each case.
                switch (mode)
                {
                    case ContentModes.Group:
                        field = "group_parent_id";
                        SQLStmt = "SELECT group_parent_id FROM tbl_group_group WHERE (group_child_id = " + ID.ToString() + ");";
                        break;
                    case ContentModes.Project:
                        field = "group_id";
                        SQLStmt = "SELECT tbl_group.group_id FROM tbl_group_project INNER JOIN tbl_group " +
                            "ON tbl_group_project.group_id = tbl_group.group_id WHERE (project_id = " + ID.ToString() + ") ORDER BY group_name;";
                        break;
                    case ContentModes.Kiosk:
                        field = "group_id";
                        SQLStmt = "SELECT tbl_group.group_id FROM tbl_group_kiosk INNER JOIN tbl_group " +
                           "ON tbl_group_kiosk.group_id = tbl_group.group_id WHERE (kiosk_id = " + ID.ToString() + ") ORDER BY group_name;";
                        break;
                    default:
                        // Site mode, and any mode without a case, adds nothing.
                        return;
                }

                // When GetDataTable returns null, nothing is added.
                rows = CS_Utility_Lib.Database.Utils.GetDataTable(SQLStmt, dbConn);
                if (rows == null) { return; }

                int id;
                foreach (DataRow row in rows.Rows)
                {
                    // Rows with a null id are skipped rather than converted.
                    if (row[field] == null || row[field] == DBNull.Value) { continue; }
                    id = Convert.ToInt32(row[field]);

                    // Recursing before adding puts ancestors first. A group reached through
                    // several paths is walked each time but added only once.
                    GetGroups(ContentModes.Group, id, ref Groups, ref dbConn);

                    if (!Groups.Contains(id)) { Groups.Add(id); }
                }
            }
            finally
            {
                // rows is null when the query returned null. The Dispose call then throws, and the
                // empty catch swallows it.
                try { rows.Dispose(); } catch (Exception) { }
                rows = null;

                SQLStmt = null;
                field = null;
            }
        }

        /// <summary>
        /// Builds one UNION query over the kiosk's, project's and site's email rules and, when the
        /// kiosk or project belongs to any groups, over the rules of those groups and their parent
        /// groups. Only rules with hb_miss or statuschg_email set are selected, and every part
        /// labels its rows with this kiosk's id so the columns line up. It returns null after
        /// logging an error.
        /// </summary>
        private DataTable GetEmailsForKiosk(int Kiosk_ID, int Project_ID, int Site_ID, ref OdbcConnection DBConn)
        {
            string SqlStmt = null;
            DataTable Emails = null;

            try
            {
                SqlStmt = "SELECT ek.kiosk_id, ea.email_address, erk.sms_device, erk.hb_miss, erk.statuschg_email FROM tbl_emailrules_kiosk erk INNER JOIN " +
                    "tbl_email_kiosk ek ON erk.email_kiosk_id = ek.email_kiosk_id INNER JOIN tbl_email_address ea ON ek.email_address_id = ea.email_address_id " +
                    "WHERE (erk.hb_miss = 1 OR erk.statuschg_email = 1) AND ek.kiosk_id = " + Kiosk_ID.ToString();

                // UNION drops duplicate rows. An address with identical flags at two levels
                // therefore appears once, while different flag combinations each keep a row.
                SqlStmt += " UNION ";

                SqlStmt += "SELECT " + Kiosk_ID.ToString() + " AS kiosk_id, ea.email_address, erp.sms_device, erp.hb_miss, erp.statuschg_email FROM tbl_emailrules_project erp INNER JOIN " +
                    "tbl_email_project ep ON erp.email_project_id = ep.email_project_id INNER JOIN tbl_email_address ea ON ep.email_address_id = ea.email_address_id " +
                    "WHERE (erp.hb_miss = 1 OR erp.statuschg_email = 1) AND ep.project_id = " + Project_ID.ToString();

                SqlStmt += " UNION ";

                SqlStmt += "SELECT " + Kiosk_ID.ToString() + " AS kiosk_id, ea.email_address, ers.sms_device, ers.hb_miss, ers.statuschg_email FROM tbl_emailrules_site ers INNER JOIN " +
                    "tbl_email_site es ON ers.email_site_id = es.email_site_id INNER JOIN tbl_email_address ea ON es.email_address_id = ea.email_address_id " +
                    "WHERE (ers.hb_miss = 1 OR ers.statuschg_email = 1) AND es.site_id = " + Site_ID.ToString();

                ArrayList kioskGroups = new ArrayList();
                GetGroups(ContentModes.Kiosk, Kiosk_ID, ref kioskGroups, ref DBConn);
                
                ArrayList projectGroups = new ArrayList();
                GetGroups(ContentModes.Project, Project_ID, ref projectGroups, ref DBConn);

                // The combined list may repeat an id, which the IN list below accepts.
                kioskGroups.AddRange(projectGroups);

                string workStr = string.Empty;
                foreach (int g in kioskGroups)
                {
                    if (workStr.Length > 0) { workStr += ","; }
                    workStr += g.ToString();
                }

                // Without any group the group part is left out, since an empty IN () list is not
                // valid SQL.
                if (!string.IsNullOrEmpty(workStr))
                {
                    // get the emails for the groups
                    SqlStmt += " UNION ";
                    SqlStmt += "SELECT " + Kiosk_ID.ToString() + " AS kiosk_id, ea.email_address, erg.sms_device, erg.hb_miss, erg.statuschg_email FROM tbl_emailrules_group erg INNER JOIN " +
                        "tbl_email_group eg ON erg.email_group_id = eg.email_group_id INNER JOIN tbl_email_address ea ON eg.email_address_id = ea.email_address_id " +
                        "WHERE (erg.hb_miss = 1 OR erg.statuschg_email = 1) AND eg.group_id in (" + workStr + ")";
                }

                Emails = CS_Utility_Lib.Database.Utils.GetDataTable(SqlStmt, DBConn);

                return Emails;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in GetEmailsForKiosk().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return null;
            }
            finally
            {
                if (Emails != null) { Emails.Dispose(); }
                Emails = null;
                SqlStmt = null;
            }
        }

        /// <summary>
        /// Returns the time of the kiosk's newest heartbeat row, by highest heartbeat_id, and the
        /// heartbeat_interval stored on that row. A manual status change recorded later than the
        /// heartbeat replaces it as LastHBTime, so anything measured from LastHBTime starts at the
        /// manual change. It returns false when the kiosk has no heartbeat row or on an error.
        /// </summary>
        private bool GetLastHBTimeForKiosk(int Kiosk_ID, ref DateTime LastHBTime, ref int HBInterval, ref OdbcConnection DBConn)
        {
            DataTable tbl = null;
            string SqlStmt = null;
            OdbcDataAdapter da = null;
            bool WasClosed = false;
        
            try
            {
                // DB_MSSQL uses TOP 1 and DB_MYSQL41 uses LIMIT 1 for the same newest-row query.
                // Any other type throws, and the catch logs it.
                switch (Settings.DataBaseType)
                {
                    case LORNETIXDatabaseType.DB_MSSQL:
                        SqlStmt = "SELECT TOP 1 server_timestamp,heartbeat_interval FROM tbl_heartbeat WHERE kiosk_id = " + Kiosk_ID + " ORDER BY heartbeat_id DESC";
                        break;
                    case LORNETIXDatabaseType.DB_MYSQL41:
                        SqlStmt = "SELECT server_timestamp,heartbeat_interval FROM tbl_heartbeat WHERE kiosk_id = " + Kiosk_ID + " ORDER BY heartbeat_id DESC LIMIT 1";
                        break;
                    default:
                        throw new Exception("Invalid Database type in GetLastHBTimeForKiosk().");
                }

                da = new OdbcDataAdapter(SqlStmt, DBConn);
                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                tbl = new DataTable();

                da.Fill(tbl);

                if (tbl == null || tbl.Rows.Count != 1) { return false; }

                DateTime hbDT = Convert.ToDateTime(tbl.Rows[0]["server_timestamp"]);
                DateTime manDT = DateTime.MinValue;

                // Called while this method holds the connection open, so GetLastManualStatus finds
                // it open and leaves it open.
                if (GetLastManualStatus(Kiosk_ID, ref manDT, ref DBConn) && manDT > hbDT)
                { LastHBTime = manDT; }
                else
                { LastHBTime = hbDT; }

                HBInterval = Convert.ToInt32(tbl.Rows[0]["heartbeat_interval"]);

                return true;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in GetLastHBTimeForKiosk().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return false;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                if (tbl != null) { tbl.Dispose(); }
                tbl = null;
                SqlStmt = null;
                if (da != null) { da.Dispose(); }
                da = null;
            }
        }

        /// <summary>
        /// Returns the newest status_timestamp among the kiosk's manual status changes
        /// (manual_change = 1). It returns false when there is none or on an error.
        /// </summary>
        private bool GetLastManualStatus(int Kiosk_ID, ref DateTime LastManStatusTime, ref OdbcConnection DBConn)
        {
            string SqlStmt = null;
            OdbcCommand cmd = null;
            object result = null;
            bool WasClosed = false;
        
            try
            {
                switch (Settings.DataBaseType)
                {
                    case LORNETIXDatabaseType.DB_MSSQL:
                        SqlStmt = "SELECT TOP 1 status_timestamp FROM tbl_status_hist WHERE kiosk_id = " + Kiosk_ID + " AND manual_change = 1 ORDER BY statushist_id DESC";
                        break;
                    case LORNETIXDatabaseType.DB_MYSQL41:
                        SqlStmt = "SELECT status_timestamp FROM tbl_status_hist WHERE kiosk_id = " + Kiosk_ID + " AND manual_change = 1 ORDER BY statushist_id DESC LIMIT 1";
                        break;
                    default:
                        throw new Exception("Invalid Database type in GetLastHBTimeForKiosk().");
                }

                cmd = new OdbcCommand(SqlStmt, DBConn);
                if (DBConn.State != ConnectionState.Open) { WasClosed = true; DBConn.Open(); }

                result = cmd.ExecuteScalar();
                
                if (result == null || result == DBNull.Value) { return false; }

                LastManStatusTime = Convert.ToDateTime(result);
                return true;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in GetLastManualStatus().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return false;
            }
            finally
            {
                if (WasClosed) { try { DBConn.Close(); } catch {} }
                result = null;
                SqlStmt = null;
                if (cmd != null) { cmd.Dispose(); }
                cmd = null;
            }
        }
        
        /// <summary>
        /// Sends the missed-heartbeat notice in two forms. An HTML email goes to hb_miss recipients
        /// whose sms_device is not 1, and a short plain-text message goes to hb_miss recipients
        /// marked as SMS devices. Afterwards tbl_kiosk.hb_missed_email is set to 1 for the kiosk,
        /// even when neither list had an address. If a send or the update throws, the error is
        /// logged, false is returned, and an update not yet run is skipped.
        /// </summary>
        private bool SendHBEmail(int KioskID, string SiteName, string ProjectName, string KioskName, string UnitName, string KioskDescription, DateTime LastHeartbeat, int HBMissCnt, int HBMissThreshold, DataTable tblEmailAddrs, ref OdbcConnection DBConn)
        {
            string SqlStmt = null;
            OdbcCommand cmd = null;
            string ToAddrs = null;

            // Built before the try, so the GetActiveSiteCount query runs even when no address is
            // found; that call catches its own errors. The threshold wording drops the plural for
            // a threshold of 1.
            string Body = "DormeRo Kiosk '" + KioskName + " - " + UnitName + "' in the '" + ProjectName + "' project" +
                (GetActiveSiteCount(ref DBConn) > 1 ? " from the '" + SiteName + "' site" : string.Empty) +
                " has failed to heartbeat.<br />" + (string.IsNullOrEmpty(KioskDescription) ? string.Empty : "Kiosk Description: '" + KioskDescription + "'<br />") +
                "<br />" + HBMissCnt + " heartbeats were missed since the last heartbeat on " + LastHeartbeat.ToShortDateString() +
                " " + LastHeartbeat.ToShortTimeString() + " (server time).<br />" +
                "The server sends this one time email after a kiosk misses at least " + HBMissThreshold + " heartbeat" + (HBMissThreshold == 1 ? string.Empty : "s") +
                ".<br />The email sent flag will reset after a successful heartbeat from the kiosk.<br /><br />" +
                ((ServerURL == null || ServerURL.Length == 0) ? string.Empty :
                "You can access DormeRo Server at: <a href=\"" + ServerURL + "\">" + ServerURL + "</a><br />");

            string smsBody = "Project: " + ProjectName + "\r\n" +
                "Kiosk: " + KioskName + "\r\n" +
                "Unit: " + UnitName + "\r\n" +
                "Kiosk missed " + HBMissCnt + " consecutive heartbeats.";

            string Subject = "DormeRo Missed heartbeat: " + KioskName + " - " + UnitName;
            string smsSubject = "DormeRo Missed Heartbeat";

            bool CloseDBConn = false;

            try
            {
                ToAddrs = string.Empty;
                // ToAddrs is reset to empty before each call, so the list built for one kind of
                // recipient never reaches the other. The return value is not checked; an empty
                // list just skips that send.
                PrepareHBEmailAddrs(tblEmailAddrs, ref ToAddrs, false);

                if (ToAddrs != null && ToAddrs.Length > 0)
                {
                    Globals.MailUtils.SendEmail(ToAddrs, EmailFromAddr, null, null,
                        Subject, Body, true, System.Net.Mail.MailPriority.Normal,
                        EmailSmtpServer, EmailSmtpUser, EmailSmtpPass, EmailSmtpPort, EmailSmtpSsl);
                }
                
                ToAddrs = string.Empty;
                PrepareHBEmailAddrs(tblEmailAddrs, ref ToAddrs, true);

                if (ToAddrs != null && ToAddrs.Length > 0)
                {
                    Globals.MailUtils.SendEmail(ToAddrs, EmailFromAddr, null, null,
                        smsSubject, smsBody, false, System.Net.Mail.MailPriority.Normal,
                        EmailSmtpServer, EmailSmtpUser, EmailSmtpPass, EmailSmtpPort, EmailSmtpSsl);
                }

                SqlStmt = "UPDATE tbl_kiosk SET hb_missed_email = 1 WHERE kiosk_id = " + KioskID.ToString();
                cmd = new OdbcCommand(SqlStmt, DBConn);
                // Opens the connection only if it is closed, and CloseDBConn makes the finally
                // close it again.
                if (DBConn.State != ConnectionState.Open) { CloseDBConn = true; DBConn.Open(); }
                cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                // Null names are replaced with empty strings before they are put into the log
                // message.
                string text = "An error occurred in SendHBEmail('{0}','{1}','{2} - {3}').\r\nDetails:\r\n{4}";
                object[] args = new object[] { SiteName ?? string.Empty, ProjectName ?? string.Empty, KioskName ?? string.Empty, UnitName ?? string.Empty, ex.ToString() };
                string ErrMsg = string.Format(text, args);
                Globals.LogEvent("LORNETIXService", ErrMsg, EventLogEntryType.Error);
                return false;
            }
            finally
            {
                if (CloseDBConn) { try { DBConn.Close(); } catch {} }
                SqlStmt = null;
                if (cmd != null) { cmd.Dispose(); }
                cmd = null;
                ToAddrs = null;
                Body = null;
                smsBody = null;
                Subject = null;
                smsSubject = null;
            }
        }

        /// <summary>
        /// Fills To with a comma-separated list of the non-empty addresses from rows with hb_miss =
        /// 1, taking SMS devices or the other rows according to IsSMS. Example: rows with addresses
        /// A and B give "A,B" once the trailing comma is trimmed. When no row matches, To is left
        /// as passed in. It returns false after logging an error, such as a null table.
        /// </summary>
        private bool PrepareHBEmailAddrs(DataTable tblEmailAddrs, ref string To, bool IsSMS)
        {
            try
            {
                DataRow[] selectRows = null;
                // The filter is a DataTable expression over the sms_device and hb_miss columns
                // selected in GetEmailsForKiosk.
                if (!IsSMS) { selectRows = tblEmailAddrs.Select("sms_device <> 1 AND hb_miss = 1"); }
                else { selectRows = tblEmailAddrs.Select("sms_device = 1 AND hb_miss = 1"); }
                if (selectRows != null && selectRows.Length > 0)
                {
                    To = string.Empty;
                    for (int i = 0; i < selectRows.Length; i++)
                    {
                        string addr = selectRows[i]["email_address"].ToString();
                        if (!String.IsNullOrEmpty(addr)) { To += addr + ","; }
                    }
                    // The trim removes the trailing comma the loop leaves behind.
                    To = To.Trim(new char[] {' ', '\r', '\n', '\t', '\0', ','});
                }

                return true;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in PrepareHBEmailAddrs().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Builds the status-change subject and a body that lists each non-Good fail type as a
        /// cause, by short description or, when that is empty, by id. The body is assembled as a
        /// format string, with {0} for the line break and {1} for the server link, and formatted
        /// once at the end. UseHtml therefore switches both together: "&lt;br /&gt;" with an anchor
        /// tag, or "\r\n" with the bare URL. The site name is included only when more than one site
        /// is active.
        /// </summary>
        private void GetSCEmailBody(string SiteName, string ProjectName, string KioskName, string UnitName, string KioskDescription,
            FailTypeCollection KioskStatus, KioskStatuses OldStatus, KioskStatuses NewStatus, bool UseHtml,
            ref OdbcConnection DBConn, out string Body, out string Subject)
        {
            string NewLine = UseHtml ? "<br />" : "\r\n";

            string ServerLink = null;
            // ServerLink is built even for a null URL, but it is placed in the body only when
            // ServerURL is non-empty.
            if (!UseHtml) { ServerLink = ServerURL; }
            else { ServerLink = "<a href=\"" + ServerURL + "\">" + ServerURL + "</a>"; }

            Body = "DormeRo Kiosk '" + KioskName + " - " + UnitName + "' in the '" + ProjectName + "' project" +
                (GetActiveSiteCount(ref DBConn) > 1 ? " from the '" + SiteName + "' site" : string.Empty) +
                " has changed status from '" + OldStatus.ToString() + "' to '" + NewStatus.ToString() + "'.{0}" +
                (string.IsNullOrEmpty(KioskDescription) ? string.Empty : "Kiosk Description: '" + KioskDescription + "'{0}") +
                "{0}The status changed due to one or more of the causes: {0}";

            // put in the keys to all the reasons why
            foreach (FailType fail in KioskStatus)
            {
                // Fail types with a status of Good did not cause the change, so they are left out
                // of the list of causes.
                if (fail.CurrentStatus == KioskStatuses.Good) { continue; }

                string work = fail.ShortDescription;
                if (work == null || work.Length == 0) { work = fail.FailTypeId.ToString(); }
                Body = Body + work + "{0}";
            }

            Body = Body + ((ServerURL == null || ServerURL.Length == 0) ? string.Empty : "{0}You can access DormeRo Server at: {1}{0}");

            // Every {0} placeholder gathered above becomes NewLine, and {1} becomes ServerLink.
            Body = string.Format(Body, NewLine, ServerLink);

            Subject = "DormeRo Status Changed: " + KioskName + " - " + UnitName;
        }

        /// <summary>
        /// Returns false without sending when KioskStatus is null. Otherwise it sends the HTML body
        /// from GetSCEmailBody to statuschg_email recipients that are not SMS devices, and a short
        /// plain status to those that are. Unlike SendHBEmail it writes nothing to the database. An
        /// exception from either send is logged and returns false.
        /// </summary>
        private bool SendSCEmail(int KioskID, string SiteName, string ProjectName, string KioskName, string UnitName, string KioskDescription, FailTypeCollection KioskStatus, KioskStatuses OldStatus, KioskStatuses NewStatus, DataTable tblEmailAddrs, ref OdbcConnection DBConn)
        {
            if (KioskStatus == null) { return false; }
            
            string ToAddrs = null;

            string Body, Subject;
            // Called before the try, so an exception while building the body is not caught here
            // and reaches the caller.
            GetSCEmailBody(SiteName, ProjectName, KioskName, UnitName, KioskDescription, KioskStatus, OldStatus, NewStatus, true, ref DBConn, out Body, out Subject);

            string smsBody = "Project: " + ProjectName + "\r\n" +
                "Kiosk: " + KioskName + "\r\n" +
                "Unit: " + UnitName + "\r\n" +
                "Kiosk status changed to: " + NewStatus.ToString();
            string smsSubject = "DormeRo Status Changed";
            
            bool CloseDBConn = false;

            try
            {
                ToAddrs = string.Empty;
                PrepareSCEmailAddrs(tblEmailAddrs, ref ToAddrs, false);

                if (ToAddrs != null && ToAddrs.Length > 0)
                {
                    Globals.MailUtils.SendEmail(ToAddrs, EmailFromAddr, null, null,
                        Subject, Body, true, System.Net.Mail.MailPriority.Normal,
                        EmailSmtpServer, EmailSmtpUser, EmailSmtpPass, EmailSmtpPort, EmailSmtpSsl);
                }
                
                ToAddrs = string.Empty;
                PrepareSCEmailAddrs(tblEmailAddrs, ref ToAddrs, true);

                if (ToAddrs != null && ToAddrs.Length > 0)
                {
                    Globals.MailUtils.SendEmail(ToAddrs, EmailFromAddr, null, null,
                        smsSubject, smsBody, false, System.Net.Mail.MailPriority.Normal,
                        EmailSmtpServer, EmailSmtpUser, EmailSmtpPass, EmailSmtpPort, EmailSmtpSsl);
                }

                return true;
            }
            catch (Exception ex)
            {
                string text = "An error occurred in SendSCEmail('{0}','{1}','{2} - {3}').\r\nDetails:\r\n{4}";
                object[] args = new object[] { SiteName ?? string.Empty, ProjectName ?? string.Empty, KioskName ?? string.Empty, UnitName ?? string.Empty, ex.ToString() };
                string ErrMsg = string.Format(text, args);
                Globals.LogEvent("LORNETIXService", ErrMsg, EventLogEntryType.Error);
                return false;
            }
            finally
            {
                if (CloseDBConn) { try { DBConn.Close(); } catch {} }
                Body = null;
                Subject = null;
                smsBody = null;
                smsSubject = null;
                ToAddrs = null;
            }
        }

        /// <summary>
        /// Works like PrepareHBEmailAddrs but selects rows with statuschg_email = 1, so
        /// status-change recipients are chosen independently of heartbeat-miss recipients.
        /// </summary>
        private bool PrepareSCEmailAddrs(DataTable tblEmailAddrs, ref string To, bool IsSMS)
        {
            try
            {
                DataRow[] selectRows = null;
                if (!IsSMS) { selectRows = tblEmailAddrs.Select("sms_device <> 1 AND statuschg_email = 1"); }
                else { selectRows = tblEmailAddrs.Select("sms_device = 1 AND statuschg_email = 1"); }
                if (selectRows != null && selectRows.Length > 0)
                {
                    To = string.Empty;
                    for (int i = 0; i < selectRows.Length; i++)
                    {
                        string addr = selectRows[i]["email_address"].ToString();
                        if (!String.IsNullOrEmpty(addr)) { To += addr + ","; }
                    }
                    To = To.Trim(new char[] {' ', '\r', '\n', '\t', '\0', ','});
                }

                return true;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in PrepareSCEmailAddrs().\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return false;
            }
        }
        #endregion
    }
}
