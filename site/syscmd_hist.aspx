<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosk_syscmd_hist" Title="DormeRo Server Console - System Command History" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>System Command History</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:LinkButton ID="lb_returntomenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Management</asp:LinkButton>
    <uc:UserJournal ID="cujJournal" runat="server" />
    <p>From <uc:DatePicker ID="dpStartDate" runat="server" /> to <uc:DatePicker ID="dpEndDate" runat="server" /></p>
    <uc:kbutton ID="btnViewResults" runat="server" Text="View" OnClick="btnViewResults_Click" />
    <asp:GridView ID="gvHistory" runat="server" AutoGenerateColumns="false" CssClass="GridStatus">
        <Columns>
            <asp:BoundField DataField="syscmd_desc" HeaderText="Command" />
            <asp:BoundField DataField="syscmd_file" HeaderText="File" />
            <asp:BoundField DataField="syscmd_command" HeaderText="Run As" />
            <asp:BoundField DataField="PerformUpdateAfter" HeaderText="Run After" />
            <asp:BoundField DataField="SrvDownloadedAt" HeaderText="Downloaded" />
            <asp:BoundField DataField="SrvCompletedAt" HeaderText="Completed" />
        </Columns>
        <EmptyDataTemplate>No system commands for this kiosk in this period.</EmptyDataTemplate>
    </asp:GridView>
</asp:Content>
