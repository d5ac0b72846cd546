<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosk_heartbeat" Title="DormeRo Server Console - Heartbeats" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="Heartbeats" /> <asp:HyperLink ID="rssLink" runat="server" Text="RSS" /></h2>
    <div class="kioskheader"><asp:Label ID="lbl_titledetail" runat="server" /></div>
    <asp:LinkButton ID="btnReturnToKioskMenu" runat="server" CausesValidation="false" PostBackUrl="~/kioskmgmt.aspx">Return to Kiosk Management</asp:LinkButton>
    <uc:UserJournal ID="cujJournal" runat="server" />
    <p><asp:Label ID="lblStartDate" runat="server" Text="From" /> <uc:DatePicker ID="dpStartDate" runat="server" />
        <asp:Label ID="lblEndDate" runat="server" Text="to" /> <uc:DatePicker ID="dpEndDate" runat="server" />
        <asp:Panel ID="pnlLogDateType" runat="server" Visible="false">
            <asp:Label ID="LabelTSType" runat="server" Text="Times in" /> <asp:DropDownList ID="ddlTimestampType" runat="server" />
        </asp:Panel></p>
    <uc:kbutton ID="btnViewHBs" runat="server" Text="View Heartbeats" OnClick="btnViewHBs_Click" />
    <asp:Label ID="lblNoHBs" runat="server" CssClass="nodata" Text="No heartbeats in this period." />
    <asp:GridView ID="gvHBs" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="GridStatus"
        OnRowDataBound="gvHBs_RowDataBound" OnDataBound="gvHBs_DataBound" OnRowCommand="gvHBs_RowCommand" OnPageIndexChanging="gvHBs_PageIndexChanging">
        <Columns>
            <asp:TemplateField HeaderText="Time"><ItemTemplate><%# Eval(getHBDateTimeFieldName()) %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="heartbeat_interval" HeaderText="Interval (min.)" />
            <asp:TemplateField HeaderText="Up Time"><ItemTemplate><%# Eval("up_time") is int ? GetTimespanString((int)Eval("up_time")) : "" %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="pages" HeaderText="Pages" />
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
