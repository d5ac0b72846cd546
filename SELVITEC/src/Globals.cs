using System;
using System.Data.Odbc;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Text;
using System.Web;
using Microsoft.Win32;
using System.Security.AccessControl;
using ADODB;
using CS_Utility_Lib;

namespace SELVITEC
{
    public static partial class Globals
    {
        #region "Properties"

        /// <summary>
        /// Gets the per-request ODBC connection, creating and opening it on first use. It is stored
        /// in HttpContext.Items, so every call in one request shares a single connection and a new
        /// request starts with none. Any failure is logged and the getter returns null, so callers
        /// must be ready for a null connection.
        /// </summary>
        public static OdbcConnection GlobalDBConn
        {
            get
            {
                try
                {
                    // The type check also replaces a value of any other type that was stored under
                    // this key, so the getter only ever returns an OdbcConnection.
                    if (
                        (HttpContext.Current.Items["GlobalDBConn"] == null)
                        || (HttpContext.Current.Items["GlobalDBConn"].GetType() != typeof(OdbcConnection))
                    )
                    {
                        // Open is called only right after creation. A cached connection that was
                        // closed later is returned as it is and is not reopened here.
                        HttpContext.Current.Items["GlobalDBConn"] = serverlib.Database.UtilityFunctions.GetDBConnection();
                        (HttpContext.Current.Items["GlobalDBConn"] as OdbcConnection).Open();
                    }

                    return HttpContext.Current.Items["GlobalDBConn"] as OdbcConnection;
                }
                catch (Exception e)
                {
                    UtilityFunctions.LogEvent("Failed to get 'SELVITEC.Globals.GlobalDBConn'.\r\n\r\nDetails:\r\n\r\n" + e.ToString(), EventLogEntryType.Error);
                    return null;
                }
            }
            // Stores the value as given, with no type check and without opening it. The getter
            // replaces it on next use if it is not an OdbcConnection.
            set
            {
                try
                {
                    HttpContext.Current.Items["GlobalDBConn"] = value;
                }
                catch (Exception e)
                {
                    UtilityFunctions.LogEvent("Failed to set 'SELVITEC.Globals.GlobalDBConn'.\r\n\r\nDetails:\r\n\r\n" + e.ToString(), EventLogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Unlike the other per-request values, this one lives in Session state, so it carries over
        /// to later requests in the same session. Without an HttpContext, or with no LORNETIXFunc
        /// stored, it reads as LORNETIXFunc.unknown.
        /// </summary>
        public static LORNETIXFunc CurrentProc
        {
            get
            {
                if (HttpContext.Current == null) return LORNETIXFunc.unknown;

                if (
                    (HttpContext.Current.Session["CurrentProc"] == null)
                    || (HttpContext.Current.Session["CurrentProc"].GetType() != typeof(LORNETIXFunc))
                )
                {
                    return LORNETIXFunc.unknown;
                }

                return (LORNETIXFunc)HttpContext.Current.Session["CurrentProc"];
            }
            set
            {
                // Outside a request the assignment is dropped without any error.
                if (HttpContext.Current == null) return;

                HttpContext.Current.Session["CurrentProc"] = value;
            }
        }

        /// <summary>
        /// Windows is the answer both outside a request and before any platform has been set for
        /// the current request.
        /// </summary>
        public static ClientPlatforms CurrentClientPlatform
        {
            get
            {
                if (HttpContext.Current == null) return ClientPlatforms.Windows;

                if (
                    (HttpContext.Current.Items["CurrentClientPlatform"] == null)
                    || (HttpContext.Current.Items["CurrentClientPlatform"].GetType() != typeof(ClientPlatforms))
                )
                {
                    // default to windows if the client platform is not yet specified.
                    return ClientPlatforms.Windows;
                }

                return (ClientPlatforms)HttpContext.Current.Items["CurrentClientPlatform"];
            }
            set
            {
                if (HttpContext.Current == null) return;
                HttpContext.Current.Items["CurrentClientPlatform"] = value;
            }
        }

        /// <summary>
        /// Returns null outside a request and when nothing of type DataTable has been stored.
        /// Callers check this null before they read Rows.
        /// </summary>
        public static DataTable CurrentClientData
        {
            get
            {
                if (HttpContext.Current == null) return null;
                if (
                    (HttpContext.Current.Items["CurrentClientData"] == null)
                    || !(HttpContext.Current.Items["CurrentClientData"] is DataTable)
                )
                {
                    return null;
                }
                return HttpContext.Current.Items["CurrentClientData"] as DataTable;
            }
            set
            {
                if (HttpContext.Current == null) return;
                HttpContext.Current.Items["CurrentClientData"] = value;
            }
        }

        /// <summary>
        /// Returns null outside a request and when no ClientRequestData has been stored. When this
        /// is present, it takes precedence over CurrentClientData for the kiosk id.
        /// </summary>
        public static ClientRequestData CurrentClientRequest
        {
            get
            {
                if (HttpContext.Current == null) return null;
                if (
                    (HttpContext.Current.Items["CurrentClientRequest"] == null)
                    || !(HttpContext.Current.Items["CurrentClientRequest"] is ClientRequestData)
                )
                {
                    return null;
                }
                return HttpContext.Current.Items["CurrentClientRequest"] as ClientRequestData;
            }
            set
            {
                if (HttpContext.Current == null) return;
                HttpContext.Current.Items["CurrentClientRequest"] = value;
            }
        }

        /// <summary>
        /// The Guid of the current request to the middleware.
        /// </summary>
        public static Guid RequestID { get { try { if ((HttpContext.Current.Items["SELVITEC_RequestID"] == null) || !(HttpContext.Current.Items["SELVITEC_RequestID"] is Guid)) { HttpContext.Current.Items["SELVITEC_RequestID"] = Guid.NewGuid(); } return (Guid)HttpContext.Current.Items["SELVITEC_RequestID"]; } catch (Exception) { return Guid.Empty; } } } 
        #endregion"

        #region "Constants"

        /// <summary>
        /// TOP1 and LIMIT1 are static fields, not properties. They are computed once, when this
        /// class is first used, from Settings.DatabaseType. A database type that changes later, or
        /// an Unknown result at that moment, stays fixed for the life of the process.
        /// </summary>
        public static class Constants
        {
            /// <summary>
            /// "yyyy-MM-ddTHH:mm:ss.fff"
            /// </summary>
            public const string ISODateTimeWithMS = "yyyy-MM-ddTHH:mm:ss.fff";

            /// <summary>
            /// "yyyy-MM-ddTHH:mm:ss"
            /// </summary>
            public const string ISODateTime = "yyyy-MM-ddTHH:mm:ss";

            /// <summary>
            /// "NULL"
            /// </summary>
            public const string DatabaseNullString = "NULL";

            /// <summary>
            /// The "SELECT" keyword of SQL statements
            /// </summary>
            public const string DatabaseSelect = "SELECT";

            /// <summary>
            /// The comma character ","
            /// </summary>
            public const string Comma = ",";

            /// <summary>
            /// The "'" character (comes in handy in StringBuilder statements)
            /// </summary>
            public const string Tick = "'";

            /// <summary>
            /// Use this singleton Regex object, instead of creating and compiling a new one every time.
            /// </summary>
            public static Regex FullDriveRegex
            {
                // The compiled Regex is cached with a 5-minute sliding expiry, so it lives on as
                // long as it keeps being used within 5 minutes.
                get
                {
                    Object o = UtilityFunctions.GetCacheVar("FullDriveRegex");
                    if ((o == null) || (o.GetType() != typeof(Regex))) 
                    {
                        o = new Regex("^.:\\\\\\\\*", RegexOptions.Compiled);
                        UtilityFunctions.SetCacheVar("FullDriveRegex", o, 5);
                    }

                    return (Regex)o;
                }
            }

            /// <summary>
            /// Selects the 1 value for MS SQL Server databases (e.g. SELECT TOP 1 * FROM).
            /// </summary>
            public static string TOP1 = (Settings.DatabaseType == SqlDatabaseTypes.MSSQL) ? "TOP 1 " : String.Empty;

            /// <summary>
            /// Selects the 1 value for MySQL databases (e.g. LIMIT 1).
            /// </summary>
            public static string LIMIT1 = (Settings.DatabaseType == SqlDatabaseTypes.MSSQL) ? String.Empty : " LIMIT 1";
        }
        #endregion "

        #region "Settings Wrapper Class"

        public static class Settings
        {

            /// <summary>
            /// Opens the server INI file. Its folder comes from the default value of the registry
            /// key; a backslash and the file name are appended. Example: a folder of C:\Srv gives
            /// C:\Srv\DormeRoServer.ini. The IniFile object is cached for one absolute minute, so
            /// edits to the INI file take effect within about a minute.
            /// </summary>
            public static IniFile LORNETIXBaseKey
            {
                get
                {
                    Object o = UtilityFunctions.GetCacheVar("LORNETIXBaseKey");
                    if ((o == null) || (o.GetType() != typeof(IniFile)))
                    {
                        // If the registry key is missing, OpenSubKey returns null and this line
                        // throws. The callers in this class that wrap the call in try/catch then
                        // fall back to their defaults.
                        String LORNETIXHomeDir = (String)Registry.LocalMachine.OpenSubKey("SOFTWARE\\DormeRo Server").GetValue(String.Empty, String.Empty);

                        // An empty folder gives the relative path "\DormeRoServer.ini", which
                        // resolves against the current drive.
                        if (LORNETIXHomeDir == null)
                        {
                            LORNETIXHomeDir = String.Empty;
                        }

                        if (!LORNETIXHomeDir.EndsWith("\\"))
                        {
                            LORNETIXHomeDir += "\\";
                        }
                        LORNETIXHomeDir += "DormeRoServer.ini";

                        // Throws instead of returning null, so a missing file shows up as an
                        // exception in every setting that reads from the INI file.
                        if (!File.Exists(LORNETIXHomeDir))
                        {
                            throw new FileNotFoundException("The ini file could not be found.", LORNETIXHomeDir);
                        }


                        o = new IniFile(LORNETIXHomeDir);
                        UtilityFunctions.SetCacheVar("LORNETIXBaseKey", o, DateTime.Now.AddMinutes(1));
                    }

                    return (IniFile)o;
                }
            }

            /// <summary>
            /// The MWDebug INI value is parsed as a long bit mask, and each LORNETIXDebugLevels value
            /// selects one bit. Text that does not parse gives 0, which turns all debug output off.
            /// Any exception also gives an empty mask, and that result is not cached, so the INI
            /// file is tried again on the next call.
            /// </summary>
            public static BitField DebugValue
            {
                get
                {
                    IniFile LORNETIXConfig = null;
                    Object o;

                    try
                    {
                        o = UtilityFunctions.GetCacheVar("KWSMWDEBUG");

                        if ((o == null) || (o.GetType() != typeof(BitField)))
                        {
                            LORNETIXConfig = LORNETIXBaseKey;

                            // The mask is cached for one minute, which bounds how often
                            // AddDebugEntry reads the INI file.
                            long val = 0;

                            if (!long.TryParse(LORNETIXConfig.GetString(String.Empty, "MWDebug", "0"), out val))
                            {
                                val = 0;
                            }

                            o = new BitField(val);

                            UtilityFunctions.SetCacheVar("KWSMWDEBUG", o, DateTime.Now.AddMinutes(1));
                        }

                        return (BitField)o;
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        LORNETIXConfig = null;
                    }

                    return new BitField(0);
                }
            }

            /// <summary>
            /// Get the type of database class to instantiate.
            /// </summary>
            public static SqlDatabaseTypes DatabaseType
            {
                // The type comes from serverlib's settings, not from the INI file, and is cached
                // for one minute. Any failure gives Unknown. DBFixString throws on Unknown.
                get
                {
                    Object o;

                    try
                    {
                        // check if the database type has been cached.
                        o = UtilityFunctions.GetCacheVar("LORNETIXDatabaseType");

                        if ((o == null) || (o.GetType() != typeof(SqlDatabaseTypes))) // no database type is cached
                        {
                            // get the hard-coded database type from the extras
                            var databaseType = serverlib.Database.Settings.DataBaseType;
                            o = (SqlDatabaseTypes)(databaseType);

                            // cache this hard-coded type for the next minute
                            UtilityFunctions.SetCacheVar("LORNETIXDatabaseType", o, DateTime.Now.AddMinutes(1));
                        }
                        return (SqlDatabaseTypes)o;
                    }
                    catch (Exception)
                    {
                    }

                    return SqlDatabaseTypes.Unknown;
                }
            }

            /// <summary>
            /// Chooses the encoding for uploaded client data. A request whose Content-Type contains
            /// "charset=utf-8;" uses UTF-8 right away. Note the trailing semicolon: a header that
            /// ends in "charset=utf-8" does not match this test and goes on to the INI fallback.
            /// </summary>
            public static Encoding ClientDataEncoding
            {
                get
                {
                    try
                    {
                        // quick utf-8 check
                        if (HttpContext.Current.Request.ContentType.Contains("charset=utf-8;"))
                        {
                            UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.RequestEncoding, "Detected UTF-8 request.");
                            return Encoding.UTF8;
                        }
                    }
                    catch (Exception ex)
                    {
                        // With no current request, or no Content-Type, this throws. The error is
                        // only written as a debug entry and the INI fallback is used instead.
                        UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.RequestEncoding, "Error while checking for UTF-8 request:\r\n\r\n" + ex.ToString());
                    }
                    IniFile LORNETIXBaseKey = null;
                    Object o = null;

                    Encoding retval;

                    try
                    {
                        // The "as" cast makes a value of any other type under this cache key count
                        // as not cached.
                        retval = UtilityFunctions.GetCacheVar("LORNETIXClientDataEncoding") as Encoding;

                        // grab the encoding
                        if (retval == null)
                        {
                            UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.RequestEncoding, "Encoding fallback not cached.");

                            LORNETIXBaseKey = Globals.Settings.LORNETIXBaseKey;
                            try
                            {
                                o = LORNETIXBaseKey.GetString(String.Empty, "ClientDataEncoding", null);
                            }
                            catch (Exception)
                            {
                                o = null;
                            }

                            // A missing or empty ClientDataEncoding INI entry means ASCII.
                            if (string.IsNullOrEmpty(o as string))
                            {
                                retval = Encoding.ASCII;
                            }
                            else
                            {

                                // GetEncoding throws on a name it does not recognise. The outer
                                // catch then returns ASCII without caching it, so the bad name is
                                // read again on every call.
                                retval = Encoding.GetEncoding((String)o);
                            }

                            UtilityFunctions.SetCacheVar("LORNETIXClientDataEncoding", retval, DateTime.Now.AddMinutes(1));
                        }

                        UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.RequestEncoding, String.Format("Encoding falling back to {0}.", retval.WebName));
                        return retval;
                    }
                    catch (Exception ex)
                    {
                        UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.RequestEncoding, "Error during encoding fallback check:\r\n\r\n" + ex.ToString());
                    }
                    finally
                    {
                        o = null;
                        LORNETIXBaseKey = null;
                    }

                    // Reached only after an exception in the fallback lookup.
                    return Encoding.ASCII;
                }
            }

