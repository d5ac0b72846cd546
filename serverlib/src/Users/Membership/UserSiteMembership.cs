using System;
using System.Collections;
using System.Data;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Users.Roles;

namespace serverlib.Users.Membership
{
    /// <summary>
    /// Class to store site role membership information, merge implicit+explicit information, and
    /// verify permissions.  Sorting is provided in a private fashion as a part of the
    /// UserRoleCollection.
    /// </summary>
    public class UserSiteMembership
    {
        /// <summary>
        /// Site-level membership for one user. Implicit ones come from permission links and are
        /// rebuilt on every load, never read from tbl_site_members.
        /// </summary>
        private int _membership_id;
        private int _user_id;
        private int _role_id;
        private int _site_id;
        private ArrayList _cstm_perms;
        private bool _implicit;
        /// <summary>
        /// Becomes true on any setter call and false again in the constructor. The flag is internal
        /// so the collection can reset it.
        /// </summary>
        private bool _fChanged;
        private UserSiteMembershipCollection _owner;

        /// <summary>
        /// Gets or sets the associated UserSiteMembershipCollection of this instance.  This is used when
        /// this class is a member of a collection and users want to reference a 'parent' obect, but should
        /// not be used otherwise.  Only implicit site membership collections should set this.
        /// </summary>
        public UserSiteMembershipCollection Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        #region Default GETTERS and SETTERS
        internal int MembershipID
        {
            get { return _membership_id; }
            set { _membership_id = value; _fChanged = true; }
        }
        public int UserID
        {
            get { return _user_id; }
        }
        /// <summary>
        /// Gets or sets the RoleID associated with this membership.
        /// </summary>
        public int RoleID
        {
            get { return _role_id; }
            set { _role_id = value; _fChanged = true;}
        }
        public int SiteID
        {
            get { return _site_id; }
        }
        /// <summary>
        /// Gets or sets the custom permissions the membership uses.
        /// </summary>
        public string[] CustomPermissions
        {
            get { return (string[])_cstm_perms.ToArray(typeof(string)); }
            // Copies the array and marks the membership changed even when the contents are
            // identical.
            set { _cstm_perms = new ArrayList(value); _fChanged = true; }
        }
        /// <summary>
        /// Gets or sets a value of whether or not a particular bool reference is set or not.
        /// </summary>
        /// <param name="PermGuid">The guid of the custom permission.</param>
        /// <returns>A boolean value of whether or not the custom permission is set.  Unless it is
        /// set here, the role permission cannot be read from this class.</returns>
        public bool this[string PermGuid]
        {
            get { return _cstm_perms.Contains(PermGuid); }
            set
            {
                bool bExists = _cstm_perms.Contains(PermGuid);
                if (!value)       // if perm is off
                    if (bExists)  // and it already exists
                        _cstm_perms.Remove(PermGuid); // remove it from the list
                if (value && !bExists) // if perm to switch on doesn't exist
                    _cstm_perms.Add(PermGuid); // then add it to the list
                // Marks the membership changed on every set, including when the list was already
                // in the requested state.
                _fChanged = true;
            }
        }
        /// <summary>
        /// Gets whether or not this membership is implicit.
        /// </summary>
        public bool ImplicitMembership
        {
            get { return _implicit; }
        }
        #endregion

        /// <summary>
        /// Creates a new UserSiteMembership class for the specified user id.  This is for explicit memberships.
        /// </summary>
        /// <param name="User_ID">The user associated with this membership.</param>
        /// <param name="Role_ID">The role associated with this membership.</param>
        /// <param name="Site_ID">The site that the membership is on.</param>
        /// <param name="Permissions">Membership-specific permissions to override the default for the role used.</param>
        public UserSiteMembership(int User_ID, int Role_ID, int Site_ID, string[] Permissions)
            : this(0, User_ID, Role_ID, Site_ID, Permissions, false)
        { }
        /// <summary>
        /// Creates a new UserSiteMembership class for the specified user id.  This is for implicit memberships
        /// and existing explicit memberships.
        /// </summary>
        /// <param name="Membership_ID">The membership ID associated with this installation.  Don't
        /// use unless you know what you're doing.</param>
        /// <param name="User_ID">The user associated with this membership.</param>
        /// <param name="Role_ID">The role associated with this membership.</param>
        /// <param name="Site_ID">The site that the membership is on.</param>
        /// <param name="Permissions">Membership-specific permissions to override the default for the role used.</param>
        /// <param name="IsImplicit">Determines whether or not the membership should be made implicit.</param>
        internal UserSiteMembership(int Membership_ID, int User_ID, int Role_ID, int Site_ID, string[] Permissions, bool IsImplicit)
        {
            _membership_id = Membership_ID;
            _user_id = User_ID;
            _role_id = Role_ID;
            _site_id = Site_ID;
            // Permissions must not be null; ArrayList throws on a null collection.
            _cstm_perms = new ArrayList(Permissions);
            // The implicit flag is fixed at construction; no setter changes it.
            _implicit = IsImplicit;
            _fChanged = false;
        }

