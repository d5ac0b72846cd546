/*
 * Sets the base class up for server-wide custom data: tbl_server_custom_info with no owner column,
 * site id 0 (names whose site_id is null), and the Server owner type. The constructor loads items
 * right away. Saving first checks that the token allows editing global system configuration.
 */
using System.Collections;
using System.Data.Odbc;
using serverlib.Database;
using serverlib.Users.Roles;

namespace serverlib.CustomData
{
    public class CustomServerData : CustomItemData
    {
        public CustomServerData()
        {
            DataTableName = "tbl_server_custom_info";
            InfoIdFieldName = "server_info_id";
            // A null owner field makes the base queries leave out the owner filter and the owner
            // column.
            OwnerIdFieldName = null;
            ItemNameIdFieldName = "item_name_id";
            ItemDataFieldName = "item_data";
            ItemArray = new ArrayList();
            DelItemArray = new ArrayList();
            OwnerID = 0;
            OwnerType = CustomDataType.Server;
            SiteId = 0;
            // Loading in the constructor needs both lists to exist, which is why they are created
            // above.
            LoadItems();
        }

        /// <summary>
        /// Saves the items.
        /// </summary>
        /// <param name="ut">The token of the authenticated user.</param>
        /// <exception cref="TokenPermissionException"></exception>
        public override void SaveItems(UserToken ut)
        {
            // OwnerID is always 0 here, so the check is for server access as a whole.
            if (!ut.DoesTokenAllow(RolePerms.EditGlobalSysConfig, this.OwnerID, RoleAccessType.Server))
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for editing this server.");

            this.SaveItems();
        }
    }
}
