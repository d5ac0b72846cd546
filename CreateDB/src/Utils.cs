/*
 * Engine-dependent SQL helpers that switch on Globals.DatabaseEngineType to return the right
 * keyword, type name, variable form or query for SQL Server or MySQL. Database also checks for and
 * creates logins, tests stored credentials by opening and then disposing an ODBC connection, and
 * reads the server version into Globals.DatabaseEngineVersion, which IsMSSQL2K compares later. The
 * outer class adds version formatting and engine tests. It also has a placeholder scheme: GETVN
 * wraps a variable name in markers, and ReplaceNOCVals later swaps each marked name for its value
 * from a NameObjectCollection.
 */
using System;
using System.Text;
using System.Data.Odbc;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CreateDB
{
    public class Utils
    {
        public class Database
        {
            /// <summary>
            /// Turns null or empty input into the unquoted keyword NULL and wraps anything else in
            /// single quotes as is. For example, "abc" becomes 'abc'.
            /// </summary>
            public static System.String DBifyString(System.String strIn)
            {
                if ((String.IsNullOrEmpty(strIn)))
                    return "NULL";
                System.String strOut = "";
                strOut = "'" + strIn + "'";
                return strOut;
            }
            public static System.String GetLocalDBVarName(string VarName)
            {
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        return ("@" + VarName);
                    case DatabaseEngineTypes.MySQLServer:
                        return (VarName);
                    default:
                        throw new Exception("Undefined Database Type");
                }
            }
            /// <summary>
            /// Returns the trigger pseudo-table for new rows (InsertedTable true) or old rows:
            /// inserted or deleted on SQL Server, NEW or OLD on MySQL.
            /// </summary>
            public static System.String GetDBTriggerTable(bool InsertedTable)
            {
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        if (InsertedTable)
                            return ("inserted");
                        return ("deleted");
                    case DatabaseEngineTypes.MySQLServer:
                        if (InsertedTable)
                            return ("NEW");
                        return ("OLD");
                    default:
                        throw new Exception("Undefined Database Type");
                }
            }
            /// <summary>
            /// Returns the function text that generates a new unique identifier on the current
            /// engine, for embedding in a statement.
            /// </summary>
            public static System.String GetDBNewUIIDFunc()
            {
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        return ("NEWID()");
                    case DatabaseEngineTypes.MySQLServer:
                        return ("UUID()");
                    default:
                        throw new Exception("Undefined Database Type");
                }
            }
            /// <summary>
            /// The returned clause starts with a space so it can be appended directly to preceding
            /// SQL text.
            /// </summary>
            public static System.String GetCreateDBCollationStringForDatabase()
            {
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        return (" COLLATE SQL_Latin1_General_CP1_CI_AS");
                    case DatabaseEngineTypes.MySQLServer:
                        return (" CHARACTER SET utf8 COLLATE utf8_general_ci");
                    default:
                        throw new Exception("Undefined Database Type");
                }
            }
            public static System.String GetDBEngineNameString()
            {
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        return ("Microsoft SQL Server");
                    case DatabaseEngineTypes.MySQLServer:
                        return ("MySQL SQL Server");
                    default:
                        throw new Exception("Undefined Database Type");
                }
            }
            /// <summary>
            /// Keeps only the leading run of digits and dots, so "5.7.30-log" parses as 5.7.30 and
            /// "10.50.1600.1" is kept whole. Null or empty input, or text System.Version rejects
            /// such as "5" or "abc", yields 0.0. Only the parse failure is logged.
            /// </summary>
            public static System.Version GetVersionObj(System.String versionstring)
            {
                if (String.IsNullOrEmpty(versionstring))
                {
                    return new System.Version();
                }

                StringBuilder theVersionString = new StringBuilder();
                char cVersionChar;

                foreach (char ch in versionstring)
                {
                    cVersionChar = (char)ch;
                    if (!char.IsDigit(cVersionChar) && (cVersionChar != '.'))
                        break;
                    theVersionString.Append(cVersionChar);
                }

                System.Version ret;
                try
                {
                    ret = new System.Version(theVersionString.ToString());
                }
                catch (Exception)
                {
                    Callbacks.DebugWriteToLog("Failed to convert version string '" + versionstring + "'");
                    ret = new System.Version();
                }

                return (ret);
            }

            /// <summary>
            /// Turns a field size into text, where -1 means the maximum. SQL Server uses "max" for
            /// any type. MySQL has fixed numbers only for string and binary types and throws for
            /// others: ASTRING gives "8000" and STRING gives "4000". Any other size is printed as
            /// given, so 36 stays "36".
            /// </summary>
            private static System.String MaxValWrapper(COLTYPE ColumnType, int theFieldVal)
            {
                System.String sOrigValReplaced = "";

                if (theFieldVal != -1)
                {
                    sOrigValReplaced = theFieldVal.ToString();
                }
                else
                {
                    switch (Globals.DatabaseEngineType)
                    {
                        case DatabaseEngineTypes.MicrosoftSQLServer:
                            sOrigValReplaced = "max";
                            break;
                        case DatabaseEngineTypes.MySQLServer:
                            switch (ColumnType)
                            {
                                case COLTYPE.COLTYPE_ASTRING:
                                case COLTYPE.COLTYPE_VARBINARY:
                                    sOrigValReplaced = "8000";
                                    break;
                                case COLTYPE.COLTYPE_BINARY:
                                    sOrigValReplaced = "8000";
                                    break;
                                case COLTYPE.COLTYPE_STRING:
                                    sOrigValReplaced = "4000";
                                    break;
                                default:
                                    throw new System.ArgumentException("No known max value set in MaxValWrapper() for column type " + ColumnType.ToString());
                            }
                            break;
                    }
                }

                return (sOrigValReplaced);
            }
            /// <summary>
            /// Engine-specific cases return from an inner switch. When the engine matches neither
            /// inner case, they break out and reach the final throw, as does any type not listed.
            /// </summary>
            public static System.String GetDBDataTypeString(COLTYPE ColumnType, int FieldSize)
            {
                switch (ColumnType)
                {
                    case COLTYPE.COLTYPE_STRING:
                        switch (Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return "nvarchar (" + MaxValWrapper(ColumnType, FieldSize) + ")";
                            case DatabaseEngineTypes.MySQLServer:
                                return "varchar (" + MaxValWrapper(ColumnType, FieldSize) + ")";
                        }
                        break;
                    case COLTYPE.COLTYPE_GUID:
                        switch (Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return ("uniqueidentifier");
                            case DatabaseEngineTypes.MySQLServer:
                                // On MySQL a GUID is rendered as varchar (36). Because 36 is not
                                // -1, MaxValWrapper returns it unchanged.
                                return ("varchar (" + MaxValWrapper(COLTYPE.COLTYPE_STRING, 36) + ")");
                        }
                        break;
                    case COLTYPE.COLTYPE_ASTRING:
                        return ("varchar (" + MaxValWrapper(ColumnType, FieldSize) + ")");
                    case COLTYPE.COLTYPE_INT:
                        return ("int");
                    case COLTYPE.COLTYPE_DATETIME:
                        return ("datetime");
                    case COLTYPE.COLTYPE_SMALLINT:
                        return ("smallint");
                    case COLTYPE.COLTYPE_BIGINT:
                        return ("bigint");
                    case COLTYPE.COLTYPE_TEXT:
                        switch (Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return ("ntext");
                            case DatabaseEngineTypes.MySQLServer:
                                return ("text");
                        }
                        break;
                    case COLTYPE.COLTYPE_ATEXT:
                        return ("text");
                    case COLTYPE.COLTYPE_TIMESTAMP:
                        switch (Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return ("datetime");
                            case DatabaseEngineTypes.MySQLServer:
                                return ("timestamp");
                        }
                        break;
                    case COLTYPE.COLTYPE_BIT:
                        switch (Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return ("bit");
                            case DatabaseEngineTypes.MySQLServer:
                                return ("smallint");
                        }
                        break;
                    case COLTYPE.COLTYPE_TINYINT:
                        return ("tinyint");
                    case COLTYPE.COLTYPE_ACHAR:
                        return "char (" + MaxValWrapper(ColumnType, FieldSize) + ")";
                    case COLTYPE.COLTYPE_CHAR:
                        switch (Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return "nchar (" + MaxValWrapper(ColumnType, FieldSize) + ")";
                            case DatabaseEngineTypes.MySQLServer:
                                return "char (" + MaxValWrapper(ColumnType, FieldSize) + ")";
                        }
                        break;
                    case COLTYPE.COLTYPE_VARBINARY:
                        return "varbinary (" + MaxValWrapper(ColumnType, FieldSize) + ")";
                    case COLTYPE.COLTYPE_BINARY:
                        return "binary (" + MaxValWrapper(ColumnType, FieldSize) + ")";
                    case COLTYPE.COLTYPE_FLOAT:
                        return "float(53)";
                    case COLTYPE.COLTYPE_MONEY:
                        switch (Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return ("money");
                            case DatabaseEngineTypes.MySQLServer:
                                return ("decimal(19,4)");
                        }
                        break;
                    case COLTYPE.COLTYPE_DECIMAL:
                        return ("decimal");
                    case COLTYPE.COLTYPE_NUMERIC:
                        return ("numeric");
                    case COLTYPE.COLTYPE_REAL:
                        switch (Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return ("real");
                            case DatabaseEngineTypes.MySQLServer:
                                return ("float(24)");
                        }
                        break;
                    case COLTYPE.COLTYPE_XML:
                        switch(Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return("xml");
                            case DatabaseEngineTypes.MySQLServer:
                            // XML and rowversion columns cannot be rendered for MySQL. They throw
                            // NotImplementedException instead of the generic invalid-type
                            // exception.
                            throw new NotImplementedException("MYSQL has no support for the XML Data Type. ");
                    }
                        break;
                    case COLTYPE.COLTYPE_ROWVERSION:
                        switch(Globals.DatabaseEngineType)
                        {
                            case DatabaseEngineTypes.MicrosoftSQLServer:
                                return("rowversion");
                            case DatabaseEngineTypes.MySQLServer:
                            throw new NotImplementedException("MYSQL has no support for the rowversion Data Type. ");
                        }
                        break;
                }
                throw new Exception("Invalid Column Type " + ColumnType.ToString());
            }
            /// <summary>
            /// Counts logins with the given name in the engine's login table. The name goes through
            /// DBFixStr before it is placed inside the quoted literal. A failed query returns
            /// false, the same result as a name that does not exist.
            /// </summary>
            internal static bool DoesDBLoginExist(string DBLogin)
            {
                string cmdstr = string.Empty;
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        cmdstr = "select count(*) as mycount from master.dbo.syslogins where loginname = N'" + Callbacks.Database.DBFixStr(DBLogin) + "'";
                        break;
                    case DatabaseEngineTypes.MySQLServer:
                        cmdstr = "select count(*) as mycount from mysql.user where user = '" + Callbacks.Database.DBFixStr(DBLogin) + "'";
                        break;
                }
                System.Object res = null;
                System.Exception ex = null;

                bool bExecDSok = Callbacks.Database.ExecuteScalar(cmdstr, 30, out res, out ex);

                if (!bExecDSok)
                    return (false);
                return (int.Parse(res.ToString()) > 0);
            }
            /// <summary>
            /// Tries the requested name first, then the name with 1 up to maxRetries appended. For
            /// example, "svc" with maxRetries 3 tries svc, svc1, svc2 and svc3, then creates and
            /// returns the first that does not exist. With maxRetries 0, only the base name is
            /// tried before the exception.
            /// </summary>
            public static System.String ObtainNewLogin(System.String TryCreateLoginName, System.String SqlPass, Int32 maxRetries)
            {
                System.String NewLoginName = TryCreateLoginName;
                bool fTestLogin = false;

                fTestLogin = DoesDBLoginExist(NewLoginName);
                if (fTestLogin == false)
                {
                    CreateLoginAction cla = new CreateLoginAction(NewLoginName, SqlPass);
                    cla.Execute();
                    return (NewLoginName);
                }

                for (Int32 i = 1; i <= maxRetries; i++)
                {
                    NewLoginName = TryCreateLoginName + i.ToString();
                    fTestLogin = DoesDBLoginExist(NewLoginName);
                    if (fTestLogin == false)
                    {
                        CreateLoginAction cla = new CreateLoginAction(NewLoginName, SqlPass);
                        cla.Execute();
                        return (NewLoginName);
                    }
                }
                throw new Exception("User cannot be created. All of " + TryCreateLoginName + "[1-" + maxRetries.ToString() + "] users exist.\r\nPlease go into your '" + Globals.DatabaseName + "' database and delete one.");
            }
            /// <summary>
            /// Both settings must be non-empty before a connection is attempted, so missing
            /// credentials return false without contacting the server.
            /// </summary>
            public static bool TestUserAndPassRegKeys(ICreateDBSettings settings)
            {
                if (!HaveUserAndPassRegKeys(settings))
                    return (false);
                return (ConnectWithUserAndPassRegKeys(settings));
            }
            /// <summary>
            /// Only the success flag is returned. The connection is disposed in finally whether or
            /// not it opened, and any exception from GetODBCConn propagates to the caller.
            /// </summary>
            internal static bool ConnectWithUserAndPassRegKeys(ICreateDBSettings settings)
            {
                OdbcConnection dbConnPassRegUser = null;
                System.Exception conex = null;
                try
                {
                    return Callbacks.Database.GetODBCConn(Globals.DatabaseEngineType, Globals.DatabaseServerHost, string.Empty, settings.DBUserName, settings.DBPassword, Program.ForceDriverName, out dbConnPassRegUser, ref conex);

                }
                finally
                {
                    conex = null;
                    if (dbConnPassRegUser != null)
                        dbConnPassRegUser.Dispose();
                    dbConnPassRegUser = null;
                }
            }
            /// <summary>
            /// Reading either setting may throw, and an exception counts the same as an empty
            /// value. The method returns true only when both the user name and the password read as
            /// non-empty strings.
            /// </summary>
            internal static bool HaveUserAndPassRegKeys(ICreateDBSettings settings)
            {
                if (settings == null)
                    return (false);

                string DBString = null;

                try
                {
                    DBString = settings.DBUserName;
                }
                catch (Exception) { }
                if (string.IsNullOrEmpty(DBString))
                    return (false);

                DBString = null;
                try
                {
                    DBString = settings.DBPassword;
                }
                catch (Exception) { }
                if (string.IsNullOrEmpty(DBString))
                    return (false);

                return (true);
            }

            public static void DBSetGlobalEngineVersion()
            {
                object res = null;
                System.Exception ex = null;
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        bool bSPOK = Callbacks.Database.ExecuteScalar("SELECT SERVERPROPERTY('ProductVersion') as myversion", 30, out res, out ex);
                        if (!bSPOK)
                        {
                            Globals.DatabaseEngineVersion = new Version(0,0,0,0);
                            return;
                        }

                        if (String.IsNullOrEmpty(res.ToString()))
                            throw new Exception("Database version could not be detected.");

                        Globals.DatabaseEngineVersion = Utils.Database.GetVersionObj(res.ToString());
                        break;
                    case DatabaseEngineTypes.MySQLServer:
                        bool bMySOK = Callbacks.Database.ExecuteScalar("SELECT @@version as myversion", 30, out res, out ex);
                        if (!bMySOK)
                            throw new Exception("Database version could not be detected.");

                        if (String.IsNullOrEmpty(res.ToString()))
                            throw new Exception("Database version could not be detected.");

                        Globals.DatabaseEngineVersion = Utils.Database.GetVersionObj(res.ToString());
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Formats Major.Minor.Build. A version built from only two parts has Build -1, so 1.2
        /// prints as "1.2.-1".
        /// </summary>
        public static System.String ProductDSVERSIONString(System.Version productdsver)
        {
            return (productdsver.Major.ToString() + "." +
                productdsver.Minor.ToString() + "." + 
                productdsver.Build.ToString());
        }

        /// <summary>
        /// Wraps a variable name between $$$NOCVARSTART$$$ and $$$NOCVAREND$$$, the exact form
        /// ReplaceNOCVals searches for.
        /// </summary>
        public static System.String GETVN(System.String VariableName)
        {
            return ("$$$NOCVARSTART$$$" + VariableName + "$$$NOCVAREND$$$");
        }
        public static System.Boolean IsMSSQL()
        {
            return (Globals.DatabaseEngineType == DatabaseEngineTypes.MicrosoftSQLServer);
        }
        public static System.Boolean IsMSSQL2K()
        {
            System.Version mssql2kversionobj = new System.Version("8.0");
            System.Version nocversion = Globals.DatabaseEngineVersion;
            return ((Globals.DatabaseEngineType == DatabaseEngineTypes.MicrosoftSQLServer) && (nocversion.Major == mssql2kversionobj.Major) &&  (nocversion.Minor == mssql2kversionobj.Minor));
        }
        public static System.Boolean IsMySQL()
        {
            return (Globals.DatabaseEngineType == DatabaseEngineTypes.MySQLServer);
        }

        /// <summary>
        /// Repeatedly takes the text between the first start marker and the first end marker as a
        /// key and looks it up in noc. It replaces every occurrence of that marked key with the
        /// value's text, or with NULL when the lookup gives null. The loop stops once either marker
        /// is absent. For example, "x=" plus GETVN("id") with noc["id"] = 5 becomes "x=5".
        /// </summary>
        internal static string ReplaceNOCVals(NameObjectCollection noc, string strIn)
        {
            string curout = strIn;
            int foundvarstart = -1;

            foundvarstart = curout.IndexOf("$$$NOCVARSTART$$$");
            if (foundvarstart > -1)
                foundvarstart += "$$$NOCVARSTART$$$".Length;
            int foundvarend = -1;
            foundvarend = curout.IndexOf("$$$NOCVAREND$$$");
            while ((foundvarstart > -1) && (foundvarend > -1))
            {
                string k = curout.Substring(foundvarstart, foundvarend - foundvarstart);
                object v = noc[k];
                if (v == null)
                    v = "NULL";
                foundvarstart -= "$$$NOCVARSTART$$$".Length;
                foundvarend += "$$$NOCVAREND$$$".Length;
                curout = curout.Replace(GETVN(k), v.ToString());

                foundvarstart = curout.IndexOf("$$$NOCVARSTART$$$");
                if (foundvarstart > -1)
                    foundvarstart += "$$$NOCVARSTART$$$".Length;
                foundvarend = curout.IndexOf("$$$NOCVAREND$$$");
            }
            return (curout);

        }

        /// <summary>
        /// Joins the items with commas and no spaces. An item wrapped in single quotes has its
        /// inner text passed through DBFixStr and is quoted again; other items are copied as they
        /// are. So {"'a'", "3"} gives the quoted a followed by ",3". An empty array gives an empty
        /// string.
        /// </summary>
        public static string StringArrayToList(string[] StringItemArray)
        {
            string retVals = string.Empty;
            for (int i = 0; i < StringItemArray.Length; i++)
            {
                if (i > 0)
                    retVals += ",";
                if ((StringItemArray[i].StartsWith("'")) && (StringItemArray[i].EndsWith("'")))
                {
                    retVals += "'" + Callbacks.Database.DBFixStr(StringItemArray[i].Substring(1, StringItemArray[i].Length - 2)) + "'";
                }
                else
                {
                    retVals += StringItemArray[i];
                }
            }
            return (retVals);
        }
    }
}
