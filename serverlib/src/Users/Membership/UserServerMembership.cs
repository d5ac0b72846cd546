using System;
using System.Collections.Generic;
using System.Collections;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Sites;
using serverlib.Users.Roles;

namespace serverlib.Users.Membership
{
    /// <summary>
    /// Class to store server role membership information, merge implicit+explicit information, and
    /// verify permissions.  Sorting is provided in a private fashion as a part of the
    /// UserRoleCollection.
    /// </summary>
    public partial class UserServerMembership
    {
        /// <summary>
        /// Server-level membership for one user. A role id of 0 means no role is assigned.
        /// </summary>
        private int _membership_id;
        private int _user_id;
        private int _role_id;
        private ArrayList _cstm_perms;

        #region Default GETTERS and SETTERS
        internal int MembershipID
        {
            get { return _membership_id; }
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
            set { _role_id = value; }
        }
        public string[] CustomPermissions
        {
            // Returns a copy, so changing the returned array does not change the membership.
            get { return (string[])_cstm_perms.ToArray(typeof(string)); }
            // The array is copied into a new list. A null array throws ArgumentNullException from
            // the ArrayList constructor.
            set { _cstm_perms = new ArrayList(value); }
        }
        /// <summary>
        /// Gets or sets whether or not a permission in the membership is on
        /// or off (by default it is off).  Note that even if it is off, the
        /// membership may already have the permission included by the base
        /// role of the membership.
        /// </summary>
        /// <param name="PermGuid"></param>
        /// <returns></returns>
        public bool this[string PermGuid]
        {
            get { return _cstm_perms.Contains(PermGuid); }
            set 
            {
                // Switching on adds the guid once and switching off removes it, so the list never
                // holds duplicates. Repeating a set is harmless.
                bool bExists = _cstm_perms.Contains(PermGuid);
                if (!value)       // if perm is off
                    if (bExists)  // and it already exists
                        _cstm_perms.Remove(PermGuid); // remove it from the list
                if (value && !bExists) // if perm to switch on doesn't exist
                    _cstm_perms.Add(PermGuid); // then add it to the list
            }
        }
        #endregion

        /// <summary>
        /// Creates a new ServerRoleMembership class for the specified UserID string.
        /// </summary>
        /// <param name="UserId">The user id to create the membership for.</param>
        public UserServerMembership(int UserId)
        {
            // Initalize everything to nothing
            _user_id = UserId;
            // Zeros mean no role and no stored row until LoadSettings fills them in.
            _role_id = 0;
            _membership_id = 0;
            _cstm_perms = new ArrayList();

            // Now try loading settings
            LoadSettings();
        }
    }
}
