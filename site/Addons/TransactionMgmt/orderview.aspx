<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Synobex.Dormero.Addons.TransactionMgmt.OrderReport" Title="DormeRo Server Console - Order Report" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <div class="headertextpanel"><asp:Label ID="lblHeaderDetail" runat="server" /></div>
    <asp:Panel ID="pnlSearch" runat="server">
        Order Id: <asp:TextBox ID="txtOrderId" runat="server" />
        Bar Code: <asp:TextBox ID="txtBarcode" runat="server" />
        <uc:kbutton ID="kbtnCreate" runat="server" Text="Search" OnClick="kbtnSearch_Click" />
        <uc:kbutton ID="kbtnCancel" runat="server" Text="Cancel" OnClick="kbtnCancel_Click" />
    </asp:Panel>
    <p class="logonmessage"><asp:Label ID="lblErrorMsg" runat="server" EnableViewState="false" /></p>
    <asp:Panel ID="pnlOrderGridView" runat="server">
        <%-- The orders asked for, read through the order objects (Orders.Search) with the page's search boxes. --%>
        <asp:ObjectDataSource ID="odsOrders" runat="server" TypeName="Synobex.Commerce.BusinessObjects.Order3.Orders, Synobex" SelectMethod="Search">
            <SelectParameters>
                <asp:ControlParameter Name="OrderId" ControlID="txtOrderId" PropertyName="Text" Type="String" />
                <asp:ControlParameter Name="BarCode" ControlID="txtBarcode" PropertyName="Text" Type="String" />
            </SelectParameters>
        </asp:ObjectDataSource>
        <asp:GridView ID="gvOrders" runat="server" DataSourceID="odsOrders" AutoGenerateColumns="false" CssClass="GridStatus">
            <Columns>
                <asp:BoundField DataField="lOrderId" HeaderText="Order" />
                <asp:BoundField DataField="BarCode" HeaderText="Bar Code" />
                <asp:BoundField DataField="dtOrderDT" HeaderText="Placed" />
                <asp:BoundField DataField="Business" HeaderText="Business" />
                <asp:BoundField DataField="Product" HeaderText="Product" />
                <asp:BoundField DataField="iQty" HeaderText="Quantity" />
                <asp:BoundField DataField="mPrice" HeaderText="Price" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
