<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="sysconf" Title="DormeRo Server Console - Server Settings" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="Server Settings" /></h2>
    <p><asp:Label ID="lbl_titledetail" runat="server" Text="Settings that apply to every site on this server, and the server's licenses." /></p>
    <asp:LinkButton ID="btnReturnToServerManagment" runat="server" CausesValidation="false" PostBackUrl="~/servermgmt.aspx">Return to Server Management</asp:LinkButton>
    <asp:Panel ID="PNL_ServerSettings" runat="server">
        <p>Service heartbeat interval (minutes): <igtxt:WebNumericEdit ID="numSHbI" runat="server" /></p>
        <p>Default site: <asp:DropDownList ID="ddlDefaultSite" runat="server" /></p>
        <p>Keep remote monitoring data (days): <igtxt:WebNumericEdit ID="numRMDays" runat="server" DataMode="Int" /></p>
        <p>Keep content update data (days): <igtxt:WebNumericEdit ID="numCUDays" runat="server" DataMode="Int" /></p>
        <p>Keep statistics (days): <igtxt:WebNumericEdit ID="numStatsDays" runat="server" DataMode="Int" /></p>
        <p>Screenshots kept per kiosk: <igtxt:WebNumericEdit ID="numMaxScreenshots" runat="server" MinValue="0" MaxValue="255" DataMode="Byte" /></p>
        <p>SSL redirect port: <igtxt:WebNumericEdit ID="numSSLPort" runat="server" MinValue="0" MaxValue="65535" DataMode="Int" /></p>
        <asp:Panel ID="pnlRestrictBasePath" runat="server">
            <p>Restrictions for site administrators:</p>
            <asp:CheckBoxList ID="cblASPRestrictions" runat="server" DataTextField="Name" DataValueField="Value" />
        </asp:Panel>
        <h3>Licenses</h3>
        <asp:MultiView ID="mvLicenses" runat="server" ActiveViewIndex="0">
            <asp:View ID="vwLicenseList" runat="server">
                <asp:GridView ID="gvLicenses" runat="server" AutoGenerateColumns="false" OnRowCommand="gvLicenses_RowCommand">
                    <Columns>
                        <asp:BoundField DataField="Company" HeaderText="Company" />
                        <asp:BoundField DataField="License" HeaderText="License Code" />
                        <asp:BoundField DataField="SiteCount" HeaderText="Sites" />
                        <asp:TemplateField>
                            <ItemTemplate><asp:LinkButton ID="lbDelLic" runat="server" CausesValidation="false" CommandName="dellic" CommandArgument='<%# Container.DataItemIndex %>'>Remove</asp:LinkButton></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <uc:kbutton ID="btnAddLicense" runat="server" Text="Add License" CausesValidation="false" OnClick="btnAddLicense_Click" />
                <uc:kbutton ID="btnViewActiveKioskRpt" runat="server" Text="Active Kiosk Report" CausesValidation="false" PostBackUrl="~/activekioskreport.aspx" />
            </asp:View>
            <asp:View ID="vwAddLicense" runat="server">
                <p>Company name: <asp:TextBox ID="txtNewLicCompanyName" runat="server" /></p>
                <p>Site licenses: <igtxt:WebNumericEdit ID="numNewLicSiteLicCount" runat="server" MinValue="1" DataMode="Int" /></p>
                <p>License code: <asp:TextBox ID="txtNewLicCode" runat="server" /></p>
                <uc:kbutton ID="btnSaveNewLicense" runat="server" Text="Save License" CausesValidation="false" OnClick="btnSaveNewLicense_Click" />
                <uc:kbutton ID="btnCancelAddLicense" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelAddLicense_Click" />
            </asp:View>
        </asp:MultiView>
        <uc:kbutton ID="btn_SaveServerChanges" runat="server" Text="Save" OnClick="btn_SaveServerChanges_Click" />
        <uc:kbutton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
