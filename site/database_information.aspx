<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="database_information" Title="DormeRo Server Console - Database Information" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="Ctrl_headertextpanel1" runat="server" />
    <h2>Database Information</h2>
    <p><asp:Label ID="lb_version" runat="server" /></p>
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
    <asp:Label ID="lblNoSessionData" runat="server" CssClass="nodata" Visible="false" Text="The database information could not be read." />
    <asp:GridView ID="gvDatabaseLogSizesMSSQL" runat="server" />
    <asp:GridView ID="gvDatabaseSizesMSSQL" runat="server" />
    <asp:GridView ID="gvDatabaseSizesMySQL" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="name" HeaderText="Table" />
            <asp:BoundField DataField="rows" HeaderText="Rows" />
        </Columns>
    </asp:GridView>
</asp:Content>
