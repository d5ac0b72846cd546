<%@ Control Language="C#" Inherits="CtrlDemoInfo" %>
<asp:LinkButton ID="btnShowDemoInfo" runat="server" CssClass="demoinfo" CausesValidation="false" OnClick="btnShowDemoInfo_Click" />
<asp:Panel ID="pnlDemoInfo" runat="server" CssClass="modaldialog">
    <asp:ImageButton ID="btnDemoInfoClose" runat="server" AlternateText="Close" ImageUrl="~/images/close.gif" CausesValidation="false" OnClick="btnDemoInfoClose_Click" />
    <asp:Label ID="lblMainText" runat="server" Text="This DormeRo Server is a demo version; $$$DEMODAYS$$$ days of its trial remain. When the trial ends the console asks for a license." />
</asp:Panel>
<asp:Button ID="btnDemoInfoTarget" runat="server" style="display:none" CausesValidation="false" />
<ajaxToolkit:ModalPopupExtender ID="mpeDemoInfo" runat="server" TargetControlID="btnDemoInfoTarget" PopupControlID="pnlDemoInfo" BackgroundCssClass="modalbackground" />
