using System;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// An abstract class meant as a base for a custom one-staged-only upgrade module in QuaviTec.
    /// </summary>
    public abstract class KWSDBStructUpgradeBase : DBStructUpgradeBase
    {
        /// <summary>
        /// Constructor for module using the three-part product version.
        /// </summary>
        /// <param name="VersionMajor">The product DS version major of this upgrade.</param>
        /// <param name="VersionMinor">The product DS version minor of this upgrade.</param>
        /// <param name="VersionBuild">The product DS version build of this upgrade.</param>
        public KWSDBStructUpgradeBase(int VersionMajor, int VersionMinor, int VersionBuild)
            : base(VersionMajor, VersionMinor, VersionBuild)
        {
        }

        /// <summary>
        /// Standard function to check if this module should run automatically on Kiosk Framework startup. Determined by the product DS version.
        /// </summary>
        /// <returns>True to skip running this module, false to run it.</returns>
        public override bool ModuleNotNeeded()
        {
            // A fresh install runs every module regardless of version, so the structure always
            // ends at the newest compiled step.
            if (Globals.RunMode == RunModes.Create) //For a new install, always create the database structure as whatever it was last compiled at.
                return false;

            bool bNoUpgradeNeeded = false;
            Version ProductDSVERSION = LORNETIXGlobals.KWSDSVERSION;
            // A null version means the current database version was never read; comparing against
            // it would hide that, so this fails loudly instead.
            if (ProductDSVERSION == null)
                throw new Exception("The application variable Constants.ProductDSVERSION is null. Was PreFlight run?");
            
            // Skips when the target is at or below the database's current version, e.g. target
            // 4.8.5 against a database at 4.9.0 compares below zero and is skipped; 4.9.6 against
            // 4.9.5 compares above zero and runs.
            int compareResult = base.TargetVersion.CompareTo(ProductDSVERSION);
            bNoUpgradeNeeded = (compareResult <= 0); //if the target version is equal to or less than the current DB version, it can be skipped.
            if (bNoUpgradeNeeded)
                Callbacks.DebugWriteToLog(DateTime.Now.ToString() + " : *** Skipping upgrade to " + Utils.ProductDSVERSIONString(base.TargetVersion) + " -- Already up-to-date.");

            return bNoUpgradeNeeded;
        }

        /// <summary>
        /// Perform this upgrade. Final action required to execute all scheduled actions and update the database's DS version.
        /// </summary>
        /// <returns>The success or failure of the action.</returns>
        public override bool PerformUpdate()
        {
            if (base.TargetVersion == null)
                throw new Exception("No Target Version has been set for this module. Please initialize TargetVersion to an instance of a new Version(x,x,x).");

            // The version-stamp action goes last in the list so the database only records the new
            // version after every queued step has run.
            base.ActionList.Add(new DataStructuresUpgradeAction(base.TargetVersion));

            if (!base.PerformUpdate())
                return false;

            // Updates the in-memory version so later modules compare against the version just
            // reached rather than the one read at startup.
            LORNETIXGlobals.KWSDSVERSION = base.TargetVersion;

            return true;
        }
    }
}
