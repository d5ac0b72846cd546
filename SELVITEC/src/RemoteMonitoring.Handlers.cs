using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using FenmeVan;
using CS_Utility_Lib.EZCrypto;
using Database = CS_Utility_Lib.Database;

namespace SELVITEC
{
    public static partial class RemoteMonitoring
    {
        /// <summary>
        /// Heartbeat values sent in bytes that the heartbeat table keeps in kilobytes.
        /// </summary>
        static readonly string[] hb_kilobyte_fields = { "memory_used", "memory_total", "virt_used", "virt_total", "swap_sys_used", "swap_sys_total" };

        /// <summary>
        /// Stores a heartbeat: the kiosk's time zone when it changed, the tbl_heartbeat row with its
        /// monitored devices and WMI values, the kiosk's last-heartbeat fields (which also reset the
        /// missed-heartbeat e-mail flag), and the failure status the heartbeat settles.
        /// </summary>
        public static void mon_kiosk_heartbeat()
        {
            var hb = Globals.CurrentClientRequest as ClientRequestData_Heartbeat;
            // Only the first row of the client data is stored, so a request without a row is
            // rejected.
            if (hb == null || Globals.CurrentClientData == null || Globals.CurrentClientData.Rows.Count < 1)
            {
                EndResponse.ReturnError("Heartbeat failed because the xml data could not be parsed.");
                return;
            }

            OdbcConnection DBConn = Globals.GlobalDBConn;
            int kioskId = Globals.UtilityFunctions.GetKioskIdFromClientData();
            DataRow dr = Globals.CurrentClientData.Rows[0];
            DateTime now = DateTime.Now;

            // time zone: a changed zone is stored as a new row
            KioskTimeZone tz = GetKioskTimeZoneFromHBData(kioskId);
            // Empty means the heartbeat carried no zone. ID 0 means a zone not yet stored. After
            // the insert it is reloaded so kiosk_timezone_id below gets the new row's ID.
            if (tz != KioskTimeZone.Empty && tz.KioskTimeZoneID == 0)
            {
                Database.Utils.ExecuteNonQuery(tz.ToSQLInsertString(), DBConn);
                tz = Globals.UtilityFunctions.GetTimeZoneForKioskID(kioskId);
            }

            int monitorStatus = 0;
            // ORs the device statuses together. Bit 0x4 is low paper, 0x8 is out of paper, and any
            // other bit is another fault. Example: statuses 0x4 and 0x1 give 0x5.
            foreach (var dev in hb.MonitoredDevices) monitorStatus |= dev.status;

            using (OdbcTransaction trans = DBConn.BeginTransaction())
            {
                // Only client columns that exist in tbl_heartbeat are copied. kiosk_timestamp is
                // skipped because it is set below from the parsed UTC value.
                var hbCols = Globals.UtilityFunctions.TableColumns(DBConn, trans, "tbl_heartbeat");
                // Case-insensitive keys let the server-set values below replace client columns of
                // any casing.
                var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    if (dc.ColumnName == "kiosk_timestamp" || !hbCols.Contains(dc.ColumnName)) continue;
                    object v = dr[dc];
                    // Bytes become kilobytes by integer division, e.g. 1,536,000 becomes 1500.
                    if (v != DBNull.Value && Array.IndexOf(hb_kilobyte_fields, dc.ColumnName) >= 0) v = Convert.ToInt64(v) / 1024;
                    // drive_N_free is stored in KB, but the free-space check further down reads
                    // the raw byte value from dr.
                    if (v != DBNull.Value && dc.ColumnName.StartsWith("drive_") && dc.ColumnName.EndsWith("_free")) v = Convert.ToInt64(v) / 1024;
                    // values larger than an int column are stored as its maximum
                    if (v != DBNull.Value && hbCols[dc.ColumnName].DataType == typeof(int) && !(v is string))
                        v = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, Convert.ToDecimal(v)));
                    values[dc.ColumnName] = v;
                }
                // These server-set values overwrite anything the client sent under the same names.
                values["kiosk_id"] = kioskId;
                values["server_timestamp"] = now;
                values["kiosk_timestamp"] = hb.kiosk_timestamp_utc == null ? (object)DBNull.Value : hb.kiosk_timestamp_utc.Value;
                values["kiosk_timestamp_local"] = hb.KioskTimestamp == null ? (object)DBNull.Value : tz.UtcToKiosk(hb.KioskTimestamp.Value);
                values["kiosk_timezone_id"] = tz.KioskTimeZoneID > 0 ? (object)tz.KioskTimeZoneID : DBNull.Value;
                values["last_ipaddress"] = GetRequestIPAddress();
                // NULL when no devices were reported, so "not monitored" differs from status 0.
                values["monitor_status"] = hb.MonitoredDevices.Count > 0 ? (object)monitorStatus : DBNull.Value;
                values["computer_name"] = hb.computer_name;
                values["vol_serial"] = hb.vol_serial;
                values["total_runtime"] = hb.total_runtime;
                // The returned row ID keys the device and WMI rows below.
                int heartbeatId = Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_heartbeat", values, true);

