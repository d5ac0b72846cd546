<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_MediaManagement_PlaylistCreate" Title="DormeRo Server Console - Playlist" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <div class="headertextpanel"><asp:Label ID="lblHeaderDetail" runat="server" /></div>
    <div class="tabs">
        <uc:tabcontrol ID="ktabReturnToMediaMgmt" runat="server" Text="Return to Media Management" ViewToActivate="Vw_Return" />
    </div>
    <p class="logonmessage"><asp:Label ID="lblErrorMsg" runat="server" /></p>
    <asp:MultiView ID="MV_MAIN" runat="server" OnActiveViewChanged="MV_MAIN_ActiveViewChanged">
        <asp:View ID="Vw_Main" runat="server" OnActivate="Vw_Main_Activate">
            <table class="form">
                <tr><td>Playlist Id:</td><td><asp:Label ID="lblPlaylistId" runat="server" /></td></tr>
                <tr><td>Name:</td><td><asp:TextBox ID="txtDisplayName" runat="server" /></td></tr>
                <tr><td>Description:</td><td><asp:TextBox ID="txtDescription" runat="server" /></td></tr>
                <tr><td>Type:</td><td><asp:RadioButtonList ID="rbPlaylistType" runat="server"><asp:ListItem Value="2" Text="Ad Playlist" Selected="True" /></asp:RadioButtonList></td></tr>
            </table>
            <uc:kbutton ID="kbtnSave" runat="server" Text="Save" OnClick="kbtnSave_Click" />
            <uc:kbutton ID="kbtnPublish" runat="server" Text="Publish" OnClick="kbtnPublish_Click" />
            <uc:kbutton ID="kbtnCancel" runat="server" Text="Cancel" OnClick="kbtnCancel_Click" />
            <uc:kbutton ID="kbtnDelete" runat="server" Text="Delete" OnClick="kbtnDelete_Click" />
            <asp:Panel ID="pnlPlaylistItem" runat="server">
                <h3>Ads of the playlist</h3>
                <asp:GridView ID="gvPlaylistItems" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" OnRowCommand="gvPlaylistItems_RowCommand" OnSelectedIndexChanged="gvPlaylistItems_SelectedIndexChanged">
                    <Columns>
                        <asp:BoundField DataField="DisplayOrder" HeaderText="Order" />
                        <asp:BoundField DataField="Description" HeaderText="Ad" />
                        <asp:ButtonField CommandName="ItemMoveUp" Text="Up" />
                        <asp:ButtonField CommandName="ItemMoveDown" Text="Down" />
                        <asp:ButtonField CommandName="Remove" Text="Remove" />
                    </Columns>
                </asp:GridView>
                <h3>Ads to add</h3>
                <asp:GridView ID="gvAds" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" DataKeyNames="AdID" AllowSorting="true"
                    OnRowCommand="gvAds_RowCommand" OnSorting="gvAds_Sorting" OnPageIndexChanging="gvAds_PageIndexChanging">
                    <Columns>
                        <asp:BoundField DataField="Description" HeaderText="Ad" SortExpression="vcDesc" />
                        <asp:BoundField DataField="DisplayName" HeaderText="Media" SortExpression="vcDisplayName" />
                        <asp:BoundField DataField="Owner" HeaderText="Owner" SortExpression="vcOwner" />
                        <asp:ButtonField CommandName="Assign" Text="Add" />
                    </Columns>
                </asp:GridView>
            </asp:Panel>
        </asp:View>
        <asp:View ID="Vw_Return" runat="server" OnActivate="Vw_Return_Activate" />
    </asp:MultiView>
</asp:Content>
