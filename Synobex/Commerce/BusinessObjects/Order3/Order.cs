using System;

namespace Synobex.Commerce.BusinessObjects.Order3
{
    /// <summary>
    /// One order (table tOrder).
    /// </summary>
    public class Order
    {
        private readonly string m_DBConnStr;
        private readonly long m_OrderId;

        public Order(string DBConnStr, long OrderId)
        {
            m_DBConnStr = DBConnStr;
            m_OrderId = OrderId;
        }

        /// <summary>
        /// Reads the order: 1 when it is there, 0 when not.
        /// </summary>
        public int Load()
        {
            return Convert.ToInt32(SynobexDatabase.Execute(m_DBConnStr, true, "SELECT COUNT(*) FROM tOrder WHERE lOrderId = ?", m_OrderId));
        }
    }
}
