using System;
using System.Collections;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Users.Roles;

namespace serverlib.Users.Membership
{
    /// <summary>
    /// Class to store project role membership information, merge implicit+explicit information, and
    /// verify permissions.  Sorting is provided in a private fashion as a part of the
    /// UserRoleCollection.
    /// </summary>
    public class UserProjectMembership
    {
        /// <summary>
        /// Project-level membership for one user, with the same layout as the site and group
        /// classes.
        /// </summary>
        private int _membership_id;
        private int _user_id;
        private int _role_id;
        private int _proj_id;
        private ArrayList _cstm_perms;
        private bool _implicit;
        private bool _fChanged;
        private UserProjectMembershipCollection _owner;

        /// <summary>
        /// Gets or sets the associated UserProjectMembershipCollection of this instance.  This is used when
        /// this class is a member of a collection and users want to reference a 'parent' obect, but should
        /// not be used otherwise.  Only implicit Project membership collections should set this.
        /// </summary>
        public UserProjectMembershipCollection Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        #region Default GETTERS and SETTERS
        internal int MembershipID
        {
            get { return _membership_id; }
            // Setting the id does not mark the membership changed.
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
        public int ProjectID
        {
            get { return _proj_id; }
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
                // Switching on adds the guid once and switching off removes it, so the list never
                // holds duplicates.
                bool bExists = _cstm_perms.Contains(PermGuid);
                if (!value)       // if perm is off
                    if (bExists)  // and it already exists
                        _cstm_perms.Remove(PermGuid); // remove it from the list
                if (value && !bExists) // if perm to switch on doesn't exist
                    _cstm_perms.Add(PermGuid); // then add it to the list
                    // Not governed by the if above despite the indentation. It runs on every set,
                    // on or off.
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
        /// Creates a new ProjectRoleMembership class for the specified user id.  This is for explicit memberships.
        /// </summary>
        /// <param name="User_ID">The user associated with this membership.</param>
        /// <param name="Role_ID">The role associated with this membership.</param>
        /// <param name="Proj_ID">The project that the membership is on.</param>
        /// <param name="Permissions">Membership-specific permissions to override the default for the role used.</param>
        public UserProjectMembership(int User_ID, int Role_ID, int Proj_ID, string[] Permissions)
            : this(0, User_ID, Role_ID, Proj_ID, Permissions, false)
        { }
        /// <summary>
        /// Creates a new ProjectRoleMembership class for the specified user id.  This is for implicit memberships
        /// and existing explicit memberships.
        /// </summary>
        /// <param name="Membership_ID">The membership ID associated with this installation.  Don't
        /// use unless you know what you're doing.</param>
        /// <param name="User_ID">The user associated with this membership.</param>
        /// <param name="Role_ID">The role associated with this membership.</param>
        /// <param name="Proj_ID">The project that the membership is on.</param>
        /// <param name="Permissions">Membership-specific permissions to override the default for the role used.</param>
        /// <param name="IsImplicit">Determines whether or not the membership should be made implicit.</param>
        internal UserProjectMembership(int Membership_ID, int User_ID, int Role_ID, int Proj_ID, string[] Permissions, bool IsImplicit)
        {
            _membership_id = Membership_ID;
            _user_id = User_ID;
            _role_id = Role_ID;
            _proj_id = Proj_ID;
            // Permissions must not be null; ArrayList throws on a null collection.
            _cstm_perms = new ArrayList(Permissions);
            _implicit = IsImplicit;
            // A new membership starts unchanged; only setters raise the flag.
            _fChanged = false;
        }

        internal bool fChanged
        {
            get { return _fChanged; }
            set { _fChanged = value; }
        }
    }
}
