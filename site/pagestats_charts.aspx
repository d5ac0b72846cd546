<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="pagestats_charts" Title="DormeRo Server Console - Page Statistics Charts" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp1" runat="server" />
    <h2>Page Statistics Charts</h2>
    <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <asp:RadioButtonList ID="rblReportType" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblReportType_SelectedIndexChanged">
        <asp:ListItem Value="0" Selected="True">Page Hits Per Day</asp:ListItem>
        <asp:ListItem Value="1">Page Hits Per Hour</asp:ListItem>
        <asp:ListItem Value="2">Compare Page Hits Per Day</asp:ListItem>
        <asp:ListItem Value="3">Compare Page Hits Per Hour</asp:ListItem>
    </asp:RadioButtonList>
    <p><asp:Label ID="lblStartDate" runat="server" Text="Start Date:" /> <uc:DatePicker ID="dpStartDate" runat="server" />
        <asp:Label ID="lblEndDate" runat="server" Text="End Date:" /> <uc:DatePicker ID="dpEndDate" runat="server" />
        <asp:Label ID="LabelTSType" runat="server" Text="Times:" />
        <asp:DropDownList ID="ddlTimestampType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTimestampType_SelectedIndexChanged" /></p>
    <asp:Panel ID="pnlCompareDates" runat="server" Visible="false">
        <p>Compare with: <asp:Label ID="lblStartDate2" runat="server" Text="Start Date:" /> <uc:DatePicker ID="dpStartDate2" runat="server" />
            <asp:Label ID="lblEndDate2" runat="server" Text="End Date:" /> <uc:DatePicker ID="dpEndDate2" runat="server" /></p>
    </asp:Panel>
    <uc:kbutton ID="btnShow" runat="server" Text="Show" />
    <igchart:UltraChart ID="ucDayChart" runat="server" Width="800" Height="400" />
</asp:Content>
