/*
 * Base for a database upgrade step aimed at one target version. Subclasses add their actions to
 * ActionList, and PerformUpdate runs them in order.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace CreateDB
{
    public abstract class DBStructUpgradeBase
    {
        private Version _TargetVersion;
        public Version TargetVersion { get { return _TargetVersion; } set { _TargetVersion = value; } }

        private ActionItemList _ActionList = new ActionItemList();
        public ActionItemList ActionList { get { return _ActionList; } set { _ActionList = value; } }

        /// <summary>
        /// TargetVersion is set before ModuleNotNeeded is called, so an override can rely on it.
        /// Fields set in a derived constructor body are not assigned yet at that point. When the
        /// step is not needed, the global flag is raised and ActionList stays empty; otherwise
        /// UseDatabaseAction goes in first, ahead of anything a subclass adds.
        /// </summary>
        public DBStructUpgradeBase(int VersionMajor, int VersionMinor, int VersionBuild)
        {
            TargetVersion = new Version(VersionMajor, VersionMinor, VersionBuild);
            if (ModuleNotNeeded())
            {
                Globals.CurrentModuleNotNeeded = true;
                return;
            }

            ActionList.Add(new UseDatabaseAction());
        }

        public virtual bool PerformUpdate()
        {
            ActionList.ExecuteList();
            return true;
        }

        public abstract bool ModuleNotNeeded();
    }
}
