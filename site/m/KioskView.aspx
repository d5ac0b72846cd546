<%@ Page Language="C#" MasterPageFile="~/m/LORNETIXMobile.master" Inherits="m_KioskView" Title="DormeRo Server Mobile Console - Kiosk" %>
<%@ Register TagPrefix="m" TagName="TabContainer" Src="~/m/controls/TabContainer.ascx" %>
<%@ Register TagPrefix="m" TagName="TabControl" Src="~/m/controls/TabControl.ascx" %>
<%@ Register TagPrefix="m" TagName="List" Src="~/m/controls/List.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="MainForm" runat="server">
    <m:TabContainer ID="tcTabs" runat="server">
        <m:TabControl ID="tabOverview" runat="server" Text="Overview">
            <ul class="dash">
                <li id="liKioskStatus" runat="server"><span class="l">Status:</span> <asp:Literal ID="litKioskStatus" runat="server" /></li>
                <li><span class="l">Last Heartbeat:</span> <asp:Literal ID="litLastHB" runat="server" /></li>
                <li><span class="l">Memory Load:</span> <asp:Literal ID="litMemLoad" runat="server" /></li>
                <li><span class="l">Up Time:</span> <asp:Literal ID="litUpTime" runat="server" /></li>
                <li><span class="l">Page Hits Today:</span> <asp:Literal ID="litPageHits" runat="server" /></li>
                <li><span class="l">Sessions Today:</span> <asp:Literal ID="litSessions" runat="server" /></li>
                <li><span class="l">Total Session Time:</span> <asp:Literal ID="litTotalStats" runat="server" /></li>
                <li><span class="l">Last Content Update:</span> <asp:Literal ID="litLastUpdate" runat="server" /></li>
                <li><span class="l">Last Statistics Upload:</span> <asp:Literal ID="litLastStats" runat="server" /></li>
            </ul>
        </m:TabControl>
        <m:TabControl ID="tabEvents" runat="server" Text="Event Log">
            <asp:DropDownList ID="ddlEvtLog" runat="server" AutoPostBack="true" />
            <m:List ID="lEvents" runat="server" OnListItemDataBound="lEvents_ListItemDataBound" OnPageIndexChanged="lEvents_PageIndexChanged" />
        </m:TabControl>
    </m:TabContainer>
</asp:Content>
