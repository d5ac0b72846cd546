/*
 * Defines the permissions that roles hold, as an enum backed by long in which every member has a
 * hand-written number and a brace-wrapped GUID string given through StringValue. The numbers are
 * set explicitly rather than left to automatic counting, so moving a member or a whole region
 * changes nothing about its number. Regions group members by scope (system, site, group and
 * project), but several members sit in a region whose title does not match their kind. Each scope
 * repeats a similar pattern of edit, report, screenshot, MTBF and uptime entries.
 */
using System;

namespace serverlib.Users.Roles {
    /// <summary>
    /// Each permission has a fixed number and a GUID. The GUID strings are the keys used to find
    /// the permission, so a GUID must never change or be reused. Numbers run from 0 to 67 without
    /// gaps and are plain numbers, not flag bits, so a set of permissions cannot be formed by
    /// OR-ing them. New values should be appended after the highest existing number.
    /// </summary>
    public enum RolePerms : long {
        #region system level admin options
        /// <summary>
        /// Zero grants all access, so it is also the value of a default or unset RolePerms, which
        /// gives an uninitialized field full rights.
        /// </summary>
        [StringValue( "{0C1A804E-1A76-49c9-96F8-93FD49BF8F0E}" )]
        GODBIT                          = ( long )0, // all access pass
        /// <summary>
        /// Every member's initializer is a cast of a long literal, so each value is exactly the
        /// number shown and does not depend on the entries around it.
        /// </summary>
        [StringValue( "{7F90883B-E914-4316-BF8D-E6AEC0F4676D}" )]
        EditSitesFull                   = ( long )1L,
        [StringValue( "{05F51921-614D-409a-9E6A-85A34FEA60EB}" )]
        EditGlobalSysConfig             = ( long )2L,
        [StringValue( "{A04E960F-A863-4a48-9732-7F89B4EB3C22}" )]
        EditAdminUsers                  = ( long )3L,
        /// <summary>
        /// EditRolesFull at 4 has a site-level counterpart, EditRolesSimple at 12; they are
        /// separate members, and nothing in this enum makes one imply the other.
        /// </summary>
        [StringValue( "{C736FB54-1007-4a80-988D-D881F2789DD8}" )]
        EditRolesFull                   = ( long )4L,
        [StringValue( "{D069D1B5-6D02-494d-8B99-C36EB3A4FD0A}" )]
        ViewServerEvents                = ( long )5L,
        /// <summary>
        /// ConfigAllSysCmds at 6 is the server-wide counterpart of ConfigSiteSysCmds at 23, while
        /// the group and project scopes use EditGroupSystemCommands at 39 and
        /// EditKioskSystemCommands at 50.
        /// </summary>
        [StringValue( "{F6647169-1F38-4f72-A5D0-9103A0CCE896}" )]
        ConfigAllSysCmds                = ( long )6L,
        /// <summary>
        /// ViewServerScreenshots at 7 is the widest of four screenshot permissions; the others are
        /// ViewSiteScreenshots at 25, ViewGroupScreenshots at 41 and ViewProjectScreenshots at 53.
        /// </summary>
        [StringValue( "{E905343B-195A-4cf5-9F2C-3BD766269C65}" )]
        ViewServerScreenshots           = ( long )7L,
        #endregion
        
