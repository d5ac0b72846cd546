using System;

namespace serverlib.Reports {
    /// <summary>
    /// A bit set, so each value is a distinct power of two and several can be combined. For
    /// example, 3 selects both kiosk times.
    /// </summary>
    [Flags]
    public enum KioskTimezoneType {
        [StringValue("Kiosk Time in UTC")]
        KioskUTCTime = 1, //by default both of these should be on
        [StringValue("Kiosk Local Time")]
        KioskLocalTime = 2, //by default both of these should be on
        [StringValue("Server Time in UTC")]
        ServerUTCTime = 4,
        [StringValue("Server Local Time")]
        ServerLocalTime = 8
    } // KioskTimezoneType
}
