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
            if (Convert.ToInt32(Database.UtilityFunctions.ExecuteWithValues(dbConn, null, false, "UPDATE tbl_conf SET description = ? WHERE parameter = ?", Value, Parameter)) > 0) return;
            // An unchanged value also updates no row, so the row is added only when it is missing.
            if (Convert.ToInt32(Database.UtilityFunctions.ExecuteWithValues(dbConn, null, true, "SELECT COUNT(*) FROM tbl_conf WHERE parameter = ?", Parameter)) > 0) return;
            Database.UtilityFunctions.ExecuteWithValues(dbConn, null, false, "INSERT INTO tbl_conf (parameter, description) VALUES (?, ?)", Parameter, Value);
        }
    }
}
