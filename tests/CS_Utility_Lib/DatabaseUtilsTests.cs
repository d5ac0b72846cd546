using System;
using System.Collections.Generic;
using System.Data.Odbc;
using CS_Utility_Lib.Database;
using serverlib.Database;
using Xunit;

namespace Tests.UtilityLib
{
    /// <summary>
    /// SQL over ODBC against the MariaDB of scripts/db.sh, in a scratch database of its own, on a connection
    /// string made by serverlib (driver and options from DormeRoServer.ini and the registry stand-in).
    /// </summary>
    public class DatabaseUtilsTests
    {
        /// <summary>
        /// Each test gets a connection to the scratch database, with tx_test present and empty. The
        /// caller owns the returned connection and disposes it.
        /// </summary>
        static OdbcConnection Scratch()
        {
            string pw = Environment.GetEnvironmentVariable("DORMERO_DB_ADMIN_PASS") ?? "dormero_root_pw";
            // Connects to the mysql database because the scratch database may not exist yet. This
            // first connection only creates it.
            using (var c = new OdbcConnection(Settings.GetConnectString(LORNETIXDatabaseType.DB_MYSQL41, Settings.DataBaseServer, "mysql", "root", pw)))
                Utils.ExecuteNonQuery("CREATE DATABASE IF NOT EXISTS cs_utility_lib_scratch", c);
            var dbc = new OdbcConnection(Settings.GetConnectString(LORNETIXDatabaseType.DB_MYSQL41, Settings.DataBaseServer, "cs_utility_lib_scratch", "root", pw));
            // InnoDB is required so that a rolled-back transaction removes rows. The UNIQUE key on
            // name is what the failing test breaks.
            Utils.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS tx_test (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100) NOT NULL UNIQUE) ENGINE=InnoDB", dbc);
            // The tests share one table, so it is emptied and each test starts from zero rows.
            Utils.ExecuteNonQuery("DELETE FROM tx_test", dbc);
            return dbc;
        }

        [Fact]
        public void FailedStatementInTransactionLeavesNothingBehind()
        {
            using (var dbc = Scratch())
            {
                var cmds = new List<TransactionCommand> {
                    "INSERT INTO tx_test (name) VALUES ('first')",
                    "INSERT INTO tx_test (name) VALUES ('second')",
                    "INSERT INTO tx_test (name) VALUES ('first')" };   // breaks the unique key
                Assert.ThrowsAny<OdbcException>(() => Utils.ExecuteSQLTransaction(cmds, dbc));
                // Zero rows means the two inserts that succeeded were rolled back along with the
                // one that failed.
                Assert.Equal(0L, Convert.ToInt64(Utils.GetDataObject("SELECT COUNT(*) FROM tx_test", dbc)));
            }
        }

        [Fact]
        public void ReturnValueCommandSeesTheInsertOfTheSameTransaction()
        {
            // As CategoryBase.GetCategoryIDFromName does: insert, then SELECT @@IDENTITY in one transaction.
            using (var dbc = Scratch())
            {
                TransactionCommand[] cmds = new TransactionCommand[2];
                cmds[0] = "INSERT INTO tx_test (name) VALUES ('cat')";
                cmds[1] = "SELECT @@IDENTITY";
                // The command's result lands in its ReturnValue, which is compared below with the
                // id of the row the insert made.
                cmds[1].CommandType = TransactionCommandTypes.ReturnValue;
                Utils.ExecuteSQLTransaction(cmds, dbc);
                object id = Utils.GetDataObject("SELECT id FROM tx_test WHERE name = 'cat'", dbc);
                Assert.Equal(Convert.ToInt64(id), Convert.ToInt64(cmds[1].ReturnValue));
            }
        }

        [Fact]
        public void MySqlEscapedTextComesBackUnchanged()
        {
            // Holds quotes and backslashes, which MySQL string literals treat as special.
            // MyDBFixStr must escape both for the text to come back unchanged.
            string text = @"O'Brien \ C:\temp\ \' end";
            using (var dbc = Scratch())
            {
                Utils.ExecuteNonQuery("INSERT INTO tx_test (name) VALUES ('" + CS_Utility_Lib.Utils.MyDBFixStr(text) + "')", dbc);
                Assert.Equal(text, Utils.GetDataTable("SELECT name FROM tx_test", dbc).Rows[0]["name"]);
            }
        }
    }
}
