<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="MTBFDeviceOverview" Title="DormeRo Server Console - MTBF Device Overview" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>MTBF Device Overview</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <uc:ReturnToMenu ID="CtrlReturnToMenu1" runat="server" />
    <p><asp:CheckBox ID="chkShowCurrentOnly" runat="server" Text="Show current devices only" Checked="true" AutoPostBack="true" /></p>
    <asp:GridView ID="gvCurrent" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvCurrent_RowDataBound" EmptyDataText="No MTBF devices.">
        <Columns>
            <asp:BoundField DataField="KioskDisplayName" HeaderText="Kiosk" />
            <asp:BoundField DataField="Name" HeaderText="Component" />
            <asp:BoundField DataField="Description" HeaderText="Description" />
            <asp:BoundField DataField="Serial" HeaderText="Serial" />
            <asp:BoundField DataField="CurrentTime" HeaderText="Running Time (s)" />
            <asp:BoundField DataField="InTS" HeaderText="Date In" />
            <asp:BoundField DataField="OutTS" HeaderText="Date Out" />
        </Columns>
    </asp:GridView>
</asp:Content>
