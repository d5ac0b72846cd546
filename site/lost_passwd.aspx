<%@ Page Language="C#" Inherits="lost_passwd" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DormeRo Server Console - Lost Password</title>
    <link href="~/includes/lornetix.css" rel="stylesheet" type="text/css" />
</head>
<body class="logon">
<form id="form1" runat="server">
<div class="logonbox">
    <h1>Lost Password</h1>
    <p><label for="txtUsername">Logon:</label> <asp:TextBox ID="txtUsername" runat="server" OnPreRender="txtUsername_PreRender" /></p>
    <p><asp:Label ID="lblLogonMessage" runat="server" CssClass="logonmessage" /></p>
    <asp:Button ID="btn_send" runat="server" Text="Send New Password" OnClick="btn_send_Click" />
    <asp:Button ID="btn_cancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btn_cancel_Click" />
</div>
</form>
</body>
</html>
