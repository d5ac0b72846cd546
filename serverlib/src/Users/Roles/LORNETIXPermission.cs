/*
 * Pairs a permission string with the RoleAccessType level it applies at.
 */
namespace serverlib.Users.Roles {
    public struct LORNETIXPermission {
        public string Perm;
        public RoleAccessType PermType;
    } // struct LORNETIXPermission
}
