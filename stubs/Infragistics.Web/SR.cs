// Stand-in for the library's string table reader: reads the assembly's own string resources; none ship with these pieces, so a name gives null.
using System.Globalization;
using System.Resources;

namespace Infragistics.Web.UI
{
	internal static class SR
	{
		private static readonly ResourceManager resources = new ResourceManager("Infragistics.Web.UI.Strings", typeof(SR).Assembly);

		public static string GetString(string name) { return GetString(null, name); }
		public static string GetString(string name, params object[] args) { return GetString(null, name, args); }
		public static string GetString(CultureInfo culture, string name, params object[] args)
		{
			string s;
			try { s = resources.GetString(name, culture); }
			catch (MissingManifestResourceException) { s = null; }
			return s != null && args != null && args.Length > 0 ? string.Format(s, args) : s;
		}
	}
}
