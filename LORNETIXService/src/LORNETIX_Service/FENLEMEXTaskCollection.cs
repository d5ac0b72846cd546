/*
 * Fills itself with one instance of each non-abstract subclass of FENLEMEXTaskBase found in the
 * executing assembly, then lets the service switch all of them on or off together. Autoload does
 * the discovery. EnableAll, DisableAll and HasWorkingTasks then act on those same task objects,
 * and GetWorkingTasks returns a new collection holding only the tasks that are busy at that
 * moment.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System;
using System.Reflection;

namespace LORNETIX_Service
{
    /// <summary>
    /// Task list filled by reflection: one instance of each concrete FENLEMEXTaskBase subclass in this
    /// assembly.
    /// </summary>
    class FENLEMEXTaskCollection : List<FENLEMEXTaskBase>
    {
        public FENLEMEXTaskCollection()
        {
        }

        public void Autoload()
        {
            try
            {
                //load all types of this assembly
                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                Type[] ts;
                try
                {
                    ts = currentAssembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    for (int i = 0; i < ex.LoaderExceptions.Length; i++)
                    {
                        // Only loader exceptions of type TypeLoadException are logged; any other
                        // kind in the array is passed over.
                        TypeLoadException TLEx = ex.LoaderExceptions[i] as TypeLoadException;
                        if (TLEx != null)
                        {
                            Globals.LogEvent("LORNETIXService", "An error occurred while loading task types:\r\n" + TLEx.ToString(),
                                                          EventLogEntryType.Error);
                        }
                    }
                    // The Types array keeps the types that did load and holds null for each one
                    // that failed. Those nulls throw in the per-type check below and are logged
                    // there without stopping the scan.
                    ts = ex.Types;
                }
                catch (Exception)
                {
                    throw;
                }

                foreach (Type t in ts)
                {
                    try
                    {
                        //if the type is a subclass of FENLEMEXTaskBase, then create an instance of it and append to this task list
                        if (!t.IsAbstract && t.IsSubclassOf(typeof(FENLEMEXTaskBase)))
                        {
                            // The true argument lets CreateInstance use a non-public parameterless
                            // constructor. A type with no parameterless constructor throws; it is
                            // logged by the catch below, and the remaining types still load.
                            FENLEMEXTaskBase fenleMexTask = Activator.CreateInstance(t, true) as FENLEMEXTaskBase;
                            if (fenleMexTask != null)
                            {
                                Add(fenleMexTask);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Globals.LogEvent("LORNETIXService", "An error occurred while loading a task type:\r\n" + ex.ToString(),
                                                      EventLogEntryType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.LogEvent("LORNETIXService", "An error occurred while loading task types:\r\n" + ex.ToString(),
                                              EventLogEntryType.Error);
                // Empties the list on any failure outside the per-type handling, so the service
                // runs with no tasks rather than with a partial set.
                Clear();
            }
        }

        public void EnableAll()
        {
            foreach (FENLEMEXTaskBase fenleMexTask in this)
            {
                fenleMexTask.Enabled = true;
            }
        }

        public void DisableAll()
        {
            foreach (FENLEMEXTaskBase fenleMexTask in this)
            {
                fenleMexTask.Enabled = false;
            }
        }

        public FENLEMEXTaskCollection GetWorkingTasks()
        {
            // The result shares the same task objects and is a snapshot, so a task that finishes
            // later still stays in it.
            FENLEMEXTaskCollection fenleMexTaskCollection = new FENLEMEXTaskCollection();
            foreach (FENLEMEXTaskBase fenleMexTask in this)
            {
                if (fenleMexTask.IsWorking)
                {
                    fenleMexTaskCollection.Add(fenleMexTask);
                }
            }
            return fenleMexTaskCollection;
        }

        public bool HasWorkingTasks
        {
            get
            {
                foreach (FENLEMEXTaskBase fenleMexTask in this)
                {
                    // Returns at the first busy task; an empty list gives false.
                    if (fenleMexTask.IsWorking)
                        return true;
                }
                return false;
            }
        }
    }
}
