/*
 * Runs SQL text through ADO.NET interfaces, and each operation comes in two forms: one taking a
 * connection and one taking a transaction. The connection forms pair OpenIfClosed with a finally
 * block, so the connection is closed only when that call opened it. The transaction forms run on
 * dbt.Connection with the command enlisted in dbt and never open or close anything.
 * ExecuteSQLTransaction runs a list of TransactionCommand objects in one transaction and stores
 * each result on its command. Fill turns a command's rows into a DataTable, and DatatableToCSV
 * turns a table into CSV text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Text;

namespace CS_Utility_Lib.Database
{
    /// <summary>
    /// Runs SQL over the connection or transaction it is handed. A closed connection is opened for
    /// the call and closed again afterwards; an open one is left open.
    /// </summary>
    public static class Utils
    {
        #region GetDataTable
        public static DataTable GetDataTable(string SQL, IDbConnection dbc)
        {
            // A timeout of -1 makes CreateCommand skip setting CommandTimeout, so the provider's
            // default applies.
            return GetDataTable(SQL, -1, dbc);
        }

        public static DataTable GetDataTable(string SQL, int Timeout, IDbConnection dbc)
        {
            // The finally block checks opened, so a connection the caller passed in already open
            // stays open, even when the command throws.
            bool opened = OpenIfClosed(dbc);
            try
            {
                using (IDbCommand cmd = CreateCommand(SQL, Timeout, dbc, null))
                    return Fill(cmd);
            }
            finally
            {
                if (opened) dbc.Close();
            }
        }

        public static DataTable GetDataTable(string SQL, IDbTransaction dbt)
        {
            // Commands run on the transaction's own connection, and that connection's state is
            // left to the caller.
            using (IDbCommand cmd = CreateCommand(SQL, -1, dbt.Connection, dbt))
                return Fill(cmd);
        }
        #endregion

        #region GetDataObject
        /// <summary>
        /// Returns the first column of the first row, or null when there is no row.
        /// </summary>
        public static object GetDataObject(string SQL, IDbConnection dbc)
        {
            bool opened = OpenIfClosed(dbc);
            try
            {
                using (IDbCommand cmd = CreateCommand(SQL, -1, dbc, null))
                    return cmd.ExecuteScalar();
            }
            finally
            {
                if (opened) dbc.Close();
            }
        }

        public static object GetDataObject(string SQL, IDbTransaction dbt)
        {
            using (IDbCommand cmd = CreateCommand(SQL, -1, dbt.Connection, dbt))
                return cmd.ExecuteScalar();
        }
        #endregion

        #region ExecuteNonQuery
        public static int ExecuteNonQuery(string SQL, IDbConnection dbc)
        {
            return ExecuteNonQuery(SQL, -1, dbc);
        }

        public static int ExecuteNonQuery(string SQL, int Timeout, IDbConnection dbc)
        {
            bool opened = OpenIfClosed(dbc);
            try
            {
                // The return value is the affected-row count reported by the provider.
                using (IDbCommand cmd = CreateCommand(SQL, Timeout, dbc, null))
                    return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (opened) dbc.Close();
            }
        }

        public static int ExecuteNonQuery(string SQL, IDbTransaction dbt)
        {
            using (IDbCommand cmd = CreateCommand(SQL, -1, dbt.Connection, dbt))
                return cmd.ExecuteNonQuery();
        }
        #endregion

        #region ExecuteSQLTransaction
        public static void ExecuteSQLTransaction(IList<TransactionCommand> Commands, IDbConnection dbc)
        {
            ExecuteSQLTransaction(Commands, -1, dbc);
        }

        /// <summary>
        /// Runs all commands in one transaction. If any command fails, the transaction is rolled
        /// back and the exception is thrown on to the caller.
        /// </summary>
        public static void ExecuteSQLTransaction(IList<TransactionCommand> Commands, int Timeout, IDbConnection dbc)
        {
            // BeginTransaction needs an open connection, so the connection is opened before the
            // transaction starts.
            bool opened = OpenIfClosed(dbc);
            try
            {
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    try
                    {
                        foreach (TransactionCommand tc in Commands)
                        {
                            // Setting dbt on each command keeps every statement inside the same
                            // transaction.
                            using (IDbCommand cmd = CreateCommand(tc.SQL, Timeout, dbc, dbt))
                            {
                                switch (tc.CommandType)
                                {
                                    // The constructor never sets CommandType, so it starts as
                                    // Query (0). For example, the command from the plain string
                                    // "DELETE FROM t" runs through Fill, and its ReturnValue
                                    // becomes a DataTable.
                                    case TransactionCommandTypes.ReturnValue:
                                        tc.ReturnValue = cmd.ExecuteScalar();
                                        break;
                                    case TransactionCommandTypes.Query:
                                        tc.ReturnValue = Fill(cmd);
                                        break;
                                    // ExecuteNonQuery (1) and any value outside the enum reach
                                    // this branch; the affected-row count is discarded.
                                    default:
                                        cmd.ExecuteNonQuery();
                                        break;
                                }
                            }
                        }
                        // Commit runs only after every command succeeded. When a later command
                        // fails, earlier commands keep the ReturnValue already stored on them,
                        // even though their work is rolled back.
                        dbt.Commit();
                    }
                    catch
                    {
                        // The bare throw rethrows the original exception to the caller after the
                        // rollback.
                        dbt.Rollback();
                        throw;
                    }
                }
            }
            finally
            {
                if (opened) dbc.Close();
            }
        }
        #endregion

        /// <summary>
        /// Writes the table as CSV text, one line per row, with the column names as the first line
        /// when IncludeHeaders is set. Values holding a comma, quote or line break are quoted.
        /// </summary>
        public static string DatatableToCSV(DataTable dt, bool IncludeHeaders)
        {
            // Every line, including the last, ends with "\r\n". An empty table without headers
            // gives an empty string.
            StringBuilder sb = new StringBuilder();
            if (IncludeHeaders)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                    sb.Append(i > 0 ? "," : string.Empty).Append(CsvField(dt.Columns[i].ColumnName));
                sb.Append("\r\n");
            }
            foreach (DataRow dr in dt.Rows)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                    sb.Append(i > 0 ? "," : string.Empty).Append(CsvField(Convert.ToString(dr[i])));
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        private static string CsvField(string val)
        {
            // For example, 'He said "hi"' has no comma but does contain quotes, so it becomes '"He
            // said ""hi"""'.
            if (val.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0) return val;
            return "\"" + val.Replace("\"", "\"\"") + "\"";
        }

        private static bool OpenIfClosed(IDbConnection dbc)
        {
            // Any state other than Closed is treated as in use by the caller and left alone.
            if (dbc.State != ConnectionState.Closed) return false;
            dbc.Open();
            return true;
        }

        private static IDbCommand CreateCommand(string SQL, int Timeout, IDbConnection dbc, IDbTransaction dbt)
        {
            IDbCommand cmd = dbc.CreateCommand();
            cmd.CommandText = SQL;
            // A timeout of 0 is passed through as is; in ADO.NET that means waiting without limit.
            if (Timeout >= 0) cmd.CommandTimeout = Timeout;
            if (dbt != null) cmd.Transaction = dbt;
            return cmd;
        }

        private static DataTable Fill(IDbCommand cmd)
        {
            DataTable dt = new DataTable();
            // ODBC commands are read through OdbcDataAdapter, and all other providers through
            // ExecuteReader with DataTable.Load.
            if (cmd is OdbcCommand)
            {
                using (DbDataAdapter da = new OdbcDataAdapter((OdbcCommand)cmd))
                    da.Fill(dt);
            }
            else
            {
                using (IDataReader dr = cmd.ExecuteReader())
                    dt.Load(dr);
            }
            return dt;
        }
    }
}
