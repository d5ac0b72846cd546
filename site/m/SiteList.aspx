<%@ Page Language="C#" MasterPageFile="~/m/LORNETIXMobile.master" Inherits="m_SiteList" Title="DormeRo Server Mobile Console - Sites" %>
<%@ Register TagPrefix="m" TagName="IconList" Src="~/m/controls/IconList.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="MainForm" runat="server">
    <m:IconList ID="lSiteList" runat="server" DataTitleField="site_name" DataURLField="site_id" DataURLFormat="~/m/SiteView.aspx?sid={0}" DefaultIcon="Site" />
</asp:Content>
