/*
 * Reads typed values from DataRows with defaults for null and DBNull, builds comma lists and SQL
 * literals, assembles UPDATE and INSERT text in SqlUpdateInsert, runs statements with positional ?
 * parameters, and reads or sets ODBC driver pooling in the registry. GetDBConnection builds an
 * unopened OdbcConnection from the global INI config; callers open and dispose it, as
 * GetNameFromNameId does. Escaping and the row-count query branch on Settings.DataBaseType, and
 * SmartFixStr throws for a non-empty string under any type but MSSQL or MySQL. SqlUpdateInsert
 * keeps pending column/value pairs until its next Update or Insert, which empties them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Odbc;
using System.Configuration;
using System.IO;
using System.Globalization;
using Microsoft.Win32;
using CS_Utility_Lib;
using CS_Utility_Lib.Database;


using serverlib;

namespace serverlib.Database
{
    /// <summary>
    /// Every member is static apart from the two nested classes, which carry their own per-instance
    /// state.
    /// </summary>
    public class UtilityFunctions
    {
        /// <summary>
        /// Separator placed between items by the array-to-list converters, with none before the
        /// first item.
        /// </summary>
        internal const string Comma = ",";
        /// <summary>
        /// Quote character wrapped around GUIDs and string values when they are written as SQL
        /// literals.
        /// </summary>
        internal const string SingleTick = @"'";

        //---------------------
        #region Database Utilities
        //---------------------
        /// <summary>
        /// Gets the typed value.
        /// </summary>
        /// <typeparam name="T">Type of the T.</typeparam>
        /// <param name="val">The val.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static T GetTypedValue<T>(object val, T defaultVal) where T : class
        {
            // Any cast failure is caught and turned into defaultVal instead of propagating, so a
            // boxed int asked for as string gives defaultVal.
            try
            {
                // Both a CLR null and a database DBNull count as missing.
                if (val == null || val == DBNull.Value) return defaultVal;
                return (T)val;
            }
            catch (Exception)
            {
                return defaultVal;
            }

        }

        /// <summary>
        /// Gets the typed value.
        /// </summary>
        /// <typeparam name="T">Type of the T.</typeparam>
        /// <param name="val">The val.</param>
        /// <returns></returns>
        public static T GetTypedValue<T>(object val) where T : class
        {
            // default(T) is null under the class constraint, so a missing or mistyped value comes
            // back as null.
            return GetTypedValue<T>(val, default(T));
        }
        /// <summary>
        /// Unboxes val to T?, mapping null, DBNull and failed casts to an empty nullable. Unboxing
        /// needs the exact type: a boxed int read as int? succeeds, but a boxed long read as int?
        /// throws, is caught, and gives no value.
        /// </summary>
        public static Nullable<T> GetTypedNullable<T>(object val)
            where T : struct
        {

            try
            {
                if (val == null || val == DBNull.Value) return default(Nullable<T>);
                else return ((Nullable<T>)val);
            }
            catch (Exception)
            {
                return default(Nullable<T>);
            }
        }
        /// <summary>
        /// Same lookup, but an empty result is replaced by defaultVal, so the returned nullable
        /// always has a value.
        /// </summary>
        public static Nullable<T> GetTypedNullable<T>(object val,T defaultVal)
            where T : struct
        {
            Nullable<T> ret = GetTypedNullable<T>(val);

            if (!ret.HasValue) ret = new Nullable<T>(defaultVal);

            return ret;
        }
        /// <summary>
        /// Gets the val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static object GetRowVal(DataRow r, int col, object defaultVal)
        {
            // Indexes by ordinal; an out-of-range ordinal makes the DataRow indexer throw, and
            // nothing here catches it.
            object val = r[col];
            if (val == null || val == DBNull.Value)
            {   //--  it's not there, return the default --
                return defaultVal;
            }
            else return val;

        }

        /// <summary>
        /// Gets the val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static object GetRowVal(DataRow r, String col, object defaultVal)
        {
            // IndexOf returns -1 for an unknown column name, and that -1 is passed on to the
            // ordinal overload's indexer; the other name-based overloads below resolve names the
            // same way.
            int iVal = r.Table.Columns.IndexOf(col);
            return GetRowVal(r, iVal, defaultVal);
        }

        /// <summary>
        /// Gets the val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <returns></returns>
        public static object GetRowVal(DataRow r, int col)
        {
            // Missing values come back as null.
            return GetRowVal(r, col, null);
        }

        /// <summary>
        /// Gets the val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <returns></returns>
        public static object GetRowVal(DataRow r, String col)
        {
            return GetRowVal(r, col, null);
        }

        /// <summary>
        /// Gets the val string.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static string GetRowValString(DataRow r, int col, string defaultVal)
        {
            // defaultVal may itself be null, so a missing cell gives null when no default is
            // supplied.
            object oVal = GetRowVal(r, col, defaultVal);
            // The cast is direct: a non-string cell such as an int throws InvalidCastException
            // rather than being converted.
            if (oVal == null) return null;
            else return (string)oVal;
        }

        /// <summary>
        /// Gets the val string.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static string GetRowValString(DataRow r, String col, string defaultVal)
        {
            int iVal = r.Table.Columns.IndexOf(col);
            return GetRowValString(r, iVal, defaultVal);
        }

        /// <summary>
        /// Gets the Row's int32 Val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static int GetRowValInt32(DataRow r, int col, int defaultVal)
        {
            // A missing cell becomes the boxed defaultVal, which Convert.ToInt32 returns
            // unchanged. Other values are converted: the string "12" gives 12, a decimal 3.5
            // rounds to 4, and anything outside the Int32 range throws OverflowException.
            object val = GetRowVal(r, col, defaultVal);
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// Gets the Row's int32 val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static int GetRowValInt32(DataRow r, String col, int defaultVal)
        {
            int iVal = r.Table.Columns.IndexOf(col);
            return GetRowValInt32(r, iVal, defaultVal);
        }

        /// <summary>
        /// Gets the Row's int16 Val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static Int16 GetRowValInt16(DataRow r, int col, Int16 defaultVal)
        {
            // Same path as GetRowValInt32 but with the Int16 range, so a stored 40000 throws
            // OverflowException.
            object val = GetRowVal(r, col, defaultVal);
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Gets the Row's int16 val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static Int16 GetRowValInt16(DataRow r, String col, Int16 defaultVal)
        {
            int iVal = r.Table.Columns.IndexOf(col);
            return GetRowValInt16(r, iVal, defaultVal);
        }

        /// <summary>
        /// Gets the Row's byte Val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static byte GetRowValByte(DataRow r, int col, byte defaultVal)
        {
            // Convert.ToByte accepts 0 to 255; a stored 256 or -1 throws OverflowException.
            object val = GetRowVal(r, col, defaultVal);
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Gets the Row's byte val.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static byte GetRowValByte(DataRow r, String col, byte defaultVal)
        {
            int iVal = r.Table.Columns.IndexOf(col);
            return GetRowValByte(r, iVal, defaultVal);
        }

        /// <summary>
        /// Gets the row val date time.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static DateTime GetRowValDateTime(DataRow r, int col, DateTime defaultVal)
        {
            // Only a cell whose runtime type is exactly DateTime is returned. No parsing is done,
            // so a date stored as text gives defaultVal.
            object val = GetRowVal(r, col, defaultVal);
            if (val == null || val.GetType() != typeof(DateTime)) return defaultVal;

            try
            {
                return (DateTime)val;
            }
            catch (InvalidCastException)
            {
            }

            return defaultVal;
        }

        /// <summary>
        /// Guid.Empty stands for no value when the caller gives no default.
        /// </summary>
        public static Guid GetRowValGuid(DataRow r, String col)
        {
            return GetRowValGuid(r, col, Guid.Empty);
        }
        public static Guid GetRowValGuid(DataRow r, String col, Guid defaultVal)
        {
            // The column is looked up by name directly on the row, so an unknown name makes the
            // indexer throw instead of giving the default.
            if (r[col] == null || r[col] == DBNull.Value) return defaultVal ;

            try
            {
                // The cell goes through its text form, so both Guid cells and strings in a GUID
                // format are accepted; text that does not parse lands in the catch and gives
                // defaultVal.
                return new Guid(r[col].ToString());
            }
            catch (Exception)
            {
                return defaultVal;
            }
        }
        

        /// <summary>
        /// Gets the row val date time.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="col">The col.</param>
        /// <param name="defaultVal">The default val.</param>
        /// <returns></returns>
        public static DateTime GetRowValDateTime(DataRow r, String col, DateTime defaultVal)
        {
            int iVal = r.Table.Columns.IndexOf(col);
            return GetRowValDateTime(r, iVal, defaultVal);
        }

        /// <summary>
        /// Converts the int array to CS.
        /// </summary>
        /// <param name="inArray">In array.</param>
        /// <returns></returns>
        public static string ConvertIntArrayToCS(int[] inArray)
        {
            // Covers the whole array; a null array throws at Length.
            return ConvertIntArrayToCS(inArray, 0, inArray.Length);
        }

        /// <summary>
        /// Converts the int array to CS.
        /// </summary>
        /// <param name="inArray">In array.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        public static string ConvertIntArrayToCS(int[] inArray, int startIndex, int count)
        {

            StringBuilder _tempStr = new StringBuilder();

            // The loop stops after count items or at the array's end, whichever comes first: for
            // {5,6,7,8} with startIndex 1 and count 5 the output is "6,7,8". A count of zero or a
            // startIndex past the end gives an empty string.
            for (int i = startIndex; (i - startIndex) < count && i < inArray.Length; i++)
            {
                // The separator goes before every item except the first, so there is no trailing
                // comma.
                if (i > startIndex) _tempStr.Append(Comma);
                _tempStr.Append(inArray[i]);
            }

            return _tempStr.ToString();
        }//end ConvertIntArrayToCS()


        /// <summary>
        /// Converts the GUID array to CS.
        /// </summary>
        /// <param name="inArray">In array.</param>
        /// <returns></returns>
        public static string ConvertGuidArrayToCS(Guid[] inArray)
        {
            // Each GUID is written in single quotes, so GUIDs a and b become 'a','b'. The
            // separator rule matches ConvertIntArrayToCS, and an empty array gives an empty
            // string.
            StringBuilder _tempStr = new StringBuilder();

            for (int i = 0; i <  inArray.Length; i++)
            {
                if (i > 0) _tempStr.Append(Comma);
                _tempStr.Append(SingleTick);
                _tempStr.Append(inArray[i].ToString());
                _tempStr.Append(SingleTick);
            }

            return _tempStr.ToString();
        }//end ConvertGuidArrayToCS()

        //-------------------------
        #endregion
        //-------------------------

        //----------------------
        #region Database Connections and utilites
        //----------------------

        public class ColNameVal
        {
            /// <summary>
            /// Column name, pasted verbatim into the generated SQL.
            /// </summary>
            public string name;
            /// <summary>
            /// Value as finished SQL literal text, already quoted and escaped or the bare NULL
            /// keyword, as Add prepares it; Update and Insert insert it unchanged.
            /// </summary>
            public string val;
            public ColNameVal() { }
            public ColNameVal( string n, string v)
            {
                name = n;
                val = v;
            }
        }

        /// <summary>
        /// Collects column/value pairs and turns them into a single UPDATE or INSERT statement.
        /// Each statement runs on dbTran whenever it is set, otherwise on dbConn.
        /// </summary>
        public class SqlUpdateInsert
        {
            public IDbConnection dbConn;
            public IDbTransaction dbTran;
            /// <summary>
            /// Pending pairs in Add order; that order fixes the column order of an INSERT. Each
            /// Update or Insert empties the list.
            /// </summary>
            public List<ColNameVal> _vals = new List<ColNameVal>();

            /// <summary>
            /// Connection mode: a closed connection is opened here, so the caller may pass it
            /// either way; this class never closes it.
            /// </summary>
            public SqlUpdateInsert( IDbConnection conn)
            {
                dbConn = conn;
                if (dbConn.State != ConnectionState.Open)
                {
                    dbConn.Open();
                }
                dbTran = null;
            }
            /// <summary>
            /// Transaction mode: dbConn stays null, so every statement goes through the
            /// transaction's connection.
            /// </summary>
            public SqlUpdateInsert( IDbTransaction tran)
            {
                dbConn = null;
                dbTran = tran;
            }

            /// <summary>
            /// Non-null strings are escaped by SmartFixStr without wrapping and then quoted here.
            /// Null becomes the bare NULL keyword, so Add("name", null) produces name=NULL.
            /// </summary>
            public void Add( string colName, string colVal)
            {
                if (colVal != null)
                {
                    _Add(colName, "'" + SmartFixStr(colVal) + "'");
                }
                else
                {
                    _Add(colName, "NULL");
                }
            }
            public void Add( string colName, int colVal)
            {
                _Add(colName, colVal.ToString());
            }
            public void Add( string colName, long colVal)
            {
                _Add(colName, colVal.ToString());
            }
            /// <summary>
            /// Invariant culture keeps the decimal point a dot, so 1.5 is written as 1.5 even where
            /// the current culture would write 1,5.
            /// </summary>
            public void Add( string colName, float colVal)
            {
                _Add(colName, colVal.ToString(CultureInfo.InvariantCulture));
            }
            public void Add( string colName, double colVal)
            {
                _Add(colName, colVal.ToString(CultureInfo.InvariantCulture));
            }
            public void Add( string colName, DateTime colVal)
            {
                // Dates are written as quoted text in a year-first form with a T separator, no
                // fractional seconds and no zone.
                _Add(colName, "'" + colVal.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            }

            private void _Add( string colName, string colVal)
            {
                _vals.Add(new ColNameVal(colName, colVal));
            }
            public void Clear()
            {
                _vals.Clear();
            }
            /// <summary>
            /// Counts the rows that match whereClause, then updates them when at least one exists
            /// or inserts when none do. Returns true only when it inserted. whereClause is always
            /// appended after WHERE here, so it must be a complete condition.
            /// </summary>
            public bool UpdateInsert( string tbl, string whereClause)
            {
                string selectSQL = "SELECT COUNT(*) FROM " + tbl + " WHERE " + whereClause;
                // The driver decides the boxed type of COUNT(*), so the result is widened with
                // Convert.ToInt64 before the comparison.
                long numRec = Convert.ToInt64(dbTran != null ? CS_Utility_Lib.Database.Utils.GetDataObject(selectSQL, dbTran): CS_Utility_Lib.Database.Utils.GetDataObject(selectSQL, dbConn));

                if (numRec > 0) // record exists so we will update instead
                {
                    Update(tbl, whereClause);
                    return false;
                }
                else // record doesn't exist so we insert
                {
                    Insert(tbl);
                    return true;
                }
            }

            public void Update( string tbl, string whereClause)
            {
                StringBuilder update = new StringBuilder(4096);
                update.Append("UPDATE ");
                update.Append(tbl);
                update.Append(" SET ");
                // Each pair becomes name=value followed by a comma.
                foreach (ColNameVal cv in _vals)
                {
                    update.Append(cv.name);
                    update.Append('=');
                    update.Append(cv.val);
                    update.Append(',');
                }
                // Drops the last comma. With no pairs this would cut the space after SET instead,
                // so at least one Add must come before Update.
                update.Remove(update.Length - 1, 1);
                // A null whereClause leaves the statement without WHERE, so every row of the table
                // is updated.
                if (whereClause != null)
                {
                    update.Append(" WHERE ");
                    update.Append(whereClause);
                }
                // Pairs are cleared before the statement runs, so the object is empty afterwards
                // even when execution throws.
                Clear();
                string sql = update.ToString();
                if (dbTran != null)
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sql, dbTran );
                else
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sql, dbConn );

            }

            public void Insert(string tbl)
            {
                StringBuilder insert = new StringBuilder(4096);
                insert.Append("INSERT INTO ");
                insert.Append(tbl);
                insert.Append(" (");
                // Names and values are written in the same list order, so the nth column gets the
                // nth value.
                foreach (ColNameVal cv in _vals)
                {
                    insert.Append(cv.name);
                    insert.Append(',');
                }
                // Overwrites the trailing comma with the closing parenthesis; like Update, this
                // needs at least one pair.
                insert[insert.Length - 1] = ')';
                insert.Append(" VALUES (");
                foreach (ColNameVal cv in _vals)
                {
                    insert.Append(cv.val);
                    insert.Append(',');
                }
                insert[insert.Length - 1] = ')';
                // Cleared before execution, following the same rule as Update.
                Clear();
                string sql = insert.ToString();
                if (dbTran != null)
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery( sql,  dbTran);
                else
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery( sql,  dbConn);
            }
        }

        /// <summary>
        /// Determines whether the specified driver name exists.
        /// </summary>
        /// <param name="DriverName">Name of the driver.</param>
        /// <returns>
        ///   <c>true</c> if the specified driver name exists; otherwise, <c>false</c>.
        /// </returns>
        public static bool OdbcDriverExists(string DriverName)
        {
            // Root key under which each installed ODBC driver has a subkey named after it.
            const string INI_Key = "SOFTWARE\\ODBC\\ODBCINST.INI\\";

            RegistryKey readKey = null;

            // True only when both the root key and a subkey named DriverName open. Any exception,
            // including a lack of access rights, yields false.
            try
            {
                // Open Registry
                readKey = Registry.LocalMachine.OpenSubKey(INI_Key);

                // Check registry for assertions
                if (readKey == null)
                    return false;
                if (readKey.OpenSubKey(DriverName) == null)
                    return false;

                // Pass muster
                return true;
            }
            catch
            {
                // Default to false... 
                //  Note we could fail for access rights.
                return false;
            }
            finally
            {
                // Clean up
                try
                { readKey.Close(); }
                catch { }
                // Close above throws when no key was opened; the empty catch absorbs that, so the
                // finally block never replaces the returned value.
                readKey = null;
            }


        }//end OdbcDriverExists()

        /// <summary>
        /// Gets the DB connection.
        /// </summary>
        /// <returns></returns>
        public static OdbcConnection GetDBConnection()
        {
            IniFile confFile;

            //-------------------------
            //-- Get the INI file were from...
            //-------------------------
            confFile = Globals.LORNETIXIniConfigFile;
            //-------------------------

            ///////////////
            //Attach to odbc
            if (confFile == null) throw new NullReferenceException("Configuration file could not be opened.");

            string sql_server, sql_db, sql_user, sql_pass, sql_odbc_driver_override;

            // Values come from the INI file's unnamed section. Each of the four required values
            // throws NullReferenceException, naming its key, when it is null or empty. A read
            // error also ends here, because iniGetString returns the empty default.
            sql_server = iniGetString(confFile, string.Empty, "sql_server", string.Empty);
            if (sql_server == null || sql_server.Length == 0) throw new NullReferenceException("SQL Server name (sql_server) is Empty");

            sql_db = iniGetString(confFile, string.Empty, "sql_db", string.Empty);
            if (sql_db == null || sql_db.Length == 0) throw new NullReferenceException("SQL Server database (sql_db) is Empty");

            sql_user = iniGetString(confFile, string.Empty, "sql_user", string.Empty);
            if (sql_user == null || sql_user.Length == 0) throw new NullReferenceException("SQL Server User (sql_user) is Empty");

            sql_pass = iniGetString(confFile, string.Empty, "sql_pass", string.Empty);
            if (sql_pass == null || sql_pass.Length == 0) throw new NullReferenceException("SQL Server Password (sql_pass) is Empty");

            // Optional; when the key is absent the value stays null and is passed on as null.
            sql_odbc_driver_override = iniGetString(confFile, string.Empty, "odbc_driver_override", null);

            //  Get rid of the confFile Object. Release Lock on File
            try
            {
                confFile = null;
            }
            catch { }

            //-------------------------
            //-- Get the connection string
            //-------------------------
            string connString = Settings.GetConnectString(Settings.DataBaseType, sql_server, sql_db, sql_user, sql_pass, sql_odbc_driver_override);

            //-------------------------
            //--  Create the new connection object...
            //-------------------------
            OdbcConnection retConn = new OdbcConnection(connString);

            // Returned unopened; the caller must Open and dispose it.
            return retConn;
        }

        /// <summary>
        /// Determines whether [is driver pooled] [the specified driver].
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        ///   <c>true</c> if [is driver pooled] [the specified driver]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDriverPooled(string driver)
        {
            // Checks both the native registry view and the Wow6432Node view, which holds 32-bit
            // drivers on 64-bit Windows.
            string[] keys = { @"SOFTWARE\ODBC\ODBCINST.INI\" + driver, @"SOFTWARE\Wow6432Node\ODBC\ODBCINST.INI\" + driver };

            // Becomes true only after at least one key is found with a positive timeout.
            bool result = false;

            foreach (string regKeyPath in keys)
            {
                using ( RegistryKey readKey = Registry.LocalMachine.OpenSubKey(regKeyPath) )
                {
                    if (readKey == null) continue;

                    // A missing CPTimeout reads as "0". A value stored as a non-string registry
                    // type gives null from the as cast, and TryParse rejects that.
                    string timeout = readKey.GetValue("CPTimeout", "0") as string;

                    int iTimeout;

                    // Any key that is present with an unparsable or non-positive timeout makes the
                    // answer false at once, so true means every present key has pooling on. If the
                    // first key holds "60" and the second "0", the result is false; if only the
                    // first key exists with "60", the result is true.
                    if (!Int32.TryParse(timeout, out iTimeout) || iTimeout <= 0)
                        return false;

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Enables the driver pooling.
        /// </summary>
        /// <param name="driver">The driver.</param>
        public static void EnableDriverPooling(string driver)
        {
            // Same two registry views as IsDriverPooled. The keys are opened writable under HKLM,
            // and access errors are not caught here.
            string[] keys = { @"SOFTWARE\ODBC\ODBCINST.INI\" + driver, @"SOFTWARE\Wow6432Node\ODBC\ODBCINST.INI\" + driver };

            foreach (string regKeyPath in keys)
            {
                using ( RegistryKey wrKey = Registry.LocalMachine.OpenSubKey(regKeyPath, true) )
                {
                    if (wrKey == null) continue;

                    string timeout = wrKey.GetValue("CPTimeout", "0") as string;

                    int iTimeout;

                    // Keys that already hold a positive timeout are left untouched; missing,
                    // unparsable or non-positive values are overwritten.
                    if (!Int32.TryParse(timeout, out iTimeout))
                        iTimeout = 0;
                    else if (iTimeout > 0) continue;

                    //-- SET the timout to 60 seconds.
                    wrKey.SetValue("CPTimeout", "60", RegistryValueKind.String);
                    // Flush commits the new value to the registry immediately instead of waiting
                    // for the key to close.
                    wrKey.Flush();
                }
            }
        }

        /// <summary>
        /// Smarts the fix STR.
        /// </summary>
        /// <param name="theString">The string.</param>
        /// <returns></returns>
        public static string SmartFixStr(string theString, bool handleNullsAndWrapQuotes = false)
        {
            //--- get out if it's null or empty...
            if (theString == null) return (handleNullsAndWrapQuotes) ? "NULL" : theString;
            
            // Empty strings skip escaping; with wrapping on they become the empty literal ''.
            if (theString.Length == 0) return (handleNullsAndWrapQuotes) ? "''" : theString;

            string retString;

            // Escaping is delegated per database type, and any other type throws. Null and empty
            // inputs have already returned above without the type being checked.
            switch (Settings.DataBaseType)
            {
                case LORNETIXDatabaseType.DB_MSSQL:
                    
                    retString = CS_Utility_Lib.Utils.MSDBFixStr(theString);
                    break;
                case LORNETIXDatabaseType.DB_MYSQL41:
                    
                    retString = CS_Utility_Lib.Utils.MyDBFixStr(theString);
                    break;
                default:
                    throw new Exception("Invalid database type.");
            }

            // Wrapping puts single quotes around the escaped text. SqlUpdateInsert.Add calls this
            // without wrapping and adds the quotes itself.
            return (handleNullsAndWrapQuotes) ? string.Format("'{0}'", retString) : retString;
        }//end SmartFixStr()

        /// <summary>
        /// Gets the last identity.
        /// </summary>
        /// <param name="dbConn">The db conn.</param>
        /// <returns></returns>
        public static object GetLastIdentity(ref OdbcConnection dbConn)
        {
            // Declared outside the try so that the finally block can dispose it.
            OdbcCommand ColumnCommand = null;

            try
            {
                ColumnCommand = new OdbcCommand("Select @@IDENTITY;", dbConn);
                // @@IDENTITY is read on dbConn, so it reflects the last identity generated on that
                // connection. Any failure is swallowed and reported as null.
                return ColumnCommand.ExecuteScalar();
            }
            catch
            {
                // Do Nothing
                return null;
            }
            finally
            {
                //-- Note -- we have to kill off the reader it might have a reference to our connection.
                try
                {
                    // Throws when the command was never created and ColumnCommand is still null;
                    // the empty catch absorbs that.
                    ColumnCommand.Dispose();
                }
                catch
                {
                    //-- do nothing
                }

                ColumnCommand = null;
            }



        }

        /// <summary>
        /// Unlike the ref overload, errors propagate to the caller. The value is per connection, so
        /// this must run on the connection that did the insert.
        /// </summary>
        public static object GetLastIdentity(IDbConnection dbConn)
        {
            IDbCommand ColumnCommand = dbConn.CreateCommand();

            ColumnCommand.CommandText = "SELECT @@IDENTITY";

            return ColumnCommand.ExecuteScalar();
        }
        public static object GetLastIdentity(IDbTransaction dbTran)
        {
            // The command is bound to the transaction because ADO.NET providers refuse to run a
            // command outside a connection's pending transaction.
            IDbCommand ColumnCommand = dbTran.Connection.CreateCommand();
            ColumnCommand.Transaction = dbTran;
            ColumnCommand.CommandText = "SELECT @@IDENTITY";

            return ColumnCommand.ExecuteScalar();

        }
        public static long GetAffectedRowCount(IDbConnection dbConn)
        {
            IDbCommand ColumnCommand = dbConn.CreateCommand();

            // SQL Server and MySQL expose the previous statement's row count through different
            // expressions.
            switch (Settings.DataBaseType)
            {
                case LORNETIXDatabaseType.DB_MSSQL:
                    ColumnCommand.CommandText = "SELECT @@ROWCOUNT";
                    break;
                case LORNETIXDatabaseType.DB_MYSQL41:
                    ColumnCommand.CommandText = "SELECT ROW_COUNT()";
                    break;
                default:
                    break;
            }
            return (long)ColumnCommand.ExecuteScalar();
        }

        /// <summary>
        /// Selects how GetStandardISODateTimeString clamps the time of day.
        /// </summary>
        public enum ISODateTimeMode { BeginingofDay, EndofDay, DateOnly, FullDateTime}
        /// <summary>
        /// Clamping happens before any UTC conversion, and ToUniversalTime treats both Local and
        /// Unspecified kinds as local time. At UTC+2 with ConvertToUTC, BeginingofDay turns any
        /// time on a given day into 00:00 local, which is written as 22:00 on the previous day.
        /// </summary>
        public static string GetStandardISODateTimeString(DateTime StandDT, ISODateTimeMode DateTimeMode, bool ConvertToUTC)
        {
            DateTime conv = StandDT;
            switch (DateTimeMode)
            {
                case ISODateTimeMode.BeginingofDay:
                    conv = DateTimeToBeginningOfDay(conv);
                    if (ConvertToUTC && conv.Kind != DateTimeKind.Utc)
                    {
                        conv = conv.ToUniversalTime();
                    }
                    return conv.ToString(@"yyyy-MM-ddTHH:mm:ss");
                case ISODateTimeMode.EndofDay:
                    conv = DateTimeToEndOfDay(conv);
                    if (ConvertToUTC && conv.Kind != DateTimeKind.Utc)
                    {
                        conv = conv.ToUniversalTime();
                    }
                    // This format drops milliseconds, so end of day prints as 23:59:59 before any
                    // UTC shift.
                    return conv.ToString(@"yyyy-MM-ddTHH:mm:ss");
                case ISODateTimeMode.DateOnly:
                    if (ConvertToUTC && conv.Kind != DateTimeKind.Utc)
                    {
                        conv = conv.ToUniversalTime();
                    }
                    // The time is written as literal zeros, but the date is taken after UTC
                    // conversion, so it can differ by a day from the local date.
                    return conv.ToString(@"yyyy-MM-ddT00:00:00");
                case ISODateTimeMode.FullDateTime:
                    if (ConvertToUTC && conv.Kind != DateTimeKind.Utc)
                    {
                        conv = conv.ToUniversalTime();
                    }
                    return conv.ToString(@"yyyy-MM-ddTHH:mm:ss");
                default:
                    // Only reached for a value outside the four named modes, such as an integer
                    // cast to the enum.
                    throw new Exception("AHHHHHH");
            }
        }

        /// <summary>
        /// Runs one statement with its values as ? parameters, on the transaction when one is
        /// given; gives the first column of the first row (scalar) or the affected row count.
        /// </summary>
        public static object ExecuteWithValues(IDbConnection dbc, IDbTransaction dbt, bool Scalar, string SQL, params object[] Values)
        {
            // Non-scalar mode returns the boxed int from ExecuteNonQuery; scalar mode returns null
            // when the query yields no rows. Disposing the command leaves the connection open.
            using (IDbCommand cmd = CommandWithValues(dbc, dbt, SQL, Values))
                return Scalar ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the rows of one query with its values as ? parameters.
        /// </summary>
        public static DataTable GetDataTableWithValues(IDbConnection dbc, string SQL, params object[] Values)
        {
            // No transaction, so the command runs directly on dbc.
            return GetDataTableWithValues(dbc, null, SQL, Values);
        }

        /// <summary>
        /// Reads the rows of one query with its values as ? parameters, on the transaction when one
        /// is given.
        /// </summary>
        public static DataTable GetDataTableWithValues(IDbConnection dbc, IDbTransaction dbt, string SQL, params object[] Values)
        {
            // The cast requires dbc to be an OdbcConnection. Fill opens a closed connection itself
            // and closes it again afterwards.
            using (OdbcCommand cmd = (OdbcCommand)CommandWithValues(dbc, dbt, SQL, Values))
            using (OdbcDataAdapter da = new OdbcDataAdapter(cmd))
            {
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        private static IDbCommand CommandWithValues(IDbConnection dbc, IDbTransaction dbt, string SQL, object[] Values)
        {
            // Parameters are added without names, so they bind to the ? markers purely by
            // position: the first value fills the first ?.
            IDbCommand cmd = dbc.CreateCommand();
            // A null dbt leaves the command outside any transaction.
            cmd.Transaction = dbt;
            cmd.CommandText = SQL;
            foreach (object v in Values)
            {
                IDbDataParameter p = cmd.CreateParameter();
                // A C# null is sent as DBNull so that the parameter still carries a value.
                p.Value = v ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        public static string GetStandardISODateTimeString(DateTime StandDT, ISODateTimeMode DateTimeMode)
        {
            // Without conversion, the time keeps whatever Kind it had.
            return GetStandardISODateTimeString(StandDT, DateTimeMode, false);
        }

        /// <summary>
        /// Name of a custom data name id (tbl_custom_info_names), or null when it does not exist.
        /// </summary>
        public static string GetNameFromNameId(int NameId)
        {
            // Each call opens and disposes its own connection.
            using (IDbConnection dbc = GetDBConnection())
            {
                dbc.Open();
                object o = ExecuteWithValues(dbc, null, true, "SELECT custom_info_name FROM tbl_custom_info_names WHERE custom_info_name_id = ?", NameId);
                // A missing row and a NULL name both give null.
                return (o == null || o == DBNull.Value) ? null : Convert.ToString(o);
            }
        }

        /// <summary>
        /// Makes sure tbl_custom_info_name_type has a row for every CustomDataType.
        /// </summary>
        public static void PrepareInfoNameTypeTable()
        {
            // Runs one count-then-insert pair per enum member on a single connection, with no
            // transaction around them.
            using (OdbcConnection dbc = GetDBConnection())
            {
                dbc.Open();
                foreach (serverlib.CustomData.CustomDataType t in Enum.GetValues(typeof(serverlib.CustomData.CustomDataType)))
                {
                    // Existing ids are left as they are, so a renamed member keeps its old stored
                    // name. Missing ids are inserted with the member name as text, so a member Foo
                    // with value 3 gives the row (3, 'Foo').
                    if (Convert.ToInt32(ExecuteWithValues(dbc, null, true, "SELECT COUNT(*) FROM tbl_custom_info_name_type WHERE custom_info_name_type_id = ?", (int)t)) == 0)
                        ExecuteWithValues(dbc, null, false, "INSERT INTO tbl_custom_info_name_type (custom_info_name_type_id, custom_info_name) VALUES (?, ?)", (int)t, t.ToString());
                }
            }
        }

        public static DateTime DateTimeToEndOfDay(DateTime dt)
        {
            // The time becomes the last whole millisecond of the day, and the result's Kind is
            // Unspecified whatever the input's Kind was.
            DateTime endOfDay = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999);

            return endOfDay;
        }

        public static DateTime DateTimeToBeginningOfDay(DateTime dt)
        {
            // Midnight on the same date, with Kind Unspecified.
            DateTime beginOfDay = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);

            return beginOfDay;
        }


        /// <summary>
        /// Appends only the column name and the quoted, escaped value; the caller adds commas and
        /// parentheses between calls.
        /// </summary>
        internal static void AppendInsertString(string FieldName, string FieldValue, ref StringBuilder ColumnsSB, ref StringBuilder ValuesSB)
        {
            ColumnsSB.Append(FieldName);
            ValuesSB.Append(SingleTick);

            switch (Settings.DataBaseType)
            {
                case LORNETIXDatabaseType.DB_MSSQL:
                    ValuesSB.Append(CS_Utility_Lib.Utils.MSDBFixStr(FieldValue));
                    break;
                case LORNETIXDatabaseType.DB_MYSQL41:
                    ValuesSB.Append(CS_Utility_Lib.Utils.MyDBFixStr(FieldValue));
                    break;
                default:
                    break;

            }

            ValuesSB.Append(SingleTick);
        }

        /// <summary>
        /// Appends name='value' with escaping chosen by database type; commas between fields are
        /// the caller's job.
        /// </summary>
        internal static void AppendUpdateString(string FieldName, string FieldValue, ref StringBuilder UpdateSB)
        {
            UpdateSB.Append(FieldName);
            UpdateSB.Append("=");
            UpdateSB.Append(SingleTick);

            switch (Settings.DataBaseType)
            {
                case LORNETIXDatabaseType.DB_MSSQL:
                    UpdateSB.Append(CS_Utility_Lib.Utils.MSDBFixStr(FieldValue));
                    break;
                case LORNETIXDatabaseType.DB_MYSQL41:
                    UpdateSB.Append(CS_Utility_Lib.Utils.MyDBFixStr(FieldValue));
                    break;
                default:
                    break;

            }

            UpdateSB.Append(SingleTick);
        }

        /// <summary>
        /// The value is appended as given, without quotes or escaping, so it must already be valid
        /// numeric SQL text.
        /// </summary>
        internal static void AppendInsertNumeric(string FieldName, string FieldValue, ref StringBuilder ColumnsSB, ref StringBuilder ValuesSB)
        {
            ColumnsSB.Append(FieldName);

            ValuesSB.Append(FieldValue);
        }

        internal static void AppendInsertNumeric(string FieldName, int FieldValue, ref StringBuilder ColumnsSB, ref StringBuilder ValuesSB)
        {
            AppendInsertNumeric(FieldName, FieldValue.ToString(), ref ColumnsSB, ref ValuesSB);

        }

        /// <summary>
        /// Same unquoted rule as AppendInsertNumeric, in name=value form.
        /// </summary>
        internal static void AppendUpdateNumeric(string FieldName, string FieldValue, ref StringBuilder UpdateSB)
        {
            UpdateSB.Append(FieldName);
            UpdateSB.Append("=");
            UpdateSB.Append(FieldValue);

        }

        internal static void AppendUpdateNumeric(string FieldName, int FieldValue, ref StringBuilder UpdateSB)
        {
            AppendUpdateNumeric(FieldName, FieldValue.ToString(), ref UpdateSB);
        }


        /// <summary>
        /// Any exception from IniFile.GetString is swallowed and DefaultValue is returned, so
        /// callers cannot tell a read failure from an absent key.
        /// </summary>
        internal static string iniGetString(IniFile confFile, string Section, String ValueName, String DefaultValue)
        {
            try
            {
                return confFile.GetString(Section, ValueName, DefaultValue);
            }
            catch (Exception)
            {
                return DefaultValue;
            }
        }

        //---------------------
        #endregion
        //---------------------
    }//end class UtilityFunctions
}//end namespace serverlib.Database
