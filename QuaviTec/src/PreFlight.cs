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

                // A login that already opens with the configured password is kept and given this
                // database; otherwise it is created, and an existing login with another password
                // stops the run.
                ICreateDBSettings settings = Globals.SettingsModule;
                if (Utils.Database.TestUserAndPassRegKeys(settings))
                {
                    GrantDatabase(settings.DBUserName);
                }
                else
                {
                    try
                    {
                        Utils.Database.ObtainNewLogin(settings.DBUserName, settings.DBPassword, 0);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("The application login '" + settings.DBUserName + "' could not be created, or it exists and does not open with the password in the settings.", e);
                    }
                }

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

        /// <summary>
        /// The per-database part of CreateLoginAction, for a login that exists already.
        /// </summary>
        private static void GrantDatabase(string login)
        {
            ActionItemList ail = new ActionItemList();
            if (Utils.IsMySQL())
            {
                string grant = "GRANT SELECT, INSERT, DELETE, UPDATE on `" + Globals.DatabaseName + "`.* TO '" + Callbacks.Database.DBFixStr(login) + "'@";
                // The login may exist for any host only.
                ail.Add(new GenericSQLStatementAction(grant + "'localhost'"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);
                ail.Add(new GenericSQLStatementAction(grant + "'%'"));
                ail.Add(new GenericSQLStatementAction("FLUSH PRIVILEGES"));
            }
            else
            {
                if (Globals.DatabaseEngineVersion.Major <= 8)
                    ail.Add(new GenericSQLStatementAction("EXEC sp_grantdbaccess N'" + login + "', N'" + login + "'", false));
                else
                    ail.Add(new GenericSQLStatementAction("CREATE USER " + login + " FOR LOGIN " + login, false));
                if (Globals.DatabaseEngineVersion.Major < 11)
                    ail.Add(new GenericSQLStatementAction("EXEC sp_addrolemember N'db_owner', N'" + login + "'", false));
                else
                    ail.Add(new GenericSQLStatementAction("ALTER ROLE db_owner ADD MEMBER " + login, false));
            }
            ail.ExecuteList();
        }
    }
}
