<%@ Control Language="C#" Inherits="CtrlStatusResetSelector" %>
<asp:UpdatePanel ID="upnlStatusResetSelector" runat="server">
<ContentTemplate>
    <asp:LinkButton ID="btnShowStatusResetSelector" runat="server" CausesValidation="false" CssClass="dialogbutton">Reset Kiosk Status...</asp:LinkButton>
    <asp:Panel ID="pnlStatusResetSelector" runat="server" CssClass="modaldialog">
        <asp:Panel ID="pnlStatusResetSelectorHead" runat="server" CssClass="modaldialoghead">
            <asp:Label ID="lblStatusResetSelectorHeadText" runat="server" Text="Reset Kiosk Status" />
            <asp:ImageButton ID="btnStatusResetSelectorClose" runat="server" AlternateText="Close" ImageUrl="~/images/close.gif" CausesValidation="false" OnClick="btnStatusResetSelectorClose_Click" />
        </asp:Panel>
        <asp:CheckBoxList ID="cblStatusReasons" runat="server" RepeatColumns="2" />
        <asp:LinkButton ID="btnSelectAll" runat="server" CausesValidation="false" OnClick="btnSelectAll_Click">Select All</asp:LinkButton>
        <asp:LinkButton ID="btnSelectNone" runat="server" CausesValidation="false" OnClick="btnSelectNone_Click">Select None</asp:LinkButton>
        <asp:ImageButton ID="btnStatusResetSelectorSave" runat="server" AlternateText="Reset" ImageUrl="~/images/save.gif" CausesValidation="false" OnClick="btnStatusResetSelectorSave_Click" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbeStatusResetSelectorSave" runat="server" TargetControlID="btnStatusResetSelectorSave" ConfirmText="Reset the status of the selected kiosks?" />
        <asp:ImageButton ID="btnStatusResetSelectorCancel" runat="server" AlternateText="Cancel" ImageUrl="~/images/cancel.gif" CausesValidation="false" OnClick="btnStatusResetSelectorCancel_Click" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mpeStatusResetSelector" runat="server" TargetControlID="btnShowStatusResetSelector" PopupControlID="pnlStatusResetSelector" BackgroundCssClass="modalbackground" />
</ContentTemplate>
</asp:UpdatePanel>
