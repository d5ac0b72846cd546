namespace CS_Utility_Lib
{
    /// <summary>
    /// Build stamp of the library; callers compare REVNUM with the minimum revision they need.
    /// </summary>
    public class svn_rev
    {
        /// <summary>
        /// Returns the Revision Number as an Integer
        /// </summary>
        public static int REVNUM
        {
            get { return 101; }
        }
    }
}
