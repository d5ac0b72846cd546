using System;
using System.Data.Odbc;

namespace serverlib.Configuration
{
    public partial class SysConfig
    {
        /// <summary>
        /// Reads one server-wide setting (tbl_conf parameter/description). False when the parameter
        /// has no row; a NULL description reads as an empty string.
        /// </summary>
        private static bool GetServerSetting(ref OdbcConnection dbConn, string Parameter, ref string Value)
        {
            using (OdbcCommand cmd = new OdbcCommand("SELECT description FROM tbl_conf WHERE parameter = ?", dbConn))
            {
                cmd.Parameters.AddWithValue("@parameter", Parameter);
                using (OdbcDataReader rdr = cmd.ExecuteReader())
                {
                    if (!rdr.Read()) return false;
                    Value = rdr.IsDBNull(0) ? string.Empty : Convert.ToString(rdr.GetValue(0));
                    return true;
                }
            }
        }

        /// <summary>
        /// Writes one server-wide setting, adding its row when missing.
        /// </summary>
        private static void UpdateServerSetting(ref OdbcConnection dbConn, string Parameter, string Value)
        {
            using (OdbcCommand cmd = new OdbcCommand("UPDATE tbl_conf SET description = ? WHERE parameter = ?", dbConn))
            {
                cmd.Parameters.AddWithValue("@description", (object)Value ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@parameter", Parameter);
                if (cmd.ExecuteNonQuery() > 0) return;
            }
            using (OdbcCommand cmd = new OdbcCommand("SELECT COUNT(*) FROM tbl_conf WHERE parameter = ?", dbConn))
            {
                cmd.Parameters.AddWithValue("@parameter", Parameter);
                if (Convert.ToInt32(cmd.ExecuteScalar()) > 0) return;
            }
            using (OdbcCommand cmd = new OdbcCommand("INSERT INTO tbl_conf (parameter, description) VALUES (?, ?)", dbConn))
            {
                cmd.Parameters.AddWithValue("@parameter", Parameter);
                cmd.Parameters.AddWithValue("@description", (object)Value ?? DBNull.Value);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
