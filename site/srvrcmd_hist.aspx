<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosk_srvrcmd_hist" Title="DormeRo Server Console - Server Command History" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>Server Command History</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:LinkButton ID="btnReturnToKioskMenu" runat="server" CausesValidation="false" PostBackUrl="~/kioskmgmt.aspx">Return to Kiosk Management</asp:LinkButton>
    <uc:UserJournal ID="cujJournal" runat="server" />
    <p>From <uc:DatePicker ID="dpStartDate" runat="server" /> to <uc:DatePicker ID="dpEndDate" runat="server" /></p>
    <uc:kbutton ID="btnViewResults" runat="server" Text="View" OnClick="btnViewResults_Click" />
    <asp:GridView ID="gvHistory" runat="server" AutoGenerateColumns="false" CssClass="GridStatus">
        <Columns>
            <asp:BoundField DataField="cmd" HeaderText="Command" />
            <asp:BoundField DataField="cmd_added_ts" HeaderText="Queued" />
            <asp:BoundField DataField="cmd_runafter_ts" HeaderText="Run After" />
            <asp:BoundField DataField="cmd_sent_server_ts" HeaderText="Sent (Server Time)" />
            <asp:BoundField DataField="cmd_sent_kiosk_ts" HeaderText="Sent (Kiosk Time)" />
        </Columns>
        <EmptyDataTemplate>No server commands were sent to this kiosk in this period.</EmptyDataTemplate>
    </asp:GridView>
</asp:Content>
