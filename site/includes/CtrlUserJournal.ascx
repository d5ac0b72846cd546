<%@ Control Language="C#" Inherits="CtrlUserJournal" %>
<asp:UpdatePanel ID="upnlJournal" runat="server">
<ContentTemplate>
    <asp:Panel ID="pnlJournal" runat="server" CssClass="modaldialog">
        <asp:Panel ID="pnlJournalHead" runat="server" CssClass="modaldialoghead">
            <asp:Label ID="lblJournalHeadText" runat="server" Text="Journal" />
            <asp:ImageButton ID="btnJournalClose" runat="server" AlternateText="Close" ImageUrl="~/images/close.gif" CausesValidation="false" />
        </asp:Panel>
        <ajaxToolkit:TabContainer ID="tcJournalTabs" runat="server" OnActiveTabChanged="tcJournalTabs_ActiveTabChanged">
            <ajaxToolkit:TabPanel ID="tpPrivateEntries" runat="server" HeaderText="Entries">
                <ContentTemplate>
                    <asp:GridView ID="gvPrivateEntries" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" DataKeyNames="EntryId"
                        OnPageIndexChanging="gvPrivateEntries_PageIndexChanging" OnSelectedIndexChanged="gvPrivateEntries_SelectedIndexChanged">
                        <Columns>
                            <asp:CommandField ShowSelectButton="true" SelectText="View" />
                            <asp:BoundField DataField="EntryDate" HeaderText="Date" />
                            <asp:BoundField DataField="EntrySummary" HeaderText="Summary" />
                        </Columns>
                    </asp:GridView>
                    <asp:Label ID="lblPrivateEntriesNone" runat="server" CssClass="nodata" Text="No journal entries." />
                </ContentTemplate>
            </ajaxToolkit:TabPanel>
            <ajaxToolkit:TabPanel ID="tpAddEntry" runat="server" HeaderText="Add Entry">
                <ContentTemplate>
                    <asp:Label ID="lblAddEntryDate" runat="server" Text="Date:" /> <asp:Label ID="lblAddEntryDate2" runat="server" /><br />
                    <asp:Label ID="lblAddEntrySum" runat="server" Text="Summary:" /> <asp:TextBox ID="txtAddEntrySum" runat="server" MaxLength="50" /><br />
                    <asp:Label ID="lblAddEntryText" runat="server" Text="Text:" /> <asp:TextBox ID="txtAddEntryText" runat="server" TextMode="MultiLine" Rows="6" /><br />
                    <asp:CheckBox ID="chkAddEntryPublic" runat="server" Text="Public" />
                    <asp:ImageButton ID="btnAddEntry" runat="server" AlternateText="Add" ImageUrl="~/images/save.gif" CausesValidation="false" OnClick="btnAddEntry_Click" />
                </ContentTemplate>
            </ajaxToolkit:TabPanel>
        </ajaxToolkit:TabContainer>
        <asp:Panel ID="pnlEntriesView" runat="server" Visible="false">
            <asp:Label ID="lblEntriesViewUser" runat="server" />
            <asp:Label ID="lblEntriesViewDate" runat="server" /><br />
            <asp:Label ID="lblEntriesViewSum" runat="server" Text="Summary:" /> <asp:TextBox ID="txtEntriesViewSum" runat="server" MaxLength="50" /><br />
            <asp:Label ID="lblEntriesViewText" runat="server" Text="Text:" /> <asp:TextBox ID="txtEntriesViewText" runat="server" TextMode="MultiLine" Rows="6" /><br />
            <asp:CheckBox ID="chkEntriesViewPublic" runat="server" Text="Public" />
            <asp:ImageButton ID="btnEntriesViewDelete" runat="server" AlternateText="Delete" ImageUrl="~/images/delete.gif" CausesValidation="false" OnClick="btnEntriesViewDelete_Click" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeEntriesViewDelete" runat="server" TargetControlID="btnEntriesViewDelete" ConfirmText="Delete this journal entry?" />
            <asp:ImageButton ID="btnEntriesViewSave" runat="server" AlternateText="Save" ImageUrl="~/images/save.gif" CausesValidation="false" OnClick="btnEntriesViewSave_Click" />
            <asp:ImageButton ID="btnEntriesViewCancel" runat="server" AlternateText="Back" ImageUrl="~/images/cancel.gif" CausesValidation="false" OnClick="btnEntriesViewCancel_Click" />
        </asp:Panel>
        <asp:LinkButton ID="btnJournalCancel_hid" runat="server" CausesValidation="false" style="display: none" OnClick="btnJournalClose_Click" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mpeJournal" runat="server" TargetControlID="btnShowJournal" PopupControlID="pnlJournal" BackgroundCssClass="modalbackground" />
    <asp:LinkButton ID="btnShowJournal_hid" runat="server" CausesValidation="false" style="display: none" OnClick="btnShowJournal_Click" />
    <asp:LinkButton ID="btnShowJournal" runat="server" CausesValidation="false" CssClass="dialogbutton">Journal (<asp:Label ID="lblShowJournal" runat="server" />)</asp:LinkButton>
    <ajaxToolkit:AlwaysVisibleControlExtender ID="avceShowJournal" runat="server" TargetControlID="btnShowJournal" />
</ContentTemplate>
</asp:UpdatePanel>
