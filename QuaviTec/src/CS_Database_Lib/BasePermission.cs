namespace CS_Database_Lib
{
    /// <summary>
    /// Permission scope; the values are the perm_type_id rows of tbl_permtype.
    /// </summary>
    public class BasePermission
    {
        public enum PermType
        {
            typ_server = 1,
            typ_project = 3
        }
    }
}
