/*
 * Reads settings and the module list from Program.ConfigFile, then loads module assemblies and
 * calls into them by reflection. A Module's ModulePath, EntryPointClass and EntryPointMethod match
 * the inputs of LoadModule, GetModuleObject and GetModuleObjectMethod, and CallModuleObjectMethod
 * invokes the result. Every step catches its errors, logs them and returns null instead of
 * throwing, so callers must check each result for null.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace CreateDB
{
    static class ModuleFunctions
    {
        /// <summary>
        /// Only values that were found are cached. A setting whose lookup returned null is searched
        /// for again on each call.
        /// </summary>
        static private NameValueCollection CachedSettings = new NameValueCollection();

        /// <summary>
        /// Checks the cache first, then takes the first Setting element anywhere in the document
        /// whose name matches. Returns null when the config is absent, the name is not found, the
        /// value attribute is missing, or an error occurs. A return inside try is evaluated before
        /// the finally clears rv, so clearing it does not change the returned value.
        /// </summary>
        static public string GetSetting(string SettingName)
        {
            XmlDocument xmldoc;
            XmlNodeList settingnodes;

            string rv = null;
            try
            {
                if (CachedSettings == null) CachedSettings = new NameValueCollection();
                rv = CachedSettings[SettingName];
                if (rv != null) return rv;

                xmldoc = Program.ConfigFile;
                if (xmldoc == null) return null;

                settingnodes = xmldoc.GetElementsByTagName("Setting");
                if (settingnodes == null) return null;

                foreach (XmlNode settingnode in settingnodes)
                {
                    // Elements with fewer than two attributes are skipped even when they carry the
                    // wanted name.
                    if (settingnode.Attributes != null && settingnode.Attributes.Count >= 2)
                    {
                        // The false argument makes the match case-sensitive, so "Mode" does not
                        // match "mode".
                        if (settingnode.Attributes["name"] != null && String.Compare(settingnode.Attributes["name"].Value, SettingName, false) == 0)
                        {
                            if (settingnode.Attributes["value"] == null) return null;

                            rv = settingnode.Attributes["value"].Value;
                            CachedSettings[SettingName] = rv;
                            return rv;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Program.LogEvent("An error occurred while loading the setting '" + SettingName + "'.\r\n\r\nDetails:\r\n\r\n" + ex.ToString(), EventLogEntryType.Error);
                return null;
            }
            finally
            {
                xmldoc = null;
                settingnodes = null;
                rv = null;
            }

            return rv;
        }

        /// <summary>
        /// Returns the modules sorted by ModuleCompare, or an empty array when there are no Module
        /// elements. A single malformed entry throws inside the try, which discards the whole list
        /// and returns null.
        /// </summary>
        static public Module[] LoadModuleList()
        {
            XmlDocument xmldoc;
            XmlNodeList modulenodes;
            ArrayList modules;

            try
            {
                modules = new ArrayList();

                xmldoc = Program.ConfigFile;
                if (xmldoc == null) throw new Exception("No config file could be loaded.");

                modulenodes = xmldoc.GetElementsByTagName("Module");
                if (modulenodes == null) throw new Exception("No modules were found in the config file.");

                foreach (XmlNode node in modulenodes)
                {
                    // All four child elements are required for each module.
                    if (node["ModulePath"] == null) throw new Exception("'ModulePath' cannot be found.");
                    if (node["EntryPointClass"] == null) throw new Exception("'EntryPointClass' cannot be found.");
                    if (node["EntryPointMethod"] == null) throw new Exception("'EntryPointMethod' cannot be found.");
                    if (node["SortOrder"] == null) throw new Exception("'SortOrder' cannot be found.");

                    Module module = new Module();
                    module.ModulePath = node["ModulePath"].InnerText;
                    module.EntryPointClass = node["EntryPointClass"].InnerText;
                    module.EntryPointMethod = node["EntryPointMethod"].InnerText;

                    double sortorder;
                    // SortOrder is parsed with the invariant culture. A fractional order fits
                    // between others, e.g. 1.5 runs after 1 and before 2.
                    if (!Double.TryParse(node["SortOrder"].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out sortorder)) throw new Exception("'SortOrder' is not a valid number.");
                    module.SortOrder = sortorder;

                    modules.Add(module);
                }

                modules.Sort(new ModuleCompare());

                // ToArray with typeof(Module) builds a typed Module array that can be cast
                // directly.
                return ((modules.Count < 1) ? (new Module[] { }) : ((Module[])modules.ToArray(typeof(Module))));
            }
            catch (Exception ex)
            {
                Program.LogEvent("An error occurred while loading the module list.\r\n\r\nDetails:\r\n\r\n" + ex.ToString(), EventLogEntryType.Error);
                return null;
            }
            finally
            {
                xmldoc = null;
                modules = null;
                modulenodes = null;
            }
        }

        /// <summary>
        /// Load failures are logged by category and give null. A null or empty path returns null
        /// without logging.
        /// </summary>
        static public Assembly LoadModule(string AssemblyPath)
        {
            if (String.IsNullOrEmpty(AssemblyPath)) return null;

            Assembly rv = null;

            try
            {
                rv = Assembly.LoadFrom(AssemblyPath);
            }
            catch (FileNotFoundException)
            {
                Program.LogEvent("File not found, could not load .NET assembly '" + AssemblyPath + "'", EventLogEntryType.Error);
            }
            catch (FileLoadException)
            {
                Program.LogEvent("File found, but could not load .NET assembly '" + AssemblyPath + "'", EventLogEntryType.Error);
            }
            catch (BadImageFormatException)
            {
                Program.LogEvent("File found, but not valid .NET assembly '" + AssemblyPath + "'", EventLogEntryType.Error);
            }
            catch (System.Security.SecurityException)
            {
                Program.LogEvent("File found, but security exception, could not load .NET assembly '" + AssemblyPath + "'", EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                Program.LogEvent("Could not load .NET assembly '" + AssemblyPath + "'\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
            }

            return rv;
        }

        static public object GetModuleObject(Assembly module, string ObjName)
        {
            if (module == null) return null;
            if (String.IsNullOrEmpty(ObjName)) return null;

            object rv = null;

            // Type lookup is case-sensitive and does not throw; an unknown class name returns null
            // without logging.
            Type t = module.GetType(ObjName, false, false);
            if (t == null) return null;

            try
            {
                // Needs a public parameterless constructor. Any failure is logged and leaves rv
                // null.
                rv = Activator.CreateInstance(t);
            }
            catch (MethodAccessException)
            {
                Program.LogEvent("Error creating object '" + ObjName + "', method access exception.", EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                Program.LogEvent("Exception creating object '" + ObjName + "'\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
            }

            return rv;
        }

        static public MethodInfo GetModuleObjectMethod(object modobj, string MethodName, Type[] paramtypes)
        {
            if (modobj == null) return null;
            if (String.IsNullOrEmpty(MethodName)) return null;

            MethodInfo rv = null;

            try
            {
                // A null or empty paramtypes looks up the parameterless overload. No match yields
                // null from GetMethod without logging, while an ambiguous match is caught and
                // logged.
                rv = modobj.GetType().GetMethod(MethodName, ((paramtypes == null || paramtypes.Length < 1) ? Type.EmptyTypes : paramtypes));
            }
            catch (Exception ex)
            {
                Program.LogEvent("Failed to get the module object method '" + MethodName + "'\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
            }

            return rv;
        }

        static public object CallModuleObjectMethod(object modobj, MethodInfo modobjmeth, object[] Parameters)
        {
            if (modobj == null) return null;
            if (modobjmeth == null) return null;

            try
            {
                // Exceptions thrown by the called method are caught here as well, wrapped by
                // reflection. A null return cannot be told apart from a failure or from a void
                // method.
                return modobjmeth.Invoke(modobj, Parameters);
            }
            catch (Exception ex)
            {
                string msg = "Error calling module object method '" + modobjmeth.Name + "'.\r\nDetails:\r\n" + ex.ToString();
                Callbacks.OutputWindow.AppendLine(msg);
                Program.LogEvent(msg, EventLogEntryType.Warning);
                return null;
            }
        }
    }
}
