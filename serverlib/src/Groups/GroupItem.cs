/*
 * Holds one membership record that links a child item to its parent group, with the record's own
 * ID, the item type and a hidden flag.
 */
using System;

namespace serverlib.Groups
{
    public class GroupItem
    {
        private int _group_item_id;
        private int _parent_group_id;
        private int _child_item_id;
        private int _item_type;
        private bool _item_hidden;

        public int ItemID
        {
            get
            {
                return _group_item_id;
            }
            // The setter is internal, so only code in this assembly assigns the ID;
            // GroupSettings.SaveItems writes back the new identity this way.
            internal set
            {
                _group_item_id = value;
            }
        }

        public int ParentGroupID
        {
            get
            {
                return _parent_group_id;
            }
            internal set
            {
                _parent_group_id = value;
            }
        }

        public int ChildItemID
        {
            get
            {
                return _child_item_id;
            }
        }

        public GroupItemType ItemType
        {
            get
            {
                return (GroupItemType)_item_type;
            }
        }

        public bool ItemHidden
        {
            get
            {
                return _item_hidden;
            }
        }

        /// <summary>
        /// The public constructors set ItemID and ParentGroupID to 0, which marks an item not yet
        /// stored. GroupSettings.AddItem requires that 0 and fills in the parent.
        /// </summary>
        public GroupItem(int Child_Item_ID, GroupItemType Item_Type)
            : this(0,0, Child_Item_ID, Item_Type) { }

        public GroupItem(int Child_Item_ID, GroupItemType Item_Type, bool Item_Hidden)
            : this(0,0, Child_Item_ID, Item_Type, Item_Hidden) { }

        /// <summary>
        /// Used when rows are loaded with their stored IDs; the hidden flag defaults to false.
        /// </summary>
        internal GroupItem(int Group_Item_ID, int Parent_Group_ID, int Child_Item_ID, GroupItemType Item_Type)
            : this(Group_Item_ID, Parent_Group_ID, Child_Item_ID, Item_Type, false) { }

        internal GroupItem(int Group_Item_ID, int Parent_Group_ID, int Child_Item_ID, 
                                    GroupItemType Item_Type, bool Item_Hidden)
        {
            _group_item_id = Group_Item_ID;
            _parent_group_id = Parent_Group_ID;
            _child_item_id = Child_Item_ID;
            // The enum is stored as its integer value and cast back in ItemType.
            _item_type = Convert.ToInt32(Item_Type);
            _item_hidden = Item_Hidden;
        }

    }
}
