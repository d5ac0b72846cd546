/*
 * Runs a background polling loop that, on a timer, opens an ODBC connection and hands it to queue
 * processing, alongside a class that maps a site database row into nullable fields with a derived
 * deletion time. MainLoop wakes every second and checks RunCheckNow. When the flag is set, it
 * opens the connection through LoadSettings, calls QueueLoop if that succeeded, clears the flag
 * and starts a one-shot 45-second timer whose Elapsed handler sets the flag again. LoadFailed
 * limits error logging to one entry per eight-hour window. GetQueueItems reads the checksum queue
 * table over a caller-supplied connection.
 */
using System;
using System.Linq;
using System.Text;
using serverlib;
using System.Data.SqlClient;
using CS_Utility_Lib.Database;
using System.Data.Odbc;
using System.Data;
using System.Data.SqlTypes;
using System.Timers;
using CS_Utility_Lib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace LORNETIX_Service
{
    /// <summary>
    /// Holds a failure counter and a next-work value; the empty constructor leaves both at zero.
    /// </summary>
    class VHDProcStatus
    {
        public ulong FailCount;
        public long NextWork;

        public VHDProcStatus()
        {
        }
    }
    class SiteInfo
    {
        public int? Id;
        public string Name;
        public int? MaxKiosks;
        public DateTime? ExpireTime;
        public DateTime? DeleteTime;
        public bool? Active;

        public SiteInfo()
        {
        }
        /// <summary>
        /// Each field is filled only when its column exists in the row's table, so missing columns
        /// leave it null. A null row or a row without a table leaves every field null.
        /// </summary>
        public SiteInfo(DataRow drSite)
        {
            if (drSite == null || drSite.Table == null || drSite.Table.Columns == null)
            {
                return;
            }

            if( drSite.Table.Columns.Contains("site_id"))
            {
                Id = serverlib.Database.UtilityFunctions.GetTypedNullable<int>(drSite["site_id"]);
            }
            if( drSite.Table.Columns.Contains( "site_name"))
            {
                Name = serverlib.Database.UtilityFunctions.GetRowValString(drSite, "site_name", null);
            }
            if (drSite.Table.Columns.Contains("max_kiosk_count"))
            {
                MaxKiosks = serverlib.Database.UtilityFunctions.GetTypedNullable<int>(drSite["max_kiosk_count"]);
            }
            if( drSite.Table.Columns.Contains( "expire_time"))
            {
                ExpireTime = serverlib.Database.UtilityFunctions.GetTypedNullable<DateTime>(drSite["expire_time"]);                
            }
            // SpecifyKind only labels the stored value as UTC; it does not shift the clock time.
            if(ExpireTime.HasValue)
            {
                ExpireTime = DateTime.SpecifyKind(ExpireTime.Value, DateTimeKind.Utc);
            }
            // DeleteTime is derived only when an expire time is known. A null or negative day
            // count falls back to 30, so expiry on 1 March with a null count gives deletion on 31
            // March.
            if (drSite.Table.Columns.Contains("expired_deletion_days") && ExpireTime.HasValue )
            {
                int? expDays = serverlib.Database.UtilityFunctions.GetTypedNullable<int>(drSite["expired_deletion_days"]);
                
                if (expDays.HasValue == false || expDays.Value < 0)
                {
                    expDays = 30;
                }
                DeleteTime = DateTime.SpecifyKind(ExpireTime.Value.AddDays(expDays.Value), DateTimeKind.Utc);
            }
            if( drSite.Table.Columns.Contains( "active"))
            {
                // Any value above zero counts as active. The helper is given 0 as its fallback
                // value.
                Active = serverlib.Database.UtilityFunctions.GetRowValInt16(drSite, "active", (short)0) > (short)(0);
            }
        }
        /// <summary>
        /// Writes one line per field and prints "[NOT SET]" for each null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sbResult = new StringBuilder();

            sbResult.AppendLine("Id: " + (Id.HasValue ? Id.Value.ToString() : "[NOT SET]"));
            sbResult.AppendLine("Name: " + ( Name ?? "[NOT SET]"));
            sbResult.AppendLine("Active: " + (Active.HasValue ? Active.Value.ToString() : "[NOT SET]"));
            sbResult.AppendLine("Max Kiosks: " + (MaxKiosks.HasValue ? MaxKiosks.Value.ToString() : "[NOT SET]"));
            sbResult.AppendLine("Expire Time: " + (ExpireTime.HasValue ? ExpireTime.Value.ToString() + " UTC" : "[NOT SET]"));
            sbResult.AppendLine("Delete Time: " + (DeleteTime.HasValue ? DeleteTime.Value.ToString() + " UTC" : "[NOT SET]"));
            return sbResult.ToString();
        }
    }
    public partial class CheckSumLoop : IKWSSThread
    {
        /// <summary>
        /// Milliseconds, which is 45 seconds between the end of one check and the start of the
        /// next.
        /// </summary>
        private const int TimerInterval = 45000;
        private bool shouldStop = false;
        private DateTime LastLoadFailure;
        /// <summary>
        /// Reads true for eight hours after LastLoadFailure. Setting it to true stamps the time
        /// only when not already failing, so repeated failures do not extend the window. Setting it
        /// to false resets the stamp to MinValue. For example, a failure at 10:00 keeps this true
        /// until 18:00.
        /// </summary>
        private bool LoadFailed
        {
            get
            {
                try
                {
                    return this.LastLoadFailure.AddHours(8.0).CompareTo(DateTime.Now) > 0;
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                if(value && !LoadFailed)
                {
                    LastLoadFailure = DateTime.Now;
                }
                else if(value == false)
                {
                    LastLoadFailure = DateTime.MinValue;
                }
            }
        }
        public bool ShouldStop
        {
            get
            {
                return this.shouldStop;
            }
            set
            {
                this.shouldStop = value;
            }
        }

        public Thread WorkerThread { get; set; }
        private System.Timers.Timer mainTmr;
        private bool RunCheckNow;
        /// <summary>
        /// RunCheckNow starts true so the first loop pass checks immediately. AutoReset false makes
        /// the timer fire once for each Start call.
        /// </summary>
        public CheckSumLoop()
        {
            this.shouldStop = false;
            this.LoadFailed = false;
            this.RunCheckNow = true;
            mainTmr = new System.Timers.Timer();
            mainTmr.AutoReset = false;
            mainTmr.Enabled = false;
            mainTmr.Elapsed += mainTmr_Elapsed;
            mainTmr.Interval = CheckSumLoop.TimerInterval;
        }
        public void MainLoop()
        {
            OdbcConnection dbConn = null;

            while (this.shouldStop == false)
            {
                try
                {
                    if (RunCheckNow == true)
                    {
                        // A failed load sets LoadFailed, and that suppresses LoadSettings' log
                        // entries until eight hours pass or a load succeeds.
                        this.LoadFailed = LoadSettings(ref dbConn) == false;

                        if (LoadFailed == false)
                        {
                            this.QueueLoop(ref dbConn);
                        }
                        // The flag is cleared before the timer starts, and only the Elapsed
                        // handler sets it again. The 45 seconds are therefore counted from the end
                        // of QueueLoop.
                        RunCheckNow = false;
                        mainTmr.Interval = CheckSumLoop.TimerInterval;
                        mainTmr.Start();
                    }
                    try
                    {
                        // The one-second sleep sets how quickly the loop notices ShouldStop or a
                        // flag set by the timer.
                        Thread.Sleep(1000);
                    }
                    catch
                    {
                    }
                }
                catch( ThreadAbortException)
                {
                    // Do nothing. 
                }
                catch (Exception ex)
                {
                    Globals.LogEvent("LORNETIXService", "An exception occurred in FENLEMEX.CheckSuemLoop.MainLoop().\r\nDetails:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);

                    // Restarts the timer only when no timer is pending, either because the
                    // exception came before the flag was cleared or because the timer is not
                    // running. Otherwise the loop could be left with the flag cleared and nothing
                    // to set it again.
                    if (RunCheckNow || (mainTmr.Enabled == false))
                    {
                        if (mainTmr.Enabled == true)
                        {
                            mainTmr.Stop();
                        }

                        RunCheckNow = false;
                        mainTmr.Interval = CheckSumLoop.TimerInterval;
                        mainTmr.Start();
                    }
                    try
                    {
                        Thread.Sleep(1000);
                    }
                    catch
                    { 
                    }
                }
                finally
                {
                    // Runs after every pass, so the connection is closed and nulled each time, and
                    // the next check gets a new one from LoadSettings.
                    try
                    {
                        if (dbConn != null)
                        {
                            try
                            {
                                dbConn.Close(); 
                            }
                            catch { }
                            try
                            {
                                dbConn.Dispose();
                            }
                            catch { }
                            dbConn = null;
                        }
                    }
                    catch
                    { }
                }
            }
        }
        /// <summary>
        /// Gets a connection from the helper and opens it if it is not already open. It returns
        /// false only when an exception is thrown.
        /// </summary>
        private bool LoadSettings(ref OdbcConnection DBConn)
        {
            try
            {
                bool bResult = true;

                DBConn = serverlib.Database.UtilityFunctions.GetDBConnection();

                if (DBConn != null && DBConn.State != ConnectionState.Open)
                {
                    DBConn.Open();
                }

                return bResult;
            }
            catch (Exception ex)
            {
                // Logs only outside an active failure window, so a failure repeated every 45
                // seconds produces one entry per eight hours.
                if (!this.LoadFailed)
                {
                    Globals.LogEvent("LORNETIXService", "An error occurred in FENLEMEX.CheckSumLoop.LoadSettings().\r\nDetails:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                }
                return false;
            }
        }

        void mainTmr_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping the timer and raising the flag hands control back to MainLoop, which picks
            // up the flag within about a second.
            mainTmr.Stop();

            this.RunCheckNow = true;
        }

        /// <summary>
        /// Selects every row of the checksum queue table and returns null if anything throws.
        /// </summary>
        private DataTable GetQueueItems(ref OdbcConnection dbConn)
        {
            DataTable sPackageRequests = null;
            string sSQL = null;
            bool ConnectionNotOpen = false;

            try
            {
                sSQL = "SELECT * FROM tbl_chksum_queue";
                // The connection is closed in the finally only if it was opened here, which leaves
                // it in the state the caller passed in.
                if (dbConn.State!=System.Data.ConnectionState.Open)
                {
                    ConnectionNotOpen = true;
                    dbConn.Open();
                }
                sPackageRequests = CS_Utility_Lib.Database.Utils.GetDataTable(sSQL, dbConn);
                return sPackageRequests;
            }
            catch (Exception eX)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred in GetQueueItems().\r\nDetails:\r\n" + eX.ToString(), System.Diagnostics.EventLogEntryType.Error);
                return null;
            }
            finally
            {
                if(ConnectionNotOpen)
                {
                    try
                    {
                        dbConn.Close();
                    }
                    catch
                    { }
                }
                if (sPackageRequests != null)
                {
                    sPackageRequests.Dispose();
                }
                sPackageRequests = null;
                sSQL = null;
            }
        }
    }
}
