<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_BusinessManagement_AddBusinessUser" Title="DormeRo Server Console - Add Business Users" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <script type="text/javascript" src="rowselect.js"></script>
    <uc:HeaderTextPanel ID="Head_panel1" runat="server" />
    <asp:HiddenField ID="hdnChangeUserRows" runat="server" />
    <asp:MultiView ID="MV_MAIN" runat="server">
        <asp:View ID="Vw_BusUsers" runat="server" OnActivate="Vw_BusUsers_Activate">
            <h3>Users of the business</h3>
            <asp:GridView ID="gvBusUsers" runat="server" AutoGenerateColumns="false" DataKeyNames="user_id" CssClass="GridStatus" EmptyDataText="No users yet.">
                <Columns><asp:BoundField DataField="user_name" HeaderText="User" /></Columns>
            </asp:GridView>
            <h3>Users of the site</h3>
            <asp:GridView ID="gvUsers" runat="server" AutoGenerateColumns="false" DataKeyNames="user_id" CssClass="GridStatus" OnRowCreated="gvUsers_OnRowCreated">
                <Columns>
                    <asp:BoundField DataField="user_name" HeaderText="User" />
                    <asp:TemplateField HeaderText="Add"><ItemTemplate><input type="checkbox" /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
            <span id="spanKbtnPanel" runat="server">
                <uc:kbutton ID="kbtnSave" runat="server" Text="Add Selected" OnClick="kbtnSave_Click" />
            </span>
            <uc:kbutton ID="kbtnCancel" runat="server" Text="Cancel" OnClick="kbtnCancel_Click" />
        </asp:View>
        <asp:View ID="Vw_Return" runat="server" OnActivate="Vw_Return_Activate" />
    </asp:MultiView>
</asp:Content>
