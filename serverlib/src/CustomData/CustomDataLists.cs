/*
 * Binds CustomItemData to each kind of owner (project, group, site, user, kiosk). Each constructor
 * names the table and columns, creates the item arrays, records the owner id, type and site id,
 * and calls LoadItems last. Each override of SaveItems(UserToken) runs a role or user-level check
 * first. It calls the parameterless SaveItems only when the check passes and throws
 * TokenPermissionException otherwise. For projects, groups and sites, SiteId becomes 0 when
 * server-level properties are requested and is the owner's site otherwise.
 */
using System.Data;
using System.Data.Odbc;
using System.Collections;
using CS_Utility_Lib;
using serverlib.Sites;
using serverlib.Users.Roles;
using serverlib.Users;
using serverlib.Database;
using serverlib.Projects;

namespace serverlib.CustomData
{
    #region [   CustomProjectData   ]
    public class CustomProjectData : CustomItemData
    {
        public CustomProjectData(int ProjID)
            : this(ProjID, false)
        {
        }

        /// <summary>
        /// The project's site is looked up, a -1 result becomes 0, and GetServerLevelProps forces 0
        /// regardless.
        /// </summary>
        public CustomProjectData(int ProjID, bool GetServerLevelProps)
        {
            DataTableName = "tbl_project_custom_info";
            InfoIdFieldName = "project_info_id";
            OwnerIdFieldName = "project_id";
            ItemNameIdFieldName = "item_name_id";
            ItemDataFieldName = "item_data";
            ItemArray = new ArrayList();
            DelItemArray = new ArrayList();

            OwnerID = ProjID;
            OwnerType = CustomDataType.Project;
            int SiteId = Sites.UtilityFunctions.GetSiteIdFromProjectId(ProjID);

            if (SiteId == -1) { SiteId = 0; }

            // this.SiteId is the inherited member; the plain SiteId above is a local that shadows
            // it.
            this.SiteId = GetServerLevelProps ? 0 : SiteId;


            LoadItems();
        }

        public override void SaveItems(UserToken ut)
        {
            // Checked with EditProjectProperties against the project itself.
            if (!ut.DoesTokenAllow(RolePerms.EditProjectProperties, OwnerID, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing this project.");
            }

            this.SaveItems();
        }
    }

    #endregion

    #region [   CustomGroupData   ]
    public class CustomGroupData : CustomItemData
    {
        public CustomGroupData(int GroupID)
            : this(GroupID, false)
        { }

        /// <summary>
        /// Same setup as CustomProjectData, except the site is found from the group id.
        /// </summary>
        public CustomGroupData(int GroupID, bool GetServerLevelProps)
        {
            DataTableName = "tbl_group_custom_info";
            InfoIdFieldName = "group_info_id";
            OwnerIdFieldName = "group_id";
            ItemNameIdFieldName = "item_name_id";
            ItemDataFieldName = "item_data";
            ItemArray = new ArrayList();
            DelItemArray = new ArrayList();

            OwnerID = GroupID;
            OwnerType = CustomDataType.Group;
            int SiteId = Sites.UtilityFunctions.GetSiteIdFromGroupId(GroupID);

            if (SiteId == -1) { SiteId = 0; }

            this.SiteId = GetServerLevelProps ? 0 : SiteId;


            LoadItems();
        }

        public override void SaveItems(UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditGroupSettings, OwnerID, RoleAccessType.Group))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing this group.");
            }

            this.SaveItems();
        }
    }

    #endregion

    #region [   CustomSiteData   ]
    public class CustomSiteData : CustomItemData
    {

        public CustomSiteData(int SiteID)
            : this(SiteID, false)
        { }

        public CustomSiteData(int SiteID, bool GetServerLevelProps)
        {
            DataTableName = "tbl_site_custom_info";
            InfoIdFieldName = "site_info_id";
            OwnerIdFieldName = "site_id";
            ItemNameIdFieldName = "item_name_id";
            ItemDataFieldName = "item_data";
            ItemArray = new ArrayList();
            DelItemArray = new ArrayList();

            OwnerID = SiteID;
            OwnerType = CustomDataType.Site;

            // A site owns itself, so its own id is used unless server-level properties are
            // requested.
            SiteId = GetServerLevelProps ? 0 : SiteID;
            LoadItems();
        }

        public override void SaveItems(UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditSiteConfig, OwnerID, RoleAccessType.Site))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing this site.");
            }

            this.SaveItems();
        }
    }

    #endregion

    #region [   CustomUserData   ]
    public class CustomUserData : CustomItemData
    {
        public CustomUserData(int UserId, int SiteID) : this(UserId, SiteID, null) { }

        /// <summary>
        /// The site id is taken as given, with no lookup. A non-null dbc is passed to
        /// LoadItems(dbc), while null falls back to LoadItems().
        /// </summary>
        public CustomUserData(int UserId, int SiteID, IDbConnection dbc)
        {
            DataTableName = "tbl_user_custom_info";
            InfoIdFieldName = "user_info_id";
            OwnerIdFieldName = "user_id";
            ItemNameIdFieldName = "item_name_id";
            ItemDataFieldName = "item_data";
            ItemArray = new ArrayList();
            DelItemArray = new ArrayList();

            OwnerID = UserId;
            OwnerType = CustomDataType.User;
            SiteId = SiteID;

            if (dbc == null)
            {
                LoadItems();
            }
            else
            {
                LoadItems(dbc);
            }
        }

        public override void SaveItems(UserToken ut)
        {
            // Uses the user-level change check instead of a role permission; SiteId 0 is passed as
            // null, and only a result of None is refused.
            if (UserSettings.CheckUserChangeLevel(ut, OwnerID, SiteId == 0 ? (int?)null : SiteId) == UserSettings.UserChangeLevels.None)
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing this user.");
            }

            SaveItems();
        }
    }

    #endregion

    #region [   CustomKioskData   ]
    public class CustomKioskData : CustomItemData
    {
        /// <summary>
        /// Finds the kiosk's project, then that project's site; unlike the project and group
        /// constructors, a -1 site is passed through unchanged.
        /// </summary>
        public CustomKioskData(int KioskId) : this(KioskId, Sites.UtilityFunctions.GetSiteIdFromProjectId(Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId))) { }

        public CustomKioskData(int KioskId, int SiteID)
        {
            DataTableName = "tbl_kiosk_custom_info";
            InfoIdFieldName = "kiosk_info_id";
            OwnerIdFieldName = "kiosk_id";
            ItemNameIdFieldName = "item_name_id";
            ItemDataFieldName = "item_data";
            ItemArray = new ArrayList();
            DelItemArray = new ArrayList();

            OwnerID = KioskId;
            OwnerType = CustomDataType.Kiosk;
            SiteId = SiteID;

            LoadItems();
        }


        public override void SaveItems(UserToken ut)
        {
            // Checked with EditKiosksFull on the kiosk's project, which is looked up at save time.
            if (!ut.DoesTokenAllow(RolePerms.EditKiosksFull, Projects.UtilityFunctions.GetProjectIdFromKioskId(OwnerID), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing this kiosk's custom data.");
            }

            SaveItems();
        }
    }

    #endregion
}
