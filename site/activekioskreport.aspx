<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="ActiveKioskReport" Title="DormeRo Server Console - Active Kiosks" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>Active Kiosks</h2>
    <table class="activekiosks">
        <tr><td>Kiosks:</td><td><asp:Label ID="lblTotal" runat="server" /></td></tr>
        <tr><td>Active in the last day:</td><td><asp:Label ID="lblday" runat="server" /></td></tr>
        <tr><td>Active in the last week:</td><td><asp:Label ID="lblweek" runat="server" /></td></tr>
        <tr><td>Active in the last month:</td><td><asp:Label ID="lblmonth" runat="server" /></td></tr>
        <tr><td>Active in the last six months:</td><td><asp:Label ID="lblsixmonths" runat="server" /></td></tr>
        <tr><td>Active in the last year:</td><td><asp:Label ID="lblyear" runat="server" /></td></tr>
        <tr><td>Licensed to:</td><td><asp:Label ID="lblcmp" runat="server" /></td></tr>
        <tr><td>Report by:</td><td><asp:Label ID="lblUser" runat="server" /></td></tr>
        <tr><td>Made at:</td><td><asp:Label ID="lbltime" runat="server" /></td></tr>
    </table>
</asp:Content>
