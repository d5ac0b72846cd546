/*
 * Adapts the shared lock base class to ODBC, taking its connection from a transaction, from an
 * explicit connection, or from the global connection.
 */
using System.Data.Odbc;

namespace SELVITEC
{
   class DBAppLock : serverlib.DBAppLock
   {
      public DBAppLock(string lockVarName)
         : base((OdbcConnection)Globals.GlobalDBConn, lockVarName)
      {
      }

      public DBAppLock(OdbcConnection dbc, string lockVarName)
         : base(dbc, null, lockVarName)
      {
      }

      public DBAppLock(OdbcTransaction dbt, string lockVarName)
         : base(dbt.Connection, dbt, lockVarName)
      {
      }
   }
}
