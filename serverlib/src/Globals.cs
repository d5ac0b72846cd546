using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text;

using CS_Utility_Lib;
using CS_Utility_Lib.EZCrypto;
using Microsoft.Win32;

namespace serverlib
{
    /// <summary>
    /// Process-wide settings of the library: the DormeRoServer.ini file, the event log, SMTP mail and
    /// the cached licence and trial state.
    /// </summary>
    public static class Globals
    {
        private const string EventSource = "DormeRo Serverlib";
        private const string EventLogName = "DormeRo Server";
        /// <summary>
        /// Passkey of the symmetric scheme behind EncryptString/DecryptString and the trial record
        /// ('chester' in tbl_conf); CreateDB writes both with the same key.
        /// </summary>
        private const string CryptKey = "YOUR_ENCRYPTION_KEY";
        /// <summary>
        /// Prefix of the decrypted trial record written by CreateDB.
        /// </summary>
        private const string TrialTag = "{699EF76F-0088-404a-AB93-91545CF62D3E}";
        private const string TrialSep = "||$$||";
        private static readonly TimeSpan TrialLength = TimeSpan.FromDays(30);
        /// <summary>
        /// Sites allowed when no valid licence is installed.
        /// </summary>
        private const int DemoSiteCount = 5;

        private static readonly object _lock = new object();
        private static IniFile _settingsIni;
        private static bool? _hasValidLicense;
        private static int? _maxSiteCount;
        private static DateTime _demoCheckedAt = DateTime.MinValue;
        private static TimeSpan _demoRemaining;

