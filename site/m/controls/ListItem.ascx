<%@ Control Language="C#" Inherits="m_controls_ListItem" %>
<asp:Literal ID="litContent" runat="server" />
