using System;
using System.Globalization;

namespace CS_Utility_Lib
{
    /// <summary>
    /// String helpers shared by all parts.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// True when the value is a number or text that reads as one.
        /// </summary>
        public static bool IsNumeric(object Expression)
        {
            if (Expression == null || Expression == DBNull.Value) return false;
            if (Expression is IConvertible && !(Expression is string) && !(Expression is char) && !(Expression is bool) && !(Expression is DateTime))
                return true;
            double d;
            return double.TryParse(Expression.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out d);
        }

        /// <summary>
        /// Escapes text for a string literal on MS SQL Server: a quote is doubled.
        /// </summary>
        public static string MSDBFixStr(string Input)
        {
            if (Input == null) return null;
            return Input.Replace("'", "''");
        }

        /// <summary>
        /// Escapes text for a string literal on MySQL: backslash and quote get a backslash.
        /// </summary>
        public static string MyDBFixStr(string Input)
        {
            if (Input == null) return null;
            return Input.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Writes a Guid as 22 URL-safe characters (base64 of its bytes, '-' and '_' for '+' and '/').
        /// </summary>
        public static string EncodeGuid(Guid Value)
        {
            return Convert.ToBase64String(Value.ToByteArray()).Substring(0, 22).Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Reads a Guid written by EncodeGuid; other text throws.
        /// </summary>
        public static Guid DecodeGuid(string Value)
        {
            if (Value == null) throw new ArgumentNullException("Value");
            if (Value.Length != 22) throw new FormatException("An encoded Guid is 22 characters long.");
            return new Guid(Convert.FromBase64String(Value.Replace('-', '+').Replace('_', '/') + "=="));
        }

        public static bool TryDecodeGuid(string Value, out Guid Result)
        {
            try
            {
                Result = DecodeGuid(Value);
                return true;
            }
            catch (Exception)
            {
                Result = Guid.Empty;
                return false;
            }
        }

        public static string GetTimespanString(int Seconds)
        {
            return GetTimespanString(Seconds, false);
        }

        /// <summary>
        /// Seconds as days, hours, minutes and seconds; 3725 gives "1 hour 2 minutes 5 seconds",
        /// or "1h 2m 5s" when Abbreviated. Seconds are always shown, larger units when not zero.
        /// </summary>
        public static string GetTimespanString(int Seconds, bool Abbreviated)
        {
            TimeSpan ts = new TimeSpan(0, 0, Seconds);
            string retVal = Part(ts.Seconds, "second", "s", Abbreviated);
            if (ts.Minutes > 0) retVal = Part(ts.Minutes, "minute", "m", Abbreviated) + " " + retVal;
            if (ts.Hours > 0) retVal = Part(ts.Hours, "hour", "h", Abbreviated) + " " + retVal;
            if (ts.Days > 0) retVal = Part(ts.Days, "day", "d", Abbreviated) + " " + retVal;
            return retVal;
        }

        private static string Part(int Count, string Unit, string ShortUnit, bool Abbreviated)
        {
            if (Abbreviated) return Count.ToString() + ShortUnit;
            return Count.ToString() + " " + Unit + (Count != 1 ? "s" : string.Empty);
        }
    }
}
