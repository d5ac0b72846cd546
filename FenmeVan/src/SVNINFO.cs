/*
 * Holds build metadata as compile-time constants, giving the revision both as text and as an
 * integer.
 */
namespace FenmeVan
{
	/// <summary>
	/// Summary description for SVNINFO.
	/// </summary>
	public class SVNINFO
	{
		public	const	string	BuildTime       = "10/4/2017 5:05:53 PM";
		public	const	string	BuildMachine		= "BUILD2";
		public	const	string	RevisionString	= "436";
		public	const	int			RevisionNumber	= 436;
		public	const	string	RevisionNumberString	= "436";

		public SVNINFO()
		{
		}
	}
}
