<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_lwpop_ProofOfPlayRpt2" Title="DormeRo Server Console - Proof of Play by Hour" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htpHeaderText" runat="server" />
    <h2>Proof of Play: Ad Plays by Hour</h2>
    <asp:Panel ID="pnlRptControls" runat="server">
        From: <uc:DatePicker ID="dpStartDate" runat="server" />
        To: <uc:DatePicker ID="dpEndDate" runat="server" />
        Business: <asp:DropDownList ID="ddlBusiness" runat="server" DataTextField="Name" DataValueField="ID" />
        <uc:kbutton ID="btnViewReport" runat="server" Text="View" OnClick="btnViewReport_Click" />
    </asp:Panel>
    <asp:Repeater ID="rptReport" runat="server" OnItemDataBound="rptReport_ItemDataBound">
        <ItemTemplate>
            <asp:HiddenField ID="hfValue" runat="server" Value='<%# Eval("DT") %>' />
            <h3><%# ((DateTime)Eval("DT")).ToString("yyyy-MM-dd HH:mm") %></h3>
            <asp:Panel ID="pnlReportDet" runat="server">
                <asp:GridView ID="gvReport" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" AllowSorting="true" OnSorting="gvReport_Sorting">
                    <Columns>
                        <asp:BoundField DataField="AdOwner" HeaderText="Owner" SortExpression="AdOwner" />
                        <asp:BoundField DataField="AdDisplayName" HeaderText="Ad" SortExpression="AdDisplayName" />
                        <asp:BoundField DataField="PlayCount" HeaderText="Plays" SortExpression="PlayCount" />
                    </Columns>
                </asp:GridView>
            </asp:Panel>
            <ajaxToolkit:CollapsiblePanelExtender ID="cpeReportDet" runat="server" TargetControlID="pnlReportDet" />
        </ItemTemplate>
    </asp:Repeater>
</asp:Content>
