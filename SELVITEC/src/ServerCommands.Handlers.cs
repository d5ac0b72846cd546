using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using CS_Utility_Lib.EZCrypto;
using serverlib.Kiosks.ServerCommands;

namespace SELVITEC
{
    public static partial class ServerCommands
    {
        /// <summary>
        /// Answers a kiosk's command poll with the oldest command queued for it that is due (by
        /// server time, or by kiosk time when the command says so), marking it sent so it is
        /// returned only once, or with Nothing. Delta is the poll interval in seconds the kiosk is
        /// to use: the kiosk's own setting, else its site's.
        /// </summary>
        public static void server_command()
        {
            // The request must be a server-command poll; anything else is answered with an error
            // and nothing is read or changed.
            var req = Globals.CurrentClientRequest as ClientRequestData_Server_Cmd;
            if (req == null)
            {
                EndResponse.ReturnError("Server command failed because the xml data could not be parsed.");
                return;
            }

            OdbcConnection DBConn = Globals.GlobalDBConn;
            int kioskId = req.KioskID;
            DateTime serverNow = DateTime.Now;
            // Kiosk local time now, compared against commands flagged use_kiosk_time and stored as
            // the sent kiosk time when the kiosk sends none.
            DateTime kioskNow = Globals.UtilityFunctions.GetTimeZoneOrEmpty(kioskId).UtcToKiosk(DateTime.UtcNow);

            object delta = Globals.UtilityFunctions.Scalar(DBConn, null, "SELECT COALESCE(tbl_kiosk.server_cmd_delta, tbl_site.server_cmd_delta) FROM tbl_kiosk"
                + " INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID INNER JOIN tbl_site ON tbl_project.site_id = tbl_site.site_id WHERE tbl_kiosk.kiosk_id = ?", kioskId);
            // With no setting on kiosk or site, the kiosk's own reported interval is used, so the
            // interval-low failure below is never set.
            int Delta = (delta == null || delta == DBNull.Value) ? req.CurrentDelta : Convert.ToInt32(delta);

            // a kiosk polling more often than it is set to counts towards the interval-low failure
            RemoteMonitoring.UpdateFailures(kioskId, status => RemoteMonitoring.SetFailure(status, FenmeVan.FailTypeIDs.ServerCmdDeltaLow, req.CurrentDelta < Delta));

            int cmd = (int)ServerCommandValues.Nothing;
            // The lock name is keyed by kiosk id, so only polls from the same kiosk wait on each
            // other while a command is picked and marked.
            string lockName = Crypto.MD5_HashW(string.Format("SERVERCMD::KID:{0}", kioskId));
            using (DBAppLock dbA = new DBAppLock(DBConn, lockName))
            using (OdbcTransaction trans = DBConn.BeginTransaction())
            {
                // Server-time commands are compared with serverNow and kiosk-time commands with
                // kioskNow; the earliest due runs first, ties going to the earliest added.
                string query = "SELECT " + Globals.Constants.TOP1 + "server_cmd_id, cmd FROM tbl_server_cmd WHERE kiosk_id = ? AND cmd_sent_server_ts IS NULL"
                    + " AND ((use_kiosk_time = 0 AND cmd_runafter_ts <= ?) OR (use_kiosk_time <> 0 AND cmd_runafter_ts <= ?))"
                    + " ORDER BY cmd_runafter_ts, cmd_added_ts" + Globals.Constants.LIMIT1;
                DataTable due = serverlib.Database.UtilityFunctions.GetDataTableWithValues(DBConn, trans, query, kioskId, serverNow, kioskNow);
                if (due.Rows.Count > 0)
                {
                    cmd = Convert.ToInt32(due.Rows[0]["cmd"]);
                    // Marking the row sent inside the lock and transaction is what keeps a second
                    // poll from returning the same command.
                    Globals.UtilityFunctions.Scalar(DBConn, trans, "UPDATE tbl_server_cmd SET cmd_sent_server_ts = ?, cmd_sent_kiosk_ts = ? WHERE server_cmd_id = ?",
                        serverNow, (object)req.KioskTimestamp ?? kioskNow, due.Rows[0]["server_cmd_id"]);
                }
                // Committed even when nothing was due, so the transaction is never left open.
                trans.Commit();
            }

            // Answered after lock and transaction are released; cmd stays Nothing when no row was
            // due.
            EndResponse.ReturnSuccess(ClientResponseData.GetServerCommandXML(cmd, Delta));
        }

        /// <summary>
        /// Stores a screenshot the kiosk sent: the encrypted image as &lt;id&gt;.dat in the kiosk's
        /// screenshot folder and a tbl_kiosk_screenshot row, then drops the kiosk's oldest
        /// screenshots beyond the site's limit.
        /// </summary>
        public static void screen_capture()
        {
            var req = Globals.CurrentClientRequest as ClientRequestData_Screen_Capture;
            if (req == null)
            {
                EndResponse.ReturnError("Screen capture failed because the xml data could not be parsed.");
                return;
            }

            OdbcConnection DBConn = Globals.GlobalDBConn;
            int kioskId = req.KioskID;
            // A limit below 1 turns screenshots off; nothing is written.
            int max = GetMaxKioskScreenshots();
            if (max < 1)
            {
                EndResponse.ReturnError("Screenshots are turned off for this kiosk's site.");
                return;
            }
            string path = GetScreenShotDirectory() + "\\" + req.JpegID + ".dat";
            var old = new List<KeyValuePair<object, string>>();

            string lockName = Crypto.MD5_HashW(string.Format("SCREENCAPTURE::KID:{0}", kioskId));
            using (DBAppLock dbA = new DBAppLock(DBConn, lockName))
            {
                // The file is written before the row is inserted, so a failed insert leaves the
                // file on disk.
                File.WriteAllBytes(path, req.JpegBytes);
                using (OdbcTransaction trans = DBConn.BeginTransaction())
                {
                    Globals.UtilityFunctions.InsertRow(DBConn, trans, "tbl_kiosk_screenshot", new Dictionary<string, object> {
                        { "kiosk_screenshot_id", req.JpegID.ToString() }, { "kiosk_id", kioskId }, { "server_ts", req.ServerTimestamp },
                        { "kiosk_ts", (object)req.KioskTimestamp ?? req.ServerTimestamp }, { "screenshot_path", path } }, false);

                    DataTable all = serverlib.Database.UtilityFunctions.GetDataTableWithValues(DBConn, trans, "SELECT kiosk_screenshot_id, screenshot_path FROM tbl_kiosk_screenshot WHERE kiosk_id = ? ORDER BY server_ts DESC", kioskId);
                    // Rows are newest first by server_ts, so every row past the limit is an old
                    // one; with max 5 and 7 rows, the two oldest go.
                    for (int i = max; i < all.Rows.Count; i++)
                    {
                        Globals.UtilityFunctions.Scalar(DBConn, trans, "DELETE FROM tbl_kiosk_screenshot WHERE kiosk_screenshot_id = ?", all.Rows[i]["kiosk_screenshot_id"]);
                        old.Add(new KeyValuePair<object, string>(all.Rows[i]["kiosk_screenshot_id"], all.Rows[i]["screenshot_path"].ToString()));
                    }
                    trans.Commit();
                }
            }

            // Files are deleted only after the commit and outside the lock; a missing or locked
            // file is skipped without failing the upload.
            foreach (var o in old)
            {
                try { if (File.Exists(o.Value)) File.Delete(o.Value); }
                catch (Exception) { }
            }

            EndResponse.ReturnSuccess();
        }
    }
}
