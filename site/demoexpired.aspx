<%@ Page Language="C#" Inherits="demoexpired" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DormeRo Server Console - Demo Expired</title>
    <link href="~/includes/lornetix.css" rel="stylesheet" type="text/css" />
</head>
<body class="logon">
<form id="form1" runat="server">
<div class="logonbox">
    <h1>Demo Time Expired</h1>
    <p>The demo time of this DormeRo Server has expired. Enter a license to continue.</p>
    <p>Company name: <asp:TextBox ID="txtCompanyName" runat="server" /></p>
    <p>License code: <asp:TextBox ID="txtLicCode" runat="server" /></p>
    <p>Site licenses: <igtxt:WebNumericEdit ID="numSiteLicCount" runat="server" MinValue="1" DataMode="Int" /></p>
    <asp:Button ID="btn_SaveServerChanges" runat="server" Text="Save" OnClick="btn_SaveServerChanges_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
</div>
</form>
</body>
</html>
