/*
 * Holds server-wide settings and license entries in memory, loads them from and saves them to
 * tbl_conf, and reads and writes the local INI file through static helpers. GetSystemConfig reads
 * each setting by key into the fields, falling back to a fixed default when a value is missing or
 * not numeric, then reads numbered license key groups until one is incomplete. SetSystemConfig
 * checks the caller's token, writes every field back, replaces all license rows and then calls
 * GetSystemConfig, so the properties end up holding what a load accepts. ASPRestrictionCollection
 * maps ASPRestrictionSettings onto a BitField and can also read the stored value straight from the
 * database.
 */
using System;
using System.Text;

using System.Data;
using System.Data.Odbc;

using System.IO;

using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Users.Roles;
using CS_Utility_Lib;
using CS_Utility_Lib.Database;
using CS_Utility_Lib.EZCrypto;
using Microsoft.Win32;

namespace serverlib.Configuration
{
	public partial class SysConfig
	{
		#region Private Variables

        /// <summary>
        /// Used by the constructor, and by GetSystemConfig whenever service_hb_interval is missing
        /// or not numeric.
        /// </summary>
        private const float DEFAULT_SERVICE_HB_INTERVAL = 7.5f;

        /// <summary>
        /// Shared by GetSystemConfig and SetSystemConfig: each puts a new connection here and sets
        /// the field back to null in its finally block. SetSystemConfig calls GetSystemConfig only
        /// after its own connection is closed, so the two never hold the field at once.
        /// </summary>
        OdbcConnection sysConn;
        
        private float                       _LORNETIX_Heartbeat_Min;
        /// <summary>
        /// Filled by the license loop in GetSystemConfig and written back by SetSystemConfig, one
        /// numbered key group per entry.
        /// </summary>
        private License.LicenseCollection   _licenses = new License.LicenseCollection();
        private int                         _default_site_id;
        /// <summary>
        /// Starts at value 0, the same value GetSystemConfig falls back to when asp_restrictions is
        /// missing or not numeric.
        /// </summary>
        private SysConfig.ASPRestrictionCollection _asp_restrictions = new SysConfig.ASPRestrictionCollection(0);
        private int                         _dbclean_cu_days;
        private int                         _dbclean_rm_days;
        private int                         _dbclean_stats_days;
        private int                         _ssl_redirect_port;
        /// <summary>
        /// 255, the largest byte, is both the starting value and the load fallback.
        /// </summary>
        private byte                        _max_kiosk_screenshots = 255;

		#endregion


        #region Public Functions

        /// <summary>
        /// Enumerates the booleans that can be set and checked server-wide programmicaaly.  The
        /// Display Strings are the names of the check boxes that are programmed against.
        /// </summary>
        public enum ASPRestrictionSettings
        {
            [StringValue("Restrict Content Update URL and Path")]
            RestrictContentUpdatePaths = 0,
            [StringValue("Restrict Cross-Site User Access")]
            RestrictCrossSiteUserList,
            [StringValue("Restrict Max Screenshot Value")]
            RestrictMaxScreenshotValue,
            [StringValue("Restrict Site Name Change")]
            RestrictSiteNameChange,
            [StringValue("Restrict Site Deletion")]
            RestrictSiteDeletion,
            [StringValue("Use Email Address For User Name")]
            EnforceEmailAsUserName
        } // enum ASPRestrictionSettings


        /// <summary>
        /// Returns the field itself, so indexer changes made through it are saved by the next
        /// SetSystemConfig. GetSystemConfig assigns a new object, so a reference taken before a
        /// load goes stale.
        /// </summary>
        public ASPRestrictionCollection ASPSecurityRestrictions
        {
            get
            {
                return _asp_restrictions;
            }
        }

        
        /// <summary>
		/// How often the LORNETIX_MainService pulses
		/// </summary>
		public float ServiceHeartbeatInterval
		{
			get { return _LORNETIX_Heartbeat_Min; }
			set { _LORNETIX_Heartbeat_Min = value; }
		} // ServiceHeartbeatInterval

        
        
