<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="eventlogview" Title="DormeRo Server Console - Event Log" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" /></h2>
    <div class="kioskheader"><asp:Label ID="lbl_titledetail" runat="server" /></div>
    <p>From <uc:DatePicker ID="dpStartDate" runat="server" /> to <uc:DatePicker ID="dpEndDate" runat="server" />
        <asp:Panel ID="pnlEvtLog" runat="server">Log <asp:DropDownList ID="ddlEvtLog" runat="server" /></asp:Panel></p>
    <uc:kbutton ID="btnViewEvents" runat="server" Text="View Events" OnClick="btnViewEvents_Click" />
    <asp:GridView ID="gvEvents" runat="server" AutoGenerateColumns="false" CssClass="GridStatus">
        <Columns>
            <asp:BoundField DataField="TimeGenerated" HeaderText="Time" />
            <asp:TemplateField HeaderText="Type"><ItemTemplate><%# ((System.Diagnostics.EventLogEntryType)(int)Eval("EntryType")).ToString() %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="Source" HeaderText="Source" />
            <asp:BoundField DataField="EventID" HeaderText="Event ID" />
            <asp:BoundField DataField="Message" HeaderText="Message" />
        </Columns>
        <EmptyDataTemplate>No events in this period.</EmptyDataTemplate>
    </asp:GridView>
</asp:Content>