        #region site level admin options
        /// <summary>
        /// Site-level permissions apply within a single site, while the permissions above apply
        /// across the whole server.
        /// </summary>
        [StringValue( "{D4ADF65C-C25D-41a3-9549-6B4F7D42EE16}" )]
        EditNotificationsSite           = ( long )8L,
        /// <summary>
        /// Failure alert editing appears at two scopes, site at 9 and group at 38.
        /// </summary>
        [StringValue( "{8E4FAFA2-E14A-4f2a-B98C-E9DB14CAC67C}" )]
        EditFailureAlertsSite           = ( long )9L,
        [StringValue( "{B43D2293-4491-465e-BCF7-203A7CFA5A09}" )]
        EditSiteConfig                  = ( long )10L,
        [StringValue( "{516857AE-5E89-461e-9235-EE121FFE95C3}" )]
        EditSiteUsers                   = ( long )11L,
        [StringValue( "{95185E8D-5F97-4763-9F41-EC5232F26970}" )]
        EditRolesSimple                 = ( long )12L,
        /// <summary>
        /// EditProjectsFull at 13 is site-scoped, while narrower project edits such as
        /// EditProjectProperties at 47 sit in the project region.
        /// </summary>
        [StringValue( "{53A57F7D-0543-4f10-9AFF-3339CC9EEAE4}" )]
        EditProjectsFull                = ( long )13L,
        [StringValue( "{38C012FA-6C90-4757-A86C-7B6A138E1401}" )]
        EditSiteRevisions               = ( long )14L,
        [StringValue( "{7B5A43A9-A867-4056-9867-BF57CB43A017}" )]
        EditGroupsFull                  = ( long )15L,
        #endregion

        #region site level report viewing options
        [StringValue( "{F51580CC-FB9B-4713-BE5B-1E6058EF5D58}" )]
        ViewSiteOverviewReport          = ( long )16L,
        [StringValue( "{8E07D79D-D757-4071-9D24-B50F57658D65}" )]
        ViewSiteKioskPropertiesReport   = ( long )17L,
        [StringValue( "{64CE7E91-28B8-4f16-8DFF-1FD566E735CA}" )]
        ViewSiteTraversalReport         = ( long )18L,
        [StringValue( "{213BCF0E-827C-4f3a-9514-6E3EDE0839E3}" )]
        ViewSiteSessionStatsReport      = ( long )19L,
        [StringValue( "{E3CA2A56-17E5-43df-9BE5-E60D58E7E13D}" )]
        ViewSitePageStatsReport         = ( long )20L,
        /// <summary>
        /// This report region also holds entries that edit or configure: EditSiteSystemCommands at
        /// 21, ConfigSiteSysCmds at 23, EditStatsCategoryRules at 24, and the MTBF edits at 27 and
        /// 28. Region titles therefore do not separate viewing from editing.
        /// </summary>
        [StringValue( "{D8F9DBA7-735D-46d2-A7C3-4AAF21FCC15F}" )]
        EditSiteSystemCommands          = ( long )21L,
        [StringValue( "{E7586EDC-13A4-4414-A664-7E66497263F6}" )]
        ViewSiteSessionPageListReport   = ( long )22L,
        [StringValue( "{FC1BC7B3-8D19-4c6b-A78A-3354A5E5CA9E}" )]
        ConfigSiteSysCmds               = ( long )23L,
        [StringValue( "{95A88F6A-E17C-44c2-B069-CDDBCE00F7D8}" )]
        EditStatsCategoryRules          = ( long )24L,
        [StringValue( "{7F9DC751-C88D-4d75-846C-E0F3E4D16ED5}" )]
        ViewSiteScreenshots             = ( long )25L,
        [StringValue( "{52A941E1-126C-4184-BCDB-BC1E1E9B2AAD}" )]
        ViewSiteAppLogReport            = ( long )26L,
        /// <summary>
        /// EditMTBFComponentTypes at 27 has no scope in its name and no group or project
        /// counterpart, unlike the kiosk-component edits at 28, 43 and 54.
        /// </summary>
        [StringValue( "{C7991010-F641-472d-8D6F-867AA33741BE}" )]
        EditMTBFComponentTypes          = ( long )27L,
        [StringValue( "{48574F85-C0B7-4b5d-9B49-1B853BCC10FF}" )]
        EditSiteMTBFKioskComponents     = ( long )28L,
        [StringValue( "{96437696-6748-4572-8AC2-5BCA91E9B2EA}" )]
        ViewSiteMTBFKioskCompStatus     = ( long )29L,
        /// <summary>
        /// The uptime chart appears once per scope: site at 30, group at 45 and project at 67.
        /// </summary>
        [StringValue( "{DE6A20A3-FC9D-416a-9FB6-9A40A9610DDE}" )]
        ViewSiteUptimeChart             = ( long )30L,
        #endregion

