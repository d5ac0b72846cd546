<%@ Control Language="C#" Inherits="m_controls_IconList" %>
<ul class="iconlist"><asp:PlaceHolder ID="phItems" runat="server" /></ul>
<div class="pager">
    <asp:LinkButton ID="btnPrev" runat="server" CausesValidation="false">&lt; Prev</asp:LinkButton>
    <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" />
    <asp:LinkButton ID="btnNext" runat="server" CausesValidation="false">Next &gt;</asp:LinkButton>
</div>
