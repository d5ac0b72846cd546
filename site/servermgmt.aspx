<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="ServerMgmt" Title="DormeRo Server Console - Server Management" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <div class="tabs">
        <asp:LinkButton ID="tabServerManagement" runat="server" CssClass="tab_Server" CausesValidation="false" OnClick="tabServerManagement_Click">Server Management</asp:LinkButton>
        <asp:LinkButton ID="tabServerReports" runat="server" CssClass="tab_reports" CausesValidation="false" OnClick="tabServerReports_Click">Server Reports</asp:LinkButton>
    </div>
    <asp:MultiView ID="MV_Main" runat="server" OnActiveViewChanged="MV_Main_ActiveViewChanged">
        <asp:View ID="Vw_ServerManagement" runat="server" OnActivate="Vw_ServerManagement_Activate">
            <asp:LinkButton ID="LB_SystemConfiguration" runat="server" CssClass="m_item" PostBackUrl="~/sysconf.aspx">Server Settings and Licenses</asp:LinkButton>
            <asp:HyperLink ID="lnkUsers" runat="server" CssClass="m_item" NavigateUrl="~/usermgmt.aspx">Users</asp:HyperLink>
            <asp:HyperLink ID="lnkRoles" runat="server" CssClass="m_item" NavigateUrl="~/rolemgmt.aspx">Roles</asp:HyperLink>
            <asp:HyperLink ID="lnkCommands" runat="server" CssClass="m_item" NavigateUrl="~/syscmdconfig.aspx">System Commands</asp:HyperLink>
            <asp:Repeater ID="rptAddonMgmt" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("servermgmt", 0) %>'>
                <ItemTemplate><asp:HyperLink ID="lnkAddon" runat="server" CssClass="m_item" Enabled='<%# Eval("Enabled") %>'
                    NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink></ItemTemplate>
            </asp:Repeater>
        </asp:View>
        <asp:View ID="Vw_Reports" runat="server" OnActivate="Vw_Reports_Activate">
            <asp:LinkButton ID="LB_ServerEventLog" runat="server" CssClass="m_item" PostBackUrl="~/eventlogview.aspx">Server Event Log</asp:LinkButton>
            <asp:LinkButton ID="LB_DatabaseInformation" runat="server" CssClass="m_item" PostBackUrl="~/database_information.aspx">Database Information</asp:LinkButton>
            <asp:LinkButton ID="LB_DatabaseInformation_perKiosk" runat="server" CssClass="m_item" PostBackUrl="~/database_information_perkiosk.aspx">Database Information per Kiosk</asp:LinkButton>
            <asp:LinkButton ID="LB_KioskDuplicates" runat="server" CssClass="m_item" PostBackUrl="~/kioskduplicates.aspx">Kiosk Duplicates</asp:LinkButton>
            <asp:Repeater ID="rptAddonReport" runat="server" DataSource='<%# GlobalProperties.Addons.GetMenuItemsForTabDT("servermgmt", 1) %>'>
                <ItemTemplate><asp:HyperLink ID="lnkAddon" runat="server" CssClass="m_item" Enabled='<%# Eval("Enabled") %>'
                    NavigateUrl='<%# "~/navigateaddon.aspx?aid=" + Eval("AddonIndex") + "&mid=" + Eval("MenuItemIndex") %>'><%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></asp:HyperLink></ItemTemplate>
            </asp:Repeater>
        </asp:View>
    </asp:MultiView>
</asp:Content>
