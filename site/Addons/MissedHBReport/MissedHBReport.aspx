<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_MissedHBReport_MissedHBReport" Title="DormeRo Server Console - Missed Heartbeats" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htpHeadText" runat="server" />
    <uc:ReturnToMenu ID="rtmRetToMenu" runat="server" />
    <h2>Missed Heartbeats</h2>
    <asp:UpdatePanel ID="upnlMain" runat="server">
        <ContentTemplate>
            <asp:Panel ID="pnlRptControls" runat="server">
                <asp:Label ID="lblStartDate" runat="server" Text="From:" /> <uc:DatePicker ID="dpStartDate" runat="server" />
                <asp:Label ID="lblEndDate" runat="server" Text="To:" /> <uc:DatePicker ID="dpEndDate" runat="server" />
                <asp:Label ID="LabelTSType" runat="server" Text="Time:" /> <asp:DropDownList ID="ddlTimestampType" runat="server" />
                <asp:CheckBox ID="chkOnePerRow" runat="server" Text="One missed heartbeat per row" />
                <uc:kbutton ID="kbutton1" runat="server" Text="View" OnClick="btnViewHBs_Click" />
                <asp:Image ID="imgUpdateProgress" runat="server" Visible="false" />
            </asp:Panel>
            <asp:GridView ID="gvData1" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" EmptyDataText="No heartbeats were missed in this time.">
                <Columns>
                    <asp:BoundField DataField="SD" HeaderText="Missed From" />
                    <asp:BoundField DataField="ED" HeaderText="Missed Until" />
                    <asp:BoundField DataField="CNT" HeaderText="Gaps" />
                </Columns>
            </asp:GridView>
            <asp:GridView ID="gvData2" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" EmptyDataText="No heartbeats were missed in this time.">
                <Columns>
                    <asp:BoundField DataField="server_timestamp" HeaderText="Expected By (Server Time)" />
                    <asp:BoundField DataField="kiosk_timestamp_local" HeaderText="Expected By (Kiosk Time)" />
                    <asp:BoundField DataField="up_time" HeaderText="Heartbeats Missed" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