        #region Settings
        /// <summary>
        /// DormeRoServer.ini in the folder named by the default value of HKLM\SOFTWARE\DormeRo Server.
        /// Cached after the first successful load; null (and logged) when it cannot be found.
        /// </summary>
        public static IniFile LORNETIXIniConfigFile
        {
            get
            {
                lock (_lock)
                {
                    if (_settingsIni != null) return _settingsIni;
                    try
                    {
                        string iPath = null;
                        using (RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\DormeRo Server"))
                        {
                            if (rk != null) iPath = rk.GetValue(string.Empty, string.Empty) as string;
                        }
                        if (iPath == null) iPath = string.Empty;
                        if (!iPath.EndsWith(@"\") && !iPath.EndsWith("/")) iPath += Path.DirectorySeparatorChar;
                        iPath += "DormeRoServer.ini";
                        if (!File.Exists(iPath)) throw new FileNotFoundException("The ini file could not be found.", iPath);
                        _settingsIni = new IniFile(iPath);
                    }
                    catch (Exception ex)
                    {
                        LogEvent("Error loading ini file.\r\nDetails:\r\n\r\n" + ex.ToString(), EventLogEntryType.Error);
                    }
                    return _settingsIni;
                }
            }
        }

        public static IniFile SettingsIni
        {
            get { return LORNETIXIniConfigFile; }
        }

        /// <summary>
        /// Culture-neutral numbers, so stored settings read the same on every machine.
        /// </summary>
        public static NumberFormatInfo NumberFormat
        {
            get { return CultureInfo.InvariantCulture.NumberFormat; }
        }

        public static DllConfigurations DllConfiguration
        {
            get { return DllConfigurations.Demo; }
        }

        public static string DllVersion
        {
            get { return DllVersionInfo.VersionString; }
        }

        /// <summary>
        /// The ds_version row of tbl_conf, the structure version CreateDB last applied.
        /// </summary>
        public static string DataStructureVersion
        {
            get
            {
                using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
                {
                    dbc.Open();
                    return Convert.ToString(CS_Utility_Lib.Database.Utils.GetDataObject("SELECT description FROM tbl_conf WHERE parameter = 'ds_version'", dbc));
                }
            }
        }
        #endregion

        #region Event log and mail
        public static void LogEvent(string Message, EventLogEntryType EntryType)
        {
            LogEvent(EventSource, Message, EntryType);
        }

        public static void LogEvent(string Source, string Message, EventLogEntryType EntryType)
        {
            try
            {
                if (!EventLog.SourceExists(Source)) EventLog.CreateEventSource(Source, EventLogName);
                EventLog.WriteEntry(Source, Message, EntryType);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(Source + ": " + Message + " (event log: " + ex.Message + ")");
            }
        }

        /// <summary>
        /// Sends through the SMTP settings of the given site.
        /// </summary>
        public static bool SendEmail(string To, string Subject, string Body, bool IsHtml, MailPriority Priority, int SiteID, IDbConnection dbc)
        {
            return SendEmail(To, Subject, Body, IsHtml, Priority, new Sites.SiteSettings(SiteID, dbc));
        }

        public static bool SendEmail(string To, string Subject, string Body, bool IsHtml, MailPriority Priority, Sites.SiteSettings Settings)
        {
            return SendEmail(To, Settings.FromEmailAddress, Subject, Body, Priority, Settings.SMTPServer, IsHtml,
                Settings.SMTPUser, Settings.SMTPPass, Settings.SMTPPort, Settings.SMTPSsl);
        }

        /// <summary>
        /// Sends one message; a failure is logged and gives false.
        /// </summary>
        public static bool SendEmail(string To, string From, string Subject, string Body, MailPriority Priority, string SmtpServer,
            bool IsHtml, string SmtpUser, string SmtpPass, int SmtpPort, bool SmtpSsl)
        {
            try
            {
                using (MailMessage msg = new MailMessage(From, To, Subject, Body))
                {
                    msg.IsBodyHtml = IsHtml;
                    msg.Priority = Priority;
                    SmtpClient client = new SmtpClient(SmtpServer, SmtpPort > 0 ? SmtpPort : 25);
                    client.EnableSsl = SmtpSsl;
                    if (!string.IsNullOrEmpty(SmtpUser))
                        client.Credentials = new NetworkCredential(SmtpUser, SmtpPass);
                    client.Send(msg);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogEvent("Failed to send email to '" + To + "' through '" + SmtpServer + "'.\r\n\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                return false;
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Earliest date both database engines store in a DATETIME column.
        /// </summary>
        public static DateTime GetEpochMin()
        {
            return new DateTime(1753, 1, 1);
        }

        public static DateTime GetEpochMax()
        {
            return new DateTime(9999, 12, 31, 23, 59, 59);
        }

        /// <summary>
        /// Formats a size for display; KByteBased means the value is already in kilobytes.
        /// </summary>
        public static string FormatFileSize(long Size, bool KByteBased)
        {
            return new FileSize(KByteBased ? Size * 1024 : Size).ToString();
        }

        /// <summary>
        /// Kiosk client versions are packed one byte per part, major first: 0x04090600 is 4.9.6.0.
        /// </summary>
        public static string VersionToString(int Version)
        {
            return string.Format("{0}.{1}.{2}.{3}", (Version >> 24) & 0xFF, (Version >> 16) & 0xFF, (Version >> 8) & 0xFF, Version & 0xFF);
        }

        /// <summary>
        /// Only this product's own assemblies (those that reference this library or are it) may use
        /// the guarded members.
        /// </summary>
        public static bool ValidateAssembly(Assembly asm)
        {
            if (asm == null) return false;
            if (asm == typeof(Globals).Assembly) return true;
            string me = typeof(Globals).Assembly.GetName().Name;
            foreach (AssemblyName an in asm.GetReferencedAssemblies())
                if (string.Compare(an.Name, me, true) == 0) return true;
            return false;
        }

        /// <summary>
        /// UTF-16 text encrypted with AES (CS_Utility_Lib.EZCrypto.Crypto, passkey CryptKey).
        /// </summary>
        public static byte[] EncryptString(string Value)
        {
            return Crypto.AES_Encrypt(Encoding.Unicode.GetBytes(Value ?? string.Empty), CryptKey);
        }

        public static string DecryptString(byte[] Value)
        {
            return Encoding.Unicode.GetString(Crypto.AES_Decrypt(Value, CryptKey));
        }
        #endregion

        #region Licence and trial
        /// <summary>
        /// Sum of the site counts of the valid licences, or the demo allowance when none is valid.
        /// </summary>
        public static int MaxSiteCount
        {
            get
            {
                lock (_lock)
                {
                    if (_maxSiteCount == null) LoadLicenseValues();
                    return _maxSiteCount.Value;
                }
            }
        }

        /// <summary>
        /// Time left of the trial of the Demo configuration (never below zero).
        /// </summary>
        public static TimeSpan DemoTimeRemaining
        {
            get
            {
                lock (_lock)
                {
                    if ((DateTime.UtcNow - _demoCheckedAt).Duration() > TimeSpan.FromMinutes(1))
                    {
                        _demoRemaining = ReadDemoTimeRemaining();
                        _demoCheckedAt = DateTime.UtcNow;
                    }
                    return _demoRemaining;
                }
            }
        }

        public static bool HasDemoTimeOrLicense()
        {
            bool licensed;
            lock (_lock)
            {
                if (_hasValidLicense == null) LoadLicenseValues();
                licensed = _hasValidLicense.Value;
            }
            if (licensed) return true;
            return DemoTimeRemaining > TimeSpan.Zero;
        }

        public static void ResetCachedLicenseValues()
        {
            lock (_lock)
            {
                _hasValidLicense = null;
                _maxSiteCount = null;
                _demoCheckedAt = DateTime.MinValue;
            }
        }

        private static void LoadLicenseValues()
        {
            Configuration.SysConfig sc = new Configuration.SysConfig();
            sc.GetSystemConfig();
            int sites = 0;
            bool valid = false;
            foreach (License.LicenseEntry le in sc.Licenses)
            {
                if (!le.IsValid) continue;
                valid = true;
                sites += le.SiteCount;
            }
            _hasValidLicense = valid;
            _maxSiteCount = valid ? sites : DemoSiteCount;
        }

        /// <summary>
        /// The trial record (written by CreateDB when it makes the database) holds the first start
        /// and the latest time seen; the latest time only moves forward, so turning the clock back
        /// gains nothing. A missing or unreadable record counts as a spent trial.
        /// </summary>
        private static TimeSpan ReadDemoTimeRemaining()
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                DateTime now = DateTime.UtcNow;
                object o = CS_Utility_Lib.Database.Utils.GetDataObject("SELECT description FROM tbl_conf WHERE parameter = 'chester'", dbc);
                if (o == null || o == DBNull.Value) return TimeSpan.Zero;
                DateTime start, seen;
                try
                {
                    string rec = Crypto.AES_Decrypt(Convert.ToString(o), CryptKey);
                    if (!rec.StartsWith(TrialTag)) return TimeSpan.Zero;
                    string[] parts = rec.Substring(TrialTag.Length).Split(new string[] { TrialSep }, StringSplitOptions.None);
                    start = DateTime.FromBinary(Convert.ToInt64(parts[0]));
                    seen = DateTime.FromBinary(Convert.ToInt64(parts[1]));
                }
                catch (Exception)
                {
                    return TimeSpan.Zero;
                }
                if (now > seen)
                {
                    seen = now;
                    WriteTrialRecord(dbc, start, seen);
                }
                TimeSpan left = TrialLength - (seen - start);
                return left > TimeSpan.Zero ? left : TimeSpan.Zero;
            }
        }

        private static void WriteTrialRecord(IDbConnection dbc, DateTime start, DateTime seen)
        {
            string rec = Crypto.AES_Encrypt(TrialTag + start.ToBinary().ToString() + TrialSep + seen.ToBinary().ToString(), CryptKey);
            Database.UtilityFunctions.ExecuteWithValues(dbc, null, false, "UPDATE tbl_conf SET description = ? WHERE parameter = 'chester'", rec);
        }
        #endregion
    }
}