        /// <summary>
        /// Returns the field itself: entries added or removed through it are what SetSystemConfig
        /// saves, and GetSystemConfig clears and refills this same object.
        /// </summary>
        public License.LicenseCollection Licenses
        {
            get
            {
                return _licenses;
            }
        }


        public Int32 DefaultSiteId
        {
            get { return _default_site_id; }
            set { _default_site_id = value; }
        } // DefaultSiteId


        /// <summary>
        /// Both accessors take the absolute value, so a negative number loaded from the table is
        /// reported as positive and setting -30 stores 30. Math.Abs throws OverflowException for
        /// Int32.MinValue. The two properties below follow the same rule.
        /// </summary>
        public Int32 DBCleanRemoteMonitoringDays
        {
            get { return (int)Math.Abs(_dbclean_rm_days); }
            set { _dbclean_rm_days = (int)Math.Abs(value); }
        } // DBCleanRemoteMonitoringDays

        public Int32 DBCleanStatisticsDays
        {
            get { return (int)Math.Abs(_dbclean_stats_days); }
            set { _dbclean_stats_days = (int)Math.Abs(value); }
        } // DBCleanStatisticsDays

        public Int32 DBCleanContentUpdateDays
        {
            get { return (int)Math.Abs(_dbclean_cu_days); }
            set { _dbclean_cu_days = (int)Math.Abs(value); }
        } // DBCleanContentUpdateDays


        /// <summary>
        /// The setter clamps to the TCP port range, so -5 becomes 0 and 70000 becomes 65535.
        /// GetSystemConfig writes the field directly and does not pass through this clamp.
        /// </summary>
        public Int32 SSLRedirectPort
        {
            get { return _ssl_redirect_port; }
            set
            {
                if (value < 0) value = 0;
                if (value > 65535) value = 65535;
                _ssl_redirect_port = value;
            }
        } // SSLRedirectPort

        
        public byte MaxKioskScreenshots
        {
            get { return _max_kiosk_screenshots; }
            set { _max_kiosk_screenshots = value; }
        }
		#endregion


        /// <summary>
        /// Only the heartbeat gets a non-zero start here; every other setting keeps its initializer
        /// or zero until GetSystemConfig runs.
        /// </summary>
        public SysConfig()
        {
			_LORNETIX_Heartbeat_Min = DEFAULT_SERVICE_HB_INTERVAL;
        } // SysConfig Constructor


        ~SysConfig()
        {
			_LORNETIX_Heartbeat_Min = 0;
        } // SysConfig Destructor


