<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="sitesettings" ViewStateEncryptionMode="Always" Title="DormeRo Server Console - Site Settings" %>
<%-- Encryption always on: the code asks for it in Page_Load, after Mono has read the posted event validation. --%>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2><asp:Label ID="lbl_title" runat="server" Text="Site Settings" /></h2>
    <asp:LinkButton ID="btnReturnToSiteMenu" runat="server" CausesValidation="false" PostBackUrl="~/sitemgmt.aspx">Return to Site Menu</asp:LinkButton>
    <div id="divCreateOrCopy" runat="server">
        New site name: <asp:TextBox ID="TB_Site_Name_2" runat="server" />
        <asp:RadioButton ID="radBtnCreateNew" runat="server" GroupName="CreateOrCopy" Text="Create a new site" AutoPostBack="true" OnCheckedChanged="radBtnCreateOrCopy_Changed" />
        <asp:RadioButton ID="radBtnCopySettings" runat="server" GroupName="CreateOrCopy" Text="Copy settings from a site" AutoPostBack="true" OnCheckedChanged="radBtnCreateOrCopy_Changed" />
        <div id="divCmbSites" runat="server">
            Site: <asp:DropDownList ID="cmbSitesCopy" runat="server" />
            <asp:CheckBox ID="chckBxCopy_FromAddress" runat="server" Text="From address" />
            <asp:CheckBox ID="chckBxCopy_SMTPServer" runat="server" Text="SMTP server" />
            <asp:CheckBox ID="chckBxCopy_STMPAuth" runat="server" Text="SMTP authentication" />
            <asp:CheckBox ID="chckBxCopy_ServerURL" runat="server" Text="Server URL" />
            <asp:CheckBox ID="chckBxCopy_RemoteManagement" runat="server" Text="Remote management" />
            <asp:CheckBox ID="chckBxCopy_FileServer" runat="server" Text="File server" />
            <asp:CheckBox ID="chckBxCopy_URLBasePath" runat="server" Text="URL base path" />
            <asp:CheckBox ID="chckBxCopy_AutoNewKiosk" runat="server" Text="Automatic kiosk creation" />
            <asp:CheckBox ID="chckBxCopy_DataCleanUp" runat="server" Text="Data clean-up" />
            <asp:CheckBox ID="chckBxCopy_ServerCommand" runat="server" Text="Server command interval" />
            <asp:CheckBox ID="chckBxCopy_MaxScreenShots" runat="server" Text="Maximum screenshots" />
            <uc:kbutton ID="butCopyUpdateAll" runat="server" Text="Copy" OnClick="butCopyUpdateAll_Click" />
        </div>
    </div>
    <table class="settings">
        <tr><td>Site name</td><td>
            <asp:TextBox ID="TB_Site_Name" runat="server" ReadOnly="true" />
            <asp:LinkButton ID="btnSiteChangeEnable" runat="server" CausesValidation="false" OnClick="btnSiteChangeEnable_Click">Change Site Name</asp:LinkButton>
            <ajaxToolkit:ConfirmButtonExtender ID="ajaxConfirmSiteChange" runat="server" TargetControlID="btnSiteChangeEnable" />
        </td></tr>
        <tr><td>From address</td><td><asp:TextBox ID="TB_From_Addr" runat="server" />
            <asp:LinkButton ID="btnSendTestEmail" runat="server" CausesValidation="false" OnClick="btnSendTestEmail_Click">Send Test Email</asp:LinkButton>
            <asp:HiddenField ID="hfTestEmailAddr" runat="server" /></td></tr>
        <tr><td>SMTP server</td><td><asp:TextBox ID="TB_SMTP_Addr" runat="server" /></td></tr>
        <tr><td>SMTP port</td><td><igtxt:WebNumericEdit ID="numSMTPPort" runat="server" DataMode="Int" MinValue="0" MaxValue="65535" /></td></tr>
        <tr><td>SMTP uses SSL</td><td><asp:CheckBox ID="chkSMTP_SSL" runat="server" /></td></tr>
        <tr><td>SMTP user</td><td><asp:TextBox ID="TB_SMTP_User" runat="server" /></td></tr>
        <tr><td>SMTP password</td><td>
            <asp:UpdatePanel ID="SmtpPassUpdatePanel" runat="server"><ContentTemplate>
                <asp:TextBox ID="TB_SMTP_Pass" runat="server" TextMode="Password" ReadOnly="true" />
                <uc:kbutton ID="btnEnablePassFields" runat="server" Text="Enable Password Changing" CausesValidation="false" OnClick="btnSmtpPassEnable_Click" />
            </ContentTemplate></asp:UpdatePanel></td></tr>
        <tr><td>Server URL</td><td><asp:TextBox ID="TB_ServerURL" runat="server" /></td></tr>
        <tr><td>Remote management URL format</td><td><asp:TextBox ID="TB_RMCHFormat" runat="server" /></td></tr>
        <tr><td>File server host</td><td><asp:TextBox ID="txtFileServerHost" runat="server" />
            <asp:CheckBox ID="chkFileServerHostUseSSL" runat="server" Text="Use SSL" /></td></tr>
        <tr><td>URL base path</td><td><asp:TextBox ID="txtURLBasePath" runat="server" /></td></tr>
        <tr><td>Automatic kiosk creation</td><td>
            <asp:CheckBox ID="chkNewKioskCreateEnabled" runat="server" Text="Enabled for" />
            <igtxt:WebNumericEdit ID="numNewKioskCreateEnabled" runat="server" DataMode="Int" MinValue="0" /> minutes (0: no end)
            <asp:Literal ID="lit_kiosk_create_1" runat="server" Text="; new kiosks go to project" />
            <asp:DropDownList ID="DDL_DefaultProj" runat="server" />
            <asp:Literal ID="lit_kiosk_create_2" runat="server" Text=" with the release" />
            <asp:UpdatePanel ID="upPnl" runat="server"><ContentTemplate>
                <asp:CheckBox ID="chckBxDefaultRelease_Active" runat="server" Text="Default release" AutoPostBack="true" OnCheckedChanged="chckBxDefaultRelease_Active_Changed" />
                <asp:DropDownList ID="DDL_DefaultRelease" runat="server" />
            </ContentTemplate></asp:UpdatePanel>
            <asp:Literal ID="lit_kiosk_create_3" runat="server" Text="." />
        </td></tr>
    </table>
    <asp:Panel ID="pnlSiteActive" runat="server">
        <div id="divActive" runat="server"><asp:CheckBox ID="CB_Active" runat="server" Text="Site is active" /></div>
        <table class="settings">
            <tr><td>Keep remote monitoring data (days)</td><td><igtxt:WebNumericEdit ID="numRMDays" runat="server" DataMode="Int" /></td></tr>
            <tr><td>Keep content update data (days)</td><td><igtxt:WebNumericEdit ID="numCUDays" runat="server" DataMode="Int" /></td></tr>
            <tr><td>Keep statistics (days)</td><td><igtxt:WebNumericEdit ID="numStatsDays" runat="server" DataMode="Int" /></td></tr>
            <tr><td>Screenshots kept per kiosk</td><td><igtxt:WebNumericEdit ID="numMaxScreenshots" runat="server" DataMode="Byte" /></td></tr>
        </table>
    </asp:Panel>
    <table class="settings">
        <tr><td>Server command interval (seconds)</td><td><igtxt:WebNumericEdit ID="numSvrCmdInt" runat="server" DataMode="Int" MinValue="1" MaxValue="86400" /></td></tr>
    </table>
    <uc:kbutton ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <uc:kbutton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    <uc:kbutton ID="btnDelSite" runat="server" Text="Delete Site" CausesValidation="false" ConfirmText="Delete this site and everything in it?" OnClick="btnDelSite_Click" />
</asp:Content>