        #region group level admin permissions
        /// <summary>
        /// Group-level permissions are numbered after the site-level report permissions, so their
        /// order does not follow their scope.
        /// </summary>
        [StringValue( "{95022E5F-8337-4f47-BEB8-7CDBBA5A3675}" )]
        EditGroupSettings               = ( long )31L,
        [StringValue("{C62A1F50-1A69-4221-B70C-9EFA1FA642B0}")]
        EditGroupContent                = ( long )32L,
        #endregion

        #region group level report permissions
        /// <summary>
        /// Group report entries 33 to 36 mirror site entries 16, 18, 19 and 20. The site kiosk
        /// properties report at 17 has a project counterpart at 62 but none at group level.
        /// </summary>
        [StringValue( "{A8740BA1-1B7C-4df3-9DB0-391B87759CBA}" )]
        ViewGroupOverviewReport         = ( long )33L,
        [StringValue( "{D6666802-82A9-4de3-BB14-660628E9F461}" )]
        ViewGroupTraversalReport        = ( long )34L,
        [StringValue( "{1F5918DC-D128-40d7-924D-4A178979AF53}" )]
        ViewGroupSessionStatsReport     = ( long )35L,
        [StringValue( "{3366EB5C-9F29-4849-8211-4132C0438421}" )]
        ViewGroupPageStatsReport        = ( long )36L,
        #endregion

        #region group level system commands permission(s)
        [StringValue( "{0BAB1527-57AF-4f51-8D4A-4FBFDD2DD446}" )]
        EditNotificationsGroup          = ( long )37L,
        [StringValue( "{A2287512-21C0-4669-B807-19E3616FC9F4}" )]
        EditFailureAlertsGroup          = ( long )38L,
        [StringValue( "{002C0A88-2824-405a-A15E-5D512D4ECD3E}" )]
        EditGroupSystemCommands         = ( long )39L,
        /// <summary>
        /// From here through 45, the region titled for system commands also holds report,
        /// screenshot, MTBF and uptime entries.
        /// </summary>
        [StringValue( "{A85DE7CB-B55E-4cd6-9C68-858666202D30}" )]
        ViewGroupSessionPageListReport  = ( long )40L,
        [StringValue( "{8E12DCD5-8B46-4d0d-8970-F9424A5B84B8}" )]
        ViewGroupScreenshots            = ( long )41L,
        [StringValue( "{0D3DAE33-48FE-4d68-8635-EBFCC13CBEFA}" )]
        ViewGroupAppLogReport           = ( long )42L,
        [StringValue( "{FC2F228E-2AB7-4381-B12F-9CDEA5CB75B4}" )]
        EditGroupMTBFKioskComponents    = ( long )43L,
        [StringValue( "{70594595-4F4F-41c8-BC22-054F95722FED}" )]
        ViewGroupMTBFKioskCompStatus    = ( long )44L,
        [StringValue( "{6D174C24-E602-4434-94F7-8A5076056C45}" )]
        ViewGroupUptimeChart            = ( long )45L,
        #endregion

        #region project level admin options
        [StringValue( "{9FB28E6E-3FA8-4ce9-A345-D75F1E3A8D55}" )]
        EditProjectKioskRevisions       = ( long )46L,
        [StringValue( "{5932AD31-AF6B-4c2b-91AF-FDC6DC82F720}" )]
        EditProjectProperties           = ( long )47L,
        [StringValue( "{9A3B00A8-D551-4314-BC86-547204C14A11}" )]
        EditKiosksFull                  = ( long )48L,
        #endregion

