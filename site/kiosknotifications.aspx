<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosknotifications" Title="DormeRo Server Console - Notifications" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>E-mail Notifications</h2>
    <asp:Label ID="lbl_titledetail" runat="server" />
    <div class="returntomenu">
        <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
        <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
        <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
        <asp:LinkButton ID="lb_returntositemenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    </div>
    <asp:Panel ID="pnlSelectAddr" runat="server">
        <p>E-mail address: <asp:DropDownList ID="ddlSelectAddr" runat="server" />
            <asp:Button ID="btnSelectAddr" runat="server" Text="Select" OnClick="btnSelectAddr_Click" /></p>
    </asp:Panel>
    <asp:Panel ID="pnlAddEdit" runat="server" Visible="false">
        <p>E-mail address: <asp:TextBox ID="txtEmailAddr" runat="server" Columns="40" /></p>
        <p><asp:CheckBox ID="chkSMS" runat="server" Text="SMS device (short messages)" /></p>
        <p>Events: <asp:CheckBox ID="chkEventError" runat="server" Text="Error" />
            <asp:CheckBox ID="chkEventWarn" runat="server" Text="Warning" />
            <asp:CheckBox ID="chkEventInfo" runat="server" Text="Information" /></p>
        <p><asp:CheckBox ID="chkMatchString" runat="server" Text="Only events containing:" /> <asp:TextBox ID="txtMatchString" runat="server" /></p>
        <p><asp:CheckBox ID="chkMissedHB" runat="server" Text="Missed heartbeats" />
            <asp:CheckBox ID="chkStatusChange" runat="server" Text="Status changes" />
            <asp:CheckBox ID="chkNewKioskCreate" runat="server" Text="New kiosk created" /></p>
        <asp:Button ID="btnAddRule" runat="server" Text="Add Rule" OnClick="btnAddRule_Click" />
        <asp:Button ID="btnCancelRule" runat="server" Text="Cancel" OnClick="btnCancelRule_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlRuleList" runat="server" Visible="false">
        <asp:Label ID="lblCurrAddr" runat="server" />
        <asp:GridView ID="gvAlertList" runat="server" AutoGenerateColumns="false" OnRowDeleting="gvAlertList_RowDeleting">
            <Columns>
                <asp:TemplateField HeaderText="#">
                    <ItemTemplate><asp:HiddenField ID="hfIdx" runat="server" Value='<%# Eval("ItemIdx") %>' /><%# Eval("Number") %></ItemTemplate>
                </asp:TemplateField>
                <asp:CheckBoxField DataField="Error" HeaderText="Error" />
                <asp:CheckBoxField DataField="Warn" HeaderText="Warning" />
                <asp:CheckBoxField DataField="Info" HeaderText="Information" />
                <asp:BoundField DataField="StringMatch" HeaderText="Text Match" />
                <asp:CheckBoxField DataField="MissedHB" HeaderText="Missed Heartbeats" />
                <asp:CheckBoxField DataField="SMS" HeaderText="SMS" />
                <asp:CheckBoxField DataField="StatusChange" HeaderText="Status Change" />
                <asp:CheckBoxField DataField="NewKioskCreate" HeaderText="New Kiosk" />
                <asp:CommandField ShowDeleteButton="true" />
            </Columns>
        </asp:GridView>
        <asp:Label ID="lblNoRules" runat="server" Text="This address has no rules." Visible="false" />
        <p><asp:Button ID="btnNewRule" runat="server" Text="New Rule" OnClick="btnNewRule_Click" />
            <asp:Button ID="btnSaveAddr" runat="server" Text="Save" OnClick="btnSaveAddr_Click" />
            <asp:Button ID="btnCancelAddr" runat="server" Text="Cancel" OnClick="btnCancelAddr_Click" /></p>
    </asp:Panel>
</asp:Content>
