using System;
using System.Data;
using System.Data.Odbc;
using System.Configuration;

using serverlib.Users.Roles;
using serverlib.Database;
using static serverlib.Configuration.SysConfig;
using CS_Utility_Lib.Database;
using System.Collections.Generic;

namespace serverlib.Users
{
    #region User Settings Class

    public class UserSettings
    {
        public enum UserChangeLevels { None, Server, Site, User };

        private int _user_id;
        private string _first_name;
        private string _last_name;
        private string _logon;
        private string _origLogon;
        private string _password;
        private short _active;
        private DateTime _timestamp;
        private int _default_site_id;
        private string _email_address;
        private bool _can_change_own_password;
        private HashSet<string> _api_keys;

        /// <summary>
        /// **READ ONLY** The Id of the user. Valid promised.
        /// </summary>
        public int UserID
        {
            get { return this._user_id; }
        }

        /// <summary>
        /// First name of the user. Can be null.
        /// </summary>
        public string FirstName
        {
            get { return this._first_name; }
            set { this._first_name = value; }
        }

        
        /// <summary>
        /// Last name of the user. Can be null.
        /// </summary>
        public string LastName
        {
            get { return this._last_name; }
            set { this._last_name = value; }
        }

        
        /// <summary>
        /// Logon name of the user. Can be null.
        /// </summary>
        public string Logon
        {
            get { return this._logon; }
            set { this._logon = value; }

        }

       
        /// <summary>
        /// Determines if the user is able to currently log on. True/False promised.
        /// </summary>
        public bool IsActive
        {
            get 
            {
                if (this._active<=0) return false; else return true;
            }
            set 
            { 
                this._active = value ? Convert.ToInt16(1) : Convert.ToInt16(0);
            }

        }

        /// <summary>
        /// **READ ONLY** Timestamp for the last time the user settings where saved. Valid promised.
        /// </summary>
        public DateTime Timestamp
        {
            get { return this._timestamp; }
        }

       
        /// <summary>
        /// Property to set which site the user is "in" when they log in.
        /// </summary>
        public int DefaultSiteID
        {
            get { return this._default_site_id; }
            set { this._default_site_id = value; }
        }

       
        /// <summary>
        /// User's email address. Can be null.
        /// </summary>
        public string EmailAddress
        {
            get { return this._email_address; }
            set { this._email_address = value; }
        }

        /// <summary>
        /// Whether a user is allowed to change their own password.  Valid promised.
        /// </summary>
        public bool CanChangeOwnPassword
        {
            get { return this._can_change_own_password; }
            set { this._can_change_own_password = value; }
        }

        public HashSet<string> APIKeys
        {
            get { return _api_keys; }
        }

 
        /// <summary>
        /// Loads a new UserSettings object representing the user specified.
        /// </summary>
        /// <param name="UID">The user id.</param>
        public UserSettings(int UID)
        {
            this._user_id = UID;
            this._api_keys = new HashSet<string>();
            this.LoadSettings();
        }

        /// <summary>
        /// Used to in fact load a new UserSettings object
        /// </summary>
        /// <param name="UID">The user id</param>
        /// <param name="dbc">The database connection to use</param>
        public UserSettings(int UID, IDbConnection dbc)
        {
            this._user_id = UID;
            this._api_keys = new HashSet<string>();
            this.LoadSettings(dbc);
        }

