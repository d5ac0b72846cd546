<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosk_status_hist" Title="DormeRo Server Console - Status History" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="Status History" /> <asp:HyperLink ID="rssLink" runat="server" Text="RSS" /></h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:LinkButton ID="btnReturnToKioskMenu" runat="server" CausesValidation="false" PostBackUrl="~/kioskmgmt.aspx">Return to Kiosk Management</asp:LinkButton>
    <uc:UserJournal ID="cujJournal" runat="server" />
    <uc:StatusResetSelector ID="csrsResetKiosks" runat="server" Mode="Kiosk" OnStatusChangeSuccessful="csrsResetKiosks_StatusChangeSuccessful" />
    <asp:GridView ID="HistoryGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="GridStatus"
        OnRowDataBound="HistoryGrid_RowDataBound" OnDataBound="HistoryGrid_DataBound" OnRowCommand="HistoryGrid_RowCommand" OnPageIndexChanging="HistoryGrid_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="status_timestamp" HeaderText="Time" />
            <asp:BoundField DataField="severity_level" HeaderText="Status (0 OK, 1 Warning, 2 Error)" />
            <asp:BoundField DataField="manual_change" HeaderText="Reset by Hand" />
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
        <EmptyDataTemplate>No status changes for this kiosk.</EmptyDataTemplate>
    </asp:GridView>
</asp:Content>
