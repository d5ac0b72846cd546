/*
 * Parses two event-log requests, an event query and an event upload, from the XML held in the base
 * class's xdoc, and flattens each into a one-row DataTable. Each constructor runs ParseBody, which
 * throws when its required element or attributes are missing, so construction either gives a fully
 * read object or fails. Before the table is built, the upload class fills in default flags from
 * the request's Command and the client version.
 */
using System;

using System.Data;
using System.Web;
using System.Xml;


namespace SELVITEC {
    #region Event Log
    /// <summary>
    /// Query request: reads the Database and Urgent integers from the required EQ element.
    /// </summary>
    public sealed class ClientRequestData_Event_Query : ClientRequestData {
        private int _eventDatabase;
        private int _urgent;

        public int EventDatabase {
            get { return _eventDatabase; }
        }


        /// <summary>
        /// Any positive Urgent counts as urgent: 1 or 5 give true, 0 or -1 give false, while the
        /// table still writes the raw number.
        /// </summary>
        public bool Urgent {
            get { return _urgent > 0; }
        }

        public ClientRequestData_Event_Query(string xmlData)
            : base(xmlData) {
            ParseBody();
        }

        private void ParseBody() {
            XmlElement root = xdoc.DocumentElement;
            XmlElement eData = root["EQ"];
            if (eData == null) {
                throw new Exception("'EQ' element not provided.");
            }

            // Both attributes are required and must parse as int; TryParse writes straight into
            // the backing fields.
            XmlAttribute a = eData.Attributes["Database"];
            if (a == null) {
                throw new Exception("'Database' attribute not provided.");
            }
            if (!int.TryParse(a.Value, out _eventDatabase)) {
                throw new Exception("Non-integer 'Database' value specified.");
            }

            a = eData.Attributes["Urgent"];
            if (a == null) {
                throw new Exception("'Urgent' attribute not provided.");
            }
            if (!int.TryParse(a.Value, out _urgent)) {
                throw new Exception("Non-integer 'Urgent' value specified.");
            }
        }

        public override DataTable ToLegacyTable() {
            DataTable tbl = new DataTable("ClientData");
            tbl.Columns.Add("Site_Name", typeof(string));
            tbl.Columns.Add("Kiosk_Name", typeof(string));
            tbl.Columns.Add("Unit_Name", typeof(string));

            tbl.Columns.Add("Database", typeof(int));
            tbl.Columns.Add("Urgent", typeof(int));

            DataRow r = tbl.NewRow();
            r["Site_Name"] = this.SiteName;
            r["Kiosk_Name"] = this.KioskName;
            r["Unit_Name"] = this.UnitName;
            r["Database"] = _eventDatabase;
            r["Urgent"] = _urgent;

            tbl.Rows.Add(r);
            return tbl;
        }
    }
    /// <summary>
    /// Upload request: one event from the EV element, with required identifiers and time, optional
    /// flags, and its description as element content.
    /// </summary>
    public sealed class ClientRequestData_Event_Upload : ClientRequestData {
        public int LogNum { get; internal set; }
        public int Database { get; internal set; }
        public int EventId { get; internal set; }
        public int Type { get; internal set; }
        public DateTime Time { get; internal set; }

        public int? ClientVer { get; internal set; }
        public int? NormalFlag { get; internal set; }
        public int? UrgentFlag { get; internal set; }
        public string Source { get; internal set; }
        public string Description { get; internal set; }

        public ClientRequestData_Event_Upload(string xmlData)
            : base(xmlData) {
            ParseBody();
        }

        private void ParseBody() {
            XmlElement root = xdoc.DocumentElement;
            XmlElement eData = root["EV"];
            if (eData == null) {
                throw new Exception("'EV' element not provided.");
            }
            // Get event parameters as given
            this.LogNum = XmlUtil.GetAttrib_Int(eData, "Log_num");
            this.Database = XmlUtil.GetAttrib_Int(eData, "Database");
            this.EventId = XmlUtil.GetAttrib_Int(eData, "Event_ID");
            this.Type = XmlUtil.GetAttrib_Int(eData, "Type");
            // Time is a required Windows file time, converted to a UTC DateTime.
            this.Time = DateTime.FromFileTimeUtc((long)XmlUtil.GetAttrib_ULong(eData, "Time"));

            // Optional additional flags etc.
            this.ClientVer = XmlUtil.GetAttrib_IntNull(eData, "client_version");
            this.NormalFlag = XmlUtil.GetAttrib_IntNull(eData, "normal_flag");
            // For an ordinary upload command, normal_flag becomes 1 when it is absent or the
            // client version is absent or below 80000, even if such a client sent 0. For other
            // commands the parsed value stays, possibly null.
            if (this.NormalFlag == null || this.ClientVer == null || this.ClientVer.Value < 80000) {
                // Client only does urgent check OR client did rudimentary normal upload check
                if (this.Command == LORNETIXFunc.mon_kiosk_event_upload) {
                    this.NormalFlag = 1;
                }
            }
            this.UrgentFlag = XmlUtil.GetAttrib_IntNull(eData, "urgent_flag");
            // For urgent uploads the flag defaults to 1 only when it is absent; an explicit value,
            // including 0, is kept.
            if (this.UrgentFlag == null && this.Command == LORNETIXFunc.mon_kiosk_event_urgent_upload) {
                this.UrgentFlag = 1;
            }
            this.Source = XmlUtil.GetAttrib_String(eData, "Source", true);

            // Event description comes as XML encoded string
            this.Description = HttpUtility.HtmlDecode(eData.InnerXml).Trim();
        }

        public override DataTable ToLegacyTable() {
            DataTable tbl = new DataTable("ClientData");
            tbl.Columns.Add("Site_Name", typeof(string));
            tbl.Columns.Add("Kiosk_Name", typeof(string));
            tbl.Columns.Add("Unit_Name", typeof(string));

            tbl.Columns.Add("Log_num", typeof(int));
            tbl.Columns.Add("Database", typeof(int));
            tbl.Columns.Add("Event_ID", typeof(int));
            tbl.Columns.Add("Type", typeof(int));
            tbl.Columns.Add("DateTime", typeof(DateTime));
            tbl.Columns.Add("client_version", typeof(int));
            tbl.Columns.Add("normal_flag", typeof(int));
            tbl.Columns.Add("urgent_flag", typeof(int));
            tbl.Columns.Add("Source", typeof(string));
            tbl.Columns.Add("Description", typeof(string));

            DataRow r = tbl.NewRow();
            r["Site_Name"] = this.SiteName;
            r["Kiosk_Name"] = this.KioskName;
            r["Unit_Name"] = this.UnitName;

            r["Log_num"] = this.LogNum;
            r["Database"] = this.Database;
            r["Event_ID"] = this.EventId;
            r["Type"] = this.Type;
            r["DateTime"] = this.Time;
            r["client_version"] = NullToDBNull(this.ClientVer);
            // Missing flags are stored as 0 rather than as a null value.
            r["normal_flag"] = this.NormalFlag ?? 0;
            r["urgent_flag"] = this.UrgentFlag ?? 0;
            r["Source"] = this.Source;
            r["Description"] = this.Description;

            tbl.Rows.Add(r);
            return tbl;
        }
    }

    #endregion
}
