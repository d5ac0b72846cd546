<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="KioskUsageChart" Title="DormeRo Server Console - Kiosk Usage Chart" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2>Kiosk Usage Chart</h2>
    <uc:ReturnToMenu ID="rtm" runat="server" />
    <p>From <uc:DatePicker ID="dpStartDate" runat="server" /> to <uc:DatePicker ID="dpEndDate" runat="server" />
        Times: <asp:DropDownList ID="ddlTimeMode" runat="server">
            <asp:ListItem Value="2" Text="Kiosk Local Time" />
            <asp:ListItem Value="8" Text="Server Local Time" />
        </asp:DropDownList>
        Show: <asp:DropDownList ID="ddlReportMode" runat="server">
            <asp:ListItem Text="Session Count" />
            <asp:ListItem Text="Page Count" />
            <asp:ListItem Text="Active Hours" />
        </asp:DropDownList></p>
    <p>Kiosks: <uc:KioskPicker ID="kpSelectedKiosks" runat="server" /></p>
    <uc:kbutton ID="btnRunReport" runat="server" Text="Run Report" OnClick="btnRunReport_Click" />
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" Visible="false" OnClick="btnGetCSV_Click" />
    <asp:Chart ID="Chart1" runat="server" Visible="false" Width="800" Height="400">
        <Series><asp:Series Name="Series1" ChartType="Column" /></Series>
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
        <Titles><asp:Title Name="Title1" /></Titles>
    </asp:Chart>
    <asp:Panel ID="pnlData" runat="server" Visible="false">
        <asp:GridView ID="gvData" runat="server" />
    </asp:Panel>
</asp:Content>
