<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Sites" Title="DormeRo Server Console - Site Management" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <div class="tabs">
        <asp:LinkButton ID="tabProjects" runat="server" CssClass="tab_SiteProjs" CausesValidation="false" OnClick="tabProjects_Click">Projects</asp:LinkButton>
        <asp:LinkButton ID="tabSiteTools" runat="server" CssClass="tab_SiteMgmt" CausesValidation="false" OnClick="tabSiteTools_Click">Site Tools</asp:LinkButton>
        <asp:LinkButton ID="tabSiteReports" runat="server" CssClass="tab_reports" CausesValidation="false" OnClick="tabSiteReports_Click">Site Reports</asp:LinkButton>
    </div>
    <asp:MultiView ID="MV_Main" runat="server" OnActiveViewChanged="MV_Main_ActiveViewChanged">
        <asp:View ID="Vw_SiteProjects" runat="server" OnActivate="Vw_SiteProjects_Activate">
            <asp:DataList ID="dlProjects" runat="server" DataKeyField="Project_ID" CssClass="projectlist" OnSelectedIndexChanged="dlProjects_SelectedIndexChanged">
                <ItemTemplate>
                    <asp:LinkButton ID="lbProject" runat="server" CommandName="Select" CausesValidation="false" CssClass='<%# Convert.ToInt32(Eval("active")) > 0 ? "m_item" : "m_item inactive" %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Project"))) %></asp:LinkButton>
                </ItemTemplate>
                <FooterTemplate>
                    <uc:DataListPager ID="DataListPager1" runat="server" OnSelectedPageChanged="DataListPager1_SelectedPageChanged"
                        OnSelectedPageSizeChanged="DataListPager1_SelectePageSizeChanged" OnPagerButtonClicked="DataListPager1_PagerButtonClicked" />
                </FooterTemplate>
            </asp:DataList>
        </asp:View>
        <asp:View ID="Vw_SiteManagement" runat="server" OnActivate="Vw_SiteManagement_Activate">
            <div class="menu">
                <asp:LinkButton ID="LB_SiteSettings" runat="server" CssClass="m_item" PostBackUrl="~/SiteSettings.aspx?mode=1">Site Settings</asp:LinkButton>
                <asp:LinkButton ID="LB_AddProject" runat="server" CssClass="m_item" PostBackUrl="~/projectsettings.aspx?anp=1&mode=1">Add Project</asp:LinkButton>
                <asp:LinkButton ID="LB_ContentManagement" runat="server" CssClass="m_item" PostBackUrl="~/contentmgmt.aspx?mode=4">Content Management</asp:LinkButton>
                <asp:LinkButton ID="btnContentAudit" runat="server" CssClass="m_item" PostBackUrl="~/fileauditconfig.aspx?mode=1">Content Audit</asp:LinkButton>
                <asp:LinkButton ID="btnFileManager" runat="server" CssClass="m_item" PostBackUrl="~/filemanager.aspx?mode=1">File Manager</asp:LinkButton>
                <asp:LinkButton ID="LB_CstmPropSrch" runat="server" CssClass="m_item" PostBackUrl="~/custompropertysearch.aspx?mode=1">Custom Property Search</asp:LinkButton>
                <asp:LinkButton ID="LB_SysCmdMgmt" runat="server" CssClass="m_item" PostBackUrl="~/syscmdmgmt.aspx?mode=1">System Commands</asp:LinkButton>
                <asp:LinkButton ID="LB_SrvrCmdMgmt" runat="server" CssClass="m_item" PostBackUrl="~/server_cmd_mgmt.aspx?mode=1">Server Commands</asp:LinkButton>
                <asp:LinkButton ID="LB_SysCmdConfig" runat="server" CssClass="m_item" PostBackUrl="~/syscmdconfig.aspx?mode=1">System Command Configuration</asp:LinkButton>
                <asp:LinkButton ID="LB_SiteNotifications" runat="server" CssClass="m_item" PostBackUrl="~/kiosknotifications.aspx?mode=1">Notifications</asp:LinkButton>
                <asp:LinkButton ID="LB_SiteFailureMgr" runat="server" CssClass="m_item" PostBackUrl="~/failuremgr.aspx?mode=1">Failure Manager</asp:LinkButton>
                <asp:LinkButton ID="LB_QuietHours" runat="server" CssClass="m_item" PostBackUrl="~/quietHours.aspx?mode=1">Quiet Hours</asp:LinkButton>
                <asp:LinkButton ID="LB_StatsCatMgmt" runat="server" CssClass="m_item" PostBackUrl="~/statscategorymgmt.aspx?mode=1">Statistics Categories</asp:LinkButton>
                <asp:LinkButton ID="LB_MultiDeleteKiosks" runat="server" CssClass="m_item" PostBackUrl="~/multikioskdelete.aspx?mode=1">Delete Kiosks</asp:LinkButton>
                <asp:LinkButton ID="LB_MTBFEditCompTypes" runat="server" CssClass="m_item" PostBackUrl="~/MTBFSiteComponents.aspx?mode=1">MTBF Component Types</asp:LinkButton>
                <asp:LinkButton ID="LB_MTBFSiteComponents" runat="server" CssClass="m_item" PostBackUrl="~/MTBFKioskComponents.aspx?mode=1">MTBF Kiosk Components</asp:LinkButton>
                <asp:Repeater ID="rptAddonMgmt" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("sitemgmt", 1) %>'>
                    <ItemTemplate>
                        <asp:HyperLink ID="lnkAddon" runat="server" CssClass="m_item" Enabled='<%# Eval("Enabled") %>'
                            NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink>
                    </ItemTemplate>
                </asp:Repeater>
            </div>
        </asp:View>
        <asp:View ID="Vw_Reports" runat="server" OnActivate="Vw_Reports_Activate">
            <div class="menu">
                <asp:LinkButton ID="LB_OverviewReport" runat="server" CssClass="m_item" PostBackUrl="~/overviewreport.aspx?mode=1">Overview Report</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskPropertyReport" runat="server" CssClass="m_item" PostBackUrl="~/custompropertyreport.aspx?mode=1">Kiosk Property Report</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskHistory" runat="server" CssClass="m_item" PostBackUrl="~/KioskHistoryReport.aspx?mode=1">Kiosk History</asp:LinkButton>
                <asp:LinkButton ID="LB_TraversalReport" runat="server" CssClass="m_item" PostBackUrl="~/contenttraversal.aspx?mode=1">Content Traversal</asp:LinkButton>
                <asp:LinkButton ID="LB_SessionStats" runat="server" CssClass="m_item" PostBackUrl="~/sessionstats.aspx?mode=1">Session Statistics</asp:LinkButton>
                <asp:LinkButton ID="LB_SessionStats_Charts" runat="server" CssClass="m_item" PostBackUrl="~/sessionstats_charts.aspx?mode=1">Session Statistics Charts</asp:LinkButton>
                <asp:LinkButton ID="LB_PageStats" runat="server" CssClass="m_item" PostBackUrl="~/pagestats.aspx?mode=1">Page Statistics</asp:LinkButton>
                <asp:LinkButton ID="LB_PageStats_Charts" runat="server" CssClass="m_item" PostBackUrl="~/pagestats_charts.aspx?mode=1">Page Statistics Charts</asp:LinkButton>
                <asp:LinkButton ID="LB_PrintStats_Charts" runat="server" CssClass="m_item" PostBackUrl="~/printed_charts.aspx?mode=1">Print Statistics Charts</asp:LinkButton>
                <asp:LinkButton ID="LB_SessionPageList" runat="server" CssClass="m_item" PostBackUrl="~/SessionPageListReport.aspx?mode=1">Session Page List</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskUsageOverviewReport" runat="server" CssClass="m_item" PostBackUrl="~/KioskUsageOverviewReport.aspx?mode=1">Kiosk Usage Overview</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskUsageChart" runat="server" CssClass="m_item" PostBackUrl="~/kioskusagechart.aspx?mode=1">Kiosk Usage Chart</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskMonthlyComparisonReport" runat="server" CssClass="m_item" PostBackUrl="~/KioskMonthComparisonReport.aspx?mode=1">Kiosk Month Comparison</asp:LinkButton>
                <asp:LinkButton ID="LB_KioskCreationReport" runat="server" CssClass="m_item" PostBackUrl="~/KioskCreationReport.aspx?mode=1">Kiosk Creation Report</asp:LinkButton>
                <asp:LinkButton ID="LB_DatabaseInformation" runat="server" CssClass="m_item" PostBackUrl="~/database_information_perkiosk.aspx?mode=1">Database Information</asp:LinkButton>
                <asp:LinkButton ID="LB_ServerActivityReport" runat="server" CssClass="m_item" PostBackUrl="~/ServerActivityReport.aspx?mode=1">Server Activity Report</asp:LinkButton>
                <asp:LinkButton ID="LB_AppLogReport" runat="server" CssClass="m_item" PostBackUrl="~/AppLogReport.aspx?mode=1">Application Log Report</asp:LinkButton>
                <asp:LinkButton ID="LB_Uptime_Chart" runat="server" CssClass="m_item" PostBackUrl="~/kioskuptimechart.aspx?mode=1">Kiosk Uptime Chart</asp:LinkButton>
                <asp:LinkButton ID="LB_MTBF_Status" runat="server" CssClass="m_item" PostBackUrl="~/MTBFComponentStatusReport.aspx?mode=1">MTBF Component Status</asp:LinkButton>
                <asp:LinkButton ID="LB_MTBF_Devices" runat="server" CssClass="m_item" PostBackUrl="~/mtbfdeviceoverview.aspx?mode=1">MTBF Device Overview</asp:LinkButton>
                <asp:Repeater ID="rptAddonReports" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("sitemgmt", 2) %>'>
                    <ItemTemplate>
                        <asp:HyperLink ID="lnkAddon" runat="server" CssClass="m_item" Enabled='<%# Eval("Enabled") %>'
                            NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink>
                    </ItemTemplate>
                </asp:Repeater>
            </div>
        </asp:View>
    </asp:MultiView>
</asp:Content>
