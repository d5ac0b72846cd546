<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="contentmgmt" Title="DormeRo Server Console - Content Management" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2>Content Management</h2>
    <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
    <p>Release: <asp:DropDownList ID="ddlSelRev" runat="server" />
        <asp:Button ID="btnSelRev" runat="server" Text="Select" OnClick="btnSelRev_Click" />
        <asp:Button ID="btnPushToKiosks" runat="server" Text="Push to All Kiosks" OnClick="btnPushToKiosks_Click" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbePushToKiosks" runat="server" TargetControlID="btnPushToKiosks" />
        <asp:Button ID="btnDelRev" runat="server" Text="Delete Release" OnClick="btnDelRev_Click" OnClientClick="return confirm('Delete this release?');" />
        <asp:Label ID="lblDeleteWarn" runat="server" CssClass="warn" /></p>
    <div class="tabs">
        <asp:LinkButton ID="lb_settings" runat="server" CssClass="tab_settings" OnClick="lb_settings_Click">Settings</asp:LinkButton>
        <asp:LinkButton ID="lb_files" runat="server" CssClass="tab_files" OnClick="lb_files_Click">Files</asp:LinkButton>
    </div>
    <asp:MultiView ID="mvCntntMgmt" runat="server" ActiveViewIndex="0">
        <asp:View ID="vwSettings" runat="server">
            <table>
                <tr><td>Revision number:</td><td><asp:TextBox ID="txtRevNum" runat="server" /></td></tr>
                <tr><td>Description:</td><td><asp:TextBox ID="txtRevDesc" runat="server" TextMode="MultiLine" /></td></tr>
                <tr><td>Release date:</td><td><igtxt:WebDateTimeEdit ID="wdteRelDate" runat="server" /></td></tr>
                <tr><td>Base revision:</td><td><asp:CheckBox ID="chkIsBaseRev" runat="server" /></td></tr>
                <tr><td>Downloads:</td><td><asp:Label ID="lblRelDlCntVal" runat="server" /></td></tr>
                <tr><td>Last modified:</td><td><asp:Label ID="lblRelModTimeVal" runat="server" /></td></tr>
                <tr><td>Modified by:</td><td><asp:Label ID="lblRelModUserVal" runat="server" /></td></tr>
                <tr><td>Files:</td><td><asp:Label ID="lblFileCountVal" runat="server" /></td></tr>
            </table>
            <asp:Button ID="btnSaveRev1" runat="server" Text="Save Release" OnClick="btnSaveRev_Click" />
        </asp:View>
        <asp:View ID="vwFiles" runat="server">
            <asp:Panel ID="pnlFileList" runat="server">
                <asp:GridView ID="gvFileList" runat="server" AutoGenerateColumns="false" AllowPaging="true"
                    OnRowEditing="gvFileList_RowEditing" OnDataBound="gvFileList_DataBound" OnRowDataBound="gvFileList_RowDataBound" OnPageIndexChanging="gvFileList_PageIndexChanging">
                    <Columns>
                        <asp:TemplateField>
                            <HeaderTemplate>
                                <asp:CheckBox ID="chkSelAllFiles" runat="server" Enabled="false" />
                                <asp:LinkButton ID="btnSelAllFiles" runat="server" OnClick="btnSelAllFiles_Click">All</asp:LinkButton>
                            </HeaderTemplate>
                            <ItemTemplate>
                                <asp:CheckBox ID="chkFileSel" runat="server" />
                                <asp:HiddenField ID="hfFileID" runat="server" Value='<%# Eval("Index") %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="Path" HeaderText="Server Path" />
                        <asp:BoundField DataField="Rev" HeaderText="Rev" />
                        <asp:BoundField DataField="Action" HeaderText="Action" />
                        <asp:BoundField DataField="Alpha" HeaderText="Alpha QA" />
                        <asp:BoundField DataField="Beta" HeaderText="Beta QA" />
                        <asp:BoundField DataField="RelQA" HeaderText="Release QA" />
                    </Columns>
                    <PagerTemplate>
                        <uc:GridViewPager ID="GridViewPager1" runat="server" OnSelectedPageChanged="GridViewPager1_SelectedPageChanged"
                            OnSelectedPageSizeChanged="GridViewPager1_SelectePageSizeChanged" />
                    </PagerTemplate>
                </asp:GridView>
                <asp:Panel ID="pnlFileButtons" runat="server">
                    <asp:Button ID="btnAddFile" runat="server" Text="Add Files" OnClick="btnAddFile_Click" />
                    <asp:Button ID="btnManAddFile" runat="server" Text="Add File Manually" OnClick="btnAddFile_Click" />
                    <asp:Button ID="btnDelSelFiles" runat="server" Text="Delete Selected" OnClick="btnDelSelFiles_Click" />
                    <asp:Button ID="btnBatchChangeClientPaths" runat="server" Text="Change Client Paths" OnClick="btnBatchChangeClientPaths_Click" />
                    <asp:Button ID="btnSaveRev2" runat="server" Text="Save Release" OnClick="btnSaveRev_Click" />
                </asp:Panel>
            </asp:Panel>
            <asp:Panel ID="pnlAddEditFile" runat="server" Visible="false">
                <asp:HiddenField ID="hfFEFileIndex" runat="server" Value="-1" />
                <table>
                    <tr><td>File name:</td><td><asp:TextBox ID="txtFEFileName" runat="server" /></td></tr>
                    <tr><td>Server path:</td><td><asp:TextBox ID="txtFEServerPath" runat="server" /></td></tr>
                    <tr><td>Client path:</td><td><asp:TextBox ID="txtFEClientPath" runat="server" /></td></tr>
                    <tr><td>Action:</td><td><asp:DropDownList ID="ddlFECmd" runat="server" /></td></tr>
                    <tr><td>Description:</td><td><asp:TextBox ID="txtFEDesc" runat="server" /></td></tr>
                    <tr><td>File revision:</td><td><asp:TextBox ID="txtFERevNum" runat="server" /></td></tr>
                    <tr><td>MD5 checksum:</td><td><asp:TextBox ID="txtFECheckSum" runat="server" /></td></tr>
                    <tr><td>File size:</td><td><igtxt:WebNumericEdit ID="numFEFileSize" runat="server" DataMode="Long" />
                        <asp:Label ID="lblFEFileSizeCalc" runat="server" Visible="false" Text="The size will be calculated automatically." /></td></tr>
                    <tr><td>Alpha QA:</td><td><asp:DropDownList ID="ddlFEAlpha" runat="server" DataTextField="user_name" DataValueField="user_id" /></td></tr>
                    <tr><td>Beta QA:</td><td><asp:DropDownList ID="ddlFEBeta" runat="server" DataTextField="user_name" DataValueField="user_id" /></td></tr>
                    <tr><td>Release QA:</td><td><asp:DropDownList ID="ddlFERelQA" runat="server" DataTextField="user_name" DataValueField="user_id" /></td></tr>
                </table>
                <asp:Button ID="btnSaveFile" runat="server" Text="Save File" OnClick="btnSaveFile_Click" />
                <asp:Button ID="btnCancelFile" runat="server" Text="Cancel" OnClick="btnCancelFile_Click" />
            </asp:Panel>
            <asp:Panel ID="pnlFilePicker" runat="server" Visible="false">
                <asp:TreeView ID="tvFilePicker" runat="server" OnSelectedNodeChanged="tvFilePicker_SelectedNodeChanged" />
                <asp:Button ID="btnAddSel" runat="server" Text="Add Selected" OnClick="btnAddSel_Click" />
                <asp:Button ID="btnCancelPick" runat="server" Text="Cancel" OnClick="btnCancelFile_Click" />
            </asp:Panel>
            <asp:Panel ID="pnlBatchChangeClientPaths" runat="server" Visible="false">
                <p>Path to change: <asp:DropDownList ID="ddlBatchChangeClientPathsOldPath" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBatchChangeClientPathsOldPath_SelectedIndexChanged" /></p>
                <p>Path to change to: <asp:TextBox ID="txtBatchChangeClientPathsNewPath" runat="server" /></p>
                <asp:Button ID="btnApplyBatchChangeClientPaths" runat="server" Text="Apply" OnClick="btnApplyBatchChangeClientPaths_Click" />
                <ajaxToolkit:ConfirmButtonExtender ID="cbeApplyBatchChangeClientPaths" runat="server" TargetControlID="btnApplyBatchChangeClientPaths"
                    ConfirmText="This will change all client paths for this revision. Are you sure you want to continue?" />
                <asp:Button ID="btnCancelBatchChangeClientPaths" runat="server" Text="Cancel" OnClick="btnCancelBatchChangeClientPaths_Click" />
            </asp:Panel>
        </asp:View>
    </asp:MultiView>
</asp:Content>
