<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosk_settings" Title="DormeRo Server Console - Kiosk Settings" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" /></h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:LinkButton ID="lbl_returntokioskmenu" runat="server" CausesValidation="false" OnClick="lbl_returntokioskmenu_Click">Return to kiosk management</asp:LinkButton>
    <div class="tabs">
        <asp:LinkButton ID="lb_settings" runat="server" CausesValidation="false" OnClick="lb_settings_Click">Settings</asp:LinkButton>
        <asp:LinkButton ID="lb_properties" runat="server" CausesValidation="false" OnClick="lb_properties_Click">Custom Properties</asp:LinkButton>
        <asp:LinkButton ID="lb_contentRev" runat="server" CausesValidation="false" OnClick="lb_contentRev_Click">Content Revisions</asp:LinkButton>
    </div>
    <asp:MultiView ID="MV_KioskSettings" runat="server">
        <asp:View ID="View_Settings" runat="server">
            <p>Kiosk name: <asp:TextBox ID="txtKioskName" runat="server" MaxLength="50" /></p>
            <p>Unit name: <asp:TextBox ID="txtUnitName" runat="server" MaxLength="50" /></p>
            <p>Description: <asp:TextBox ID="txtDesc" runat="server" /></p>
            <p>Phone number: <asp:TextBox ID="txtPhoneNum" runat="server" /></p>
            <p>Install date: <uc:DatePicker ID="dpInstallDate" runat="server" /></p>
            <p>IP address: <asp:TextBox ID="txtIPAddr" runat="server" /></p>
            <p>Last update: <asp:Label ID="lblLastUpdateVal" runat="server" /></p>
            <p><asp:CheckBox ID="chkActive" runat="server" Text="Active" /></p>
            <p>Server command interval: <igtxt:WebNumericEdit ID="numSvrCmdInt" runat="server" DataMode="Int" MinValue="0" MaxValue="86400" /></p>
            <p>Blocked server functions:</p>
            <asp:CheckBoxList ID="cblServerAccess" runat="server" RepeatColumns="3" />
        </asp:View>
        <asp:View ID="View_Properties" runat="server">
            <asp:GridView ID="gvCKP" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" EmptyDataText="This kiosk has no custom properties."
                OnRowEditing="gvCKP_RowEditing" OnRowCancelingEdit="gvCKP_RowCancelingEdit" OnRowUpdating="gvCKP_RowUpdating"
                OnRowDeleting="gvCKP_RowDeleting" OnRowDataBound="gvCKP_RowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="Property">
                        <ItemTemplate><asp:HiddenField ID="hfCKPName" runat="server" Value='<%# Eval("NameID") %>' /><%# Server.HtmlEncode(Convert.ToString(Eval("Name"))) %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Value">
                        <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("Value"))) %></ItemTemplate>
                        <EditItemTemplate><asp:TextBox ID="txtCKPValue" runat="server" Text='<%# Eval("Value") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnNewCustomProperty" runat="server" Text="New Property" CausesValidation="false" OnClick="btnNewCustomProperty_Click" />
            <asp:Panel ID="pnlAddCustomProperty" runat="server" Visible="false">
                <p>Name: <asp:DropDownList ID="ddlPropName" runat="server" AutoPostBack="true" DataSource='<%# CustomNameList.GetNameListDT() %>'
                    DataTextField="Name" DataValueField="NameID" OnSelectedIndexChanged="ddlPropName_SelectedIndexChanged" />
                    <asp:Label ID="lblNewPropName" runat="server" Text="New name:" /> <asp:TextBox ID="txtNewPropName" runat="server" MaxLength="50" /></p>
                <p>Value: <asp:TextBox ID="txtPropVal" runat="server" /></p>
                <asp:Button ID="btnSubmitProp" runat="server" Text="Add" CausesValidation="false" OnClick="btnSubmitProp_Click" />
                <asp:Button ID="btnCancelProp" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelProp_Click" />
            </asp:Panel>
        </asp:View>
        <asp:View ID="View_ContentRevisions" runat="server">
            <p>Current kiosk release: <asp:DropDownList ID="ddlCurKioskRev" runat="server" /> Download: <asp:DropDownList ID="ddlDlKioskRev" runat="server" /></p>
            <p>Current project release: <asp:DropDownList ID="ddlCurProjRev" runat="server" /> Download: <asp:DropDownList ID="ddlDlProjRev" runat="server" /></p>
            <p>Current site release: <asp:DropDownList ID="ddlCurSiteRev" runat="server" /> Download: <asp:DropDownList ID="ddlDlSiteRev" runat="server" /></p>
        </asp:View>
    </asp:MultiView>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    <asp:Button ID="btnDelKiosk" runat="server" Text="Delete Kiosk" CausesValidation="false" OnClientClick="return confirm('Delete this kiosk?');" OnClick="btnDelKiosk_Click" />
</asp:Content>
