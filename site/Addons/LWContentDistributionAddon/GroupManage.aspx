<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_LWContentDistributionAddon_GroupManage" Title="DormeRo Server Console - Content Distribution Group" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <asp:Panel ID="pnlTabs" runat="server">
        <div class="tabs">
            <uc:tabcontrol ID="ktabProps" runat="server" Text="Group" ViewToActivate="vwGroupProps" />
            <uc:tabcontrol ID="ktabProjects" runat="server" Text="Projects" ViewToActivate="vwGroupProjects" />
            <uc:tabcontrol ID="ktabKiosks" runat="server" Text="Kiosks" ViewToActivate="vwGroupKiosks" />
            <uc:tabcontrol ID="ktabCatalogs" runat="server" Text="Catalogs" ViewToActivate="vwGroupCatalogs" />
        </div>
        <asp:Button ID="btnSave" runat="server" Text="Save Group" OnClick="btnSave_Click" />
    </asp:Panel>
    <asp:MultiView ID="mvMain" runat="server">
        <asp:View ID="vwCreateGroup" runat="server">
            Name: <asp:TextBox ID="txtNewGroupName" runat="server" />
            <asp:Button ID="btnNewSave" runat="server" Text="Create" OnClick="btnNewSave_Click" />
            <asp:Button ID="btnNewCancel" runat="server" Text="Cancel" OnClick="btnNewCancel_Click" />
        </asp:View>
        <asp:View ID="vwGroupProps" runat="server">
            Name: <asp:TextBox ID="txtGroupName" runat="server" />
            <asp:Button ID="btnDeleteGroup" runat="server" Text="Delete Group" OnClick="btnDeleteGroup_Click" />
        </asp:View>
        <asp:View ID="vwGroupProjects" runat="server">
            <asp:GridView ID="gvProjects" runat="server" AutoGenerateColumns="false" CssClass="GridStatus">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="chkSelAll" runat="server" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfIdx" runat="server" Value='<%# Eval("Idx") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Name" HeaderText="Project" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSelAllP" runat="server" Text="Select All" OnClick="btnSelAllP_Click" />
            <asp:Button ID="btnDelProj" runat="server" Text="Remove Selected" OnClick="btnDelProj_Click" />
            <asp:Button ID="btnAddProj" runat="server" Text="Add Projects" OnClick="btnAddProj_Click" />
        </asp:View>
        <asp:View ID="vwGroupKiosks" runat="server">
            <asp:GridView ID="gvKiosks" runat="server" AutoGenerateColumns="false" CssClass="GridStatus">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="chkSelAll" runat="server" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfIdx" runat="server" Value='<%# Eval("Idx") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="KName" HeaderText="Kiosk" />
                    <asp:BoundField DataField="UName" HeaderText="Unit" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSelAllK" runat="server" Text="Select All" OnClick="btnSelAllK_Click" />
            <asp:Button ID="btnDelKiosk" runat="server" Text="Remove Selected" OnClick="btnDelKiosk_Click" />
            <asp:Button ID="btnAddKiosk" runat="server" Text="Add Kiosks" OnClick="btnAddKiosk_Click" />
        </asp:View>
        <asp:View ID="vwGroupCatalogs" runat="server">
            <asp:GridView ID="gvAssCatalogs" runat="server" AutoGenerateColumns="false" CssClass="GridStatus">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="chkSelAll" runat="server" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfIdx" runat="server" Value='<%# Eval("lCatId") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="CatType" HeaderText="Type" />
                    <asp:BoundField DataField="DisplayName" HeaderText="Catalog" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSelAllC" runat="server" Text="Select All" OnClick="btnSelAllC_Click" />
            <asp:Button ID="btnDelCatalog" runat="server" Text="Remove Selected" OnClick="btnDelCatalog_Click" />
            <asp:Button ID="btnAddCatalog" runat="server" Text="Add Catalog" OnClick="btnAddCatalog_Click" />
        </asp:View>
        <asp:View ID="vwAddProject" runat="server">
            <asp:TreeView ID="tvProjPicker" runat="server" OnSelectedNodeChanged="tvProjPicker_SelectedNodeChanged" />
            <asp:Button ID="btnAddSelectedProj" runat="server" Text="Add" OnClick="btnAddSelectedProj_Click" />
            <asp:Button ID="btnCancelAddProj" runat="server" Text="Cancel" OnClick="btnCancelAddProj_Click" />
        </asp:View>
        <asp:View ID="vwAddKiosk" runat="server">
            <asp:TreeView ID="tvKioskPicker" runat="server" OnSelectedNodeChanged="tvKioskPicker_SelectedNodeChanged" />
            <asp:Button ID="btnAddSelectedKiosk" runat="server" Text="Add" OnClick="btnAddSelectedKiosk_Click" />
            <asp:Button ID="btnCancelAddKiosk" runat="server" Text="Cancel" OnClick="btnCancelAddKiosk_Click" />
        </asp:View>
        <asp:View ID="vwAddCatalog" runat="server">
            <asp:DropDownList ID="ddlCatTypeList" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="ID" OnSelectedIndexChanged="ddlCatTypeList_SelectedIndexChanged" />
            <asp:Panel ID="pnlCatList" runat="server">
                <asp:DropDownList ID="ddlCatList" runat="server" DataTextField="DisplayName" DataValueField="lCatId" />
            </asp:Panel>
            <asp:Button ID="btnAddSelectedCatalog" runat="server" Text="Add" OnClick="btnAddSelectedCatalog_Click" />
            <asp:Button ID="btnCancelAddCatalog" runat="server" Text="Cancel" OnClick="btnCancelAddCatalog_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
