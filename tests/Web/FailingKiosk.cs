using System;

namespace Tests.Web
{
    /// <summary>
    /// A kiosk in the admin's default site whose latest status is an error with one triggered
    /// failure, written straight into the tables the status overview reads.
    /// </summary>
    public static class FailingKiosk
    {
        public const string Name = "web6-kiosk";

        public static int Add()
        {
            string site = ConsoleSite.Sql("SELECT COALESCE(MAX(default_site_id), 0) FROM tbl_user WHERE logon = 'admin'");
            string project = ConsoleSite.Sql("SELECT MIN(project_id) FROM tbl_project WHERE site_id = " + site);
            int kiosk = int.Parse(ConsoleSite.Sql(
                "INSERT INTO tbl_kiosk (kiosk_name, unit_name, project_ID, active, platform_id, Timestamp) VALUES ('" + Name + "', 'unit-1', " + project + ", 1, 100, NOW());" +
                "SELECT LAST_INSERT_ID();"));
            int hist = int.Parse(ConsoleSite.Sql(
                "INSERT INTO tbl_status_hist (kiosk_id, severity_level, status_timestamp) VALUES (" + kiosk + ", 2, NOW());" +
                "SELECT LAST_INSERT_ID();"));
            ConsoleSite.Sql("INSERT INTO tbl_status_hist_det (statushist_id, failtype_id, fail_count, triggered) VALUES (" + hist + ", 1, 3, 1)");
            return kiosk;
        }

        public static void Remove(int kiosk)
        {
            ConsoleSite.Sql("DELETE FROM tbl_status_hist_det WHERE statushist_id IN (SELECT statushist_id FROM tbl_status_hist WHERE kiosk_id = " + kiosk + ");" +
                "DELETE FROM tbl_status_hist WHERE kiosk_id = " + kiosk + "; DELETE FROM tbl_kiosk WHERE kiosk_id = " + kiosk);
        }
    }
}