            /// <summary>
            /// Should the site name check be run for preexisting sites?
            /// </summary>
            public static bool AllowEmptySiteNames
            {
                // The INI flag is cached for one minute. A missing key, or any exception, reads as
                // false, and a false that comes from an exception is not cached.
                get
                {
                    try
                    {
                        // Cache the response
                        Object o = UtilityFunctions.GetCacheVar("AllowEmptySiteNames");

                        if ((o != null) && (o is bool))
                        {
                            return (bool)o;
                        }

                        bool val = Globals.Settings.LORNETIXBaseKey.GetBoolean(string.Empty, "AllowEmptySiteNames", false);
                        
                        UtilityFunctions.SetCacheVar("AllowEmptySiteNames", val, DateTime.Now.AddMinutes(1));

                        return val;
                    }
                    catch (Exception)
                    {
                    }
                    return false;
                }
            }
        }
        #endregion "

        #region "UtilityFunctions Wrapper Class"

        public static partial class UtilityFunctions
        {
            #region "LORNETIX_Middleware_Functions (formerly ModuleFunctions)"

            /// <summary>
            /// Returns the stream of the named uploaded file, rewound to position 0, so that more
            /// than one reader can each get the whole file. It returns null when the request holds
            /// no such file. Without a current request it throws.
            /// </summary>
            static private System.IO.Stream _prepareInputStream(String fileName)
            {
                if (HttpContext.Current.Request.Files[fileName] == null)
                {
                    return null;
                }

                System.IO.Stream strm = HttpContext.Current.Request.Files[fileName].InputStream;

                if (strm == null)
                {
                    return null;
                }

                // set the stream's position back to the beginning of the file in case its been read before
                strm.Seek(0, SeekOrigin.Begin);

                return strm;
            }


