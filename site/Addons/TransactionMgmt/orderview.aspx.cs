/*
 * A web page that writes a site header and, when a search is submitted, looks up an order by order
 * ID or barcode. On first load it writes the header once. A search click calls BindOrders, which
 * gets a filter string from BuildWhereClause, loads the matching orders, and then loads the first
 * match's order and its items. Every status or error message goes into lblErrorMsg. The connection
 * string is read when the page object is built and is shared by all the loaders.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Synobex.Commerce.BusinessObjects.Order3;
using Synobex.CommonUtilities.AddonUtilLib;

namespace Synobex.Dormero.Addons.TransactionMgmt
{
    public class OrderReport : System.Web.UI.Page
    {
        protected Label lblHeaderDetail;
        protected TextBox txtOrderId;
        protected TextBox txtBarcode;
        protected Addons_DeviceManager_kbutton kbtnCreate;
        protected Addons_DeviceManager_kbutton kbtnCancel;
        protected Label lblErrorMsg;
        protected Panel pnlSearch;
        protected Panel pnlOrderGridView;

        private String mDBConnStr = CommonAddonsUtil.GetDBConnStringUsingKioServerLib();

        protected override void OnInit(EventArgs e)
        {
            // Loads the addon CSS before the base Page init runs.
            CommonAddonsUtil.LoadAddonCss();
            base.OnInit(e);
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The header is built only on the first request, not on postbacks.
            if (!Page.IsPostBack)
            {
                CommonAddonsUtil.AssignCSSToRightHeader();
                SetHeaderDetail();
            }
        }

        protected void Page_PreRender(object sender, System.EventArgs e)
        {
        }

        private void SetHeaderDetail()
        {
            var dt = new StringBuilder(string.Empty);

            // The label renders this text as HTML, so the tags format the site name and title as
            // they stand.
            dt.Append("<b>Site:</b> ")
              .Append(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID))                     
              .Append("<br/>Order transaction Report");

             lblHeaderDetail.Text = dt.ToString();
        }

        protected void kbtnCancel_Click(object sender, EventArgs e)
        {

        }

        protected void kbtnSearch_Click(object sender, System.EventArgs e)
        {
            BindOrders();
        }

        private void BindOrders()
        {
            long lBusId = 0;
            DataRow dr = null;
            DataSet ds = null;
            Order order = null;
            Orders orders = null;
            long lOrderID = 0; 
            OrderItemComponents orderItems = null;
            try
            {
                // With a zero business ID, BuildWhereClause picks the plain lOrderId filter over
                // the subquery form.
                lBusId = 0;
                orders = new Orders(mDBConnStr);
                orders.WhereClause = BuildWhereClause(true, lBusId);

                // An empty header filter means neither text box gave criteria. With false,
                // BuildWhereClause always returns an empty string, so this branch ends in the
                // criteria message.
                if (string.IsNullOrEmpty(orders.WhereClause))
                {
                    orderItems = new OrderItemComponents(mDBConnStr);
                    orderItems.WhereClause = BuildWhereClause(false, lBusId);

                    if (string.IsNullOrEmpty(orderItems.WhereClause))
                    {
                        lblErrorMsg.Text = "Please enter search criteria";
                        return;
                    }
                    else
                    {
                        if (orderItems.Load() <= 0)
                        {
                            lblErrorMsg.Text = "No Orders Found";
                            return;
                        }
                    }
                }

                orders.Load();

                ds = orders.GetDataSet();
                if (ds == null)
                {
                    lblErrorMsg.Text = "No Orders Found";
                }
                else
                {
                    // Only the first returned row is used, even when the filter matches several
                    // orders.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dr = ds.Tables[0].Rows[0];

                        lOrderID = Convert.ToInt64(dr["lOrderId"]);

                        order = new Order(mDBConnStr, lOrderID);
                        if (order != null)
                        {
                            // Load returns a count, and zero or less is reported as not loaded.
                            if (order.Load() > 0)
                            {
                                orderItems = new OrderItemComponents(mDBConnStr);
                                orderItems.OrderID = lOrderID;
                                orderItems.Load();

                                if (orderItems.Count > 0)
                                {
                                }

                            }
                            else
                            {
                                lblErrorMsg.Text = "Order Not Loaded";
                            }
                        }
                        else
                        {
                            lblErrorMsg.Text = "Order Not Created";
                        }

                    }
                    else
                    {
                        lblErrorMsg.Text = "Order Not Found";
                    }
                }

            }
            catch (OrderException oe)
            {
                lblErrorMsg.Text = oe.Message;
            }
            catch (Exception ex)
            {
                lblErrorMsg.Text = ex.Message;
            }
        }

        /// <summary>
        /// Builds a filter from the page's text boxes, but only when fOrderHdr is true, and the
        /// order ID box takes priority over the barcode box. Example: " 42 " is trimmed to
        /// "lOrderId=42", while "abc" or whitespace fails to parse and gives "lOrderId=0". A
        /// nonzero lBusId wraps the ID in a subquery on items whose product has that business ID.
        /// </summary>
        private string BuildWhereClause(bool fOrderHdr, long lBusId)
        {
            StringBuilder sbClause = new StringBuilder();

            if (fOrderHdr)
            {
                if (!string.IsNullOrEmpty(txtOrderId.Text))
                {
                    long lOrderId;
                    if (!long.TryParse(txtOrderId.Text.Trim(), out lOrderId))
                    {
                        lOrderId = 0;
                    }

                    if (lBusId == 0)
                    {
                        sbClause.AppendFormat("lOrderId={0}", lOrderId);
                    }
                    else
                    {
                        sbClause.AppendFormat("lOrderId in (select lOrderId from tOrderItem inner join tProd on (tProd.lProdId=tOrderItem.lProdId) where tProd.lBusId={0} and tOrderItem.lOrderId={1})", lBusId.ToString(), lOrderId);
                    }
                }
                else if (!string.IsNullOrEmpty(txtBarcode.Text))
                {
                    // Doubling single quotes keeps the barcode inside its SQL string literal, so
                    // O'Neil becomes BarCode='O''Neil'.
                    sbClause.AppendFormat("BarCode='{0}'", txtBarcode.Text.Replace("'", "''"));
                }

            }

            return sbClause.ToString();
        }
    }

}
