/*
 * Loads the permission link table, where one permission overrides another, into an in-memory
 * DataTable and answers which permissions override a given one. Either constructor fills the table
 * through LoadTable, which keys it on the four overrider and overridee columns and then runs
 * VerifyLinkIntegrity; that method throws on duplicate rows, on type pairings it does not allow
 * and on any override cycle, using HasOverriderPath to walk chains. GetEquivalentPermsLists then
 * recurses over the verified table, and the cycle check is what lets that recursion end.
 */
using System;
using System.Collections;

using System.Data;
using System.Data.Odbc;
using CS_Utility_Lib.Database;

namespace serverlib.Users.Roles
{
    public class PermissionsLinking
    {
        /// <summary>
        /// Filled once per instance by LoadTable and only read afterwards; the internal property
        /// below exposes the same object.
        /// </summary>
        private DataTable linkTable;


        internal DataTable PermissionLinkTable
        {
            get
            {
                return linkTable;
            } // get
        } // PermissionLinkTable


        /// <summary>
        /// The connection lives only for the load; the table stays cached in the instance after it
        /// is disposed.
        /// </summary>
        public PermissionsLinking()
        {
            // connect to database
            using (OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
            	// load cache tables
            	LoadTable(dbc);
            } // using
        } // PermissionsLinking Constructor


        /// <summary>
        /// The caller supplies and keeps ownership of the connection; it is not disposed here.
        /// </summary>
        public PermissionsLinking(IDbConnection dbc)
        {
        	// load cache tables
        	LoadTable(dbc);
        } // PermissionsLinking Constructor


        private void LoadTable(IDbConnection dbc)
        {
            // Both joins go to tbl_permissions, once per side, to fetch each guid's perm_type; a
            // link whose guid has no permission row is dropped by the inner joins and is never
            // checked or used.
            String strSQL = "SELECT tbl_permission_links.perm_link_id AS LinkId, tbl_permission_links.OverriderVal, tbl_permissions_1.perm_type AS OverriderType, tbl_permission_links.OverrideeVal, tbl_permissions.perm_type AS OverrideeType FROM tbl_permission_links INNER JOIN tbl_permissions ON tbl_permission_links.OverrideeVal = tbl_permissions.perm_guid INNER JOIN tbl_permissions AS tbl_permissions_1 ON tbl_permission_links.OverriderVal = tbl_permissions_1.perm_guid ORDER BY tbl_permission_links.perm_link_id";
            // Setting the four-column primary key on the returned table throws if two rows repeat
            // the same overrider and overridee values, before the explicit duplicate pass runs.
            linkTable = CS_Utility_Lib.Database.Utils.GetDataTable(strSQL, dbc);

            // dummy check for integrity of records
            linkTable.PrimaryKey = new DataColumn[] {
                linkTable.Columns["OverriderVal"],
                linkTable.Columns["OverriderType"],
                linkTable.Columns["OverrideeVal"],
                linkTable.Columns["OverrideeType"] };
            linkTable.AcceptChanges();

            // Verify the link table doesn't have any circular references in it (or at least it tries to)
            this.VerifyLinkIntegrity();
        }


