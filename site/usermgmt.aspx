<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="usermgmt" Title="DormeRo Server Console - User Management" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2><asp:Label ID="lbl_title" runat="server" Text="User Management" /></h2>
    <p><asp:Label ID="lbl_titledetail" runat="server" Text="Users, their sites, groups and projects, their roles and mail notifications." /></p>
    <p><asp:Label ID="lblSelUser" runat="server" Text="User:" />
        <asp:DropDownList ID="ddlUsers" runat="server" />
        <uc:kbutton ID="btnSelectUser" runat="server" Text="Select" CausesValidation="false" OnClick="btnSelectUser_Click" /></p>
    <asp:Panel ID="pnlUserTabs" runat="server" Visible="false">
        <asp:LinkButton ID="btnUserSettings" runat="server" Text="User Settings" CssClass="tab_usersettings" CausesValidation="false" OnClick="btnUserSettings_Click" />
        <asp:LinkButton ID="btnUserMemberships" runat="server" Text="Memberships" CssClass="tab_memberships" CausesValidation="false" OnClick="btnUserMemberships_Click" />
        <asp:LinkButton ID="btnNotifications" runat="server" Text="Notifications" CssClass="tab_notifications" CausesValidation="false" OnClick="btnUserNotifications_Click" />
    </asp:Panel>
    <asp:MultiView ID="MV_Main" runat="server">
        <asp:View ID="vwEditUser" runat="server" OnActivate="vwEditUser_Activate" OnDeactivate="vwEditUser_Deactivate">
            <asp:Panel ID="pnlGeneralSettings" runat="server">
                <p><asp:Label ID="lblFirstName" runat="server" Text="First Name:" /> <asp:TextBox ID="txtFirstName" runat="server" MaxLength="30" />
                    <asp:RequiredFieldValidator ID="rfvFirstName" runat="server" ControlToValidate="txtFirstName" ValidationGroup="User" Text="*" ErrorMessage="Enter the first name." /></p>
                <p><asp:Label ID="lblLastName" runat="server" Text="Last Name:" /> <asp:TextBox ID="txtLastName" runat="server" MaxLength="30" />
                    <asp:RequiredFieldValidator ID="rfvLastName" runat="server" ControlToValidate="txtLastName" ValidationGroup="User" Text="*" ErrorMessage="Enter the last name." /></p>
                <asp:PlaceHolder ID="phEmail" runat="server">
                    <p><asp:Label ID="lblEmail" runat="server" Text="Email Address:" /> <asp:TextBox ID="txtEmail" runat="server" MaxLength="80" />
                        <asp:RegularExpressionValidator ID="rxvEmail" runat="server" ControlToValidate="txtEmail" ValidationGroup="User" Text="*" ErrorMessage="Enter a valid email address."
                            ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" />
                        <asp:RequiredFieldValidator ID="rfvEmail" runat="server" ControlToValidate="txtEmail" ValidationGroup="User" Text="*" ErrorMessage="Enter the email address." /></p>
                </asp:PlaceHolder>
                <p><asp:Label ID="lblLogonName" runat="server" Text="Logon Name:" /> <asp:TextBox ID="txtLogonName" runat="server" MaxLength="80" />
                    <asp:RegularExpressionValidator ID="rxvLogonName" runat="server" ControlToValidate="txtLogonName" ValidationGroup="User" Text="*" ErrorMessage="Enter a valid email address as the logon name."
                        ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" />
                    <asp:RequiredFieldValidator ID="rfvLogonName" runat="server" ControlToValidate="txtLogonName" ValidationGroup="User" Text="*" ErrorMessage="Enter the logon name." />
                    <uc:kbutton ID="btnChangeUsername" runat="server" Text="Change Logon Name" CausesValidation="false" OnClick="btnChangeUsername_Click" /></p>
                <asp:Panel ID="pnlPass" runat="server">
                    <p><asp:Label ID="lblPass1" runat="server" Text="Password:" /> <asp:TextBox ID="txtPass1" runat="server" TextMode="Password" />
                        <asp:RequiredFieldValidator ID="rfvPass1" runat="server" ControlToValidate="txtPass1" ValidationGroup="User" Text="*" ErrorMessage="Enter the password." /></p>
                    <p><asp:Label ID="lblPass2" runat="server" Text="Confirm Password:" /> <asp:TextBox ID="txtPass2" runat="server" TextMode="Password" />
                        <asp:CompareValidator ID="cvPass" runat="server" ControlToValidate="txtPass2" ControlToCompare="txtPass1" ValidationGroup="User" Text="*" ErrorMessage="The two password fields do not match." /></p>
                </asp:Panel>
                <p><asp:Label ID="lblDefaultSite" runat="server" Text="Default Site:" /> <asp:DropDownList ID="ddlDefaultSite" runat="server" /></p>
                <p><asp:CheckBox ID="chkCanChangePass" runat="server" /> <asp:Label ID="lblCanChangePass" runat="server" Text="Can change own password" /></p>
                <p><asp:CheckBox ID="chkActive" runat="server" /> <asp:Label ID="lblActive" runat="server" Text="Active" /></p>
            </asp:Panel>
            <asp:ValidationSummary ID="vsUser" runat="server" ValidationGroup="User" />
            <p><uc:kbutton ID="btnSaveUser2" runat="server" Text="Save" ValidationGroup="User" OnClick="btnSaveUser1_Click" />
                <uc:kbutton ID="btnCancelUser2" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelUser1_Click" />
                <uc:kbutton ID="btnDeleteUser2" runat="server" Text="Delete" CausesValidation="false" ConfirmText="Are you sure you want to delete this user?" OnClick="btnDeleteUser2_Click" /></p>
        </asp:View>
        <asp:View ID="vwMemberships" runat="server" OnActivate="vwMemberships_Activate">
            <asp:TreeView ID="tvMemberships" runat="server" OnSelectedNodeChanged="tvMemberships_SelectedNodeChanged" />
            <p><uc:kbutton ID="btnSaveUser1" runat="server" Text="Save" CausesValidation="false" OnClick="btnSaveUser1_Click" />
                <uc:kbutton ID="btnCancelUser1" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelUser1_Click" />
                <uc:kbutton ID="btnAddMembership" runat="server" Text="Add Membership" CausesValidation="false" OnClick="btnAddMembership_Click" /></p>
        </asp:View>
        <asp:View ID="vwEditMembership" runat="server" OnActivate="vwEditMembership_Activate">
            <p><asp:Label ID="lblRole" runat="server" Text="Role:" />
                <asp:DropDownList ID="ddlRole" runat="server" DataTextField="role_name" DataValueField="role_id" AutoPostBack="true" OnSelectedIndexChanged="ddlRole_SelectedIndexChanged" /></p>
            <p><asp:Label ID="lblPerms" runat="server" Text="Permissions:" /></p>
            <asp:CheckBoxList ID="cblPerms" runat="server" DataTextField="perm_name" DataValueField="perm_guid" OnPreRender="cblPerms_PreRender" />
            <p><uc:kbutton ID="btnApplyMembership" runat="server" Text="Apply" CausesValidation="false" OnClick="btnApplyMembership_Click" />
                <uc:kbutton ID="btnCancelMemberhsip" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelMemberhsip_Click" />
                <asp:LinkButton ID="btnDelMembership" runat="server" Text="Delete Membership" CausesValidation="false" OnClick="btnDelMembership_Click" />
                <ajaxToolkit:ConfirmButtonExtender ID="cbeDelMemberhsip" runat="server" TargetControlID="btnDelMembership" ConfirmText="Are you sure you want to delete this membership?" /></p>
        </asp:View>
        <asp:View ID="vwAddMembership" runat="server" OnActivate="vwAddMembership_Activate">
            <p><asp:Label ID="lblNewMembershipType" runat="server" Text="Type:" />
                <asp:DropDownList ID="ddlNewMembershipType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlNewMembershipType_SelectedIndexChanged" /></p>
            <asp:Panel ID="pnlAddSite" runat="server">
                <p><asp:Label ID="lblNewSiteName" runat="server" Text="Site:" /> <asp:DropDownList ID="ddlNewSiteName" runat="server" /></p>
            </asp:Panel>
            <asp:Panel ID="pnlAddGroup" runat="server">
                <p><asp:Label ID="lblNewGrpSiteName" runat="server" Text="Site:" />
                    <asp:DropDownList ID="ddlNewGrpSiteName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlNewGrpSiteName_SelectedIndexChanged" /></p>
                <p><asp:Label ID="lblNewGrpName" runat="server" Text="Group:" /> <asp:DropDownList ID="ddlNewGrpName" runat="server" /></p>
            </asp:Panel>
            <asp:Panel ID="pnlAddProject" runat="server">
                <p><asp:Label ID="lblNewProjSiteName" runat="server" Text="Site:" />
                    <asp:DropDownList ID="ddlNewProjSiteName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlNewProjSiteName_SelectedIndexChanged" /></p>
                <p><asp:Label ID="lblNewProjName" runat="server" Text="Project:" /> <asp:DropDownList ID="ddlNewProjName" runat="server" /></p>
            </asp:Panel>
            <p><uc:kbutton ID="btnApplyAdd" runat="server" Text="Add" CausesValidation="false" OnClick="btnApplyAdd_Click" />
                <uc:kbutton ID="btnCancelAdd" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelAdd_Click" /></p>
        </asp:View>
        <asp:View ID="vwNotifications" runat="server" OnActivate="vwNotifications_Activate">
            <asp:GridView ID="gvAlertList" runat="server" AutoGenerateColumns="false" CssClass="GridStatus" OnRowDataBound="gvAlertList_RowDataBound" OnRowDeleting="gvAlertList_RowDeleting">
                <Columns>
                    <asp:BoundField DataField="Notification" HeaderText="Level" />
                    <asp:BoundField DataField="ItemName" HeaderText="Item" />
                    <asp:BoundField DataField="event_type_error" HeaderText="Errors" />
                    <asp:BoundField DataField="event_type_warning" HeaderText="Warnings" />
                    <asp:BoundField DataField="hb_miss" HeaderText="Missed Heartbeats" />
                    <asp:BoundField DataField="statuschg_email" HeaderText="Status Changes" />
                    <asp:TemplateField HeaderText="New Kiosks">
                        <ItemTemplate><asp:Label ID="lblNewKioskNotify" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:HiddenField ID="nit" runat="server" Value='<%# Eval("nit") %>' />
                            <asp:HiddenField ID="pkid" runat="server" Value='<%# Eval("pkid") %>' />
                            <asp:LinkButton ID="lbDelete" runat="server" CommandName="Delete" Text="Remove" CausesValidation="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:View>
    </asp:MultiView>
</asp:Content>
