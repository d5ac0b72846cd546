using System;
using System.Collections.Generic;
using System.Data;

namespace serverlib.Groups
{
    public partial class GroupSettings
    {
        /// <summary>
        /// Whether ParentId holds ChildId, directly or through further groups (tbl_group_group).
        /// </summary>
        internal bool IsChildIdParentId(int ChildId, int ParentId)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                List<int> seen = new List<int>();
                Queue<int> todo = new Queue<int>();
                todo.Enqueue(ChildId);
                while (todo.Count > 0)
                {
                    int gid = todo.Dequeue();
                    if (seen.Contains(gid)) continue;
                    seen.Add(gid);
                    using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT group_parent_id FROM tbl_group_group WHERE group_parent_id IS NOT NULL AND group_child_id = " + gid.ToString(), dbc))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            int parent = Convert.ToInt32(dr[0]);
                            if (parent == ParentId) return true;
                            todo.Enqueue(parent);
                        }
                    }
                }
                return false;
            }
        }
    }
}
