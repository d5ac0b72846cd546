<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="projectmgmt" Title="DormeRo Server Console - Project Management" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>Project: <asp:Label ID="lbl_titleProject" runat="server" /></h2>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" CausesValidation="false" OnClick="lb_returntositemenu_Click">Return to Site Menu</asp:LinkButton>
    <div class="tabs">
        <asp:LinkButton ID="lb_kiosks" runat="server" CssClass="tab_kiosks" CausesValidation="false" OnClick="lb_kiosks_Click">Kiosks</asp:LinkButton>
        <asp:LinkButton ID="lb_Prjmgmt" runat="server" CssClass="tab_prjmgmt" CausesValidation="false" OnClick="lb_Prjmgmt_Click">Project Tools</asp:LinkButton>
        <asp:LinkButton ID="lb_reports" runat="server" CssClass="tab_reports" CausesValidation="false" OnClick="lb_reports_Click">Project Reports</asp:LinkButton>
    </div>
    <asp:MultiView ID="MV_Main" runat="server" OnActiveViewChanged="MV_Main_ActiveViewChanged">
        <asp:View ID="View_Kiosks" runat="server" OnActivate="View_Kiosks_Activate">
            <asp:LinkButton ID="lb_iconview" runat="server" CausesValidation="false" OnClick="lb_iconview_Click">Icons</asp:LinkButton>
            <asp:LinkButton ID="lb_listview" runat="server" CausesValidation="false" OnClick="lb_listview_Click" OnPreRender="lb_listview_PreRender">List</asp:LinkButton>
            <asp:DataList ID="DLKiosks" runat="server" DataKeyField="KioskID" RepeatDirection="Horizontal" RepeatColumns="5" OnSelectedIndexChanged="DLKiosks_SelectedIndexChanged">
                <ItemTemplate>
                    <asp:LinkButton ID="lbKiosk" runat="server" CommandName="Select" CausesValidation="false" CssClass="kioskicon"><%# Server.HtmlEncode(Convert.ToString(Eval("KioskName"))) %> / <%# Server.HtmlEncode(Convert.ToString(Eval("UnitName"))) %></asp:LinkButton>
                </ItemTemplate>
                <FooterTemplate>
                    <uc:DataListPager ID="DataListPager1" runat="server" OnSelectedPageChanged="DataListPager1_SelectedPageChanged"
                        OnSelectedPageSizeChanged="DataListPager1_SelectePageSizeChanged" OnPagerButtonClicked="DataListPager1_PagerButtonClicked" />
                </FooterTemplate>
            </asp:DataList>
            <asp:GridView ID="gvKiosks" runat="server" AutoGenerateColumns="false" AllowPaging="true" DataKeyNames="KioskID" CssClass="GridStatus"
                OnSelectedIndexChanged="gvKiosks_SelectedIndexChanged" OnDataBound="gvKiosks_DataBound" OnPageIndexChanging="gvKiosks_PageIndexChanging" OnRowDataBound="gvKiosks_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="KioskName" HeaderText="Kiosk" />
                    <asp:BoundField DataField="UnitName" HeaderText="Unit" />
                    <asp:BoundField DataField="KioskDescription" HeaderText="Description" />
                    <asp:BoundField DataField="Last_HB" HeaderText="Last Heartbeat" HtmlEncode="false" />
                </Columns>
                <PagerTemplate>
                    <uc:GridViewPager ID="GridViewPager1" runat="server" OnSelectedPageChanged="GridViewPager1_SelectedPageChanged" OnSelectedPageSizeChanged="GridViewPager1_SelectePageSizeChanged" />
                </PagerTemplate>
            </asp:GridView>
            <uc:StatusResetSelector ID="csrsResetKiosks" runat="server" Mode="Project" OnStatusChangeSuccessful="csrsResetKiosks_StatusChangeSuccessful" />
        </asp:View>
        <asp:View ID="View_ProjectMgmt" runat="server" OnActivate="View_ProjectMgmt_Activate">
            <div class="menu">
                <asp:LinkButton ID="LB_ProjectSettings" runat="server" CssClass="m_item" PostBackUrl="~/projectsettings.aspx?mode=3">Project Settings</asp:LinkButton>
                <asp:LinkButton ID="LB_CreateKiosk" runat="server" CssClass="m_item" PostBackUrl="~/createkiosk.aspx?mode=3">Create Kiosk</asp:LinkButton>
                <asp:LinkButton ID="btnChngKskProj" runat="server" CssClass="m_item" PostBackUrl="~/changekioskproject.aspx?mode=3">Move Kiosks to Another Project</asp:LinkButton>
                <asp:LinkButton ID="LB_MultiDeleteKiosks" runat="server" CssClass="m_item" PostBackUrl="~/multikioskdelete.aspx?mode=3">Delete Kiosks</asp:LinkButton>
                <asp:LinkButton ID="LB_ContentManagement" runat="server" CssClass="m_item" PostBackUrl="~/contentmgmt.aspx?mode=2">Content Management</asp:LinkButton>
                <asp:LinkButton ID="btnContentAudit" runat="server" CssClass="m_item" PostBackUrl="~/fileauditconfig.aspx?mode=3">Content Audit</asp:LinkButton>
                <asp:LinkButton ID="LB_SysCmdMgmt" runat="server" CssClass="m_item" PostBackUrl="~/syscmdmgmt.aspx?mode=3">System Commands</asp:LinkButton>
                <asp:LinkButton ID="LB_SrvrCmdMgmt" runat="server" CssClass="m_item" PostBackUrl="~/server_cmd_mgmt.aspx?mode=3">Server Commands</asp:LinkButton>
                <asp:LinkButton ID="LB_ProjectNotifications" runat="server" CssClass="m_item" PostBackUrl="~/kiosknotifications.aspx?mode=3">Notifications</asp:LinkButton>
                <asp:LinkButton ID="LB_ProjectFailureMgr" runat="server" CssClass="m_item" PostBackUrl="~/failuremgr.aspx?mode=3">Failure Manager</asp:LinkButton>
                <asp:LinkButton ID="LB_QuietHours" runat="server" CssClass="m_item" PostBackUrl="~/quietHours.aspx?mode=3">Quiet Hours</asp:LinkButton>
                <asp:LinkButton ID="LB_IgnoreStrings" runat="server" CssClass="m_item" PostBackUrl="~/ignorestrings.aspx?mode=3">Event Ignore Strings</asp:LinkButton>
                <asp:LinkButton ID="LB_MTBFProjectComponents" runat="server" CssClass="m_item" PostBackUrl="~/MTBFKioskComponents.aspx?mode=3">MTBF Kiosk Components</asp:LinkButton>
                <asp:Repeater ID="rptAddonMgmt" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("projectmgmt", 1) %>'>
                    <ItemTemplate>
                        <asp:HyperLink ID="lnkAddon" runat="server" CssClass="m_item" Enabled='<%# Eval("Enabled") %>'
                            NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink>
                    </ItemTemplate>
                </asp:Repeater>
            </div>
        </asp:View>
        <asp:View ID="View_Reports" runat="server" OnActivate="View_Reports_Activate">
            <div class="menu">
                <asp:LinkButton ID="LB_OverviewReport" runat="server" CssClass="m_item" PostBackUrl="~/overviewreport.aspx?mode=3">Overview Report</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskPropertyReport" runat="server" CssClass="m_item" PostBackUrl="~/custompropertyreport.aspx?mode=3">Kiosk Property Report</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskHistory" runat="server" CssClass="m_item" PostBackUrl="~/KioskHistoryReport.aspx?mode=3">Kiosk History</asp:LinkButton>
                <asp:LinkButton ID="LB_TraversalReport" runat="server" CssClass="m_item" PostBackUrl="~/contenttraversal.aspx?mode=3">Content Traversal</asp:LinkButton>
                <asp:LinkButton ID="LB_SessionStats" runat="server" CssClass="m_item" PostBackUrl="~/sessionstats.aspx?mode=3">Session Statistics</asp:LinkButton>
                <asp:LinkButton ID="LB_SessionStats_Charts" runat="server" CssClass="m_item" PostBackUrl="~/sessionstats_charts.aspx?mode=3">Session Statistics Charts</asp:LinkButton>
                <asp:LinkButton ID="LB_PageStats" runat="server" CssClass="m_item" PostBackUrl="~/pagestats.aspx?mode=3">Page Statistics</asp:LinkButton>
                <asp:LinkButton ID="LB_PageStats_Charts" runat="server" CssClass="m_item" PostBackUrl="~/pagestats_charts.aspx?mode=3">Page Statistics Charts</asp:LinkButton>
                <asp:LinkButton ID="LB_PrintStats_Charts" runat="server" CssClass="m_item" PostBackUrl="~/printed_charts.aspx?mode=3">Print Statistics Charts</asp:LinkButton>
                <asp:LinkButton ID="LB_SessionPageList" runat="server" CssClass="m_item" PostBackUrl="~/SessionPageListReport.aspx?mode=3">Session Page List</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskUsageOverviewReport" runat="server" CssClass="m_item" PostBackUrl="~/KioskUsageOverviewReport.aspx?mode=3">Kiosk Usage Overview</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskUsageChart" runat="server" CssClass="m_item" PostBackUrl="~/kioskusagechart.aspx?mode=3">Kiosk Usage Chart</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskMonthlyComparisonReport" runat="server" CssClass="m_item" PostBackUrl="~/KioskMonthComparisonReport.aspx?mode=3">Kiosk Month Comparison</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskCreationReport" runat="server" CssClass="m_item" PostBackUrl="~/KioskCreationReport.aspx?mode=3">Kiosk Creation Report</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskDatabaseInformationReport" runat="server" CssClass="m_item" PostBackUrl="~/database_information_perkiosk.aspx?mode=3">Database Information</asp:LinkButton>
                <asp:LinkButton ID="LB_AppLogReport" runat="server" CssClass="m_item" PostBackUrl="~/AppLogReport.aspx?mode=3">Application Log Report</asp:LinkButton>
                <asp:LinkButton ID="LB_Uptime_Chart" runat="server" CssClass="m_item" PostBackUrl="~/kioskuptimechart.aspx?mode=3">Kiosk Uptime Chart</asp:LinkButton>
                <asp:LinkButton ID="LB_MTBF_Status" runat="server" CssClass="m_item" PostBackUrl="~/MTBFComponentStatusReport.aspx?mode=3">MTBF Component Status</asp:LinkButton>
                <asp:LinkButton ID="LB_MTBF_Devices" runat="server" CssClass="m_item" PostBackUrl="~/mtbfdeviceoverview.aspx?mode=3">MTBF Device Overview</asp:LinkButton>
                <asp:Repeater ID="rptAddonReports" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("projectmgmt", 2) %>'>
                    <ItemTemplate>
                        <asp:HyperLink ID="lnkAddon" runat="server" CssClass="m_item" Enabled='<%# Eval("Enabled") %>'
                            NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink>
                    </ItemTemplate>
                </asp:Repeater>
            </div>
        </asp:View>
    </asp:MultiView>
</asp:Content>
