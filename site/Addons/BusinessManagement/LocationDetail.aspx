<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_BusinessManagement_LocationDetail" Title="DormeRo Server Console - Location Detail" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <script type="text/javascript" src="rowselect.js"></script>
    <uc:HeaderTextPanel ID="Head_panel1" runat="server" />
    <div class="tabs">
        <uc:tabcontrol ID="ktabLocDetail" runat="server" Text="Location Detail" ViewToActivate="Vw_LocDetail" />
        <uc:tabcontrol ID="ktabLocDevices" runat="server" Text="Devices" ViewToActivate="Vw_LocationDevices" />
        <uc:tabcontrol ID="ktabReturnToBusDet" runat="server" Text="Return to Business" ViewToActivate="Vw_Return" />
    </div>
    <asp:HiddenField ID="hdnChangeDevRows" runat="server" />
    <asp:MultiView ID="MV_MAIN" runat="server" OnActiveViewChanged="MV_MAIN_ActiveViewChanged">
        <asp:View ID="Vw_LocDetail" runat="server" OnActivate="Vw_LocDetail_Activate">
            <table class="form">
                <tr><td>Location Id:</td><td><asp:Label ID="lblLocId" runat="server" /></td></tr>
                <tr><td>Description:</td><td><asp:TextBox ID="txtDesc" runat="server" /></td></tr>
                <tr><td>Contact:</td><td><asp:TextBox ID="txtContactName" runat="server" /></td></tr>
                <tr><td>Address:</td><td><asp:TextBox ID="txtAddr1" runat="server" /><br /><asp:TextBox ID="txtAddr2" runat="server" /></td></tr>
                <tr><td>City:</td><td><asp:TextBox ID="txtCity" runat="server" /></td></tr>
                <tr><td>State:</td><td><asp:DropDownList ID="ddlState" runat="server" /></td></tr>
                <tr><td>Postal Code:</td><td><asp:TextBox ID="txtPostalCode" runat="server" /></td></tr>
                <tr><td>Phone:</td><td><asp:TextBox ID="txtPhone1" runat="server" /></td></tr>
                <tr><td>Phone 2:</td><td><asp:TextBox ID="txtPhone2" runat="server" /></td></tr>
                <tr><td>Fax:</td><td><asp:TextBox ID="txtFax" runat="server" /></td></tr>
                <tr><td>E-mail:</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
            </table>
            <div>
                <uc:kbutton ID="kbtnSave" runat="server" Text="Save" OnClick="kbtnSave_Click" />
                <uc:kbutton ID="kbtnCancel" runat="server" Text="Cancel" OnClick="kbtnCancel_Click" />
                <span id="spanKbtnDeletePanel" runat="server"><uc:kbutton ID="kbtnDelete" runat="server" Text="Delete" OnClick="kbtnDelete_Click" /></span>
            </div>
        </asp:View>
        <asp:View ID="Vw_LocationDevices" runat="server" OnActivate="Vw_LocationDevices_Activate">
            <uc:kbutton ID="kbtnAddDevice" runat="server" Text="Add Devices" OnClick="kbtnAddDevice_Click" />
            <asp:GridView ID="gvRetailDevices" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" CssClass="GridStatus" OnRowCreated="gvRetailDevices_OnRowCreated">
                <Columns>
                    <asp:BoundField DataField="Name" HeaderText="Kiosk" />
                    <asp:BoundField DataField="UnitName" HeaderText="Unit" />
                    <asp:BoundField DataField="Project" HeaderText="Project" />
                    <asp:TemplateField HeaderText="Remove"><ItemTemplate><input type="checkbox" /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
            <span id="spanKbtnPanel" runat="server"><uc:kbutton ID="kbtnDevSave" runat="server" Text="Remove Selected" OnClick="kbtnDevSave_Click" /></span>
        </asp:View>
        <asp:View ID="Vw_ErrorMessage" runat="server">
            <p class="logonmessage"><asp:Label ID="lblErrorMsg" runat="server" /></p>
            <uc:kbutton ID="kbtnReturnError" runat="server" Text="Return" OnClick="kbtnReturnError_Click" />
        </asp:View>
        <asp:View ID="Vw_Return" runat="server" OnActivate="Vw_Return_Activate" />
    </asp:MultiView>
</asp:Content>
