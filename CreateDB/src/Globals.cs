/*
 * Gives modules access to the running program's state and services. Globals reads flags straight
 * from Program's static fields, and reads values held by the main form by passing a named accessor
 * such as "get_DBConn" to SafeInvokeHelper.Invoke on Program.MainForm. Callbacks offers logging,
 * message boxes, progress updates, output-window appends and the Database query helpers. Each
 * Database helper picks a connection: the transacted pair from get_DBConn and get_DBTrans when
 * UseTransaction is true and norollback is off, otherwise the connection from get_DBConn2. The
 * helpers report failure as a false return plus an out Exception instead of throwing. Every member
 * that goes through Program.MainForm depends on Main having created the form first.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;

namespace CreateDB
{
    /// <summary>
    /// Static gateway that modules use to read program state; DatabaseEngineVersion and
    /// CurrentModuleNotNeeded can also write back to the main form.
    /// </summary>
    public static class Globals
    {
        #region Readonly Functions
        /// <summary>
        /// True when the silent switch was given; ShowMessageBox then shows nothing.
        /// </summary>
        public static bool Silent
        {
            get { return Program.Silent; }
        }

        /// <summary>
        /// True after the norollback switch; the Database helpers then ignore UseTransaction and
        /// always use the non-transacted connection.
        /// </summary>
        public static bool NoRollbackOnFail
        {
            get { return Program.NoRollbackOnFail; }
        }

        /// <summary>
        /// Engine chosen on the main form, fetched through its get_SelectedDBEngine accessor;
        /// DBFixStr chooses its escaping from this value.
        /// </summary>
        public static DatabaseEngineTypes DatabaseEngineType
        {
            get
            {
                return (DatabaseEngineTypes)SafeInvokeHelper.Invoke(Program.MainForm, "get_SelectedDBEngine", new object[0]);
            }
        }
        
        /// <summary>
        /// The setter writes the value back through set_DatabaseEngineVersion, so later readers of
        /// this property see the new value.
        /// </summary>
        public static System.Version DatabaseEngineVersion 
        {
            get
            {
                return (System.Version)SafeInvokeHelper.Invoke(Program.MainForm, "get_DatabaseEngineVersion", new object[0]);
            }
            set
            {
                SafeInvokeHelper.Invoke(Program.MainForm, "set_DatabaseEngineVersion", new object[] { value });
            }
        }

        public static RunModes RunMode
        {
            get
            {
                return (RunModes)SafeInvokeHelper.Invoke(Program.MainForm, "get_SelectedRunMode", new object[0]);
            }
        }

        /// <summary>
        /// Connection that goes with ActiveDBTransaction; the Database helpers always pass the two
        /// together when they run inside the transaction.
        /// </summary>
        internal static System.Data.Odbc.OdbcConnection ActiveDBConnection
        {
            get
            {
                return (System.Data.Odbc.OdbcConnection)SafeInvokeHelper.Invoke(Program.MainForm, "get_DBConn", new object[0]);
            }
        }

        /// <summary>
        /// Second connection from get_DBConn2, used by the helpers when UseTransaction is false or
        /// norollback is set.
        /// </summary>
        internal static System.Data.Odbc.OdbcConnection ActiveDBConnectionNoTrans
        {
            get
            {
                return (System.Data.Odbc.OdbcConnection)SafeInvokeHelper.Invoke(Program.MainForm, "get_DBConn2", new object[0]);
            }
        }

        internal static System.Data.Odbc.OdbcTransaction ActiveDBTransaction
        {
            get
            {
                return (System.Data.Odbc.OdbcTransaction)SafeInvokeHelper.Invoke(Program.MainForm, "get_DBTrans", new object[0]);
            }
        }

        public static string DatabaseServerHost
        {
            get
            {
                return (string)SafeInvokeHelper.Invoke(Program.MainForm, "get_DBHost", new object[0]);
            }
        }

        public static string DatabaseName
        {
            get
            {
                return (string)SafeInvokeHelper.Invoke(Program.MainForm, "get_DatabaseName", new object[0]);
            }
        }

        /// <summary>
        /// Driver name given with forcedrivername=..., or null when that switch was absent or had
        /// no value.
        /// </summary>
        public static string ForceDriverName
        {
            get
            {
                return Program.ForceDriverName;
            }
        }

        /// <summary>
        /// Marked obsolete as an error, so any code that references it fails to compile.
        /// </summary>
        [Obsolete("Please use CommandLineArguments instead.", true)]
        public static string[] CommandLineArgs
        {
            get
            {
                lock (Program.CmdArgs)
                {
                    return Program.CmdArgs;
                }
            }
        }

        /// <summary>
        /// Switches that Main did not consume, keyed without their leading '/' or '-'. A switch
        /// with no value maps to an empty string, and a repeated switch keeps its last value. The
        /// same instance is returned every time, so all callers share it.
        /// </summary>
        public static Dictionary<string, string> CommandLineArguments
        {
            get
            {
                lock (Program.CommandLineArgs)
                {
                    return Program.CommandLineArgs;
                }
            }
        }

        /// <summary>
        /// The one NameObjectCollection created in Main, returned as is, so every caller reads and
        /// writes the same store.
        /// </summary>
        public static NameObjectCollection ApplicationVars
        {
            get
            {
                lock (Program.noc)
                {
                    return Program.noc;
                }
            }
        }

        /// <summary>
        /// Returns null when the form has no settings object; a non-null value that is not an
        /// ICreateDBSettings throws InvalidCastException.
        /// </summary>
        public static ICreateDBSettings SettingsModule
        {
            get
            {
                object p = SafeInvokeHelper.Invoke(Program.MainForm, "get_SettingsModule", new object[0]);

                if (p == null)
                    return null;

                return (ICreateDBSettings)p;
            }
        }

        /// <summary>
        /// Reads or sets NotNeeded on the main form's current module. Both accessors lock on the
        /// module object itself while they touch the flag.
        /// </summary>
        public static bool CurrentModuleNotNeeded
        {
            get
            {
                object CurrMod = null;
                try
                {
                    CurrMod = SafeInvokeHelper.Invoke(Program.MainForm, "get_CurrModule", new object[0]);

                    // GetType() != typeof compares exact types, so a subclass of Module is handled
                    // like null: the getter returns false and the setter does nothing.
                    if (CurrMod == null || CurrMod.GetType() != typeof(CreateDB.Module))
                        return false;

                    lock (CurrMod)
                    {
                        return ((Module)CurrMod).NotNeeded;
                    }
                }
                finally
                {
                    CurrMod = null;
                }
            }
            set
            {
                object CurrMod = null;
                try
                {
                    CurrMod = SafeInvokeHelper.Invoke(Program.MainForm, "get_CurrModule", new object[0]);

                    if (CurrMod == null || CurrMod.GetType() != typeof(CreateDB.Module))
                        return;

                    lock (CurrMod)
                    {
                        ((Module)CurrMod).NotNeeded = value;
                    }
                }
                finally
                {
                    CurrMod = null;
                }   // Try
            }
        }
        #endregion
    }

    public static class Callbacks
    {
        private const string EventLogPrefix = "[MODULE]::";

        /// <summary>
        /// Prefixes the message with "[MODULE]::" so entries written by modules can be told apart
        /// from the program's own entries in the event log and in the debug file.
        /// </summary>
        public static void LogEvent(string Message, EventLogEntryType LogType, bool WriteToLogFile)
        {
            Program.LogEvent(EventLogPrefix + Message, LogType, WriteToLogFile);
        }

        /// <summary>
        /// Program.LogEvent defaults WriteToLogFile to true, so this overload also copies the entry
        /// to the debug log when one is open.
        /// </summary>
        public static void LogEvent(string Message, EventLogEntryType LogType)
        {
            Program.LogEvent(EventLogPrefix + Message, LogType);
        }

        /// <summary>
        /// Writes the message without the prefix, and only when the debuglog switch opened a file;
        /// otherwise nothing happens.
        /// </summary>
        public static void DebugWriteToLog(string Message)
        {
            Program.WriteToLog(Message);
        }

        public static DialogResult ShowMessageBox(string Caption, string Message, MessageBoxButtons Btns)
        {
            return ShowMessageBox(Caption, Message, Btns, MessageBoxIcon.None);
        }

        /// <summary>
        /// In silent mode nothing is shown and DialogResult.None is returned, so callers have to
        /// treat None as "no answer". Once the main window wrapper exists it owns the box; before
        /// that the box has no owner.
        /// </summary>
        public static DialogResult ShowMessageBox(string Caption, string Message, MessageBoxButtons Btns, MessageBoxIcon Icon)
        {
            if (Program.Silent)
            {
                return DialogResult.None;
            }

            if (Program.MainFormHandle != null)
            {
                return MessageBox.Show(Program.MainFormHandle, Message, Caption, (System.Windows.Forms.MessageBoxButtons)Btns, Icon);
            }
            else
            {
                return MessageBox.Show(Message, Caption, (System.Windows.Forms.MessageBoxButtons)Btns, Icon);
            }   // If (Program.MainFormHandle != Nothing)
        }

        /// <summary>
        /// Clamps the value to 0..100 before handing it to the form; for example, -5 becomes 0 and
        /// 250 becomes 100.
        /// </summary>
        public static void UpdateModuleProgressPercent(int Percent)
        {
            if (Percent < 0)
            {
                Percent = 0;
            }

            if (Percent > 100)
            {
                Percent = 100;
            }

            SafeInvokeHelper.Invoke(Program.MainForm, "set_ModuleProgressPercent", new object[] { Percent });
        }

        public static void UpdateModuleProgressText(string ModuleProgressText)
        {
            SafeInvokeHelper.Invoke(Program.MainForm, "set_ModuleProgressText", new object[] { ModuleProgressText });
        }

        public static class Database
        {
            /// <summary>
            /// Obsolete as an error; it forwards with a null forced driver, so the driver is picked
            /// from DBType.
            /// </summary>
            [Obsolete("Use new overload that takes 'forceDriverName'", true)]
            public static bool GetODBCConn(DatabaseEngineTypes DBType, string DBServer, string DBName, string DBUser, string DBPassword, out System.Data.Odbc.OdbcConnection DBConn, ref Exception Exc)
            {
                return Program.CreateOdbcConn(DBType, DBServer, DBName, DBUser, DBPassword, null, out DBConn, ref Exc);
            }

            /// <summary>
            /// Builds a connection and test-opens it through Program.CreateOdbcConn. On success
            /// DBConn is returned closed; on failure DBConn is null and Exc holds the error.
            /// </summary>
            public static bool GetODBCConn(DatabaseEngineTypes DBType, string DBServer, string DBName, string DBUser, string DBPassword, string forceDriverName, out System.Data.Odbc.OdbcConnection DBConn, ref Exception Exc)
            {
                return Program.CreateOdbcConn(DBType, DBServer, DBName, DBUser, DBPassword, forceDriverName, out DBConn, ref Exc);
            }

            /// <summary>
            /// Escapes a value for use inside a single-quoted SQL literal. Each ' becomes '', and
            /// under MySQLServer each backslash is also doubled: a'b\c becomes a''b\\c under
            /// MySQLServer and a''b\c under MicrosoftSQLServer. Any exception, including the one a
            /// null input causes, makes the method return null.
            /// </summary>
            public static string DBFixStr(string InString)
            {
                string ret = InString;

                try
                {
                    // The two replacements touch different characters, so the order in which they
                    // run does not change the result.
                    ret = ret.Replace("'", "''");

                    switch (Globals.DatabaseEngineType)
                    {
                        case DatabaseEngineTypes.MySQLServer:
                            ret = ret.Replace("\\", "\\\\");
                            break;
                        case DatabaseEngineTypes.MicrosoftSQLServer:
                            break;
						default:
							break;
                    }
                    return ret;
                }
                catch
                {
                    return null;
                }
                finally
                {
                    ret = null;
                }
            }

            /// <summary>
            /// Runs inside the shared transaction unless norollback is set.
            /// </summary>
            public static bool ExecuteNonQuery(string SQL, int Timeout, out Exception exc)
            {
                return ExecuteNonQuery(SQL, Timeout, true, out exc);
            }

            /// <summary>
            /// Runs SQL that returns no rows. A null or empty SQL string becomes an
            /// ArgumentException inside the try, so it comes back through exc like any database
            /// error instead of being thrown.
            /// </summary>
            public static bool ExecuteNonQuery(string SQL, int Timeout, bool UseTransaction, out Exception exc)
            {
                System.Data.Odbc.OdbcCommand cmd = null;

                try
                {
                    exc = null;

                    if (string.IsNullOrEmpty(SQL))
                    {
                        throw new ArgumentException("SQL is null or empty.", "SQL");
                    }

                    // The transaction is used only when it is asked for and norollback is off;
                    // otherwise the statement runs on the second connection, outside that
                    // transaction.
                    if (UseTransaction && !Globals.NoRollbackOnFail)
                    {
                        cmd = new System.Data.Odbc.OdbcCommand(SQL, Globals.ActiveDBConnection, Globals.ActiveDBTransaction);
                    }
                    else
                    {
                        cmd = new System.Data.Odbc.OdbcCommand(SQL, Globals.ActiveDBConnectionNoTrans);
                    }   // If (UseTransaction && !Globals.NoRollbackOnFail)

                    // Timeout is in seconds and 0 means no limit; a negative value throws, and
                    // that is reported through exc.
                    cmd.CommandTimeout = Timeout;
                    cmd.ExecuteNonQuery();

                    return true;
                }
                catch (Exception ex)
                {
                    exc = ex;
                    return false;
                }
                finally
                {
                    // The command is disposed on every path; the shared connection and transaction
                    // are left untouched for later calls.
                    if (cmd != null) { try { cmd.Dispose(); } catch { } cmd = null; }
                }   // Try
            }

            public static bool ExecuteScalar(string sql, int Timeout, out object ReturnValue, out Exception exc)
            {
                return ExecuteScalar(sql, Timeout, true, out ReturnValue, out exc);
            }

            /// <summary>
            /// ReturnValue is the first column of the first row: null when there are no rows, and
            /// DBNull.Value when the column holds a database NULL.
            /// </summary>
            public static bool ExecuteScalar(string sql, int Timeout, bool UseTransaction, out object ReturnValue, out Exception exc)
            {
                System.Data.Odbc.OdbcCommand cmd = null;
                try
                {
                    ReturnValue = null;
                    exc = null;

                    if (string.IsNullOrEmpty(sql))
                    {
                        throw new ArgumentException("sql is null or empty.", "sql");
                    }
                    
                    if (UseTransaction && !Globals.NoRollbackOnFail)
                    {
                        cmd = new System.Data.Odbc.OdbcCommand(sql, Globals.ActiveDBConnection, Globals.ActiveDBTransaction);
                    }
                    else
                    {
                        cmd = new System.Data.Odbc.OdbcCommand(sql, Globals.ActiveDBConnectionNoTrans);
                    }   // If (UseTransaction && !Globals.NoRollbackOnFail)

                    cmd.CommandTimeout = Timeout;
                    ReturnValue = cmd.ExecuteScalar();

                    return true;
                }
                catch (Exception ex)
                {
                    ReturnValue = null;
                    exc = ex;
                    return false;
                }
                finally
                {
                    if (cmd != null) { try { cmd.Dispose(); } catch { } cmd = null; }
                }   // Try
            }

            public static bool ExecuteQuery(string sql, int Timeout, out System.Data.DataTable ReturnValue, out Exception exc)
            {
                return ExecuteQuery(sql, Timeout, true, out ReturnValue, out exc);
            }

            /// <summary>
            /// Fills a new DataTable with every row of the result. On failure ReturnValue is null,
            /// never a partly filled table.
            /// </summary>
            public static bool ExecuteQuery(string sql, int Timeout, bool UseTransaction, out System.Data.DataTable ReturnValue, out Exception exc)
            {
                System.Data.Odbc.OdbcDataAdapter adapter = null;
                try
                {
                    ReturnValue = null;
                    exc = null;

                    if (string.IsNullOrEmpty(sql))
                    {
                        throw new ArgumentException("sql is null or empty.", "sql");
                    }

                    if (UseTransaction && !Globals.NoRollbackOnFail)
                    {
                        adapter = new System.Data.Odbc.OdbcDataAdapter(sql, Globals.ActiveDBConnection);
                        // The adapter constructor takes only a connection, so the transaction has
                        // to be attached to SelectCommand by hand.
                        adapter.SelectCommand.Transaction = Globals.ActiveDBTransaction;
                    }
                    else
                    {
                        adapter = new System.Data.Odbc.OdbcDataAdapter(sql, Globals.ActiveDBConnectionNoTrans);
                    }   // If (UseTransaction && !Globals.NoRollbackOnFail)

                    adapter.SelectCommand.CommandTimeout = Timeout;
                    ReturnValue = new System.Data.DataTable();
                    adapter.Fill(ReturnValue);

                    return true;
                }
                catch (Exception ex)
                {
                    ReturnValue = null;
                    exc = ex;
                    return false;
                }
                finally
                {
                    if (adapter != null) { try { adapter.Dispose(); } catch { } adapter = null; }
                }   // Try
            }
        }

        public static class OutputWindow
        {
            /// <summary>
            /// Reads every line of txtOutput, grows the array by one and writes the whole array
            /// back, so each call costs time in proportion to the text already shown.
            /// </summary>
            public static void AppendLine(string strAppend)
            {
                string[] tmp = (string[])SafeInvokeHelper.Invoke(Program.MainForm.txtOutput, "get_Lines", new object[0]);

                System.Array.Resize<string>(ref tmp, tmp.Length + 1);
                tmp[tmp.Length - 1] = strAppend;

                SafeInvokeHelper.Invoke(Program.MainForm.txtOutput, "set_Lines", new object[] { tmp });
                tmp = null;
            }
        }
    }
}
