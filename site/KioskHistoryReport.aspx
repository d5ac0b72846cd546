<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="KioskHistoryReport" Title="DormeRo Server Console - Kiosk History Report" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="Ctrl_headertextpanel1" runat="server" />
    <h2>Kiosk History Report</h2>
    <uc:ReturnToMenu ID="CtrlReturnToMenu1" runat="server" />
    <p>Events: <asp:DropDownList ID="ddl_event_type" runat="server">
            <asp:ListItem Value="0" Text="All" />
            <asp:ListItem Value="1" Text="Move" />
            <asp:ListItem Value="2" Text="Rename" />
            <asp:ListItem Value="3" Text="Revision Change" />
            <asp:ListItem Value="4" Text="Download" />
        </asp:DropDownList>
        <asp:Label ID="lblStartDateTimespan" runat="server" Text="From" /> <uc:DatePicker ID="dpStartDateTimespan" runat="server" />
        <asp:Label ID="lblEndDateTimespan" runat="server" Text="to" /> <uc:DatePicker ID="dpEndDateTimespan" runat="server" /></p>
    <uc:kbutton ID="btnViewReport" runat="server" Text="View Report" OnClick="btnViewReport_Click" />
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
    <asp:Label ID="lblNoSessionData" runat="server" CssClass="nodata" Text="No kiosk history in this period." />
    <asp:GridView ID="gvStats" runat="server" AutoGenerateColumns="false" AllowPaging="true"
        OnRowDataBound="gvStats_RowDataBound" OnDataBound="gvStats_DataBound" OnRowCommand="gvStats_RowCommand" OnPageIndexChanging="gvStats_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="kiosk_id" HeaderText="ID" />
            <asp:BoundField DataField="action" HeaderText="Action" />
            <asp:BoundField DataField="timestamp" HeaderText="Time" />
            <asp:BoundField DataField="old_project" HeaderText="Old Project" />
            <asp:BoundField DataField="new_project" HeaderText="New Project" />
            <asp:BoundField DataField="old_kiosk_name" HeaderText="Old Kiosk" />
            <asp:BoundField DataField="new_kiosk_name" HeaderText="New Kiosk" />
            <asp:BoundField DataField="old_unit_name" HeaderText="Old Unit" />
            <asp:BoundField DataField="new_unit_name" HeaderText="New Unit" />
            <asp:BoundField DataField="old_cur_rev_no_site" HeaderText="Old Site Rev." />
            <asp:BoundField DataField="new_cur_rev_no_site" HeaderText="New Site Rev." />
            <asp:BoundField DataField="old_download_rev_no_site" HeaderText="Old Site Download Rev." />
            <asp:BoundField DataField="new_download_rev_no_site" HeaderText="New Site Download Rev." />
            <asp:BoundField DataField="old_cur_rev_no_project" HeaderText="Old Project Rev." />
            <asp:BoundField DataField="new_cur_rev_no_project" HeaderText="New Project Rev." />
            <asp:BoundField DataField="old_download_rev_no_project" HeaderText="Old Project Download Rev." />
            <asp:BoundField DataField="new_download_rev_no_project" HeaderText="New Project Download Rev." />
            <asp:BoundField DataField="old_cur_rev_no_kiosk" HeaderText="Old Kiosk Rev." />
            <asp:BoundField DataField="new_cur_rev_no_kiosk" HeaderText="New Kiosk Rev." />
            <asp:BoundField DataField="old_download_rev_no_kiosk" HeaderText="Old Kiosk Download Rev." />
            <asp:BoundField DataField="new_download_rev_no_kiosk" HeaderText="New Kiosk Download Rev." />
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
