/*
 * Looks up strings from one lazily created ResourceManager over the assembly's Strings resources.
 * All overloads go through the culture-and-args version. A null culture leaves the choice of
 * culture to the ResourceManager. When no args are given, a missing key returns the name itself.
 */
namespace Infragistics.WebUI.UltraWebNavigator
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Threading;

    internal sealed class SR
    {
        static SR()
        {
        }

        /// <summary>
        /// Only GetLoader constructs an instance, so the ResourceManager is built once per
        /// AppDomain.
        /// </summary>
        private SR()
        {
            string baseName = "Infragistics.WebUI.UltraWebNavigator.Strings";
            this.resources = new ResourceManager(baseName, this.GetType().Assembly);
        }

        public static string GetString(string name)
        {
            return SR.GetString(null, name);
        }

        public static string GetString(string name, params object[] args)
        {
            return SR.GetString(null, name, args);
        }

        public static string GetString(CultureInfo culture, string name)
        {
            return SR.GetString(culture, name, null);
        }

        public static string GetString(CultureInfo culture, string name, params object[] args)
        {
            SR sR = SR.GetLoader();
            if (sR == null)
            {
                return null;
            }
            string @string = sR.resources.GetString(name, culture);
            // Placeholders are filled only when at least one argument is given, so text with
            // braces passes through unchanged when called without args.
            if (args != null && args.Length > 0)
            {
                @string = string.Format(@string, args);
            }
            if (@string == null)
            {
                @string = name;
            }
            return @string;
        }

        private static SR GetLoader()
        {
            // Double-checked locking on the SR type: the outer test skips the lock once a loader
            // exists. The inner test stops two threads that both saw null from each building one.
            if (SR.loader == null)
            {
                Type type = typeof(SR);
                Monitor.Enter(type);
                try
                {
                    if (SR.loader == null)
                    {
                        SR.loader = new SR();
                    }
                }
                finally
                {
                    Monitor.Exit(type);
                }
            }
            return SR.loader;
        }

        private ResourceManager resources;
        private static SR loader;
    }
}
