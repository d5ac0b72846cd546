using System;
using System.Data.Odbc;
using System.Linq;
using Xunit;
using static Tests.CreateDatabase.CreateDBRun;

namespace Tests.CreateDatabase
{
    /// <summary>A database made by CreateDB's Create, from nothing.</summary>
    public sealed class CreatedDatabase
    {
        public const string Db = "createdb_test", User = "createdb_test_app", Pass = "createdb_test_pw";
        public readonly int ExitCode;
        public readonly string Log;

        public CreatedDatabase()
        {
            Drop(Db);
            (ExitCode, Log) = Tool("create", Db, User, Pass);
        }
    }

    // One collection: the runs find their debug logs by time in one folder, so they must not overlap.
    [Collection("CreateDB runs")]
    public class CreateDBTests : IClassFixture<CreatedDatabase>
    {
        readonly CreatedDatabase created;
        public CreateDBTests(CreatedDatabase created) { this.created = created; }

        [Fact]
        public void CreateMakesTheWholeSchemaWithSeedData()
        {
            const string db = CreatedDatabase.Db;
            Assert.Equal(0, created.ExitCode);
            Assert.Equal("4.9.6", DSVersion(db));
            Assert.Equal(104, Count("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = ? AND table_type = 'BASE TABLE'", db));
            Assert.Equal(10, Count("SELECT COUNT(*) FROM information_schema.views WHERE table_schema = ?", db));
            Assert.Equal(4, Count("SELECT COUNT(*) FROM information_schema.routines WHERE routine_schema = ?", db));
            Assert.Equal(3, Count("SELECT COUNT(*) FROM information_schema.triggers WHERE trigger_schema = ?", db));
            Assert.Equal(131, Count("SELECT COUNT(*) FROM information_schema.referential_constraints WHERE constraint_schema = ?", db));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM `" + db + "`.tbl_user WHERE logon = 'admin'"));
            Assert.True(Count("SELECT COUNT(*) FROM `" + db + "`.tbl_failtypes") > 10);
            Assert.True(Count("SELECT COUNT(*) FROM `" + db + "`.tbl_permissions") > 60);
            Assert.Equal(4, Count("SELECT COUNT(*) FROM `" + db + "`.tbl_role"));
            // The application login was made and reaches the data and the procedures.
            using (var dbc = Connect(db, CreatedDatabase.User, CreatedDatabase.Pass))
            using (var cmd = new OdbcCommand("SELECT COUNT(*) FROM tbl_conf", dbc))
                Assert.True(Convert.ToInt64(cmd.ExecuteScalar()) > 0);
        }

        [Fact]
        public void UpgradeOfAnUpToDateDatabaseRunsNoModule()
        {
            Assert.Equal(0, created.ExitCode);
            var (rc, log) = Tool("upgrade", CreatedDatabase.Db, CreatedDatabase.User, CreatedDatabase.Pass);
            Assert.Equal(0, rc);
            Assert.Equal(new[] { "QuaviTec.PreFlight" }, ModulesRun(log));
            Assert.Equal("4.9.6", DSVersion(CreatedDatabase.Db));
        }
    }

    [Collection("CreateDB runs")]
    public class CreateDBUpgradeTests
    {
        [Fact]
        public void UpgradeOfAnOlderDatabaseAppliesTheNewerModules()
        {
            const string db = "createdb_test_old";
            Drop(db);
            var (rc, _) = Tool("create", db, CreatedDatabase.User, CreatedDatabase.Pass, "config=" + ConfUpTo(4, 5, 0));
            Assert.Equal(0, rc);
            Assert.Equal("4.5.0", DSVersion(db));
            // A plain SMTP password, as sites held it before 4.8.3 stored them encrypted.
            using (var dbc = Connect(db))
            using (var cmd = new OdbcCommand("UPDATE tbl_site SET site_smtp_pass = ? WHERE site_id = 1", dbc))
            {
                cmd.Parameters.AddWithValue("p0", "s3cret'pw");
                cmd.ExecuteNonQuery();
            }

            var (rc2, log) = Tool("upgrade", db, CreatedDatabase.User, CreatedDatabase.Pass);
            Assert.Equal(0, rc2);
            string[] run = ModulesRun(log);
            Assert.Equal("QuaviTec.DB_4_5_1", run[1]);
            Assert.Equal("QuaviTec.DB_4_9_6", run.Last());
            Assert.Equal("4.9.6", DSVersion(db));
            Assert.Equal(104, Count("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = ? AND table_type = 'BASE TABLE'", db));
            // The server library reads the password 4.8.3 encrypted.
            string stored = Convert.ToString(Value("SELECT site_smtp_pass FROM `" + db + "`.tbl_site WHERE site_id = 1"));
            Assert.Equal("s3cret'pw", serverlib.Globals.DecryptString(Convert.FromBase64String(stored)));
            Drop(db);
        }

