<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="SessionPageListReport" Title="DormeRo Server Console - Session Page List" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="Ctrl_headertextpanel1" runat="server" />
    <uc:ReturnToMenu ID="CtrlReturnToMenu1" runat="server" />
    <h2>Session Page List</h2>
    <p><asp:Label ID="lblStartDate" runat="server" Text="From" /> <uc:DatePicker ID="dpStartDate" runat="server" />
        <asp:Label ID="lblEndDate" runat="server" Text="to" /> <uc:DatePicker ID="dpEndDate" runat="server" />
        <asp:Label ID="LabelTSType" runat="server" Text="Times:" /> <asp:DropDownList ID="ddlTimestampType" runat="server" /></p>
    <uc:kbutton ID="btnViewReport" runat="server" Text="View Report" OnClick="btnViewReport_Click" />
    <uc:kbutton ID="btnGetCSV" runat="server" Text="Download CSV" OnClick="btnGetCSV_Click" />
    <asp:Label ID="lblNoSessionData" runat="server" CssClass="nodata" Text="No session in this period." />
    <asp:Repeater ID="rptSessions" runat="server" OnItemDataBound="rptSessions_ItemDataBound">
        <ItemTemplate>
            <h4 class="session"><%# Server.HtmlEncode(Convert.ToString(Eval("KioskName"))) %> (<%# Server.HtmlEncode(Convert.ToString(Eval("UnitName"))) %>):
                <%# SessionPageListReport.FormatSessionTimeString((DateTime)Eval("SessionBeginTime"), (DateTime)Eval("SessionEndTime"), (int)Eval("SessionDuration"), (serverlib.Reports.KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue)) %> <%# Server.HtmlEncode(GetDataTz()) %></h4>
            <asp:GridView ID="gvSessionDet" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:TemplateField HeaderText="Shown">
                        <ItemTemplate><%# GetPageStatDateTimeFieldData((DateTime)Eval("ScreenTimestamp")) %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="ScreenTitle" HeaderText="Title" />
                    <asp:BoundField DataField="ScreenUrl" HeaderText="URL" />
                    <asp:BoundField DataField="TimeOnPage" HeaderText="Time on Page (s)" />
                    <asp:BoundField DataField="PrintCount" HeaderText="Prints" />
                </Columns>
            </asp:GridView>
        </ItemTemplate>
    </asp:Repeater>
</asp:Content>
