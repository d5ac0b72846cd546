/*
 * Edits MTBF component entries either for one kiosk or, as a macro, for every kiosk in a site,
 * group or project, with the page mode from GlobalProperties choosing the branch in almost every
 * handler. In kiosk mode the grid shows components read from the server library, adds and edits
 * are written through UpdateMTBFComp, and replace and delete recompute the kiosk's MTBF warning
 * and error failures, which can mail notification recipients. In site, group and project modes,
 * added components live only in view state as vAddComp items keyed by fresh Guids. Nothing is
 * stored for them until the apply macro writes each pending item to every kiosk in the chosen id
 * list. The kiosk id lists are loaded once on the first request and kept in view state. Times are
 * kept as seconds and shown in the largest whole unit that fits.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using serverlib;
using serverlib.MTBF;
using MTBF = serverlib.MTBF;
using Projects = serverlib.Projects;
using Groups = serverlib.Groups;
using AjaxControlToolkit;
using FenmeVan;
using System.Net.Mail;
using System.Data;
using System.Data.Odbc;
using System.Text.RegularExpressions;
using serverlib.Kiosks.Notifications;
using System.Net.Configuration;
using System.Net.Security;

public partial class MTBFKioskComponents : System.Web.UI.Page
{
    /// <summary>
    /// Initial text of the warning and error time boxes when the add view opens, so both thresholds
    /// start at zero.
    /// </summary>
    private const string ZeroStr = "0";

    #region page properties
    private List<MTBF_Kiosk_Comp> kCompsToApply
    {
        get
        {
            object tmpKCompList = ViewState["MTBFKioskCompList_cache"];
            if (tmpKCompList != null && tmpKCompList is List<MTBF_Kiosk_Comp>)
                return tmpKCompList as List<MTBF_Kiosk_Comp>;
            else
                return null;
        }
        set
        {
            ViewState["MTBFKioskCompList_cache"] = value;
        }
    }

    /// <summary>
    /// Pending components for the site, group or project macro, kept across postbacks. Reads as
    /// null until the first add creates the list in SaveKioskComptoGrid, and any value of another
    /// type under the same key also reads as null.
    /// </summary>
    private List<vAddComp> vkCompsToApply
    {
        get
        {
            object tmpKCompList = ViewState["vMTBFKioskCompList_cache"];
            if (tmpKCompList != null && tmpKCompList is List<vAddComp>)
                return tmpKCompList as List<vAddComp>;
            else
                return null;
        }
        set
        {
            ViewState["vMTBFKioskCompList_cache"] = value;
        }
    }

    /// <summary>
    /// A component waiting to be applied to many kiosks. CompId is a new Guid per add so grid rows
    /// can be matched back to list items, NameId is the value chosen in the MTBF name dropdown, and
    /// both times are in seconds.
    /// </summary>
    protected class vAddComp
    {
        public Guid CompId { get; set; }
        public string Name { get; set; }
        public int NameId { get; set; }
        public long CurrentTime { get; set; }
        public long WarnTime { get; set; }
        public long ErrTime { get; set; }
        public string Description { get; set; }
        public string Serial { get; set; }
        public bool ClientManaged { get; set; }
    }

    /// <summary>
    /// The component being added or edited in kiosk mode; it is set to null after a save, on
    /// cancel, or when a load fails.
    /// </summary>
    private MTBF_Kiosk_Comp KioskComp
    {
        get
        {
            object tmpKComp = ViewState["MTBFKioskComp_cache"];
            if (tmpKComp != null && tmpKComp is MTBF_Kiosk_Comp)
                return tmpKComp as MTBF_Kiosk_Comp;
            else
                return null;
        }
        set
        {
            ViewState["MTBFKioskComp_cache"] = value;
        }
    }

    /// <summary>
    /// In macro modes, the item being filled by the add view or shown in the edit view.
    /// </summary>
    private vAddComp vKioskComp
    {
        get
        {
            object tmpKComp = ViewState["vMTBFKioskComp_cache"];
            if (tmpKComp != null && tmpKComp is vAddComp)
                return tmpKComp as vAddComp;
            else
                return null;
        }
        set
        {
            ViewState["vMTBFKioskComp_cache"] = value;
        }
    }

    /// <summary>
    /// Kiosk ids for the current site, group or project. Page_Load sets both this and NewKIDS to
    /// empty arrays first, so kiosk mode, which never loads them, still has non-null arrays.
    /// </summary>
    private int[] AllKIDS
    {
        get
        {
            object tmpKIDList = ViewState["MTBFAllKIDS_cache"];
            if (tmpKIDList != null && tmpKIDList is int[])
                return tmpKIDList as int[];
            else
                return null;
        }
        set
        {
            ViewState["MTBFAllKIDS_cache"] = value;
        }
    }

    /// <summary>
    /// Ids from the mode's "SansMTBFEntries" lookup; used instead of AllKIDS when the new-only box
    /// is checked.
    /// </summary>
    private int[] NewKIDS
    {
        get
        {
            object tmpKIDList = ViewState["MTBFNewKIDS_cache"];
            if (tmpKIDList != null && tmpKIDList is int[])
                return tmpKIDList as int[];
            else
                return null;
        }
        set
        {
            ViewState["MTBFNewKIDS_cache"] = value;
        }
    }
    #endregion

    #region page methods

    /// <summary>
    /// Does all setup on the first request only. On postbacks nothing here runs, and the id lists
    /// and pending components come back from view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.htpHeaderText.Text = "<div class='desc'>Edit MTBF component for kiosks.</div>";
            MacroMessage.ForeColor = System.Drawing.Color.Red;

            AllKIDS = new int[0];
            NewKIDS = new int[0];
            chkNewOnly.Checked = true;

            lbl_titledetail.Text = GlobalProperties.GetKioskHeaderString();

            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Site:
                    AllKIDS = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(GlobalProperties.cSiteID, false, GlobalProperties.cDBConn);
                    NewKIDS = serverlib.MTBF.Site.UtilityFunctions.GetActiveKioskIdsForSiteIdSansMTBFEntries(GlobalProperties.cSiteID, GlobalProperties.cDBConn);
                    break;
                case GlobalProperties.PageModes.Group:
                    // The cast yields null if the master page is not a lornetix, and the next call
                    // would then throw NullReferenceException.
                    lornetix kMaster = this.Master as lornetix;
                    kMaster.SwitchleftNav_group();
                    AllKIDS = Groups.UtilityFunctions.GetKioskIdsForGroupId(GlobalProperties.cGroupID, false, GlobalProperties.cDBConn);
                    NewKIDS = serverlib.MTBF.Group.UtilityFunctions.GetActiveKioskIdsForGroupIdSansMTBFEntries(GlobalProperties.cGroupID, GlobalProperties.cDBConn);
                    break;
                case GlobalProperties.PageModes.Project:
                    AllKIDS = Projects.UtilityFunctions.GetKioskIdsForProjId(GlobalProperties.cProjectID, false, GlobalProperties.cDBConn);
                    NewKIDS = serverlib.MTBF.Project.UtilityFunctions.GetActiveKioskIdsForProjIdSansMTBFEntries(GlobalProperties.cProjectID, GlobalProperties.cDBConn);
                    break;
                // Kiosk mode hides the macro controls and shows the serial fields and the grid's
                // Serial column, which is found by its header text.
                case GlobalProperties.PageModes.Kiosk:
                    btnApplyMacro.Visible = false;
                    chkNewOnly.Visible = false;
                    trSerial.Visible = trESerial.Visible = true;
                    foreach (DataControlField dc in gvMTBFCompList.Columns)
                    {
                        if (dc.HeaderText == "Serial")
                            dc.Visible = true;
                    }
                    break;
            }
            // Builds the count note, e.g. site mode with 3 new of 10 kiosks gives "(3 of 10
            // kiosks)". Replace is hidden here because ReplaceEntry works on the single current
            // kiosk, and the mode name is appended to the apply button text, e.g. "site".
            if (GlobalProperties.cPageMode != GlobalProperties.PageModes.Kiosk)
            {
                string str = "Note: This macro utility will make mass-changes to all kiosks in this " + GlobalProperties.cPageMode.ToString().ToLower() + " (" + NewKIDS.Length + " of " + AllKIDS.Length + " kiosks). If you would rather edit settings for an individual kiosk, select that kiosk and enter the Edit Kiosk MTBF Components.";
                MacroMessage.Text = str;
                btnReplaceComp.Visible = false;
                btnApplyMacro.Text += GlobalProperties.cPageMode.ToString().ToLower();
            }
            // In macro modes the pending list is still null at this point, so the grid binds
            // empty.
            BindKioskCompsList();
        }
    }

    /// <summary>
    /// Flips the header checkbox and then copies its new state to every row checkbox, so each click
    /// toggles select-all on and off.
    /// </summary>
    protected void btnSelAllComps_Click(object sender, EventArgs e)
    {
        CheckBox chk = (CheckBox)gvMTBFCompList.HeaderRow.FindControl("chkSelAllComps");
        chk.Checked = !chk.Checked;
        for (int i = 0; i < gvMTBFCompList.Rows.Count; i++)
        {
            CheckBox tmpChk = (CheckBox)gvMTBFCompList.Rows[i].FindControl("chkSelComp");
            tmpChk.Checked = chk.Checked;
        }
    }

    /// <summary>
    /// For each checked row, passes the row's hfID value as an integer entry id to ReplaceEntry for
    /// the current kiosk. The grid is rebound before the status recheck, which reads the components
    /// again from the server.
    /// </summary>
    protected void btnReplaceComp_Click(object sender, EventArgs e)
    {
        HiddenField tmpHF;
        for (int i = 0; i < gvMTBFCompList.Rows.Count; i++)
        {
            CheckBox tmpChk = (CheckBox)gvMTBFCompList.Rows[i].FindControl("chkSelComp");
            if (tmpChk.Checked)
            {
                tmpHF = (HiddenField)gvMTBFCompList.Rows[i].FindControl("hfID");
                MTBF.Kiosk.ReplaceEntry(Convert.ToInt32(tmpHF.Value), GlobalProperties.cDBConn, GlobalProperties.cUsertoken, GlobalProperties.cKioskID);
            }
        }
        BindKioskCompsList();
        GlobalProperties.AddStartupAlert(this, "MTBF Component(s) replaced successfully.");
        ReEvaluateCurrentStatus();
    }

    /// <summary>
    /// EditComp loads one row into the edit view. In macro modes the command argument is the
    /// pending item's Guid; in kiosk mode it is the integer component id.
    /// </summary>
    protected void gvMTBFCompList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "EditComp")
        {
            int id;
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Site:
                case GlobalProperties.PageModes.Group:
                case GlobalProperties.PageModes.Project:
                    Guid tmpGuid = new Guid(e.CommandArgument.ToString());
                    vKioskComp = vkCompsToApply.Find(vc => vc.CompId.Equals(tmpGuid));
                    hfID.Value = tmpGuid.ToString();
                    lblECompName.Text = vKioskComp.Name;
                    txtECompDesc.Text = vKioskComp.Description;
                    txtESerial.Text = vKioskComp.Serial;
                    chkEClientManaged.Checked = vKioskComp.ClientManaged;
                    // Calling the checked-changed handler directly makes the description and
                    // serial boxes read-only exactly when the loaded component is client managed.
                    chkClientManaged_CheckedChanged(chkEClientManaged, EventArgs.Empty);
                    SetupTimeEditFields(txtEWarnIncr, ddlEWarnIncr, vKioskComp.WarnTime);
                    SetupTimeEditFields(txtEErrIncr, ddlEErrIncr, vKioskComp.ErrTime);
                    break;
                case GlobalProperties.PageModes.Kiosk:
                    id = Convert.ToInt32(e.CommandArgument);
                    KioskComp = MTBF_Kiosk_Comp.GetById(id, GlobalProperties.cDBConn);
                    // Rejects a missing record, or one whose CompId differs from the requested id,
                    // so the edit view never shows a different component; the page stays on the
                    // list view.
                    if (KioskComp == null || id != KioskComp.CompId)
                    {
                        KioskComp = null;
                        GlobalProperties.AddStartupAlert(this, "Kiosk Component failed to load.");
                        return;
                    }
                    hfID.Value = KioskComp.CompId.ToString();
                    lblECompName.Text = KioskComp.Name;
                    txtECompDesc.Text = KioskComp.Description;
                    txtESerial.Text = KioskComp.Serial;
                    chkEClientManaged.Checked = KioskComp.ClientManaged;
                    chkClientManaged_CheckedChanged(chkEClientManaged, EventArgs.Empty);
                    SetupTimeEditFields(txtEWarnIncr, ddlEWarnIncr, KioskComp.WarnTime);
                    SetupTimeEditFields(txtEErrIncr, ddlEErrIncr, KioskComp.ErrTime);
                    break;
            }
            mvMain.SetActiveView(vwEditKioskComp);
        }
    }

    /// <summary>
    /// Shows a seconds value in the largest whole unit. 7200 s gives 0.083 days (not whole) and
    /// then 2 hours, so "2" with Hours; 90 s gives 1.5 minutes (not whole), so "90" with Seconds; 0
    /// and 86400 both land on Days, as "0" and "1".
    /// </summary>
    private void SetupTimeEditFields(TextBox tb, DropDownList ddl, long seconds)
    {
        TimeSpan ts = TimeSpan.FromSeconds(seconds);
        BindTimeIncrDropDown(ddl);
        // BindTimeIncrDropDown preselects Hours; clearing it first leaves only one selected item,
        // because a DropDownList with several selected items throws when rendered.
        ddl.Items[1].Selected = false;
        if (ts.TotalDays == Math.Truncate(ts.TotalDays))
        {
            tb.Text = ts.TotalDays.ToString();
            ddl.Items[0].Selected = true;
        }
        else if (ts.TotalHours == Math.Truncate(ts.TotalHours))
        {
            tb.Text = ts.TotalHours.ToString();
            ddl.Items[1].Selected = true;
        }
        else if (ts.TotalMinutes == Math.Truncate(ts.TotalMinutes))
        {
            tb.Text = ts.TotalMinutes.ToString();
            ddl.Items[2].Selected = true;
        }
        else
        {
            tb.Text = seconds.ToString();
            ddl.Items[3].Selected = true;
        }
    }

    /// <summary>
    /// Macro modes drop checked rows from the pending list only. Kiosk mode removes each stored
    /// entry, and the status recheck and alert run once for every checked row. The grid is rebound
    /// once at the end.
    /// </summary>
    protected void btnDeleteComp_Click(object sender, EventArgs e)
    {
        HiddenField tmpHF;
        for (int i = 0; i < gvMTBFCompList.Rows.Count; i++)
        {
            CheckBox tmpChk = (CheckBox)gvMTBFCompList.Rows[i].FindControl("chkSelComp");
            if (tmpChk.Checked)
            {
                switch (GlobalProperties.cPageMode)
                {
                    case GlobalProperties.PageModes.Site:
                    case GlobalProperties.PageModes.Group:
                    case GlobalProperties.PageModes.Project:
                        tmpHF = (HiddenField)gvMTBFCompList.Rows[i].FindControl("hfID");
                        Guid tmpGuid = new Guid(tmpHF.Value);
                        vKioskComp = vkCompsToApply.Find(vc => vc.CompId.Equals(tmpGuid));
                        // The getter hands back the list object held in view state, so removing
                        // from it changes the stored list without assigning it again.
                        vkCompsToApply.Remove(vKioskComp);
                        break;
                    case GlobalProperties.PageModes.Kiosk:
                        tmpHF = (HiddenField)gvMTBFCompList.Rows[i].FindControl("hfID");
                        MTBF.Kiosk.RemoveEntry(Convert.ToInt32(tmpHF.Value), GlobalProperties.cDBConn, GlobalProperties.cUsertoken, GlobalProperties.cKioskID);
                        ReEvaluateCurrentStatus();
                        GlobalProperties.AddStartupAlert(this, "MTBF Component(s) deleted successfully.");
                        break;
                }
            }
        }
        BindKioskCompsList();
    }

    /// <summary>
    /// Opens the add view with the name dropdown filled from the MTBF names of cSiteID in every
    /// mode. When there are no names, the inputs are disabled, save is hidden and a red notice is
    /// shown.
    /// </summary>
    protected void btnAddComp_Click(object sender, EventArgs e)
    {
        ddlMTBF.DataTextField = "Name";
        ddlMTBF.DataValueField = "NameId";
        ddlMTBF.DataSource = serverlib.MTBF.Site.GetMTBFNamesForSite(GlobalProperties.cSiteID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
        ddlMTBF.DataBind();
        if (ddlMTBF.Items.Count < 1)
        {
            ddlMTBF.Enabled = false;
            txtDesc.Enabled = false;
            txtSerial.Enabled = false;
            chkClientManaged.Enabled = false;
            txtWarnTime.Enabled = false;
            txtErrorTime.Enabled = false;
            ddlWarnIncr.Enabled = false;
            ddlErrIncr.Enabled = false;
            btnSaveAddComps.Visible = false;

            lblNoMTBFTypes.ForeColor = System.Drawing.Color.Red;
            lblNoMTBFTypes.Visible = true;
        }
        txtDesc.Text = string.Empty;
        txtSerial.Text = "";
        chkClientManaged.Checked = false;
        // Unchecked here, so the description and serial boxes become editable.
        chkClientManaged_CheckedChanged(chkClientManaged, EventArgs.Empty);
        txtWarnTime.Text = ZeroStr;
        BindTimeIncrDropDown(ddlWarnIncr);
        txtErrorTime.Text = ZeroStr;
        BindTimeIncrDropDown(ddlErrIncr);
        // Gives the save handler a fresh holder of the right type for the mode.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Group:
            case GlobalProperties.PageModes.Project:
            case GlobalProperties.PageModes.Site:
                vKioskComp = new vAddComp();
                break;
            case GlobalProperties.PageModes.Kiosk:
                KioskComp = new MTBF_Kiosk_Comp();
                break;
        }
        mvMain.SetActiveView(vwAddKioskComp);
    }

    /// <summary>
    /// The item order Days, Hours, Minutes, Seconds is relied on by index in SetupTimeEditFields,
    /// and the values d, h, m and s are relied on by GetSecondsFromIncr. Hours is the default.
    /// </summary>
    private void BindTimeIncrDropDown(DropDownList ddl)
    {
        ddl.Items.Clear();
        ListItem li = new ListItem("Days", "d");
        ddl.Items.Add(li);
        li = new ListItem("Hours", "h");
        ddl.Items.Add(li);
        li = new ListItem("Minutes", "m");
        ddl.Items.Add(li);
        li = new ListItem("Seconds", "s");
        ddl.Items.Add(li);
        ddl.Items[1].Selected = true;
    }

    /// <summary>
    /// Drops the kiosk-mode holder and returns to the list without writing anything.
    /// </summary>
    protected void btnCancelEditComps_Click(object sender, EventArgs e)
    {
        KioskComp = null;
        mvMain.SetActiveView(vwCompList);
    }

    /// <summary>
    /// Macro modes only add the filled item to the pending list; kiosk mode stores it under the
    /// dropdown's name id. The alert appears only in kiosk mode because macro adds are not stored
    /// until the macro runs.
    /// </summary>
    protected void btnSaveAddComps_Click(object sender, EventArgs e)
    {
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
            case GlobalProperties.PageModes.Group:
            case GlobalProperties.PageModes.Project:
                vKioskComp.Description = txtDesc.Text;
                vKioskComp.Serial = txtSerial.Text;
                vKioskComp.ClientManaged = chkClientManaged.Checked;
                vKioskComp.WarnTime = GetSecondsFromIncr(ddlWarnIncr, txtWarnTime);
                vKioskComp.ErrTime = GetSecondsFromIncr(ddlErrIncr, txtErrorTime);
                SaveKioskComptoGrid();
                break;
            case GlobalProperties.PageModes.Kiosk:
                KioskComp.Description = txtDesc.Text;
                KioskComp.Serial = txtSerial.Text;
                KioskComp.ClientManaged = chkClientManaged.Checked;
                KioskComp.WarnTime = GetSecondsFromIncr(ddlWarnIncr, txtWarnTime);
                KioskComp.ErrTime = GetSecondsFromIncr(ddlErrIncr, txtErrorTime);

                serverlib.MTBF.Kiosk.UpdateMTBFComp(GlobalProperties.cKioskID, GlobalProperties.cDBConn, Convert.ToInt32(ddlMTBF.SelectedValue), KioskComp, GlobalProperties.cUsertoken);
                KioskComp = null;
                break;
        }
        BindKioskCompsList();
        mvMain.SetActiveView(vwCompList);
        if (GlobalProperties.cPageMode == GlobalProperties.PageModes.Kiosk)
            GlobalProperties.AddStartupAlert(this, "MTBF Component saved successfully.");
    }

    /// <summary>
    /// Each add gets a new Guid, so two adds with the same MTBF name remain separate rows. The
    /// holder is cleared so the next add starts fresh.
    /// </summary>
    private void SaveKioskComptoGrid()
    {
        // Assigning stores the new list in view state, and the Add below goes through the getter
        // to that same list.
        if (vkCompsToApply == null)
            vkCompsToApply = new List<vAddComp>();
        vKioskComp.Name = ddlMTBF.SelectedItem.Text;
        vKioskComp.NameId = Convert.ToInt32(ddlMTBF.SelectedValue);
        vKioskComp.CompId = Guid.NewGuid();
        vkCompsToApply.Add(vKioskComp);
        vKioskComp = null;
    }

    /// <summary>
    /// Macro modes bind the pending list, and a null list shows an empty grid; kiosk mode reads the
    /// components from the server on every bind.
    /// </summary>
    private void BindKioskCompsList()
    {
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
            case GlobalProperties.PageModes.Group:
            case GlobalProperties.PageModes.Project:
                gvMTBFCompList.DataSource = vkCompsToApply;
                break;
            case GlobalProperties.PageModes.Kiosk:
                MTBF_Kiosk_Comp[] kcomps = serverlib.MTBF.Kiosk.GetMTBFComponents(GlobalProperties.cKioskID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                gvMTBFCompList.DataSource = kcomps;
                break;
        }
        gvMTBFCompList.DataBind();
    }

    /// <summary>
    /// Turns a number and a unit into seconds. Text that is not a whole number counts as 0; e.g.
    /// "3" with "h" gives 10800 and "2" with "d" gives 172800. A negative number passes the limit
    /// checks and is multiplied, so "-1" with "m" gives -60.
    /// </summary>
    private long GetSecondsFromIncr(DropDownList ddl, TextBox tb)
    {
        long seconds;
        if (!Int64.TryParse(tb.Text, out seconds))
            seconds = 0;

        switch (ddl.SelectedValue)
        {
            case "s":
                break;
            case "m":
                // Comparing with MaxValue / 60 before multiplying keeps the product from
                // overflowing; anything above about 1.5e17 minutes becomes Int64.MaxValue.
                if (seconds <= Int64.MaxValue / 60L)
                    seconds *= 60;
                else
                    seconds = Int64.MaxValue;
                break;
            case "h":
                if (seconds <= Int64.MaxValue / 3600)
                    seconds *= 3600;
                else
                    seconds = Int64.MaxValue;
                break;
            case "d":
                if (seconds <= Int64.MaxValue / 86400L)
                    seconds *= 86400;
                else
                    seconds = Int64.MaxValue;
                break;
        }
        return seconds;
    }

    /// <summary>
    /// Macro modes update the pending item in memory only. Kiosk mode stores the component, finding
    /// its name id by looking up the component's Name among the site's MTBF names, since the edit
    /// view has no name dropdown.
    /// </summary>
    protected void btnSaveEditComps_Click(object sender, EventArgs e)
    {
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
            case GlobalProperties.PageModes.Group:
            case GlobalProperties.PageModes.Project:
                vKioskComp.Description = txtECompDesc.Text;
                vKioskComp.Serial = txtESerial.Text;
                vKioskComp.ClientManaged = chkEClientManaged.Checked;
                vKioskComp.WarnTime = GetSecondsFromIncr(ddlEWarnIncr, txtEWarnIncr);
                vKioskComp.ErrTime = GetSecondsFromIncr(ddlEErrIncr, txtEErrIncr);
                break;
            case GlobalProperties.PageModes.Kiosk:
                KioskComp.Description = txtECompDesc.Text;
                KioskComp.Serial = txtESerial.Text;
                KioskComp.ClientManaged = chkEClientManaged.Checked;
                KioskComp.WarnTime = GetSecondsFromIncr(ddlEWarnIncr, txtEWarnIncr);
                KioskComp.ErrTime = GetSecondsFromIncr(ddlEErrIncr, txtEErrIncr);

                // A null lookup result throws NullReferenceException, and a result with no NameId
                // throws InvalidOperationException from .Value.
                serverlib.MTBF.Kiosk.UpdateMTBFComp(GlobalProperties.cKioskID, GlobalProperties.cDBConn, serverlib.MTBF.Site.GetMTBFNameFromName(GlobalProperties.cSiteID, KioskComp.Name, GlobalProperties.cDBConn, GlobalProperties.cUsertoken).NameId.Value, KioskComp, GlobalProperties.cUsertoken);
                GlobalProperties.AddStartupAlert(this, "MTBF Component saved successfully.");
                break;
        }
        BindKioskCompsList();
        mvMain.SetActiveView(vwCompList);
    }

    /// <summary>
    /// Sets the kiosk's MTBF failures from its components (one past its warning or error time) and
    /// saves them; when that changes the kiosk's status, the notification recipients are mailed.
    /// </summary>
    private void ReEvaluateCurrentStatus()
    {
        bool warn = false, err = false;
        // A threshold counts only when it is above zero, so 0 switches it off, and the current
        // time must exceed it. For example, WarnTime 100 and CurrentTime 150 set warn, while
        // ErrTime 0 never sets err.
        foreach (MTBF_Kiosk_Comp comp in MTBF.Kiosk.GetMTBFComponents(GlobalProperties.cKioskID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken))
        {
            warn |= comp.WarnTime > 0 && comp.CurrentTime > comp.WarnTime;
            err |= comp.ErrTime > 0 && comp.CurrentTime > comp.ErrTime;
        }

        // This cast throws InvalidCastException unless the shared connection is an OdbcConnection.
        OdbcConnection conn = (OdbcConnection)GlobalProperties.cDBConn;
        DatabaseTypes dbType = (DatabaseTypes)serverlib.Database.Settings.DataBaseType;
        FailTypeCollection ftc = new FailTypeCollection(GlobalProperties.cKioskID);
        ftc.Load(ref conn, dbType);
        // Each failure is cleared and then added back only if its flag is set, so the saved
        // collection matches the current flags, whether they were raised or dropped.
        ftc.ClearFailure(FailTypeIDs.MTBFDeviceWarning);
        if (warn)
            ftc.AddFailure(FailTypeIDs.MTBFDeviceWarning);
        ftc.ClearFailure(FailTypeIDs.MTBFDeviceError);
        if (err)
            ftc.AddFailure(FailTypeIDs.MTBFDeviceError);

        KioskStatuses oldStatus, newStatus;
        FailTypeIDs[] cleared;
        // Mail is considered only when Save returns true, and SendKioskStatusEmail also returns
        // early when the mapped statuses are equal.
        if (ftc.Save(ref conn, dbType, out oldStatus, out newStatus, out cleared))
            SendKioskStatusEmail(GlobalProperties.cKioskID, getFailStatusfromStatus(oldStatus), getFailStatusfromStatus(newStatus), conn);
    }

    /// <summary>
    /// Any KioskStatuses value other than Good, Warning or Error maps to the error status.
    /// </summary>
    private serverlib.FailureMgr.FailStatusType getFailStatusfromStatus(KioskStatuses inp)
    {
        switch (inp)
        {
            case KioskStatuses.Good:
                return serverlib.FailureMgr.FailStatusType.StatusKioskNormal;
            case KioskStatuses.Warning:
                return serverlib.FailureMgr.FailStatusType.StatusKioskWarning;
            case KioskStatuses.Error:
                return serverlib.FailureMgr.FailStatusType.StatusKioskError;
            default:
                return serverlib.FailureMgr.FailStatusType.StatusKioskError;
        }
    }

    /// <summary>
    /// Writes every pending component to each target kiosk: each grid row's Guid finds its item,
    /// which is copied into a new MTBF_Kiosk_Comp and stored with the item's NameId. That is rows
    /// times kiosks calls, e.g. 2 components and 5 kiosks give 10. The pending list stays as it was
    /// afterwards.
    /// </summary>
    protected void btnApplyMacro_Click(object sender, EventArgs e)
    {
        HiddenField tmpHF;
        MTBF_Kiosk_Comp tmpComp;
        int[] KLst;
        // The new-only box chooses between the two id lists loaded in Page_Load.
        if (chkNewOnly.Checked)
            KLst = NewKIDS;
        else
            KLst = AllKIDS;

        for (int i = 0; i < gvMTBFCompList.Rows.Count; i++)
        {
            tmpHF = (HiddenField)gvMTBFCompList.Rows[i].FindControl("hfID");
            Guid tmpGuid = new Guid(tmpHF.Value);
            vKioskComp = vkCompsToApply.Find(vc => vc.CompId.Equals(tmpGuid));
            tmpComp = new MTBF_Kiosk_Comp();
            tmpComp.Description = vKioskComp.Description;
            tmpComp.Serial = vKioskComp.Serial;
            tmpComp.ClientManaged = vKioskComp.ClientManaged;
            tmpComp.WarnTime = vKioskComp.WarnTime;
            tmpComp.ErrTime = vKioskComp.ErrTime;

            // Kiosk "cluster" apply
            if (GlobalProperties.cPageMode == GlobalProperties.PageModes.Kiosk)
            {
                // kiosk mode (1 kiosk modified only)
                serverlib.MTBF.Kiosk.UpdateMTBFComp(GlobalProperties.cKioskID,
                    GlobalProperties.cDBConn,
                                Convert.ToInt32(ddlMTBF.SelectedValue),
                                KioskComp,
                                GlobalProperties.cUsertoken);
            }
            else
            {
                foreach (int CurKID in KLst)
                {
                    serverlib.MTBF.Kiosk.UpdateMTBFComp(CurKID,
                        GlobalProperties.cDBConn,
                                    vKioskComp.NameId,
                                    tmpComp,
                                    GlobalProperties.cUsertoken);
                }
            }
        }
        GlobalProperties.AddStartupAlert(this, "MTBF Component(s) applied successfully.");
        BindKioskCompsList();
    }

    /// <summary>
    /// Rebuilds the note with the count for the current choice, e.g. unchecked with 10 kiosks shows
    /// "(10 of 10 kiosks)".
    /// </summary>
    protected void chkNewOnly_Changed(object sender, EventArgs e)
    {
        string tmpMessage = "Note: This macro utility will make mass-changes to all kiosks in this " + GlobalProperties.cPageMode.ToString().ToLower() + " (" + (chkNewOnly.Checked ? NewKIDS.Length : AllKIDS.Length) + " of " + AllKIDS.Length + " kiosks). If you would rather edit settings for an individual kiosk, select that kiosk and enter the Edit Kiosk MTBF Components.";

        MacroMessage.Text = tmpMessage;
    }

    /// <summary>
    /// Loads kiosk, project and site settings in a chain of ids, then builds a long HTML body and a
    /// short plain body. Each recipient gets one mail if any of its rules asks for status changes;
    /// the short body goes out with the boolean after the SMTP server set to false, and the HTML
    /// body with it set to true.
    /// </summary>
    static private void SendKioskStatusEmail(int KID, serverlib.FailureMgr.FailStatusType OldStatus, serverlib.FailureMgr.FailStatusType NewStatus, IDbConnection conn)
    {
        if (OldStatus == NewStatus)
            return;

        Dictionary<string, List<EmailNotifyRule>> rDict = null;
        serverlib.Sites.SiteSettings ss = null;
        serverlib.Projects.ProjectSettings ps = null;
        serverlib.Kiosks.KioskSettings ks = null;

        string email_body = null;
        string email_sms_body = null;
        string email_sms_Subject = null;
        string email_Subject = null;
        try
        {
            ks = new serverlib.Kiosks.KioskSettings(KID, conn);
            ps = new serverlib.Projects.ProjectSettings(serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(ks.KioskID), conn);
            ss = new serverlib.Sites.SiteSettings(serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(ps.ProjectID), conn);

            email_body = "DormeRo Kiosk '" + ks.KioskName + " - " + ks.UnitName +
                "' in the '" + ps.ProjectName + "' project of the " + ss.SiteName + " site" +
                ((serverlib.Sites.UtilityFunctions.GetActiveSiteCount() > 1) ? " from the '" + ss.SiteName + "' site" : string.Empty) +
                " has changed status from '" + serverlib.Kiosks.UtilityFunctions.GetFailStatusDescription(OldStatus) +
                "' to '" + serverlib.Kiosks.UtilityFunctions.GetFailStatusDescription(NewStatus) + "'.<br />" +
                (string.IsNullOrEmpty(ks.KioskDescription) ? string.Empty : ("Kiosk Description: '" + ks.KioskDescription + "'<br />")) +
                "<br />The status changed due to one or more of the causes: <br />MTBF Component Changes.<br />";

            email_body += (ss.ServerUrl == null || ss.ServerUrl.Length == 0) ? string.Empty : ("<br />You can access DormeRo Server at: <a href=\"" + ss.ServerUrl + "\">" + ss.ServerUrl + "</a><br />");

            email_sms_Subject = "DormeRo Status Changed: " + ks.KioskName + " - " + ks.UnitName;
            email_sms_body = "Site: " + ss.SiteName + " Project: " + ps.ProjectName + "\r\nKiosk: " + ks.KioskName + "\r\nUnit: " + ks.UnitName +
                "\r\nKiosk status changed to: " + serverlib.Kiosks.UtilityFunctions.GetFailStatusDescription(NewStatus);

            email_Subject = "DormeRo Status Changed";

            // Recipients come back keyed by address, each with a list of rules. The rule flags are
            // OR-ed so an address with several rules still gets only one mail.
            rDict = serverlib.Kiosks.Notifications.Lists.GetNotifyItemChainForKiosk(KID, true, true, true);

            foreach (string email in rDict.Keys)
            {
                bool doNotify = false, doSms = false;

                foreach (EmailNotifyRule rule in rDict[email])
                {
                    doNotify |= rule.StatusChange;
                    doSms |= rule.SMSDevice;
                }
                if (doNotify)
                {
                    if (doSms)
                        Globals.SendEmail(email, ss.FromEmailAddress, email_Subject, email_sms_body, System.Net.Mail.MailPriority.Normal, ss.SMTPServer, false, ss.SMTPUser, ss.SMTPPass, ss.SMTPPort, ss.SMTPSsl);
                    else
                        Globals.SendEmail(email, ss.FromEmailAddress, email_sms_Subject, email_body, System.Net.Mail.MailPriority.Normal, ss.SMTPServer, true, ss.SMTPUser, ss.SMTPPass, ss.SMTPPort, ss.SMTPSsl);
                }
            }
        }
        finally
        {
            rDict = null;
            ks = null;
            ps = null;
            ss = null;
            email_body = null;
            email_sms_Subject = null;
            email_sms_body = null;
            email_Subject = null;
        }
    }

    /// <summary>
    /// Uses the sender's state to set both the add and edit client-managed boxes and the read-only
    /// state of all four description and serial boxes, so client-managed components cannot have
    /// those fields typed in.
    /// </summary>
    protected void chkClientManaged_CheckedChanged(object sender, EventArgs e)
    {
        bool cm = (sender as CheckBox).Checked;
        txtDesc.ReadOnly = txtECompDesc.ReadOnly = txtSerial.ReadOnly = txtESerial.ReadOnly = chkClientManaged.Checked = chkEClientManaged.Checked = cm;
    }
    #endregion
}