        internal bool fChanged
        {
            get { return _fChanged; }
            set { _fChanged = value; }
        }
    }

    /// <summary>
    /// Provides a collection of UserSiteMemberships, as well as providing assorted helper functions for 
    /// LoadMembership and GetPermissions.  Also provides the main structure for assisting database updates
    /// and bulk membership additions and removals.
    /// </summary>
    public class UserSiteMembershipCollection
    {
        /// <summary>
        /// Live memberships. _USA_Deleted keeps removed memberships that already have a database
        /// id, so they can still be deleted from storage.
        /// </summary>
        private ArrayList _USA_Array;
        private ArrayList _USA_Deleted;
        private int _user_id;

        public UserSiteMembership this[int Index]
        {
            get { return (UserSiteMembership)_USA_Array[Index]; }
            // Only the existing entry is checked for being implicit. The replacement is stored as
            // given and its Owner is not set, unlike AddMapping.
            set 
            {
                // you aren't allowed to change implicit memberships!
                if (((UserSiteMembership)_USA_Array[Index]).ImplicitMembership)
                    throw new Exception("You cannot modify implicit (inherited) memberships.");

                _USA_Array[Index] = value; 
            }
        }
        public int UserId
        {
            get { return _user_id; }
        }
        public int Count
        {
            get { return _USA_Array.Count; }
        }
        /// <summary>
        /// The live memberships, in the order of the indexer.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _USA_Array.GetEnumerator();
        }

        /// <summary>
        /// Creates a new collection for the specified user id.
        /// </summary>
        public UserSiteMembershipCollection(int User_ID)
        {
            _USA_Array = new ArrayList();
            _USA_Deleted = new ArrayList();
            _user_id = User_ID;
            // Loading runs in the constructor, so a new collection is already filled from the
            // database.
            LoadMemberships();
        }
        public UserSiteMembershipCollection(int User_ID, IDbConnection dbc)
        {
            _USA_Array = new ArrayList();
            _USA_Deleted = new ArrayList();
            _user_id = User_ID;
            LoadMemberships(dbc);
        }
        /// <summary>
        /// Gets the collection associated with the specified ID.  If it cannot find the requested collection,
        /// then it will return an empty membership collection.
        /// </summary>
        /// <param name="UID"></param>
        /// <returns></returns>
        public static UserSiteMembershipCollection GetUserSiteMembershipCollection(int UID)
        { return new UserSiteMembershipCollection(UID); }
        public static UserSiteMembershipCollection GetUserSiteMembershipCollection(int UID, IDbConnection dbc)
        { return new UserSiteMembershipCollection(UID, dbc); }
        /// <summary>
        /// Load the membership setup for this class.  This class will load explicit memberships,
        /// along with implicit memberships as well.
        /// </summary>
        public void LoadMemberships()
        {
            // The connection is passed unopened. The using block disposes it after both explicit
            // and implicit memberships are loaded.
            using (IDbConnection Conn = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                LoadMemberships(Conn);
            }
        }
        
