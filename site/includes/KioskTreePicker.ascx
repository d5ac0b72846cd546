<%@ Control Language="C#" Inherits="KioskTreePicker" %>
<div id="treepicker" class="treepicker"></div>
