using System.Data;
using System.Data.Odbc;

namespace Synobex.Commerce.BusinessObjects.Order3
{
    /// <summary>
    /// Lines of orders (table tOrderItem: lOrderItemId, lOrderId, lProdId, iQty, mPrice).
    /// </summary>
    public class OrderItemComponents
    {
        private readonly string m_DBConnStr;
        private DataTable m_Items;

        public OrderItemComponents(string DBConnStr)
        {
            m_DBConnStr = DBConnStr;
        }

        /// <summary>
        /// The SQL condition on tOrderItem's columns that Load selects by, beside OrderID.
        /// </summary>
        public string WhereClause { get; set; }

        /// <summary>
        /// The order whose lines Load reads; 0 for lines of any order.
        /// </summary>
        public long OrderID { get; set; }

        /// <summary>
        /// Reads the lines and returns how many there are; a condition the database refuses gives an
        /// OrderException.
        /// </summary>
        public int Load()
        {
            string where = "WHERE (lOrderId = ? OR ? = 0)" + (string.IsNullOrEmpty(WhereClause) ? string.Empty : " AND (" + WhereClause + ")");
            try
            {
                m_Items = SynobexDatabase.GetDataTable(m_DBConnStr, "SELECT lOrderItemId, lOrderId, lProdId, iQty, mPrice FROM tOrderItem " + where + " ORDER BY lOrderItemId", OrderID, OrderID);
                return m_Items.Rows.Count;
            }
            catch (OdbcException ex)
            {
                m_Items = null;
                throw new OrderException("The order items could not be read: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// The number of lines Load read.
        /// </summary>
        public int Count
        {
            get { return m_Items == null ? 0 : m_Items.Rows.Count; }
        }
    }
}
