using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Users.Roles;

namespace Tests.Service
{
    /// <summary>
    /// One run of the LORNETIX service under mono-service, as the README starts it, on the database
    /// CreateDB made: a project and kiosk of its own in the default site with the data each job
    /// works on, the SMTP server (aiosmtpd) and the push-server stand-in on free ports of this
    /// machine, settings pointing at them. The run ends once every job has shown its work (or after
    /// a time limit) and the service is stopped with SIGTERM; the facts read what it left.
    /// </summary>
    public sealed class ServiceRun : IDisposable
    {
        /// <summary>
        /// Spawn and Bash run with this as working directory, so relative paths such as
        /// scripts/env.sh and CreateDB/run-createdb.sh resolve against it. It is the parent of
        /// DORMERO_RUN when that is set, else three levels above the test binaries.
        /// </summary>
        public static readonly string Top = Path.GetFullPath(Environment.GetEnvironmentVariable("DORMERO_RUN") != null
            ? Path.Combine(Environment.GetEnvironmentVariable("DORMERO_RUN"), "..") : Path.Combine(Run.BinDir, "..", "..", ".."));
        /// <summary>
        /// The GUID keeps parallel runs apart. The directory holds the checksum file, push files,
        /// settings, registry copy, event log and lock. Dispose removes it, not Cleanup.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "lornetix-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> helpers = new List<Process>();
        readonly StringBuilder mail = new StringBuilder();
        /// <summary>
        /// Each entry is an UPDATE plus { old value, key }. Cleanup replays them in the order they
        /// were added.
        /// </summary>
        readonly List<KeyValuePair<string, object[]>> restore = new List<KeyValuePair<string, object[]>>();
        /// <summary>
        /// Each id stays 0 until Seed sets it. Cleanup tests kiosk and project ids for &gt; 0 so it
        /// skips what was never created.
        /// </summary>
        public int SiteId, ProjectId, KioskId, FreshKioskId, AclId, OldCat, NewCat, ReleaseId, ReleaseDetId, OldHeartbeat, NewHeartbeat, OldEvent, NewEvent;
        /// <summary>
        /// Stays -1 when the service did not end within the wait after SIGTERM.
        /// </summary>
        public int ExitCode = -1;
        public string PushAnswer = string.Empty;
        public bool Exited;
        /// <summary>
        /// aiosmtpd lines are appended on the process output thread, so both reading and appending
        /// lock the builder.
        /// </summary>
        public string Mail { get { lock (mail) return mail.ToString(); } }
        public string Log = string.Empty;
        public string FileHash, KioskName;
        /// <summary>
        /// Values read after the service stopped and before Cleanup removes the rows. The facts
        /// only see these copies.
        /// </summary>
        public readonly Dictionary<string, string> Left = new Dictionary<string, string>();

        /// <summary>
        /// Cleanup runs in finally, so the site settings are put back and the seeded rows removed
        /// even when Seed or Start throws. The exception still fails the fixture.
        /// </summary>
        public ServiceRun()
        {
            Directory.CreateDirectory(dir);
            // A non-zero exit means tbl_user could not be read, and only then is the database
            // created.
            if (Bash("mariadb -h127.0.0.1 -P3306 -uroot -p\"$DORMERO_DB_ADMIN_PASS\" -N -e 'SELECT COUNT(*) FROM tbl_user' \"$DORMERO_DB_NAME\"") != 0)
                Bash("bash CreateDB/run-createdb.sh create");
            // Seed comes before Start so the service finds the data on its first passes.
            try { Seed(); Start(); }
            finally { Cleanup(); }
        }

        public static OdbcConnection Db()
        {
            // Returns an opened connection that the caller must dispose.
            var dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            dbc.Open();
            return dbc;
        }

        /// <summary>The first value a query gives, its values as ? parameters.</summary>
        public static string Value(string sql, params object[] args)
        {
            // A null or DBNull result reads as an empty string, for example GROUP_CONCAT over no
            // rows.
            using (var dbc = Db())
                return Convert.ToString(serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, sql, args));
        }

