namespace FenmeVan
{
	/// <summary>
	/// Build stamp; REVNUM repeats SVN_REV as an int and both are kept in step by hand.
	/// </summary>
	public class svn_rev
	{
		public const string	SVN_REV		= "436";
		public const string	BUILD_TIME	= "10/4/2017 5:05:53 PM";
		public const string	BUILD_MACHINE	= "BUILD2";

		/// <summary>
		/// Returns the Revision Number as an Integer
		/// </summary>
		public static int REVNUM
		{
			get { return 436; }
		}

		public svn_rev()
		{
		}
	}
}
