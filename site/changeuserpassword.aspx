<%@ Page Language="C#" Inherits="changeuserpassword" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Change Password</title>
    <link href="~/includes/lornetix.css" rel="stylesheet" type="text/css" />
</head>
<body>
<form id="form1" runat="server">
<div class="dialog">
    <asp:Panel ID="pnlCurrPass" runat="server">
        <p>Current password: <asp:TextBox ID="txtOldPass" runat="server" TextMode="Password" /></p>
    </asp:Panel>
    <p>New password: <asp:TextBox ID="txtNewPass" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="rfvNewPass" runat="server" ControlToValidate="txtNewPass" Text="*" ErrorMessage="Enter the new password." /></p>
    <p>Confirm: <asp:TextBox ID="txtConfirm" runat="server" TextMode="Password" />
        <asp:CompareValidator ID="cvNewPass" runat="server" ControlToValidate="txtConfirm" ControlToCompare="txtNewPass" Text="*" ErrorMessage="The passwords do not match." /></p>
    <asp:ValidationSummary ID="vsPass" runat="server" />
    <asp:ImageButton ID="btnSubmit" runat="server" AlternateText="Submit" ImageUrl="~/images/submit.gif" OnClick="btnSubmit_Click" />
    <asp:ImageButton ID="btnCancel" runat="server" AlternateText="Cancel" ImageUrl="~/images/cancel.gif" CausesValidation="false" OnClick="btnCancel_Click" />
</div>
</form>
</body>
</html>
