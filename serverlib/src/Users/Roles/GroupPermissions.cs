using System;
using System.Collections;
using System.Collections.Generic;

using CS_Utility_Lib;
using CS_Utility_Lib.Database;

namespace serverlib.Users.Roles
{
    /// <summary>
    /// Contains a group id and an array of permission guids
    /// </summary>
    public class GroupPermissions
    {
        private ArrayList _LORNETIX_GrpPerms;
        private int _Grp_ID;
        private int _Site_Id;


        /// <summary>
        /// Adds two group permissions together (they must have the same group ID)
        /// </summary>
        public static serverlib.Users.Roles.GroupPermissions operator+ (serverlib.Users.Roles.GroupPermissions a, serverlib.Users.Roles.GroupPermissions b)
        {
            // The merged result is built with the two-argument constructor, so its site id is
            // looked up again from a's group id rather than copied from either operand.
            if (a.GroupID != b.GroupID) throw new ArgumentException("The two group id's must match in order to be added together.");

            ArrayList newList = new ArrayList();
            newList.AddRange(a.Permissions);
            // Keeps a's order first and appends only b's guids not already present, so {x,y} +
            // {y,z} gives {x,y,z}. Duplicates already inside a are kept as they are.
            foreach (string test in b.Permissions)
            {
                if (!newList.Contains(test)) newList.Add(test);
            }

            GroupPermissions outGrp = new GroupPermissions(a.GroupID, (string[])newList.ToArray(typeof(string)));

            return outGrp;
        }


        /// <summary>
        /// PermValues is copied into a new list, so later changes to the caller's array do not
        /// reach this object.
        /// </summary>
        public GroupPermissions(int GrpID, string[] PermValues, int Site_ID)
        {
            _LORNETIX_GrpPerms = new ArrayList(PermValues);
            _Grp_ID = GrpID;
            _Site_Id = Site_ID;
        } // GroupPermissions Constructor


        public GroupPermissions(int GrpID, string[] PermValues)
            : this(GrpID, PermValues, serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(GrpID))
        { }


        ~GroupPermissions()
        {
            _LORNETIX_GrpPerms = null;
        } // GroupPermissions Destructor


        /// <summary>
        /// Permissions as guids
        /// </summary>
        internal string[] Permissions
        {
            get
            {
                // Returns a fresh array on each call, so callers cannot change the stored list
                // through it.
                return (string[])_LORNETIX_GrpPerms.ToArray(typeof(string));
            }
        } // Permissions


        /// <summary>
        /// indicates whether the specified permission is a vaild permission
        /// </summary>
        public Boolean this[String PermGuid]
        {
            get
            {
                // Uses exact, case-sensitive string comparison, so the same guid in a different
                // letter case is not found.
                return _LORNETIX_GrpPerms.Contains(PermGuid);
            }
        } // this()

        public int GroupID
        {
            get
            {
                return _Grp_ID;
            }
        } // GroupId


        public int SiteID
        {
            get
            {
                return _Site_Id;
            }
        }
    } // class GroupPermissions
}
