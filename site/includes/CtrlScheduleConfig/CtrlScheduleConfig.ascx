<%@ Control Language="C#" Inherits="includes_CtrlScheduleConfig_CtrlScheduleConfig" %>
<asp:HiddenField ID="hfId" runat="server" />
<table class="scheduleconfig">
    <tr><td>Description:</td><td><asp:TextBox ID="txtDescription" runat="server" /></td></tr>
    <tr><td>Repeats:</td><td><asp:DropDownList ID="ddlMode" runat="server">
        <asp:ListItem Value="0" Text="Once" /><asp:ListItem Value="1" Text="Daily" /><asp:ListItem Value="2" Text="Weekly" /><asp:ListItem Value="3" Text="Monthly" />
    </asp:DropDownList> every <asp:TextBox ID="txtInterval" runat="server" Columns="3" /> days / weeks / months</td></tr>
    <tr><td>From:</td><td><uc:DatePicker ID="dpStartDate" runat="server" /> until <asp:TextBox ID="txtEndDate" runat="server" Columns="10" /> (yyyy-mm-dd, empty for no end)</td></tr>
    <tr><td>Starts at:</td><td><asp:TextBox ID="txtStartTime" runat="server" Columns="5" /> (hh:mm) for <asp:TextBox ID="txtDuration" runat="server" Columns="5" /> minutes</td></tr>
    <tr><td>Weekly on:</td><td><asp:CheckBoxList ID="cblDaysOfWeek" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Text="Sun" /><asp:ListItem Text="Mon" /><asp:ListItem Text="Tue" /><asp:ListItem Text="Wed" /><asp:ListItem Text="Thu" /><asp:ListItem Text="Fri" /><asp:ListItem Text="Sat" />
    </asp:CheckBoxList></td></tr>
    <tr><td>Monthly on day:</td><td><asp:TextBox ID="txtDayOfMonth" runat="server" Columns="3" /></td></tr>
</table>
