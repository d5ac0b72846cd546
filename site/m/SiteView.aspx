<%@ Page Language="C#" MasterPageFile="~/m/LORNETIXMobile.master" Inherits="m_SiteView" Title="DormeRo Server Mobile Console - Site" %>
<%@ Register TagPrefix="m" TagName="TabContainer" Src="~/m/controls/TabContainer.ascx" %>
<%@ Register TagPrefix="m" TagName="TabControl" Src="~/m/controls/TabControl.ascx" %>
<%@ Register TagPrefix="m" TagName="List" Src="~/m/controls/List.ascx" %>
<%@ Register TagPrefix="m" TagName="IconList" Src="~/m/controls/IconList.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="MainForm" runat="server">
    <m:TabContainer ID="tcTabs" runat="server">
        <m:TabControl ID="tabStatusOverview" runat="server" Text="Status">
            <m:List ID="lStatusOverview" runat="server" OnListItemDataBound="lStatusOverview_ListItemDataBound" OnPageIndexChanged="lStatusOverview_PageIndexChanged" />
        </m:TabControl>
        <m:TabControl ID="tabProjectList" runat="server" Text="Projects">
            <m:IconList ID="lProjList" runat="server" DataTitleField="Project" DefaultIcon="Project" OnListItemDataBound="lProjList_ListItemDataBound" OnPageIndexChanged="lProjList_PageIndexChanged" />
        </m:TabControl>
        <m:TabControl ID="tabGroupList" runat="server" Text="Groups">
            <m:IconList ID="lGrpList" runat="server" DataTitleField="ActualItemName" DefaultIcon="Group" OnListItemDataBound="lGrpList_ListItemDataBound" OnPageIndexChanged="lGrpList_PageIndexChanged" />
        </m:TabControl>
    </m:TabContainer>
</asp:Content>
