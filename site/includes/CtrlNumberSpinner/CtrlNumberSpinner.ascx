<%@ Control Language="C#" Inherits="includes_CtrlNumberSpinner_CtrlNumberSpinner" %>
<asp:TextBox ID="txtNS" runat="server" /><asp:HiddenField ID="hfNS" runat="server" />
