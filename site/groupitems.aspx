<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="groupitems" Title="DormeRo Server Console - Group Items" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="Group Items" /></h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:LinkButton ID="lb_returntomenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to the group</asp:LinkButton>
    <asp:Panel ID="pnlItemList" runat="server">
        <asp:Label ID="lblNoItems" runat="server" CssClass="nodata" Text="This group has no items." />
        <asp:GridView ID="gvGroupItems" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" OnRowDataBound="gvGroupItems_RowDataBound">
            <Columns>
                <asp:TemplateField>
                    <HeaderTemplate><asp:CheckBox ID="chkSelAll" runat="server" /></HeaderTemplate>
                    <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfItemId" runat="server" Value='<%# Eval("ActualItemID") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="ActualItemName" HeaderText="Item" HtmlEncode="false" />
            </Columns>
        </asp:GridView>
        <uc:kbutton ID="ImageButton1" runat="server" Text="Select All" CausesValidation="false" OnClick="btnSelAll_Click" />
        <uc:kbutton ID="ImageButton2" runat="server" Text="Remove Selected" CausesValidation="false" OnClick="btnRemoveSelected_Click" />
        <uc:kbutton ID="ImageButton3" runat="server" Text="Add Items" CausesValidation="false" OnClick="btnAddNewItem_Click" />
        <uc:kbutton ID="btnSave" runat="server" Text="Save" CausesValidation="false" OnClick="btnSave_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlItemPicker" runat="server" Visible="false">
        <asp:TreeView ID="tvItemPicker" runat="server" OnSelectedNodeChanged="tvItemPicker_SelectedNodeChanged" />
        <uc:kbutton ID="ImageButton4" runat="server" Text="Add Selected" CausesValidation="false" OnClick="btnAddSelected_Click" />
        <uc:kbutton ID="ImageButton5" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelAdd_Click" />
    </asp:Panel>
</asp:Content>
