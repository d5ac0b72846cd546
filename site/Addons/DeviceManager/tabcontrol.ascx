<%@ Control Language="C#" Inherits="Addons_DeviceManager_tabcontrol" %>
<asp:LinkButton ID="LinkButton1" runat="server" CausesValidation="false" OnClick="LinkButton1_Click"><span id="TabText" runat="server"></span></asp:LinkButton>
