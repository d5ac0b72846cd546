using System;
using System.Collections;
using System.Collections.Generic;

using CS_Utility_Lib;
namespace serverlib.Users.Roles
{
    /// <summary>
    /// Contains a project id and an array of permission guids
    /// </summary>
    public class ProjectPermissions
    {
        private ArrayList _LORNETIX_ProjPerms;
        private int _SiteID;
        private int _Proj_ID;


        /// <summary>
        /// Adds two project permissions together (they must have the same project ID)
        /// </summary>
        public static serverlib.Users.Roles.ProjectPermissions operator+ (serverlib.Users.Roles.ProjectPermissions a, serverlib.Users.Roles.ProjectPermissions b)
        {
            // Same merge rule as GroupPermissions: a's guids first, then b's guids that are not
            // yet present. The site id is looked up again from the project id.
            if (a.ProjectID != b.ProjectID) throw new ArgumentException("The two project id's must match in order to be added together.");

            ArrayList newList = new ArrayList();
            newList.AddRange(a.Permissions);
            foreach (string test in b.Permissions)
            {
                if (!newList.Contains(test)) newList.Add(test);
            }
            
            ProjectPermissions outGrp = new ProjectPermissions(a.ProjectID, (string[])newList.ToArray(typeof(string)));
            
            return outGrp;
        }


        public ProjectPermissions(int ProjID, string[] PermValues, int Site_ID)
        {
            // Copies PermValues, so later changes to the caller's array are not seen here.
            _LORNETIX_ProjPerms = new ArrayList(PermValues);
            _SiteID = Site_ID;
            _Proj_ID = ProjID;
        } // ProjectPermissions Constructor

        public ProjectPermissions(int ProjID, string[] PermValues)
            : this(ProjID, PermValues, serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(ProjID))
        { }


        ~ProjectPermissions()
        {
            _LORNETIX_ProjPerms = null;
        } // ProjectPermissions Destructor


        /// <summary>
        /// Permissions as guids
        /// </summary>
        internal string[] Permissions
        {
            get
            {
                return (string[])_LORNETIX_ProjPerms.ToArray(typeof(string));
            }
        } // Permissions


        /// <summary>
        /// indicates whether the specified permission is a vaild permission
        /// </summary>
        internal Boolean this[String PermGuid]
        {
            get
            {
                // Exact, case-sensitive match on the guid string.
                return _LORNETIX_ProjPerms.Contains(PermGuid);
            }
        } // this()


        public int ProjectID
        {
            get
            {
                return _Proj_ID;
            }
        } // ProjectID

        public int SiteID
        {
            get
            {
                return _SiteID;
            }
        }
    } // class ProjectPermissions
}
