/*
 * Lets a user list, add, edit and delete the MTBF component types of the current site. A grid view
 * and an edit view are switched by a MultiView: Add or the grid's EditComp command opens the edit
 * view, while Save or Cancel returns to the list and rebinds it. The item being edited is carried
 * across postbacks in ViewState through CompType, where null means a new item.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using serverlib;
using serverlib.MTBF;
using serverlib.Sites;

public partial class MTBFSiteComponents : System.Web.UI.Page { 
    protected void Page_Load(object sender, EventArgs e) {

        // The heading and the grid are built only on the first request; on postbacks only the
        // handlers that change data rebind the grid.
        if (!IsPostBack) {
            htp.Text = "<div class='desc'>Manage MTBF component types for kiosks in a site.</div>";
            // The site name is HTML-encoded because it is joined straight into markup text.
            htp.Text += "<b>Site:</b> " + HttpUtility.HtmlEncode(UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
            BindCompList();
        }
    }

    protected void btnSelAllNames_Click(object sender, EventArgs e) {
        CheckBox chkSelAll = (CheckBox)gvMTBFNameList.HeaderRow.FindControl("chkSelAllNames");
        // The header box is flipped first and every row box then copies its new state, so one
        // click checks all rows and the next click unchecks them all.
        chkSelAll.Checked = !chkSelAll.Checked;
        for (Int32 i = 0; i < gvMTBFNameList.Rows.Count; i++) {
            CheckBox chk = (CheckBox)gvMTBFNameList.Rows[i].FindControl("chkSelName");
            chk.Checked = chkSelAll.Checked;
        }
    }

    //* Event Handling
    protected void btnAddComp_Click(object sender, EventArgs e) {
        // Clearing the cached item makes the later save create a new record instead of overwriting
        // the last one edited.
        CompType = null;
        txtCompTypeDesc.Text = string.Empty;
        mvMain.SetActiveView(vwEditCompType);
    }

    protected void gvMTBFNameList_RowCommand(object sender, GridViewCommandEventArgs e) {
        Int32 compTypeID;
        switch (e.CommandName) {
            case "EditComp":
                compTypeID = Convert.ToInt32(e.CommandArgument);
                CompType = MTBF_Name.GetById(compTypeID, GlobalProperties.cDBConn);
                // The load counts as failed when the returned NameId differs from the requested
                // id, so the edit view is not opened.
                if (CompType.NameId != compTypeID) {
                    CompType = null;
                    GlobalProperties.AddStartupAlert(this, "Component Type failed to load.");
                    return;
                }
                txtCompTypeDesc.Text = CompType.Name;

                mvMain.SetActiveView(vwEditCompType);
                break;

            case "DelComp":
                compTypeID = Convert.ToInt32(e.CommandArgument);
                serverlib.MTBF.Site.DeleteNamesForSite(GlobalProperties.cSiteID, compTypeID, GlobalProperties.cUsertoken);
                // The grid is rebound so the deleted row drops out of the list.
                BindCompList();
                GlobalProperties.AddStartupAlert(this, "Component deleted successfully.");
                break;
        }
    }

    private void BindCompList() {
        MTBF_Name[] compList = serverlib.MTBF.Site.GetMTBFNamesForSite(GlobalProperties.cSiteID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
        gvMTBFNameList.DataSource = compList;
        gvMTBFNameList.DataBind();
    }

    protected void btnSaveCompType_Click(object sender, EventArgs e) {
        // A null cache means this is the add path, so the new item is bound to the current site;
        // otherwise the loaded item is renamed and saved.
        if (CompType == null) {
            CompType = new MTBF_Name(GlobalProperties.cSiteID);
        }

        CompType.Name = txtCompTypeDesc.Text;
        CompType.Save(GlobalProperties.cUsertoken);

        // The cache is cleared after saving so a later Add does not reuse this item.
        CompType = null;
        BindCompList();
        mvMain.SetActiveView(vwCompTypeList);

        GlobalProperties.AddStartupAlert(this, "MTBF Component Type saved successfully.");
    }

    protected void btnCancelEditCompType_Click(object sender, EventArgs e) {
        CompType = null;
        BindCompList();
        mvMain.SetActiveView(vwCompTypeList);
    }

    //* Properties
    private MTBF_Name CompType {
        get {
            object o = ViewState["MTBFCompType_cache"];
            // A missing value or a value of another type both give null, which callers treat as no
            // item being edited.
            if (o != null && o is MTBF_Name)
                return (o as MTBF_Name);
            else
                return null;
        }
        set {
            ViewState["MTBFCompType_cache"] = value;
        }
    }
}
