using System;

namespace serverlib.Users.Roles
{
    /// <summary>
    /// Outcome of a sign-in: the token of the signed-in user (null when refused).
    /// </summary>
    public class AuthResult
    {
        public UserToken UserToken { get; set; }

        /// <summary>
        /// An extra item (site, project, kiosk) the authenticator chose for the user; the server's
        /// own database sign-in chooses none, so the user's defaults apply (null).
        /// </summary>
        public object GetAdditionalDataItem(AuthResultDataItems Item)
        {
            return null;
        }
    }
}
