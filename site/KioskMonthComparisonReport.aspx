<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="KioskMonthComparisonReport" Title="DormeRo Server Console - Kiosk Month Comparison Report" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="Ctrl_headertextpanel1" runat="server" />
    <h2>Kiosk Month Comparison Report</h2>
    <p>First period from <uc:DatePicker ID="dpStartDateTimespan1" runat="server" /> to <uc:DatePicker ID="dpEndDateTimespan1" runat="server" /></p>
    <p>Second period from <uc:DatePicker ID="dpStartDateTimespan2" runat="server" /> to <uc:DatePicker ID="dpEndDateTimespan2" runat="server" /></p>
    <p>Times: <asp:DropDownList ID="ddlTimestampType" runat="server" />
        Sessions of at least <igtxt:WebNumericEdit ID="numMinPages" runat="server" DataMode="Int" MinValue="0" /> pages</p>
    <uc:kbutton ID="btnViewReport" runat="server" Text="View Report" OnClick="btnViewReport_Click" />
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
    <asp:Label ID="lblNoSessionData" runat="server" CssClass="nodata" Text="No kiosk to report on." />
    <h4 id="h4Totals" runat="server">Totals</h4>
    <asp:GridView ID="gvStatsTotal" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="T1sessionCnt" HeaderText="Sessions (first period)" />
            <asp:BoundField DataField="T1pageCnt" HeaderText="Pages (first period)" />
            <asp:BoundField DataField="T2sessionCnt" HeaderText="Sessions (second period)" />
            <asp:BoundField DataField="T2pageCnt" HeaderText="Pages (second period)" />
        </Columns>
    </asp:GridView>
    <h4 id="h4Stats" runat="server">Kiosks</h4>
    <asp:GridView ID="gvStats" runat="server" AutoGenerateColumns="false" AllowPaging="true"
        OnRowDataBound="gvStats_RowDataBound" OnDataBound="gvStats_DataBound" OnRowCommand="gvStats_RowCommand" OnPageIndexChanging="gvStats_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="project" HeaderText="Project" />
            <asp:BoundField DataField="kiosk_name" HeaderText="Kiosk" />
            <asp:BoundField DataField="unit_name" HeaderText="Unit" />
            <asp:BoundField DataField="T1sessionCnt" HeaderText="Sessions (first period)" />
            <asp:BoundField DataField="T1pageCnt" HeaderText="Pages (first period)" />
            <asp:BoundField DataField="T2sessionCnt" HeaderText="Sessions (second period)" />
            <asp:BoundField DataField="T2pageCnt" HeaderText="Pages (second period)" />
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
