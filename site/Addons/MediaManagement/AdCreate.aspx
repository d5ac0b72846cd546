<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_MediaManagement_AdCreate" Title="DormeRo Server Console - Ad" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<%@ Register TagPrefix="ignav" Namespace="Infragistics.WebUI.UltraWebNavigator" Assembly="Infragistics.Web" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <div class="headertextpanel"><asp:Label ID="lblHeaderDetail" runat="server" /></div>
    <div class="tabs">
        <uc:tabcontrol ID="ktabReturnToMediaMgmt" runat="server" Text="Return to Media Management" ViewToActivate="Vw_Return" />
    </div>
    <asp:MultiView ID="MV_MAIN" runat="server" OnActiveViewChanged="MV_MAIN_ActiveViewChanged">
        <asp:View ID="Vw_Main" runat="server" OnActivate="Vw_Main_Activate">
            <p class="logonmessage"><asp:Label ID="lblErrorMsg" runat="server" /></p>
            <asp:Panel ID="pnlTree" runat="server">
                <ignav:UltraWebTree ID="uwtDirectories" runat="server" OnNodeSelectionChanged="uwtDirectories_NodeSelectionChanged" />
            </asp:Panel>
            <asp:Panel ID="pnlCopyGrid" runat="server" Visible="false">
                <asp:GridView ID="gvCopy" runat="server" CssClass="GridStatus" DataKeyNames="Media ID" OnRowDataBound="gvCopy_OnRowDataBound" OnPageIndexChanging="gvCopy_PageIndexChanging" />
            </asp:Panel>
            <asp:Panel ID="pnlAdData" runat="server" Visible="false">
                <table class="form">
                    <tr><td>Media Id:</td><td><asp:TextBox ID="txtCopyId" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td>Media:</td><td><asp:TextBox ID="txtFilePath" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td>Owner:</td><td><asp:DropDownList ID="ddlOwner" runat="server" /></td></tr>
                    <tr><td>Description:</td><td><asp:TextBox ID="txtDescription" runat="server" /></td></tr>
                    <tr><td>Duration:</td><td><asp:TextBox ID="txtDuration" runat="server" /></td></tr>
                    <tr><td></td><td><asp:CheckBox ID="chkFullScreenOverride" runat="server" Text="Full screen" /></td></tr>
                    <tr><td></td><td><asp:CheckBox ID="chkLoggingEnabled" runat="server" Text="Log plays" /></td></tr>
                    <tr><td>Log text:</td><td><asp:TextBox ID="txtLogText" runat="server" /></td></tr>
                </table>
                <uc:kbutton ID="kbtnSave" runat="server" Text="Save" OnClick="kbtnSave_Click" />
                <uc:kbutton ID="kbtnCancel" runat="server" Text="Cancel" OnClick="kbtnCancel_Click" />
                <span id="spanKbtnDeletePanel" runat="server"><uc:kbutton ID="kbtnDelete" runat="server" Text="Delete" OnClick="kbtnDelete_Click" /></span>
            </asp:Panel>
        </asp:View>
        <asp:View ID="vwAdEdit" runat="server" OnActivate="vwAdEdit_Activate">
            <table class="form">
                <tr><td>Ad Id:</td><td><asp:Label ID="lblAdEditId" runat="server" /></td></tr>
                <tr><td>Media:</td><td><asp:TextBox ID="txtAdEditFilePath" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Description:</td><td><asp:TextBox ID="txtAdEditDescription" runat="server" /></td></tr>
                <tr><td>Duration:</td><td><asp:TextBox ID="txtAdEditDuration" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chkAdEditFullScreenOverride" runat="server" Text="Full screen" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chkAdEditLoggingEnabled" runat="server" Text="Log plays" /></td></tr>
                <tr><td>Log text:</td><td><asp:TextBox ID="txtAdEditLogText" runat="server" /></td></tr>
            </table>
            <p class="logonmessage"><asp:Label ID="lblErrorMsgEditAd" runat="server" /></p>
            <uc:kbutton ID="kbtnAdEditSave" runat="server" Text="Save" OnClick="kbtnAdEditSave_Click" />
            <uc:kbutton ID="kbtnAdEditCancel" runat="server" Text="Cancel" OnClick="kbtnAdEditCancel_Click" />
        </asp:View>
        <asp:View ID="Vw_Return" runat="server" OnActivate="Vw_Return_Activate" />
    </asp:MultiView>
</asp:Content>
