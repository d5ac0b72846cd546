<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="projectsettings" Title="DormeRo Server Console - Project Settings" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2><asp:Label ID="lbl_title" runat="server" Text="Project Settings" /></h2>
    <table class="settings">
        <tr><td>Project name</td><td><asp:TextBox ID="TB_Project_Name" runat="server" /></td></tr>
    </table>
    <asp:Panel ID="pnlContentUpdate" runat="server">
        <table class="settings">
            <tr><td>File server host</td><td><asp:TextBox ID="TB_File_Server_Host" runat="server" />
                <asp:CheckBox ID="chkFileServerHostUseSSL" runat="server" Text="Use SSL" /></td></tr>
            <tr><td>URL base path</td><td><asp:TextBox ID="TB_URL_Base_Path" runat="server" /></td></tr>
        </table>
    </asp:Panel>
    <table class="settings">
        <tr><td>Kiosk name pattern</td><td><asp:TextBox ID="TB_kiosk_name_regex" runat="server" />
            <asp:Label ID="Lbl_Error_kiosk_name_regex" runat="server" CssClass="logonmessage" /></td></tr>
        <tr><td>Unit name pattern</td><td><asp:TextBox ID="TB_unit_name_regex" runat="server" />
            <asp:Label ID="Lbl_Error_unit_name_regex" runat="server" CssClass="logonmessage" /></td></tr>
    </table>
    <asp:Panel ID="pnlDynDefProj" runat="server">
        <asp:UpdatePanel ID="upPnl" runat="server"><ContentTemplate>
            <span id="Label1" runat="server">Default release for new kiosks:</span>
            <asp:CheckBox ID="chckBxDefaultRelease_Active" runat="server" Text="Active" AutoPostBack="true" OnCheckedChanged="chckBxDefaultRelease_Active_Changed" />
            <asp:DropDownList ID="DDL_DefaultRelease" runat="server" />
        </ContentTemplate></asp:UpdatePanel>
    </asp:Panel>
    <asp:Panel ID="pnlActive" runat="server"><asp:CheckBox ID="CB_Active" runat="server" Text="Project is active" /></asp:Panel>
    <uc:kbutton ID="btnSaveProj" runat="server" Text="Save" OnClick="btnSaveProj_Click" />
    <uc:kbutton ID="btnCancelProj" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelProj_Click" />
    <uc:kbutton ID="btnDelProject" runat="server" Text="Delete Project" CausesValidation="false" ConfirmText="Delete this project and its kiosks?" OnClick="btnDelProject_Click" />
</asp:Content>