        /// <summary>
        /// Used to create a new user in the database.
        /// </summary>
        /// <param name="ut">The user token to use.</param>
        /// <param name="Site_ID">The site id to create the user in.</param>
        /// <param name="LogonName">The desired login name.</param>
        /// <param name="PW">The desired password.</param>
        /// <returns>A new UserSettings class with the Id set.</returns>
        public static UserSettings CreateUser(UserToken ut, int Site_ID, string LogonName, string PW)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditSiteUsers, Site_ID, RoleAccessType.Site))
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for creating a user on the server.");

            if (UtilityFunctions.UserNameExists(LogonName, false))
                throw new UserNameExistsException("The specified user name is already in use on the server.");

            OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            OdbcCommand dbcmd = new OdbcCommand(SQLStrings.GetUserSettingsCreateSQL(LogonName, PW, Site_ID), dbc);
            dbc.Open();
            try
            {
                dbcmd.ExecuteNonQuery();
                object newIdent = serverlib.Database.UtilityFunctions.GetLastIdentity(ref dbc);

                // Create a site mapping to the default site.
                Membership.UserSiteMembershipCollection uSMap = Membership.UserSiteMembershipCollection.GetUserSiteMembershipCollection(Convert.ToInt32(newIdent));
                uSMap.AddMapping(new Membership.UserSiteMembership(Convert.ToInt32(newIdent), 0, Site_ID, new string[] { }));
                uSMap.SaveSiteMembershipCollection(ut);
                uSMap = null;
                return new UserSettings(Convert.ToInt32(newIdent));
            }
            finally
            {
                dbc.Close();
            }
        }

 
        /// <summary>
        /// Loads the user settings for the user represented by the user id.
        /// </summary>
        public void LoadSettings()
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                this.LoadSettings(dbc);
            }
        }

       
        /// <summary>
        /// Loads the user settings with a provided Db connection.
        /// </summary>
        /// <param name="dbc">The Db connection to use.</param>
        public void LoadSettings(IDbConnection dbc)
        {
            DataTable dt = null;
            try
            {
                dt = Utils.GetDataTable(SQLStrings.GetUserSettingsSelectSQL(this._user_id), dbc);

                //Sanity checks
                if (dt.Rows.Count < 1) throw new Exception("No user exists with the id specified (" + this._user_id.ToString() + ")");
                if (dt.Rows.Count > 1) throw new Exception("More than one user exists with the id specified (" + this._user_id.ToString() + ")");

                if ((dt.Rows[0]["first_name"] != null) && (dt.Rows[0]["first_name"] != System.DBNull.Value))
                    this._first_name = (string)dt.Rows[0]["first_name"];
                else
                    this._first_name = null;

                if ((dt.Rows[0]["last_name"] != null) && (dt.Rows[0]["last_name"] != System.DBNull.Value))
                    this._last_name = (string)dt.Rows[0]["last_name"];
                else
                    this._last_name = null;

                if ((dt.Rows[0]["logon"] != null) && (dt.Rows[0]["logon"] != System.DBNull.Value))
                    this._logon = (string)dt.Rows[0]["logon"];
                else
                    this._logon = null;
                _origLogon = _logon;

                if ((dt.Rows[0]["password"] != null) && (dt.Rows[0]["password"] != System.DBNull.Value))
                    this._password = (string)dt.Rows[0]["password"];
                else
                    this._password = null;


                if ((dt.Rows[0]["active"] != null) && (dt.Rows[0]["active"] != System.DBNull.Value))
                    this._active = Convert.ToInt16(dt.Rows[0]["active"]);
                else
                    this._active = short.MinValue;


                if ((dt.Rows[0]["timestamp"] != null) && (dt.Rows[0]["timestamp"] != System.DBNull.Value))
                    this._timestamp = (DateTime)dt.Rows[0]["timestamp"];
                else
                    this._timestamp = DateTime.MinValue;


                if ((dt.Rows[0]["default_site_id"] != null) && (dt.Rows[0]["default_site_id"] != System.DBNull.Value))
                    this._default_site_id = Convert.ToInt32(dt.Rows[0]["default_site_id"]);
                else
                    this._default_site_id = int.MinValue;

                if ((dt.Rows[0]["email_address"] != null) && (dt.Rows[0]["email_address"] != System.DBNull.Value))
                    this._email_address = (string)dt.Rows[0]["email_address"];
                else
                    this._email_address = null;

                if ((dt.Rows[0]["can_change_own_password"] != null) && (dt.Rows[0]["can_change_own_password"] != System.DBNull.Value))
                    this._can_change_own_password = Convert.ToBoolean(dt.Rows[0]["can_change_own_password"]);
                else
                    this._can_change_own_password = true;

                // Load API keys.
                _api_keys.Clear();
                dt = Utils.GetDataTable("SELECT api_key FROM tbl_user_api_key WHERE user_id = " + _user_id, dbc);
                foreach (DataRow dr in dt.Rows)
                {
                    _api_keys.Add(dr[0] as string);
                }
            }
            finally
            {
                if (dt != null)
                {
                    try { dt.Dispose(); }
                    catch { }
                } dt = null;
            }
        }

 
        /// <summary>
        /// Saves the current user settings.
        /// </summary>
        /// <param name="ut">The user token to use.</param>
        /// <remarks>Password not included in this save.</remarks>
        public void SaveSettings(UserToken ut)
        {
            UserChangeLevels level = CheckUserChangeLevel(ut, this._user_id);

            switch (level)
            {
                case UserChangeLevels.Server:
                case UserChangeLevels.User:
                    if (string.Compare(this._logon, _origLogon, true) != 0 && UtilityFunctions.UserNameExists(this._logon, false))
                        throw new UserNameExistsException("The specified user name is already in use on the server.");

                    using ( IDbConnection conn = serverlib.Database.UtilityFunctions.GetDBConnection())
                    {
                        conn.Open();
                        UserSettings stored = level == UserChangeLevels.User ? new UserSettings(_user_id, conn) : this;
                        using (IDbTransaction trans = conn.BeginTransaction())
                        {
                            Utils.ExecuteNonQuery(SQLStrings.GetUserSettingsUpdateSQL(_user_id, _first_name, _last_name, stored._active, _default_site_id, _email_address, _logon, stored._can_change_own_password), trans);

                            // Recreate API keys.
                            Utils.ExecuteNonQuery("DELETE FROM tbl_user_api_key WHERE user_id = " + _user_id, trans);
                            foreach (string api_key in _api_keys)
                            {
                                Utils.ExecuteNonQuery(String.Format("INSERT INTO tbl_user_api_key (api_key, user_id) VALUES('{0}', {1})",
                                    serverlib.Database.UtilityFunctions.SmartFixStr(api_key, false), _user_id), trans);
                            }

                            trans.Commit();
                        }
                    }
                    this._origLogon = this._logon;
                    
                    break;

                default:
                    throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing this user.");
            }
        }


        /// <summary>
        /// Deletes a user from the Db.
        /// </summary>
        /// <param name="ut">The user token to use.</param>
        /// <param name="UID">The user id.</param>
        public static void DeleteUser(UserToken ut, int UID)
        {
            using( IDbConnection conn = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                conn.Open();
                UserSettings.DeleteUser(ut, UID, conn);
            }
        }


        /// <summary>
        /// Deletes a user from the Db. Used in context with an existing Db connection.
        /// </summary>
        /// <param name="ut">The user token to use.</param>
        /// <param name="UID">The user id.</param>
        /// <param name="dbconn">The Db connection to use.</param>
        public static void DeleteUser(UserToken ut, int UID, IDbConnection dbconn)
        {
            UserChangeLevels level = CheckUserChangeLevel(ut, UID, dbconn);

            if (level != UserChangeLevels.Server) 
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for deleting this user.");

            if (ut.UserID == UID)
                throw new Exception("The user associated with the current token cannot be deleted.");

            string sqlDelete = "DELETE FROM tbl_user WHERE tbl_user.user_id = " + UID;
            Utils.ExecuteNonQuery(sqlDelete, dbconn);
        }

       
        /// <summary>
        /// Deletes a user from the Db.
        /// </summary>
        /// <param name="ut">the user token to use.</param>
        /// <param name="dbconn">The Db connection to use.</param>
        public void DeleteUser(UserToken ut, IDbConnection dbconn)
        {
            UserSettings.DeleteUser(ut, this._user_id, dbconn);
        }

       
        /// <summary>
        /// Changes a users password if the correct token is provided.
        /// </summary>
        /// <param name="ut">A user token.</param>
        /// <param name="UID">A user ID.</param>
        /// <param name="NewPassword">The replacement password.</param>
        public static void ChangePassword(UserToken ut, int UID, string NewPassword)
        {
            switch (UserSettings.CheckUserChangeLevel(ut, UID))
            {
                case UserChangeLevels.Server:
                case UserChangeLevels.User:

                    if (ut.UserID == UID && ut.CanChangeOwnPassword == false)
                        throw new TokenPermissionException("The user token provided does not have permission to change its own password.");

                    ChangePassword(UID, NewPassword);
                    break;

                default:
                    throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for changing the user's password.");
            }
        }

 
        /// <summary>
        /// Changes the password of a user.
        /// </summary>
        /// <param name="UID">The user id.</param>
        /// <param name="NewPassword">The replacement password.</param>
        /// <remarks>There may be a circumstance that required that a password change to be made without the context of the user token. Specifically, the 
        /// API currently uses this particular method to create new users without the context of an existing user.</remarks>
        internal static void ChangePassword(int UID, string NewPassword)
        {
            OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            OdbcCommand dbcmd = new OdbcCommand(SQLStrings.GetUserSettingsPasswordSQL(UID, NewPassword), dbc);
            dbc.Open();
            try
            {
                dbcmd.ExecuteNonQuery();
            }
            finally
            {
                dbc.Close();
            }
        }

 
        /// <summary>
        /// Changes the password of this instance's user id if a user token is provided with the correct credentials.
        /// </summary>
        /// <param name="ut">The user token to use.</param>
        /// <param name="NewPassword">The replacement password.</param>
        public void ChangePassword(UserToken ut, string NewPassword)
        {
            UserSettings.ChangePassword(ut, this._user_id, NewPassword);
        }

 
        /// <summary>
        /// Used to determine the level at which a user change can be made (if at all).
        /// </summary>
        /// <param name="ut">The user token to use.</param>
        /// <param name="UserId">The user id.</param>
        /// <returns>Returns an enumerate stating what level the user change can be made.</returns>
        public static UserChangeLevels CheckUserChangeLevel(UserToken ut, int UserId)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return UserSettings.CheckUserChangeLevel(ut, UserId, null, dbc);
            }
        }


        /// <summary>
        /// Checks to see what level of user edits are allowed.
        /// </summary>
        /// <param name="ut">A user token.</param>
        /// <param name="UserId">The ID of the user to check.</param>
        /// <param name="dbc">An existing database connection.</param>
        public static UserChangeLevels CheckUserChangeLevel(UserToken ut, int UserId, IDbConnection dbc)
        {
            return UserSettings.CheckUserChangeLevel(ut, UserId, null, dbc);
        }


        /// <summary>
        /// Checks to see what level of user edits are allowed.
        /// </summary>
        /// <param name="ut">A user token.</param>
        /// <param name="UserId">The ID of the user to check.</param>
        /// <param name="SiteId">An optional parameter to indicate the primary site of the user for permissions checking.</param>
        /// <remarks>This routine is necessary to control account editing and updating based on login site. Limits cross-site searching as well as administration.</remarks>
        public static UserChangeLevels CheckUserChangeLevel(UserToken ut, int UserId, int? SiteId)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return UserSettings.CheckUserChangeLevel(ut, UserId, SiteId, dbc);
            }
        }

 
        /// <summary>
        /// Checks to see what level of user edits are allowed.
        /// </summary>
        /// <param name="ut">A user token.</param>
        /// <param name="UserId">The ID of the user to check.</param>
        /// <param name="SiteId">An optional parameter to indicate the primary site of the user for permissions checking.</param>
        /// <param name="dbc">An existing database connection.</param>
        /// <remarks>This routine is necessary to control account editing and updating based on login site. Limits cross-site searching as well as administration.</remarks>
        public static UserChangeLevels CheckUserChangeLevel(UserToken ut, int UserId, int? SiteId, IDbConnection dbc)
        {
            // if the user has priveleges to edit user at server level change, return as such
            if (ut.DoesTokenAllow(RolePerms.EditAdminUsers, 0, RoleAccessType.Server))
            {
                return UserChangeLevels.Server;
            }

            bool restrictCSUserList = ASPRestrictionCollection.GetSettingValue(ASPRestrictionSettings.RestrictCrossSiteUserList, dbc);

            bool userInAllSites = true;
            bool userInPrimarySite = false;

            // Get user site mappings.
            Membership.UserSiteMembershipCollection uSMaps = Membership.UserSiteMembershipCollection.GetUserSiteMembershipCollection(UserId, dbc);
            for (int i = 0; i < uSMaps.Count; i++)
            {
                bool restricted = ut.DoesTokenAllow(RolePerms.EditSiteUsers, uSMaps[i].SiteID, RoleAccessType.Site);
                if (restricted == false)
                    userInAllSites = false;

                if (restrictCSUserList == false && restricted)
                    userInPrimarySite = true;
                else if (SiteId.HasValue && uSMaps[i].SiteID == SiteId.Value)
                {
                    // The way it was before override to allow change was if token covered another site the user belonged to.
                    // Changed to instead require specifying the primary site... override control.
                    userInPrimarySite = restricted;
                }
            }

            if (userInAllSites && uSMaps.Count > 0)
                return UserChangeLevels.Server;

            if (userInPrimarySite)
            {
                if (restrictCSUserList == false)
                    return UserChangeLevels.Server;

                return UserChangeLevels.Site;
            }

            // Finally, if the user id associated with the ut is the same as the user id, always allow an update.
            if (ut.UserID == UserId)
                return UserChangeLevels.User;

            // Only reach here if ut didnt match any conditions.
            return UserChangeLevels.None;
        }


        /// <summary>
        /// Checks to see if a forgetten password can be reset.
        /// </summary>
        /// <returns>Will return true by default.</returns>
        /// <remarks>Reads the ini file for configuration.</remarks>
        public static bool PasswordResetsAllowed()
        {
            bool returnVal = true;

            CS_Utility_Lib.IniFile ini = Globals.LORNETIXIniConfigFile;

            if (ini == null)
                throw new NullReferenceException("Configuration file could not be opened.");

            string resetVal = serverlib.Database.UtilityFunctions.iniGetString(ini, String.Empty, "disable_passwd_reset", "0");
            if (!CS_Utility_Lib.Utils.IsNumeric(resetVal)) throw new InvalidCastException("Passwd Reset Flag (disable_passwd_reset) is not a number");
            if (resetVal == "1")
                returnVal = false;

            return returnVal;
        }

        /// <summary>
        /// Gives an active user a new random password and mails it to the user's e-mail address
        /// (through the SMTP settings of the user's default site). The password changes only when
        /// the mail went out; message tells the user what happened.
        /// </summary>
        public static bool ResetUserPassword(string Logon, out string Message)
        {
            if (!PasswordResetsAllowed())
            {
                Message = "Password resets are disabled on this server.";
                return false;
            }

            using (OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                object uid = serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT user_id FROM tbl_user WHERE active > 0 AND logon = ?", Logon ?? string.Empty);
                if (uid == null || uid == DBNull.Value)
                {
                    Message = "No active user has this logon.";
                    return false;
                }

                UserSettings us = new UserSettings(Convert.ToInt32(uid), dbc);
                if (string.IsNullOrEmpty(us.EmailAddress))
                {
                    Message = "No e-mail address is on file for this logon; ask an administrator to reset the password.";
                    return false;
                }

                string chars = "abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
                byte[] rnd = new byte[10];
                using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                    rng.GetBytes(rnd);
                System.Text.StringBuilder pass = new System.Text.StringBuilder();
                foreach (byte b in rnd)
                    pass.Append(chars[b % chars.Length]);

                string body = "The password of the DormeRo Server logon '" + us.Logon + "' was reset.\r\nThe new password is: " + pass + "\r\n";
                if (!Globals.SendEmail(us.EmailAddress, "DormeRo Server password reset", body, false, System.Net.Mail.MailPriority.Normal,
                    us.DefaultSiteID > 0 ? us.DefaultSiteID : 0, dbc))
                {
                    Message = "The new password could not be mailed; the password was not changed.";
                    return false;
                }

                ChangePassword(us.UserID, pass.ToString());
                Message = "A new password was mailed to the e-mail address on file.";
                return true;
            }
        }

        #endregion
    }

}
