using System;
using System.Reflection;

namespace System
{
    /// <summary>
    /// Reads the text that a StringValueAttribute gives an enum value, and finds the value for a text.
    /// </summary>
    public static class StringEnum
    {
        /// <summary>
        /// The StringValue of an enum value, or null when it has none.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi == null) return null;
            StringValueAttribute[] attrs = (StringValueAttribute[])fi.GetCustomAttributes(typeof(StringValueAttribute), false);
            return attrs.Length > 0 ? attrs[0].Value : null;
        }

        /// <summary>
        /// The enum value of type whose StringValue is stringValue, or null when there is none.
        /// </summary>
        public static object Parse(Type type, string stringValue, bool ignoreCase)
        {
            if (stringValue == null) return null;
            foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                StringValueAttribute[] attrs = (StringValueAttribute[])fi.GetCustomAttributes(typeof(StringValueAttribute), false);
                if (attrs.Length > 0 && string.Compare(attrs[0].Value, stringValue, ignoreCase) == 0)
                    return Enum.Parse(type, fi.Name);
            }
            return null;
        }

        public static bool IsStringDefined(Type enumType, string stringValue, bool ignoreCase)
        {
            return Parse(enumType, stringValue, ignoreCase) != null;
        }
    }
}
