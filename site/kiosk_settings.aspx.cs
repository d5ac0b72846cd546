/*
 * A Web Forms page for editing one kiosk: its general fields, its current and download releases at
 * kiosk, project and group level, its server feature access and a grid of custom name/value
 * properties. Three ViewState-backed properties lazily build their model objects from the selected
 * kiosk and site ids, so edits pile up across postbacks. Nothing reaches storage until btnSave
 * copies the form into GeneralSettings and saves both objects, except the name list and kiosk
 * deletion, which are written at once. On first load the access checklist must be built before
 * PopulateGeneralSettings ticks its boxes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class kiosk_settings : System.Web.UI.Page
{
    /// <summary>
    /// Kept in ViewState under "ckd" and rebuilt for the selected kiosk when missing or of another
    /// type. The grid handlers add, edit and remove items only in this copy; nothing is written
    /// until btnSave_Click calls SaveItems.
    /// </summary>
    protected serverlib.CustomData.CustomKioskData CustomProperties
    {
        get
        {
            if (ViewState["ckd"] == null ||
                ViewState["ckd"].GetType() != typeof(serverlib.CustomData.CustomKioskData))
                ViewState["ckd"] = new serverlib.CustomData.CustomKioskData(GlobalProperties.cSelectedKioskID);
            return (serverlib.CustomData.CustomKioskData)ViewState["ckd"];
        }
        set { ViewState["ckd"] = value; }
    }

    /// <summary>
    /// Per-site list of kiosk custom data names, cached in ViewState under "cnl" by the same lazy
    /// pattern; btnSubmitProp_Click saves it as soon as a name is added.
    /// </summary>
    protected serverlib.CustomData.CustomDataNameList CustomNameList
    {
        get
        {
            if (ViewState["cnl"] == null ||
                ViewState["cnl"].GetType() != typeof(serverlib.CustomData.CustomDataNameList))
                ViewState["cnl"] = new serverlib.CustomData.CustomDataNameList(GlobalProperties.cSiteID, serverlib.CustomData.CustomDataType.Kiosk);
            return (serverlib.CustomData.CustomDataNameList)ViewState["cnl"];
        }
        set { ViewState["cnl"] = value; }
    }

    /// <summary>
    /// Kiosk settings cached in ViewState under "ks"; the form controls are copied into it only by
    /// SetGeneralSettings when saving.
    /// </summary>
    protected serverlib.Kiosks.KioskSettings GeneralSettings
    {
        get
        {
            if (ViewState["ks"] == null ||
                ViewState["ks"].GetType() != typeof(serverlib.Kiosks.KioskSettings))
                ViewState["ks"] = new serverlib.Kiosks.KioskSettings(GlobalProperties.cSelectedKioskID);
            return (serverlib.Kiosks.KioskSettings)ViewState["ks"];
        }
        set { ViewState["ks"] = value; }
    }

    /// <summary>
    /// Puts all three tabs back to their plain style so each tab handler can then mark just its own
    /// tab as "_on".
    /// </summary>
    protected void resettabs()
    {
        lb_contentRev.CssClass = "tab_contentrevisions";
        lb_settings.CssClass = "tab_settings";
        lb_properties.CssClass = "tab_customproperties";
    }

    /// <summary>
    /// Makes clicking a data cell start editing. Each data row not being edited gets an onclick
    /// that posts "Edit$&lt;rowIndex&gt;", which the GridView raises as RowEditing. For example,
    /// row 2 with four cells gets the handler on cells 0 to 2, and the last cell gets none. The
    /// third argument registers the postback for event validation, which must happen during Render.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        for (int i = 0; i < this.gvCKP.Rows.Count; i++)
        {
            if (gvCKP.Rows[i].RowType == DataControlRowType.DataRow && gvCKP.Rows[i].RowIndex != gvCKP.EditIndex)
            {
                for (int j = 0; j < gvCKP.Rows[i].Cells.Count - 1; j++)
                {
                    this.gvCKP.Rows[i].Cells[j].Attributes.Add("onclick",
                        this.ClientScript.GetPostBackClientHyperlink(this.gvCKP, "Edit$" + this.gvCKP.Rows[i].RowIndex, true));
                }
            }
        }
        base.Render(writer);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        this.lbl_title.Text = "Kiosk Settings";

        // Runs on every request, postbacks included, so the master header keeps this page's style.
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_KioskSettings";

        // Only on first load; on postbacks the controls keep their posted values and the model
        // objects come back from ViewState.
        if (!Page.IsPostBack)
        {
            this.htp.Text = GlobalProperties.GetKioskHeaderString();
            resettabs();
            lb_settings.CssClass = "tab_settings_on";
            MV_KioskSettings.ActiveViewIndex = 0;
            // Must come before PopulateGeneralSettings, whose call to PopulateServerAccessList can
            // only tick items that already exist.
            BindServerAccessList();
            PopulateGeneralSettings();
            BindCustomPropertiesGrid();
        }
    }

    /// <summary>
    /// Fills the list with DispName as text and ID as value. The first row and any row whose
    /// is_base_revision is above zero get a red bold style and a "*" suffix. Rows A (0), B (1), C
    /// (0) give "A*", "B*", "C". Callers add the "Select a Release" item at index 0 afterwards, so
    /// it is never marked.
    /// </summary>
    private void PopulateRevList(DropDownList ddl, DataTable dt)
    {
        ddl.Items.Clear();
        foreach (DataRow row in dt.Rows)
        {
            ListItem item = new ListItem(Convert.ToString(row["DispName"]), Convert.ToString(row["ID"]));
            if (ddl.Items.Count < 1 || Convert.ToInt32(row["is_base_revision"]) > 0)
            {
                item.Attributes["style"] = "font-weight: bold; color: red;";
                item.Text += "*";
            }
            ddl.Items.Add(item);
        }
    }

    private void PopulateGeneralSettings()
    {
        int kiosk_id, project_id, group_id;
        DataTable dt, dtProj, dtGroup;

        kiosk_id = GlobalProperties.cSelectedKioskID;
        // The one-argument call fills the current list and the call passing false fills the
        // download list. dt is reused, so from the next call on it holds the download rows that
        // the lookup further down queries.
        dt = serverlib.ContentUpdate.UtilityFunctions.GetKioskRevListDT(kiosk_id);
        PopulateRevList(ddlCurKioskRev, dt);
        // The placeholder has value "0", so a stored release id of 0 selects it, and an id with no
        // match leaves it selected.
        ddlCurKioskRev.Items.Insert(0, new ListItem("Select a Release", "0"));
        ddlCurKioskRev.SelectedIndex = 0;
        dt = serverlib.ContentUpdate.UtilityFunctions.GetKioskRevListDT(kiosk_id, false);
        PopulateRevList(ddlDlKioskRev, dt);
        ddlDlKioskRev.Items.Insert(0, new ListItem("Select a Release", "0"));
        ddlDlKioskRev.SelectedIndex = 0;

        project_id = serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(kiosk_id);
        dtProj = serverlib.ContentUpdate.UtilityFunctions.GetProjectRevListDT(project_id);
        PopulateRevList(ddlCurProjRev, dtProj);
        ddlCurProjRev.Items.Insert(0, new ListItem("Select a Release", "0"));
        ddlCurProjRev.SelectedIndex = 0;
        dtProj = serverlib.ContentUpdate.UtilityFunctions.GetProjectRevListDT(project_id, false);
        PopulateRevList(ddlDlProjRev, dtProj);
        ddlDlProjRev.Items.Insert(0, new ListItem("Select a Release", "0"));
        ddlDlProjRev.SelectedIndex = 0;

        // Group id comes through the chain kiosk, project, site, group.
        group_id = serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(kiosk_id)));
        dtGroup = serverlib.ContentUpdate.UtilityFunctions.GetGroupRevListDT(group_id);
        PopulateRevList(ddlCurSiteRev, dtGroup);
        ddlCurSiteRev.Items.Insert(0, new ListItem("Select a Release", "0"));
        ddlCurSiteRev.SelectedIndex = 0;
        dtGroup = serverlib.ContentUpdate.UtilityFunctions.GetGroupRevListDT(group_id, false);
        PopulateRevList(ddlDlSiteRev, dtGroup);
        ddlDlSiteRev.Items.Insert(0, new ListItem("Select a Release", "0"));
        ddlDlSiteRev.SelectedIndex = 0;

        txtKioskName.Text = GeneralSettings.KioskName;
        txtUnitName.Text = GeneralSettings.UnitName;
        txtDesc.Text = GeneralSettings.KioskDescription;

        DropDownList ddl = ddlCurKioskRev;
        // Each dropdown below follows the same pattern: find the item whose value equals the
        // stored id and select it, or keep the placeholder.
        ListItem item = ddl.Items.FindByValue(GeneralSettings.CurrentKioskReleaseID.ToString());
        if (item != null)
            ddl.SelectedIndex = ddl.Items.IndexOf(item);

        ddl = ddlDlKioskRev;
        // The filter is built by concatenation, e.g. "ID=42", and runs against the download rows
        // loaded into dt.
        DataRow[] foundRows = dt.Select("ID=" + GeneralSettings.DownloadKioskReleaseID);
        if (foundRows == null)
            GeneralSettings.DownloadKioskReleaseID = 0;
        item = ddl.Items.FindByValue(GeneralSettings.DownloadKioskReleaseID.ToString());
        if (item != null)
            ddl.SelectedIndex = ddl.Items.IndexOf(item);

        ddl = ddlCurProjRev;
        item = ddl.Items.FindByValue(GeneralSettings.CurrentProjectReleaseID.ToString());
        if (item != null)
            ddl.SelectedIndex = ddl.Items.IndexOf(item);

        ddl = ddlDlProjRev;
        foundRows = dtProj.Select("ID=" + GeneralSettings.DownloadProjectReleaseID);
        if (foundRows == null)
            GeneralSettings.DownloadProjectReleaseID = 0;
        item = ddl.Items.FindByValue(GeneralSettings.DownloadProjectReleaseID.ToString());
        if (item != null)
            ddl.SelectedIndex = ddl.Items.IndexOf(item);

        ddl = ddlCurSiteRev;
        item = ddl.Items.FindByValue(GeneralSettings.CurrentSiteReleaseID.ToString());
        if (item != null)
            ddl.SelectedIndex = ddl.Items.IndexOf(item);

        ddl = ddlDlSiteRev;
        foundRows = dtGroup.Select("ID=" + GeneralSettings.DownloadSiteReleaseID);
        if (foundRows == null)
            GeneralSettings.DownloadSiteReleaseID = 0;
        item = ddl.Items.FindByValue(GeneralSettings.DownloadSiteReleaseID.ToString());
        if (item != null)
            ddl.SelectedIndex = ddl.Items.IndexOf(item);

        txtPhoneNum.Text = GeneralSettings.PhoneNumber;
        // An unset install date (DateTime.MinValue) is shown as a fixed early date rather than the
        // minimum value.
        dpInstallDate.Value = (GeneralSettings.InstallDate != DateTime.MinValue) ? GeneralSettings.InstallDate : new DateTime(1901, 1, 1);
        txtIPAddr.Text = GeneralSettings.IPAddress;
        // Shown read-only; SetGeneralSettings does not write the timestamp back.
        lblLastUpdateVal.Text = GeneralSettings.Timestamp.ToString();
        chkActive.Checked = GeneralSettings.IsActive;

        PopulateServerAccessList();

        //make sure the setting is between the MinValue and MaxValue first
        if (GeneralSettings.ServerCommandInterval > numSvrCmdInt.MaxValue)
            numSvrCmdInt.MaxValue = GeneralSettings.ServerCommandInterval;
        // The lower bound is widened the same way: a stored 5 with MinValue 10 lowers MinValue to
        // 5, so the value is shown unchanged instead of being clamped.
        if (GeneralSettings.ServerCommandInterval < numSvrCmdInt.MinValue)
            numSvrCmdInt.MinValue = GeneralSettings.ServerCommandInterval;
        numSvrCmdInt.Value = GeneralSettings.ServerCommandInterval;
    }

    /// <summary>
    /// Copies every form control into the cached GeneralSettings in memory and returns true; saving
    /// is left to btnSave_Click.
    /// </summary>
    private bool SetGeneralSettings()
    {
        GeneralSettings.KioskName = txtKioskName.Text;
        GeneralSettings.UnitName = txtUnitName.Text;
        GeneralSettings.KioskDescription = txtDesc.Text;

        // A placeholder selection ("0") is stored as release id 0.
        GeneralSettings.CurrentKioskReleaseID = Convert.ToInt32(ddlCurKioskRev.SelectedValue);
        GeneralSettings.DownloadKioskReleaseID = Convert.ToInt32(ddlDlKioskRev.SelectedValue);
        GeneralSettings.CurrentProjectReleaseID = Convert.ToInt32(ddlCurProjRev.SelectedValue);
        GeneralSettings.DownloadProjectReleaseID = Convert.ToInt32(ddlDlProjRev.SelectedValue);
        GeneralSettings.CurrentSiteReleaseID = Convert.ToInt32(ddlCurSiteRev.SelectedValue);
        GeneralSettings.DownloadSiteReleaseID = Convert.ToInt32(ddlDlSiteRev.SelectedValue);

        GeneralSettings.PhoneNumber = txtPhoneNum.Text;
        GeneralSettings.InstallDate = dpInstallDate.Value;
        GeneralSettings.IPAddress = txtIPAddr.Text;

        GeneralSettings.IsActive = chkActive.Checked;
        // Writes the checklist back into KioskServerAccess with the inverted meaning used when it
        // was filled.
        SetServerAccessList();

        GeneralSettings.ServerCommandInterval = numSvrCmdInt.ValueInt;

        return true;
    }

    protected void lbl_returntokioskmenu_Click(object sender, EventArgs e)
    {
        // Leaves without saving, so edits held in ViewState are dropped.
        Response.Redirect("~/kioskmgmt.aspx");
    }

    protected void lb_settings_Click(object sender, EventArgs e)
    {
        resettabs();
        lb_settings.CssClass = "tab_settings_on";
        // View indices: 0 is settings, 1 custom properties, 2 content revisions; the tab order
        // does not match the index order.
        MV_KioskSettings.ActiveViewIndex = 0;
    }

    protected void lb_contentRev_Click(object sender, EventArgs e)
    {
        resettabs();
        lb_contentRev.CssClass = "tab_contentrevisions_on";
        MV_KioskSettings.ActiveViewIndex = 2;
    }

    protected void lb_properties_Click(object sender, EventArgs e)
    {
        resettabs();
        lb_properties.CssClass = "tab_customproperties_on";
        MV_KioskSettings.ActiveViewIndex = 1;
    }

    /// <summary>
    /// Rebinds from the in-memory property list. Each handler that changes EditIndex or the list
    /// calls it so the grid shows the change.
    /// </summary>
    protected void BindCustomPropertiesGrid()
    {
        gvCKP.DataSource = CustomProperties.GetPropertyListDT();
        gvCKP.DataBind();
    }

    protected void gvCKP_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // The edited row is also made the selected row; clearing both on cancel or update returns
        // the grid to its plain state.
        this.gvCKP.EditIndex = e.NewEditIndex;
        this.gvCKP.SelectedIndex = e.NewEditIndex;
        BindCustomPropertiesGrid();
    }

    protected void gvCKP_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        this.gvCKP.EditIndex = -1;
        this.gvCKP.SelectedIndex = -1;

        BindCustomPropertiesGrid();
    }

    protected void gvCKP_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        this.gvCKP.EditIndex = -1;
        this.gvCKP.SelectedIndex = -1;

        // The hidden field hfCKPName holds a name id as an int. IndexOf with that id finds the
        // item, whose Data becomes the textbox text. Rows still holds the posted edit row until
        // the rebind, so clearing EditIndex first does not lose the controls read here.
        this.CustomProperties[this.CustomProperties.IndexOf(Convert.ToInt32((((HiddenField)((GridView)sender).Rows[e.RowIndex].FindControl("hfCKPName"))).Value))].Data = ((TextBox)((GridView)sender).Rows[e.RowIndex].FindControl("txtCKPValue")).Text;

        BindCustomPropertiesGrid();
    }

    protected void gvCKP_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Removes the item with the row's name id from the in-memory list; nothing is written
        // until btnSave calls SaveItems.
        this.CustomProperties.RemoveAt(this.CustomProperties.IndexOf(Convert.ToInt32((((HiddenField)((GridView)sender).Rows[e.RowIndex].FindControl("hfCKPName"))).Value)));

        BindCustomPropertiesGrid();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (!SetGeneralSettings())
            return;

        // Settings are saved before custom properties, both with the current user token; the
        // redirect then ends the response.
        GeneralSettings.SaveSettings(GlobalProperties.cUsertoken);
        CustomProperties.SaveItems(GlobalProperties.cUsertoken);

        Response.Redirect("~/kioskmgmt.aspx");
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/kioskmgmt.aspx");
    }

    /// <summary>
    /// Switches to add mode: hides the grid and the page buttons and shows the add panel. DataBind
    /// refills the name list, and the loop then removes names this kiosk already uses, so each name
    /// is offered once per kiosk.
    /// </summary>
    protected void btnNewCustomProperty_Click(object sender, EventArgs e)
    {
        gvCKP.Visible = false;
        btnNewCustomProperty.Visible = false;
        pnlAddCustomProperty.Visible = true;

        btnSave.Visible = false;
        btnCancel.Visible = false;
        btnDelKiosk.Visible = false;

        ddlPropName.DataBind();

        for (int i = 0; i < CustomProperties.Count; i++)
        {
            ListItem li = ddlPropName.Items.FindByValue(CustomProperties[i].NameId.ToString());
            if (li != null)
                ddlPropName.Items.Remove(li);
        }

        // The "<add new name>" entry at index 0 with value -666 is the marker btnSubmitProp_Click
        // checks by index. With three names, one already used, the list becomes marker plus two
        // and index 1 is picked; if every name is used, only the marker is left and index 0 is
        // picked.
        ddlPropName.Items.Insert(0, new ListItem("<add new name>", "-666"));
        ddlPropName.SelectedIndex = ddlPropName.Items.Count > 1 ? 1 : 0;
        // Setting SelectedIndex in code does not raise the change event, so the handler is called
        // directly to show or hide the new-name textbox.
        ddlPropName_SelectedIndexChanged(ddlPropName, null);

        txtNewPropName.Text = string.Empty;
        txtPropVal.Text = string.Empty;
    }

    protected void btnCancelProp_Click(object sender, EventArgs e)
    {
        //hide the property combobox and the text box to add property name and value
        gvCKP.Visible = true;
        btnNewCustomProperty.Visible = true;
        pnlAddCustomProperty.Visible = false;

        btnSave.Visible = true;
        btnCancel.Visible = true;
        btnDelKiosk.Visible = true;
    }

    protected void btnSubmitProp_Click(object sender, EventArgs e)
    {
        int name_id;

        // Index 0 is the marker item. The new name is saved at once via SaveList, then its id is
        // read back from the list by its text.
        if (ddlPropName.SelectedIndex == 0) //<add new name>
        {
            CustomNameList.AddName(txtNewPropName.Text);
            CustomNameList.SaveList();
            name_id = CustomNameList[CustomNameList.IndexOf(txtNewPropName.Text)].NameID;
        }
        else
        {
            name_id = Convert.ToInt32(ddlPropName.SelectedValue);
        }

        // Added only to the in-memory list; it is saved with the rest when btnSave is clicked.
        this.CustomProperties.Add(new serverlib.CustomData.CustomDataItem(GlobalProperties.cSelectedKioskID, name_id, txtPropVal.Text));
        BindCustomPropertiesGrid();

        //hide the property combobox and the text box to add property name and value
        gvCKP.Visible = true;
        btnNewCustomProperty.Visible = true;
        pnlAddCustomProperty.Visible = false;

        btnSave.Visible = true;
        btnCancel.Visible = true;
        btnDelKiosk.Visible = true;
    }

    protected void ddlPropName_SelectedIndexChanged(object sender, EventArgs e)
    {
        //show textbox only if <add new name> is selected
        lblNewPropName.Visible = (ddlPropName.SelectedIndex == 0);
        txtNewPropName.Visible = (ddlPropName.SelectedIndex == 0);
    }


    protected void btnDelKiosk_Click(object sender, EventArgs e)
    {
        // Deletes straight away with the user token; pending edits on this page are not saved
        // first.
        GeneralSettings.DeleteKiosk(GlobalProperties.cUsertoken);

        Response.Redirect("projectmgmt.aspx?resettab=true");
    }

    protected void gvCKP_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }

    /// <summary>
    /// Adds one checkbox per feature enum value, with the StringEnum text as label and the numeric
    /// value as a string. Unboxing each value to Int64 works only because the enum's underlying
    /// type is long; any other type would throw InvalidCastException.
    /// </summary>
    private void BindServerAccessList()
    {
        Array enum_vals = Enum.GetValues(typeof(serverlib.Kiosks.KioskServerAccess.KioskServerFeatures));
        for (int row_index = 0; row_index < enum_vals.Length; row_index++)
        {
            Int64 item_val = (Int64)enum_vals.GetValue(row_index);
            string item_string = StringEnum.GetStringValue((serverlib.Kiosks.KioskServerAccess.KioskServerFeatures)item_val);
            ListItem item = new ListItem(item_string, item_val.ToString());

            cblServerAccess.Items.Add(item);
        }
    }

    /// <summary>
    /// Ticks each box from its feature flag, parsing the enum value back from the item's Value; a
    /// flag of true leaves the box unticked.
    /// </summary>
    private void PopulateServerAccessList()
    {
        foreach (ListItem li in cblServerAccess.Items)
        {
            Int64 item_val = Int64.Parse(li.Value);

            //the enum uses the opposite of what the DB uses
            li.Selected = !GeneralSettings.KioskServerAccess[(serverlib.Kiosks.KioskServerAccess.KioskServerFeatures)item_val];
        }
    }

    /// <summary>
    /// Reverses PopulateServerAccessList: a ticked box stores false, so loading and then saving
    /// leaves every flag unchanged.
    /// </summary>
    private void SetServerAccessList()
    {
        foreach (ListItem li in cblServerAccess.Items)
        {
            Int64 item_val = Int64.Parse(li.Value);
            //the enum uses the opposite of what the DB uses
            GeneralSettings.KioskServerAccess[(serverlib.Kiosks.KioskServerAccess.KioskServerFeatures)item_val] = !li.Selected;
        }
    }
}
