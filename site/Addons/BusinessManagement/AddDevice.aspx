<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_BusinessManagement_AddDevice" Title="DormeRo Server Console - Add Devices" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <script type="text/javascript" src="rowselect.js"></script>
    <div class="headertextpanel"><asp:Label ID="lblHeaderDetail" runat="server" /></div>
    <div class="tabs">
        <uc:tabcontrol ID="ktabReturnToLocDet" runat="server" Text="Return to Location" ViewToActivate="Vw_Return" />
    </div>
    <asp:HiddenField ID="hdnChangeDevRows" runat="server" />
    <asp:MultiView ID="MV_MAIN" runat="server" OnActiveViewChanged="MV_MAIN_ActiveViewChanged">
        <asp:View ID="Vw_Devices" runat="server" OnActivate="Vw_Devices_Activate">
            <asp:GridView ID="gvDevices" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" CssClass="GridStatus" OnRowCreated="gvDevices_OnRowCreated"
                EmptyDataText="Every kiosk of the site is at a location.">
                <Columns>
                    <asp:BoundField DataField="Name" HeaderText="Kiosk" />
                    <asp:BoundField DataField="UnitName" HeaderText="Unit" />
                    <asp:BoundField DataField="Project" HeaderText="Project" />
                    <asp:TemplateField HeaderText="Add"><ItemTemplate><input type="checkbox" /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
            <span id="spanKbtnPanel" runat="server">
                <uc:kbutton ID="kbtnSave" runat="server" Text="Add Selected" OnClick="kbtnSave_Click" />
                <uc:kbutton ID="kbtnCancel" runat="server" Text="Cancel" OnClick="kbtnCancel_Click" />
            </span>
        </asp:View>
        <asp:View ID="Vw_Return" runat="server" OnActivate="Vw_Return_Activate" />
    </asp:MultiView>
</asp:Content>
