<%@ Page Language="C#" Inherits="kiosk_heartbeat_det" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DormeRo Server Console - Heartbeat Details</title>
    <link href="~/includes/lornetix.css" rel="stylesheet" type="text/css" />
</head>
<body>
<form id="form1" runat="server">
    <h2>Heartbeat Details</h2>
    <asp:FormView ID="fvHBDet" runat="server">
        <ItemTemplate>
            <table class="hbdetails">
                <tr><th>Server Time</th><td><%# Eval("server_timestamp") %></td></tr>
                <tr><th>Kiosk Time</th><td><%# Eval("kiosk_timestamp_local") %> <%# Eval("timezone_disp_name") %></td></tr>
                <tr><th>Client Version</th><td><%# FormatVersionInfo(Eval("client_version"), Eval("client_rev")) %></td></tr>
                <tr><th>Interval</th><td><%# Eval("heartbeat_interval") %> minutes</td></tr>
                <tr><th>Up Time</th><td><%# Eval("up_time") is int ? GetTimespanString((int)Eval("up_time")) : "" %></td></tr>
                <tr><th>Computer</th><td><%# Eval("computer_name") %> (<%# Eval("last_ipaddress") %>)</td></tr>
                <tr><th>CPU Idle</th><td><%# Eval("CPU_idle") %> %</td></tr>
                <tr><th>Memory Load</th><td><%# Eval("memory_load") %> %</td></tr>
                <tr><th>Memory Used</th><td><%# Eval("memory_used") is int ? FormatFileSize((int)Eval("memory_used"), true) : "" %> of <%# Eval("memory_total") is int ? FormatFileSize((int)Eval("memory_total"), true) : "" %></td></tr>
                <tr><th>Virtual Memory Used</th><td><%# Eval("virt_used") is int ? FormatFileSize((int)Eval("virt_used"), true) : "" %> of <%# Eval("virt_total") is int ? FormatFileSize((int)Eval("virt_total"), true) : "" %></td></tr>
                <tr><th>Drive <%# Eval("drive_1") %></th><td><%# Eval("drive_1_free") is int ? FormatFileSize((int)Eval("drive_1_free"), true) + " free" : "" %></td></tr>
                <tr><th>Drive <%# Eval("drive_2") %></th><td><%# Eval("drive_2_free") is int ? FormatFileSize((int)Eval("drive_2_free"), true) + " free" : "" %></td></tr>
                <tr><th>Drive <%# Eval("drive_3") %></th><td><%# Eval("drive_3_free") is int ? FormatFileSize((int)Eval("drive_3_free"), true) + " free" : "" %></td></tr>
                <tr><th>Internet Connection</th><td><%# Eval("internet_conn") %></td></tr>
                <tr><th>Pages</th><td><%# Eval("pages") %> (errors <%# Eval("error_pages") %>, restricted <%# Eval("restrict_pages") %>, printed <%# Eval("print_pages") %>)</td></tr>
                <tr><th>Last Page</th><td><%# Eval("last_page_URL") %></td></tr>
                <tr><th>Last Error Page</th><td><%# Eval("last_error_URL") %></td></tr>
                <tr><th>Script Errors</th><td><%# Eval("script_errors") %></td></tr>
                <tr><th>Monitored Devices</th><td><%# Eval("monitor_status") is int ? GetDeviceStatusString((int)Eval("monitor_status"), Eval("monitor_last_error_time") is int ? (int)Eval("monitor_last_error_time") : -1) : "" %></td></tr>
            </table>
        </ItemTemplate>
    </asp:FormView>
    <asp:Panel ID="pnlMonDev" runat="server">
        <h3>Monitored Devices</h3>
        <asp:Repeater ID="rptMonDev" runat="server" OnItemDataBound="rptMonDev_ItemDataBound">
            <ItemTemplate>
                <h4><%# Eval("device_name") %> (type <%# Eval("device_type") %>)</h4>
                <div><%# GetDeviceStatusString((int)Eval("device_status"), -1) %></div>
                <asp:Panel ID="pnlMonDevVals" runat="server">
                    <asp:GridView ID="gvMonDevVals" runat="server" AutoGenerateColumns="false">
                        <Columns>
                            <asp:BoundField DataField="hb_mon_dev_valname" HeaderText="Name" />
                            <asp:BoundField DataField="hb_mon_dev_value" HeaderText="Value" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </ItemTemplate>
        </asp:Repeater>
    </asp:Panel>
    <asp:Panel ID="pnlWMIData" runat="server">
        <h3>Additional Information</h3>
        <asp:GridView ID="gvWMI" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="wmi_class_name" HeaderText="Class" />
                <asp:BoundField DataField="property_name" HeaderText="Property" />
                <asp:BoundField DataField="value" HeaderText="Value" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</form>
</body>
</html>
