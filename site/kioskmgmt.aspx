<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kioskmgmt" Title="DormeRo Server Console - Kiosk Management" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" /></h2>
    <div class="kioskheader"><asp:Label ID="lbl_titledetail" runat="server" /></div>
    <p><asp:ImageButton ID="ImgKioskStatusBar" runat="server" CausesValidation="false" OnClick="ImgKioskStatusBar_Click" />
        <asp:Label ID="lbl_StatusText" runat="server" />
        <asp:LinkButton ID="LB_connect" runat="server" CausesValidation="false">Connect</asp:LinkButton></p>
    <asp:LinkButton ID="lbl_returntoprojectmenu" runat="server" CausesValidation="false" OnClick="lbl_returntoprojectmenu_Click">Return to the project</asp:LinkButton>
    <div class="tabs">
        <asp:LinkButton ID="lb_reports" runat="server" CausesValidation="false" OnClick="lb_reports_Click">Reports</asp:LinkButton>
        <asp:LinkButton ID="lb_utilities" runat="server" CausesValidation="false" OnClick="lb_utilities_Click">Utilities</asp:LinkButton>
        <asp:LinkButton ID="lb_history" runat="server" CausesValidation="false" OnClick="lb_history_Click">History</asp:LinkButton>
    </div>
    <asp:MultiView ID="MV_KioskMgmt" runat="server" OnActiveViewChanged="MV_KioskMgmt_ActiveViewChanged">
        <asp:View ID="View_Reports" runat="server" OnActivate="View_Reports_Activate">
            <asp:LinkButton ID="btnHeartbeats" runat="server" PostBackUrl="~/kiosk_heartbeat.aspx" CssClass="lnkbtn">Heartbeats</asp:LinkButton>
            <asp:LinkButton ID="btnHeartbeats_Chart" runat="server" PostBackUrl="~/heartbeat_chart.aspx" CssClass="lnkbtn">Heartbeat Chart</asp:LinkButton>
            <asp:LinkButton ID="btnMissedHeartbeats" runat="server" PostBackUrl="~/Addons/MissedHBReport/MissedHBReport.aspx?mode=4" CssClass="lnkbtn">Missed Heartbeats</asp:LinkButton>
            <asp:LinkButton ID="btnHeartbeats_Det_Chart" runat="server" PostBackUrl="~/kiosk_heartbeat_det_chart.aspx" CssClass="lnkbtn">Heartbeat Detail Chart</asp:LinkButton>
            <asp:LinkButton ID="btnEvents" runat="server" PostBackUrl="~/eventlogview.aspx" CssClass="lnkbtn">Events</asp:LinkButton>
            <asp:LinkButton ID="btnUrgentEvents" runat="server" PostBackUrl="~/eventlogview.aspx?urgent=true" CssClass="lnkbtn">Urgent Events</asp:LinkButton>
            <asp:LinkButton ID="btnScreenshots" runat="server" PostBackUrl="~/kiosk_screenshots.aspx" CssClass="lnkbtn">Screenshots</asp:LinkButton>
            <asp:LinkButton ID="LB_MTBF_Status" runat="server" PostBackUrl="~/MTBFComponentStatusReport.aspx?mode=4" CssClass="lnkbtn">MTBF Status</asp:LinkButton>
            <asp:LinkButton ID="LB_MTBF_Devices" runat="server" PostBackUrl="~/mtbfdeviceoverview.aspx?mode=4" CssClass="lnkbtn">MTBF Devices</asp:LinkButton>
            <asp:LinkButton ID="LB_PageStats" runat="server" PostBackUrl="~/pagestats.aspx?mode=4" CssClass="lnkbtn">Page Statistics</asp:LinkButton>
            <asp:LinkButton ID="LB_PageStats_Charts" runat="server" PostBackUrl="~/pagestats_charts.aspx?mode=4" CssClass="lnkbtn">Page Charts</asp:LinkButton>
            <asp:LinkButton ID="LB_SessionStats" runat="server" PostBackUrl="~/sessionstats.aspx?mode=4" CssClass="lnkbtn">Session Statistics</asp:LinkButton>
            <asp:LinkButton ID="LB_SessionStats_Charts" runat="server" PostBackUrl="~/sessionstats_charts.aspx?mode=4" CssClass="lnkbtn">Session Charts</asp:LinkButton>
            <asp:LinkButton ID="LB_TraversalReport" runat="server" PostBackUrl="~/contenttraversal.aspx?mode=4" CssClass="lnkbtn">Traversal Report</asp:LinkButton>
            <asp:LinkButton ID="LB_PrintStats_Charts" runat="server" PostBackUrl="~/printed_charts.aspx?mode=4" CssClass="lnkbtn">Print Charts</asp:LinkButton>
            <asp:LinkButton ID="LB_SessionPageList" runat="server" PostBackUrl="~/SessionPageListReport.aspx?mode=4" CssClass="lnkbtn">Session Page List</asp:LinkButton>
            <asp:LinkButton ID="LB_KioskUsageOverviewReport" runat="server" PostBackUrl="~/KioskUsageOverviewReport.aspx?mode=4" CssClass="lnkbtn">Kiosk Usage Overview</asp:LinkButton>
            <asp:LinkButton ID="LB_KioskMonthlyComparisonReport" runat="server" PostBackUrl="~/KioskMonthComparisonReport.aspx?mode=4" CssClass="lnkbtn">Monthly Comparison</asp:LinkButton>
            <asp:LinkButton ID="LB_DatabaseInformationReport" runat="server" PostBackUrl="~/database_information_perkiosk.aspx?mode=4" CssClass="lnkbtn">Database Information</asp:LinkButton>
            <asp:LinkButton ID="LB_AppLogReport" runat="server" PostBackUrl="~/AppLogReport.aspx?mode=4" CssClass="lnkbtn">Application Log</asp:LinkButton>
            <asp:Repeater ID="rptAddonReports" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("kioskmgmt", 0) %>'>
                <ItemTemplate>
                    <asp:HyperLink ID="lnkAddon" runat="server" CssClass="lnkbtn" Enabled='<%# Eval("Enabled") %>'
                        NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink>
                </ItemTemplate>
            </asp:Repeater>
        </asp:View>
        <asp:View ID="View_Utilities" runat="server" OnActivate="View_Utilities_Activate">
            <asp:LinkButton ID="btnKioskSettings" runat="server" PostBackUrl="~/kiosk_settings.aspx" CssClass="lnkbtn">Kiosk Settings</asp:LinkButton>
            <asp:LinkButton ID="btnKioskContent" runat="server" PostBackUrl="~/contentmgmt.aspx?mode=1" CssClass="lnkbtn">Content Management</asp:LinkButton>
            <asp:LinkButton ID="btnKioskContentAudit" runat="server" PostBackUrl="~/fileauditconfig.aspx?mode=4" CssClass="lnkbtn">Content Audit</asp:LinkButton>
            <asp:LinkButton ID="btnChngKskProj" runat="server" PostBackUrl="~/changekioskproject.aspx" CssClass="lnkbtn">Change Project</asp:LinkButton>
            <asp:LinkButton ID="LB_KioskNotifications" runat="server" PostBackUrl="~/kiosknotifications.aspx?mode=4" CssClass="lnkbtn">Notifications</asp:LinkButton>
            <asp:LinkButton ID="LB_PushNotify" runat="server" PostBackUrl="~/mobilepushnotifications.aspx?mode=4" CssClass="lnkbtn">Push Notifications</asp:LinkButton>
            <asp:LinkButton ID="LB_SrvrCmdMgmt" runat="server" PostBackUrl="~/server_cmd_mgmt.aspx?mode=4" CssClass="lnkbtn">Server Commands</asp:LinkButton>
            <asp:LinkButton ID="LB_SysCmdMgmt" runat="server" PostBackUrl="~/syscmdmgmt.aspx?mode=4" CssClass="lnkbtn">System Commands</asp:LinkButton>
            <asp:LinkButton ID="LB_KioskFailureMgr" runat="server" PostBackUrl="~/failuremgr.aspx?mode=4" CssClass="lnkbtn">Failure Management</asp:LinkButton>
            <asp:LinkButton ID="LB_QuietHours" runat="server" PostBackUrl="~/quietHours.aspx?mode=4" CssClass="lnkbtn">Quiet Hours</asp:LinkButton>
            <asp:LinkButton ID="LB_MTBFKioskComponents" runat="server" PostBackUrl="~/MTBFKioskComponents.aspx?mode=4" CssClass="lnkbtn">MTBF Components</asp:LinkButton>
            <asp:Repeater ID="rptAddonUtils" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("kioskmgmt", 1) %>'>
                <ItemTemplate>
                    <asp:HyperLink ID="lnkAddon" runat="server" CssClass="lnkbtn" Enabled='<%# Eval("Enabled") %>'
                        NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink>
                </ItemTemplate>
            </asp:Repeater>
        </asp:View>
        <asp:View ID="View_History" runat="server" OnActivate="View_History_Activate">
            <asp:LinkButton ID="LinkButton1" runat="server" PostBackUrl="~/kiosk_update_hist.aspx" CssClass="lnkbtn">Content Update History</asp:LinkButton>
            <asp:LinkButton ID="LinkButton2" runat="server" PostBackUrl="~/syscmd_hist.aspx" CssClass="lnkbtn">System Command History</asp:LinkButton>
            <asp:LinkButton ID="LinkButton3" runat="server" PostBackUrl="~/srvrcmd_hist.aspx" CssClass="lnkbtn">Server Command History</asp:LinkButton>
            <asp:LinkButton ID="LinkButton4" runat="server" PostBackUrl="~/kiosk_statsupload_hist.aspx" CssClass="lnkbtn">Statistics Upload History</asp:LinkButton>
            <asp:LinkButton ID="LB_KioskHistory" runat="server" PostBackUrl="~/KioskHistoryReport.aspx?mode=4" CssClass="lnkbtn">Kiosk History</asp:LinkButton>
            <asp:Repeater ID="rptAddonHist" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("kioskmgmt", 2) %>'>
                <ItemTemplate>
                    <asp:HyperLink ID="lnkAddon" runat="server" CssClass="lnkbtn" Enabled='<%# Eval("Enabled") %>'
                        NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink>
                </ItemTemplate>
            </asp:Repeater>
        </asp:View>
    </asp:MultiView>
</asp:Content>
