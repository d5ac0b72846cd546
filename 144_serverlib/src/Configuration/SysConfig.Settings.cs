using System;
using System.Data;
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
            using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQLStrings.GetSystemSettingsSQL(Parameter), dbConn))
            {
                if (dt.Rows.Count < 1) return false;
                Value = dt.Rows[0]["description"] == DBNull.Value ? string.Empty : Convert.ToString(dt.Rows[0]["description"]);
                return true;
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
