using System;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.8.6.
    /// </summary>
    class DB_4_8_6 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_8_6()
            : base(4, 8, 6)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            // Any site limit below 1, including zero or negative, is reset to the maximum of 255.
            ActionList.Add(new RowDataUpdate("tbl_site", "max_kiosk_screenshots", "255", "max_kiosk_screenshots < 1"));

            ActionList.Add(new MethodInvokeAction(delegate(ActionItem ai)
                {
                    string sql = "SELECT description FROM tbl_conf WHERE parameter = 'max_kiosk_screenshots'";
                    object result;
                    Exception ex;
                    // A failed query rethrows the underlying exception, so the whole upgrade
                    // aborts instead of writing a guessed setting.
                    if (!Callbacks.Database.ExecuteScalar(sql, ai.SQLExecuteTimeout, out result, out ex))
                        throw ex;

                    int desc;
                    // A missing row, NULL or non-numeric text all count as 0, which is then
                    // replaced by 255.
                    if (result == null || result == DBNull.Value || !int.TryParse(result.ToString(), out desc))
                        desc = 0;

                    //Max is 255, allow until that point.
                    if (desc > 0 && desc < 256)
                        return;

                    //Max it
                    if (desc <= 0)
                        desc = 255;

                    // Delete and insert rather than update, so a missing row and duplicate rows
                    // both end as exactly one row.
                    sql = "DELETE FROM tbl_conf WHERE parameter = 'max_kiosk_screenshots'";
                    if (!Callbacks.Database.ExecuteNonQuery(sql, ai.SQLExecuteTimeout, out ex))
                        throw ex;

                    // The value is a parsed integer, so concatenating it into the SQL text cannot
                    // inject quotes.
                    sql = "INSERT INTO tbl_conf (parameter, description) VALUES('max_kiosk_screenshots', '" + desc + "')";
                    if (!Callbacks.Database.ExecuteNonQuery(sql, ai.SQLExecuteTimeout, out ex))
                        throw ex;
                }));
            
            return PerformUpdate();
        }
    }
}
