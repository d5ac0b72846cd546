<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="kiosk_screenshots" Title="DormeRo Server Console - Screenshots" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>Screenshots</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <div class="tabs">
        <asp:LinkButton ID="lb_listview" runat="server" CausesValidation="false" OnClick="lb_listview_Click">List</asp:LinkButton>
        <asp:LinkButton ID="lb_iconview" runat="server" CausesValidation="false" OnClick="lb_iconview_Click">Icons</asp:LinkButton>
    </div>
    <asp:Label ID="lblNoData" runat="server" CssClass="nodata" Text="This kiosk has no screenshots." />
    <div id="screenshotThumbs">
        <asp:Repeater ID="rptThumbs" runat="server">
            <ItemTemplate>
                <div class="screenshot_thumb">
                    <a class="screenshot_link" href='<%# ResolveUrl("~/screenshotimgsvc.aspx?ssid=" + Eval("ScreeshotID")) %>'><img src='<%# ResolveUrl("~/screenshotimgsvc.aspx?size=1&ssid=" + Eval("ScreeshotID")) %>' alt="screenshot" /></a>
                    <br /><%# Eval("KioskTimestamp") %>
                    <asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("ScreeshotID") %>' />
                </div>
            </ItemTemplate>
        </asp:Repeater>
    </div>
    <asp:GridView ID="gvThumbs" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="GridStatus"
        OnDataBound="gvThumbs_DataBound" OnRowDataBound="gvThumbs_RowDataBound" OnPageIndexChanging="gvThumbs_PageIndexChanging">
        <Columns>
            <asp:TemplateField HeaderText="Screenshot">
                <ItemTemplate><asp:HyperLink ID="linkFullImg" runat="server" CssClass="screenshot_link" NavigateUrl='<%# "~/screenshotimgsvc.aspx?ssid=" + Eval("ScreeshotID") %>' Text="View" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="KioskTimestamp" HeaderText="Kiosk Time" />
            <asp:BoundField DataField="ServerTimestamp" HeaderText="Server Time" />
            <asp:TemplateField>
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("ScreeshotID") %>' /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
        <PagerTemplate>
            <uc:GridViewPager ID="gvpThumbs" runat="server" OnSelectedPageChanged="gvpThumbs_SelectedPageChanged"
                OnSelectedPageSizeChanged="gvpThumbs_SelectePageSizeChanged" OnPagerButtonClicked="gvpThumbs_PagerButtonClicked" />
        </PagerTemplate>
    </asp:GridView>
    <asp:Panel ID="pnlBottomButtons" runat="server">
        <asp:CheckBox ID="chkSelAll" runat="server" style="display: none" />
        <asp:Button ID="btnSelAll" runat="server" Text="Select All" CausesValidation="false" />
        <asp:Button ID="btnSelNone" runat="server" Text="Select None" CausesValidation="false" />
        <asp:Button ID="btnDelete" runat="server" Text="Delete Selected" CausesValidation="false" OnClick="btnDelete_Click" />
    </asp:Panel>
</asp:Content>