                // monitored devices and their name-value pairs
                foreach (var dev in hb.MonitoredDevices)
                {
                    // A blank serial or description is stored as null.
                    var dv = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) {
                        { "heartbeat_id", heartbeatId },
                        { "hb_dev_name_id", Globals.UtilityFunctions.LornetixGetInsertId(trans, Globals.UtilityFunctions.LornetixGetInsertNameType.hb_mon_dev_device_name, dev.name) },
                        { "device_status", dev.status }, { "device_type", dev.type },
                        { "device_serial", String.IsNullOrWhiteSpace(dev.serial) ? null : dev.serial },
                        { "device_desc", String.IsNullOrWhiteSpace(dev.description) ? null : dev.description } };
                    int devId = Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_heartbeat_mon_devices", dv, true);
                    foreach (var nv in dev.nameValList)
                    {
                        Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_heartbeat_mon_devices_vals", new Dictionary<string, object> {
                            { "hb_mon_dev_id", devId },
                            { "hb_mon_dev_valname_id", Globals.UtilityFunctions.LornetixGetInsertId(trans, Globals.UtilityFunctions.LornetixGetInsertNameType.hb_mon_dev_valname, nv.name) },
                            { "hb_mon_dev_value", nv.val } }, false);
                    }
                }

                // WMI values
                for (int i = 1; dr.Table.Columns.Contains("wmi_class_" + i); i++)
                {
                    // WMI triples are numbered from 1 and read until wmi_class_N is missing, so a
                    // gap ends the loop. wmi_property_N and wmi_value_N must exist for each class,
                    // or the DataRow indexer throws.
                    Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_heartbeat_addlinfo", new Dictionary<string, object> {
                        { "heartbeat_id", heartbeatId },
                        { "hb_wmi_class_id", Globals.UtilityFunctions.LornetixGetInsertId(trans, Globals.UtilityFunctions.LornetixGetInsertNameType.hb_wmi_class_name, dr["wmi_class_" + i].ToString()) },
                        { "hb_property_id", Globals.UtilityFunctions.LornetixGetInsertId(trans, Globals.UtilityFunctions.LornetixGetInsertNameType.hb_addlinfo_property_name, dr["wmi_property_" + i].ToString()) },
                        { "value", dr["wmi_value_" + i] } }, false);
                }

                // the kiosk's last contact; a heartbeat re-arms the missed-heartbeat e-mail
                string ip = GetRequestIPAddress();
                if (ip != null && ip.Length > 15) ip = ip.Substring(0, 15);
                // A missing up_time is stored as 0.
                Globals.UtilityFunctions.Scalar(DBConn, trans, "UPDATE tbl_kiosk SET hb_missed_email = 0, ip_address = ?, last_hb_server_ts = ?, last_hb_uptime = ? WHERE kiosk_id = ?",
                    ip, now, (long)(hb.up_time ?? 0), kioskId);

                // If anything above throws, the transaction is disposed without a commit and rolls
                // back.
                trans.Commit();
            }

            // failure status: the heartbeat clears the missed-heartbeat failure and reports the
            // primary drive's free space and the monitored devices' paper and error states
            UpdateFailures(kioskId, status =>
            {
                // Any heartbeat ends the missed-heartbeat failure.
                SetFailure(status, FailTypeIDs.KioskMissedHeartbeats, false);
                // Drives are numbered from 1, and only C: counts ("C:\" trims to "C"). 500 MB is
                // 524,288,000 bytes, compared with the raw byte value.
                for (int i = 1; dr.Table.Columns.Contains("drive_" + i); i++)
                {
                    // the primary drive (C:) below 500 MB free
                    if (dr["drive_" + i].ToString().TrimEnd(':', '\\').Equals("C", StringComparison.OrdinalIgnoreCase))
                        SetFailure(status, FailTypeIDs.HardDriveFreeSpaceLow, Convert.ToInt64(dr["drive_" + i + "_free"]) < 500L * 1024 * 1024);
                }
                // Device failures are left as they were when no devices are reported.
                if (hb.MonitoredDevices.Count > 0)
                {
                    SetFailure(status, FailTypeIDs.MonitoredDeviceLowPaper, (monitorStatus & 0x4) != 0);
                    SetFailure(status, FailTypeIDs.MonitoredDeviceOutOfPaper, (monitorStatus & 0x8) != 0);
                    // ~0xC keeps every bit except the paper bits, so 0x5 sets both low paper and
                    // other.
                    SetFailure(status, FailTypeIDs.MonitoredDeviceOther, (monitorStatus & ~0xC) != 0);
                }
            });

            EndResponse.ReturnSuccess();
        }

        /// <summary>
        /// Loads the kiosk's failure counts, lets apply add or clear failures, saves them and, when
        /// the kiosk's status changed, sends the status e-mails.
        /// </summary>
        internal static void UpdateFailures(int kioskId, Action<FailTypeCollection> apply)
        {
            // Runs after the heartbeat transaction has committed, on the same connection.
            OdbcConnection DBConn = Globals.GlobalDBConn;
            FailTypeCollection status = new FailTypeCollection(kioskId);
            DatabaseTypes dbType = (Globals.Settings.DatabaseType == SqlDatabaseTypes.MSSQL) ? DatabaseTypes.MSSQL : DatabaseTypes.MySQL;
            status.Load(ref DBConn, dbType);
            apply(status);
            KioskStatuses oldStatus, newStatus;
            FailTypeIDs[] cleared;
            // Status e-mails go out only when the kiosk's overall status changed.
            status.Save(ref DBConn, dbType, out oldStatus, out newStatus, out cleared);
            if (oldStatus != newStatus)
            {
                SendStatusEmails(ref DBConn, status, oldStatus, newStatus, cleared, kioskId);
            }
        }

        /// <summary>
        /// Adds or clears one failure.
        /// </summary>
        internal static void SetFailure(FailTypeCollection status, FailTypeIDs id, bool failed)
        {
            // Failure types that the collection has no entry for are ignored.
            if (status[id] == null) return;
            if (failed) status.AddFailure(id);
            else status.ClearFailure(id);
        }

        /// <summary>
        /// Stores one uploaded event-log entry in tbl_event_entries (an entry sent again only adds
        /// its standard or urgent flag), moves the kiosk's max_[urg_]evt_N mark that the event query
        /// answers with, counts a new error or warning towards its log's failure, and for urgent
        /// uploads sends the event e-mails.
        /// </summary>
        public static void mon_kiosk_event_upload()
        {
            var ev = Globals.CurrentClientRequest as ClientRequestData_Event_Upload;
            if (ev == null)
            {
                EndResponse.ReturnError("Event upload failed because the xml data could not be parsed.");
                return;
            }
            // field is concatenated into the UPDATE below, so it comes only from evt_field_name.
            // Unknown databases and numbers below 1 are rejected.
            string field = evt_field_name(ev.Command == LORNETIXFunc.mon_kiosk_event_urgent_upload, ev.Database);
            if (field == null || ev.Database < 1)
            {
                EndResponse.ReturnError("Event upload failed because the event database " + ev.Database + " is not known.");
                return;
            }

            OdbcConnection DBConn = Globals.GlobalDBConn;
            int kioskId = Globals.UtilityFunctions.GetKioskIdFromClientData();
            KioskTimeZone tz = Globals.UtilityFunctions.GetTimeZoneOrEmpty(kioskId);

            bool isNew = false;
            // A per-kiosk application lock keeps two uploads from one kiosk from both finding no
            // entry and inserting it twice. The lock outlives the transaction, since using blocks
            // dispose in reverse order.
            string lockName = Crypto.MD5_HashW(string.Format("EVENTUPLOAD::KID:{0}", kioskId));
            using (DBAppLock dbA = new DBAppLock(DBConn, lockName))
            using (OdbcTransaction trans = DBConn.BeginTransaction())
            {
                string source = ev.Source ?? string.Empty;
                // A null source becomes empty. The source is cut to 100 characters before the
                // lookup, so the lookup and the insert use the same value.
                if (source.Length > 100) source = source.Substring(0, 100);
                object sourceId = Globals.UtilityFunctions.Scalar(DBConn, trans, "SELECT event_source_id FROM tbl_event_sources WHERE event_source_name = ?", source);
                if (sourceId == null || sourceId == DBNull.Value)
                {
                    sourceId = Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_event_sources", new Dictionary<string, object> { { "event_source_name", source } }, true);
                }

                // An entry is identified by kiosk, event database, client log number and source.
                object entryId = Globals.UtilityFunctions.Scalar(DBConn, trans, "SELECT event_entry_id FROM tbl_event_entries WHERE kiosk_id = ? AND event_database = ? AND client_eventlog_id = ? AND event_source_id = ?",
                    kioskId, ev.Database, ev.LogNum, sourceId);
                if (entryId == null || entryId == DBNull.Value)
                {
                    isNew = true;
                    Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_event_entries", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) {
                        { "kiosk_id", kioskId }, { "severity", ev.Type }, { "client_eventlog_id", ev.LogNum }, { "event_string", ev.Description },
                        { "event_source_id", sourceId }, { "event_eventid", ev.EventId }, { "event_timestamp", tz.UtcToKiosk(ev.Time) },
                        { "event_timestamp_utc", ev.Time }, { "kiosk_timezone_id", tz.KioskTimeZoneID > 0 ? (object)tz.KioskTimeZoneID : null },
                        { "server_timestamp_recvd", DateTime.Now }, { "event_database", ev.Database }, { "client_version", ev.ClientVer },
                        { "event_standard", (ev.NormalFlag ?? 0) > 0 ? 1 : 0 }, { "event_urgent", (ev.UrgentFlag ?? 0) > 0 ? 1 : 0 } }, false);
                }
                else
                {
                    // A resent entry only raises flags and never clears them. "event_standard =
                    // event_standard" keeps the SET list valid when only the urgent flag is
                    // raised.
                    Globals.UtilityFunctions.Scalar(DBConn, trans, "UPDATE tbl_event_entries SET "
                        + ((ev.NormalFlag ?? 0) > 0 ? "event_standard = 1" : "event_standard = event_standard")
                        + ((ev.UrgentFlag ?? 0) > 0 ? ", event_urgent = 1" : string.Empty) + " WHERE event_entry_id = ?", entryId);
                }

                // The mark only moves forward: with a mark of 120, an upload of 118 leaves 120.
                Globals.UtilityFunctions.Scalar(DBConn, trans, "UPDATE tbl_kiosk SET " + field + " = ? WHERE kiosk_id = ? AND (" + field + " IS NULL OR " + field + " < ?)",
                    ev.LogNum, kioskId, ev.LogNum);
                trans.Commit();
            }

            // a new error or warning counts towards the failure of its log: database 1 is the
            // DormeRo log, 2 the other applications' log, 4 the system log (serverlib's EventType)
            FailTypeIDs? failure = null;
            // Type 1 is an error and type 2 a warning. Other databases map to no failure.
            if (ev.Type == 1 || ev.Type == 2)
            {
                switch (ev.Database)
                {
                    case 1: failure = ev.Type == 1 ? FailTypeIDs.EventLogDormeRoError : FailTypeIDs.EventLogDormeRoWarning; break;
                    case 2: failure = ev.Type == 1 ? FailTypeIDs.EventLogAppError : FailTypeIDs.EventLogAppWarning; break;
                    case 4: failure = ev.Type == 1 ? FailTypeIDs.EventLogSystemError : FailTypeIDs.EventLogSystemWarning; break;
                }
            }
            // Only a new entry counts, so a resent entry is not counted twice.
            if (isNew && failure != null)
            {
                UpdateFailures(kioskId, status => SetFailure(status, failure.Value, true));
            }

            // Urgent e-mails go out on every urgent upload, including a resent entry.
            if (ev.Command == LORNETIXFunc.mon_kiosk_event_urgent_upload)
            {
                send_event_emails(ref DBConn, kioskId);
            }

            EndResponse.ReturnSuccess();
        }
    }
}
