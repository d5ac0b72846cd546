using System;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// First module of every run. It reads the engine version; on Create it makes the database and
    /// the application login (from the settings file), on Upgrade it reads the database's
    /// ds_version. The version modules compare their target version with the version set here.
    /// </summary>
    public class PreFlight
    {
        public bool Run()
        {
            Utils.Database.DBSetGlobalEngineVersion();

            if (Globals.RunMode == RunModes.Create)
            {
                new CreateDatabaseAction().Execute();
                new UseDatabaseAction().Execute();

                // A login that already opens with the configured password is kept; otherwise it is
                // created, and an existing login with another password stops the run.
                ICreateDBSettings settings = Globals.SettingsModule;
                if (!Utils.Database.TestUserAndPassRegKeys(settings))
                    Utils.Database.ObtainNewLogin(settings.DBUserName, settings.DBPassword, 0);

                LORNETIXGlobals.KWSDSVERSION = new Version(0, 0, 0);
            }
            else
            {
                new UseDatabaseAction().Execute();

                object ver;
                Exception exc;
                if (!Callbacks.Database.ExecuteScalar("SELECT description FROM tbl_conf WHERE parameter = 'ds_version'", 30, out ver, out exc))
                    throw new Exception("Failed to read the data structure version from '" + Globals.DatabaseName + "'.", exc);
                if (ver == null || ver == DBNull.Value)
                    throw new Exception("The database '" + Globals.DatabaseName + "' has no data structure version.");

                LORNETIXGlobals.KWSDSVERSION = new Version(ver.ToString());
            }

            Callbacks.OutputWindow.AppendLine("Database engine " + Globals.DatabaseEngineVersion + ", data structure version " + Utils.ProductDSVERSIONString(LORNETIXGlobals.KWSDSVERSION) + ".");
            return true;
        }
    }
}
