<%@ Control Language="C#" Inherits="Ctrl_LongStringCapsule" %>
<span id="longstringcapsule" runat="server" class="longstringcapsule"><span id="short" runat="server" class="short"></span><span id="long" runat="server" class="long"></span></span>
