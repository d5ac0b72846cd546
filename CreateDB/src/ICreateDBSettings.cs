using System;

namespace CreateDB
{
    /// <summary>
    /// The database engine types we support.
    /// </summary>
    public enum DatabaseEngineTypes
    {
        /// <summary>
        /// Microsoft SQL Server
        /// </summary>
        MicrosoftSQLServer,
        /// <summary>
        /// MySQL
        /// </summary>
        MySQLServer,
    }

    /// <summary>
    /// Provides access to a configuration file settings used by CreateDB to access databases
    /// </summary>
    public interface ICreateDBSettings
    {
        /// <summary>
        /// Gets the database server host name.
        /// </summary>
        /// <value>The name of the DB server host.</value>
        String DBServerHostName { get; set; }

        /// <summary>
        /// Gets the database name
        /// </summary>
        /// <value>The name of the DB.</value>
        String DBName { get; set; }

        DatabaseEngineTypes SQLType { get; set; }

        /// <summary>
        /// Gets the DB username.
        /// </summary>
        /// <value>The name of the DB user.</value>
        String DBUserName { get; set; }

        /// <summary>
        /// Gets the DB password.
        /// </summary>
        /// <value>The DB password.</value>
        String DBPassword { get; set; }
    }

    /// <summary>
    /// Adds a driver name that skips the automatic ODBC driver choice.
    /// </summary>
    public interface ICreateDBSettings2 : ICreateDBSettings
    {
        String ForceDriverName { get; set; }
    }

    /// <summary>
    /// Adds the message text shown when pooling is off; "$$$DRIVER$$$" is replaced with the driver
    /// name.
    /// </summary>
    public interface ICreateDBSettings3 : ICreateDBSettings2, ICreateDBSettings
    {
        /// <summary>
        /// Gets the Prompt if the connection pooling is not enabled.
        /// </summary>
        /// <value>The Prompt if the connection pooling is not enabled.</value>
        String PromptODBCPooling { get; set; }
    }
}
