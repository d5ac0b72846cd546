/*
 * Saves the push notification id sent by a kiosk into push_notify_id of its tbl_kiosk row, which
 * the push test request later reads. ParseBody takes the inner text of the required Id element. An
 * empty element therefore stores an empty string, which the push test then treats as no push id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Xml;

using CS_Utility_Lib.Database;
using CS_Utility_Lib.EZCrypto;

namespace SELVITEC
{
    public sealed class ClientRequestData_Register_Push_Id : ClientRequestData, IExecutableClientRequestData
    {
        private string _pushId;

        public string PushId { get { return _pushId; } }

        public ClientRequestData_Register_Push_Id(string xmlData)
            : base(xmlData)
        {
            ParseBody();
        }

        private void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;
            XmlElement node = root["Id"];

            if (node == null)
            {
                throw new Exception("'Id' element not provided.");
            }

            _pushId = node.InnerText;
        }

        #region IExecutableClientRequestData Members

        void IExecutableClientRequestData.Execute()
        {
            string sqlCMD;
            string sqlKey;

            //Lock on the kiosk entry to ensure last-write-wins is enforced.
            sqlKey = string.Format("REGISTERPUSHID::KID:{0}", KioskID);
            // The lock name depends only on KioskID, so requests from the same kiosk take turns
            // while other kiosks are not blocked.
            sqlKey = Crypto.MD5_HashW(sqlKey);

            using (DBAppLock dbA = new DBAppLock(Globals.GlobalDBConn, sqlKey))
            {
                Globals.UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.MobileDevice, @"SELVITEC.ClientRequestData_Register_Push_Id.Execute called.");
                
                sqlCMD = @"UPDATE tbl_kiosk SET push_notify_id = {0} WHERE kiosk_id = {1}";
                sqlCMD = string.Format(sqlCMD, PushId.FormatSQLValue(), KioskID);
                // The update uses the shared connection directly, inside the lock but without a
                // transaction.
                Utils.ExecuteNonQuery(sqlCMD, Globals.GlobalDBConn);
            }

            EndResponse.ReturnSuccess();
        }

        #endregion
    }
}
