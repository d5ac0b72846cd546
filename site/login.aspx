<%@ Page Language="C#" Inherits="login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DormeRo Server Console - Logon</title>
    <link href="~/includes/lornetix.css" rel="stylesheet" type="text/css" />
</head>
<body class="logon">
<form id="form1" runat="server" defaultbutton="btn_login">
<div class="logonbox">
    <h1>DormeRo Server Console</h1>
    <asp:Panel ID="pnlPoolingWarn" runat="server" Visible="false" CssClass="poolingwarn"><asp:Label ID="lblPoolingWarn" runat="server" /></asp:Panel>
    <p><label for="txtUsername">Logon:</label> <asp:TextBox ID="txtUsername" runat="server" OnPreRender="txtUsername_PreRender" /></p>
    <p><label for="txtPassword">Password:</label> <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" OnPreRender="txtPassword_PreRender" /></p>
    <p><asp:Label ID="lblLogonMessage" runat="server" CssClass="logonmessage" /></p>
    <div id="logonbuttons" runat="server" class="logonbuttons">
        <asp:Button ID="btn_login" runat="server" Text="Logon" OnClick="btn_login_Click" />
        <asp:Button ID="lostpasswordbutton" runat="server" Text="Lost Password" CausesValidation="false" OnClick="btn_lostpasswd_Click" />
    </div>
    <ajaxToolkit:NoBot ID="NoBot1" runat="server" ResponseMinimumDelaySeconds="1" CutoffWindowSeconds="60" CutoffMaximumInstances="60" OnGenerateChallengeAndResponse="NoBot1_GenerateChallengeAndResponse" />
</div>
</form>
</body>
</html>
