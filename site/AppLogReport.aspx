<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="applogreport" Title="DormeRo Server Console - Application Log Report" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <uc:ReturnToMenu ID="rtm" runat="server" />
    <h2>Application Log Report</h2>
    <p>From <uc:DatePicker ID="dpStartDate" runat="server" /> to <uc:DatePicker ID="dpEndDate" runat="server" />
        Times: <asp:DropDownList ID="ddlTimestampType" runat="server" />
        Log group: <asp:DropDownList ID="ddlGroups" runat="server" /></p>
    <uc:kbutton ID="btnRunReport" runat="server" Text="Run Report" OnClick="btnRunReport_Click" />
    <uc:kbutton ID="btnCSV" runat="server" Text="Download CSV" OnClick="btnCSV_Click" />
    <asp:GridView ID="gvData" runat="server" AutoGenerateColumns="true" AllowPaging="true" AllowSorting="true"
        OnDataBound="gvData_DataBound" OnRowDataBound="gvData_RowDataBound" OnPageIndexChanging="gvData_PageIndexChanging" OnSorting="gvData_Sorting">
        <EmptyDataTemplate>No application log entries in this period.</EmptyDataTemplate>
        <PagerTemplate>
            <uc:GridViewPager ID="gvpPager" runat="server" OnSelectedPageChanged="gvpPager_SelectedPageChanged" OnSelectedPageSizeChanged="gvpPager_SelectePageSizeChanged" />
        </PagerTemplate>
    </asp:GridView>
</asp:Content>
