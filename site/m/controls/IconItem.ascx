<%@ Control Language="C#" Inherits="m_controls_IconItem" %>
<asp:Literal ID="litContent" runat="server" />
