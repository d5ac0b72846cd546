<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="creategroup" Title="DormeRo Server Console - Create Group" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="Create Group" /></h2>
    <p><asp:Label ID="lbl_titledetail" runat="server" Text="Add a new group to the current group." /></p>
    <p>Group name: <asp:TextBox ID="txtGroupName" runat="server" MaxLength="50" /></p>
    <p>Group of: <asp:DropDownList ID="ddlGrpType" runat="server" /></p>
    <uc:kbutton ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <uc:kbutton ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Content>
