/*
 * A Web Forms page that edits one business location and handles its devices, with an error view,
 * all inside the MV_MAIN MultiView. Page_Load copies lBusId and lLocId from the query string into
 * properties backed by session, and on the first request fills the state list and activates the
 * Details view. Each view's Activate handler loads its data. The save and delete buttons use
 * Store, and the device actions use LocationDeviceManager. ShowErrorMessage records the current
 * tab in session before switching to the Error view, and kbtnReturnError_Click puts that tab back
 * through GetActiveTab.
 */
using System;
using System.Web.UI;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Synobex.CommonUtilities.AddonUtilLib;
using serverlib.Sites;    //Site
using Synobex.BO.BaseNS;   //Address
using System.Collections.Generic;   //List
using Synobex.BusinessMgmt;       //LocationDeviceManager

public partial class Addons_BusinessManagement_LocationDetail : System.Web.UI.Page
{
    /// <summary>
    /// The order must match the views in MV_MAIN, because ActiveViewIndex is cast to and from these
    /// values: 0 is Details, 1 is Devices and 2 is Error.
    /// </summary>
    private enum TabsOnPage
    {
        Details,
        Devices,
        Error
    }

    #region " Page vars "
    string m_DBConnStr = CommonAddonsUtil.GetDBConnStringUsingKioServerLib();
    const string conSessionOldViewIdx = "LocDetOldVwIdx";
    private long m_BusId;
    private long m_LocId;
    const long m_conDefaultCurrency = 1;

    /// <summary>
    /// Session key holding a tab index to apply. GetActiveTab reads it and then removes it, so it
    /// takes effect only once.
    /// </summary>
    private const string m_conSessionTabIdx = "LocVwIdx";
    /// <summary>
    /// Cells before this column get SelectRow click handlers; this column gets UpdateHdn.
    /// </summary>
    private int m_conCheckColumn = 3;
    private const string m_conDefaultLang = "EN";
    /// <summary>
    /// RowIdx counts every created row, header included, while DataRowIdx counts only data rows.
    /// With a header and 3 data rows, RowIdx ends at 4 and DataRowIdx at 3.
    /// </summary>
    private int m_iRowIdx;          //current row number
    private int m_iDataRowIdx;      //datarow number(the nth row that is databound, exclude the blank row)
    #endregion


    #region " Page Properties"
    
    private string DBConnString
    {
        get { return m_DBConnStr; }
    }

    private TabsOnPage ActiveTabOnPage
    {
        get { return (TabsOnPage)Enum.ToObject(typeof(TabsOnPage), MV_MAIN.ActiveViewIndex); }
    }

