<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="fileauditconfig" Title="DormeRo Server Console - Content Audit" %>
<%@ Register TagPrefix="ignav" Namespace="Infragistics.WebUI.UltraWebNavigator" Assembly="Infragistics.Web" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <h2>Content Audit</h2>
    <asp:LinkButton ID="lb_returntokioskmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Kiosk Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntoprojmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Project Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntositemenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Site Menu</asp:LinkButton>
    <asp:LinkButton ID="lb_returntogrpmenu" runat="server" Visible="false" CausesValidation="false" OnClick="lb_returntomenu_Click">Return to Group Menu</asp:LinkButton>
    <asp:MultiView ID="mvMain" runat="server">
        <asp:View ID="vwFileList" runat="server" OnActivate="vwFileList_Activate">
            <asp:Label ID="lblNoData" runat="server" CssClass="nodata" Text="No file is audited here yet." Visible="false" />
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
                            <asp:HiddenField ID="hfFileIdx" runat="server" Value='<%# Eval("Index") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="ClientDirectory" HeaderText="Client Path" />
                    <asp:BoundField DataField="FileName" HeaderText="File" />
                    <asp:BoundField DataField="MD5" HeaderText="MD5" />
                    <asp:BoundField DataField="FileLength" HeaderText="Size" />
                </Columns>
                <PagerTemplate>
                    <uc:GridViewPager ID="GridViewPager1" runat="server" OnSelectedPageChanged="GridViewPager1_SelectedPageChanged"
                        OnSelectedPageSizeChanged="GridViewPager1_SelectePageSizeChanged" />
                </PagerTemplate>
            </asp:GridView>
            <asp:Button ID="btnAddFile" runat="server" Text="Add Files from Releases" OnClick="btnAddFile_Click" />
            <asp:Button ID="btnManAddFile" runat="server" Text="Add File Manually" OnClick="btnManAddFile_Click" />
            <asp:Button ID="btnDelSelFiles" runat="server" Text="Delete Selected" OnClick="btnDelSelFiles_Click" />
            <asp:Button ID="btnSaveList" runat="server" Text="Save Audit List" OnClick="btnSaveList_Click" />
        </asp:View>
        <asp:View ID="vwAddFileTree" runat="server" OnActivate="vwAddFileTree_Activate">
            <p>Check the files to audit (a file already in the list is not shown).</p>
            <ignav:UltraWebTree ID="uwtFileTree" runat="server" CheckBoxes="true" OnNodeChecked="uwtFileTree_NodeChecked" />
            <asp:Button ID="btnAddSel" runat="server" Text="Add Checked Files" OnClick="btnAddSel_Click" />
            <asp:Button ID="btnCancelTree" runat="server" Text="Cancel" OnClick="btnCancelFile_Click" />
        </asp:View>
        <asp:View ID="vwAddEditFile" runat="server">
            <h3><asp:Label ID="lblFEHeading" runat="server" /></h3>
            <asp:HiddenField ID="hfFEFileIndex" runat="server" Value="-1" />
            <table>
                <tr><td>Client path:</td><td><asp:TextBox ID="txtFEFileDir" runat="server" /></td></tr>
                <tr><td>File name:</td><td><asp:TextBox ID="txtFEFileName" runat="server" /></td></tr>
                <tr><td>MD5 checksum:</td><td><asp:TextBox ID="txtFEChecksum" runat="server" /></td></tr>
                <tr><td>Size:</td><td><igtxt:WebNumericEdit ID="numFESize" runat="server" DataMode="Long" /></td></tr>
            </table>
            <asp:Button ID="btnSaveFile" runat="server" Text="OK" OnClick="btnSaveFile_Click" />
            <asp:Button ID="btnCancelFile" runat="server" Text="Cancel" OnClick="btnCancelFile_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
