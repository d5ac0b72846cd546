using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Reflection;
using System.Diagnostics;

namespace serverlib.Kiosks.Notifications.Push
{
    public static class MobileNotifySvcHelper
    {
        private static IMobileNotifySvc GetIMobileNotifySvc()
        {
            if (!Globals.ValidateAssembly(System.Reflection.Assembly.GetCallingAssembly())) throw new InvalidOperationException("The calling assembly is not permitted to use this function.");

            Uri u = new Uri("net.tcp://127.0.0.1:8731/DormeRo/LORNETIX_Service_IMobileNotifySvc");
            EndpointAddress ep = new EndpointAddress(u, new System.ServiceModel.Channels.AddressHeader[0]);
            IMobileNotifySvc proxy = ChannelFactory<IMobileNotifySvc>.CreateChannel(new NetTcpBinding(SecurityMode.None), ep);
            ((IContextChannel)proxy).OperationTimeout = TimeSpan.FromMinutes(5);
            return proxy;
        }

        private static int QueueMessage(NotificationTypes msg, TimeSpan? sendDelay, TimeSpan? ttl, Dictionary<string, string> nvc, params int[] KioskIds)
        {
            IMobileNotifySvc proxy = null;
            try
            {
                if (!Globals.ValidateAssembly(System.Reflection.Assembly.GetCallingAssembly())) throw new InvalidOperationException("The calling assembly is not permitted to use this function.");

                proxy = GetIMobileNotifySvc();
                int NotifyID = proxy.PushNotificationMessageEx(msg, sendDelay, ttl, nvc, KioskIds);
                return (NotifyID);
            }
            catch (Exception exc)
            {
                Globals.LogEvent(string.Format("An error occurred while queuing a '{0}' notification.\r\n\r\n{1}", msg, exc), EventLogEntryType.Error);
                return (-1);
            }
            finally
            {
                try
                {
                    if (proxy is IContextChannel) ((IContextChannel)proxy).Close();
                }
                catch (Exception) { ; }
            }
        }

        /// <summary>
        /// Queues a test notification message.
        /// </summary>
        /// <param name="testdata">The text string to be sent to the device.</param>
        /// <param name="KioskIds">The kiosks to send the data to.</param>
        /// <returns>The primary key of the msg_notification record that was created, or -1 if there was an error.</returns>
        /// <remarks>
        /// The text string will be placed in the page variable under the name 'LORNETIX_PUSH_TEST_DATA'.
        /// </remarks>
        public static int QueueTestMessage(string testdata, params int[] KioskIds)
        {
            if (!Globals.ValidateAssembly(System.Reflection.Assembly.GetCallingAssembly())) throw new InvalidOperationException("The calling assembly is not permitted to use this function.");

            System.Collections.Generic.Dictionary<string, string> ProcessData = new System.Collections.Generic.Dictionary<string, string>();
            ProcessData.Add("LORNETIX_PUSH_TEST_DATA", testdata);
            int NewNotificationID = QueueMessage(NotificationTypes.CommunicationTest, null, TimeSpan.FromSeconds(90), ProcessData, KioskIds);
            return (NewNotificationID);
        }

        /// <summary>
        /// Queues the Server Cmd message.
        /// </summary>
        /// <param name="KioskIds">The kiosk IDs.</param>
        public static int QueueServerCmdMessage(params int[] KioskIds)
        {
            return QueueServerCmdMessage(null, KioskIds);
        }

        /// <summary>
        /// Queues the Server Cmd message.
        /// </summary>
        /// <param name="KioskIds">The kiosk IDs.</param>
        public static int QueueServerCmdMessage(TimeSpan? sendDelay, params int[] KioskIds)
        {

            if (!Globals.ValidateAssembly(System.Reflection.Assembly.GetCallingAssembly())) throw new InvalidOperationException("The calling assembly is not permitted to use this function.");

            int NewNotificationID = QueueMessage(NotificationTypes.ServerCommand, sendDelay, TimeSpan.FromMinutes(15), null, KioskIds);
            return (NewNotificationID);
        }

    }
}
