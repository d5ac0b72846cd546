using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;

namespace SELVITEC
{
    /// <summary>
    /// Parsed form of one screen visit within a kiosk session; session_guid ties it to the matching
    /// stats master row.
    /// </summary>
    public sealed class ClientRequestData_Stats_Detail : ClientRequestData
    {
        /**
         * See client_stats_xml_data.txt for information about XML format for these requests.
         */
        
        /// <summary>
        /// Specifies site name stated by kiosk.
        /// </summary>
        public string site_name { get; internal set; }
        /// <summary>
        /// Specifies kiosk_name stated by kiosk.
        /// </summary>
        public string kiosk_name { get; internal set; }
        /// <summary>
        /// Specifies kiosk_name as reported by kiosk.
        /// </summary>
        public string kiosk_netbios_name { get; internal set; }
        /// <summary>
        /// Specifies unit_name as stated by kiosk.
        /// </summary>
        public string unit_name { get; internal set; }
        /// <summary>
        /// Specifies client version as reported by kiosk.
        /// </summary>
        public int? client_version { get; internal set; }
        /// <summary>
        /// Specifies server-assigned ID Number for stats detail item.
        /// </summary>
        public int stats_det_id { get; internal set; }
        /// <summary>
        /// Specifies globally unique identifier for session, linking to the stats master table.
        /// </summary>
        public string session_guid { get; internal set; }
        /// <summary>
        /// Specifies time the stats detail record was created on kiosk, adjusted for kiosk timezone, if applicable.
        /// </summary>
        public DateTime screen_timestamp { get; internal set; }
        /// <summary>
        /// Specifies title of web page as displayed on kiosk for this stats detail entry.
        /// </summary>
        public string screen_title { get; internal set; }
        /// <summary>
        /// Specifies URL of page as rendered by browser for this stats detail entry.
        /// </summary>
        public string screen_url { get; internal set; }
        /// <summary>
        /// Specifies screen category which kiosk assigned to screen for this stats detail entry.
        /// </summary>
        public string screen_category { get; internal set; }
        /// <summary>
        /// Specifies the number of seconds the screen was displayed.
        /// </summary>
        public int time_on_page { get; internal set; }
        /// <summary>
        /// Specifies the navigational "depth" of the screen based on clicks from Main Menu page.
        /// </summary>
        /// <remarks>
        /// <para>NOTE: DB column 'screen_level' is nullable.</para>
        /// </remarks>
        public int? screen_level { get; internal set; }
        /// <summary>
        /// Specifies the number of times the screen was printed.
        /// </summary>
        /// <remarks>
        /// <para>NOTE: DB column 'print_count' is nullable.</para>
        /// </remarks>
        public int? print_count { get; internal set; }
        /// <summary>
        /// Instantiates a new stats detail with the given XmlData.
        /// </summary>
        /// <param name="xmlData">The XmlData to parse.</param>
        public ClientRequestData_Stats_Detail(string xmlData)
            : base(xmlData)
        {
            // Parsing happens in the constructor, so an invalid body fails construction rather
            // than leaving unset fields.
            ParseBody();
        }
        private void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;
            // Only the first 'S' child is read; a request carries exactly one detail entry.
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
            stats_det_id = XmlUtil.GetAttrib_Int(node, "stats_det_id");
            // The session guid is read with the required flag set, unlike the name attributes,
            // since a detail row without its session cannot be linked to a master row.
            session_guid = XmlUtil.GetAttrib_String(node, "session_guid", true);
            // Cast from the unsigned file time to long assumes the value fits; FromFileTimeUtc
            // throws on negative input.
            screen_timestamp = DateTime.FromFileTimeUtc((long)XmlUtil.GetAttrib_ULong(node, "screen_timestamp"));
            screen_title = XmlUtil.GetAttrib_String(node, "screen_title", false);
            screen_url = XmlUtil.GetAttrib_String(node, "screen_url", false);
            screen_category = XmlUtil.GetAttrib_String(node, "screen_category", false);
            time_on_page = XmlUtil.GetAttrib_Int(node, "time_on_page");
            // Screen level and print count may be absent, and stay null rather than defaulting to
            // zero so the nullable DB columns record "not reported".
            screen_level = XmlUtil.GetAttrib_IntNull(node, "screen_level");
            print_count = XmlUtil.GetAttrib_IntNull(node, "print_count");
        }

        //These guys have their own special thing coming out of their DataTable and 
        //have to be done fully by hand for now.
        //WI21010 handling null client version here
        public override DataTable ToLegacyTable()
        {
            // Legacy layout for detail rows; column names and order must match what the consumer
            // of this table expects.
            DataTable table = new DataTable("ClientData");
            table.Columns.Add("Site_Name", typeof(string));
            table.Columns.Add("Kiosk_Name", typeof(string));
            table.Columns.Add("Unit_Name", typeof(string));
            table.Columns.Add("kiosk_netbios_name", typeof(string));
            table.Columns.Add("client_version", typeof(int));
            table.Columns.Add("stats_det_id", typeof(int));
            table.Columns.Add("session_guid", typeof(string));
            table.Columns.Add("screen_timestamp", typeof(DateTime));
            table.Columns.Add("screen_title", typeof(string));
            table.Columns.Add("screen_url", typeof(string));
            table.Columns.Add("screen_category", typeof(string));
            table.Columns.Add("time_on_page", typeof(int));
            table.Columns.Add("screen_level", typeof(int));
            table.Columns.Add("print_count", typeof(int));
            DataRow row = table.NewRow();
            // Missing names in the body fall back to the names carried by the request itself.
            row["Site_Name"] = site_name == null ? SiteName : site_name;
            row["Kiosk_Name"] = kiosk_name == null ? KioskName : kiosk_name;
            row["Unit_Name"] = unit_name == null ? UnitName : unit_name;
            row["kiosk_netbios_name"] = kiosk_netbios_name;
            // Each nullable value is turned into DBNull, because assigning a null Nullable to a
            // typed DataRow column is not accepted.
            row["client_version"] = NullToDBNull(client_version);
            row["stats_det_id"] = stats_det_id;
            row["session_guid"] = session_guid;
            row["screen_timestamp"] = screen_timestamp;
            row["screen_title"] = screen_title;
            row["screen_url"] = screen_url;
            row["screen_category"] = screen_category;
            row["time_on_page"] = time_on_page;
            row["screen_level"] = NullToDBNull(screen_level);
            row["print_count"] = NullToDBNull(print_count);
            table.Rows.Add(row);
            return table;
        }
    }
}
