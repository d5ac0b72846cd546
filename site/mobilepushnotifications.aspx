<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="MobilePushNotifications" Title="DormeRo Server Console - Push Notifications" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>Push Notifications</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <uc:ReturnToMenu ID="rtm" runat="server" />
    <p>Mobile user: <asp:DropDownList ID="ddlUsers" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUsers_SelectedIndexChanged" /></p>
    <asp:Panel ID="pnlSettings" runat="server" Visible="false">
        <p><asp:CheckBox ID="chkStatusChanges" runat="server" Text="Push status changes" /></p>
        <uc:kbutton ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    </asp:Panel>
</asp:Content>
