<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="pagestats" Title="DormeRo Server Console - Page Statistics" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2>Page Statistics</h2>
    <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <p><asp:Label ID="lblStartDate" runat="server" Text="From" /> <uc:DatePicker ID="dpStartDate" runat="server" />
        <asp:Label ID="lblEndDate" runat="server" Text="to" /> <uc:DatePicker ID="dpEndDate" runat="server" />
        <asp:Label ID="LabelTSType" runat="server" Text="Times:" /> <asp:DropDownList ID="ddlTimestampType" runat="server" /></p>
    <p><asp:Label ID="lblCategory" runat="server" Text="Category:" /> <asp:DropDownList ID="ddlCategory" runat="server" />
        <asp:Label ID="lblMode" runat="server" Text="Pages by:" /> <asp:DropDownList ID="ddlMode" runat="server" /></p>
    <uc:kbutton ID="btnViewReport" runat="server" Text="View Report" OnClick="btnViewReport_Click" />
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
    <asp:Label ID="lblNoData" runat="server" CssClass="nodata" Text="No page was shown in this period." />
    <asp:GridView ID="gvPageStats" runat="server" AutoGenerateColumns="false" OnDataBound="gvPageStats_DataBound">
        <Columns>
            <asp:BoundField DataField="num" HeaderText="#" />
            <asp:BoundField DataField="url_title" HeaderText="Page" />
            <asp:BoundField DataField="hits" HeaderText="Hits" />
            <asp:BoundField DataField="prcnt" HeaderText="% of Hits" />
            <asp:BoundField DataField="printcnt" HeaderText="Prints" />
            <asp:BoundField DataField="maxtime" HeaderText="Max. Time (s)" />
            <asp:BoundField DataField="avgtime" HeaderText="Avg. Time (s)" />
            <asp:BoundField DataField="ttltime" HeaderText="Total Time (s)" />
        </Columns>
    </asp:GridView>
</asp:Content>
