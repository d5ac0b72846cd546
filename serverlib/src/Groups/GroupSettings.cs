/*
 * Loads one group and its member items from the database, lets callers add and remove items in
 * memory, and writes the changes back. The constructors load the group row and then its items.
 * AddItem puts unsaved items (ItemID 0) into the live list, and RemoveAt moves items to a
 * pending-delete list. SaveSettings updates the group row, then SaveItems inserts new items,
 * records their new IDs and deletes the pending ones. Creating, saving and deleting first check a
 * UserToken's permissions, and deletion also removes the group's revisions inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Odbc;

using serverlib.Database;
using serverlib.Users.Roles;
using serverlib.ContentUpdate;
using serverlib.Projects;

namespace serverlib.Groups
{
    public partial class GroupSettings
    {
        private int _group_id;
        private int _owner_site_id;
        private string _group_name;
        private int _group_type;
        private int _Dl_GroupRevId;
        
        /// <summary>
        /// Live item list in index order. Items accepted by AddItem must match the group's type,
        /// and items loaded by LoadItems take that type.
        /// </summary>
        private ArrayList GMIArray;
        /// <summary>
        /// Items removed with RemoveAt wait here until SaveItems deletes the stored ones. LoadItems
        /// discards them.
        /// </summary>
        private ArrayList GMIDelArray;

        public int GroupID
        {
            get 
            {
                return _group_id;
            }
        }

        public int OwnerSiteID
        {
            get
            {
                return _owner_site_id;
            }
        }

        public string GroupName
        {
            get
            {
                return _group_name;
            }
            set
            {
                _group_name = value;
            }
        }
        
        public GroupItemType GroupType
        {
            get
            {
                return (GroupItemType)_group_type;
            }
        }

        public int GroupDownloadRevision
        {
            get
            {
                return _Dl_GroupRevId;
            }
            set
            {
                // Zero is accepted without any check. Any other revision must be linked to this
                // group, or the setter throws and keeps the old value. The value reaches the
                // database only through SaveSettings.
                if (value != 0)
                {
                    if(!ContentUpdate.UtilityFunctions.GroupIdLinkedToReleaseId(_group_id, value))
                        throw new Exception("The revision id is not a valid revision for this group.");
                }
                
                _Dl_GroupRevId = value;
            }
        }
        
        public int Count
        {
            get
            {
                return GMIArray.Count;
            }
        }

        /// <summary>
        /// An out-of-range index throws from the ArrayList; a null entry yields null.
        /// </summary>
        public GroupItem this[int Index]
        {
            get
            {
                if (GMIArray[Index] != null)
                    return ((GroupItem)GMIArray[Index]);
                else
                    return null;
            }
        }
        
        /// <summary>
        /// Loads at once, so constructing with an unknown or duplicated group ID throws.
        /// </summary>
        public GroupSettings(int GID)
        {
            _group_id = GID;
            GMIArray = new ArrayList();
            GMIDelArray = new ArrayList();
            
            LoadSettings();
            
        }

        /// <summary>
        /// Loads through the caller's connection instead of creating one.
        /// </summary>
        public GroupSettings(int GID, IDbConnection dbc)
        {
            _group_id = GID;
            GMIArray = new ArrayList();
            GMIDelArray = new ArrayList();

            LoadSettings(dbc);

        }

        /// <summary>
        /// Requires full group-edit rights on the site. Inserts the group row, then reads the new
        /// identity on the same open connection right after the insert. Returns a fully loaded
        /// GroupSettings for that identity.
        /// </summary>
        public static GroupSettings CreateGroup(UserToken ut, int SiteID, string GName, GroupItemType GType)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditGroupsFull, SiteID, RoleAccessType.Site))
                throw new TokenPermissionException(
                    "The user token provided does not provide the necessary priveleges for creating a group.");

            OdbcConnection dbc = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand dbcmd = new OdbcCommand(SQLStrings.GetGroupSettingsCreateSQL(SiteID, GName, GType), dbc);

            
            dbc.Open();
            try
            {
                dbcmd.ExecuteNonQuery();

                object LastID = Database.UtilityFunctions.GetLastIdentity(ref dbc);

                // The returned object loads through its own connection while this one is still
                // open.
                return new GroupSettings(Convert.ToInt32(LastID));
            }
            finally { dbc.Close(); }
        }

        /// <summary>
        /// Creates a connection for this one load and disposes it afterwards.
        /// </summary>
        public void LoadSettings()
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                LoadSettings(dbc);
            }
        }

        /// <summary>
        /// Reads the single group row and then the items; both must succeed for the object to be
        /// usable.
        /// </summary>
        public void LoadSettings(IDbConnection dbc)
        {
            System.Data.DataTable dt = null;
            
            try
            {
                dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQLStrings.GetGroupSettingsLoadSQL(this._group_id), dbc);

                // Exactly one row is required. Zero or several rows throw before any field is
                // changed.
                if (dt.Rows.Count < 1)
                    throw new Exception("No group exists with the id specified (" + this._group_id.ToString() + ")");

                if (dt.Rows.Count > 1)
                    throw new Exception("More than one group exists with the id specified (" + this._group_id.ToString() + ")");

                this._group_name = (string)dt.Rows[0]["group_name"];

                this._group_type = Convert.ToInt32(dt.Rows[0]["group_type"]);

                // A null owner site becomes 0, and DeleteGroup then uses that 0 in its site
                // permission check.
                if (dt.Rows[0]["owner_site_id"] != System.DBNull.Value)
                    this._owner_site_id = Convert.ToInt32(dt.Rows[0]["owner_site_id"]);
                else
                    this._owner_site_id = 0;

                // A null revision becomes 0, the same value the GroupDownloadRevision setter
                // accepts without validation.
                if (dt.Rows[0]["Dl_GroupRevId"] != DBNull.Value)
                    _Dl_GroupRevId = Convert.ToInt32(dt.Rows[0]["Dl_GroupRevId"]);
                else
                    _Dl_GroupRevId = 0;


            }
            finally
            {
                if ( dt != null )
                {   
                    try { dt.Dispose(); } catch (Exception) { }
                    dt = null;

                }   // END if ( dt != null )

            }   // END finally
            
            // Runs after the finally block, so it is reached only when the group row loaded. It
            // depends on _group_type set above, because the items query and each item's type use
            // GroupType.
            this.LoadItems(dbc);
        }

        /// <summary>
        /// Requires group-settings rights on this group. Writes the name and download revision
        /// first, then the item changes.
        /// </summary>
        public void SaveSettings(UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditGroupSettings, this._group_id, RoleAccessType.Group))
                throw new TokenPermissionException(
                    "The user token provided does not provide the necessary priveleges for updating a group.");

            OdbcConnection dbc = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand dbcmd = new OdbcCommand(SQLStrings.GetGroupSettingsSaveSQL(this._group_id, this._group_name, this._Dl_GroupRevId), dbc);

            dbc.Open();
            try { dbcmd.ExecuteNonQuery(); } finally { dbc.Close(); }

            // SaveItems opens its own connection after the group update has finished, so the two
            // writes do not share a transaction.
            SaveItems();


        }

        /// <summary>
        /// Loads the group first only to read its owner site for the permission check; that load
        /// uses its own connection, outside dbt. It then runs each delete statement and deletes
        /// each listed revision, all through dbt.
        /// </summary>
        public static void DeleteGroup(int GID, UserToken ut, System.Data.IDbTransaction dbt)
        {
            GroupSettings gs = new GroupSettings(GID);

            if (!ut.DoesTokenAllow(RolePerms.EditGroupsFull, gs._owner_site_id, RoleAccessType.Site))
                throw new TokenPermissionException(
                    "The user token provided does not provide the necessary priveleges for deleting a group.");

            gs = null;
            
            // The statements run in array order.
            string[] sql = SQLStrings.GetGroupSettingsDeleteSQL(GID);

            foreach (string s in sql)
            {
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(s, dbt);  
            }

            // Revisions are listed after the delete statements, inside the same transaction.
            System.Data.DataTable dtRevs = ContentUpdate.UtilityFunctions.GetGroupRevListDT(GID, dbt);

            for (int i = 0; i < dtRevs.Rows.Count; i++)
            {
                GroupRevision gr = new GroupRevision(GID, 
                                            Convert.ToInt32(dtRevs.Rows[i]["ID"]), dbt);

                gr.Delete(ut, dbt);
            }
        }

        /// <summary>
        /// Wraps the delete in a new transaction. If any step throws, Commit is skipped and the
        /// transaction is disposed uncommitted.
        /// </summary>
        public static void DeleteGroup(int GID, UserToken ut)
        {
     
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();

                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    DeleteGroup(GID, ut, dbt);
                    
                    dbt.Commit();
                }
            }
        }

        /// <summary>
        /// Deletes this object's group; the in-memory fields and item lists are left unchanged.
        /// </summary>
        public void DeleteGroup(UserToken ut)
        {
            DeleteGroup(this._group_id, ut);
        }

        /// <summary>
        /// Replaces both lists from the database, so pending removals and unsaved additions are
        /// lost. Each item takes the group's type rather than a type read from its row.
        /// </summary>
        private void LoadItems(IDbConnection dbc)
        {
            GMIArray.Clear();
            GMIDelArray.Clear();
            
            System.Data.DataTable dt  = null;

            try
            {
                dt = CS_Utility_Lib.Database.Utils.GetDataTable(
                    SQLStrings.GetGroupSettingsLoadItemsSQL(this._group_id, this.GroupType), dbc);

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A Hidden value greater than 0 counts as hidden; 0 or below does not.
                    GroupItem GMI = new GroupItem(Convert.ToInt32(dt.Rows[i]["ItemID"]), 
                        Convert.ToInt32(dt.Rows[i]["ParentGroupID"]),
                        Convert.ToInt32(dt.Rows[i]["ChildItemID"]), this.GroupType
                        , Convert.ToInt32(dt.Rows[i]["Hidden"]) > 0);

                    GMIArray.Add(GMI);
                    GMI = null;
                }
            }
            finally 
            {
                if ( dt != null )
                {   
                    try { dt.Dispose(); } catch (Exception) { }
                    dt = null;

                }   // END if ( dt != null )

            }   // END finally
        }

        /// <summary>
        /// Inserts every item whose ItemID is 0, then deletes every removed item that has a stored
        /// ID, all on one connection.
        /// </summary>
        private void SaveItems()
        {
            OdbcConnection dbc = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand dbcmd = null;

            dbc.Open();

            try
            {
                for (int i = 0; i < GMIArray.Count; i++)
                {
                    if (((GroupItem)GMIArray[i]).ItemID == 0)
                    {
                        dbcmd = new OdbcCommand(SQLStrings.GetGroupSettingsSaveItemSQL(
                            ((GroupItem)GMIArray[i]).ParentGroupID,
                            ((GroupItem)GMIArray[i]).ChildItemID,
                            ((GroupItem)GMIArray[i]).ItemType,
                            ((GroupItem)GMIArray[i]).ItemHidden), dbc);

                        dbcmd.ExecuteNonQuery();
                        
                        // Writing the new identity back into the item gives it a nonzero ID, so a
                        // later SaveItems does not insert it again.
                        object LastID = Database.UtilityFunctions.GetLastIdentity(ref dbc);

                        ((GroupItem)GMIArray[i]).ItemID = Convert.ToInt32(LastID);

                        dbcmd.Dispose();
                        dbcmd = null;

                    }

                }

                for (int i = 0; i < GMIDelArray.Count; i++)
                {
                    // An item that was added and then removed before any save still has ItemID 0,
                    // so nothing is deleted for it.
                    if (((GroupItem)GMIDelArray[i]).ItemID != 0)
                    {
                        dbcmd = new OdbcCommand(SQLStrings.GetGroupSettingsDelItemSQL(
                            ((GroupItem)GMIDelArray[i]).ItemID,
                            ((GroupItem)GMIDelArray[i]).ItemType
                            ), dbc);

                        dbcmd.ExecuteNonQuery();

                        dbcmd.Dispose();
                        dbcmd = null;
                    }
                    
                }
                
                // Cleared only after every delete has run. If one throws, the list is kept and the
                // deletes are retried on the next save, while items already inserted keep their
                // new IDs.
                GMIDelArray.Clear();
                
            }
            finally { dbc.Close(); }
        }

        /// <summary>
        /// Accepts only items of the group's own type that are not yet stored, and sets their
        /// parent to this group. Returns the item's index in the list. Nothing is written until
        /// SaveSettings.
        /// </summary>
        public int AddItem(GroupItem ItemToAdd)
        {
            if (ItemToAdd.ItemType != GroupType)
                throw new Exception("The GroupItemType of the item being added does not match the GroupItemType that the group can contain.");

            if (ItemToAdd.ItemID != 0)
                throw new Exception("You cannot add items to a group that are already in the database (ItemID != 0).  " +
                    "Create a new GroupItem to add to the collection.");

            ItemToAdd.ParentGroupID = this._group_id;
            
            return GMIArray.Add(ItemToAdd);
        }


        /// <summary>
        /// With ByVal, items match on ItemID, type, child and parent; otherwise they match on
        /// reference identity. Unsaved items all have ItemID 0, so a by-value search returns the
        /// first one with the same child, type and parent.
        /// </summary>
        public int IndexOf(GroupItem ItemToFind, bool ByVal)
        {
            if (ByVal)
            {
                return this.IndexOf(ItemToFind.ItemID, ItemToFind.ItemType, 
                    ItemToFind.ChildItemID, ItemToFind.ParentGroupID);
            }

            for (int i = 0; i < GMIArray.Count; i++)
            {
                if ((object)GMIArray[i] == ItemToFind)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Uses this group's ID as the parent to match.
        /// </summary>
        public int IndexOf (int ItemID, GroupItemType ItemType, int ChildItemID)
        {
            return this.IndexOf(ItemID, ItemType, ChildItemID, this._group_id);
        }

        /// <summary>
        /// Returns the first index where all four fields match, or -1 when none does.
        /// </summary>
        internal int IndexOf(int ItemID, GroupItemType ItemType, int ChildItemID, int ParentGroupID)
        {
            for (int i = 0; i < GMIArray.Count; i++)
            {
                GroupItem gmi = (GroupItem)GMIArray[i];
                
                try
                {
                    if (gmi.ChildItemID != ChildItemID)
                        continue;
                
                    if (gmi.ItemID != ItemID)
                        continue;
                
                    if (gmi.ItemType != ItemType)
                        continue;
                
                    if (gmi.ParentGroupID != ParentGroupID)
                        continue;

                    return i;


                }
                finally { gmi = null; }
            }

            return -1;

        }
        
        /// <summary>
        /// Moves the item to the pending-delete list; its database row is removed only by
        /// SaveItems. An invalid index throws before anything is added.
        /// </summary>
        public void RemoveAt(int index)
        {
            GMIDelArray.Add(GMIArray[index]);
            GMIArray.RemoveAt(index);
                
        }

        /// <summary>
        /// Opens a connection for this call and disposes it after the table is built.
        /// </summary>
        public System.Data.DataTable GetGroupChildrenDT(bool ShowInactive)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                return  this.GetGroupChildrenDT(ShowInactive, dbc);
            }
        }

        /// <summary>
        /// Always leaves out hidden items and then drops the Hidden column, so callers of this
        /// overload never see the flag.
        /// </summary>
        public System.Data.DataTable GetGroupChildrenDT(bool ShowInactive, IDbConnection dbc)
        {
            System.Data.DataTable dt = this.GetGroupChildrenDT(ShowInactive, false, dbc);

            if (dt.Columns.CanRemove(dt.Columns["Hidden"]))
                dt.Columns.Remove("Hidden");
            
            return dt; 
        }

        public System.Data.DataTable GetGroupChildrenDT(bool ShowInactive, bool ShowHidden)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                return this.GetGroupChildrenDT(ShowInactive, ShowHidden, dbc);
            }
        }

        /// <summary>
        /// Builds one row per item with its display name and active flag, filters by both flags,
        /// and returns a copy sorted by name. Each Projects or Kiosks item loads its settings
        /// object through dbc.
        /// </summary>
        public System.Data.DataTable GetGroupChildrenDT(bool ShowInactive, bool ShowHidden, IDbConnection dbc)
        {
            System.Data.DataTable dt = new System.Data.DataTable("Group " + this.GroupID + " Children");

            dt.Columns.Add("ItemMapID", typeof(int));
            dt.Columns.Add("ActualItemType", typeof(int));
            dt.Columns.Add("ActualItemName", typeof(string));
            dt.Columns.Add("ActualItemID", typeof(int));
            dt.Columns.Add("Active", typeof(bool));
            dt.Columns.Add("Hidden", typeof(bool));


            for (int i = 0; i < this.Count; i++)
            {
                //If this item is hidden, and we're not supposed to show hidden items... this way we allow non-hidden items	
                //        through, and hidden items through if we're supposed to show them.
                if (this[i].ItemHidden && !ShowHidden)
                    continue;

                DataRow dr = dt.NewRow();

                dr["ItemMapID"] = this[i].ItemID;
                dr["ActualItemType"] = Convert.ToInt32(this.GroupType);
                dr["Hidden"] = this[i].ItemHidden;

                switch (this.GroupType)
                {
                    case GroupItemType.Groups:
                        // Child groups are always marked active, so ShowInactive never hides them.
                        dr["ActualItemName"] = UtilityFunctions.GetGroupNameFromID(
                            this[i].ChildItemID, dbc);

                        dr["Active"] = true;
                        break;

                    case GroupItemType.Projects:
                        ProjectSettings ps = new ProjectSettings(
                            this[i].ChildItemID, dbc);

                        dr["ActualItemName"] = ps.ProjectName;
                        dr["Active"] = ps.IsActive;
          
                        ps = null;

                        break;

                    case GroupItemType.Kiosks:
                        Kiosks.KioskSettings ks = new Kiosks.KioskSettings(
                            this[i].ChildItemID, dbc);

                        // Joins the kiosk and unit names with an HTML line break, so this column
                        // holds markup meant for a web page.
                        dr["ActualItemName"] = ks.KioskName + "<br />" + ks.UnitName;
                    
                        dr["Active"] = ks.IsActive;

                        ks = null;

                        break;
                }

                dr["ActualItemID"] = this[i].ChildItemID;
                

                //if we're not supposed to show inactive, and this object is inactive... skip it
                if (!((bool)dr["Active"]) && !ShowInactive)
                    continue;

                // The row is fully built before the active check, so a skipped inactive item has
                // still loaded its settings.
                dt.Rows.Add(dr);

                dr = null;

            }

            // ToTable returns a new table in the view's sort order; for example, items named B and
            // A come back as A, B.
            dt.DefaultView.Sort = "ActualItemName ASC";

            return dt.DefaultView.ToTable(); ;
        }

        /// <summary>
        /// Passes this group's ID as the first argument and IdToCheck as the second.
        /// </summary>
        public bool IsGrpIdParent(int IdToCheck)
        {
            return this.IsChildIdParentId(this.GroupID, IdToCheck);
        }
        

    }
}
