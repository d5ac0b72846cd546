/*
 * Builds the custom kiosk data report for the kiosks of one site or one project. Each scope has a
 * chain of overloads: each one adds a few column flags, passes false for the rest, and ends in the
 * longest overload. That overload checks the caller's token against the site or project before it
 * looks up the container's kiosk IDs, then hands those IDs and the flags to GetReport.
 * ShowInactive is used only to choose which kiosk IDs are fetched and is not passed on to
 * GetReport.
 */
using System.Data;
using CS_Utility_Lib.Database;

using serverlib;
using serverlib.Database;
using serverlib.Users.Roles;
using serverlib.Sites;
using serverlib.Projects;
using serverlib.Kiosks;

namespace serverlib.Reports.CustomKioskData
{
    public static partial class CustomKioskDataReport
    {
        #region Site Reports

        /// <summary>
        /// Shortest site form: all eight later flags, from ShowLastHB through ShowDormeRoRev, are
        /// passed as false.
        /// </summary>
        public static DataTable GetSiteReport(UserToken ut, int SiteId, int[] NameIds, bool ShowSiteName, bool ShowProjName, bool ShowKioskName, bool ShowUnitName, bool ShowInactive)
        {
            return GetSiteReport(ut, SiteId, NameIds, ShowSiteName, ShowProjName, ShowKioskName, ShowUnitName, ShowInactive, false, false, false, false, false, false, false, false);
        }

        /// <summary>
        /// Leaves ShowContUpdate and ShowDormeRoRev false.
        /// </summary>
        public static DataTable GetSiteReport(UserToken ut, int SiteId, int[] NameIds, bool ShowSiteName, bool ShowProjName, bool ShowKioskName, bool ShowUnitName, bool ShowInactive, bool ShowLastHB, bool ShowSiteRevs, bool ShowProjRevs, bool ShowKioskRevs, bool ShowLastJE, bool ShowSrvComDisabled)
        {
            return GetSiteReport(ut, SiteId, NameIds, ShowSiteName, ShowProjName, ShowKioskName, ShowUnitName, ShowInactive, ShowLastHB, ShowSiteRevs, ShowProjRevs, ShowKioskRevs, ShowLastJE, ShowSrvComDisabled, false, false);
        }

        /// <summary>
        /// Leaves only ShowDormeRoRev false.
        /// </summary>
        public static DataTable GetSiteReport(UserToken ut, int SiteId, int[] NameIds, bool ShowSiteName, bool ShowProjName, bool ShowKioskName, bool ShowUnitName, bool ShowInactive, bool ShowLastHB, bool ShowSiteRevs, bool ShowProjRevs, bool ShowKioskRevs, bool ShowLastJE, bool ShowSrvComDisabled, bool ShowContUpdate)
        {
            return GetSiteReport(ut, SiteId, NameIds, ShowSiteName, ShowProjName, ShowKioskName, ShowUnitName, ShowInactive, ShowLastHB, ShowSiteRevs, ShowProjRevs, ShowKioskRevs, ShowLastJE, ShowSrvComDisabled, ShowContUpdate, false);
        }

        public static DataTable GetSiteReport(UserToken ut, int SiteId, int[] NameIds, bool ShowSiteName, bool ShowProjName, bool ShowKioskName, bool ShowUnitName, bool ShowInactive, bool ShowLastHB, bool ShowSiteRevs, bool ShowProjRevs, bool ShowKioskRevs, bool ShowLastJE, bool ShowSrvComDisabled, bool ShowContUpdate, bool ShowDormeRoRev)
        {
            // Permission is checked on the site itself with site-level access. A token without it
            // gets a TokenPermissionException, and no kiosk lookup or query runs.
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteKioskPropertiesReport, SiteId, RoleAccessType.Site))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }

            // Every flag is a bool, so a swapped argument here would still compile; their order
            // must match GetReport's parameter order exactly.
            return GetReport(ut, NameIds, serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, ShowInactive), ShowSiteName, ShowProjName, ShowKioskName, ShowUnitName, ShowLastHB, ShowSiteRevs, ShowProjRevs, ShowKioskRevs, ShowLastJE, ShowSrvComDisabled, ShowContUpdate, ShowDormeRoRev);
        }

        #endregion

        #region Project Reports

        /// <summary>
        /// Same chain as the site overloads, scoped to a project; this form sets all eight later
        /// flags to false.
        /// </summary>
        public static DataTable GetProjectReport(UserToken ut, int ProjId, int[] NameIds, bool ShowSiteName, bool ShowProjName, bool ShowKioskName, bool ShowUnitName, bool ShowInactive)
        {
            return GetProjectReport(ut, ProjId, NameIds, ShowSiteName, ShowProjName, ShowKioskName, ShowUnitName, ShowInactive, false, false, false, false, false, false, false, false);
        }

        public static DataTable GetProjectReport(UserToken ut, int ProjId, int[] NameIds, bool ShowSiteName, bool ShowProjName, bool ShowKioskName, bool ShowUnitName, bool ShowInactive, bool ShowLastHB, bool ShowSiteRevs, bool ShowProjRevs, bool ShowKioskRevs, bool ShowLastJE, bool ShowSrvComDisabled)
        {
            return GetProjectReport(ut, ProjId, NameIds, ShowSiteName, ShowProjName, ShowKioskName, ShowUnitName, ShowInactive, ShowLastHB, ShowSiteRevs, ShowProjRevs, ShowKioskRevs, ShowLastJE, ShowSrvComDisabled, false, false);
        }

        public static DataTable GetProjectReport(UserToken ut, int ProjId, int[] NameIds, bool ShowSiteName, bool ShowProjName, bool ShowKioskName, bool ShowUnitName, bool ShowInactive, bool ShowLastHB, bool ShowSiteRevs, bool ShowProjRevs, bool ShowKioskRevs, bool ShowLastJE, bool ShowSrvComDisabled, bool ShowContUpdate)
        {
            return GetProjectReport(ut, ProjId, NameIds, ShowSiteName, ShowProjName, ShowKioskName, ShowUnitName, ShowInactive, ShowLastHB, ShowSiteRevs, ShowProjRevs, ShowKioskRevs, ShowLastJE, ShowSrvComDisabled, ShowContUpdate, false);
        }
        public static DataTable GetProjectReport(UserToken ut, int ProjId, int[] NameIds, bool ShowSiteName, bool ShowProjName, bool ShowKioskName, bool ShowUnitName, bool ShowInactive, bool ShowLastHB, bool ShowSiteRevs, bool ShowProjRevs, bool ShowKioskRevs, bool ShowLastJE, bool ShowSrvComDisabled, bool ShowContUpdate, bool ShowDormeRoRev)
        {
            // Mirrors the site check but uses the project permission and the project access type.
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskPropertiesReport, ProjId, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }

            // Same hand-off as the site report, with the kiosk IDs taken from the project instead.
            return GetReport(ut, NameIds, serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(ProjId, ShowInactive), ShowSiteName, ShowProjName, ShowKioskName, ShowUnitName, ShowLastHB, ShowSiteRevs, ShowProjRevs, ShowKioskRevs, ShowLastJE, ShowSrvComDisabled, ShowContUpdate, ShowDormeRoRev);
        }

        #endregion
    }
}
