/*
 * Abstract base for database settings kept in an INI file: subclasses supply the ICreateDBSettings
 * properties, while this class wraps an IniFile and turns its read and write failures into default
 * values or false. Load must run before any read or write, since GetString and SetString call
 * through CfgFile. Before Load, reads quietly return the default and writes return false.
 * SetProductIniKey builds on both to write a value only when it is absent or when overwriting is
 * allowed.
 */
using System;
using System.Runtime.Remoting;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using CS_Utility_Lib;

namespace CreateDB
{
    /// <summary>
    /// Facilitates the retrieval and manipulation of INI file settings.
    /// </summary>
    public abstract class DBIniSettingsBase : ICreateDBSettings
    {
         
        #region ICreateDBSettings properties
        public abstract string DBServerHostName { get; set; }
        public abstract string DBName { get; set; }
        public abstract DatabaseEngineTypes SQLType { get; set; }
        public abstract string DBUserName { get; set; }
        public abstract string DBPassword { get; set; }
       
        #endregion

        #region Private Member Vars
        private IniFile _cfgFile;
        #endregion

        #region Public Properties
        public IniFile CfgFile
        {
            get { return _cfgFile; }
            set { _cfgFile = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// init the IniFile class
        /// </summary>
        /// <param name="IniFilePath"></param>
        public void Load(string IniFilePath)
        {
            CfgFile = new IniFile(IniFilePath);
        }

        public void SetProductIniKey(string SectionName, string ValueName, string Value, bool OverwriteExistingValue)
        {
            string tmpValue = null;
            try
            {
                // Read failures are ignored here, so an unreadable value is treated the same as a
                // missing one.
                tmpValue = GetString(SectionName, ValueName);
            }
            catch { }
            // An existing non-empty value is kept unless OverwriteExistingValue is set; an empty
            // string counts as missing and is replaced.
            if (!String.IsNullOrEmpty(tmpValue) && !OverwriteExistingValue) { return; }

            if (!SetString(SectionName, ValueName, Value))
            {
                // Reached whenever SetString returns false, which includes the exceptions it
                // swallowed.
                throw new Exception("Error while trying to write config value to " + ValueName);
            }
        }

        public string GetString(string Section, string ValueName)
        {
            return GetString(Section, ValueName, null);
        }
        public string GetString(string Section, string ValueName, string DefaultValue)
        {
            try
            {
                return CfgFile.GetString(Section, ValueName, DefaultValue);
            }
            catch (Exception)
            {
                return DefaultValue;
            }
        }

        public bool SetString(string Section, string ValueName, string Value)
        {
            try
            {
                return CfgFile.WriteString(Section, ValueName, Value);
            }
            catch (Exception) { return false; }
        }

        #endregion
    }
}
