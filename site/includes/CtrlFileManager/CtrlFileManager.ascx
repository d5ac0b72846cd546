<%@ Control Language="C#" Inherits="includes_CtrlFileManager_CtrlFileManager" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<telerik:RadFileExplorer ID="RadFileExplorer1" runat="server" CssClass="fileexplorer" />
