<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="overviewreport" Title="DormeRo Server Console - Overview Report" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2>Overview Report</h2>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntogrpmenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
    <asp:Label ID="lblNoKiosks" runat="server" CssClass="nodata" Text="There are no kiosks to report on." />
    <asp:GridView ID="gvOverView" runat="server" AutoGenerateColumns="false" AllowPaging="true"
        OnRowDataBound="gvOverView_RowDataBound" OnDataBound="gvOverView_DataBound" OnRowCommand="gvOverView_RowCommand" OnPageIndexChanging="gvOverView_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="project_name" HeaderText="Project" />
            <asp:BoundField DataField="kiosk_name" HeaderText="Kiosk" />
            <asp:BoundField DataField="unit_name" HeaderText="Unit" />
            <asp:BoundField DataField="current_rev" HeaderText="Curr. Rev." />
            <asp:BoundField DataField="new_rev" HeaderText="New Rev." />
            <asp:BoundField DataField="last_update" HeaderText="Last Update" />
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
