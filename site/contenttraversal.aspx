<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="contenttraversal" Title="DormeRo Server Console - Content Traversal" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2>Content Traversal</h2>
    <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <p><asp:Label ID="lblStartDate" runat="server" Text="From" /> <uc:DatePicker ID="dpStartDate" runat="server" />
        <asp:Label ID="lblEndDate" runat="server" Text="to" /> <uc:DatePicker ID="dpEndDate" runat="server" />
        <asp:Label ID="LabelTSType" runat="server" Text="Times:" /> <asp:DropDownList ID="ddlTimestampType" runat="server" /></p>
    <p><asp:Label ID="lblRouteSize" runat="server" Text="Pages per route:" /> <igtxt:WebNumericEdit ID="numRouteSize" runat="server" DataMode="Int" MinValue="1" />
        <asp:Label ID="lblMaxRoutes" runat="server" Text="Routes shown:" /> <igtxt:WebNumericEdit ID="numMaxRoutes" runat="server" DataMode="Int" MinValue="1" />
        <asp:CheckBox ID="chkUseQueryStrings" runat="server" Text="Tell pages apart by their query strings" /></p>
    <uc:kbutton ID="btnViewReport" runat="server" Text="View Report" OnClick="btnViewReport_Click" />
    <asp:Label ID="lblNoData" runat="server" CssClass="nodata" Text="No route was travelled in this period." />
    <asp:Repeater ID="rptOuter" runat="server" OnItemDataBound="rptOuter_ItemDataBound">
        <ItemTemplate>
            <asp:GridView ID="gvRoute" runat="server" AutoGenerateColumns="true" CssClass="route" />
        </ItemTemplate>
    </asp:Repeater>
</asp:Content>
