<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="MTBFKioskComponents" Title="DormeRo Server Console - MTBF Kiosk Components" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>MTBF Kiosk Components</h2>
    <uc:HeaderTextPanel ID="htpHeaderText" runat="server" />
    <asp:Label ID="lbl_titledetail" runat="server" />
    <p><asp:Label ID="MacroMessage" runat="server" /></p>
    <asp:MultiView ID="mvMain" runat="server" ActiveViewIndex="0">
        <asp:View ID="vwCompList" runat="server">
            <asp:GridView ID="gvMTBFCompList" runat="server" AutoGenerateColumns="false" OnRowCommand="gvMTBFCompList_RowCommand" ShowHeaderWhenEmpty="true">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="chkSelAllComps" runat="server" Enabled="false" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="chkSelComp" runat="server" /><asp:HiddenField ID="hfID" runat="server" Value='<%# Eval("CompId") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Name" HeaderText="Component" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                    <asp:BoundField DataField="Serial" HeaderText="Serial" Visible="false" />
                    <asp:BoundField DataField="WarnTime" HeaderText="Warning (s)" />
                    <asp:BoundField DataField="ErrTime" HeaderText="Error (s)" />
                    <asp:CheckBoxField DataField="ClientManaged" HeaderText="Client Managed" />
                    <asp:TemplateField>
                        <ItemTemplate><asp:LinkButton ID="lbEdit" runat="server" CommandName="EditComp" CommandArgument='<%# Eval("CompId") %>' Text="Edit" /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSelAllComps" runat="server" Text="Select All" OnClick="btnSelAllComps_Click" />
            <asp:Button ID="btnAddComp" runat="server" Text="Add Component" OnClick="btnAddComp_Click" />
            <asp:Button ID="btnDeleteComp" runat="server" Text="Delete Selected" OnClick="btnDeleteComp_Click" />
            <asp:Button ID="btnReplaceComp" runat="server" Text="Replace Selected" OnClick="btnReplaceComp_Click" />
            <p><asp:CheckBox ID="chkNewOnly" runat="server" Text="Only kiosks without MTBF components" AutoPostBack="true" OnCheckedChanged="chkNewOnly_Changed" />
                <asp:Button ID="btnApplyMacro" runat="server" Text="Apply to " OnClick="btnApplyMacro_Click" /></p>
        </asp:View>
        <asp:View ID="vwAddKioskComp" runat="server">
            <table>
                <tr><td>Component type:</td><td><asp:DropDownList ID="ddlMTBF" runat="server" />
                    <asp:Label ID="lblNoMTBFTypes" runat="server" Visible="false" Text="This site has no MTBF component types yet; add them under MTBF Component Types first." /></td></tr>
                <tr><td>Description:</td><td><asp:TextBox ID="txtDesc" runat="server" /></td></tr>
                <tr id="trSerial" runat="server" visible="false"><td>Serial:</td><td><asp:TextBox ID="txtSerial" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chkClientManaged" runat="server" Text="Managed by the kiosk" AutoPostBack="true" OnCheckedChanged="chkClientManaged_CheckedChanged" /></td></tr>
                <tr><td>Warning after:</td><td><asp:TextBox ID="txtWarnTime" runat="server" Columns="6" /> <asp:DropDownList ID="ddlWarnIncr" runat="server" /></td></tr>
                <tr><td>Error after:</td><td><asp:TextBox ID="txtErrorTime" runat="server" Columns="6" /> <asp:DropDownList ID="ddlErrIncr" runat="server" /></td></tr>
            </table>
            <asp:Button ID="btnSaveAddComps" runat="server" Text="Save" OnClick="btnSaveAddComps_Click" />
            <asp:Button ID="btnCancelAddComps" runat="server" Text="Cancel" OnClick="btnCancelEditComps_Click" />
        </asp:View>
        <asp:View ID="vwEditKioskComp" runat="server">
            <asp:HiddenField ID="hfID" runat="server" />
            <table>
                <tr><td>Component type:</td><td><asp:Label ID="lblECompName" runat="server" /></td></tr>
                <tr><td>Description:</td><td><asp:TextBox ID="txtECompDesc" runat="server" /></td></tr>
                <tr id="trESerial" runat="server" visible="false"><td>Serial:</td><td><asp:TextBox ID="txtESerial" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chkEClientManaged" runat="server" Text="Managed by the kiosk" AutoPostBack="true" OnCheckedChanged="chkClientManaged_CheckedChanged" /></td></tr>
                <tr><td>Warning after:</td><td><asp:TextBox ID="txtEWarnIncr" runat="server" Columns="6" /> <asp:DropDownList ID="ddlEWarnIncr" runat="server" /></td></tr>
                <tr><td>Error after:</td><td><asp:TextBox ID="txtEErrIncr" runat="server" Columns="6" /> <asp:DropDownList ID="ddlEErrIncr" runat="server" /></td></tr>
            </table>
            <asp:Button ID="btnSaveEditComps" runat="server" Text="Save" OnClick="btnSaveEditComps_Click" />
            <asp:Button ID="btnCancelEditComps" runat="server" Text="Cancel" OnClick="btnCancelEditComps_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
