/*
 * Records one kiosk app log entry in tbl_app_log, the parent row that app log data items check for
 * before they are stored. ParseBody reads the S element's attributes and, when the kiosk has a
 * known time zone, derives a kiosk-local copy of the UTC timestamp. Execute inserts the row unless
 * its id is already present.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Xml;

namespace SELVITEC
{
    public sealed class ClientRequestData_AppLog_Master : ClientRequestData, IExecutableClientRequestData
    {
        #region Properties
        private Guid _app_log_id;
        public Guid Id { get { return _app_log_id; } }

        private DateTime _app_log_ts_utc;
        public DateTime TimeStampUtc { get { return _app_log_ts_utc; } }

        private DateTime? _app_log_ts_local;
        public DateTime? TimeStampLocal { get { return _app_log_ts_local; } }

        private string _log_message;
        public string LogMessage { get { return _log_message; } }

        private string _group_name;
        public string GroupName { get { return _group_name; } }

        private string _current_session_id;
        public string SessionId { get { return _current_session_id; } }

        private int _sort;
        public int Sort { get { return _sort; } }
        #endregion

        public ClientRequestData_AppLog_Master(string xmlData)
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

            _app_log_id = XmlUtil.GetAttrib_Guid(node, "app_log_id");
            _app_log_ts_utc = XmlUtil.GetAttrib_UTCFileTime(node, "app_log_ts");
            _log_message = XmlUtil.GetAttrib_String(node, "log_message", false);
            _group_name = XmlUtil.GetAttrib_String(node, "group_name", false);
            _current_session_id = XmlUtil.GetAttrib_String(node, "current_session_id", false);

            // A missing sort attribute leaves _sort at its default of 0, which is then written to
            // log_ts_sort.
            int? tmpSortOrder = XmlUtil.GetAttrib_IntNull(node, "sort");
            if(tmpSortOrder.HasValue)
                _sort = tmpSortOrder.Value;

            KioskTimeZone ktz = null;
            try
            {
                // Any failure in the time zone lookup is treated the same as a kiosk with no time
                // zone, so parsing never fails because of it.
                ktz = Globals.UtilityFunctions.GetTimeZoneForKioskID(KioskID);
            }
            catch(Exception)
            {
                ktz = KioskTimeZone.Empty;
            }

            // With no time zone, TimeStampLocal stays null, and the insert passes that null to
            // FormatSQLValue for log_ts_local.
            if (ktz == null || ktz == KioskTimeZone.Empty)
                return;

            // KioskID comes from the base class, which has finished its own parsing by the time
            // ParseBody runs; UtcToKiosk turns the UTC time into the kiosk's local time.
            _app_log_ts_local = ktz.UtcToKiosk(_app_log_ts_utc);
        }

        #region IExecutableClientRequestData Members

        void IExecutableClientRequestData.Execute()
        {
            string sqlCMD;
            object dbResponse;

            //Check for existance of this log entry
            sqlCMD = string.Format(
                "SELECT {0}app_log_id FROM tbl_app_log WHERE app_log_id = {1}{2}",
                Globals.Constants.TOP1,
                Globals.UtilityFunctions.FormatSQLValue(Id, SqlDbType.UniqueIdentifier),
                Globals.Constants.LIMIT1);

            dbResponse = CS_Utility_Lib.Database.Utils.GetDataObject(sqlCMD, Globals.GlobalDBConn);
            // An id already in tbl_app_log ends with success and no write, so a resend after a
            // completed insert adds no second row.
            if (dbResponse != null && dbResponse != DBNull.Value) //Key exists
            {
                EndResponse.ReturnSuccess(true);
                return;
            }

            //If we are still here, the insert never happened.
            sqlCMD = "INSERT INTO tbl_app_log (app_log_id, kiosk_id, log_ts_utc, log_ts_local, log_message, group_name, session_guid, log_ts_sort) VALUES({0},{1},{2},{3},{4},{5},{6},{7})";
            sqlCMD = string.Format(
                sqlCMD,
                Globals.UtilityFunctions.FormatSQLValue(Id, SqlDbType.UniqueIdentifier),
                Globals.UtilityFunctions.FormatSQLValue(KioskID, SqlDbType.Int),
                Globals.UtilityFunctions.FormatSQLValue(TimeStampUtc, SqlDbType.DateTime),
                Globals.UtilityFunctions.FormatSQLValue(TimeStampLocal, SqlDbType.DateTime),
                Globals.UtilityFunctions.FormatSQLValue(LogMessage, SqlDbType.NVarChar),
                Globals.UtilityFunctions.FormatSQLValue(GroupName, SqlDbType.NVarChar),
                Globals.UtilityFunctions.FormatSQLValue(SessionId, SqlDbType.NVarChar),
                Globals.UtilityFunctions.FormatSQLValue(Sort, SqlDbType.Int));

            // The insert runs straight on the shared connection with no lock or transaction,
            // unlike the data item writes.
            CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sqlCMD, Globals.GlobalDBConn);

            EndResponse.ReturnSuccess(true);
        }

        #endregion
    }
}
