using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

namespace SELVITEC
{
    /// <summary>
    /// Handlers for the session statistics kiosks upload: one summary row per session
    /// (tbl_kiosk_stats_master) and one detail row per screen shown (tbl_kiosk_stats_det). Kiosk
    /// times come as UTC file times; the tables keep server time and, where they have the column,
    /// kiosk local time. Each answer carries the kiosk's own id of the stored item, so the kiosk can
    /// drop it; an item sent again is not stored twice.
    /// </summary>
    public static class Statistics
    {
        /// <summary>
        /// Stores one summary per kiosk and session_guid; a resend of a stored session only updates
        /// the transfer time. Answers with the kiosk's stats_id.
        /// </summary>
        public static void stat_save_summary()
        {
            var req = Globals.CurrentClientRequest as ClientRequestData_Stats_Master;
            if (req == null)
            {
                EndResponse.ReturnError("Statistics upload failed because the xml data could not be parsed.");
                return;
            }

            OdbcConnection DBConn = Globals.GlobalDBConn;
            int kioskId = req.KioskID;
            KioskTimeZone tz = Globals.UtilityFunctions.GetTimeZoneOrEmpty(kioskId);
            // One timestamp for both server_timestamp and last_stats_transfer_ts, so the two
            // agree.
            DateTime now = DateTime.Now;

            using (OdbcTransaction trans = DBConn.BeginTransaction())
            {
                object found = Globals.UtilityFunctions.Scalar(DBConn, trans, "SELECT kiosk_stats_id FROM tbl_kiosk_stats_master WHERE kiosk_id = ? AND session_guid = ?", kioskId, req.session_guid);
                if (found == null || found == DBNull.Value)
                {
                    // ToLocalTime turns the kiosk's UTC times into server local time; the _local
                    // columns hold kiosk local time. A time zone id of 0 or less is stored as
                    // null.
                    Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_kiosk_stats_master", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) {
                        { "kiosk_id", kioskId }, { "session_guid", req.session_guid },
                        { "session_begin_ts", req.session_begin_ts.ToLocalTime() }, { "session_end_ts", req.session_end_ts.ToLocalTime() },
                        { "session_begin_ts_local", tz.UtcToKiosk(req.session_begin_ts) }, { "session_end_ts_local", tz.UtcToKiosk(req.session_end_ts) },
                        { "kiosk_timezone_id", tz.KioskTimeZoneID > 0 ? (object)tz.KioskTimeZoneID : null },
                        { "session_duration", req.session_duration }, { "kiosk_netbios_name", Cut(req.kiosk_netbios_name, 15) },
                        { "server_timestamp", now }, { "client_version", req.client_version } }, false);
                }
                // Runs for resends too, so a repeat upload still counts as a transfer.
                Globals.UtilityFunctions.Scalar(DBConn, trans, "UPDATE tbl_kiosk SET last_stats_transfer_ts = ? WHERE kiosk_id = ?", now, kioskId);
                trans.Commit();
            }

            EndResponse.ReturnSuccess(req.stats_id);
        }

        /// <summary>
        /// Stores one screen row per kiosk, session_guid and the kiosk's detail id (mdb_id); a
        /// resend stores nothing and still gets its id back.
        /// </summary>
        public static void stat_save_detail()
        {
            var req = Globals.CurrentClientRequest as ClientRequestData_Stats_Detail;
            if (req == null)
            {
                EndResponse.ReturnError("Statistics upload failed because the xml data could not be parsed.");
                return;
            }

            OdbcConnection DBConn = Globals.GlobalDBConn;
            int kioskId = req.KioskID;
            KioskTimeZone tz = Globals.UtilityFunctions.GetTimeZoneOrEmpty(kioskId);
            DateTime screenTime = req.screen_timestamp.ToLocalTime();

            using (OdbcTransaction trans = DBConn.BeginTransaction())
            {
                object found = Globals.UtilityFunctions.Scalar(DBConn, trans, "SELECT kiosk_stats_det_id FROM tbl_kiosk_stats_det WHERE kiosk_id = ? AND session_guid = ? AND mdb_id = ?",
                    kioskId, req.session_guid, req.stats_det_id);
                if (found == null || found == DBNull.Value)
                {
                    // detId is needed to link the category row below.
                    int detId = Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_kiosk_stats_det", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) {
                        { "kiosk_id", kioskId }, { "session_guid", req.session_guid }, { "mdb_id", req.stats_det_id }, { "screen_timestamp", screenTime },
                        { "screen_timestamp_local", tz.UtcToKiosk(req.screen_timestamp) },
                        { "kiosk_timezone_id", tz.KioskTimeZoneID > 0 ? (object)tz.KioskTimeZoneID : null },
                        { "screen_title", Cut(req.screen_title, 255) }, { "screen_url", Cut(req.screen_url, 2083) },
                        { "time_on_page", req.time_on_page }, { "screen_level", req.screen_level }, { "print_count", req.print_count },
                        { "client_version", req.client_version } }, true);

                    // the category the kiosk gave the screen; the service applies the category ACLs
                    if (!String.IsNullOrEmpty(req.screen_category))
                    {
                        // The category name is cut to 50 characters before it is mapped to an id.
                        int category = Globals.UtilityFunctions.LornetixGetInsertId(trans, Globals.UtilityFunctions.LornetixGetInsertNameType.kiosk_stats_category, Cut(req.screen_category, 50));
                        Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_kiosk_stats_det_cat", new Dictionary<string, object> {
                            { "kiosk_stats_det_id", detId }, { "stats_cat_id", category } }, false);
                    }
                }
                trans.Commit();
            }

            EndResponse.ReturnSuccess(req.stats_det_id);
        }

        /// <summary>
        /// Null passes through; longer strings keep their first len characters, so Cut("abcdef", 4)
        /// is "abcd".
        /// </summary>
        static string Cut(string s, int len)
        {
            return (s == null || s.Length <= len) ? s : s.Substring(0, len);
        }
    }
}
