<%@ Control Language="C#" Inherits="m_controls_TabControl" %>
<asp:Literal ID="divTabC_Begin" runat="server" /><asp:PlaceHolder ID="phControls" runat="server" /><asp:Literal ID="divTabC_End" runat="server" />