        /// <summary>
        /// Overwrites every field from the database, including changes made through the properties
        /// and not yet saved.
        /// </summary>
        public void GetSystemConfig()
        {
            Boolean goodVal;
        	String retVal = String.Empty;

            sysConn = UtilityFunctions.GetDBConnection();
            sysConn.Open();

            try
            {

				// Every setting below follows one pattern: GetServerSetting reports success and
				// fills retVal, and the text is parsed only when that succeeded and IsNumeric
				// accepts it; otherwise the fixed default is used. Globals.NumberFormat is the
				// same format SetSystemConfig writes with, so the decimal separator round-trips.
				goodVal = GetServerSetting(ref sysConn, "service_hb_interval", ref retVal);
				if (goodVal && CS_Utility_Lib.Utils.IsNumeric(retVal))
				{
					_LORNETIX_Heartbeat_Min = Convert.ToSingle(retVal, Globals.NumberFormat);
				}
				else
				{
					_LORNETIX_Heartbeat_Min = DEFAULT_SERVICE_HB_INTERVAL;
				}

				retVal = null;
                goodVal = GetServerSetting(ref sysConn, "default_site_id", ref retVal);
	            if (goodVal && CS_Utility_Lib.Utils.IsNumeric(retVal))
	            {
	                _default_site_id = Convert.ToInt32(retVal);
	            }
	            else
	            {
	                _default_site_id = 1; // the default site is always 1
	            }

            	// Get the number of days before we delete records from
				// tbl_content_updates
				retVal = null;
				// If IsNumeric accepts text that Int32.Parse cannot convert, such as a number
				// above Int32.MaxValue, the exception ends the load; the finally block still
				// closes the connection.
				goodVal = GetServerSetting(ref sysConn, "dbclean_cu_days", ref retVal);
				if (goodVal && CS_Utility_Lib.Utils.IsNumeric(retVal))
				{
					_dbclean_cu_days = Int32.Parse(retVal);
				}
				else
				{
					_dbclean_cu_days = 0;
				} // if else

            	// Get the number of days before we delete entries from
				// tbl_rem_mon_hist
				retVal = null;
				goodVal = GetServerSetting(ref sysConn, "dbclean_rm_days", ref retVal);
				if (goodVal && CS_Utility_Lib.Utils.IsNumeric(retVal))
				{
					_dbclean_rm_days = Int32.Parse(retVal);
				}
				else
				{
					_dbclean_rm_days = 0;
				} // if else

            	// Get the number of days before we delete entries from
				// tbl_statistics
				retVal = null;
				goodVal = GetServerSetting(ref sysConn, "dbclean_stats_days", ref retVal);
				if (goodVal && CS_Utility_Lib.Utils.IsNumeric(retVal))
				{
					_dbclean_stats_days = Int32.Parse(retVal);
				}
				else
				{
					_dbclean_stats_days = 0;
				} // if else
            
            
            	// Get the SSL Port to redirect to
				retVal = null;
				goodVal = GetServerSetting(ref sysConn, "ssl_redirect_port", ref retVal);
				if (goodVal && CS_Utility_Lib.Utils.IsNumeric(retVal))
				{
					_ssl_redirect_port = Int32.Parse(retVal);
				}
				else
				{
					_ssl_redirect_port = 0;
				} // if else



                // Get the List of ASP.NET Level Restrictions
                retVal = null;
                goodVal = GetServerSetting(ref sysConn, "asp_restrictions", ref retVal);
                if (goodVal && CS_Utility_Lib.Utils.IsNumeric(retVal))
                {
                    _asp_restrictions = new ASPRestrictionCollection(Convert.ToInt64(retVal));
                }
                else
                {
                    _asp_restrictions = new ASPRestrictionCollection(0);
                } // if else



                // Get the max kiosk screenshots
                retVal = null;
                goodVal = GetServerSetting(ref sysConn, "max_kiosk_screenshots", ref retVal);
                if (goodVal && CS_Utility_Lib.Utils.IsNumeric(retVal))
                {
                    // Convert.ToByte throws OverflowException for a stored number above 255, such
                    // as 300, instead of clamping it.
                    _max_kiosk_screenshots = Convert.ToByte(retVal);
                }
                else
                {
                    _max_kiosk_screenshots = 255;
                } // if else



                // Emptying license collection;
                _licenses.Clear();

                // These hold the group read on the previous pass: the loop body first tries to add
                // that group and only then reads the next one, so all five start as null to skip
                // the add on the first pass.
                string thisCompany = null;
                string thisLicense = null;
                string thisSiteCount = null;
                string thisHash = null;
                string thisModel = null;

                // Start loading data
                int iCount = 0;
                // Index 0 uses the bare key names such as lic_company_name, index 1 uses
                // lic_company_name_1, index 2 lic_company_name_2, and so on. The loop stops after
                // the first group whose company, license code or model is empty, or whose site
                // count or model is not numeric, and that last group is never added.
                do
                {
                    if (thisCompany != null && thisLicense != null && thisSiteCount != null && thisHash != null && thisModel != null)
                    {
                        // While the list is still empty a group is accepted with an empty hash;
                        // once an entry exists, later groups need a hash that passed the checks
                        // below.
                        if (_licenses.Count < 1 || !String.IsNullOrEmpty(thisHash))
                        {
                            // The model must be a number that is a defined LicenseModels value; a
                            // group with an unknown model is skipped but does not end the loop.
                            if (thisModel != null && CS_Utility_Lib.Utils.IsNumeric(thisModel) && Enum.IsDefined(typeof(License.LicenseModels), Convert.ToInt32(thisModel)))
                            {
                                License.LicenseEntry newLicense = new serverlib.License.LicenseEntry(thisLicense, thisCompany, Convert.ToInt32(thisSiteCount), thisHash, (License.LicenseModels)Convert.ToInt32(thisModel));
                        	    _licenses.Add(newLicense);
                                newLicense = null;
                            } // if
                        } // if
                    } // if

                    goodVal = GetServerSetting(ref sysConn, "lic_company_name" + (iCount == 0 ? String.Empty : ("_" + iCount)), ref retVal);
                    thisCompany = goodVal ? retVal : String.Empty;
                    retVal = null;

                    goodVal = GetServerSetting(ref sysConn, "lic_license_code" + (iCount == 0 ? String.Empty : ("_" + iCount)), ref retVal);
                    thisLicense = goodVal ? retVal : String.Empty;
                    retVal = null;

                    goodVal = GetServerSetting(ref sysConn, "lic_site_count" + (iCount == 0 ? String.Empty : ("_" + iCount)), ref retVal);
                    thisSiteCount = goodVal ? retVal : String.Empty;
                    retVal = null;

                    goodVal = GetServerSetting(ref sysConn, "lic_license_hash" + (iCount == 0 ? String.Empty : ("_" + iCount)), ref retVal);
                    thisHash = goodVal ? retVal : String.Empty;

                    // The stored hash is AES text whose key is built from the company name and the
                    // site count, so a group whose company or count no longer matches the
                    // encrypted value is expected to fail the decryption or the checks; any
                    // exception leaves the hash empty.
                    try
                    {
                        thisHash = Crypto.AES_Decrypt(thisHash, thisCompany + "{LICENSE-HASH-SALT-PLACEHOLDER}" + thisSiteCount);
                        // The plain text is framed by tabs: one leading tab per character of the
                        // company name and one trailing tab per site. A 4-character company with a
                        // site count of 3 gives 4 tabs, the hash, then 3 tabs; both runs are
                        // checked and stripped.
                        if (!thisHash.StartsWith(String.Empty.PadLeft(thisCompany.Length, '\t')))
                        {
                            throw new Exception();
                        } // if
                        thisHash = thisHash.Substring(thisCompany.Length);
                        if (!thisHash.EndsWith(String.Empty.PadLeft(Int32.Parse(thisSiteCount), '\t')))
                        {
                            throw new Exception();
                        } // if
                        thisHash = thisHash.Substring(0, thisHash.Length - Int32.Parse(thisSiteCount));

                        // What remains must be exactly 128 characters from the pattern's class. A
                        // site count that Int32.Parse rejects also lands in the catch.
                        if (!System.Text.RegularExpressions.Regex.IsMatch(thisHash, "^[A-F,0-9]{128}$"))
                        {
                            throw new Exception();
                        } // if
                    }
                    catch (Exception)
                    {
                        // An empty hash does not stop the loop, which only needs the hash to be
                        // non-null; it only keeps this group out of the list once the list has an
                        // entry.
                        thisHash = String.Empty;
                    }

                    retVal = null;

                    goodVal = GetServerSetting(ref sysConn, "lic_model_num" + (iCount == 0 ? String.Empty : ("_" + iCount)), ref retVal);
                    thisModel = goodVal ? retVal : String.Empty;
                    retVal = null;

                    iCount++;
                }
                while ((!String.IsNullOrEmpty(thisCompany) && (!String.IsNullOrEmpty(thisLicense) && (!String.IsNullOrEmpty(thisSiteCount) && (CS_Utility_Lib.Utils.IsNumeric(thisSiteCount) && ((thisHash != null) && (!String.IsNullOrEmpty(thisModel) && CS_Utility_Lib.Utils.IsNumeric(thisModel))))))));

            }
            finally
            {
                // Close errors are swallowed so they cannot replace an exception already leaving
                // the try block.
                try
                {
                    sysConn.Close();
                }
                catch
                {
                }
                sysConn = null;
            } // try-finally
        } // GetSystemConfig


