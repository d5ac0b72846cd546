<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="FileManager" Title="DormeRo Server Console - File Manager" %>
<%@ Register TagPrefix="uc" TagName="FileManager" Src="~/includes/CtrlFileManager/CtrlFileManager.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <uc:ReturnToMenu ID="rtm" runat="server" />
    <h2>File Manager</h2>
    <asp:Literal ID="litError" runat="server" Visible="false" />
    <uc:FileManager ID="fmFiles" runat="server" />
</asp:Content>
