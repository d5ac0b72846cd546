using System;
using System.Collections;
using System.Data;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Users.Roles;

namespace serverlib.Users.Membership
{
    /// <summary>
    /// Class to store group role membership information, merge implicit+explicit information, and
    /// verify permissions.  Sorting is provided in a private fashion as a part of the
    /// UserRoleCollection.
    /// </summary>
    public class UserGroupMembership
    {
        /// <summary>
        /// Group-level membership for one user. Its layout matches the site and project membership
        /// classes.
        /// </summary>
        private int _membership_id;
        private int _user_id;
        private int _role_id;
        private int _group_id;
        private ArrayList _cstm_perms;
        private bool _implicit;
        private bool _fChanged;
        private UserGroupMembershipCollection _owner;

        /// <summary>
        /// Gets or sets the associated UserGroupMembershipCollection of this instance.  This is used when
        /// this class is a member of a collection and users want to reference a 'parent' obect, but should
        /// not be used otherwise.  Only implicit group membership collections should set this.
        /// </summary>
        public UserGroupMembershipCollection Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        #region Default GETTERS and SETTERS
        internal int MembershipID
        {
            get { return _membership_id; }
            // Unlike the site version, setting the id does not mark the membership changed.
            set { _membership_id = value; }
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
            set { _role_id = value; _fChanged = true; }
        }
        public int GroupID
        {
            get { return _group_id; }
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
                // Marks the membership changed on every set, including when nothing changed.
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
        /// Constructs a new GroupRoleMembership class for the specified user and group id.  This is for explicit memberships.
        /// </summary>
        /// <param name="User_ID">The user associated with this membership.</param>
        /// <param name="Role_ID">The role associated with this membership.</param>
        /// <param name="Group_ID">The group that the membership is on.</param>
        /// <param name="Permissions">Membership-specific permissions to override the default for the role used.</param>
        public UserGroupMembership(int User_ID, int Role_ID, int Group_ID, string[] Permissions)
            : this(0, User_ID, Role_ID, Group_ID, Permissions, false)
        { }
        /// <summary>
        /// Constructs a new GroupRoleMembership class for the specified user and group id.  This is for implicit memberships
        /// and existing explicit memberships.
        /// </summary>
        /// <param name="Membership_ID">The membership ID associated with this installation.  Don't
        /// use unless you know what you're doing.</param>
        /// <param name="User_ID">The user associated with this membership.</param>
        /// <param name="Role_ID">The role associated with this membership.</param>
        /// <param name="Group_ID">The group that the membership is on.</param>
        /// <param name="Permissions">Membership-specific permissions to override the default for the role used.</param>
        /// <param name="IsImplicit">Determines whether or not the membership should be made implicit.</param>
        internal UserGroupMembership(int Membership_ID, int User_ID, int Role_ID, int Group_ID, string[] Permissions, bool IsImplicit)
        {
            _membership_id = Membership_ID;
            _user_id = User_ID;
            _role_id = Role_ID;
            _group_id = Group_ID;
            // Permissions must not be null; ArrayList throws on a null collection.
            _cstm_perms = new ArrayList(Permissions);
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
    /// Provides a collection of UserGroupMemberships, as well as providing assorted helper functions for 
    /// LoadMembership and GetPermissions.  Also provides the main structure for assisting database updates
    /// and bulk membership additions and removals.
    /// </summary>
    public partial class UserGroupMembershipCollection
    {
        /// <summary>
        /// Removed memberships that already have a database id move to _UGA_Deleted instead of
        /// being dropped.
        /// </summary>
        private ArrayList _UGA_Array;
        private ArrayList _UGA_Deleted;
        /// <summary>
        /// The site id scopes the collection. It can be reassigned internally through OwnerSiteId.
        /// </summary>
        private int _site_id;
        private int _user_id;

        /// <summary>
        /// Gets or sets the associated site id for this collection.  This is used for explicit
        /// UserToken constructions (instead ot using the session).
        /// </summary>
        public int OwnerSiteId
        {
            get { return _site_id; }
            internal set { _site_id = value; }
        }
        public UserGroupMembership this[int Index]
        {
            get { return (UserGroupMembership)_UGA_Array[Index]; }
            // Only the existing entry is checked for being implicit. The new value is stored as
            // given, with no Owner set.
            set
            {
                // you aren't allowed to change implicit memberships!
                if (((UserGroupMembership)_UGA_Array[Index]).ImplicitMembership)
                    throw new Exception("You cannot modify implicit (inherited) memberships.");

                _UGA_Array[Index] = value;
            }
        }
        public int UserId
        {
            get { return _user_id; }
        }
        public int Count
        {
            get { return _UGA_Array.Count; }
        }

        /// <summary>
        /// Creates a new collection for the specified user id and site id.
        /// </summary>
        public UserGroupMembershipCollection(int UID, int SID)
        {
            _UGA_Array = new ArrayList();
            _UGA_Deleted = new ArrayList();
            _user_id = UID;
            _site_id = SID;
            // Loading runs in the constructor, after both ids are set.
            LoadMemberships();
        }
        /// <summary>
        /// Gets the collection associated with the specified ID.  If it cannot find the requested collection,
        /// then it will return an empty membership collection.
        /// </summary>
        /// <param name="UID"></param>
        /// <param name="SID"></param>
        /// <returns></returns>
        public static UserGroupMembershipCollection
            GetUserGroupMembershipCollection(int UID, int SID)
        { return new UserGroupMembershipCollection(UID, SID); }

        /// <summary>
        /// Adds a new mapping to the membership collection.
        /// </summary>
        /// <param name="UGM">The membership class to add to the array.</param>
        /// <returns>The index of the group role membership in the array.</returns>
        public int AddMapping(UserGroupMembership UGM) 
        {
            // Sets the back reference so the membership can reach OwnerSiteId through its
            // collection.
            UGM.Owner = this;
            return _UGA_Array.Add(UGM); 
        }
        /// <summary>
        /// Removes the mapping at the specified index.  Any existing membership setups on the
        /// index will also be removed if the membership setup didn't come from the databaswe.
        /// If the mapping is implicit, then an exception will be thrown.
        /// </summary>
        /// <param name="Index">The index to remove the mapping.</param>
        public void RemoveMappingAt(int Index)
        {
            // Do a check to see if its implicit
            if (((UserGroupMembership)_UGA_Array[Index]).ImplicitMembership)
                throw new Exception("You cannot modify implicit (inherited) memberships.");

            // If the ID is valid and it contains a valid user ID, then we will figure out
            // what to do with it
            if (((UserGroupMembership)_UGA_Array[Index]).MembershipID != 0)
                _UGA_Deleted.Add(_UGA_Array[Index]);

            // Remove the mapping from the array
            _UGA_Array.RemoveAt(Index);
        }

        /// <summary>
        /// Returns the indices of the server role membership class in the collection matching
        /// the group id and user id, if it exists.  Returns an empty array if nothing is found.
        /// </summary>
        /// <param name="UserID">The user id associated with the membership class.</param>
        /// <param name="GrpID">The group id associated with the membership class.</param>
        /// <returns>The indices matching the specified group id and user id, or an empty array.</returns>
        public int[] IndicesOf(int User_ID, int Grp_ID) { return IndicesOf(User_ID, Grp_ID, true); }
        /// <summary>
        /// Returns the indices of the server role membership class in the collection matching
        /// the group id and user id, if it exists.  Returns an empty array if nothing is found.
        /// </summary>
        /// <param name="UserID">The user id associated with the membership class.</param>
        /// <param name="GrpID">The group id associated with the membership class.</param>
        /// <param name="IncludeImplicit"></param>
        /// <returns>The indices matching the specified group id and user id, or an empty array.</returns>
        public int[] IndicesOf(int User_ID, int Grp_ID, bool IncludeImplicit)
        {
            // Filters by both user and group. With IncludeImplicit false, implicit entries are
            // skipped.
            ArrayList ret = new ArrayList();
            for (int i = 0; i < _UGA_Array.Count; i++)
                if (!((UserGroupMembership)_UGA_Array[i]).ImplicitMembership || IncludeImplicit)
                    if (((UserGroupMembership)_UGA_Array[i]).UserID == User_ID &&
                         ((UserGroupMembership)_UGA_Array[i]).GroupID == Grp_ID)
                        ret.Add(i);
            return (int[])ret.ToArray(typeof(int));
        }
        /// <summary>
        /// Creates a list of memberships by the group name and the index. Can be used for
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
                dr["Name"] = serverlib.Groups.UtilityFunctions.GetGroupNameFromID(this[i].GroupID);
                dr["Implicit"] = this[i].ImplicitMembership;
                dt.Rows.Add(dr);
                dr = null;
            }
            // The sort reorders rows but ID still refers to the original index. ToTable returns a
            // sorted copy.
            dt.DefaultView.Sort = "Name ASC";
            return dt.DefaultView.ToTable();
        }
    }
}