        /// <summary>
        /// Afterwards the properties reflect what the reload accepts, not simply what was set; for
        /// example, a later license whose hash fails the load checks is written but dropped on
        /// reload.
        /// </summary>
        public void SetSystemConfig(UserToken UTSaveToken)
        {
            // The check runs before any connection is opened, so a denied token changes nothing.
            if (!UTSaveToken.DoesTokenAllow(RolePerms.EditGlobalSysConfig, 0, RoleAccessType.Server, false)) throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing Server-wide Settings.");

            sysConn = UtilityFunctions.GetDBConnection();
            sysConn.Open();

            try
            {
            	// Values come from the backing fields, so the day counts keep whatever sign the
            	// last load gave them.
            	UpdateServerSetting(ref sysConn, "service_hb_interval", _LORNETIX_Heartbeat_Min.ToString(Globals.NumberFormat));
                UpdateServerSetting(ref sysConn, "default_site_id", _default_site_id.ToString());
				UpdateServerSetting(ref sysConn, "dbclean_cu_days", _dbclean_cu_days.ToString());
				UpdateServerSetting(ref sysConn, "dbclean_rm_days", _dbclean_rm_days.ToString());
				UpdateServerSetting(ref sysConn, "dbclean_stats_days", _dbclean_stats_days.ToString());
				UpdateServerSetting(ref sysConn, "ssl_redirect_port", _ssl_redirect_port.ToString());
                UpdateServerSetting(ref sysConn, "asp_restrictions", _asp_restrictions.Value.ToString());
                UpdateServerSetting(ref sysConn, "max_kiosk_screenshots", _max_kiosk_screenshots.ToString());

                // License handling.

                // delete old license entries
                string deleteSQL = "DELETE FROM tbl_conf WHERE " +
                        "parameter = 'lic_company_name' OR parameter LIKE 'lic_company_name_%' OR " +
                        "parameter = 'lic_site_count' OR parameter LIKE 'lic_site_count_%' OR " +
                        "parameter = 'lic_license_code' OR parameter LIKE 'lic_license_code_%' OR " +
                        "parameter = 'lic_license_hash' OR parameter LIKE 'lic_license_hash_%' OR " +
                        "parameter = 'lic_model_num' OR parameter LIKE 'lic_model_num_%'";
                // All license rows are deleted first so that removed entries and their
                // higher-numbered keys do not survive; rows are then rewritten from index 0 with
                // the same suffix scheme the load loop reads.
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(deleteSQL, sysConn);

                // now go through and enter the license info
                for (int i = 0; i < _licenses.Count; i++)
                {
                    License.LicenseEntry thisLicense = _licenses[i];
					UpdateServerSetting(ref sysConn, "lic_company_name" + (i == 0 ? String.Empty : ("_" + i)), thisLicense.Company);
                    UpdateServerSetting(ref sysConn, "lic_site_count" + (i == 0 ? String.Empty : ("_" + i)), thisLicense.SiteCount.ToString());
                    UpdateServerSetting(ref sysConn, "lic_license_code" + (i == 0 ? String.Empty : ("_" + i)), thisLicense.License);
                    // The reverse of the load check: PadLeft to Company.Length plus the current
                    // length adds one tab per company character, and PadRight adds one tab per
                    // site, before encrypting with the same company and site-count key.
                    string licHash = thisLicense.LicenseHash;
                    licHash = licHash.PadLeft(thisLicense.Company.Length + licHash.Length, '\t');
                    licHash = licHash.PadRight(thisLicense.SiteCount + licHash.Length, '\t');
                    UpdateServerSetting(ref sysConn, "lic_license_hash" + (i == 0 ? String.Empty : ("_" + i)), Crypto.AES_Encrypt(licHash, thisLicense.Company + "{LICENSE-HASH-SALT-PLACEHOLDER}" + thisLicense.SiteCount));
                    UpdateServerSetting(ref sysConn, "lic_model_num" + (i == 0 ? String.Empty : ("_" + i)), ((int)thisLicense.Model).ToString());

                    // For each valid license, this assembly's file version parts and two values
                    // hashed from a fixed text and Globals.DllVersion go under a ClassesRoot
                    // subkey; any failure, including a missing subkey that leaves key null, is
                    // ignored.
                    if (thisLicense.IsValid)
                    {
                        RegistryKey key = null;
                        try
                        {
                            key = Registry.ClassesRoot.OpenSubKey(@"LORNETIXInstall\Parameters", true);
                            key.SetValue("Major", System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileMajorPart);
                            key.SetValue("Minor", System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileMinorPart);
                            key.SetValue("Point", System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileBuildPart);
                            key.SetValue("NikolaTesla", Crypto.MD5_HashA("DormeRo Server " + Globals.DllVersion));
                            key.SetValue("GeorgeWestinghouse", Crypto.SHA1_HashA("DormeRo Server " + Globals.DllVersion));
                        }
                        catch
                        { }
                        finally
                        {
                            try
                            {
                                key.Close();
                            }
                            catch
                            { }
                            key = null;
                        }
                    } // if

                    // A list whose first entry has no hash is therefore saved as that single
                    // entry.
                    if (i == 0 && !thisLicense.HasHash) break;
                }// for

            } // try
            finally
            {
                try
                {
                    sysConn.Close();
                }
                catch
                {
                }
                sysConn = null;
            } // try-finally

            // The reload opens its own connection in the shared field, which is already closed and
            // null here.
            GetSystemConfig();
        } // SetSystemConfig


