
namespace serverlib.Kiosks {
    /// <summary>
    /// Values correspond to the platform vals in tbl_kiosk.platform
    /// and other platform references
    /// </summary>
    public enum KioskPlatform {
        /// <summary>
        /// Values are stored in tbl_kiosk.platform, so existing numbers must never be changed.
        /// </summary>
        Windows = 100,          //100
        Android = 200,          //200
        iOS = 300
    }
}
