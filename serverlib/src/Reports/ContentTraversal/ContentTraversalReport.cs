/*
 * Builds content traversal route reports for a site, group, project or single kiosk. Each public
 * entry point first checks that the user token grants the matching view permission for its scope
 * and throws TokenPermissionException if it does not. It then resolves the scope to kiosk ids and
 * hands them to GetTraversalRoutes, passing every other argument unchanged. The two IndexOfRoute
 * overloads are linear searches over routes, one for arrays and one for ArrayLists.
 */
using System;
using System.Collections;

using CS_Utility_Lib.Database;

using serverlib.Database;
using serverlib.Groups;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Users.Roles;

namespace serverlib.Reports.ContentTraversal
{
    public static partial class ContentTraversalReport
    {
        public static Route[] GetSiteTraversalRoutes(UserToken ut, Int32 SiteId, DateTime StartDate, DateTime EndDate, int RouteSize, int MaxRoutes, bool IncludeQuerystrings, bool ShowInactive, KioskTimezoneType ktt)
        {

            if (!ut.DoesTokenAllow(RolePerms.ViewSiteTraversalReport, SiteId, RoleAccessType.Site))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }
            // ShowInactive is used twice: here it chooses which of the site's kiosks are included,
            // and it is also forwarded below.
            Int32[] KIDs = Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, ShowInactive);
            return GetTraversalRoutes(KIDs, StartDate, EndDate, RouteSize, MaxRoutes, IncludeQuerystrings, ShowInactive, ktt);
        }

        public static Route[] GetGroupTraversalRoutes(UserToken ut, Int32 GroupId, DateTime StartDate, DateTime EndDate, int RouteSize, int MaxRoutes, bool IncludeQuerystrings, bool ShowInactive, KioskTimezoneType ktt)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewGroupTraversalReport, GroupId, RoleAccessType.Group))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }
            Int32[] KIDs = Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, ShowInactive);
            return GetTraversalRoutes(KIDs, StartDate, EndDate, RouteSize, MaxRoutes, IncludeQuerystrings, ShowInactive, ktt);
        }

        public static Route[] GetProjectTraversalRoutes(UserToken ut, Int32 ProjectId, DateTime StartDate, DateTime EndDate, int RouteSize, int MaxRoutes, bool IncludeQuerystrings, bool ShowInactive, KioskTimezoneType ktt)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskTraversalReport, ProjectId, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }
            Int32[] KIDs = Projects.UtilityFunctions.GetKioskIdsForProjId(ProjectId, ShowInactive);
            return GetTraversalRoutes(KIDs, StartDate, EndDate, RouteSize, MaxRoutes, IncludeQuerystrings, ShowInactive, ktt);
        }

        public static Route[] GetKioskTraversalRoutes(UserToken ut, Int32 KioskId, DateTime StartDate, DateTime EndDate, int RouteSize, int MaxRoutes, bool IncludeQuerystrings, bool ShowInactive, KioskTimezoneType ktt)
        {
            // A kiosk has no permission of its own, so the check uses the project-level permission
            // on the project the kiosk belongs to.
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectKioskTraversalReport, Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to view this report.");
            }
            // The single kiosk id is used as given, without the ShowInactive filter that the other
            // scopes apply when they resolve ids.
            Int32[] KIDs = new int[] { KioskId };
            return GetTraversalRoutes(KIDs, StartDate, EndDate, RouteSize, MaxRoutes, IncludeQuerystrings, ShowInactive, ktt);
        }

        /// <summary>
        /// Returns the index of the first element whose Equals accepts RouteToFind, so with
        /// duplicates the earliest one wins. It returns -1 when nothing matches, including for an
        /// empty array.
        /// </summary>
        private static int IndexOfRoute(Route[] Routes, Route RouteToFind)
        {
            for (int i = 0; i < Routes.Length; i++)
            {
                if (Routes[i].Equals(RouteToFind))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Same search over an ArrayList. Each element is cast to Route, so an element of another
        /// type throws InvalidCastException.
        /// </summary>
        private static int IndexOfRoute(ArrayList Routes, Route RouteToFind)
        {
            for (int i = 0; i < Routes.Count; i++)
            {
                if (((Route)Routes[i]).Equals(RouteToFind))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
