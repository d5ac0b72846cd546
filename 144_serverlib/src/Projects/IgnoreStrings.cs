using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Users.Roles;
using serverlib.Users;

namespace serverlib.Projects
{
    /// <summary>
    /// Holds only a project id, which is set when the object is created.
    /// </summary>
    public class IgnoreStrings
    {
        private int _ProjectID;

        public int ProjectID
        {
            get { return _ProjectID; }
            set { _ProjectID = value; }
        }

        public IgnoreStrings(int theProjectID)
        {
            ProjectID = theProjectID;
        }
    }
}
