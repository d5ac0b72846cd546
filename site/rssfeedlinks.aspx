<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="FeedLinksPage" Title="DormeRo Server Console - RSS Feed Links" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="RSS Feed Links" /></h2>
    <p><asp:Label ID="lbl_titledetail" runat="server" /></p>
    <ul>
        <li><asp:HyperLink ID="LB_Heartbeat" runat="server" Text="Heartbeat Feed" /></li>
        <li><asp:HyperLink ID="LB_StatusChanges" runat="server" Text="Status Changes Feed" /></li>
        <li><asp:HyperLink ID="LB_StatsSession" runat="server" Text="Session Stats Feed" /></li>
    </ul>
    <p><asp:LinkButton ID="lb_returntokioskmenu" runat="server" Text="Return to Kiosk Menu" Visible="false" OnClick="lb_returntomenu_Click" />
        <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Text="Return to Project Menu" Visible="false" OnClick="lb_returntomenu_Click" />
        <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Text="Return to Group Menu" Visible="false" OnClick="lb_returntomenu_Click" />
        <asp:LinkButton ID="lb_returntositemenu" runat="server" Text="Return to Site Menu" Visible="false" OnClick="lb_returntomenu_Click" /></p>
</asp:Content>
