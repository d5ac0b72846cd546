<%@ Control Language="C#" Inherits="includes_CtrlDatePicker" %>
<asp:TextBox ID="txtDate" runat="server" CssClass="datepicker" Columns="10" />
