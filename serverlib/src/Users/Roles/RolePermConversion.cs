using System;

namespace serverlib.Users.Roles
{
    /// <summary>
    /// Maps a RolePerms member to the permission GUID (its StringValue) kept in tbl_permissions.
    /// </summary>
    public static class RolePermConversion
    {
        public static string GetGuidFromRolePerm(RolePerms Permission)
        {
            return StringEnum.GetStringValue(Permission);
        }
    }
}
