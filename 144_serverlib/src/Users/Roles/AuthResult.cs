using System;
using System.Collections.Generic;

namespace serverlib.Users.Roles
{
    /// <summary>
    /// Outcome of a sign-in: the token of the signed-in user (null when refused), the reason of a
    /// refusal, and extra items an authenticator may add (site, project, kiosk, start page).
    /// </summary>
    public class AuthResult
    {
        private Dictionary<AuthResultDataItems, object> _data = new Dictionary<AuthResultDataItems, object>();

        public UserToken UserToken { get; set; }
        public bool Authenticated { get { return UserToken != null; } }
        public string Message { get; set; }

        public object GetAdditionalDataItem(AuthResultDataItems Item)
        {
            object o;
            return _data.TryGetValue(Item, out o) ? o : null;
        }

        public void SetAdditionalDataItem(AuthResultDataItems Item, object Value)
        {
            if (Value == null) _data.Remove(Item);
            else _data[Item] = Value;
        }
    }
}
