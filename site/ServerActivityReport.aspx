<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="ServerActivityReport" Title="DormeRo Server Console - Server Activity Report" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="Ctrl_headertextpanel1" runat="server" />
    <h2>Server Activity Report</h2>
    <p>From <uc:DatePicker ID="dpStartDateTimespan" runat="server" /> to <uc:DatePicker ID="dpEndDateTimespan" runat="server" /></p>
    <uc:kbutton ID="btnViewReport" runat="server" Text="View Report" OnClick="btnViewReport_Click" />
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
    <asp:Label ID="lblNoSessionData" runat="server" CssClass="nodata" Text="The server received nothing from the kiosks of this site in this period." />
    <asp:GridView ID="gvStats" runat="server" AutoGenerateColumns="false" AllowPaging="true"
        OnRowDataBound="gvStats_RowDataBound" OnDataBound="gvStats_DataBound" OnRowCommand="gvStats_RowCommand" OnPageIndexChanging="gvStats_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="site_name" HeaderText="Site" />
            <asp:BoundField DataField="Project" HeaderText="Project" />
            <asp:BoundField DataField="kiosk_name" HeaderText="Kiosk" />
            <asp:BoundField DataField="unit_name" HeaderText="Unit" />
            <asp:BoundField DataField="cnt" HeaderText="Records received" />
        </Columns>
        <PagerTemplate>
            <asp:LinkButton ID="btnFirstPage" runat="server" CommandName="Page" CommandArgument="First" Text="First" />
            <asp:LinkButton ID="btnPrevPage" runat="server" CommandName="Page" CommandArgument="Prev" Text="Previous" />
            Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
            <asp:Label ID="lblPageCount" runat="server" />
            <asp:LinkButton ID="btnNextPage" runat="server" CommandName="Page" CommandArgument="Next" Text="Next" />
            <asp:LinkButton ID="btnLastPage" runat="server" CommandName="Page" CommandArgument="Last" Text="Last" />
            <asp:Label ID="lblPageSize" runat="server" Text="Rows per page:" />
            <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_SelectedIndexChanged">
                <asp:ListItem Value="15">15</asp:ListItem>
                <asp:ListItem Value="25">25</asp:ListItem>
                <asp:ListItem Value="50">50</asp:ListItem>
                <asp:ListItem Value="100">100</asp:ListItem>
            </asp:DropDownList>
        </PagerTemplate>
    </asp:GridView>
</asp:Content>