    /// <summary>
    /// A field value of 0 means not loaded yet, so the session value is read in its place. A real 0
    /// cannot be told apart from unset and makes the getter read session again on each access.
    /// </summary>
    private long BusId
    {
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

    private long LocId
    {
        get
        {
            if (m_LocId == 0 && Session["BusMgmtLocationId"] != null)
            {
                m_LocId = Convert.ToInt64(Session["BusMgmtLocationId"].ToString());
            }

            return m_LocId;
        }
        set
        {
            m_LocId = value;
            Session["BusMgmtLocationId"] = m_LocId;
        }
    }

    private int RowIdx
    {
        get { return m_iRowIdx; }
        set { m_iRowIdx = value; }
    }

    private int DataRowIdx
    {
        get { return m_iDataRowIdx; }
        set { m_iDataRowIdx = value; }
    }

    public int CheckColumn
    {
        get { return m_conCheckColumn; }
    }
    #endregion

    #region " Page Events "

    #region " Misc Page Events "
    protected override void OnInit(System.EventArgs e)
    {
        //Always Load the Addons CSS file which will be the CSS overrides added for the Third Party
        //styling changes needed for the look and feel US 6929
        CommonAddonsUtil.LoadAddonCss();
        base.OnInit(e);
    }

    //---------------------------------------------------------------------
    protected void Page_Load(object sender, EventArgs e)
    {

        // A value in the query string overrides the session value. Convert.ToInt64 throws on text
        // that is not numeric.
        if (!string.IsNullOrEmpty(Request.QueryString["lBusId"]))
        {
            BusId = Convert.ToInt64(Request.QueryString["lBusId"]);
        }

        // For "new" in any case, LocId is not assigned here, so any location ID already in session
        // stays.
        if (!string.IsNullOrEmpty(Request.QueryString["lLocId"]) && Request.QueryString["lLocId"].ToLower() != "new")
        {
            LocId = Convert.ToInt64(Request.QueryString["lLocId"]);
        }

        if (!Page.IsPostBack)
        {
            BindStatesDropdown();
            CommonAddonsUtil.AssignCSSToRightHeader("rightheader_AddBusinessUser");

            // Activating Details fires Vw_LocDetail_Activate, which fills the form.
            SetActiveTab(TabsOnPage.Details, false);
        }
    }

    protected void MV_MAIN_ActiveViewChanged(object sender, EventArgs e)
    {
        Session["LocDetailActiveTabIdx"] = MV_MAIN.ActiveViewIndex;
    }
    #endregion

    #region " Location Detail Tab Events "
    protected void Vw_LocDetail_Activate(object sender, EventArgs e)
    {
        // LoadLocDetail fills the fields only when lblLocId does not already show this ID. The
        // delete button is shown only for a saved location.
        LoadLocDetail(LocId);
        spanKbtnDeletePanel.Visible = (LocId > 0);
    }

    protected void Vw_Return_Activate(object sender, EventArgs e)
    {
        ReturnToBusDetail();
    }

    protected void kbtnSave_Click(object sender, EventArgs e)
    {
        //validate Address (all fields)
        //must select an item from state/district dropdown
        if (ddlState.SelectedIndex == 0)
        {
            ShowErrorMessage("Must select a state for this business.");
            return;
        }

        Synobex.BO.BusinessNS.Store theStore;
        long locIDparsed = 0;
        // The ID comes from the label filled by LoadLocDetail, not from session. An empty label
        // gives 0, which also writes 0 to session through the setter, and a new Store is created.
        bool lngIDParsed = long.TryParse(lblLocId.Text, out locIDparsed);

        this.LocId = locIDparsed;
        if (lngIDParsed && (this.LocId > 0))
        {
            // Existing record; load it.
            theStore = new Synobex.BO.BusinessNS.Store(this.DBConnString, GlobalProperties.cUsertoken.UserID, this.LocId);
        }
        else
        {
            theStore = new Synobex.BO.BusinessNS.Store(this.DBConnString, GlobalProperties.cUsertoken.UserID);
        }

        // Load address object from form.
        Synobex.BO.BaseNS.Address myAddress = new Address();
        myAddress.LoadObjectProperties(null, this.txtAddr1.Text, this.txtAddr2.Text, this.txtCity.Text, this.ddlState.SelectedValue, this.txtPostalCode.Text);

        // Load object from form, and save.
        theStore.LoadObjectProperties(this.BusId, this.txtDesc.Text, this.txtContactName.Text, this.txtEmail.Text, myAddress, txtPhone1.Text, txtPhone2.Text, txtFax.Text, "", 1, m_conDefaultLang, 0, false);
        // On success LocId takes the ID assigned by Save, so a new location is edited as an
        // existing one afterwards. If Save returns false, nothing is shown.
        if (theStore.Save())
        {
            this.LocId = theStore.ID;
            SetActiveTab(TabsOnPage.Details, true);
        }
    }

    protected void kbtnCancel_Click(object sender, EventArgs e)
    {
        ReturnToBusDetail();
    }

    protected void kbtnDelete_Click(object sender, EventArgs e)
    {
        // The store is built before the try block, so a failure while loading it is not caught
        // here.
        Synobex.BO.BusinessNS.Store theStore = new Synobex.BO.BusinessNS.Store(DBConnString, GlobalProperties.cUsertoken.UserID, LocId);
        try
        {
            theStore.Delete();
            ReturnToBusDetail();
        }
        catch (Exception ex)
        {
            // Any message containing "constraint" is taken to mean devices still reference the
            // location.
            if (ex.Message.Contains("constraint"))
            {
                ShowErrorMessage(string.Format("Delete all devices before deleting location {0}.", theStore.Description)); ;
            }
            else
            {
                ShowErrorMessage(string.Format("Unknown error: {0}", ex.Message));
            }
        }
    }

    #endregion

    #region " Retail Devices Tab Events "
    protected void Vw_LocationDevices_Activate(object sender, EventArgs e)
    {
        // Devices are bound only for a saved location.
        if (this.LocId > 0)
        {
            BindDevices();
        }
    }

    private void BindDevices()
    {
        LocationDeviceManager locDevManager = new LocationDeviceManager(DBConnString, GlobalProperties.cUsertoken.UserID, GlobalProperties.cSiteID);
        // Both counters are reset before DataBind because gvRetailDevices_OnRowCreated increments
        // them for each row.
        RowIdx = DataRowIdx = 0;
        
        gvRetailDevices.DataSource = locDevManager.GetAvailableDevices();
        gvRetailDevices.DataBind();
        
        // The button panel appears only if at least one data row was created.
        spanKbtnPanel.Visible = (DataRowIdx > 0);
    }

    protected void kbtnAddDevice_Click(object sender, EventArgs e)
    {
        // Leaves the Devices tab index in session for GetActiveTab to apply.
        Session[m_conSessionTabIdx] = (int)TabsOnPage.Devices;
        if (this.LocId > 0)
        {
            Response.Redirect("AddDevice.aspx", true);
        }
        else
        {
            ShowErrorMessage("Must save location before adding devices.");
        }
    }

    protected void gvRetailDevices_OnRowCreated(Object sender, GridViewRowEventArgs e)
    {
        //exclude rows which are not DataRow type
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            for (int i = 0; i < CheckColumn; i++)
            {
                // Each cell passes the row's RowIdx, the grid's client ID and the hidden field's
                // client ID to the client-side SelectRow.
                e.Row.Cells[i].Attributes.Add("onclick", string.Format("SelectRow('{0}', '{1}', '{2}')", RowIdx.ToString(), gvRetailDevices.ClientID, hdnChangeDevRows.ClientID));
            }
            e.Row.Cells[CheckColumn].Attributes.Add("onclick", string.Format("UpdateHdn('{0}', '{1}', '{2}')", RowIdx.ToString(), gvRetailDevices.ClientID, hdnChangeDevRows.ClientID));
            DataRowIdx++;
        }

        RowIdx++;
    }

