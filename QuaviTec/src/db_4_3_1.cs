/*
 * Upgrade step registered with version 4, 3, 1 through the base constructor. It queues one
 * project-type permission row in tbl_permissions and a link row for that permission, then applies
 * the queue through PerformUpdate.
 */
using System.Windows.Forms;
using CS_Database_Lib;

namespace QuaviTec
{
    class DB_4_3_1 : KWSDBStructUpgradeBase
    {
        #region Constructors

        public DB_4_3_1()
            : base(4, 3, 1)
        { }

        #endregion

        #region Methods

        public bool Run()
        {
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_permissions", new string[] { "perm_guid", "perm_name", "perm_desc", "perm_type" }, new string[] {"'{91D5EAEB-5FE7-44b6-B87A-3CAC4F403E99}'", "'Edit Event Ignore Strings'", 
                "'Allows a user to modify the list of strings that cause an event to be ignored by the server.'", ((int)BasePermission.PermType.typ_project).ToString() }));
            // The second GUID is the permission inserted just above, paired with an existing
            // permission GUID. It is queued after that insert so the new row is already there when
            // the link is added.
            ActionList.Add(new AddPermLinkRowInsertAction("{53A57F7D-0543-4f10-9AFF-3339CC9EEAE4}", "{91D5EAEB-5FE7-44b6-B87A-3CAC4F403E99}"));

            return PerformUpdate();
        }

        #endregion
    }
}
