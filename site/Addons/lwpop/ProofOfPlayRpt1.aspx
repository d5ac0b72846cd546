<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_lwpop_ProofOfPlayRpt1" Title="DormeRo Server Console - Proof of Play" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htpHeaderText" runat="server" />
    <h2>Proof of Play: Ad Plays</h2>
    <asp:Panel ID="pnlRptControls" runat="server">
        From: <uc:DatePicker ID="dpStartDate" runat="server" />
        To: <uc:DatePicker ID="dpEndDate" runat="server" />
        Business: <asp:DropDownList ID="ddlBusiness" runat="server" DataTextField="Name" DataValueField="ID" />
        <uc:kbutton ID="btnViewReport" runat="server" Text="View" OnClick="btnViewReport_Click" />
    </asp:Panel>
    <asp:GridView ID="gvRpt1" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" AllowSorting="true" OnSorting="gvRpt1_Sorting" EmptyDataText="No ad was played in this time.">
        <Columns>
            <asp:BoundField DataField="AdOwner" HeaderText="Owner" SortExpression="AdOwner" />
            <asp:BoundField DataField="AdDisplayName" HeaderText="Ad" SortExpression="AdDisplayName" />
            <asp:BoundField DataField="PlayCount" HeaderText="Plays" SortExpression="PlayCount" />
        </Columns>
    </asp:GridView>
</asp:Content>
