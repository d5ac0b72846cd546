using System;

namespace serverlib.Users.Roles
{
    /// <summary>
    /// Thrown when a user token lacks the permission an action needs.
    /// </summary>
    public class TokenPermissionException : Exception
    {
        public TokenPermissionException() : base("The user token does not provide the necessary permissions.") { }
        public TokenPermissionException(string message) : base(message) { }
        public TokenPermissionException(RolePerms Permission)
            : base("The user token does not have the '" + Permission.ToString() + "' permission.") { }
    }

    /// <summary>
    /// Thrown when a role name is already in use within the site (or server-wide).
    /// </summary>
    public class RoleNameExistsException : Exception
    {
        public RoleNameExistsException(string message) : base(message) { }
    }
}
