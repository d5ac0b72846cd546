/*
 * Upgrades the database schema to version 4.3.0 by queuing a long, ordered series of actions on
 * the inherited ActionList and then returning the result of PerformUpdate. The email part replaces
 * the single per-kiosk email table with a shared address list, kiosk, project, group and site link
 * tables, and matching rule tables, and moves the kiosk data across. The permission part replaces
 * bit-mask roles with GUID-keyed permissions, override links between them, per-scope membership
 * tables and per-user custom permission tables. Three ExecuteQuery calls read the old role and
 * assignment data while Run builds the list, and each row they return becomes further queued
 * inserts. Those reads must therefore stay ahead of the queued drops of the columns and tables
 * they read. When the run mode is Create, roles 1 to 4 also get default permission sets chosen by
 * permission type or by a fixed GUID list.
 */
using System;
using System.Collections;
using CreateDB;
using System.Data;
using System.Windows.Forms;

namespace QuaviTec
{
    /// <summary>
    /// The class holds no state of its own: the constructor fixes the target version and Run fills
    /// the inherited ActionList. RolePerms is used both to write the tbl_permissions rows and to
    /// decode old bit masks, always through GetStringValue, so those two uses keep the same GUIDs.
    /// The role 4 GUID list and the six permissions added near the end are written as literal
    /// strings instead, so editing RolePerms does not change them.
    /// </summary>
    class DB_4_3_0 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// These values match the perm_type_id rows inserted into tbl_permtype (1 Server, 2 Site, 3
        /// Project, 4 Group).
        /// </summary>
        internal enum RoleAccessType
        {
            /// <summary>
            /// Server scope. Its tbl_permissions rows are the Server Owner row plus
            /// EditGlobalSysConfig, EditSitesFull, EditAdminUsers and EditRolesFull, five rows in
            /// all.
            /// </summary>
            Server = 1,
            /// <summary>
            /// Site scope. The first block of inserts gives 11 rows of this type, and the site
            /// notification, failure alert and system command permissions added later raise that to
            /// 14.
            /// </summary>
            Site = 2,
            /// <summary>
            /// Project scope, with 15 rows in tbl_permissions. In Create mode, default role 3
            /// receives exactly the permissions of this type.
            /// </summary>
            Project = 3,
            /// <summary>
            /// Group scope. It has six rows from the first block and three added later, nine in
            /// all, and default roles 1 and 2 include them.
            /// </summary>
            Group = 4
        }

        /// <summary>
        /// Each member's value is the bit it had in the old role_bitval and perms_bitval columns,
        /// and its StringValue is the GUID stored in tbl_permissions. For example, 0x2000000000 is
        /// bit 37.
        /// </summary>
        internal enum RolePerms : long
        {
            /// <summary>
            /// Bit 0, a server-type permission. It is the overrider in more links than any other
            /// permission: ten in the main link list plus three added later, for site
            /// notifications, site failure alerts and site system commands.
            /// </summary>
            [StringValue("{7F90883B-E914-4316-BF8D-E6AEC0F4676D}")]
            EditSitesFull = 0x01,
            /// <summary>
            /// Bit 1, a server-type permission. No link row names it on either side, so holding it
            /// implies no other permission through tbl_permission_links.
            /// </summary>
            [StringValue("{05F51921-614D-409a-9E6A-85A34FEA60EB}")]
            EditGlobalSysConfig = 0x02,
            /// <summary>
            /// Bit 2, a server-type permission. Like EditGlobalSysConfig, it takes part in no
            /// permission link.
            /// </summary>
            [StringValue("{A04E960F-A863-4a48-9732-7F89B4EB3C22}")]
            EditAdminUsers = 0x04,
            /// <summary>
            /// Bit 3. Its only link makes it the overrider of EditRolesSimple, which gives
            /// server-level role editing the site-level role permission as well.
            /// </summary>
            [StringValue("{C736FB54-1007-4a80-988D-D881F2789DD8}")]
            EditRolesFull = 0x08,
            /// <summary>
            /// Bit 8. Bits 4 to 7 belong to no member, so an old bitval that uses only those bits
            /// matches nothing in the flag loops and converts to no permission rows, unless it is
            /// -1.
            /// </summary>
            [StringValue("{B43D2293-4491-465e-BCF7-203A7CFA5A09}")]
            EditSiteConfig = 0x100,
            /// <summary>
            /// Bit 9, a site-type permission. EditSitesFull lists it as an overridee.
            /// </summary>
            [StringValue("{516857AE-5E89-461e-9235-EE121FFE95C3}")]
            EditSiteUsers = 0x200,
            /// <summary>
            /// Bit 10. Its only link makes it the overridee of EditRolesFull.
            /// </summary>
            [StringValue("{95185E8D-5F97-4763-9F41-EC5232F26970}")]
            EditRolesSimple = 0x400,
            /// <summary>
            /// Bit 11. Its row is typed as a site permission (perm_type 2), yet it overrides five
            /// project-type permissions: properties, kiosk revisions, kiosks, failure manager and
            /// email alerts.
            /// </summary>
            [StringValue("{53A57F7D-0543-4f10-9AFF-3339CC9EEAE4}")]
            EditProjectsFull = 0x800,
            /// <summary>
            /// Bit 12, a site-type permission and an overridee of EditSitesFull.
            /// </summary>
            [StringValue("{38C012FA-6C90-4757-A86C-7B6A138E1401}")]
            EditSiteRevisions = 0x1000,
            /// <summary>
            /// Bit 13. It overrides the six group permissions in the main link list and, later,
            /// group notifications, group failure alerts and group system commands.
            /// </summary>
            [StringValue("{7B5A43A9-A867-4056-9867-BF57CB43A017}")]
            EditGroupsFull = 0x2000,
            /// <summary>
            /// Bit 14, the last member of the low block. Bit 15 carries no member.
            /// </summary>
            [StringValue("{F51580CC-FB9B-4713-BE5B-1E6058EF5D58}")]
            ViewSiteOverviewReport = 0x4000,


            /// <summary>
            /// Its tbl_permissions row has the same perm_name as ViewProjectKioskPropertiesReport.
            /// Only the GUID and perm_type (2 here, 3 for the project one) tell the two rows apart.
            /// </summary>
            [StringValue("{8E07D79D-D757-4071-9D24-B50F57658D65}")]
            ViewSiteKioskPropertiesReport = 0x2000000000,
            /// <summary>
            /// Bit 38, a site-type report permission, overridden by EditSitesFull.
            /// </summary>
            [StringValue("{64CE7E91-28B8-4f16-8DFF-1FD566E735CA}")]
            ViewSiteTraversalReport = 0x4000000000,
            /// <summary>
            /// Bit 42. The site-level report members sit in scattered high bits, not next to each
            /// other.
            /// </summary>
            [StringValue("{213BCF0E-827C-4f3a-9514-6E3EDE0839E3}")]
            ViewSiteSessionStatsReport = 0x40000000000,
            /// <summary>
            /// Bit 43, the last of the five site reports that EditSitesFull overrides.
            /// </summary>
            [StringValue("{E3CA2A56-17E5-43df-9BE5-E60D58E7E13D}")]
            ViewSitePageStatsReport = 0x80000000000,
            /// <summary>
            /// Bit 32, the lowest member that needs the long underlying type, because an int cannot
            /// hold this flag. Its row is group-typed, perm_type 4.
            /// </summary>
            [StringValue("{95022E5F-8337-4f47-BEB8-7CDBBA5A3675}")]
            EditGroupSettings = 0x100000000,
            /// <summary>
            /// Bit 33, a group-type permission overridden by EditGroupsFull.
            /// </summary>
            [StringValue("{C62A1F50-1A69-4221-B70C-9EFA1FA642B0}")]
            EditGroupContent = 0x200000000,
            /// <summary>
            /// Bit 34. Its tbl_permissions description contains an apostrophe inside the
            /// single-quoted literal.
            /// </summary>
            [StringValue("{A8740BA1-1B7C-4df3-9DB0-391B87759CBA}")]
            ViewGroupOverviewReport = 0x400000000,
            /// <summary>
            /// Bit 39, a group-type report permission.
            /// </summary>
            [StringValue("{D6666802-82A9-4de3-BB14-660628E9F461}")]
            ViewGroupTraversalReport = 0x8000000000,
            /// <summary>
            /// Bit 41, a group-type report permission.
            /// </summary>
            [StringValue("{1F5918DC-D128-40d7-924D-4A178979AF53}")]
            ViewGroupSessionStatsReport = 0x20000000000,
            /// <summary>
            /// Bit 44, the last group report that EditGroupsFull overrides in the main link list.
            /// </summary>
            [StringValue("{3366EB5C-9F29-4849-8211-4132C0438421}")]
            ViewGroupPageStatsReport = 0x100000000000,


