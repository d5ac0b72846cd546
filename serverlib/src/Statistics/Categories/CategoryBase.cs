/*
 * Shared base for statistics-category rules that link an owner, such as a site, to a category
 * through an ACL. A subclass must set the link table and its owner column in _tbl_link and
 * _tbl_link_owner_id before it calls Load. Load joins that link table to
 * tbl_kiosk_stats_cat_acl_main and tbl_kiosk_stats_category to fill the category name, the rule
 * description and the ACL. Save finds or creates the category by name, saves the ACL, rewrites the
 * link row and then reloads. The static helpers map category names to IDs and back.
 */
using System;

using serverlib.Database;
using serverlib.Users.Roles;

using CS_Utility_Lib.Database;

namespace serverlib.Statistics.Categories
{
    public abstract class CategoryBase
    {
        #region Base members
        /// <summary>
        /// Left null here; each subclass must assign the link table and its owner column before
        /// Load or Save, because both build their SQL from them.
        /// </summary>
        protected string _tbl_link;
        protected string _tbl_link_owner_id;
        /// <summary>
        /// Column names shared by every link table unless a subclass changes them.
        /// </summary>
        protected string _tbl_link_rule_desc = "rule_desc";
        protected string _tbl_link_acl_id = "acl_id";

        protected int _owner_id;
        protected int _acl_id;
        protected string _stats_cat_name;
        protected string _rule_desc;
        /// <summary>
        /// Null until Load runs. Save uses it without a check, so Load must have run first.
        /// </summary>
        protected CategoryACL _acl;

        public string CategoryName
        {
            get { return _stats_cat_name; }
            set { _stats_cat_name = value; }
        }

        public string RuleDescription
        {
            get { return _rule_desc; }
            set { _rule_desc = value; }
        }

        public CategoryACL AccessList
        {
            get { return _acl; }
            set { _acl = value; }
        }
        #endregion

        /// <summary>
        /// Constructor (from scratch)
        /// </summary>
        /// <param name="ownerID">ID of the owner object</param>
        internal CategoryBase(int ownerID)
            : this(ownerID, 0)
        {
        }

        /// <summary>
        /// Constructor (ACLID)
        /// </summary>
        /// <param name="ownerID">ID of the owner object</param>
        /// <param name="aclID">ID of the existing ACL</param>
        internal CategoryBase(int ownerID, int aclID)
        {
            _owner_id = ownerID;
            _acl_id = aclID;
            _stats_cat_name = null;
            _acl = null;
        }

        /// <summary>
        /// Load member data from the database
        /// </summary>
        protected virtual void Load()
        {
            // Selects the link row matching both the owner id and the ACL id, joined through the
            // ACL to its category.
            string sqlSelect = "SELECT tbl_kiosk_stats_category.stats_cat_name, " +
                _tbl_link + "." + _tbl_link_rule_desc +
                " FROM " + _tbl_link +
                " INNER JOIN tbl_kiosk_stats_cat_acl_main ON " + _tbl_link + "." + _tbl_link_acl_id +
                " = tbl_kiosk_stats_cat_acl_main.acl_id INNER JOIN tbl_kiosk_stats_category" +
                " ON tbl_kiosk_stats_cat_acl_main.stats_cat_id = tbl_kiosk_stats_category.stats_cat_id" +
                " WHERE (" + _tbl_link + "." + _tbl_link_owner_id + " = " + _owner_id + ") AND (" +
                _tbl_link + "." + _tbl_link_acl_id + " = " + _acl_id + ")";

            System.Data.DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sqlSelect, serverlib.Database.UtilityFunctions.GetDBConnection());
            // When no row matches, the name becomes empty and a new CategoryACL(0) is created.
            // _rule_desc is left as it was.
            if (dt == null || dt.Rows.Count < 1)
            {
                _stats_cat_name = string.Empty;
                _acl = new CategoryACL(0);
            }
            else
            {
                _stats_cat_name = Convert.ToString(dt.Rows[0]["stats_cat_name"]);
                _rule_desc = Convert.ToString(dt.Rows[0][_tbl_link_rule_desc]);
                _acl = new CategoryACL(_acl_id);
            }
        }

