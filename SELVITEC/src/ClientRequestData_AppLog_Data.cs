/*
 * Stores one name/value item belonging to a kiosk app log entry. The base constructor loads the
 * XML, ParseBody reads the required S element and resolves the data name to an integer name id,
 * and Execute then works against tbl_app_log and tbl_app_log_data. Execute writes only when the
 * parent log row exists and this item id is not yet stored. Its final check and write run under an
 * application lock and a transaction keyed on the log id and name id pair.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Xml;

namespace SELVITEC
{
    public sealed class ClientRequestData_AppLog_Data : ClientRequestData, IExecutableClientRequestData
    {
        #region Properties
        private Guid _app_log_data_id;
        public Guid Id { get { return _app_log_data_id; } }

        private Guid _app_log_id;
        public Guid LogId { get { return _app_log_id; } }

        private int _data_name_id;
        public int NameId { get { return _data_name_id; } }

        private string _data_name;
        public string Name { get { return _data_name; } }

        private string _data_value;
        public string Value { get { return _data_value; } }
        #endregion

        public ClientRequestData_AppLog_Data(string xmlData)
            : base(xmlData)
        {
            ParseBody();
        }

        private void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;
            XmlElement node = root["S"];

            if (node == null)
            {
                throw new Exception("'S' element not provided.");
            }

            _app_log_data_id = XmlUtil.GetAttrib_Guid(node, "app_log_data_id");
            _app_log_id = XmlUtil.GetAttrib_Guid(node, "app_log_id");
            _data_name = XmlUtil.GetAttrib_String(node, "data_name", true);
            _data_value = XmlUtil.GetAttrib_String(node, "data_value", false);

            // The name id is resolved while parsing, so LornetixGetInsertId runs for every
            // constructed request, even one that Execute later skips. The stored row keys the item
            // by this integer, not by the name text.
            _data_name_id = Globals.UtilityFunctions.LornetixGetInsertId(
                Globals.UtilityFunctions.LornetixGetInsertNameType.app_log_data_name, _data_name);
        }

        #region IExecutableClientRequestData Members

        void IExecutableClientRequestData.Execute()
        {
            string sqlCMD;
            string sqlKey;
            object dbResponse;

            //Check for existance of this log entry
            sqlCMD = string.Format(
                "SELECT {0}app_log_id FROM tbl_app_log WHERE app_log_id = {1}{2}",
                Globals.Constants.TOP1,
                Globals.UtilityFunctions.FormatSQLValue(LogId, SqlDbType.UniqueIdentifier),
                Globals.Constants.LIMIT1);

            // A null or DBNull result means no tbl_app_log row has this LogId, for example when
            // the item arrives before the master entry that inserts that row.
            dbResponse = CS_Utility_Lib.Database.Utils.GetDataObject(sqlCMD, Globals.GlobalDBConn);
            if (dbResponse == null || dbResponse == DBNull.Value)
            {
                Globals.UtilityFunctions.LogEvent(
                    string.Format(
                    "A kiosk app log data entry was sent without a valid log entry.\r\n\r\nSite: {0}\r\nKiosk: {1}\r\nUnit: {2}\r\nLog Id: {3}\r\nData Id: {4}\r\nName: {5}\r\nValue: {6}",
                    SiteName, KioskName, UnitName, LogId, Id, Name, Value),
                    System.Diagnostics.EventLogEntryType.Error);
                // An orphan item is only written to the event log, not stored, yet the request
                // still reports success.
                EndResponse.ReturnSuccess(true);
                return;
            }

            //Check for existance of this data entry
            sqlCMD = string.Format(
                "SELECT {0}app_log_data_id FROM tbl_app_log_data WHERE app_log_data_id = {1}{2}",
                Globals.Constants.TOP1,
                Globals.UtilityFunctions.FormatSQLValue(Id, SqlDbType.UniqueIdentifier),
                Globals.Constants.LIMIT1);

            // A non-null result means this exact app_log_data_id is already stored, so a resent
            // request ends here with success.
            dbResponse = CS_Utility_Lib.Database.Utils.GetDataObject(sqlCMD, Globals.GlobalDBConn);
            if (dbResponse != null && dbResponse != DBNull.Value)
            {
                //Key exists
                EndResponse.ReturnSuccess(true);
                return;
            }

            //Ha kay, the db does not have this entry, we should insert it.  To do this, create an app lock on the data name.
            sqlKey = "LID:" + LogId.ToString() + ",DNID:" + NameId.ToString();
            // Hashing gives every request for the same pair the same lock name: LogId L with
            // NameId 7 always hashes "LID:L,DNID:7", whatever the item id or value.
            sqlKey = CS_Utility_Lib.EZCrypto.Crypto.MD5_HashW(sqlKey);
            
            // The lock is taken before the transaction and released after the transaction is
            // disposed. So the commit is done before another request waiting on the same pair
            // repeats the check below.
            using (DBAppLock dbA = new DBAppLock(Globals.GlobalDBConn, sqlKey))
            {
                using (OdbcTransaction odbTx = Globals.GlobalDBConn.BeginTransaction())
                {
                    //Double check to make sure this entry doesn't exist: Note that this at least guarantees that the particular entry we care about (log id and data show up 1-1 and not more).
                    sqlCMD = string.Format("SELECT {2}app_log_data_id FROM tbl_app_log_data WHERE app_log_id = {0} AND app_log_data_name_id={1}{3}",
                        Globals.UtilityFunctions.FormatSQLValue(LogId, SqlDbType.UniqueIdentifier),
                        Globals.UtilityFunctions.FormatSQLValue(NameId, SqlDbType.Int),
                        Globals.Constants.TOP1,
                        Globals.Constants.LIMIT1);

                    // This check matches on the pair, not on Id, so two requests with different
                    // item ids but the same log and name cannot both reach the insert.
                    dbResponse = CS_Utility_Lib.Database.Utils.GetDataObject(sqlCMD, odbTx);
                    if (dbResponse == null || dbResponse == DBNull.Value)
                    {
                        sqlCMD = "INSERT INTO tbl_app_log_data (app_log_data_id, app_log_id, app_log_data_name_id, data_value) VALUES({0},{1},{2},{3})";
                        sqlCMD = string.Format(
                            sqlCMD,
                            Globals.UtilityFunctions.FormatSQLValue(Id, SqlDbType.UniqueIdentifier),
                            Globals.UtilityFunctions.FormatSQLValue(LogId, SqlDbType.UniqueIdentifier),
                            Globals.UtilityFunctions.FormatSQLValue(NameId, SqlDbType.Int),
                            Globals.UtilityFunctions.FormatSQLValue(Value, SqlDbType.NVarChar));
                    }
                    else
                    {
                        sqlCMD = "UPDATE tbl_app_log_data SET data_value = {0} WHERE app_log_data_id = {1}";
                        sqlCMD = string.Format(
                            sqlCMD,
                            Globals.UtilityFunctions.FormatSQLValue(Value, SqlDbType.NVarChar),
                            Globals.UtilityFunctions.FormatSQLValue(Id, SqlDbType.UniqueIdentifier));
                    }

                    // If this throws, Commit is skipped, disposing the transaction rolls it back,
                    // and Execute exits without sending a success reply.
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sqlCMD, odbTx);

                    odbTx.Commit();
                }
            }

            EndResponse.ReturnSuccess(true);
        }

        #endregion
    }
}
