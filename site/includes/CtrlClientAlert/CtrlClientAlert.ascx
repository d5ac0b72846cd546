<%@ Control Language="C#" Inherits="includes_CtrlClientAlert_CtrlClientAlert" %>
<span style="display:none"><asp:CheckBox ID="chkShowAlert" runat="server" /><asp:HiddenField ID="hfAlertText" runat="server" /></span>
