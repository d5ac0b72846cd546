<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="server_cmd_mgmt" Title="DormeRo Server Console - Server Commands" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <uc:ReturnToMenu ID="rtm" runat="server" />
    <asp:Panel ID="pnlCommandList" runat="server">
        <h2>Pending Server Commands</h2>
        <asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateField>
                    <HeaderTemplate><asp:CheckBox ID="chkSelAll" runat="server" /><asp:LinkButton ID="btnSelAll" runat="server" CausesValidation="false" OnClick="btnSelAll_Click">All</asp:LinkButton></HeaderTemplate>
                    <ItemTemplate><asp:CheckBox ID="chkCmdSel" runat="server" /><asp:HiddenField ID="hfIdx" runat="server" Value='<%# Container.DataItemIndex %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="CommandName" HeaderText="Command" />
                <asp:BoundField DataField="CommandRunTime" HeaderText="Run After" />
                <asp:CheckBoxField DataField="RunUsingKioskTime" HeaderText="Kiosk Time" />
                <asp:BoundField DataField="CommandSent_ServerTime" HeaderText="Sent" />
            </Columns>
        </asp:GridView>
        <uc:kbutton ID="btnNew" runat="server" Text="New Command" CausesValidation="false" OnClick="btnNew_Click" />
        <uc:kbutton ID="btnDelete" runat="server" Text="Delete Selected" CausesValidation="false" OnClick="btnDelete_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlAddNew" runat="server">
        <asp:Label ID="lblPushHead" runat="server" />
        <p>Command: <asp:DropDownList ID="ddlCommandType" runat="server" /></p>
        <p>Run after: <igtxt:WebDateTimeEdit ID="wdteExecDate" runat="server" />
            <asp:DropDownList ID="ddlTimeMode" runat="server">
                <asp:ListItem Text="Kiosk Time" Value="kiosk" />
                <asp:ListItem Text="Server Time" Value="server" Selected="True" />
            </asp:DropDownList></p>
        <uc:kbutton ID="btnAdd" runat="server" Text="Queue Command" CausesValidation="false" OnClick="btnAdd_Click" />
        <uc:kbutton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
