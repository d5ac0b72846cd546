/*
 * Holds a named exclusive lock on the database server for as long as the object lives, using SQL
 * Server application locks or MySQL named locks depending on Settings.DataBaseType. The
 * constructors take a connection, and optionally a transaction, and acquire the lock at once
 * through SetDBAppLockStatus, throwing if it is not granted. Dispose, or the finalizer, releases
 * the same name through the same method and logs a failure instead of throwing. The connection
 * must stay open from construction until release, because every call checks it.
 */
using System;
using System.Data;
using serverlib.Database;
using System.Data.Odbc;
using System.Diagnostics;

namespace serverlib
{
    public class DBAppLock : IDisposable
    {
        private string lockVar;
        /// <summary>
        /// True whenever no lock is held; the constructor sets it before acquiring, so a finalizer
        /// running on a failed construction returns early.
        /// </summary>
        private bool disposed;

        private OdbcConnection dbConn;
        /// <summary>
        /// May be null; when set, it is attached to every command so the lock calls run inside that
        /// transaction.
        /// </summary>
        private OdbcTransaction dbTran;

        public DBAppLock(OdbcConnection dbc, string lockVarName)
            : this(dbc, (OdbcTransaction)null, lockVarName)
        { }

        /// <summary>
        /// dbt must not be null, since its Connection is read before the main constructor runs.
        /// </summary>
        public DBAppLock(OdbcTransaction dbt, string lockVarName)
            : this(dbt.Connection, dbt, lockVarName)
        { }

        protected DBAppLock(OdbcConnection dbc, OdbcTransaction dbt, string lockVarName)
        {
            disposed = true;

            dbConn = dbc;
            dbTran = dbt;

            lockVar = lockVarName;

            // Validation exceptions from SetDBAppLockStatus propagate unchanged, leaving disposed
            // true just like a refused lock.
            if (!SetDBAppLockStatus(lockVar, true))
            {
                throw new Exception("Failed to get lock");
            }

            disposed = false;
        }

