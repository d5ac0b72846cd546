<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="custompropertysearch" Title="DormeRo Server Console - Custom Property Search" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <uc:ReturnToMenu ID="rtmReturnToSite" runat="server" />
    <h2><asp:Label ID="lbl_title" runat="server" Text="Custom Property Search" /></h2>
    <div class="tabs">
        <uc:tabcontrol ID="ktSearch" runat="server" Text="Search" ViewToActivate="vwSearch" />
        <uc:tabcontrol ID="ktManage" runat="server" Text="Manage Properties" ViewToActivate="vwManage" />
    </div>
    <asp:MultiView ID="mvMain" runat="server" ActiveViewIndex="0">
        <asp:View ID="vwSearch" runat="server">
            <asp:Label ID="lblNoProps" runat="server" CssClass="nodata" Text="The kiosks of this site have no custom properties." />
            <asp:Panel ID="pnlSearchCriteria" runat="server">
                <asp:Label ID="lblPropName" runat="server" Text="Property:" />
                <asp:DropDownList ID="ddlPropName" runat="server" DataTextField="Name" DataValueField="NameID" />
                <asp:Label ID="lblPropVal" runat="server" Text="Value:" />
                <asp:TextBox ID="txtPropVal" runat="server" />
                <uc:kbutton ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
            </asp:Panel>
            <asp:Panel ID="pnlResults" runat="server">
                <asp:GridView ID="gvResults" runat="server" AutoGenerateColumns="false" AllowPaging="true"
                    OnDataBound="gvResults_DataBound" OnRowCommand="gvResults_RowCommand" OnPageIndexChanging="gvResults_PageIndexChanging"
                    OnRowDataBound="gvResults_RowDataBound" OnRowEditing="gvResults_RowEditing">
                    <Columns>
                        <asp:TemplateField>
                            <HeaderTemplate>
                                <asp:CheckBox ID="chkSelAll" runat="server" Enabled="false" />
                                <asp:LinkButton ID="btnSelAll" runat="server" CausesValidation="false" OnClick="btnSelAll_Click">All</asp:LinkButton>
                            </HeaderTemplate>
                            <ItemTemplate>
                                <asp:CheckBox ID="chkSel" runat="server" />
                                <asp:HiddenField ID="hfKioskId" runat="server" Value='<%# Eval("kiosk_id") %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="kiosk_name" HeaderText="Kiosk" />
                        <asp:BoundField DataField="unit_name" HeaderText="Unit" />
                        <asp:BoundField DataField="Project" HeaderText="Project" />
                        <asp:BoundField DataField="item_data" HeaderText="Value" />
                    </Columns>
                    <PagerTemplate>
                        <asp:LinkButton ID="btnFirstPage" runat="server" CommandName="Page" CommandArgument="First" Text="First" />
                        <asp:LinkButton ID="btnPrevPage" runat="server" CommandName="Page" CommandArgument="Prev" Text="Previous" />
                        Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
                        <asp:Label ID="lblPageCount" runat="server" />
                        <asp:LinkButton ID="btnNextPage" runat="server" CommandName="Page" CommandArgument="Next" Text="Next" />
                        <asp:LinkButton ID="btnLastPage" runat="server" CommandName="Page" CommandArgument="Last" Text="Last" />
                        <asp:Label ID="lblPageSize" runat="server" Text="Rows per page:" />
                        <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_SelectedIndexChanged">
                            <asp:ListItem Value="15">15</asp:ListItem>
                            <asp:ListItem Value="25">25</asp:ListItem>
                            <asp:ListItem Value="50">50</asp:ListItem>
                            <asp:ListItem Value="100">100</asp:ListItem>
                        </asp:DropDownList>
                    </PagerTemplate>
                </asp:GridView>
                <uc:kbutton ID="btnCreateGroup" runat="server" Text="Create Group" OnClick="btnCreateGroup_Click" />
            </asp:Panel>
            <asp:Panel ID="pnlCreateGroup" runat="server">
                <asp:Label ID="lblGroupName" runat="server" Text="Group name:" />
                <asp:TextBox ID="txtGroupName" runat="server" />
                <asp:Label ID="lblParentGroup" runat="server" Text="In group:" />
                <asp:TreeView ID="tvParentGroup" runat="server" />
                <uc:kbutton ID="btnSaveGroup" runat="server" Text="Save" OnClick="btnSaveGroup_Click" />
                <uc:kbutton ID="btnCancelGroup" runat="server" Text="Cancel" OnClick="btnCancelGroup_Click" />
            </asp:Panel>
            <asp:Label ID="lblNoResults" runat="server" CssClass="nodata" Text="No kiosk has this property value." />
        </asp:View>
        <asp:View ID="vwManage" runat="server">
            <asp:GridView ID="gvPropList" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate>
                            <asp:CheckBox ID="chkSelAllProps" runat="server" Enabled="false" />
                            <asp:LinkButton ID="btnSelAllProps" runat="server" CausesValidation="false" OnClick="btnSelAllProps_Click">All</asp:LinkButton>
                        </HeaderTemplate>
                        <ItemTemplate>
                            <asp:CheckBox ID="chkSelProp" runat="server" />
                            <asp:HiddenField ID="hfID" runat="server" Value='<%# Eval("NameID") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Name" HeaderText="Property" />
                    <asp:BoundField DataField="Count" HeaderText="Kiosks" />
                </Columns>
            </asp:GridView>
            <uc:kbutton ID="btnDelProps" runat="server" Text="Delete Selected" OnClick="btnDelProps_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
