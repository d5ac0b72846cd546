<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="ChangeKioskProject" Title="DormeRo Server Console - Move Kiosks" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
    <h2>Move Kiosks to Another Project</h2>
    <asp:GridView ID="gvKiosks" runat="server" AutoGenerateColumns="false" CssClass="GridStatus">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="chkSelAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelAll" /></HeaderTemplate>
                <ItemTemplate>
                    <asp:CheckBox ID="chkSel" runat="server" />
                    <asp:HiddenField ID="hfID" runat="server" Value='<%# Eval("KioskID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="KioskName" HeaderText="Kiosk" />
            <asp:BoundField DataField="UnitName" HeaderText="Unit" />
        </Columns>
    </asp:GridView>
    <asp:LinkButton ID="btnSelAll" runat="server" CausesValidation="false" OnClick="btnSelAll_Click">Select / Unselect All</asp:LinkButton>
    <p>Destination project: <asp:DropDownList ID="cmbProjects" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbProjects_SelectedIndexChanged" /></p>
    <asp:Panel ID="pnlRevs" runat="server">
        <p>Current release: <asp:DropDownList ID="cmbCurrRev" runat="server" /></p>
        <p>Download release: <asp:DropDownList ID="cmbDLRev" runat="server" /></p>
    </asp:Panel>
    <asp:Button ID="btnMoveKiosk" runat="server" Text="Move Kiosks" OnClick="btnMoveKiosk_Click" />
</asp:Content>