        /// <summary>
        /// Releases the lock only if Dispose was never called, without clearing the fields.
        /// </summary>
        ~DBAppLock()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeat calls do nothing because of the disposed flag; disposed is set in finally, so a
        /// failed release is logged once and never retried.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            else
            {
                try
                {
                    // A false result, meaning the server refused the release, is ignored; only
                    // exceptions are logged.
                    SetDBAppLockStatus(lockVar, false);
                }
                catch (Exception ex)
                {
                    Globals.LogEvent("Error occurred while disposing of a DBAppLock.\r\n\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                }
                finally
                {
                    if (disposing)
                    {
                        lockVar = null;
                        dbConn = null;
                        dbTran = null;
                    }

                    disposed = true;
                }
            }
        }

        /// <summary>
        /// Returns true when the server grants the lock or confirms the release, and false when it
        /// refuses. It throws for a missing or closed connection, a null or out-of-range name, or
        /// an unknown database type.
        /// </summary>
        private bool SetDBAppLockStatus(string lockVarName, bool locked)
        {
            if (dbConn == null)
            {
                throw new ArgumentNullException("dbc");
            }

            if (dbConn.State != ConnectionState.Open)
            {
                throw new ArgumentException("Connection must be in an opened state.", "dbc");
            }

            if (lockVarName == null)
            {
                throw new ArgumentNullException("lockVar");
            }

            if ((lockVarName.Length < 1) || (lockVarName.Length > 255))
            {
                throw new ArgumentException("lockVarName must have a length greater than 0 and less than 256", "lockVarName");
            }

            string lockVarNameTransformed = UtilityFunctions.SmartFixStr(lockVarName, false);

            object o;

            IDbCommand command = dbConn.CreateCommand();
            command.Transaction = dbTran;
            // 600 seconds, matching the time the lock request itself may wait.
            command.CommandTimeout = 600;

            switch (Settings.DataBaseType)
            {
                case LORNETIXDatabaseType.DB_MSSQL:

                    command.CommandType = CommandType.Text;

                    if (locked)
                    {
                        // ODBC call escape with positional markers, so parameters bind in the
                        // order they are added, and the output return value must be added first.
                        command.CommandText = "{? = call sp_getapplock (?, ?, ?, ?)}";
                        IDbDataParameter paramRetVal = command.CreateParameter();
                        paramRetVal.DbType = DbType.Int32;
                        paramRetVal.Direction = ParameterDirection.Output;
                        paramRetVal.ParameterName = "@result";
                        paramRetVal.Value = DBNull.Value;
                        command.Parameters.Add(paramRetVal);

                        IDbDataParameter paramResource = command.CreateParameter();
                        paramResource.DbType = DbType.String;
                        paramResource.ParameterName = "@Resource";
                        paramResource.Value = lockVarNameTransformed;
                        command.Parameters.Add(paramResource);

                        IDbDataParameter paramLockMode = command.CreateParameter();
                        paramLockMode.DbType = DbType.String;
                        paramLockMode.ParameterName = "@LockMode";
                        paramLockMode.Value = "Exclusive";
                        command.Parameters.Add(paramLockMode);

                        IDbDataParameter paramLockOwner = command.CreateParameter();
                        paramLockOwner.DbType = DbType.String;
                        paramLockOwner.ParameterName = "@LockOwner";
                        // A Session owner ties the lock to the connection rather than the
                        // transaction, so it survives commit or rollback, and the release must
                        // pass Session as well.
                        paramLockOwner.Value = "Session";
                        command.Parameters.Add(paramLockOwner);

                        IDbDataParameter paramLockTimeout = command.CreateParameter();
                        paramLockTimeout.DbType = DbType.String;
                        paramLockTimeout.ParameterName = "@LockTimeout";
                        // 1000 * 600 = 600000 milliseconds, a ten-minute wait, sent as a string.
                        paramLockTimeout.Value = (1000 * 600).ToString();
                        command.Parameters.Add(paramLockTimeout);
                    }
                    else
                    {
                        command.CommandText = "{? = call sp_releaseapplock (?, ?)}";
                        IDbDataParameter paramRetVal = command.CreateParameter();
                        paramRetVal.DbType = DbType.Int32;
                        paramRetVal.Direction = ParameterDirection.Output;
                        paramRetVal.ParameterName = "@result";
                        paramRetVal.Value = DBNull.Value;
                        command.Parameters.Add(paramRetVal);

                        IDbDataParameter paramResource = command.CreateParameter();
                        paramResource.DbType = DbType.String;
                        paramResource.ParameterName = "@Resource";
                        paramResource.Value = lockVarNameTransformed;
                        command.Parameters.Add(paramResource);

                        IDbDataParameter paramLockOwner = command.CreateParameter();
                        paramLockOwner.DbType = DbType.String;
                        paramLockOwner.ParameterName = "@LockOwner";
                        paramLockOwner.Value = "Session";
                        command.Parameters.Add(paramLockOwner);
                    }

                    o = command.ExecuteNonQuery();
                    o = ((command.Parameters[0] as IDbDataParameter).Value);

                    // sp_getapplock returns 0 when granted at once and 1 after waiting, and
                    // negative values on timeout, cancel, deadlock or error, so >= 0 accepts both
                    // grants; sp_releaseapplock returns 0 on success.
                    if ((o != null) && (!Convert.IsDBNull(o)) && (Convert.ToInt32(o) >= 0))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case LORNETIXDatabaseType.DB_MYSQL41:

                    command.CommandType = CommandType.Text;

                    if (locked)
                    {
                        // GET_LOCK waits up to 600 seconds and returns 1 when obtained, 0 on
                        // timeout and NULL on error; RELEASE_LOCK returns 1 only when this
                        // connection held the lock.
                        command.CommandText = "SELECT GET_LOCK(?, " + 600 + ")";
                    }
                    else
                    {
                        command.CommandText = "SELECT RELEASE_LOCK(?)";
                    }

                    IDbDataParameter paramLockName = command.CreateParameter();
                    paramLockName.DbType = DbType.String;
                    paramLockName.ParameterName = "@LockName";
                    paramLockName.Value = lockVarNameTransformed;
                    command.Parameters.Add(paramLockName);

                    o = command.ExecuteScalar();
                    // Any result other than 1, including NULL, counts as failure.
                    if ((o != null) && (!Convert.IsDBNull(o)) && (Convert.ToInt32(o) == 1))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    throw new Exception("Unrecognized database type.");
            }
        }
    }
}