    protected void kbtnDevSave_Click(object sender, EventArgs e)
    {
        LocationDeviceManager locDevManager = new LocationDeviceManager(DBConnString, GlobalProperties.cUsertoken.UserID, GlobalProperties.cSiteID);
        // The hidden field holds row numbers separated by semicolons. Empty entries, such as the
        // one after a trailing semicolon, are skipped below.
        string[] intDelRows = hdnChangeDevRows.Value.Split(';');
        int intDevId;
        Session[m_conSessionTabIdx] = (int)TabsOnPage.Devices;

        foreach (string intRow in intDelRows)
        {
            if (!string.IsNullOrEmpty(intRow))
            {
                // The row numbers are RowIdx values, with the header at 0, so subtracting 1 gives
                // the DataKeys index. For example, "2;" removes the device in DataKeys[1].
                intDevId = Convert.ToInt32(gvRetailDevices.DataKeys[int.Parse(intRow) - 1].Value);

                locDevManager.RemoveDevice(intDevId);
                DataRowIdx--;
            }
        }
        // Redirecting to the same URL reloads the page as a fresh request, so the grid is rebound
        // without the removed devices.
        Response.Redirect(Request.Url.ToString(), true);
    }
    #endregion

    #region " Error Tab Events "


    //any clean up of session variables before they close the page 
    private void ClearSessionVars()
    {
        if (Session["BusMgmtLocationId"] != null)
        {
            Session.Remove("BusMgmtLocationId");
        }
        if (Session[m_conSessionTabIdx] != null)
        {
            Session.Remove(m_conSessionTabIdx);
        }
    }

    //returning to main screen after seeing the error
    protected void kbtnReturnError_Click(object sender, EventArgs e)
    {
        // Restores the tab saved by ShowErrorMessage. GetActiveTab then applies it and clears the
        // key.
        Session[m_conSessionTabIdx] = Session["LastTabIdx"];
        GetActiveTab();
    }

    //set an error message for the error tab, and hold onto the tab we came from
    private void ShowErrorMessage(string Message)
    {
        lblErrorMsg.Text = Message;
        // A tab index already pending in session wins over the current view, so the tab returned
        // to is the one that was about to be shown.
        Session["LastTabIdx"] = Session[m_conSessionTabIdx] ?? MV_MAIN.ActiveViewIndex;
        // The Error index is written, then applied and removed at once by GetActiveTab.
        Session[m_conSessionTabIdx] = (int)TabsOnPage.Error;

        GetActiveTab();        
    }
    
    #endregion

    #endregion

    #region " Page Funcs "

    private void BindStatesDropdown()
    {
        Synobex.BO.BaseNS.LookupTables.StateCollection myStateCollection = new Synobex.BO.BaseNS.LookupTables.StateCollection(this.DBConnString);
        myStateCollection.MyLookupCollection.LoadDropDownList(this.ddlState);
    }

