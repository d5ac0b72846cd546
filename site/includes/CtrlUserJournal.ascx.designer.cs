// Controls declared in the control's markup (site/includes/CtrlUserJournal.ascx) that its code-behind
// uses, as the precompiled copy (CtrlUserJournal.ascx.precompiled.cs, out of the build) declares them;
// lblShowJournal (the entry count) it lacks.
public partial class CtrlUserJournal
{
    protected global::System.Web.UI.WebControls.Label lblJournalHeadText;
    protected global::System.Web.UI.WebControls.ImageButton btnJournalClose;
    protected global::System.Web.UI.WebControls.GridView gvPrivateEntries;
    protected global::System.Web.UI.WebControls.Label lblPrivateEntriesNone;
    protected global::AjaxControlToolkit.TabPanel tpPrivateEntries;
    protected global::System.Web.UI.WebControls.Label lblAddEntryDate2;
    protected global::System.Web.UI.WebControls.TextBox txtAddEntrySum;
    protected global::System.Web.UI.WebControls.TextBox txtAddEntryText;
    protected global::System.Web.UI.WebControls.CheckBox chkAddEntryPublic;
    protected global::AjaxControlToolkit.TabPanel tpAddEntry;
    protected global::AjaxControlToolkit.TabContainer tcJournalTabs;
    protected global::System.Web.UI.WebControls.Label lblEntriesViewUser;
    protected global::System.Web.UI.WebControls.Label lblEntriesViewDate;
    protected global::System.Web.UI.WebControls.TextBox txtEntriesViewSum;
    protected global::System.Web.UI.WebControls.TextBox txtEntriesViewText;
    protected global::System.Web.UI.WebControls.CheckBox chkEntriesViewPublic;
    protected global::System.Web.UI.WebControls.ImageButton btnEntriesViewDelete;
    protected global::System.Web.UI.WebControls.ImageButton btnEntriesViewSave;
    protected global::System.Web.UI.WebControls.Panel pnlEntriesView;
    protected global::System.Web.UI.WebControls.LinkButton btnJournalCancel_hid;
    protected global::AjaxControlToolkit.ModalPopupExtender mpeJournal;
    protected global::System.Web.UI.WebControls.LinkButton btnShowJournal_hid;
    protected global::System.Web.UI.WebControls.LinkButton btnShowJournal;
    protected global::System.Web.UI.WebControls.Label lblShowJournal;
}
