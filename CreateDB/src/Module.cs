/*
 * Module holds one module entry read from configuration, and ModuleCompare orders such entries for
 * execution.
 */
using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms;

namespace CreateDB
{
    class Module
    {
        private double _SortOrder;
        public double SortOrder { get { return _SortOrder; } internal set { _SortOrder = value; } }

        private string _ModulePath;
        public string ModulePath { get { return _ModulePath; } internal set { _ModulePath = value; } }

        private string _EntryPointClass;
        public string EntryPointClass { get { return _EntryPointClass; } internal set { _EntryPointClass = value; } }

        private string _EntryPointMethod;
        public string EntryPointMethod { get { return _EntryPointMethod; } internal set { _EntryPointMethod = value; } }

        private bool _NotNeeded;
        public bool NotNeeded { get { return _NotNeeded; } internal set { _NotNeeded = value; } }

        public Module()
        {
            // nothing to do here
        }
    }

    class ModuleCompare : IComparer
    {
        /// <summary>
        /// Objects that are not Modules sort after Modules, and two non-Modules compare equal.
        /// Modules sort by SortOrder, and ties fall back to String.Compare on ModulePath, so two
        /// modules with SortOrder 2 run in path order.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x.GetType() != typeof(Module) && y.GetType() != typeof(Module)) return 0;

            if (x.GetType() == typeof(Module) && y.GetType() != typeof(Module)) return -1;
            if (x.GetType() != typeof(Module) && y.GetType() == typeof(Module)) return 1;

            Module x1 = (Module)x;
            Module y1 = (Module)y;

            if (x1.SortOrder < y1.SortOrder) return -1;
            if (x1.SortOrder > y1.SortOrder) return 1;

            return (String.Compare(x1.ModulePath, y1.ModulePath));
        }
    }
}
