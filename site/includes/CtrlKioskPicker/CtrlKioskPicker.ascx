<%@ Control Language="C#" Inherits="includes_CtrlKioskPicker_CtrlKioskPicker" %>
<uc:kbutton ID="btnShowDialog" runat="server" />
<div id="divDialogWrapper" runat="server" class="kioskpicker">
    <asp:CheckBoxList ID="cblList" runat="server" OnSelectedIndexChanged="cblList_SelectedIndexChanged" />
</div>
<asp:Button ID="btnPostBack" runat="server" CausesValidation="false" />
