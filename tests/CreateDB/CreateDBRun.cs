/*
 * Runs CreateDB in a private, throwaway configuration and then inspects the MySQL server it worked
 * on over ODBC. Tool builds a temporary registry (holding copies of the shared ODBC keys) and an
 * ini file, runs the script with environment variables pointing at them, and returns the newest
 * debug log written since the run began. ConfUpTo trims the module list so a run stops at a given
 * version. The query helpers each open a new connection per call, as root with AdminPass unless
 * Connect is given another login.
 */
using System;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tests.CreateDatabase
{
    /// <summary>
    /// Runs CreateDB through its form (CreateDB/run-createdb.sh under Xvfb) on a database of its
    /// own: a registry stand-in and DormeRoServer.ini in a temporary folder name the database, the
    /// application login and its password; the administrator is the one of scripts/db.sh.
    /// </summary>
    public static class CreateDBRun
    {
        /// <summary>
        /// Three folders above Run.BinDir, made absolute; CreateDB/run-createdb.sh and the .run
        /// registry are found from here.
        /// </summary>
        public static readonly string Top = Path.GetFullPath(Path.Combine(Run.BinDir, "..", "..", ".."));
        /// <summary>
        /// Passed to the script as DORMERO_DB_ADMIN_PASS, and used by Connect whenever no password
        /// is given.
        /// </summary>
        public static readonly string AdminPass = Environment.GetEnvironmentVariable("DORMERO_DB_ADMIN_PASS") ?? "dormero_root_pw";

        /// <summary>Runs the tool; returns its exit code and the debug log it wrote.</summary>
        public static (int ExitCode, string Log) Tool(string mode, string db, string user, string pass, string args = "")
        {
            // A fresh folder per call, so no two runs share a registry or an ini file.
            string dir = Path.Combine(Path.GetTempPath(), "createdb-" + Guid.NewGuid().ToString("N"));
            string registry = Path.Combine(dir, "registry"), etc = Path.Combine(dir, "etc");
            string shared = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") ?? Path.Combine(Top, ".run", "registry");
            // Mono's file-based registry keeps each key as a folder with its values in values.xml;
            // the unnamed (default) value written below points the tool at the etc folder that
            // holds DormeRoServer.ini.
            string key = Path.Combine(registry, "LocalMachine", "software", "dormero server");
            Directory.CreateDirectory(key);
            Directory.CreateDirectory(etc);
            // The ODBC driver's key as scripts/db.sh wrote it.
            string odbc = Path.Combine(shared, "LocalMachine", "software", "odbc");
            foreach (string f in Directory.GetFiles(odbc, "*", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to the odbc key: cutting odbc.Length + 1
                // characters removes the prefix and its separator, so .../odbc/a/values.xml
                // becomes a/values.xml.
                string to = Path.Combine(registry, "LocalMachine", "software", "odbc", f.Substring(odbc.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"\" type=\"string\">" + etc + "</value></values>");
            File.WriteAllText(Path.Combine(etc, "DormeRoServer.ini"),
                "sql_type=1\nsql_server=127.0.0.1\nsql_db=" + db + "\nsql_user=" + user + "\nsql_pass=" + pass + "\n");

            string logs = Path.Combine(Run.BinDir, "Logs");
            DateTime start = DateTime.Now.AddSeconds(-1);
            // mode and args are appended unquoted, so args can carry several space-separated
            // arguments.
            var psi = new ProcessStartInfo("bash", "\"" + Path.Combine(Top, "CreateDB", "run-createdb.sh") + "\" " + mode + " " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // The child sees the private registry instead of the shared one, and CREATEDB_DIR
            // names the build folder whose Logs folder is read afterwards.
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["CREATEDB_DIR"] = Run.BinDir;
            psi.EnvironmentVariables["DORMERO_DB_ADMIN_PASS"] = AdminPass;
            int rc;
            using (var p = Process.Start(psi))
            {
                // Reading stderr asynchronously while stdout is drained means neither pipe can
                // fill up and stall the child process.
                var err = p.StandardError.ReadToEndAsync();
                p.StandardOutput.ReadToEnd();
                // 900000 ms is 15 minutes; the process is killed before the exception is thrown.
                if (!p.WaitForExit(900000)) { p.Kill(); throw new TimeoutException("CreateDB " + mode + " did not end"); }
                err.Wait();
                rc = p.ExitCode;
            }
            Directory.Delete(dir, true);
            // If no .log file has been written since start, the log comes back as an empty string.
            var log = new DirectoryInfo(logs).GetFiles("*.log").Where(f => f.LastWriteTime >= start).OrderBy(f => f.LastWriteTime).LastOrDefault();
            return (rc, log == null ? string.Empty : File.ReadAllText(log.FullName));
        }

        /// <summary>CreateDB.conf with only the modules up to the given data structure version.</summary>
        public static string ConfUpTo(int major, int minor, int build)
        {
            // Version compares numerically part by part, so 3.1.10 counts as greater than 3.1.9.
            var v = new Version(major, minor, build);
            string conf = Path.Combine(Path.GetTempPath(), "createdb-" + Guid.NewGuid().ToString("N") + ".conf");
            File.WriteAllLines(conf, File.ReadAllLines(Path.Combine(Run.BinDir, "CreateDB.conf")).Where(l =>
            {
                // Lines without a module name are always kept. A line with QuaviTec.DB_2_5_1< is
                // kept for ConfUpTo(2, 5, 1) and for (3, 0, 0), but dropped for (2, 5, 0).
                Match m = Regex.Match(l, @"QuaviTec\.DB_(\d+)_(\d+)_(\d+)<");
                return !m.Success || new Version(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value)) <= v;
            }));
            return conf;
        }

        public static OdbcConnection Connect(string db = "", string user = "root", string pass = null)
        {
            // An empty db connects without choosing a default database. The caller owns the open
            // connection and must dispose it.
            var dbc = new OdbcConnection("Driver={MySQL ODBC 5.2 Unicode Driver};Server=127.0.0.1;Database=" + db + ";Uid=" + user + ";Pwd=" + (pass ?? AdminPass) + ";Option=3");
            dbc.Open();
            return dbc;
        }

        public static object Value(string sql, params object[] args)
        {
            using (var dbc = Connect())
            using (var cmd = new OdbcCommand(sql, dbc))
            {
                // ODBC binds parameters by position to the ? markers in the SQL, so the names p0,
                // p1 … are only labels and the order of args must match the order of the markers.
                foreach (object a in args) cmd.Parameters.AddWithValue("p" + cmd.Parameters.Count, a);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// ExecuteScalar yields null when there are no rows, and Convert.ToInt64(null) gives 0.
        /// </summary>
        public static long Count(string sql, params object[] args) => Convert.ToInt64(Value(sql, args));

        /// <summary>An INSERT on the given database (as the administrator), values as ? parameters; returns the id it made.</summary>
        public static int Insert(string db, string sql, params object[] args)
        {
            using (var dbc = Connect(db))
            {
                using (var cmd = new OdbcCommand(sql, dbc))
                {
                    foreach (object a in args) cmd.Parameters.AddWithValue("p" + cmd.Parameters.Count, a);
                    cmd.ExecuteNonQuery();
                }
                // LAST_INSERT_ID is kept per connection, so it has to be read on the same
                // connection as the INSERT.
                using (var cmd = new OdbcCommand("SELECT LAST_INSERT_ID()", dbc))
                    return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        public static void Drop(string db)
        {
            // A database name cannot be sent as a parameter, so it is spliced into the SQL inside
            // backticks; IF EXISTS means dropping a database that is not there is not an error.
            using (var dbc = Connect())
            using (var cmd = new OdbcCommand("DROP DATABASE IF EXISTS `" + db + "`", dbc))
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// If there is no ds_version row, the null from Value becomes an empty string.
        /// </summary>
        public static string DSVersion(string db) => Convert.ToString(Value("SELECT description FROM `" + db + "`.tbl_conf WHERE parameter = 'ds_version'"));

        /// <summary>Modules whose Run was called, in order (from the debug log).</summary>
        public static string[] ModulesRun(string log) =>
            log.Split(new[] { "Getting module object '" }, StringSplitOptions.None).Skip(1)
                .Where(c => c.Contains("Calling module object method")).Select(c => c.Substring(0, c.IndexOf('\''))).ToArray();
    }
}
