<%@ Page Language="C#" MasterPageFile="~/m/LORNETIXMobile.master" Inherits="m_Login" Title="DormeRo Server Mobile Console - Login" %>
<asp:Content ID="cMain" ContentPlaceHolderID="MainForm" runat="server">
    <p><label>Logon: <asp:TextBox ID="txtUser" runat="server" /></label></p>
    <p><label>Password: <asp:TextBox ID="txtPass" runat="server" TextMode="Password" /></label></p>
    <p><asp:Button ID="btnLogin" runat="server" Text="Logon" /></p>
</asp:Content>
