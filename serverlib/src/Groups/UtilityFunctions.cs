/*
 * Answers questions about the group tree stored in tbl_group, with members held in
 * tbl_group_kiosk, tbl_group_project and tbl_group_group. Most lookups come in pairs: one overload
 * opens its own connection and passes it to an overload that takes a caller's connection.
 * GetKioskIdsForGroupId walks down the tree through CollectKiosks, choosing a query by group type.
 * GetGroupIDChain walks up the tree breadth-first. Both walks keep a list of visited ids so that a
 * cycle in tbl_group_group cannot loop forever.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CS_Utility_Lib.Database;

namespace serverlib.Groups
{
    /// <summary>
    /// Lookups in the group tree: tbl_group, and its members in tbl_group_group (child groups),
    /// tbl_group_project and tbl_group_kiosk.
    /// </summary>
    public static class UtilityFunctions
    {
        public static string GetGroupNameFromID(int GroupID)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetGroupNameFromID(GroupID, dbc);
            }
        }

        /// <summary>
        /// Null when no group has the id.
        /// </summary>
        public static string GetGroupNameFromID(int GroupID, IDbConnection dbc)
        {
            // The starting state is recorded so the connection is left as it was found: a
            // connection the caller opened stays open, and one this method opened is closed again.
            bool wasClosed = dbc.State != ConnectionState.Open;
            if (wasClosed) dbc.Open();
            try
            {
                object o = serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT group_name FROM tbl_group WHERE group_id = ?", GroupID);
                // A missing row and a NULL name both give null, never an empty string.
                return (o == null || o == DBNull.Value) ? null : Convert.ToString(o);
            }
            finally
            {
                if (wasClosed) dbc.Close();
            }
        }

        public static GroupItemType GetGroupTypeFromGroupID(int GroupID)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetGroupTypeFromGroupID(GroupID, dbc);
            }
        }

        /// <summary>
        /// This overload does not open the connection, so the caller must pass one that is already
        /// open.
        /// </summary>
        public static GroupItemType GetGroupTypeFromGroupID(int GroupID, IDbConnection dbc)
        {
            object o = serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, null, true, "SELECT group_type FROM tbl_group WHERE group_id = ?", GroupID);
            // A missing group throws here, unlike the name lookup, which returns null.
            if (o == null || o == DBNull.Value)
                throw new Exception("No group exists with the id specified (" + GroupID.ToString() + ")");
            // The stored number is cast as is, with no check that it is a defined GroupItemType.
            return (GroupItemType)Convert.ToInt32(o);
        }

        public static int[] GetKioskIdsForGroupId(int GroupID, bool ShowInactive)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetKioskIdsForGroupId(GroupID, ShowInactive, dbc);
            }
        }

        /// <summary>
        /// The kiosks a group stands for: its kiosks, the kiosks of its projects, or those of its
        /// child groups, each kiosk once. A group nested in itself is followed only once.
        /// </summary>
        public static int[] GetKioskIdsForGroupId(int GroupID, bool ShowInactive, IDbConnection dbc)
        {
            List<int> kiosks = new List<int>();
            // Each top-level call gets a new visited list, so no state carries over between calls.
            CollectKiosks(GroupID, ShowInactive, dbc, kiosks, new List<int>());
            return kiosks.ToArray();
        }

        private static void CollectKiosks(int GroupID, bool ShowInactive, IDbConnection dbc, List<int> kiosks, List<int> seen)
        {
            // Marking a group before following its children stops a cycle: if A holds B and B
            // holds A, then A and B are each visited once, and the second visit to A returns here.
            if (seen.Contains(GroupID)) return;
            seen.Add(GroupID);
            // When inactive kiosks are left out, only rows with active > 0 are kept.
            string active = ShowInactive ? string.Empty : " AND k.active > 0";
            string sql;
            // The type lookup throws when the id has no tbl_group row, so one child id without a
            // group aborts the whole collection.
            switch (GetGroupTypeFromGroupID(GroupID, dbc))
            {
                case GroupItemType.Kiosks:
                    sql = "SELECT k.kiosk_id FROM tbl_group_kiosk gk INNER JOIN tbl_kiosk k ON k.kiosk_id = gk.kiosk_id WHERE gk.group_id = ?" + active;
                    break;
                case GroupItemType.Projects:
                    sql = "SELECT k.kiosk_id FROM tbl_group_project gp INNER JOIN tbl_kiosk k ON k.project_ID = gp.project_id WHERE gp.group_id = ?" + active;
                    break;
                // Any type other than Kiosks or Projects is treated as a group of groups. This
                // branch recurses and returns early because it has no SQL of its own.
                default:
                    foreach (int child in GetChildGroupIds(GroupID, dbc))
                        CollectKiosks(child, ShowInactive, dbc, kiosks, seen);
                    return;
            }
            using (DataTable dt = serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, sql, GroupID))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    int kid = Convert.ToInt32(dr[0]);
                    // Contains keeps each kiosk once across all groups visited, in first-found
                    // order; the check is linear in the list size.
                    if (!kiosks.Contains(kid)) kiosks.Add(kid);
                }
            }
        }

        private static List<int> GetChildGroupIds(int GroupID, IDbConnection dbc)
        {
            List<int> ret = new List<int>();
            // Rows with a NULL child id are skipped by the query.
            using (DataTable dt = serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT group_child_id FROM tbl_group_group WHERE group_child_id IS NOT NULL AND group_parent_id = ?", GroupID))
                foreach (DataRow dr in dt.Rows) ret.Add(Convert.ToInt32(dr[0]));
            return ret;
        }

        /// <summary>
        /// Every group that holds the item, directly or through parent groups (nearest first).
        /// </summary>
        public static int[] GetGroupIDChain(GroupItemType ItemType, int ItemID)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetGroupIDChain(ItemType, ItemID, dbc);
            }
        }

        public static int[] GetGroupIDChain(GroupItemType ItemType, int ItemID, IDbConnection dbc)
        {
            string sql;
            switch (ItemType)
            {
                case GroupItemType.Kiosks: sql = "SELECT group_id FROM tbl_group_kiosk WHERE group_id IS NOT NULL AND kiosk_id = ?"; break;
                case GroupItemType.Projects: sql = "SELECT group_id FROM tbl_group_project WHERE group_id IS NOT NULL AND project_id = ?"; break;
                // Any type other than Kiosks or Projects is treated as a group, so the first step
                // reads that group's parents.
                default: sql = "SELECT group_parent_id FROM tbl_group_group WHERE group_parent_id IS NOT NULL AND group_child_id = ?"; break;
            }
            List<int> chain = new List<int>();
            // The queue makes the walk breadth-first, so direct holders come before their parents,
            // giving the nearest-first order.
            Queue<int> todo = new Queue<int>();
            using (DataTable dt = serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, sql, ItemID))
                foreach (DataRow dr in dt.Rows) todo.Enqueue(Convert.ToInt32(dr[0]));
            while (todo.Count > 0)
            {
                int gid = todo.Dequeue();
                // An id reached by two paths, or through a cycle, is added once and its parents
                // are queried once.
                if (chain.Contains(gid)) continue;
                chain.Add(gid);
                using (DataTable dt = serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT group_parent_id FROM tbl_group_group WHERE group_parent_id IS NOT NULL AND group_child_id = ?", gid))
                    foreach (DataRow dr in dt.Rows) todo.Enqueue(Convert.ToInt32(dr[0]));
            }
            return chain.ToArray();
        }

        /// <summary>
        /// The members of a group as GroupSettings.GetGroupChildrenDT lists them.
        /// </summary>
        public static DataTable GetGroupChildren(int GroupID, bool ShowInactive)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // GroupSettings is built on the same open connection that reads the children.
                return new GroupSettings(GroupID, dbc).GetGroupChildrenDT(ShowInactive, dbc);
            }
        }

        /// <summary>
        /// Groups of the site that no other group holds, the site's own root group left out.
        /// </summary>
        public static DataTable GetOrphanedGroupsForSite(int SiteID)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // The table is filled before the connection is disposed. Any group whose id
                // appears in tbl_site.group_id is left out, as is any group that appears as a
                // child.
                return serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT g.group_id, g.group_name, g.group_type FROM tbl_group g WHERE g.owner_site_id = ?"
                    + " AND g.group_id NOT IN (SELECT group_child_id FROM tbl_group_group WHERE group_child_id IS NOT NULL)"
                    + " AND g.group_id NOT IN (SELECT group_id FROM tbl_site WHERE group_id IS NOT NULL) ORDER BY g.group_name", SiteID);
            }
        }
    }
}
