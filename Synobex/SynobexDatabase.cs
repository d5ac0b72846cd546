using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using Synobex.BO.CustomExceptions;

namespace Synobex
{
    /// <summary>
    /// How the Synobex libraries reach their tables. Their callers hand them a SQL Server style
    /// connection string (Data Source, Initial Catalog, User ID, Password) made from serverlib's
    /// settings; that database is opened over ODBC with the driver serverlib picks for it, and the
    /// values of each statement go in as ? parameters.
    /// </summary>
    internal static class SynobexDatabase
    {
        internal static OdbcConnection Open(string ConnectionString)
        {
            SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder(ConnectionString);
            OdbcConnection dbc = new OdbcConnection(serverlib.Database.Settings.GetConnectString(serverlib.Database.Settings.DataBaseType,
                cs.DataSource, cs.InitialCatalog, cs.UserID, cs.Password));
            dbc.Open();
            return dbc;
        }

        internal static DataTable GetDataTable(string ConnectionString, string SQL, params object[] Values)
        {
            using (OdbcConnection dbc = Open(ConnectionString))
                return serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, SQL, Values);
        }

        /// <summary>
        /// The first row the SELECT gives; NoDataFoundException with the message when it gives none.
        /// </summary>
        internal static DataRow GetRow(string ConnectionString, string NotFoundMessage, string SQL, params object[] Values)
        {
            DataTable dt = GetDataTable(ConnectionString, SQL, Values);
            if (dt.Rows.Count == 0)
                throw new NoDataFoundException(NotFoundMessage);
            return dt.Rows[0];
        }

        /// <summary>
        /// The first column of the first row (Scalar) or the number of rows changed.
        /// </summary>
        internal static object Execute(string ConnectionString, bool Scalar, string SQL, params object[] Values)
        {
            using (OdbcConnection dbc = Open(ConnectionString))
                return serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, Scalar, SQL, Values);
        }

        /// <summary>
        /// Runs an INSERT and returns the id it made (read on the same connection).
        /// </summary>
        internal static long Insert(string ConnectionString, string SQL, params object[] Values)
        {
            using (OdbcConnection dbc = Open(ConnectionString))
            {
                serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, false, SQL, Values);
                return Convert.ToInt64(serverlib.Database.UtilityFunctions.GetLastIdentity(dbc));
            }
        }
    }
}
