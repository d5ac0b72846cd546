<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_BusinessManagement_BusinessDetail" Title="DormeRo Server Console - Business Detail" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <script type="text/javascript" src="rowselect.js"></script>
    <uc:HeaderTextPanel ID="Head_panel1" runat="server" />
    <div class="tabs">
        <uc:tabcontrol ID="ktabBusDetails" runat="server" Text="Business Detail" ViewToActivate="Vw_BusDetail" />
        <uc:tabcontrol ID="ktabBusUsers" runat="server" Text="Users" ViewToActivate="Vw_BusUsers" />
        <uc:tabcontrol ID="ktabLocations" runat="server" Text="Locations" ViewToActivate="Vw_RetailLocations" />
        <uc:tabcontrol ID="ktabReturnToBusMgmt" runat="server" Text="Return to Business Management" ViewToActivate="Vw_Return" />
    </div>
    <asp:HiddenField ID="hdnChangeUserRows" runat="server" />
    <asp:HiddenField ID="hdnChangeLocRows" runat="server" />
    <asp:Label ID="lblMsgBox" runat="server" Visible="false" />
    <asp:MultiView ID="MV_MAIN" runat="server" OnActiveViewChanged="MV_MAIN_ActiveViewChanged">
        <asp:View ID="Vw_BusDetail" runat="server" OnActivate="Vw_BusDetail_Activate">
            <table class="form">
                <tr><td><asp:Label ID="lblBusIdPrompt" runat="server" Text="Business Id:" /></td><td><asp:Label ID="lblBusId" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblBusName" runat="server" Text="Name:" /></td><td><asp:TextBox ID="txtBusName" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDesc" runat="server" Text="Description:" /></td><td><asp:TextBox ID="txtDesc" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblContactName" runat="server" Text="Contact:" /></td><td><asp:TextBox ID="txtContactName" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblAddress" runat="server" Text="Address:" /></td><td><asp:TextBox ID="txtAddr1" runat="server" /><br /><asp:TextBox ID="txtAddr2" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblCity" runat="server" Text="City:" /></td><td><asp:TextBox ID="txtCity" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblState" runat="server" Text="State:" /></td><td><asp:DropDownList ID="ddlState" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblPostalCode" runat="server" Text="Postal Code:" /></td><td><asp:TextBox ID="txtPostalCode" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblPhone1" runat="server" Text="Phone:" /></td><td><asp:TextBox ID="txtPhone1" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblPhone2" runat="server" Text="Phone 2:" /></td><td><asp:TextBox ID="txtPhone2" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblFax" runat="server" Text="Fax:" /></td><td><asp:TextBox ID="txtFax" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblEmail" runat="server" Text="E-mail:" /></td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblBusType" runat="server" Text="Type:" /></td><td><asp:CheckBox ID="chkRetailer" runat="server" Text="Retailer" /> <asp:CheckBox ID="chkVendor" runat="server" Text="Vendor" /></td></tr>
            </table>
            <asp:Label ID="lblMsgBox4BusDetail" runat="server" />
            <div>
                <uc:kbutton ID="kbtnDetailSave" runat="server" Text="Save" OnClick="kbtnDetailSave_Click" />
                <uc:kbutton ID="kbtnCancel" runat="server" Text="Cancel" OnClick="kbtnCancel_Click" />
                <span id="spanKbtnDeletePanel" runat="server"><uc:kbutton ID="kbtnDelete" runat="server" Text="Delete" OnClick="kbtnDelete_Click" /></span>
            </div>
        </asp:View>
        <asp:View ID="Vw_BusUsers" runat="server" OnActivate="Vw_BusUsers_Activate">
            <uc:kbutton ID="kbtnAddBusUser" runat="server" Text="Add Users" OnClick="kbtnAddBusUser_Click" />
            <asp:GridView ID="gvUsers" runat="server" AutoGenerateColumns="false" DataKeyNames="user_id" CssClass="GridStatus" OnRowCreated="gvUsers_OnRowCreated">
                <Columns>
                    <asp:BoundField DataField="user_name" HeaderText="User" />
                    <asp:TemplateField HeaderText="Remove"><ItemTemplate><input type="checkbox" /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
            <span id="spanKbtnUsersPanel" runat="server">
                <uc:kbutton ID="kbtnUsersSave" runat="server" Text="Remove Selected" OnClick="kbtnUsersSave_Click" />
                <uc:kbutton ID="kbtnUsersCancel" runat="server" Text="Cancel" />
            </span>
        </asp:View>
        <asp:View ID="Vw_RetailLocations" runat="server" OnActivate="Vw_RetailLocations_Activate">
            <uc:kbutton ID="kbtnCreateLocation" runat="server" Text="Add Location" OnClick="kbtnCreateLocation_Click" />
            <asp:GridView ID="gvRetailLocations" runat="server" AutoGenerateColumns="false" DataKeyNames="lStoreId" CssClass="GridStatus" OnRowCreated="gvRetailLocations_OnRowCreated">
                <Columns>
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                    <asp:BoundField DataField="Address" HeaderText="Address" />
                    <asp:BoundField DataField="City" HeaderText="City" />
                    <asp:BoundField DataField="State" HeaderText="State" />
                    <asp:BoundField DataField="Devices" HeaderText="Devices" />
                    <asp:TemplateField HeaderText="Delete"><ItemTemplate><input type="checkbox" /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
            <span id="spanKbtnLocPanel" runat="server">
                <uc:kbutton ID="kbtnLocSave" runat="server" Text="Delete Selected" OnClick="kbtnLocSave_Click" />
                <uc:kbutton ID="kbtnLocCancel" runat="server" Text="Cancel" />
            </span>
        </asp:View>
        <asp:View ID="Vw_ErrorMessage" runat="server">
            <p class="logonmessage"><asp:Label ID="lblErrorMsg" runat="server" /></p>
            <uc:kbutton ID="kbtnReturnError" runat="server" Text="Return" OnClick="kbtnReturnError_Click" />
        </asp:View>
        <asp:View ID="Vw_Return" runat="server" OnActivate="Vw_Return_Activate" />
    </asp:MultiView>
</asp:Content>
