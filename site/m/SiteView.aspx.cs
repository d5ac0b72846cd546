/*
 * Builds a mobile page for one site with three lists in a tab container: failure status entries,
 * projects and group items. On the first request Page_Load sets the banner title and binds all
 * three lists, then picks the starting tab. Each list's item-bound handler fills in per-row text,
 * icon and link, and each page-change handler rebinds its list, since the lists are bound nowhere
 * else. The site id, connection, user token and the project and group tables all come from
 * GlobalProperties.
 */
using System;
using System.Data;
using System.Web.UI;
using serverlib.Groups;
using ASP;

public class m_SiteView : Page
{
    protected m_controls_List lStatusOverview;
    protected m_controls_TabControl tabStatusOverview;
    protected m_controls_IconList lProjList;
    protected m_controls_TabControl tabProjectList;
    protected m_controls_IconList lGrpList;
    protected m_controls_TabControl tabGroupList;
    protected m_controls_TabContainer tcTabs;

    public new m_LORNETIXMobile Master
    {
        get { return (m_LORNETIXMobile)base.Master; }
    }

    /// <summary>
    /// Yields the "ti" query value only when it is an integer inside the tab range. For example,
    /// with three tabs, "ti=5", "ti=-1" or "ti=abc" all give null, while "ti=2" gives 2.
    /// </summary>
    private int? TabIndex
    {
        get
        {
            int index;
            if (!int.TryParse(Request.QueryString["ti"], out index))
                return null;
            if (index >= tcTabs.Tabs.Count || index < 0)
                return null;
            return index;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string siteName = serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID, GlobalProperties.cDBConn);
            // The site name is HTML-encoded before it goes into the banner title.
            Master.TopBannerTitle = string.Format("Site: '{0}'", Server.HtmlEncode(siteName));

            BindStatusOverview();
            BindProjectList();
            BindGroupList();

            // When no valid "ti" is given and the status list has no rows, tab 1 is selected
            // instead of an empty first tab.
            if (!TabIndex.HasValue && lStatusOverview.Items.Count < 1)
                tcTabs.SelectedTabIndex = 1;
        }
    }

    private void BindStatusOverview()
    {
        // The two false arguments are passed unchanged to the report call, and the table it
        // returns is bound as is.
        DataTable overview = serverlib.Reports.FailureStatus.OverviewReport.GetOverviewDT(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, false, false, GlobalProperties.cDBConn);
        lStatusOverview.DataSource = overview;
        lStatusOverview.DataBind();
    }

    protected void lStatusOverview_ListItemDataBound(m_controls_List sender, m_controls_List.ListItemDataBoundEventArgs e)
    {
        e.ListItem.Title = string.Format("<b>Kiosk: </b>{0}<br /><b>Unit: </b>{1}",
            DataBinder.Eval(e.DataItem, "kiosk_name"),
            DataBinder.Eval(e.DataItem, "unit_name"));
        e.ListItem.Text = string.Format("<b>Project: </b>{0}<br /><b>Status Change:</b><br />{1}",
            DataBinder.Eval(e.DataItem, "project"),
            DataBinder.Eval(e.DataItem, "status_timestamp"));
        // Each status row links to the kiosk page using that row's own site, project and kiosk
        // ids.
        e.ListItem.NavigateURL = string.Format("~/m/KioskView.aspx?sid={0}&pid={1}&kid={2}",
            DataBinder.Eval(e.DataItem, "site_id"),
            DataBinder.Eval(e.DataItem, "project_id"),
            DataBinder.Eval(e.DataItem, "kiosk_id"));
    }

    /// <summary>
    /// Paging posts back, and Page_Load binds only when it is not a postback, so the list has to be
    /// rebound here.
    /// </summary>
    protected void lStatusOverview_PageIndexChanged(object sender, EventArgs e)
    {
        BindStatusOverview();
    }

    private void BindProjectList()
    {
        DataTable projects = GlobalProperties.MobileProperties.cProjectList;
        lProjList.DataSource = projects;
        lProjList.DataBind();
    }

    protected void lProjList_ListItemDataBound(m_controls_IconList sender, m_controls_IconList.IconItemDataBoundEventArgs e)
    {
        // Project links take the site id from GlobalProperties rather than from the row.
        e.IconItem.NavigateURL = string.Format("~/m/ProjectView.aspx?sid={0}&pid={1}",
            GlobalProperties.cSiteID,
            DataBinder.Eval(e.DataItem, "project_id"));
    }

    protected void lProjList_PageIndexChanged(object sender, EventArgs e)
    {
        BindProjectList();
    }

    private void BindGroupList()
    {
        DataTable groups = GlobalProperties.MobileProperties.cGroupList;
        lGrpList.DataSource = groups;
        lGrpList.DataBind();
    }

    protected void lGrpList_ListItemDataBound(m_controls_IconList sender, m_controls_IconList.IconItemDataBoundEventArgs e)
    {
        // The row's "ActualItemType" value is cast to int and then to GroupItemType, which picks
        // the icon and link. A type not matched by any case leaves both unset.
        GroupItemType itemType = (GroupItemType)(int)DataBinder.Eval(e.DataItem, "ActualItemType");
        object itemId = DataBinder.Eval(e.DataItem, "ActualItemID");

        switch (itemType)
        {
            case GroupItemType.Groups:
                e.IconItem.Icon = m_controls_IconItem.Icons.Group;
                // A group item reloads this same page with that group's id in "gid" and "ti=2".
                e.IconItem.NavigateURL = string.Format("~/m/SiteView.aspx?sid={0}&gid={1}&ti=2",
                    GlobalProperties.cSiteID, itemId);
                break;
            case GroupItemType.Projects:
                e.IconItem.Icon = m_controls_IconItem.Icons.Project;
                e.IconItem.NavigateURL = string.Format("~/m/ProjectView.aspx?sid={0}&gid={1}&pid={2}",
                    GlobalProperties.cSiteID, GlobalProperties.MobileProperties.cGroupID, itemId);
                break;
            case GroupItemType.Kiosks:
                e.IconItem.Icon = m_controls_IconItem.Icons.Kiosk;
                // The project id is the kiosk's own, as the status and project tabs link a kiosk.
                e.IconItem.NavigateURL = string.Format("~/m/KioskView.aspx?sid={0}&gid={1}&pid={2}&kid={3}",
                    GlobalProperties.cSiteID, GlobalProperties.MobileProperties.cGroupID, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId((int)itemId, GlobalProperties.cDBConn), itemId);
                break;
        }
    }

    /// <summary>
    /// As with the other lists, a page change rebinds the group table from GlobalProperties.
    /// </summary>
    protected void lGrpList_PageIndexChanged(object sender, EventArgs e)
    {
        BindGroupList();
    }
}
