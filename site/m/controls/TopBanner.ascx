<%@ Control Language="C#" Inherits="m_controls_TopBanner" %>
<asp:Literal ID="litContent" runat="server" />