            /// <summary>
            /// Bit 16. Bits 16 to 21 form the contiguous block of project-level edit permissions.
            /// </summary>
            [StringValue("{9FB28E6E-3FA8-4ce9-A345-D75F1E3A8D55}")]
            EditProjectKioskRevisions = 0x10000,
            /// <summary>
            /// Bit 17. Its row is named Edit Project Configuration, and EditProjectsFull overrides
            /// it.
            /// </summary>
            [StringValue("{5932AD31-AF6B-4c2b-91AF-FDC6DC82F720}")]
            EditProjectProperties = 0x20000,
            /// <summary>
            /// Bit 18. It is the overridee of EditProjectsFull and the overrider of ten
            /// permissions: nine kiosk or project views plus EditKioskSystemCommands.
            /// </summary>
            [StringValue("{9A3B00A8-D551-4314-BC86-547204C14A11}")]
            EditKiosksFull = 0x40000,
            /// <summary>
            /// Bit 19. EditProjectsFull and, later, the site-level failure alert permission both
            /// override it, and it overrides ViewKioskFailureHistory.
            /// </summary>
            [StringValue("{2505F80E-43A6-4325-A996-E20BD212C8AF}")]
            EditFailureMgr = 0x80000,
            /// <summary>
            /// Bit 20. EditKiosksFull overrides it, and so does the site-level system command
            /// permission added near the end.
            /// </summary>
            [StringValue("{2552EB4E-F8CF-4cc8-BE2E-E3C90CFC1DA5}")]
            EditKioskSystemCommands = 0x100000,
            /// <summary>
            /// Bit 21. Bits 22 to 26 carry no member.
            /// </summary>
            [StringValue("{63D0EBCD-008B-4060-92E5-3E34355F7E4F}")]
            EditEmailAlerts = 0x200000,
            /// <summary>
            /// Bit 27, the first of the project-type view flags at 27 and above.
            /// </summary>
            [StringValue("{13EAD90B-5426-421b-9193-787ABA10C097}")]
            ViewKioskHistoryReports = 0x8000000,
            /// <summary>
            /// Bit 28. Two links reach it, one from EditKiosksFull and one from EditFailureMgr.
            /// </summary>
            [StringValue("{68A13C4F-9235-4628-9C2A-EAC15D3BC837}")]
            ViewKioskFailureHistory = 0x10000000,
            /// <summary>
            /// Bit 29, a project-type permission.
            /// </summary>
            [StringValue("{434F0817-FCD5-44b7-B8D4-DD17D11F215D}")]
            ViewProjectKioskSessionStatsReport = 0x20000000,
            /// <summary>
            /// Bit 30, a project-type permission overridden by EditKiosksFull.
            /// </summary>
            [StringValue("{8EF1B956-D0A2-4543-99A1-FFDB81C94FFF}")]
            ViewKioskEvents = 0x40000000,
            /// <summary>
            /// Bit 31. Because the enum is long, 0x80000000 stays a positive value, not the sign
            /// bit of an int.
            /// </summary>
            [StringValue("{E17CA711-1E5D-4cc8-895E-EE264AAE75F9}")]
            ViewKioskHeartbeats = 0x80000000,
            /// <summary>
            /// Bit 35, a project-type permission.
            /// </summary>
            [StringValue("{51E00D91-E569-4e32-8AF8-2A9E8D84E350}")]
            ViewProjectOverviewReport = 0x800000000,
            /// <summary>
            /// Bit 36, a project-type permission overridden by EditKiosksFull.
            /// </summary>
            [StringValue("{80310B15-F283-4ca8-9CD1-F34A613337CA}")]
            ViewProjectKioskPropertiesReport = 0x1000000000,
            /// <summary>
            /// Bit 40, a project-type permission.
            /// </summary>
            [StringValue("{5367F5D0-4312-4dda-A003-638D2373D52B}")]
            ViewProjectKioskTraversalReport = 0x10000000000,
            /// <summary>
            /// Bit 45, the highest member. Together the 36 members use bits 0 to 3, 8 to 14, 16 to
            /// 21 and 27 to 45.
            /// </summary>
            [StringValue("{58B4B15C-AFE9-4747-94EA-2632F5B66AC7}")]
            ViewProjectKioskPageStatsReport = 0x200000000000,
        }

        // This perm has "-1" bit value, which means "all"...
        private const string GodBitGuid = "{0C1A804E-1A76-49c9-96F8-93FD49BF8F0E}";

        /// <summary>
        /// Marks this step as schema version 4.3.0.
        /// </summary>
        public DB_4_3_0()
            : base(4, 3, 0)
        {
        }

        // === BEGIN DATABASE STRUCTURE CHANGES ===

        #region [     CLASSES     ]

        public class AddPermLinkRowInsertActionEx : AddPermLinkRowInsertAction
        {
            /// <summary>
            /// This converts the two enum members into their StringValue GUIDs for the base link
            /// action.
            /// </summary>
            public AddPermLinkRowInsertActionEx(RolePerms overrider, RolePerms overridee) : base(overrider.GetStringValue(), overridee.GetStringValue()) {}
        }

        #endregion

