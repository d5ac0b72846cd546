<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="IgnoreStrings" Title="DormeRo Server Console - Event Ignore Strings" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" CausesValidation="false" OnClick="lb_returntoprojmenu_Click">Return to Project Menu</asp:LinkButton>
    <h2>Event Ignore Strings</h2>
    <p><asp:Label ID="lbl_titledetail" runat="server" Text="Events whose text contains one of these strings are ignored by the server." /></p>
    <asp:MultiView ID="mv_IgnoreStrings" runat="server" OnActiveViewChanged="mv_IgnoreStrings_ActiveViewChanged">
        <asp:View ID="vwGrid" runat="server">
            <asp:GridView ID="gv_IgnoreStrings" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" OnRowDeleting="gv_IgnoreStrings_RowDeleting"
                EmptyDataText="No ignore strings are defined for this project.">
                <Columns>
                    <asp:TemplateField HeaderText="Ignore String">
                        <ItemTemplate>
                            <asp:HiddenField ID="IgnoreStr_Id" runat="server" Value='<%# Eval("IgnoreStr_Id") %>' />
                            <%# Server.HtmlEncode(Convert.ToString(Eval("IgnoreStr_Desc"))) %>
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:CommandField ShowDeleteButton="true" />
                </Columns>
            </asp:GridView>
            <uc:kbutton ID="btnNew" runat="server" Text="New" CausesValidation="false" OnClick="btnNew_Click" />
        </asp:View>
        <asp:View ID="vwAddItem" runat="server">
            <asp:Panel ID="pnlAddItem" runat="server">
                <asp:Label ID="Label1" runat="server" Text="New ignore string:" />
                <asp:TextBox ID="txtNewItem" runat="server" MaxLength="255" />
                <asp:Label ID="Label2" runat="server" Text="Events whose text contains it are ignored." />
                <uc:kbutton ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
                <uc:kbutton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
            </asp:Panel>
        </asp:View>
    </asp:MultiView>
</asp:Content>
