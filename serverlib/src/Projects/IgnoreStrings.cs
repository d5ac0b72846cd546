/*
 * Lists, adds and deletes the event-ignore strings of one project. Every method first calls
 * CheckAllowed, so even reading needs the EditIgnoreStrings permission for the project. Each call
 * gets its own connection from GetDBConnection and disposes it afterwards, and all SQL text comes
 * from SQLStrings.
 */
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Users.Roles;
using serverlib.Users;

namespace serverlib.Projects
{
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

        /// <summary>
        /// The project's event-ignore strings (IgnoreStr_Id, IgnoreStr_Desc, IgnoreStr_Action).
        /// </summary>
        public System.Data.DataTable GetIgnoreStringDT(UserToken ut)
        {
            // Reading uses the same edit permission check as adding and deleting.
            CheckAllowed(ut);
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
                return Utils.GetDataTable(SQLStrings.GetIgnoreStringSQL(_ProjectID), dbc);
        }

        public void AddIgnoreString(UserToken ut, string IgnoreStr_Desc)
        {
            CheckAllowed(ut);
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                // The connection is opened explicitly here before the non-query runs.
                dbc.Open();
                Utils.ExecuteNonQuery(SQLStrings.GetIgnoreStringAddSQL(_ProjectID, IgnoreStr_Desc), dbc);
            }
        }

        public void DeleteIgnoreString(UserToken ut, int IgnoreStr_Id)
        {
            CheckAllowed(ut);
            using (System.Data.IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                Utils.ExecuteNonQuery(SQLStrings.GetIgnoreStringDeleteSQL(IgnoreStr_Id), dbc);
            }
        }

        private void CheckAllowed(UserToken ut)
        {
            // Checks use the current ProjectID, which the public setter can change after
            // construction.
            if (!ut.DoesTokenAllow(RolePerms.EditIgnoreStrings, _ProjectID, RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for the ignore strings of this project.");
        }
    }
}
