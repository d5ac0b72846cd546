<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="QuietHoursConfig" Title="DormeRo Server Console - Quiet Hours" %>
<%@ Register TagPrefix="uc" TagName="ScheduleConfig" Src="~/includes/CtrlScheduleConfig/CtrlScheduleConfig.ascx" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <h2>Quiet Hours</h2>
    <uc:HeaderTextPanel ID="htp" runat="server" />
    <uc:ReturnToMenu ID="rtm" runat="server" />
    <p>No notification goes out while a schedule of this list is in force.</p>
    <asp:MultiView ID="mvMain" runat="server" ActiveViewIndex="0">
        <asp:View ID="vwList" runat="server">
            <asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="gvList_SelectedIndexChanged" EmptyDataText="No quiet hours are set.">
                <Columns>
                    <asp:TemplateField HeaderText="Description">
                        <ItemTemplate><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("ID") %>' /><%# HttpUtility.HtmlEncode(Eval("Description")) %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Mode" HeaderText="Repeats" />
                    <asp:BoundField DataField="StartDate" HeaderText="From" DataFormatString="{0:yyyy-MM-dd}" />
                    <asp:BoundField DataField="StartTime" HeaderText="Starts At" />
                    <asp:BoundField DataField="Duration" HeaderText="Duration" />
                </Columns>
            </asp:GridView>
            <uc:kbutton ID="btnAddSchedule" runat="server" Text="Add Schedule" OnClick="btnAddSchedule_Click" />
            <uc:kbutton ID="btnSaveAll" runat="server" Text="Save All" OnClick="btnSaveAll_Click" />
            <uc:kbutton ID="btnCancelAll" runat="server" Text="Cancel All" OnClick="btnCancelAll_Click" />
        </asp:View>
        <asp:View ID="vwSchConf" runat="server">
            <uc:ScheduleConfig ID="scSchedConf" runat="server" />
            <uc:kbutton ID="btnSaveSched" runat="server" Text="OK" OnClick="btnSaveSched_Click" />
            <uc:kbutton ID="btnDeleteSched" runat="server" Text="Delete" OnClick="btnDeleteSched_Click" />
            <uc:kbutton ID="btnCancelSched" runat="server" Text="Cancel" OnClick="btnCancelSched_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