        /// <summary>
        /// Save member data to the database
        /// </summary>
        protected virtual void Save()
        {
            // The category is looked up by name, or inserted if it is missing, before the ACL is
            // saved, so the ACL refers to it. _acl_id is then read back from the saved ACL, so the
            // link row below uses that id.
            _acl.StatsCategoryID = GetInsertCategoryName(_stats_cat_name);
            _acl.Save();
            _acl_id = _acl.ACLID;

            // An empty rule description defaults to the category name. For example, a category
            // named Visits with no description is stored with rule_desc Visits.
            if (string.IsNullOrEmpty(_rule_desc))
            {
                _rule_desc = _stats_cat_name;
            }

            // Delete and insert run as one transaction. This leaves a single link row for the
            // owner and ACL pair, carrying the new description.
            TransactionCommand[] cmds = new TransactionCommand[2];
            cmds[0] = "DELETE FROM " + _tbl_link + " WHERE " + _tbl_link_owner_id + " = " + _owner_id + " AND " + _tbl_link_acl_id + " = " + _acl_id;
            cmds[1] = "INSERT INTO " + _tbl_link + " (" + _tbl_link_owner_id + ", " + _tbl_link_acl_id + ", " + _tbl_link_rule_desc + ") VALUES(" + _owner_id + ", " + _acl_id +
                ", '" + serverlib.Database.UtilityFunctions.SmartFixStr(_rule_desc, false) + "')";
            CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(cmds, serverlib.Database.UtilityFunctions.GetDBConnection());

            // Reload the data
            Load();
        }

        /// <summary>
        /// Only forwards to the static lookup, which inserts the category when no row has this
        /// name.
        /// </summary>
        internal int GetInsertCategoryName(string name)
        {
            return GetCategoryIDFromName(name);
        }

        /// <summary>
        /// Returns the id of the category with exactly this name, inserting a new category when
        /// none exists. Throws when neither the select nor the insert yields an id. Unlike the
        /// other queries here, it opens and disposes its own connection.
        /// </summary>
        internal static int GetCategoryIDFromName(string name)
        {
            using (System.Data.IDbConnection conn = Database.UtilityFunctions.GetDBConnection())
            {
                // Try to retrieve the name
                conn.Open();
                string select = "SELECT stats_cat_id FROM tbl_kiosk_stats_category" +
                    " WHERE stats_cat_name = '" + Database.UtilityFunctions.SmartFixStr(name, false) + "'";
                object result = CS_Utility_Lib.Database.Utils.GetDataObject(select, conn);
                if (result != null && result != DBNull.Value)
                {
                    return Convert.ToInt32(result);
                }

                // Attempt to insert
                TransactionCommand[] cmds = new TransactionCommand[2];
                cmds[0] = "INSERT INTO tbl_kiosk_stats_category (stats_cat_name) VALUES('" + Database.UtilityFunctions.SmartFixStr(name, false) + "')";
                // @@IDENTITY is read in the same transaction and on the same connection as the
                // insert, so it returns the identity just generated there.
                cmds[1] = "SELECT @@IDENTITY";
                cmds[1].CommandType = TransactionCommandTypes.ReturnValue;
                CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(cmds, conn);
                result = cmds[1].ReturnValue;
                if (result != null && result != DBNull.Value)
                {
                    return Convert.ToInt32(result);
                }
            }

            throw new Exception();
        }

        /// <summary>
        /// Returns null, not an empty string, when no category has this id.
        /// </summary>
        internal static string GetCategoryNameFromID(int ID)
        {
            string select = "SELECT stats_cat_name FROM tbl_kiosk_stats_category WHERE stats_cat_id = " + ID;
            object result = CS_Utility_Lib.Database.Utils.GetDataObject(select, Database.UtilityFunctions.GetDBConnection());
            return (result != null && result != DBNull.Value) ? Convert.ToString(result) : null;
        }
    }
}
