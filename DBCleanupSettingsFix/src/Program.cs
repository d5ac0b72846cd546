using System;
using System.Data;
using System.Data.Odbc;

using serverlib;
using serverlib.Configuration;

namespace DBCleanupSettingsFix
{
    class Program
    {
        /// <summary>
        /// The site columns and the server settings (tbl_conf parameters of the same names) that
        /// cap them.
        /// </summary>
        private static readonly string[] CleanupSettings = { "dbclean_rm_days", "dbclean_cu_days", "dbclean_stats_days" };

        static void Main(string[] args)
        {
            // In ASP mode the sites keep the settings they have.
            if (Globals.DllConfiguration == DllConfigurations.ASP)
                Exit(2);

            try
            {
                SysConfig conf = new SysConfig();
                conf.GetSystemConfig();
                int[] serverDays = { conf.DBCleanRemoteMonitoringDays, conf.DBCleanContentUpdateDays, conf.DBCleanStatisticsDays };

                using (OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
                {
                    dbc.Open();
                    UpdateSites(serverDays, dbc);
                }
            }
            catch (Exception)
            {
                Exit(1);
            }

            Exit(0);
        }

        /// <summary>
        /// Brings every site's clean-up settings in line with the server's, as the site settings
        /// page and the service's clean-up do: a missing or negative value is read as its absolute
        /// value or 0, and where the server keeps data for N days (N &gt; 0) a site value of 0 or
        /// above N becomes N. Only values that change are written, so a second run changes nothing.
        /// </summary>
        private static void UpdateSites(int[] serverDays, OdbcConnection dbc)
        {
            DataTable sites = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT site_id, " + string.Join(", ", CleanupSettings) + " FROM tbl_site", dbc);
            foreach (DataRow site in sites.Rows)
            {
                for (int i = 0; i < CleanupSettings.Length; i++)
                {
                    object current = site[CleanupSettings[i]];
                    int days = (current == null || current == DBNull.Value) ? 0 : Math.Abs(Convert.ToInt32(current));
                    if (serverDays[i] > 0 && (days == 0 || days > serverDays[i]))
                        days = serverDays[i];

                    if (current != null && current != DBNull.Value && Convert.ToInt32(current) == days)
                        continue;

                    using (OdbcCommand cmd = new OdbcCommand("UPDATE tbl_site SET " + CleanupSettings[i] + " = ? WHERE site_id = ?", dbc))
                    {
                        cmd.Parameters.Add("days", OdbcType.Int).Value = days;
                        cmd.Parameters.Add("site_id", OdbcType.Int).Value = Convert.ToInt32(site["site_id"]);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        private static void Exit(int ExitCode)
        {
            string strMessage = null;
            switch (ExitCode)
            {
                case 1:
                    break;
                case 0:
                    strMessage = "Site DB cleanup settings successfully updated.";
                    break;
                case 2:
                    strMessage = "Server is in ASP mode.  No update will be performed.";
                    break;
            }

            // Exit code 1 and any code not listed leave the message null, so the process ends with
            // that code and prints nothing.
            Exit(strMessage, ExitCode);
        }

        private static void Exit(string Message, int ExitCode)
        {
            if (!String.IsNullOrEmpty(Message))
                Console.Write(Message);

            // Environment.Exit ends the process here, so callers never get control back.
            Environment.Exit(ExitCode);
        }
    }
}