        #region project level system commands
        /// <summary>
        /// Project-level command permissions continue the same unbroken numbering and are not
        /// grouped by range.
        /// </summary>
        [StringValue( "{2505F80E-43A6-4325-A996-E20BD212C8AF}" )]
        EditFailureMgr                  = (long)49L,
        [StringValue( "{2552EB4E-F8CF-4cc8-BE2E-E3C90CFC1DA5}" )]
        EditKioskSystemCommands         = ( long)50L,
        [StringValue( "{63D0EBCD-008B-4060-92E5-3E34355F7E4F}" )]
        EditEmailAlerts                 = ( long)51L,
        [StringValue( "{91D5EAEB-5FE7-44b6-B87A-3CAC4F403E99}" )]
        EditIgnoreStrings               = ( long)52L,
        [StringValue( "{156F3788-7833-4add-A631-FD0896C7E425}" )]
        ViewProjectScreenshots          = ( long)53L,
        [StringValue( "{02D860B1-73B7-40ce-8896-5A60590AED24}" )]
        EditProjectMTBFKioskComponents  = ( long)54L,
        [StringValue( "{7D193CDA-C8D4-40cc-8772-B1DFA4FE0B98}" )]
        ViewProjectMTBFKioskCompStatus  = ( long)55L,
        /// <summary>
        /// Entries 56 to 60 cover kiosk history, failure history, events and heartbeats, and they
        /// sit in the project command region even though their names refer to kiosks.
        /// </summary>
        [StringValue( "{13EAD90B-5426-421b-9193-787ABA10C097}" )]
        ViewKioskHistoryReports         = ( long)56L,
        [StringValue( "{68A13C4F-9235-4628-9C2A-EAC15D3BC837}" )]
        ViewKioskFailureHistory         = ( long)57L,
        /// <summary>
        /// ViewProjectKioskSessionStatsReport at 58 sits apart from the other project report
        /// entries, which run from 61 to 67.
        /// </summary>
        [StringValue( "{434F0817-FCD5-44b7-B8D4-DD17D11F215D}" )]
        ViewProjectKioskSessionStatsReport = ( long )58L,
        [StringValue( "{8EF1B956-D0A2-4543-99A1-FFDB81C94FFF}" )]
        ViewKioskEvents                 = ( long )59L,
        [StringValue( "{E17CA711-1E5D-4cc8-895E-EE264AAE75F9}" )]
        ViewKioskHeartbeats             = ( long )60L,
        #endregion

        #region project level report permissions
        [StringValue( "{51E00D91-E569-4e32-8AF8-2A9E8D84E350}" )]
        ViewProjectOverviewReport       = ( long )61L,
        [StringValue( "{80310B15-F283-4ca8-9CD1-F34A613337CA}" )]
        ViewProjectKioskPropertiesReport= ( long )62L,
        [StringValue( "{5367F5D0-4312-4dda-A003-638D2373D52B}" )]
        ViewProjectKioskTraversalReport = ( long )63L,
        [StringValue( "{58B4B15C-AFE9-4747-94EA-2632F5B66AC7}" )]
        ViewProjectKioskPageStatsReport = ( long )64L,
        [StringValue( "{4F6D5EBD-4035-426f-AC73-E40DCA4CF145}" )]
        ViewProjectKioskSessionPageListReport = ( long )65L,
        /// <summary>
        /// C# gives a member without an initializer the previous value plus one, so an entry
        /// appended after ViewProjectUptimeChart would still follow on in sequence. An explicit
        /// cast keeps it in the same form as every other entry.
        /// </summary>
        [StringValue( "{B0DCB2EB-E918-47ce-AE03-A94A42EA9B01}" )]
        ViewProjectKioskAppLogReport    = ( long )66L,
        /// <summary>
        /// This is the highest value. The next permission added should take 68.
        /// </summary>
        [StringValue( "{9A98C2A3-AF5D-4db8-9664-356363E0673C}" )]
        ViewProjectUptimeChart          = ( long )67L
        #endregion
    } // enum RolePerms
} // namespace serverlib.Users.Roles
