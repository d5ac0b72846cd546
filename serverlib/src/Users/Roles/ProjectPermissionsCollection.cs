using System;
using System.Collections;

using CS_Utility_Lib;
using CS_Utility_Lib.Database;

namespace serverlib.Users.Roles
{
	/// <summary>
	/// Holds at most one ProjectPermissions per project id, because AddUpdateProj merges into an
	/// existing entry instead of adding a second one.
	/// </summary>
	public class ProjectPermissionsCollection
	{
		#region Private Members And Constructor And Destructor

		/// <summary>
		/// Array to hold project permission data.
		/// </summary>
        private ArrayList _LORNETIX_ProjPrivsArr;


		/// <summary>
		/// Internal constructor so objects can only be created internally.
		/// </summary>
        internal ProjectPermissionsCollection()
		{
            _LORNETIX_ProjPrivsArr = new ArrayList();
		} // ProjectPermissionsCollection Constructor


        /// <summary>
        /// Freeing up resources.
        /// </summary>
        ~ProjectPermissionsCollection()
        {
            _LORNETIX_ProjPrivsArr = null;
        } // ProjectPermissionsCollection Destructor

		#endregion

		#region Properties

        /// <summary>
        /// Get the data from a specific Project ID
        /// </summary>
		public ProjectPermissions this[int ProjectId]
		{
			get
			{
				// Returns the first entry whose id matches, and null when none does.
				foreach (ProjectPermissions ppTest in _LORNETIX_ProjPrivsArr)
				{
					if (ppTest.ProjectID == ProjectId)
					{
						return ppTest;
					}
				} // foreach
				return null;
			} // Get
		} // this


		/// <summary>
		/// The amount of projects that are in the collection.
		/// </summary>
		public int Count
		{
			get { return _LORNETIX_ProjPrivsArr.Count; }
		} // Count

		#endregion

		#region Public Indexing

		/// <summary>
		/// Determines the index of a specific Project Id
		/// </summary>
        /// <param name="ProjID">ID of the project to check for.</param>
		/// <returns>The zero-based index of the item.</returns>
		public int IndexOf(int ProjID)
		{
			for (int intLoopCounter = 0; intLoopCounter < _LORNETIX_ProjPrivsArr.Count; intLoopCounter++)
			{
                if (((ProjectPermissions)_LORNETIX_ProjPrivsArr[intLoopCounter]).ProjectID == ProjID) return intLoopCounter;
			}
			// Returns -1 when the id is not present, and AddUpdateProj relies on that value.
			return -1;
		} // IndexOf
        
        /// <summary>
		/// Returns the Project for the specified index.
		/// </summary>
		/// <param name="index">Index to return project permissions for.</param>
		/// <returns>Project permissions for the specified index.</returns>
		public ProjectPermissions GetAtIndex(int index)
		{
            // Throws ArgumentOutOfRangeException when index is outside 0 to Count - 1.
            return (ProjectPermissions)_LORNETIX_ProjPrivsArr[index];
		} // GetAtIndex

		#endregion

		#region Update/Insert

		/// <summary>
		/// Adds or changes the supplied projec permission information.  If the project was found, its permissions are merged in
        /// with the existing permisions.
		/// </summary>
		/// <param name="ProjToAddorUpdate">Project privs to add.</param>
		/// <returns>The project's added index position.</returns>
        internal int AddUpdateProj(ProjectPermissions ProjToAddorUpdate)
		{
            // Verify the caller is a user token class (only they should have access to loading site data)
			System.Diagnostics.StackTrace st;
            System.Reflection.MethodBase mb;
            try
            {
                st = new System.Diagnostics.StackTrace();
                mb = st.GetFrame(1).GetMethod();
                if ((mb.DeclaringType != typeof(serverlib.Users.Roles.UserToken)) && !mb.DeclaringType.IsSubclassOf(typeof(serverlib.Users.Roles.UserToken)))
                {
                    throw new TokenPermissionException("Only a UserToken instance is allowed to add sites to a site collection.");
                }
            }
            catch (TokenPermissionException) { throw; }
            catch { }

			int intExists = IndexOf(ProjToAddorUpdate.ProjectID);
			if (intExists != -1)
			{
                // The merged entry takes its project id and site id from the incoming object, and
                // the incoming guids come first, followed by any old guids that are new to it.
                _LORNETIX_ProjPrivsArr[intExists] = ProjToAddorUpdate + (ProjectPermissions)_LORNETIX_ProjPrivsArr[intExists];
			}
			else
			{
                // ArrayList.Add returns the index of the new item, so the caller gets the position
                // either way.
                intExists = _LORNETIX_ProjPrivsArr.Add(ProjToAddorUpdate);
			}
            return intExists;
		} // AddUpdateProj

		#endregion
	} // class ProjectPermissionsCollection
}
