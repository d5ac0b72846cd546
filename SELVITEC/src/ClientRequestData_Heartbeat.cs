/*
 * Parses a heartbeat request's XML, read from the base class's xdoc, into nullable system,
 * browser, timing and client counters and three lists: drives, monitored devices and WMI entries.
 * It then flattens all of this into a one-row DataTable. The constructor runs ParseBody, which
 * requires the HB element, decodes the three timestamps by their encoding and fills the lists.
 * Only after that does the constructor wrap the device list as MonitoredDevices. ToLegacyTable
 * builds columns whose number depends on those lists and on last_error_URL, so different
 * heartbeats can yield differently shaped tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

using System.Xml;
using System.IO;
using System.IO.Compression;



using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Microsoft.Win32;


namespace SELVITEC {
    public sealed class ClientRequestData_Heartbeat : ClientRequestData {
        #region HeartbeatData Properties
        public int? CPU_idle { get; internal set; }
        public int? CPU_kernel { get; internal set; }
        public int? CPU_user { get; internal set; }

        public int? GDI_objects { get; internal set; }
        public int? USER_objects { get; internal set; }

        public int? handle_count { get; internal set; }

        public int? registry_used { get; internal set; }
        public uint? registry_allowed { get; internal set; }

        public int? memory_load { get; internal set; }
        public ulong? memory_used { get; internal set; }
        public ulong? memory_total { get; internal set; }

        public int? ws_current { get; internal set; }
        public int? ws_peak { get; internal set; }

        public ulong? virt_used { get; internal set; }
        public ulong? virt_total { get; internal set; }

        public ulong? swap_sys_used { get; internal set; }
        public ulong? swap_sys_total { get; internal set; }
        public int? swap_kio_used { get; internal set; }
        public int? swap_kio_peak { get; internal set; }

        public ulong? io_reads { get; internal set; }
        public ulong? io_read_bytes { get; internal set; }
        public ulong? io_writes { get; internal set; }
        public ulong? io_write_bytes { get; internal set; }

        public int? time_zone_bias { get; internal set; }
        public string time_zone_name { get; internal set; }
        public string internet_conn { get; internal set; }

        public int? pages { get; internal set; }
        public int? error_pages { get; internal set; }
        public int? restrict_pages { get; internal set; }
        public int? print_pages { get; internal set; }
        public int? script_errors { get; internal set; }
        public string last_page_URL { get; internal set; }
        /// <summary>
        /// ParseBody turns an empty value into null, and ToLegacyTable adds the last_error_URL
        /// column only when this is non-null, so the column appears only for a non-empty URL.
        /// </summary>
        public string last_error_URL { get; internal set; }

        public int? up_time { get; internal set; }
        public int? active_time { get; internal set; }
        public int? heartbeat_interval { get; internal set; }
        public int? monitor_init_errors { get; internal set; }
        public int? monitor_send_errors { get; internal set; }
        public int? monitor_read_errors { get; internal set; }
        public int? monitor_serial_errors { get; internal set; }

        /// <summary>
        /// Holds the root Time file time shifted by time_zone_bias minutes; it equals the UTC
        /// instant only when the bias is zero or absent.
        /// </summary>
        public DateTime? kiosk_timestamp_utc { get; internal set; }
        public DateTime? monitor_last_error_time { get; internal set; }
        public DateTime? last_page_time { get; internal set; }

        /// <summary>
        /// Besides being reported, this selects the Windows last_page_time encoding: absent or
        /// below 80000 means file time, otherwise DateTime ticks.
        /// </summary>
        public int? client_version { get; internal set; }
        public string computer_name { get; internal set; }

        public int? vol_serial { get; internal set; }

        public long? total_runtime { get; internal set; }
        #endregion

        /// <summary>
        /// The lists start empty so ToLegacyTable adds no columns for a missing DRV, MD or WMI
        /// element; ParseBody replaces a list with a new one rather than appending when the element
        /// exists.
        /// </summary>
        private List<HBDrive> driveList = new List<HBDrive>();
        private List<HBMonDev> monDevList = new List<HBMonDev>();
        private List<HBWMI> wmiList = new List<HBWMI>();

        /// <summary>
        /// A read-only view of monDevList, set after ParseBody because ParseBody swaps in a new
        /// list object when MD is present; a view taken earlier would keep showing the old empty
        /// list.
        /// </summary>
        public ReadOnlyCollection<HBMonDev> MonitoredDevices { get; private set; }

        public ClientRequestData_Heartbeat(string xmlData)
            : base(xmlData) {
            // An exception thrown while parsing, such as for a missing HB element, leaves the
            // constructor, so no partly parsed heartbeat is returned.
            ParseBody();
            this.MonitoredDevices = monDevList.AsReadOnly();
        }
        private void ParseBody() {
            XmlElement root = xdoc.DocumentElement;
            // HB must be a direct child of the root; the XmlElement indexer returns the first
            // child element with that name, or null when there is none.
            XmlElement eHB = root["HB"];
            if (eHB == null) {
                throw new Exception("'HB' element not provided.");
            }

            this.CPU_idle = XmlUtil.GetAttrib_IntNull(eHB, "CPU_idle");
            this.CPU_kernel = XmlUtil.GetAttrib_IntNull(eHB, "CPU_kernel");
            this.CPU_user = XmlUtil.GetAttrib_IntNull(eHB, "CPU_user");

            this.GDI_objects = XmlUtil.GetAttrib_IntNull(eHB, "GDI_objects");
            this.USER_objects = XmlUtil.GetAttrib_IntNull(eHB, "USER_objects");

            this.handle_count = XmlUtil.GetAttrib_IntNull(eHB, "handle_count");

            this.registry_used = XmlUtil.GetAttrib_IntNull(eHB, "registry_used");
            this.registry_allowed = XmlUtil.GetAttrib_UIntNull(eHB, "registry_allowed");

            this.memory_load = XmlUtil.GetAttrib_IntNull(eHB, "memory_load");
            this.memory_used = XmlUtil.GetAttrib_ULongNull(eHB, "memory_used");
            this.memory_total = XmlUtil.GetAttrib_ULongNull(eHB, "memory_total");

            this.ws_current = XmlUtil.GetAttrib_IntNull(eHB, "ws_current");
            this.ws_peak = XmlUtil.GetAttrib_IntNull(eHB, "ws_peak");

            this.virt_used = XmlUtil.GetAttrib_ULongNull(eHB, "virt_used");
            this.virt_total = XmlUtil.GetAttrib_ULongNull(eHB, "virt_total");

            this.swap_sys_used = XmlUtil.GetAttrib_ULongNull(eHB, "swap_sys_used");
            this.swap_sys_total = XmlUtil.GetAttrib_ULongNull(eHB, "swap_sys_total");
            this.swap_kio_used = XmlUtil.GetAttrib_IntNull(eHB, "swap_kio_used");
            this.swap_kio_peak = XmlUtil.GetAttrib_IntNull(eHB, "swap_kio_peak");

            this.io_reads = XmlUtil.GetAttrib_ULongNull(eHB, "io_reads");
            this.io_read_bytes = XmlUtil.GetAttrib_ULongNull(eHB, "io_read_bytes");
            this.io_writes = XmlUtil.GetAttrib_ULongNull(eHB, "io_writes");
            this.io_write_bytes = XmlUtil.GetAttrib_ULongNull(eHB, "io_write_bytes");

            this.time_zone_bias = XmlUtil.GetAttrib_IntNull(eHB, "time_zone_bias");
            this.time_zone_name = XmlUtil.GetAttrib_String(eHB, "time_zone_name", false);

            this.internet_conn = XmlUtil.GetAttrib_String(eHB, "internet_conn", false);

            this.pages = XmlUtil.GetAttrib_IntNull(eHB, "pages");
            this.error_pages = XmlUtil.GetAttrib_IntNull(eHB, "error_pages");
            this.restrict_pages = XmlUtil.GetAttrib_IntNull(eHB, "restrict_pages");
            this.print_pages = XmlUtil.GetAttrib_IntNull(eHB, "print_pages");
            this.script_errors = XmlUtil.GetAttrib_IntNull(eHB, "script_errors");
            this.last_page_URL = XmlUtil.GetAttrib_String(eHB, "last_page_URL", false);
            this.last_error_URL = XmlUtil.GetAttrib_String(eHB, "last_error_URL", false);

            this.up_time = XmlUtil.GetAttrib_IntNull(eHB, "up_time");
            this.active_time = XmlUtil.GetAttrib_IntNull(eHB, "active_time");
            this.heartbeat_interval = XmlUtil.GetAttrib_IntNull(eHB, "heartbeat_interval");
            this.monitor_init_errors = XmlUtil.GetAttrib_IntNull(eHB, "monitor_init_errors");
            this.monitor_send_errors = XmlUtil.GetAttrib_IntNull(eHB, "monitor_send_errors");
            this.monitor_read_errors = XmlUtil.GetAttrib_IntNull(eHB, "monitor_read_errors");
            this.monitor_serial_errors = XmlUtil.GetAttrib_IntNull(eHB, "monitor_serial_errors");

            this.client_version = XmlUtil.GetAttrib_IntNull(eHB, "client_version");
            this.computer_name = XmlUtil.GetAttrib_String(eHB, "computer_name", false);

            this.vol_serial = XmlUtil.GetAttrib_IntNull(eHB, "vol_serial");

            this.total_runtime = XmlUtil.GetAttrib_LongNull(eHB, "total_runtime");

            // The kiosk time comes from the root element's Time attribute, not from HB, as a
            // Windows file time counted in 100-nanosecond units from 1601 UTC.
            ulong? timestampUTC = XmlUtil.GetAttrib_ULongNull(root, "Time");
            if (timestampUTC != null) {
                DateTime d = DateTime.FromFileTimeUtc((long)timestampUTC.Value);
                // The bias is added in minutes, or zero when absent: a bias of 120 turns 10:00 UTC
                // into 12:00, and the value keeps DateTimeKind.Utc from FromFileTimeUtc.
                this.kiosk_timestamp_utc = d.AddMinutes(this.time_zone_bias ?? 0);
            }

            timestampUTC = XmlUtil.GetAttrib_ULongNull(eHB, "monitor_last_error_time");
            if (timestampUTC != null) {
                // Read as a UTC file time and only relabelled Local; SpecifyKind changes the Kind
                // flag without shifting the clock value.
                this.monitor_last_error_time = DateTime.SpecifyKind(DateTime.FromFileTimeUtc((long)timestampUTC.Value), DateTimeKind.Local);
            }

            timestampUTC = XmlUtil.GetAttrib_ULongNull(eHB, "last_page_time");
            if (timestampUTC != null) {
                // last_page_time is encoded differently per platform, and a platform value not
                // listed here leaves the property null.
                switch (Globals.CurrentClientPlatform) {
                    case ClientPlatforms.Windows:
                        // Windows clients with no version or one below 80000 send a file time;
                        // later ones send raw DateTime ticks.
                        if (client_version == null || client_version.Value < 80000) {
                            // File Time format
                            this.last_page_time = DateTime.SpecifyKind(DateTime.FromFileTimeUtc((long)timestampUTC.Value), DateTimeKind.Local);
                        }
                        else {
                            // Ticks are taken as they are, then shifted by the bias in minutes: a
                            // bias of -60 moves 15:00 to 14:00 before the value is labelled Local.
                            DateTime dt = new DateTime((long)timestampUTC.Value);
                            // A tick-format last_page_time with no time_zone_bias leaves the
                            // property null.
                            if (this.time_zone_bias != null) {
                                this.last_page_time = DateTime.SpecifyKind(dt.AddMinutes((double)this.time_zone_bias.Value), DateTimeKind.Local);
                            }
                        }
                        break;

                    case ClientPlatforms.iOS:
                        // File Time format
                        this.last_page_time = DateTime.SpecifyKind(DateTime.FromFileTimeUtc((long)timestampUTC.Value), DateTimeKind.Local);
                        break;

                    case ClientPlatforms.Android:
                        // UNIX Time format
                        DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        // Seconds since 1970-01-01 UTC: 86400 gives 1970-01-02 00:00, which is
                        // then labelled Local without shifting.
                        this.last_page_time = DateTime.SpecifyKind(unixEpoch.AddSeconds((double)((long)timestampUTC.Value)), DateTimeKind.Local);
                        break;
                }
            }

            // An empty last_error_URL becomes null, so ToLegacyTable leaves its column out rather
            // than storing an empty string.
            if (last_error_URL != null && last_error_URL.Length == 0) {
                last_error_URL = null;
            }

            // Parse drive list and monitored device list
            
            XmlElement eDriveList = eHB["DRV"];
            if (eDriveList != null) {
                // The capacity counts every child node, including ones skipped below, so it is
                // only an upper bound on the final count.
                driveList = new List<HBDrive>(eDriveList.ChildNodes.Count);
                foreach (XmlElement eDrive in eDriveList.ChildNodes) {
                    // Only D children become drives; elements with other names are passed over.
                    if (eDrive.Name != "D") continue;
                    
                    HBDrive d = new HBDrive();
                    // A drive needs a non-empty l attribute; without it, or when reading f throws,
                    // that drive is dropped and the remaining ones still load.
                    try {
                        d.letter = XmlUtil.GetAttrib_String(eDrive, "l", false);
                        if (String.IsNullOrEmpty(d.letter)) continue;
                        d.bytesFree = XmlUtil.GetAttrib_ULong(eDrive, "f");
                    }
                    catch(Exception) {
                        continue;
                    }
                    driveList.Add(d);
                }
            }

            XmlElement eMDevList = eHB["MD"];
            if (eMDevList != null) {
                // Same pattern as the drive list: sized by child count, filled only with accepted
                // DV entries in document order.
                monDevList = new List<HBMonDev>(eMDevList.ChildNodes.Count);
                foreach (XmlElement eMonDev in eMDevList.ChildNodes) {
                    if (eMonDev.Name != "DV") continue;

                    HBMonDev m = new HBMonDev();
                    // A device needs a non-empty n and an s that reads as int, while t may be
                    // absent. Any exception in this block drops the whole device; the inner try
                    // only drops a single bad name-value pair.
                    try {
                        m.name = XmlUtil.GetAttrib_String(eMonDev, "n", false);
                        if (String.IsNullOrEmpty(m.name)) continue;
                        m.type = XmlUtil.GetAttrib_IntNull(eMonDev, "t");
                        m.status = XmlUtil.GetAttrib_Int(eMonDev, "s");
                        m.serial = XmlUtil.GetAttrib_String(eMonDev, "i", false);
                        m.description = XmlUtil.GetAttrib_String(eMonDev, "d", false);

                        // NV children give the device's name-value pairs in document order, and
                        // ToLegacyTable numbers them from 1 in that same order.
                        foreach (XmlElement eNameVal in eMonDev.ChildNodes) {
                            if (eNameVal.Name != "NV") continue;

                            NameVal nv = new NameVal();
                            try {
                                nv.name = XmlUtil.GetAttrib_String(eNameVal, "n", false);
                                if (String.IsNullOrEmpty(nv.name)) continue;
                                nv.val = XmlUtil.GetAttrib_String(eNameVal, "v", false);
                            }
                            catch (Exception) {
                                continue;
                            }
                            m.nameValList.Add(nv);
                        }
                    }
                    catch (Exception) {
                        continue;
                    }
                    // Reached only when the whole try block ran without skipping, so only fully
                    // read devices are listed.
                    monDevList.Add(m);
                }
            }

            XmlElement eWMIList = eHB["WMI"];
            if (eWMIList != null) {
                wmiList = new List<HBWMI>(eWMIList.ChildNodes.Count);
                // WMI entries need both a non-empty c and a non-empty p; either one missing or
                // empty drops the entry, while v may be absent.
                foreach (XmlElement eWMI in eWMIList.ChildNodes) {
                    if (eWMI.Name != "I") continue;

                    HBWMI i = new HBWMI();
                    try {
                        i.node = XmlUtil.GetAttrib_String(eWMI, "c", false);
                        if (String.IsNullOrEmpty(i.node)) continue;
                        i.name = XmlUtil.GetAttrib_String(eWMI, "p", false);
                        if (String.IsNullOrEmpty(i.name)) continue;
                        i.val = XmlUtil.GetAttrib_String(eWMI, "v", false);
                    }
                    catch (Exception) {
                        continue;
                    }
                    wmiList.Add(i);
                }
            }
        }

        /// <summary>
        /// Builds a single-row table whose schema depends on this instance: fixed columns first,
        /// then numbered groups for drives, WMI entries and monitored devices. Heartbeats with
        /// different list sizes therefore give different column sets.
        /// </summary>
        public override DataTable ToLegacyTable() {
            DataTable tbl = new DataTable("ClientData");
            tbl.Columns.Add("Site_Name", typeof(string));
            tbl.Columns.Add("Kiosk_Name", typeof(string));
            tbl.Columns.Add("Unit_Name", typeof(string));

            tbl.Columns.Add("CPU_idle", typeof(int));
            tbl.Columns.Add("CPU_kernel", typeof(int));
            tbl.Columns.Add("CPU_user", typeof(int));

            tbl.Columns.Add("GDI_objects", typeof(int));
            tbl.Columns.Add("USER_objects", typeof(int));

            tbl.Columns.Add("handle_count", typeof(int));

            tbl.Columns.Add("registry_used", typeof(int));
            tbl.Columns.Add("registry_allowed", typeof(uint));

            tbl.Columns.Add("memory_load", typeof(int));
            tbl.Columns.Add("memory_used", typeof(long));
            tbl.Columns.Add("memory_total", typeof(long));

            tbl.Columns.Add("ws_current", typeof(int));
            tbl.Columns.Add("ws_peak", typeof(int));

            tbl.Columns.Add("virt_used", typeof(long));
            tbl.Columns.Add("virt_total", typeof(long));

            tbl.Columns.Add("swap_sys_used", typeof(long));
            tbl.Columns.Add("swap_sys_total", typeof(long));
            tbl.Columns.Add("swap_kio_used", typeof(int));
            tbl.Columns.Add("swap_kio_peak", typeof(int));

            tbl.Columns.Add("io_reads", typeof(long));
            tbl.Columns.Add("io_read_bytes", typeof(long));
            tbl.Columns.Add("io_writes", typeof(long));
            tbl.Columns.Add("io_write_bytes", typeof(long));

            tbl.Columns.Add("time_zone_bias", typeof(int));
            tbl.Columns.Add("time_zone_name", typeof(string));

            tbl.Columns.Add("internet_conn", typeof(string));

            tbl.Columns.Add("pages", typeof(int));
            tbl.Columns.Add("error_pages", typeof(int));
            tbl.Columns.Add("restrict_pages", typeof(int));
            tbl.Columns.Add("print_pages", typeof(int));
            tbl.Columns.Add("script_errors", typeof(int));
            tbl.Columns.Add("last_page_URL", typeof(string));
            // The column exists only for a non-empty URL (see ParseBody), and the value is written
            // below under the same condition.
            if (last_error_URL != null) {
                tbl.Columns.Add("last_error_URL", typeof(string));
            }

            tbl.Columns.Add("up_time", typeof(int));
            tbl.Columns.Add("active_time", typeof(int));
            tbl.Columns.Add("heartbeat_interval", typeof(int));
            tbl.Columns.Add("monitor_init_errors", typeof(int));
            tbl.Columns.Add("monitor_send_errors", typeof(int));
            tbl.Columns.Add("monitor_read_errors", typeof(int));
            tbl.Columns.Add("monitor_serial_errors", typeof(int));

            // These three time columns are int, and the row fills them through GetEpoch rather
            // than with DateTime values.
            tbl.Columns.Add("kiosk_timestamp", typeof(int));
            tbl.Columns.Add("monitor_last_error_time", typeof(int));
            tbl.Columns.Add("last_page_time", typeof(int));

            tbl.Columns.Add("client_version", typeof(int));
            // client_rev has no parsed property of its own; the row fills it from KioskRevision.
            tbl.Columns.Add("client_rev", typeof(int));

            // Drive columns are numbered from 1 in list order: two drives give drive_1,
            // drive_1_free, drive_2 and drive_2_free.
            for (int i = 1; i <= driveList.Count; i++) {
                string basename = "drive_" + i;
                tbl.Columns.Add(basename, typeof(string));
                tbl.Columns.Add(basename + "_free", typeof(long));
            }

            for (int i = 1; i <= wmiList.Count; i++) {
                tbl.Columns.Add("wmi_class_" + i, typeof(string));
                tbl.Columns.Add("wmi_property_" + i, typeof(string));
                tbl.Columns.Add("wmi_value_" + i, typeof(string));
            }

            // Each device gets five columns plus two per name-value pair, with the pair number
            // before the device number: the third pair of device 2 is mondev_value3_name_2 and
            // mondev_value3_2.
            for (int i = 1; i <= monDevList.Count; i++) {
                HBMonDev d = monDevList[i - 1];
                tbl.Columns.Add("mondev_name_" + i, typeof(string));
                tbl.Columns.Add("mondev_type_" + i, typeof(int));
                tbl.Columns.Add("mondev_status_" + i, typeof(int));
                tbl.Columns.Add("mondev_serial_" + i, typeof(string));
                tbl.Columns.Add("mondev_desc_" + i, typeof(string));

                // Tack on any attached name-value pairs to device record
                for (int j = 1; j <= d.nameValList.Count; j++) {
                    tbl.Columns.Add("mondev_value" + j + "_name_" + i, typeof(string));
                    tbl.Columns.Add("mondev_value" + j + "_" + i, typeof(string));
                }
            }

            // Every column set below must have been added above under exactly the same name and
            // condition, since the DataRow indexer throws for an unknown column name.
            DataRow r = tbl.NewRow();
            r["Site_Name"] = SiteName;
            r["Kiosk_Name"] = KioskName;
            r["Unit_Name"] = UnitName;

            r["CPU_idle"] = NullToDBNull(this.CPU_idle);
            r["CPU_kernel"] = NullToDBNull(this.CPU_kernel);
            r["CPU_user"] = NullToDBNull(this.CPU_user);

            r["GDI_objects"] = NullToDBNull(this.GDI_objects);
            r["USER_objects"] = NullToDBNull(this.USER_objects);

            r["handle_count"] = NullToDBNull(this.handle_count);

            r["registry_used"] = NullToDBNull(this.registry_used);
            r["registry_allowed"] = NullToDBNull(this.registry_allowed);

            r["memory_load"] = NullToDBNull(this.memory_load);
            r["memory_used"] = NullToDBNull(this.memory_used);
            r["memory_total"] = NullToDBNull(this.memory_total);

            r["ws_current"] = NullToDBNull(this.ws_current);
            r["ws_peak"] = NullToDBNull(this.ws_peak);

            r["virt_used"] = NullToDBNull(this.virt_used);
            r["virt_total"] = NullToDBNull(this.virt_total);

            r["swap_sys_used"] = NullToDBNull(this.swap_sys_used);
            r["swap_sys_total"] = NullToDBNull(this.swap_sys_total);
            r["swap_kio_used"] = NullToDBNull(this.swap_kio_used);
            r["swap_kio_peak"] = NullToDBNull(this.swap_kio_peak);

            r["io_reads"] = NullToDBNull(this.io_reads);
            r["io_read_bytes"] = NullToDBNull(this.io_read_bytes);
            r["io_writes"] = NullToDBNull(this.io_writes);
            r["io_write_bytes"] = NullToDBNull(this.io_write_bytes);

            r["time_zone_bias"] = NullToDBNull(this.time_zone_bias);
            r["time_zone_name"] = NullToDBNull(this.time_zone_name);

            r["internet_conn"] = NullToDBNull(this.internet_conn);

            r["pages"] = NullToDBNull(this.pages);
            r["error_pages"] = NullToDBNull(this.error_pages);
            r["restrict_pages"] = NullToDBNull(this.restrict_pages);
            r["print_pages"] = NullToDBNull(this.print_pages);
            r["script_errors"] = NullToDBNull(this.script_errors);
            r["last_page_URL"] = NullToDBNull(this.last_page_URL);
            if (last_error_URL != null) {
                // Assigned directly, because the column exists only when this value is non-null.
                r["last_error_URL"] = this.last_error_URL;
            }

            r["up_time"] = NullToDBNull(this.up_time);
            r["active_time"] = NullToDBNull(this.active_time);
            r["heartbeat_interval"] = NullToDBNull(this.heartbeat_interval);
            r["monitor_init_errors"] = NullToDBNull(this.monitor_init_errors);
            r["monitor_send_errors"] = NullToDBNull(this.monitor_send_errors);
            r["monitor_read_errors"] = NullToDBNull(this.monitor_read_errors);
            r["monitor_serial_errors"] = NullToDBNull(this.monitor_serial_errors);

            r["client_version"] = NullToDBNull(this.client_version);
            r["client_rev"] = KioskRevision;
            // A null timestamp stores DBNull; otherwise GetEpoch converts the DateTime for the int
            // column.
            r["kiosk_timestamp"] = this.kiosk_timestamp_utc == null ? DBNull.Value : (object)GetEpoch(this.kiosk_timestamp_utc.Value);
            r["monitor_last_error_time"] = this.monitor_last_error_time == null ? DBNull.Value : (object)GetEpoch(this.monitor_last_error_time.Value);
            r["last_page_time"] = this.last_page_time == null ? DBNull.Value : (object)GetEpoch(this.last_page_time.Value);

            // Add the disk drive data
            for (int i = 1; i <= driveList.Count; i++) {
                HBDrive d = driveList[i - 1];
                string basename = "drive_" + i;
                r[basename] = d.letter;
                r[basename + "_free"] = d.bytesFree;
            }

            // Add any WMI data
            for (int i = 1; i <= wmiList.Count; i++) {
                HBWMI w = wmiList[i - 1];
                r["wmi_class_" + i] = w.node;
                r["wmi_property_" + i] = w.name;
                r["wmi_value_" + i] = w.val;
            }

            // Add the monitored device data
            for (int i = 1; i <= monDevList.Count; i++) {
                HBMonDev d = monDevList[i - 1];
                r["mondev_name_" + i] = d.name;
                // An absent type goes through NullToDBNull(null) instead of being written as the
                // nullable itself.
                if (d.type != null) {
                    r["mondev_type_" + i] = d.type.Value;
                }
                else {
                    r["mondev_type_" + i] = NullToDBNull(null);
                }
                // status was required when parsing, so here it is written as a plain int.
                r["mondev_status_" + i] = d.status;
                // A serial or description that is empty or only whitespace is stored through
                // NullToDBNull(null) instead of as text.
                if (!String.IsNullOrWhiteSpace(d.serial)) {
                    r["mondev_serial_" + i] = d.serial;
                }
                else {
                    r["mondev_serial_" + i] = NullToDBNull(null);
                }
                if (!String.IsNullOrWhiteSpace(d.description)) {
                    r["mondev_desc_" + i] = d.description;
                }
                else {
                    r["mondev_desc_" + i] = NullToDBNull(null);
                }

                // Tack on any attached name-value pairs to device record
                for (int j = 1; j <= d.nameValList.Count; j++) {
                    NameVal nv = d.nameValList[j - 1];
                    r["mondev_value" + j + "_name_" + i] = nv.name;
                    r["mondev_value" + j + "_" + i] = nv.val;
                }
            }

            // The table holds exactly one row, for this single heartbeat.
            tbl.Rows.Add(r);
            return tbl;
        }

        /// <summary>
        /// One D entry: letter from the l attribute, free bytes from f.
        /// </summary>
        public class HBDrive {
            public string letter;
            public ulong bytesFree;
        }

        public class NameVal {
            public string name;
            public string val;
        }

        /// <summary>
        /// One DV entry: name from n, type from t, status from s, serial from i, description from
        /// d, plus its NV pairs in document order.
        /// </summary>
        public class HBMonDev {
            public string name;
            public int? type;
            public int status;
            public string serial;
            public string description;
            public List<NameVal> nameValList = new List<NameVal>(1);
        }

        public class HBWMI {
            public string node;
            public string name;
            public string val;
        }
    }
}
