/*
 * Keeps an in-memory list of custom name/value items for one owner and syncs it with a database
 * table whose table and column names a subclass supplies. Items are found either by numeric name
 * id or by a text name, which is first turned into a name id through a CustomDataNameList for the
 * current site and owner type. LoadItems replaces the list with rows from the table, joined to
 * tbl_custom_info_names. Add, RemoveAt and the indexers change only memory; the internal SaveItems
 * later writes queued deletes, inserts and updates, then reloads. A subclass must set the field
 * names and create both lists before calling LoadItems.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib.Users.Roles;

namespace serverlib.CustomData
{
    /// <summary>
    /// Base class for creating custom item data collections
    /// </summary>
    public abstract class CustomItemData 
    {
        /// <summary>
        /// These five names are spliced straight into the SQL text by LoadItems and SaveItems, so
        /// each subclass must set them in its constructor before it loads.
        /// </summary>
        internal string DataTableName;
        internal string InfoIdFieldName;
        /// <summary>
        /// When null or empty, queries skip the owner filter and column, and every loaded item gets
        /// owner id 0.
        /// </summary>
        internal string OwnerIdFieldName;
        internal string ItemNameIdFieldName;
        internal string ItemDataFieldName;
        /// <summary>
        /// Holds CustomDataItem objects; each NameId appears at most once, because Add rejects
        /// duplicates.
        /// </summary>
        internal ArrayList ItemArray;
        /// <summary>
        /// Items removed from ItemArray that already had a database Id above zero; SaveItems
        /// deletes their rows, then LoadItems clears this list.
        /// </summary>
        internal ArrayList DelItemArray;
        internal int OwnerID;
        internal int SiteId;
        /// <summary>
        /// Used with SiteId to build the name list that turns text names into name ids.
        /// </summary>
        internal CustomDataType OwnerType = CustomDataType.Kiosk;

        /// <summary>
        /// Creates neither list, so a subclass constructor has to create both before any member is
        /// used.
        /// </summary>
        protected CustomItemData() { }

        /// <summary>
        /// Returns the Custom Data Value by property Name
        /// </summary>
        public CustomDataItem this[string ItemName]
        {
            get
            {
                // The name is first turned into a name id, so a name missing from the name list
                // and a name with no loaded item both give -1.
                int index = IndexOf(ItemName);
                if (index == -1)
                    return null;
                return this[index];
            }
            set 
            {
                int index = IndexOf(ItemName);
                if (index == -1)
                {
                    // An unknown name adds the value instead of replacing, so Add's
                    // duplicate-NameId check still applies.
                    Add(value);
                    return;
                }
                // Replacing is only allowed for the same row and name, so the value passed in can
                // change the data but not which row or name it stands for.
                if (this[index].Id != value.Id) throw new Exception("You cannot set this value if the CustomDataItem.Id values don't match.");
                if (this[index].NameId != value.NameId) throw new Exception("You cannot set this value if the CustomDataItem.NameId values don't match.");
                this[index] = value; 
            }
        }

        /// <summary>
        /// returns the Custom Data Item at the index specified.
        /// </summary>
        public CustomDataItem this[int index] 
        {
            get 
            {
                // An out-of-range index is not checked here; ArrayList throws for it.
                if (ItemArray[index] == null)
                    return null;
                else
                    return (CustomDataItem)ItemArray[index];
            }
            set
            {
                // Compares with the item already at this position, so the slot keeps its database
                // row and name id.
                if (value.Id != ((CustomDataItem)ItemArray[index]).Id) throw new Exception("You cannot set this value if the CustomDataItem.Id values don't match.");
                if (value.NameId != ((CustomDataItem)ItemArray[index]).NameId) throw new Exception("You cannot set this value if the CustomDataItem.NameId values don't match.");
                ItemArray[index] = value;
            }
        }
        
        /// <summary>
        /// Returns the number of Custom Data Properties
        /// </summary>
        public int Count
        {
            get { return ItemArray.Count; }
        }

        /// <summary>
        /// Adds a new CustomDataItem
        /// </summary>
        /// <param name="item">New Item</param>
        /// <returns>Index of new item added</returns>
        public int Add(CustomDataItem item)
        {
            // The duplicate check uses NameId, so two items with the same name id but different
            // Ids are still rejected.
            if (IndexOf(item.NameId) != -1) throw new Exception("An item with that name already exists.");
            return ItemArray.Add(item);
        }

        /// <summary>
        /// Removes the item at the specified list index. This item
        /// is deleted from the database WHEN/IF the SaveItems() is called.
        /// </summary>
        /// <param name="index">The index of the item to be removed.</param>
        public void RemoveAt(int index)
        {
            // An item with Id 0 was never saved, so dropping it from memory is enough; only items
            // with a positive Id are queued for a DELETE.
            if (((CustomDataItem)ItemArray[index]).Id > 0)
                DelItemArray.Add(ItemArray[index]);
            ItemArray.RemoveAt(index);
        }

        public int IndexOf(string ItemName)
        {
            CustomDataNameList ndl = null;

            try
            {
                // Builds a new name list on every call, so each lookup by text name does this work
                // again.
                ndl = new CustomDataNameList(SiteId, OwnerType);
                int ndx = ndl.IndexOf(ItemName);
                if (ndx == -1)
                {
                    return -1;
                }
                else
                {
                    // Maps the text name's position in the name list to its NameID, then searches
                    // the loaded items by that id.
                    return IndexOf(ndl[ndx].NameID);
                }
            }
            finally
            {
                ndl = null;
            }
        }

        public int IndexOf(int ItemNameId)
        {
            // Linear search that returns the first match, or -1 when no item has that name id.
            for (int idx = 0; idx < ItemArray.Count; idx++)
            {
                if (((CustomDataItem)ItemArray[idx]).NameId == ItemNameId)
                    return idx;
            }

            return -1;
        }

        /// <summary>
        /// Returns a DataTable of information about all items.
        /// </summary>
        /// <returns></returns>
        public DataTable GetPropertyListDT()
        {
            DataTable itemList = new DataTable("Property List");
            itemList.Columns.Add("ID", typeof(Int32));
            itemList.Columns.Add("NameID", typeof(Int32));
            itemList.Columns.Add("Name", typeof(String));
            itemList.Columns.Add("Value", typeof(String));
            for (int idx = 0; idx < Count; idx++)
            {
                DataRow row = itemList.NewRow();
                row["ID"] = this[idx].Id;
                row["NameID"] = this[idx].NameId;
                row["Name"] = this[idx].Name;
                row["Value"] = this[idx].Data;
                itemList.Rows.Add(row);
                row = null;
            }
            // Sorting the default view and calling ToTable returns a new table in Name order; the
            // table built above stays in load order.
            itemList.DefaultView.Sort = "Name ASC";
            return itemList.DefaultView.ToTable();
        }

        public void LoadItems()
        {
            // Opens and disposes its own connection; the overload below expects an already open
            // one.
            using (IDbConnection dbcnn = UtilityFunctions.GetDBConnection())
            {
                dbcnn.Open();
                LoadItems(dbcnn);
            }
        }

        public void LoadItems(IDbConnection dbc)
        {
            // Clearing DelItemArray here drops any removals that have not been saved, so a reload
            // discards pending deletes.
            ItemArray.Clear();
            DelItemArray.Clear();

            // Example: with SiteId 0 and no owner field the filter is
            // "tbl_custom_info_names.site_id IS NULL"; with SiteId 5 and an owner field it becomes
            // "site_id = 5 AND <table>.<owner field> = <OwnerID>".
            DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(
                "SELECT " +
                DataTableName + ".* " +
                "FROM " + DataTableName + " " +
                "INNER JOIN tbl_custom_info_names " +
                "ON " + DataTableName + "." + ItemNameIdFieldName + " = tbl_custom_info_names.custom_info_name_id " +
                "WHERE " +
                (SiteId == 0 ? "tbl_custom_info_names.site_id IS NULL" : "tbl_custom_info_names.site_id = " + SiteId.ToString()) +
                (string.IsNullOrEmpty(OwnerIdFieldName) ? string.Empty : (" AND " + DataTableName + "." + OwnerIdFieldName + " = " + OwnerID.ToString()))
                , dbc
                );
            try
            {
                // A null table leaves both lists empty after the clears above.
                if (dt == null) return;

                for (int idx = 0; idx < dt.Rows.Count; idx++)
                {
                    ItemArray.Add(
                        new CustomDataItem(
                            Convert.ToInt32(dt.Rows[idx][InfoIdFieldName])
                            , string.IsNullOrEmpty(OwnerIdFieldName) ? 0 : Convert.ToInt32(dt.Rows[idx][OwnerIdFieldName])
                            , Convert.ToInt32(dt.Rows[idx][ItemNameIdFieldName])
                            , (string)dt.Rows[idx][ItemDataFieldName]
                        ));
                }

            }
            finally
            {
                if (dt != null) dt.Dispose();
            }
        }

        /// <summary>
        /// A subclass overrides this to check the caller's rights and then call the internal
        /// SaveItems below.
        /// </summary>
        public virtual void SaveItems(UserToken ut)
        {
            throw new System.NotSupportedException("This function has not been implemented. It must be overridden.");
        }

        /// <summary>
        /// Works in order: queued deletes first, then inserts for items with Id 0, then updates for
        /// saved items marked modified; items with a positive Id that are not modified are skipped.
        /// </summary>
        internal void SaveItems()
        {
            OdbcConnection dbc = null;
            OdbcCommand cmd = null;

            try
            {
                dbc = UtilityFunctions.GetDBConnection();
                dbc.Open();

                for (int idx = 0; idx < DelItemArray.Count; idx++)
                {
                    cmd = new OdbcCommand(
                        "DELETE FROM " + DataTableName
                        + " WHERE " + InfoIdFieldName + " = " + ((CustomDataItem)DelItemArray[idx]).Id
                        , dbc);

                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = null;
                }

                for (int idx = 0; idx < ItemArray.Count; idx++)
                {
                    if (((CustomDataItem)ItemArray[idx]).Id == 0 
                        || ((CustomDataItem)ItemArray[idx]).IsModified)
                    {
                        if (((CustomDataItem)ItemArray[idx]).Id == 0) // ADD NEW VALUE
                        {
                            
                            // The owner column and value are added only when the subclass defines
                            // an owner field, matching the filter LoadItems uses.
                            cmd = new OdbcCommand(
                                "INSERT INTO " + DataTableName 
                                + " (" + (string.IsNullOrEmpty(OwnerIdFieldName) ? string.Empty : OwnerIdFieldName + ", ") + ItemNameIdFieldName + ", " + ItemDataFieldName + ") VALUES("
								+ (string.IsNullOrEmpty(OwnerIdFieldName) ? string.Empty : ((CustomDataItem)ItemArray[idx]).OwnerId.ToString() + ", ")  
								+ ((CustomDataItem)ItemArray[idx]).NameId.ToString() + ", ?)"
                                , dbc);
                            // ODBC binds "?" markers by position, so the parameter name is not
                            // used; null data is stored as an empty string.
                            cmd.Parameters.AddWithValue("@item_data", (object)((CustomDataItem)ItemArray[idx]).Data ?? string.Empty);

                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                            cmd = null;
                        } // ADD NEW VALUE <<<<<<<<<<

                        else if (((CustomDataItem)ItemArray[idx]).IsModified) // Update Value
                        {
                            
                            cmd = new OdbcCommand(
                                "UPDATE " + DataTableName
                                + " SET " + ItemDataFieldName + " = ?"
                                + " WHERE " + InfoIdFieldName + " = " + ((CustomDataItem)ItemArray[idx]).Id
                                , dbc);
                            cmd.Parameters.AddWithValue("@item_data", (object)((CustomDataItem)ItemArray[idx]).Data ?? string.Empty);

                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                            cmd = null;
                        } // Update Value <<<<<<<<<<<
                    }
                }
                // Reloading fetches the database Ids for newly inserted rows and empties
                // DelItemArray, so a second save does not insert or delete the same rows again. It
                // uses its own connection, not dbc.
                LoadItems();

            }
            finally
            {
                // Each cleanup step is wrapped on its own so one failure does not stop the others.
                try
                {
                    dbc.Close();
                }
                catch { }

                try
                {
                    dbc.Dispose();
                }
                catch { }
                dbc = null;

                try
                {
                    cmd.Dispose();
                }
                catch { }
                cmd = null;
            }
        }
    }
}
