<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="MTBFSiteComponents" Title="DormeRo Server Console - MTBF Component Types" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>MTBF Component Types</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:MultiView ID="mvMain" runat="server" ActiveViewIndex="0">
        <asp:View ID="vwCompTypeList" runat="server">
            <asp:GridView ID="gvMTBFNameList" runat="server" AutoGenerateColumns="false" OnRowCommand="gvMTBFNameList_RowCommand" ShowHeaderWhenEmpty="true">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="chkSelAllNames" runat="server" Enabled="false" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="chkSelName" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Name" HeaderText="Component Type" />
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:LinkButton ID="lbEdit" runat="server" CommandName="EditComp" CommandArgument='<%# Eval("NameId") %>' Text="Edit" />
                            <asp:LinkButton ID="lbDelete" runat="server" CommandName="DelComp" CommandArgument='<%# Eval("NameId") %>' Text="Delete" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSelAllNames" runat="server" Text="Select All" OnClick="btnSelAllNames_Click" />
            <asp:Button ID="btnAddComp" runat="server" Text="Add Component Type" OnClick="btnAddComp_Click" />
        </asp:View>
        <asp:View ID="vwEditCompType" runat="server">
            <p>Component type: <asp:TextBox ID="txtCompTypeDesc" runat="server" Columns="40" /></p>
            <asp:Button ID="btnSaveCompType" runat="server" Text="Save" OnClick="btnSaveCompType_Click" />
            <asp:Button ID="btnCancelEditCompType" runat="server" Text="Cancel" OnClick="btnCancelEditCompType_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
