<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosk_heartbeat_chart" Title="DormeRo Server Console - Heartbeat Timeline" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp1" runat="server" />
    <h2><asp:Label ID="lbl_title" runat="server" Text="Heartbeat Timeline" /></h2>
    <asp:LinkButton ID="btnReturnToKioskMenu" runat="server" PostBackUrl="~/kioskmgmt.aspx">Return to Kiosk Menu</asp:LinkButton>
    <p><asp:Label ID="lblStartDate" runat="server" Text="Start Date:" /> <uc:DatePicker ID="dpStartDate" runat="server" />
        <asp:Label ID="lblEndDate" runat="server" Text="End Date:" /> <uc:DatePicker ID="dpEndDate" runat="server" />
        <asp:Label ID="LabelTSType" runat="server" Text="Times:" />
        <asp:DropDownList ID="ddlTimestampType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTimestampType_SelectedIndexChanged" />
        <uc:kbutton ID="btnShow" runat="server" Text="Show" /></p>
    <igchart:UltraChart ID="ucMainChart" runat="server" Width="800" Height="400" />
</asp:Content>
