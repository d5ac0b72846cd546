/*
 * Defines numeric ids for failure categories and the kiosk status levels; these are cast to and
 * from integer database columns.
 */
namespace FenmeVan
{
    public enum FailTypeIDs
    {
        KioskMissedHeartbeats = 1,
        MonitoredDeviceOther = 2,
        HardDriveFreeSpaceLow = 3,
        EventLogSystemError = 5,
        EventLogSystemWarning = 6,
        EventLogDormeRoError = 7,
        EventLogDormeRoWarning = 8,
        EventLogAppError = 9,
        EventLogAppWarning = 10,
        MonitoredDeviceLowPaper = 11,
        MonitoredDeviceOutOfPaper = 12,
        ServerCmdDeltaLow = 13,
        MTBFDeviceWarning = 14,
        MTBFDeviceError = 15,
    }

    public enum KioskStatuses
    {
        /// <summary>
        /// Status roll-ups keep the highest numeric value, so Good must stay lowest.
        /// </summary>
        Good = 0,
        Warning = 1,
        Error = 2,
    }

}
