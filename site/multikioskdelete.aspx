<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="multi_kiosk_delete" Title="DormeRo Server Console - Delete Kiosks" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <uc:ReturnToMenu ID="rtm" runat="server" />
    <h3 id="deleteTitle" runat="server">Delete Kiosks</h3>
    <div id="noKiosks" runat="server" class="nodata">There are no kiosks to delete.</div>
    <div id="postDeleteMessage" runat="server"></div>
    <asp:Panel ID="pnlCommandList" runat="server">
        <asp:LinkButton ID="btnSelectAll" runat="server" CausesValidation="false" OnClick="btnSelectAll_Click">Select All</asp:LinkButton>
        <asp:LinkButton ID="btnUnselectAll" runat="server" CausesValidation="false" OnClick="btnUnselectAll_Click">Select None</asp:LinkButton>
        <asp:LinkButton ID="btnSelectAllDeadbeats" runat="server" CausesValidation="false" OnClick="btnSelectAllDeadbeats_Click">Select Kiosks Without Heartbeat</asp:LinkButton>
    </asp:Panel>
    <asp:GridView ID="gvStats" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="GridStatus"
        OnRowDataBound="gvStats_RowDataBound" OnDataBound="gvStats_DataBound" OnRowCommand="gvStats_RowCommand" OnPageIndexChanging="gvStats_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="kiosk_id" />
            <asp:TemplateField HeaderText="Delete">
                <ItemTemplate><asp:CheckBox ID="checkBox_delete" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="site_name" HeaderText="Site" />
            <asp:BoundField DataField="project_name" HeaderText="Project" />
            <asp:BoundField DataField="kiosk_name" HeaderText="Kiosk" />
            <asp:BoundField DataField="unit_name" HeaderText="Unit" />
            <asp:TemplateField HeaderText="Last Heartbeat">
                <ItemTemplate><asp:Label ID="heartbeat_timestamp_text" runat="server" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
        <PagerTemplate>
            <div class="gridviewpager">
                <asp:LinkButton ID="btnFirstPage" runat="server" CausesValidation="false" CommandName="Page" CommandArgument="First">First</asp:LinkButton>
                <asp:LinkButton ID="btnPrevPage" runat="server" CausesValidation="false" CommandName="Page" CommandArgument="Prev">Previous</asp:LinkButton>
                Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
                <asp:Label ID="lblPageCount" runat="server" />
                <asp:LinkButton ID="btnNextPage" runat="server" CausesValidation="false" CommandName="Page" CommandArgument="Next">Next</asp:LinkButton>
                <asp:LinkButton ID="btnLastPage" runat="server" CausesValidation="false" CommandName="Page" CommandArgument="Last">Last</asp:LinkButton>
                Rows per page:
                <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_SelectedIndexChanged">
                    <asp:ListItem Value="15">15</asp:ListItem>
                    <asp:ListItem Value="30">30</asp:ListItem>
                    <asp:ListItem Value="50">50</asp:ListItem>
                    <asp:ListItem Value="100">100</asp:ListItem>
                </asp:DropDownList>
            </div>
        </PagerTemplate>
    </asp:GridView>
    <uc:kbutton ID="btnDelete" runat="server" Text="Delete Selected" CausesValidation="false" ConfirmText="Delete the selected kiosks?" OnClick="btnDelete_Click" />
    <asp:HyperLink ID="btnCancel" runat="server" Text="Cancel" />
</asp:Content>
