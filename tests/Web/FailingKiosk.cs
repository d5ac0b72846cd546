/*
 * Seeds a failing kiosk straight into the database and takes it out again: Add inserts a kiosk,
 * one status history row and one detail row linked to it, and returns the kiosk id that Remove
 * takes.
 */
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
            // MAX over no matching rows is NULL, so COALESCE yields "0" and int.Parse still
            // succeeds.
            string site = ConsoleSite.Sql("SELECT COALESCE(MAX(default_site_id), 0) FROM tbl_user WHERE logon = 'admin'");
            string project = ConsoleSite.Sql("SELECT MIN(project_id) FROM tbl_project WHERE site_id = ?", int.Parse(site));
            int kiosk = ConsoleSite.Insert("INSERT INTO tbl_kiosk (kiosk_name, unit_name, project_ID, active, platform_id, Timestamp) VALUES (?, 'unit-1', ?, 1, 100, NOW())",
                Name, int.Parse(project));
            int hist = ConsoleSite.Insert("INSERT INTO tbl_status_hist (kiosk_id, severity_level, status_timestamp) VALUES (?, 2, NOW())", kiosk);
            ConsoleSite.Sql("INSERT INTO tbl_status_hist_det (statushist_id, failtype_id, fail_count, triggered) VALUES (?, 1, 3, 1)", hist);
            return kiosk;
        }

        public static void Remove(int kiosk)
        {
            // The subquery finds the kiosk's history ids, so this must run before those rows are
            // deleted below, or the detail rows could no longer be found.
            ConsoleSite.Sql("DELETE FROM tbl_status_hist_det WHERE statushist_id IN (SELECT statushist_id FROM tbl_status_hist WHERE kiosk_id = ?)", kiosk);
            ConsoleSite.Sql("DELETE FROM tbl_status_hist WHERE kiosk_id = ?", kiosk);
            ConsoleSite.Sql("DELETE FROM tbl_kiosk WHERE kiosk_id = ?", kiosk);
        }
    }
}
