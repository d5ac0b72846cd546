<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="groupview" Title="DormeRo Server Console - Groups" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <div class="grouptrail">
        <asp:Repeater ID="rptrGroupTrail" runat="server" OnItemCommand="rptrGroupTrail_ItemCommand" OnPreRender="rptrGroupTrail_PreRender">
            <ItemTemplate><asp:LinkButton ID="btnTrailItem" runat="server" CausesValidation="false" CommandArgument='<%# Eval("IDX") %>' Text='<%# Server.HtmlEncode(Convert.ToString(Eval("Text"))) %>' /></ItemTemplate>
            <SeparatorTemplate> / </SeparatorTemplate>
        </asp:Repeater>
        <asp:Button ID="btnUpOneLevel" runat="server" Text="Up One Level" CausesValidation="false" OnClick="btnUpOneLevel_Click" />
    </div>
    <div class="tabs">
        <asp:LinkButton ID="tab_GrpItems" runat="server" CausesValidation="false" OnClick="lb_GrpItems_Click">Group Items</asp:LinkButton>
        <asp:LinkButton ID="tab_Grpmgmt" runat="server" CausesValidation="false" OnClick="lb_Prjmgmt_Click">Group Management</asp:LinkButton>
        <asp:LinkButton ID="tab_reports" runat="server" CausesValidation="false" OnClick="lb_reports_Click">Reports</asp:LinkButton>
    </div>
    <asp:MultiView ID="MV_Main" runat="server" OnActiveViewChanged="MV_Main_ActiveViewChanged">
        <asp:View ID="Vw_GroupItems" runat="server" OnActivate="Vw_GroupItems_Activate">
            <asp:DataList ID="dlGrpItems" runat="server" DataKeyField="ItemData" RepeatColumns="4" RepeatDirection="Horizontal" CssClass="groupitems"
                OnSelectedIndexChanged="dlGrpItems_SelectedIndexChanged">
                <ItemTemplate>
                    <asp:LinkButton ID="lbItem" runat="server" CommandName="Select" CausesValidation="false"
                        CssClass='<%# GetLBCSSClass(Convert.ToInt32(Eval("ActualItemType")), Convert.ToInt32(Eval("ActualItemID"))) %>'
                        Text='<%# Eval("ActualItemName") %>' />
                </ItemTemplate>
                <FooterTemplate>
                    <uc:DataListPager ID="DataListPager1" runat="server" OnSelectedPageChanged="DataListPager1_SelectedPageChanged"
                        OnSelectedPageSizeChanged="DataListPager1_SelectePageSizeChanged" OnPagerButtonClicked="DataListPager1_PagerButtonClicked" />
                </FooterTemplate>
            </asp:DataList>
            <uc:StatusResetSelector ID="csrsResetKiosks" runat="server" Mode="Group" OnStatusChangeSuccessful="csrsResetKiosks_StatusChangeSuccessful" />
        </asp:View>
        <asp:View ID="Vw_GroupManagement" runat="server" OnActivate="Vw_GroupManagement_Activate">
            <asp:LinkButton ID="LB_GroupSettings" runat="server" PostBackUrl="~/groupsettings.aspx" CssClass="lnkbtn">Group Settings</asp:LinkButton>
            <asp:LinkButton ID="LB_GroupItems" runat="server" PostBackUrl="~/groupitems.aspx" CssClass="lnkbtn">Group Items</asp:LinkButton>
            <asp:LinkButton ID="LB_ContentManagement" runat="server" PostBackUrl="~/contentmgmt.aspx?mode=3" CssClass="lnkbtn">Content Management</asp:LinkButton>
            <asp:LinkButton ID="btnContentAudit" runat="server" PostBackUrl="~/fileauditconfig.aspx?mode=2" CssClass="lnkbtn">Content Audit</asp:LinkButton>
            <asp:LinkButton ID="LB_SysCmdMgmt" runat="server" PostBackUrl="~/syscmdmgmt.aspx?mode=2" CssClass="lnkbtn">System Commands</asp:LinkButton>
            <asp:LinkButton ID="LB_SrvrCmdMgmt" runat="server" PostBackUrl="~/server_cmd_mgmt.aspx?mode=2" CssClass="lnkbtn">Server Commands</asp:LinkButton>
            <asp:LinkButton ID="LB_GroupNotifications" runat="server" PostBackUrl="~/kiosknotifications.aspx?mode=2" CssClass="lnkbtn">Notifications</asp:LinkButton>
            <asp:LinkButton ID="LB_GroupFailureMgr" runat="server" PostBackUrl="~/failuremgr.aspx?mode=2" CssClass="lnkbtn">Failure Management</asp:LinkButton>
            <asp:LinkButton ID="LB_QuietHours" runat="server" PostBackUrl="~/quietHours.aspx?mode=2" CssClass="lnkbtn">Quiet Hours</asp:LinkButton>
            <asp:LinkButton ID="LB_MTBFGroupComponents" runat="server" PostBackUrl="~/MTBFKioskComponents.aspx?mode=2" CssClass="lnkbtn">MTBF Components</asp:LinkButton>
            <asp:Repeater ID="rptAddonMgmt" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("groupview", 1) %>'>
                <ItemTemplate>
                    <asp:HyperLink ID="lnkAddon" runat="server" CssClass="lnkbtn" Enabled='<%# Eval("Enabled") %>'
                        NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink>
                </ItemTemplate>
            </asp:Repeater>
        </asp:View>
        <asp:View ID="Vw_Reports" runat="server" OnActivate="Vw_Reports_Activate">
            <asp:LinkButton ID="LB_OverviewReport" runat="server" PostBackUrl="~/overviewreport.aspx?mode=2" CssClass="lnkbtn">Overview Report</asp:LinkButton>
            <asp:LinkButton ID="LB_TraversalReport" runat="server" PostBackUrl="~/contenttraversal.aspx?mode=2" CssClass="lnkbtn">Traversal Report</asp:LinkButton>
            <asp:LinkButton ID="LB_SessionStats" runat="server" PostBackUrl="~/sessionstats.aspx?mode=2" CssClass="lnkbtn">Session Statistics</asp:LinkButton>
            <asp:LinkButton ID="LB_SessionStats_Charts" runat="server" PostBackUrl="~/sessionstats_charts.aspx?mode=2" CssClass="lnkbtn">Session Charts</asp:LinkButton>
            <asp:LinkButton ID="LB_PageStats" runat="server" PostBackUrl="~/pagestats.aspx?mode=2" CssClass="lnkbtn">Page Statistics</asp:LinkButton>
            <asp:LinkButton ID="LB_PageStats_Charts" runat="server" PostBackUrl="~/pagestats_charts.aspx?mode=2" CssClass="lnkbtn">Page Charts</asp:LinkButton>
            <asp:LinkButton ID="LB_PrintStats_Charts" runat="server" PostBackUrl="~/printed_charts.aspx?mode=2" CssClass="lnkbtn">Print Charts</asp:LinkButton>
            <asp:LinkButton ID="LB_SessionPageList" runat="server" PostBackUrl="~/SessionPageListReport.aspx?mode=2" CssClass="lnkbtn">Session Page List</asp:LinkButton>
            <asp:LinkButton ID="LB_KioskUsageOverviewReport" runat="server" PostBackUrl="~/KioskUsageOverviewReport.aspx?mode=2" CssClass="lnkbtn">Kiosk Usage Overview</asp:LinkButton>
            <asp:LinkButton ID="LB_KioskUsageChart" runat="server" PostBackUrl="~/kioskusagechart.aspx?mode=2" CssClass="lnkbtn">Kiosk Usage Chart</asp:LinkButton>
            <asp:LinkButton ID="LB_KioskMonthlyComparisonReport" runat="server" PostBackUrl="~/KioskMonthComparisonReport.aspx?mode=2" CssClass="lnkbtn">Monthly Comparison</asp:LinkButton>
            <asp:LinkButton ID="LB_DatabaseInformationReport" runat="server" PostBackUrl="~/database_information_perkiosk.aspx?mode=2" CssClass="lnkbtn">Database Information</asp:LinkButton>
            <asp:LinkButton ID="LB_AppLogReport" runat="server" PostBackUrl="~/AppLogReport.aspx?mode=2" CssClass="lnkbtn">Application Log</asp:LinkButton>
            <asp:LinkButton ID="LB_Uptime_Chart" runat="server" PostBackUrl="~/kioskuptimechart.aspx?mode=2" CssClass="lnkbtn">Uptime Chart</asp:LinkButton>
            <asp:LinkButton ID="LB_MTBF_Status" runat="server" PostBackUrl="~/MTBFComponentStatusReport.aspx?mode=2" CssClass="lnkbtn">MTBF Status</asp:LinkButton>
            <asp:LinkButton ID="LB_MTBF_Devices" runat="server" PostBackUrl="~/mtbfdeviceoverview.aspx?mode=2" CssClass="lnkbtn">MTBF Devices</asp:LinkButton>
            <asp:Repeater ID="rptAddonReport" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("groupview", 2) %>'>
                <ItemTemplate>
                    <asp:HyperLink ID="lnkAddon" runat="server" CssClass="lnkbtn" Enabled='<%# Eval("Enabled") %>'
                        NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink>
                </ItemTemplate>
            </asp:Repeater>
        </asp:View>
    </asp:MultiView>
</asp:Content>
