<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="MTBFComponentStatusReport" Title="DormeRo Server Console - MTBF Component Status" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>MTBF Component Status</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:Button ID="btnViewReport" runat="server" Text="Refresh" OnClick="btnViewReport_Click" />
    <h3><asp:Label ID="lblCurrent" runat="server" /></h3>
    <asp:GridView ID="gvCurrent" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvCurrent_RowDataBound" EmptyDataText="No MTBF components.">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="Component" />
            <asp:BoundField DataField="Serial" HeaderText="Serial" Visible="false" />
            <asp:BoundField DataField="CurrentTime" HeaderText="Running Time (s)" />
            <asp:BoundField DataField="WarnTime" HeaderText="Warning (s)" />
            <asp:BoundField DataField="ErrTime" HeaderText="Error (s)" />
            <asp:TemplateField HeaderText="Status">
                <ItemTemplate><asp:Label ID="lblCurrStat" runat="server" Text="OK" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <h3><asp:Label ID="lblHistorical" runat="server" /></h3>
    <asp:GridView ID="gvHistorical" runat="server" AutoGenerateColumns="false" EmptyDataText="No replaced or removed components.">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="Component" />
            <asp:BoundField DataField="MinTime" HeaderText="Shortest (s)" />
            <asp:BoundField DataField="AVGTime" HeaderText="Average (s)" />
            <asp:BoundField DataField="MaxTime" HeaderText="Longest (s)" />
        </Columns>
    </asp:GridView>
</asp:Content>
