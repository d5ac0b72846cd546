/*
 * Lets the user pick server users and add them to one business. Every request reads the business
 * id from the query string, and the first request activates the users view. Activating that view
 * fills two grids: current business members, and site members not yet in the business. Row
 * creation wires client script that records the chosen row numbers, separated by semicolons, in a
 * hidden field. Save maps those numbers to grid data keys, adds each user to the business
 * collection and redirects to the business detail page, as Cancel does.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Text;
using System.Data;

using Synobex.CommonUtilities.AddonUtilLib;
using Synobex.BO.BusinessNS;
using Synobex.BO.BaseNS.Collections;
using Synobex.BO.CustomExceptions;
using Synobex.BO;
using serverlib.Sites;
using serverlib.Users;
using serverlib.Users.Membership;

public partial class Addons_BusinessManagement_AddBusinessUser : System.Web.UI.Page
{
    #region Page Variables and Properties

    /// <summary>
    /// Resolved when the page object is constructed, so it is fetched again on every request.
    /// </summary>
    private string m_DBConnStr = CommonAddonsUtil.GetDBConnStringUsingKioServerLib();

    enum TabsOnPage
    {
        BusUsers = 0,
        Return = 1
    }

    /// <summary>
    /// Cells with an index below this get the SelectRow handler, and the cell at this index gets
    /// UpdateHdn; with 1, cell 0 selects the row and cell 1 toggles it.
    /// </summary>
    int m_conCheckColumn = 1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    // the business connstring
    private string DBConnString
    {
        get
        {
            return m_DBConnStr;
        }
    }

    // property used for loading a business
    private long m_BusId;
    /// <summary>
    /// The setter also writes the id to session, so each assignment updates it there.
    /// </summary>
    private long BusId
    {
        get
        {
            return m_BusId;
        }
        set
        {
            m_BusId = value;

            // store business id in session so that it will be accessible to processed files
            this.Session["BusMgmtBusinessId"] = m_BusId;
        }
    }

    private int m_iDataRowIdx;
    private int DataRowIdx
    {
        get
        {
            return m_iDataRowIdx;
        }
        set
        {
            m_iDataRowIdx = value;
        }
    }

    /// <summary>
    /// Counts every created row, header included, so the first data row is numbered 1; Save
    /// subtracts 1 to turn these numbers back into DataKeys indexes.
    /// </summary>
    private int m_iRowIdx;
    private int RowIdx
    {
        get
        {
            return m_iRowIdx;
        }
        set
        {
            m_iRowIdx = value;
        }
    }

    public int CheckColumn {
        get {
            return m_conCheckColumn;
        }
    }

    #endregion

    #region Page Events

    /// <summary>
    /// OnInit - load the addon css
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        // Load Addon style sheet
        CommonAddonsUtil.LoadAddonCss();
        base.OnInit(e);
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Parsed on every request, postbacks included, so BusId is set again before any event
        // handler reads it; a non-numeric value makes Convert.ToInt64 throw.
        if (Request.QueryString["lBusId"] != null)
        {
            this.BusId = Convert.ToInt64(Request.QueryString["lBusId"]);
        }

        // Only the initial request picks the view; later postbacks keep the view the MultiView
        // already holds.
        if (!Page.IsPostBack)
        {
            // Set up the right header
            CommonAddonsUtil.AssignCSSToRightHeader("rightheader_AddBusinessUser");

            SetActiveTab(TabsOnPage.BusUsers, false);
        }
    }

    // load the user lists
    protected void Vw_BusUsers_Activate(object sender, EventArgs e)
    {
        LoadBusUserList();
        LoadUsersList();
    }

    // return to bus maint
    protected void Vw_Return_Activate(object sender, EventArgs e)
    {
        ReturnToBusDetail();
    }

    /// <summary>
    /// Rows are numbered and wired only while the initial request renders the grid.
    /// </summary>
    protected void gvUsers_OnRowCreated(object sender, GridViewRowEventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                for (int i = 0; i < this.CheckColumn; i++)
                {
                    // The script receives the row number, the grid's client id and the hidden
                    // field's client id, so it can find the row and record it in
                    // hdnChangeUserRows.
                    e.Row.Cells[i].Attributes.Add("onclick",
                        string.Format("SelectRow('{0}', '{1}', '{2}')", RowIdx.ToString(), gvUsers.ClientID, hdnChangeUserRows.ClientID));
                }

                e.Row.Cells[this.CheckColumn].Attributes.Add("onclick",
                    string.Format("UpdateHdn('{0}', '{1}', '{2}')", RowIdx.ToString(), gvUsers.ClientID, hdnChangeUserRows.ClientID));

                this.DataRowIdx++;
            }

            RowIdx++;
        }
    }

    #endregion

    #region Page Control Events

    protected void kbtnSave_Click(object sender, EventArgs e)
    {
        BusinessUserCollection busUsers;

        try
        {
            // When the business has no users yet, the constructor throws NoDataFoundException and
            // busUsers stays null, so the selected rows are parsed but no user is added.
            busUsers = new BusinessUserCollection(DBConnString, (long)GlobalProperties.cUsertoken.UserID, BusId);
        }
        catch (NoDataFoundException)
        {
            busUsers = null;
        }

        // process each selected row
        string[] sRowIdxs = hdnChangeUserRows.Value.Split(';');
        int iId;

        foreach (string sRowIdx in sRowIdxs)
        {
            if (string.IsNullOrEmpty(sRowIdx.ToString()) == true)
            {
                continue;
            }

            // Row number 2 reads DataKeys[1]; a value that is not a number, or is outside the
            // grid's rows, throws here.
            iId = Convert.ToInt32(gvUsers.DataKeys[int.Parse(sRowIdx) - 1].Value);

            if (busUsers != null)
            {
                busUsers.AddUser(iId);
            }
        }

        // return to business detail
        ReturnToBusDetail();
    }

    protected void kbtnCancel_Click(object sender, EventArgs e)
    {
        ReturnToBusDetail();
    }

    #endregion

    #region Page Functions

    protected void ReturnToBusDetail()
    {
        // BusId 42 gives "BusinessDetail.aspx?lBusId=42&return=true".
        string url = string.Format("BusinessDetail.aspx?lBusId={0}", this.BusId);

        url += "&return=true";

        // Passing true ends the response, so nothing after a call to this method runs.
        Response.Redirect(url, true);
    }

    // This sets the right header of the add/modify pages.  
    private void SetHeaderDetail()
    {
        StringBuilder oHeaderText;
        oHeaderText = new StringBuilder(string.Empty);

        // The site name is HTML-encoded before it goes into the label; the business line and the
        // instruction text are added only when BusId is positive.
        oHeaderText.AppendFormat("<b>Site: </b>{0}", HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID)));
        if (BusId > 0)
        {
            Business busBusiness = new Business(this.DBConnString, BusId);
            oHeaderText.Append("&nbsp;&nbsp;&nbsp;&nbsp;<b>Business:</b> ").Append(HttpUtility.HtmlEncode(busBusiness.Name)).Append("<br/>").Append("Add users to the business.");
        }

        this.Head_panel1.Text = oHeaderText.ToString();
    }

    private void SetActiveTab(TabsOnPage View2Activate, bool LoadWithClearForm)
    {
        // The previous view index is kept in session before the switch.
        Session["BusDetailLastActiveTabIdx"] = this.MV_MAIN.ActiveViewIndex;
        // Clearing to -1 first makes the switch to the target a real change even if that view was
        // already active.
        this.MV_MAIN.ActiveViewIndex = -1;
        this.MV_MAIN.ActiveViewIndex = (int)View2Activate;
        SetHeaderDetail();
    }

    // loads the business users into the datagrid
    private void LoadBusUserList()
    {
        try
        {
            // Each server user is kept only if a linear scan of the business collection finds its
            // id, so rows keep the server list's order.
            BusinessUserCollection busUsers = new BusinessUserCollection(DBConnString, (long)GlobalProperties.cUsertoken.UserID, BusId);
            DataTable busUsersDt = new DataTable();

            busUsersDt.Columns.Add("user_id");
            busUsersDt.Columns.Add("user_name");

            DataTable dt = serverlib.Users.UtilityFunctions.GetServerUserListDT(true);

            DataColumn dcUserId = dt.Columns["user_id"];
            DataColumn dcUserName = dt.Columns["user_name"];
            
            foreach (DataRow dr in dt.Rows)
            {
                int iUserId = Convert.ToInt32(dr[dcUserId].ToString());
                string sUserName = dr[dcUserName].ToString();

                for (int i = 0; i < busUsers.Count; i++)
                {
                    if (busUsers[i] == iUserId)
                    {
                        DataRow r;
                        r = busUsersDt.NewRow();

                        r["user_id"] = iUserId;
                        r["user_name"] = sUserName;

                        busUsersDt.Rows.Add(r);
                        break;
                    }
                }
            }

            this.gvBusUsers.DataSource = busUsersDt;
            this.gvBusUsers.DataBind();
        }
        catch (NoDataFoundException)
        {
            // No business users means an empty grid; any other exception is caught below and the
            // grid is left unbound.
            this.gvBusUsers.DataSource = null;
            this.gvBusUsers.DataBind();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Builds the candidate list: server users with a membership at the current site who are not
    /// yet in the business. It returns null instead of an empty table when none qualify.
    /// </summary>
    private DataTable GetUsersForSite()
    {
        DataTable dtTo = new DataTable();

        dtTo.Columns.Add("user_id");
        dtTo.Columns.Add("user_name");

        DataTable dt = serverlib.Users.UtilityFunctions.GetServerUserListDT(true);

        DataColumn dcUserId = dt.Columns["user_id"];
        DataColumn dcUserName = dt.Columns["user_name"];
            
        // get the businesses users first
        BusinessUserCollection busUsers;
        try
        {
            busUsers = new BusinessUserCollection(DBConnString, (long)GlobalProperties.cUsertoken.UserID, BusId);
        }
        catch (NoDataFoundException)
        {
            busUsers = null;
        }

        foreach (DataRow dr in dt.Rows)
        {
            int iUserId = Convert.ToInt32(dr[dcUserId].ToString());
            string sUserName = dr[dcUserName].ToString();
            // One membership lookup is made for each server user on the server.
            UserSiteMembershipCollection sites = UserSiteMembershipCollection.GetUserSiteMembershipCollection(iUserId);

            foreach (UserSiteMembership userSite in sites)
            {
                if (userSite.SiteID == GlobalProperties.cSiteID)
                {
                    bool bAddUser = true;

                    // A null or empty business collection leaves bAddUser true, so every site
                    // member becomes a candidate.
                    if ((busUsers != null) && (busUsers.Count > 0))
                    {
                        for (int i = 0; i < busUsers.Count; i++)
                        {
                            if (busUsers[i] == iUserId)
                    {
                                bAddUser = false;
                                break;
                            }
                        }
                    }

                    if (bAddUser)
                    {
                        DataRow r;
                        r = dtTo.NewRow();

                        r["user_id"] = iUserId;
                        r["user_name"] = sUserName;

                        dtTo.Rows.Add(r);
                        // Stops after the first matching membership, so a user listed twice for
                        // this site is added once.
                        break;
                    }
                }
            }
        }
        // if DataTable has zero rows, then there are no users to chose from 
        // so there's no need to return a DataTable object.  so set it to null
        if (dtTo.Rows.Count == 0)
        {
            return null;
        }
        else
        {
            if ((busUsers == null) || (busUsers.Count == 0))
            {
                return dtTo;
            }
        }

        return dtTo;
    }

    private void LoadUsersList()
    {
        DataTable dt = GetUsersForSite();
        this.gvUsers.DataSource = dt;
        this.gvUsers.DataBind();
        // The null check is needed because GetUsersForSite returns null when no user qualifies;
        // the save panel then stays hidden.
        this.spanKbtnPanel.Visible = dt != null && dt.Rows.Count > 0;
    }

    #endregion
}
