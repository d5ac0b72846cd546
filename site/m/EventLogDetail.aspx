<%@ Page Language="C#" MasterPageFile="~/m/LORNETIXMobile.master" Inherits="m_EventLogDetail" Title="DormeRo Server Mobile Console - Event Log Entry" %>
<asp:Content ID="cMain" ContentPlaceHolderID="MainForm" runat="server">
    <ul class="dash">
        <li><span class="l">Date:</span> <asp:Literal ID="litDate" runat="server" /></li>
        <li><span class="l">Time:</span> <asp:Literal ID="litTime" runat="server" /></li>
        <li><span class="l">Type:</span> <asp:Literal ID="litType" runat="server" /></li>
        <li><span class="l">Source:</span> <asp:Literal ID="litSource" runat="server" /></li>
        <li><span class="l">Event ID:</span> <asp:Literal ID="litEventID" runat="server" /></li>
        <li><span class="l">Description:</span> <asp:Literal ID="litDesc" runat="server" /></li>
    </ul>
</asp:Content>
