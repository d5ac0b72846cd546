using System;
using System.Data.Odbc;
using System.IO;
using System.Text;
using KioskClient;
using serverlib.Kiosks.ServerCommands;
using serverlib.Users.Roles;
using Xunit;

namespace Tests.KioskEndpoint
{
    /// <summary>
    /// The kiosk endpoint as kiosks reach it: requests posted over HTTP to the running endpoint
    /// (DORMERO_KIOSK_URL, default http://127.0.0.1:8080/kiosk/default.aspx, started by
    /// scripts/web.sh) and the rows it stores, read from the database of DormeRoServer.ini.
    /// </summary>
    public class KioskEndpointTests
    {
        const string Site = "Default Site";
        static string Url => Environment.GetEnvironmentVariable("DORMERO_KIOSK_URL")
            ?? "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("DORMERO_WEB_PORT") ?? "8080") + "/kiosk/default.aspx";

        /// <summary>
        /// A fresh name per test, so no test sees the rows of another.
        /// </summary>
        static string NewKiosk() => "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
        /// <summary>
        /// FILETIME: 100-nanosecond intervals since 1601 UTC, as a decimal string.
        /// </summary>
        static string Filetime(DateTime utc) => utc.ToFileTimeUtc().ToString();

        static string Send(string kiosk, string cmd, params string[] body) => new KioskRequest(Site, kiosk, "U1", cmd, body).Post(Url);

        /// <summary>
        /// A good answer starts with "OK\r\n", and the payload is everything after those 4
        /// characters.
        /// </summary>
        static void Ok(string answer, string payload = null)
        {
            Assert.StartsWith("OK\r\n", answer);
            if (payload != null) Assert.Equal(payload, answer.Substring(4));
        }

        static object Db(string sql, params object[] values)
        {
            using (OdbcConnection c = serverlib.Database.UtilityFunctions.GetDBConnection())
            using (var cmd = new OdbcCommand(sql, c))
            {
                c.Open();
                // Parameters bind by position; the names only need to differ.
                foreach (object v in values) cmd.Parameters.AddWithValue("@p" + cmd.Parameters.Count, v);
                return cmd.ExecuteScalar();
            }
        }

        static long Count(string sql, params object[] values) => Convert.ToInt64(Db(sql, values));

        /// <summary>The failure counts of the kiosk's latest status.</summary>
        const string Failures = "SELECT COUNT(*) FROM tbl_status_hist_det d WHERE d.statushist_id = (SELECT MAX(statushist_id) FROM tbl_status_hist WHERE kiosk_id = ?)";

        /// <summary>Registers a kiosk with its first heartbeat and returns its id.</summary>
        static int Register(string kiosk)
        {
            Ok(Send(kiosk, "mon_kiosk_heartbeat", "HB@heartbeat_interval=15", "HB@up_time=3600", "HB@time_zone_bias=0"));
            return Convert.ToInt32(Db("SELECT kiosk_id FROM tbl_kiosk WHERE kiosk_name = ?", kiosk));
        }

        [Fact]
        public void FirstHeartbeatRegistersTheKioskWithItsHeartbeat()
        {
            string kiosk = NewKiosk();
            // a client of version 80000 or later sends last_page_time as DateTime ticks, here with no time_zone_bias
            Ok(Send(kiosk, "mon_kiosk_heartbeat", "HB@heartbeat_interval=15", "HB@CPU_idle=93", "HB@memory_used=2048000", "HB@client_version=80100",
                "HB@last_page_URL=http://shop.example/a", "HB@last_page_time=" + DateTime.UtcNow.AddMinutes(-3).Ticks,
                "HB/DRV/D@l=C:;f=104857600", "HB/MD/DV@n=Receipt printer;s=4;t=1", "HB/WMI/I@c=Win32_BIOS;p=Version;v=1.2"));

            int kid = Convert.ToInt32(Db("SELECT kiosk_id FROM tbl_kiosk WHERE kiosk_name = ? AND unit_name = 'U1' AND platform_id = 100 AND last_hb_server_ts IS NOT NULL", kiosk));
            // memory_used arrives as 2048000 and is stored as 2000, which is 2048000 / 1024.
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_heartbeat WHERE kiosk_id = ? AND heartbeat_interval = 15 AND CPU_idle = 93 AND memory_used = 2000 AND drive_1 = 'C:' AND last_page_URL = 'http://shop.example/a'", kid));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_heartbeat_mon_devices d INNER JOIN tbl_heartbeat h ON d.heartbeat_id = h.heartbeat_id WHERE h.kiosk_id = ? AND d.device_status = 4", kid));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_heartbeat_addlinfo a INNER JOIN tbl_heartbeat h ON a.heartbeat_id = h.heartbeat_id WHERE h.kiosk_id = ? AND a.value = '1.2'", kid));
            // 100 MB free on C: and a low-paper printer count as failures
            Assert.Equal(2L, Count(Failures + " AND d.failtype_id IN (3, 11) AND d.fail_count = 1", kid));

