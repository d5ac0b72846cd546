/*
 * Main parses the command-line switches, loads the XML config and runs the main form, then sets
 * the process exit code. The code is 2 when the config cannot be loaded or Application.Run throws;
 * otherwise it is whatever ExitCode holds at the end. The class also holds the shared state that
 * Globals and Callbacks read: flags from switches, the remaining arguments, the shared
 * NameObjectCollection and the debug log file. It writes logs to the Windows event log and to that
 * file. CreateOdbcConn resolves an ODBC driver name, may offer to turn on connection pooling for
 * it in the registry, and test-opens a connection. Switches are parsed before the config is
 * loaded, so config= and debuglog take effect for the whole run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
using System.Data.Odbc;
using Microsoft.Win32;
using System.Threading;
using System.Globalization;
using CS_Utility_Lib;

namespace CreateDB
{
    static class Program
    {
        #region Private Vars
        /// <summary>
        /// Source name passed to EventLog.WriteEntry; if it cannot be used, LogEvent drops the
        /// event-log entry and carries on.
        /// </summary>
        private const string EventLogSource = "CreateDB";
        private static FormMain _mainForm;
        /// <summary>
        /// Wraps the main form's window handle so it can own message boxes; null until Main creates
        /// the form.
        /// </summary>
        private static EZWindowWrapper _mainFormHandle;
        /// <summary>
        /// Defaults to CreateDB.conf and is replaced by config=...; a bare "config" sets it to
        /// null, the load then throws, and the run ends with exit code 2.
        /// </summary>
        private static string _configFilePath;
        private static XmlDocument _configFile;
        private static bool _silent;
        private static bool _noRollbackOnFail;
        private static string _forceDriverName;
        /// <summary>
        /// Prompt shown when the chosen driver has pooling off; "$$$DRIVER$$$" in the text is
        /// replaced by the driver name. CreateOdbcConn clears it once an attempt gets past driver
        /// selection and the prompt, so later attempts are not asked again. A cancel or an earlier
        /// failure leaves it set.
        /// </summary>
        private static string _promptODBCPooling;
        /// <summary>
        /// Original text of each switch that Main did not consume, kept for the obsolete CmdArgs.
        /// </summary>
        private static ArrayList _CmdArgs;
        private static Dictionary<string, string> _dictCmdArgs;
        /// <summary>
        /// Open debug log stream, or null while logging to file is off.
        /// </summary>
        private static FileStream _debugLog;
        private static NameObjectCollection _noc;
        /// <summary>
        /// Read and written through Interlocked in the ExitCode property, so a value set on another
        /// thread is seen by Main when it sets the process exit code.
        /// </summary>
        private static Int32 _exitCode;
        #endregion

        #region Private Properties
        internal static FormMain MainForm
        {
            get { return _mainForm; }
        }

        internal static EZWindowWrapper MainFormHandle
        {
            get { return _mainFormHandle; }
        }

        internal static XmlDocument ConfigFile
        {
            get { return _configFile; }
        }

        internal static Boolean Silent
        {
            get { return _silent; }
        }

        internal static Boolean NoRollbackOnFail
        {
            get { return _noRollbackOnFail; }
        }

        internal static String ForceDriverName
        {
            get { return _forceDriverName; }
            set { _forceDriverName = value; }
        }

        internal static String PromptODBCPooling
        {
            get { return _promptODBCPooling; }
            set { _promptODBCPooling = value; }
        }

        /// <summary>
        /// Returns a string-array copy taken under a lock on the list, so later changes to the list
        /// do not affect it.
        /// </summary>
        [Obsolete("Please use the CommandLineArgs dictionary instead.", true)]
        public static String[] CmdArgs
        {
            get
            {
                String[] RetVal;
                lock (_CmdArgs)
                {
                    RetVal = (String[])_CmdArgs.ToArray(typeof(String));
                }
                return RetVal;
            }
        }

        public static Dictionary<String, String> CommandLineArgs { get { return _dictCmdArgs; } }

        internal static FileStream DebugLog { get { return _debugLog; } }

        /// <summary>
        /// True exactly while a debug log file is open; WriteToLog checks it before doing anything.
        /// </summary>
        internal static Boolean LogToFile
        {
            get { return _debugLog != null; }
        }

        internal static NameObjectCollection noc
        {
            get { return _noc; }
        }

        internal static Int32 ExitCode
        {
            // CompareExchange with 0 as both the new value and the comparand never changes the
            // field, so it works as an atomic read.
            get { return Interlocked.CompareExchange(ref _exitCode, 0, 0); }
            set { Interlocked.Exchange(ref _exitCode, value); }
        }
        #endregion

        [STAThread]
        static void Main(string[] Args)
        {
            // Registered before any form exists so that exceptions on the UI thread go to a
            // handler that only logs them.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.Automatic);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Defaults are set before parsing so that each switch below can override them.
            _configFilePath = "CreateDB.conf";
            _configFile = null;
            _silent = false;
            _noRollbackOnFail = false;
            _CmdArgs = new ArrayList();
            _dictCmdArgs = new Dictionary<String, String>();
            _debugLog = null;
            _noc = new NameObjectCollection();
            _exitCode = 0;
            _forceDriverName = null;

            foreach (String eachArg in Args)
            {
                Int32 tmp1;
                String Key;
                String Value;

                // Each argument is split at its first '=': "config=a=b.xml" gives key "config" and
                // value "a=b.xml", "silent" gives a null value, and "x=" also gives null because
                // nothing follows the '='.
                tmp1 = eachArg.IndexOf('=');
                Key = null;
                Value = null;

                if (tmp1 < 0)
                {
                    Key = eachArg;
                }
                else
                {
                    Key = eachArg.Substring(0, tmp1);
                    if (eachArg.Length > tmp1 + 1)
                    {
                        Value = eachArg.Substring(tmp1 + 1);
                    }
                }

                // One leading '/' or '-' is stripped, so "/silent", "-silent" and "silent" are the
                // same switch. "--silent" becomes "-silent" and matches nothing. Matching below is
                // case-sensitive, and a lone '/' becomes an empty key.
                if (Key.StartsWith("/") || Key.StartsWith("-"))
                {
                    if (Key.Length > 1)
                    {
                        Key = Key.Substring(1);
                    }
                    else
                    {
                        Key = String.Empty;
                    }
                }

                switch (Key)
                {
                    case "config":
                        _configFilePath = Value;
                        break;
                    case "silent":
                        _silent = true;
                        break;
                    // The file is opened during parsing, so later messages, including a failed
                    // config load, reach it. A second debuglog closes the first file and opens
                    // another.
                    case "debuglog":
                        StartLogFile();
                        break;
                    case "norollback":
                        _noRollbackOnFail = true;
                        break;
                    case "forcedrivername":
                        _forceDriverName = Value;
                        break;
                    // Unrecognised switches go to both the raw list, as typed, and the dictionary,
                    // under the stripped key. In the dictionary a repeat overwrites the earlier
                    // value and a missing value is stored as an empty string.
                    default:
                        _CmdArgs.Add(eachArg);
                        if (_dictCmdArgs.ContainsKey(Key))
                        {
                            _dictCmdArgs[Key] = Value ?? String.Empty;
                        }
                        else
                        {
                            _dictCmdArgs.Add(Key, Value ?? String.Empty);
                        }
                        break;
                }
            }

            try
            {
                // A missing or malformed file is logged, reported in a message box unless silent,
                // and sets exit code 2; the form is then never created.
                _configFile = new XmlDocument();
                _configFile.Load(_configFilePath);
            }
            catch (Exception e)
            {
                _configFile = null;
                LogEvent("Failed to load config file '" + _configFilePath + "'\r\n\r\nDetails:\r\n\r\n" + e.ToString(), EventLogEntryType.Error);
                Callbacks.ShowMessageBox("Error", "Failed to load the config file.", MessageBoxButtons.OK, MessageBoxIcon.None);
                ExitCode = 2;
            }

            if (_configFile != null)
            {
                _mainForm = new FormMain();
                // Reading _mainForm.Handle creates the window handle before Run, so message boxes
                // can be owned by the form from the start.
                _mainFormHandle = new EZWindowWrapper(_mainForm.Handle);
                try
                {
                    Application.Run(_mainForm);
                }
                catch (Exception e)
                {
                    LogEvent("An unhandled exception occurred.\r\n\r\nDetails:\r\n\r\n" + e.ToString(), EventLogEntryType.Error);
                    ExitCode = 2;
                }
            }

            // The log file closes only after the message loop ends, so everything logged while the
            // form ran reaches it.
            CloseLogFile();
            Environment.ExitCode = ExitCode;
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            LogEvent("An unhandled exception occurred.\r\n\r\nDetails:\r\n\r\n" + e.Exception.ToString(), EventLogEntryType.Error);
        }

        #region Logging Stuff
        internal static void LogEvent(string Message, EventLogEntryType LogType)
        {
            LogEvent(Message, LogType, true);
        }
        /// <summary>
        /// Each target is tried on its own and any failure is swallowed, so logging never throws.
        /// An event source that cannot be written to loses only the event-log entry.
        /// </summary>
        internal static void LogEvent(string Message, EventLogEntryType LogType, bool WriteToLogFile)
        {
            try
            {
                EventLog.WriteEntry(EventLogSource, Message, LogType);
            }
            catch (Exception) { }

            try
            {
                if (WriteToLogFile)
                {
                    // The file copy is tagged with the level in upper case, for example "EVENT LOG
                    // ERROR:", with the message on the next line.
                    WriteToLog("EVENT LOG " + LogType.ToString().ToUpper() + ":\r\n" + Message);
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region General Utility Functions
        /// <summary>
        /// Accepts whatever double.TryParse takes with NumberStyles.Any under the invariant
        /// culture, so "1,000", " 3.5 ", "(4)" and "1e3" all count as numeric, while null or empty
        /// does not.
        /// </summary>
        internal static bool IsNumeric(string inString)
        {
            double dd;
            return double.TryParse(inString, NumberStyles.Any,
                                   NumberFormatInfo.InvariantInfo,
                                   out dd);
        }

        /// <summary>
        /// Checks for the driver as a subkey of ODBCINST.INI under HKLM, in this process's registry
        /// view. Any registry error counts as not found.
        /// </summary>
        internal static bool OdbcDriverExists(String DriverName)
        {
            RegistryKey driverKey = null;
            try
            {
                driverKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\");
                if (driverKey == null)
                {
                    return false;
                }

                return (driverKey.OpenSubKey(DriverName) != null);
            }
            catch
            {
                return false;
            }
            finally
            {
                try
                {
                    driverKey.Close();
                }
                catch { }
                driverKey = null;
            }
        }

        /// <summary>
        /// Picks a driver, builds the connection string and proves the settings by opening and
        /// closing once. A forced name must be installed or the call fails. Otherwise the driver
        /// names for the engine type are tried in the listed order, and the last name in each chain
        /// is used even when it is not installed, which leaves the failure to Open. Any other
        /// engine type returns false with Exc still null.
        /// </summary>
        internal static bool CreateOdbcConn(DatabaseEngineTypes DBType, String DBServer, String DBName, String DBUser, String DBPassword, String forceDriverName, out OdbcConnection DBConn, ref Exception Exc)
        {
            String DriverName = null;
            OdbcConnectionStringBuilder OBCS = new OdbcConnectionStringBuilder();
            
            try
            {
                DBConn = null;
                Exc = null;
                if (!String.IsNullOrEmpty(forceDriverName))
                {
                    if (!OdbcDriverExists(forceDriverName))
                    {
                        throw new Exception("The ODBC driver named '" + forceDriverName + "' does not exist on this system.");
                    }
                    DriverName = forceDriverName;
                }
                else
                {
                    switch (DBType)
                    {
                        case DatabaseEngineTypes.MySQLServer:
                            DriverName = "MySQL ODBC 5.2 Unicode Driver";
                            if (!OdbcDriverExists(DriverName))
                            {
                                DriverName = "MySQL ODBC 5.2w Driver";
                                if (!OdbcDriverExists(DriverName))
                                {
                                    DriverName = "MySQL ODBC 5.2 ANSI Driver";
                                    if (!OdbcDriverExists(DriverName))
                                    {
                                        DriverName = "MySQL ODBC 5.2a Driver";
                                        if (!OdbcDriverExists(DriverName))
                                        {
                                            DriverName = "MySQL ODBC 5.1 Driver";
                                            if (!OdbcDriverExists(DriverName))
                                            {
                                                DriverName = "MySQL ODBC 3.51 Driver";
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case DatabaseEngineTypes.MicrosoftSQLServer:
                            DriverName = "SQL Server Native Client 11.0";
                            if (!OdbcDriverExists(DriverName))
                            {
                                DriverName = "SQL Server Native Client 10.0";
                                if (!OdbcDriverExists(DriverName))
                                {
                                    DriverName = "SQL Server";
                                }
                            }
                            break;
                        default:
                            return false;
                    }
                }

                // Pooling is checked only when a prompt text is set. A null result, meaning the
                // driver has no registry key, or pooling already on skips the prompt. Yes turns
                // pooling on, No carries on without it, and Cancel or closing the box aborts with
                // "User cancelled.".
                if (!String.IsNullOrEmpty(PromptODBCPooling))
                {
                    Nullable<Boolean> _poolingEnabled = GetDriverPoolingEnabled(DriverName);
                    if (_poolingEnabled.HasValue && !_poolingEnabled.Value)
                    {
                        DialogResult _promptResult = MessageBox.Show(MainFormHandle, PromptODBCPooling.Replace("$$$DRIVER$$$", DriverName), "Connection Pooling", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                        switch (_promptResult)
                        {
                            case DialogResult.No:
                                break;
                            case DialogResult.Yes:
                                EnableDriverPooling(DriverName);
                                break;
                            default:
                                throw new Exception("User cancelled.");
                        }
                    }
                }
                PromptODBCPooling = null;

                OBCS.Add("Server", DBServer);
                OBCS.Add("Database", DBName);
                OBCS.Add("Uid", DBUser);
                OBCS.Add("Pwd", DBPassword);
                OBCS.Driver = DriverName;
                if (DBType == DatabaseEngineTypes.MySQLServer)
                {
                    // Sent only for MySQL connections: 27 plus multiple statements (67108864),
                    // without which Connector/ODBC fails on CREATE TRIGGER ... BEGIN ...; END.
                    OBCS.Add("Option", "67108891");
                }
                DBConn = new OdbcConnection(OBCS.ToString());

                // Open followed by Close only checks the settings; the caller receives a closed
                // connection.
                DBConn.Open();
                DBConn.Close();

                return true;
            }
            catch (Exception e)
            {
                Exc = e;
                DBConn = null;
                return false;
            }
        }

        /// <summary>
        /// Pooling counts as on when the driver's CPTimeout parses to a number above 0. The native
        /// key and the Wow6432Node key must both agree: the first key with pooling off returns
        /// false at once, and null means neither key exists. For example, "60" then "0" gives true
        /// and then false. A missing value defaults to "0", and a non-string value becomes null
        /// through "as", fails to parse and counts as 0.
        /// </summary>
        private static Nullable<Boolean> GetDriverPoolingEnabled(String driver)
        {
            String[] keys = new String[] { @"SOFTWARE\ODBC\ODBCINST.INI\" + driver, @"SOFTWARE\Wow6432Node\ODBC\ODBCINST.INI\" + driver };
            Nullable<Boolean> retval = null;

            foreach (String key in keys)
            {   
                using(RegistryKey driverKey = Registry.LocalMachine.OpenSubKey(key, false))
                {
                    if (driverKey == null) { continue; }

                    String _timeOut = driverKey.GetValue("CPTimeout", "0") as String;
                    Int32 _intTimeOut;
                    if (!Int32.TryParse(_timeOut, out _intTimeOut))
                    {
                        _intTimeOut = 0;
                    }

                    if (!retval.HasValue)
                    {
                        retval = (_intTimeOut > 0);
                    }
                    else
                    {
                        retval = retval.Value && (_intTimeOut > 0);
                    }

                    if(!retval.Value)
                    {
                        return retval;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Writes CPTimeout "60" as a string to each existing key whose value is missing,
        /// non-numeric or not above 0; keys that are already positive are left alone. Opening HKLM
        /// keys for writing needs the rights to do so, and without them the exception reaches
        /// CreateOdbcConn's catch and is returned in Exc.
        /// </summary>
        private static void EnableDriverPooling(String driver)
        {
            String[] keys = new String[] { @"SOFTWARE\ODBC\ODBCINST.INI\" + driver, @"SOFTWARE\Wow6432Node\ODBC\ODBCINST.INI\" + driver };
            foreach (String key in keys)
            {
                using (RegistryKey driverKey = Registry.LocalMachine.OpenSubKey(key, true))
                {
                    if (driverKey == null) { continue; }

                    String _timeOut = driverKey.GetValue("CPTimeout", "0") as String;
                    Int32 _intTimeOut;
                    if (!Int32.TryParse(_timeOut, out _intTimeOut))
                    {
                        _intTimeOut = 0;
                    }

                    if (_intTimeOut <= 0)
                    {
                        driverKey.SetValue("CPTimeout", "60", RegistryValueKind.String);
                        driverKey.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Opens a new log in a Logs folder next to the executable, named from the current local
        /// time with '/' turned into '-' and ':' into '.' so the name is valid on the file system.
        /// The file is opened in append mode with read sharing, so two starts in the same second
        /// share one file and the log can be read while the program runs. On failure only the event
        /// log receives the error, because _debugLog is not set yet.
        /// </summary>
        private static void StartLogFile()
        {
            String strDirName = null;
            try
            {
                CloseLogFile();

                strDirName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (!strDirName.EndsWith("\\"))
                {
                    strDirName += "\\";
                }
                strDirName += "Logs\\";

                if (!Directory.Exists(strDirName)) { Directory.CreateDirectory(strDirName); }
                strDirName = strDirName + DateTime.Now.ToString().Replace("/", "-").Replace(":", ".") + ".log";

                _debugLog = new FileStream(strDirName, FileMode.Append, FileAccess.Write, FileShare.Read);
            }
            catch (Exception e)
            {
                LogEvent("Failed to created debug log.\r\n\r\nDetails:\r\n\r\n" + e.ToString(), EventLogEntryType.Error);
                _debugLog = null;
            }
            finally
            {
                strDirName = null;
            }
        }

        private static void CloseLogFile()
        {
            if (_debugLog != null)
            {
                try { _debugLog.Close(); }
                catch (Exception) { }
                _debugLog = null;
            }
        }
        #endregion
        #region Other I/O
        /// <summary>
        /// Encodes the text with Encoding.Default, adds CRLF and flushes after every call, so the
        /// file stays current if the process stops. The lock on the stream keeps writes from
        /// different threads from interleaving.
        /// </summary>
        internal static void WriteToLog(String TextToWrite)
        {
            if (!LogToFile) { return; }

            lock (_debugLog)
            {
                Byte[] strBytes = Encoding.Default.GetBytes(TextToWrite + "\r\n");
                _debugLog.Write(strBytes, 0, strBytes.Length);
                strBytes = null;
                _debugLog.Flush();
            }
        }
        #endregion
    }
}
