/*
 * Reads database connection settings from the server's global INI configuration file and turns
 * them into ODBC connection strings and driver choices. Each property reads one key (sql_type,
 * sql_db, sql_server, sql_user, sql_pass) on every access. Each throws when the file is missing or
 * the value is empty, and sql_type also throws when it is not a defined type number.
 * GetConnectString builds the string with a driver from GetDatabaseDriverName. That method returns
 * the configured override or probes installed drivers according to DataBaseType.
 * GetDataBaseVersion queries the server through a given or freshly opened connection.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.Odbc;

using CS_Utility_Lib;
using CS_Utility_Lib.Database;

using serverlib.Users;

namespace serverlib.Database
{
    /***
     * Settings class to retrieve the (mysql or microsoft sql)
     * database settings from the server's ini configuration file
     */ 
    public class Settings
    {
        /// <summary>
        /// Passes a null forced driver name, so the driver comes from GetDatabaseDriverName alone.
        /// </summary>
        public static string GetConnectString(LORNETIXDatabaseType dbType, string dbServer, string dbDatabase, string dbUser, string dbPass)
        {
            return GetConnectString(dbType, dbServer, dbDatabase, dbUser, dbPass, null);
        }

        /// <summary>
        /// Builds an ODBC connection string from the given server, database and credentials. The
        /// driver comes from GetDatabaseDriverName, which follows the configured sql_type rather
        /// than dbType, and forceDriverName can replace it. dbType only decides the extra options
        /// added below.
        /// </summary>
        public static string GetConnectString(LORNETIXDatabaseType dbType, string dbServer, string dbDatabase, string dbUser, string dbPass, string forceDriverName)
        {
            OdbcConnectionStringBuilder cs = new OdbcConnectionStringBuilder();

            cs.Add("Server", dbServer);
            cs.Add("Database", dbDatabase);
            cs.Add("Uid", dbUser);
            cs.Add("Pwd", dbPass);
            // This call runs even when forceDriverName is given. The configuration file must
            // therefore be readable and, without an override key, hold a valid sql_type, or the
            // method throws before the forced name is applied.
            cs.Driver = GetDatabaseDriverName();


            // Only the MySQL type adds an Option entry; any other type adds no extra keys.
            switch (dbType)
            {
                case LORNETIXDatabaseType.DB_MYSQL41:
                    cs.Add("Option", "31");
                    break;
 
            }   // END switch ( dbType ) 

            // A null or empty forceDriverName keeps the driver chosen from the configuration.
            if (!String.IsNullOrEmpty(forceDriverName))
                cs.Driver = forceDriverName;

            // The check comes after the override, so the final driver name is validated whichever
            // way it was chosen.
            if (!UtilityFunctions.OdbcDriverExists(cs.Driver))
                throw new Exception("The ODBC driver named '" + cs.Driver + "' does not exist on this system.");

            return cs.ToString();
        }

        /// <summary>
        /// sql_type must be a number that maps to a defined LORNETIXDatabaseType; empty, non-numeric or
        /// unknown values throw.
        /// </summary>
        public static LORNETIXDatabaseType DataBaseType
        {
            // Nothing is cached: sql_type is read and validated again on every access.
            get
            {
                IniFile configFile = Globals.LORNETIXIniConfigFile;
                if (configFile == null)
                    throw new NullReferenceException("Configuration file could not be opened.");

                string databaseType = UtilityFunctions.iniGetString(configFile, String.Empty, "sql_type", String.Empty);
                
                if ( databaseType == null || databaseType.Length == 0 )
                    throw new NullReferenceException("SQL Server Type (sql_type) is Empty");
 
                // Non-numeric text is rejected here, before Convert.ToInt32 would try to convert
                // it.
                if (!CS_Utility_Lib.Utils.IsNumeric(databaseType))
                    throw new System.InvalidCastException("SQL Server Type (sql_type) is not a number");

                // A number with no matching member of the enum is rejected, so the cast below only
                // produces defined values.
                if (!Enum.IsDefined(typeof(LORNETIXDatabaseType), Convert.ToInt32(databaseType)))
                    throw new System.InvalidCastException("SQL Server Type (sql_type) is not valid");
                
                // Clearing the local reference does not close or release the file held by Globals.
                configFile = null;
                
                return (LORNETIXDatabaseType)int.Parse( databaseType );
            }
        }

        /**
         * gets the database driver name corresponding with the server type,
         * unless a driver override is set in the configuration file
         */
        public static string GetDatabaseDriverName()
        {
            IniFile configFile = Globals.LORNETIXIniConfigFile;
            if (configFile == null)
                throw new NullReferenceException("Configuration file could not be opened.");

            // A non-empty odbc_driver_override is returned at once, and the sql_type lookup is
            // skipped, so DataBaseType is not validated on this path.
            string overrideDriverName = UtilityFunctions.iniGetString(configFile, String.Empty, "odbc_driver_override", String.Empty);
            configFile = null;

            if (overrideDriverName.Length > 0)
                return overrideDriverName;

            // Reading DataBaseType here throws when sql_type is empty, non-numeric or undefined.
            LORNETIXDatabaseType serverType = DataBaseType;
            
            // Stays empty for any configured type other than the two handled in the switch.
            string driver = String.Empty;

            switch (serverType)
            {
                // Tries the MySQL drivers from newest to oldest and stops at the first one
                // installed. The last name in the chain is returned without being checked, so a
                // caller such as GetConnectString must verify it.
                case LORNETIXDatabaseType.DB_MYSQL41:
                    driver = "MySQL ODBC 5.2 Unicode Driver";
                    if (!UtilityFunctions.OdbcDriverExists(driver))
                    {
                        driver = "MySQL ODBC 5.2w Driver";
                        if (!UtilityFunctions.OdbcDriverExists(driver))
                        {
                            driver = "MySQL ODBC 5.2 ANSI Driver";
                            if (!UtilityFunctions.OdbcDriverExists(driver))
                            {
                                driver = "MySQL ODBC 5.2a Driver";
                                if (!UtilityFunctions.OdbcDriverExists(driver))
                                {
                                    driver = "MySQL ODBC 5.1 Driver";
                                    if (!UtilityFunctions.OdbcDriverExists(driver))
                                    {
                                        driver = "MySQL ODBC 3.51 Driver";
                                    }
                                }
                            }
                        }
                    }
                    break;

                // Same fallback pattern for SQL Server: two Native Client versions are probed,
                // then the generic SQL Server driver name is returned unchecked.
                case LORNETIXDatabaseType.DB_MSSQL:
                    driver = "SQL Server Native Client 11.0";
                    if (!UtilityFunctions.OdbcDriverExists(driver))
                    {
                        driver = "SQL Server Native Client 10.0";
                        if (!UtilityFunctions.OdbcDriverExists(driver))
                        {
                            driver = "SQL Server";
                        }
                    }
                    break;
            }

            return driver;
        }

        /// <summary>
        /// When dbc is null, a connection is opened here and closed in finally. A connection passed
        /// in is used as it is and left open.
        /// </summary>
        public static string GetDataBaseVersion(IDbConnection dbc)
        {
            bool opened = false;
            string version = String.Empty;

            try
            {
                if (dbc == null)
                {
                    dbc = Database.UtilityFunctions.GetDBConnection();
                    dbc.Open();
                    opened = true;
                }

                // The query is chosen from the configured sql_type, not from the kind of
                // connection supplied.
                if (DataBaseType == LORNETIXDatabaseType.DB_MYSQL41)
                {
                    string sqlGetVersion = "SELECT version();";

                    version = (string)CS_Utility_Lib.Database.Utils.GetDataObject(sqlGetVersion, dbc);
                    // Keeps only the leading run of digits and dots; for example, "1.2.3-log"
                    // becomes "1.2.3". A string made only of digits and dots is left whole.
                    for (Int32 i = 0; i < version.Length; i++)
                    {
                        int c = version[i];
                        if (!((c >= '0') && (c <= '9') || (c == '.')))
                        {
                            version = version.Substring(0, i);
                            break;
                        }
                    }
                }
                else
                {
                    // Any type other than MySQL queries SERVERPROPERTY, and the result is returned
                    // untrimmed.
                    string sqlGetVersion = "SELECT SERVERPROPERTY('productversion') As [Version]";

                    version = (string)CS_Utility_Lib.Database.Utils.GetDataObject(sqlGetVersion, dbc);
                }
            }
            finally
            {
                // Only a connection opened by this method is closed, even when the query throws.
                if (opened)
                {
                    dbc.Close();
                }
            }

            return version;
        }

        /// <summary>
        /// Read from sql_db on every access. An empty value throws a NullReferenceException rather
        /// than being returned.
        /// </summary>
        public static string DataBaseName
        {
            get
            {
                IniFile configFile = Globals.LORNETIXIniConfigFile;
                if (configFile == null)
                    throw new NullReferenceException("Configuration file could not be opened.");

                string databaseName = UtilityFunctions.iniGetString(configFile, String.Empty, "sql_db", String.Empty);

                if ( String.IsNullOrEmpty(databaseName) )
                    throw new NullReferenceException("SQL Server database (sql_db) is Empty");
 
                configFile = null;

                return databaseName;


            }
        }

        /// <summary>
        /// Server host from sql_server, with the same empty-value check.
        /// </summary>
        public static string DataBaseServer
        {
            get
            {
                IniFile configFile = Globals.LORNETIXIniConfigFile;
                if (configFile == null)
                    throw new NullReferenceException("Configuration file could not be opened.");

                string databaseServer = UtilityFunctions.iniGetString(configFile, String.Empty, "sql_server", String.Empty);

                if ( String.IsNullOrEmpty(databaseServer) )
                    throw new NullReferenceException("SQL Server (sql_server) is Empty");
                
                configFile = null;

                return databaseServer;

            }
        }

        /// <summary>
        /// Login name from sql_user; an empty value throws.
        /// </summary>
        public static string DataBaseUser
        {
            get
            {
                IniFile configFile = Globals.LORNETIXIniConfigFile;
                if (configFile == null)
                    throw new NullReferenceException("Configuration file could not be opened.");

                string databaseUser = UtilityFunctions.iniGetString(configFile, String.Empty, "sql_user", String.Empty);
                
                if ( String.IsNullOrEmpty(databaseUser) )
                    throw new NullReferenceException("SQL Server User (sql_user) is Empty");
                
                configFile = null;

                return databaseUser;
            }
        }

        /// <summary>
        /// Password from sql_pass. An empty value throws, so a login without a password cannot be
        /// configured through this property.
        /// </summary>
        public static string DataBasePassword
        {
            get
            {
                IniFile configFile = Globals.LORNETIXIniConfigFile;
                if (configFile == null)
                    throw new NullReferenceException("Configuration file could not be opened.");
                
                string databasePassword = UtilityFunctions.iniGetString(configFile, String.Empty, "sql_pass", String.Empty);
 
                if ( String.IsNullOrEmpty(databasePassword) )
                    throw new NullReferenceException("SQL Server Password (sql_pass) is Empty");

                configFile = null;

                return databasePassword;
            }
        }
    }
}
