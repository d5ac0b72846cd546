using System;
using System.Data.Odbc;
using System.IO;
using Tests.Service;
using Xunit;

namespace Tests.DBCleanupSettingsFix
{
    public class DBCleanupSettingsFixTests
    {
        /// <summary>
        /// Runs the fixer with extra environment variables. Item1 is its exit code and Item2 is the
        /// text compared with its message.
        /// </summary>
        static (int, string, string) Fix(params (string, string)[] env) => Run.Program("DBCleanupSettingsFix.exe", "", env);

        [Fact]
        public void SitesGetTheServerCapsAndASecondRunChangesNothing()
        {
            // Creates the database first if tbl_user cannot be queried.
            if (ServiceRun.Bash("mariadb -h127.0.0.1 -P3306 -uroot -p\"$DORMERO_DB_ADMIN_PASS\" -N -e 'SELECT COUNT(*) FROM tbl_user' \"$DORMERO_DB_NAME\"") != 0)
                ServiceRun.Bash("bash CreateDB/run-createdb.sh create");
            int site = int.Parse(ServiceRun.Value("SELECT MIN(site_id) FROM tbl_site"));
            // The site's and the server's values are saved here and put back in the finally block.
            var before = new object[3];
            using (var dbc = ServiceRun.Db())
            using (var read = new OdbcCommand("SELECT dbclean_rm_days, dbclean_cu_days, dbclean_stats_days FROM tbl_site WHERE site_id = ?", dbc))
            {
                read.Parameters.AddWithValue("p0", site);
                using (var r = read.ExecuteReader()) { r.Read(); r.GetValues(before); }
            }
            // Ordered by parameter name, the values come as cu, rm, stats. The CASE in the finally
            // block restores them in that order.
            string[] conf = ServiceRun.Value("SELECT GROUP_CONCAT(description ORDER BY parameter) FROM tbl_conf WHERE parameter IN ('dbclean_cu_days', 'dbclean_rm_days', 'dbclean_stats_days')").Split(',');
            try
            {
                // Server: content updates 20 days, remote monitoring 30, statistics unlimited (0).
                Sql("UPDATE tbl_conf SET description = CASE parameter WHEN 'dbclean_cu_days' THEN '20' WHEN 'dbclean_rm_days' THEN '30' ELSE '0' END WHERE parameter IN ('dbclean_cu_days', 'dbclean_rm_days', 'dbclean_stats_days')");
                // Site: no remote monitoring value, more content-update days than allowed, -5 statistics days.
                Exec("UPDATE tbl_site SET dbclean_rm_days = NULL, dbclean_cu_days = 50, dbclean_stats_days = -5 WHERE site_id = ?", site);

                var first = Fix();
                Assert.Equal(0, first.Item1);
                Assert.Equal("Site DB cleanup settings successfully updated.", first.Item2);
                string fixedValues = "SELECT CONCAT_WS(',', dbclean_rm_days, dbclean_cu_days, dbclean_stats_days) FROM tbl_site WHERE site_id = ?";
                // NULL takes the server's 30, 50 is cut to the server's 20, and -5 becomes 5 while
                // the server allows unlimited statistics.
                Assert.Equal("30,20,5", ServiceRun.Value(fixedValues, site));

                // A trigger counts the rows the second run updates.
                Sql("DROP TRIGGER IF EXISTS trg_fix_count; CREATE TABLE IF NOT EXISTS fix_count (n INT); DELETE FROM fix_count; " +
                    "CREATE TRIGGER trg_fix_count AFTER UPDATE ON tbl_site FOR EACH ROW INSERT INTO fix_count VALUES (1)");
                var second = Fix();
                Assert.Equal(0, second.Item1);
                Assert.Equal("0", ServiceRun.Value("SELECT COUNT(*) FROM fix_count"));
                Assert.Equal("30,20,5", ServiceRun.Value(fixedValues, site));
            }
            finally
            {
                Sql("DROP TRIGGER IF EXISTS trg_fix_count; DROP TABLE IF EXISTS fix_count");
                Exec("UPDATE tbl_site SET dbclean_rm_days = ?, dbclean_cu_days = ?, dbclean_stats_days = ? WHERE site_id = ?", before[0], before[1], before[2], site);
                Exec("UPDATE tbl_conf SET description = CASE parameter WHEN 'dbclean_cu_days' THEN ? WHEN 'dbclean_rm_days' THEN ? ELSE ? END WHERE parameter IN ('dbclean_cu_days', 'dbclean_rm_days', 'dbclean_stats_days')", conf[0], conf[1], conf[2]);
            }
        }

        [Fact]
        public void WithoutAReachableDatabaseItExitsWithOneAndSaysNothing()
        {
            // The settings name a database server on an address where none listens.
            string dir = Path.Combine(Path.GetTempPath(), "dbfix-" + Guid.NewGuid().ToString("N"));
            string etc = Directory.CreateDirectory(Path.Combine(dir, "etc")).FullName;
            ServiceRun.Bash("cp -r \"$MONO_REGISTRY_PATH\" '" + dir + "/registry' && sed 's/^sql_server=.*/sql_server=127.0.0.2/' \"$DORMERO_RUN/etc/DormeRoServer.ini\" > '" + etc + "/DormeRoServer.ini'");
            // Points the copied registry's default value at the copied ini's folder.
            File.WriteAllText(Path.Combine(dir, "registry", "LocalMachine", "software", "dormero server", "values.xml"),
                "<values><value name=\"\" type=\"string\">" + etc + "</value></values>");
            var result = Fix(("MONO_REGISTRY_PATH", Path.Combine(dir, "registry")));
            Assert.Equal(1, result.Item1);
            Assert.Equal("", result.Item2);
            Directory.Delete(dir, true);
        }

        static void Exec(string sql, params object[] args)
        {
            using (var dbc = ServiceRun.Db()) ServiceRun.Exec(dbc, sql, args);
        }

        static void Sql(string sql)
        {
            // The quoted heredoc keeps the shell from expanding the SQL. The client runs several
            // statements in one go, including CREATE TRIGGER.
            Assert.Equal(0, ServiceRun.Bash("mariadb -h127.0.0.1 -P3306 -uroot -p\"$DORMERO_DB_ADMIN_PASS\" \"$DORMERO_DB_NAME\" <<'SQL'\n" + sql + ";\nSQL"));
        }
    }
}
