/*
 * Lazily creates one shared ResourceManager over the Infragistics.WebUI.Strings resources and
 * resolves keys through it, for a given culture or the current one. Every GetString overload
 * funnels into the culture-and-arguments version, which formats the text only when arguments are
 * passed.
 */
namespace Infragistics.WebUI
{
	using System;
	using System.Globalization;
	using System.Resources;
	using System.Reflection;
	using System.Threading;
	/// <summary>
	/// Loads localized strings from the assembly's resources.
	/// </summary>
	internal sealed class SR
	{
		private static SR loader = null;

		private ResourceManager resources;
		
		private SR()
		{
			this.resources = new ResourceManager("Infragistics.WebUI.Strings", this.GetType().Assembly);
		}
		
		private static SR GetLoader()
		{
			// Double-checked creation: the second test, under the lock on typeof(SR), keeps two
			// racing threads from both building a loader.
			if ( loader == null ) 
			{
				Type resClass = typeof(SR);
				Monitor.Enter( resClass );
				try 
				{
					if ( loader == null ) 
					{ 
						loader = new SR();
					}
				} 
				finally 
				{
					Monitor.Exit( resClass );
				}
			}
			return loader;
		}

		public static string GetString(string name)
		{
			return SR.GetString((CultureInfo)null, name);
		}
		
		public static string GetString(string name, params object[] args)
		{
			return SR.GetString((CultureInfo)null, name, args);
		}
		
		public static string GetString(CultureInfo culture, string name)
		{
			return SR.GetString(culture, name, (object[])null);
		}
		
		public static string GetString(CultureInfo culture, string name, params object[] args)
		{
			SR sys = SR.GetLoader();
			if (sys == null)
			{
				return null;
			}

			// A null culture makes ResourceManager use the current UI culture; a key with no
			// resource yields null.
			string s = sys.resources.GetString(name, culture);
			if (args != null && args.Length > 0)
			{
				return string.Format(s, args);
			}
			return s;
		}
	}
}