            /// <summary>
            /// Return a filename that was passed for upload in the multi-part request. The file
            /// \ data will be of the same type that was passed for the file.
            /// </summary>
            /// <param name="fileName">The name of the file element passed in the POST request. This usually
            /// is the filename itself.</param>
            /// <returns>A byte array representing the data of the file.</returns>
            static public Byte[] GetFileAsBytes(String fileName)
            {
                // gets a byte array of the designated file
                // returns null if the file is not found
                System.IO.Stream strm = _prepareInputStream(fileName);
                if (strm == null) return null;

                // The buffer is sized from the stream length, and a single Read call fills it. The
                // code does not check how many bytes that Read returned.
                Byte[] f = new Byte[strm.Length];

                strm.Read(f, 0, f.Length);

                return f;
            }

            /// <summary>
            /// Return a filename that was passed for upload in the multi-part request. The file
            /// data will be of the same type that was passed for the file.
            /// </summary>
            /// <param name="fileName">The name of the file element passed in the POST request. This usually
            /// is the filename itself.</param>
            /// <returns>A string representing the data of the file.</returns>
            static public String GetFileAsString(String fileName)
            {
                // Decodes with the encoding chosen by Settings.ClientDataEncoding for this
                // request.
                return GetFileAsString(fileName, Settings.ClientDataEncoding);
            }

            /// <summary>
            /// Return a filename that was passed for upload in the multi-part request. The file
            /// data will be of the same type that was passed for the file.
            /// </summary>
            /// <param name="fileName">The name of the file element passed in the POST request. This usually
            /// is the filename itself.</param>
            /// <param name="enc">The Encoding object to use when converting the file data to a string.</param>
            /// <returns>A string representing the data of the file.</returns>
            static public String GetFileAsString(String fileName, Encoding enc)
            {
                // gets a string of the designated file
                // returns null if the file is not found
                System.IO.Stream strm = _prepareInputStream(fileName);
                if (strm == null) return null;

                // Disposing the reader also closes the upload's input stream. After this call, the
                // same file cannot be read again through _prepareInputStream.
                using (var reader = new StreamReader(strm, enc))
                {
                    return reader.ReadToEnd();
                }

            }

            /// <summary>
            /// Returns DBNull if the object passed is null. Use this in database INSERT and UPDATE statements.
            /// Also works for DateTime and other nullable types.
            /// </summary>
            /// <param name="o">The object to replace nulls with DBNull.Value</param>
            /// <returns></returns>
            static public object NullToDBNull(Object o)
            {
                // Only a null reference is replaced. A value that is already DBNull is returned
                // unchanged.
                if (o == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return o;
                }
            }

            /// <summary>
            /// Converts a given DateTime to its equivalent Unix timestamp.
            /// </summary>
            /// <param name="dt">The DateTime to get the Unix timestamp from.</param>
            /// <returns>The Unix equivalent timestamp.</returns>
            static public int GetEpoch(DateTime dt)
            {
                // Seconds since 1970-01-01. The Kind of dt is not taken into account, and the
                // result is truncated to int. Example: 1970-01-02 00:00:00 gives 86400. Dates
                // after early 2038 overflow an int.
                return (int)(dt - new DateTime(1970, 1, 1)).TotalSeconds;
            }
            #endregion

            #region "Logging"

            /// <summary>
            /// Adds a debug entry to the EventLog.
            /// </summary>
            /// <param name="DebugLevel">The level this entry should fall under. This determines if the message is written or not.</param>
            /// <param name="DebugMessage">The content of the debug message.</param>
            static public void AddDebugEntry(LORNETIXDebugLevels DebugLevel, string DebugMessage)
            {
                // don't add the message to the event log if the debug bit is not set in the ini file
                if (!Settings.DebugValue[(int)DebugLevel])
                {
                    return;
                }

                var message = string.Format("[DEBUG ({0})({1})]::\r\n{2}", DebugLevel.ToString(), Globals.RequestID, DebugMessage);
                // Each debug entry is written at Information level, whatever its debug level.
                LogEvent(message, EventLogEntryType.Information);
            }

            /// <summary>
            /// Method for logging events to the integrated Microsoft EventLog system.
            /// </summary>
            /// <param name="EvtMessage">The message to log.</param>
            /// <param name="EvtType">The log type to use when logging</param>
            static public void LogEvent(String EvtMessage, EventLogEntryType EvtType)
            {
                try
                {
                    EventLog.WriteEntry("DormeRo .Net Middleware", EvtMessage, EvtType);
                }
                catch (Exception)
                {
                }
            }

            #endregion

