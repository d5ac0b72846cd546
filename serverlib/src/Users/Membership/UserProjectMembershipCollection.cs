/*
 * Keeps one user's project memberships on one site, kept in a list of entries and saved back to
 * the database. Loading reads the explicit rows for each project of the site, adding a custom
 * role's permissions where the role id is empty. It then adds implicit entries for every project
 * when the user's token holds a site permission that permission links tie to project permissions.
 * Edits work on the list: removed saved entries wait in a second list, and saving deletes those,
 * writes new or changed explicit entries in one transaction and then reloads.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;

using serverlib.Users.Roles;
using serverlib.Projects;
using serverlib.Database;
using CS_Utility_Lib.Database;
using serverlib.Users.Membership;

namespace serverlib.Users.Membership
{
    public class UserProjectMembershipCollection
    {
        /// <summary>
        /// Current entries, explicit and implicit, in load and add order; the indexer, IndicesOf
        /// and GetMembershipDT all use positions in this list.
        /// </summary>
        private ArrayList _UPA_Array;
        /// <summary>
        /// Removed entries that had a database id; they are deleted on the next save, and every
        /// load clears this list.
        /// </summary>
        private ArrayList _UPA_Deleted;
        private int _site_id;
        private int _user_id;

        public int OwnerSiteId
        {
            get { return this._site_id; }
            internal set { this._site_id = value; }
        }

        public UserProjectMembership this[int Index]
        {
            get { return (UserProjectMembership)this._UPA_Array[Index]; }
            set
            {
                // Checks the entry already at Index, not the new value, so only implicit entries
                // are protected from being replaced.
                if (((UserProjectMembership)this._UPA_Array[Index]).ImplicitMembership)
                    throw new Exception("You cannot modify implicit (inherited) memberships.");
                this._UPA_Array[Index] = value;
            }
        }
        
        public int UserId
        {
            get { return this._user_id; }
        }

        public int Count
        {
            get { return this._UPA_Array.Count; }
        }

        /// <summary>
        /// Loads at once on a connection of its own, so a new collection already reflects the
        /// database.
        /// </summary>
        public UserProjectMembershipCollection(int UID, int SID)
        {
            this._UPA_Array = new ArrayList();
            this._UPA_Deleted = new ArrayList();
            this._user_id = UID;
            this._site_id = SID;
            this.LoadMemberships();
        }

        /// <summary>
        /// Loads on the caller's connection, which must already be open, as the parameterless
        /// LoadMemberships opens its own before using it.
        /// </summary>
        public UserProjectMembershipCollection(int UID, int SID, IDbConnection dbc)
        {
            this._UPA_Array = new ArrayList();
            this._UPA_Deleted = new ArrayList();
            this._user_id = UID;
            this._site_id = SID;
            this.LoadMemberships(dbc);
        }

        public static UserProjectMembershipCollection GetUserProjectMembershipCollection(int UID, int SID)
        {
            return new UserProjectMembershipCollection(UID, SID);
        }

        public static UserProjectMembershipCollection GetUserProjectMembershipCollection(int UID, int SID, IDbConnection dbc)
        {
            return new UserProjectMembershipCollection(UID, SID, dbc);
        }

        public void LoadMemberships()
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                LoadMemberships(dbc);
            }
        }

        public void LoadMemberships(IDbConnection dbc)
        {
            // Clearing both lists first drops any unsaved additions and any deletions still
            // waiting to be saved.
            this._UPA_Array.Clear();
            this._UPA_Deleted.Clear();
            int localUserID = this._user_id;
            int site_id = this._site_id;

            // Project ids of the owner site; the membership query below runs once per project.
            DataTable projTable = Utils.GetDataTable("SELECT Project_ID FROM tbl_project WHERE site_id = " + site_id, dbc);

            if (projTable != null)
            {
                foreach (DataRow projRow in projTable.Rows)
                {
                    DataTable dtable = Utils.GetDataTable("SELECT * FROM tbl_project_members WHERE user_id = " + localUserID + " AND project_id = " + projRow[0], dbc);

                    if (dtable != null)
                    {
                        foreach (DataRow drow in dtable.Rows)
                        {
                            string[] perm;
                            // A missing role id is read as 0, the custom-role case, which takes
                            // its permissions from tbl_role_custom_project; any other role gets an
                            // empty permission array.
                            int roleID = ((drow["role_id"] == null) || (drow["role_id"] == DBNull.Value)) ? 0 : (int)drow["role_id"];
                            if (roleID == 0)
                            { // custom role on project level
                                DataTable permTable = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT perm_guid FROM tbl_role_custom_project WHERE user_id=" + drow["user_id"] + " AND project_id=" + drow["project_id"], dbc);
                                perm = Users.Roles.UtilityFunctions.PermTableToStringArray(permTable);
                                if (permTable != null) permTable.Dispose();
                                permTable = null;

                            } else
                            {
                                perm = new string[0];
                            }
                            // Entries read from tbl_project_members are explicit (implicit flag
                            // false) and keep their project_member_id for later updates and
                            // deletes.
                            this.AddMapping(new UserProjectMembership(Convert.ToInt32(drow["project_member_id"]), localUserID, roleID, Convert.ToInt32(drow["project_id"]), perm, false));
                        }
                        dtable.Dispose(); dtable = null;
                    }
                }
            }
            // form a list of user proj members to expand (GreaterOf edges)
            PermissionsLinking pl = new PermissionsLinking(dbc);
            // Picks the permission links where a site-level permission overrides a project-level
            // one; each becomes a site permission to test against the user.
            DataRow[] drows = pl.PermissionLinkTable.Select("OverriderType = " + (int)RoleAccessType.Site + " AND OverrideeType = " + (int)RoleAccessType.Project);
            LORNETIXPermission[] projPerms = new LORNETIXPermission[drows.Length];
            for (int i = 0; i < drows.Length; i++)
            {
                LORNETIXPermission sp = new LORNETIXPermission();
                sp.PermType = (RoleAccessType)Convert.ToInt32(drows[i]["OverriderType"]);
                sp.Perm = drows[i]["OverriderVal"].ToString();
                projPerms[i] = sp;
            }
            UserToken ut = new UserToken(localUserID);
            //merge projMembersEntries in order to expand permissions
            ArrayList expandedPerms = new ArrayList();
            for (int i = 0; i < projPerms.Length; i++)
            {
                // The user's own token decides each site permission. Every link from a permission
                // it allows adds that link's project value, and repeats are kept: if site
                // permission S links to P1 and P2, S appears twice in projPerms, so expandedPerms
                // ends as P1, P2, P1, P2.
                if (ut.DoesTokenAllow(projPerms[i].Perm, site_id, projPerms[i].PermType))
                {
                    // expansion inferred by permissionlinks
                    drows = pl.PermissionLinkTable.Select("OverriderType = " + (int)projPerms[i].PermType + " AND OverriderVal = '" + projPerms[i].Perm + "' AND OverrideeType = " + (int)RoleAccessType.Project);
                    for (int j = 0; j < drows.Length; j++)
                    {
                        expandedPerms.Add(drows[j]["OverrideeVal"].ToString());
                    }
                }
            }
            if (expandedPerms.Count > 0)
            {
                // add implicit mapping for each project
                if (projTable != null)
                {
                    foreach (DataRow projRow in projTable.Rows)
                    {
                        // Each project of the site gets one implicit entry with membership id 0
                        // and role 0, carrying a fresh copy of the expanded permissions.
                        this.AddMapping(new UserProjectMembership(0, localUserID, 0, Convert.ToInt32(projRow[0]), (string[])expandedPerms.ToArray(typeof(string)           ), true));
                    }
                }
            }
            projTable = null;
            drows = null;
            projPerms = null;
            ut = null;
            pl = null;
            expandedPerms = null;
        }

        /// <summary>
        /// Writes the explicit project memberships (tbl_project_members, and tbl_role_custom_project
        /// for custom roles) in one transaction and reloads the collection. The token must hold
        /// Edit Site Users on the owner site.
        /// </summary>
        public void SaveProjectMembershipCollection(UserToken ut)
        {
            // The token needs Edit Site Users on the owner site, checked before any connection is
            // opened.
            if (!ut.DoesTokenAllow(RolePerms.EditSiteUsers, this._site_id, RoleAccessType.Site)) throw new TokenPermissionException(RolePerms.EditSiteUsers);
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    // Queued deletions run before the writes, inside the same transaction.
                    foreach (UserProjectMembership upm in this._UPA_Deleted)
                        MembershipRows.Delete(dbc, dbt, "project", this._user_id, upm.ProjectID, upm.MembershipID);
                    foreach (UserProjectMembership upm in this._UPA_Array)
                    {
                        // Implicit entries are never written. A saved entry (nonzero id) is
                        // written only when fChanged is set, while a new entry (id 0) is always
                        // written.
                        if (upm.ImplicitMembership || (upm.MembershipID != 0 && !upm.fChanged)) continue;
                        MembershipRows.Write(dbc, dbt, "project", this._user_id, upm.ProjectID, upm.MembershipID, upm.RoleID, upm.CustomPermissions);
                    }
                    dbt.Commit();
                }
                // Reloading after the commit gives new entries their database ids and empties the
                // deletion list; if a write throws first, the transaction is not committed and the
                // lists stay as they were.
                LoadMemberships(dbc);
            }
        }

        public int AddMapping(UserProjectMembership UPM)
        {
            UPM.Owner = this;
            // Sets the entry's Owner to this collection and returns its new position; the same
            // project may be added more than once.
            return this._UPA_Array.Add(UPM);
        }

        public void RemoveMappingAt(int Index)
        {
            if (((UserProjectMembership)this._UPA_Array[Index]).ImplicitMembership)
                throw new Exception("You cannot modify implicit (inherited) memberships.");

            // An entry that was never saved (id 0) is simply dropped, since there is no row to
            // delete.
            if (((UserProjectMembership)this._UPA_Array[Index]).MembershipID != 0)
            {
                this._UPA_Deleted.Add(this._UPA_Array[Index]);
            }
            this._UPA_Array.RemoveAt(Index);
        }

        public int[] IndicesOf(int User_ID, int Proj_ID)
        {
            // Implicit entries are included by default.
            return IndicesOf(User_ID, Proj_ID, true);
        }

        /// <summary>
        /// Returns the positions of matching entries, or an empty array; positions shift after
        /// RemoveMappingAt, so look them up again after removing.
        /// </summary>
        public int[] IndicesOf(int User_ID, int Proj_ID, bool IncludeImplicit)
        {
            ArrayList tempList = new ArrayList();
            for (int x = 0; x < this._UPA_Array.Count; x++)
            {
                if (((UserProjectMembership)this._UPA_Array[x]).ImplicitMembership && (!IncludeImplicit)) 
                    continue;

                if ((((UserProjectMembership)this._UPA_Array[x]).UserID == User_ID) && (((UserProjectMembership)this._UPA_Array[x]).ProjectID == Proj_ID))
                { tempList.Add(x); }
            }

            return (int[])tempList.ToArray(typeof(int));
        }

        public DataTable GetMembershipDT()
        {
            // Builds one row per entry, looking up the project name for each, then sorts by name,
            // so row order need not match entry order.
            DataTable dt = new DataTable("Memberships");
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Implicit", typeof(bool));

            for (int x = 0; x < this.Count; x++)
            {
                DataRow dr = dt.NewRow();
                dr["ID"] = x; // index into array, not really an ID value
                dr["Name"] = Projects.UtilityFunctions.GetProjectNameFromID(this[x].ProjectID);
                dr["Implicit"] = this[x].ImplicitMembership;

                dt.Rows.Add(dr);
                dr = null;
            }

            DataView dv = dt.DefaultView;
            dv.Sort = "Name ASC";
            // ToTable copies the rows in the view's sorted order.
            return dv.ToTable();
        }


    }
}
