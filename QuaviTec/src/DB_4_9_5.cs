using System;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// The module that will update a database to 4.9.5.
    /// </summary>
    class DB_4_9_5 : KWSDBStructUpgradeBase
    {
        /// <summary>
        /// Constructor - necessary in order for this module to work and hook into the CreateDB framework.
        /// </summary>
        public DB_4_9_5()
            : base(4, 9, 5)
        {
        }

        /// <summary>
        /// This method runs as the first action in this module. We do not implement any steps on pass zero, only one. Returning false causes the database upgrade algorithm to abort. This method would return false only in an unrecoverable, database-destroying error.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Run()
        {
            string KioskDisplayName;
            // String concatenation differs between engines: SQL Server uses the plus operator,
            // MySQL needs CONCAT, since plus in MySQL is numeric addition.
            switch (Globals.DatabaseEngineType)
            {
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    {
                        // If either name is NULL, this expression yields NULL for the display
                        // name.
                        KioskDisplayName = "(tbl_kiosk.kiosk_name + ' | ' + tbl_kiosk.unit_name)";
                    }
                    break;
                case DatabaseEngineTypes.MySQLServer:
                    {
                        KioskDisplayName = "CONCAT(tbl_kiosk.kiosk_name,' | ',tbl_kiosk.unit_name)";
                    }
                    break;               
                default:
                    throw new InvalidOperationException();
            }
            // The view unions current rows, whose OutTS is a typed NULL, with history rows
            // carrying their out timestamp. The CAST keeps both halves' column types compatible.
            // UNION also removes duplicate rows across the two halves.
            ActionList.Add(new ViewCreateAction("vw_mtbf_unified", string.Format("SELECT tbl_project.site_id AS SiteId, tbl_site.site_name AS SiteName, tbl_kiosk.project_ID AS ProjectId, tbl_project.Project AS ProjectName, tbl_kiosk_mtbf.kiosk_id AS KioskId, {0} AS KioskDisplayName, tbl_kiosk_mtbf.mtbf_name_id AS NameId, tbl_mtbf_names.mtbf_name AS Name, tbl_kiosk_mtbf.mtbf_desc AS Description, tbl_kiosk_mtbf.serial AS Serial, tbl_kiosk_mtbf.mtbf_time AS CurrentTime, tbl_kiosk_mtbf.timestamp AS InTS, CAST(NULL AS datetime) AS OutTS FROM tbl_kiosk_mtbf INNER JOIN tbl_kiosk ON tbl_kiosk_mtbf.kiosk_id = tbl_kiosk.kiosk_id INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID INNER JOIN tbl_site ON tbl_project.site_id = tbl_site.site_id INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf.mtbf_name_id = tbl_mtbf_names.mtbf_name_id UNION SELECT tbl_project.site_id AS SiteId, tbl_site.site_name AS SiteName, tbl_kiosk.project_ID AS ProjectId, tbl_project.Project AS ProjectName, tbl_kiosk_mtbf_history.kiosk_id AS KioskId, {0} AS KioskDisplayName, tbl_kiosk_mtbf_history.mtbf_name_id AS NameId, tbl_mtbf_names.mtbf_name AS Name, tbl_kiosk_mtbf_history.mtbf_desc AS Description, tbl_kiosk_mtbf_history.serial AS Serial, tbl_kiosk_mtbf_history.mtbf_time AS CurrentTime, tbl_kiosk_mtbf_history.in_service_ts AS InTS, tbl_kiosk_mtbf_history.mtbf_ts AS OutTS FROM tbl_kiosk_mtbf_history INNER JOIN tbl_kiosk ON tbl_kiosk_mtbf_history.kiosk_id = tbl_kiosk.kiosk_id INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID INNER JOIN tbl_site ON tbl_project.site_id = tbl_site.site_id INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf_history.mtbf_name_id = tbl_mtbf_names.mtbf_name_id", KioskDisplayName)));

            return PerformUpdate();
        }
    }
}
