using System;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;

using serverlib.Database;
using FenmeVan;
using Globals = LORNETIX_Service.Globals;

namespace LORNETIX_Service
{
    public partial class HBLoop
    {
        /// <summary>
        /// The per-kiosk heartbeat check for one project. Kiosks in quiet hours, kiosks that never
        /// sent a heartbeat and kiosks whose failure settings cannot be read are skipped.
        /// The missed heartbeat count becomes the kiosk's KioskMissedHeartbeats failure count, so a
        /// status change is saved and mailed through FenmeVan; once the count reaches the kiosk's
        /// limit the one-time missed heartbeat mail goes out, unless hb_missed_email says it was
        /// already sent. An exception for one kiosk is logged and the next kiosk is checked.
        /// </summary>
        private void KioskLoop(string SiteName, int SiteId, int ProjId, string ProjName, ref OdbcConnection dbConn)
        {
            DataTable dtKiosks = null;
            try
            {
                dtKiosks = GetActiveKiosksForProject(ProjId, ref dbConn);
                if (dtKiosks == null || dtKiosks.Rows.Count <= 0) { return; }

                DatabaseTypes dbType = (Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL) ? DatabaseTypes.MSSQL : DatabaseTypes.MySQL;

                foreach (DataRow drKiosk in dtKiosks.Rows)
                {
                    if (shouldStop) { return; }

                    int kioskId = Convert.ToInt32(drKiosk["kiosk_id"]);
                    string kioskName = drKiosk["kiosk_name"].ToString();
                    string unitName = drKiosk["unit_name"].ToString();
                    string kioskDesc = drKiosk["proj_desc"] == DBNull.Value ? null : drKiosk["proj_desc"].ToString();
                    bool emailSent = drKiosk["hb_missed_email"] != DBNull.Value && Convert.ToInt32(drKiosk["hb_missed_email"]) != 0;

                    try
                    {
                        if (IsInQuietHours(kioskId, dbConn)) { continue; }

                        DateTime lastHB = DateTime.MinValue;
                        int hbInterval = 0;
                        if (!GetLastHBTimeForKiosk(kioskId, ref lastHB, ref hbInterval, ref dbConn)) { continue; }

                        int failAction = GetFailureAction(kioskId, ref dbConn);
                        int hbMissLimit = GetHBMissLimit(kioskId, ref dbConn);
                        if (failAction < 0 || hbMissLimit < 0) { continue; }

                        int missed = CalcMissedHeartbeats(lastHB, hbInterval);
                        if (missed <= 0) { continue; }

                        DataTable tblEmailAddrs = GetEmailsForKiosk(kioskId, ProjId, SiteId, ref dbConn);

                        // the failure count follows the number of heartbeats missed so far
                        FailTypeCollection kioskStatus = new FailTypeCollection(kioskId);
                        kioskStatus.Load(ref dbConn, dbType);
                        FailType hbFail = kioskStatus[FailTypeIDs.KioskMissedHeartbeats];
                        if (hbFail != null && hbFail.CurrentCount < missed)
                        {
                            while (hbFail.CurrentCount < missed) { kioskStatus.AddFailure(FailTypeIDs.KioskMissedHeartbeats); }

                            KioskStatuses oldStatus, newStatus;
                            FailTypeIDs[] cleared;
                            if (kioskStatus.Save(ref dbConn, dbType, out oldStatus, out newStatus, out cleared) &&
                                oldStatus != newStatus && EmailSettingsLoaded && tblEmailAddrs != null)
                            {
                                SendSCEmail(kioskId, SiteName, ProjName, kioskName, unitName, kioskDesc, kioskStatus, oldStatus, newStatus, tblEmailAddrs, ref dbConn);
                            }
                        }

                        // the one time missed heartbeat mail
                        if (!emailSent && missed >= hbMissLimit && EmailSettingsLoaded && tblEmailAddrs != null)
                        {
                            SendHBEmail(kioskId, SiteName, ProjName, kioskName, unitName, kioskDesc, lastHB, missed, hbMissLimit, tblEmailAddrs, ref dbConn);
                        }
                    }
                    catch (Exception ex)
                    {
                        Globals.LogEvent("LORNETIXService", "An error occurred in KioskLoop() for kiosk '" + kioskName + " - " + unitName + "' (id: " + kioskId.ToString() + ").\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                    }
                }
            }
            finally
            {
                if (dtKiosks != null) { try { dtKiosks.Dispose(); } catch { } dtKiosks = null; }
            }
        }
    }
}
