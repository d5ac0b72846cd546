using System;

namespace CS_Utility_Lib.Database
{
    /// <summary>
    /// How Utils.ExecuteSQLTransaction runs a command.
    /// </summary>
    public enum TransactionCommandTypes
    {
        /// <summary>Runs the SQL as a query; the rows read are kept in ReturnValue as a DataTable.</summary>
        Query = 0,
        /// <summary>Runs the SQL without reading rows.</summary>
        ExecuteNonQuery = 1,
        /// <summary>Runs the SQL as a scalar; the first column of the first row is kept in ReturnValue.</summary>
        ReturnValue = 2
    }

    /// <summary>
    /// One SQL statement of a transaction run by Utils.ExecuteSQLTransaction.
    /// </summary>
    public class TransactionCommand
    {
        public TransactionCommand(string SQL)
        {
            this.SQL = SQL;
        }

        public string SQL { get; set; }

        public TransactionCommandTypes CommandType { get; set; }

        /// <summary>
        /// Result of the command once the transaction ran (see TransactionCommandTypes).
        /// </summary>
        public object ReturnValue { get; set; }

        public static implicit operator TransactionCommand(string SQL)
        {
            return new TransactionCommand(SQL);
        }
    }
}
