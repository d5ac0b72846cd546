using System;

namespace serverlib.Kiosks.ServerCommands {
    /// <summary>
    /// Stored as numbers in the database, so existing values must stay fixed. The letters in each
    /// label give the platforms it supports: W is Windows, A is Android, i is iOS.
    /// </summary>
    public enum ServerCommandValues {
        /// <summary>
        /// This is the default value in the db ...
        /// </summary>
        [StringValue( "Do Nothing" )]
        Nothing = 0,

        /// <summary>
        /// Tells the service to terminate dormero
        /// and restart without closing any setup
        /// or cleanup utilities. If C# is on multiple monitors
        /// for example, they will remain visible.
        /// </summary>
        [StringValue( "DormeRo Restart (Soft)(W,A)" )]
        [KioskPlatformSupported( KioskPlatform.Windows, KioskPlatform.Android )]
        DormeRoRestart = 1,

        /// <summary>
        /// Tells the service to kill all known setup\cleanup
        /// utilities and forces just the dormero app
        /// to start.
        /// </summary>
        [StringValue("DormeRo Restart (Hard)(W,A)")]
        [KioskPlatformSupported( KioskPlatform.Windows, KioskPlatform.Android )]
        DormeRoHardRestart = 2,

        /// <summary>
        /// Does a gracefull exit of dormero, tells Windows to
        /// restart the kiosk, does not start dormero once it returns.
        /// </summary>
        [StringValue("Reboot Kiosk (W,SK)")]
        [KioskPlatformSupported( KioskPlatform.Windows, KioskPlatform.Android )] //Android - SK
        RebootKiosk = 3,

        /// <summary>
        /// Asks the kiosk to capture its screen and send the image to the server. It is supported
        /// on all three platforms.
        /// </summary>
        [StringValue("Send Screenshot (W,A,i)")]
        [KioskPlatformSupported( KioskPlatform.Windows, KioskPlatform.Android, KioskPlatform.iOS )]
        ScreenCapture = 4,

        /// <summary>
        /// Tells the kiosk to pull down to the current revision.
        /// Used on any content changes like rev moves for projs,
        /// moving a kiosk to a different proj/group, etc.
        /// </summary>
        [StringValue("Initiate Content Update (W,A,i)")]
        [KioskPlatformSupported( KioskPlatform.Windows, KioskPlatform.Android, KioskPlatform.iOS )]
        PerformUpdate = 5,

        /// <summary>
        /// This is a very odd name for this constant since the command is read
        /// by the kiosk only and OnHeartbeatRec in the service upon
        /// return sets the status to OK and changes the command to be Nothing which is
        /// not even used yet. This is because this is the base behavior for all
        /// returned commands. Newly added commands should look to the overidden methods
        /// in the new kiosk device classes.
        /// </summary>
        [StringValue("Send Heartbeat (W,A,i)")]
        [KioskPlatformSupported( KioskPlatform.Windows, KioskPlatform.Android, KioskPlatform.iOS )]
        SendHeartbeat = 6,

        /// <summary>
        /// Tells the kiosk the perform a file system audit action.
        /// </summary>
        [StringValue("Initiate File Audit (W,A,i)")]
        [KioskPlatformSupported( KioskPlatform.Windows, KioskPlatform.Android, KioskPlatform.iOS )]
        PerformAudit = 7,

        /// <summary>
        /// Signals the kiosk to hard lock with 6 seconds.
        /// </summary>
        [StringValue("Forced DormeRo Restart (Hard)(W)")]
        [KioskPlatformSupported( KioskPlatform.Windows )]
        KillDormeRo = 8,

        /// <summary>
        /// Like KillDormeRo, the forced variant is limited to Windows, and this one reboots the
        /// kiosk as well.
        /// </summary>
        [StringValue("Forced Reboot Kiosk (W)")]
        [KioskPlatformSupported( KioskPlatform.Windows )]
        KillAndReboot = 9,

        /// <summary>
        /// This is the only command supported on Android alone.
        /// </summary>
        [StringValue("Wipe Device Data (A)")]
        [KioskPlatformSupported( KioskPlatform.Android )]
        WipeDeviceData = 10
    } // ServerCommandValues
}
