using System;

namespace serverlib.Groups
{
    public partial class GroupSettings
    {
        /// <summary>
        /// Whether ParentId holds ChildId, directly or through further groups (tbl_group_group).
        /// </summary>
        internal bool IsChildIdParentId(int ChildId, int ParentId)
        {
            return Array.IndexOf(UtilityFunctions.GetGroupIDChain(GroupItemType.Groups, ChildId), ParentId) >= 0;
        }
    }
}
