namespace QuaviTec
{
	using System;
	using System.Linq;

	using CreateDB;

	/// <summary>
	/// Upgrades a SmartCMS database to 4.7.4. It adds database grants only, with no schema changes.
	/// </summary>
	internal class DB_4_7_4 : KWSDBStructUpgradeBase
	{

		public DB_4_7_4()
			: base(4, 7, 4)
		{
		}

		/// <summary>
		/// Which grants are queued depends on the engine; for any other engine, nothing is queued.
		/// </summary>
		public bool Run()
		{
			// Execute a grant statement to add the database user to the 'View Server State' privilege in MSSQL so it can view performance counter state.

			CreateDBSettings setMod = ((CreateDBSettings)CreateDB.Globals.SettingsModule);

			// VIEW SERVER STATE is a server-level permission, so the grant runs in master. The
			// next action switches back to the target database so any later actions run there.
			if (CreateDB.Globals.DatabaseEngineType == DatabaseEngineTypes.MicrosoftSQLServer)
			{
				ActionList.Add(new UseDatabaseAction("master"));
				// The user name is put in brackets so a name containing a closing bracket still
				// forms a single identifier.
				ActionList.Add(new GenericSQLStatementAction("GRANT VIEW SERVER STATE TO " + QuoteMssqlName(setMod.DBUserName)));
				ActionList.Add(new UseDatabaseAction());
			}

			// MySQL requires a custom grant because SCMS uses temporary tables (for now this is the only way to do it)

			if (CreateDB.Globals.DatabaseEngineType == DatabaseEngineTypes.MySQLServer)
			{
				// Grant for local connections; a failure here is ignored
				ActionList.Add(new GenericSQLStatementAction("GRANT CREATE TEMPORARY TABLES on `" + EscapeMysqlIdentifier(CreateDB.Globals.DatabaseName) + "`.* TO '" +
					EscapeMysqlString(setMod.DBUserName) + "'@'localhost';"), ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES);	// IGNORE means don't abort if this fails

				// Grant for connections from any host
				ActionList.Add(new GenericSQLStatementAction("GRANT CREATE TEMPORARY TABLES on `" + EscapeMysqlIdentifier(CreateDB.Globals.DatabaseName) + "`.* TO '" +
					EscapeMysqlString(setMod.DBUserName) + "'@'%';"));

				// MySQL docs did not explicitly state that this query needs to be run
				ActionList.Add(new GenericSQLStatementAction("FLUSH PRIVILEGES;"));
			}


			// The grants are only issued here, when the queued actions run.
			return this.PerformUpdate();
		}

		/// <summary>
		/// A closing bracket is doubled inside the brackets, so a name like a]b becomes [a]]b]. A
		/// null name becomes an empty [].
		/// </summary>
		private static string QuoteMssqlName(string name)
		{
			return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Backticks are doubled so the name stays inside its backtick quotes, so a`b becomes a``b.
		/// </summary>
		private static string EscapeMysqlIdentifier(string name)
		{
			return (name ?? string.Empty).Replace("`", "``");
		}

		/// <summary>
		/// Backslashes are doubled first so the quote doubling that follows cannot be undone by a
		/// preceding backslash. For example, x' becomes x''.
		/// </summary>
		private static string EscapeMysqlString(string value)
		{
			return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
		}
	}
}
