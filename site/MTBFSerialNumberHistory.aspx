<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="MTBFSerialNumberHistory" Title="DormeRo Server Console - MTBF Serial Number History" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>MTBF Serial Number History</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <uc:ReturnToMenu ID="CtrlReturnToMenu1" runat="server" />
    <p>Component type: <asp:DropDownList ID="ddlDeviceName" runat="server" />
        Serial contains: <asp:TextBox ID="txtSerialNum" runat="server" />
        In service less than: <asp:DropDownList ID="ddlMonthsInService" runat="server">
            <asp:ListItem Value="" Text="(any time)" /><asp:ListItem Value="3" Text="3 months" /><asp:ListItem Value="6" Text="6 months" /><asp:ListItem Value="12" Text="12 months" /><asp:ListItem Value="24" Text="24 months" />
        </asp:DropDownList>
        <uc:kbutton ID="btnViewReport" runat="server" Text="View" OnClick="btnViewReport_Click" /></p>
    <asp:Label ID="lblNoDevices" runat="server" Visible="false" Text="This site has no MTBF component types." />
    <h3><asp:Label ID="lblCurrent" runat="server" /></h3>
    <asp:GridView ID="gvCurrent" runat="server" AutoGenerateColumns="false" EmptyDataText="No components match.">
        <Columns>
            <asp:BoundField DataField="KioskDisplayName" HeaderText="Kiosk" />
            <asp:BoundField DataField="Name" HeaderText="Component" />
            <asp:BoundField DataField="Serial" HeaderText="Serial" />
            <asp:BoundField DataField="CurrentTime" HeaderText="Running Time (s)" />
            <asp:BoundField DataField="InTS" HeaderText="In Service" />
            <asp:BoundField DataField="OutTS" HeaderText="Taken Out" />
        </Columns>
    </asp:GridView>
</asp:Content>
