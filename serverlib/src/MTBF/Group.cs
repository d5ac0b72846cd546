/*
 * Reads and writes MTBF data for the kiosks that a group resolves to. Each public static method
 * first checks the caller's UserToken against a group-scoped permission and throws
 * TokenPermissionException before any database work. The readers then resolve the group's kiosk
 * ids and query the current table, the history table or the unified view. When a method opens the
 * passed connection itself, it closes it again, so a connection the caller opened stays open for
 * later calls. The nested helper walks the group tree itself to find active kiosks that have no
 * MTBF rows yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using serverlib.Users.Roles;
using System.Data;
using serverlib.Kiosks;
using serverlib.Projects;
using serverlib.Groups;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Sites;

namespace serverlib.MTBF {
    /// <summary>
    /// Holds group-level MTBF operations, all static; the empty regions declare no members, so
    /// instances carry no state.
    /// </summary>
    public class Group {
        #region Public Properties

        #endregion

        #region Server Common Functions

        #endregion

        #region Static Functions
        /// <summary>
        /// Returns view rows for the group's kiosks, sorted by Name and then newest InTS first
        /// within each name. With includeHistoryItems false the suffix ' AND OutTS IS NULL' is
        /// appended, so only rows without an OutTS return; with true the suffix is empty and every
        /// row for those kiosks is included.
        /// </summary>
        public static DataTable GetMTBFDeviceOverview(int GroupId, bool includeHistoryItems, IDbConnection dbc, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.ViewGroupMTBFKioskCompStatus, GroupId, RoleAccessType.Group)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }
            // opened records whether this call opened the connection; the finally block closes it
            // only in that case, also when the query throws.
            bool opened = false;
            if (dbc.State != ConnectionState.Open) {
                dbc.Open();
                opened = true;
            }

            try {
                // Kiosk membership is resolved on the same connection while it is open.
                int[] GroupIds = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId,false,dbc);
                string sel = string.Format("SELECT * FROM vw_mtbf_unified WHERE KioskId IN({0}){1} ORDER BY Name ASC, InTS DESC", serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(GroupIds), (includeHistoryItems ? "" : " AND OutTS IS NULL"));
                DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbc);
                return dt;
            } finally {
                if (opened) {
                    dbc.Close();
                }
            }
        }

        /// <summary>
        /// Returns one averaged entry per MTBF name across the group's kiosks. For example, two
        /// kiosks with a Printer row of mtbf_time 100 and 300 give a single Printer entry with
        /// CurrentTime 200; warn and error times are averaged the same way.
        /// </summary>
        public static MTBF_Kiosk_Comp[] GetMTBFComponents(int GroupId, IDbConnection dbConn, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.ViewGroupMTBFKioskCompStatus, GroupId, RoleAccessType.Group)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }

            // Starts empty, so a group with no kiosks skips the query and returns an empty array
            // rather than null.
            List<MTBF_Kiosk_Comp> comps = new List<MTBF_Kiosk_Comp>();

            bool opened = false;
            if (dbConn.State != ConnectionState.Open) {
                dbConn.Open();
                opened = true;
            }

            int[] KioskIds = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId,false,dbConn);

            // Keeps an empty IN () list out of the SQL text.
            if (KioskIds.Length > 0) {
                //Note, parameterized like this isn't vulnerable to sql injection as these are ints and not strings
                string sel = @"SELECT tbl_mtbf_names.mtbf_name, AVG(tbl_kiosk_mtbf.mtbf_time) as mtbf_time, AVG(tbl_kiosk_mtbf.mtbf_warn_time) as mtbf_warn_time, " +
                             @" AVG(tbl_kiosk_mtbf.mtbf_err_time) as mtbf_err_time " +
                             @"FROM tbl_kiosk_mtbf INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf.mtbf_name_id = tbl_mtbf_names.mtbf_name_id " +
                             @"WHERE kiosk_id IN ({0}) " +
                             @"GROUP BY tbl_mtbf_names.mtbf_name;";
                // Each id is turned into text and joined with commas, so ids 4, 9 and 12 give
                // 'WHERE kiosk_id IN (4,9,12)'.
                sel = string.Format(sel, String.Join(",",Array.ConvertAll(KioskIds,delegate(int tint) { return tint.ToString(); })));
                DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbConn);
                comps = new List<MTBF_Kiosk_Comp>(dt.Rows.Count);
                foreach (DataRow dr in dt.Rows) {
                    MTBF_Kiosk_Comp comp = new MTBF_Kiosk_Comp();
                    // CompId stays null and Description empty because an averaged entry stands for
                    // several rows, not one stored record.
                    comp.CompId = null;
                    comp.Name = Convert.ToString(dr["mtbf_name"]);
                    comp.Description = string.Empty;
                    comp.CurrentTime = Convert.ToInt64(dr["mtbf_time"]);
                    comp.WarnTime = Convert.ToInt64(dr["mtbf_warn_time"]);
                    comp.ErrTime = Convert.ToInt64(dr["mtbf_err_time"]);
                    comps.Add(comp);
                }
            }

            if (opened) {
                dbConn.Close();
            }

            return comps.ToArray();
        }

        /// <summary>
        /// Summarises the history table per MTBF name over the group's kiosks, giving the smallest,
        /// mean and largest mtbf_time; an empty group yields an empty array without querying.
        /// </summary>
        public static MTBF_Comp_Hist[] GetMTBFCompAvgHist(int GroupId, IDbConnection dbConn, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.ViewGroupMTBFKioskCompStatus, GroupId, RoleAccessType.Group)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }

            List<MTBF_Comp_Hist> comps = new List<MTBF_Comp_Hist>();

            bool opened = false;
            if (dbConn.State != ConnectionState.Open) {
                dbConn.Open();
                opened = true;
            }

            int[] KioskIds = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, false, dbConn);

            if (KioskIds.Length > 0) {
                //Note, parameterized like this isn't vulnerable to sql injection as these are ints and not strings
                string sel = @"SELECT tbl_mtbf_names.mtbf_name, MIN(mtbf_time) as MinTime, AVG(mtbf_time) as AvgTime, MAX(mtbf_time) as MaxTime " +
                             @"FROM tbl_kiosk_mtbf_history INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf_history.mtbf_name_id = tbl_mtbf_names.mtbf_name_id " +
                             @"WHERE kiosk_id IN ({0}) " +
                             @"GROUP BY tbl_mtbf_names.mtbf_name";
                sel = string.Format(sel, String.Join(",",Array.ConvertAll(KioskIds,delegate(int tint) { return tint.ToString(); })));
                DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbConn);
                comps = new List<MTBF_Comp_Hist>(dt.Rows.Count);
                foreach (DataRow dr in dt.Rows) {
                    MTBF_Comp_Hist comp = new MTBF_Comp_Hist();
                    comp.Name = Convert.ToString(dr["mtbf_name"]);
                    comp.MinTime = Convert.ToInt64(dr["MinTime"]);
                    comp.AVGTime = Convert.ToInt64(dr["AvgTime"]);
                    comp.MaxTime = Convert.ToInt64(dr["MaxTime"]);
                    comps.Add(comp);
                }
            }
            if (opened) {
                dbConn.Close();
            }

            return comps.ToArray();
        }

        /// <summary>
        /// Inserts one tbl_kiosk_mtbf row per kiosk in the group, all with the same component
        /// values, in one transaction through ExecuteSQLTransaction. CompType is stored as
        /// mtbf_name_id and mtbf_time starts at 0. Needs the group edit permission, not the view
        /// permission the readers check.
        /// </summary>
        public static void AddMTBFComp(int GroupId, IDbConnection dbConn, int CompType, MTBF_Kiosk_Comp Comp, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.EditGroupMTBFKioskComponents, GroupId, RoleAccessType.Group)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }
            // Called without dbConn; only the insert transaction runs on the passed connection.
            int[] KioskIds = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, false);

            List<TransactionCommand> trans = new List<TransactionCommand>();
            // Built once as a template: only {0} is left for the kiosk id, while description, warn
            // and error times, serial, flag and timestamp are embedded now. Convert.ToByte turns
            // ClientManaged into 1 or 0, and the UTC time in the sortable "s" pattern is taken
            // once, so all rows of one call share it.
            string ins = @"INSERT INTO tbl_kiosk_mtbf " +
                         @"(kiosk_id, mtbf_name_id, mtbf_time, mtbf_desc, mtbf_warn_time, mtbf_err_time,serial,client_managed,timestamp) " +
                         @"VALUES ({0}," + CompType + ",0,'" + serverlib.Database.UtilityFunctions.SmartFixStr(Comp.Description, false) +
                         @"',"+Comp.WarnTime+"," + Comp.ErrTime+"," + serverlib.Database.UtilityFunctions.SmartFixStr(Comp.Serial, true) + @"," + Convert.ToByte(Comp.ClientManaged).ToString() + ",'" + DateTime.UtcNow.ToString("s") + "')";
            foreach (int kioskId in KioskIds) {
                // The formatted string is added to a TransactionCommand list, which relies on a
                // conversion from string to TransactionCommand.
                trans.Add(string.Format(ins, kioskId));
            }

            CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(trans.ToArray(), dbConn);
        }


        #endregion // Static
        /// <summary>
        /// Helpers that take no UserToken and perform no permission check.
        /// </summary>
        public class UtilityFunctions {
            /// <summary>
            /// Gets the ids of active kiosks without any mtbf data
            /// </summary>
            public static int[] GetActiveKioskIdsForGroupIdSansMTBFEntries(int GroupId,IDbConnection dbc) {
                // Only children whose ItemType equals group.GroupType are visited: sub-groups
                // recurse, active projects delegate to the project helper, active kiosks are
                // counted directly. Any other GroupType returns an empty array.
                List<int> retVal = new List<int>();
                GroupSettings group = new GroupSettings(GroupId,dbc);
                switch (group.GroupType) {
                    case GroupItemType.Groups:
                        for (int i = 0; i < group.Count; i++) {
                            if (group[i].ItemType == GroupItemType.Groups) {
                                // Merging keeps first-seen order and drops duplicates with a
                                // linear IndexOf, so a kiosk reached through two sub-groups
                                // appears once.
                                int[] ret = GetActiveKioskIdsForGroupIdSansMTBFEntries(group[i].ChildItemID, dbc);
                                for (int a = 0; a < ret.Length; a++) {
                                    if (retVal.IndexOf(ret[a]) < 0) {
                                        retVal.Add(ret[a]);
                                    }
                                }
                            }
                        }
                        break;
                    case GroupItemType.Projects:
                        for (int i = 0; i < group.Count; i++) {
                            if (group[i].ItemType == GroupItemType.Projects) {
                                // An inactive project is skipped whole, so none of its kiosks are
                                // returned even when they lack MTBF rows.
                                ProjectSettings proj = new ProjectSettings(group[i].ChildItemID, dbc);
                                if (proj.IsActive) {
                                    int[] ret = Project.UtilityFunctions.GetActiveKioskIdsForProjIdSansMTBFEntries(group[i].ChildItemID, dbc);
                                    for (int a = 0; a < ret.Length; a++) {
                                        if (retVal.IndexOf(ret[a]) < 0) {
                                            retVal.Add(ret[a]);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case GroupItemType.Kiosks:
                        for (int i = 0; i < group.Count; i++) {
                            if (group[i].ItemType == GroupItemType.Kiosks) {
                                KioskSettings kiosk = new KioskSettings(group[i].ChildItemID, dbc);
                                if (kiosk.IsActive) {
                                    object res = CS_Utility_Lib.Database.Utils.GetDataObject("SELECT COUNT(kiosk_mtbf_id) as MTBFCount FROM tbl_kiosk_mtbf WHERE kiosk_id =" + group[i].ChildItemID, dbc);
                                    // The kiosk qualifies only when the count comes back as a
                                    // boxed int of zero or less; null, DBNull or a count of
                                    // another numeric type leaves it out.
                                    if (res != null && res != DBNull.Value && res.GetType() == typeof(int) && (int)res <= 0) {
                                        //add this kiosk to the ret val if needed
                                        if (retVal.IndexOf(group[i].ChildItemID) < 0) {
                                            retVal.Add(group[i].ChildItemID);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
                return retVal.ToArray();
            }
        }
    }
}
