<%@ Page Language="C#" Inherits="m_ErrorHandler" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>DormeRo Server Mobile Console - Error</title></head>
<body>
<form id="form1" runat="server">
    <p>An error occurred in the DormeRo Server Mobile Console. Please go back and try again.</p>
</form>
</body>
</html>