        [Fact]
        public void UpgradeTo441MarksEachKiosksFailuresByItsOwnThreshold()
        {
            const string db = "createdb_test_441";
            Drop(db);
            var (rc, _) = Tool("create", db, CreatedDatabase.User, CreatedDatabase.Pass, "config=" + ConfUpTo(4, 4, 0));
            Assert.Equal(0, rc);
            // Two kiosks with 5 missed heartbeats each (failure type 1); the first alerts at 3, the
            // second at 10.
            int[] kiosks = new int[2];
            int project = Insert(db, "INSERT INTO tbl_project (Project) VALUES ('p441')");
            for (int i = 0; i < 2; i++)
            {
                kiosks[i] = Insert(db, "INSERT INTO tbl_kiosk (kiosk_name, unit_name, project_ID) VALUES (?, 'u1', ?)", "k441-" + i, project);
                Insert(db, "INSERT INTO tbl_failalert_kiosk (kiosk_id, failtype_id, occur_count) VALUES (?, 1, ?)", kiosks[i], i == 0 ? 3 : 10);
                int hist = Insert(db, "INSERT INTO tbl_status_hist (kiosk_id, severity_level, status_timestamp) VALUES (?, 1, NOW())", kiosks[i]);
                Insert(db, "INSERT INTO tbl_status_hist_det (statushist_id, failtype_id, fail_count) VALUES (?, 1, 5)", hist);
            }

            var (rc2, _) = Tool("upgrade", db, CreatedDatabase.User, CreatedDatabase.Pass, "config=" + ConfUpTo(4, 4, 1));
            Assert.Equal(0, rc2);
            Assert.Equal("4.4.1", DSVersion(db));
            foreach (int i in new[] { 0, 1 })
                Assert.Equal(i == 0 ? 1L : 0L, Count("SELECT d.triggered FROM `" + db + "`.tbl_status_hist_det d INNER JOIN `" + db + "`.tbl_status_hist h ON d.statushist_id = h.statushist_id WHERE h.kiosk_id = ?", kiosks[i]));
            Drop(db);
        }

        [Fact]
        public void UpgradeTo430MovesTheKioskEmailRowsThatHaveAnAddressAndAKiosk()
        {
            const string db = "createdb_test_430";
            Drop(db);
            var (rc, _) = Tool("create", db, CreatedDatabase.User, CreatedDatabase.Pass, "config=" + ConfUpTo(4, 2, 0));
            Assert.Equal(0, rc);
            // One kiosk's rule for an address, beside rows with an empty and a NULL address and a
            // row of the same address for a kiosk that was deleted.
            int project = Insert(db, "INSERT INTO tbl_project (Project) VALUES ('p430')");
            int kiosk = Insert(db, "INSERT INTO tbl_kiosk (kiosk_name, unit_name, project_ID) VALUES ('k430', 'u1', ?)", project);
            foreach (object[] row in new[] { new object[] { kiosk, "ops@example.com" }, new object[] { kiosk, "" }, new object[] { kiosk, DBNull.Value }, new object[] { kiosk + 1000, "ops@example.com" } })
                Insert(db, "INSERT INTO tbl_kiosk_email (kiosk_id, email_address, hb_miss) VALUES (?, ?, 1)", row);

            var (rc2, _) = Tool("upgrade", db, CreatedDatabase.User, CreatedDatabase.Pass, "config=" + ConfUpTo(4, 3, 0));
            Assert.Equal(0, rc2);
            Assert.Equal("4.3.0", DSVersion(db));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM `" + db + "`.tbl_email_kiosk"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM `" + db + "`.tbl_emailrules_kiosk r INNER JOIN `" + db + "`.tbl_email_kiosk k ON r.email_kiosk_id = k.email_kiosk_id " +
                "INNER JOIN `" + db + "`.tbl_email_address a ON k.email_address_id = a.email_address_id WHERE k.kiosk_id = ? AND a.email_address = 'ops@example.com'", kiosk));
            Drop(db);
        }

        [Fact]
        public void FailedModuleShowsItsErrorAndLeavesRetry()
        {
            // An existing login (the administrator's) with another password than the settings hold.
            const string db = "createdb_test_fail";
            Drop(db);
            var (rc, log) = Tool("create", db, "root", "not-the-password");
            Drop(db);
            // 2 is set only by the Retry button; the log window's text is logged as well.
            Assert.Equal(2, rc);
            Assert.Contains("Error calling module object method 'Run'", log);
            Assert.Contains("The application login 'root' could not be created", log);
        }

        [Fact]
        public void ForcedDriverThatIsNotInstalledFailsBeforeAnyModule()
        {
            var (rc, log) = Tool("upgrade", CreatedDatabase.Db, CreatedDatabase.User, CreatedDatabase.Pass, "forcedrivername=NoSuchDriver");
            Assert.Equal(2, rc);
            Assert.Contains("The ODBC driver named 'NoSuchDriver' does not exist on this system.", log);
            Assert.Empty(ModulesRun(log));
        }
    }
}
