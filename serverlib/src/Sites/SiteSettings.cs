/*
 * Keeps one site's configuration as an in-memory copy of its per-site name/value rows.
 * GetSiteSetting reads each row and the UpdateSiteSetting overloads write them back. Both
 * constructors load at once, so an instance reflects the database as of construction. Property
 * setters change only this copy until SaveSettings, which checks the token's site-edit right and
 * name uniqueness before writing every setting. Values that are missing or fail to parse fall back
 * to fixed defaults instead of throwing. The static CreateSite and DeleteSite manage whole sites,
 * and sysConn is set only while a load or save is running.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Net.Mail;


using CS_Utility_Lib.Database;

using serverlib.ContentUpdate;
using serverlib.Users.Roles;

namespace serverlib.Sites
{
    /// <summary>
    /// Instances are not refreshed automatically; call LoadSettings again to pick up database
    /// changes made elsewhere, and SaveSettings to persist any property changes.
    /// </summary>
    public class SiteSettings
    {
        #region SMTP functions

        /// <summary>
        /// Together with the sender address, this is what EmailSettingsSet requires to be non-empty
        /// before a site counts as able to send mail.
        /// </summary>
        private string _LORNETIX_SMTP_Server = String.Empty;
        private string _LORNETIX_From_Email = String.Empty;
        #endregion

        private string _LORNETIX_Server_Url = String.Empty;
        /// <summary>
        /// Starts at the built-in default, and LoadSettings restores the same default when the
        /// hyperlink_format row is absent.
        /// </summary>
        private string _LORNETIX_Hyperlink_Format = DEFAULT_CONNECTION_HYPERLINK_FORMAT;

        private string _LORNETIX_SiteName = String.Empty;
        private string _LORNETIX_SitePass = String.Empty;

        /// <summary>
        /// Points at the connection in use only while LoadSettings or SaveSettings runs; both clear
        /// it in their finally blocks, so it is null at all other times.
        /// </summary>
        private IDbConnection sysConn;

        private int _LORNETIX_Site_ID;
        /// <summary>
        /// Filled by the validation chain in LoadSettings, which yields 0 whenever the stored
        /// project cannot be confirmed as belonging to this site.
        /// </summary>
        private int _LORNETIX_Default_Project_ID;
        /// <summary>
        /// Raised by the SiteName setter when the value differs, and read by SaveSettings to decide
        /// whether the site's group must be renamed too.
        /// </summary>
        private bool _LORNETIX_SiteNameChanged;
        private int _LORNETIX_Group;
        private string _file_server_host;
        /// <summary>
        /// Kept as a byte because it is loaded with Convert.ToByte and saved through the byte
        /// overload; FileServerHostIsSSL maps it to a bool.
        /// </summary>
        private byte _file_server_host_use_ssl;
        private string _url_base_path;
        /// <summary>
        /// Held as an int flag where any value above zero means active, matching how the active row
        /// is parsed on load.
        /// </summary>
        private int _active;
        /// <summary>
        /// The three retention fields may hold negative values read straight from the database, but
        /// their getters return Math.Abs, so callers only ever see non-negative day counts.
        /// </summary>
        private int _dbclean_rm_days;
        private int _dbclean_cu_days;
        private int _dbclean_stats_days;

        private string _SMTP_User = String.Empty;
        private string _SMTP_Pass = String.Empty;

        /// <summary>
        /// Latest date on which an auto-create request is honoured; the setter clamps it into the
        /// range given by Globals.GetEpochMin and GetEpochMax.
        /// </summary>
        private DateTime _allow_auto_kiosk_create;

        // New for 5.8.2
        private int _SMTP_Port;
        private bool _SMTP_SSL;
        /// <summary>
        /// Five is both the initial value and the fallback LoadSettings applies when the stored
        /// value is missing or does not fit in a byte.
        /// </summary>
        private byte _max_kiosk_screenshots = 5;
        /// <summary>
        /// Seconds between server command passes; LoadSettings substitutes 600 when the row is
        /// missing or not an int.
        /// </summary>
        private int _server_cmd_delta;

        // New for 6.4.2
        private bool _default_release_active;
        /// <summary>
        /// Loaded from ContentUpdate.UtilityFunctions rather than from a site settings row; null
        /// means no default release is assigned.
        /// </summary>
        private int? _default_release_id = null;

        // New for 6.12.8.812281027
        private int? _max_kiosk_count = null;
        /// <summary>
        /// Must carry DateTimeKind.Utc when set through Expiration; null means the site never
        /// expires.
        /// </summary>
        private DateTime? _expire_time = null;
        /// <summary>
        /// Days to wait after expiry before deletion, defaulting to 30 whenever a negative or
        /// unreadable value is given.
        /// </summary>
        private int _expired_deletion_days = 30;

        /// <summary>
        /// Directly load the Site Settings with the most recent request from the database.
        /// </summary>
        /// <param name="SiteID">The Site ID we need to grab info about.</param>
        public SiteSettings(Int32 SiteID)
        {
            // The ID has to be assigned before loading, since every settings query is keyed on it.
            _LORNETIX_Site_ID = SiteID;
            // Opens and disposes its own connection for the load.
            LoadSettings();
        }
        /// <summary>
        /// Loads through the caller's connection, which must already be open; this constructor does
        /// not close it.
        /// </summary>
        public SiteSettings(Int32 SiteID, System.Data.IDbConnection dbc)
        {
            _LORNETIX_Site_ID = SiteID;
            LoadSettings(dbc);
        }

        /// <summary>
        /// Overwrites the cached fields with empty or zero values when the object is finalized;
        /// there is no connection to release here because sysConn is null outside load and save.
        /// </summary>
        ~SiteSettings()
        {
            _LORNETIX_SMTP_Server     = String.Empty;
            _LORNETIX_From_Email      = String.Empty;
            _LORNETIX_Server_Url      = String.Empty;
            _LORNETIX_Hyperlink_Format= String.Empty;
            _LORNETIX_Default_Project_ID = 0;

            _LORNETIX_Group = 0;

            _file_server_host = null;
            _url_base_path = null;
            _active = 0;

            _dbclean_cu_days    = 0;
            _dbclean_rm_days    = 0;
            _dbclean_stats_days = 0;

            // SMTP Stuff
            _SMTP_User          = String.Empty;
            _SMTP_Pass          = String.Empty;
            _SMTP_Port          = 0;
            _SMTP_SSL           = false;

            // Active default-release
            _default_release_id = 0;
            _default_release_active = false;
        }
        /// <summary>
        /// The Unique Site Identification Number
        /// </summary>
        public Int32 SiteID
        {
            get
            {
                return _LORNETIX_Site_ID;
            }
        }

        /// <summary>
        /// Site Name for identification and management
        /// </summary>
        public string SiteName
        {
            get
            {
                return _LORNETIX_SiteName;
            }
            set
            {
                // The comparison is ordinal and case-sensitive, so changing "North" to "north"
                // also sets the changed flag, while assigning the same text leaves it untouched.
                if (_LORNETIX_SiteName != value) _LORNETIX_SiteNameChanged = true;
                _LORNETIX_SiteName = value;
            }
        }

        /// <summary>
        /// Kiosk Side Connection Password for this Site
        /// </summary>
        public string KioskPassword
        {
            get
            {
                return _LORNETIX_SitePass;
            }
            set
            {
                _LORNETIX_SitePass = value;
            }
        }

        /// <summary>
        /// SMTP Server used for Email Notifications and Reports
        /// </summary>
        public string SMTPServer
        {
            get
            {
                return _LORNETIX_SMTP_Server;
            }
            set
            {
                _LORNETIX_SMTP_Server = value;
            }
        }

        /// <summary>
        /// Sender's Email address used for this Site (not just the 'From Email Address')
        /// </summary>
        public string FromEmailAddress
        {
            get
            {
                return _LORNETIX_From_Email;
            }
            set
            {
                _LORNETIX_From_Email = value;
            }
        }

        /// <summary>
        /// The Server URL Address for Web Services Site Management
        /// i.e. http://kiosks.example:5800
        /// </summary>
        public string ServerUrl
        {
            get
            {
                return _LORNETIX_Server_Url;
            }
            set
            {
                _LORNETIX_Server_Url = value;
            }
        }

        /// <summary>
        /// The Hyperlink format used for Website administration of Kiosks
        /// i.e. http://10.0.0.1:5800 (or) http://%a[:5800]
        /// </summary>
        public string ManagementUrlFormat
        {
            get
            {
                return _LORNETIX_Hyperlink_Format;
            }
            set
            {
                _LORNETIX_Hyperlink_Format = value;
            }
        }

        /// <summary>
        /// Default Project ID for the project assignment where no other
        /// Project specifics apply - determines default Release assignments
        /// </summary>
        public Int32 DefaultProjectId
        {
            get
            {
                return _LORNETIX_Default_Project_ID;
            }
            set
            {
                _LORNETIX_Default_Project_ID = value;
            }
        }

        /// <summary>
        /// The Site Group ID for this Site.
        /// </summary>
        public Int32 SiteGroupId
        {
            get
            {
                return _LORNETIX_Group;
            }
            // Only code inside this library can reassign the group; outside callers can read it
            // but not move the site to another group.
            internal set
            {
                _LORNETIX_Group = value;
            }
        }

        /// <summary>
        /// Fileserver host name for Web Services Distribution / Replacement
        /// of Kiosk CU files
        /// </summary>
        public string FileServerHost
        {
            get
            {
                return _file_server_host;
            }
            set
            {
                _file_server_host = value;
            }
        }

        /// <summary>
        /// Toggle whether Secure HTTPS (SSL) should be used to transfer
        /// Content Update data to Kiosks
        /// </summary>
        public bool FileServerHostIsSSL
        {
            get
            {
                // Any non-zero stored byte counts as true, so a loaded value of 2 reads as true;
                // the setter always normalizes back to 1 or 0.
                return _file_server_host_use_ssl > 0;
            }
            set
            {
                _file_server_host_use_ssl = value ? (byte)1 : (byte)0;
            }
        }

        /// <summary>
        /// Base path on the Fileserver for Web Services Distribution / Replacement of
        /// Kiosk CU content
        /// </summary>
        public string URLBasePath
        {
            get
            {
                return _url_base_path;
            }
            set
            {
                _url_base_path = value;
            }
        }

        /// <summary>
        /// Whether the Server-side Communications service should service Kiosks on this Site
        /// </summary>
        public bool Active
        {
            get
            {
                // As with the SSL flag, a loaded value such as 3 reads as active, and assigning
                // true stores exactly 1.
                return _active > 0;
            }
            set
            {
                _active = value ? 1 : 0;
            }
        }

        /// <summary>
        /// DBClean Setting used to determine how many days of
        /// Remote Monitoring History data to keep in the database
        /// If this setting is set to 0 - previously entered data will not be erased.
        /// </summary>
        public int DBCleanRemoteMonitoringDays
        {
            get
            {
                // The sign is stripped on both read and write: assigning -7 stores 7, and a stored
                // -3 reads as 3. Math.Abs throws OverflowException for Int32.MinValue.
                return Math.Abs(_dbclean_rm_days);
            }
            set
            {
                _dbclean_rm_days = Math.Abs(value);
            }
        }
        
        /// <summary>
        /// DBClean Setting used to determine how many days of
        /// Statistics History data to keep in the database
        /// If this setting is set to 0 - previously entered data will not be erased.
        /// </summary>
        public int DBCleanStatisticsDays
        {
            get
            {
                // Same sign handling as the other retention settings; 0 means statistics history
                // is never purged.
                return Math.Abs(_dbclean_stats_days);
            }
            set
            {
                _dbclean_stats_days = Math.Abs(value);
            }
        }
        
        /// <summary>
        /// DBClean Setting used to determine how many days of
        /// Content Update History data to keep in the database
        /// If this setting is set to 0 - previously entered data will not be erased.
        /// </summary>
        public int DBCleanContentUpdateDays
        {
            get
            {
                // Same sign handling as the other retention settings; 0 means content-update
                // history is never purged.
                return Math.Abs(_dbclean_cu_days);
            }
            set
            {
                _dbclean_cu_days = Math.Abs(value);
            }
        }

        /// <summary>
        /// This Setting determines an expiration date for which a kiosk can be created using
        /// the defaults specified for this Site by means of an Auto-Create Kiosk request.
        /// </summary>
        public DateTime AutoKioskCreateAllowedDateMax
        {
            get
            {
                return _allow_auto_kiosk_create;
            }
            set
            {
                _allow_auto_kiosk_create = value;
                // The two clamps are independent: a value later than GetEpochMax is replaced by
                // that maximum, one earlier than GetEpochMin by the minimum, and anything in
                // between is kept unchanged.
                if (_allow_auto_kiosk_create > Globals.GetEpochMax()) _allow_auto_kiosk_create = Globals.GetEpochMax();
                if (_allow_auto_kiosk_create < Globals.GetEpochMin()) _allow_auto_kiosk_create = Globals.GetEpochMin();
            }
        }
        
        /// <summary>
        /// The User parameter used for authentication on the SMTP server
        /// </summary>
        public string SMTPUser
        {
            get
            {
                return _SMTP_User;
            }
            set
            {
                _SMTP_User = value;
            }
        }

        /// <summary>
        /// The Password parameter used for authentication on the SMTP server
        /// </summary>
        public string SMTPPass
        {
            get
            {
                return _SMTP_Pass;
            }
            set
            {
                _SMTP_Pass = value;
            }
        }

        /// <summary>
        /// The Port Server-Side EmailSender service are configured to use when connecting
        /// to the SMTP Server.
        /// </summary>
        public int SMTPPort
        {
            get
            {
                return _SMTP_Port;
            }
            set
            {
                _SMTP_Port = value;
            }
        }

        /// <summary>
        /// Flag to determine whether the SMTP connection should be made via SSL.
        /// </summary>
        public bool SMTPSsl
        {
            get
            {
                return _SMTP_SSL;
            }
            set
            {
                _SMTP_SSL = value;
            }
        }

        /// <summary>
        /// Specify the Maximum number of Kiosk Screenshots to keep on record in the database
        /// </summary>
        public byte MaxKioskScreenshots
        {
            get
            {
                return _max_kiosk_screenshots;
            }
            set
            {
                _max_kiosk_screenshots = value;
            }
        }

        /// <summary>
        /// Specify the number of seconds that should elapse between Server-Side
        /// Command updates that need to be processed.
        /// </summary>
        public int ServerCommandInterval
        {
            get
            {
                return _server_cmd_delta;
            }
            set
            {
                _server_cmd_delta = value;
            }
        }

        /// <summary>
        /// True or False depending on whether the Default Release
        /// should be used on this Site.
        /// </summary>
        public bool DefaultReleaseActive
        {
            get
            {
                return _default_release_active;
            }
            set
            {
                _default_release_active = value;
            }
        }

        /// <summary>
        /// The Site Default Release ID to be applied to Kiosk Projects that do not
        /// have release overrides in place.
        /// </summary>
        public Int32? DefaultReleaseReferenceId
        {
            get
            {
                return _default_release_id;
            }
            set
            {
                _default_release_id = value;
            }
        }

        /// <summary>
        /// The Maximum number of Kiosks permitted to be assigned on this Site.
        /// If you specify a Null or a Negative number here, there will be no limit.
        /// </summary>
        public int? MaxKioskCount
        {
            get
            {
                return _max_kiosk_count;
            }
            set
            {
                // Assigning -1 stores null, which means no limit; 0 and positive numbers are
                // stored as given.
                if (value == null || value.Value < 0)
                    _max_kiosk_count = null;
                else
                    _max_kiosk_count = value;
            }
        }

        /// <summary>
        /// When the current Kiosk Site should expire.  You must always specify the most accurate
        /// Kind for this value - be sure to use DateTime(XXXXX, DateTimeKind.Utc) for instance.
        /// Leave null to specify that the current Kiosk Site should not expire.
        /// </summary>
        public DateTime? Expiration
        {
            get
            {
                return _expire_time;
            }
            set
            {
                // A null value is accepted as "never expires"; any value with Local or Unspecified
                // kind throws before the field is touched, so the previous expiration is kept.
                if (value.HasValue)
                    if (value.Value.Kind != DateTimeKind.Utc)
                        throw new InvalidTimeZoneException("The DateTime.Kind value must be Utc.");
                _expire_time = value;
            }
        }

        /// <summary>
        /// Specify the number of days to wait - after the Expiration has expired - to actually
        /// delete the Site.  If you specify a negative number it will default to 30
        /// </summary>
        public Int32 PostExpireDeleteDelay
        {
            get
            {
                return _expired_deletion_days;
            }
            set
            {
                // Assigning -5 stores 30; 0 and positive values are kept as given.
                _expired_deletion_days = value < 0 ? 30 : value;
            }
        }

        /// <summary>
        /// Loads the appropriate Site Settings for the current SiteId.
        /// </summary>
        public void LoadSettings()
        {
            // The using block disposes the connection once the overload below returns or throws.
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();

                LoadSettings(dbc);
            }
        }

        /// <summary>
        /// Reads every setting for _LORNETIX_Site_ID through the given connection, which must be
        /// open. Each row read is a separate query, so this costs one round trip per setting plus
        /// the project and release lookups. The connection is lent to sysConn only for the duration
        /// and is never closed here.
        /// </summary>
        public void LoadSettings(IDbConnection dbc)
        {
            // Scratch buffer shared by every numeric, boolean and date setting. GetSiteSetting
            // only writes it on success, and each branch checks that return value first, so a
            // value left over from the previous setting is never parsed.
            string test = string.Empty;
            sysConn = dbc;
            
            try
            {
                // String settings are read straight into their fields by ref. The reset on false
                // matters because GetSiteSetting leaves the field untouched when the row is
                // missing, so a reload would otherwise keep the old value.
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "smtp_server", ref _LORNETIX_SMTP_Server)) _LORNETIX_SMTP_Server = String.Empty;
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "from_notify", ref _LORNETIX_From_Email)) _LORNETIX_From_Email = String.Empty;
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "server_url", ref _LORNETIX_Server_Url)) _LORNETIX_Server_Url = String.Empty;
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "hyperlink_format", ref _LORNETIX_Hyperlink_Format)) _LORNETIX_Hyperlink_Format = DEFAULT_CONNECTION_HYPERLINK_FORMAT;
                // Choosing the default project: a missing row falls back to this site's project
                // named "Unassigned", or 0 if there is none. A present row becomes 0 if it is
                // non-numeric, names no existing project, or names a project of another site.
                // Example: a row of "42" where project 42 belongs to site 7, while loading site 3,
                // gives 0.
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "default_create_project_id", ref test))
                {
                    if (!Projects.UtilityFunctions.GetProjectIdFromName(_LORNETIX_Site_ID, "Unassigned", ref _LORNETIX_Default_Project_ID))
                        _LORNETIX_Default_Project_ID = 0;
                }
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                    _LORNETIX_Default_Project_ID = 0;
                else if (Projects.UtilityFunctions.GetProjectNameFromID(Convert.ToInt32(test, Globals.NumberFormat)) == null)
                    _LORNETIX_Default_Project_ID = 0;
                else if (UtilityFunctions.GetSiteIdFromProjectId(Convert.ToInt32(test, Globals.NumberFormat)) != _LORNETIX_Site_ID)
                    _LORNETIX_Default_Project_ID = 0;
                else
                    _LORNETIX_Default_Project_ID = Convert.ToInt32(test, Globals.NumberFormat);

                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_name", ref _LORNETIX_SiteName)) _LORNETIX_SiteName = String.Empty;
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_pass", ref _LORNETIX_SitePass)) _LORNETIX_SitePass = String.Empty;
                // Missing or non-numeric group_id values become 0 rather than failing the load.
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "group_id", ref test))
                    _LORNETIX_Group = 0;
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                    _LORNETIX_Group = 0;
                else
                    _LORNETIX_Group = Convert.ToInt32(test, Globals.NumberFormat);

                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "file_server_host", ref _file_server_host)) _file_server_host = String.Empty;
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "url_base_path", ref _url_base_path)) _url_base_path = String.Empty;
                // A missing or non-numeric active value leaves the site inactive (0).
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "active", ref test))
                    _active = 0;
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                    _active = 0;
                else
                    _active = Convert.ToInt32(test, Globals.NumberFormat);
                
                // The three retention rows share one pattern: missing or non-numeric gives 0,
                // which means keep everything; the properties later strip any sign.
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "dbclean_cu_days", ref test))
                    _dbclean_cu_days = 0;
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                    _dbclean_cu_days = 0;
                else
                    _dbclean_cu_days = Convert.ToInt32(test, Globals.NumberFormat);

                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "dbclean_rm_days", ref test))
                    _dbclean_rm_days = 0;
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                    _dbclean_rm_days = 0;
                else
                    _dbclean_rm_days = Convert.ToInt32(test, Globals.NumberFormat);

                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "dbclean_stats_days", ref test))
                    _dbclean_stats_days = 0;
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                    _dbclean_stats_days = 0;
                else
                    _dbclean_stats_days = Convert.ToInt32(test, Globals.NumberFormat);
                

                // Convert.ToByte throws OverflowException for a number outside 0 to 255, and that
                // exception leaves LoadSettings after the finally block clears sysConn.
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "file_server_host_use_ssl", ref test))
                    _file_server_host_use_ssl = 0;
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                    _file_server_host_use_ssl = 0;
                else
                    _file_server_host_use_ssl = Convert.ToByte(test, Globals.NumberFormat);
                
                
                // A missing row gives Globals.GetEpochMax. This load path does not clamp to the
                // epoch range the way the property setter does.
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "allow_auto_kiosk_create", ref test))
                {
                    _allow_auto_kiosk_create = Globals.GetEpochMax();
                }
                else
                {
                    // DateTime.TryParse uses the current culture, and SpecifyKind then relabels
                    // the parsed clock value as UTC without shifting it. Example: "2020-01-01
                    // 10:00" stays 10:00 but becomes a UTC value; the GetEpochMax fallback is
                    // relabeled the same way.
                    if (!DateTime.TryParse(test, out _allow_auto_kiosk_create)) _allow_auto_kiosk_create = Globals.GetEpochMax();
                    _allow_auto_kiosk_create = DateTime.SpecifyKind(_allow_auto_kiosk_create, DateTimeKind.Utc);
                }


                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_smtp_user", ref _SMTP_User)) _SMTP_User = String.Empty;
                // The stored password is Base64 text of encrypted bytes. A bad Base64 string or a
                // failed decryption yields an empty password instead of an error. If the object is
                // then saved, SaveSettings encrypts and writes that empty string.
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_smtp_pass", ref _SMTP_Pass))
                {
                    _SMTP_Pass = String.Empty;
                }
                else
                {   // This is new with 5.8.1.4
                    //      Any SMTP passwords after v5.8 will be stored as BASE64 encrypted byte-dumps
                    try
                    {
                        _SMTP_Pass = Globals.DecryptString(Convert.FromBase64String(_SMTP_Pass));
                    }
                    catch (Exception)
                    {
                        _SMTP_Pass = String.Empty;
                    }
                }


                // New for 5.8.2 - SMTP Certificate Authentication Parms
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_smtp_port", ref test))
                    _SMTP_Port = 0;
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                    _SMTP_Port = 0;
                else
                    _SMTP_Port = Convert.ToInt32(test, Globals.NumberFormat);

                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_smtp_ssl", ref test))
                {
                    _SMTP_SSL = false;
                }
                else
                {
                    // "0" and "1" are tested first because the bool overload of UpdateSiteSetting
                    // writes those digits. Other text goes through Boolean.TryParse, which accepts
                    // "True" or "false" in any case; anything else gives false.
                    switch (test)
                    {
                        case "0": _SMTP_SSL = false; break;
                        case "1": _SMTP_SSL = true;  break;
                        default: if (!Boolean.TryParse(test, out _SMTP_SSL)) _SMTP_SSL = false; break;
                    }
                }

                // New for 5.8.2
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "max_kiosk_screenshots", ref test) || !byte.TryParse(test, out _max_kiosk_screenshots))
                    _max_kiosk_screenshots = 5;
                // As above, a failed int.TryParse would leave 0, so 600 seconds is reassigned
                // explicitly.
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "server_cmd_delta", ref test) || !int.TryParse(test, out _server_cmd_delta))
                    _server_cmd_delta = 600;


                // New for 6.4.2 - Site Default Release Settings
                _default_release_active = ContentUpdate.UtilityFunctions.GetDefaultRevForSite(_LORNETIX_Site_ID, ref _default_release_id, dbc);

                // New for 6.12.8.812281027
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "max_kiosk_count", ref test))
                    _max_kiosk_count = null;
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                    _max_kiosk_count = null;
                else
                {
                    // Negative counts become null, so a stored "-1" loads as no limit while "0"
                    // loads as 0.
                    _max_kiosk_count = Convert.ToInt32(test, Globals.NumberFormat);
                    if (_max_kiosk_count < 0 && _max_kiosk_count.HasValue) _max_kiosk_count = null;
                }

                // Like the auto-create date, the parsed expiry is relabeled as UTC without any
                // time shift, which satisfies the Utc requirement of the Expiration setter.
                DateTime expires;
                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "expire_time", ref test))
                    _expire_time = null;
                else if (!DateTime.TryParse(test, out expires))
                    _expire_time = null;
                else
                    _expire_time = DateTime.SpecifyKind(expires, DateTimeKind.Utc);

                if (!GetSiteSetting(ref sysConn, _LORNETIX_Site_ID, "expired_deletion_days", ref test))
                {
                    _expired_deletion_days = 30;
                }
                else if (!CS_Utility_Lib.Utils.IsNumeric(test))
                {
                    _expired_deletion_days = 30;
                }
                else
                {
                    // Negative stored values become 30, the same rule the PostExpireDeleteDelay
                    // setter applies.
                    _expired_deletion_days = Convert.ToInt32(test, Globals.NumberFormat);
                    if (_expired_deletion_days < 0) _expired_deletion_days = 30;
                }
            }
            finally
            {
                // Only the reference is cleared; closing remains the job of whoever opened the
                // connection.
                sysConn = null;
            }
        }

        /// <summary>
        /// Writes every cached setting back for this site through a connection it opens itself.
        /// Each row is written as its own statement with no enclosing transaction, so an exception
        /// partway through leaves the earlier rows already updated.
        /// </summary>
        public void SaveSettings(UserToken UTSaveToken)
        {
            string test = String.Empty;

            // The right is checked against this specific site, so a token scoped to another site
            // is rejected before any database work.
            if (!UTSaveToken.DoesTokenAllow(RolePerms.EditSiteConfig, SiteID, RoleAccessType.Site))
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing Server-wide Settings.");

            // The name check runs only when the new name differs from the stored one ignoring
            // case. Renaming "North" to "north" skips the duplicate check, while "North" to
            // "South" fails if another site is already called "South".
            if (String.Compare(UtilityFunctions.GetSiteNameFromSiteId(SiteID), _LORNETIX_SiteName, true) != 0)
                if (UtilityFunctions.SiteNameExists(_LORNETIX_SiteName, false)) throw new SiteNameExistsException("Another site already exists with the name '" + _LORNETIX_SiteName + "'.");

            // The connection is opened before the try, so a failure to open it propagates without
            // reaching the finally block.
            sysConn = Database.UtilityFunctions.GetDBConnection();
            sysConn.Open();
            try
            {
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "from_notify", _LORNETIX_From_Email);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "smtp_server", _LORNETIX_SMTP_Server);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "server_url", _LORNETIX_Server_Url);
                // Written with Globals.NumberFormat, the same format LoadSettings uses with
                // Convert.ToInt32 to read it back.
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "default_create_project_id", _LORNETIX_Default_Project_ID.ToString(Globals.NumberFormat));
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "hyperlink_format", _LORNETIX_Hyperlink_Format);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_name", _LORNETIX_SiteName);
                // A changed site name is copied to the site's group and saved with the same token.
                // This happens in the middle of the site writes, after site_name and before
                // site_pass.
                if (_LORNETIX_SiteNameChanged)
                {
                    Groups.GroupSettings Update = new Groups.GroupSettings(_LORNETIX_Group);
                    Update.GroupName = _LORNETIX_SiteName;
                    Update.SaveSettings(UTSaveToken);
                }
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_pass", _LORNETIX_SitePass);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "group_id", _LORNETIX_Group);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "file_server_host", _file_server_host);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "url_base_path", _url_base_path);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "active", _active);

                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "dbclean_cu_days", _dbclean_cu_days);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "dbclean_rm_days", _dbclean_rm_days);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "dbclean_stats_days", _dbclean_stats_days);
                
                // The byte overload writes the flag unquoted as 0 or 1, matching the IsNumeric and
                // Convert.ToByte path used on load.
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "file_server_host_use_ssl", _file_server_host_use_ssl);
                // New for 5.7

                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "allow_auto_kiosk_create", _allow_auto_kiosk_create);

                    UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_smtp_user", _SMTP_User);
                    // Mirror of the load path: the password is encrypted and Base64-encoded here,
                    // and decoded and decrypted by LoadSettings.
                    UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_smtp_pass", Convert.ToBase64String(Globals.EncryptString(_SMTP_Pass)));
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_smtp_port", _SMTP_Port);
                // The bool overload writes "1" or "0", which is the first case LoadSettings checks
                // when reading it back.
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "site_smtp_ssl", _SMTP_SSL);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "max_kiosk_screenshots", _max_kiosk_screenshots);

                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "server_cmd_delta", _server_cmd_delta);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "default_release_active", _default_release_active);
                // The nullable-int overload writes an unquoted NULL when no release ID is set.
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "default_release", _default_release_id);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "max_kiosk_count", _max_kiosk_count);
                // The nullable-DateTime overload writes an ISO date-time string, or NULL when the
                // site never expires.
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "expire_time", _expire_time);
                UpdateSiteSetting(ref sysConn, _LORNETIX_Site_ID, "expired_deletion_days", _expired_deletion_days);

            }
            finally
            {
                // Errors from Close are swallowed so they cannot replace an exception raised by
                // one of the writes.
                try
                {
                    sysConn.Close();
                }
                catch { }

                sysConn = null;
            }
    }

        /// <summary>
        /// Creates an active site with its site group. Needs full site rights on the server, an
        /// unused name, and room under the licensed site count.
        /// </summary>
        public static SiteSettings CreateSite(UserToken ut, string SiteName)
        {
            // The checks run in order, and all of them complete before any connection is opened:
            // server-wide EditSitesFull (checked with site 0), name not already in use, and the
            // number of active sites below Globals.MaxSiteCount.
            if (!ut.DoesTokenAllow(RolePerms.EditSitesFull, 0, RoleAccessType.Server))
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for creating a site.");
            if (UtilityFunctions.SiteNameExists(SiteName, false))
                throw new SiteNameExistsException("Another site already exists with the name '" + SiteName + "'.");
            if (UtilityFunctions.GetActiveSiteCount() >= Globals.MaxSiteCount)
                throw new License.LicenseLimitExceededExeption("The installed licenses allow no more than " + Globals.MaxSiteCount + " active site(s).");

            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // All generated create statements share one transaction, so a failing statement
                // leaves none of them committed.
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    foreach (string sql in SQLStrings.GetSiteSettingsCreateSQL(SiteName))
                        CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sql, dbt);
                    // The identity is read on the same transaction before Commit and becomes the
                    // new site's ID.
                    int siteId = Convert.ToInt32(Database.UtilityFunctions.GetLastIdentity(dbt));
                    dbt.Commit();
                    // The new instance loads through the still-open connection; the transaction
                    // and connection are disposed only after the constructor returns.
                    return new SiteSettings(siteId, dbc);
                }
            }
        }

        /// <summary>
        /// Removes a site and everything attached to it. dbConn is optional; when it is null, a
        /// connection is opened here and closed in the finally block.
        /// </summary>
        public static void DeleteSite(UserToken ut, Int32 Site_ID, IDbConnection dbConn)
        {
            // Requires server-level EditSitesFull, checked against the site being deleted.
            if (!ut.DoesTokenAllow(RolePerms.EditSitesFull, Site_ID, RoleAccessType.Server))
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for deleting a site.");

            bool close = false;
            if (dbConn == null)
            {
                dbConn = Database.UtilityFunctions.GetDBConnection();
                dbConn.Open();
                close = true;
            }

            // Each project is deleted through ProjectSettings.DeleteProject on its own, before and
            // outside the transaction below, so those removals stay in effect even if the later
            // transaction fails.
            int[] projectIds = UtilityFunctions.GetProjectIdsFromSiteId(Site_ID, true);
            for (int i = 0; i < projectIds.Length; i++)
                Projects.ProjectSettings.DeleteProject(ut, projectIds[i], dbConn);

            // Group IDs are captured before the UPDATE because that UPDATE clears the
            // owner_site_id that identifies them; the captured groups are deleted only after the
            // commit.
            System.Data.DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT tbl_group.group_id FROM tbl_group WHERE tbl_group.owner_site_id = " + Site_ID, dbConn);
            CS_Utility_Lib.Database.Utils.ExecuteNonQuery("UPDATE tbl_group SET owner_site_id=null WHERE tbl_group.owner_site_id = " + Site_ID, dbConn);
            try
            {
                // Dependent rows are removed before the rows they point to: kiosk command links
                // before the commands, kiosk device links before the devices, custom-info values
                // before their names, email rules before email sites, and tbl_site last.
                IDbTransaction transaction = dbConn.BeginTransaction();
                string SQL = "DELETE tbl_kiosk_syscmd FROM tbl_kiosk_syscmd INNER JOIN tbl_syscmd ON tbl_kiosk_syscmd.syscmd_id = tbl_syscmd.syscmd_id WHERE tbl_syscmd.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE FROM tbl_syscmd WHERE tbl_syscmd.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);

                // Kiosks keep their rows but lose their link to the site's devices, which are
                // deleted next.
                SQL = "UPDATE tbl_kiosk SET device_id = NULL WHERE tbl_kiosk.device_id IN (SELECT tblDevice.ldeviceid FROM tblDevice INNER JOIN tbl_site ON tblDevice.isiteid = tbl_site.site_id WHERE " +
                             " tbl_site.site_id = " + Site_ID + ");";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE FROM tblDevice WHERE tblDevice.ISiteId = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);

                
                SQL = "DELETE FROM tbl_site_custom_info WHERE tbl_site_custom_info.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE FROM tbl_site_custom_info WHERE tbl_site_custom_info.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                // Each custom-info value table is joined through tbl_custom_info_names to find
                // this site's entries, so these deletes must run before the names are removed.
                SQL = "DELETE tbl_server_custom_info FROM tbl_server_custom_info INNER JOIN tbl_custom_info_names ON tbl_server_custom_info.item_name_id = tbl_custom_info_names.custom_info_name_id " +
                             "WHERE tbl_custom_info_names.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE tbl_group_custom_info FROM tbl_group_custom_info INNER JOIN tbl_custom_info_names ON tbl_group_custom_info.item_name_id = tbl_custom_info_names.custom_info_name_id " +
                             "WHERE tbl_custom_info_names.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE tbl_project_custom_info FROM tbl_project_custom_info INNER JOIN tbl_custom_info_names ON tbl_project_custom_info.item_name_id = tbl_custom_info_names.custom_info_name_id " +
                             "WHERE tbl_custom_info_names.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE tbl_user_custom_info FROM tbl_user_custom_info INNER JOIN tbl_custom_info_names ON tbl_user_custom_info.item_name_id = tbl_custom_info_names.custom_info_name_id " +
                             "WHERE tbl_custom_info_names.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE tbl_kiosk_custom_info FROM tbl_kiosk_custom_info INNER JOIN tbl_custom_info_names ON tbl_kiosk_custom_info.item_name_id = tbl_custom_info_names.custom_info_name_id " +
                             "WHERE tbl_custom_info_names.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE FROM tbl_custom_info_names WHERE tbl_custom_info_names.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE FROM tbl_role_custom_site WHERE tbl_role_custom_site.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE FROM tbl_kiosk_stats_cat_acl_site WHERE tbl_kiosk_stats_cat_acl_site.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE FROM tbl_site_members WHERE tbl_site_members.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                SQL = "DELETE FROM tbl_site_journal WHERE tbl_site_journal.site_id = " + Site_ID + "; ";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);


                // New with 4.3.1.919
                SQL = "DELETE tbl_emailrules_site FROM tbl_emailrules_site INNER JOIN tbl_email_site ON tbl_email_site.email_site_id = tbl_emailrules_site.email_site_id " +
                            "WHERE tbl_email_site.site_id = " + Site_ID + "; ";
                // Email rules are found through their email site rows, so they go before
                // tbl_email_site.
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);

                SQL = "DELETE FROM tbl_email_site WHERE tbl_email_site.site_id = " + Site_ID + ";";
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);
                
                // Done!
                SQL = "DELETE FROM tbl_site WHERE tbl_site.site_id = " + Site_ID + ";";
                // The site row is deleted last, once nothing in the statements above still
                // references it.
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQL, transaction);

                // Nothing inside the transaction is committed unless every statement above
                // succeeds.
                transaction.Commit();

                // Deletes the captured groups after the commit, passing the same token; the (int)
                // cast requires group_id to come back as an Int32.
                for (int i = 0; i < dt.Rows.Count; i++)
                    Groups.GroupSettings.DeleteGroup((int)dt.Rows[i]["group_id"], ut);

                // Releases left without an owner by the project and site deletions are cleaned up
                // on the same connection.
                ContentUpdate.UtilityFunctions.DeleteOrphanedReleases(dbConn);
            }
            finally
            {
                // Only a connection opened by this method is closed; a connection supplied by the
                // caller stays open.
                if (close) dbConn.Close();
            }
        }

        /// <summary>
        /// Runs the settings query for one site and parameter name, and copies the "description"
        /// column of the first row into parameter_value. It returns false when the table is null or
        /// has no rows, leaving parameter_value unchanged; extra rows are ignored. A DBNull column
        /// becomes an empty string, with a return of true.
        /// </summary>
        private static bool GetSiteSetting(ref IDbConnection gssConn, int SiteId, string parameter_name, ref string parameter_value)
        {
            DataTable dt = null;

            try
            {
                dt = Utils.GetDataTable(SQLStrings.GetSiteSettingsSQL(SiteId, parameter_name), gssConn);

                if (dt != null)
                {
                    if (dt.Rows.Count == 0)
                    {
                        return false;
                    }
                    else
                    {
                        parameter_value = dt.Rows[0]["description"].ToString();
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                dt = null;
            }
        }

        /// <summary>
        /// All writes funnel through this method. stringValue is passed to the SQL builder: the
        /// overloads pass true for text and ISO date strings, and false for numbers, booleans and
        /// the NULL literal.
        /// </summary>
        private static void baseUpdateSiteSetting(ref IDbConnection ussConn, int SiteId, string parameter_name, string parameter_value, bool stringValue)
        {
            string SQL = SQLStrings.GetSiteSettingsUpdateSQL(SiteId, parameter_name, parameter_value, stringValue);
            Utils.ExecuteNonQuery(SQL, ussConn);
        }

        private static void UpdateSiteSetting(ref IDbConnection ussConn, int SiteId, string parameter_name, string parameter_value)
        {
            baseUpdateSiteSetting(ref ussConn, SiteId, parameter_name, parameter_value, true);
        }

        private static void UpdateSiteSetting(ref IDbConnection ussConn, int SiteId, string parameter_name, int parameter_value)
        {
            // int.ToString() uses the current culture here, unlike the explicit
            // Globals.NumberFormat used for the default project ID.
            baseUpdateSiteSetting(ref ussConn, SiteId, parameter_name, parameter_value.ToString(), false);
        }

        private static void UpdateSiteSetting(ref IDbConnection ussConn, int SiteId, string parameter_name, byte parameter_value)
        {
            baseUpdateSiteSetting(ref ussConn, SiteId, parameter_name, parameter_value.ToString(), false);
        }

        private static void UpdateSiteSetting(ref IDbConnection ussConn, int SiteId, string parameter_name, DateTime parameter_value)
        {
            // Dates are stored as full ISO date-time strings, the same text DateTime.TryParse
            // reads back in LoadSettings.
            baseUpdateSiteSetting(ref ussConn, SiteId, parameter_name, Database.UtilityFunctions.GetStandardISODateTimeString(parameter_value, Database.UtilityFunctions.ISODateTimeMode.FullDateTime, true), true);
        }
        private static void UpdateSiteSetting(ref IDbConnection ussConn, int SiteId, string parameter_name, DateTime? parameter_value)
        {
            if (parameter_value.HasValue)
            {
                baseUpdateSiteSetting(ref ussConn, SiteId, parameter_name, Database.UtilityFunctions.GetStandardISODateTimeString(parameter_value.Value, Database.UtilityFunctions.ISODateTimeMode.FullDateTime, true), true);
            }
            else
            {
                // A null value writes NULL with stringValue false, so the setting is cleared
                // instead of holding the text "NULL".
                baseUpdateSiteSetting(ref ussConn, SiteId, parameter_name, "NULL", false);
            }
        }

        private static void UpdateSiteSetting(ref IDbConnection ussConn, int SiteId, string parameter_name, bool parameter_value)
        {
            baseUpdateSiteSetting(ref ussConn, SiteId, parameter_name, parameter_value ? "1" : "0", false);
        }

        private static void UpdateSiteSetting(ref IDbConnection ussConn, int SiteId, string parameter_name, int? parameter_value)
        {
        // A value present goes through the int overload; otherwise NULL is written as the nullable
        // DateTime overload does.
        if (parameter_value.HasValue) UpdateSiteSetting(ref ussConn, SiteId, parameter_name, parameter_value.Value);
            else baseUpdateSiteSetting(ref ussConn, SiteId, parameter_name, "NULL", false);
        }

        /// <summary>
        /// Specifies a default Kiosk Hyperlink format for the software to use to 
        /// determine how to format unique Kiosk hyperlinks for accessing Kiosk
        /// status and configuration.
        /// </summary>
        private const string DEFAULT_CONNECTION_HYPERLINK_FORMAT = "http://%a:5800";

        /// <summary>
        /// Builds a full SiteSettings, which opens a connection and loads every setting, only to
        /// test two of them.
        /// </summary>
        internal static bool EmailSettingsSet(int SiteId)
        {
            SiteSettings SiteSet = new SiteSettings(SiteId);
            bool isSet = EmailSettingsSet(SiteSet);
            SiteSet = null;
            return isSet;
        }
        /// <summary>
        /// True only when both the SMTP server and the sender address are non-empty; the SMTP user,
        /// password, port and SSL flag are not checked.
        /// </summary>
        internal static bool EmailSettingsSet(SiteSettings SiteSet)
        {
            if (string.IsNullOrEmpty(SiteSet._LORNETIX_SMTP_Server)) return false;
            if (string.IsNullOrEmpty(SiteSet._LORNETIX_From_Email)) return false;
            return true;
        }
    }
}
