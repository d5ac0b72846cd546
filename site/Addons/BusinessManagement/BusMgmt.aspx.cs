using System;
using System.Text;
using Synobex.BusinessMgmt;

public class Addons_BusinessManagement_BusMgmt : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Control for the Header Text
    /// </summary>
    protected global::ctrl_headertextpanel Head_panel1;
    /// <summary>
    /// Control for the UI f tab control
    /// </summary>
    protected global::Addons_DeviceManager_tabcontrol ktabBusiness;
    /// <summary>
    /// Control for the UI f tab control
    /// </summary>
    protected global::Addons_DeviceManager_tabcontrol ktabRetailers;
    /// <summary>
    /// Control for the UI f tab control
    /// </summary>
    protected global::Addons_DeviceManager_tabcontrol ktabVendors;
    /// <summary>
    /// Control for the UI f button
    /// </summary>
    protected global::Addons_DeviceManager_kbutton kbtnCreateBusiness;
    /// <summary>
    /// Control for the Data list to show all businesses in current site
    /// </summary>
    protected global::System.Web.UI.WebControls.DataList dlBusinesses;
    /// <summary>
    /// Control to show View with all businesses in site
    /// </summary>
    protected global::System.Web.UI.WebControls.View Vw_SiteBusinesses;
    /// <summary>
    /// Control for the Data list to show all Retailers in current site
    /// </summary>
    protected global::System.Web.UI.WebControls.DataList dlRetailers;
    /// <summary>
    /// Control to show View with all Retailers in site
    /// </summary>
    protected global::System.Web.UI.WebControls.View Vw_Retailers;
    /// <summary>
    /// Control for the Data list to show all Vendors in current site
    /// </summary>
    protected global::System.Web.UI.WebControls.DataList dlVendors;
    /// <summary>
    /// Control to show View with all Vendors in site
    /// </summary>
    protected global::System.Web.UI.WebControls.View Vw_Vendors;
    /// <summary>
    /// Control for the multiview
    /// </summary>
    protected global::System.Web.UI.WebControls.MultiView MV_MAIN;

    /// <summary>
    /// profile instance
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get { return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }

    /// <summary>
    /// application instance
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance
    {
        get { return ((global::ASP.global_asax)(this.Context.ApplicationInstance)); }
    }

    /// <summary>
    /// The values must match the order of the views inside MV_MAIN, because they are cast to and
    /// from ActiveViewIndex.
    /// </summary>
    enum TabsOnPage
    {
        Businesses = 0,
        Retailers = 1,
        Vendors = 2
    }

    #region "Private Vars"

    /// <summary>
    /// Holds the value of DB connection string
    /// </summary>
    string m_DBConnStr = Synobex.CommonUtilities.AddonUtilLib.CommonAddonsUtil.GetDBConnStringUsingKioServerLib();
    long m_BusId;

    #endregion

    #region "Private Properties"

    private string DBConnString
    {
        get { return m_DBConnStr; }
    }

    private TabsOnPage ActiveTabOnPage
    {
        get 
        {
            // Enum.ToObject does not validate the number. An index of -1, meaning no active view,
            // gives an undefined value, and SetHeaderDetail then adds no tab text.
            return (TabsOnPage)Enum.ToObject(typeof(TabsOnPage), MV_MAIN.ActiveViewIndex);
        }
    }

    private long BusId
    {
        get { return m_BusId; }
        set 
        { 
            this.m_BusId = value;
            // The id is also stored in the session so that it outlives the redirect that follows.
            // Setting it to 0 overwrites any earlier selection.
            Session.Add("BusMgmtBusinessId", this.m_BusId);
            return;
        }
    }

    #endregion

    protected override void OnInit(EventArgs e)
    {
        Synobex.CommonUtilities.AddonUtilLib.CommonAddonsUtil.LoadAddonCss();
        base.OnInit(e);
    }

    #region "Page Events"

    /// <summary>
    /// Page_Load event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (this.Page.IsPostBack == false)
        {
            Synobex.CommonUtilities.AddonUtilLib.CommonAddonsUtil.AssignCSSToRightHeader("rightheader_BusinessManagement");
            // The saved tab is kept only when "return" is present, parses as true and the session
            // holds an index. A missing query string or a missing session value falls back to the
            // Businesses tab.
            if ((Request.QueryString["return"] == null) || (Session["BusMgmtActiveTabIdx"] == null))
            {
                Session.Add("BusMgmtActiveTabIdx", ((int)TabsOnPage.Businesses).ToString());
            }
            else if (Request.QueryString["return"] != null && Convert.ToBoolean(Request.QueryString["return"]) == false)
            {
                Session.Add("BusMgmtActiveTabIdx", ((int)TabsOnPage.Businesses).ToString());
            }
            else if (Session["BusMgmtActiveTabIdx"] != null && Convert.ToInt16(Session["BusMgmtActiveTabIdx"].ToString()) < 0)
            {
                Session.Add("BusMgmtActiveTabIdx", ((int)TabsOnPage.Businesses).ToString());
            }
            // The saved index must stay within 0 to 2. A larger value would set
            // MultiView.ActiveViewIndex out of range, which throws.
            this.SetActiveTab(Convert.ToInt32(Session["BusMgmtActiveTabIdx"]), false);
        }
    }

    /// <summary>
    /// Event on activate event of MultiView
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void MV_MAIN_ActiveViewChanged(object sender, EventArgs e)
    {
        // This stores a boxed int, while Page_Load stores a string. Readers that go through
        // ToString accept both forms.
        Session.Add("BusMgmtActiveTabIdx", MV_MAIN.ActiveViewIndex);
    }

    #endregion

    #region "View Events"

    protected void Vw_SiteBusinesses_Activate(object sender, EventArgs e)
    {
        dlBusinesses.DataSource = BusinessMgmtUIHelper.GetSiteBusinesses(this.DBConnString, GlobalProperties.cSiteID, Synobex.BO.BusinessNS.Business.TypeEnum.Site, GlobalProperties.ShowInactiveProjSite);
        dlBusinesses.DataBind();
    }

    protected void Vw_Retailers_Activate(object sender, EventArgs e)
    {
        dlRetailers.DataSource = BusinessMgmtUIHelper.GetSiteBusinesses(this.DBConnString, GlobalProperties.cSiteID, Synobex.BO.BusinessNS.Business.TypeEnum.Retailer, GlobalProperties.ShowInactiveProjSite);
        dlRetailers.DataBind();
    }

    protected void Vw_Vendors_Activate(object sender, EventArgs e)
    {
        dlVendors.DataSource = BusinessMgmtUIHelper.GetSiteBusinesses(this.DBConnString, GlobalProperties.cSiteID, Synobex.BO.BusinessNS.Business.TypeEnum.Vendor, GlobalProperties.ShowInactiveProjSite);
        dlVendors.DataBind();
    }

    #endregion

    #region "DataList Events"

    protected void dlBusinesses_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.BusId = Convert.ToInt64(((System.Web.UI.WebControls.DataList)sender).SelectedValue);
        // Passing true ends the response, so no page code runs after the redirect.
        Response.Redirect(string.Format("BusinessDetail.aspx?lBusId={0}", BusId.ToString()), true);
    }

    #endregion

    #region "Control Events"

    /// <summary>
    /// Button click event. It resets the business id and redirects to the detail page for a new business
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void kbtnCreateBusiness_Click(object sender, EventArgs e)
    {
        BusId = 0;
        // The literal "new" takes the place of a numeric id and opens the detail page for a new
        // business.
        Response.Redirect(string.Format("BusinessDetail.aspx?lBusId={0}", "new"), true);
    }

    #endregion

    #region "Private functions"

    private void SetHeaderDetail()
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        sb.AppendFormat("<b>Site: </b>{0}<br/>", Server.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID)));
        // Any value outside the three tabs leaves only the site line in the header.
        switch (ActiveTabOnPage)
        {
            case TabsOnPage.Businesses:
                sb.Append("Manage all Business of the site");
                break;
            case TabsOnPage.Retailers:
                sb.Append("Manage Retailers of the site");
                break;
            case TabsOnPage.Vendors:
                sb.Append("Manage Vendors of the site");
                break;
        }
        this.Head_panel1.Text = sb.ToString();
    }

    private void ShowLastActiveTab()
    {
        // Only a non-negative stored index is restored. Otherwise the Businesses tab is shown.
        if (Session["BusMgmtLastActiveTabIdx"] != null && (int)Session["BusMgmtLastActiveTabIdx"] >= 0)
        {
            this.SetActiveTab((TabsOnPage)Enum.ToObject(typeof(TabsOnPage), (int)Session["BusMgmtLastActiveTabIdx"]), false);
            return;
        }
        this.SetActiveTab(TabsOnPage.Businesses, false);
    }

    private void SetActiveTab(TabsOnPage View2Activate, bool LoadWithClearForm)
    {
        // This saves the index that is active before the switch. On a first load it is the view
        // index set in the markup, or -1 if none is set. It is stored as an int, which is what the
        // (int) casts in ShowLastActiveTab expect.
        Session.Add("BusMgmtLastActiveTabIdx", MV_MAIN.ActiveViewIndex);

        // Setting -1 first makes the next assignment a real change, so Activate and
        // ActiveViewChanged fire even when the same tab is chosen again. The view's list is then
        // rebound from the database on every call.
        MV_MAIN.ActiveViewIndex = -1;
        MV_MAIN.ActiveViewIndex = (int)View2Activate;

        SetHeaderDetail();
    }

    private void SetActiveTab(int View2Activate, bool LoadWithClearForm)
    {
        // The number is cast without a range check. Bounds are enforced only when ActiveViewIndex
        // is assigned.
        SetActiveTab((TabsOnPage)Enum.ToObject(typeof(TabsOnPage), View2Activate), LoadWithClearForm);
    }

    #endregion
}
