<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="createkiosk" Title="DormeRo Server Console - Create Kiosk" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="Create Kiosk" /></h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <p>Kiosk name: <asp:TextBox ID="TB_Kiosk_Name" runat="server" MaxLength="50" /></p>
    <p>Unit name: <asp:TextBox ID="TB_Unit_Name" runat="server" MaxLength="50" /></p>
    <p>Description: <asp:TextBox ID="TB_Kiosk_Desc" runat="server" /></p>
    <uc:kbutton ID="btnAddKiosk" runat="server" Text="Add Kiosk" OnClick="btnAddKiosk_Click" />
    <uc:kbutton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
</asp:Content>
