<%@ Control Language="C#" Inherits="includes_CtrlPasswordChangeDialog" %>
<asp:UpdatePanel ID="upnlDialogWrapper" runat="server">
<ContentTemplate>
    <asp:LinkButton ID="lnkbtn_ChangePassword" runat="server" CssClass="lnkbtn" CausesValidation="false"><span>Change Password</span></asp:LinkButton>
    <asp:Panel ID="pnlDialog" runat="server" CssClass="modaldialog" DefaultButton="btnSubmit">
        <asp:Panel ID="pnlDialogHead" runat="server" CssClass="modaldialoghead">
            <asp:Label ID="lblDialogHeadText" runat="server" Text="Change Password" />
            <asp:ImageButton ID="btnDialogClose" runat="server" AlternateText="Close" ImageUrl="~/images/close.gif" CausesValidation="false" />
        </asp:Panel>
        <p><asp:Label ID="lblOldPass" runat="server" Text="Current password:" AssociatedControlID="txtOldPass" />
            <asp:TextBox ID="txtOldPass" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="rfvCurrPass" runat="server" ControlToValidate="txtOldPass" ValidationGroup="pwdchange" Text="*" /></p>
        <p><asp:Label ID="lblNewPass" runat="server" Text="New password:" AssociatedControlID="txtNewPass" />
            <asp:TextBox ID="txtNewPass" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="rfvNewPass" runat="server" ControlToValidate="txtNewPass" ValidationGroup="pwdchange" Text="*" /></p>
        <p><asp:Label ID="lblConfirm" runat="server" Text="Confirm password:" AssociatedControlID="txtConfirm" />
            <asp:TextBox ID="txtConfirm" runat="server" TextMode="Password" />
            <asp:CompareValidator ID="cvNewPass" runat="server" ControlToValidate="txtConfirm" ControlToCompare="txtNewPass" ValidationGroup="pwdchange" Text="The passwords do not match." /></p>
        <asp:LinkButton ID="btnSubmit" runat="server" ValidationGroup="pwdchange" OnClick="btnSubmit_Click" CssClass="dialogbutton">Submit</asp:LinkButton>
        <asp:LinkButton ID="btnCancel" runat="server" CausesValidation="false" CssClass="dialogbutton">Cancel</asp:LinkButton>
        <asp:Button ID="btnCancel_hid" runat="server" CausesValidation="false" style="display:none" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mpeDialog" runat="server" TargetControlID="lnkbtn_ChangePassword" PopupControlID="pnlDialog"
        CancelControlID="btnCancel_hid" BackgroundCssClass="modalbackground" />
    <uc:ClientAlert ID="clientAlert1" runat="server" />
</ContentTemplate>
</asp:UpdatePanel>
