<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="ASP.main" Title="DormeRo Server Console - Status Overview" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="Status Overview" /></h2>
    <p><asp:Label ID="lbl_titledetail" runat="server" Text="Kiosks of this site that report a warning or an error." /></p>
    <div id="instruction" runat="server" class="instruction">Click a kiosk to manage it; point at it to see its failures.</div>
    <asp:GridView ID="GridStatus" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="GridStatus"
        OnRowDataBound="GridStatus_RowDataBound" OnDataBound="GridStatus_DataBound" OnPageIndexChanging="GridStatus_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="project" HeaderText="Project" />
            <asp:BoundField DataField="kiosk_name" HeaderText="Kiosk" />
            <asp:BoundField DataField="unit_name" HeaderText="Unit" />
            <asp:BoundField DataField="status_timestamp" HeaderText="Status Since" />
        </Columns>
        <PagerTemplate>
            <uc:GridViewPager ID="GridViewPager1" runat="server" OnSelectedPageChanged="GridViewPager1_SelectedPageChanged"
                OnSelectedPageSizeChanged="GridViewPager1_SelectePageSizeChanged" OnPagerButtonClicked="GridViewPager1_PagerButtonClicked" />
        </PagerTemplate>
    </asp:GridView>
    <asp:Label ID="lblNoData" runat="server" CssClass="nodata" Text="No kiosk of this site reports a warning or an error." />
    <uc:StatusResetSelector ID="csrsResetKiosks" runat="server" Mode="Site" OnStatusChangeSuccessful="csrsResetKiosks_StatusChangeSuccessful" />
</asp:Content>
