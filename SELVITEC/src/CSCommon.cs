/*
 * Parses XML requests sent by kiosks into typed objects and turns them into one-row legacy
 * DataTables. XmlUtil supplies attribute readers that either throw or return null.
 * ClientRequestData.Parse reads the header once to learn the command number, then builds the
 * matching subclass from the same XML. Each subclass constructor runs the base header parse and ID
 * lookups first, then its own ParseBody for the command-specific child elements. Kiosk, project
 * and site IDs are looked up through Globals.UtilityFunctions once each and cached per instance.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using CS_Utility_Lib.Database;
using CS_Utility_Lib.EZCrypto;
using FenmeVan;
using System.Drawing;

namespace SELVITEC
{
    #region XmlUtil
    /// <summary>
    /// Extension readers for XmlElement attributes: the plain versions throw when an attribute is
    /// missing or malformed, and the Null versions return null instead.
    /// </summary>
    public static class XmlUtil
    {
        #region extensions
        /// <summary>
        /// The required flag decides between throwing and returning null for a missing attribute;
        /// an attribute that is present but empty returns an empty string, not null.
        /// </summary>
        public static string GetAttrib_String(this XmlElement xe, string name, bool required)
        {
            XmlAttribute xa = xe.Attributes[name];

            if (xa == null)
            {
                if (required)
                    throw new Exception(string.Format("Attribute '{0}' not found", name));
                else
                    return null;
            }

            return xa.Value;
        }// GetAttrib_String()

        public static int GetAttrib_Int(this XmlElement xe, string name)
        {
            XmlAttribute xa = xe.Attributes[name];
            int ret;

            // A missing attribute and an unparsable one such as "12x" raise the same exception, so
            // the message cannot tell the two apart.
            if ((xa == null) ||
                (int.TryParse(xa.Value, out ret) == false))
                throw new Exception(string.Format("Attribute '{0}' not found, or not an int", name));

            return ret;
        }// GetAttrib_Int()

        public static int? GetAttrib_IntNull(this XmlElement xe, string name)
        {
            XmlAttribute xa = xe.Attributes[name];
            int ret;

            // Missing and malformed input both become null here, so a caller cannot tell an absent
            // attribute from a bad one.
            if ((xa == null) ||
                (int.TryParse(xa.Value, out ret) == false))
                return null;

            return ret;
        }// GetAttrib_IntNull()

        /// <summary>
        /// Negative text such as "-1" fails uint.TryParse and yields null rather than an exception.
        /// </summary>
        public static uint? GetAttrib_UIntNull(this XmlElement xe, string name)
        {
            XmlAttribute xa = xe.Attributes[name];
            uint ret;

            if ((xa == null) ||
                (uint.TryParse(xa.Value, out ret) == false))
                return null;

            return ret;
        }// GetAttrib_UIntNull()

        public static long GetAttrib_Long(this XmlElement xe, string name)
        {
            XmlAttribute xa = xe.Attributes[name];
            long ret;

            if ((xa == null) ||
                (long.TryParse(xa.Value, out ret) == false))
                throw new Exception(string.Format("Attribute '{0}' not found, or not a long", name));

            return ret;
        }// GetAttrib_Long()

        public static long? GetAttrib_LongNull(this XmlElement xe, string name)
        {
            XmlAttribute xa = xe.Attributes[name];
            long ret;

            if ((xa == null) ||
                (long.TryParse(xa.Value, out ret) == false))
                return null;

            return ret;
        }// GetAttrib_LongNull()

        public static ulong GetAttrib_ULong(this XmlElement xe, string name)
        {
            XmlAttribute xa = xe.Attributes[name];
            ulong ret;

            if ((xa == null) ||
                (ulong.TryParse(xa.Value, out ret) == false))
                throw new Exception(string.Format("Attribute '{0}' not found, or not a long", name));

            return ret;
        }// GetAttrib_ULong()

        public static ulong? GetAttrib_ULongNull(this XmlElement xe, string name)
        {
            XmlAttribute xa = xe.Attributes[name];
            ulong ret;

            if ((xa == null) ||
                (ulong.TryParse(xa.Value, out ret) == false))
                return null;

            return ret;
        }// GetAttrib_ULongNull()

        /// <summary>
        /// The attribute holds Windows file-time ticks (100-ns units); it is read through
        /// GetAttrib_ULong, so a missing or non-numeric value throws, and the result has Kind Utc.
        /// </summary>
        public static DateTime GetAttrib_UTCFileTime(this XmlElement xe, string name)
        {
            ulong epoch = xe.GetAttrib_ULong(name);

            return DateTime.FromFileTimeUtc((long)epoch);
        }// GetAttrib_UTCFileTime()

        /// <summary>
        /// If the attribute is missing, xa is null and xa.Value throws inside the try, so absence
        /// and bad format both surface as this one wrapped exception with the cause kept as
        /// InnerException.
        /// </summary>
        public static Guid GetAttrib_Guid(this XmlElement xe, string name)
        {
            XmlAttribute xa = xe.Attributes[name];
            Guid ret;

            try
            {
                ret = new Guid(xa.Value);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Attribute '{0}' not found, or not a guid.", name), ex);
            }

            return ret;
        }// GetAttrib_Guid()

        /// <summary>
        /// required defaults to false; when it is true, a parse failure such as "abc" rethrows the
        /// original exception, and when it is false, both absence and bad text return null, while
        /// "1.2" parses.
        /// </summary>
        public static System.Version GetAttrib_Version(this XmlElement xe, string name, bool required = false)
        {
            XmlAttribute xa = xe.Attributes[name];

            if (xa == null)
            {
                if (required)
                    throw new Exception(string.Format("Attribute '{0}' not found", name));
                else
                    return null;
            }
            else
            {
                try
                {
                    return new System.Version(xa.Value);
                }
                catch (Exception)
                {
                    if (required)
                        throw;
                    else
                        return null;
                }
            }
        }// GetAttrib_Version()
        #endregion
    }// class XmlUtil
    #endregion

    /// <summary>
    /// Base request type: holds the parsed header fields, caches lookup IDs lazily, and provides
    /// the Parse factory plus the default legacy table.
    /// </summary>
    public class ClientRequestData
    {
        #region vars
        protected XmlDocument xdoc;

        protected int _clientBuild;
        protected LORNETIXFunc _proc;

        protected string _siteName;
        protected string _kioskName;
        protected string _unitName;

        protected DateTime? _kioskTime;

        /// <summary>
        /// Caches for the ID properties; null means the lookup has not run yet for this instance.
        /// </summary>
        protected int? _kioskID;
        protected int? _projectID;
        protected int? _siteID;
        /// <summary>
        /// Filled with DateTime.Now, a local time, when an XML-parsing constructor runs.
        /// </summary>
        protected DateTime _serverTime;
        #endregion

        #region props
        internal XmlDocument XmlData { get { return xdoc; } }

        public LORNETIXFunc Command { get { return _proc; } }
        public int KioskRevision { get { return _clientBuild; } }

        public string SiteName { get { return _siteName; } }
        public string KioskName { get { return _kioskName; } }
        public string UnitName { get { return _unitName; } }

        public DateTime? KioskTimestamp { get { return _kioskTime; } }
        public DateTime ServerTimestamp { get { return _serverTime; } }
        public System.Version KNOXVersion { get; protected set; }
        #region kiosk id stuff
        /// <summary>
        /// Resolved on first read from the site, kiosk and unit names, then cached; ProjectID and
        /// SiteID both read this property, so they force it as well.
        /// </summary>
        public int KioskID
        {
            get
            {
                if (_kioskID.HasValue == false)
                    _kioskID = Globals.UtilityFunctions.GetKioskId(SiteName, KioskName, UnitName);

                return _kioskID.Value;
            }
        }// KioskID

        public int ProjectID
        {
            get
            {
                if (_projectID.HasValue == false)
                    _projectID = Globals.UtilityFunctions.GetProjectIdFromKioskId(KioskID);

                return _projectID.Value;
            }
        }// ProjectID

        public int SiteID
        {
            get
            {
                if (_siteID.HasValue == false)
                    _siteID = Globals.UtilityFunctions.GetSiteIdFromKioskId(KioskID);

                return _siteID.Value;
            }
        }// SiteID
        #endregion
        #endregion

        #region ctor
        /// <summary>
        /// Leaves every field empty, with no XML loaded and the server time at DateTime.MinValue,
        /// for subclasses that fill the fields by other means.
        /// </summary>
        protected ClientRequestData()
        {
            xdoc = null;

            _clientBuild = 0;
            _proc = LORNETIXFunc.unknown;

            _siteName = null;
            _kioskName = null;
            _unitName = null;

            _kioskTime = null;

            _kioskID = null;
            _projectID = null;
            _siteID = null;
            _serverTime = DateTime.MinValue;
            KNOXVersion = null;
        }// ctor()

        /// <summary>
        /// Order matters: the XML is loaded, the header is parsed, then the IDs are resolved, and
        /// only after that do derived constructors run ParseBody against xdoc. LoadXml throws on
        /// malformed XML.
        /// </summary>
        protected ClientRequestData(string xmlData)
        {
            _serverTime = DateTime.Now;
            xdoc = new XmlDocument();
            xdoc.LoadXml(xmlData);

            ParseHeader();
            GetIDValues();
        }// ctor()
        #endregion

        #region generic parse header
        /// <summary>
        /// Validates and reads the root element's attributes; the comparison is case-insensitive,
        /// so "kio" or "KIO" are also accepted as the root name.
        /// </summary>
        protected virtual void ParseHeader()
        {
            XmlElement dElem = xdoc.DocumentElement;
            if (string.Compare(dElem.Name, "Kio", true) != 0)
                throw new Exception(string.Format("Document element must be named 'Kio', but has the name '{0}'.",
                    dElem.Name));

            // client build
            XmlAttribute xa = dElem.Attributes["Build"];
            if (xa == null)
                throw new Exception("Client build not specified.");

            // Build text such as "436M" passes through ParseSVNOutput, which gives 436.
            _clientBuild = ParseSVNOutput(xa.Value);

            // kiosk time
            xa = dElem.Attributes["Time"];
            // Time is optional: if it is missing or empty, _kioskTime stays null, but text that is
            // present and not numeric throws.
            if ((xa == null) ||
                (string.IsNullOrEmpty(xa.Value)))
            {
                _kioskTime = null;
            }
            else
            {
                ulong kioskTime;

                if (ulong.TryParse(xa.Value, out kioskTime) == false)
                    throw new Exception("Client time not numeric.");

                _kioskTime = DateTime.FromFileTimeUtc((long)kioskTime);
                // The value is decoded as UTC file time, then its Kind is reset to Unspecified, so
                // the kiosk's clock reading is carried without a UTC tag.
                _kioskTime = DateTime.SpecifyKind((DateTime)_kioskTime, DateTimeKind.Unspecified);
            }

            // command ID
            xa = dElem.Attributes["Cmd"];
            if (xa == null)
                throw new Exception("Command not specified.");

            int commandID;
            if (int.TryParse(xa.Value, out commandID) == false)
                throw new Exception("Command not numeric.");

            // Enum.IsDefined rejects numbers that have no named LORNETIXFunc member, so after this
            // _proc always holds a named value.
            if (Enum.IsDefined(typeof(LORNETIXFunc), commandID) == false)
                throw new Exception("Unrecognized command specified.");

            _proc = (LORNETIXFunc)commandID;

            // id stuff
            _siteName = dElem.GetAttrib_String("Site", true);
            _kioskName = dElem.GetAttrib_String("Kiosk", true);
            _unitName = dElem.GetAttrib_String("Unit", true);

            // An optional Client attribute is appended to the unit name: Unit "U1" with Client
            // "abc" becomes "U1 [abc]", and that combined name is what the kiosk ID lookup uses.
            string soft = dElem.GetAttrib_String("Client", false);
            if (string.IsNullOrEmpty(soft) == false)
                _unitName = _unitName + " [" + soft + "]";

            // KNOXv is read only when the server runs for the Android platform; it is optional, so
            // if it is absent or unparsable, KNOXVersion is null.
            if (Globals.CurrentClientPlatform == ClientPlatforms.Android)
                KNOXVersion = dElem.GetAttrib_Version("KNOXv");
        }// ParseHeader()

        /// <summary>
        /// Reads each ID property only to trigger its lookup during construction, so lookup
        /// failures surface while parsing rather than later; KioskID comes first because the other
        /// two depend on it.
        /// </summary>
        protected virtual void GetIDValues()
        {
            var kiosk = KioskID;
            var project = ProjectID;
            var site = SiteID;
        }// GetIDValues()
        #endregion

        #region legacy stuff
        /// <summary>
        /// Builds a single-row table from the header values; a null kiosk timestamp is stored as
        /// DBNull because DataRow cells use DBNull for absent values.
        /// </summary>
        public virtual DataTable ToLegacyTable()
        {
            DataTable d = new DataTable("ClientData");

            d.Columns.Add("Site_Name", typeof(string));
            d.Columns.Add("Kiosk_Name", typeof(string));
            d.Columns.Add("Unit_Name", typeof(string));
            d.Columns.Add("LocalDateTime", typeof(DateTime));

            DataRow d_row = d.NewRow();
            d_row["Site_Name"] = SiteName;
            d_row["Kiosk_Name"] = KioskName;
            d_row["Unit_Name"] = UnitName;
            d_row["LocalDateTime"] = (KioskTimestamp != null) ?
                (object)KioskTimestamp : (object)DBNull.Value;

            d.Rows.Add(d_row);

            return d;
        }// ToLegacyTable()
        #endregion

        #region statics
        /// <summary>
        /// Turns a revision string into an int, for example "1200:1234M" gives "1200:1234" after
        /// stripping, and then 1234 from the last segment; any failure is rethrown with the cause
        /// attached.
        /// </summary>
        internal static int ParseSVNOutput(string SVNRev)
        {
            try
            {
                // Every M, S and P is removed wherever it appears, not only at the end.
                string numRev = SVNRev.Replace("M", string.Empty).Replace("S", string.Empty).Replace("P", string.Empty);

                // For a range "a:b" only the text after the last colon is kept.
                if (numRev.Contains(":"))
                {
                    var split = numRev.Split(':');
                    numRev = split[split.Length - 1];
                }

                int output = int.Parse(numRev);
                return output;
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to parse kiosk revision string.", ex);
            }
        }// ParseSVNOutput()

        /// <summary>
        /// A base instance is built first only to read Command; for a recognised command the
        /// matching subclass is then built from the same XML, which repeats the header parse and ID
        /// lookups. Any other command returns the base instance itself.
        /// </summary>
        public static ClientRequestData Parse(string xmlData)
        {
            ClientRequestData cdr = new ClientRequestData(xmlData);

            switch (cdr.Command)
            {
                case LORNETIXFunc.mon_kiosk_heartbeat: return new ClientRequestData_Heartbeat(xmlData);
                case LORNETIXFunc.mon_kiosk_event_query: return new ClientRequestData_Event_Query(xmlData);
                case LORNETIXFunc.mon_kiosk_event_upload:
                case LORNETIXFunc.mon_kiosk_event_urgent_upload: return new ClientRequestData_Event_Upload(xmlData);
                case LORNETIXFunc.server_command: return new ClientRequestData_Server_Cmd(xmlData);
                case LORNETIXFunc.upd_file_audit: return new ClientRequestData_Audit_List(xmlData);
                case LORNETIXFunc.upd_file_log: return new ClientRequestData_Update_File_Log(xmlData);
                case LORNETIXFunc.upd_con_list_stdcomp: return new ClientRequestData_Update_List(xmlData);
                case LORNETIXFunc.screen_capture: return new ClientRequestData_Screen_Capture(xmlData);
                case LORNETIXFunc.stat_save_summary: return new ClientRequestData_Stats_Master(xmlData);
                case LORNETIXFunc.stat_save_detail: return new ClientRequestData_Stats_Detail(xmlData);
                case LORNETIXFunc.app_log_master: return new ClientRequestData_AppLog_Master(xmlData);
                case LORNETIXFunc.app_log_data: return new ClientRequestData_AppLog_Data(xmlData);
                case LORNETIXFunc.register_push_id: return new ClientRequestData_Register_Push_Id(xmlData);
                case LORNETIXFunc.perform_push_test: return new ClientRequestData_Perform_Push_Test(xmlData);

                default: return cdr;
            }
        }// Parse()
        #endregion

        #region CommonUtilities helpers
        /// <summary>
        /// Thin wrappers that forward to Globals.UtilityFunctions so that callers holding a request
        /// object can use them directly.
        /// </summary>
        public object NullToDBNull(object o)
        {
            return Globals.UtilityFunctions.NullToDBNull(o);
        }// NullToDBNull()

        public int GetEpoch(DateTime dt)
        {
            return Globals.UtilityFunctions.GetEpoch(dt);
        }// GetEpoch()
        #endregion
    }// class ClientRequestData

    #region all other derivatives
    /// <summary>
    /// Server command request that carries an integer Delta from the body.
    /// </summary>
    public sealed class ClientRequestData_Server_Cmd : ClientRequestData
    {
        #region vars
        int _currDelta;
        #endregion

        #region props
        public int CurrentDelta { get { return _currDelta; } }
        #endregion

        #region ctor
        public ClientRequestData_Server_Cmd(string xmlData)
            : base(xmlData)
        {
            ParseBody();
        }// ctor
        #endregion

        /// <summary>
        /// root["Delta"] takes the first direct child element named Delta; it must exist and its
        /// inner text must parse as an int, otherwise the parse throws.
        /// </summary>
        void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;

            XmlElement xe = root["Delta"];
            if (xe == null)
                throw new Exception("'Delta' element not provided.");

            if (int.TryParse(xe.InnerText, out _currDelta) == false)
                throw new Exception("Non-integer 'Delta' value specified.");
        }// ParseBody()

        #region legacy implementation
        /// <summary>
        /// Rebuilds the base columns instead of calling the base method, then adds the Delta
        /// column.
        /// </summary>
        public override DataTable ToLegacyTable()
        {
            DataTable d = new DataTable("ClientData");
            d.Columns.Add("Site_Name", typeof(string));
            d.Columns.Add("Kiosk_Name", typeof(string));
            d.Columns.Add("Unit_Name", typeof(string));
            d.Columns.Add("LocalDateTime", typeof(DateTime));
            d.Columns.Add("Delta", typeof(int));

            DataRow d_row = d.NewRow();
            d_row["Site_Name"] = SiteName;
            d_row["Kiosk_Name"] = KioskName;
            d_row["Unit_Name"] = UnitName;
            d_row["LocalDateTime"] = (KioskTimestamp != null) ?
                (object)KioskTimestamp : (object)DBNull.Value;
            d_row["Delta"] = CurrentDelta;

            d.Rows.Add(d_row);

            return d;
        }// ToLegacyTable()
        #endregion
    }// class ClientRequestData_Server_Cmd

    /// <summary>
    /// Update-list request that carries a required, non-empty Base path.
    /// </summary>
    public sealed class ClientRequestData_Update_List : ClientRequestData
    {
        #region vars
        string _basePath;
        #endregion

        #region props
        public string BasePath { get { return _basePath; } }
        #endregion

        #region ctor
        public ClientRequestData_Update_List(string xmlData)
            : base(xmlData)
        {
            ParseBody();
        }// ctor
        #endregion

        void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;

            // base

            XmlElement xe = root["Base"];
            if (xe == null)
                throw new Exception("'Base' element not provided.");
            if (string.IsNullOrEmpty(xe.InnerText))
                throw new Exception("Base path not specified.");

            _basePath = xe.InnerText;
        }// ParseBody()

        #region legacy implementation
        public override DataTable ToLegacyTable()
        {
            DataTable d = new DataTable("ClientData");
            d.Columns.Add("Site_Name", typeof(string));
            d.Columns.Add("Kiosk_Name", typeof(string));
            d.Columns.Add("Unit_Name", typeof(string));
            d.Columns.Add("LocalDateTime", typeof(DateTime));
            d.Columns.Add("Base_Path", typeof(string));

            DataRow d_row = d.NewRow();
            d_row["Site_Name"] = SiteName;
            d_row["Kiosk_Name"] = KioskName;
            d_row["Unit_Name"] = UnitName;
            d_row["LocalDateTime"] = (KioskTimestamp != null) ?
                (object)KioskTimestamp : (object)DBNull.Value;
            d_row["Base_Path"] = BasePath;

            d.Rows.Add(d_row);

            return d;
        }// ToLegacyTable()
        #endregion
    }// class ClientRequestData_Update_List

    /// <summary>
    /// Audit request that needs Base, Win and Install paths; these are checked in that order, and
    /// the first missing or empty one stops the parse with its own message.
    /// </summary>
    public sealed class ClientRequestData_Audit_List : ClientRequestData
    {
        #region vars
        string _basePath, _winPath, _installPath;
        #endregion

        #region props
        public string BasePath { get { return _basePath; } }
        public string WindowsPath { get { return _winPath; } }
        public string InstallPath { get { return _installPath; } }
        #endregion

        #region ctor
        public ClientRequestData_Audit_List(string xmlData)
            : base(xmlData)
        {
            ParseBody();
        }// ctor
        #endregion

        void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;

            // base

            XmlElement xe = root["Base"];
            if (xe == null)
                throw new Exception("'Base' element not provided.");
            if (string.IsNullOrEmpty(xe.InnerText))
                throw new Exception("Base path not specified.");

            _basePath = xe.InnerText;

            // win

            xe = root["Win"];
            if (xe == null)
                throw new Exception("'Win' element not provided.");
            if (string.IsNullOrEmpty(xe.InnerText))
                throw new Exception("Windows path not specified.");

            _winPath = xe.InnerText;

            // installdir

            xe = root["Install"];
            if (xe == null)
                throw new Exception("'Install' element not provided.");
            if (string.IsNullOrEmpty(xe.InnerText))
                throw new Exception("Install path not specified.");

            _installPath = xe.InnerText;
        }// ParseBody()

        #region legacy implementation
        /// <summary>
        /// The same header columns as the base table, plus the three path columns.
        /// </summary>
        public override DataTable ToLegacyTable()
        {
            DataTable d = new DataTable("ClientData");
            d.Columns.Add("Site_Name", typeof(string));
            d.Columns.Add("Kiosk_Name", typeof(string));
            d.Columns.Add("Unit_Name", typeof(string));
            d.Columns.Add("LocalDateTime", typeof(DateTime));
            d.Columns.Add("Base_Path", typeof(string));
            d.Columns.Add("Windows_path", typeof(string));
            d.Columns.Add("Install_path", typeof(string));

            DataRow d_row = d.NewRow();
            d_row["Site_Name"] = SiteName;
            d_row["Kiosk_Name"] = KioskName;
            d_row["Unit_Name"] = UnitName;
            d_row["LocalDateTime"] = (KioskTimestamp != null) ?
                (object)KioskTimestamp : (object)DBNull.Value;
            d_row["Base_Path"] = BasePath;
            d_row["Windows_path"] = WindowsPath;
            d_row["Install_path"] = InstallPath;

            d.Rows.Add(d_row);

            return d;
        }// ToLegacyTable()
        #endregion
    }// class ClientRequestData_Audit_List

    /// <summary>
    /// File-log request whose ID names either a release file or, with a "cmd:" prefix, a system
    /// command.
    /// </summary>
    public sealed class ClientRequestData_Update_File_Log : ClientRequestData
    {
        #region vars
        int _fileID;
        bool _isCommand;
        #endregion

        #region props
        public int FileID { get { return _fileID; } }
        public bool IsCommand { get { return _isCommand; } }
        #endregion

        #region ctor
        public ClientRequestData_Update_File_Log(string xmlData)
            : base(xmlData)
        {
            ParseBody();
        }// ctor
        #endregion

        /// <summary>
        /// "42" gives FileID 42 with IsCommand false, and "cmd:42" or "CMD:42" gives FileID 42 with
        /// IsCommand true; anything else throws.
        /// </summary>
        void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;

            // id

            XmlElement xe = root["ID"];
            if (xe == null)
                throw new Exception("'ID' element not provided.");
            if (string.IsNullOrEmpty(xe.InnerText))
                throw new Exception("ID not specified.");

            int tempID;
            string idString = xe.InnerText;

            if (int.TryParse(idString, out tempID))
            {
                _isCommand = false;
                _fileID = tempID;
                return;
            }

            // The length check requires at least one character after the prefix, so a bare "cmd:"
            // falls through to the exception.
            if ((idString.Length > 4) &&
                (idString.StartsWith("cmd:", StringComparison.OrdinalIgnoreCase)))
            {
                idString = idString.Substring(4);
                if (int.TryParse(idString, out tempID))
                {
                    _isCommand = true;
                    _fileID = tempID;
                    return;
                }
            }

            // When the prefix was present, idString has already been cut, so "cmd:x" is reported
            // as 'x'.
            throw new Exception(string.Format("Specified ID ('{0}') is invalid.", idString));
        }// ParseBody

        #region legacy implementation
        /// <summary>
        /// Unlike the other tables, this one has no LocalDateTime column; the session GUID and the
        /// client path are filled from database lookups keyed by KioskID and FileID.
        /// </summary>
        public override DataTable ToLegacyTable()
        {
            DataTable d = new DataTable("ClientData");
            d.Columns.Add("Site_Name", typeof(string));
            d.Columns.Add("Kiosk_Name", typeof(string));
            d.Columns.Add("Unit_Name", typeof(string));
            d.Columns.Add("Client_Path", typeof(string));
            d.Columns.Add("File_Name", typeof(string));
            d.Columns.Add("Session_GUID", typeof(string));

            DataRow d_row = d.NewRow();
            d_row["Site_Name"] = SiteName;
            d_row["Kiosk_Name"] = KioskName;
            d_row["Unit_Name"] = UnitName;

            string sql;
            string init_session;
            string init_path;

            sql = @"SELECT ContentUpdateSession AS Session_GUID, ContentUpdateBasePath AS Base_Path FROM tbl_kiosk WHERE kiosk_id = {0}";
            sql = string.Format(sql, KioskID);

            // Only the first row is read, and the kiosk row is assumed to exist.
            using (DataTable dt = Utils.GetDataTable(sql, Globals.GlobalDBConn))
            {
                init_session = dt.Rows[0]["Session_GUID"].ToString();
                d_row["Session_GUID"] = init_session;

                init_path = dt.Rows[0]["Base_Path"].ToString();
                // Trailing backslashes are removed so the join below yields exactly one separator,
                // for example "C:\Kiosk\\" becomes "C:\Kiosk".
                while (init_path.EndsWith(@"\"))
                    init_path = init_path.Substring(0, init_path.Length - 1);
            }
            
            // Release files take their name and relative path from tbl_release_det, while commands
            // take their file name from tbl_syscmd and use a fixed subfolder.
            if (IsCommand == false)
            {
                sql = @"SELECT * FROM tbl_release_det WHERE Change_ID = {0}";
                sql = string.Format(sql, FileID);

                using (DataTable dt = Utils.GetDataTable(sql, Globals.GlobalDBConn))
                {
                    d_row["File_Name"] = dt.Rows[0]["Filename"].ToString();
                    string clientPath = dt.Rows[0]["client_path"].ToString();
                    // A missing leading backslash is added, so "bin\a.dll" joined to "C:\Kiosk"
                    // gives "C:\Kiosk\bin\a.dll".
                    if (clientPath.StartsWith(@"\") == false)
                        clientPath = @"\" + clientPath;

                    d_row["Client_Path"] = init_path + clientPath;
                }
            }
            else
            {
                sql = @"SELECT syscmd_file FROM tbl_syscmd WHERE syscmd_id = {0}";
                sql = string.Format(sql, FileID);

                d_row["File_Name"] = Utils.GetDataObject(sql, Globals.GlobalDBConn).ToString();
                d_row["Client_Path"] = init_path + @"\dormero_lornetix_syscmd";
            }

            d.Rows.Add(d_row);

            return d;
        }// ToLegacyTable()
        #endregion
    }// class ClientRequestData_Update_File_Log
    /// <summary>
    /// Screen-capture request that loads the attached image bytes and keeps an AES-encrypted copy
    /// keyed per instance.
    /// </summary>
    public sealed class ClientRequestData_Screen_Capture : ClientRequestData
    {
        #region vars
        const string Key = "SCREEN_CAPTURE_KEY_PLACEHOLDER";
        byte[] _jpegBytes;
        byte[] _jpegBytesEnc;
        Guid _jpegID;
        #endregion

        #region props
        /// <summary>
        /// Returns the encrypted bytes, while Jpeg below decodes the unencrypted ones.
        /// </summary>
        public byte[] JpegBytes { get { return _jpegBytesEnc; } }
        public Bitmap Jpeg {
            get
            {
                // A Bitmap built from a stream depends on that stream, so a copy is returned and
                // the stream and first bitmap can be disposed; each read decodes a new Bitmap that
                // the caller owns.
                using (MemoryStream ms = new MemoryStream(_jpegBytes, false))
                using (Bitmap bmp = new Bitmap(ms))
                    return new Bitmap(bmp);
            }
        }// Jpeg
        public Guid JpegID { get { return _jpegID; } }
        #endregion

        #region ctor
        public ClientRequestData_Screen_Capture(string xmlData)
            : base(xmlData)
        {
            // Must be assigned before ParseBody, because the encryption passphrase includes this
            // GUID.
            _jpegID = Guid.NewGuid();
            ParseBody();
        }// ctor
        #endregion

        void ParseBody()
        {
            XmlElement root = xdoc.DocumentElement;

            XmlElement xe = root["Bitmap"];
            if (xe == null)
                throw new Exception("Bitmap element not provided.");

            XmlAttribute xa = xe.Attributes["name"];
            if ((xa == null) ||
                (string.IsNullOrEmpty(xa.Value)))
                throw new Exception("Bitmap file not specified.");

            // The name attribute is handed to GetFileAsBytes; a null result means no data and
            // throws.
            _jpegBytes = Globals.UtilityFunctions.GetFileAsBytes(xa.Value);
            if (_jpegBytes == null)
                throw new Exception("Bitmap data not attached.");

            // The passphrase is JpegID, then the Key constant, then JpegID again, so each capture
            // is encrypted under a different passphrase tied to its JpegID.
            _jpegBytesEnc = Crypto.AES_Encrypt(_jpegBytes, String.Format("{0}{1}{0}", _jpegID, Key));
        }// ParseBody()
    }// class ClientRequestData_Screen_Capture
    #endregion
}
