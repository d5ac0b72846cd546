<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="failuremgr" Title="DormeRo Server Console - Failure Manager" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="Failure Alert Manager" /></h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <div class="returntomenu">
        <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
        <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
        <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
        <asp:LinkButton ID="lb_returntositemenu" runat="server" Visible="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    </div>
    <p><asp:Label ID="MacroMessage" runat="server" /></p>
    <asp:GridView ID="gvFailItems" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvFailItems_RowDataBound">
        <Columns>
            <asp:BoundField DataField="failtype_desc_short" HeaderText="Failure Type" />
            <asp:TemplateField HeaderText="Threshold">
                <ItemTemplate>
                    <asp:HiddenField ID="hfItemId" runat="server" Value='<%# Eval("failalert_kiosk_id") %>' />
                    <asp:HiddenField ID="hfThreshold" runat="server" Value='<%# Eval("occur_count") %>' />
                    <igtxt:WebNumericEdit ID="numThreshold" runat="server" Value='<%# Eval("occur_count") as int? %>' ReadOnly='<%# Eval("fail_hardoccur") is bool && (bool)Eval("fail_hardoccur") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="New Status">
                <ItemTemplate>
                    <asp:DropDownList ID="ddlNewStatus" runat="server" DataSource='<%# serverlib.FailureMgr.UtilityFunctions.GetFailStatusTypeDT() %>' DataTextField="StatusName" DataValueField="StatusVal" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="fail_occur_default" HeaderText="Default Threshold" />
        </Columns>
    </asp:GridView>
    <uc:kbutton ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <uc:kbutton ID="btnResetDefaults" runat="server" Text="Reset to Defaults" OnClick="btnResetDefaults_Click" />
</asp:Content>