        /// <summary>
        /// Every failure throws a plain Exception naming the LinkId, so one bad row stops
        /// construction of the whole object.
        /// </summary>
        private void VerifyLinkIntegrity()
        {
            #region Check for duplicate entries
            {
                int iPermLinkId = -1;
                int iOverriderType = -1;
                string uuOverriderVal = null;
                int iOverrideeType = -1;
                string uuOverrideeVal = null;
                DataRow[] drsRow = null;

                foreach (DataRow drDR in linkTable.Rows)
                {
                    // The casts expect int and string column types; a null or differently typed
                    // value throws InvalidCastException.
                    iPermLinkId = (int)drDR["LinkId"];
                    iOverriderType = (int)drDR["OverriderType"];
                    uuOverriderVal = (string)drDR["OverriderVal"];
                    iOverrideeType = (int)drDR["OverrideeType"];
                    uuOverrideeVal = (string)drDR["OverrideeVal"];

                    // Each row searches for rows with its own four values, the guids passed
                    // through SmartFixStr before going into the quoted filter; the row itself
                    // should be the single match.
                    drsRow = linkTable.Select("OverriderType = " + iOverriderType + " AND OverriderVal = '" + serverlib.Database.UtilityFunctions.SmartFixStr(uuOverriderVal, false) + "' AND OverrideeType = " + iOverrideeType + " AND OverrideeVal = '" + serverlib.Database.UtilityFunctions.SmartFixStr(uuOverrideeVal, false) + "'");
                    

                    if (drsRow.Length > 1) throw new Exception("There is a duplicate entry in the permission linking table. LinkId " + iPermLinkId.ToString() + ". OverriderType = '" + iOverriderType + "' AND OverriderVal = '" + uuOverriderVal + "' AND OverrideeType = '" + iOverrideeType + "' AND OverrideeVal = '" + uuOverrideeVal + "'");
                    // Zero matches means the filter could not find the row it was built from, so
                    // the filter text and the stored values disagree.
                    if (drsRow.Length < 1) throw new Exception("There was an error validating duplicate permissions table entries. LinkId " + iPermLinkId.ToString() + ". OverriderType = '" + iOverriderType + "' AND OverriderVal = '" + uuOverriderVal + "' AND OverrideeType = '" + iOverrideeType + "' AND OverrideeVal = '" + uuOverrideeVal + "'");

                    iPermLinkId = -1;
                    iOverriderType = -1;
                    uuOverriderVal = null;
                    iOverrideeType = -1;
                    uuOverrideeVal = null;
                    drsRow = null;
                } // foreach
            }
            #endregion
            #region Check For Lopcical Inconsistencies
            {
                int iPermLinkId = -1;
                int iOverriderType = -1;
                int iOverrideeType = -1;

                foreach (DataRow drDR in linkTable.Rows)
                {
                    iPermLinkId = (int)drDR["LinkId"];
                    iOverriderType = (int)drDR["OverriderType"];
                    iOverrideeType = (int)drDR["OverrideeType"];

                    // Allowed pairs: Server may override Server or Site, Site anything except
                    // Server, Project only Project, Group only Group. A Site overrider with a
                    // Group overridee passes, while a Group overrider with a Project overridee
                    // throws. A type with no case here is not checked.
                    switch ((RoleAccessType)iOverriderType)
                    {
                        case RoleAccessType.Server:
                            if ((RoleAccessType)iOverrideeType != RoleAccessType.Server && (RoleAccessType)iOverrideeType != RoleAccessType.Site)
                            {
                                throw new Exception("Invalid relationship levels in the permission linking table. LinkId " + iPermLinkId.ToString() + ". OverriderType = '" + iOverriderType + "' AND OverrideeType = '" + iOverrideeType + "'");
                            }
                            break;
                        case RoleAccessType.Site:
                            if ((RoleAccessType)iOverrideeType == RoleAccessType.Server)
                            {
                                throw new Exception("Invalid relationship levels in the permission linking table. LinkId " + iPermLinkId.ToString() + ". OverriderType = '" + iOverriderType + "' AND OverrideeType = '" + iOverrideeType + "'");
                            }
                            break;
                        case RoleAccessType.Project:
                            if ((RoleAccessType)iOverrideeType != RoleAccessType.Project)
                            {
                                throw new Exception("Invalid relationship levels in the permission linking table. LinkId " + iPermLinkId.ToString() + ". OverriderType = '" + iOverriderType + "' AND OverrideeType = '" + iOverrideeType + "'");
                            }
                            break;
                        case RoleAccessType.Group:
                            if ((RoleAccessType)iOverrideeType != RoleAccessType.Group)
                            {
                                throw new Exception("Invalid relationship levels in the permission linking table. LinkId " + iPermLinkId.ToString() + ". OverriderType = '" + iOverriderType + "' AND OverrideeType = '" + iOverrideeType + "'");
                            }
                            break;
                    } // switch

                    iPermLinkId = -1;
                    iOverriderType = -1;
                    iOverrideeType = -1;
                } // foreach
            }
            #endregion
            #region Check For Circular References
            {
                int iPermLinkId = -1;
                int iOverriderType = -1;
                string uuOverriderVal = null;
                int iOverrideeType = -1;
                string uuOverrideeVal = null;
                DataRow[] drsRow = null;

                foreach (DataRow drDR in linkTable.Rows)
                {
                    iPermLinkId = (int)drDR["LinkId"];
                    iOverriderType = (int)drDR["OverriderType"];
                    uuOverriderVal = (string)drDR["OverriderVal"];
                    iOverrideeType = (int)drDR["OverrideeType"];
                    uuOverrideeVal = (string)drDR["OverrideeVal"];

                    // Looks for the direct reverse link (B overrides A when A overrides B), then
                    // for longer loops such as A to B to C to A, on which
                    // GetEquivalentPermsLists would recurse.
                    drsRow = linkTable.Select("OverriderType = " + iOverrideeType + " AND OverriderVal = '" + serverlib.Database.UtilityFunctions.SmartFixStr(uuOverrideeVal, false) + "' AND OverrideeType = " + iOverriderType + " AND OverrideeVal = '" + serverlib.Database.UtilityFunctions.SmartFixStr(uuOverriderVal, false) + "'");
                    

                    // A row whose overrider and overridee are the same permission matches its own
                    // reverse search and is reported as circular as well.
                    if (drsRow.Length > 0 || this.HasOverriderPath(iOverriderType, uuOverriderVal, iOverrideeType, uuOverrideeVal)) throw new Exception("There is a circular dependency in the permission linking table. LinkId " + iPermLinkId.ToString() + ".  OverriderType = '" + iOverriderType + "' AND OverriderVal = '" + uuOverriderVal + "' AND OverrideeType = '" + iOverrideeType + "' AND OverrideeVal = '" + uuOverrideeVal + "'");

                    iPermLinkId = -1;
                    iOverriderType = -1;
                    uuOverriderVal = null;
                    iOverrideeType = -1;
                    uuOverrideeVal = null;
                    drsRow = null;
                    drsRow = null;
                } // foreach
            }
            #endregion
        } // VerifyLinkIntegrity


