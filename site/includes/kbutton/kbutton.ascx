<%@ Control Language="C#" Inherits="Addons_DeviceManager_kbutton" %>
<asp:LinkButton ID="l_button" runat="server"><span id="btntext" runat="server"></span></asp:LinkButton>
<ajaxToolkit:ConfirmButtonExtender ID="cbeButton" runat="server" TargetControlID="l_button" Enabled="false" />