        /// <summary>
        /// Load the membership setup for this class.  This class will load explicit memberships,
        /// along with implicit memberships as well.
        /// </summary>
        public void LoadMemberships(IDbConnection dbConn)
        {
            // Reloading discards both lists, including removals still waiting to be written.
            _USA_Array.Clear();
            _USA_Deleted.Clear();
            // Cache for quicker DB server loading
            int UserId = _user_id;

            // The site list is kept and reused below to add implicit memberships for every site.
            DataTable dt = Utils.GetDataTable("SELECT site_id FROM tbl_site;", dbConn);
            if (dt != null)
            {
                foreach (DataRow drSite in dt.Rows)
                {
                    // One query per site. Cost grows with the number of sites, not with the user's
                    // memberships.
                    DataTable dtMems = Utils.GetDataTable(
                        "SELECT * FROM tbl_site_members WHERE user_id = " + UserId +
                        " AND site_id = " + drSite[0], dbConn);
                    // A null result skips the site.
                    if (dtMems == null) continue;
                    foreach (DataRow drMem in dtMems.Rows)
                    {
                        // A null or missing role becomes 0. Only role 0 memberships carry custom
                        // permissions, loaded next.
                        int iRole = (drMem["role_id"] == null || drMem["role_id"] == DBNull.Value) ?
                           0 : (int)drMem["role_id"];
                        string[] szPerms;
                        // If the table is null, it will NOT call dispose (causing possible connection
                        // leaks!).  We need to setup a structure to ensure that we catch NULL and
                        // non-null condition.
                        if (iRole == 0)
                        {
                            DataTable dtPerms = Utils.GetDataTable(
                               "SELECT perm_guid FROM tbl_role_custom_site WHERE user_id=" +
                               drMem["user_id"] + " AND site_id=" + drMem["site_id"], dbConn);
                            // The table is released whether or not the helper returned rows, so
                            // both cases are covered before disposal.
                            szPerms = serverlib.Users.Roles.UtilityFunctions.PermTableToStringArray(dtPerms);
                            if (dtPerms != null) dtPerms.Dispose();
                            dtPerms = null;
                        }
                        else szPerms = new string[] { };
                        AddMapping(
                            new UserSiteMembership(
                                Convert.ToInt32(drMem["site_member_id"]),
                                UserId,
                                iRole,
                                Convert.ToInt32(drMem["site_id"]),
                                szPerms, false));
                    }
                    if (dtMems != null) dtMems.Dispose();
                    dtMems = null;
                }
            }
            // From here, implicit memberships are built from permission links. The filter keeps
            // links where type 1 overrides type 2.
            PermissionsLinking pLink = new PermissionsLinking(dbConn);
            DataRow[] drLinks = pLink.PermissionLinkTable.Select(
                "OverriderType = 1 AND OverrideeType = 2");
            LORNETIXPermission[] RP = new LORNETIXPermission[drLinks.Length]; // our explicit list of permissions

            // turn table into class array
            for (int i = 0; i < drLinks.Length; i++)
            {
                LORNETIXPermission j = new LORNETIXPermission();
                // Every row here has OverriderType 1 because of the filter above, so PermType is
                // always that value.
                j.PermType = (RoleAccessType)Convert.ToInt32(drLinks[i]["OverriderType"]);
                j.Perm = drLinks[i]["OverriderVal"].ToString();
                RP[i] = j;
            }

            // see what belogs to us
            UserToken Token = new UserToken(_user_id);
            // List of site guids
            ArrayList alSiteGuids = new ArrayList();
            for (int i = 0; i < RP.Length; i++)
            {
                // if token says its a winner
                if (Token.DoesTokenAllow(RP[i].Perm, 0, RP[i].PermType))
                {
                    // Obtain all of the sites guids which are linked to the
                    // global guid
                    drLinks = pLink.PermissionLinkTable.Select(
                        "OverriderType = '" + (int)RP[i].PermType + "' AND OverriderVal = '" +
                        RP[i].Perm + "' AND OverrideeType = '2'");
                    // A site guid reached through several granted permissions is added once per
                    // link, so the list can hold duplicates.
                    for (int j = 0; j < drLinks.Length; j++)
                        alSiteGuids.Add(drLinks[j]["OverrideeVal"].ToString());
                }
            }
            // if we have anything
            if (alSiteGuids.Count != 0)
            {
                // loop through every site
                if (dt != null)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        // note: this is an implicit membership, role_id = 0
                        AddMapping(
                            new UserSiteMembership(
                                0,
                                UserId,
                                0,
                                Convert.ToInt32(r["site_id"]),
                                (string[])alSiteGuids.ToArray(typeof(string)),
                                true));
                    }
                }
            }
            dt = null;
            drLinks = null;
            RP = null;
            Token = null;
            pLink = null;
            alSiteGuids = null;
        }
        /// <summary>
        /// Writes the explicit memberships (tbl_site_members, and tbl_role_custom_site for custom
        /// roles) in one transaction and reloads the collection. The token must hold Edit Site
        /// Users on every site whose membership is added, changed or removed.
        /// </summary>
        public void SaveSiteMembershipCollection(UserToken ut)
        {
            foreach (UserSiteMembership usm in _USA_Deleted)
                if (!ut.DoesTokenAllow(RolePerms.EditSiteUsers, usm.SiteID, RoleAccessType.Site)) throw new TokenPermissionException(RolePerms.EditSiteUsers);
            foreach (UserSiteMembership usm in _USA_Array)
                if (!usm.ImplicitMembership && (usm.MembershipID == 0 || usm.fChanged) && !ut.DoesTokenAllow(RolePerms.EditSiteUsers, usm.SiteID, RoleAccessType.Site))
                    throw new TokenPermissionException(RolePerms.EditSiteUsers);
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    foreach (UserSiteMembership usm in _USA_Deleted)
                        MembershipRows.Delete(dbc, dbt, "site", _user_id, usm.SiteID, usm.MembershipID);
                    foreach (UserSiteMembership usm in _USA_Array)
                    {
                        if (usm.ImplicitMembership || (usm.MembershipID != 0 && !usm.fChanged)) continue;
                        MembershipRows.Write(dbc, dbt, "site", _user_id, usm.SiteID, usm.MembershipID, usm.RoleID, usm.CustomPermissions);
                    }
                    dbt.Commit();
                }
                LoadMemberships(dbc);
            }
        }

        public int AddMapping(UserSiteMembership USM)
        {
            // Setting Owner here lets a membership find its collection. The indexer setter does
            // not do this.
            USM.Owner = this;
            return _USA_Array.Add(USM); 
        }
        /// <summary>
        /// Removes the mapping at the specified index.  Any existing membership setups on the
        /// index will also be removed if the membership setup didn't come from the databaswe.
        /// If the membership is implicit, then an exception will be thrown.
        /// </summary>
        /// <param name="Index">The index to remove the mapping.</param>
        public void RemoveMappingAt(int Index)
        {
            // Do a check to see if its implicit
            if (((UserSiteMembership)_USA_Array[Index]).ImplicitMembership)
                throw new Exception("You cannot modify implicit (inherited) memberships.");

            // If the ID is valid and it contains a valid user ID, then we will figure out
            // what to do with it
            if (((UserSiteMembership)_USA_Array[Index]).MembershipID != 0)
                _USA_Deleted.Add(_USA_Array[Index]);
            // Remove the mapping from the array
            _USA_Array.RemoveAt(Index);
        }

        /// <summary>
        /// Returns the indices of the server role membership class in the collection matching
        /// the site id and user id, if it exists.  Returns an empty array if nothing is found.
        /// </summary>
        /// <param name="UserID">The user id associated with the membership class.</param>
        /// <param name="SiteID">The site id associated with the membership class.</param>
        /// <returns>The indices matching the specified site id and user id, or an empty array.</returns>
        public int[] IndicesOf(int User_ID, int Site_ID) { return IndicesOf(User_ID, Site_ID, true); }
        /// <summary>
        /// Returns the indices of the server role membership class in the collection matching
        /// the site id and user id, if it exists.  Returns an empty array if nothing is found.
        /// </summary>
        /// <param name="UserID">The user id associated with the membership class.</param>
        /// <param name="SiteID">The site id associated with the membership class.</param>
        /// <param name="IncludeImplicit"></param>
        /// <returns>The indices matching the specified site id and user id, or an empty array.</returns>
        public int[] IndicesOf(int User_ID, int Site_ID, bool IncludeImplicit)
        {
            // Filters by both user and site. With IncludeImplicit false, implicit entries are
            // skipped.
            ArrayList ret = new ArrayList();
            for (int i = 0; i < _USA_Array.Count; i++)
                if (!((UserSiteMembership)_USA_Array[i]).ImplicitMembership || IncludeImplicit)
                    if (((UserSiteMembership)_USA_Array[i]).UserID == User_ID &&
                         ((UserSiteMembership)_USA_Array[i]).SiteID == Site_ID)
                        ret.Add(i);
            return (int[])ret.ToArray(typeof(int));
        }
        /// <summary>
        /// Creates a list of memberships by the site name and the index. Can be used for
        /// UI display.  Resorts and then filters the view for performance.
        /// </summary>
        /// <returns>The membership array constructed.</returns>
        public DataTable GetMembershipDT()
        {
            DataTable dt = new DataTable("Memberships");
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Implicit", typeof(bool));
            for (int i = 0; i < Count; i++)
            {
                DataRow dr = dt.NewRow();
                // ID is the index into this collection, valid only until memberships are added or
                // removed.
                dr["ID"] = i;
                dr["Name"] = serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(this[i].SiteID);
                dr["Implicit"] = this[i].ImplicitMembership;
                dt.Rows.Add(dr);
                dr = null;
            }
            // Sorting by name reorders the rows; ID still points to the original index.
            dt.DefaultView.Sort = "Name ASC";
            // ToTable returns a sorted copy, so the caller's table is independent of the view.
            return dt.DefaultView.ToTable();
        }
    }
}