        #region helper methods for handling local lornetix.ini stuff

        /// <summary>
        /// These static getters read the global INI config object without any token check; only the
        /// Set methods below require EditGlobalSysConfig.
        /// </summary>
        public static Int32 GetIniInt32(String Section, String Key)
        {
            return Globals.LORNETIXIniConfigFile.GetInteger(Section, Key);
        }

        public static Int32 GetIniInt32(String Section, String Key, Int32 Default)
        {
            return Globals.LORNETIXIniConfigFile.GetInteger(Section, Key, Default);
        }


        public static Boolean GetIniBoolean(String Section, String Key)
        {
            return Globals.LORNETIXIniConfigFile.GetBoolean(Section, Key);
        }

        public static Boolean GetIniBoolean(String Section, String Key, Boolean Default)
        {
            return Globals.LORNETIXIniConfigFile.GetBoolean(Section, Key, Default);
        }


        public static String GetIniString(String Section, String Key)
        {
            return Globals.LORNETIXIniConfigFile.GetString(Section, Key);
        }

        public static String GetIniString(String Section, String Key, String Default)
        {
            return Globals.LORNETIXIniConfigFile.GetString(Section, Key, Default);
        }


        /// <summary>
        /// Throws TokenPermissionException before touching the file when the token lacks
        /// EditGlobalSysConfig at server level; otherwise returns the write call's result.
        /// </summary>
        public static bool SetIniString(String Section, String Key, String Value, UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditGlobalSysConfig, 0, RoleAccessType.Server, false)) throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing Server-wide Settings.");
            return Globals.LORNETIXIniConfigFile.WriteString(Section, Key, Value);
        } // SetIniString

        public static bool SetIniInt32(String Section, String Key, Int32 Value, UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditGlobalSysConfig, 0, RoleAccessType.Server, false)) throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing Server-wide Settings.");
            return Globals.LORNETIXIniConfigFile.WriteInteger(Section, Key, Value);
        } // SetIniInt32

        public static bool SetIniBoolean(String Section, String Key, Boolean Value, UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditGlobalSysConfig, 0, RoleAccessType.Server, false)) throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing Server-wide Settings.");
            return Globals.LORNETIXIniConfigFile.WriteBoolean(Section, Key, Value);
        } // SetIniBoolean


        #endregion


        #region Extended BitField Objects


        /// <summary>
        /// Extends BitField to check for boolean values associated with ASPRestrictionSettings enumeration
        /// allowing for coders to easily make use of these settings.
        /// </summary>
        public class ASPRestrictionCollection : System.BitField
        {
            public ASPRestrictionCollection()
                : base()
            {
            } // ASPRestrictionCollection Constructor


            /// <summary>
            /// Takes the whole stored number at once, as GetSystemConfig and GetCurrentConfigValue
            /// do with the value read from tbl_conf.
            /// </summary>
            public ASPRestrictionCollection(long InitialValue)
                : base(InitialValue)
            {
            } // ASPRestrictionCollection Constructor


            /// <summary>
            /// An optimal way to get and set the values related to the ASPRestrictionSettings Enumeration within
            /// SysConfig
            /// </summary>
            /// <param name="asprs">The ASPRestrictionSetting boolean check to check or set.</param>
            /// <returns>The boolean value of the setting within the ASPRestrictionCollection being evaluated.</returns>
            public bool this[SysConfig.ASPRestrictionSettings asprs]
            {
                // The enum's numeric value is the index into the base BitField, so
                // RestrictContentUpdatePaths reads index 0 and EnforceEmailAsUserName index 5;
                // renumbering the enum changes which stored setting each name reads.
                get
                {
                    return base[(int)asprs];
                } // get
                set
                {
                    base[(int)asprs] = value;
                } // set
            } // Enum Indexer


            /// <summary>
            /// Gets the ASPRestrictionCollection at runtime from the database.
            /// </summary>
            /// <returns>
            /// An ASPRestrictionCollection of all the configured restrictions currently in use in the server.
            /// </returns>
            private static ASPRestrictionCollection GetCurrentConfigValue()
            {
                // Opens and disposes its own connection on every call.
                using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
                {
                    dbc.Open();
                    return ASPRestrictionCollection.GetCurrentConfigValue(dbc);
                } // using
            } // GetCurrentConfigValue


            /// <summary>
            /// Gets the ASPRestrictionCollection at runtime from the database.
            /// </summary>
            /// <param name="dbc">The open database connection to use to connect to the server.</param>
            /// <returns>
            /// An ASPRestrictionCollection of all the configured restrictions currently in use in the server.
            /// </returns>
            private static ASPRestrictionCollection GetCurrentConfigValue(IDbConnection dbc)
            {
                Int64 intRetVal;
                // Reads tbl_conf directly instead of a loaded SysConfig, so a value saved by
                // SetSystemConfig is seen at once.
                string strGet = "SELECT description FROM tbl_conf WHERE parameter='asp_restrictions'";
                Object objData = CS_Utility_Lib.Database.Utils.GetDataObject(strGet, dbc);
                // A missing row, a non-string value or unparsable text all give 0, the same
                // fallback GetSystemConfig uses.
                if (!Int64.TryParse(objData as string, out intRetVal)) intRetVal = 0;
                return new ASPRestrictionCollection(intRetVal);
            } // GetCurrentConfigValue


            /// <summary>
            /// Retrieves the runtime value of a specific boolean from the server.
            /// </summary>
            /// <param name="asprs">The specific boolean to check.</param>
            /// <returns>True if the setting is on, false if the setting is off.</returns>
            public static bool GetSettingValue(ASPRestrictionSettings asprs)
            {
                // Each call builds a fresh collection from the database; callers checking several
                // settings can pass one open connection to the overload below.
                ASPRestrictionCollection asprc = GetCurrentConfigValue();
                return asprc[asprs];
            } // GetSettingValue


            /// <summary>
            /// Retrieves the runtime value of a specific boolean from the server.
            /// </summary>
            /// <param name="asprs">The specific boolean to check.</param>
            /// <returns>True if the setting is on, false if the setting is off.</returns>
            public static bool GetSettingValue(ASPRestrictionSettings asprs, IDbConnection dbc)
            {
                ASPRestrictionCollection asprc = GetCurrentConfigValue(dbc);
                return asprc[asprs];
            } // GetSettingValue
        } // ASPRestrictionCollection

        #endregion
	} // SysConfig
}
