using System;
using System.Data;
using System.Data.Odbc;
using Synobex.CommonUtilities.AddonUtilLib;

namespace Synobex.Commerce.BusinessObjects.Order3
{
    /// <summary>
    /// Orders placed at the kiosks (table tOrder: lOrderId, BarCode, dtOrderDT); their lines are
    /// OrderItemComponents (tOrderItem), each for a product (tProd) of a business.
    /// </summary>
    public class Orders
    {
        private readonly string m_DBConnStr;
        private DataSet m_Orders;

        public Orders(string DBConnStr)
        {
            m_DBConnStr = DBConnStr;
        }

        /// <summary>
        /// The SQL condition on tOrder's columns that Load selects by; empty selects every order.
        /// </summary>
        public string WhereClause { get; set; }

        /// <summary>
        /// Reads the orders and returns how many there are; a condition the database refuses gives
        /// an OrderException.
        /// </summary>
        public int Load()
        {
            try
            {
                m_Orders = new DataSet();
                m_Orders.Tables.Add(SynobexDatabase.GetDataTable(m_DBConnStr, "SELECT lOrderId, BarCode, dtOrderDT FROM tOrder" +
                    (string.IsNullOrEmpty(WhereClause) ? string.Empty : " WHERE " + WhereClause) + " ORDER BY lOrderId"));
                return m_Orders.Tables[0].Rows.Count;
            }
            catch (OdbcException ex)
            {
                m_Orders = null;
                throw new OrderException("The orders could not be read: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// The orders Load read (one table), or null before Load.
        /// </summary>
        public DataSet GetDataSet()
        {
            return m_Orders;
        }

        /// <summary>
        /// The order report's list: the lines of the order with the id (a text that is no number
        /// looks for order 0), or else of the orders with the bar code, with each line's product and
        /// business. Nothing asked for lists nothing.
        /// </summary>
        public static DataTable Search(string OrderId, string BarCode)
        {
            const string sql = "SELECT o.lOrderId, o.BarCode, o.dtOrderDT, b.vcName AS Business, p.vcName AS Product, i.iQty, i.mPrice FROM tOrder o " +
                "INNER JOIN tOrderItem i ON i.lOrderId = o.lOrderId INNER JOIN tProd p ON p.lProdId = i.lProdId INNER JOIN tBus b ON b.lBusId = p.lBusId ";
            string dbConnStr = CommonAddonsUtil.GetDBConnStringUsingKioServerLib();
            if (!string.IsNullOrEmpty(OrderId))
            {
                long orderId;
                long.TryParse(OrderId.Trim(), out orderId);
                return SynobexDatabase.GetDataTable(dbConnStr, sql + "WHERE o.lOrderId = ? ORDER BY i.lOrderItemId", orderId);
            }
            if (!string.IsNullOrEmpty(BarCode))
                return SynobexDatabase.GetDataTable(dbConnStr, sql + "WHERE o.BarCode = ? ORDER BY o.lOrderId, i.lOrderItemId", BarCode);
            return new DataTable();
        }
    }
}
