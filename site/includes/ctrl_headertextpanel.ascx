<%@ Control Language="C#" Inherits="ctrl_headertextpanel" %>
<div class="headertextpanel"><div id="text" runat="server"></div></div>
