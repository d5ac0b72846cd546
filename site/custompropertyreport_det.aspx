<%@ Page Language="C#" Inherits="custompropertyreport_det" Title="DormeRo Server Console - Kiosk Property Report" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <link href="~/includes/lornetix.css" rel="stylesheet" type="text/css" />
</head>
<body>
<form id="form1" runat="server">
    <h2>Kiosk Property Report</h2>
    <asp:GridView ID="gvKioskProps" runat="server" AutoGenerateColumns="true" AllowSorting="true" OnSorting="gvKioskProps_Sorting" />
</form>
</body>
</html>
