/*
 * Holds custom named data values and the per-site catalogue of names they refer to, backed by ODBC
 * tables. A CustomDataItem is one value tied to an owner and a name id. It looks up its name text
 * once at construction and sets a modified flag on every Data assignment. CustomDataNameList keeps
 * the names of one CustomDataType for a site, marking new names by id 0 and queuing removed stored
 * names. SaveList deletes the queued names, inserts the new ones and then calls LoadList.
 * CustomDataName counts how many rows in its type's data table use it.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Collections;
using System.Text.RegularExpressions;
using CS_Utility_Lib;
using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Sites;
using serverlib.Users.Roles;
using serverlib.Groups;
using serverlib.Projects;
using serverlib.Users;

namespace serverlib.CustomData
{
    #region [   CustomDataItem   ]
    public class CustomDataItem
    {
        /// <summary>
        /// _Id 0 marks an item built through the public constructor and not yet stored.
        /// </summary>
        private int _Id;
        private int _OwnerId;
        private int _NameId;
        private string _Name;
        private string _Data;
        private bool _IsModified;

        public int Id
        {
            get { return _Id; }
        }

        public int OwnerId
        {
            get { return _OwnerId; }
        }

        public int NameId
        {
            get { return _NameId; }
        }

        public string Data
        {
            get { return _Data; }
            // Every assignment sets IsModified, even when the new value equals the old one.
            set
            {
                _Data = value;
                _IsModified = true;
            }
        }

        internal bool IsModified
        {
            get { return _IsModified; }
        }

        public string Name
        {
            get { return _Name; }
        }

        public CustomDataItem(int ItemOwnerID, int ItemNameID, string ItemData) : this(0, ItemOwnerID, ItemNameID, ItemData) { }

        internal CustomDataItem(int ItemID, int ItemOwnerID, int ItemNameID, string ItemData)
        {
            _Id = ItemID;
            _OwnerId = ItemOwnerID;
            _NameId = ItemNameID;
            // The name is fetched once here through serverlib.Database.UtilityFunctions, which
            // this file aliases, and is not refreshed afterwards.
            _Name = UtilityFunctions.GetNameFromNameId(ItemNameID);
            _Data = ItemData;
            _IsModified = false;
        }
    }

    #endregion

    #region [   CustomDataList   ]
    public partial class CustomDataNameList
    {
        private CustomDataType _ListType;
        private int _SiteId;

        private System.Collections.ArrayList NameList;
        private System.Collections.ArrayList DelList;

        /// <summary>
        /// PrepareInfoNameTypeTable runs before the fields are set and before LoadList, so it
        /// precedes every load made by this constructor.
        /// </summary>
        public CustomDataNameList(int SiteID, CustomDataType ListType)
        {
            UtilityFunctions.PrepareInfoNameTypeTable();

            this._ListType = ListType;
            this._SiteId = SiteID;

            NameList = new System.Collections.ArrayList();
            DelList = new System.Collections.ArrayList();

            LoadList();
        }

        public CustomDataName this[int i]
        {
            get
            {
                if (NameList[i] == null)
                {
                    return null;
                }

                return ((CustomDataName)(NameList[i]));
            }
        }

        public int Count
        {
            get { return this.NameList.Count; }
        }

        /// <summary>
        /// Duplicates are checked case-insensitively through IndexOf(string), so adding "Color"
        /// when "color" exists throws. The new name gets NameID 0 plus this list's site and type,
        /// and only SaveList writes it.
        /// </summary>
        public int AddName(string NewName)
        {
            if (IndexOf(NewName) != -1)
            {
                throw new Exception("Then Custom Data Name \"" + NewName + "\" already exists in this list.");
            }

            return NameList.Add(new CustomDataName(NewName, this._SiteId, this._ListType));
        }

        /// <summary>
        /// Names with NameID above 0 are queued for deletion by SaveList; unsaved names just leave
        /// the list.
        /// </summary>
        public void RemoveAt(int Index)
        {
            if (((CustomDataName)(NameList[Index])).NameID > 0)
            { DelList.Add(NameList[Index]); }

            NameList.RemoveAt(Index);
        }

        /// <summary>
        /// Lower-cases both sides with the current culture before comparing; a null Name throws.
        /// </summary>
        public int IndexOf(string Name)
        {
            for (int i = 0; i < NameList.Count; i++)
            {
                if (((CustomDataName)(NameList[i])).Name.ToLower() == Name.ToLower())
                {
                    return i;
                }
            }

            return -1;
        }

        public int IndexOf(int NameId)
        {
            for (int i = 0; i < NameList.Count; i++)
            {
                if (((CustomDataName)(NameList[i])).NameID == NameId)
                {
                    return i;
                }
            }

            return -1;
        }

        public DataTable GetNameListDT()
        {
            return GetNameListDT(false);
        }

        /// <summary>
        /// With IncludeCounts, GetUsedCount runs one database query per name. Rows are added in
        /// list order and returned as a new table sorted by Name ascending, so row positions need
        /// not match list indexes.
        /// </summary>
        public DataTable GetNameListDT(bool IncludeCounts)
        {
            System.Data.DataTable NameListDT = new System.Data.DataTable("Name List");

            NameListDT.Columns.Add("NameID", typeof(int));
            NameListDT.Columns.Add("Name", typeof(string));

            if (IncludeCounts)
            {
                NameListDT.Columns.Add("Count", typeof(int));
            }

            for (int i = 0; i < this.Count; i++)
            {
                DataRow drwList = NameListDT.NewRow();
                drwList["NameID"] = this[i].NameID;
                drwList["Name"] = this[i].Name;

                if (IncludeCounts)
                {
                    drwList["Count"] = this[i].GetUsedCount();
                }

                NameListDT.Rows.Add(drwList);

                drwList = null;
            }

            NameListDT.DefaultView.Sort = "Name ASC";
            return NameListDT.DefaultView.ToTable();
        }

        /// <summary>
        /// Order matters: queued deletions run first, then names with NameID 0 are inserted, then
        /// LoadList is called. Names that already have an id are not written.
        /// </summary>
        public void SaveList()
        {
            OdbcConnection dbc = null;
            OdbcCommand dbcmd = null;

            try
            {

                dbc = serverlib.Database.UtilityFunctions.GetDBConnection();

                dbc.Open();


                // first delete the names we have deleted
                for (int i = 0; i < DelList.Count; i++)
                {
                    // NameID is an int, so the concatenated statement carries a plain number.
                    dbcmd = new OdbcCommand("DELETE FROM tbl_custom_info_names WHERE custom_info_name_id = " + ((CustomDataName)(DelList[i])).NameID.ToString(), dbc);
                    dbcmd.ExecuteNonQuery();
                    dbcmd.Dispose();
                    dbcmd = null;
                }


                // now save the contents of the list
                for (int i = 0; i < NameList.Count; i++)
                {
                    if (((CustomDataName)(NameList[i])).NameID == 0)
                    {
                        // new item
                        dbcmd = new OdbcCommand("INSERT INTO tbl_custom_info_names (custom_info_name, site_id, custom_info_name_type_id) VALUES(?, ?, ?)", dbc);
                        dbcmd.Parameters.AddWithValue("@name", (object)((CustomDataName)(NameList[i])).Name ?? DBNull.Value);
                        // Site id 0 is written as NULL rather than 0.
                        dbcmd.Parameters.AddWithValue("@site", _SiteId == 0 ? (object)DBNull.Value : _SiteId);
                        dbcmd.Parameters.AddWithValue("@type", Convert.ToInt32(this._ListType));
                        dbcmd.ExecuteNonQuery();
                        dbcmd.Dispose();
                        dbcmd = null;
                    }
                }

                // reload the list
                LoadList();
            }
            finally
            {
                // Each cleanup step sits in its own try, so a null or failed connection or command
                // doesn't stop the remaining steps or replace an exception from the try block.
                // dbcmd is usually already null here, because each loop disposes and clears it.
                try { dbc.Close(); }
                catch { }
                try { dbc.Dispose(); }
                catch { }

                dbc = null;

                try { dbcmd.Dispose(); }
                catch { }

                dbcmd = null;
            }
        }
    }
    #endregion

    #region [   CustomDataName   ]
    public class CustomDataName
    {
        private int _id;
        private string _name;
        private int _siteid;
        private CustomDataType _nametype;

        public int NameID
        {
            get { return this._id; }
        }

        public string Name
        {
            get { return this._name; }
        }

        public int SiteId
        {
            get { return this._siteid; }
        }

        public CustomDataType NameType
        {
            get { return this._nametype; }
        }

        public CustomDataName(string NameText, int SiteID, CustomDataType CustomNameType) : this(0, NameText, SiteID, CustomNameType) {}

        public CustomDataName(int ID, string NameText, int SiteID, CustomDataType CustomNameType)
        {
            this._id = ID;
            this._name = NameText;
            this._siteid = SiteID;
            this._nametype = CustomNameType;
        }

        public int GetUsedCount()
        {
            // return 0 if it's a new one
            if (this._id == 0)
            {
                // A name that has not been saved (id 0) cannot be referenced yet, so no query
                // runs.
                return 0;
            }

            string TableName = null;
            switch (this._nametype)
            {
                case CustomDataType.Group:
                    TableName = "tbl_group_custom_info";
                    break;
                case CustomDataType.Kiosk:
                    TableName = "tbl_kiosk_custom_info";
                    break;
                case CustomDataType.Project:
                    TableName = "tbl_project_custom_info";
                    break;
                case CustomDataType.Server:
                    TableName = "tbl_server_custom_info";
                    break;
                case CustomDataType.Site:
                    TableName = "tbl_site_custom_info";
                    break;
                case CustomDataType.User:
                    TableName = "tbl_user_custom_info";
                    break;
                default:
                    // Any other CustomDataType value throws before a query is built.
                    throw new Exception("Unkwown name type specified.");
            }
            // For example, a Kiosk name with id 12 queries tbl_kiosk_custom_info for rows whose
            // item_name_id is 12.
            string strQry = "SELECT COUNT(*) FROM " + TableName + " WHERE item_name_id = " + this._id;

            OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            return Convert.ToInt32(CS_Utility_Lib.Database.Utils.GetDataObject(strQry, dbc));
        }
    }

    #endregion
}
