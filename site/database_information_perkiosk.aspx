<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="databaseInformationPerKiosk" Title="DormeRo Server Console - Database Information per Kiosk" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="Ctrl_headertextpanel1" runat="server" />
    <h2>Database Information per Kiosk</h2>
    <asp:LinkButton ID="btnReturnToServerMenu" runat="server" PostBackUrl="~/servermgmt.aspx">Return to Server Menu</asp:LinkButton>
    <asp:LinkButton ID="btnReturnToKioskMenu" runat="server" PostBackUrl="~/kioskmgmt.aspx">Return to Kiosk Menu</asp:LinkButton>
    <asp:LinkButton ID="btnReturnToSiteMenu" runat="server" PostBackUrl="~/sitemgmt.aspx">Return to Site Menu</asp:LinkButton>
    <asp:LinkButton ID="btnReturnToProjectMenu" runat="server" PostBackUrl="~/projectmgmt.aspx">Return to Project Menu</asp:LinkButton>
    <asp:LinkButton ID="btnReturnToGroupMenu" runat="server" PostBackUrl="~/groupview.aspx">Return to Group Menu</asp:LinkButton>
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
    <asp:Label ID="lblNoSessionData" runat="server" CssClass="nodata" Visible="false" Text="There are no kiosks to report on." />
    <div id="divTotals" runat="server">
        <h4>Totals</h4>
        <asp:GridView ID="gvStatsTotal" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="tbl_kiosk_events" HeaderText="Events" />
                <asp:BoundField DataField="tbl_status_hist" HeaderText="Status History" />
                <asp:BoundField DataField="tbl_status_hist_det" HeaderText="Status Details" />
                <asp:BoundField DataField="tbl_heartbeat" HeaderText="Heartbeats" />
                <asp:BoundField DataField="tbl_kiosk_stats_master" HeaderText="Sessions" />
                <asp:BoundField DataField="tbl_kiosk_stats_det" HeaderText="Session Pages" />
            </Columns>
        </asp:GridView>
    </div>
    <div id="perKioskID" runat="server">
        <h4>Kiosks</h4>
        <asp:GridView ID="gvStats" runat="server" AutoGenerateColumns="false" AllowPaging="true"
            OnRowDataBound="gvStats_RowDataBound" OnDataBound="gvStats_DataBound" OnRowCommand="gvStats_RowCommand" OnPageIndexChanging="gvStats_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="kiosk_name" HeaderText="Kiosk" />
                <asp:BoundField DataField="unit_name" HeaderText="Unit" />
                <asp:BoundField DataField="tbl_kiosk_events" HeaderText="Events" />
                <asp:BoundField DataField="tbl_status_hist" HeaderText="Status History" />
                <asp:BoundField DataField="tbl_status_hist_det" HeaderText="Status Details" />
                <asp:BoundField DataField="tbl_heartbeat" HeaderText="Heartbeats" />
                <asp:BoundField DataField="tbl_kiosk_stats_master" HeaderText="Sessions" />
                <asp:BoundField DataField="tbl_kiosk_stats_det" HeaderText="Session Pages" />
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
    </div>
</asp:Content>
