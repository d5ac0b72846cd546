<%@ Control Language="C#" Inherits="CtrlReturnToMenu" %>
<div class="returntomenu">
    <asp:LinkButton ID="lb_returntokioskmenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntogrpmenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <span id="returntocustom" runat="server" visible="false"><asp:LinkButton ID="lb_returntocustom" runat="server" CausesValidation="false" OnClick="lb_returntomenu_Click"><span id="lbl" runat="server"></span></asp:LinkButton></span>
</div>
