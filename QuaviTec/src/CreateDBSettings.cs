using System;
using System.IO;

namespace QuaviTec
{
    public class CreateDBSettings : CreateDB.DBIniSettingsBase, CreateDB.ICreateDBSettings3
    {
        private const string DefaultDBHost = "localhost";
        private const string DefaultDBName = "dormero_server";
        private const CreateDB.DatabaseEngineTypes DefaultSQLType = CreateDB.DatabaseEngineTypes.MicrosoftSQLServer;

        public override string DBServerHostName
        {
            get { return CfgFile.GetString(String.Empty, Constants.VALUENAME_SQLHOST, CreateDBSettings.DefaultDBHost); }
            set { CfgFile.WriteString(String.Empty, Constants.VALUENAME_SQLHOST, value); }
        }

        public override string DBName
        {
            get { return CfgFile.GetString(String.Empty, Constants.VALUENAME_SQLDB, CreateDBSettings.DefaultDBName); }
            set { CfgFile.WriteString(String.Empty, Constants.VALUENAME_SQLDB, value); }
        }

        public override string DBUserName
        {
            get { return CfgFile.GetString(String.Empty, Constants.VALUENAME_USER, String.Empty); }
            set { CfgFile.WriteString(String.Empty, Constants.VALUENAME_USER, value); }
        }

        public override string DBPassword
        {
            get { return CfgFile.GetString(String.Empty, Constants.VALUENAME_PASS, String.Empty); }
            set { CfgFile.WriteString(String.Empty, Constants.VALUENAME_PASS, value); }
        }

        public override CreateDB.DatabaseEngineTypes SQLType
        {
            get
            {
                int value = CfgFile.GetInteger(String.Empty, Constants.VALUENAME_SQLTYPE, (int)CreateDBSettings.DefaultSQLType);
                if (Enum.IsDefined(typeof(CreateDB.DatabaseEngineTypes), value))
                    return (CreateDB.DatabaseEngineTypes)value;
                else
                    return CreateDBSettings.DefaultSQLType;
            }
            set { CfgFile.WriteInteger(String.Empty, Constants.VALUENAME_SQLTYPE, (int)value); }
        }

        public string ForceDriverName
        {
            get { return CfgFile.GetString(String.Empty, Constants.VALUENAME_DRIVER, String.Empty); }
            set { CfgFile.WriteString(String.Empty, Constants.VALUENAME_DRIVER, value); }
        }

        public virtual string PromptODBCPooling
        {
            get
            {
                return "Connection pooling does not appear to be enabled for the ODBC driver named '$$$DRIVER$$$'.  Connection pooling can drastically improve the performance of DormeRo Server.  Would you like to enable connection pooling now?";
            }
            set
            {
            }
        }

        // To add a new setting...
        // 1. Use the 'public _DataType_ _PropertyName_ { get {} set {} }' template to create the property.
        // 2. Add a 'const string' into the 'Constants' class for the ini settings name. 
        // 3. Update your property's 'get' to use 'CfgFile.GetString()' or 'CfgFile.GetInteger()' to get the value.
        // 4. Update your property's 'set' to use 'CfgFile.WriteString()' or 'CfgFile.WriteInteger()' to set the value.
        // 5. Add your setting into the DormeRoServer.ini file if to need it.
        #region Constants
        public class Constants
        {
            public const string VALUENAME_USER = "sql_user";
            public const string VALUENAME_PASS = "sql_pass";
            public const string VALUENAME_SQLDB = "sql_db";
            public const string VALUENAME_SQLHOST = "sql_server";
            public const string VALUENAME_SQLTYPE = "sql_type";
            public const string VALUENAME_DRIVER = "odbc_driver_override";
        }
        #endregion

        //   This constructor (with no parameters) is required for the CreateDBWorker operation to work correctly.  It is not
        //   uncommon for the console application to throw an exception when attempting to create a new instance of this
        //   class.  The console application checks to see if there is an ini path specified in the registry; if not, it
        //   exists immediately (and correctly).  A valid ini path should be set for any installation of DormeRo Server,
        //   except the Super Light (see SLInstaller), which generates a new ini file from scratch and writes it to the
        //   disk, at which point point this constructor (with no parameters) succeeds.
        public CreateDBSettings()
        {
            Microsoft.Win32.RegistryKey registry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DormeRo Server");
            string path = (registry == null) ? null : (String)registry.GetValue(String.Empty, String.Empty);
            if (path == null)
                path = String.Empty;
            if (path.EndsWith(@"\") == false)
                path += @"\";
            path += "DormeRoServer.ini";
            if( File.Exists( path ) == false )
                throw new FileNotFoundException("The ini file could not be found.", path);
            this.Load(path);
        }
    }
}