            #region "Caching"
            /// <summary>
            /// All three overloads insert with priority NotRemovable, so memory pressure does not
            /// evict these entries; only their expiry removes them. Each returns false when there
            /// is no current context or the insert fails.
            /// </summary>
            static public bool SetCacheVar(string var, object varVal, DateTime expTime)
            {
                try
                {
                    HttpContext.Current.Cache.Insert(var, varVal, null, expTime, System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, null);
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Sliding expiry measured in whole minutes. Example: 5 keeps the entry while it is
            /// read at least once every 5 minutes.
            /// </summary>
            static public bool SetCacheVar(string var, object varVal, int expMinutesSliding)
            {
                try
                {
                    HttpContext.Current.Cache.Insert(var, varVal, null, System.Web.Caching.Cache.NoAbsoluteExpiration, new TimeSpan(0, expMinutesSliding, 0), System.Web.Caching.CacheItemPriority.NotRemovable, null);
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Without an expiry, the entry stays until it is replaced or the cache is cleared.
            /// </summary>
            static public bool SetCacheVar(string var, object varVal)
            {
                try
                {
                    HttpContext.Current.Cache.Insert(var, varVal);
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Throws when there is no current HttpContext. The settings getters that wrap their
            /// calls in try/catch then fall back to their defaults.
            /// </summary>
            static public object GetCacheVar(string var)
            {
                Object o = HttpContext.Current.Cache[var];

                return o;
            }

            #endregion

            #region "Data Row Wrapper Functions"

            /// <summary>
            /// Maps both null and DBNull to defaultVal. In the overloads that take a column name,
            /// an unknown name gives IndexOf -1, so the indexer throws instead of returning the
            /// default.
            /// </summary>
            static public object GetRowVal(DataRow r, int col, object defaultVal)
            {
                object retval = r[col];
                if ((retval == null) || (retval == DBNull.Value))
                {
                    retval = defaultVal;
                }

                return retval;
            }

            static public object GetRowVal(DataRow r, String col, object defaultVal) { return GetRowVal(r, r.Table.Columns.IndexOf(col), defaultVal); }
            static public object GetRowVal(DataRow r, int col) { return GetRowVal(r, col, null); }
            static public object GetRowVal(DataRow r, String col) { return GetRowVal(r, col, null); }

            static public string GetRowValString(DataRow r, int col, string defaultVal)
            {
                // The direct cast throws InvalidCastException when the column holds anything other
                // than a string, such as a number.
                String s = (String)GetRowVal(r, col, defaultVal);

                if (s == null) return null;

                return s;
            }

            static public string GetRowValString(DataRow r, String col, string defaultVal) { return GetRowValString(r, r.Table.Columns.IndexOf(col), defaultVal); }

            static public long GetRowValInt64(DataRow r, int col, long defaultVal)
            {
                // Convert.ToInt64 and the similar calls below throw when the stored value is out
                // of range for the target type.
                Object retval = GetRowVal(r, col, defaultVal);

                return Convert.ToInt64(retval);
            }
            static public long GetRowValInt64(DataRow r, String col, long defaultVal) { return GetRowValInt64(r, r.Table.Columns.IndexOf(col), defaultVal); }

            static public int GetRowValInt32(DataRow r, int col, int defaultVal)
            {
                Object retval = GetRowVal(r, col, defaultVal);

                return Convert.ToInt32(retval);
            }
            static public int GetRowValInt32(DataRow r, String col, int defaultVal) { return GetRowValInt32(r, r.Table.Columns.IndexOf(col), defaultVal); }

            static public short GetRowValInt16(DataRow r, int col, short defaultVal)
            {
                Object retval = GetRowVal(r, col, defaultVal);

                return Convert.ToInt16(retval);
            }
            static public short GetRowValInt16(DataRow r, String col, short defaultVal) { return GetRowValInt16(r, r.Table.Columns.IndexOf(col), defaultVal); }

            static public byte GetRowValByte(DataRow r, int col, byte defaultVal)
            {
                Object retval = GetRowVal(r, col, defaultVal);

                return Convert.ToByte(retval);
            }

            static public byte GetRowValByte(DataRow r, string col, byte defaultVal)
            {
                return GetRowValByte(r, r.Table.Columns.IndexOf(col), defaultVal);
            }

            /// <summary>
            /// Uses the database-specific fixstr function to "fix" a string for usage in a SQL statement.
            /// </summary>
            /// <param name="InString">The string to prepare for insertion into a SQL statement.</param>
            /// <param name="handleNullsAndWrapQuotes">Whether NULLs should be returned as NULLs and quotes wrapped around valid strings.</param>
            /// <returns>The SQL-prepared string</returns>
            static public string DBFixString(string InString, bool handleNullsAndWrapQuotes = false)
            {
                if (InString == null) return (handleNullsAndWrapQuotes ? "NULL" : InString);
                if (InString.Length == 0) return (handleNullsAndWrapQuotes ? "''" : InString);

                String retval;
                switch (Settings.DatabaseType)
                {
                    case SqlDatabaseTypes.MSSQL: retval = CS_Utility_Lib.Utils.MSDBFixStr(InString); break;
                    case SqlDatabaseTypes.MySQL: retval = CS_Utility_Lib.Utils.MyDBFixStr(InString); break;
                    default: throw new Exception("Invalid database type.");
                }

                if (!handleNullsAndWrapQuotes) return retval;

                return String.Format("'{0}'", retval);
            }
            #endregion

            #region "GetKioskIdFromClientData"

            /// <summary>
            /// A ClientRequestData takes precedence. Otherwise the id is looked up from the names
            /// in the first row of CurrentClientData, which must exist and contain Kiosk_Name and
            /// Unit_Name. An id of 0 is treated as a failed lookup and throws.
            /// </summary>
            static public int GetKioskIdFromClientData()
            {
                if (Globals.CurrentClientRequest != null) return Globals.CurrentClientRequest.KioskID;
                
                DataRow dr = Globals.CurrentClientData.Rows[0];

                int retval = GetKioskId(
                    // 9.9.76 the Site_Name element is no longer contained in the unit update requests from MD+
                    (dr.Table.Columns.Contains("Site_Name") ? dr["Site_Name"].ToString() : null),


                    dr["Kiosk_Name"].ToString(),
                    dr["Unit_Name"].ToString()
                );

                if (retval == 0)
                {
                    throw new Exception("An invalid kiosk id was retrieved from the database in SELVITEC.Globals.UtilityFunctions.GetKioskIdFromClientData().");
                }

                return retval;
            }
            #endregion

            #region "GetDefaultProjId"
            /// <summary>
            /// Picks the first project of the site, in Project order, whose name patterns fit this
            /// kiosk. A project with both patterns empty is skipped. Every pattern that is set must
            /// match; kn is checked against the kiosk pattern and un against the unit pattern. When
            /// no project fits, the site's default_project_id is used. Any error is rethrown with
            /// the site id added to the front of the message.
            /// </summary>
            static public int GetDefaultProjId(int siteId, String kn, String un)
            {
                OdbcConnection DBConn = Globals.GlobalDBConn;

                int retval = 0;

                DataTable dtTmp;

                try
                {
                    String commandStr = Constants.DatabaseSelect + " project_id,kiosk_name_regex,unit_name_regex FROM tbl_project WHERE (site_id = " + siteId + ") ORDER BY Project";
                    dtTmp = CS_Utility_Lib.Database.Utils.GetDataTable(commandStr, DBConn);

                    // if regexes are set for the project, check if the kiosk and unit names match.
                    if (dtTmp != null)
                    {
                        // The compiled patterns stay cached for 480 minutes, which is 8 hours,
                        // from the first time the loop runs in this call.
                        var expMin = DateTime.Now.AddMinutes(480);
                        // nextRow counts down only to stop the loop after Rows.Count passes, while
                        // rowNum walks the rows forward from 0.
                        int nextRow = dtTmp.Rows.Count;
                        for (int rowNum = 0; --nextRow >= 0; rowNum++)
                        {

                            {
                                var dRow = dtTmp.Rows[rowNum];
                                try
                                {
                                    if ((dRow["kiosk_name_regex"] == null || dRow["kiosk_name_regex"] == DBNull.Value || dRow["kiosk_name_regex"].ToString().Length < 1) &&
                                        (dRow["unit_name_regex"] == null || dRow["unit_name_regex"] == DBNull.Value || dRow["unit_name_regex"].ToString().Length < 1))
                                    {
                                        continue;
                                    }


                                    var matches = false;
                                    // retval is set before the patterns are checked. If no project
                                    // matches and the site query then fails, the exception
                                    // rethrown from the catch means this leftover value is never
                                    // returned.
                                    retval = GetRowValInt32(dRow, 0, 0);

                                    String pidVal = retval.ToString();

                                    // Check Kiosk name
                                    String kRegex = GetRowValString(dRow, 1, String.Empty);
                                    Match m;
                                    if (kRegex.Length > 0)
                                    {
                                        // The cache key is the project id plus a suffix. A cached
                                        // Regex is reused only when its pattern text still equals
                                        // the database value, so a changed pattern is rebuilt at
                                        // once, without waiting for the cache entry to expire.
                                        String retString = pidVal + "regexK";

                                        Object o = GetCacheVar(retString);
                                        Regex r;
                                        if ((o == null) || (o.GetType() != typeof(Regex)) || (((Regex)o).ToString() != kRegex))
                                        {
                                            r = new Regex(kRegex);
                                            SetCacheVar(retString, r, expMin);
                                        }
                                        else
                                        {
                                            r = (Regex)o;
                                        }

                                        m = r.Match(kn);
                                        if (!m.Success) continue; // kiosk doesnt match, continue to next project
                                        matches = true;
                                    }

                                    // Check unit name
                                    String uRegex = GetRowValString(dRow, 2, String.Empty);
                                    if (uRegex.Length > 0)
                                    {
                                        String retString = pidVal + "regexU";

                                        Object o = GetCacheVar(retString);
                                        Regex r;
                                        if ((o == null) || (o.GetType() != typeof(Regex)) || (((Regex)o).ToString() != uRegex))
                                        {
                                            r = new Regex(uRegex);
                                            SetCacheVar(retString, r, expMin);
                                        }
                                        else
                                        {
                                            r = (Regex)o;
                                        }

                                        m = r.Match(un);
                                        if (!m.Success) continue; // unit doesnt match, continue to next project
                                        matches = true;
                                    }

                                    if (!matches) continue;

                                    // if the pattern already matches, use this project id
                                }
                                catch (Exception)
                                {
                                    // An invalid pattern, or a null kn or un passed to Match,
                                    // throws here. That project is then skipped and the remaining
                                    // rows are still tried.
                                    continue;
                                }

                                return retval;
                            }
                        }
                    }

                    // if none of the regexes match this kiosk, retrieve the default project id from the site
                    String commandString = Constants.DatabaseSelect + " default_project_id FROM tbl_site WHERE site_id=" + siteId;
                    Object o2 = CS_Utility_Lib.Database.Utils.GetDataObject(commandString, DBConn);

                    Exception ex = null;
                    if (o2 == null || o2 == DBNull.Value)
                    {
                        // InvalidDefaultProject decides the result when the site has no default
                        // project. If it sets ex, that exception is thrown.
                        retval = InvalidDefaultProject(ref ex, siteId);
                        if (ex != null) throw ex;
                    }
                    else
                    {
                        retval = Convert.ToInt32(o2);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message.Insert(0, "Could not get default Project id for Site id: " + siteId + "\n\n"));
                }
                finally
                {
                    DBConn = null;
                }

                return retval;
            }

            #endregion

            /// <summary>
            /// Runs only for Android clients with a ClientRequestData. It stores KNOXVersion as
            /// text, or NULL when it is null. A failure is logged as a warning and never thrown.
            /// </summary>
            static public void UpdateKioskKNOXVersion()
            {
                if (Globals.CurrentClientRequest == null) return;
                if (Globals.CurrentClientPlatform != ClientPlatforms.Android) return;

                var ver = Globals.CurrentClientRequest.KNOXVersion;
                Object ver_val = (ver == null) ? (Object)DBNull.Value : ver.ToString();

                var query = "UPDATE tbl_kiosk SET knox_version = ? WHERE kiosk_id = ?";

                try
                {
                    // The ODBC placeholders are positional, so the parameters must be added in the
                    // same order as the ? marks. The @ names play no part in matching.
                    using (var cmd = new OdbcCommand(query, Globals.GlobalDBConn))
                    {
                        cmd.Parameters.AddWithValue("@knox_version", ver_val);
                        cmd.Parameters.AddWithValue("@kiosk_id", Globals.CurrentClientRequest.KioskID);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    LogEvent("Failed to update knox version for kiosk id " + Globals.CurrentClientRequest.KioskID + ".\r\n\r\n" + ex.ToString(), EventLogEntryType.Warning);
                }
            }

            /// <summary>
            /// Reports whether the named driver has a subkey under ODBCINST.INI in the local
            /// machine registry. Any error gives false.
            /// </summary>
            static public bool OdbcDriverExists(String DriverName)
            {
                RegistryKey regKey = null;

                try
                {
                    regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\");

                    if (regKey == null) return false;

                    if (regKey.OpenSubKey(DriverName) == null) return false;

                    return true;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    // regKey is null when the open failed. The empty catch absorbs the exception
                    // from Close in that case.
                    try { regKey.Close(); }
                    catch { }

                    regKey = null;
                }
            }

            /// <summary>
            /// The lookup helpers below return 0 for no row and for any error, so 0 also means
            /// unknown to their callers. A DBNull result makes Convert throw, which is caught, so
            /// it also gives 0.
            /// </summary>
            static public int GetProjectIdFromKioskId(int KID)
            {
                OdbcConnection DBConn = Globals.GlobalDBConn;

                Object o = null;

                try
                {
                    o = CS_Utility_Lib.Database.Utils.GetDataObject("SELECT project_ID FROM tbl_kiosk WHERE kiosk_id = " + KID, DBConn);

                    if (o == null) return 0;

                    return Convert.ToInt32(o);
                }
                catch
                {
                    return 0;
                }
                finally
                {
                    DBConn = null;
                    o = null;
                }
            }

            static public int GetSiteIdFromProjectId(int PID)
            {
                OdbcConnection DBConn = Globals.GlobalDBConn;

                Object o = null;

                try
                {
                    o = CS_Utility_Lib.Database.Utils.GetDataObject("SELECT site_id FROM tbl_project WHERE project_id = " + PID, DBConn);

                    if (o == null)
                    {
                        return 0;
                    }

                    return Convert.ToInt32(o);
                }
                catch
                {
                    return 0;
                }
                finally
                {
                    DBConn = null;
                    o = null;
                }
            }

            static public int GetSiteIdFromKioskId(int KID)
            {
                OdbcConnection DBConn = Globals.GlobalDBConn;

                Object o = null;

                try
                {
                    o = CS_Utility_Lib.Database.Utils.GetDataObject("SELECT tbl_project.site_id FROM tbl_project INNER JOIN tbl_kiosk ON tbl_project.Project_ID = tbl_kiosk.project_ID WHERE tbl_kiosk.kiosk_id = " + KID, DBConn);

                    if (o == null)
                    {
                        return 0;
                    }

                    return Convert.ToInt32(o);
                }
                catch
                {
                    return 0;
                }
                finally
                {
                    DBConn = null;
                    o = null;
                }
            }

            /// <summary>
            /// Same query as the overload above, run inside the given transaction.
            /// </summary>
            static public int GetSiteIdFromKioskId(int KID, IDbTransaction dbt)
            {
                try
                {
                    var o = CS_Utility_Lib.Database.Utils.GetDataObject("SELECT tbl_project.site_id FROM tbl_project INNER JOIN tbl_kiosk ON tbl_project.Project_ID = tbl_kiosk.project_ID WHERE tbl_kiosk.kiosk_id = " + KID, dbt);

                    if (o == null) { return 0; }
                    return Convert.ToInt32(o);
                }
                catch
                {
                    return 0;
                }
            }

            static public int GetGroupIdFromSiteId(int SID)
            {
                OdbcConnection DBConn = Globals.GlobalDBConn;

                Object o = null;

                try
                {
                    o = CS_Utility_Lib.Database.Utils.GetDataObject("SELECT group_id FROM tbl_site WHERE site_id = " + SID, DBConn);

                    if (o == null) return 0;

                    return Convert.ToInt32(o);
                }
                catch
                {
                    return 0;
                }
                finally
                {
                    DBConn = null;
                    o = null;
                }
            }

            public enum LornetixGetInsertNameType
            {
                hb_mon_dev_device_name = 1,
                hb_mon_dev_valname = 2,
                hb_addlinfo_property_name = 3,
                hb_wmi_class_name = 4,
                kiosk_stats_category = 5,
                app_log_data_name = 6,
                mtbf_name = 7,
            }

            /// <param name="xType">The type of context this function is being called with</param>
            /// <param name="id1">If xType = app_log_data_name, pass the app_log_master_id.
            /// If xType = mtbf_name, pass the event type IDs
            /// If xType = everything else, leave this value empty</param>
            static public int LornetixGetInsertId(LornetixGetInsertNameType xType, string xValue, int?id1 = null)
            {
                return LornetixGetInsertId(GlobalDBConn, xType, xValue, id1);
            }

            static public int LornetixGetInsertId(OdbcConnection xConn, LornetixGetInsertNameType xType, string xValue, int?id1 = null)
            {
                return LornetixGetInsertId(ref xConn, xType, xValue, id1);
            }

            /// <summary>
            /// Wraps the lookup or insert in its own transaction on xConn: it commits on success,
            /// and on failure it rolls back and rethrows. Because it starts a transaction, xConn
            /// must not already be inside one.
            /// </summary>
            static public int LornetixGetInsertId(ref OdbcConnection xConn, LornetixGetInsertNameType xType, string xValue, int?id1 = null)
            {
                var transaction = xConn.BeginTransaction();
                try
                {
                    var result = LornetixGetInsertId(transaction, xType, xValue, id1);
                    transaction.Commit();
                    return result;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }

            #region "FormatSQLValue"

            /// <summary>
            /// Formats the DataRow value of the specified column as a SQL query-safe value.
            /// </summary>
            /// <param name="DR">The DataRow containing the specified column. If the column doesn't exist, this method returns SQLNULL.</param>
            /// <param name="ColumnName">The name of the column to query the value from.</param>
            /// <param name="DataType">The datatype to use within a SQL query.</param>
            /// <returns>
            /// <para>The SQLized value of the specified column.</para>
            /// <para>Uses the Globals.Constants.DatabaseNullString property to replace NULLS.</para>
            /// </returns>
            static public string FormatSQLValue(DataRow DR, string ColumnName, System.Data.SqlDbType DataType)
            {
                // A column that is not in the row is formatted as if its value were null, so it
                // becomes NULL.
                return FormatSQLValue(((DR.Table.Columns.Contains(ColumnName)) ? DR[ColumnName] : null), DataType);
            }


            /// <summary>
            /// Formats the DataRow value of the specified column as a SQL query-safe value.
            /// </summary>
            /// <param name="DR">The DataRow containing the specified column. If the column doesn't exist, this method returns SQLNULL.</param>
            /// <param name="ColumnName">The name of the column to query the value from.</param>
            /// <param name="DataType">The datatype to use within a SQL query.</param>
            /// <param name="DivideNumericBy">Numeric types are divided by this number first, if specified.</param>
            /// <returns>
            /// <para>The SQLized value of the specified column.</para>
            /// <para>Uses the Globals.Constants.DatabaseNullString property to replace NULLS.</para>
            /// </returns>
            static public string FormatSQLValue(DataRow DR, string ColumnName, System.Data.SqlDbType DataType, int DivideNumericBy)
            {
                return FormatSQLValue(((DR.Table.Columns.Contains(ColumnName)) ? DR[ColumnName] : null), DataType, DivideNumericBy);
            }
            

            /// <summary>
            /// Formats the object given as the specified datatype, to be used in a SQL query.
            /// </summary>
            /// <param name="Value">The variable to format.</param>
            /// <param name="DataType">The datatype to use within a SQL query.</param>
            /// <returns>
            /// <para>The SQLized value of the specified column.</para>
            /// <para>Uses the Globals.Constants.DatabaseNullString property to replace NULLS.</para>
            /// </returns>
            static public string FormatSQLValue(Object Value, System.Data.SqlDbType DataType)
            {
                return FormatSQLValue(Value, DataType, 0);
            }

            /// <summary>
            /// Formats the object given as the specified datatype, to be used in a SQL query.
            /// </summary>
            /// <param name="Value">The variable to format.</param>
            /// <param name="DataType">The datatype to use within a SQL query.</param>
            /// <param name="DivideNumericBy">Numeric types are divided by this number first, if specified.</param>
            /// <returns>
            /// <para>The SQLized value of the specified column.</para>
            /// <para>Uses the Globals.Constants.DatabaseNullString property to replace NULLS.</para>
            /// </returns>
            static public string FormatSQLValue(Object Value, System.Data.SqlDbType DataType, int DivideNumericBy)
            {
                if ((Value == null) || (Value == DBNull.Value))
                {
                    return Constants.DatabaseNullString;
                }

                long retval;
                long maxVal;

                switch (DataType)
                {
                    case SqlDbType.Int:
                    case SqlDbType.SmallInt:
                    case SqlDbType.BigInt:

                        retval = Convert.ToInt64(Value);
                        maxVal = 0;

                        switch (DataType)
                        {
                            case SqlDbType.Int:
                                // A UInt32 above int.MaxValue is reinterpreted bit for bit.
                                // Example: 4294967295 becomes -1 rather than being capped.
                                if (Value.GetType() == typeof(UInt32) && (UInt32)Value > int.MaxValue) { retval = (int)(UInt32)Value; } // convert UInt32Max to Int32
                                maxVal = int.MaxValue; break;
                            case SqlDbType.SmallInt: maxVal = short.MaxValue; break;
                            case SqlDbType.BigInt: maxVal = long.MaxValue; break;
                        }

                        if (DivideNumericBy != 0)
                        {
                            // Integer division truncates toward zero. Example: 7 divided by 2
                            // gives 3.
                            retval = retval / DivideNumericBy;
                        }

                        // Only values above the maximum are capped. Values below the minimum are
                        // returned as they are. Example: for SmallInt, 40000 gives 32767.
                        if (retval > maxVal)
                        {
                            return maxVal.ToString();
                        }

                        return retval.ToString();

                    case SqlDbType.DateTime:
                        // The value goes through its string form and is reparsed using the current
                        // culture before it is formatted, and the milliseconds are dropped.
                        return '\'' + Convert.ToDateTime(Value.ToString()).ToString(Constants.ISODateTime) + '\'';
                    
                    case SqlDbType.NText:
                    case SqlDbType.NVarChar:
                    case SqlDbType.UniqueIdentifier:
                        // DBFixString is called without its quote flag, so the quotes are added
                        // here. An empty string becomes ''.
                        return '\'' + DBFixString(Value.ToString()) + '\'';

                    default:
                        throw new ArgumentException("Unsupported value specified in SELVITEC.Globals.UtilityFunctions.FormatSQLValue.", "DataType");
                }
            }
            #endregion

            #region "ConvertIntArrayToCS"

            /// <summary>
            /// Converts an array of integers to a comma-separated string of the integer values.
            /// </summary>
            /// <param name="inArray">An array of integers to convert.</param>
            /// <returns>The comma separated value string of integers.</returns>
            static public string ConvertIntArrayToCS(int[] inArray)
            {
                // A null or empty array gives an empty string. Example: {1,2,3} gives 1,2,3.
                if ((inArray == null) || (inArray.Length == 0)) return String.Empty;

                StringBuilder retval = new StringBuilder();

                for (int i = 0; i < inArray.Length; i++)
                {
                    if (i > 0) retval.Append(Constants.Comma);
                    retval.Append(inArray[i]);
                }

                return retval.ToString();
            }
            #endregion "

            #region "TimeZone Processing"

            /// <summary>
            /// Reads the newest timezone row for the kiosk, by server_time_recvd_utc. The query
            /// uses TOP 1 on MSSQL and LIMIT 1 on MySQL. With no rows it returns
            /// KioskTimeZone.Empty. TimeZoneInfo is filled in only when the row is marked resolved.
            /// </summary>
            static public KioskTimeZone GetTimeZoneForKioskID(int KID)
            {
                String query = Constants.DatabaseSelect + " " + ((Settings.DatabaseType == SqlDatabaseTypes.MSSQL) ? "TOP 1 " : String.Empty) + "* FROM tbl_kiosk_timezone WHERE kiosk_id = " + KID + " ORDER BY server_time_recvd_utc DESC" + ((Settings.DatabaseType == SqlDatabaseTypes.MySQL) ? " LIMIT 1" : String.Empty);

                var dt = CS_Utility_Lib.Database.Utils.GetDataTable(query, Globals.GlobalDBConn);

                if ((dt == null) || (dt.Rows.Count < 1)) return KioskTimeZone.Empty;

                KioskTimeZone retVal = new KioskTimeZone();

                #region "Process Database Values"

                retVal.KioskID = KID;
                // Each of these conversions throws when its column holds DBNull.
                retVal.KioskTimeZoneBias = Convert.ToInt32(dt.Rows[0]["timezone_bias"]);
                retVal.KioskTimeZoneID = Convert.ToInt64(dt.Rows[0]["kiosk_timezone_id"]);
                retVal.KioskTimeZoneSysID = Convert.ToString(dt.Rows[0]["timezone_sys_id"]);
                retVal.KioskTimeZoneDispName = Convert.ToString(dt.Rows[0]["timezone_disp_name"]);
                retVal.TimeZoneRecievedTime = Convert.ToDateTime(dt.Rows[0]["server_time_recvd_utc"]);
                retVal.TimeZoneResolved = Convert.ToBoolean(dt.Rows[0]["timezone_resolved"]);
                #endregion

                if (retVal.TimeZoneResolved)
                {
                    retVal.TimeZoneInfo = KioskTimeZone.LookupTimeZoneInfo(retVal.KioskTimeZoneSysID);
                }

                return retVal;
            }
            #endregion

            #region "DBCommands"

            /// <summary>
            /// Get the active site count, disregarding if the DormeRo Server service is even running.
            /// </summary>
            /// <returns>The number of active sites, or zero (0) if an error occurs.</returns>
            static public int GetActiveSiteCount(ref OdbcConnection DBConn)
            {
                OdbcCommand odbcCmd = null;

                bool closeDBConn = false;

                Object o = null;

                try
                {
                    odbcCmd = new OdbcCommand("SELECT COUNT(site_id) FROM tbl_site WHERE active = 1", DBConn);

                    if (DBConn.State != ConnectionState.Open)
                    {
                        closeDBConn = true;
                        DBConn.Open();
                    }

                    o = odbcCmd.ExecuteScalar();

                    // A null result, a DBNull result, or a non-numeric result all give 0.
                    if ((o == null) || (o == DBNull.Value) || !CS_Utility_Lib.Utils.IsNumeric(o.ToString()))
                    {
                        return 0;
                    }

                    else return Convert.ToInt32(o.ToString());
                }
                catch (Exception ex)
                {
                    LogEvent("An error occurred while getting the site count.\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Warning);
                    return 0;
                }
                finally
                {
                    if (closeDBConn)
                    {
                        try
                        {
                            DBConn.Close();
                        }
                        catch { }
                    }

                    if (odbcCmd != null)
                    {
                        try
                        {
                            odbcCmd.Dispose();
                        }
                        catch { }

                        odbcCmd = null;
                    }

                    o = null;
                }
            }

            #endregion

            #region "LORNETIX ProcAccess Methods"

            /// <summary>
            /// Maps the current LORNETIXFunc to the access bit that governs it. version is always
            /// allowed. Any LORNETIXFunc that is not listed, including unknown, throws
            /// MissingMethodException.
            /// </summary>
            static public bool IsProcAllowed()
            {
                switch (Globals.CurrentProc)
                {
                    case LORNETIXFunc.version:
                        return true;

                    case LORNETIXFunc.mon_kiosk_heartbeat:
                        return IsProcAllowed(LORNETIXProcAccess.Heartbeat);

                    case LORNETIXFunc.mon_kiosk_event_query:
                        return IsProcAllowed(LORNETIXProcAccess.EventStandard) || IsProcAllowed(LORNETIXProcAccess.EventUrgent);
                    case LORNETIXFunc.mon_kiosk_event_upload:
                        return IsProcAllowed(LORNETIXProcAccess.EventStandard);
                    case LORNETIXFunc.mon_kiosk_event_urgent_upload:
                        return IsProcAllowed(LORNETIXProcAccess.EventUrgent);

                    case LORNETIXFunc.upd_con_update_needed:
                    case LORNETIXFunc.upd_sys_update_needed:
                    case LORNETIXFunc.upd_get_guid:
                    case LORNETIXFunc.upd_con_list_custom:
                    case LORNETIXFunc.upd_con_list_stdcomp:
                    case LORNETIXFunc.upd_sys_list_stdcomp:
                        return IsProcAllowed(LORNETIXProcAccess.ContentUpdate);
                    case LORNETIXFunc.upd_file_log:
                    case LORNETIXFunc.upd_con_update_complete:
                    case LORNETIXFunc.upd_sys_update_complete:
                        return IsProcAllowed(LORNETIXProcAccess.AllProcs);

                    case LORNETIXFunc.upd_file_audit:
                        return IsProcAllowed(LORNETIXProcAccess.FileAudit);

                    case LORNETIXFunc.stat_save_summary:
                    case LORNETIXFunc.stat_save_detail:
                    case LORNETIXFunc.stat_save_surveys:
                        return IsProcAllowed(LORNETIXProcAccess.StatisticsStandard);

                    case LORNETIXFunc.server_command:
                    case LORNETIXFunc.screen_capture:
                        return IsProcAllowed(LORNETIXProcAccess.ServerCommands);

                    case LORNETIXFunc.app_log_master:
                    case LORNETIXFunc.app_log_data:
                        return IsProcAllowed(LORNETIXProcAccess.AppLogs);

                    case LORNETIXFunc.register_push_id:
                    case LORNETIXFunc.perform_push_test:
                        return IsProcAllowed(LORNETIXProcAccess.AllProcs);
                }

                throw new MissingMethodException("LORNETIXFunc", Globals.CurrentProc.ToString());
            }

            /// <summary>
            /// With no client data rows and no ClientRequestData, there is no kiosk to check, and
            /// the answer is true. Otherwise the kiosk id comes from the request, or from the
            /// client data.
            /// </summary>
            static public bool IsProcAllowed(LORNETIXProcAccess proc)
            {
                if ((Globals.CurrentClientData == null) || (Globals.CurrentClientData.Rows.Count < 1))
                {
                    if (Globals.CurrentClientRequest == null)
                    {
                        return true;
                    }
                }

                int KID = ((Globals.CurrentClientRequest != null) ? Globals.CurrentClientRequest.KioskID : GetKioskIdFromClientData());

                return IsProcAllowed(KID, proc);
            }

            /// <summary>
            /// kiosk_server_access is read as a bit mask in which a set bit blocks access. The call
            /// returns false when the bit for proc, or the AllProcs bit, is set. A missing or
            /// unparseable value is treated as 0, which allows everything.
            /// </summary>
            static public bool IsProcAllowed(int KID, LORNETIXProcAccess proc)
            {
                String commandString = "SELECT kiosk_server_access FROM tbl_kiosk WHERE kiosk_id = " + KID;
                var v = CS_Utility_Lib.Database.Utils.GetDataObject(commandString, Globals.GlobalDBConn);

                Int64 pAccess;
                if (!(Int64.TryParse(v + "", out pAccess))) pAccess = 0;

                var bf = new BitField(pAccess);
                return (!bf[(long)proc] && !bf[(long)LORNETIXProcAccess.AllProcs]);
            }
            #endregion

            #region "ADOFunctions"

            public static class ADOFunctions
            {
                /// <summary>
                /// Builds a client-side ADO recordset with one field per DataTable column, then
                /// copies in every row. On failure it returns false and passes back the exception.
                /// The fields must all be appended before Open, and rows can only be added after
                /// Open.
                /// </summary>
                public static bool DataTableToADORecordset(DataTable dt, out Recordset adors, out Exception exc)
                {
                    adors = null;
                    exc = null;

                    // Returns a Recordset based on this DataTable.
                    // This one's a little tricky because you must enumerate
                    // the fields by type and add them to the fields collection.
                    // Following that, only then can you open the Recordset so
                    // it can support AddNew and Update operations.

                    try
                    {
                        adors = new ADODB.Recordset();
                        adors.CursorLocation = ADODB.CursorLocationEnum.adUseClient;

                        // need to create the Fields collection by type translation
                        // here, since ADO doesn't allow us to clone an existing type.
                        // We can, however, interrogate the schema of this DataTable
                        // and build us a Recordset from it.
                        foreach (DataColumn dc in dt.Columns)
                            adors.Fields.Append(dc.ColumnName,
                                TranslateTypeToADOType(dc.DataType, dc.MaxLength),
                                dc.MaxLength,
                                ((dc.AllowDBNull) ? ADODB.FieldAttributeEnum.adFldIsNullable :
                                    ADODB.FieldAttributeEnum.adFldUnspecified), // *not* IsNullable
                                null);

                        // open the Recordset however, so we can
                        // AddNew, Update and use other methods
                        adors.Open(Missing.Value, Missing.Value, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockOptimistic, 0);


                        // finally spin through the DataTable here, and get each row
                        // to add it to the Recordset.
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Values are assigned by column index, which works because the fields
                            // were appended in the same order as the DataTable columns.
                            adors.AddNew(Missing.Value, Missing.Value);
                            for (int i = 0; i < dt.Columns.Count; i++)
                                adors.Fields[i].Value = dr[i];
                        }
                        return true;
                    }
                    catch (Exception e)
                    {
                        adors = null;
                        exc = e;
                        return false;
                    }
                }

                /// <summary>
                /// Maps CLR column types to ADO types. Strings longer than 255 become
                /// adLongVarChar, and Decimal maps to adCurrency. The string switch below checks
                /// the same types again, and anything unmatched becomes adVarChar.
                /// </summary>
                private static ADODB.DataTypeEnum TranslateTypeToADOType(Type columnType, int MaxLength)
                {
                    if (columnType == typeof(System.Int64))
                        return ADODB.DataTypeEnum.adBigInt;

                    if (columnType == typeof(System.Byte[]))
                        return ADODB.DataTypeEnum.adBinary;

                    if (columnType == typeof(System.Boolean))
                        return ADODB.DataTypeEnum.adBoolean;

                    if (columnType == typeof(System.String))
                        if (MaxLength > 255) return ADODB.DataTypeEnum.adLongVarChar;
                        else return ADODB.DataTypeEnum.adVarChar;

                    if (columnType == typeof(System.Decimal))
                        return ADODB.DataTypeEnum.adCurrency;

                    if (columnType == typeof(System.DateTime))
                        return ADODB.DataTypeEnum.adDate;

                    if (columnType == typeof(System.Double))
                        return ADODB.DataTypeEnum.adDouble;

                    if (columnType == typeof(System.Guid))
                        return ADODB.DataTypeEnum.adGUID;

                    if (columnType == typeof(System.Int32))
                        return ADODB.DataTypeEnum.adInteger;

                    if (columnType == typeof(System.Single))
                        return ADODB.DataTypeEnum.adSingle;

                    if (columnType == typeof(System.Int16))
                        return ADODB.DataTypeEnum.adSmallInt;

                    if (columnType == typeof(System.SByte))
                        return ADODB.DataTypeEnum.adTinyInt;

                    if (columnType == typeof(System.UInt64))
                        return ADODB.DataTypeEnum.adUnsignedBigInt;

                    if (columnType == typeof(System.UInt32))
                        return ADODB.DataTypeEnum.adUnsignedInt;

                    if (columnType == typeof(System.UInt16))
                        return ADODB.DataTypeEnum.adUnsignedSmallInt;

                    if (columnType == typeof(System.Byte))
                        return ADODB.DataTypeEnum.adUnsignedTinyInt;

                    if (columnType == typeof(System.Char))
                        return ADODB.DataTypeEnum.adVarChar;

                    String val = columnType.UnderlyingSystemType.ToString();
                    
                    switch (val)
                    {
                        case ("System.Boolean"):
                            return ADODB.DataTypeEnum.adBoolean;

                        case ("System.Byte"):
                            return ADODB.DataTypeEnum.adUnsignedTinyInt;

                        case ("System.Char"):
                            return ADODB.DataTypeEnum.adVarChar;

                        case ("System.DateTime"):
                            return ADODB.DataTypeEnum.adDate;

                        case ("System.Decimal"):
                            return ADODB.DataTypeEnum.adCurrency;

                        case ("System.Double"):
                            return ADODB.DataTypeEnum.adDouble;

                        case ("System.Int16"):
                            return ADODB.DataTypeEnum.adSmallInt;

                        case ("System.Int32"):
                            return ADODB.DataTypeEnum.adInteger;

                        case ("System.Int64"):
                            return ADODB.DataTypeEnum.adBigInt;

                        case ("System.SByte"):
                            return ADODB.DataTypeEnum.adTinyInt;

                        case ("System.Single"):
                            return ADODB.DataTypeEnum.adSingle;

                        case ("System.UInt16"):
                            return ADODB.DataTypeEnum.adUnsignedSmallInt;

                        case ("System.UInt32"):
                            return ADODB.DataTypeEnum.adUnsignedInt;

                        case ("System.UInt64"):
                            return ADODB.DataTypeEnum.adUnsignedBigInt;

                        case ("System.String"):
                            return ADODB.DataTypeEnum.adVarChar;

                        default:
                            return ADODB.DataTypeEnum.adVarChar;
                    }
                }

                /// <summary>
                /// Fills a new DataTable named "xmlrecords" from the recordset through an OLE DB
                /// adapter. On failure dt is null and the exception is passed back.
                /// </summary>
                public static bool ADORecordsetToDataTable(Recordset adors, out DataTable dt, out Exception exc)
                {
                    OleDbDataAdapter adapter = null;
                    dt = null;  // overwritten if it succeeds
                    exc = null;

                    try
                    {
                        adapter = new OleDbDataAdapter();

                        dt = new DataTable("xmlrecords");
                        adapter.Fill(dt, adors);

                        return true;
                    }
                    catch (Exception e)
                    {
                        exc = e;
                        dt = null;
                        return false;
                    }
                    finally
                    {
                        if (adapter != null)
                        {
                            adapter.Dispose();
                            adapter = null;
                        }
                    }
                }

                /// <summary>
                /// Loads a recordset from its XML form: the text is written into an ADO stream, the
                /// stream is rewound to 0 so that Open reads from the start, and the recordset is
                /// opened from it. The stream is closed before returning.
                /// </summary>
                public static Recordset ADOXmlToRecordset(String xml)
                {
                    Recordset rst = new Recordset();
                    ADODB.Stream stream = new ADODB.Stream();

                    stream.Open(Missing.Value, ConnectModeEnum.adModeUnknown, StreamOpenOptionsEnum.adOpenStreamUnspecified, String.Empty, String.Empty);
                    stream.WriteText(xml, StreamWriteEnum.adWriteChar);
                    stream.Position = 0;

                    rst.Open(stream, Missing.Value, CursorTypeEnum.adOpenKeyset, LockTypeEnum.adLockPessimistic, 1);

                    stream.Close();

                    return rst;
                }

                /// <summary>
                /// Saves the recordset as XML into an ADO stream, rewinds the stream, and reads all
                /// of it back as text.
                /// </summary>
                public static String ADORecordsetToXml(Recordset rst)
                {
                    String xmlString = String.Empty;

                    ADODB.Stream stream = new ADODB.Stream();
                    stream.Open(Missing.Value, ConnectModeEnum.adModeUnknown, StreamOpenOptionsEnum.adOpenStreamUnspecified, String.Empty, String.Empty);

                    rst.Save(stream, PersistFormatEnum.adPersistXML);

                    stream.Position = 0;

                    xmlString = stream.ReadText((int)ADODB.StreamReadEnum.adReadAll);

                    stream.Close();

                    return xmlString;
                }
            }
            #endregion "
        }
        #endregion

    }

}
