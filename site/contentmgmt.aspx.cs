/*
 * Lets a user choose, create, edit, delete and push content revisions for one kiosk, project, site
 * or group, with the scope read from the numeric mode query string through PgMode. The chosen
 * revision id and the loaded Revision object are kept in view state as SelectedRevId and
 * SelectedRevision, and the file handlers change that object's Items in place; btnSaveRev_Click is
 * where Save is called on it. PopulateForm fills the settings tab from the id, and BindFileGrid
 * redraws the files tab from the items. The add/edit, picker and batch-path panels each hide the
 * file list and return to it through BindFileGrid. The file picker lists the local folder that
 * MappedUrlBasePath maps from the project's or site's URL base path, and only when that folder is
 * on this server.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;
using System.IO;

using serverlib.ContentUpdate;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Users.Roles;
using Infragistics.WebUI.WebDataInput;
using CS_Utility_Lib;
using serverlib.Configuration;

public partial class contentmgmt : System.Web.UI.Page
{

    /// <summary>
    /// Puts both tab link buttons back to their unselected styles. Every caller then gives the
    /// chosen tab its "_on" style and sets the matching MultiView index, 0 for settings and 1 for
    /// files, so the two always agree.
    /// </summary>
    protected void resettabs()
    {
        lb_settings.CssClass = "tab_settings";
        lb_files.CssClass = "tab_files";
    }

	/// <summary>
	/// Scope the page works on. The integer values are what the mode query string must carry, so
	/// PgMode maps mode=1 to Kiosk and mode=4 to Site, and renumbering them changes which scope a
	/// given URL opens.
	/// </summary>
	public enum PageMode
    {
        Kiosk = 1,
        Project = 2,
        Group = 3,
        Site = 4
    }

    /// <summary>
    /// Runs after all event handlers, so the row scripts and button guards match the grid as it was
    /// last bound in this request.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        // Every data-row cell except the one holding the selection checkbox gets an onclick that
        // posts the grid's "Edit$" command for that row. Clicking anywhere else on a row therefore
        // reaches gvFileList_RowEditing with that row's index, while clicking the checkbox only
        // toggles it.
        for (int i = 0; i < gvFileList.Rows.Count; i++ )
            if (gvFileList.Rows[i].RowType == DataControlRowType.DataRow)
                for (int j = 0; j < gvFileList.Rows[i].Cells.Count; j++)
                {
                    bool allowClick = true;
                    // Scans the cell's child controls for chkFileSel; one match is enough to leave
                    // the whole cell without a click handler.
                    for (int k = 0; k < gvFileList.Rows[i].Cells[j].Controls.Count;k++)
                    {
                        if (gvFileList.Rows[i].Cells[j].Controls[k].ID == "chkFileSel")
                        {
                            allowClick = false;
                            break;
                        }
                    }
                    // The true argument registers the postback for event validation, which ASP.NET
                    // only allows during Render, so this wiring cannot move into RowDataBound.
                    if(allowClick)
                        gvFileList.Rows[i].Cells[j].Attributes.Add("onclick",ClientScript.GetPostBackClientHyperlink(gvFileList,("Edit$" + gvFileList.Rows[i].RowIndex),true));
                }
        // While the '..' check is on, the save and batch-apply buttons get browser-side guards
        // that mirror the server checks in btnSaveFile_Click and
        // btnApplyBatchChangeClientPaths_Click. The batch script asks for confirmation itself, and
        // cbeApplyBatchChangeClientPaths is turned off in this case. The doubled braces are
        // string.Format escapes for the literal braces of the script.
        if (!SkipPathDotDotCheckForFiles)
        {
            btnSaveFile.OnClientClick = string.Format("if ($('#{0}').val().indexOf('..') != -1 || $('#{1}').val().indexOf('..') != -1){{ alert('Neither \\'Client Path\\' nor \\'Server Path\\' can contain \\'..\\'');return false; }}", txtFEServerPath.ClientID, txtFEClientPath.ClientID);
            btnApplyBatchChangeClientPaths.OnClientClick = string.Format("if ($('#{0}').val().indexOf('..') != -1){{ alert('\\'Path to Change to\\' cannot contain \\'..\\'');return false; }}else {{ return confirm('This will change all client paths for this revision. Are you sure you want to continue?'); }}", txtBatchChangeClientPathsNewPath.ClientID);
            cbeApplyBatchChangeClientPaths.Enabled=false;
        }
        base.Render(writer);
    }

    /// <summary>
    /// Runs on every request. PopulateForm(true) sets only the visibility of buttons and tabs from
    /// the current id, leaving field values to posted state. The first request also sets the date
    /// defaults, the header text and the revision list.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //register the external script file.
        ScriptManager sm = (ScriptManager)this.Master.FindControl("ScriptManager1");
        ScriptReference s = new ScriptReference("~/includes//scrolllongtexts.js");
        sm.Scripts.Add(s);

        // PopulateForm reads PgMode, which throws when the mode query string is missing,
        // non-numeric or not a defined PageMode, so a bad URL fails here before anything is shown.
        PopulateForm(true);
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_Contentmgmt";
        // Group mode switches the master page's left navigation to its groups view. The casts
        // throw if the master lacks these controls.
        if (this.PgMode == PageMode.Group)
        {
            // Fix lefthand mmenu
            MultiView mvleft = (MultiView)Master.FindControl("mv_leftnavigation");
            View leftview = (View)mvleft.FindControl("groupsView");
            mvleft.SetActiveView(leftview);
        }
        
        if (!IsPostBack)
        {
            // The release-date input starts at the current time and is bounded by the epoch range
            // from serverlib.Globals, the same range whose maximum PopulateForm uses for unset
            // dates.
            wdteRelDate.Date = System.DateTime.Now;
            wdteRelDate.MinValue = serverlib.Globals.GetEpochMin();
            wdteRelDate.MaxValue = serverlib.Globals.GetEpochMax();
            resettabs();
            lb_settings.CssClass = "tab_settings_on";
            this.mvCntntMgmt.ActiveViewIndex=0;
            // Sets the return link and header for the scope. Names from the database are
            // HTML-encoded because htp renders them as markup next to the bold label.
            switch (PgMode)
            {
                case PageMode.Kiosk:
                    lb_returntokioskmenu.Visible =true;
                    htp.Text=GlobalProperties.GetKioskHeaderString();
                    break;
                case PageMode.Project:
                    lb_returntoprojmenu.Visible =true;
                    htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                    // Only Project and Site modes set the delete warning text here, each naming
                    // the setting that makes a revision the default.
                    lblDeleteWarn.Text = "*Currently a default revision. To enable deleting, deactivate or remove it from the project setting \"Default Content Revision\"";
                    break;
                case PageMode.Site:
                    lb_returntositemenu.Visible =true;
                    htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                    lblDeleteWarn.Text = "*Currently a default revision. To enable deleting, deactivate or remove it from the site setting \"Default Content Revision\"";
                    break;
                case PageMode.Group:
                    lb_returntogrpmenu.Visible=true;
                    htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                    break;
                default:
                    break;
            }
            // The list is built only on the first request; later rebuilds come from the tab, save
            // and delete handlers.
            this.BindRevList();
        }
    }

    /// <summary>
    /// Rebuilds ddlSelRev from the scope's revision table, flags rows, puts the "Add New Release"
    /// entry with value -666 at index 0, and reselects SelectedRevId. Site mode lists the revisions
    /// of the group that the site belongs to, the same list Group mode shows.
    /// </summary>
    private void BindRevList()
    {
        this.ddlSelRev.Items.Clear();
        DataTable dt=null;
        // PgMode only yields the four defined values, so one of these cases always assigns dt
        // before the loop reads its rows.
        switch (PgMode)
        {
            case PageMode.Kiosk:
                dt = serverlib.ContentUpdate.UtilityFunctions.GetKioskRevListDT(GlobalProperties.cSelectedKioskID);
                break;
            case PageMode.Project:
               dt= serverlib.ContentUpdate.UtilityFunctions.GetProjectRevListDT(GlobalProperties.cProjectID);
                break;
            case PageMode.Site:
                dt=serverlib.ContentUpdate.UtilityFunctions.GetGroupRevListDT(serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID));
                break;
            case PageMode.Group:
                dt=serverlib.ContentUpdate.UtilityFunctions.GetGroupRevListDT(GlobalProperties.cGroupID);
                break;
            default:
                break;
        }
        ListItem li;
        foreach (DataRow dr in dt.Rows)
        {
            li = new ListItem(Convert.ToString(dr["DispName"]),Convert.ToString(dr["ID"]));
            // The first row (the list is still empty when it is checked) and every row with a
            // positive is_base_revision are drawn bold red with a trailing "*". For rows A, B with
            // is_base_revision 1, and C, the items read "A*", "B*" and "C".
            if (this.ddlSelRev.Items.Count < 1 || Convert.ToInt32(dr["is_base_revision"]) > 0)
            {
                li.Attributes["style"] = "font-weight: bold; color: red;";
                li.Text+="*";
            }
            this.ddlSelRev.Items.Add(li);
        }
        // Inserted after the loop, so it sits at index 0 and escapes the first-row rule.
        // EnablePushToKiosks treats index 0 as meaning this entry.
        this.ddlSelRev.Items.Insert(0, new ListItem("Add New Release", "-666"));
        // When SelectedRevId is not in the list, for example 0 before any choice or the id of a
        // revision just deleted, index 0 is chosen, which is "Add New Release". An id of -666 also
        // lands on index 0, through the match.
        if (this.ddlSelRev.Items.FindByValue(SelectedRevId.ToString()) != null)
            this.ddlSelRev.SelectedIndex = this.ddlSelRev.Items.IndexOf(this.ddlSelRev.Items.FindByValue(SelectedRevId.ToString()));
        else
            this.ddlSelRev.SelectedIndex = 0;
    }

    /// <summary>
    /// Shows the settings view and rebuilds the list. The rebuild resets the dropdown to
    /// SelectedRevId, so a choice that was not applied with btnSelRev is dropped.
    /// </summary>
    protected void lb_settings_Click(object sender, EventArgs e)
    {
        resettabs();
        lb_settings.CssClass = "tab_settings_on";
        this.mvCntntMgmt.ActiveViewIndex = 0;
        this.BindRevList();
    }

    /// <summary>
    /// Shows the files view and rebuilds the list, with the same reset of the dropdown to
    /// SelectedRevId as the settings tab.
    /// </summary>
    protected void lb_files_Click(object sender, EventArgs e)
    {
        resettabs();
        lb_files.CssClass = "tab_files_on";
        this.mvCntntMgmt.ActiveViewIndex=1;
        this.BindRevList();
    }

    /// <summary>
    /// Returns to the menu page of the current scope. Response.Redirect with one argument ends the
    /// response, so the break after it is not reached.
    /// </summary>
    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {

        switch (PgMode)
        {
            case PageMode.Kiosk:
                Response.Redirect("~/kioskmgmt.aspx");
                break;
            case PageMode.Project:
                Response.Redirect("~/projectmgmt.aspx");
                break;
            case PageMode.Site:
                Response.Redirect("~/sitemgmt.aspx");
                break;
            case PageMode.Group:
                Response.Redirect("~/groupview.aspx");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies the dropdown choice. Choosing the id already shown returns early, so values typed
    /// into the fields are not overwritten by a reload.
    /// </summary>
    protected void btnSelRev_Click(object sender, EventArgs e)
    {
        if (this.SelectedRevId == Convert.ToInt32(this.ddlSelRev.SelectedValue))
            return;

        // The new id may be -666, the new-release form, or a stored revision. PopulateForm(false)
        // then fills the fields for either case.
        SelectedRevId = Convert.ToInt32(this.ddlSelRev.SelectedValue);
        PopulateForm(false);
    }

    /// <summary>
    /// Sets the controls from SelectedRevId, which has three states: 0 shows only the dropdown,
    /// -666 shows the settings tab as an empty new-release form, and any other id shows settings
    /// and files. With IsLoad true it stops after visibility, so postbacks keep their posted
    /// values; with false it also refills the fields and the file grid.
    /// </summary>
    private void PopulateForm(bool IsLoad)
    {
        if (PgMode == PageMode.Kiosk)
        {
            // In Kiosk mode the push button is always shown; in the other modes it depends on
            // EnablePushToKiosks.
            this.btnPushToKiosks.Text = "Push to Kiosk";
            this.btnPushToKiosks.Visible = true;
            this.cbePushToKiosks.ConfirmText = "Are you sure you want to push this revision?";
        }
        else
        {
            this.btnPushToKiosks.Text = "Push to All Kiosks";
            this.btnPushToKiosks.Visible = this.EnablePushToKiosks;
            // PgMode.ToString() gives the enum name, so Project mode asks "...to all kiosks in
            // this Project?".
            this.cbePushToKiosks.ConfirmText = "Are you sure you want to push this revision\r\nto all kiosks in this " + PgMode.ToString() + "?";
        }
        // The settings tab appears for the new-release form and for stored revisions. The files
        // tab appears only for stored revisions, because -666 has no items.
        this.lb_settings.Visible = (this.SelectedRevId != 0);
        this.lb_files.Visible = (SelectedRevId != 0 && this.SelectedRevId != -666);
        bool visible = (SelectedRevId != 0 && SelectedRevId != -666);
        if (visible)
        {
            // A revision that IsReleaseDefault reports as default cannot be deleted here: the
            // delete button is hidden and lblDeleteWarn is shown instead.
            bool isNotDefault = !serverlib.ContentUpdate.UtilityFunctions.IsReleaseDefault(this.SelectedRevId, GlobalProperties.cDBConn);
            this.btnDelRev.Visible = isNotDefault;
            this.lblDeleteWarn.Visible = !isNotDefault;
        }
        else
        {
            this.btnDelRev.Visible = false;
            lblDeleteWarn.Visible = false;
        }
        this.mvCntntMgmt.Visible = (SelectedRevId != 0);
        if (this.SelectedRevId == 0)
            this.ddlSelRev.Focus();
        if (IsLoad)
            return;

        // A full populate always returns to the settings tab.
        resettabs();
        lb_settings.CssClass = "tab_settings_on";
        mvCntntMgmt.ActiveViewIndex = 0;

        // With nothing selected, the fields are cleared, the release date is set to the epoch
        // maximum, and the list is rebuilt so the dropdown sits on index 0.
        if (SelectedRevId == 0)
        {
            this.txtRevNum.Text = string.Empty;
            this.txtRevDesc.Text = string.Empty;
            wdteRelDate.Date = serverlib.Globals.GetEpochMax();
            lblRelDlCntVal.Text = string.Empty;
            lblRelModTimeVal.Text = string.Empty;
            lblRelModUserVal.Text = string.Empty;
            lblFileCountVal.Text = string.Empty;
            this.chkIsBaseRev.Checked = false;
            this.BindRevList();
            return;
        }

        // Blank, editable new-release form. Download count, modified time and user show
        // placeholder text because nothing has been stored yet, and the save buttons are shown.
        if (this.SelectedRevId == -666)
        {
            this.txtRevNum.Text = string.Empty;
            this.txtRevDesc.Text = string.Empty;
            this.wdteRelDate.Date = System.DateTime.Now;
            this.lblRelDlCntVal.Text = "0";
            this.lblRelModTimeVal.Text = "Never";
            this.lblRelModUserVal.Text = "Unknown";
            this.lblFileCountVal.Text = string.Empty;
            this.chkIsBaseRev.Checked = false;
            this.txtRevNum.ReadOnly = false;
            this.txtRevDesc.ReadOnly = false;
            this.wdteRelDate.ReadOnly = false;
            this.chkIsBaseRev.Enabled = true;
            this.SaveRevButtonVisible = true;
            return;
        }

        // The first read of SelectedRevision loads the revision from storage if the copy in view
        // state has a different id.
        this.txtRevNum.Text = this.SelectedRevision.RevisionNumber;
        this.txtRevDesc.Text = this.SelectedRevision.Description;
        this.wdteRelDate.Date = this.SelectedRevision.ReleaseDate;
        // A release date equal to DateTime.MinValue is treated as unset: the picker gets the epoch
        // maximum, and a startup alert tells the user.
        if(System.DateTime.MinValue==this.SelectedRevision.ReleaseDate)
        {
            this.wdteRelDate.Date = serverlib.Globals.GetEpochMax();
            ClientScript.RegisterStartupScript(typeof(string), "relDateInvalid", "<script type='text/javascript'>alert('The Release Date is Invalid.\\n\\nSetting to a VERY VERY high date.')</script>", false);
        }
        this.lblRelDlCntVal.Text = this.SelectedRevision.DownloadCount.ToString();
        this.lblRelModTimeVal.Text = this.SelectedRevision.LastModified.ToString();
        // The user name is HTML-encoded because the label renders its text as markup.
        this.lblRelModUserVal.Text = Server.HtmlEncode(serverlib.Users.UtilityFunctions.GetUserNameFromId(this.SelectedRevision.LastModifiedById));
        this.chkIsBaseRev.Checked = this.SelectedRevision.IsBaseRevision;
        // Counts files and sums their sizes. Delete items are subtracted from the count and left
        // out of the size. Once totFileSize becomes -1 it stays -1 for the rest of the loop. For
        // items of 100 and 200 bytes plus one Delete, the label reads "2 File(s)" with 300 bytes
        // formatted; one more newly picked file makes it "3 File(s)" with no size.
        long totFileSize = 0;
        string strFileCountVal;
        int fileCount=SelectedRevision.Items.Count;
        for (int i = 0; i < SelectedRevision.Items.Count; i++)
        {
            RevisionChangeItem curChangItem;
            curChangItem=SelectedRevision.Items[i];
            if (curChangItem.FileAction == UpdateCommand.Delete)
                fileCount--;
            else
                if (totFileSize != -1)
                {
                    // The size is known only for an item that is stored (RevisionItemID not 0),
                    // unmodified, of non-negative size, has no hash pending and carries no local
                    // path. Any other non-delete item makes the total unknown.
                    if(curChangItem.RevisionItemID!=0 && !(curChangItem.IsModified) && !(curChangItem.FileSize.Value<0) && curChangItem.HashQueueCount <= 0 && String.IsNullOrEmpty(curChangItem.LocalFilePathUsedForInternalUseOnlyOthersNeedNotApply))
                        totFileSize+=curChangItem.FileSize.Value;
                    else
                        totFileSize = -1;
                }
        }
        strFileCountVal = fileCount.ToString() + " File(s)";
        // The size is added when there is at least one item and the total stayed known. A revision
        // whose items are all Delete shows "0 File(s)" followed by a formatted size of 0.
        if (SelectedRevision.Items.Count > 0 && totFileSize >= 0)
            strFileCountVal += " (" + serverlib.Globals.FormatFileSize(totFileSize, false) + ")";
        this.lblFileCountVal.Text = strFileCountVal;
        this.BindFileGrid();
        // A locked revision is shown read-only: the fields cannot be edited, the base checkbox is
        // disabled and the save buttons are hidden. btnSaveRev_Click and btnDelSelFiles_Click also
        // return early on a locked revision.
        this.txtRevNum.ReadOnly = this.SelectedRevision.Locked;
        this.txtRevDesc.ReadOnly = this.SelectedRevision.Locked;
        this.wdteRelDate.ReadOnly = this.SelectedRevision.Locked;
        this.chkIsBaseRev.Enabled = !this.SelectedRevision.Locked;
        this.SaveRevButtonVisible = !this.SelectedRevision.Locked;
    }

    /// <summary>
    /// For -666 this creates a revision of the mode's kind; otherwise it writes the edits to the
    /// current one. It then rebuilds the list and the form, so the dropdown and fields show the
    /// saved state.
    /// </summary>
    protected void btnSaveRev_Click(object sender, EventArgs e)
    {
        if (this.SelectedRevId == 0)
            return;

        // Site mode creates a group revision for the site's group, matching the list that
        // BindRevList shows for a site.
        if (this.SelectedRevId == -666)
        {
            Revision newRev=null;
            switch (PgMode)
            {
                case PageMode.Kiosk:
                    newRev = serverlib.ContentUpdate.KioskRevision.Create(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID);
                    break;
                case PageMode.Project:
                    newRev = serverlib.ContentUpdate.ProjectRevision.Create(GlobalProperties.cUsertoken, GlobalProperties.cProjectID);
                    break;
                case PageMode.Site:
                    newRev = serverlib.ContentUpdate.GroupRevision.Create(GlobalProperties.cUsertoken, serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID));
                    break;
                case PageMode.Group:
                    newRev = serverlib.ContentUpdate.GroupRevision.Create(GlobalProperties.cUsertoken, GlobalProperties.cGroupID);
                    break;
                default:
                    break;
            }
            newRev.RevisionNumber = txtRevNum.Text;
            newRev.Description = txtRevDesc.Text;
            newRev.ReleaseDate = wdteRelDate.Date;
            newRev.IsBaseRevision = this.chkIsBaseRev.Checked;
            // Each mode casts to the same class whose Create it called above, so Save runs on that
            // class.
            switch (PgMode)
            {
                case PageMode.Kiosk:
                    ((serverlib.ContentUpdate.KioskRevision)newRev).Save(GlobalProperties.cUsertoken);
                    break;
                case PageMode.Project:
                    ((serverlib.ContentUpdate.ProjectRevision)newRev).Save(GlobalProperties.cUsertoken);
                    break;
                case PageMode.Site:
                case PageMode.Group:
                    ((serverlib.ContentUpdate.GroupRevision)newRev).Save(GlobalProperties.cUsertoken);
                    break;
                default:
                    break;
            }
            
            // The id is read from the revision after Save. The list rebuild then selects the new
            // entry, and SelectedRevision reloads from storage by this id, since the cached
            // object's id differs.
            this.SelectedRevId = newRev.RevisionId;
        }
        else
        {
            // A locked revision is left unchanged, and the method returns without rebuilding the
            // list or the form.
            if (this.SelectedRevision.Locked)
                return;
            this.SelectedRevision.RevisionNumber = txtRevNum.Text;
            this.SelectedRevision.Description = txtRevDesc.Text;
            this.SelectedRevision.ReleaseDate = wdteRelDate.Date;
            this.SelectedRevision.IsBaseRevision = this.chkIsBaseRev.Checked;
            switch (PgMode)
            {
                case PageMode.Kiosk:
                    ((serverlib.ContentUpdate.KioskRevision)SelectedRevision).Save(GlobalProperties.cUsertoken);
                    break;
                case PageMode.Project:
                    ((serverlib.ContentUpdate.ProjectRevision)SelectedRevision).Save(GlobalProperties.cUsertoken);
                    break;
                case PageMode.Site:
                case PageMode.Group:
                    ((serverlib.ContentUpdate.GroupRevision)SelectedRevision).Save(GlobalProperties.cUsertoken);
                    break;
                default:
                    break;
            }
        }
        // Rebuilds the list so a changed number, description or base flag shows in the dropdown.
        BindRevList();
        PopulateForm(false);
    }

    /// <summary>
    /// Rebinds the grid from the table built from the selected revision's items and returns the
    /// files tab to its list panel, closing the editor, picker and batch panels. It does nothing
    /// for 0 and -666, which have no stored items.
    /// </summary>
    private void BindFileGrid()
    {
        if (SelectedRevId == 0 || SelectedRevId == -666)
            return;
        // Clears the grid's edit and selected rows; a file is edited in pnlAddEditFile, not inside
        // its row.
        this.gvFileList.EditIndex = -1;
        this.gvFileList.SelectedIndex = -1;
        // The page size comes from FileGridPageSize, the value stored per user and mode.
        gvFileList.PageSize = this.FileGridPageSize;
        this.gvFileList.DataSource = this.SelectedRevision.Items.GetFileListDT().DefaultView;
        this.gvFileList.DataBind();
        // The add and delete buttons are hidden for a locked revision.
        this.pnlFileButtons.Visible = !this.SelectedRevision.Locked;
        // Rows holds only the rows of the current page, so these buttons show when that page has
        // at least one file.
        this.btnDelSelFiles.Visible = this.gvFileList.Rows.Count>0;
        this.btnBatchChangeClientPaths.Visible = this.gvFileList.Rows.Count > 0;
        this.pnlFileList.Visible = true;
        this.pnlAddEditFile.Visible = false;
        this.pnlFilePicker.Visible = false;
        this.pnlBatchChangeClientPaths.Visible = false;
    }

    /// <summary>
    /// The row's hidden hfFileID value serves as the index into SelectedRevision.Items, here and in
    /// the delete and batch handlers.
    /// </summary>
    protected void gvFileList_RowEditing(object sender, GridViewEditEventArgs e)
    {
        this.BeginFileEdit(Convert.ToInt32(((HiddenField)gvFileList.Rows[e.NewEditIndex].FindControl("hfFileID")).Value));
    }

    /// <summary>
    /// Opens pnlAddEditFile for the item at FileIndex. The action and user lists are bound before
    /// their selections are set below, and hfFEFileIndex keeps the index for btnSaveFile_Click.
    /// </summary>
    private void BeginFileEdit(int FileIndex)
    {
        this.pnlFileList.Visible = false;
        this.pnlFilePicker.Visible = false;
        this.pnlAddEditFile.Visible = true;
        // Save is hidden for a locked revision, so a locked item can be viewed but not saved from
        // here.
        this.btnSaveFile.Visible = !this.SelectedRevision.Locked;
        this.BindFileActionList();
        this.BindUserLists();
        this.hfFEFileIndex.Value = FileIndex.ToString();
        this.txtFEFileName.Text = this.SelectedRevision.Items[FileIndex].FileName;
        this.txtFEServerPath.Text = this.SelectedRevision.Items[FileIndex].WebServerFilePath;
        this.txtFEClientPath.Text = this.SelectedRevision.Items[FileIndex].ClientDirectory;
        // Selects the item's FileAction by its integer value. If the list has no such value, Copy
        // is chosen instead.
        if (this.ddlFECmd.Items.FindByValue(Convert.ToInt32(this.SelectedRevision.Items[FileIndex].FileAction).ToString()) != null)
            this.ddlFECmd.SelectedIndex = this.ddlFECmd.Items.IndexOf(this.ddlFECmd.Items.FindByValue(Convert.ToInt32(this.SelectedRevision.Items[FileIndex].FileAction).ToString()));
        else
            this.ddlFECmd.SelectedIndex = this.ddlFECmd.Items.IndexOf(this.ddlFECmd.Items.FindByValue(Convert.ToInt32(UpdateCommand.Copy).ToString()));
        this.txtFEDesc.Text = this.SelectedRevision.Items[FileIndex].Description;
        this.txtFERevNum.Text = this.SelectedRevision.Items[FileIndex].FileRevision;
        // An item still waiting for its hash, with HashQueueCount above 0 as AddCheckedFiles sets
        // for picked files, shows a read-only note in place of the checksum and hides the size
        // input. btnSaveFile_Click then leaves that item's size and checksum as they are.
        if (this.SelectedRevision.Items[FileIndex].HashQueueCount > 0)
        {
            this.txtFECheckSum.ReadOnly = true;
            this.txtFECheckSum.Text = "This hash will be generated automatically.";
            this.lblFEFileSizeCalc.Visible = true;
            this.numFEFileSize.Visible = false;
            this.numFEFileSize.Value = 0;
        }
        else
        {
            this.txtFECheckSum.ReadOnly = false;
            this.txtFECheckSum.Text = this.SelectedRevision.Items[FileIndex].CheckSum;
            this.lblFEFileSizeCalc.Visible = false;
            this.numFEFileSize.Visible = true;
            this.numFEFileSize.ValueLong = this.SelectedRevision.Items[FileIndex].FileSize.Value;
        }
        
        // An approver id not in the list, including 0, falls back to index 0, the "No User
        // Selected" entry that BindUserLists inserts.
        if (this.ddlFEAlpha.Items.FindByValue(this.SelectedRevision.Items[FileIndex].AlphaQAUID.ToString()) != null)
            this.ddlFEAlpha.SelectedIndex = this.ddlFEAlpha.Items.IndexOf(this.ddlFEAlpha.Items.FindByValue(this.SelectedRevision.Items[FileIndex].AlphaQAUID.ToString()));
        else
            this.ddlFEAlpha.SelectedIndex = 0;

        if (this.ddlFEBeta.Items.FindByValue(this.SelectedRevision.Items[FileIndex].BetaQAUID.ToString()) != null)
            this.ddlFEBeta.SelectedIndex = this.ddlFEBeta.Items.IndexOf(this.ddlFEBeta.Items.FindByValue(this.SelectedRevision.Items[FileIndex].BetaQAUID.ToString()));
        else
            this.ddlFEBeta.SelectedIndex = 0;

        if (this.ddlFERelQA.Items.FindByValue(this.SelectedRevision.Items[FileIndex].ReleaseQAUID.ToString()) != null)
            this.ddlFERelQA.SelectedIndex = this.ddlFERelQA.Items.IndexOf(this.ddlFERelQA.Items.FindByValue(this.SelectedRevision.Items[FileIndex].ReleaseQAUID.ToString()));
        else
            this.ddlFERelQA.SelectedIndex = 0;
    }

    /// <summary>
    /// Fills the three approver lists from the user table of GlobalProperties.cSiteID, queried once
    /// per list, in every mode. Each list gets "No User Selected" with value 0 at the top, which is
    /// the value saved when no approver is chosen.
    /// </summary>
    private void BindUserLists()
    {
        this.ddlFEAlpha.Items.Clear();
        this.ddlFEAlpha.DataSource = serverlib.Sites.UtilityFunctions.GetSiteUserListDT(GlobalProperties.cSiteID, false);
        this.ddlFEAlpha.DataBind();
        this.ddlFEAlpha.Items.Insert(0, new ListItem("No User Selected", "0"));
        
        this.ddlFEBeta.Items.Clear();
        this.ddlFEBeta.DataSource = serverlib.Sites.UtilityFunctions.GetSiteUserListDT(GlobalProperties.cSiteID, false);
        this.ddlFEBeta.DataBind();
        this.ddlFEBeta.Items.Insert(0, new ListItem("No User Selected", "0"));
        
        this.ddlFERelQA.Items.Clear();
        this.ddlFERelQA.DataSource = serverlib.Sites.UtilityFunctions.GetSiteUserListDT(GlobalProperties.cSiteID, false);
        this.ddlFERelQA.DataBind();
        this.ddlFERelQA.Items.Insert(0, new ListItem("No User Selected", "0"));
    }

    /// <summary>
    /// The values are the integer UpdateCommand values, which BeginFileEdit and btnSaveFile_Click
    /// convert to and from the enum.
    /// </summary>
    private void BindFileActionList()
    {
        this.ddlFECmd.Items.Clear();
        this.ddlFECmd.DataTextField = "Name";
        this.ddlFECmd.DataValueField = "Value";
        this.ddlFECmd.DataSource = serverlib.ContentUpdate.UtilityFunctions.GetUpdateCommandListDT();
        this.ddlFECmd.DataBind();
    }

    /// <summary>
    /// Gathers the item indexes of the checked rows on the current page and removes them after
    /// sorting, from highest to lowest. That way each RemoveAt leaves the indexes still to remove
    /// unchanged. With 2 and 5 checked, item 5 goes first; removing 2 first would move the old item
    /// 5 to index 4.
    /// </summary>
    protected void btnDelSelFiles_Click(object sender, EventArgs e)
    {
        if (SelectedRevId == 0 || SelectedRevId == -666 || SelectedRevision.Locked)
            return;
        ArrayList al = new ArrayList();
        for (int i = 0; i < this.gvFileList.Rows.Count; i++)
        {
            CheckBox chk = (CheckBox)this.gvFileList.Rows[i].FindControl("chkFileSel");
            if (chk.Checked)
                al.Add(Convert.ToInt32(((HiddenField)this.gvFileList.Rows[i].FindControl("hfFileID")).Value));
        }
        al.Sort();
        for (int i = al.Count - 1; i >= 0; i--)
            SelectedRevision.Items.RemoveAt(Convert.ToInt32(al[i]));
        BindFileGrid();
    }

    /// <summary>
    /// btnManAddFile always opens a blank editor. Other senders get the blank editor only when
    /// EnableFilePicker is false, and otherwise get the folder tree. hfFEFileIndex -1 tells
    /// btnSaveFile_Click to add a new item rather than edit one.
    /// </summary>
    protected void btnAddFile_Click(object sender, EventArgs e)
    {
        this.pnlFileList.Visible = false;
        if (!this.EnableFilePicker || sender == this.btnManAddFile)
        {
            this.pnlFilePicker.Visible = false;
            this.pnlAddEditFile.Visible = true;
            this.btnSaveFile.Visible = true;
            this.BindFileActionList();
            this.BindUserLists();
            this.hfFEFileIndex.Value = "-1";
            this.txtFEFileName.Text = string.Empty;
            this.txtFEServerPath.Text = string.Empty;
            this.txtFEClientPath.Text = string.Empty;
            // New manual entries default to the Copy action.
            this.ddlFECmd.SelectedIndex = this.ddlFECmd.Items.IndexOf(this.ddlFECmd.Items.FindByValue(Convert.ToInt32(UpdateCommand.Copy).ToString()));
            this.txtFEDesc.Text = string.Empty;
            this.txtFERevNum.Text = string.Empty;
            this.txtFECheckSum.ReadOnly = false;
            this.txtFECheckSum.Text = string.Empty;
            this.lblFEFileSizeCalc.Visible = false;
            this.numFEFileSize.Visible = true;
            // The size starts at -1. An item saved with it keeps a negative size, which
            // PopulateForm's total treats as unknown.
            this.numFEFileSize.ValueLong = -1;
            this.ddlFEAlpha.SelectedIndex = 0;
            this.ddlFEBeta.SelectedIndex = 0;
            this.ddlFERelQA.SelectedIndex = 0;
        }
        else
        {
            this.pnlAddEditFile.Visible=false;
            this.pnlFilePicker.Visible=true;
            this.PopulateFileTree();
        }
    }

    /// <summary>
    /// Leaves the editor or picker without changes and clears the edit index.
    /// </summary>
    protected void btnCancelFile_Click(object sender, EventArgs e)
    {
        this.hfFEFileIndex.Value = "-1";
        this.pnlAddEditFile.Visible = false;
        this.pnlFilePicker.Visible = false;
        this.pnlFileList.Visible=true;
        this.BindFileGrid();
    }

    /// <summary>
    /// The server repeats the browser's '..' check on both paths because the script in Render may
    /// not have run. The config setting can turn both checks off.
    /// </summary>
    protected void btnSaveFile_Click(object sender, EventArgs e)
    {
        if (!SkipPathDotDotCheckForFiles && (txtFEServerPath.Text.Contains("..") || txtFEClientPath.Text.Contains("..")))
        {
            GlobalProperties.AddStartupAlert(this, "Neither Client Path nor Server Path can contain ..");
            return;
        }
        this.pnlAddEditFile.Visible = false;
        this.pnlFilePicker.Visible=false;
        this.pnlFileList.Visible = true;
        // A negative value adds a new item. Any other value is the index that BeginFileEdit stored
        // for the item being edited.
        int FileIndex = Convert.ToInt32(hfFEFileIndex.Value);
        // A new item has RevisionItemID 0, the current user as modifier and no hash pending, and
        // its size is cast from the number input.
        if (FileIndex < 0)
            this.SelectedRevision.Items.Add(new RevisionChangeItem(0,                                                       //RevisionItemID
                                                                    SelectedRevision.RevisionId,                            //ChangeID
                                                                    txtFERevNum.Text,                                       //RevisionNumber
                                                                    txtFEDesc.Text,                                         //Description
                                                                    Convert.ToInt32(ddlFEAlpha.SelectedValue),              //ApproverID1
                                                                    Convert.ToInt32(ddlFEBeta.SelectedValue),               //ApproverID2
                                                                    Convert.ToInt32(ddlFERelQA.SelectedValue),              //ApproverID3
                                                                    DateTime.Now,                                           //LastModified
                                                                    GlobalProperties.cUsertoken.UserID,                     //LastModifiedByUID
                                                                    txtFEFileName.Text,                                     //FileName
                                                                    txtFEServerPath.Text,                                   //WebServerFilePath
                                                                    txtFEClientPath.Text,                                   //ClientDirectory
                                                                    (UpdateCommand)Convert.ToInt32(ddlFECmd.SelectedValue), //FileAction
                                                                    txtFECheckSum.Text,                   					//CheckSum
                                                                    0,                                                      //HashQueueCount
                                                                    (FileSize)numFEFileSize.ValueLong));                    //FileSize
        else
        {
            // Updates the edited item in place. Size and checksum change only when no hash is
            // pending, since the editor hid those inputs in that case.
            this.SelectedRevision.Items[FileIndex].FileName = txtFEFileName.Text;
            this.SelectedRevision.Items[FileIndex].WebServerFilePath = txtFEServerPath.Text;
            this.SelectedRevision.Items[FileIndex].ClientDirectory = txtFEClientPath.Text;
            this.SelectedRevision.Items[FileIndex].FileAction = (UpdateCommand)Convert.ToInt32(ddlFECmd.SelectedValue);
            this.SelectedRevision.Items[FileIndex].Description = txtFEDesc.Text;
            this.SelectedRevision.Items[FileIndex].FileRevision = txtFERevNum.Text;
            if(this.SelectedRevision.Items[FileIndex].HashQueueCount<=0)
            {
                this.SelectedRevision.Items[FileIndex].FileSize = (FileSize)numFEFileSize.ValueLong;
                this.SelectedRevision.Items[FileIndex].CheckSum = txtFECheckSum.Text;
            }
            this.SelectedRevision.Items[FileIndex].AlphaQAUID = Convert.ToInt32(ddlFEAlpha.SelectedValue);
            this.SelectedRevision.Items[FileIndex].BetaQAUID = Convert.ToInt32(ddlFEBeta.SelectedValue);
            this.SelectedRevision.Items[FileIndex].ReleaseQAUID = Convert.ToInt32(ddlFERelQA.SelectedValue);
        }
        // The index is reset after the grid rebinds, so a later save without opening the editor
        // again adds an item rather than overwriting this one.
        this.BindFileGrid();
        this.hfFEFileIndex.Value="-1";
    }

    /// <summary>
    /// Builds tvFilePicker. The root node shows the URL base path, using the site's path instead of
    /// the project's when OverrideProjectContentSettings returns true for the project. Below the
    /// root come the folders and files under MappedUrlBasePath.
    /// </summary>
    private void PopulateFileTree()
    {
        string rootPath=null;
        switch (PgMode)
        {
            case PageMode.Kiosk:
            case PageMode.Project:
                ProjectSettings selProj;
                if (PgMode == PageMode.Kiosk)
                    selProj = new ProjectSettings(serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(GlobalProperties.cSelectedKioskID));
                else
                    selProj = new ProjectSettings(GlobalProperties.cProjectID);
                rootPath = selProj.URLBasePath;
                if(serverlib.ContentUpdate.UtilityFunctions.OverrideProjectContentSettings(selProj))
                {
                    SiteSettings selSite=new SiteSettings(selProj.SiteID);
                    rootPath=selSite.URLBasePath;
                }
                selProj = null;
                break;
            case PageMode.Group:
            case PageMode.Site:
                SiteSettings selGrp= new SiteSettings(GlobalProperties.cSiteID);
                rootPath=selGrp.URLBasePath;
                selGrp = null;
                break;
        }

        // The root's value is empty, so a child's ValuePath starts with the separator. A folder
        // "my docs" under the root gets the ValuePath "/my docs".
        TreeNode rootNode = new TreeNode(Server.HtmlEncode(rootPath), string.Empty);
        rootNode.ShowCheckBox = false;
        rootNode.ImageUrl = "./images/foldericon.gif";
        rootNode.SelectAction = TreeNodeSelectAction.Select;
        this.tvFilePicker.Nodes.Clear();
        this.tvFilePicker.Nodes.Add(rootNode);

        // btnAddFile_Click calls this only when EnableFilePicker is true, which requires
        // MappedUrlBasePath to have been non-null.
        BuildFileTreeNode(ref rootNode,new DirectoryInfo(this.MappedUrlBasePath));
        rootNode.Expand();
    }

    /// <summary>
    /// Recursively adds subfolders before files, skipping anything with the Hidden or System
    /// attribute. Folder nodes toggle through selection and never show a checkbox. File nodes show
    /// one only when the revision has no matching item.
    /// </summary>
    private void BuildFileTreeNode(ref TreeNode ParentNode, DirectoryInfo ParentDir)
    {
        DirectoryInfo[] Childdirs = ParentDir.GetDirectories();
        TreeNode curNode;
        foreach (DirectoryInfo cDir in Childdirs)
        {
            // Each attribute is tested by masking its bit, so a folder with either flag is skipped
            // along with everything below it.
            if ((cDir.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden && (cDir.Attributes & FileAttributes.System) != FileAttributes.System)
            {
                curNode = new TreeNode(Server.HtmlEncode(cDir.Name), Server.HtmlEncode(cDir.Name));
                curNode.ShowCheckBox = false;
                curNode.ImageUrl = "./images/foldericon.gif";
                curNode.SelectAction = TreeNodeSelectAction.Select;
                ParentNode.ChildNodes.Add(curNode);
                BuildFileTreeNode(ref curNode, cDir);
            }
        }
        FileInfo[] files = ParentDir.GetFiles();
        TreeNode curFileNode;
        foreach (FileInfo fi in files)
        {
            if ((fi.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden && (fi.Attributes & FileAttributes.System) != FileAttributes.System)
            {
                curFileNode = new TreeNode(Server.HtmlEncode(fi.Name), Server.HtmlEncode(fi.Name));
                curFileNode.ImageUrl = "./images/fileicon.gif";
                curFileNode.SelectAction = TreeNodeSelectAction.None;
                ParentNode.ChildNodes.Add(curFileNode);
                // The parent path is encoded the same way as in AddCheckedFiles, but without the
                // trailing slash. A file the lookup finds gets no checkbox, and AddCheckedFiles
                // skips nodes without one.
                curFileNode.ShowCheckBox = (this.SelectedRevision.Items.IndexOf(HttpUtility.UrlEncode(Server.HtmlDecode(curFileNode.Parent.ValuePath)).Replace("%2f", "/").Replace("+", "%20"), Server.HtmlDecode(curFileNode.Value), false) <= -1);
            }
        }
    }

    /// <summary>
    /// Adds the checked files under the root node and returns to the refreshed list.
    /// </summary>
    protected void btnAddSel_Click(object sender, EventArgs e)
    {
        this.pnlAddEditFile.Visible = false;
        this.pnlFilePicker.Visible = false;
        this.pnlFileList.Visible = true;
        this. AddCheckedFiles(this.tvFilePicker.Nodes[0]);
        this.BindFileGrid();
    }

    /// <summary>
    /// Walks the tree from ParentNode. A node with children is recursed into; a leaf is used only
    /// if it shows a checkbox and is checked. An empty folder node is a leaf without a checkbox, so
    /// it is skipped.
    /// </summary>
    private void AddCheckedFiles(TreeNode ParentNode)
    {
        RevisionChangeItem newItem;
        string filePath;
        for (int i = 0; i < ParentNode.ChildNodes.Count; i++)
        {
            if (ParentNode.ChildNodes[i].ChildNodes.Count > 0)
                AddCheckedFiles(ParentNode.ChildNodes[i]);
            else
                if (ParentNode.ChildNodes[i].ShowCheckBox==true && ParentNode.ChildNodes[i].Checked)
                {
                    // The paths come from the parent's ValuePath. For "/my docs", UrlEncode gives
                    // "%2fmy+docs", the replacements turn it into "/my%20docs", and the web path
                    // becomes "/my%20docs/". The client directory becomes "\my docs\". Files
                    // directly under the root get "/" and "\".
                    newItem = new RevisionChangeItem(this.SelectedRevId,                                                            //ChangeID
                                                    string.Empty,                                                                      //RevisionNumber
                                                    string.Empty,                                                                      //Description
                                                    0,                                                                      //ApproverID1
                                                    0,                                                                      //ApproverID2
                                                    0,                                                                      //ApproverID3
                                                    System.DateTime.Now,                                                    //LastModified
                                                    0,                                                                      //LastModifiedByUID
                                                    Server.HtmlDecode(ParentNode.ChildNodes[i].Value),                      //FileName
                                                    HttpUtility.UrlEncode(Server.HtmlDecode(ParentNode.ValuePath)).Replace("%2f", "/").Replace("+", "%20") + "/",
                                                                               //WebServerFilePath
                                                    Server.HtmlDecode(ParentNode.ValuePath).Replace('/', '\\') + "\\",      //ClientDirectory
                                                    UpdateCommand.Copy);                                                  //FileAction
                    // When the file exists under the mapped folder, its local path is recorded and
                    // HashQueueCount is raised. BeginFileEdit then shows the checksum as
                    // automatic, and PopulateForm leaves out the total size.
                    filePath = this.MappedUrlBasePath + (this.MappedUrlBasePath.EndsWith(@"\") ? string.Empty : @"\") + newItem.ClientDirectory + newItem.FileName;
                    if (File.Exists(filePath))
                    {
                        newItem.LocalFilePathUsedForInternalUseOnlyOthersNeedNotApply = filePath;
                        ++newItem.HashQueueCount;
                    }
                    this.SelectedRevision.Items.Add(newItem);
                }
        }
    }
    

    /// <summary>
    /// Folder selection works as a toggle. Each click flips the folder's Checked state, copies it
    /// to every node below, and expands the folder. Clearing Selected afterwards lets the next
    /// click on the same folder raise this event again.
    /// </summary>
    protected void tvFilePicker_SelectedNodeChanged(object sender, EventArgs e)
    {
        if (this.tvFilePicker.SelectedNode==null)
            return;
        this.tvFilePicker.SelectedNode.Checked = !this.tvFilePicker.SelectedNode.Checked;
        this.CheckNodes(this.tvFilePicker.SelectedNode,this.tvFilePicker.SelectedNode.Checked);
        this.tvFilePicker.SelectedNode.ExpandAll();
        this.tvFilePicker.SelectedNode.Selected = false;
    }

    /// <summary>
    /// Sets Checked on every descendant, folders included. Only file nodes that show a checkbox are
    /// read by AddCheckedFiles.
    /// </summary>
    private void CheckNodes(TreeNode ParentNode, bool Checked)
    {
        for (int i = 0; i < ParentNode.ChildNodes.Count; i++)
        {
            ParentNode.ChildNodes[i].Checked = Checked;
            if (ParentNode.ChildNodes[i].ChildNodes.Count > 0)
                CheckNodes(ParentNode.ChildNodes[i], Checked);
        }
    }
    /// <summary>
    /// Flips the header checkbox on the server and copies its new state to every row checkbox on
    /// the current page.
    /// </summary>
    protected void btnSelAllFiles_Click(object sender, EventArgs e)
    {
        CheckBox chkSelAll = (CheckBox)this.gvFileList.HeaderRow.FindControl("chkSelAllFiles");
        chkSelAll.Checked = !chkSelAll.Checked;
        for (int i = 0; i < this.gvFileList.Rows.Count; i++)
        {
            CheckBox chk = (CheckBox)this.gvFileList.Rows[i].FindControl("chkFileSel");
            chk.Checked=chkSelAll.Checked;
        }
    }
    /// <summary>
    /// Forces the pager settings and the bottom pager row to be visible. It returns when the grid
    /// built no bottom pager row.
    /// </summary>
    protected void gvFileList_DataBound(object sender, EventArgs e)
    {
        gvFileList.PagerSettings.Visible = true;
        GridViewRow pagerHolderRow1 = gvFileList.BottomPagerRow;
        if (pagerHolderRow1 == null)
            return;
        pagerHolderRow1.Visible = true;
    }
    /// <summary>
    /// Paging is handled by the GridViewPager1 handlers below, which set PageIndex and rebind.
    /// </summary>
    protected void gvFileList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
    }
    protected void gvFileList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvFileList.PagerSettings.Visible = true;
        switch(e.Row.RowType)
        {
            default:
                break;
        }
    }
    /// <summary>
    /// Deletes the selected revision through the mode's class, then sets SelectedRevId to 0. The
    /// list rebuild then sits on "Add New Release" at index 0 while the form shows the empty state,
    /// so the user must press btnSelRev to open a new form.
    /// </summary>
    protected void btnDelRev_Click(object sender, EventArgs e)
    {
        if (this.SelectedRevId == 0 || this.SelectedRevId == -666)
            return;

        switch (PgMode)
        {
            case PageMode.Kiosk:
                ((serverlib.ContentUpdate.KioskRevision)SelectedRevision).Delete(GlobalProperties.cUsertoken);
                break;
            case PageMode.Project:
                ((serverlib.ContentUpdate.ProjectRevision)SelectedRevision).Delete(GlobalProperties.cUsertoken);
                break;
            case PageMode.Site:
            case PageMode.Group:
                ((serverlib.ContentUpdate.GroupRevision)SelectedRevision).Delete(GlobalProperties.cUsertoken);
                break;
            default:
                break;
        }
        this.SelectedRevId = 0;
        this.BindRevList();
        this.PopulateForm(false);
    }
    /// <summary>
    /// False while the dropdown is on index 0, "Add New Release". Site and Project modes need the
    /// matching edit permission on the user token; Kiosk mode always allows; Group mode falls to
    /// the default and never allows. It reads the dropdown rather than SelectedRevId, so a
    /// selection that was not applied still counts.
    /// </summary>
    private bool EnablePushToKiosks
    {
        get
        {
            if (this.ddlSelRev.SelectedIndex == 0)
                return false;

            switch (PgMode)
            {
                case PageMode.Site:
                    return GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteRevisions,GlobalProperties.cSiteID,RoleAccessType.Site);
                case PageMode.Project:
                    return GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, GlobalProperties.cProjectID, RoleAccessType.Project);
                case PageMode.Kiosk:
                    return true;
                default:
                    return false;
            }
        }
    }
    /// <summary>
    /// Checks EnablePushToKiosks again on the server, then assigns SelectedRevId to the kiosks of
    /// the scope. Every mode that pushes ends with the same success alert.
    /// </summary>
    protected void btnPushToKiosks_Click(object sender, EventArgs e)
    {
        if (!this.EnablePushToKiosks)
            return;

        switch (PgMode)
        {
            case PageMode.Site:
                {
                    serverlib.Sites.UtilityFunctions.SetSiteRevToAllKiosks(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, this.SelectedRevId);
                    break;
                }
            case PageMode.Project:
                {
                    serverlib.Projects.UtilityFunctions.SetProjectRevToAllKiosks(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, this.SelectedRevId);
                    break;
                }
            case PageMode.Kiosk:
                {
                    serverlib.Kiosks.UtilityFunctions.SetKioskRev(GlobalProperties.cUsertoken, GlobalProperties.cKioskID, this.SelectedRevId, GlobalProperties.cDBConn);
                    break;
                }
            default:
                return;
        }
        GlobalProperties.AddStartupAlert(this, "Successfully set all kiosks to download this revision.");
    }
    /// <summary>
    /// Offers every ancestor folder of the chosen items' client directories as the old path. The
    /// items are the checked rows on the current page, or every item of the revision when none are
    /// checked. Each path is switched to backslashes, trimmed, and each prefix is added with a
    /// leading backslash, so "a/b/" yields "\a" and "\a\b", and an empty directory yields "\".
    /// </summary>
    protected void btnBatchChangeClientPaths_Click(object sender, EventArgs e)
    {
            this.pnlFileList.Visible = false;
            this.pnlBatchChangeClientPaths.Visible = true;

            this.ddlBatchChangeClientPathsOldPath.Items.Clear();

            ArrayList selectedItems = new ArrayList();

            for (int i = 0; i < this.gvFileList.Rows.Count; i++)
            {
                CheckBox chk = (CheckBox)this.gvFileList.Rows[i].FindControl("chkFileSel");
                if (chk.Checked)
                    selectedItems.Add(Convert.ToInt32(((HiddenField)this.gvFileList.Rows[i].FindControl("hfFileID")).Value));
            }

            // With no rows checked, every item of the revision is included, including items on
            // other pages.
            if (selectedItems.Count < 1)
                for (int i = 0; i < this.SelectedRevision.Items.Count; i++)
                    selectedItems.Add(i);

            ArrayList clientPaths = new ArrayList();

            for (int i = 0; i < selectedItems.Count; i++)
            {
                int selItemIndex = (int)selectedItems[i];
                string curPath = this.SelectedRevision.Items[selItemIndex].ClientDirectory;
                curPath=curPath.Replace('/', '\\');
                curPath=curPath.Trim('\\',' ','\0','\r','\n');
                string[] pathSegments=curPath.Split('\\');
                string fullPath=pathSegments[0];
                // Builds prefixes one segment at a time, adding a separator only when neither side
                // has one, and skips prefixes already listed.
                for (int i1 = 0; i1 < pathSegments.Length; i1++)
                {
                    if (i1 > 0)
                        fullPath += (!fullPath.EndsWith("\\") && !pathSegments[i1].StartsWith("\\") ? "\\" : string.Empty) + pathSegments[i1];
                    if (!fullPath.StartsWith("\\"))
                        fullPath = "\\" + fullPath;
                    if (!clientPaths.Contains(fullPath))
                        clientPaths.Add(fullPath);
                }
            }

            // Sorted with the default comparer, so parent folders come before their children.
            clientPaths.Sort();
            for (int i = 0; i < clientPaths.Count; i++)
            {
                ListItem li = new ListItem(clientPaths[i].ToString(), clientPaths[i].ToString());
                this.ddlBatchChangeClientPathsOldPath.Items.Add(li);
            }

            this.ddlBatchChangeClientPathsOldPath.SelectedIndex=0;
            // The new-path box starts as a copy of the old path, so the user only edits what
            // should change.
            this.txtBatchChangeClientPathsNewPath.Text = this.ddlBatchChangeClientPathsOldPath.SelectedValue;
    }
    /// <summary>
    /// Rewrites the client directories of the same set of items, recomputed from the current
    /// checkboxes. Each path is normalised as in the listing; if it equals the old path or lies
    /// beneath it, the old prefix is replaced with the new text. With old "\a" and new "\x", "a\b\"
    /// becomes "\a\b", then "\b", and finally "\x\b".
    /// </summary>
    protected void btnApplyBatchChangeClientPaths_Click(object sender, EventArgs e)
    {
        if (!SkipPathDotDotCheckForFiles && this.txtBatchChangeClientPathsNewPath.Text.Contains(".."))
        {
            GlobalProperties.AddStartupAlert(this, "Path to Change to cannot contain ..");
            return;
        }
        ArrayList selectedItems = new ArrayList();

        for (int i = 0; i < this.gvFileList.Rows.Count; i++)
        {
            CheckBox chk = (CheckBox)this.gvFileList.Rows[i].FindControl("chkFileSel");
            if (chk.Checked)
                selectedItems.Add(Convert.ToInt32(((HiddenField)this.gvFileList.Rows[i].FindControl("hfFileID")).Value));
        }

        if (selectedItems.Count < 1)
            for (int i = 0; i < this.SelectedRevision.Items.Count; i++)
                selectedItems.Add(i);

        for (int i = 0; i < selectedItems.Count; i++)
        {
            int selItemIndex = (int)selectedItems[i];
            string curPath = this.SelectedRevision.Items[selItemIndex].ClientDirectory;
            curPath = curPath.Replace('/', '\\');
            curPath = curPath.Trim('\\', ' ', '\0', '\r', '\n');
            curPath = "\\" + curPath;
            // The trailing-backslash test keeps "\ab" from matching an old path of "\a".
            if (curPath == this.ddlBatchChangeClientPathsOldPath.SelectedValue || curPath.StartsWith(this.ddlBatchChangeClientPathsOldPath.SelectedValue.TrimEnd('\\') + "\\"))
            {
                curPath = curPath.Remove(0, this.ddlBatchChangeClientPathsOldPath.SelectedValue.Length);
                curPath = this.txtBatchChangeClientPathsNewPath.Text + curPath;
                this.SelectedRevision.Items[selItemIndex].ClientDirectory = curPath;
            }
        }
        this.pnlFileList.Visible = true;
        this.pnlBatchChangeClientPaths.Visible = false;
        this.BindFileGrid();
    }
    /// <summary>
    /// Leaves the batch panel without changes and returns to the rebound list.
    /// </summary>
    protected void btnCancelBatchChangeClientPaths_Click(object sender, EventArgs e)
    {
        this.pnlFileList.Visible = true;
        this.pnlBatchChangeClientPaths.Visible = false;
        this.BindFileGrid();
    }
    /// <summary>
    /// Resets the new-path box to the chosen old path whenever the old path changes.
    /// </summary>
    protected void ddlBatchChangeClientPathsOldPath_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.txtBatchChangeClientPathsNewPath.Text = this.ddlBatchChangeClientPathsOldPath.SelectedValue;
    }
    /// <summary>
    /// The pager reports a 1-based page number and GridView uses a 0-based index, so page 3 becomes
    /// PageIndex 2.
    /// </summary>
    protected void GridViewPager1_SelectedPageChanged(object sender, EventArgs e)
    {
        gvFileList.PageIndex = ((GridViewPager)sender).SelectedPage - 1;
        this.BindFileGrid();
    }
    /// <summary>
    /// Stores the new page size for this user and mode and rebinds the grid with it.
    /// </summary>
    protected void GridViewPager1_SelectePageSizeChanged(object sender, EventArgs e)
    {
        FileGridPageSize = ((GridViewPager)sender).SelectedPageSize;
        this.BindFileGrid();
    }
    /// <summary>
    /// Page size per user and mode, stored on the user token under "filegridepagesize-" plus the
    /// mode name, for example "filegridepagesize-Project". It is cached in view state after the
    /// first read, and is 15 when the token has no numeric value.
    /// </summary>
    private int FileGridPageSize
    {
        get
        {
            if(this.ViewState["filegridepagesize"]==null || this.ViewState["filegridepagesize"].GetType()!=typeof(int))
            {
                if (GlobalProperties.cUsertoken["filegridepagesize-" + PgMode.ToString()] == null || !Utils.IsNumeric(GlobalProperties.cUsertoken["filegridepagesize-" + PgMode.ToString()]))
                    this.ViewState["filegridepagesize"] = 15;
                else
                    this.ViewState["filegridepagesize"] = Convert.ToInt32(GlobalProperties.cUsertoken["filegridepagesize-" + PgMode.ToString()]);
            }
            return Convert.ToInt32(this.ViewState["filegridepagesize"]);
        }
        set
        {
            GlobalProperties.cUsertoken["filegridepagesize-" + PgMode.ToString()]=value.ToString();
            this.ViewState["filegridepagesize"] = value;
        }
    }

    /// <summary>
    /// Id of the revision being worked on, kept in view state. It reads as 0 when missing or not an
    /// int; -666 means the new-release form.
    /// </summary>
    private int SelectedRevId
    {
        get
        {
            if (this.ViewState["currevid"] == null || this.ViewState["currevid"].GetType() != typeof(int))
                this.ViewState["currevid"] = 0;
            return Convert.ToInt32(this.ViewState["currevid"]);
        }
        set
        {
            this.ViewState["currevid"] = value;
        }
    }

    /// <summary>
    /// The revision object cached in view state. It is reloaded for the mode's scope when missing,
    /// when its direct base type is not Revision, or when its id differs from SelectedRevId, so
    /// setting SelectedRevId is enough to switch revisions. Edits made through the handlers change
    /// this cached object.
    /// </summary>
    private Revision SelectedRevision
    {
        get
        {
            if (this.ViewState["currev"] == null || this.ViewState["currev"].GetType().BaseType!=typeof(Revision) || ((Revision)this.ViewState["currev"]).RevisionId!=SelectedRevId)
                switch (PgMode)
                {
                    case PageMode.Kiosk:
                        this.ViewState["currev"] = new serverlib.ContentUpdate.KioskRevision(GlobalProperties.cSelectedKioskID, this.SelectedRevId);
                        break;
                    case PageMode.Project:
                        this.ViewState["currev"] = new serverlib.ContentUpdate.ProjectRevision(GlobalProperties.cProjectID, this.SelectedRevId);
                        break; 
                    case PageMode.Site:
                        this.ViewState["currev"] = new serverlib.ContentUpdate.GroupRevision(serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID), this.SelectedRevId);;
                        break;
                    case PageMode.Group:
                        this.ViewState["currev"] = new serverlib.ContentUpdate.GroupRevision(GlobalProperties.cGroupID, this.SelectedRevId);
                        break;
                    default:
                        break;
                }
            return (Revision)this.ViewState["currev"];
        }
        set
        {
            this.ViewState["currev"] = value;
        }
    }
    
    /// <summary>
    /// Local folder for the content URL base path. It is null when the file host is not this
    /// server, when MapPath fails, or when the folder does not exist. The result, null included, is
    /// kept in HttpContext.Items, so the settings lookups and MapPath run once per request.
    /// </summary>
    private string MappedUrlBasePath
    {
        get
        {
            if (HttpContext.Current.Items.Contains("contentmgmt_aspx_MappedUrlBasePath"))
                return HttpContext.Current.Items["contentmgmt_aspx_MappedUrlBasePath"] as string;
            string retPath = null;
            if (IsFileHostSameAsServerHost())
            {
                switch (PgMode)
                {
                    case PageMode.Kiosk:
                    case PageMode.Project:
                        ProjectSettings selProj;
                        if (PgMode == PageMode.Kiosk)
                            selProj = new ProjectSettings(serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(GlobalProperties.cSelectedKioskID));
                        else
                            selProj = new ProjectSettings(GlobalProperties.cProjectID);
                        string urlPath = selProj.URLBasePath;
                        if (serverlib.ContentUpdate.UtilityFunctions.OverrideProjectContentSettings(selProj))
                        {
                            SiteSettings selSite = new SiteSettings(selProj.SiteID);
                            urlPath = selSite.URLBasePath;
                        }
                        // Any exception from MapPath, such as a path it cannot map, leaves the
                        // result null.
                        try
                        {
                            retPath = Request.MapPath(urlPath);
                        }
                        catch
                        {
                            retPath = null;
                        }
                        break;
                    case PageMode.Group:
                    case PageMode.Site:
                        SiteSettings selGrp = new SiteSettings(GlobalProperties.cSiteID);
                        string urlPathGrp = selGrp.URLBasePath;
                        try
                        {
                            retPath = Request.MapPath(urlPathGrp);
                        }
                        catch
                        {
                            retPath = null;
                        }
                        break;
                }
            }
            // Directory.Exists returns false for null, so a null result stays null and a mapped
            // folder that does not exist also becomes null.
            if (!System.IO.Directory.Exists(retPath))
                retPath = null;
            HttpContext.Current.Items["contentmgmt_aspx_MappedUrlBasePath"] = retPath;
            return retPath;
        }
    }

    /// <summary>
    /// Whether the content's file server (the project's, else the site's, as MappedUrlBasePath picks
    /// the base path) is this server: none is set, or it names the host this page was asked on.
    /// </summary>
    private bool IsFileHostSameAsServerHost()
    {
        string host;
        if (PgMode == PageMode.Kiosk || PgMode == PageMode.Project)
        {
            ProjectSettings selProj = new ProjectSettings(PgMode == PageMode.Kiosk ? serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(GlobalProperties.cSelectedKioskID) : GlobalProperties.cProjectID);
            host = serverlib.ContentUpdate.UtilityFunctions.OverrideProjectContentSettings(selProj) ? new SiteSettings(selProj.SiteID).FileServerHost : selProj.FileServerHost;
        }
        else
            host = new SiteSettings(GlobalProperties.cSiteID).FileServerHost;
        // The host is compared case-insensitively with both the request's host and its authority.
        // A FileServerHost of "files:8080" matches a request to "files:8080" through Authority,
        // even though Host alone is "files".
        return string.IsNullOrEmpty(host) || string.Compare(host, Request.Url.Host, true) == 0 || string.Compare(host, Request.Url.Authority, true) == 0;
    }

    /// <summary>
    /// True when MappedUrlBasePath is non-null on first use. The answer is then kept in view state
    /// for later postbacks.
    /// </summary>
    private bool EnableFilePicker
    {
        get
        {
            if (this.ViewState["enablefilepicker"] == null || this.ViewState["enablefilepicker"].GetType() != typeof(bool))
                if (this.MappedUrlBasePath == null)
                    this.ViewState["enablefilepicker"] = false;
                else
                    this.ViewState["enablefilepicker"] = true;
            return (bool)this.ViewState["enablefilepicker"];
        }
    }

    /// <summary>
    /// Parsed from the mode query string on every read. A missing or non-numeric value, or one
    /// outside the defined values, throws: mode=2 gives Project and mode=5 throws.
    /// </summary>
    private PageMode PgMode
    {
        get
        {
            if (Request.QueryString["mode"] == null || !Utils.IsNumeric(Request.QueryString["mode"]))
                throw new Exception("Invalid or no page mode specified.");
            if (!Enum.IsDefined(typeof(PageMode), Convert.ToInt32(Request.QueryString["mode"])))
                throw new Exception("Invalid or no page mode specified.");
            return (PageMode)Convert.ToInt32(Request.QueryString["mode"]);
        }
    }
    /// <summary>
    /// Keeps the two save buttons in step; the getter is true only when both are visible.
    /// </summary>
    private bool SaveRevButtonVisible
    {
        get
        {
            return this.btnSaveRev1.Visible && this.btnSaveRev2.Visible;
        }
        set
        {
            this.btnSaveRev2.Visible = value;
            this.btnSaveRev1.Visible = value;
        }
    }

    /// <summary>
    /// Reads the SkipPathDotDotCheckForFiles boolean from the contentmgmt section through
    /// SysConfig, defaulting to false. It is cached in the application cache for five minutes of
    /// absolute time, so a config change can take up to five minutes to apply.
    /// </summary>
    private bool SkipPathDotDotCheckForFiles
    {
        get
        {
            object SkipPathDotDotCheck = Cache["contentmgmt_SkipPathDotDotCheckForFiles"];
            if (SkipPathDotDotCheck != null && SkipPathDotDotCheck is bool)
                return (bool)SkipPathDotDotCheck;
            SkipPathDotDotCheck = SysConfig.GetIniBoolean("contentmgmt", "SkipPathDotDotCheckForFiles", false);
            Cache.Insert("contentmgmt_SkipPathDotDotCheckForFiles", SkipPathDotDotCheck, null, DateTime.UtcNow.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration);
            return (bool)SkipPathDotDotCheck;
        }
    }
}
