<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosk_statsupload_hist" Title="DormeRo Server Console - Statistics Upload History" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>Statistics Upload History</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:LinkButton ID="lb_returntomenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Management</asp:LinkButton>
    <uc:UserJournal ID="cujJournal" runat="server" />
    <p>From <uc:DatePicker ID="dpStartDate" runat="server" /> to <uc:DatePicker ID="dpEndDate" runat="server" /></p>
    <uc:kbutton ID="btnViewResults" runat="server" Text="View" OnClick="btnViewResults_Click" />
    <asp:GridView ID="gvStatsUploadHist" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" AllowPaging="true"
        OnRowDataBound="gvStatsUploadHist_RowDataBound" OnDataBound="gvStatsUploadHist_DataBound" OnRowCommand="gvStatsUploadHist_RowCommand" OnPageIndexChanging="gvStatsUploadHist_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="SessionBegin" HeaderText="Session Begin" />
            <asp:BoundField DataField="SessionEnd" HeaderText="Session End" />
            <asp:BoundField DataField="Duration" HeaderText="Duration (s)" />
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
        <EmptyDataTemplate>No statistics were uploaded by this kiosk in this period.</EmptyDataTemplate>
    </asp:GridView>
</asp:Content>
