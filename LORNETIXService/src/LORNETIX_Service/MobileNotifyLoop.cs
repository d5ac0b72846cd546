/*
 * Queues kiosk push notifications that arrive over a local WCF endpoint and delivers them to the
 * GCM HTTP service from a periodic work loop. PushNotificationMessageEx splits kiosk ids into
 * groups of up to 500, looks up their push ids in the database and enqueues one NotifyMessage per
 * group. Each DoWork pass drains the shared queue under a lock, posts the messages that are due,
 * and puts back any that are not yet due or are scheduled for retry. Replies are parsed per
 * recipient to store replaced push ids, clear invalid ones and narrow a message to the kiosks
 * worth retrying, with exponential backoff timed by one shared stopwatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Security.Cryptography;
using System.Data.Odbc;
using System.Data;
using System.Net;
using System.Diagnostics;
using serverlib;
using serverlib.Kiosks.Notifications.Push;
using serverlib.Database;
using CS_Utility_Lib.Database;
using CS_Utility_Lib.EZCrypto;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LORNETIX_Service
{
    /// <summary>
    /// ServiceHost is given an existing instance below, which WCF accepts only with
    /// InstanceContextMode.Single, so every call reaches this object and its queue.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    class MobileNotifyLoop : FENLEMEXTaskBase, IMobileNotifySvc
    {
        private static readonly Uri ServiceUri = new Uri(@"net.tcp://127.0.0.1:8731/DormeRo/LORNETIX_Service_IMobileNotifySvc");
        private ServiceHost _host;
        /// <summary>
        /// Shared between WCF caller threads and the work loop, so every access locks the queue
        /// object itself.
        /// </summary>
        private Queue<NotifyMessage> _msgQueue;

        public override string Description
        {
            get { return "Mobile Notification Loop"; }
        }

        public MobileNotifyLoop()
            : base(1000)
        {
            _msgQueue = new Queue<NotifyMessage>();
            // A single service instance lets callers enqueue into this same loop's queue.
            _host = new ServiceHost(this, ServiceUri);
            _host.AddServiceEndpoint(typeof(IMobileNotifySvc), new NetTcpBinding(SecurityMode.None), ServiceUri);
            // Opening here means calls are accepted as soon as the loop is constructed, before any
            // DoWork pass has run.
            _host.Open();
        }

        /// <summary>
        /// Returns the number of push ids queued, not kiosk ids, so kiosks without a usable push id
        /// are not counted; a null or empty id list returns 0 without touching the database.
        /// </summary>
        public int PushNotificationMessageEx(NotificationTypes notifyType, TimeSpan? sendDelay, TimeSpan? ttl, Dictionary<string, string> StringExtras, params int[] kioskIds)
        {
            int sent = 0;
            if (kioskIds == null || kioskIds.Length < 1)
            {
                return sent;
            }
            if (StringExtras == null)
            {
                StringExtras = new Dictionary<string, string>();
            }
            using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                int left = kioskIds.Length;
                while (left > 0)
                {
                    // Batches of at most 500 ids; for example, 1200 ids are read as 500 at offset
                    // 0, 500 at offset 500 and 200 at offset 1000.
                    int toRead = left > 500 ? 500 : left;
                    int ofs = kioskIds.Length - left;
                    int[] ids = new int[toRead];
                    Array.Copy(kioskIds, ofs, ids, 0, toRead);
                    NotifyMessage nm = NotifyMessage.CreateNewMessage(dbc, notifyType, sendDelay, ttl, StringExtras, ids);
                    int count = nm.PushIds.Count();
                    // A batch that resolved to no push ids is dropped rather than queued.
                    if (count > 0)
                    {
                        lock (_msgQueue)
                        {
                            _msgQueue.Enqueue(nm);
                        }
                    }
                    left -= toRead;
                    sent += count;
                }
            }
            return sent;
        }

        protected override void DoWork()
        {
            // Messages that are not done are held here until the pass ends, so one pass does not
            // spin on a message that is still waiting.
            Queue<NotifyMessage> retryQueue = new Queue<NotifyMessage>();
            try
            {
                while (Enabled)
                {
                    NotifyMessage nm;
                    // The lock covers only the dequeue, so the HTTP call below runs unlocked and
                    // callers can keep enqueuing during a send.
                    lock (_msgQueue)
                    {
                        if (_msgQueue.Count == 0)
                        {
                            break;
                        }
                        nm = _msgQueue.Dequeue();
                    }
                    if (!this.PushMessage(nm))
                    {
                        retryQueue.Enqueue(nm);
                    }
                }
            }
            finally
            {
                // Runs even if PushMessage throws, so pending retries go back on the shared queue,
                // but only while the loop is still enabled.
                lock (_msgQueue)
                {
                    while (Enabled && retryQueue.Count > 0)
                    {
                        _msgQueue.Enqueue(retryQueue.Dequeue());
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the message is finished (sent, expired or rejected) and false when it
        /// must stay queued for a later pass.
        /// </summary>
        private bool PushMessage(NotifyMessage nm)
        {
            // If send time is not reached, or if our retry time is not reached, then keep waiting
            if (nm.SendTime > NotifyMessage.StopWatch.ElapsedMilliseconds || nm.RetryTime > NotifyMessage.StopWatch.ElapsedMilliseconds)
            {
                return false;
            }
            // If it has expired, then discard it.
            if (NotifyMessage.StopWatch.ElapsedMilliseconds > (nm.TTL.TotalMilliseconds + nm.SendTime))
            {
                Globals.LogEvent("LORNETIXService", String.Format("A push notification of type {0} was skipped because it expired before being sent successfully.", nm.NotifyType), EventLogEntryType.Warning);
                return true;
            }

            using (WebClient client = new WebClient())
            {
                client.Headers["Content-Type"] = @"application/json";
                // Uses the cached key if present, otherwise fetches one first, which also caches
                // it.
                client.Headers["Authorization"] = String.Format(@"key={0}", Globals.AndroidPushAuthKey ?? NewAuthToken());
                try
                {
                    // The server URL comes from settings, with the GCM send address as the
                    // default, and the body is the message's JSON.
                    string response = client.UploadString(Globals.SettingsIni.GetString(string.Empty, "AndroidPushServerUrl", @"https://android.googleapis.com/gcm/send"), nm.ToJSON());

                    try
                    {
                        return this.HandleGCMResponseString(nm, response);
                    }
                    catch (Exception ex2)
                    {
                        Globals.LogEvent("LORNETIXService", String.Format("An error occurred while processing a push message result.\r\n\r\n{0}", ex2), EventLogEntryType.Warning);
                    }
                    // Reached only when parsing the reply threw, and the message is then treated
                    // as finished rather than retried.
                    return true;
                }
                catch (WebException ex)
                {
                    nm.FailCounter++;
                    // Backoff doubles per failure: FailCounter 1 gives 1000 ms, 2 gives 2000 ms, 9
                    // gives 256000 ms, and from 10 on it is capped at 300000 ms.
                    long exBackoff = (long)Math.Min(Math.Pow(2.0, nm.FailCounter) * 500, 300000);
                    HttpWebResponse resp = ex.Response as HttpWebResponse;
                    if (resp != null)
                    {
                        switch (resp.StatusCode)
                        {
                            case HttpStatusCode.Unauthorized:
                                // Refreshes the cached key for the next attempt, then falls
                                // through to the normal backoff.
                                NewAuthToken();
                                break;

                            case HttpStatusCode.BadRequest:
                                Globals.LogEvent("LORNETIXService", String.Format("A push notification of type {0} was skipped because its JSON data was rejected.", nm.NotifyType), EventLogEntryType.Error);
                                return true;
                        }
                        // A Retry-After header replaces the computed backoff, in either its
                        // seconds form or its date form.
                        if (resp.Headers != null && !String.IsNullOrEmpty(resp.Headers["Retry-After"]))
                        {
                            string retry = resp.Headers["Retry-After"];
                            int retryDelay;
                            if (Int32.TryParse(retry, out retryDelay))
                            {
                                if (exBackoff >= 1)
                                {
                                    // Retry-After in seconds is converted to milliseconds; for
                                    // example, 120 becomes 120000.
                                    exBackoff = 1000 * retryDelay;
                                }
                            }
                            else
                            {
                                DateTime when;
                                if (DateTime.TryParse(retry, out when))
                                {
                                    if (when > DateTime.Now)
                                    {
                                        // A date in the past leaves the exponential backoff
                                        // unchanged.
                                        exBackoff = (long)((when - DateTime.Now).TotalMilliseconds);
                                    }
                                }
                            }
                        }
                    }
                    nm.RetryTime = NotifyMessage.StopWatch.ElapsedMilliseconds + exBackoff;
                    return false;
                }
            }
        }

        private bool HandleGCMResponseString(NotifyMessage nm, string response)
        {
            JObject obj = JObject.Parse(response);
            // Get response
            int failure = Convert.ToInt32((obj.GetValue("failure") as JValue).Value);
            int canonical = Convert.ToInt32((obj.GetValue("canonical_ids") as JValue).Value);
            if (failure == 0 && canonical == 0)
            {
                return true;
            }
            JArray results = obj.GetValue("results") as JArray;
            int total = results.Count;
            List<int> failedIds = new List<int>();
            // Index i follows the order of registration_ids, which is PushIds, and
            // UpdateMsgKioskList fills PushIds and KioskIds in the same order, so ElementAt(i)
            // finds the matching kiosk.
            for (int i = 0; (i < total && (failure > 0 || canonical > 0)); i++)
            {
                JObject innerObj = results[i] as JObject;

                JToken val;
                if (innerObj.TryGetValue("registration_id", out val))
                {
                    canonical--;
                    JValue jvalue = val as JValue;
                    if (jvalue != null)
                    {
                        string regId = jvalue.Value as string;
                        if (!String.IsNullOrEmpty(regId))
                        {
                            int kid = nm.KioskIds.ElementAt(i);
                            // The notice is sent only when the store succeeded;
                            // PushNotificationMessageEx then reads the just-stored id from the
                            // database and enqueues it while this pass is still running.
                            if (this.UpdateKioskPushId(kid, regId))
                            {
                                Dictionary<string, string> extras = new Dictionary<string, string>();
                                extras.Add(@"LORNETIX_PUSH_ID_CHANGE", regId);
                                PushNotificationMessageEx(NotificationTypes.NewPushId, null, null, extras, kid);
                            }
                        }
                    }
                }
                else if (innerObj.TryGetValue("error", out val))
                {
                    failure--;
                    JValue jvalue = val as JValue;
                    if (jvalue != null)
                    {
                        string err = jvalue.Value as string;
                        if (!String.IsNullOrEmpty(err))
                        {
                            int kid = nm.KioskIds.ElementAt(i);
                            switch (err)
                            {
                                case @"MismatchSenderId":
                                case @"NotRegistered":
                                case @"InvalidRegistration":
                                case @"InvalidPackageName":
                                    // Clearing the id removes the kiosk from later lookups,
                                    // because UpdateMsgKioskList selects only non-empty push ids.
                                    this.UpdateKioskPushId(kid, null);
                                    break;

                                case @"Unavailable":
                                case @"InternalServerError":
                                    // Only these transient errors make the kiosk a retry
                                    // candidate; the other errors are logged below and dropped.
                                    failedIds.Add(kid);
                                    break;

                                case @"MissingRegistration":
                                    break;

                                case @"MessageTooBig":
                                case @"InvalidDataKey":
                                case @"InvalidTtl":
                                default:
                                    break;
                            }
                            Globals.LogEvent("LORNETIXService", String.Format("An error of type '{1}' occurred while sending a push message for kiosk id {0}.", kid, err), EventLogEntryType.Warning);
                        }
                    }
                }
            }
            if (failedIds.Count > 0)
            {
                using (OdbcConnection dbc = UtilityFunctions.GetDBConnection())
                {
                    dbc.Open();
                    // Narrows the message to the failed kiosks and reads their push ids again, so
                    // a kiosk whose id was cleared in the meantime drops out of the retry.
                    NotifyMessage.UpdateMsgKioskList(dbc, nm, failedIds.ToArray());
                    nm.FailCounter++;
                    long exBackoff = (long)Math.Min(Math.Pow(2.0, nm.FailCounter) * 500, 300000);
                    // Same doubling backoff as a transport failure, sharing the same FailCounter.
                    nm.RetryTime = NotifyMessage.StopWatch.ElapsedMilliseconds + exBackoff;
                }
                return false;
            }
            return true;
        }

        private bool UpdateKioskPushId(int kid, string pid)
        {
            try
            {
                //Create a unique lock string
                string md5lock = String.Format("REGISTERPUSHID::KID:{0}", kid);
                // Hashing gives a fixed-length lock name that is distinct for each kiosk id.
                md5lock = Crypto.MD5_HashW(md5lock);

                //Lock the ID to not collide across LORNETIX ( this uses a sql server lock )
                using (OdbcConnection odbcConn = UtilityFunctions.GetDBConnection())
                {
                    odbcConn.Open();
                    // The application lock is held only for the update and is released when the
                    // using block disposes it.
                    using (new DBAppLock(odbcConn, md5lock))
                    {
                        string sql =
 @"UPDATE tbl_kiosk SET push_notify_id = {0} WHERE kiosk_id = {1}";
                        sql = String.Format(sql, Globals.SmartDBFixString(pid, true, true), kid);
                        Utils.ExecuteNonQuery(sql, odbcConn);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", String.Format("Failed to update push notification id for kiosk.\r\n\r\nKiosk Id: {0}\r\nPush Id: {1}\r\n\r\n{2}", kid, pid, ex), EventLogEntryType.Warning);
            }

            // False means the update threw; the caller then skips announcing a replaced id.
            return false;
        }

        private string NewAuthToken()
        {
            using (WebClient client = new WebClient())
            {
                // The downloaded bytes are passed by reference to D before being read as UTF-8
                // text, and the result is cached in Globals.AndroidPushAuthKey so later sends
                // reuse it.
                byte[] buffer = client.DownloadData(Globals.SettingsIni.GetString(string.Empty, "AndroidPushKeyUrl", @"https://cdn.vendor.example/KWSGCMKEY.dat"));
                BRIRONO.DormeRo.Licensing.LicenseServerLib.D(ref buffer);
                string newAuth = Encoding.UTF8.GetString(buffer);
                Globals.AndroidPushAuthKey = newAuth;
                return newAuth;
            }
        }

        class NotifyMessage
        {
            /// <summary>
            /// A single monotonic clock for all messages, so SendTime, RetryTime and expiry are all
            /// milliseconds since the type was first used.
            /// </summary>
            internal static readonly Stopwatch StopWatch;
            static readonly TimeSpan FOURWEEKS = TimeSpan.FromDays(28.0);

            static NotifyMessage()
            {
                StopWatch = new Stopwatch();
                StopWatch.Start();
            }

            /// <summary>
            /// KioskIds and PushIds are parallel sequences of the same length, set together by
            /// UpdateMsgKioskList.
            /// </summary>
            public IEnumerable<int> KioskIds { get; private set; }
            public IEnumerable<string> PushIds { get; private set; }
            public NotificationTypes NotifyType { get; private set; }
            public long SendTime { get; private set; }
            /// <summary>
            /// 0 means no retry wait; PushMessage also has to wait for SendTime.
            /// </summary>
            public long RetryTime { get; set; }
            public TimeSpan TTL { get; private set; }
            public Dictionary<string, string> StringExtras { get; private set; }
            public int FailCounter { get; set; }

            private NotifyMessage()
            {
                KioskIds = new int[0];
                PushIds = new string[0];
                NotifyType = NotificationTypes.Unknown;
                SendTime = StopWatch.ElapsedMilliseconds;
                RetryTime = 0;
                // Default lifetime when the caller gives no TTL.
                TTL = TimeSpan.FromMinutes(60.0);
                StringExtras = new Dictionary<string, string>();
                FailCounter = 0;
            }

            internal static NotifyMessage CreateNewMessage(IDbConnection dbc, NotificationTypes notifyType, TimeSpan? sendDelay, TimeSpan? ttl, Dictionary<string, string> StringExtras, params int[] kioskIds)
            {
                NotifyMessage nm = new NotifyMessage();
                nm.NotifyType = notifyType;
                if (sendDelay != null)
                {
                    // A delay pushes the send time forward; for example, a stopwatch reading of
                    // 5000 with a 30 second delay gives SendTime 35000.
                    nm.SendTime += (long)sendDelay.Value.TotalMilliseconds;
                }
                if (ttl != null)
                {
                    nm.TTL = ttl.Value;
                }
                // Caller TTLs are capped at 28 days.
                if (nm.TTL > FOURWEEKS)
                {
                    nm.TTL = FOURWEEKS;
                }
                // StringExtras must not be null here; PushNotificationMessageEx substitutes an
                // empty dictionary.
                foreach (string key in StringExtras.Keys)
                {
                    nm.StringExtras.Add(key, StringExtras[key]);
                }
                // Added after the caller's extras, so a caller key with this same name makes
                // Dictionary.Add throw.
                nm.StringExtras.Add(@"LORNETIX_PUSH_NOTIFY_TYPE", ((int)nm.NotifyType).ToString());
                UpdateMsgKioskList(dbc, nm, kioskIds);
                return nm;
            }

            internal static void UpdateMsgKioskList(IDbConnection dbc, NotifyMessage nm, params int[] kioskIds)
            {
                string kidString = UtilityFunctions.ConvertIntArrayToCS(kioskIds);
                string sqlString =
 @"SELECT kiosk_id, push_notify_id FROM tbl_kiosk WHERE platform_id = 200 AND push_notify_id IS NOT NULL AND push_notify_id <> '' AND kiosk_id IN ({0})";
                sqlString = String.Format(sqlString, kidString);
                using (DataTable table = Utils.GetDataTable(sqlString, dbc))
                {
                    int[] ids = new int[table.Rows.Count];
                    string[] pids = new string[table.Rows.Count];
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];
                        ids[i] = Convert.ToInt32(row[0]);
                        pids[i] = row[1] as string;
                    }
                    nm.KioskIds = ids;
                    nm.PushIds = pids;
                }
            }

            public string ToJSON()
            {
                string notifyTypeString = StringEnum.GetStringValue(NotifyType);
                Dictionary<string, object> jdoc = new Dictionary<string,object>();
                jdoc.Add(@"registration_ids", PushIds);
                if (!String.IsNullOrEmpty(notifyTypeString))
                {
                    jdoc.Add(@"collapse_key", notifyTypeString);
                }
                long ttlMs = (long)Math.Round(TTL.TotalMilliseconds, 0);
                // Now that we know our push date... measure out our
                // TTL,
                ttlMs -= (StopWatch.ElapsedMilliseconds - SendTime);
                if (ttlMs < 0)
                {
                    ttlMs = 0;
                }
                // For GCM our TTL is in seconds
                jdoc.Add(@"time_to_live", ttlMs / 1000);

                // After CreateNewMessage this always holds, because the notify type key is always
                // added.
                if (StringExtras.Count > 0)
                {
                    jdoc.Add(@"data", StringExtras);
                }
                
                string txt = JsonConvert.SerializeObject(jdoc);


                return txt;
            }
        }
    }
}
