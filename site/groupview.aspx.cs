/*
 * Shows the children of the current group (subgroups, projects and kiosks) in a paged data list, a
 * breadcrumb trail of parent groups, and three tabs whose link buttons are enabled from the user
 * token's permissions. The current group ID, the group trail (an int array of group IDs) and the
 * saved tab index live in GlobalProperties, while the child item table and the page size are
 * cached in ViewState between postbacks. Selecting an item, a breadcrumb or "up one level" writes
 * the new trail, project or kiosk into GlobalProperties and then redirects with resettab, so the
 * next page starts on the first tab. Trails travel as slash-joined strings such as "GID:1/4/9",
 * built by TrailToString and parsed back by TrailFromString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CS_Utility_Lib;
using serverlib.Groups;
using serverlib.Users;
using serverlib.Users.Roles;
using serverlib.Kiosks;
using serverlib.Sites;
using serverlib.FailureMgr;
using serverlib.Projects;
using GroupUtils = serverlib.Groups.UtilityFunctions;
using SiteUtils = serverlib.Sites.UtilityFunctions;
using KioskUtils = serverlib.Kiosks.UtilityFunctions;
using ProjectUtils = serverlib.Projects.UtilityFunctions;

public partial class groupview : System.Web.UI.Page
{
    //gets the groups items data table and associates the icon type to each
    //label
    private DataTable cGroupItems
    {
        // Loads the table lazily. A table already in ViewState is returned as is; otherwise the
        // children of cGroupID are loaded and each row gets an ItemData string that
        // dlGrpItems_SelectedIndexChanged later parses from SelectedValue.
        get
        {
            DataTable table = this.ViewState["cGroupItems"] as DataTable;
            if (table != null)
                return table;

            // Get the group list from the DB
            table = GroupUtils.GetGroupChildren(GlobalProperties.cGroupID, GlobalProperties.ShowInactiveProjSite);
            // The column is added only to a freshly loaded table, because the cached table already
            // has it and adding a column with the same name again would throw.
            table.Columns.Add("ItemData", typeof(string));

            // Set the appropriate 'data' fields
            GroupItemType itemType;
            foreach (DataRow row in table.Rows)
            {
                // Enum.TryParse accepts either an enum name or a numeric string; rows that match
                // neither are skipped and keep a null ItemData.
                if (!Enum.TryParse(row["ActualItemType"].ToString(), out itemType))
                    continue;
                switch (itemType)
                {
                    case GroupItemType.Groups:
                        // Group rows carry the whole path to the child, so selecting one yields
                        // the new trail directly; with trail {1,4} and child ID 9 the value is
                        // "GID:1/4/9".
                        row["ItemData"] = "GID:" + TrailToString(GlobalProperties.cGroupTrail) + "/" + row["ActualItemID"].ToString();
                        break;

                    case GroupItemType.Projects:
                        // Projects and kiosks need only their own ID, for example "PID:12",
                        // because selecting them changes the page rather than the trail.
                        row["ItemData"] = "PID:" + row["ActualItemID"].ToString();
                        break;

                    case GroupItemType.Kiosks:
                        row["ItemData"] = "KID:" + row["ActualItemID"].ToString();
                        break;

                    default:
                        continue;
                }
            }

            // Caching the table lets paging and tab rebinds skip the database; assigning null
            // through the setter forces the next read to reload.
            ViewState["cGroupItems"] = table;
            return table;
        }

        set
        {
            ViewState["cGroupItems"] = value;
        }
    }

    private LinkButton lnkbtn_CreateGroup
    {
        get
        {
            // Returns null when the page has no master page, and callers check for null before
            // using the button.
            if (Master == null)
                return null;

            return Master.FindControl("lnkbtn_CreateGroup") as LinkButton;
        }
    }

    protected int GroupItemGridPageSize
    {
        get
        {
            // The value is resolved once, from the user token if it holds a number and otherwise
            // 1000000, which in practice puts every item on one page; a token value of "25" gives
            // 25.
            if ((this.ViewState["GroupItemGridPageSize"] == null) || (this.ViewState["GroupItemGridPageSize"].GetType() != typeof(System.Int32)))
            {
                if ((GlobalProperties.cUsertoken["GroupItemGridPageSize"] == null) || !(Utils.IsNumeric(GlobalProperties.cUsertoken["GroupItemGridPageSize"])))
                    this.ViewState["GroupItemGridPageSize"] = 1000000;
                else
                    this.ViewState["GroupItemGridPageSize"] = System.Convert.ToInt32(GlobalProperties.cUsertoken["GroupItemGridPageSize"]);
            }
            return System.Convert.ToInt32(this.ViewState["GroupItemGridPageSize"]);
        }

        set
        {
            // Writes the token as well as ViewState, so the chosen size is also read by the next
            // page instance that resolves it from the token.
            GlobalProperties.cUsertoken["GroupItemGridPageSize"] = value.ToString();
            this.ViewState["GroupItemGridPageSize"] = value;
        }
    }

    private bool ResetTab
    {
        get
        {
            // Set to true when the query string has a resettab key with any value. It is evaluated
            // once and kept in ViewState, so later postbacks reuse that first answer.
            if ((this.ViewState["ResetTab"] == null) || (this.ViewState["ResetTab"].GetType() != typeof(System.Boolean)))
            {
                this.ViewState["ResetTab"] = (Request.QueryString["resettab"] != null);
            }
            return (bool)this.ViewState["ResetTab"];
        }
    }

    // Page-active event management

    protected void Page_Load(object sender, EventArgs e)
    {
        // Gives the master page's header and left navigation their groups appearance on every
        // request.
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_groups";

        //Set Left Navigation Controls
        MultiView mvl = (MultiView)Master.FindControl("mv_leftnavigation");
        View vleft = (View)mvl.FindControl("groupsView");
        mvl.SetActiveView(vleft);

        // Select the correct view
        if ((GlobalProperties.cTabIndex < MV_Main.Views.Count) && (!ResetTab))
            MV_Main.ActiveViewIndex = GlobalProperties.cTabIndex;
        else
            MV_Main.ActiveViewIndex = 0;

        // The tab was already chosen above on every request: the saved cTabIndex is restored
        // unless resettab is present or the index is past the last view, in which case the first
        // tab is shown. A first load then reads the header, items and breadcrumbs from the
        // database, and postbacks rely on ViewState.
        if (!IsPostBack)
        {
            // The group name is HTML-encoded because it is placed inside markup text.
            htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(GroupUtils.GetGroupNameFromID(GlobalProperties.cGroupID));
            BindGroupItemList(true);
            BindBreadCrumbs();
        }
        else
        {
            // Check for the create group postback
            LinkButton btn = GetPostBackControlId<LinkButton>();
            // Page_PreRenderComplete stored the trail in this button's CommandArgument, and it is
            // copied back into cGroupTrail so creategroup.aspx sees the trail that was shown. An
            // empty argument or an empty parse result leaves the trail unchanged, and Redirect
            // with true ends the response.
            if ((btn != null) && (btn == lnkbtn_CreateGroup))
            {
                // Update and save the group trail
                if (!String.IsNullOrEmpty(btn.CommandArgument))
                {
                    int[] trail = TrailFromString(btn.CommandArgument);
                    if ((trail != null) && (trail.Length > 0))
                        GlobalProperties.cGroupTrail = trail;
                }

                // Redirect
                Response.Redirect("~/creategroup.aspx", true);
            }
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        // Runs after the click handlers, so it styles only the view that is active at the end of
        // this request; buttons on the other views are not updated.
        if (MV_Main.GetActiveView() == Vw_GroupItems)
        {
            // No code needed for now
        }
        else if (MV_Main.GetActiveView() == Vw_GroupManagement)
        {
            // Group settings and content management stay disabled for a site group whatever the
            // permissions; every other button on this tab depends only on the token.
            bool isSiteGroup = SiteUtils.IsGroupIdSiteGroup(GlobalProperties.cGroupID);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_GroupSettings, !isSiteGroup && GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGroupSettings, GlobalProperties.cGroupID, RoleAccessType.Group));

            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_ContentManagement, !isSiteGroup && GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGroupContent, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_GroupItems, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGroupSettings, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SysCmdMgmt, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGroupSystemCommands, GlobalProperties.cGroupID, RoleAccessType.Group));
            // The server command button copies the system command button's state and content audit
            // copies content management, so both lines must stay after the lines that set their
            // source buttons.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SrvrCmdMgmt, LB_SysCmdMgmt.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(btnContentAudit, LB_ContentManagement.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_GroupNotifications, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditNotificationsGroup, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_GroupFailureMgr, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureAlertsGroup, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_QuietHours, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureAlertsGroup, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBFGroupComponents, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditGroupMTBFKioskComponents, GlobalProperties.cGroupID, RoleAccessType.Group));
        }
        else if (MV_Main.GetActiveView() == Vw_Reports)
        {
            // Each report button is enabled by its own view permission for the current group.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_OverviewReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupOverviewReport, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_TraversalReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupTraversalReport, GlobalProperties.cGroupID, RoleAccessType.Group));

            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionStats, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupSessionStatsReport, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PageStats, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupPageStatsReport, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionPageList, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupSessionPageListReport, GlobalProperties.cGroupID, RoleAccessType.Group));

            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskUsageOverviewReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupSessionStatsReport, GlobalProperties.cGroupID, RoleAccessType.Group));
            // The usage chart follows the overview report button set on the line above, so the
            // order matters here too.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskUsageChart, LB_KioskUsageOverviewReport.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_KioskMonthlyComparisonReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupSessionStatsReport, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_DatabaseInformationReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupSessionStatsReport, GlobalProperties.cGroupID, RoleAccessType.Group));

            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_AppLogReport, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupAppLogReport, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_Uptime_Chart, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupUptimeChart, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBF_Status, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupMTBFKioskCompStatus, GlobalProperties.cGroupID, RoleAccessType.Group));
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_MTBF_Devices, GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ViewGroupMTBFKioskCompStatus, GlobalProperties.cGroupID, RoleAccessType.Group));

            // The chart buttons copy the states set above; the print stats chart follows the page
            // stats permission.
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PageStats_Charts, LB_PageStats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_SessionStats_Charts, LB_SessionStats.Enabled);
            GlobalProperties.LinkbuttonSetEnabledFlagAndStyle(LB_PrintStats_Charts, LB_PageStats.Enabled);
        }

        base.OnPreRender(e);
    }

    /// <summary>
    /// PreRenderComplete runs after every PreRender, so the command argument holds the trail as it
    /// stands at the end of the request, for example "1/4/9". Clearing PostBackUrl makes the click
    /// post back to this page, where Page_Load reads the argument.
    /// </summary>
    protected void Page_PreRenderComplete(object sender, EventArgs e)
    {
        // Update the group trail on the 'create group' button
        LinkButton btn = lnkbtn_CreateGroup;
        if (btn == null)
            return;

        btn.PostBackUrl = "";
        btn.CommandArgument = TrailToString(GlobalProperties.cGroupTrail);
    }

    // Returns the LinkButton object causing the page PostBack.
    // 
    // - Return null, if it was a DefaultButton PostBack or The PostBack wasn't caused by
    //   LinkButton type of object.
    //
    // - 'T' Type param specifies the Type of PostBack caused control searched. 
    //    Use 'Control' type to search for any type of the Control class, other
    //    wise the control won't be searched.
    //
    // - The last raised event control will be calculated till the first
    //   LinkButton control is found. Other events occured after postbacked
    //   LinkButton control's event also won't be calculated.
    // 
    // - Passing 'Control' will get the closest LinkButton control in the
    //   event queue. Another option is to call the function each time a
    //   control raises an PostBack event with respective Type specified. In this
    //   case, the latest PostBack queue control is guaranteed to be found.
    // 

    private T GetPostBackControlId<T>() where T : Control
    {
        // Returns null when the request is not a postback, because no control can have caused it.
        if (!(IsPostBack))
            return null;

        // retrieve the control id
        string controlID = Request.Params[postEventSourceID];

        // if the control id was found
        if (!(String.IsNullOrEmpty(controlID)))
            return FindControl(controlID) as T;

        // Fallback when no event source ID was posted: the form keys are scanned for a submit
        // control.
        string frmElementName;
        Control frmElement;

        foreach (string frmElementIterationName in Request.Form)
        {
            // An image button posts its click position as "name.x" and "name.y", so the last two
            // characters are removed to get the control name.
            if (frmElementIterationName.EndsWith(".x") || frmElementIterationName.EndsWith(".y"))
            {
                frmElementName = frmElementIterationName.Substring(0, frmElementIterationName.Length - 2);
                frmElement = FindControl(frmElementName);
            }
            else
            {
                frmElement = FindControl(frmElementIterationName);
            }

            // The first Button or ImageButton found is returned through an "as T" cast, so when T
            // is LinkButton the result here is null.
            if (frmElement is Button || frmElement is ImageButton)
            {
                return frmElement as T;
            }
        }

        return null;
    }

    // LinkButton tab switch events
    protected void lb_GrpItems_Click(object sender, EventArgs e)
    {
        // The tab handlers only set the index; MV_Main_ActiveViewChanged saves it and the view
        // Activate handlers restyle the tabs. The list is rebound from the cached table only when
        // tab_GrpItems raised the click.
        MV_Main.ActiveViewIndex = 0;
        if (sender == tab_GrpItems)
            BindGroupItemList(false);
    }
    protected void lb_Prjmgmt_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 1;
    }
    protected void lb_reports_Click(object sender, EventArgs e)
    {
        MV_Main.ActiveViewIndex = 2;
    }
    protected void resettabs()
    {
        // Clears the "_on" style from all three tabs so each Activate handler can mark just its
        // own tab.
        tab_GrpItems.CssClass = "tab_GrpItems";
        tab_Grpmgmt.CssClass = "tab_Grpmgmt";
        tab_reports.CssClass = "tab_reports";
    }
    protected void Vw_GroupItems_Activate(object sender, EventArgs e)
    {
        resettabs();
        tab_GrpItems.CssClass = "tab_GrpItems_on";
    }
    protected void Vw_GroupManagement_Activate(object sender, EventArgs e)
    {
        resettabs();
        tab_Grpmgmt.CssClass = "tab_Grpmgmt_on";
        // The add-on repeaters are bound each time their view is activated.
        rptAddonMgmt.DataBind();
    }
    protected void Vw_Reports_Activate(object sender, EventArgs e)
    {
        resettabs();
        tab_reports.CssClass = "tab_reports_on";
        rptAddonReport.DataBind();
    }

    // Page-specific methods

    private void BindGroupItemList(bool refreshData)
    {
        // Refresh the data view if needed
        if (refreshData)
            cGroupItems = null;

        // Bind the datalist
        dlGrpItems.DataSource = cGroupItems.DefaultView;

        // Any exception from DataBind is caught and ignored, so the reset-kiosks visibility check
        // below still runs against whatever items the list holds.
        try
        {
            dlGrpItems.DataBind();
        }
        catch (Exception)
        {
        }

        // Show the csrsResetKiosks control, if items exist and the current group is a Kiosk group
        csrsResetKiosks.Visible = (dlGrpItems.Items.Count > 0) && (GroupUtils.GetGroupTypeFromGroupID(GlobalProperties.cGroupID) == GroupItemType.Kiosks);
    }

    /// <summary>
    /// Builds the breadcrumbs from the current trail in GlobalProperties.
    /// </summary>
    private void BindBreadCrumbs()
    {
        BindBreadCrumbs(GlobalProperties.cGroupTrail);
    }

    /// <summary>
    /// Each breadcrumb row holds the group name and the path up to that group, so trail {1,4,9}
    /// gives IDX values "1", "1/4" and "1/4/9".
    /// </summary>
    private void BindBreadCrumbs(int[] trail)
    {
        DataTable bcData = new DataTable();
        bcData.Columns.Add("Text", typeof(string));
        bcData.Columns.Add("IDX", typeof(string));

        string idx = "";
        DataRow newRow;
        foreach (int Id in trail)
        {
            if (idx.Length > 0)
                idx += "/";
            idx += Id;

            newRow = bcData.NewRow();
            newRow["Text"] = GroupUtils.GetGroupNameFromID(Id, GlobalProperties.cDBConn);
            newRow["IDX"] = idx;
            bcData.Rows.Add(newRow);
        }

        // Bind
        rptrGroupTrail.DataSource = bcData;
        // After binding, the up-one-level argument is set to the parent's path ("1/4" for
        // {1,4,9}), to the only entry at the top level, or to "" when the trail is empty, which
        // btnUpOneLevel_Click ignores.
        rptrGroupTrail.DataBind();

        // Save the second to the last group trail in the 'UpOneLevel' button command argument
        if (bcData.Rows.Count > 1)
            btnUpOneLevel.CommandArgument = bcData.Rows[bcData.Rows.Count - 2]["IDX"].ToString();
        else if (bcData.Rows.Count == 1) // Else assume we are at the toplevel
            btnUpOneLevel.CommandArgument = bcData.Rows[bcData.Rows.Count - 1]["IDX"].ToString();
        else
            btnUpOneLevel.CommandArgument = "";
    }

    // Page specific events

    protected void dlGrpItems_SelectedIndexChanged(object sender, EventArgs e)
    {
        // SelectedValue holds the ItemData string, and its first four characters are the type
        // prefix; an unknown prefix throws.
        string selValue = dlGrpItems.SelectedValue.ToString();
        string selType = selValue.Substring(0, 4);

        GroupItemType type;
        int itemId;
        // Only the group case fills trail, and only that case reads it.
        int[] trail = null; // Will have any non null value for a valid path
        switch (selType)
        {
            case "KID:":
                type = GroupItemType.Kiosks;
                itemId = Int32.Parse(selValue.Substring(4));
                break;

            case "PID:":
                type = GroupItemType.Projects;
                itemId = Int32.Parse(selValue.Substring(4));
                break;

            case "GID:":
                type = GroupItemType.Groups;
                // TrailFromString strips the "GID:" prefix, and the last element of the trail is
                // the selected group's ID.
                trail = TrailFromString(selValue);
                itemId = trail[trail.Length - 1];
                break;

            default:
                throw new Exception();
        }

        // Special greatment for a group, we update the trail instead of
        // just changing the current group
        switch (type)
        {
            // A group only replaces the trail and then reaches the groupview redirect at the end.
            // Projects and kiosks redirect elsewhere, and Redirect(url) ends the response, so the
            // final redirect is not reached for them.
            case GroupItemType.Groups:
                GlobalProperties.cGroupTrail = trail;
                break;

            case GroupItemType.Projects:
                GlobalProperties.cProjectID = itemId;
                Response.Redirect("~/projectmgmt.aspx?resettab=true");
                break;

            case GroupItemType.Kiosks:
                GlobalProperties.cSelectedKioskID = itemId;
                // A kiosk also selects its owning project, looked up from the kiosk ID.
                GlobalProperties.cProjectID = ProjectUtils.GetProjectIdFromKioskId(itemId);
                Response.Redirect("~/kioskmgmt.aspx?resettab=true");
                break;

            default:
                return;
        }

        // Redirect to the new group page
        Response.Redirect("~/groupview.aspx?resettab=true");
    }

    /// <summary>
    /// Moves to the parent path prepared in BindBreadCrumbs; an empty argument means there is no
    /// trail and nothing happens.
    /// </summary>
    protected void btnUpOneLevel_Click(object sender, EventArgs e)
    {
        if (String.IsNullOrEmpty(btnUpOneLevel.CommandArgument))
            return;

        int[] idx = TrailFromString(btnUpOneLevel.CommandArgument);
        GlobalProperties.cGroupTrail = idx;
        Response.Redirect("~/groupview.aspx?resettab=true");
    }

    /// <summary>
    /// The argument is the breadcrumb's cumulative IDX path, so clicking "1/4" cuts the trail
    /// {1,4,9} down to {1,4}.
    /// </summary>
    protected void rptrGroupTrail_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Change the group trail
        int[] trail = TrailFromString(e.CommandArgument.ToString());
        GlobalProperties.cGroupTrail = trail;

        Response.Redirect("~/groupview.aspx?resettab=true");
    }

    /// <summary>
    /// The last breadcrumb is the current group; it is styled as the trail end with a default
    /// cursor.
    /// </summary>
    protected void rptrGroupTrail_PreRender(object sender, EventArgs e)
    {
        if (rptrGroupTrail.Items.Count < 1)
            return;

        // Set the trail end appearance
        LinkButton btn = rptrGroupTrail.Items[rptrGroupTrail.Items.Count - 1].FindControl("btnTrailItem") as LinkButton;
        if (btn == null)
            return;

        btn.CssClass = "trailend";
        btn.Style["cursor"] = "default";
    }

    /// <summary>
    /// Saves the active tab so that Page_Load restores it on the next request unless resettab is
    /// given.
    /// </summary>
    protected void MV_Main_ActiveViewChanged(object sender, EventArgs e)
    {
        GlobalProperties.cTabIndex = MV_Main.ActiveViewIndex;
    }

    protected void DataListPager1_SelectedPageChanged(object sender, EventArgs e)
    {
        BindGroupItemList(false);
    }

    protected void DataListPager1_SelectePageSizeChanged(object sender, EventArgs e)
    {
        // The property setter stores the new size in the user token and in ViewState before the
        // list is rebound from the cache.
        GroupItemGridPageSize = ((DataListPager)sender).SelectedPageSize;
        BindGroupItemList(false);
    }

    /// <summary>
    /// Rebinds only when pagechanged is false; when the page did change,
    /// DataListPager1_SelectedPageChanged rebinds.
    /// </summary>
    protected void DataListPager1_PagerButtonClicked(object sender, bool pagechanged, EventArgs e)
    {
        if (!pagechanged)
            BindGroupItemList(false);
    }

    /// <summary>
    /// Rebinds from the cached table, without reloading the item rows from the database.
    /// </summary>
    protected void csrsResetKiosks_StatusChangeSuccessful(object sender, EventArgs e)
    {
        BindGroupItemList(false);
    }

    /// <summary>
    /// A group's class depends on the type of its own children, a kiosk's class on its current
    /// failure status, and a project's class is fixed. Any other ItemType throws. Groups and kiosks
    /// each cost one lookup per call.
    /// </summary>
    protected string GetLBCSSClass(int ItemType, int ItemId)
    {
        // The CSS class will be set, depending on the object type
        GroupItemType iType = (GroupItemType)ItemType;
        switch (iType)
        {
            case GroupItemType.Groups:
                switch (GroupUtils.GetGroupTypeFromGroupID(ItemId))
                {
                    case GroupItemType.Groups:
                        return "group_of_groups";

                    case GroupItemType.Projects:
                        return "group_of_projects";

                    case GroupItemType.Kiosks:
                        return "group_of_kiosks";

                    default:
                        return "group";
                }

            case GroupItemType.Projects:
                return "group_project";

            case GroupItemType.Kiosks:
                switch (KioskUtils.GetCurrentKioskStatus(ItemId))
                {
                    case FailStatusType.StatusKioskNormal:
                        return "group_Kiosk_OK";

                    case FailStatusType.StatusKioskWarning:
                        return "group_Kiosk_SemiOK";

                    case FailStatusType.StatusKioskError:
                        return "group_Kiosk_NotOK";

                    default:
                        return "group_Kiosk";
                }

            default:
                throw new ArgumentException("Invalid value for 'ItemType'", "ItemType");
        }
    }

    /// <summary>
    /// Joins the IDs with "/": {1,4,9} gives "1/4/9" and an empty trail gives "".
    /// </summary>
    private string TrailToString(IEnumerable<int> trail)
    {
        return String.Join("/", trail);
    }

    /// <summary>
    /// The inverse of TrailToString: an optional "GID:" prefix is removed, the rest is split on "/"
    /// and each part is parsed, so "GID:1/4/9" gives {1,4,9}. An empty or non-numeric part,
    /// including an empty input string, makes Int32.Parse throw.
    /// </summary>
    private int[] TrailFromString(string trail)
    {
        // Chop off any item-type specifier
        if (trail.StartsWith("GID:"))
            trail = trail.Substring(4);

        // Split the data into bits, convert and return
        string[] parts = trail.Split('/');
        return Array.ConvertAll(parts, delegate(string s) { return Int32.Parse(s); });
    }
}
