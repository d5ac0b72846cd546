/*
 * Shows a journal in a modal popup, with an entry count on the page, a tab control holding a
 * newest-first grid of entries and an add-entry form, and a detail panel for viewing, editing or
 * deleting one entry. JournalMode picks which journal type is built from the matching
 * GlobalProperties ID. cJournal builds that journal on first access and caches it in ViewState, so
 * later postbacks reuse the same object. Handlers that change entries call SaveJournal and then
 * rebind the grid. Most handlers call mpeJournal.Show() again so the popup stays open after the
 * postback.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class CtrlUserJournal : UserControl
{

    /// <summary>
    /// The numbers are set explicitly. A value outside 1–4 makes the cJournal getter throw.
    /// </summary>
    public enum JournalModes { Kiosk = 1, Project = 2, Group = 3, Site = 4 };

    #region Page/Control Level Properties

    #region Tag Attribute Properties

    /// <summary>
    /// Gets/Sets the title of the journal and inherently the label text.
    /// </summary>
    public string Title
    {
        get { return lblJournalHeadText.Text; }
        set { lblJournalHeadText.Text = value; }
    }

    /// <summary>
    /// Stores/Retrieves the current journal mode to ViewState.
    /// </summary>
    public JournalModes JournalMode
    {
        get
        {
            // Kiosk is the fallback when no mode has been stored or the stored value is some other
            // type. Changing the mode after cJournal is cached does not rebuild the cached
            // journal; only the cJournal setter replaces it.
            if (ViewState["cuj_JournalMode"] == null ||
                ViewState["cuj_JournalMode"].GetType() != typeof(JournalModes))
            {
                return JournalModes.Kiosk;
            }
            else
            {
                return (JournalModes)ViewState["cuj_JournalMode"];
            }
        }
        set
        {
            ViewState["cuj_JournalMode"] = value;
        }
    }

    /// <summary>
    /// Stores/Retrieves Whether or not the user has preferred posting to the 
    /// public journal by default in the usertoken.
    /// </summary>
    private Boolean UserPrefIsPublic
    {
        get
        {
            Boolean b;
            // TryParse fails on a missing or non-boolean value, so a user with no saved preference
            // defaults to private (false).
            String s = GlobalProperties.cUsertoken["CtrlUserJournal_UserPrefIsPublic"];

            if (!Boolean.TryParse(s, out b))
                b = false;

            return b;
        }
        set
        {
            // Stored as "True" or "False", which the getter's TryParse reads back.
            GlobalProperties.cUsertoken["CtrlUserJournal_UserPrefIsPublic"] = value.ToString();
        }
    }

    /// <summary>
    /// Stores/Retrieves the journal object for the current mode.
    /// </summary>
    public serverlib.Journal.JournalBase cJournal
    {
        get
        {
            // A journal is only constructed when ViewState holds none. Every later access in this
            // and following postbacks returns the cached instance, including its unsaved in-memory
            // changes.
            serverlib.Journal.JournalBase j = ViewState["CtrlUserJournal_cJournal"] as serverlib.Journal.JournalBase;

            if (j != null)
            {
                return j;
            }
            else
            {
                // Each mode pairs the user token and connection with the ID for that scope, for
                // example Project uses cProjectID.
                switch(JournalMode)
                {
                    case JournalModes.Kiosk:
                        j = new serverlib.Journal.KioskJournal(GlobalProperties.cUsertoken,
                            GlobalProperties.cSelectedKioskID,
                            GlobalProperties.cDBConn);
                        break;

                    case JournalModes.Project:
                        j = new serverlib.Journal.ProjectJournal(GlobalProperties.cUsertoken,
                            GlobalProperties.cProjectID,
                            GlobalProperties.cDBConn);
                        break;

                    case JournalModes.Group:
                        j = new serverlib.Journal.GroupJournal(GlobalProperties.cUsertoken,
                            GlobalProperties.cGroupID,
                            GlobalProperties.cDBConn);
                        break;

                    case JournalModes.Site:
                        j = new serverlib.Journal.SiteJournal(GlobalProperties.cUsertoken,
                            GlobalProperties.cSiteID,
                            GlobalProperties.cDBConn);
                        break;

                    default:
                        throw new Exception("Invalid journal mode.");
                }

                ViewState["CtrlUserJournal_cJournal"] = j;
                return j;
            }
        }
        set
        {
            ViewState["CtrlUserJournal_cJournal"] = value;
        }
    }

    #endregion

    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // Caps the badge text at four digits: a count of 12345 shows "9999+". Page_Load runs on
        // every request, so the journal is built here at the latest.
        lblShowJournal.Text = (cJournal.Count < 10000) ? cJournal.Count.ToString() : "9999+";

        // Clicking a visible button in the browser clicks the matching hidden control, located by
        // its rendered ClientID.
        btnShowJournal.OnClientClick = "document.getElementById('" + btnShowJournal_hid.ClientID + "').click();";
        btnJournalClose.OnClientClick = "document.getElementById('" + btnJournalCancel_hid.ClientID + "').click();";

        // Without a server-side head element, Header is null. The stylesheet is then skipped, but
        // the count and client scripts above are already set.
        if (Page.Header == null)
            return;

        HtmlLink l = new HtmlLink();
        l.Attributes["type"] = "text/css";
        l.Attributes["rel"] = "stylesheet";
        l.Href = "~/includes/CtrlUserJournal.css";
        Page.Header.Controls.Add(l);
    }

    protected void btnShowJournal_Click(object sender, EventArgs e)
    {
        // The change handler is called directly so that the popup opens and the grid is bound in
        // the same request.
        tcJournalTabs.ActiveTab = tpPrivateEntries;
        tcJournalTabs_ActiveTabChanged(tcJournalTabs, EventArgs.Empty);
    }

    protected void btnJournalClose_Click(object sender, EventArgs e)
    {
        mpeJournal.Hide();
    }

    protected void tcJournalTabs_ActiveTabChanged(object sender, EventArgs e)
    {
        // Every tab switch returns from the detail panel to the tab view first.
        tcJournalTabs.Visible = true;
        pnlEntriesView.Visible = false;
        mpeJournal.Show();

        if (tcJournalTabs.ActiveTab == tpPrivateEntries)
        {
            BindPrivateGrid();
        }
        else if (tcJournalTabs.ActiveTab == tpAddEntry)
        {
            // The text is parsed back by DateTime.Parse in btnAddEntry_Click, so a new entry
            // carries the time this tab was opened, not the time it was submitted.
            lblAddEntryDate2.Text = DateTime.Now.ToString();
            txtAddEntrySum.Text = String.Empty;
            txtAddEntryText.Text = String.Empty;
            // Restores the public/private choice saved by the last add.
            chkAddEntryPublic.Checked = UserPrefIsPublic;
        }
        else
        {
            //Upon first Show() this is called and nothing is clicked, so this else is necessary.
            mpeJournal.Hide();
        }
    }

    private void BindPrivateGrid()
    {
        serverlib.Journal.JournalBase j = cJournal;

        // Sorting before binding means grid paging walks entries newest first.
        j.Sort(serverlib.Journal.SortModes.EntryDate, serverlib.Journal.SortDirections.DESC);
        gvPrivateEntries.DataSource = j;

        gvPrivateEntries.DataBind();
        // With an empty journal the grid is hidden and the "none" label shows instead.
        gvPrivateEntries.Visible = (gvPrivateEntries.Rows.Count > 0);
        lblPrivateEntriesNone.Visible = (gvPrivateEntries.Rows.Count < 1);

        // Refreshes the page badge after adds, edits and deletes, using the same cap as Page_Load.
        lblShowJournal.Text = (j.Count < 10000) ? j.Count.ToString() : "9999+";
    }

    protected void btnAddEntry_Click(object sender, EventArgs e)
    {
        serverlib.Journal.JournalBase j = cJournal;

        // Adds the entry to the cached journal in memory; SaveJournal on the next line persists
        // it.
        j.Add(DateTime.Parse(lblAddEntryDate2.Text), txtAddEntrySum.Text, txtAddEntryText.Text, 
            chkAddEntryPublic.Checked);

        j.SaveJournal(GlobalProperties.cDBConn);

        // Saves the checkbox state so the next add form starts with the same choice.
        UserPrefIsPublic = chkAddEntryPublic.Checked;

        tcJournalTabs.ActiveTab = tpPrivateEntries;
        tcJournalTabs_ActiveTabChanged(tcJournalTabs, EventArgs.Empty);
    }

    protected void gvPrivateEntries_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // GridView paging needs an explicit rebind, and Show() keeps the popup open afterwards.
        gvPrivateEntries.PageIndex = e.NewPageIndex;
        BindPrivateGrid();
        mpeJournal.Show();
    }

    protected void gvPrivateEntries_SelectedIndexChanged(object sender, EventArgs e)
    {
        tcJournalTabs.Visible = false;
        pnlEntriesView.Visible = true;

        // The grid's data key must be an int entry id. IndexOf turns that id into a position in
        // the journal list.
        int selectedId = (int)gvPrivateEntries.SelectedDataKey.Value;
        serverlib.Journal.JournalEntry je = null;
        serverlib.Journal.JournalBase j = cJournal;

        je = j[j.IndexOf(selectedId)];

        // The author is shown only for public entries. The name is HTML-encoded because the label
        // text is emitted as markup together with the appended <br />.
        if (je.IsPublic)
        {
            lblEntriesViewUser.Text = "Entered By: " + HttpUtility.HtmlEncode(serverlib.Users.UtilityFunctions.GetUserNameFromId(je.UserId)) + "<br />";
        }
        lblEntriesViewUser.Visible = je.IsPublic;
            
        lblEntriesViewDate.Text = "Date: " + je.EntryDate.ToString();
        txtEntriesViewSum.Text = je.EntrySummary;
        txtEntriesViewText.Text = je.EntryText;
        chkEntriesViewPublic.Checked = je.IsPublic;

        // For entries that cannot be edited, the fields become read-only and the delete and save
        // buttons are hidden.
        txtEntriesViewSum.ReadOnly = !je.IsEditable;
        txtEntriesViewText.ReadOnly = !je.IsEditable;
        chkEntriesViewPublic.Enabled = je.IsEditable;

        btnEntriesViewDelete.Visible = je.IsEditable;
        btnEntriesViewSave.Visible = je.IsEditable;
            
        mpeJournal.Show();
    }

    protected void btnEntriesViewCancel_Click(object sender, EventArgs e)
    {
        pnlEntriesView.Visible = false;
        tcJournalTabs.Visible = true;
        mpeJournal.Show();
    }

    protected void btnEntriesViewSave_Click(object sender, EventArgs e)
    {
        // Depends on the grid selection made in gvPrivateEntries_SelectedIndexChanged still being
        // present on this postback.
        int selectedId = (int)gvPrivateEntries.SelectedDataKey.Value;
        serverlib.Journal.JournalEntry je = null;
        serverlib.Journal.JournalBase j = cJournal;
        je = j[j.IndexOf(selectedId)];

        // An entry that cannot be edited is left unchanged, and only the popup is kept open.
        if (!je.IsEditable)
        {
            mpeJournal.Show();
            return;
        }

        je.EntrySummary = txtEntriesViewSum.Text;
        je.EntryText = txtEntriesViewText.Text;
        je.IsPublic = chkEntriesViewPublic.Checked;

        j.SaveJournal(GlobalProperties.cDBConn);

        pnlEntriesView.Visible = false;
        tcJournalTabs.Visible = true;
        BindPrivateGrid();
        mpeJournal.Show();
        return;
    }
    protected void btnEntriesViewDelete_Click(object sender, EventArgs e)
    {
        int selectedId = (int)gvPrivateEntries.SelectedDataKey.Value;
        serverlib.Journal.JournalBase j = cJournal;
        // The position is looked up once and used for both the edit check and the removal.
        int index = j.IndexOf(selectedId);

        if (!j[index].IsEditable)
        {
            mpeJournal.Show();
            return;
        }

        // Removes the entry from the in-memory list; SaveJournal then writes the shortened
        // journal.
        j.RemoveAt(index);

        j.SaveJournal(GlobalProperties.cDBConn);

        pnlEntriesView.Visible = false;
        tcJournalTabs.Visible = true;
        BindPrivateGrid();
        mpeJournal.Show();
        return;
    }
    
}
