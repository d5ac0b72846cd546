namespace QuaviTec
{
    using System.Linq;

	using CreateDB;

    /// <summary>
    /// This class will upgrade a SmartCMS database from 4.6.2 to 4.6.3
    /// </summary>
    internal class DB_4_6_3 : KWSDBStructUpgradeBase
    {

        /// <summary>
        /// Upgrades a SmartCMS database from 4.6.2 to 4.6.3.
        /// </summary>
        public DB_4_6_3()
            : base(4, 6, 3)
        {
        }

        /// <summary>
        /// Execute all of the steps necessary to bring this database to the 4.6.3 structure level
        /// </summary>
        /// <returns></returns>
        public bool Run()
        {
            #region Add the tbl_user_mobile table and indexes

            // Holds the mobile devices registered to each user.
            ActionList.Add(new TableCreateAction(new TableDef
                (
                "tbl_user_mobile", new ColumnDef[]
                {
                    new PriKeyIntColDef("user_mobile_id", true, "PK_tbl_user_mobile"),
                    new ColumnDef("user_id", COLTYPE.COLTYPE_INT, 0, false),
                    new ColumnDef("mobile_id", COLTYPE.COLTYPE_CHAR, 50, false),
                    new ColumnDef("register_ts", COLTYPE.COLTYPE_DATETIME, 8, false),
                }
                )));
            // Cascading delete means removing a user also removes their registered devices.
            ActionList.Add(new FKConstraintAddAction("tbl_user_mobile", "FK_tbl_user_mobile_tbl_user", "user_id", "tbl_user", "user_id", FKConstraintAddAction.FKActions.Cascade, FKConstraintAddAction.FKActions.Cascade));

			// IXs
			
			ActionList.Add(new IndexAddAction("IX_tbl_user_mobile_user_id", "tbl_user_mobile", "user_id"));
			// This index is unique, so a mobile_id can be registered to only one user. Registering
			// the same device again fails rather than creating a duplicate row.
			ActionList.Add(new IndexAddAction("IX_tbl_user_mobile_mobile_id", "tbl_user_mobile", true, true, "mobile_id"));
			// The register_ts index supports queries that look up devices by registration time.
			ActionList.Add(new IndexAddAction("IX_tbl_user_mobile_register_ts", "tbl_user_mobile", "register_ts"));

			// Add a new column to tbl_user to support the mobile client and the registration of new devices against a user.
			ActionList.Add(new ColumnAddAction("tbl_user", new CreateDB.ColumnDef("max_mobile_devices", CreateDB.COLTYPE.COLTYPE_INT, 0, false, "0", "DF_tbl_user_max_mobile_devices")));

			#endregion

            // The new column defaults to 0, so existing users start with a device limit of 0.
            return this.PerformUpdate();
        }
    }
}
