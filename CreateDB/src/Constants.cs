/*
 * Placeholder tokens that ActionItemList replaces inside SQL text, plus the identifier quote
 * character for the current engine.
 */
using System;

namespace CreateDB
{
    public static class Constants
    {
        public const string LASTINSVALUE = "$$$IDENTITY$$$";
        public const string CURRTS = "CURRENT_TIMESTAMP";
        public const string NOCVARNAMESTARTMARKER = "$$$NOCVARSTART$$$";
        public const string NOCVARNAMEENDMARKER = "$$$NOCVAREND$$$";

        /// <summary>
        /// Read from Globals.DatabaseEngineType on every access: a double quote for SQL Server, a
        /// backtick for MySQL, and empty for any other engine.
        /// </summary>
        public static String DBNAMEQUOTE
        {
            get
            {
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        return "\"";
                    case DatabaseEngineTypes.MySQLServer:
                        return "`";
                    default:
                        return String.Empty;
                }
            }
        }
    }
}
