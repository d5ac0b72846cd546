<%@ Page Language="C#" MasterPageFile="~/m/LORNETIXMobile.master" Inherits="m_ProjectView" Title="DormeRo Server Mobile Console - Project" %>
<%@ Register TagPrefix="m" TagName="List" Src="~/m/controls/List.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="MainForm" runat="server">
    <m:List ID="lKioskList" runat="server" OnListItemDataBound="lKioskList_ListItemDataBound" OnPageIndexChanged="lKioskList_PageIndexChanged" />
</asp:Content>