    //--------------------------------------------------------------------------------
    private void LoadLocDetail(long LocId2Load)
    {
        //Probably not a existing location, so need a new BO
        bool bIsNew;
        long gotDevId = 0;

        // The form counts as stale unless the label parses to the requested ID. Label "12" with ID
        // 12 skips the load and keeps the user's edits; an empty label loads the record and fills
        // the label.
        bIsNew = (long.TryParse(lblLocId.Text, out gotDevId)) ? (!(LocId2Load == gotDevId)) : true;
        if (bIsNew && LocId2Load > 0)
        {
            Synobex.BO.BusinessNS.Store theStore = new Synobex.BO.BusinessNS.Store(DBConnString, GlobalProperties.cUsertoken.UserID, LocId2Load);

            lblLocId.Text = theStore.ID.ToString();

            txtDesc.Text = theStore.Description;
            txtContactName.Text = theStore.ContactName;

            txtAddr1.Text = theStore.Address.Line1;
            txtAddr2.Text = theStore.Address.Line2;
            txtCity.Text = theStore.Address.City;
            // ListControl.SelectedValue throws if the stored state is not among the dropdown's
            // items.
            ddlState.SelectedValue = theStore.Address.State;            
            txtPostalCode.Text = theStore.Address.Postalcode;

            txtPhone1.Text = theStore.Phone1;
            txtPhone2.Text = theStore.Phone2;
            txtFax.Text = theStore.Fax;

            txtEmail.Text = theStore.ContactEmail;
           
        }
    }

    private void SetHeaderDetail()
    {
        StringBuilder sbDet = new StringBuilder(string.Empty);

        // Values are HTML-encoded because the header text is assigned as markup.
        sbDet.AppendFormat("<b>Site: </b>{0}", HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID)));

        if (this.BusId > 0)
        {
            Synobex.BO.BusinessNS.Business theBus = new Synobex.BO.BusinessNS.Business(DBConnString, this.BusId);
            sbDet.Append("&nbsp;&nbsp;&nbsp;&nbsp;<b>Business:</b> ").Append(HttpUtility.HtmlEncode(theBus.Name)).Append("<br/>");
        }

        // Only the Details view adds a third line; the other views show just the site and the
        // business.
        switch (this.ActiveTabOnPage)
        {
            case TabsOnPage.Details:
                if (this.LocId > 0)
                {
                    Synobex.BO.BusinessNS.Store theStore = new Synobex.BO.BusinessNS.Store(DBConnString, GlobalProperties.cUsertoken.UserID, this.LocId);
                    sbDet.Append("Manage Details of Location: ").Append(HttpUtility.HtmlEncode(theStore.Address.Line1)).Append(", ").Append(HttpUtility.HtmlEncode(theStore.Address.City)).Append(", ").Append(HttpUtility.HtmlEncode(theStore.Address.State));
                }
                else
                {
                    sbDet.Append("Create a new location for the business.");
                }
                break;
        }

        this.Head_panel1.Text = sbDet.ToString();
    }

    private void SetActiveTab(TabsOnPage View2Activate, bool LoadWithClearForm)
    {
        Session["LocDetailLastActiveTabIdx"] = MV_MAIN.ActiveViewIndex;
        // Setting -1 first makes the next assignment a change of index even when the target view
        // is already active.
        MV_MAIN.ActiveViewIndex = -1;
        MV_MAIN.ActiveViewIndex = (int)View2Activate;
        SetHeaderDetail();
    }

    /// <summary>
    /// Converts an int to TabsOnPage; a value outside 0 to 2 passes through as an undefined enum
    /// value.
    /// </summary>
    private void SetActiveTab(int View2Activate, bool LoadWithClearForm)
    {
        SetActiveTab((TabsOnPage)Enum.ToObject(typeof(TabsOnPage), View2Activate), LoadWithClearForm);
    }

    protected void ReturnToBusDetail()
    {
        // If BusId is 0, the link is built with lBusId=0.
        string sUrl = string.Format("BusinessDetail.aspx?lBusId={0}", BusId);
        sUrl += "&return=true";
        Response.Redirect(sUrl, true);
    }

    private void GetActiveTab()
    {
        // Check for return to previous tab.
        if (Session[m_conSessionTabIdx] != null && !string.IsNullOrEmpty(Session[m_conSessionTabIdx].ToString()))
        {
            MV_MAIN.ActiveViewIndex = int.Parse(Session[m_conSessionTabIdx].ToString());
            Session.Remove(m_conSessionTabIdx);
        }
        else
        {
            // Start with the first tab if first time.
            if (!Page.IsPostBack)
            {
                MV_MAIN.ActiveViewIndex = (int)TabsOnPage.Details;
            }
        }
    }
    #endregion
}
