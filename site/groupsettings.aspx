<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="groupsettings" Title="DormeRo Server Console - Group Settings" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="Group Settings" /></h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <p>Group name: <asp:TextBox ID="txtGroupName" runat="server" MaxLength="50" /></p>
    <p>Download revision: <asp:DropDownList ID="ddlDLRev" runat="server" /></p>
    <uc:kbutton ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <uc:kbutton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    <uc:kbutton ID="btnDelGrpHid" runat="server" Text="Delete Group" CausesValidation="false" ConfirmText="Delete this group?" OnClick="btnDelGrpHid_Click" />
</asp:Content>
