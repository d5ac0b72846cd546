/*
 * Push notification kinds numbered 0 to 3; only ServerCommand and NewPushId carry GUID-format
 * StringValues.
 */
using System;

namespace serverlib.Kiosks.Notifications.Push {
    public enum NotificationTypes {
        [StringValue("")]
        Unknown = 0,
        [StringValue("")]
        CommunicationTest = 1,
        [StringValue("DA122B05-888D-4EBE-9463-C432FD18F9F1")]
        ServerCommand = 2,
        [StringValue("9D932DF8-E665-4FD2-88D2-78808EB5042A")]
        NewPushId = 3
    }
}