        /// <summary>
        /// Returns LAST_INSERT_ID, which MariaDB keeps per connection, so it must be read on the
        /// same dbc as the insert. After an UPDATE or DELETE the value means nothing and callers
        /// ignore it.
        /// </summary>
        internal static int Exec(OdbcConnection dbc, string sql, params object[] args)
        {
            serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, false, sql, args);
            return Convert.ToInt32(Utils.GetDataObject("SELECT LAST_INSERT_ID()", dbc));
        }

        /// <summary>Sets a column of the row whose key column holds the key, and keeps its value for the clean-up.</summary>
        void Keep(OdbcConnection dbc, string table, string column, string keyColumn, object key, object value)
        {
            // Table and column names are put into the SQL text; only values go in as parameters.
            // Callers pass literals only.
            string update = "UPDATE " + table + " SET " + column + " = ? WHERE " + keyColumn + " = ?";
            // DBNull where the column is empty, put back as NULL
            object old = serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT " + column + " FROM " + table + " WHERE " + keyColumn + " = ?", key);
            // The old value is recorded before the update runs. If the update fails, the restore
            // only writes back what was already there.
            restore.Add(new KeyValuePair<string, object[]>(update, new[] { old, key }));
            Exec(dbc, update, value, key);
        }

        void Seed()
        {
            // As the columns are filled here: server timestamps in local time, kiosk and event
            // timestamps in UTC.
            DateTime now = DateTime.Now, utc = DateTime.UtcNow;
            using (var dbc = Db())
            {
                // Needs at least one active site; a NULL from MIN cannot be converted to an int.
                SiteId = Convert.ToInt32(Utils.GetDataObject("SELECT MIN(site_id) FROM tbl_site WHERE active = 1", dbc));
                // "svc" plus 8 hex digits, 11 characters, unique per run. The name is reused for
                // the project, kiosk, event source, release, categories and mail address, and
                // Cleanup finds some rows by it.
                string name = KioskName = "svc" + Guid.NewGuid().ToString("N").Substring(0, 8);
                ProjectId = serverlib.Projects.ProjectSettings.CreateProject(UserToken.ServiceToken, SiteId, name).ProjectID;
                KioskId = serverlib.Kiosks.KioskSettings.CreateKiosk(UserToken.ServiceToken, ProjectId, name, "u1", "service test kiosk").KioskID;

                // Mail through the SMTP server of this run; retention: 30 days of remote monitoring.
                Keep(dbc, "tbl_site", "site_smtp_server", "site_id", SiteId, "127.0.0.1");
                // The first read of SmtpPort picks the port. Start later hands the same port to
                // aiosmtpd.
                Keep(dbc, "tbl_site", "site_smtp_port", "site_id", SiteId, SmtpPort);
                Keep(dbc, "tbl_site", "site_from_email", "site_id", SiteId, "server@example.test");
                // 30 days: the 40-day-old heartbeat and event fall outside it, the 2-day and
                // 2-hour-old ones inside.
                Keep(dbc, "tbl_site", "dbclean_rm_days", "site_id", SiteId, 30);
                // A short heartbeat-check interval so the heartbeat job passes several times
                // within the run. The value is restored like the site columns.
                Keep(dbc, "tbl_conf", "description", "parameter", "service_hb_interval", "0.1");

                Exec(dbc, "UPDATE tbl_project SET active = 1 WHERE Project_ID = ?", ProjectId);
                // A kiosk last heard of two hours ago, every 10 minutes, with a limit of 3 misses.
                Exec(dbc, "UPDATE tbl_kiosk SET hb_missed_email = 0, platform_id = 200 WHERE kiosk_id = ?", KioskId);
                // Cleared first so exactly one failtype-1 row exists for the kiosk, whatever
                // CreateKiosk added.
                Exec(dbc, "DELETE FROM tbl_failalert_kiosk WHERE kiosk_id = ? AND failtype_id = 1", KioskId);
                // occur_count 3 is the miss limit. Status 2 is what the status fact expects in
                // tbl_status_hist.
                Exec(dbc, "INSERT INTO tbl_failalert_kiosk (kiosk_id, failtype_id, occur_count, event_newstatus) VALUES (?, 1, 3, 2)", KioskId);
                // 40 days old, beyond the 30-day retention: the cleanup must remove it.
                OldHeartbeat = Exec(dbc, "INSERT INTO tbl_heartbeat (kiosk_id, server_timestamp, kiosk_timestamp, heartbeat_interval) VALUES (?, ?, ?, 10)", KioskId, now.AddDays(-40), utc.AddDays(-40));
                // Two hours at a 10-minute interval is 12 missed intervals, above the limit of 3.
                // The kiosk stamp is today 12:00 UTC, which the time zone fact turns into 07:00.
                NewHeartbeat = Exec(dbc, "INSERT INTO tbl_heartbeat (kiosk_id, server_timestamp, kiosk_timestamp, heartbeat_interval) VALUES (?, ?, ?, 10)", KioskId, now.AddHours(-2), new DateTime(utc.Year, utc.Month, utc.Day, 12, 0, 0));
                int source = Exec(dbc, "INSERT INTO tbl_event_sources (event_source_name) VALUES (?)", name);
                // 40 days old, to be removed; the next one is 2 days old, to be kept.
                OldEvent = Exec(dbc, "INSERT INTO tbl_event_entries (kiosk_id, event_source_id, event_timestamp) VALUES (?, ?, ?)", KioskId, source, utc.AddDays(-40));
                NewEvent = Exec(dbc, "INSERT INTO tbl_event_entries (kiosk_id, event_source_id, event_timestamp) VALUES (?, ?, ?)", KioskId, source, utc.AddDays(-2));
                // A second kiosk, heard of five minutes ago: within its interval.
                FreshKioskId = serverlib.Kiosks.KioskSettings.CreateKiosk(UserToken.ServiceToken, ProjectId, name, "u2", "service test kiosk").KioskID;
                // Five minutes old at a 10-minute interval: not a single interval missed.
                Exec(dbc, "UPDATE tbl_kiosk SET hb_missed_email = 0 WHERE kiosk_id = ?", FreshKioskId);
                Exec(dbc, "INSERT INTO tbl_heartbeat (kiosk_id, server_timestamp, kiosk_timestamp, heartbeat_interval) VALUES (?, ?, ?, 10)", FreshKioskId, now.AddMinutes(-5), utc.AddMinutes(-5));
                // Both kiosks get the same address and rules with hb_miss = 1. The fresh kiosk can
                // then only miss its mail through the gap check, not through a missing rule.
                int addr = Exec(dbc, "INSERT INTO tbl_email_address (email_address) VALUES (?)", "ops-" + name + "@example.test");
                foreach (int kiosk in new[] { KioskId, FreshKioskId })
                {
                    int ek = Exec(dbc, "INSERT INTO tbl_email_kiosk (kiosk_id, email_address_id) VALUES (?, ?)", kiosk, addr);
                    Exec(dbc, "INSERT INTO tbl_emailrules_kiosk (email_kiosk_id, sms_device, hb_miss, statuschg_email) VALUES (?, 0, 1, 0)", ek);
                }

                // The kiosk's time zone, five hours behind UTC and not resolved to a system zone.
                Exec(dbc, "INSERT INTO tbl_kiosk_timezone (kiosk_id, timezone_sys_id, timezone_disp_name, timezone_bias, timezone_resolved) VALUES (?, 'Eastern Standard Time', 'Eastern', -300, 0)", KioskId);

                // A file waiting for its checksum.
                string file = Path.Combine(dir, "content.bin");
                // The content is "kiosk content " (14) plus the 11-character name, 25 bytes.
                // QueuedChecksumIsWorkedOff expects this length. The hash is upper-case hex
                // without dashes.
                File.WriteAllText(file, "kiosk content " + name);
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    FileHash = BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(file))).Replace("-", "");
                ReleaseId = Exec(dbc, "INSERT INTO tbl_release (Rev_No) VALUES (?)", name);
                ReleaseDetId = Exec(dbc, "INSERT INTO tbl_release_det (ID, Filename) VALUES (?, 'content.bin')", ReleaseId);
                // The queued path points into dir, which stays until Dispose, after the service
                // has read it.
                Exec(dbc, "INSERT INTO tbl_chksum_queue (release_det_id, local_file_path) VALUES (?, ?)", ReleaseDetId, file);

                // A statistics ACL of the site moved to another category: shop pages stay, others leave,
                // also those of a host whose name only contains the shop's domain.
                int oldCat = OldCat = Exec(dbc, "INSERT INTO tbl_kiosk_stats_category (stats_cat_name) VALUES (?)", name + "-old");
                NewCat = Exec(dbc, "INSERT INTO tbl_kiosk_stats_category (stats_cat_name) VALUES (?)", name + "-new");
                // process_acl_guid differs from acl_update_guid. AllJobsDone waits until the
                // service sets it to 'g2'.
                AclId = Exec(dbc, "INSERT INTO tbl_kiosk_stats_cat_acl_main (stats_cat_id, acl_type, acl_update_guid, process_acl_guid) VALUES (?, 1, 'g2', 'g1')", NewCat);
                Exec(dbc, "INSERT INTO tbl_kiosk_stats_cat_acl_site (acl_id, site_id) VALUES (?, ?)", AclId, SiteId);
                Exec(dbc, "INSERT INTO tbl_kiosk_stats_cat_acl_dom (acl_id, dom_name, dom_type, sort) VALUES (?, 'shop.example', 0, 0)", AclId);
                foreach (string url in new[] { "http://shop.example/a", "http://other.example/b", "http://myshop.example/c" })
                {
                    // url.Length gives each row a distinct mdb_id: 21, 22 and 23.
                    int det = Exec(dbc, "INSERT INTO tbl_kiosk_stats_det (kiosk_id, session_guid, mdb_id, screen_timestamp, screen_url) VALUES (?, ?, ?, ?, ?)", KioskId, name, url.Length, utc.AddHours(-1), url);
                    Exec(dbc, "INSERT INTO tbl_kiosk_stats_det_cat (kiosk_stats_det_id, stats_cat_id, acl_id) VALUES (?, ?, ?)", det, oldCat, AclId);
                }
            }
        }

        int smtpPort, pushPort;
        int SmtpPort { get { return smtpPort != 0 ? smtpPort : (smtpPort = FreePort()); } }

        /// <summary>
        /// Binds port 0 on loopback, reads the port given and releases it. Another process can take
        /// the port before the helper binds it.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Helpers and settings come first, the service after them. The kiosk requests follow, and
        /// then the wait for the jobs.
        /// </summary>
        void Start()
        {
            // The SMTP server and the push-server stand-in with the key file.
            helpers.Add(Spawn("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + SmtpPort, null, line => { lock (mail) mail.AppendLine(line); }));
            // Another free port, picked before the ini is written since the push URLs carry it.
            pushPort = FreePort();
            string push = Directory.CreateDirectory(Path.Combine(dir, "push")).FullName;
            File.WriteAllText(Path.Combine(push, "KWSGCMKEY.dat"), "an encoded key");
            // knownA is the id the kiosk registers below.
            File.WriteAllText(Path.Combine(push, "registrations.txt"), "knownA\n");
            helpers.Add(Spawn("mono", "\"" + Path.Combine(Run.BinDir, "PushServer.exe") + "\" " + pushPort + " \"" + push + "\"", null, null));

            // Settings: the run's own DormeRoServer.ini (a copy with the run's keys) and registry.
            string etc = Directory.CreateDirectory(Path.Combine(dir, "etc")).FullName;
            string registry = Path.Combine(dir, "registry");
            // Run through Bash so env.sh supplies MONO_REGISTRY_PATH and DORMERO_RUN. The copies
            // keep the shared registry and ini unchanged.
            Bash("cp -r \"$MONO_REGISTRY_PATH\" '" + registry + "' && cp \"$DORMERO_RUN/etc/DormeRoServer.ini\" '" + etc + "/'");
            // The unnamed value of the key points the service at the run's etc directory.
            File.WriteAllText(Path.Combine(registry, "LocalMachine", "software", "dormero server", "values.xml"),
                "<values><value name=\"\" type=\"string\">" + etc + "</value></values>");
            // Cleanup is scheduled by hour and minute. 75 seconds ahead always lands in a later
            // minute than now: 10:58:00 gives 10:59, and 10:58:50 gives 11:00.
            DateTime at = DateTime.Now.AddSeconds(75);
            // The run's keys replace those the shared file may hold (scripts/service.sh adds push URLs).
            string ini = Path.Combine(etc, "DormeRoServer.ini");
            string[] own = { "AndroidPushServerUrl=", "AndroidPushKeyUrl=", "dbcleanup_hour=", "dbcleanup_minute=" };
            // Drops every line starting with one of these keys, so the appended ones are the only
            // ones in the file.
            File.WriteAllLines(ini, File.ReadAllLines(ini).Where(l => !own.Any(l.StartsWith)));
            // The leading newline keeps the first appended key on a line of its own.
            File.AppendAllText(ini, string.Format(
                "\nAndroidPushServerUrl=http://127.0.0.1:{0}/gcm/send\nAndroidPushKeyUrl=http://127.0.0.1:{0}/KWSGCMKEY.dat\ndbcleanup_hour={1}\ndbcleanup_minute={2}\n",
                pushPort, at.Hour, at.Minute));

            string bin = Path.Combine(Run.BinDir);
            // The event log goes under dir/eventlog, where ReadLog looks.
            var env = new Dictionary<string, string> { { "MONO_REGISTRY_PATH", registry }, { "MONO_EVENTLOG_TYPE", "local:" + Path.Combine(dir, "eventlog") } };
            // --no-daemon keeps mono-service in the foreground, so svc.Id is the service and
            // receives the SIGTERM. The lock file in dir keeps runs from blocking each other.
            Process svc = Spawn("mono-service", "--no-daemon -l:\"" + Path.Combine(dir, "lock") + "\" -d:\"" + bin + "\" LORNETIXService.exe", env, null);

            // The kiosk registers its push id and asks for a push test at the kiosk endpoint (started
            // when it is not up), which queues it at the service once the service listens.
            using (var web = new Tests.Web.ConsoleSite())
            {
                // The kiosk request names the site by name, not id.
                string url = web.BaseUrl + "kiosk/default.aspx", site = Value("SELECT site_name FROM tbl_site WHERE site_id = ?", SiteId);
                PushAnswer = new KioskClient.KioskRequest(site, KioskName, "u1", "register_push_id", "Id=knownA") { Platform = "Android" }.Post(url);
                // Runs only when registration answered OK. It tries the push test up to 30 times,
                // one second apart, until the service listens. The 30th answer is kept whatever it
                // is.
                for (int i = 0; i < 30 && PushAnswer.StartsWith("OK"); i++)
                {
                    string answer = new KioskClient.KioskRequest(site, KioskName, "u1", "perform_push_test", "Data=push test") { Platform = "Android" }.Post(url);
                    if (answer.StartsWith("OK") || i == 29) { PushAnswer = answer; break; }
                    Thread.Sleep(1000);
                }
            }

            // Polls every 3 seconds for up to 5 minutes. A run whose jobs never finish still goes
            // on to the stop and the facts.
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.Elapsed.TotalMinutes < 5 && !AllJobsDone()) Thread.Sleep(3000);
            Thread.Sleep(15000);  // more heartbeat passes: the missed-heartbeat mail must stay single

            // SIGTERM through kill: Process.Kill sends SIGKILL, and the service would not log its
            // stop.
            Bash("kill -TERM " + svc.Id);
            Exited = svc.WaitForExit(120000);
            // ExitCode is only read after the process ended; otherwise it is killed and stays -1.
            if (Exited) ExitCode = svc.ExitCode; else svc.Kill();
            // Read after the exit so the stop message is included.
            Log = ReadLog();

            // What the jobs left, read before the run's rows are removed.
            Left["hb_missed_email"] = Value("SELECT hb_missed_email FROM tbl_kiosk WHERE kiosk_id = ?", KioskId);
            // Expected "0|0": no mail flag and no status history for the fresh kiosk.
            Left["fresh"] = Value("SELECT CONCAT(hb_missed_email, '|', (SELECT COUNT(*) FROM tbl_status_hist WHERE kiosk_id = ?)) FROM tbl_kiosk WHERE kiosk_id = ?", FreshKioskId, FreshKioskId);
            Left["status"] = Value("SELECT severity_level FROM tbl_status_hist WHERE kiosk_id = ? ORDER BY statushist_id DESC LIMIT 1", KioskId);
            Left["checksum"] = Value("SELECT CONCAT(checksum, '|', filelength) FROM tbl_release_det WHERE Change_ID = ?", ReleaseDetId);
            Left["local"] = Value("SELECT TIME(kiosk_timestamp_local) FROM tbl_heartbeat WHERE heartbeat_id = ?", NewHeartbeat);
            Left["acl"] = Value("SELECT GROUP_CONCAT(d.screen_url, ':', c.stats_cat_id) FROM tbl_kiosk_stats_det_cat c JOIN tbl_kiosk_stats_det d ON d.kiosk_stats_det_id = c.kiosk_stats_det_id WHERE d.kiosk_id = ? AND c.acl_id = ?", KioskId, AclId);
            // Lists which of the two heartbeat ids are left. Expected is only the new one.
            Left["heartbeats"] = Value("SELECT GROUP_CONCAT(heartbeat_id) FROM tbl_heartbeat WHERE heartbeat_id IN (?, ?)", OldHeartbeat, NewHeartbeat);
            Left["events"] = Value("SELECT GROUP_CONCAT(event_entry_id) FROM tbl_event_entries WHERE event_entry_id IN (?, ?)", OldEvent, NewEvent);
        }

        /// <summary>
        /// One trace per job: the mail, the cleanup and licence log lines, the processed ACL, the
        /// filled local time and the emptied checksum queue. Each call rereads the log and queries
        /// the database.
        /// </summary>
        bool AllJobsDone()
        {
            string log = ReadLog();
            return Mail.Contains("Missed heartbeat: " + KioskName) && log.Contains("Finished Running DB Cleanup") && log.Contains("licence server refused")
                && Value("SELECT COUNT(*) FROM tbl_kiosk_stats_cat_acl_main WHERE acl_id = ? AND process_acl_guid = 'g2'", AclId) == "1"
                && Value("SELECT COUNT(*) FROM tbl_heartbeat WHERE heartbeat_id = ? AND kiosk_timestamp_local IS NOT NULL", NewHeartbeat) == "1"
                && Value("SELECT COUNT(*) FROM tbl_chksum_queue WHERE release_det_id = ?", ReleaseDetId) == "0";
        }

        /// <summary>
        /// Empty until the service has created the log directory. Files are joined oldest write
        /// first.
        /// </summary>
        string ReadLog()
        {
            string root = Path.Combine(dir, "eventlog");
            if (!Directory.Exists(root)) return string.Empty;
            return string.Join("\n", Directory.GetFiles(root, "*.log", SearchOption.AllDirectories)
                .OrderBy(f => File.GetLastWriteTimeUtc(f)).Select(File.ReadAllText));
        }

        /// <summary>
        /// Helpers are stopped first. Settings are restored before rows are deleted, and children
        /// before parents.
        /// </summary>
        void Cleanup()
        {
            foreach (Process p in helpers) { try { if (!p.HasExited) p.Kill(); p.WaitForExit(5000); } catch { } }
            using (var dbc = Db())
            {
                // r.Value is passed as the parameter array: old value, then key.
                foreach (var r in restore) Exec(dbc, r.Key, r.Value);
                try { Exec(dbc, "DELETE FROM tbl_kiosk_stats_det_cat WHERE acl_id = ?", AclId); } catch { }
                foreach (int kiosk in new[] { KioskId, FreshKioskId })
                    try { if (kiosk > 0) serverlib.Kiosks.KioskSettings.DeleteKiosk(UserToken.ServiceToken, kiosk); } catch { }
                // Each step has its own try, so one failing delete does not skip the rest.
                try { if (ProjectId > 0) serverlib.Projects.ProjectSettings.DeleteProject(UserToken.ServiceToken, ProjectId, null); } catch { }
                // Queue before release detail before release, and ACL domains and sites before the
                // ACL main row.
                foreach (var d in new[] {
                    ("DELETE FROM tbl_chksum_queue WHERE release_det_id = ?", new object[] { ReleaseDetId }),
                    ("DELETE FROM tbl_release_det WHERE Change_ID = ?", new object[] { ReleaseDetId }),
                    ("DELETE FROM tbl_release WHERE ID = ?", new object[] { ReleaseId }),
                    ("DELETE FROM tbl_kiosk_stats_cat_acl_dom WHERE acl_id = ?", new object[] { AclId }),
                    ("DELETE FROM tbl_kiosk_stats_cat_acl_site WHERE acl_id = ?", new object[] { AclId }),
                    ("DELETE FROM tbl_kiosk_stats_cat_acl_main WHERE acl_id = ?", new object[] { AclId }),
                    ("DELETE FROM tbl_kiosk_stats_category WHERE stats_cat_id IN (?, ?)", new object[] { OldCat, NewCat }),
                    ("DELETE FROM tbl_event_sources WHERE event_source_name = ?", new object[] { KioskName }),
                    ("DELETE FROM tbl_email_address WHERE email_address = ?", new object[] { "ops-" + KioskName + "@example.test" }) })
                    try { Exec(dbc, d.Item1, d.Item2); } catch { }
            }
        }

        public void Dispose()
        {
            // Failures are ignored; a helper may still hold a file.
            try { Directory.Delete(dir, true); } catch { }
        }

        static Process Spawn(string file, string args, Dictionary<string, string> env, Action<string> output)
        {
            // Both outputs are redirected. Stderr is drained by an empty handler so a full pipe
            // never blocks the child.
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Top };
            // Without this, Python buffers its output and mail lines arrive late or only at exit.
            psi.EnvironmentVariables["PYTHONUNBUFFERED"] = "1";
            if (env != null) foreach (var kv in env) psi.EnvironmentVariables[kv.Key] = kv.Value;
            var p = new Process { StartInfo = psi };
            p.OutputDataReceived += (s, e) => { if (e.Data != null && output != null) output(e.Data); };
            p.ErrorDataReceived += (s, e) => { };
            p.Start();
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        public static int Bash(string cmd)
        {
            string script = Path.GetTempFileName();
            // Every call sources scripts/env.sh again; nothing persists between calls.
            File.WriteAllText(script, "source scripts/env.sh\n" + cmd + "\n");
            var psi = new ProcessStartInfo("bash", "\"" + script + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Top };
            // Stdout is read to the end before waiting, so a full pipe cannot stall bash. Returns
            // bash's exit code.
            using (var p = Process.Start(psi)) { p.StandardOutput.ReadToEnd(); p.WaitForExit(); File.Delete(script); return p.ExitCode; }
        }
    }
}
