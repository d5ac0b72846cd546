using System;
using System.Data;

namespace serverlib.CustomData
{
    public partial class CustomDataNameList
    {
        /// <summary>
        /// (Re)reads the names of this list's type and site (site 0: the server-wide names, stored
        /// with a NULL site), dropping unsaved changes.
        /// </summary>
        public void LoadList()
        {
            NameList.Clear();
            DelList.Clear();
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                string sql = "SELECT custom_info_name_id, custom_info_name FROM tbl_custom_info_names WHERE custom_info_name_type_id = ? AND "
                    + (_SiteId == 0 ? "site_id IS NULL" : "site_id = ?") + " ORDER BY custom_info_name";
                using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, sql, _SiteId == 0 ? new object[] { (int)_ListType } : new object[] { (int)_ListType, _SiteId }))
                {
                    foreach (DataRow dr in dt.Rows)
                        NameList.Add(new CustomDataName(Convert.ToInt32(dr[0]), Convert.ToString(dr[1]), _SiteId, _ListType));
                }
            }
        }
    }
}
