using System;
using System.Collections.Generic;
using System.Data;
using serverlib.Users.Roles;

namespace serverlib
{
    /// <summary>
    /// Sign-in for the console: the authenticators are asked in turn (the database's logon and
    /// password or API key first); the first result with a user token wins.
    /// </summary>
    public static class Security
    {
        private static readonly List<IAuthenticator> _authenticators = new List<IAuthenticator> { new DatabaseAuthenticator() };

        /// <summary>Paths (from the application root, lower case) that open without signing in.</summary>
        private static readonly string[] _openPaths = { "/login.aspx", "/lost_passwd.aspx", "/demoexpired.aspx", "/error.aspx", "/m/login.aspx" };

        /// <summary>Static content that the sign-in pages themselves load.</summary>
        private static readonly string[] _openExtensions = { ".css", ".js", ".gif", ".png", ".jpg", ".jpeg", ".ico" };

        /// <summary>
        /// The user token and extra items for a logon and password, or null when no
        /// authenticator accepts them.
        /// </summary>
        public static AuthResult AuthenticateUser(string szLogon, string szPass, IDbConnection dbc)
        {
            AuthResult result = null;
            foreach (IAuthenticator a in _authenticators)
            {
                a.AuthenticateUser(szLogon, szPass, ref result, dbc);
                if (result != null && result.UserToken != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// The user token and extra items for an API key, or null when no authenticator
        /// accepts it.
        /// </summary>
        public static AuthResult AuthenticateUser(string szAPIKey, IDbConnection dbc)
        {
            AuthResult result = null;
            foreach (IAuthenticator a in _authenticators)
            {
                IAuthenticatorWithKey k = a as IAuthenticatorWithKey;
                if (k == null)
                    continue;
                k.AuthenticateUser(szAPIKey, ref result, dbc);
                if (result != null && result.UserToken != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Checks a logon and password on a connection of its own; true and the user's token when
        /// they are accepted.
        /// </summary>
        public static bool AuthenticateUser(string szLogon, string szPass, ref UserToken ut)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                AuthResult result = AuthenticateUser(szLogon, szPass, dbc);
                ut = result == null ? null : result.UserToken;
                return ut != null;
            }
        }

        /// <summary>
        /// Checks a logon and password on the given connection; true and the user's token when
        /// they are accepted.
        /// </summary>
        public static bool AuthenticateUser(string szLogon, string szPass, IDbConnection dbc, out UserToken ut)
        {
            AuthResult result = AuthenticateUser(szLogon, szPass, dbc);
            ut = result == null ? null : result.UserToken;
            return ut != null;
        }

        /// <summary>
        /// Signs in the active user a mobile device is registered to (tbl_user_mobile).
        /// </summary>
        public static bool AuthenticateMobileDevice(string MobileDeviceId, IDbConnection dbc, out UserToken ut)
        {
            ut = null;
            if (string.IsNullOrEmpty(MobileDeviceId))
                return false;
            int uid = Mobile.MobileDevice.GetDeviceUserId(MobileDeviceId, dbc);
            if (uid == 0)
                return false;
            ut = new UserToken(uid, dbc);
            return true;
        }

        /// <summary>
        /// False for the pages that open without signing in (sign-in, lost password, error, demo
        /// expired), for the static files they load and for the paths tbl_consolenoauth lists (the
        /// RSS feed, which carries its user in its id); true for every other path.
        /// </summary>
        public static bool AuthRequired(string path)
        {
            string p = (path ?? string.Empty).ToLowerInvariant();
            foreach (string open in _openPaths)
            {
                if (p == open)
                    return false;
            }
            foreach (string ext in _openExtensions)
            {
                if (p.EndsWith(ext))
                    return false;
            }
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return Convert.ToInt32(Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT COUNT(*) FROM tbl_consolenoauth WHERE LOWER(vdirpath) = ?", p)) == 0;
            }
        }

        /// <summary>Tells the authenticators that keep sign-in state that a user's session ended.</summary>
        public static void DoUserLogoff(object httpApplication, UserToken ut)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                foreach (IAuthenticator a in _authenticators)
                {
                    IAuthenticatorWithLogoff l = a as IAuthenticatorWithLogoff;
                    if (l != null)
                        l.OnUserLogoff(httpApplication, ut, dbc);
                }
            }
        }

        /// <summary>
        /// The server's own users: logon and salted password hash in tbl_user, API keys in
        /// tbl_user_api_key (both checked by UserToken's constructors).
        /// </summary>
        private class DatabaseAuthenticator : IAuthenticatorWithKey
        {
            public void AuthenticateUser(string szLogon, string szPass, ref AuthResult arCurrentResult, IDbConnection dbc)
            {
                if (string.IsNullOrEmpty(szLogon))
                    return;
                try
                {
                    arCurrentResult = new AuthResult { UserToken = new UserToken(szLogon, szPass ?? string.Empty, dbc) };
                }
                catch (InvalidCredentialsException)
                {
                }
            }

            public void AuthenticateUser(string szAPIKey, ref AuthResult arCurrentResult, IDbConnection dbc)
            {
                if (string.IsNullOrEmpty(szAPIKey))
                    return;
                try
                {
                    arCurrentResult = new AuthResult { UserToken = new UserToken(szAPIKey, dbc) };
                }
                catch (InvalidCredentialsException)
                {
                }
            }

            public void OnUserLogoff(object httpApplication, UserToken ut, IDbConnection dbc)
            {
            }
        }
    }
}
