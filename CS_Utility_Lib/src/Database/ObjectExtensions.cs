using System;

namespace CS_Utility_Lib.Database
{
    /// <summary>
    /// Typed reads of database values, where both null and DBNull mean "no value".
    /// </summary>
    public static class ObjectExtensions
    {
        public static T? GetTypedNullable<T>(this object val) where T : struct
        {
            if (val == null || val == DBNull.Value) return null;
            if (val is T) return (T)val;
            return (T)Convert.ChangeType(val, typeof(T));
        }

        public static T GetTypedValue<T>(this object val)
        {
            if (val == null || val == DBNull.Value) return default(T);
            if (val is T) return (T)val;
            return (T)Convert.ChangeType(val, typeof(T));
        }
    }
}
