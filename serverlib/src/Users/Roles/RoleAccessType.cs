namespace serverlib.Users.Roles {
    /// <summary>
    /// Starts at 1, so a default-initialized LORNETIXPermission, whose PermType is zero, matches none of
    /// these levels.
    /// </summary>
    public enum RoleAccessType {
        Server = 1,
        Site,
        Project,
        Group
    } // enum RoleAccessType
}
