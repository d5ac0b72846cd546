<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="KioskUptimeChart" Title="DormeRo Server Console - Kiosk Uptime Chart" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2>Kiosk Uptime Chart</h2>
    <uc:ReturnToMenu ID="rtm" runat="server" />
    <p>From <uc:DatePicker ID="dpStartDate" runat="server" /> to <uc:DatePicker ID="dpEndDate" runat="server" />
        Times: <asp:DropDownList ID="ddlTimeMode" runat="server">
            <asp:ListItem Value="2" Text="Kiosk Local Time" />
            <asp:ListItem Value="8" Text="Server Local Time" />
        </asp:DropDownList>
        Uptime per: <asp:DropDownList ID="ddlReportMode" runat="server">
            <asp:ListItem Text="Day" />
            <asp:ListItem Text="Week" />
            <asp:ListItem Text="Month" />
        </asp:DropDownList></p>
    <p>Kiosks: <uc:KioskPicker ID="kpSelectedKiosks" runat="server" /></p>
    <uc:kbutton ID="btnRunReport" runat="server" Text="Run Report" OnClick="btnRunReport_Click" />
    <asp:Chart ID="Chart1" runat="server" Visible="false" Width="800" Height="400" OnClick="Chart1_Click">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
        <Titles><asp:Title Name="Title1" /></Titles>
        <Legends><asp:Legend Name="Legend1" /></Legends>
    </asp:Chart>
    <asp:Repeater ID="rptData" runat="server" Visible="false" OnItemDataBound="rptData_ItemDataBound">
        <ItemTemplate>
            <h3><asp:Label ID="lblData" runat="server" /></h3>
            <asp:GridView ID="gvData" runat="server" />
        </ItemTemplate>
    </asp:Repeater>
</asp:Content>
