using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using Synobex.BusinessMgmt;
using Synobex.CommonUtilities.AddonUtilLib;
using System.Web.UI.HtmlControls;

public partial class Addons_BusinessManagement_BusinessDetail : System.Web.UI.Page
{
    #region "Private Constant Variables"
    private const string conFKProdBusID = "FK__tProd__lBusId";
    private const string conFKStoreBusID = "FK__tStore__lBusId";

    private const string conSessionOldTabIdx = "BusDetOldVwIdx";
    private const string m_conSessionTabIdx = "BusDetVwIdx";
    #endregion

    #region "Private Properties"
    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)Context.Profile; } }
    protected global::ASP.global_asax ApplicationInstance { get { return (global::ASP.global_asax)Context.ApplicationInstance; } }

    private string DBConnString { get { return m_DBConnStr; } }
    private TabsOnPage ActiveTabOnPage
    {
        get { return (TabsOnPage)Enum.ToObject(typeof(TabsOnPage), MV_MAIN.ActiveViewIndex); }
    }

    private long BusId
    {
        // First use class variable to fill lbusId
        // second use sesssion variable to fill lbusId.
        get
        {
            if (m_BusId == 0 && Session["BusMgmtBusinessId"] != null)
            {
                m_BusId = Convert.ToInt64(Session["BusMgmtBusinessId"].ToString());
            }
            return m_BusId;
        }
        set
        {
            m_BusId = value;
            Session["BusMgmtBusinessId"] = m_BusId;
        }
    }
    #endregion

    #region "Private Datamember Variables"
    private string m_DBConnStr = CommonAddonsUtil.GetDBConnStringUsingKioServerLib();
    private int m_iActiveViewIndex;
    private int m_iUserRowIdx;
    private int m_iLocRowIdx;
    private long m_BusId;
    private int m_iDataUserRowIdx;
    private int m_iDataLocRowIdx;
    private int m_conUserCheckColumn = 1;
    private int m_conLocCheckColumn = 5;
    private int m_lBusId = -1;
    private Synobex.BO.BaseNS.LookupTables.StateCollection m_scStates;
    #endregion

    protected override void OnInit(EventArgs e)
    {
        CommonAddonsUtil.LoadAddonCss();
        base.OnInit(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!String.IsNullOrEmpty(Request.QueryString["lBusId"]))
        {
            if (Request.QueryString["lBusId"].ToLower() != "new")
                BusId = Convert.ToInt64(Request.QueryString["lBusId"]);
        }

        if (!this.Page.IsPostBack)
        {
            BindStatesDropdown();
            CommonAddonsUtil.AssignCSSToRightHeader("rightheader_BusinessDetails");
            // Look if there is a session variable for Business tab index populated.  The value is set to Zero (the details tab) if the
            // Request.QueryString["return"] is False or Nothing.  When value in variable, ViewIndex is loaded with those values on
            // page load.  This method is most reliable across browser, session is maintain on the webserver and the clear session
            // whenever the page is loaded without query string.

            // Everything is empty then reset it to the details tab
            if (Request.QueryString["return"] == null || Session["BusDetailActiveTabIdx"] == null)
            {
                Session["BusDetailActiveTabIdx"] = ((int)TabsOnPage.BusDetails).ToString();
            }
            else if (Request.QueryString["return"] != null && !Convert.ToBoolean(Request.QueryString["return"]))
            {
                Session["BusDetailActiveTabIdx"] = ((int)TabsOnPage.BusDetails).ToString();
            }
            else if (Session["BusDetailActiveTabIdx"] != null && Convert.ToInt16(Session["BusDetailActiveTabIdx"].ToString()) < 0)
            {
                // Uknown state reset to the details tab
                Session["BusDetailActiveTabIdx"] = ((int)TabsOnPage.BusDetails).ToString();
            }

            SetActiveTab(Convert.ToInt32(Session["BusDetailActiveTabIdx"]), false);
        }
    }

    protected void MV_MAIN_ActiveViewChanged(object sender, System.EventArgs e)
    {
        Session["BusDetailActiveTabIdx"] = MV_MAIN.ActiveViewIndex;
    }

    // On Load
    protected void Vw_BusDetail_Activate(object sender, System.EventArgs e)
    {
        LoadBusDetail(BusId);
        spanKbtnDeletePanel.Visible = (BusId > 0);
    }

    // On Load.
    protected void Vw_BusUsers_Activate(object sender, System.EventArgs e)
    {
        LoadBusinessUsers(BusId);
        spanKbtnUsersPanel.Visible = (DataUserRowIdx > 0);
    }

    protected void Vw_RetailLocations_Activate(object sender, System.EventArgs e)
    {
        LoadRetailLocations(BusId);
        spanKbtnLocPanel.Visible = (DataLocRowIdx > 0);
    }

    protected void Vw_Return_Activate(object sender, EventArgs e)
    {
        ReturnToBusMgmt();
    }

    #region Business Detail
    protected void kbtnDetailSave_Click(object sender, EventArgs e)
    {
        // For users, the detail is set as read only, so they should not be able to 
        // call the details via browser refresh or re-clicking save button.  Hence
        // we do not need to check for access level here.

        // Check the field contents prior to attempting to save.
            if (ddlState.SelectedIndex == 0)
            {
                ShowErrorMessage("Must select a state for this business.");
                return;
            }

            Synobex.BO.BusinessNS.Business oBus;
            long BusID = 0;
            bool bIsConvertable = Int64.TryParse(lblBusId.Text, out BusID);

            BusId = BusID;

            if (bIsConvertable && BusId > 0)
            {
                // We are updating or saving businessdetail for this business.
                oBus = new Synobex.BO.BusinessNS.Business(DBConnString, (long)GlobalProperties.cUsertoken.UserID, BusId);
            }
            else
            {
                // if bIsConvertable is false, then the lblBusId.Text doesn't contain
                // an integer string.  Probably because an error message is displayed.
                oBus = new Synobex.BO.BusinessNS.Business(DBConnString, GlobalProperties.cUsertoken.UserID);
            }

            Synobex.BO.BaseNS.Address oAdd = new Synobex.BO.BaseNS.Address();
            oAdd.LoadObjectProperties(null, txtAddr1.Text, txtAddr2.Text, txtCity.Text, ddlState.SelectedValue, txtPostalCode.Text);

            Synobex.BO.BusinessNS.Business.TypeEnum eType;
            if (chkRetailer.Checked && chkVendor.Checked)
                eType = Synobex.BO.BusinessNS.Business.TypeEnum.retailer | Synobex.BO.BusinessNS.Business.TypeEnum.vendor;
            else if (chkRetailer.Checked)
                eType = Synobex.BO.BusinessNS.Business.TypeEnum.retailer;
            else if (chkVendor.Checked)
                eType = Synobex.BO.BusinessNS.Business.TypeEnum.vendor;
            else
                eType = Synobex.BO.BusinessNS.Business.TypeEnum.no_type;
        

            // Save Business detail here...
            oBus.LoadObjectProperties(txtBusName.Text, txtDesc.Text, eType, GlobalProperties.cSiteID, txtContactName.Text,
                txtEmail.Text, oAdd, txtPhone1.Text, txtPhone2.Text, txtFax.Text, true);
            if (oBus.Save())
            {             
                BusId = oBus.ID;
                SetActiveTab(TabsOnPage.BusDetails, true);
                lblMsgBox4BusDetail.Text = "Business detail save successfully.";
            }
    }

    protected void kbtnCancel_Click(object sender, EventArgs e)
    {
        ReturnToBusMgmt();
    }

    protected void kbtnDelete_Click(object sender, EventArgs e)
    {
            Synobex.BO.BusinessNS.Business oBus;
            oBus = new Synobex.BO.BusinessNS.Business(DBConnString, BusId);
            
            try
            {
                oBus.Delete();

                ReturnToBusMgmt();
            }
            catch (Exception ex)
            {
                String sErrMsg = "<b>Unable to delete.<b/><br><br>";

                if (ex.Message.Contains(conFKProdBusID))
                {
                    sErrMsg += String.Format("Products are still associated with {0}.<br /><br />", HttpUtility.HtmlEncode(oBus.Name));
                    sErrMsg += "Use the Product Management add-on to remove products from the business.<br/>";
                    ShowErrorMessage(sErrMsg);
                }
                else if (ex.Message.Contains(conFKStoreBusID))
                {
                    sErrMsg += String.Format("{0}<br />", String.Format("Delete all locations before deleting business {0}.", HttpUtility.HtmlEncode(oBus.Name)));
                    ShowErrorMessage(sErrMsg);
                }
                else
                {
                    sErrMsg += String.Format("Unknown error: {0}", HttpUtility.HtmlEncode(ex.Message));
                    ShowErrorMessage(sErrMsg);
                    
                }
            }
    }
    #endregion

    #region Business Users
    protected void kbtnAddBusUser_Click(object sender, EventArgs e)
    {
            if (BusId > 0 )
            {
                Response.Redirect(String.Format("AddBusinessUser.aspx?lBusId={0}", BusId.ToString()), true);
            }
            else
            {
                ShowErrorMessage("Must save business before adding users or locations.");
            }
    }

    protected void kbtnUsersSave_Click(object sender, EventArgs e)
    {
        // For users, the detail is set as read only, so they should not be able to 
        // call the details via browser refresh or re-clicking save button.  Hence
        // we do not need to check for access level here.
            Synobex.BO.BusinessNS.BusinessUserCollection oBusUsers =
                new Synobex.BO.BusinessNS.BusinessUserCollection(DBConnString, (long)GlobalProperties.cUsertoken.UserID, BusId);

            string[] strArr = this.hdnChangeUserRows.Value.Split(';');

            foreach (string sItem in strArr)
            {
                if (!String.IsNullOrEmpty(sItem))
                {
                    int idx = int.Parse(sItem);
                    int iuserId = Convert.ToInt32(gvUsers.DataKeys[idx-1].Value);
                    oBusUsers.RemoveUser(iuserId);
                    DataUserRowIdx--;
                }
            }

            SetActiveTab(TabsOnPage.BusUsers, false);
    }

    // Techincal Notes: re-implementation of the GridView row
    // event to support the select item hilighting.  Implemented
    // because the original component implementation works only
    // with the dynamic databind column element.  GridView with
    // markup column element is simpler and more responsive
    // but jack select row event capability.  This even is called
    // while rows are being render and sets the onclick option
    // for the row.
    protected void gvUsers_OnRowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            for (int i = 0; i < UserCheckColumn; i++)
            {
                e.Row.Cells[i].Attributes.Add("onclick", string.Format("SelectRow('{0}', '{1}', '{2}')", UserRowIdx.ToString(), gvUsers.ClientID, hdnChangeUserRows.ClientID));
            }

            // Do not call SelectRow() on click, only call UpdateHdn()
            e.Row.Cells[UserCheckColumn].Attributes.Add("onclick", string.Format("UpdateHdn('{0}', '{1}', '{2}')", UserRowIdx.ToString(), gvUsers.ClientID, hdnChangeUserRows.ClientID));

            DataUserRowIdx++;
        }
        UserRowIdx++;
    }
    #endregion

    #region Business Locations
    protected void kbtnCreateLocation_Click(object sender, EventArgs e)
    {
        if (BusId > 0)
            {
                Session.Remove("BusMgmtLocationId");

                string strLocation = String.Format("LocationDetail.aspx?lLocId={0}&lBusId={1}", "new", BusId.ToString());

                Response.Redirect(strLocation, true);
            }
            else
            {
                ShowErrorMessage("Must save business before adding users or locations.");
            }
    }

    protected void kbtnLocSave_Click(object sender, EventArgs e)
    {
        // For users, the detail is set as read only, so they should not be able to 
        // call the details via browser refresh or re-clicking save button.  Hence
        // we do not need to check for access level here.

        bool bAllGood = true;
        Synobex.BO.BusinessNS.Store store;
        
        string[] strArr = this.hdnChangeLocRows.Value.Split(';');

        Session[m_conSessionTabIdx] = Convert.ToInt32(TabsOnPage.Locations);

        // remove items from the collection
        foreach (string sItem in strArr)
        {
            if (!String.IsNullOrEmpty(sItem))
            {
                int idx = int.Parse(sItem);
                int istoreId = Convert.ToInt32(gvRetailLocations.DataKeys[idx - 1].Value);
                
                store = new Synobex.BO.BusinessNS.Store(DBConnString, (long)GlobalProperties.cUsertoken.UserID, istoreId);
                try
                {
                    store.Delete();
                    DataLocRowIdx--;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("constraint"))
                        ShowErrorMessage(String.Format("Delete all devices before deleting location {0}.",
                            HttpUtility.HtmlEncode(store.Address.Line1)));
                    else
                        ShowErrorMessage(String.Format("Unknown error: {0}", HttpUtility.HtmlEncode(ex.Message)));
                    
                    bAllGood = false;
                    break;
                }
            }
        }

        if (bAllGood)
            SetActiveTab(TabsOnPage.Locations, false);
    }

    // Techincal Notes: re-implementation of the GridView row
    // event to support the select item hilighting.  Implemented
    // because the original component implementation works only
    // with the dynamic databind column element.  GridView with
    // markup column element is simpler and more responsive
    // but jack select row event capability.  This even is called
    // while rows are being render and sets the onclick option
    // for the row.
    protected void gvRetailLocations_OnRowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // While the grid binds, a row is created before its data key is added, so the key is
            // read from the row's data then.
            string sLocId = (e.Row.DataItem != null ? DataBinder.Eval(e.Row.DataItem, gvRetailLocations.DataKeyNames[0]) : gvRetailLocations.DataKeys[LocRowIdx-1].Value).ToString();
            for (int i = 0; i < LocCheckColumn; i++)
            {
                e.Row.Cells[i].Attributes.Add("onclick", String.Format("window.location='{0}'",
                 String.Format("LocationDetail.aspx?lLocId={0}&lBusId={1}", sLocId, BusId))); 
                e.Row.Cells[i].Attributes.Add("onmouseover", "LWShowTooltip('Click here to view details about this location.', 260)");
                e.Row.Cells[i].Attributes.Add("onmouseout", "LWHideTooltip()"); 
            }

            // Do not call SelectRow() on click, only call UpdateHdn()
            e.Row.Cells[LocCheckColumn].Attributes.Add("onclick", string.Format("UpdateHdn('{0}', '{1}', '{2}')",
                LocRowIdx.ToString(), gvRetailLocations.ClientID, hdnChangeLocRows.ClientID));

            DataLocRowIdx++;
        }
        LocRowIdx++;
    }
    #endregion

    #region Headder, Ouput Message, Events

    protected void kbtnReturnError_Click(object sender, EventArgs e)
    {
        SetActiveTab(Convert.ToInt32(Session["BusDetailLastActiveTabIdx"]), false);
    }
    #endregion

    #region Helper Methods
    private void SetHeaderDetail()
    {
        StringBuilder sb = new StringBuilder(string.Empty);

        sb.AppendFormat("<b>Site: </b>{0}", HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID)));

        Synobex.BO.BusinessNS.Business oBus;
        TabsOnPage TabPageStatus = ActiveTabOnPage;

        switch (TabPageStatus)
        {
            // <site name> | <business name>
            // Manage business detail .....
            case TabsOnPage.BusDetails:
                if (BusId > 0)
                {
                    oBus = new Synobex.BO.BusinessNS.Business(DBConnString, BusId);

                    sb.Append("&nbsp;&nbsp;&nbsp;&nbsp;<b>Business:</b> ").Append(HttpUtility.HtmlEncode(oBus.Name)).Append("<br/>")
                        .Append("Manage the details of the business.");
                }
                else
                {
                    sb.Append("<br/>Create a new business for this site.");
                }
                break;

        }


        Head_panel1.Text = sb.ToString();
    }

    private void SetActiveTab(TabsOnPage View2Activate, bool LoadWithClearForm)
    {
        Session["BusDetailLastActiveTabIdx"] = MV_MAIN.ActiveViewIndex;
        MV_MAIN.ActiveViewIndex = -1;
        MV_MAIN.ActiveViewIndex = (int)View2Activate;
        SetHeaderDetail();
    }

    private void SetActiveTab(int View2Activate, bool LoadWithClearForm)
    {
        SetActiveTab((TabsOnPage)Enum.ToObject(typeof(TabsOnPage), View2Activate), LoadWithClearForm);
    }

    protected void ReturnToBusMgmt()
    {
        ClearSessionVars();

        Response.Redirect(String.Format("Busmgmt.aspx?return={0}", "true"), true);
    }

    private void ShowErrorMessage(string Message)
    {
        lblErrorMsg.Text = Message;
        SetActiveTab(TabsOnPage.Error, false);
    }

    private void ShowMessage(string Message)
    {
        lblMsgBox.Visible = true;
        lblMsgBox.Text = Message;
    }

    private void BindStatesDropdown()
    {
        Synobex.BO.BaseNS.LookupTables.StateCollection tmpStates =
            new Synobex.BO.BaseNS.LookupTables.StateCollection(DBConnString);

        tmpStates.MyLookupCollection.LoadDropDownList(ddlState);
    }

    private void LoadBusDetail(long BusId2Load)
    {
        bool bNeedLoading;

        long BusinessId = 0;
        bool bConversionSuccess = Int64.TryParse(lblBusId.Text, out BusinessId);

        if (bConversionSuccess)
        {
            bNeedLoading = BusId2Load != BusinessId;
        }
        else
        {
            bNeedLoading = true;
        }

        if (bNeedLoading && BusId2Load > 0)
        {
            Synobex.BO.BusinessNS.Business bus =
                new Synobex.BO.BusinessNS.Business(DBConnString, GlobalProperties.cUsertoken.UserID,
                    BusId2Load);

            lblBusId.Text = bus.ID.ToString();
            txtBusName.Text = bus.Name;
            txtDesc.Text = bus.Description;
            txtContactName.Text = bus.ContactName;
            txtAddr1.Text = bus.Address.Line1;
            txtAddr2.Text = bus.Address.Line2;
            txtCity.Text = bus.Address.City;

            ddlState.SelectedValue = bus.Address.State;

            txtPostalCode.Text = bus.Address.Postalcode;
            txtPhone1.Text = bus.Phone1;
            txtPhone2.Text = bus.Phone2;
            txtFax.Text = bus.Fax;
            txtEmail.Text = bus.ContactEmail;

            chkRetailer.Checked = ((bus.Type == Synobex.BO.BusinessNS.Business.TypeEnum.retailer_and_vendor) ||
                 (bus.Type == Synobex.BO.BusinessNS.Business.TypeEnum.retailer));            

            chkVendor.Checked = ((bus.Type == Synobex.BO.BusinessNS.Business.TypeEnum.retailer_and_vendor) ||
                 (bus.Type == Synobex.BO.BusinessNS.Business.TypeEnum.vendor));
        }
    }

    private void LoadBusinessUsers(long BusId2Load)
    {
        if (BusId2Load > 0)
        {
            try
            {
                UserRowIdx = DataUserRowIdx = 0;
                
                
                Synobex.BO.BusinessNS.BusinessUserCollection busUsers =
                    new Synobex.BO.BusinessNS.BusinessUserCollection(DBConnString, GlobalProperties.cUsertoken.UserID,
                        BusId2Load);

                // Join the systemusers with the businessusers and then get 
                // userid and logname to bind gridview control.
                DataTable joinedUserTable = new DataTable();
                joinedUserTable.Columns.Add("user_id");
                joinedUserTable.Columns.Add("user_name");

                DataTable sysUserTable = serverlib.Users.UtilityFunctions.GetServerUserListDT(true);
                
                DataColumn userIdColumn = sysUserTable.Columns["user_id"];
                DataColumn userNameColumn = sysUserTable.Columns["user_name"];

                int sysUserId; string sysUserLogin;
                foreach (DataRow dataRow in sysUserTable.Rows)
                {
                    sysUserId = Convert.ToInt32(dataRow[userIdColumn].ToString());
                    sysUserLogin = dataRow[userNameColumn].ToString();
                    for (int i = 0; i < busUsers.Count; i++)
                    {
                        if (busUsers[i] == sysUserId)
                        {
                            // found! now add this row
                            DataRow newRow = joinedUserTable.NewRow();
                            newRow["user_id"] = sysUserId;
                            newRow["user_name"] = sysUserLogin;
                            joinedUserTable.Rows.Add(newRow);
                            break;
                        }
                    }
                }
                    

                gvUsers.DataSource = joinedUserTable;
                gvUsers.DataBind();
            }
            catch (Synobex.BO.CustomExceptions.NoDataFoundException)
            {
                gvUsers.DataSource = null;
                gvUsers.DataBind();
                // if we do not not find any user registered to this, just fine.
            }
            catch (Exception)
            {
                ShowErrorMessage("<b>Unable to load list of user for the business.</b>");
            }
        }
    }

    private void LoadRetailLocations(long BusId2Load)
    {
        try
        {
            LocRowIdx = DataLocRowIdx = 0;
            gvRetailLocations.DataSource = BusinessMgmtUIHelper.GetLocations(DBConnString, BusId2Load);
            gvRetailLocations.DataBind();
        }
        catch (Synobex.BO.CustomExceptions.NoDataFoundException)
        {
            gvRetailLocations.DataSource = null;
            gvRetailLocations.DataBind();
            // We don't necessary need to show this error message, this is not a error.
            // This exception is to ensure the business logic is enforce.
        }
        catch (Exception)
        {
            ShowErrorMessage("<b>Unable to load list of retail location for the business.</b>");
        }
    }

    #endregion

    #region Embedded Helper
    private enum TabsOnPage
    {
        BusDetails,
        BusUsers,
        Locations,
        Error
    }

    private int DefaultViewIndex
    {
        get { return Convert.ToInt32(TabsOnPage.BusDetails); }
    }

    private int ActiveViewIndex
    {
        set { m_iActiveViewIndex = value; }
        get { return m_iActiveViewIndex; }
    }

    private int UserCheckColumn
    {
        get { return m_conUserCheckColumn; }
    }

    private int LocCheckColumn
    {
        get { return m_conLocCheckColumn; }
    }

    private int UserRowIdx
    {
        set { m_iUserRowIdx = value; }
        get { return m_iUserRowIdx; }
    }

    private int DataUserRowIdx
    {
        set { m_iDataUserRowIdx = value; }
        get { return m_iDataUserRowIdx; }
    }
    private int LocRowIdx
    {
        set { m_iLocRowIdx = value; }
        get { return m_iLocRowIdx; }
    }
    private int DataLocRowIdx
    {
        set { m_iDataLocRowIdx = value; }
        get { return m_iDataLocRowIdx; }
    }

    public int CheckColumn { get { return UserCheckColumn; } }
    #endregion

    #region Navigation
    private void DrillDown(TabsOnPage tab)
    {
        DrillDown(tab, String.Empty);
    }

    // this method is used to drill down add new users and locations so 
    // that the business id will be carried forward to the user addition
    // and locations addition the location id will be build using the 
    // location address.
    private void DrillDown(TabsOnPage oTab, string sLocId)
    {
        string strLocation = string.Empty;

        // validate business is valid before we passed the 
        // information onto the add user and add location.
        if (BusId > 0)
        {
            bool bCanForward = true;

            switch (oTab)
            {
                case TabsOnPage.BusUsers:
                    strLocation = "AddBusinessUser.aspx?lBusId={0}";
                    break;

                case TabsOnPage.Locations:
                    strLocation = String.Format("LocationDetail.aspx?lLocId={0}&lBusId={1}", "lLocId", sLocId);
                    break;

                default:
                    ShowErrorMessage("Invalid Tab");
                    bCanForward = false;
                    break;
            }

            if (bCanForward)
            {
                Session[m_conSessionTabIdx] = Convert.ToInt32(oTab);
                Session["BusMgmtBusinessId"] = BusId;

                Response.Redirect(strLocation, true);
            }
        }
        else
        {
            ShowErrorMessage("Must save business before adding users or locations.");
        }
    }

    private void Refresh(TabsOnPage oTab)
    {
        string strLocation = string.Empty;
        string strBusIdLoc = string.Empty;

        // try to determine which tab the user is trying to refresh
        if (Session["BusMgmtBusinessId"] != null)
        {
            if (Session["BusMgmtBusinessId"].ToString() != BusId.ToString())
            {
                strBusIdLoc = Session["BusMgmtBusinessId"].ToString();
            }
            else
            {
                strBusIdLoc = BusId.ToString();
            }
        }
        else
        {
            strBusIdLoc = BusId.ToString();
        }

        // use the lBusId from the location not from the source that called the
        // redirect. 
        // this will throw off the refresh to use the lBus instead of the outdated
        // from the address.
        strLocation = String.Format("BusinessDetail.aspx?lBusId={0}", "lBusId", strBusIdLoc);
        Session[m_conSessionTabIdx] = Convert.ToInt32(oTab);
        Session["BusMgmtBusinessId"] = strBusIdLoc;
        Response.Redirect(strLocation, true);
    }

    private void ClearSessionVars()
    {
        if (Session["BusMgmtBusinessId"] != null)
            Session.Remove("BusMgmtBusinessId");

        if (Session["BusMgmtLocationId"] != null)
            Session.Remove("BusMgmtLocationId");

        if (Session[m_conSessionTabIdx] != null)
            Session.Remove(m_conSessionTabIdx);
    }
    #endregion
}
