<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kioskduplicates" Title="DormeRo Server Console - Kiosk Duplicates" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>Kiosk Duplicates</h2>
    <asp:GridView ID="gvDuplicates" runat="server" AutoGenerateColumns="false" CssClass="GridStatus">
        <Columns>
            <asp:BoundField DataField="site_name" HeaderText="Site" />
            <asp:BoundField DataField="kiosk_name" HeaderText="Kiosk" />
            <asp:BoundField DataField="unit_name" HeaderText="Unit" />
            <asp:BoundField DataField="cnt" HeaderText="Count" />
        </Columns>
        <EmptyDataTemplate>No two kiosks of a site share a kiosk and unit name.</EmptyDataTemplate>
    </asp:GridView>
</asp:Content>
