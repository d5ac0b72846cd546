/*
 * A journal user control that shows entries in a modal popup with two tabs and a detail panel. The
 * first tab lists entries in a paged grid, and the second tab is a form for adding a new entry.
 * Picking a grid row hides the tabs and shows the detail panel, where an entry can be saved,
 * deleted or closed. Each handler that reads or writes entries builds a new KioskJournal from the
 * GlobalProperties user token and selected kiosk id, and only does so when JournalMode is Kiosk.
 * Handlers that change an entry then call SaveJournal and rebind the grid.
 */
#pragma warning disable 1591

    
    
    /// <summary>
    ///CtrlUserJournal 控件类。
    ///</summary>
    public class CtrlUserJournal : global::System.Web.UI.UserControl {
        
        /// <summary>
        ///lblJournalHeadText 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblJournalHeadText;
        
        /// <summary>
        ///btnJournalClose 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.ImageButton btnJournalClose;
        
        /// <summary>
        ///pnlJournalHead 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Panel pnlJournalHead;
        
        /// <summary>
        ///gvPrivateEntries 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.GridView gvPrivateEntries;
        
        /// <summary>
        ///lblPrivateEntriesNone 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblPrivateEntriesNone;
        
        /// <summary>
        ///tpPrivateEntries 控件。
        ///</summary>
        protected global::AjaxControlToolkit.TabPanel tpPrivateEntries;
        
        /// <summary>
        ///lblAddEntryDate 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblAddEntryDate;
        
        /// <summary>
        ///lblAddEntryDate2 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblAddEntryDate2;
        
        /// <summary>
        ///lblAddEntrySum 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblAddEntrySum;
        
        /// <summary>
        ///txtAddEntrySum 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.TextBox txtAddEntrySum;
        
        /// <summary>
        ///lblAddEntryText 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblAddEntryText;
        
        /// <summary>
        ///txtAddEntryText 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.TextBox txtAddEntryText;
        
        /// <summary>
        ///chkAddEntryPublic 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.CheckBox chkAddEntryPublic;
        
        /// <summary>
        ///btnAddEntry 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.ImageButton btnAddEntry;
        
        /// <summary>
        ///tpAddEntry 控件。
        ///</summary>
        protected global::AjaxControlToolkit.TabPanel tpAddEntry;
        
        /// <summary>
        ///tcJournalTabs 控件。
        ///</summary>
        protected global::AjaxControlToolkit.TabContainer tcJournalTabs;
        
        /// <summary>
        ///lblEntriesViewUser 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblEntriesViewUser;
        
        /// <summary>
        ///lblEntriesViewDate 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblEntriesViewDate;
        
        /// <summary>
        ///lblEntriesViewSum 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblEntriesViewSum;
        
        /// <summary>
        ///txtEntriesViewSum 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.TextBox txtEntriesViewSum;
        
        /// <summary>
        ///lblEntriesViewText 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Label lblEntriesViewText;
        
        /// <summary>
        ///txtEntriesViewText 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.TextBox txtEntriesViewText;
        
        /// <summary>
        ///chkEntriesViewPublic 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.CheckBox chkEntriesViewPublic;
        
        /// <summary>
        ///btnEntriesViewDelete 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.ImageButton btnEntriesViewDelete;
        
        /// <summary>
        ///cbeEntriesViewDelete 控件。
        ///</summary>
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeEntriesViewDelete;
        
        /// <summary>
        ///btnEntriesViewSave 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.ImageButton btnEntriesViewSave;
        
        /// <summary>
        ///btnEntriesViewCancel 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.ImageButton btnEntriesViewCancel;
        
        /// <summary>
        ///pnlEntriesView 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Panel pnlEntriesView;
        
        /// <summary>
        ///btnJournalCancel_hid 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.LinkButton btnJournalCancel_hid;
        
        /// <summary>
        ///pnlJournal 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.Panel pnlJournal;
        
        /// <summary>
        ///mpeJournal 控件。
        ///</summary>
        protected global::AjaxControlToolkit.ModalPopupExtender mpeJournal;
        
        /// <summary>
        ///btnShowJournal_hid 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.LinkButton btnShowJournal_hid;
        
        /// <summary>
        ///btnShowJournal 控件。
        ///</summary>
        protected global::System.Web.UI.WebControls.LinkButton btnShowJournal;
        
        /// <summary>
        ///avceShowJournal 控件。
        ///</summary>
        protected global::AjaxControlToolkit.AlwaysVisibleControlExtender avceShowJournal;
        
        /// <summary>
        ///upnlJournal 控件。
        ///</summary>
        protected global::System.Web.UI.UpdatePanel upnlJournal;
        
        /// <summary>
        /// Backing value for Title. lblJournalHeadText_Init also fills it in when no title was set
        /// before the label's Init event.
        /// </summary>
        private string _title;
        
        /// <summary>
        ///Profile 属性。
        ///</summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                // Casts the request's profile to DefaultProfile; the cast throws if the configured
                // profile is of another type.
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        ///ApplicationInstance 属性。
        ///</summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                // Casts the running application object to the site's global_asax type.
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// The header caption. Setting it before the header label's Init event replaces the label
        /// text; reading it after Init returns the label's text when no title was set.
        /// </summary>
        public string Title {
            get {
                return _title;
            }
            set {
                _title = value;
            }
        }
        
        public JournalModes JournalMode {
            get {
                // The mode is kept in ViewState, so a value set on one request survives the
                // postbacks that follow.
                object mode = this.ViewState["cuj_JournalMode"];
                // A missing key, as on first use before any set, or a value of another type falls
                // back to Kiosk. Kiosk is also the only named member of JournalModes.
                if (mode == null || mode.GetType() != typeof(JournalModes)) {
                    return JournalModes.Kiosk;
                }
                return (JournalModes)mode;
            }
            set {
                this.ViewState["cuj_JournalMode"] = value;
            }
        }
        
        /// <summary>
        /// Adds the control's stylesheet link to the page head on every load. If the page has no
        /// server-side head, Header is null and no stylesheet is added.
        /// </summary>
        protected void Page_Load(object sender, global::System.EventArgs e) {
            if (this.Page.Header == null) {
                return;
            }
            global::System.Web.UI.HtmlControls.HtmlLink link = new global::System.Web.UI.HtmlControls.HtmlLink();
            link.Attributes["type"] = "text/css";
            link.Attributes["rel"] = "stylesheet";
            link.Href = "~/includes/CtrlUserJournal.css";
            this.Page.Header.Controls.Add(link);
        }
        
        /// <summary>
        /// Opens the journal on the entries tab by setting the tab and then running the tab handler
        /// itself. That handler shows the popup and binds the grid.
        /// </summary>
        protected void btnShowJournal_Click(object sender, global::System.EventArgs e) {
            tcJournalTabs.ActiveTab = tpPrivateEntries;
            tcJournalTabs_ActiveTabChanged(tcJournalTabs, global::System.EventArgs.Empty);
        }
        
        protected void btnJournalClose_Click(object sender, global::System.EventArgs e) {
            // Closes the popup without changing any state; the tab and grid stay as they were.
            mpeJournal.Hide();
        }
        
        protected void lblJournalHeadText_Init(object sender, global::System.EventArgs e) {
            // Assumes the sender is a Label, because the cast throws for any other control.
            global::System.Web.UI.WebControls.Label label = (global::System.Web.UI.WebControls.Label)sender;
            // A title set in code wins and replaces the label text. For example, Title "My Notes"
            // on a label with different text changes the label to "My Notes".
            if (_title != null && label.Text != _title) {
                label.Text = _title;
                return;
            }
            // Otherwise the label's own text becomes the title, so the Title getter reports what
            // is displayed.
            _title = label.Text;
        }
        
        /// <summary>
        /// Used both as the tab-change event and as a helper called from other handlers to reset
        /// the view for the active tab.
        /// </summary>
        protected void tcJournalTabs_ActiveTabChanged(object sender, global::System.EventArgs e) {
            tcJournalTabs.Visible = true;
            // Switching tabs always leaves the detail panel, so a view left open by a row
            // selection is closed here.
            pnlEntriesView.Visible = false;
            // Shown before the tab check. The final branch below hides the popup again if the
            // active tab is neither known tab.
            mpeJournal.Show();
            if (tcJournalTabs.ActiveTab == tpPrivateEntries) {
                BindPrivateGrid();
                return;
            }
            if (tcJournalTabs.ActiveTab == tpAddEntry) {
                // Stamps the form with the current time as text. btnAddEntry_Click parses this
                // label back into a DateTime as the entry date.
                lblAddEntryDate2.Text = global::System.DateTime.Now.ToString();
                txtAddEntrySum.Text = string.Empty;
                txtAddEntryText.Text = string.Empty;
                chkAddEntryPublic.Checked = false;
                return;
            }
            mpeJournal.Hide();
        }
        
        /// <summary>
        /// Loads the entries, newest first, into the grid and toggles between the grid and the
        /// empty message. Outside Kiosk mode it returns at once, leaving the grid and its
        /// visibility unchanged.
        /// </summary>
        private void BindPrivateGrid() {
            if (JournalMode != JournalModes.Kiosk) {
                return;
            }
            global::serverlib.Journal.KioskJournal journal = new global::serverlib.Journal.KioskJournal(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID);
            // Sorting before binding makes the grid's pages run from the newest entry down, so
            // page 0 holds the latest entries.
            journal.Sort(global::serverlib.Journal.SortModes.EntryDate, global::serverlib.Journal.SortDirections.Descending);
            gvPrivateEntries.DataSource = journal;
            gvPrivateEntries.DataBind();
            // Rows.Count counts only the rows of the current page after binding. With zero rows
            // the grid is hidden and the "none" label is shown instead.
            gvPrivateEntries.Visible = gvPrivateEntries.Rows.Count > 0;
            lblPrivateEntriesNone.Visible = gvPrivateEntries.Rows.Count < 1;
        }
        
        /// <summary>
        /// Adds an entry from the form, then returns to the entries tab so the new entry appears in
        /// the rebound grid.
        /// </summary>
        protected void btnAddEntry_Click(object sender, global::System.EventArgs e) {
            if (JournalMode == JournalModes.Kiosk) {
                global::serverlib.Journal.KioskJournal journal = new global::serverlib.Journal.KioskJournal(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID);
                // The date comes from the label text written when the add tab was opened, not from
                // the time of the click.
                journal.Add(global::System.DateTime.Parse(lblAddEntryDate2.Text), txtAddEntrySum.Text, txtAddEntryText.Text, chkAddEntryPublic.Checked);
                journal.SaveJournal();
            }
            // Runs even outside Kiosk mode, so the user is returned to the list whether or not
            // anything was saved.
            tcJournalTabs.ActiveTab = tpPrivateEntries;
            tcJournalTabs_ActiveTabChanged(tcJournalTabs, global::System.EventArgs.Empty);
        }
        
        protected void gvPrivateEntries_PageIndexChanging(object sender, global::System.Web.UI.WebControls.GridViewPageEventArgs e) {
            // The new page index must be set before rebinding, or DataBind would render the old
            // page again.
            gvPrivateEntries.PageIndex = e.NewPageIndex;
            BindPrivateGrid();
            // Called again so that the popup stays open after the paging postback.
            mpeJournal.Show();
        }
        
        /// <summary>
        /// Fills the detail panel from the chosen entry. The IsEditable flag decides whether the
        /// fields can be changed and whether Save and Delete appear.
        /// </summary>
        protected void gvPrivateEntries_SelectedIndexChanged(object sender, global::System.EventArgs e) {
            tcJournalTabs.Visible = false;
            pnlEntriesView.Visible = true;
            // The grid's data key must hold an int entry id; the unboxing cast throws for any
            // other key type.
            int entryId = (int)gvPrivateEntries.SelectedDataKey.Value;
            global::serverlib.Journal.JournalEntry entry = null;
            if (JournalMode == JournalModes.Kiosk) {
                global::serverlib.Journal.KioskJournal journal = new global::serverlib.Journal.KioskJournal(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID);
                // The id is turned into a list position with IndexOf, and that position is used to
                // read the entry through the indexer.
                entry = journal[journal.IndexOf(entryId)];
            }
            if (entry.IsPublic) {
                // The user name is HTML-encoded because the label renders its text as markup. The
                // trailing break tag is left unencoded so it starts a new line.
                lblEntriesViewUser.Text = "Entered By: " + global::System.Web.HttpUtility.HtmlEncode(global::serverlib.Users.UtilityFunctions.GetUserNameFromId(entry.UserId)) + "<br />";
            }
            lblEntriesViewUser.Visible = entry.IsPublic;
            lblEntriesViewDate.Text = "Date: " + entry.EntryDate.ToString();
            txtEntriesViewSum.Text = entry.EntrySummary;
            txtEntriesViewText.Text = entry.EntryText;
            chkEntriesViewPublic.Checked = entry.IsPublic;
            // A non-editable entry is shown read-only: the text boxes cannot be changed, the
            // checkbox is disabled, and the Save and Delete buttons are hidden.
            txtEntriesViewSum.ReadOnly = !entry.IsEditable;
            txtEntriesViewText.ReadOnly = !entry.IsEditable;
            chkEntriesViewPublic.Enabled = entry.IsEditable;
            btnEntriesViewDelete.Visible = entry.IsEditable;
            btnEntriesViewSave.Visible = entry.IsEditable;
            mpeJournal.Show();
        }
        
        /// <summary>
        /// Closes the detail view and shows the tabs again without rebinding, so the grid keeps its
        /// current page and data.
        /// </summary>
        protected void btnEntriesViewCancel_Click(object sender, global::System.EventArgs e) {
            pnlEntriesView.Visible = false;
            tcJournalTabs.Visible = true;
            mpeJournal.Show();
        }
        
        protected void btnEntriesViewSave_Click(object sender, global::System.EventArgs e) {
            // Reads the entry id from the grid row the user selected to open the detail view.
            int entryId = (int)gvPrivateEntries.SelectedDataKey.Value;
            if (JournalMode == JournalModes.Kiosk) {
                global::serverlib.Journal.KioskJournal journal = new global::serverlib.Journal.KioskJournal(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID);
                global::serverlib.Journal.JournalEntry entry = journal[journal.IndexOf(entryId)];
                // IsEditable is checked again on the server. For an entry that cannot be edited,
                // nothing is saved, but the panel still closes.
                if (entry.IsEditable) {
                    entry.EntrySummary = txtEntriesViewSum.Text;
                    entry.EntryText = txtEntriesViewText.Text;
                    entry.IsPublic = chkEntriesViewPublic.Checked;
                    journal.SaveJournal();
                }
            }
            // Rebinding after the save makes the grid show the changed summary or visibility.
            pnlEntriesView.Visible = false;
            tcJournalTabs.Visible = true;
            BindPrivateGrid();
            mpeJournal.Show();
        }
        
        /// <summary>
        /// Deletes the entry the user selected, then returns to the refreshed list.
        /// </summary>
        protected void btnEntriesViewDelete_Click(object sender, global::System.EventArgs e) {
            int entryId = (int)gvPrivateEntries.SelectedDataKey.Value;
            if (JournalMode == JournalModes.Kiosk) {
                global::serverlib.Journal.KioskJournal journal = new global::serverlib.Journal.KioskJournal(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID);
                // The position is looked up once and reused for both the editable check and
                // RemoveAt, so both act on the same entry.
                int index = journal.IndexOf(entryId);
                // Only an editable entry is removed and saved; otherwise the journal is left
                // untouched and the view just returns to the list.
                if (journal[index].IsEditable) {
                    journal.RemoveAt(index);
                    journal.SaveJournal();
                }
            }
            pnlEntriesView.Visible = false;
            tcJournalTabs.Visible = true;
            // Rebinding drops the removed row. If it was the only entry, the "none" label takes
            // the grid's place.
            BindPrivateGrid();
            mpeJournal.Show();
        }
        
        /// <summary>
        /// Selects where journal entries come from; each handler that reads or writes entries acts
        /// only when the mode is Kiosk.
        /// </summary>
        public enum JournalModes : int {
            Kiosk = 1,
        }
    }
#pragma warning restore 1591
