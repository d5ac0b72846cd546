<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="syscmdconfig" Title="DormeRo Server Console - Custom Command Configuration" %>
<%@ Register TagPrefix="kw" Namespace="Krystalware.SlickUpload.Controls" Assembly="Krystalware.SlickUpload" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:LinkButton ID="lb_returntositemenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <asp:Label ID="GridLabel" runat="server" />
    <p><asp:DropDownList ID="ddlSiteCommands" runat="server" />
        <asp:Button ID="btnSelectCommand" runat="server" Text="Select" CausesValidation="false" OnClick="btnSelectCommand_Click" /></p>
    <asp:MultiView ID="MV_Main" runat="server">
        <asp:View ID="vwEditCommand" runat="server" OnActivate="vwEditCommand_Activate" OnDeactivate="vwEditCommand_Deactivate">
            <p>Description: <asp:TextBox ID="txtCmdDesc" runat="server" MaxLength="50" />
                <asp:RequiredFieldValidator ID="rfvCmdDesc" runat="server" ControlToValidate="txtCmdDesc" ValidationGroup="EditCommmandProps" Text="Enter a description." /></p>
            <p>Run as: <asp:DropDownList ID="ddlExecuteType" runat="server">
                <asp:ListItem Text="Command (cmd)" Value="cmd" />
                <asp:ListItem Text="Service command (service_cmd)" Value="service_cmd" />
            </asp:DropDownList></p>
            <p>Available to: <asp:DropDownList ID="ddlCommandScope" runat="server" /></p>
            <p><asp:Label ID="lblFilename" runat="server" Text="Command file: " />
                <kw:SlickUpload ID="SlickUpload1" runat="server" UploadLocation="~/App_Data/SlickUpload" FileNameGenerator="PrefixFolderFileNameGeneratorCS" OnUploadComplete="SlickUpload1_UploadComplete" /></p>
            <asp:Label ID="uploadResult" runat="server" />
            <asp:GridView ID="uploadFileList" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="ClientName" HeaderText="File" />
                    <asp:BoundField DataField="ContentLength" HeaderText="Bytes" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSaveCommand" runat="server" Text="Save" ValidationGroup="EditCommmandProps" OnClick="btnSaveCommand_Click" />
            <asp:Button ID="btnDelCmd" runat="server" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this command and its file?');" OnClick="btnDelCmdHid_Click" />
            <asp:Button ID="btnCancelCmd" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelCmd_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
