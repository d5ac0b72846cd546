<%@ Control Language="C#" Inherits="GridViewPager" %>
<div class="gridviewpager">
    <asp:LinkButton ID="btnFirstPage" runat="server" CausesValidation="false" OnClick="btnFirstPage_Click">First</asp:LinkButton>
    <asp:LinkButton ID="btnPrevPage" runat="server" CausesValidation="false" OnClick="btnPrevPage_Click">Previous</asp:LinkButton>
    Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
    <asp:Label ID="lblPageCount" runat="server" />
    <asp:LinkButton ID="btnNextPage" runat="server" CausesValidation="false" OnClick="btnNextPage_Click">Next</asp:LinkButton>
    <asp:LinkButton ID="btnLastPage" runat="server" CausesValidation="false" OnClick="btnLastPage_Click">Last</asp:LinkButton>
    <asp:Label ID="lblPageSize" runat="server" Text="Rows per page:" />
    <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_SelectedIndexChanged">
        <asp:ListItem Value="10">10</asp:ListItem>
        <asp:ListItem Value="25">25</asp:ListItem>
        <asp:ListItem Value="50">50</asp:ListItem>
        <asp:ListItem Value="100">100</asp:ListItem>
        <asp:ListItem Value="1000000">All</asp:ListItem>
    </asp:DropDownList>
</div>
