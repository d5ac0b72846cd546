using System;

namespace SELVITEC
{
    /// <summary>
    /// The functions a kiosk can call. The number of each member is the Cmd attribute of the
    /// request's Kio element (checked with Enum.IsDefined), so existing numbers must stay fixed.
    /// </summary>
    public enum LORNETIXFunc
    {
        unknown = -1,
        version = 1,
        mon_kiosk_heartbeat = 2,
        mon_kiosk_event_query = 3,
        mon_kiosk_event_upload = 4,
        mon_kiosk_event_urgent_upload = 5,
        upd_con_update_needed = 6,
        upd_sys_update_needed = 7,
        upd_get_guid = 8,
        upd_con_list_custom = 9,
        upd_con_list_stdcomp = 10,
        upd_sys_list_stdcomp = 11,
        upd_file_log = 12,
        upd_con_update_complete = 13,
        upd_sys_update_complete = 14,
        upd_file_audit = 15,
        stat_save_summary = 16,
        stat_save_detail = 17,
        stat_save_surveys = 18,
        server_command = 19,
        screen_capture = 20,
        app_log_master = 21,
        app_log_data = 22,
        register_push_id = 23,
        perform_push_test = 24,
    }

    /// <summary>
    /// Bits of tbl_kiosk.kiosk_server_access; a set bit blocks the feature. The values are those of
    /// serverlib's KioskServerAccess.KioskServerFeatures, which the console writes.
    /// </summary>
    [Flags]
    public enum LORNETIXProcAccess : long
    {
        AllProcs = 1,
        Heartbeat = 2,
        EventStandard = 4,
        EventUrgent = 8,
        ContentUpdate = 16,
        FileAudit = 32,
        StatisticsStandard = 64,
        ServerCommands = 128,
        AppLogs = 256,
    }

    /// <summary>
    /// Cast from serverlib's LORNETIXDatabaseType (DB_MSSQL = 0, DB_MYSQL41 = 1).
    /// </summary>
    public enum SqlDatabaseTypes
    {
        MSSQL = 0,
        MySQL = 1,
        Unknown = 2,
    }

    /// <summary>
    /// Bit positions in the ini value MWDebug; AddDebugEntry writes an entry only when its bit is set.
    /// </summary>
    public enum LORNETIXDebugLevels
    {
        RequestEncoding = 0,
        RequestData = 1,
        ResponseData = 2,
        MobileDevice = 3,
    }

    /// <summary>
    /// The platform of the calling kiosk; the numbers are those of tbl_kiosk.platform_id.
    /// </summary>
    public enum ClientPlatforms
    {
        Windows = 100,
        Android = 200,
        iOS = 300,
    }

    /// <summary>
    /// A request that carries its own handler; the dispatcher calls Execute instead of a handler
    /// chosen by the command.
    /// </summary>
    public interface IExecutableClientRequestData
    {
        void Execute();
    }
}
