/*
 * Lists the devices that can be added to the business location held in session, and lets the user
 * pick rows in the browser. On save it adds each picked device and then redirects to the location
 * detail page. Page_Load restores the active tab and location id from session and builds the
 * header. Activating the devices view binds the grid, and each created row gets click handlers
 * that carry a running row number. Client script collects those numbers in a hidden field, which
 * the save handler turns back into grid data keys.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Synobex.BO.DeviceNS;
using Synobex.BusinessMgmt;
using Synobex.CommonUtilities.AddonUtilLib;
using Synobex.BO.BusinessNS;
using serverlib;
using Database = serverlib.Database;


public class Addons_BusinessManagement_AddDevice : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{

    /// <summary>
    /// Session key for the active view index: Vw_Devices_Activate writes it and GetActiveTab reads
    /// it first on every request.
    /// </summary>
    private const string m_conSessionTabIdx = "AddDeviceVwIdx";

    /// <summary>
    /// Values match the view positions inside MV_MAIN, so they are converted to int and used
    /// directly as ActiveViewIndex.
    /// </summary>
    private enum Tabs
    {
        Devices = 0,
        Return = 1
    }

    protected Label lblHeaderDetail;
    protected Addons_DeviceManager_tabcontrol ktabReturnToLocDet;
    /// <summary>
    /// Read by kbtnSave_Click as semicolon-separated row numbers produced by the SelectRow and
    /// UpdateHdn scripts.
    /// </summary>
    protected HiddenField hdnChangeDevRows;
    protected GridView gvDevices;
    protected Addons_DeviceManager_kbutton kbtnSave;
    protected Addons_DeviceManager_kbutton kbtnCancel;
    protected HtmlGenericControl spanKbtnPanel;
    protected View Vw_Devices;
    protected View Vw_Return;
    protected MultiView MV_MAIN;

    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)Context.Profile; } }
    protected ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)Context.ApplicationInstance; } }

    private int DefaultViewIndex
    {
        get { return Convert.ToInt32(Tabs.Devices); }
    }

    private int ActiveViewIndex
    {
        get { return m_iActiveViewIndex;  }
        set { m_iActiveViewIndex = value; }
    }

    private long LocId
    {
        get { return m_lLocId; }
        set { m_lLocId = value; }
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
      
    private string DBConnStr
    {
        get { return m_DBConnStr; }
    }

    /// <summary>
    /// Cells before this index get the SelectRow handler, and the cell at this index gets
    /// UpdateHdn.
    /// </summary>
    public int CheckColumn
    {
        get { return m_conCheckColumn;  }
    }

    #region Constructor

    public Addons_BusinessManagement_AddDevice()
	{ }
     
    #endregion    


    #region Web UI

    protected override void OnInit(EventArgs e)
    {
        LoadCss();
        base.OnInit(e);
    }

    /// <summary>
    /// The location id must be loaded from session before GetHeaderDetail, otherwise the Store is
    /// built with the initial -1.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        CommonAddonsUtil.AssignCSSToRightHeader("rightheader_AddDevice");
        GetActiveTab();

        if (Session["BusMgmtLocationId"] != null)
        {
            LocId = Convert.ToInt32(Session["BusMgmtLocationId"]);
        }

        GetHeaderDetail();
    }

    /// <summary>
    /// Sets the view only when none is active, so a view chosen earlier in the request is kept;
    /// activating the devices view raises Vw_Devices_Activate, which binds the grid.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        if (MV_MAIN.ActiveViewIndex < 0)
        {
            MV_MAIN.ActiveViewIndex = ActiveViewIndex;
        }
    }

    protected void MV_MAIN_ActiveViewChanged(object sender, EventArgs e)
    {

    }

    #endregion

    #region Helper functions


    //Get Conection String from Config file
    private static string GetDBConnectionString()
    {
        // Builds a SQL login connection string from serverlib settings; it runs once per page
        // instance through the m_DBConnStr field initializer.
        SqlConnectionStringBuilder m_sbldrConStr = new SqlConnectionStringBuilder();
        m_sbldrConStr.DataSource = Database.Settings.DataBaseServer;
        m_sbldrConStr.InitialCatalog = Database.Settings.DataBaseName;
        m_sbldrConStr.UserID = Database.Settings.DataBaseUser;
        m_sbldrConStr.Password = Database.Settings.DataBasePassword;
        return m_sbldrConStr.ToString();
    }

    private void LoadCss()
    {
        System.Web.UI.WebControls.Literal css = new System.Web.UI.WebControls.Literal();
        css.Text = "<link href=\"addon.css\" rel=\"stylesheet\" type=\"text/css\" />";
        Page.Header.Controls.Add(css);
    }

    /// <summary>
    /// Precedence: a non-empty session value wins, a first request uses the devices tab, and a
    /// postback keeps MV_MAIN's current view or falls back to the default.
    /// </summary>
    private void GetActiveTab()
    {
        if (Session[m_conSessionTabIdx] != null && !string.IsNullOrEmpty(Session[m_conSessionTabIdx].ToString()))
        {
            ActiveViewIndex = Convert.ToInt32(Session[m_conSessionTabIdx]);
        }
        else if (!Page.IsPostBack)
        {
            ActiveViewIndex = DefaultViewIndex;
        }
        else
        {
            if (MV_MAIN.ActiveViewIndex >= 0)
            {
                ActiveViewIndex = MV_MAIN.ActiveViewIndex;
            }
            else
            {
                ActiveViewIndex = DefaultViewIndex;
            }
        }
    }

    private void GetHeaderDetail()
    {
        StringBuilder sbHeaderText = new StringBuilder(string.Empty);
        Business objBus = null;
        Store objLoc = null;
        // Any failure, such as a business or store that cannot be loaded, returns quietly and
        // leaves the label unchanged. Each value is HTML-encoded because the label renders its
        // text as markup.
        try
        {
            objBus = new Business(DBConnStr, Convert.ToInt64(Session["BusMgmtBusinessId"]));
            objLoc = new Store(DBConnStr, LocId);
            sbHeaderText.Append("<b>Site:</b> ").Append(HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID))).Append("&nbsp;&nbsp;&nbsp;&nbsp;").Append("<b>Business:</b> ").Append(HttpUtility.HtmlEncode(objBus.Name)).Append("<br/>").Append("Add Devices to Location: ").Append(HttpUtility.HtmlEncode(objLoc.Address.Line1)).Append(", ").Append(HttpUtility.HtmlEncode(objLoc.Address.City)).Append(", ").Append(HttpUtility.HtmlEncode(objLoc.Address.State));
            lblHeaderDetail.Text = sbHeaderText.ToString();
        }
        catch (Exception) { return; }
    }

    #endregion

    #region Devices View Functions

    protected void Vw_Devices_Activate(object sender, EventArgs e)
    {
        BindControls();
        Session[m_conSessionTabIdx] = Convert.ToInt32(Tabs.Devices);
    }

    /// <summary>
    /// Both counters are reset before DataBind so row numbering restarts at 0. The save panel is
    /// shown only if at least one data row was created. Errors are swallowed, leaving the grid
    /// unbound.
    /// </summary>
    private void BindControls()
    {
        try
        {
            LocationDeviceManager m_ldm = new LocationDeviceManager(DBConnStr, GlobalProperties.cUsertoken.UserID, Convert.ToInt64(GlobalProperties.cSiteID));
            RowIdx = DataRowIdx = 0; 
            gvDevices.DataSource = m_ldm.GetAvailableDevices();
            gvDevices.DataBind();
            spanKbtnPanel.Visible = DataRowIdx > 0 ? true : false;            
        }
        catch { 
            //nothing 
        }
    }

    /// <summary>
    /// RowIdx counts every created row, including a header, while DataRowIdx counts only data rows.
    /// With a header at index 0, the first data row passes 1 to the scripts, and the save handler
    /// subtracts 1 to reach DataKeys[0].
    /// </summary>
    protected void gvDevices_OnRowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            for (int iCkCols = 0; iCkCols < CheckColumn; iCkCols++)
            {
                e.Row.Cells[iCkCols].Attributes.Add("onclick", string.Format("SelectRow('{0}', '{1}', '{2}')", RowIdx.ToString(), gvDevices.ClientID, hdnChangeDevRows.ClientID));
            }

            // The check-column cell calls UpdateHdn instead of SelectRow, so the two scripts
            // handle clicks on different cells of the same row.
            e.Row.Cells[CheckColumn].Attributes.Add("onclick", string.Format("UpdateHdn('{0}', '{1}', '{2}')", RowIdx.ToString(), gvDevices.ClientID, hdnChangeDevRows.ClientID));
            DataRowIdx += 1;
        }
        RowIdx += 1;
    }


    protected void kbtnSave_Click(object sender, EventArgs e)
    {
        LocationDeviceManager m_ldm = new LocationDeviceManager(DBConnStr, GlobalProperties.cUsertoken.UserID, Convert.ToInt64(GlobalProperties.cSiteID));      
        
        //save changes made to devices
        string sRowList = hdnChangeDevRows.Value;
        // A trailing separator yields empty entries, so "2;5;" gives "2", "5" and "", and the
        // empty one is skipped below.
        string[] arrRows = sRowList.Split(new char[] { ';' });
        foreach (string r in arrRows)
        {
            if (!string.IsNullOrEmpty(r))
            {
                // Row number 2 maps to DataKeys[1], the key of the second data row, which is
                // passed to AddDevice as the device id.
                int iDataRow = Convert.ToInt32(gvDevices.DataKeys[int.Parse(r) - 1].Value);
                m_ldm.AddDevice(iDataRow);
            }
        }
        
        // Redirecting after the save leaves the page, so the grid is not rebound here.
        Vw_Return_Activate(sender, e);
    }

    protected void kbtnCancel_Click(object sender, EventArgs e)
    {
        Vw_Return_Activate(sender, e);
    }

    #endregion

    #region Return To Business View Content

    protected void Vw_Return_Activate(object sender, EventArgs e)
    {
        // Passing true ends the response, so no code after this call runs. The location and
        // business ids travel to LocationDetail.aspx in the query string.
        Response.Redirect(string.Format("LocationDetail.aspx?lLocId={0}&lBusId={1}", LocId, Session["BusMgmtBusinessId"]), true);
    }

    #endregion

    #region Private Variables

    //Class Vars

    private int m_conCheckColumn = 3;

    //objects
    //long - object id
    private long m_lLocId = -1;

    //ints -page state
    //int - row index count used to id each gridview row so tr onClick event can update a hidden field with selected rows
    private int m_iRowIdx = 0;

    //int - row index count used get value of datakey so we can get key value from rows that have been selected/checked
    private int m_iDataRowIdx = 0;

    //int - active view index used to track active tab before page is rerendred with new data for new asp view control
    private int m_iActiveViewIndex = -1;

    //DB stuff
    private string m_DBConnStr = GetDBConnectionString();

    #endregion
}
