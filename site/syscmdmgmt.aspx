<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="SystemCommandPage" Title="DormeRo Server Console - Custom Commands" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="HeaderTextPanel" runat="server" />
    <h2><asp:Label ID="lbl_title" runat="server" Text="Custom Commands" /></h2>
    <div class="returntomenu">
        <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
        <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
        <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
        <asp:LinkButton ID="lb_returntositemenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    </div>
    <asp:Label ID="GridLabel" runat="server" />
    <asp:GridView ID="GridActions" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridActions_RowDataBound">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="chkSelAllFiles" runat="server" /><asp:LinkButton ID="btnSelAllFiles" runat="server" CausesValidation="false" OnClick="btnSelAllFiles_Click">All</asp:LinkButton></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="chkFileSel" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Description" HeaderText="Command" />
            <asp:BoundField DataField="DownloadedAt" HeaderText="Downloaded" />
            <asp:BoundField DataField="ExecuteAfter" HeaderText="Run After" />
        </Columns>
    </asp:GridView>
    <uc:kbutton ID="btnDelSelFiles" runat="server" Text="Delete Selected" CausesValidation="false" OnClick="btnDelSelFiles_Click" />
    <p><asp:Label ID="Label2" runat="server" Text="Command: " /><asp:DropDownList ID="ddlAction" runat="server" DataTextField="Description" DataValueField="CmdId" /></p>
    <p><asp:Label ID="Label5" runat="server" Text="Run after: " /><igtxt:WebDateTimeEdit ID="wdteExecDate" runat="server" /></p>
    <uc:kbutton ID="btnAddNew" runat="server" Text="Apply Command" CausesValidation="false" OnClick="btnAddNew_Click" />
</asp:Content>
