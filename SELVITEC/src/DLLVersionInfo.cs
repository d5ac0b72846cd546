/*
 * Holds the version as three string constants joined into a dotted compile-time string, with
 * integer properties that parse each part on every read.
 */
using System;

namespace SELVITEC
{
   static class DllVersionInfo
   {
      private const string _Major = "4";
      private const string _Minor = "9";
      private const string _Build = "6";
      public const string VersionString = _Major + "." + _Minor + "." + _Build;

      public static int Major { get { return Convert.ToInt32(_Major); } }
      public static int Minor { get { return Convert.ToInt32(_Minor); } }
      public static int Build { get { return Convert.ToInt32(_Build); } }
   }
}
