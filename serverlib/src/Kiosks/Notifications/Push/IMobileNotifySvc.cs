/*
 * WCF contract whose one operation pushes a typed notification to kiosk ids passed as params, with
 * an optional delay and time-to-live plus string extras; it returns an int.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace serverlib.Kiosks.Notifications.Push {
    [ServiceContract( Namespace = "http://www.kioskvendor.example/LORNETIX_Service_IMobileNotifySvc" )]
    public interface IMobileNotifySvc {
        [OperationContract]
        int PushNotificationMessageEx( NotificationTypes notifyType, Nullable<TimeSpan> sendDelay,
            Nullable<TimeSpan> ttl, Dictionary<string,string> StringExtras, params int[] kioskIds );
    }
}
