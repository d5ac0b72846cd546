/*
 * Schedules one system command, to run after a given time, on every kiosk of a site, group or
 * project, or on a single kiosk. Each method first checks the user's token for the matching
 * permission and scope, throwing TokenPermissionException when it is refused rather than returning
 * false. It then resolves the target to an array of kiosk ids and hands that array, with the
 * command id, time and the by-ref exception slot, to ApplyCmdToKioskIds, whose result is returned
 * unchanged.
 */
using System;

namespace serverlib.Kiosks.SystemCommands
{
    /// <summary>
    /// Summary description for SysCmdUtils.
    /// </summary>
    public static partial class UtilityFunctions 
    {
        public static bool ApplySysCmdToSite(Users.Roles.UserToken ut, int SysCmdId, DateTime ExecuteAfter, int SiteId, ref Exception myExc)
        {
            // The site-scoped permission is checked against the site id itself.
            if (!ut.DoesTokenAllow(Users.Roles.RolePerms.EditSiteSystemCommands, SiteId, Users.Roles.RoleAccessType.Site))
                throw new Users.Roles.TokenPermissionException("You do not have permissions to set System Commands on this Site.");

            int[] kioskIDs = Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, false);
            return ApplyCmdToKioskIds(kioskIDs, SysCmdId, ExecuteAfter, ref myExc);
        }

        public static bool ApplySysCmdToGroup(Users.Roles.UserToken ut, int SysCmdId, DateTime ExecuteAfter, int GroupId, ref Exception myExc)
        {
            // Group scope uses its own permission, checked against the group id.
            if (!ut.DoesTokenAllow(Users.Roles.RolePerms.EditGroupSystemCommands, GroupId, Users.Roles.RoleAccessType.Group))
                throw new Users.Roles.TokenPermissionException("You do not have permissions to set System Commands on this Group.");

            int[] kioskIDs = Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, false);
            return ApplyCmdToKioskIds(kioskIDs, SysCmdId, ExecuteAfter, ref myExc);
        }

        public static bool ApplySysCmdToProject(Users.Roles.UserToken ut, int SysCmdId, DateTime ExecuteAfter, int ProjectId, ref Exception myExc)
        {
            // Projects are gated by the kiosk permission at project scope, the same check
            // ApplySysCmdToKiosk makes.
            if (!ut.DoesTokenAllow(Users.Roles.RolePerms.EditKioskSystemCommands, ProjectId, Users.Roles.RoleAccessType.Project))
                throw new Users.Roles.TokenPermissionException("You do not have permissions to set System Commands on this Project.");

            int[] kioskIDs = Projects.UtilityFunctions.GetKioskIdsForProjId(ProjectId, false);
            return ApplyCmdToKioskIds(kioskIDs, SysCmdId, ExecuteAfter, ref myExc);
        }

        public static bool ApplySysCmdToKiosk(Users.Roles.UserToken ut, int SysCmdId, DateTime ExecuteAfter, int KioskId, ref Exception myExc)
        {
            // A kiosk has no scope of its own here, so the check is made against the project that
            // contains it; permission on a project therefore covers each of its kiosks.
            int ProjectId = Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId);
            if (!ut.DoesTokenAllow(Users.Roles.RolePerms.EditKioskSystemCommands, ProjectId, Users.Roles.RoleAccessType.Project))
                throw new Users.Roles.TokenPermissionException("You do not have permissions to set System Commands on this Kiosk.");

            // A one-element array lets the single kiosk go through the same path as the group
            // cases.
            int[] kioskIDs = new int[] { KioskId };
            return ApplyCmdToKioskIds(kioskIDs, SysCmdId, ExecuteAfter, ref myExc);
        }
    }
} // END namespace serverlib.Kiosks.SystemCommands
