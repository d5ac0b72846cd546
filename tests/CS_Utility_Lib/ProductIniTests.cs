using System.IO;
using Microsoft.Win32;
using serverlib.Database;
using Xunit;

namespace Tests.UtilityLib
{
    /// <summary>
    /// DormeRoServer.ini (found through the registry stand-in of scripts/db.sh), read and written by the
    /// product's own settings code: CreateDB's settings class and serverlib's database settings.
    /// </summary>
    public class ProductIniTests
    {
        [Fact]
        public void CreateDBWritesASettingThatServerlibReads()
        {
            // The registry key's default (unnamed) value holds the folder of DormeRoServer.ini.
            string ini = Path.Combine((string)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DormeRo Server").GetValue(""), "DormeRoServer.ini");
            // The test writes the shared ini that other tests read, so the finally block restores
            // it byte for byte.
            string saved = File.ReadAllText(ini);
            try
            {
                var settings = new QuaviTec.CreateDBSettings();
                Assert.Equal(CreateDB.DatabaseEngineTypes.MySQLServer, settings.SQLType);
                Assert.Equal(LORNETIXDatabaseType.DB_MYSQL41, Settings.DataBaseType);
                Assert.Equal(settings.DBName, new System.Data.Odbc.OdbcConnectionStringBuilder(
                    UtilityFunctions.GetDBConnection().ConnectionString)["Database"]);

                // Setting the property writes odbc_driver_override to the ini at once. Serverlib
                // reads it back from there, as the next two asserts show.
                settings.ForceDriverName = "MySQL ODBC 5.1 Driver";
                Assert.Equal("MySQL ODBC 5.1 Driver", Settings.GetDatabaseDriverName());
                Assert.Contains("odbc_driver_override=MySQL ODBC 5.1 Driver", File.ReadAllLines(ini));
            }
            finally
            {
                File.WriteAllText(ini, saved);
            }
        }
    }
}
