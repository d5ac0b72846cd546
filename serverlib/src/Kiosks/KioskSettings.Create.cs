using System;
using System.Collections.Generic;
using System.Data;

using CS_Utility_Lib.Database;
using serverlib.Users.Roles;

namespace serverlib.Kiosks
{
    public partial class KioskSettings
    {
        /// <summary>
        /// Creates the kiosk (its tblDevice row and tbl_kiosk row, in one transaction) in the
        /// project, gives it the site's and project's default content and returns its settings.
        /// </summary>
        public static KioskSettings CreateKiosk(UserToken ut, int ProjectID, string Kiosk_Name, string Unit_Name, string Description)
        {
            // Permission is checked before the arguments are validated.
            if (!ut.DoesTokenAllow(RolePerms.EditKiosksFull, ProjectID, RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for creating a kiosk in this project.");
            if (Kiosk_Name == null || Kiosk_Name.Trim().Length == 0)
                throw new ArgumentException("The kiosk name must contain at least one character that is not whitespace.", "Kiosk_Name");
            // The 50-character limit counts the name as given, surrounding spaces included.
            if (Kiosk_Name.Length > 50)
                throw new ArgumentException("The kiosk name cannot be longer than 50 characters.", "Kiosk_Name");
            // A null unit name is treated as empty for the uniqueness check and the create
            // statements.
            if (Unit_Name == null) Unit_Name = string.Empty;
            // Names must be unique with their unit name across the project's site.
            if (UtilityFunctions.KioskNameUnitNameExists(serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(ProjectID), Kiosk_Name, Unit_Name, false))
                throw new KioskNameUnitNameExistsException("The specified kiosk name/unit name combo is already in use.");

            int kid;
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    foreach (string sql in SQLStrings.GetKioskSettingsCreateSQL(ut.UserID, ProjectID, Kiosk_Name, Unit_Name, Description))
                        Utils.ExecuteNonQuery(sql, dbt);
                    // Read before the commit, on the transaction that ran the create statements.
                    kid = Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(dbt));
                    dbt.Commit();
                }
                // Runs after the commit, so a failure here leaves the kiosk created without its
                // default content.
                UtilityFunctions.UpdateDefaultContentByKioskId(kid, dbc);
                return new KioskSettings(kid, dbc);
            }
        }

        /// <summary>
        /// Deletes the kiosk and everything recorded for it, in one transaction.
        /// </summary>
        public static void DeleteKiosk(UserToken ut, int KioskID)
        {
            // The permission check needs the project, which is looked up from the kiosk.
            int pid = serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskID);
            if (!ut.DoesTokenAllow(RolePerms.EditKiosksFull, pid, RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for deleting this kiosk.");
            List<TransactionCommand> cmds = new List<TransactionCommand>();
            foreach (string sql in SQLStrings.GetKioskSettingsDeleteSQL(KioskID))
            {
                TransactionCommand tc = new TransactionCommand(sql);
                tc.CommandType = TransactionCommandTypes.ExecuteNonQuery;
                cmds.Add(tc);
            }
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                Utils.ExecuteSQLTransaction(cmds, dbc);
            }
        }
    }
}
