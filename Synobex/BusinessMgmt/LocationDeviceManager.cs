using System;
using System.Data;
using System.Web;
using Synobex.BO.DeviceNS;

namespace Synobex.BusinessMgmt
{
    /// <summary>
    /// Places the kiosks of a site at business locations (table tStoreDevice; a kiosk is at one
    /// location at most). The location it adds to and removes from is the one the business
    /// management pages keep in the session (BusMgmtLocationId), as LocationDetail sets it.
    /// </summary>
    public class LocationDeviceManager
    {
        private readonly string m_DBConnStr;
        private readonly int m_UserId;
        private readonly long m_SiteId;

        public LocationDeviceManager(string DBConnStr, int UserId, long SiteId)
        {
            m_DBConnStr = DBConnStr;
            m_UserId = UserId;
            m_SiteId = SiteId;
        }

        private static long LocationId
        {
            get { return Convert.ToInt64(HttpContext.Current.Session["BusMgmtLocationId"]); }
        }

        /// <summary>
        /// The kiosks of the site that no location holds yet.
        /// </summary>
        public DeviceCollection GetAvailableDevices()
        {
            DeviceCollection devices = new DeviceCollection();
            foreach (DataRow row in SynobexDatabase.GetDataTable(m_DBConnStr, "SELECT k.kiosk_id, k.kiosk_name, k.unit_name, p.Project FROM tbl_kiosk k " +
                "INNER JOIN tbl_project p ON p.Project_ID = k.project_ID WHERE p.site_id = ? AND k.kiosk_id NOT IN (SELECT kiosk_id FROM tStoreDevice) " +
                "ORDER BY k.kiosk_name, k.unit_name", m_SiteId).Rows)
            {
                devices.Add(new Device { ID = Convert.ToInt32(row["kiosk_id"]), Name = row["kiosk_name"].ToString(), UnitName = row["unit_name"].ToString(), Project = row["Project"].ToString() });
            }
            return devices;
        }

        public void AddDevice(int DeviceId)
        {
            SynobexDatabase.Execute(m_DBConnStr, false, "INSERT INTO tStoreDevice (lStoreId, kiosk_id, lUpdUserId, dtUpdDT) VALUES (?, ?, ?, NOW())", LocationId, DeviceId, m_UserId);
        }

        public void RemoveDevice(int DeviceId)
        {
            SynobexDatabase.Execute(m_DBConnStr, false, "DELETE FROM tStoreDevice WHERE lStoreId = ? AND kiosk_id = ?", LocationId, DeviceId);
        }
    }
}
