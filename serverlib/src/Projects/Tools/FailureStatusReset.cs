using System;

using serverlib.Database;

namespace serverlib.Projects.Tools
{
	/// <summary>
	/// Holds only a project id, which the constructor sets from its argument.
	/// </summary>
	public class FailureStatusReset
	{

		#region Local vars
		int _LORNETIX_ProjectId;
		#endregion

		#region Constructor(s)/Destructor(s)/Dispose method
		/// <summary>
		/// This is the default constructor for the FailureStatusReset Class
		/// </summary>
		/// 
		/// <param name="ProjectId">
		/// Type: int
		/// Range: >= 0
		/// The project Id associated with all the Failure Status values that 
		/// need to be cleared.
		/// </param>
		public FailureStatusReset(int ProjectId)
		{
			this._LORNETIX_ProjectId = ProjectId;
		}

		/// <summary>
		/// Default Destructor for the FailureStatusReset object
		/// </summary>
		~FailureStatusReset()
		{
			this._LORNETIX_ProjectId = 0;
		}
		#endregion
	}
}
