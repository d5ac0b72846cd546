using System;
using System.Data;

using CS_Utility_Lib.Database;
using serverlib.Users.Roles;

namespace serverlib.Mobile
{
    /// <summary>
    /// The mobile devices registered to users (tbl_user_mobile; tbl_user.max_mobile_devices caps
    /// them) and the users' push notification choices (tbl_mobile_notify_site/group/project/kiosk).
    /// </summary>
    public static class MobileDevice
    {
        /// <summary>
        /// Thrown when the user already has as many devices as tbl_user.max_mobile_devices allows.
        /// </summary>
        public class OutOfDevicesException : Exception
        {
            public OutOfDevicesException(string message) : base(message) { }
        }


        /// <summary>
        /// The active user the device is registered to, 0 when none.
        /// </summary>
        internal static int GetDeviceUserId(string MobileDeviceId, IDbConnection dbc)
        {
            // A device whose user is inactive gives 0, as if it were not registered.
            object o = Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT m.user_id FROM tbl_user_mobile m INNER JOIN tbl_user u ON u.user_id = m.user_id WHERE u.active > 0 AND m.mobile_id = ?", MobileDeviceId);
            return (o == null || o == DBNull.Value) ? 0 : Convert.ToInt32(o);
        }

        /// <summary>
        /// Registers the device to the signed-in user; a device already registered to the user is
        /// left as it is. Refused when the device belongs to another user or the user has as many
        /// devices as allowed.
        /// </summary>
        public static void RegisterDevice(UserToken ut, string MobileDeviceId, IDbConnection dbc)
        {
            // COALESCE turns an unknown device into owner 0 instead of NULL.
            int owner = Convert.ToInt32(Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT COALESCE(MAX(user_id), 0) FROM tbl_user_mobile WHERE mobile_id = ?", MobileDeviceId));
            // Registering the device again returns early, so it does not count against the limit.
            if (owner == ut.UserID) return;
            if (owner != 0) throw new TokenPermissionException("The mobile device is registered to another user.");
            // For example, a max of 2 with 2 devices registered refuses a third, and a max of 0
            // refuses every device.
            int max = Convert.ToInt32(Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT max_mobile_devices FROM tbl_user WHERE user_id = ?", ut.UserID));
            int count = Convert.ToInt32(Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT COUNT(*) FROM tbl_user_mobile WHERE user_id = ?", ut.UserID));
            if (count >= max) throw new OutOfDevicesException("The user has registered the most mobile devices allowed (" + max + ").");
            // register_ts is in the server's local time.
            Database.UtilityFunctions.ExecuteWithValues(dbc, null, false, "INSERT INTO tbl_user_mobile (user_id, mobile_id, register_ts) VALUES (?, ?, ?)", ut.UserID, MobileDeviceId, DateTime.Now);
        }

        /// <summary>
        /// Only the caller's own registration is removed. An unknown device, or one owned by
        /// another user, is left alone and raises no error.
        /// </summary>
        public static void UnregisterDevice(UserToken ut, string MobileDeviceId, IDbConnection dbc)
        {
            Database.UtilityFunctions.ExecuteWithValues(dbc, null, false, "DELETE FROM tbl_user_mobile WHERE user_id = ? AND mobile_id = ?", ut.UserID, MobileDeviceId);
        }

        /// <summary>
        /// UserId and UserName of the site's users (members, and server members unless cross-site
        /// lists are restricted) that have a registered device.
        /// </summary>
        public static DataTable GetSiteMobileUsers(UserToken ut, int SiteId, bool ShowInactive, IDbConnection dbc)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditNotificationsSite, SiteId, RoleAccessType.Site))
                throw new TokenPermissionException(RolePerms.EditNotificationsSite);
            DataTable users = Sites.UtilityFunctions.GetSiteUserListDT(SiteId, ShowInactive, dbc);
            DataTable ret = new DataTable("MobileUsers");
            ret.Columns.Add("UserId", typeof(int));
            ret.Columns.Add("UserName", typeof(string));
            foreach (DataRow dr in users.Rows)
            {
                int uid = Convert.ToInt32(dr["user_id"]);
                // Each listed user costs one count query.
                if (Convert.ToInt32(Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT COUNT(*) FROM tbl_user_mobile WHERE user_id = ?", uid)) > 0)
                    ret.Rows.Add(uid, Convert.ToString(dr["user_name"]));
            }
            return ret;
        }

        /// <summary>
        /// A user's push notification choices for one site, group, project or kiosk.
        /// </summary>
        public class MobileNotificationSettings
        {
            public bool StatusChanges { get; set; }

            /// <summary>
            /// level is placed into table and column names, so it must be one of site, group,
            /// project or kiosk, as the wrappers below pass. With no row, StatusChanges is false.
            /// </summary>
            private static MobileNotificationSettings Get(string level, int userId, int id, IDbConnection dbc)
            {
                object o = Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT status_changes FROM tbl_mobile_notify_" + level + " WHERE user_id = ? AND " + level + "_id = ?", userId, id);
                MobileNotificationSettings s = new MobileNotificationSettings();
                s.StatusChanges = o != null && o != DBNull.Value && Convert.ToBoolean(o);
                return s;
            }

            /// <summary>
            /// Deleting before inserting keeps at most one row per user and target. Each save gets
            /// a new GUID key.
            /// </summary>
            private static void Set(string level, int userId, int id, MobileNotificationSettings settings, IDbConnection dbc)
            {
                Database.UtilityFunctions.ExecuteWithValues(dbc, null, false, "DELETE FROM tbl_mobile_notify_" + level + " WHERE user_id = ? AND " + level + "_id = ?", userId, id);
                Database.UtilityFunctions.ExecuteWithValues(dbc, null, false, "INSERT INTO tbl_mobile_notify_" + level + " (notify_" + level + "_id, " + level + "_id, user_id, status_changes) VALUES (?, ?, ?, ?)",
                    Guid.NewGuid().ToString(), id, userId, settings.StatusChanges ? 1 : 0);
            }

            /// <summary>
            /// The getters check no permission.
            /// </summary>
            public static MobileNotificationSettings GetSiteSettings(int userId, int siteId, IDbConnection dbc) { return Get("site", userId, siteId, dbc); }
            public static MobileNotificationSettings GetGroupSettings(int userId, int groupId, IDbConnection dbc) { return Get("group", userId, groupId, dbc); }
            public static MobileNotificationSettings GetProjectSettings(int userId, int projectId, IDbConnection dbc) { return Get("project", userId, projectId, dbc); }
            public static MobileNotificationSettings GetKioskSettings(int userId, int kioskId, IDbConnection dbc) { return Get("kiosk", userId, kioskId, dbc); }

            public static void SetSiteSettings(UserToken ut, int userId, int siteId, MobileNotificationSettings settings, IDbConnection dbc)
            {
                if (!ut.DoesTokenAllow(RolePerms.EditNotificationsSite, siteId, RoleAccessType.Site)) throw new TokenPermissionException(RolePerms.EditNotificationsSite);
                Set("site", userId, siteId, settings, dbc);
            }

            public static void SetGroupSettings(UserToken ut, int userId, int groupId, MobileNotificationSettings settings, IDbConnection dbc)
            {
                if (!ut.DoesTokenAllow(RolePerms.EditNotificationsGroup, groupId, RoleAccessType.Group)) throw new TokenPermissionException(RolePerms.EditNotificationsGroup);
                Set("group", userId, groupId, settings, dbc);
            }

            /// <summary>
            /// Project and kiosk choices are guarded by EditEmailAlerts, not by a notification
            /// permission.
            /// </summary>
            public static void SetProjectSettings(UserToken ut, int userId, int projectId, MobileNotificationSettings settings, IDbConnection dbc)
            {
                if (!ut.DoesTokenAllow(RolePerms.EditEmailAlerts, projectId, RoleAccessType.Project)) throw new TokenPermissionException(RolePerms.EditEmailAlerts);
                Set("project", userId, projectId, settings, dbc);
            }

            public static void SetKioskSettings(UserToken ut, int userId, int kioskId, MobileNotificationSettings settings, IDbConnection dbc)
            {
                // Kiosk choices are checked against the project the kiosk belongs to.
                int pid = Projects.UtilityFunctions.GetProjectIdFromKioskId(kioskId);
                if (!ut.DoesTokenAllow(RolePerms.EditEmailAlerts, pid, RoleAccessType.Project)) throw new TokenPermissionException(RolePerms.EditEmailAlerts);
                Set("kiosk", userId, kioskId, settings, dbc);
            }
        }
    }
}
