using System.Data;

namespace SELVITEC
{
   /// <summary>
   /// Shortcuts that pass string values to the shared utility SQL formatting with fixed options.
   /// </summary>
   static class ExtensionMethods
   {
      public static string DBFixString(this string InString)
      {
         return Globals.UtilityFunctions.DBFixString(InString, false);
      }

      public static string FormatSQLValue(this string value)
      {
         return Globals.UtilityFunctions.FormatSQLValue(value, SqlDbType.NVarChar);
      }

   }
}
