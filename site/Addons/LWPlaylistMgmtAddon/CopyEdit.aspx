<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_LWPlaylistMgmtAddon_CopyEdit" Title="DormeRo Server Console - Media" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<%@ Register TagPrefix="ignav" Namespace="Infragistics.WebUI.UltraWebNavigator" Assembly="Infragistics.Web" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <div class="headertextpanel"><asp:Label ID="lblHeaderDetail" runat="server" /></div>
    <div class="tabs">
        <uc:tabcontrol ID="ktabReturnToMediaMgmt" runat="server" Text="Return to Media Management" ViewToActivate="Vw_Return" />
    </div>
    <asp:HiddenField ID="hdnSelectionSet" runat="server" />
    <asp:MultiView ID="MV_MAIN" runat="server" OnActiveViewChanged="MV_MAIN_ActiveViewChanged">
        <asp:View ID="Vw_CopyDetail" runat="server" OnActivate="Vw_CopyDetail_Activate">
            <table id="tblCopies" runat="server" class="form">
                <tr><td><asp:Label ID="lblCopyIdLbl" runat="server" Text="Copy Id:" /></td><td><asp:Label ID="lblCopyId" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblCopySrc" runat="server" Text="Upload File:" /></td><td>
                    <asp:FileUpload ID="fuCopySrc" runat="server" />
                    <asp:TextBox ID="txtCopySrcReadonly" runat="server" ReadOnly="true" Visible="false" />
                    <asp:RequiredFieldValidator ID="valFileUpload" runat="server" ControlToValidate="fuCopySrc" ErrorMessage="Select a file to upload." Display="Dynamic" /></td></tr>
                <tr><td><asp:Label ID="lblCopyDest2" runat="server" Text="Saved as:" /><asp:Label ID="lblCopyDest" runat="server" Text="Folder:" /></td><td>
                    <asp:Panel ID="pnlLeft" runat="server"><asp:Panel ID="pnlTree" runat="server">
                        <ignav:UltraWebTree ID="uwtDirectories" runat="server" OnNodeSelectionChanged="uwtDirectories_NodeSelectionChanged" />
                    </asp:Panel></asp:Panel>
                    <asp:TextBox ID="txtServerPath" runat="server" ReadOnly="true" />
                    <asp:Label ID="lblCopyDestInfo" runat="server" Text="The file is saved in the folder selected above." /></td></tr>
                <tr><td><asp:Label ID="lblResourceType" runat="server" Text="Resource Type:" /></td><td>
                    <asp:DropDownList ID="ddlResourceType" runat="server" />
                    <asp:CustomValidator ID="valDDLResourceType" runat="server" ControlToValidate="ddlResourceType" Display="Dynamic" /></td></tr>
                <tr><td><asp:Label ID="lblBusiness" runat="server" Text="Business:" /></td><td>
                    <asp:DropDownList ID="ddlBusiness" runat="server" />
                    <asp:CustomValidator ID="valBusiness" runat="server" ControlToValidate="ddlBusiness" Display="Dynamic" /></td></tr>
                <tr><td><asp:Label ID="lblDuration" runat="server" Text="Duration:" /></td><td><asp:TextBox ID="txtDuration" runat="server" />
                    <asp:CompareValidator ID="valCompareDuration" runat="server" ControlToValidate="txtDuration" Operator="DataTypeCheck" Type="Integer" ErrorMessage="A whole number." Display="Dynamic" /></td></tr>
                <tr><td><asp:Label ID="lblWidth" runat="server" Text="Width:" /></td><td><asp:TextBox ID="txtWidth" runat="server" />
                    <asp:CompareValidator ID="valCompareWidth" runat="server" ControlToValidate="txtWidth" Operator="DataTypeCheck" Type="Integer" ErrorMessage="A whole number." Display="Dynamic" /></td></tr>
                <tr><td><asp:Label ID="lblHeight" runat="server" Text="Height:" /></td><td><asp:TextBox ID="txtHeight" runat="server" />
                    <asp:CompareValidator ID="valCompareHeight" runat="server" ControlToValidate="txtHeight" Operator="DataTypeCheck" Type="Integer" ErrorMessage="A whole number." Display="Dynamic" /></td></tr>
            </table>
            <div>
                <uc:kbutton ID="kbtnSave" runat="server" Text="Save" OnClick="kbtnSave_Click" />
                <uc:kbutton ID="kbtnCancel" runat="server" Text="Cancel" OnClick="kbtnCancel_Click" />
                <span id="spanKbtnDeletePanel" runat="server"><uc:kbutton ID="kbtnDelete" runat="server" Text="Delete" OnClick="kbtnDelete_Click" /></span>
            </div>
            <asp:Label ID="lblNote" runat="server" />
        </asp:View>
        <asp:View ID="Vw_ErrorMessage" runat="server">
            <p class="logonmessage"><asp:Label ID="lblErrorMsg" runat="server" /></p>
            <uc:kbutton ID="kbtnReturnError" runat="server" Text="Return" OnClick="kbtnReturnError_Click" />
        </asp:View>
        <asp:View ID="Vw_Return" runat="server" OnActivate="Vw_Return_Activate" />
    </asp:MultiView>
</asp:Content>
