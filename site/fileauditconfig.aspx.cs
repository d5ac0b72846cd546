/*
 * An ASP.NET page that edits a list of files to audit for the scope chosen by the session's page
 * mode: kiosk, project, site or group. Each entry holds a file name, client directory, MD5 and
 * length. The list is kept in ViewState across postbacks, created on first use by AuditList from
 * the current mode's ID, and written out only when the save button is clicked. A MultiView
 * switches between a paged grid of entries, a tree of revision files to pick from, and a form for
 * adding or editing one entry. Activating a view rebinds its control, and grid rows carry a hidden
 * index that maps them back into the full list.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebNavigator;

using System.Drawing;
using System.Drawing.Text;

using AjaxControlToolkit;
using serverlib;
using serverlib.ContentUpdate;
using serverlib.ContentUpdate.FileAudit;
using serverlib.Kiosks;
using serverlib.Groups;

using System.ComponentModel;



public partial class fileauditconfig : System.Web.UI.Page
{
    #region Properties

    /// <summary>
    /// Returns the audit list held in ViewState, or builds one for the current page mode from that
    /// mode's ID. If the mode matches none of the four cases, nothing is stored and the property
    /// returns null.
    /// </summary>
    private FileAuditListBase AuditList
    {
        get
        {
            // Only the immediate base type is compared, so a stored object whose class derives
            // from FileAuditListBase through another class fails this test and is replaced.
            if (ViewState["AuditList"] == null || ViewState["AuditList"].GetType().BaseType != typeof(serverlib.ContentUpdate.FileAudit.FileAuditListBase))
            {
                switch (GlobalProperties.cPageMode)
                {
                    case GlobalProperties.PageModes.Kiosk:
                        ViewState["AuditList"] = new KioskFileAuditList(GlobalProperties.cSelectedKioskID);
                        break;
                    case GlobalProperties.PageModes.Project:
                        ViewState["AuditList"] = new ProjectFileAuditList(GlobalProperties.cProjectID);
                        break;
                    case GlobalProperties.PageModes.Site:
                        ViewState["AuditList"] = new SiteFileAuditList(GlobalProperties.cSiteID);
                        break;
                    case GlobalProperties.PageModes.Group:
                        ViewState["AuditList"] = new GroupFileAuditList(GlobalProperties.cGroupID);
                        break;
                }
            }

            return (FileAuditListBase)ViewState["AuditList"];
        }
        set
        {
            ViewState["AuditList"] = value;
        }
    }

    /// <summary>
    /// Page size for the file grid, cached in ViewState for this page and backed by a user-token
    /// value whose key ends with the page mode's string form. The default is 15 when the token
    /// value is missing or not numeric.
    /// </summary>
    private int FileGridPageSize
    {
        get
        {
            if (ViewState["auditfilegridepagesize"] == null || ViewState["auditfilegridepagesize"].GetType() != typeof(int))
            {
                if (GlobalProperties.cUsertoken["auditfilegridepagesize-" + GlobalProperties.cPageMode.ToString()] == null || !CS_Utility_Lib.Utils.IsNumeric(GlobalProperties.cUsertoken["auditfilegridepagesize-" + GlobalProperties.cPageMode.ToString()]))
                {
                    ViewState["auditfilegridepagesize"] = 15;
                }
                else
                {
                    ViewState["auditfilegridepagesize"] = Convert.ToInt32(GlobalProperties.cUsertoken["auditfilegridepagesize-" + GlobalProperties.cPageMode.ToString()]);
                }
            }
            return Convert.ToInt32(ViewState["auditfilegridepagesize"]);
        }
        // Writing both places lets the chosen size outlive this page through the token while later
        // postbacks read it from ViewState.
        set
        {
            GlobalProperties.cUsertoken["auditfilegridepagesize-" + GlobalProperties.cPageMode.ToString()] = value.ToString();
            ViewState["auditfilegridepagesize"] = value;
        }
    }
    #endregion

    #region Render
    /// <summary>
    /// Before rendering, makes every data-row cell clickable so that it posts back
    /// "Edit$&lt;row&gt;" to the grid, which raises gvFileList_RowEditing. This has to happen in
    /// Render because passing true registers the postback for event validation, which ASP.NET only
    /// allows while rendering.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        for (int rowIndex = 0; rowIndex < gvFileList.Rows.Count; rowIndex++)
        {

            if (gvFileList.Rows[rowIndex].RowType == DataControlRowType.DataRow)
            {
                for (int colIndex = 0; colIndex < gvFileList.Rows[rowIndex].Cells.Count; colIndex++)
                {
                    // Cells that contain the selection checkbox are left without the handler, so
                    // ticking a box does not also open the editor.
                    bool bEnableRowTrigger = true;
                    for (int ctlIndex = 0; ctlIndex < gvFileList.Rows[rowIndex].Cells[colIndex].Controls.Count; ctlIndex++)
                    {
                        if (gvFileList.Rows[rowIndex].Cells[colIndex].Controls[ctlIndex].ID == "chkFileSel")
                        {
                            bEnableRowTrigger = false;
                            break;
                        }
                    }

                    if (bEnableRowTrigger)
                    {
                        //add this event handler to each cell so a click on the row opens it for editing
                        gvFileList.Rows[rowIndex].Cells[colIndex].Attributes.Add("onclick", ClientScript.GetPostBackClientHyperlink(this.gvFileList, "Edit$" + gvFileList.Rows[rowIndex].RowIndex, true));
                    }
                }
            }
        }
        base.Render(writer);
    }
    #endregion

    #region Page Events
    /// <summary>
    /// Applies the master page header style on every request. On first load only, it selects the
    /// starting view and shows the return link and heading for the mode, with names HTML-encoded
    /// before they go into the label.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
       Panel rightheader = (Panel)Master.FindControl("rightheader");
       rightheader.CssClass = "rightheader_kioskfileaudit";

       if (!IsPostBack)
       {
           resettabs();
           // Setting the index activates that view, and its Activate handler binds the view's
           // content.
           mvMain.ActiveViewIndex = 0;

           switch (GlobalProperties.cPageMode)
           {
               case GlobalProperties.PageModes.Kiosk:
                   {
                       lb_returntokioskmenu.Visible = true;
                       htp.Text = GlobalProperties.GetKioskHeaderString();
                       break;
                   }

               case GlobalProperties.PageModes.Project:
                   {
                       lb_returntoprojmenu.Visible = true;
                       htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                       break;
                   }
               case GlobalProperties.PageModes.Site:
                   {
                       lb_returntositemenu.Visible = true;
                       htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                       break;
                   }
               case GlobalProperties.PageModes.Group:
                   {
                       lb_returntogrpmenu.Visible = true;
                       htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                       break;
                   }
           }
        }
     
    }
    #endregion

    #region Tab Page Navigation
    protected void resettabs()
    {
    }
    #endregion

    #region Return to Menu Pages
    /// <summary>
    /// Sends the user back to the management page for the current mode. Response.Redirect ends the
    /// response, so the break statements are not reached.
    /// </summary>
    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                {
                    Response.Redirect("~/kioskmgmt.aspx");
                    break;
                }
            case GlobalProperties.PageModes.Project:
                {
                    Response.Redirect("~/projectmgmt.aspx");
                    break;
                }
            case GlobalProperties.PageModes.Site:
                {
                    Response.Redirect("~/sitemgmt.aspx");
                    break;
                }
            case GlobalProperties.PageModes.Group:
                {
                    Response.Redirect("~/groupview.aspx");
                    break;
                }
        }
    }
    #endregion

#region Grid Data Routines
    /// <summary>
    /// Shows lblNoData instead of the grid when the list is empty. Otherwise it sorts the list by
    /// checksum in descending order, applies the saved page size and binds the list as the data
    /// source.
    /// </summary>
    private void BindFileGrid()
    {
        if (AuditList.Count < 1)
        {
            gvFileList.Visible = false;
            lblNoData.Visible = true;
            return;
        }

        gvFileList.Visible = true;
        lblNoData.Visible = false;

        AuditList.Sort(SortModes.ChecksSum, SortDirections.DESC);
        gvFileList.PageSize = this.FileGridPageSize;
        gvFileList.DataSource = AuditList;
        gvFileList.DataBind();
    }

#endregion

#region MultiView Routines

    /// <summary>
    /// Rebuilds the tree under a single "Revisions" root. There is one child per revision that has
    /// items, and each revision holds the files not yet in the audit list. Each file node gets two
    /// checkbox children showing its MD5 and size. Site mode reads the revisions of the group the
    /// site belongs to.
    /// </summary>
    private void BindTreeView()
    {
        uwtFileTree.Nodes.Clear();
        Node RootNode = new Node();
        RootNode.Text = "Revisions";
        RootNode.Tag = null;
        RootNode.Expanded = true;

        DataTable tblRevs = null;

        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                {
                    tblRevs = serverlib.ContentUpdate.UtilityFunctions.GetKioskRevListDT(GlobalProperties.cSelectedKioskID);
                    break;
                }
            case GlobalProperties.PageModes.Project:
                {
                    tblRevs = serverlib.ContentUpdate.UtilityFunctions.GetProjectRevListDT(GlobalProperties.cProjectID);
                    break;
                }
            case GlobalProperties.PageModes.Site:
                {
                    tblRevs = serverlib.ContentUpdate.UtilityFunctions.GetGroupRevListDT(serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID));
                    break;
                }
            case GlobalProperties.PageModes.Group:
                {
                    tblRevs = serverlib.ContentUpdate.UtilityFunctions.GetGroupRevListDT(GlobalProperties.cGroupID);
                    break;
                }
        }
        
        // With no revision table the tree is left cleared, without even the root node.
        if (tblRevs == null)
        {
            return;
        }

        foreach (DataRow dr in tblRevs.Rows)
        {
            int revId = Convert.ToInt32(dr["ID"]);
            string strDispName = Convert.ToString(dr["DispName"]);
            Revision Rev = null;
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    Rev = new KioskRevision(GlobalProperties.cSelectedKioskID, revId);
                    break;
                case GlobalProperties.PageModes.Project:
                    Rev = new ProjectRevision(GlobalProperties.cProjectID, revId);
                    break;
                case GlobalProperties.PageModes.Site:
                    Rev = new GroupRevision(serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID), revId);
                    break;
                case GlobalProperties.PageModes.Group:
                    Rev = new GroupRevision(GlobalProperties.cGroupID, revId);
                    break;
            }


            // Revisions that have no change items are not added to the tree at all.
            if (Rev != null && Rev.Items.Count >= 1)
            {
                Node revNode = new Node();
                revNode.Text = strDispName;
                revNode.Tag = Rev;

                //if this is the first node or a base revision, then make it red/bold
                if (RootNode.Nodes.Count < 1 || Convert.ToInt32(dr["is_base_revision"]) > 0)
                {
                    revNode.Text += "*";
                    revNode.Styles.ForeColor = System.Drawing.Color.Red;
                    revNode.Styles.Font.Bold = true;
                }


                for (int revCtr = 0; revCtr < Rev.Items.Count; revCtr++)
                {
                    RevisionChangeItem fileItem = Rev.Items[revCtr];

                    //if the file doesn't already exist in the audit list, then add it to the tree on the next screen
                    if (AuditList.IndexOf(fileItem.ClientDirectory, fileItem.FileName) <= -1)
                    {
                        string strServerDisp = serverlib.ContentUpdate.FileAudit.UtilityFunctions.GetFormattedFilePath(fileItem.ClientDirectory, fileItem.FileName);
                        // The literal is two backslash characters, so each doubled separator in
                        // the formatted path becomes a single one.
                        strServerDisp = strServerDisp.Replace("\\\\", "\\");
                        object objTag = fileItem;
                        Node fileNode = new Node();
                        fileNode.Text = strServerDisp;
                        fileNode.Tag = objTag;

                        Node chkSumNode = new Node();
                        chkSumNode.Text = "MD5: " + (string.IsNullOrEmpty(fileItem.CheckSum) ? "[not checked]" : fileItem.CheckSum);
                        chkSumNode.Tag = null;
                        chkSumNode.CheckBox = CheckBoxes.True;
                        fileNode.Nodes.Add(chkSumNode);

                        Node chkSizeNode = new Node();
                        // A negative size is shown as "[not checked]", just as an empty checksum
                        // is on the MD5 node.
                        chkSizeNode.Text = "Size: " + (fileItem.FileSize.Value < 0 ? "[not checked]" : fileItem.FileSize.ToString());
                        chkSizeNode.Tag = null;
                        chkSizeNode.CheckBox = CheckBoxes.True;
                        fileNode.Nodes.Add(chkSizeNode);

                        revNode.Nodes.Add(fileNode);
                    }
                }


                //if there were no non-dup nodes beneath this revision, make it selectable
                if (revNode.Nodes.Count < 1)
                {
                    revNode.CheckBox = CheckBoxes.True;
                }

                RootNode.Nodes.Add(revNode);
            }
        }

        uwtFileTree.Nodes.Add(RootNode);
    }

    #region vwFileList Page Handlers
    protected void vwFileList_Activate(object sender, EventArgs e)
    {
        // Rebinds every time the list view becomes active, including on return from the tree and
        // from the edit form.
        BindFileGrid();
    }

    protected void btnAddFile_Click(object sender, EventArgs e)
    {
        // Activating the tree view runs vwAddFileTree_Activate, which rebuilds the tree against
        // the current list.
        mvMain.SetActiveView(vwAddFileTree);
    }

    protected void btnDelSelFiles_Click(object sender, EventArgs e)
    {
        // Collects the full-list indexes of the checked rows on the current page, read from each
        // row's hidden field.
        ArrayList IDList = new ArrayList();
        for (int ctr = 0; ctr < gvFileList.Rows.Count; ctr++)
        {
            CheckBox cbDel = (CheckBox)gvFileList.Rows[ctr].FindControl("chkFileSel");
            if (cbDel.Checked)
            {
                //ctr is essentially the index within the current page, so we need to convert it to an overall AuditList index
                HiddenField hdnIdx = (HiddenField)gvFileList.Rows[ctr].FindControl("hfFileIdx");
                int auditListIdx = Convert.ToInt32(hdnIdx.Value);
                IDList.Add(auditListIdx);
            }
        }

        IDList.Sort();

        //NOTE:  By reverse-processing our deletes in teh same order as sorted, we won't have to increment any values or deal with shifting indexes.
        for (int ctr2 = IDList.Count - 1; ctr2 >= 0; ctr2--)
        {
            // For checked indexes 2, 5 and 7, removal runs 7, 5, 2, so each earlier removal leaves
            // the remaining target positions unchanged.
            AuditList.RemoveAt(Convert.ToInt32(IDList[ctr2]));
        }

        BindFileGrid();
    }

    /// <summary>
    /// The header control acts as a button. Rows follow the toggled header state, and only rows on
    /// the current grid page are affected.
    /// </summary>
    protected void btnSelAllFiles_Click(object sender, EventArgs e)
    {
        CheckBox cbCtl = (CheckBox)gvFileList.HeaderRow.FindControl("chkSelAllFiles");
        cbCtl.Checked = !cbCtl.Checked;     //this is button, so first toggle the value

        for (int ctr = 0; ctr < gvFileList.Rows.Count; ctr++)
        {
            CheckBox cbDel = (CheckBox)gvFileList.Rows[ctr].FindControl("chkFileSel");
            cbDel.Checked = cbCtl.Checked;
        }
    }

    /// <summary>
    /// Each cast assumes the stored list is the class that AuditList creates for the current mode.
    /// </summary>
    protected void btnSaveList_Click(object sender, EventArgs e)
    {
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                ((KioskFileAuditList)this.AuditList).Save(GlobalProperties.cUsertoken);
                break;
            case GlobalProperties.PageModes.Project:
                ((ProjectFileAuditList)this.AuditList).Save(GlobalProperties.cUsertoken);
                break;
            case GlobalProperties.PageModes.Site:
                ((SiteFileAuditList)this.AuditList).Save(GlobalProperties.cUsertoken);
                break;
            case GlobalProperties.PageModes.Group:
                ((GroupFileAuditList)this.AuditList).Save(GlobalProperties.cUsertoken);
                break;
        }

        GlobalProperties.AddStartupAlert(this, "Audit list successfully saved!");
    }
    #endregion

    #region vwGetRevs Page Handlers

    protected void vwAddFileTree_Activate(object sender, EventArgs e)
    {
        // Rebuilt on each activation, so tree selections do not survive leaving the view.
        BindTreeView();
    }

    protected void btnAddSel_Click(object sender, EventArgs e)
    {
        // Starts at the top-level node collection, then returns to the list view, which rebinds
        // the grid.
        AddCheckedFilesFromNode(uwtFileTree.Nodes);
        mvMain.SetActiveView(vwFileList);
    }

    /// <summary>
    /// Walks the tree recursively. A node whose tag is exactly a RevisionChangeItem is handled as a
    /// file and not descended into, so the checked state of its MD5 and Size children is never
    /// read. Other nodes with children are searched further.
    /// </summary>
    private void AddCheckedFilesFromNode(Nodes Nodes)
    {
        foreach (Node node in Nodes)
        {
            Type type = null;
            if (node.Tag != null)
            {
                type = node.Tag.GetType();
            }

            if (type == typeof(RevisionChangeItem))
            {
                // Counts as ticked only when the node has no checkbox setting of its own, or an
                // explicit False while the tree shows checkboxes everywhere, and the node is
                // checked.
                if ((node.CheckBox == CheckBoxes.NotSet ||
                    (node.CheckBox == CheckBoxes.False && uwtFileTree.CheckBoxes == true)) &&
                    node.Checked == true)
                {
                    RevisionChangeItem chgItem = (RevisionChangeItem)node.Tag;
                    int existingIdx = AuditList.IndexOf(chgItem.ClientDirectory, chgItem.FileName);
                    // An entry with the same directory and name gets its MD5 and length
                    // overwritten; otherwise a new entry is added. Any negative size becomes -1,
                    // so -5 is stored as -1 and 2048 as 2048.
                    if (existingIdx > -1)
                    {
                        AuditList[existingIdx].MD5 = chgItem.CheckSum;
                        AuditList[existingIdx].FileLength = chgItem.FileSize.Value < 0 ? -1 : chgItem.FileSize.Value;
                    }
                    else
                    {
                        AuditList.Add(chgItem.FileName, chgItem.ClientDirectory, chgItem.CheckSum, chgItem.FileSize.Value < 0 ? -1 : chgItem.FileSize.Value);
                    }
                }
            }
            else if (node.Nodes.Count > 0)
            {
                AddCheckedFilesFromNode(node.Nodes);
            }
        }
    }

    /// <summary>
    /// Pushes the new state down to the node's eligible descendants. Unchecking also unchecks every
    /// ancestor up to the root. The tree is then collapsed and only the path to this node and the
    /// node itself are expanded.
    /// </summary>
    protected void uwtFileTree_NodeChecked(object sender, WebTreeNodeCheckedEventArgs e)
    {
        ChangeNodeCheckStateRecurseChild(e.Node.Nodes, ((Leaf)e.Node).Checked);
        if (!((Leaf)e.Node).Checked)
        {
            ChangeNodeCheckStateRecurseParent(e.Node, false);
        }

        //collapse all and only expand this node's hierarcy
        uwtFileTree.CollapseAll();
        e.Node.Expand(false);
        ExpandNodeCheckStateRecurseParent(e.Node);
    }

    /// <summary>
    /// Children with an explicit True checkbox setting, such as the MD5 and Size nodes, are neither
    /// changed nor descended into.
    /// </summary>
    private void ChangeNodeCheckStateRecurseChild(Nodes Nodes, bool NewState)
    {
        foreach (Node chkNode in Nodes)
        {
            if (chkNode.CheckBox == CheckBoxes.NotSet || (uwtFileTree.CheckBoxes == true && chkNode.CheckBox == CheckBoxes.False))
            {
                chkNode.Checked = NewState;
                if (chkNode.Nodes.Count > 0)
                {
                    ChangeNodeCheckStateRecurseChild(chkNode.Nodes, NewState);
                }
            }
        }
    }

    /// <summary>
    /// Stops at a node without a parent, so the "Revisions" root is the last node changed.
    /// </summary>
    private void ChangeNodeCheckStateRecurseParent(Node Node, bool NewState)
    {
        if (Node == null || Node.Parent == null) { return; }

        Node.Parent.Checked = NewState;

        ChangeNodeCheckStateRecurseParent(Node.Parent, NewState);
    }

    /// <summary>
    /// Expands each ancestor in turn, so the path to the checked node stays open after CollapseAll.
    /// </summary>
    private void ExpandNodeCheckStateRecurseParent(Node child)
    {
        if (child == null || child.Parent == null) { return; }

        child.Parent.Expand(false);

        ExpandNodeCheckStateRecurseParent(child.Parent);
    }
    #endregion
    #region vwAddEditFile

    protected void btnCancelFile_Click(object sender, EventArgs e)
    {    
        // Leaves the list untouched. The form values are only applied in btnSaveFile_Click.
        mvMain.SetActiveView(vwFileList);
    }

    protected void btnManAddFile_Click(object sender, EventArgs e)
    {
        // An index of -1 puts the form in add mode.
        AddEditFile(-1);
    }

    protected void gvFileList_RowEditing(object sender, GridViewEditEventArgs e)
    {
        HiddenField hdnIdx = (HiddenField)gvFileList.Rows[e.NewEditIndex].FindControl("hfFileIdx");
        int auditListIdx = Convert.ToInt32(hdnIdx.Value);

        AddEditFile(auditListIdx);
    }

    /// <summary>
    /// Stores the index in hfFEFileIndex for btnSaveFile_Click, then fills the form. Add mode
    /// clears every field. Edit mode loads the entry and makes name and directory read-only, since
    /// those two fields are how entries are matched.
    /// </summary>
    private void AddEditFile(int index)
    {
        hfFEFileIndex.Value = index.ToString();

        if (index < 0)
        {
            lblFEHeading.Text = "Add New File";
            txtFEChecksum.Text = string.Empty;
            txtFEFileDir.Text = string.Empty;
            txtFEFileName.Text = string.Empty;
            numFESize.Value = 0;

            txtFEFileName.ReadOnly = false;
            txtFEFileDir.ReadOnly = false;
        }
        else
        {
            lblFEHeading.Text = "Edit File";
            txtFEChecksum.Text = AuditList[index].MD5;
            txtFEFileDir.Text = AuditList[index].ClientDirectory;
            txtFEFileName.Text = AuditList[index].FileName;
            numFESize.Value = AuditList[index].FileLength;

            txtFEFileName.ReadOnly = true;
            txtFEFileDir.ReadOnly = true;
        }

        mvMain.SetActiveView(vwAddEditFile);
    }
    #endregion  //vwAddEditFile
    #endregion  //MultiView Routines

    #region Gridview Handlers

    /// <summary>
    /// Forces the pager to show after binding. BottomPagerRow is null when the grid has no pager
    /// row, and the method returns in that case.
    /// </summary>
    protected void gvFileList_DataBound(object sender, EventArgs e)
    {
        gvFileList.PagerSettings.Visible = true;
        GridViewRow pagerRow = gvFileList.BottomPagerRow;
        if (pagerRow == null) return;
        pagerRow.Visible = true;
    }

    protected void gvFileList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Repeated for each bound row, so the pager stays visible whatever the row count.
        gvFileList.PagerSettings.Visible = true;
    }

    protected void gvFileList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
    }

    protected void GridViewPager1_SelectedPageChanged(object sender, EventArgs e)
    {
        // The pager counts pages from 1 and the grid from 0, so choosing page 2 sets PageIndex to
        // 1.
        gvFileList.PageIndex = ((GridViewPager)sender).SelectedPage - 1;
        BindFileGrid();
    }

    protected void GridViewPager1_SelectePageSizeChanged(object sender, EventArgs e)
    {
        // Goes through the property setter, so the new size is saved to the user token before the
        // grid is rebound.
        FileGridPageSize = ((GridViewPager)sender).SelectedPageSize;
        BindFileGrid();
    }

    #endregion  //Gridview Handlers

    /// <summary>
    /// Applies the form to the list using the index saved by AddEditFile. In add mode it first
    /// looks for an entry with the same directory and name. A match shows an alert and keeps the
    /// form open, and no match adds a new entry. In edit mode only MD5 and length change, because
    /// name and directory were read-only.
    /// </summary>
    protected void btnSaveFile_Click(object sender, EventArgs e)
    {
        int editIndex = Convert.ToInt32(hfFEFileIndex.Value);
        if (editIndex < 0)
        {
            editIndex = AuditList.IndexOf(txtFEFileDir.Text, txtFEFileName.Text);
            if (editIndex < 0)
            {
                AuditList.Add(txtFEFileName.Text, txtFEFileDir.Text, txtFEChecksum.Text, numFESize.ValueLong);
            }
            else
            {
                GlobalProperties.AddStartupAlert(this, "A file with the specified name and client path\\r\\nalready exists in this audit list.  Please\\r\\nupdate the existing entry instead of creating a new one.");
                return;
            }
        }
        else
        {
            AuditList[editIndex].MD5 = txtFEChecksum.Text;
            AuditList[editIndex].FileLength = numFESize.ValueLong;
        }
        
        // Returning to the list view activates it, which rebinds the grid with the change.
        mvMain.SetActiveView(vwFileList);
    }
}
