<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_LWContentDistributionAddon_GroupList" Title="DormeRo Server Console - Content Distribution Groups" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htpHeadText" runat="server" />
    <h2>Content Distribution Groups</h2>
    <asp:DataList ID="dlGroups" runat="server" DataKeyField="ActualItemID" OnSelectedIndexChanged="dlGroups_SelectedIndexChanged">
        <ItemTemplate><asp:LinkButton ID="lbGroup" runat="server" CommandName="Select"><%# Server.HtmlEncode(Convert.ToString(Eval("ActualItemName"))) %></asp:LinkButton></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnNewGroup" runat="server" Text="New Group" OnClick="btnNewGroup_Click" />
</asp:Content>
