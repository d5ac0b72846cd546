<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="sessionstats" Title="DormeRo Server Console - Session Statistics" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2>Session Statistics</h2>
    <asp:HyperLink ID="rssLink" runat="server" Text="RSS Feed" />
    <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <p><asp:Label ID="lblStartDate" runat="server" Text="From" /> <uc:DatePicker ID="dpStartDate" runat="server" />
        <asp:Label ID="lblEndDate" runat="server" Text="to" /> <uc:DatePicker ID="dpEndDate" runat="server" />
        <asp:Label ID="LabelTSType" runat="server" Text="Times:" /> <asp:DropDownList ID="ddlTimestampType" runat="server" />
        <asp:CheckBox ID="chkShowDetails" runat="server" Text="Show the sessions of each kiosk" /></p>
    <uc:kbutton ID="btnViewReport" runat="server" Text="View Report" OnClick="btnViewReport_Click" />
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
    <h4><asp:Label ID="lblSummaryHead" runat="server" /></h4>
    <div class="summary">
        <asp:Label ID="lblNumSessions" runat="server" /><br />
        <asp:Panel ID="pnlMultiKiosk" runat="server">
            <asp:Label ID="lblNumKiosks" runat="server" /><br />
            <asp:Label ID="lblSessionsPerKiosk" runat="server" />
        </asp:Panel>
        <asp:Label ID="lblMaxSessionTime" runat="server" /><br />
        <asp:Label ID="lblMinSessionTime" runat="server" /><br />
        <asp:Label ID="lblAvgSessionTime" runat="server" /><br />
        <asp:Label ID="lblTtlSessionTime" runat="server" />
    </div>
    <asp:Repeater ID="rptKiosks" runat="server" OnItemDataBound="rptKiosks_ItemDataBound">
        <ItemTemplate>
            <h4 class="kiosk"><%# Server.HtmlEncode(serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID((int)Container.DataItem)) %></h4>
            <asp:GridView ID="gvKioskDet" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:TemplateField HeaderText="Start">
                        <ItemTemplate><%# GetFullDateString((DateTime)Eval(GetStartDateTimeFieldName()), Eval("timezone_disp_name") as string) %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="End">
                        <ItemTemplate><%# GetFullDateString((DateTime)Eval(GetEndDateTimeFieldName()), Eval("timezone_disp_name") as string) %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="session_duration" HeaderText="Duration (s)" />
                    <asp:BoundField DataField="session_guid" HeaderText="Session" />
                </Columns>
            </asp:GridView>
        </ItemTemplate>
    </asp:Repeater>
</asp:Content>
