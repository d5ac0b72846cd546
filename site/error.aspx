<%@ Page Language="C#" Inherits="Error" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DormeRo Server Console - Error</title>
    <link href="~/includes/lornetix.css" rel="stylesheet" type="text/css" />
</head>
<body class="logon">
<form id="form1" runat="server">
<div class="logonbox">
    <h1>An error occurred</h1>
    <p>The DormeRo Server Console could not complete the request. The details were written to the event log.</p>
    <asp:Literal ID="litErr" runat="server" />
    <p id="eventloglink" runat="server"><a href="eventlogview.aspx">View the event log</a></p>
    <p><a href="login.aspx">Return to the console</a></p>
</div>
</form>
</body>
</html>
