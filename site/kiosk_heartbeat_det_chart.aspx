<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosk_heartbeat_det_chart" Title="DormeRo Server Console - Heartbeat Details Chart" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp1" runat="server" />
    <h2>Heartbeat Details Chart</h2>
    <p>Show: <asp:DropDownList ID="ddlReportMode" runat="server" DataTextField="Text" DataValueField="Value" AutoPostBack="true" OnSelectedIndexChanged="ddlReportMode_SelectedIndexChanged" />
        Start Date: <uc:DatePicker ID="dpStartDate" runat="server" />
        End Date: <uc:DatePicker ID="dpEndDate" runat="server" />
        Times: <asp:DropDownList ID="ddlTimestampType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTimestampType_SelectedIndexChanged" />
        <uc:kbutton ID="btnShow" runat="server" Text="Show" /></p>
    <igchart:UltraChart ID="ucMainChart" runat="server" Width="800" Height="400" />
</asp:Content>
