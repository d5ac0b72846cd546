using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Xml;

namespace SELVITEC
{
    /// <summary>
    /// Parsed form of a kiosk's session statistics request; one instance holds one session summary
    /// row from a single 'S' element.
    /// </summary>
    public sealed class ClientRequestData_Stats_Master : ClientRequestData
    {
        /**
         * See client_stats_xml_data.txt for information about XML format for these requests.
         */

        /// <summary>
        /// Specifies site name stated by kiosk.
        /// </summary>
        public string site_name { get; internal set; }
        /// <summary>
        /// Specifies kiosk_name stated by kiosk request.
        /// </summary>
        public string kiosk_name { get; internal set; }
        /// <summary>
        /// Specifies kiosk_name as reported by kiosk.
        /// </summary>
        public string kiosk_netbios_name { get; internal set; }
        /// <summary>
        /// Specifies unit_name as stated by kiosk request.
        /// </summary>
        public string unit_name { get; internal set; }
        /// <summary>
        /// Specifies client version as reported by kiosk.
        /// </summary>
        public int? client_version { get; internal set; }
        /// <summary>
        /// Specifies server-assigned ID Number for stats request.
        /// </summary>
        public int stats_id { get; internal set; }
        /// <summary>
        /// Specifies globally unique identifier for session.
        /// </summary>
        public string session_guid { get; internal set; }
        /// <summary>
        /// Specifies time the session was started on kiosk, adjusted for timezone, if applicable.
        /// </summary>
        public DateTime session_begin_ts { get; internal set; }
        /// <summary>
        /// Specifies time the session was ended on kiosk, adjusted for timezone, if applicable.
        /// </summary>
        public DateTime session_end_ts { get; internal set; }
        /// <summary>
        /// Specifies the time in seconds between the <see cref="session_begin_ts"/> and the <see cref="session_end_ts"/>.
        /// </summary>
        public int session_duration { get; internal set; }
        /// <summary>
        /// Instantiates a new stats master with the given XmlData.
        /// </summary>
        /// <param name="xmlData">The XmlData to parse.</param>
        public ClientRequestData_Stats_Master(string xmlData)
            : base(xmlData)
        {
            // Parsing runs in the constructor, so a malformed request throws here and no
            // half-filled instance is ever returned.
            ParseBody();
        }
        private void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;
            // Only the first child element named 'S' is read; any further 'S' elements in the same
            // request are ignored.
            XmlElement node = root["S"];
            if (node == null)
            {
                throw new Exception("'S' element not provided.");
            }
            site_name = XmlUtil.GetAttrib_String(node, "site_name", false);
            kiosk_name = XmlUtil.GetAttrib_String(node, "kiosk_name", false);
            kiosk_netbios_name = XmlUtil.GetAttrib_String(node, "kiosk_netbios_name", false);
            unit_name = XmlUtil.GetAttrib_String(node, "unit_name", false);
            client_version = XmlUtil.GetAttrib_IntNull(node, "client_version");
            stats_id = XmlUtil.GetAttrib_Int(node, "stats_id");
            session_guid = XmlUtil.GetAttrib_String(node, "session_guid", true);
            // The kiosk sends Windows file times as unsigned values; the cast to long assumes they
            // stay below long.MaxValue, and FromFileTimeUtc rejects negative values with an
            // exception.
            session_begin_ts = DateTime.FromFileTimeUtc((long)XmlUtil.GetAttrib_ULong(node, "session_begin_ts"));
            session_end_ts = DateTime.FromFileTimeUtc((long)XmlUtil.GetAttrib_ULong(node, "session_end_ts"));
            // Duration is taken as sent and is not checked against the difference of the two
            // timestamps.
            session_duration = XmlUtil.GetAttrib_Int(node, "session_duration");
        }

        //These guys have their own special thing coming out of their DataTable and 
        //have to be done fully by hand for now.
        //WI21010 handling null client version here
        public override DataTable ToLegacyTable()
        {
            // Column names and types here form the legacy row layout consumed downstream, so
            // renaming or retyping a column changes that contract.
            DataTable table = new DataTable("ClientData");
            table.Columns.Add("Site_Name", typeof(string));
            table.Columns.Add("Kiosk_Name", typeof(string));
            table.Columns.Add("Unit_Name", typeof(string));
            table.Columns.Add("kiosk_netbios_name", typeof(string));
            table.Columns.Add("client_version", typeof(int));
            table.Columns.Add("stats_id", typeof(int));
            table.Columns.Add("session_guid", typeof(string));
            table.Columns.Add("session_begin_ts", typeof(DateTime));
            table.Columns.Add("session_end_ts", typeof(DateTime));
            table.Columns.Add("session_duration", typeof(int));
            DataRow row = table.NewRow();
            // When the request body omits a name, the name known from the request itself fills in,
            // so these three columns are only null if both are null.
            row["Site_Name"] = site_name == null ? SiteName : site_name;
            row["Kiosk_Name"] = kiosk_name == null ? KioskName : kiosk_name;
            row["Unit_Name"] = unit_name == null ? UnitName : unit_name;
            row["kiosk_netbios_name"] = kiosk_netbios_name;
            // A missing client version becomes DBNull because an int column cannot hold a null
            // Nullable value directly.
            row["client_version"] = NullToDBNull(client_version);
            row["stats_id"] = stats_id;
            row["session_guid"] = session_guid;
            row["session_begin_ts"] = session_begin_ts;
            row["session_end_ts"] = session_end_ts;
            row["session_duration"] = session_duration;
            table.Rows.Add(row);
            return table;
        }
    }
}
