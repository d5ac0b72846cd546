/*
 * Queues a test push message for the requesting kiosk. ParseBody keeps the inner text of the
 * required Data element as the message body. Execute checks that tbl_kiosk holds a push id for
 * this kiosk, the value the push id registration request stores, before queuing.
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
    public sealed class ClientRequestData_Perform_Push_Test : ClientRequestData, IExecutableClientRequestData
    {
        private string _pushData;

        public string PushData { get { return _pushData; } }

        public ClientRequestData_Perform_Push_Test(string xmlData)
            : base(xmlData)
        {
            ParseBody();
        }

        private void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;
            XmlElement node = root["Data"];

            if (node == null)
            {
                throw new Exception("'Data' element not provided.");
            }

            _pushData = node.InnerText;
        }

        #region IExecutableClientRequestData Members

        void IExecutableClientRequestData.Execute()
        {
            Globals.UtilityFunctions.AddDebugEntry(LORNETIXDebugLevels.MobileDevice, @"SELVITEC.ClientRequestData_Perform_Push_Test.Execute called.");
                
            string sqlCMD;
            sqlCMD = @"SELECT push_notify_id FROM tbl_kiosk WHERE kiosk_id = {0}";
            sqlCMD = string.Format(sqlCMD, KioskID);
            
            // A null result, a non-string value or an empty string all become empty here and end
            // with an error reply.
            string pushId = Utils.GetDataObject(sqlCMD, Globals.GlobalDBConn) as string ?? string.Empty;
            if (pushId.Length == 0)
            {
                EndResponse.ReturnError("This kiosk does not have an associated push id.");
                return;
            }

            // The message is queued for an array holding only this kiosk's id; a return value
            // below 1, such as 0, is treated as a failure to queue.
            if (1 > serverlib.Kiosks.Notifications.Push.MobileNotifySvcHelper.QueueTestMessage(PushData, new int[] { KioskID }))
            {
                EndResponse.ReturnError("Failed to queue push test message.");
                return;
            }

            EndResponse.ReturnSuccess();
        }

        #endregion
    }
}
