using System.Windows.Forms;
using CS_Database_Lib;

namespace QuaviTec
{
    /// <summary>
    /// Schema step for version 4.4.3. It adds the session page list report permissions for site,
    /// group and project scope, widens URL columns, and adds location fields to tblDevice.
    /// </summary>
    class DB_4_4_3 : KWSDBStructUpgradeBase
    {
        #region Constructors

        public DB_4_4_3()
            : base(4, 4, 3)
        { }

        #endregion

        #region Methods

        public bool Run()
        {
            #region Site Session Report Permission

            // Add the site report permission
            ActionList.Add(new AddPermRowInsertAction("{E7586EDC-13A4-4414-A664-7E66497263F6}", "View Site Session Page List Report", 
                "Allows a user to view the session page list report for all kiosks in the site.", AddPermRowInsertAction.PermRowTypes.Site));

            // Link with the kiosk report permission, seeing as if they can see this report they should be able to see the kiosk report too with correct scope.
            ActionList.Add(new AddPermLinkRowInsertAction("{7F90883B-E914-4316-BF8D-E6AEC0F4676D}", "{E7586EDC-13A4-4414-A664-7E66497263F6}"));

            #endregion

            #region Group Session Report Permission

            // Add the group report permission
            ActionList.Add(new AddPermRowInsertAction("{A85DE7CB-B55E-4cd6-9C68-858666202D30}", "View Group Session Page List Report",
                "Allows a user to view the session page list report for all kiosks in the group.", AddPermRowInsertAction.PermRowTypes.Group));

            // Link with the kiosk report permission, seeing as if they can see this report they should be able to see the kiosk report too with correct scope.
            ActionList.Add(new AddPermLinkRowInsertAction("{7B5A43A9-A867-4056-9867-BF57CB43A017}", "{A85DE7CB-B55E-4cd6-9C68-858666202D30}"));

            #endregion

            #region Project and Client Session Report Permission

            // Add the project report permission
            ActionList.Add(new AddPermRowInsertAction("{4F6D5EBD-4035-426f-AC73-E40DCA4CF145}", "View Project and Kiosk Session Page List Report",
                "Allows a user to view the session page list report for all kiosks in the project.", AddPermRowInsertAction.PermRowTypes.Project));

            // Link with the kiosk report permission, seeing as if they can see this report they should be able to see the kiosk report too with correct scope.
            ActionList.Add(new AddPermLinkRowInsertAction("{9A3B00A8-D551-4314-BC86-547204C14A11}", "{4F6D5EBD-4035-426f-AC73-E40DCA4CF145}"));

            #endregion

            #region Bugfix: Large URLs cause saving issue

            // fix: increases max length for last URL columns.
            ActionList.Add(new CreateDB.ColumnModAction("tbl_heartbeat", new CreateDB.ColumnDef("last_page_URL", CreateDB.COLTYPE.COLTYPE_STRING, 2083, true)));
            // Each ColumnModAction redefines the whole column, so its nullability is restated here
            // as nullable.
            ActionList.Add(new CreateDB.ColumnModAction("tbl_heartbeat", new CreateDB.ColumnDef("last_error_URL", CreateDB.COLTYPE.COLTYPE_STRING, 2083, true)));
            ActionList.Add(new CreateDB.ColumnModAction("tbl_kiosk_stats_det", new CreateDB.ColumnDef("screen_url", CreateDB.COLTYPE.COLTYPE_STRING, 2083, true)));

            #endregion

            #region Feature: Location Hierarchy

            ActionList.Add(new CreateDB.ColumnAddAction("tblDevice", new CreateDB.ColumnDef("lLocationID", CreateDB.COLTYPE.COLTYPE_INT, 0, true)));
            // Existing devices are non-null with a default of 1, so they are treated as active
            // after the upgrade. lLocationID is nullable, so existing rows keep no location.
            ActionList.Add(new CreateDB.ColumnAddAction("tblDevice", new CreateDB.ColumnDef("bIsActive", CreateDB.COLTYPE.COLTYPE_BIT, 0, false, "1", "DF_tblDevice_bIsActive")));

            #endregion

            return PerformUpdate();
        }

        #endregion
    }
}
