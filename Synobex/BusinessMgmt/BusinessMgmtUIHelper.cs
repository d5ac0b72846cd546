using System.Data;
using Synobex.BO.BusinessNS;
using Synobex.BO.CustomExceptions;

namespace Synobex.BusinessMgmt
{
    /// <summary>
    /// The lists the business management pages show.
    /// </summary>
    public static class BusinessMgmtUIHelper
    {
        /// <summary>
        /// The businesses of the site that are of the type (all of them for TypeEnum.Site), by name;
        /// the inactive ones only when asked for.
        /// </summary>
        public static BusinessCollection GetSiteBusinesses(string DBConnStr, long SiteId, Business.TypeEnum Type, bool ShowInactive)
        {
            BusinessCollection businesses = new BusinessCollection();
            foreach (DataRow row in SynobexDatabase.GetDataTable(DBConnStr, Business.SelectSQL + " WHERE b.SiteId = ? AND (b.iType & ?) = ? AND (b.bActive <> 0 OR ? <> 0) ORDER BY b.vcName",
                SiteId, (int)Type, (int)Type, ShowInactive ? 1 : 0).Rows)
            {
                businesses.Add(new Business(DBConnStr, row));
            }
            return businesses;
        }

        /// <summary>
        /// The locations of the business (lStoreId, Description, Address, City, State and the number
        /// of Devices placed there); NoDataFoundException when it has none.
        /// </summary>
        public static DataTable GetLocations(string DBConnStr, long BusId)
        {
            DataTable dt = SynobexDatabase.GetDataTable(DBConnStr, "SELECT s.lStoreId, s.vcDesc AS Description, a.vcLine1 AS Address, a.vcCity AS City, a.vcState AS State, " +
                "(SELECT COUNT(*) FROM tStoreDevice d WHERE d.lStoreId = s.lStoreId) AS Devices FROM tStore s LEFT JOIN tAddress a ON a.lAddressId = s.lAddressId " +
                "WHERE s.lBusId = ? ORDER BY a.vcLine1", BusId);
            if (dt.Rows.Count == 0)
                throw new NoDataFoundException("The business has no locations.");
            return dt;
        }
    }
}
