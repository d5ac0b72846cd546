<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="custompropertyreport" Title="DormeRo Server Console - Kiosk Property Report" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2>Kiosk Property Report</h2>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <h4>Kiosk properties</h4>
    <asp:CheckBoxList ID="cblKioskProps" runat="server" RepeatColumns="3">
        <asp:ListItem Value="site_name">Site</asp:ListItem>
        <asp:ListItem Value="project_name">Project</asp:ListItem>
        <asp:ListItem Value="kiosk_name">Kiosk Name</asp:ListItem>
        <asp:ListItem Value="unit_name">Unit Name</asp:ListItem>
        <asp:ListItem Value="last_hb">Last Heartbeat</asp:ListItem>
        <asp:ListItem Value="site_revs">Site Revisions</asp:ListItem>
        <asp:ListItem Value="proj_revs">Project Revisions</asp:ListItem>
        <asp:ListItem Value="kiosk_revs">Kiosk Revisions</asp:ListItem>
        <asp:ListItem Value="last_je">Last Journal Entry</asp:ListItem>
        <asp:ListItem Value="server_comm_disabled">Server Access</asp:ListItem>
        <asp:ListItem Value="cont_update_time">Content Update Session</asp:ListItem>
        <asp:ListItem Value="dormero_rev">DormeRo Version</asp:ListItem>
    </asp:CheckBoxList>
    <h4>Custom properties</h4>
    <asp:CheckBoxList ID="cblCustomProps" runat="server" DataTextField="Name" DataValueField="NameID" />
    <asp:Label ID="lblNoProps" runat="server" CssClass="nodata" Text="The kiosks of this site have no custom properties." />
    <p><uc:kbutton ID="btnSelectAll" runat="server" Text="Select All" OnClick="btnSelectAll_Click" />
        <uc:kbutton ID="btnSelectNone" runat="server" Text="Select None" OnClick="btnSelectNone_Click" /></p>
    <uc:kbutton ID="btnViewReport" runat="server" Text="View Report" OnClick="btnViewReport_Click" />
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
</asp:Content>
