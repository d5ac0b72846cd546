<%@ Page Language="C#" Inherits="navigateaddon" %>
<!DOCTYPE html>
<html>
<head><title>DormeRo Server Console</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
