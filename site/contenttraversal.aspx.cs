/*
 * Reports the most-followed navigation routes within a date range, for the kiosk, project, site or
 * group chosen by the current page mode. On first load the page fills its controls from saved
 * per-user settings and a default one-week range, then runs the report at once. Later clicks of
 * the view button rerun it. The button handler saves changed settings into the user token, fetches
 * an array of Route objects for the mode and binds them to an outer repeater. The repeater's item
 * handler turns each route into a grid padded to the route size.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using Infragistics.WebUI.WebDataInput;
using serverlib.Reports;
using serverlib.Reports.ContentTraversal;

public class contenttraversal : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ctrl_headertextpanel htp;
    protected LinkButton lb_returntokioskmenu;
    protected LinkButton lb_returntoprojmenu;
    protected LinkButton lb_returntogrpmenu;
    protected LinkButton lb_returntositemenu;
    protected Label lblStartDate;
    protected includes_CtrlDatePicker dpStartDate;
    protected Label lblEndDate;
    protected includes_CtrlDatePicker dpEndDate;
    protected Label LabelTSType;
    protected DropDownList ddlTimestampType;
    protected Label lblRouteSize;
    protected WebNumericEdit numRouteSize;
    protected Label lblMaxRoutes;
    protected WebNumericEdit numMaxRoutes;
    protected CheckBox chkUseQueryStrings;
    protected Addons_DeviceManager_kbutton btnViewReport;
    protected Repeater rptOuter;
    protected Label lblNoData;

    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// Stored as text in the user token under a key prefixed with the page mode, so each mode keeps
    /// its own value. Reads fall back to 5 when the entry is missing or not numeric.
    /// </summary>
    private int UserRouteSize
    {
        get 
        { 
            if (String.IsNullOrEmpty(GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserRouteSize"]) ||
                !CS_Utility_Lib.Utils.IsNumeric(GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserRouteSize"]))
                return 5;
            else return Convert.ToInt32(GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserRouteSize"]); 
        }
        set { GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserRouteSize"] = value.ToString(); }
    }

    /// <summary>
    /// Same storage and fallback of 5 as UserRouteSize, under its own key.
    /// </summary>
    private int UserMaxRoutes
    {
        get
        {
            if (String.IsNullOrEmpty(GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserMaxRoutes"]) ||
                !CS_Utility_Lib.Utils.IsNumeric(GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserMaxRoutes"]))
                return 5;
            else return Convert.ToInt32(GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserMaxRoutes"]);
        }
        set { GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserMaxRoutes"] = value.ToString(); }
    }

    /// <summary>
    /// Defaults to true when the stored text is missing or is not a boolean. The setter writes
    /// "True" or "False", which TryParse reads back.
    /// </summary>
    private bool UserIncludeQueryString
    {
        get
        {
            bool include;
            if (!Boolean.TryParse(GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserIncludeQueryString"], out include))
                include = true;
            return include;
        }
        set { GlobalProperties.cUsertoken[GlobalProperties.cPageMode + "contenttraversalUserIncludeQueryString"] = value.ToString(); }
    }

    /// <summary>
    /// Cached in view state so postbacks reuse the value. It is reseeded from the global
    /// ShowInactiveProjSite setting when absent or not a bool.
    /// </summary>
    private bool ShowInactive
    {
        get
        {
            if ((ViewState == null || ViewState["ShowInactive"] == null) || (ViewState["ShowInactive"].GetType() != typeof(bool)))
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            return (bool)ViewState["ShowInactive"];
        }
        set
        {
            ViewState["ShowInactive"] = value;
        }
    }

    /// <summary>
    /// Resyncs with the global setting just before render, so the value saved into view state for
    /// the next postback is current. The report built earlier in this request used the value held
    /// before this step.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
            ShowInactive = GlobalProperties.ShowInactiveProjSite;
        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Applying CSS style changes to this page
        Panel sectiontitle = (Panel)Master.FindControl("rightheader");
        // Changes the master page's header panel style for this page only.
        sectiontitle.CssClass = "rightheader_ContentTrav";

        if (!IsPostBack)
        {
            // Must run before btnViewReport_Click below, because that handler converts the
            // dropdown's SelectedValue to a timezone type.
            GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType, KioskTimezoneType.KioskLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);

            // The default range is the last seven days, ending at the current time.
            dpStartDate.Value = DateTime.Now.AddDays(-7);
            dpEndDate.Value = DateTime.Now;

            // Restores the route size, route count and query-string choice this user last saved
            // for the current page mode.
            numRouteSize.Value = UserRouteSize;
            numMaxRoutes.Value = UserMaxRoutes;
            chkUseQueryStrings.Checked = UserIncludeQueryString;

            // Produces the report on first load with the defaults set above. Postbacks instead
            // rely on the button's own click event.
            btnViewReport_Click(btnViewReport, EventArgs.Empty);

            switch (GlobalProperties.cPageMode)
            {
                default:
                    break;
                case GlobalProperties.PageModes.Kiosk:
                    lb_returntokioskmenu.Visible = true;
                    htp.Text = GlobalProperties.GetKioskHeaderString();
                    break;
                case GlobalProperties.PageModes.Project:
                    lb_returntoprojmenu.Visible = true;
                    htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                    break;
                case GlobalProperties.PageModes.Site:
                    lb_returntositemenu.Visible = true;
                    htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                    break;
                case GlobalProperties.PageModes.Group:
                    // Only group mode casts the master page to lornetix to switch its left navigation
                    // to the group layout.
                    lornetix mp = (lornetix)Master;
                    mp.SwitchleftNav_group();
                    lb_returntogrpmenu.Visible = true;
                    htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                    break;
            }
        }
    }

    /// <summary>
    /// Reads the whole Route array back from the repeater's DataSource and takes the entry at this
    /// item's index. DataSource is assigned only in btnViewReport_Click, so this handler works only
    /// during that DataBind call.
    /// </summary>
    protected void rptOuter_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Route[] data = ((Route[])rptOuter.DataSource);
        GridView gvRoute = (GridView)e.Item.FindControl("gvRoute");

        // Pad the data table with blank rows
        System.Data.DataTable navData = data[e.Item.ItemIndex].ToTable();
        // Pads short routes up to the route size so every grid has equal height, filling only the
        // first column with a rank label. For example, with a size of 5 and a 3-step route, rows
        // "4." and "5." are added.
        while (navData.Rows.Count < numRouteSize.ValueInt)
        {
            System.Data.DataRow newRow = navData.NewRow();
            newRow[0] = (navData.Rows.Count + 1).ToString() + ".";
            navData.Rows.Add(newRow);
        }
        gvRoute.DataSource = navData;
        gvRoute.DataBind();
        // HeaderRow exists only after DataBind, so the header text is overwritten here. Ranks are
        // 1-based; item 0 shows "Rank #1" followed by that route's session count.
        gvRoute.HeaderRow.Cells[0].Text = "Rank #" + (e.Item.ItemIndex + 1).ToString() + " : (" + data[e.Item.ItemIndex].HitCount.ToString() + " Sessions)";
    }

    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        // Remembers the chosen timezone type so the next first load of the dropdown selects it by
        // default.
        GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);

        DateTime startDate = dpStartDate.Value;
        DateTime endDate = dpEndDate.Value;
        int routeSize = numRouteSize.ValueInt, maxRoutes = numMaxRoutes.ValueInt;
        bool includeQueryString = chkUseQueryStrings.Checked;

        // Save UI configuration on change
        if (UserRouteSize != routeSize)
            UserRouteSize = routeSize;
        if (UserMaxRoutes != maxRoutes)
            UserMaxRoutes = maxRoutes;
        if (UserIncludeQueryString != includeQueryString)
            UserIncludeQueryString = includeQueryString;

        // Extract the data
        Route[] data = new Route[] {};
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                data = ContentTraversalReport.GetSiteTraversalRoutes(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, startDate, endDate, routeSize, maxRoutes, includeQueryString, ShowInactive, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue));
                break;
            case GlobalProperties.PageModes.Group:
                data = ContentTraversalReport.GetGroupTraversalRoutes(GlobalProperties.cUsertoken, GlobalProperties.cGroupID, startDate, endDate, routeSize, maxRoutes, includeQueryString, ShowInactive, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue));
                break;
            case GlobalProperties.PageModes.Project:
                data = ContentTraversalReport.GetProjectTraversalRoutes(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, startDate, endDate, routeSize, maxRoutes, includeQueryString, ShowInactive, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue));
                break;
            case GlobalProperties.PageModes.Kiosk:
                data = ContentTraversalReport.GetKioskTraversalRoutes(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, startDate, endDate, routeSize, maxRoutes, includeQueryString, ShowInactive, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue));
                break;
        }

        // Render the data
        if (data.Length > 0)
        {
            // The repeater is shown only when routes exist; otherwise the no-data label replaces
            // it.
            lblNoData.Visible = false;
            rptOuter.Visible = true;
            rptOuter.DataSource = data;
            rptOuter.DataBind();
        }
        else
        {
            lblNoData.Visible = true;
            rptOuter.Visible = false;
        }
    }

    /// <summary>
    /// Shared by all four return links. Only the link for the current mode is made visible in
    /// Page_Load, and this handler redirects to that mode's menu page.
    /// </summary>
    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        switch (GlobalProperties.cPageMode)
        {
            default:
                break;
            case GlobalProperties.PageModes.Kiosk:
                Response.Redirect("~/kioskmgmt.aspx");
                break;
            case GlobalProperties.PageModes.Project:
                Response.Redirect("~/projectmgmt.aspx");
                break;
            case GlobalProperties.PageModes.Site:
                Response.Redirect("~/sitemgmt.aspx");
                break;
            case GlobalProperties.PageModes.Group:
                Response.Redirect("~/groupview.aspx");
                break;
        }
    }
}