            // the second heartbeat finds the kiosk instead of registering it again
            Register(kiosk);
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_kiosk WHERE kiosk_name = ?", kiosk));
        }

        [Fact]
        public void EventsAreStoredAndTheQueryAnswersTheLastNumberPerKind()
        {
            string kiosk = NewKiosk();
            int kid = Register(kiosk);
            string time = Filetime(DateTime.UtcNow.AddMinutes(-5));
            // The ampersand checks that the text is stored exactly as sent.
            Ok(Send(kiosk, "mon_kiosk_event_upload", "EV@Log_num=7", "EV@Database=1", "EV@Event_ID=1000", "EV@Type=2", "EV@Time=" + time, "EV@Source=DormeRo", "EV=Disk & cache"));
            Ok(Send(kiosk, "mon_kiosk_event_urgent_upload", "EV@Log_num=9", "EV@Database=1", "EV@Event_ID=1001", "EV@Type=1", "EV@Time=" + time, "EV@Source=DormeRo", "EV=Printer jammed"));
            // the urgent entry sent again with the standard upload keeps one row carrying both flags
            Ok(Send(kiosk, "mon_kiosk_event_upload", "EV@Log_num=9", "EV@Database=1", "EV@Event_ID=1001", "EV@Type=1", "EV@Time=" + time, "EV@Source=DormeRo", "EV=Printer jammed"));

            // The query answers the highest Log_num per database and kind. Standard entries 7 and
            // 9 give 9, urgent gives 9, and database 2 has none, so it gives 0.
            Ok(Send(kiosk, "mon_kiosk_event_query", "EQ@Database=1", "EQ@Urgent=0"), "9");
            Ok(Send(kiosk, "mon_kiosk_event_query", "EQ@Database=1", "EQ@Urgent=1"), "9");
            Ok(Send(kiosk, "mon_kiosk_event_query", "EQ@Database=2", "EQ@Urgent=0"), "0");
            // Entry 7 came only through the standard upload, so its urgent flag stays 0.
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_event_entries WHERE kiosk_id = ? AND client_eventlog_id = 7 AND event_standard = 1 AND event_urgent = 0 AND event_string = 'Disk & cache'", kid));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_event_entries WHERE kiosk_id = ? AND client_eventlog_id = 9 AND event_standard = 1 AND event_urgent = 1", kid));
            // the DormeRo log's warning and error each counted once towards their failures
            Assert.Equal(2L, Count(Failures + " AND d.failtype_id IN (7, 8) AND d.fail_count = 1", kid));
        }

        [Fact]
        public void ACommandQueuedThroughServerlibIsReturnedOnce()
        {
            string kiosk = NewKiosk();
            int kid = Register(kiosk);
            var queue = new ServerCommandCollection(kid);
            // Queued a minute in the past, so the command is due at once.
            queue.Add(ServerCommandValues.PerformAudit, DateTime.Now.AddMinutes(-1), false);
            queue.Save(new UserToken("admin", "admin"));

            // The queued command comes back on the first call and the Delta is echoed. The second
            // call finds nothing left and answers Cmd 0.
            Assert.Contains("Cmd=\"7\" Delta=\"600\"", Send(kiosk, "server_command", "Delta=600"));
            Assert.Contains("Cmd=\"0\" Delta=\"600\"", Send(kiosk, "server_command", "Delta=600"));
            // Exactly one command row is marked as sent.
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_server_cmd WHERE kiosk_id = ? AND cmd_sent_server_ts IS NOT NULL", kid));
        }

        [Fact]
        public void ScreenshotIsStoredAsFileAndRow()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dormero-screenshots");
            Directory.CreateDirectory(dir);
            // Deleted before the insert so that exactly one screenshot_base_path row exists. The
            // setting stays for later tests.
            Db("DELETE FROM tbl_conf WHERE parameter = 'screenshot_base_path'");
            Db("INSERT INTO tbl_conf (parameter, description) VALUES ('screenshot_base_path', ?)", dir);
            string kiosk = NewKiosk();
            int kid = Register(kiosk);

            var req = new KioskRequest(Site, kiosk, "U1", "screen_capture", "Bitmap@name=shot").AddFile("shot", Encoding.ASCII.GetBytes("not really a jpeg"));
            Ok(req.Post(Url));
            string path = (string)Db("SELECT screenshot_path FROM tbl_kiosk_screenshot WHERE kiosk_id = ?", kid);
            Assert.True(File.Exists(path));
            Assert.NotEqual("not really a jpeg", File.ReadAllText(path));
        }

        [Fact]
        public void ContentListFileAuditAndUpdateLog()
        {
            string kiosk = NewKiosk();
            int kid = Register(kiosk);
            // Sets up a release of one file, tied to project 1 and named as the kiosk's download
            // release.
            Db("INSERT INTO tbl_release (Rev_No, Rel_Date, LastUpdate) VALUES ('t1', ?, ?)", DateTime.Now.AddHours(-1), DateTime.Now);
            int rel = Convert.ToInt32(Db("SELECT MAX(ID) FROM tbl_release"));
            Db("INSERT INTO tbl_release_det (ID, LastUpdate, Filename, server_url, client_path, checksum, filelength) VALUES (?, ?, 'index.html', '/content/index.html', 'web', 'd41d8cd98f00b204e9800998ecf8427e', 1234)", rel, DateTime.Now);
            int change = Convert.ToInt32(Db("SELECT MAX(Change_ID) FROM tbl_release_det WHERE ID = ?", rel));
            Db("INSERT INTO tbl_project_release (project_id, release_id) VALUES (1, ?)", rel);
            Db("UPDATE tbl_kiosk SET download_rel_ID = ? WHERE kiosk_id = ?", rel, kid);
            // The stored path begins with :dormero:, which the audit answer expands with Install:
            // C:\DormeRo\bin\app.exe.
            Db("INSERT INTO tblAudit_Kiosk (kiosk_id, Filename, client_path, checksum, filelength) VALUES (?, 'app.exe', ?, 'd41d8cd98f00b204e9800998ecf8427e', 99)", kid, @":dormero:\bin");

            Ok(Send(kiosk, "upd_con_update_needed"), "True");
            string list = Send(kiosk, "upd_con_list_stdcomp", @"Base=C:\Kiosk");
            Assert.Contains("<F ID=\"" + change + "\" File=\"index.html\"", list);
            Assert.Contains("/content/index.html\" Ver=\"" + rel + "\" Size=\"1234\"", list);
            Assert.Contains(@"<F File=""C:\DormeRo\bin\app.exe"" Size=""99""", Send(kiosk, "upd_file_audit", @"Base=C:\Kiosk", @"Win=C:\Windows", @"Install=C:\DormeRo"));
            Ok(Send(kiosk, "upd_file_log", "ID=" + change));
            // The history path is Base plus client_path, C:\Kiosk\web. It counts only rows of the
            // kiosk's current content update session.
            Assert.Equal(1L, Count(@"SELECT COUNT(*) FROM tbl_update_history h INNER JOIN tbl_kiosk k ON h.kiosk_id = k.kiosk_id AND h.session_guid = k.ContentUpdateSession WHERE k.kiosk_id = ? AND h.filename = 'index.html' AND h.path = 'C:\\Kiosk\\web'", kid));
            Ok(Send(kiosk, "upd_con_update_complete"));
            // After the update is completed, no update is needed any more.
            Ok(Send(kiosk, "upd_con_update_needed"), "False");
        }

        [Fact]
        public void StatisticsAndApplicationLogAreStoredOnce()
        {
            string kiosk = NewKiosk();
            int kid = Register(kiosk);
            string session = Guid.NewGuid().ToString(), begin = Filetime(DateTime.UtcNow.AddMinutes(-3)), log = Guid.NewGuid().ToString();
            for (int i = 0; i < 2; i++)   // a kiosk that did not get the answer sends again
            {
                // The answer echoes the sent id. The second pass sends the same ids again, and the
                // counts below prove each row is stored once.
                Ok(Send(kiosk, "stat_save_summary", "S@stats_id=5", "S@session_guid=" + session, "S@session_begin_ts=" + begin,
                    "S@session_end_ts=" + Filetime(DateTime.UtcNow), "S@session_duration=180", "S@kiosk_netbios_name=KIOSK1"), "5");
                Ok(Send(kiosk, "stat_save_detail", "S@stats_det_id=11", "S@session_guid=" + session, "S@screen_timestamp=" + begin,
                    "S@screen_title=Home", "S@screen_url=http://kiosk/home", "S@screen_category=Main", "S@time_on_page=12"), "11");
                Ok(Send(kiosk, "app_log_master", "S@app_log_id=" + log, "S@app_log_ts=" + begin, "S@log_message=Started", "S@group_name=Startup"), "True");
                Ok(Send(kiosk, "app_log_data", "S@app_log_data_id=" + Guid.NewGuid(), "S@app_log_id=" + log, "S@data_name=Screen", "S@data_value=Home"), "True");
            }
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_kiosk_stats_master WHERE kiosk_id = ? AND session_guid = ? AND session_duration = 180", kid, session));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_kiosk_stats_det d INNER JOIN tbl_kiosk_stats_det_cat c ON d.kiosk_stats_det_id = c.kiosk_stats_det_id"
                + " INNER JOIN tbl_kiosk_stats_category n ON c.stats_cat_id = n.stats_cat_id WHERE d.kiosk_id = ? AND n.stats_cat_name = 'Main'", kid));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM tbl_app_log l INNER JOIN tbl_app_log_data d ON l.app_log_id = d.app_log_id WHERE l.kiosk_id = ? AND d.data_value = 'Home'", kid));
            Assert.NotNull(Db("SELECT last_stats_transfer_ts FROM tbl_kiosk WHERE kiosk_id = ?", kid));
        }

        [Fact]
        public void PushIdIsRegistered()
        {
            string kiosk = NewKiosk();
            int kid = Register(kiosk);
            Ok(new KioskRequest(Site, kiosk, "U1", "register_push_id", "Id=push-" + kiosk) { Platform = "Android" }.Post(Url));
            Assert.Equal("push-" + kiosk, Db("SELECT push_notify_id FROM tbl_kiosk WHERE kiosk_id = ?", kid));
        }

        [Fact]
        public void AFeatureTheServerBlocksAnswersErrAndTheOthersStillWork()
        {
            string kiosk = NewKiosk();
            int kid = Register(kiosk);
            Db("UPDATE tbl_kiosk SET kiosk_server_access = 4 WHERE kiosk_id = ?", kid);   // EventStandard
            string time = Filetime(DateTime.UtcNow);
            Assert.Equal("ERR\r\nThe server blocks 'mon_kiosk_event_upload' for this kiosk.",
                Send(kiosk, "mon_kiosk_event_upload", "EV@Log_num=1", "EV@Database=1", "EV@Event_ID=1", "EV@Type=4", "EV@Time=" + time, "EV@Source=S", "EV=x"));
            // Only the standard upload is blocked; the urgent one is still accepted.
            Ok(Send(kiosk, "mon_kiosk_event_urgent_upload", "EV@Log_num=2", "EV@Database=1", "EV@Event_ID=1", "EV@Type=4", "EV@Time=" + time, "EV@Source=S", "EV=x"));

            Db("UPDATE tbl_kiosk SET kiosk_server_access = 1 WHERE kiosk_id = ?", kid);   // AllProcs
            // The heartbeat is refused while the version command still answers.
            Assert.StartsWith("ERR\r\n", Send(kiosk, "mon_kiosk_heartbeat", "HB@heartbeat_interval=15"));
            Ok(Send(kiosk, "version"), "4.9.6");
        }

        [Fact]
        public void MalformedRequestsAnswerErrWithTheirReason()
        {
            var req = new KioskRequest(Site, NewKiosk(), "U1", "version");
            // Truncated XML is answered with the parser's own error text.
            Assert.StartsWith("ERR\r\nUnexpected end of file", req.Post(Url, "<Kio Build=\"436\" Cmd=\"1\""));
            Assert.Equal("ERR\r\nDocument element must be named 'Kio', but has the name 'Heartbeat'.", req.Post(Url, "<Heartbeat/>"));
            Assert.Equal("ERR\r\nUnrecognized command specified.", req.Post(Url, "<Kio Build=\"436\" Cmd=\"99\" Site=\"s\" Kiosk=\"k\" Unit=\"u\"/>"));
            Assert.Equal("ERR\r\n'HB' element not provided.", Send(NewKiosk(), "mon_kiosk_heartbeat"));
            Assert.Equal("ERR\r\nThe site 'Nowhere' does not exist on the server.", new KioskRequest("Nowhere", NewKiosk(), "U1", "version").Post(Url));
        }

        [Fact]
        public void ASiteAtItsKioskLimitTakesNoNewKiosks()
        {
            string kiosk = NewKiosk();
            Register(kiosk);
            // A limit of 0 turns new kiosks away while a registered kiosk's heartbeat still
            // succeeds. The finally block sets it back to NULL so later tests can register kiosks.
            Db("UPDATE tbl_site SET max_kiosk_count = 0 WHERE site_id = 1");
            try
            {
                Assert.Equal("ERR\r\nThe site 'Default Site' holds as many kiosks as it may.", Send(NewKiosk(), "mon_kiosk_heartbeat", "HB@heartbeat_interval=15"));
                Ok(Send(kiosk, "mon_kiosk_heartbeat", "HB@heartbeat_interval=15"));
            }
            finally
            {
                Db("UPDATE tbl_site SET max_kiosk_count = NULL WHERE site_id = 1");
            }
        }
    }
}