        // True when the target permission is reached by following overriders upward from the start.
        private bool HasOverriderPath(int iFromType, string uuFromVal, int iTargetType, string uuTargetVal)
        {
            // Walks upward from the start: each step finds the rows whose overridee is the current
            // permission and pushes their overriders, comparing each with the target. With rows A
            // over B, B over C and C over A, checking the A-over-B row starts at A, finds C, then
            // finds B as C's overrider and returns true. The visited set, keyed on type and guid,
            // keeps the walk from looping on a cycle that does not contain the target.
            Hashtable visited = new Hashtable();
            Stack pending = new Stack();
            pending.Push(new object[] { iFromType, uuFromVal });
            while (pending.Count > 0)
            {
                object[] current = (object[])pending.Pop();
                string key = current[0] + "|" + current[1];
                if (visited.ContainsKey(key)) continue;
                visited[key] = true;
                DataRow[] drsRow = linkTable.Select("OverrideeType = " + current[0] + " AND OverrideeVal = '" + serverlib.Database.UtilityFunctions.SmartFixStr((string)current[1], false) + "'");
                foreach (DataRow dr in drsRow)
                {
                    // The guid comparison follows the table's CaseSensitive setting, so it agrees
                    // with how Select matched the same strings.
                    if ((int)dr["OverriderType"] == iTargetType && string.Compare((string)dr["OverriderVal"], uuTargetVal, !linkTable.CaseSensitive) == 0) return true;
                    pending.Push(new object[] { (int)dr["OverriderType"], (string)dr["OverriderVal"] });
                }
            }
            return false;
        } // HasOverriderPath


        /// <summary>
        /// Converts the enum to its guid and defers to the string overload.
        /// </summary>
        public LORNETIXPermission[] GetEquivalentPermsLists(RolePerms PermissionToCheck, RoleAccessType PermissionToCheckType, bool AddInitialItem)
        {
            return GetEquivalentPermsLists(RolePermConversion.GetGuidFromRolePerm(PermissionToCheck), PermissionToCheckType, AddInitialItem);
        }


        /// <summary>
        /// Result order is the starting permission if asked for, then each direct overrider
        /// followed by that overrider's own overriders. With rows A over B and C over A, asking for
        /// B with AddInitialItem true gives B, A, C. Matching uses both type and guid, so the same
        /// guid under another type does not count.
        /// </summary>
        public LORNETIXPermission[] GetEquivalentPermsLists(string PermissionToCheck, RoleAccessType PermissionToCheckType, bool AddInitialItem)
        {
            ArrayList outData = new ArrayList();
            if (AddInitialItem)
            {
                LORNETIXPermission outData_initial = default(LORNETIXPermission);
                outData_initial.Perm = PermissionToCheck;
                outData_initial.PermType = PermissionToCheckType;
                outData.Add(outData_initial);
            }

            DataRow[] drsrow = linkTable.Select("OverrideeType = " + Convert.ToInt32(PermissionToCheckType).ToString() + " AND OverrideeVal = '" + serverlib.Database.UtilityFunctions.SmartFixStr(PermissionToCheck, false) + "'");
            // A permission that nothing overrides returns at once, empty or holding only the
            // initial item.
            if (drsrow == null || drsrow.Length < 1) return (LORNETIXPermission[])outData.ToArray(typeof(LORNETIXPermission));

            foreach (DataRow dr in drsrow)
            {
                LORNETIXPermission lornetixTemp = default(LORNETIXPermission);
                lornetixTemp.PermType = (RoleAccessType)(int)dr["OverriderType"];
                lornetixTemp.Perm = (string)dr["OverriderVal"];

                outData.Add(lornetixTemp);
                // at this point, this permission could be 'overridden' by another one

                // so go and get all of its overriders
                LORNETIXPermission[] overriders = this.GetEquivalentPermsLists(lornetixTemp.Perm, lornetixTemp.PermType, false);
                foreach (LORNETIXPermission overrider in overriders)
                {
                    // Only the recursively found overriders are checked with Contains; direct
                    // overriders from the Select are appended as found.
                    if (!outData.Contains(overrider))
                    {
                        outData.Add(overrider);
                    }
                } // foreach

                overriders = null;
            } // forach

            return (LORNETIXPermission[])outData.ToArray(typeof(LORNETIXPermission));
        } // GetEquivalentPermsLists
    } // class PermissionsLinking
}
