using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Inserts a permission into tbl_permissions.
    /// </summary>
    public class AddPermRowInsertAction : RowDataInsertAction
    {
        /// <summary>
        /// The values are the perm_type_id rows of tbl_permtype.
        /// </summary>
        public enum PermRowTypes
        {
            Server = 1,
            Site = 2,
            Project = 3,
            Group = 4
        }

        public AddPermRowInsertAction(string PermGuid, string PermName, string PermDesc, PermRowTypes PermType)
            : base("tbl_permissions", new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" },
                new string[] { "'" + PermGuid + "'", "'" + PermName + "'", "'" + PermDesc + "'", ((int)PermType).ToString() })
        {
        }
    }

    /// <summary>
    /// Inserts a link into tbl_permission_links: the overrider permission includes the overridee.
    /// </summary>
    public class AddPermLinkRowInsertAction : RowDataInsertAction
    {
        public AddPermLinkRowInsertAction(string OverriderGuid, string OverrideeGuid)
            : base("tbl_permission_links", new string[] { "OverriderVal", "OverrideeVal" },
                new string[] { "'" + OverriderGuid + "'", "'" + OverrideeGuid + "'" })
        {
        }
    }
}
