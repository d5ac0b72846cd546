<%@ Control Language="C#" Inherits="ASP.m_controls_TabContainer" %>
<div class="tabs"><asp:PlaceHolder ID="phTabs" runat="server" /></div>
