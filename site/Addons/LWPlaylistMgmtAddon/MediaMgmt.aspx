<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="Addons_LWPlaylistMgmtAddon_MediaMgmt" Title="DormeRo Server Console - Media Management" %>
<%@ Register TagPrefix="uc" TagName="tabcontrol" Src="~/Addons/DeviceManager/tabcontrol.ascx" %>
<%@ Register TagPrefix="ignav" Namespace="Infragistics.WebUI.UltraWebNavigator" Assembly="Infragistics.Web" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="lblHeaderDetail" runat="server" />
    <asp:LinkButton ID="btnSwitchToNavigation" runat="server" CausesValidation="false" OnClick="btnSwitchToNavigation_Click">Show Navigation</asp:LinkButton>
    <uc:kbutton ID="kbtnCopiesExpand" runat="server" Text="Hide Navigation" OnClick="kbtnExpand_Click" />
    <asp:LinkButton ID="btnSwitchToTreeView" runat="server" Visible="false" />
    <asp:Panel ID="pnlTabs" runat="server" CssClass="tabs">
        <uc:tabcontrol ID="ktabCopies" runat="server" Text="Media" ViewToActivate="Vw_Copies" />
        <uc:tabcontrol ID="ktabAds" runat="server" Text="Ads" ViewToActivate="Vw_Ads" />
        <uc:tabcontrol ID="ktabPlaylists" runat="server" Text="Playlists" ViewToActivate="Vw_Playlists" />
        <uc:tabcontrol ID="ktabReports" runat="server" Text="Reports" ViewToActivate="Vw_PlaylistReports" />
    </asp:Panel>
    <asp:MultiView ID="MV_MAIN" runat="server" OnActiveViewChanged="MV_MAIN_ActiveViewChanged">
        <asp:View ID="Vw_Copies" runat="server" OnActivate="Vw_Copies_Activate">
            <table id="tblCopies" runat="server"><tr><td>
                <asp:Panel ID="pnlLeft" runat="server">
                    <asp:Panel ID="pnlTree" runat="server">
                        <ignav:UltraWebTree ID="uwtDirectories" runat="server" OnNodeSelectionChanged="uwtDirectories_NodeSelectionChanged" />
                    </asp:Panel>
                    <asp:Panel ID="pnlEdit" runat="server">
                        <asp:Label ID="lblAddFolder" runat="server" Text="Folder:" /> <asp:TextBox ID="tbAddFolder" runat="server" />
                        <uc:kbutton ID="kbtnAddFolder" runat="server" Text="Add Folder" OnClick="kbtnAddFolder_Click" />
                        <uc:kbutton ID="kbtnDeleteFolder" runat="server" Text="Delete Folder" OnClick="kbtnDeleteFolder_Click" />
                        <asp:Label ID="lblBlank" runat="server" />
                    </asp:Panel>
                </asp:Panel>
            </td><td>
                <asp:Panel ID="pnlCopies" runat="server">
                    <asp:GridView ID="gvCopies" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" OnRowCreated="gvCopies_OnRowCreated" OnRowDataBound="gvCopies_RowDataBound">
                        <Columns>
                            <asp:TemplateField HeaderText="Copy ID"><ItemTemplate><asp:Label ID="lblCopyID" runat="server" Text='<%# Eval("Copy ID") %>' /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="File Name"><ItemTemplate><asp:Label ID="lblFileName" runat="server" Text='<%# Eval("File Name") %>' /></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="Resource Type" HeaderText="Resource Type" />
                            <asp:TemplateField HeaderText="Edit" />
                            <asp:TemplateField HeaderText="Delete" />
                        </Columns>
                    </asp:GridView>
                    <asp:Label ID="lblMsgBox4pnlCopies" runat="server" />
                    <uc:kbutton ID="kbtnCreateNewCopy" runat="server" Text="Upload Media" OnClick="kbtnCreateNewCopy_Click" />
                </asp:Panel>
            </td></tr></table>
        </asp:View>
        <asp:View ID="Vw_Ads" runat="server" OnActivate="Vw_Ads_Activate">
            <table id="tblAds" runat="server"><tr><td>
                <asp:Panel ID="pnlAdLeft" runat="server"><asp:Panel ID="pnlAdTree" runat="server"><ignav:UltraWebTree ID="uwtAdCategory" runat="server" /></asp:Panel></asp:Panel>
            </td><td>
                <asp:Panel ID="pnlAds" runat="server">
                    <asp:GridView ID="gvAds" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" DataKeyNames="AdID" AllowSorting="true"
                        OnSorting="gvAds_Sorting" OnPageIndexChanging="gvAds_PageIndexChanging" OnRowCreated="gvAds_OnRowCreated" OnSelectedIndexChanged="gvAds_SelectedIndexChanged">
                        <Columns>
                            <asp:BoundField DataField="AdID" HeaderText="Ad ID" SortExpression="lProdId" />
                            <asp:BoundField DataField="Description" HeaderText="Description" SortExpression="vcDesc" />
                            <asp:BoundField DataField="DisplayName" HeaderText="Media" SortExpression="vcDisplayName" />
                            <asp:BoundField DataField="Owner" HeaderText="Owner" SortExpression="vcOwner" />
                            <asp:BoundField DataField="Duration" HeaderText="Duration" SortExpression="lDuration" />
                        </Columns>
                    </asp:GridView>
                    <asp:Label ID="lblMsgBox4Ads" runat="server" />
                    <uc:kbutton ID="kbtnCreateNewAd" runat="server" Text="Create Ad" OnClick="kbtnCreateNewAd_Click" />
                </asp:Panel>
            </td></tr></table>
        </asp:View>
        <asp:View ID="Vw_Playlists" runat="server" OnActivate="Vw_Playlists_Activate">
            <table id="tblPlaylist" runat="server"><tr><td>
                <asp:Panel ID="pnlPlaylistLeft" runat="server"><asp:Panel ID="pnlPlaylistTree" runat="server"><ignav:UltraWebTree ID="uwtCatProd" runat="server" OnNodeSelectionChanged="uwtCatProd_NodeSelectionChanged" /></asp:Panel></asp:Panel>
            </td><td>
                <asp:Panel ID="pnlPlaylist" runat="server">
                    <asp:GridView ID="gvPlaylists" runat="server" AutoGenerateColumns="false" CssClass="GridStatus"
                        OnPageIndexChanging="gvPlaylists_PageIndexChanging" OnRowCreated="gvPlaylists_OnRowCreated" OnSelectedIndexChanged="gvPlaylists_SelectedIndexChanged">
                        <Columns>
                            <asp:BoundField DataField="DisplayName" HeaderText="Playlist" />
                            <asp:BoundField DataField="Description" HeaderText="Description" />
                            <asp:BoundField DataField="Ads" HeaderText="Ads" />
                        </Columns>
                    </asp:GridView>
                    <asp:Label ID="lblMsgBox4Playlist" runat="server" />
                    <uc:kbutton ID="kbtnCreateNewPlaylist" runat="server" Text="Create Playlist" OnClick="kbtnCreateNewPlaylist_Click" />
                </asp:Panel>
            </td></tr></table>
        </asp:View>
        <asp:View ID="Vw_ErrorMessage" runat="server">
            <p class="logonmessage"><asp:Label ID="lblErrorMsg" runat="server" /></p>
            <uc:kbutton ID="kbtnReturnError" runat="server" Text="Return" OnClick="kbtnReturnError_Click" />
        </asp:View>
        <asp:View ID="Vw_CreateBusiness" runat="server" OnActivate="Vw_CreateBusiness_Activate">
            <p class="logonmessage"><asp:Label ID="lblCreateBusiness" runat="server" /></p>
        </asp:View>
        <asp:View ID="Vw_PlaylistReports" runat="server" OnActivate="Vw_PlaylistReports_Activate">
            <asp:LinkButton ID="LB_ProofOfPlayReport1" runat="server" CausesValidation="false" PostBackUrl="~/Addons/lwpop/ProofOfPlayRpt1.aspx">Proof of Play: Ad Plays</asp:LinkButton><br />
            <asp:LinkButton ID="LB_ProofOfPlayReport2" runat="server" CausesValidation="false" PostBackUrl="~/Addons/lwpop/ProofOfPlayRpt2.aspx">Proof of Play: Ad Plays by Hour</asp:LinkButton>
        </asp:View>
    </asp:MultiView>
</asp:Content>
