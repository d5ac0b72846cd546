<%@ Page Language="C#" MasterPageFile="~/m/LORNETIXMobile.master" Inherits="m_KioskStatus" Title="DormeRo Server Mobile Console - Kiosk Status" %>
<asp:Content ID="cMain" ContentPlaceHolderID="MainForm" runat="server">
    <ul class="dash"><asp:Literal ID="litReasons" runat="server" /></ul>
    <p><asp:Button ID="btnReset" runat="server" Text="Reset Status" OnClick="btnReset_Click" /></p>
</asp:Content>
