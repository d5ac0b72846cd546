using System;

namespace serverlib
{
    internal static class DllVersionInfo
    {
        // Increase on major releases
        private const string _Major = "4";
        // Increase on minor releases
        private const string _Minor = "9";
        // Increase as needed between minor releases
        private const string _Build = "6";

        /// <summary>
        /// The parts are kept as strings so VersionString can be joined at compile time. Each
        /// property parses its part, so a non-numeric value throws when read.
        /// </summary>
        public static int Major
        {
            get { return Convert.ToInt32(_Major); }
        }
        public static int Minor
        {
            get { return Convert.ToInt32(_Minor); }
        }
        public static int Build
        {
            get { return Convert.ToInt32(_Build); }
        }
        /// <summary>
        /// With the values shown this is "4.9.6".
        /// </summary>
        public const string VersionString = _Major + "." + _Minor + "." + _Build;
    } // END class DllVersionInfo
} // END namespace serverlib