        /// <summary>
        /// Every step is queued on ActionList, and the queue is executed by PerformUpdate in the
        /// order it was built. Tables, permissions and links must therefore be added before
        /// anything that references them.
        /// </summary>
        public bool Run()
        {
            // Get rid of bogus tbl_failtypes_group record id=100 "Availability Monitoring"
            base.ActionList.Add(new RowDataUpdate(
                "tbl_failtypes_group",
                "fail_group_desc",
                "'Availability Monitoring'",
                "fail_group_id=100"));


            #region [     EMAIL     ]

            // 2010-09-07: 3b2.6.2 Emails
            // Have to create the new email base lists first for FK purposes...
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_email_address"
                , new ColumnDef[] {
                    new PriKeyIntColDef("email_address_id", true, "PK_tbl_email_address"),
                    new ColumnDef("email_address", COLTYPE.COLTYPE_ASTRING, 80, false)
                })
            ));
            // This is a unique index on the address, so inserting the same address twice fails.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_email_address_email_address", "tbl_email_address",
                    true, true,
                    "email_address"));
            #region [     tbl_email_kiosk     ]
            // Links a kiosk to an address, and both columns are required. Of the four link tables,
            // only this one is filled from old data below; the project, group and site link tables
            // start empty.
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_email_kiosk"
                , new ColumnDef[] {
                    new PriKeyIntColDef("email_kiosk_id", true, "PK_tbl_email_kiosk"),
                    new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("email_address_id", COLTYPE.COLTYPE_INT, 0, false)
                })
            ));
            // This index is not flagged unique, so a kiosk may be linked to several addresses.
            // Pairs end up unique only because of the GROUP BY in the migration insert further
            // down.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_email_kiosk_kiosk_id", "tbl_email_kiosk",
                    "kiosk_id"));
            // Indexes the address side, so the link rows for one address can be found without
            // scanning every kiosk.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_email_kiosk_email_address_id", "tbl_email_kiosk",
                    "email_address_id"));
            // References tbl_kiosk, which must already exist in the database being upgraded.
            base.ActionList.Add(new FKConstraintAddAction("tbl_email_kiosk",
                "FK_tbl_email_kiosk_tbl_kiosk", "kiosk_id", "tbl_kiosk",
                "kiosk_id", true, true));
            // This constraint needs tbl_email_address, which is why the address table and its
            // unique index are queued before all four link tables.
            base.ActionList.Add(new FKConstraintAddAction("tbl_email_kiosk",
                "FK_tbl_email_kiosk_tbl_email_address", "email_address_id", "tbl_email_address",
                "email_address_id", true, true));
            #endregion
            #region [     tbl_email_project     ]
            // Same shape as tbl_email_kiosk but keyed on project_id. Nothing in this upgrade
            // copies rows into it.
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_email_project"
                , new ColumnDef[] {
                    new PriKeyIntColDef("email_project_id", true, "PK_tbl_email_project"),
                    new ColumnDef("project_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("email_address_id", COLTYPE.COLTYPE_INT, 0, false)
                })
            ));
            // Non-unique index on the project side of the link.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_email_project_project_id", "tbl_email_project",
                    "project_id"));
            // Non-unique index on the address side of the project link.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_email_project_email_address_id", "tbl_email_project",
                    "email_address_id"));
            // The project id must name an existing tbl_project row.
            base.ActionList.Add(new FKConstraintAddAction("tbl_email_project",
                "FK_tbl_email_project_tbl_project", "project_id", "tbl_project",
                "project_id", true, true));
            // Requires the address table created at the start of the email section.
            base.ActionList.Add(new FKConstraintAddAction("tbl_email_project",
                "FK_tbl_email_project_tbl_email_address", "email_address_id", "tbl_email_address",
                "email_address_id", true, true));
            #endregion
            #region [     tbl_email_group     ]
            // Same shape again, keyed on group_id, and also created empty.
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_email_group"
                , new ColumnDef[] {
                    new PriKeyIntColDef("email_group_id", true, "PK_tbl_email_group"),
                    new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("email_address_id", COLTYPE.COLTYPE_INT, 0, false)
                })
            ));
            // Non-unique index on the group side of the link.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_email_group_group_id", "tbl_email_group",
                    "group_id"));
            // Non-unique index on the address side of the group link.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_email_group_email_address_id", "tbl_email_group",
                    "email_address_id"));
            // The group id must name an existing tbl_group row.
            base.ActionList.Add(new FKConstraintAddAction("tbl_email_group",
                "FK_tbl_email_group_tbl_group", "group_id", "tbl_group",
                "group_id", true, true));
            // Requires the address table created at the start of the email section.
            base.ActionList.Add(new FKConstraintAddAction("tbl_email_group",
                "FK_tbl_email_group_tbl_email_address", "email_address_id", "tbl_email_address",
                "email_address_id", true, true));
            #endregion
            #region [     tbl_email_site     ]
            // Same shape again, keyed on site_id, and also created empty.
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_email_site"
                , new ColumnDef[] {
                    new PriKeyIntColDef("email_site_id", true, "PK_tbl_email_site"),
                    new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("email_address_id", COLTYPE.COLTYPE_INT, 0, false)
                })
            ));
            // Non-unique index on the site side of the link.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_email_site_site_id", "tbl_email_site",
                    "site_id"));
            // Non-unique index on the address side of the site link.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_email_site_email_address_id", "tbl_email_site",
                    "email_address_id"));
            // The site id must name an existing tbl_site row.
            base.ActionList.Add(new FKConstraintAddAction("tbl_email_site",
                "FK_tbl_email_site_tbl_site", "site_id", "tbl_site",
                "site_id", true, true));
            // Requires the address table created at the start of the email section.
            base.ActionList.Add(new FKConstraintAddAction("tbl_email_site",
                "FK_tbl_email_site_tbl_email_address", "email_address_id", "tbl_email_address",
                "email_address_id", true, true));
            #endregion

            #region [     tbl_emailrules_kiosk     ]
            // Each rule row belongs to one kiosk/address link through email_kiosk_id, the only
            // required column besides the key. The other eight columns keep the names of the
            // tbl_kiosk_email columns and are copied from them one for one.
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_emailrules_kiosk"
                , new ColumnDef[] {
                    new PriKeyIntColDef("emailrules_kiosk_id", true, "PK_tbl_emailrules_kiosk"),
                    new ColumnDef("email_kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("use_string_match", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("substring_match", COLTYPE.COLTYPE_ASTRING, 50, true),
                    new ColumnDef("event_type_info", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("event_type_warning", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("event_type_error", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("hb_miss", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("sms_device", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("statuschg_email", COLTYPE.COLTYPE_BIT, 0, true)
                })
            ));
            // Non-unique, because one link can own several rules, as the migration does when a
            // kiosk had the same address more than once.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_emailrules_kiosk_email_kiosk_id", "tbl_emailrules_kiosk",
                    "email_kiosk_id"));
            // The link table must exist before this constraint, which is why all four link tables
            // are queued ahead of any rule table.
            base.ActionList.Add(new FKConstraintAddAction("tbl_emailrules_kiosk",
                "FK_tbl_emailrules_kiosk_tbl_email_kiosk", "email_kiosk_id", "tbl_email_kiosk",
                "email_kiosk_id", true, true));
            #endregion
            #region [     tbl_emailrules_project     ]
            // Same eight rule columns as the kiosk rule table, attached to a project link. It
            // starts empty.
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_emailrules_project"
                , new ColumnDef[] {
                    new PriKeyIntColDef("emailrules_project_id", true, "PK_tbl_emailrules_project"),
                    new ColumnDef("email_project_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("use_string_match", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("substring_match", COLTYPE.COLTYPE_ASTRING, 50, true),
                    new ColumnDef("event_type_info", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("event_type_warning", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("event_type_error", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("hb_miss", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("sms_device", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("statuschg_email", COLTYPE.COLTYPE_BIT, 0, true)
                })
            ));
            // Non-unique index on the owning project link.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_emailrules_project_email_project_id", "tbl_emailrules_project",
                    "email_project_id"));
            // The rule must point at an existing tbl_email_project row.
            base.ActionList.Add(new FKConstraintAddAction("tbl_emailrules_project",
                "FK_tbl_emailrules_kiosk_tbl_email_project", "email_project_id", "tbl_email_project",
                "email_project_id", true, true));
            #endregion
            #region [     tbl_emailrules_group     ]
            // Same rule columns again, attached to a group link, and created empty.
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_emailrules_group"
                , new ColumnDef[] {
                    new PriKeyIntColDef("emailrules_group_id", true, "PK_tbl_emailrules_group"),
                    new ColumnDef("email_group_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("use_string_match", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("substring_match", COLTYPE.COLTYPE_ASTRING, 50, true),
                    new ColumnDef("event_type_info", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("event_type_warning", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("event_type_error", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("hb_miss", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("sms_device", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("statuschg_email", COLTYPE.COLTYPE_BIT, 0, true)
                })
            ));
            // Non-unique index on the owning group link.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_emailrules_group_email_group_id", "tbl_emailrules_group",
                    "email_group_id"));
            // The rule must point at an existing tbl_email_group row.
            base.ActionList.Add(new FKConstraintAddAction("tbl_emailrules_group",
                "FK_tbl_emailrules_group_tbl_email_group", "email_group_id", "tbl_email_group",
                "email_group_id", true, true));
            #endregion
            #region [     tbl_emailrules_site     ]
            // Same rule columns again, attached to a site link, and created empty.
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_emailrules_site"
                , new ColumnDef[] {
                    new PriKeyIntColDef("emailrules_site_id", true, "PK_tbl_emailrules_site"),
                    new ColumnDef("email_site_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("use_string_match", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("substring_match", COLTYPE.COLTYPE_ASTRING, 50, true),
                    new ColumnDef("event_type_info", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("event_type_warning", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("event_type_error", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("hb_miss", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("sms_device", COLTYPE.COLTYPE_BIT, 0, true),
                    new ColumnDef("statuschg_email", COLTYPE.COLTYPE_BIT, 0, true)
                })
            ));
            // The indexed column is email_site_id, the site link key.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_emailrules_site_email_group_id", "tbl_emailrules_site",
                    "email_site_id"));
            // The rule must point at an existing tbl_email_site row. This is the last object
            // queued before the kiosk data migration, which needs every email table in place.
            base.ActionList.Add(new FKConstraintAddAction("tbl_emailrules_site",
                "FK_tbl_emailrules_site_tbl_email_site", "email_site_id", "tbl_email_site",
                "email_site_id", true, true));
            #endregion

            // Collect the distinct email addresses from tbl_kiosk_email
            base.ActionList.Add(new RowDataInsertAction(
                "tbl_email_address",
                new string[] { "email_address" },
                "select distinct email_address from tbl_kiosk_email " +
                " where email_address <> '' and email_address is not null " +
                " and kiosk_id in (select kiosk_id from tbl_kiosk)"));
            // Add a column for the email_address_id column to tbl_kiosk_email
            base.ActionList.Add(new ColumnAddAction(
                "tbl_kiosk_email", new ColumnDef("email_address_id", COLTYPE.COLTYPE_INT, 0, true)));
            // Each kiosk/email row gets its address id from the distinct list. Rows whose address
            // was filtered out of that list (empty, NULL) or whose kiosk is unknown keep a NULL id.
            base.ActionList.Add(new RowDataUpdate(
                "tbl_kiosk_email",
                "email_address_id",
                "(select email_address_id from tbl_email_address ea where ea.email_address = tbl_kiosk_email.email_address" +
                " and tbl_kiosk_email.kiosk_id in (select kiosk_id from tbl_kiosk))"));
            // Insert all kiosk/email_address pairs; rows with a NULL id are not carried over
            base.ActionList.Add(new RowDataInsertAction(
                "tbl_email_kiosk",
                new string[] { "kiosk_id", "email_address_id" },
                "select kiosk_id, email_address_id from tbl_kiosk_email k where email_address_id is not null group by kiosk_id, email_address_id"));
            // Each old tbl_kiosk_email row with an address id becomes one rule row, linked through
            // its kiosk/address pair. For example, two old rows for the same kiosk and address give
            // one tbl_email_kiosk row and two rule rows pointing at it.
            base.ActionList.Add(new RowDataInsertAction(
                "tbl_emailrules_kiosk",
                new string[] { "email_kiosk_id", "use_string_match", "substring_match", "event_type_info",
                    "event_type_warning", "event_type_error", "hb_miss", "sms_device", "statuschg_email" },
                "select (select email_kiosk_id from tbl_email_kiosk ek where (ek.kiosk_id = ke.kiosk_id) " +
                                                                    " and (ek.email_address_id = ke.email_address_id)), " +
                                " use_string_match, substring_match, event_type_info, event_type_warning, " +
                                " event_type_error, hb_miss, sms_device, statuschg_email " +
                    "from tbl_kiosk_email ke where ke.email_address_id is not null"));
            // The old table is dropped only after both the address list and the rules have been
            // copied out of it.
            base.ActionList.Add(new TableDropAction(
    		"tbl_kiosk_email"));

            #endregion

            #region [     PERMS     ]

            // Start going down the rabbit hole...Permissions and roles...
            // Create tbl_permtype
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_permtype", new ColumnDef[] {
                    new PriKeyIntColDef("perm_type_id", false, "PK_tbl_permtype"),
                    new ColumnDef("perm_type_name", COLTYPE.COLTYPE_ASTRING, 10, false),
                    })
                ));
            // Fill it
            base.ActionList.Add(new RowDataInsertAction("tbl_permtype",
                new string[] { "perm_type_id", "perm_type_name" },
                new string[] { "1", "'Server'" }));
            // perm_type_id is written as a literal, not generated, so the values 1 to 4 match the
            // literals used by the tbl_permissions rows and by the default role conditions.
            base.ActionList.Add(new RowDataInsertAction("tbl_permtype",
                new string[] { "perm_type_id", "perm_type_name" },
                new string[] { "2", "'Site'" }));
            // Type 3 is the type default role 3 receives in Create mode.
            base.ActionList.Add(new RowDataInsertAction("tbl_permtype",
                new string[] { "perm_type_id", "perm_type_name" },
                new string[] { "3", "'Project'" }));
            // Type 4 must exist before any group permission row references it.
            base.ActionList.Add(new RowDataInsertAction("tbl_permtype",
                new string[] { "perm_type_id", "perm_type_name" },
                new string[] { "4", "'Group'" }));

            // Create tbl_permissions
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_permissions", new ColumnDef[] {
                    new ColumnDef("perm_guid", COLTYPE.COLTYPE_ASTRING, 40, false, null, null, false, true, "PK_tbl_permissions"),
                    new ColumnDef("perm_name", COLTYPE.COLTYPE_ASTRING, 50, false),
                    new ColumnDef("perm_desc", COLTYPE.COLTYPE_ASTRING, 255, false),
                    new ColumnDef("perm_type", COLTYPE.COLTYPE_INT, 0, false),
                    })
                ));
            // Supports the perm_type filters in the default role inserts near the end.
            base.ActionList.Add(new IndexAddAction(
                "IX_tbl_permissions_perm_type", "tbl_permissions", "perm_type"));
            // Every permission row must name one of the four tbl_permtype rows, which is why those
            // rows are queued first.
            base.ActionList.Add(new FKConstraintAddAction("tbl_permissions",
                "FK_tbl_permissions_tbl_permtype", "perm_type", "tbl_permtype",
                "perm_type_id", true, true));
            // Fill it
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + GodBitGuid + "'", "'Server Owner'",
                    "'GRANTS A USER FULL PERMISSIONS ON THE SERVER.  THIS PERMISSION OVERRIDES ALL OTHER PERMISSIONS.'", "1" }));
            // GetStringValue yields the bare GUID, so it is wrapped in single quotes to make an
            // SQL string literal. The name and description literals carry their own quotes.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditGlobalSysConfig.GetStringValue() + "'", "'Edit Server Configuration'", "'Allows a user to modify the server configuration (global to all sites).'", "1" }));      // +
            // Each row is typed by its scope, and this kiosk history view is type 3, like every
            // kiosk and project permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewKioskHistoryReports.GetStringValue() + "'", "'View Kiosk Update History'", "'Allows a user to view the update history for a kiosk.'", "3" }));     // new
            // Group-typed session report permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewGroupSessionStatsReport.GetStringValue() + "'", "'View Group Session Stats Report'", "'Allows a user to view the group-level session statistics report.'", "4" }));   // new
            // Site-typed session report permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewSiteSessionStatsReport.GetStringValue() + "'", "'View Site Session Stats Report'", "'Allows a user to view the site-level session statistics report.'", "2" })); // new
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditFailureMgr.GetStringValue() + "'", "'Edit Failure Manager'", "'Allows a user to modify thresholds and severity levels for their project in the failure manager.'", "3" }));        // +
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditKioskSystemCommands.GetStringValue() + "'", "'Edit Kiosk System Commands'", "'Allows a user to modify the system command queue for a kiosk.'", "3" }));       // +
            // Group-typed page report permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewGroupPageStatsReport.GetStringValue() + "'", "'View Group Stats Report'", "'Allows a user to view the group-level page statistics report.'", "4" })); // new
            // Site-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditSiteRevisions.GetStringValue() + "'", "'Edit Site Revisions'", "'Allows a user to modify components, revisions, and revision items for a site.'", "2" }));      // +
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewProjectKioskSessionStatsReport.GetStringValue() + "'", "'View Project and Kiosk Session Stats Report'", "'Allows a user to view the project-level and kiosk-level session statistics report.'", "3" }));     // new
            // Site-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditSiteUsers.GetStringValue() + "'", "'Edit Site Users'", "'Allows a user to grant privileges and roles pertaining to their site.'", "2" }));              // +
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewProjectOverviewReport.GetStringValue() + "'", "'View Project Overview Report'", "'Allows a user to view the project overview report.'", "3" }));             // new
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewProjectKioskTraversalReport.GetStringValue() + "'", "'View Project and Kiosk Traversal Report'", "'Allows a user to view the project-level and kiosk-level Content traversal report.'", "3" }));// new
            // Typed 2 (site), like the other site-wide edit permissions.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditProjectsFull.GetStringValue() + "'", "'Edit Projects Full'", "'Allows a user to create and delete projects within a site.'", "2" }));              // +
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewProjectKioskPageStatsReport.GetStringValue() + "'", "'View Project and Kiosk Page Stats Report'", "'Allows a user to view the project-level and kiosk-level page statistics report.'", "3" })); // new
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditProjectProperties.GetStringValue() + "'", "'Edit Project Configuration'", "'Allows a user to edit project-level properties for their project.'", "3" }));        // +
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditEmailAlerts.GetStringValue() + "'", "'Edit Email Alerts'", "'Allows a user to modify which users are notified via email alert.'", "3" }));              // +
            // Site-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewSiteTraversalReport.GetStringValue() + "'", "'View Site Traversal Report'", "'Allows a user to view the site-level Content traversal report.'", "2" })); // new
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewKioskFailureHistory.GetStringValue() + "'", "'View Kiosk Failure History'", "'Allows a user to view the failure history for a kiosk.'", "3" })); // new
            // Site-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditGroupsFull.GetStringValue() + "'", "'Edit Groups Full'", "'Allows a user to create and manage groups in a site.'", "2" }));                     // +
            // One of four server-typed flags, besides the Server Owner row.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditSitesFull.GetStringValue() + "'", "'Edit Sites Full'", "'Allows a user to create, edit, and delete any site on the server.'", "1" }));                // +
            // Same perm_name as the site-level row three inserts below. The GUID and perm_type
            // keep the two rows distinct.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewProjectKioskPropertiesReport.GetStringValue() + "'", "'View Kiosk Property Overview'", "'Allows a user to view the project-level Kiosk Property Overview report.'", "3" }));       // new
            // Site-typed counterpart of the project-level kiosk property report.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewSiteKioskPropertiesReport.GetStringValue() + "'", "'View Kiosk Property Overview'", "'Allows a user to view the site-level Kiosk Property Overview report.'", "2" }));   // new
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewKioskEvents.GetStringValue() + "'", "'View Kiosk Events'", "'Allows a user to view the event logs for a kiosk.'", "3" }));                                        // new
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditGroupSettings.GetStringValue() + "'", "'Edit Group Configuration'", "'Allows a user to edit a group's settings and items.'", "4" }));                // +
            // Site-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditRolesSimple.GetStringValue() + "'", "'Edit Site Roles'", "'Allows a user to redefine any non-system roles containing permissions pertaining to sites.'", "2" }));           // +
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditKiosksFull.GetStringValue() + "'", "'Edit Kiosks Full'", "'Allows a user to add/remove kiosks, edit kiosk-level properties for kiosks in their project, and reset kiosk status.'", "3" }));                // +
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditProjectKioskRevisions.GetStringValue() + "'", "'Edit Project/Kiosk Content'", "'Allows a user to modify components, revisions, and revision items for a project or kiosk.'", "3" }));// +
            // Server-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditAdminUsers.GetStringValue() + "'", "'Edit Server Users'", "'Allows a user to grant any permission to any user (including server permissions).'", "1" }));              // +
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewGroupOverviewReport.GetStringValue() + "'", "'View Group Overview Report'", "'Allows a user to view a group's overview report.'", "4" }));                 // new
            // Site-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditSiteConfig.GetStringValue() + "'", "'Edit Site Configuration'", "'Allows a user to modify properties for their site.'", "2" }));                    // +
            // Group-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditGroupContent.GetStringValue() + "'", "'Edit Group Content'", "'Allows a user to edit a group's content update revisions.'", "4" }));                    // +
            // Server-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.EditRolesFull.GetStringValue() + "'", "'Edit Server Roles'", "'Allows a user to create, edit, and delete any non-system role.'", "1" }));               // +
            // Group-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewGroupTraversalReport.GetStringValue() + "'", "'View Group Traversal Report'", "'Allows a user to view the group-level Content traversal report.'", "4" }));          // new
            // Project-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewKioskHeartbeats.GetStringValue() + "'", "'View Kiosk Heartbeats'", "'Allows a user to view the heartbeat history for a kiosk.'", "3" }));                 // new
            // Site-typed permission.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewSitePageStatsReport.GetStringValue() + "'", "'View Site Stats Report'", "'Allows a user to view the site-level page statistics report.'", "2" }));                       // new
            // After this row, all 36 RolePerms members and the Server Owner GUID are in
            // tbl_permissions, 37 rows in all. The perm_guid foreign keys on tbl_role_perm and the
            // custom tables need every GUID the conversion loops produce to be among them.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + RolePerms.ViewSiteOverviewReport.GetStringValue() + "'", "'View Site Overview Report'", "'Allows a user to view the overview report in a site.'", "2" }));                  // new



            // Create tbl_permission_links (knowledge of the underlying implicit permission structure)

            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_permission_links", new ColumnDef[] {
                    new PriKeyIntColDef("perm_link_id", true, "PK_tbl_permission_links"),
                    new ColumnDef("OverriderVal", COLTYPE.COLTYPE_ASTRING, 40, false),
                    new ColumnDef("OverrideeVal", COLTYPE.COLTYPE_ASTRING, 40, false)
                    })
                ));
            // Both link columns must name an existing perm_guid, so each permission row has to be
            // queued before any link that uses it.
            base.ActionList.Add(new FKConstraintAddAction("tbl_permission_links",
                "FK_tbl_permission_links_tbl_permissions1", "OverriderVal", "tbl_permissions",
                "perm_guid",
                false, false));
            // The overridee column must also name an existing perm_guid. Both constraints pass
            // false, false, unlike most other constraints in this upgrade.
            base.ActionList.Add(new FKConstraintAddAction("tbl_permission_links",
                "FK_tbl_permission_links_tbl_permissions", "OverrideeVal", "tbl_permissions",
                "perm_guid",
                false, false));

            // The unique index allows each overrider/overridee pair only once. A repeated
            // AddPermLink call for the same pair would fail.
            base.ActionList.Add(new IndexAddAction(
                "IX_tbl_permission_links_OverriderVal_OverrideeVal", "tbl_permission_links",
                    true,
                    true,
                "OverriderVal", "OverrideeVal"));
            // Lets the permissions that a given permission overrides be found through the
            // overrider column alone.
            base.ActionList.Add(new IndexAddAction(
                "IX_tbl_permission_links_OverriderVal", "tbl_permission_links", "OverriderVal"));
            // Lets the permissions that override a given one be found through the overridee
            // column.
            base.ActionList.Add(new IndexAddAction(
                "IX_tbl_permission_links_OverrideeVal", "tbl_permission_links", "OverrideeVal"));
            // Each link means that the first permission includes the second. Links chain, for
            // example EditSitesFull to EditProjectsFull to EditKiosksFull to ViewKioskEvents.
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.EditSiteConfig));
            // The wrapper accepts only RolePerms members. The six permissions added near the end
            // have literal GUIDs, so their links use the base action with strings.
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.EditProjectsFull));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.EditSiteRevisions));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.EditGroupsFull));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.ViewSiteOverviewReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.EditSiteUsers));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.ViewSiteKioskPropertiesReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.ViewSiteTraversalReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.ViewSiteSessionStatsReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditSitesFull, RolePerms.ViewSitePageStatsReport));
            // EditRolesFull has this single outgoing link.
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditRolesFull, RolePerms.EditRolesSimple));
            // EditProjectsFull is itself an overridee of EditSitesFull, so this link extends that
            // chain into project permissions.
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditProjectsFull, RolePerms.EditProjectProperties));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditProjectsFull, RolePerms.EditProjectKioskRevisions));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditProjectsFull, RolePerms.EditKiosksFull));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditProjectsFull, RolePerms.EditFailureMgr));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditProjectsFull, RolePerms.EditEmailAlerts));
            // Group links start here. EditGroupsFull overrides settings, content and four group
            // reports.
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditGroupsFull, RolePerms.EditGroupSettings));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditGroupsFull, RolePerms.EditGroupContent));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditGroupsFull, RolePerms.ViewGroupOverviewReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditGroupsFull, RolePerms.ViewGroupTraversalReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditGroupsFull, RolePerms.ViewGroupSessionStatsReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditGroupsFull, RolePerms.ViewGroupPageStatsReport));
            // The kiosk-level block starts here, all overridden by EditKiosksFull, which is
            // reached from EditSitesFull through EditProjectsFull.
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.ViewKioskHistoryReports));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.ViewKioskFailureHistory));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.ViewProjectKioskSessionStatsReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.ViewKioskEvents));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.ViewKioskHeartbeats));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.ViewProjectOverviewReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.ViewProjectKioskPropertiesReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.ViewProjectKioskTraversalReport));
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.ViewProjectKioskPageStatsReport));
            // EditKioskSystemCommands also gets a second overrider later, the site-level system
            // command permission.
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditKiosksFull, RolePerms.EditKioskSystemCommands));
            // ViewKioskFailureHistory already has EditKiosksFull as overrider. This pair has a
            // different overrider, so the unique pair index accepts it.
            base.ActionList.Add(new AddPermLinkRowInsertActionEx(RolePerms.EditFailureMgr, RolePerms.ViewKioskFailureHistory));

            // Create tbl_group_members
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_group_members", new ColumnDef[] {
                    new PriKeyIntColDef("group_member_id", true, "PK_tbl_group_members"),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("role_id", COLTYPE.COLTYPE_INT, 0, true)
                    })
                ));
            // A user may appear many times, once per group assignment. The unique constraint is
            // only on tbl_server_members.
            base.ActionList.Add(new FKConstraintAddAction("tbl_group_members",
                "FK_tbl_group_members_tbl_user", "user_id", "tbl_user",
                "user_id", true, true));
            // The group must exist in tbl_group.
            base.ActionList.Add(new FKConstraintAddAction("tbl_group_members",
                "FK_tbl_group_members_tbl_group", "group_id", "tbl_group",
                "group_id", true, true));
            // SQL Server 2000 offers only NO ACTION and CASCADE for foreign keys, so both actions
            // fall back to RESTRICT there. Elsewhere this uses SETNULL for the first action and
            // CASCADE for the second.
            base.ActionList.Add(new FKConstraintAddAction("tbl_group_members",
                "FK_tbl_group_members_tbl_role", "role_id", "tbl_role",
                "role_id", Utils.IsMSSQL2K() ? FKConstraintAddAction.FKActions.NoAction : FKConstraintAddAction.FKActions.SetNull,
              Utils.IsMSSQL2K() ? FKConstraintAddAction.FKActions.NoAction : FKConstraintAddAction.FKActions.Cascade));
            // Non-unique, since one user can belong to many groups.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_group_members_user_id", "tbl_group_members",
                        "user_id"));
            // Non-unique, since one group can have many members.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_group_members_group_id", "tbl_group_members",
                        "group_id"));

            // Create tbl_project_members
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_project_members", new ColumnDef[] {
                    new PriKeyIntColDef("project_member_id", true, "PK_tbl_project_members"),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("project_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("role_id", COLTYPE.COLTYPE_INT, 0, true)
                    })
                ));
            // Project memberships follow the same pattern as group memberships, with a nullable
            // role.
            base.ActionList.Add(new FKConstraintAddAction("tbl_project_members",
                "FK_tbl_project_members_tbl_user", "user_id", "tbl_user",
                "user_id", true, true));
            // The referenced column is spelled Project_ID here.
            base.ActionList.Add(new FKConstraintAddAction("tbl_project_members",
                "FK_tbl_project_members_tbl_project", "project_id", "tbl_project",
                "Project_ID", true, true));
            // The same SQL Server 2000 fallback is used here as for tbl_group_members.
            base.ActionList.Add(new FKConstraintAddAction("tbl_project_members",
                "FK_tbl_project_members_tbl_role", "role_id", "tbl_role",
                "role_id", Utils.IsMSSQL2K() ? FKConstraintAddAction.FKActions.NoAction : FKConstraintAddAction.FKActions.SetNull,
              Utils.IsMSSQL2K() ? FKConstraintAddAction.FKActions.NoAction : FKConstraintAddAction.FKActions.Cascade));
            // Non-unique index on the user of a project membership.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_project_members_user_id", "tbl_project_members",
                        "user_id"));
            // Non-unique index on the project of a membership.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_project_members_project_id", "tbl_project_members",
                        "project_id"));

            // Create tbl_role_custom_group
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_role_custom_group", new ColumnDef[] {
                    new PriKeyIntColDef("role_cstm_grp_id", true, "PK_tbl_role_custom_group"),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("group_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("perm_guid", COLTYPE.COLTYPE_ASTRING, 40, false)
                    })
                ));
            // Each row grants one permission GUID to one user in one group without a role. The
            // conversion fills it from old assignments that had no usable role.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_group",
                "FK_tbl_role_custom_group_tbl_group", "group_id", "tbl_group",
                "group_id", true, true));
            // The user must exist in tbl_user.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_group",
                "FK_tbl_role_custom_group_tbl_user", "user_id", "tbl_user",
                "user_id", true, true));
            // The GUID must be in tbl_permissions, so only the Server Owner GUID and RolePerms
            // GUIDs can be written here by the conversion.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_group",
                "FK_tbl_role_custom_group_tbl_permissions", "perm_guid", "tbl_permissions",
                "perm_guid", true, true));
            // Non-unique index on the user of a custom grant.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_role_custom_group_user_id", "tbl_role_custom_group",
                        "user_id"));
            // Non-unique index on the group of a custom grant.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_role_custom_group_group_id", "tbl_role_custom_group",
                        "group_id"));

            // Create tbl_role_custom_project
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_role_custom_project", new ColumnDef[] {
                    new PriKeyIntColDef("role_cstm_prjct_id", true, "PK_tbl_role_custom_project"),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("project_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("perm_guid", COLTYPE.COLTYPE_ASTRING, 40, false)
                    })
                ));
            // Project-scoped custom grants, one row per user, project and GUID.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_project",
                "FK_tbl_role_custom_project_tbl_user", "user_id", "tbl_user",
                "user_id", true, true));
            // References Project_ID, spelled as in the project membership table.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_project",
                "FK_tbl_role_custom_project_tbl_project", "project_id", "tbl_project",
                "Project_ID", true, true));
            // The GUID must be in tbl_permissions.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_project",
                "FK_tbl_role_custom_project_tbl_permissions", "perm_guid", "tbl_permissions",
                "perm_guid", true, true));
            // Non-unique index on the user of a custom grant.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_role_custom_project_user_id", "tbl_role_custom_project",
                        "user_id"));
            // Non-unique index on the project of a custom grant.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_role_custom_project_project_id", "tbl_role_custom_project",
                        "project_id"));

            // Create tbl_role_custom_server
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_role_custom_server", new ColumnDef[] {
                    new PriKeyIntColDef("role_cstm_svr_id", true, "PK_tbl_role_custom_server"),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("perm_guid", COLTYPE.COLTYPE_ASTRING, 40, false)
                    })
                ));
            // Server-scoped custom grants have no scope id column, so one user's rows differ only
            // by GUID.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_server",
                "FK_tbl_role_custom_server_tbl_user", "user_id", "tbl_user",
                "user_id", true, true));
            // The GUID must be in tbl_permissions.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_server",
                "FK_tbl_role_custom_server_tbl_permissions", "perm_guid", "tbl_permissions",
                "perm_guid", true, true));
            // Non-unique, so a user can hold several direct server permissions.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_role_custom_server_user_id", "tbl_role_custom_server",
                        "user_id"));

            // Create tbl_role_custom_site
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_role_custom_site", new ColumnDef[] {
                    new PriKeyIntColDef("role_cstm_site_id", true, "PK_tbl_role_custom_site"),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("perm_guid", COLTYPE.COLTYPE_ASTRING, 40, false)
                    })
                ));
            // Site-scoped custom grants, one row per user, site and GUID.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_site",
                "FK_tbl_role_custom_site_tbl_user", "user_id", "tbl_user",
                "user_id", true, true));
            // The site must exist in tbl_site.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_site",
                "FK_tbl_role_custom_site_tbl_site", "site_id", "tbl_site",
                "site_id", true, true));
            // The GUID must be in tbl_permissions.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_custom_site",
                "FK_tbl_role_custom_site_tbl_permissions", "perm_guid", "tbl_permissions",
                "perm_guid", true, true));
            // Non-unique index on the user of a custom grant.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_role_custom_site_user_id", "tbl_role_custom_site",
                        "user_id"));
            // Non-unique index on the site of a custom grant.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_role_custom_site_site_id", "tbl_role_custom_site",
                        "site_id"));

            // Create tbl_role_perm
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_role_perm", new ColumnDef[] {
                    new PriKeyIntColDef("role_perm_id", true, "PK_tbl_role_perm"),
                    new ColumnDef("role_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("perm_guid", COLTYPE.COLTYPE_ASTRING, 40, false)
                    })
                ));
            // Maps a role to its permission GUIDs. It replaces the role_bitval mask, which is
            // decoded into rows of this table below.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_perm",
                "FK_tbl_role_perm_tbl_role", "role_id", "tbl_role",
                "role_id", true, true));
            // Every GUID queued for a role must already be queued into tbl_permissions, and all of
            // them are, above.
            base.ActionList.Add(new FKConstraintAddAction("tbl_role_perm",
                "FK_tbl_role_perm_tbl_permissions", "perm_guid", "tbl_permissions",
                "perm_guid", true, true));
            // Non-unique, since a role normally holds many permissions.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_role_perm_role_id", "tbl_role_perm",
                        "role_id"));

            // Create tbl_server_members
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_server_members", new ColumnDef[] {
                    new PriKeyIntColDef("server_member_id", true, "PK_tbl_server_members"),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("role_id", COLTYPE.COLTYPE_INT, 0, true)
                    })
                ));
            // The user must exist in tbl_user.
            base.ActionList.Add(new FKConstraintAddAction("tbl_server_members",
                "FK_tbl_server_members_tbl_user", "user_id", "tbl_user",
                "user_id", true, true));
            // The same SQL Server 2000 fallback is used here as for tbl_group_members.
            base.ActionList.Add(new FKConstraintAddAction("tbl_server_members",
                "FK_tbl_server_members_tbl_role", "role_id", "tbl_role",
                "role_id", Utils.IsMSSQL2K() ? FKConstraintAddAction.FKActions.NoAction : FKConstraintAddAction.FKActions.SetNull,
              Utils.IsMSSQL2K() ? FKConstraintAddAction.FKActions.NoAction : FKConstraintAddAction.FKActions.Cascade));
            // The unique index allows each user at most one server membership row.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_server_members_user_id", "tbl_server_members",
                        true, true,
                            "user_id"));

            // Create tbl_site_members
            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_site_members", new ColumnDef[] {
                    new PriKeyIntColDef("site_member_id", true, "PK_tbl_site_members"),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("role_id", COLTYPE.COLTYPE_INT, 0, true)
                    })
                ));
            // The site must exist in tbl_site.
            base.ActionList.Add(new FKConstraintAddAction("tbl_site_members",
                "FK_tbl_site_members_tbl_site", "site_id", "tbl_site",
                "site_id", true, true));
            // The user must exist in tbl_user.
            base.ActionList.Add(new FKConstraintAddAction("tbl_site_members",
                "FK_tbl_site_members_tbl_user", "user_id", "tbl_user",
                "user_id", true, true));
            // Unlike the other member tables, site memberships always use RESTRICT for both
            // actions, whatever the server version.
            base.ActionList.Add(new FKConstraintAddAction("tbl_site_members",
                "FK_tbl_site_members_tbl_role", "role_id", "tbl_role",
                "role_id", FKConstraintAddAction.FKActions.NoAction, FKConstraintAddAction.FKActions.NoAction));
            // Non-unique index on the user of a site membership.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_site_members_user_id", "tbl_site_members",
                        "user_id"));
            // Non-unique index on the site of a membership.
            base.ActionList.Add(new IndexAddAction(
                    "IX_tbl_site_members_site_id", "tbl_site_members",
                        "site_id"));

            #region [     OLD ROLE/PERM DATA CONVERSION     ]

            // Fill role perm table for all old roles using role val
            long[] varPerms = (long[])Enum.GetValues(typeof(RolePerms));
            // Shared by all three ExecuteQuery calls. It is passed as an out argument, so each
            // call must assign it, and an exception from an earlier query cannot remain for a
            // later check.
            Exception kException = null;
            // Filled by the first query. Each of its rows becomes the tbl_role_perm rows for one
            // role.
            DataTable kAllRoles = null;
            // Reads only the id and the old mask. Roles are kept, and only their mask column is
            // dropped later.
            string sSQLStatement1 = "SELECT role_id, role_bitval FROM tbl_role";

            // This query runs right away against the database as it is before the upgrade. Every
            // ActionList entry is only queued until PerformUpdate, so tbl_role still has
            // role_bitval here even though a dropped column is queued further down.
            if (!CreateDB.Callbacks.Database.ExecuteQuery(sSQLStatement1, 30, out kAllRoles, out kException))
            {
                // The query's own exception is rethrown when there is one, and the upgrade stops
                // before any queued action runs.
                if (kException != null)
                    throw kException;
                else
                    throw new Exception("");
            }

            // One row per role
            foreach (DataRow dr1 in kAllRoles.Rows)
            {
                // Unboxing cast: role_id must come back as a 32-bit int, or the cast throws
                // InvalidCastException and Run stops before PerformUpdate.
                int nRoleID = (int)dr1["role_id"];
                // A NULL role_bitval is read as 0, so such a role gets no tbl_role_perm rows at
                // all. A value of -1 has every bit set. That makes the role match the GodBitGuid
                // row below and also every RolePerms flag in the loop. For example, -1 yields one
                // Server Owner row plus one row per enum member.
                BitField bRP = new BitField((dr1["role_bitval"] == null || dr1["role_bitval"] == DBNull.Value) ? (long)0 : (long)(dr1["role_bitval"]));
                // Checked before the flag loop, so for a -1 role the Server Owner row is queued
                // ahead of its flag rows.
                if (-1 == bRP.Value)
                {
                    // For a -1 role this is the first of 37 rows: the Server Owner GUID, then one
                    // per RolePerms member.
                    base.ActionList.Add(new RowDataInsertAction("tbl_role_perm",
                        new string[] { "role_id", "perm_guid" },
                        new string[] { nRoleID.ToString(), "'" + GodBitGuid + "'" }));
                }
                // One row per role perm
                foreach (long lCode in varPerms)
                {
                    // The BitField indexer is tested with the flag value itself, for example 0x400
                    // for EditRolesSimple. Each RolePerms value must therefore stay a single
                    // distinct bit.
                    if (true == bRP[lCode])
                    {
                        // Enum.Parse on the numeric text gives back the RolePerms member for that
                        // single bit. GetStringValue then returns the GUID from its StringValue
                        // attribute, wrapped in quotes so it can be used as an SQL literal.
                        string sPermGuid = "'" + ((RolePerms)Enum.Parse(typeof(RolePerms), lCode.ToString())).GetStringValue() + "'";
                        // Example: a role_bitval of 0x900 sets bits 8 and 11, so the role gets two
                        // rows, EditSiteConfig and then EditProjectsFull, because Enum.GetValues
                        // returns the members in ascending value order.
                        base.ActionList.Add(new RowDataInsertAction("tbl_role_perm",
                            new string[] { "role_id", "perm_guid" },
                            new string[] { nRoleID.ToString(), sPermGuid }));
                    }
                }
            }

            // Convert old data over to new role/perm structure in server, site, group, and project roles
            DataTable kAllRoleMembers = null;
            // This picks assignments that have no usable role. That covers a NULL role_id, a
            // role_id of 0, a role_id with no matching tbl_role row (the left join then yields a
            // NULL bitval), and a role whose bitval is NULL. Their own perms_bitval is turned into
            // per-user custom permission rows.
            string sSQLStatement2 = "SELECT tbl_roleperm.user_id, tbl_roleperm.perms_bitval, tbl_roleperm.site_id, " +
                "tbl_roleperm.group_id, tbl_roleperm.project_id " +
                    "FROM tbl_roleperm LEFT OUTER JOIN " +
                    "tbl_role ON tbl_roleperm.role_id = tbl_role.role_id " +
                        "WHERE (tbl_roleperm.role_id IS NULL) OR (tbl_roleperm.role_id = 0) OR (tbl_role.role_bitval IS NULL)";

            // Second immediate query, with the same failure handling as the first.
            if (!CreateDB.Callbacks.Database.ExecuteQuery(sSQLStatement2, 30, out kAllRoleMembers, out kException))
            {
                // Rethrows the query's own exception when there is one. Otherwise an exception
                // with an empty message is thrown.
                if (kException != null)
                    throw kException;
                else
                    throw new Exception("");
            }

            // Go through all perm assignments
            foreach (DataRow dr2 in kAllRoleMembers.Rows)
            {
                // A NULL column becomes -1, and the scope checks below read -1 as "absent". One
                // row can carry a site, a group and a project together. It is then written to each
                // matching custom table, and to the server table only when all three are absent.
                int nUserID = (dr2["user_id"] == null || dr2["user_id"] == DBNull.Value) ? -1 : (int)dr2["user_id"];
                // An id of 0 is not treated as absent. Only NULL maps to -1, so a 0 site id still
                // selects the site branch.
                int nSiteID = (dr2["site_id"] == null || dr2["site_id"] == DBNull.Value) ? -1 : (int)dr2["site_id"];
                // Group scope of the assignment, or -1 when NULL.
                int nSiteGroupID = (dr2["group_id"] == null || dr2["group_id"] == DBNull.Value) ? -1 : (int)dr2["group_id"];
                // Project scope of the assignment, or -1 when NULL.
                int nSiteProjectID = (dr2["project_id"] == null || dr2["project_id"] == DBNull.Value) ? -1 : (int)dr2["project_id"];

                // Unboxed as long, so perms_bitval must come back as a 64-bit integer. NULL
                // becomes 0, which matches no flag and leaves kPerms empty, so that row adds no
                // custom grants.
                BitField bRP = new BitField((dr2["perms_bitval"] == null || dr2["perms_bitval"] == DBNull.Value) ? (long)0 : (long)(dr2["perms_bitval"]));

                // Safety against missing roles...go directly to role perms row
                ArrayList kPerms = new ArrayList();
                // Here -1 means all bits set. As in the role loop, it adds the Server Owner GUID
                // and then every flag GUID as well.
                if (-1 == bRP.Value)
                    kPerms.Add("'" + GodBitGuid + "'");
                // One row per role perm
                foreach (long lCode in varPerms)
                {
                    // The same bit test as in the role loop, applied to the assignment's own mask.
                    if (true == bRP[lCode])
                    {
                        // Builds the quoted GUID literal for the single flag found, just as the
                        // role loop does.
                        string sPermGuid = "'" + ((RolePerms)Enum.Parse(typeof(RolePerms), lCode.ToString())).GetStringValue() + "'";
                        // kPerms holds ready-quoted literals, so the scope blocks below can pass
                        // them straight in as insert values.
                        kPerms.Add(sPermGuid);
                    }
                }

                // Example: a row with site 5, project 9, no group and perms_bitval 0x200 yields
                // one EditSiteUsers grant in tbl_role_custom_site and another in
                // tbl_role_custom_project. No server row is queued for it.
                if (nSiteID != -1)
                {
                    // One insert per collected GUID, so a mask with n matching flags gives n site
                    // rows.
                    foreach (string sPerm in kPerms)
                    {
                        base.ActionList.Add(new RowDataInsertAction("tbl_role_custom_site",
                            new string[] { "user_id", "site_id", "perm_guid" },
                            new string[] { nUserID.ToString(), nSiteID.ToString(), sPerm }));
                    }
                }

                // Independent of the site check, so a row can also land in the group table.
                if (nSiteGroupID != -1)
                {
                    // One insert per collected GUID.
                    foreach (string sPerm in kPerms)
                    {
                        base.ActionList.Add(new RowDataInsertAction("tbl_role_custom_group",
                            new string[] { "user_id", "group_id", "perm_guid" },
                            new string[] { nUserID.ToString(), nSiteGroupID.ToString(), sPerm }));
                    }
                }

                // Independent of the site and group checks.
                if (nSiteProjectID != -1)
                {
                    // One insert per collected GUID.
                    foreach (string sPerm in kPerms)
                    {
                        base.ActionList.Add(new RowDataInsertAction("tbl_role_custom_project",
                            new string[] { "user_id", "project_id", "perm_guid" },
                            new string[] { nUserID.ToString(), nSiteProjectID.ToString(), sPerm }));
                    }
                }

                // Only when all three scope ids are NULL is the assignment treated as server-wide.
                if (nSiteID == -1 && nSiteGroupID == -1 && nSiteProjectID == -1)
                {
                    // Server...
                    foreach (string sPerm in kPerms)
                    {
                        // Server grants carry no scope id, only the user and GUID.
                        base.ActionList.Add(new RowDataInsertAction("tbl_role_custom_server",
                            new string[] { "user_id", "perm_guid" },
                            new string[] { nUserID.ToString(), sPerm }));
                    }
                }
            }

            // Fix the data in the normal role/perm assignment tables too
            DataTable kAllKnownRoleMembers = null;
            // This query reads every tbl_roleperm row, including the ones already converted above.
            // So a user with direct perms also gets a membership row, with a NULL role, in the
            // matching scope table.
            string sSQLStatement4 = "SELECT tbl_roleperm.user_id, tbl_roleperm.role_id, tbl_roleperm.site_id, " +
                "tbl_roleperm.group_id, tbl_roleperm.project_id, tbl_role.role_bitval AS role_bitval " +
                    "FROM tbl_roleperm LEFT OUTER JOIN " +
                    "tbl_role ON tbl_roleperm.role_id = tbl_role.role_id";

            // Third immediate query. It must also run while tbl_roleperm and role_bitval still
            // exist, and with the same failure handling.
            if (!CreateDB.Callbacks.Database.ExecuteQuery(sSQLStatement4, 30, out kAllKnownRoleMembers, out kException))
            {
                if (kException != null)
                    throw kException;
                else
                    throw new Exception("");
            }

            // One row per role
            foreach (DataRow dr1 in kAllKnownRoleMembers.Rows)
            {
                // Same NULL to -1 mapping as in the custom-grant loop.
                int nUserID = (dr1["user_id"] == null || dr1["user_id"] == DBNull.Value) ? -1 : (int)dr1["user_id"];
                // A NULL role_id becomes -1, which the role string below turns into SQL NULL.
                int nRoleID = (dr1["role_id"] == null || dr1["role_id"] == DBNull.Value) ? -1 : (int)dr1["role_id"];
                // True when the left join found no role, or found a role whose mask is NULL.
                bool bRoleBlank = (dr1["role_bitval"] == null || dr1["role_bitval"] == DBNull.Value);
                // Site scope of the row, or -1 when NULL.
                int nSiteID = (dr1["site_id"] == null || dr1["site_id"] == DBNull.Value) ? -1 : (int)dr1["site_id"];
                // Group scope of the row, or -1 when NULL.
                int nGroupID = (dr1["group_id"] == null || dr1["group_id"] == DBNull.Value) ? -1 : (int)dr1["group_id"];
                // Project scope of the row, or -1 when NULL.
                int nProjectID = (dr1["project_id"] == null || dr1["project_id"] == DBNull.Value) ? -1 : (int)dr1["project_id"];

                // The role is written as SQL NULL when it is missing, 0, or points at no role with
                // a bitval. The role_id columns of the member tables are nullable for this reason.
                string sRoleID = ((nRoleID == -1) || (nRoleID == 0) || (bRoleBlank)) ? "NULL" : nRoleID.ToString();

                // As in the custom-grant loop, each present scope gets its own membership row, so
                // one old row can become several.
                if (nSiteID != -1)
                {
                    // Example: user 7, site 3 and role 2 with a non-NULL mask gives a site
                    // membership row (7, 3, 2).
                    base.ActionList.Add(new RowDataInsertAction("tbl_site_members",
                            new string[] { "user_id", "site_id", "role_id" },
                            new string[] { nUserID.ToString(), nSiteID.ToString(), sRoleID }));
                }

                // Independent of the site check.
                if (nGroupID != -1)
                {
                    // Group membership with the same role string, which may be NULL.
                    base.ActionList.Add(new RowDataInsertAction("tbl_group_members",
                            new string[] { "user_id", "group_id", "role_id" },
                            new string[] { nUserID.ToString(), nGroupID.ToString(), sRoleID }));
                }

                // Independent of the site and group checks.
                if (nProjectID != -1)
                {
                    // Project membership with the same role string.
                    base.ActionList.Add(new RowDataInsertAction("tbl_project_members",
                            new string[] { "user_id", "project_id", "role_id" },
                            new string[] { nUserID.ToString(), nProjectID.ToString(), sRoleID }));
                }

                // A row with no site, group or project becomes a server membership.
                // tbl_server_members has a unique index on user_id, so a second server-scope row
                // for the same user would be rejected.
                if (nSiteID == -1 && nGroupID == -1 && nProjectID == -1)
                {
                    // Server...
                    base.ActionList.Add(new RowDataInsertAction("tbl_server_members",
                        new string[] { "user_id", "role_id" },
                        new string[] { nUserID.ToString(), sRoleID }));
                }
            }

            // Remove old tables and columns
            base.ActionList.Add(new TableDropAction("tbl_roleperm"));
            // role_bitval can be dropped here only because every read of it above has already
            // finished when the actions are queued. Any new code that reads this column must also
            // run before PerformUpdate.
            base.ActionList.Add(new ColumnDropAction("tbl_role", "role_bitval"));

            // New perms
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + "{D4ADF65C-C25D-41a3-9549-6B4F7D42EE16}" + "'", "'Edit Site Notifications'", "'Allows a user to modify email notifications for a site.'", "2" }));      // +
            // This GUID and the other five added here are not RolePerms members, so no old bit
            // mask converts to them. In Create mode only roles 1 and 2 receive them, through their
            // perm_type conditions.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + "{0BAB1527-57AF-4f51-8D4A-4FBFDD2DD446}" + "'", "'Edit Group Notifications'", "'Allows a user to modify email notifications for a group.'", "4" }));      // +
            // Queued after the notification permission row, because both link columns are foreign
            // keys to tbl_permissions.
            base.ActionList.Add(new AddPermLinkRowInsertAction(RolePerms.EditSitesFull.GetStringValue(), "{D4ADF65C-C25D-41a3-9549-6B4F7D42EE16}"));
            // The group notification permission is overridden by EditGroupsFull.
            base.ActionList.Add(new AddPermLinkRowInsertAction(RolePerms.EditGroupsFull.GetStringValue(), "{0BAB1527-57AF-4f51-8D4A-4FBFDD2DD446}"));
            // Site-typed failure alert permission, with a literal GUID.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + "{8E4FAFA2-E14A-4f2a-B98C-E9DB14CAC67C}" + "'", "'Edit Failure Alerts (Site)'", "'Allows a user to modify failure alerts for any kiosk in a site.'", "2" }));      // +
            // Group-typed failure alert permission, with a literal GUID.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + "{A2287512-21C0-4669-B807-19E3616FC9F4}" + "'", "'Edit Failure Alerts (Group)'", "'Allows a user to modify failure alerts for any kiosk in a group.'", "4" }));     // +
            // The site-level failure alert permission sits between EditSitesFull and both the
            // Failure Manager and the group-level alert permission.
            base.ActionList.Add(new AddPermLinkRowInsertAction(RolePerms.EditSitesFull.GetStringValue(), "{8E4FAFA2-E14A-4f2a-B98C-E9DB14CAC67C}"));
            // With this link the chain reaches EditSitesFull, then site failure alerts, then
            // EditFailureMgr, then ViewKioskFailureHistory.
            base.ActionList.Add(new AddPermLinkRowInsertAction("{8E4FAFA2-E14A-4f2a-B98C-E9DB14CAC67C}", RolePerms.EditFailureMgr.GetStringValue()));
            // The group failure alert permission is reachable from the site-level one.
            base.ActionList.Add(new AddPermLinkRowInsertAction("{8E4FAFA2-E14A-4f2a-B98C-E9DB14CAC67C}", "{A2287512-21C0-4669-B807-19E3616FC9F4}"));
            // It is also reachable directly from EditGroupsFull, which makes it an overridee of
            // two different permissions.
            base.ActionList.Add(new AddPermLinkRowInsertAction(RolePerms.EditGroupsFull.GetStringValue(), "{A2287512-21C0-4669-B807-19E3616FC9F4}"));
            // Site-typed system command permission, with a literal GUID.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + "{D8F9DBA7-735D-46d2-A7C3-4AAF21FCC15F}" + "'", "'Edit Site System Commands'", "'Allows a user to modify the system command queue for all kiosks in a site.'", "2" }));        // +
            // Group-typed system command permission, with a literal GUID.
            base.ActionList.Add(new RowDataInsertAction("tbl_permissions",
                new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + "{002C0A88-2824-405a-A15E-5D512D4ECD3E}" + "'", "'Edit Group System Commands'", "'Allows a user to modify the system command queue for all kiosks in a group.'", "4" }));      // +
            // The site-level system command permission sits between EditSitesFull and both the
            // kiosk-level and group-level command permissions.
            base.ActionList.Add(new AddPermLinkRowInsertAction(RolePerms.EditSitesFull.GetStringValue(), "{D8F9DBA7-735D-46d2-A7C3-4AAF21FCC15F}"));
            // Gives EditKioskSystemCommands a second overrider besides EditKiosksFull.
            base.ActionList.Add(new AddPermLinkRowInsertAction("{D8F9DBA7-735D-46d2-A7C3-4AAF21FCC15F}", RolePerms.EditKioskSystemCommands.GetStringValue()));
            // The site-level system command permission also overrides the group-level one.
            base.ActionList.Add(new AddPermLinkRowInsertAction("{D8F9DBA7-735D-46d2-A7C3-4AAF21FCC15F}", "{002C0A88-2824-405a-A15E-5D512D4ECD3E}"));
            // EditGroupsFull reaches the group system command permission directly as well.
            base.ActionList.Add(new AddPermLinkRowInsertAction(RolePerms.EditGroupsFull.GetStringValue(), "{002C0A88-2824-405a-A15E-5D512D4ECD3E}"));

            // More new tables

            base.ActionList.Add(new TableCreateAction(
                new TableDef("tbl_failalert_kiosk", new ColumnDef[] {
                    new PriKeyIntColDef("failalert_kiosk_id", true, "PK_tbl_failalert_kiosk"),
                    new ColumnDef("kiosk_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("failtype_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("occur_count", COLTYPE.COLTYPE_INT, 0, true),
                    new ColumnDef("event_newstatus", COLTYPE.COLTYPE_INT, 0, true),
                    })
                ));
            // The kiosk must exist in tbl_kiosk.
            base.ActionList.Add(new FKConstraintAddAction("tbl_failalert_kiosk", "FK_tbl_failalert_kiosk_tbl_kiosk",
                "kiosk_id", "tbl_kiosk", "kiosk_id", true, true));
            // The fail type must exist in tbl_failtypes.
            base.ActionList.Add(new FKConstraintAddAction("tbl_failalert_kiosk", "FK_tbl_failalert_kiosk_tbl_failtypes",
                "failtype_id", "tbl_failtypes", "failtype_id", true, true));
            // Non-unique, since a kiosk has one row per fail type copied from its project.
            base.ActionList.Add(new IndexAddAction("IX_tbl_failalert_kiosk_kiosk_id", "tbl_failalert_kiosk", "kiosk_id"));
            // Non-unique index on the fail type.
            base.ActionList.Add(new IndexAddAction("IX_tbl_failalert_kiosk_failtype_id", "tbl_failalert_kiosk", "failtype_id"));
            // Each project-level failure setting is copied to every kiosk in that project. For
            // example, a project with 3 kiosks and 2 fail types produces 6 rows.
            base.ActionList.Add(new RowDataInsertAction("tbl_failalert_kiosk", 
                new string[] { "kiosk_id", "failtype_id", "occur_count", "event_newstatus" }, 
                "select k.kiosk_id, pf.failtype_id, pf.occur_count, pf.event_newstatus FROM tbl_proj_fail pf INNER JOIN tbl_kiosk k" +
                " ON pf.project_id = k.project_ID"));

            // tbl_proj_fail is dropped only after its settings have been spread across the kiosks.
            base.ActionList.Add(new TableDropAction("tbl_proj_fail"));

            #endregion

            #endregion

            // The new column is nullable, so existing device rows remain valid without a value.
            base.ActionList.Add(new ColumnAddAction("tbl_heartbeat_mon_devices",
                new ColumnDef("device_type", COLTYPE.COLTYPE_INT, 0, true)));

            #region [     ROLE DATA HARDCODE(S)     ]

            // Apply to newly created databases only
            if (CreateDB.Globals.RunMode == RunModes.Create)
            {
                // OK, conversion done, now fill in the new role/perm stuff for the default roles...
                for (int nRoleLoop = 1; nRoleLoop < 5; nRoleLoop++)
                {
                    // _x_ stands for the role id and appears twice; _y_ is the condition that
                    // selects permissions. Both are filled in by Replace below, which replaces
                    // every occurrence.
                    string sSQLRoleMap = "INSERT INTO tbl_role_perm (role_id, perm_guid) " +
                    "(SELECT _x_ AS role_id, perm_guid FROM tbl_permissions WHERE _y_ AND perm_guid NOT IN " +
                        "(SELECT perm_guid FROM tbl_role_perm WHERE role_id = _x_))";
                    // Set by each case and used only for the _y_ substitution below.
                    string sParams = null;
                    // The loop value is used both as the role id and as the selector for its
                    // permission condition.
                    switch (nRoleLoop)
                    {
                        // Role 1 covers perm types 1 to 4. At this point in the queue those are 43
                        // rows: 5, 14, 15 and 9.
                        case 1:
                            // Alternatives joined with OR. The clause is placed as it is, without
                            // added parentheses.
                            sParams = "perm_type = 1 OR " +
                                          "perm_type = 2 OR " +
                                          "perm_type = 3 OR " +
                                          "perm_type = 4";
                            // Role 1 condition complete.
                            break;
                        // Role 2 covers every type except server, which comes to 38 rows once the
                        // later permissions are in.
                        case 2:
                            // Site, project and group types for role 2.
                            sParams = "perm_type = 2 OR " +
                                          "perm_type = 3 OR " +
                                          "perm_type = 4";
                            // Role 2 condition complete.
                            break;
                        // Role 3 covers only the 15 project-type permissions. None of the six late
                        // literal GUIDs is of that type.
                        case 3:
                            // A single comparison, so no OR precedence comes into play for this
                            // role.
                            sParams = "perm_type = 3";
                            // Role 3 condition complete.
                            break;
                        // Role 4 is chosen by explicit GUIDs, not by type. It gets the 18 view
                        // permissions and none of the edit or late-added permissions.
                        case 4:
                            // These are the StringValue GUIDs of the View* members of RolePerms.
                            // If a view permission is added or its GUID changes, this list must be
                            // kept in step by hand.
                            sParams = "perm_guid IN (" +
                                "'{13EAD90B-5426-421b-9193-787ABA10C097}'," +
                                "'{68A13C4F-9235-4628-9C2A-EAC15D3BC837}'," +
                                "'{8E07D79D-D757-4071-9D24-B50F57658D65}'," +
                                "'{F51580CC-FB9B-4713-BE5B-1E6058EF5D58}'," +
                                "'{213BCF0E-827C-4f3a-9514-6E3EDE0839E3}'," +
                                "'{E3CA2A56-17E5-43df-9BE5-E60D58E7E13D}'," +
                                "'{64CE7E91-28B8-4f16-8DFF-1FD566E735CA}'," +
                                "'{A8740BA1-1B7C-4df3-9DB0-391B87759CBA}'," +
                                "'{1F5918DC-D128-40d7-924D-4A178979AF53}'," +
                                "'{3366EB5C-9F29-4849-8211-4132C0438421}'," +
                                "'{D6666802-82A9-4de3-BB14-660628E9F461}'," +
                                "'{8EF1B956-D0A2-4543-99A1-FFDB81C94FFF}'," +
                                "'{E17CA711-1E5D-4cc8-895E-EE264AAE75F9}'," +
                                "'{80310B15-F283-4ca8-9CD1-F34A613337CA}'," +
                                "'{58B4B15C-AFE9-4747-94EA-2632F5B66AC7}'," +
                                "'{434F0817-FCD5-44b7-B8D4-DD17D11F215D}'," +
                                "'{5367F5D0-4312-4dda-A003-638D2373D52B}'," +
                                "'{51E00D91-E569-4e32-8AF8-2A9E8D84E350}')";
                            // Role 4 condition complete.
                            break;
                        // The loop runs only from 1 to 4, so this branch is never reached.
                        default:
                            // Debug.Assert fires only in debug builds. In a release build the loop
                            // would go on with sParams still null.
                            System.Diagnostics.Debug.Assert(false);
                            // Leaves sParams null. The loop bounds keep this branch from ever
                            // running.
                            break;
                    }
                    // Worked result for role 3: INSERT INTO tbl_role_perm (role_id, perm_guid)
                    // (SELECT 3 AS role_id, perm_guid FROM tbl_permissions WHERE perm_type = 3 AND
                    // perm_guid NOT IN (SELECT perm_guid FROM tbl_role_perm WHERE role_id = 3)).
                    sSQLRoleMap = sSQLRoleMap.Replace("_x_", nRoleLoop.ToString());
                    // Because _x_ is replaced first, the condition text inserted here is never
                    // scanned for _x_.
                    sSQLRoleMap = sSQLRoleMap.Replace("_y_", sParams);
                    // Queued after every tbl_permissions insert, including the six late ones, so
                    // the perm_type conditions see all 43 rows. Queued any earlier, they would
                    // match fewer permissions.
                    base.ActionList.Add(new GenericSQLStatementAction(sSQLRoleMap));
                }

                // The word "admin" must not be in the role names (except #1)
                base.ActionList.Add(new RowDataUpdate(
                    "tbl_role",
                    "role_name",
                    "'Read-Only User'",
                    "role_id=4"));
            }
            #endregion

            // === END DATABASE STRUCTURE CHANGES ===
            return this.PerformUpdate();
        }
    }
}
