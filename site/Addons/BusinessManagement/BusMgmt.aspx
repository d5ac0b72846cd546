<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_BusinessManagement_BusMgmt" Title="DormeRo Server Console - Business Management" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="Head_panel1" runat="server" />
    <div class="tabs">
        <uc:tabcontrol ID="ktabBusiness" runat="server" Text="Businesses" ViewToActivate="Vw_SiteBusinesses" />
        <uc:tabcontrol ID="ktabRetailers" runat="server" Text="Retailers" ViewToActivate="Vw_Retailers" />
        <uc:tabcontrol ID="ktabVendors" runat="server" Text="Vendors" ViewToActivate="Vw_Vendors" />
    </div>
    <asp:MultiView ID="MV_MAIN" runat="server" OnActiveViewChanged="MV_MAIN_ActiveViewChanged">
        <asp:View ID="Vw_SiteBusinesses" runat="server" OnActivate="Vw_SiteBusinesses_Activate">
            <asp:DataList ID="dlBusinesses" runat="server" DataKeyField="ID" OnSelectedIndexChanged="dlBusinesses_SelectedIndexChanged">
                <ItemTemplate><asp:LinkButton ID="lbBusiness" runat="server" CommandName="Select"><%# Server.HtmlEncode(Convert.ToString(Eval("Name"))) %></asp:LinkButton></ItemTemplate>
            </asp:DataList>
        </asp:View>
        <asp:View ID="Vw_Retailers" runat="server" OnActivate="Vw_Retailers_Activate">
            <asp:DataList ID="dlRetailers" runat="server" DataKeyField="ID" OnSelectedIndexChanged="dlBusinesses_SelectedIndexChanged">
                <ItemTemplate><asp:LinkButton ID="lbBusiness" runat="server" CommandName="Select"><%# Server.HtmlEncode(Convert.ToString(Eval("Name"))) %></asp:LinkButton></ItemTemplate>
            </asp:DataList>
        </asp:View>
        <asp:View ID="Vw_Vendors" runat="server" OnActivate="Vw_Vendors_Activate">
            <asp:DataList ID="dlVendors" runat="server" DataKeyField="ID" OnSelectedIndexChanged="dlBusinesses_SelectedIndexChanged">
                <ItemTemplate><asp:LinkButton ID="lbBusiness" runat="server" CommandName="Select"><%# Server.HtmlEncode(Convert.ToString(Eval("Name"))) %></asp:LinkButton></ItemTemplate>
            </asp:DataList>
        </asp:View>
    </asp:MultiView>
    <uc:kbutton ID="kbtnCreateBusiness" runat="server" Text="Create Business" OnClick="kbtnCreateBusiness_Click" />
</asp:Content>
