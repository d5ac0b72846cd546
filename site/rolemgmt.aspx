<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="rolemgmt" Title="DormeRo Server Console - Role Management" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" Text="Roles and the permissions they grant. Choose a role to edit it, or create a new one." />
    <p><asp:Label ID="lblRoles" runat="server" Text="Role:" />
        <asp:DropDownList ID="ddlRoles" runat="server" DataTextField="role_name" DataValueField="role_id" />
        <uc:kbutton ID="btnSelectRole" runat="server" Text="Select" CausesValidation="false" OnClick="btnSelectRole_Click" />
        <asp:HiddenField ID="hfRoleId" runat="server" /></p>
    <asp:Panel ID="pnlEditRole" runat="server" Visible="false">
        <p><asp:Label ID="lblRoleName" runat="server" Text="Name:" /> <asp:TextBox ID="txtRoleName" runat="server" MaxLength="50" />
            <asp:RequiredFieldValidator ID="rfvRoleName" runat="server" ControlToValidate="txtRoleName" ValidationGroup="Role" Text="*" ErrorMessage="Enter the role's name." /></p>
        <p><asp:Label ID="lblRoleDesc" runat="server" Text="Description:" /> <asp:TextBox ID="txtRoleDesc" runat="server" TextMode="MultiLine" /></p>
        <asp:Panel ID="pnlRoleLevel" runat="server">
            <p><asp:Label ID="lblRoleLevel" runat="server" Text="Level:" />
                <asp:DropDownList ID="ddlRoleLevel" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlRoleLevel_SelectedIndexChanged">
                    <asp:ListItem Text="Server" Value="0" />
                    <asp:ListItem Text="Site" Value="1" />
                </asp:DropDownList></p>
        </asp:Panel>
        <asp:Panel ID="pnlServerPerms" runat="server">
            <h3><asp:Label ID="lblServerPerms" runat="server" Text="Server Permissions" /></h3>
            <asp:CheckBoxList ID="cblServerPerms" runat="server" DataTextField="perm_name" DataValueField="perm_guid" OnPreRender="PermsCBLPreRender" />
        </asp:Panel>
        <h3><asp:Label ID="lblSitePerms" runat="server" Text="Site Permissions" /></h3>
        <asp:CheckBoxList ID="cblSitePerms" runat="server" DataTextField="perm_name" DataValueField="perm_guid" OnPreRender="PermsCBLPreRender" />
        <h3><asp:Label ID="lblGroupPerms" runat="server" Text="Group Permissions" /></h3>
        <asp:CheckBoxList ID="cblGroupPerms" runat="server" DataTextField="perm_name" DataValueField="perm_guid" OnPreRender="PermsCBLPreRender" />
        <h3><asp:Label ID="lblProjPerms" runat="server" Text="Project Permissions" /></h3>
        <asp:CheckBoxList ID="cblProjPerms" runat="server" DataTextField="perm_name" DataValueField="perm_guid" OnPreRender="PermsCBLPreRender" />
        <p><uc:kbutton ID="btnSave" runat="server" Text="Save" ValidationGroup="Role" OnClick="btnSave_Click" />
            <uc:kbutton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
            <asp:LinkButton ID="btnDelete" runat="server" Text="Delete Role" CausesValidation="false" OnClick="btnDelete_Click" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeDelete" runat="server" TargetControlID="btnDelete" /></p>
    </asp:Panel>
</asp:Content>
