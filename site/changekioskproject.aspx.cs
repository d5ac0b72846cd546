/*
 * Moves one or more kiosks to another project. On first load, Page_Load picks the return link and
 * header from the shared page mode, then DoDataBind fills the destination dropdown and, in project
 * mode only, the kiosk grid. Choosing a destination runs cmbProjects_SelectedIndexChanged, which
 * shows the move button and, for a real project, fills the two release lists through BindRevLists
 * and PopulateRevList. btnMoveKiosk_Click gathers kiosk IDs from the checked grid rows or the
 * single selected kiosk, calls KioskSettings.ChangeProject, updates the project and site IDs in
 * GlobalProperties, and redirects. Page mode, user token, project, site and kiosk IDs are all read
 * from GlobalProperties.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using serverlib;
using serverlib.Kiosks;
using serverlib.Users.Roles;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.ContentUpdate;
using CS_Utility_Lib;
using System.Collections.Generic;

public partial class ChangeKioskProject : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The master page's header panel is restyled on every request, postbacks included.
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_movekiosk";

        // Header text and list binding run only on the first load, so postbacks keep the dropdown
        // items, grid rows and checkbox states from view state.
        if (!IsPostBack) {
            // Any mode other than Project falls through to the kiosk behavior.
            switch (GlobalProperties.cPageMode) {
                case GlobalProperties.PageModes.Project:
                    lb_returntoprojmenu.Visible = true;
                    // The project name is HTML-encoded before it goes into the label, while the
                    // kiosk header string is used as returned.
                    htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                    break;
                case GlobalProperties.PageModes.Kiosk:
                default:
                    lb_returntokioskmenu.Visible = true;
                    htp.Text = GlobalProperties.GetKioskHeaderString();
                    break;
            }
            DoDataBind();
        }
    }

    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        // The return target mirrors the mode switch in Page_Load.
        switch (GlobalProperties.cPageMode) {
            case GlobalProperties.PageModes.Project:
                Response.Redirect("~/projectmgmt.aspx");
                break;
            case GlobalProperties.PageModes.Kiosk:
            default:
                Response.Redirect("~/kioskmgmt.aspx");
                break;
        }
    }

    private void DoDataBind()
    {
        DataTable dt = null;
        cmbProjects.Items.Clear();
        dt = serverlib.MainMenu.GetProjectListDT(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite);
        ListItem li;
        // The loop starts at -2 so the two fixed entries come before the data rows. For example,
        // with 3 rows, i runs -2 to 2, giving the prompt, the Auto entry, then up to three
        // projects.
        for (int i = -2; i < dt.Rows.Count; i++) {
            li = null;
            if (i == -2) {
                // first row is the selection prompt
                li = new ListItem("Select a Project", string.Empty);
            } else if (i == -1) {
                // this is the auto using regex option
                li = new ListItem("[Auto Using Regex]", "0");
            } else {
                // Projects where the token lacks full kiosk edit rights are skipped.
                if (GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditKiosksFull, Convert.ToInt32(dt.Rows[i]["Project_id"]), RoleAccessType.Project) == false) {
                    continue;
                }
                // The project currently held in GlobalProperties is not offered as a destination.
                if (Convert.ToInt32(dt.Rows[i]["Project_id"]) == GlobalProperties.cProjectID) {
                    continue;
                }
                li = new ListItem(dt.Rows[i]["Project"].ToString(),
                    dt.Rows[i]["Project_id"].ToString());
                // Inactive project-sites are still listed but greyed out. They appear only if
                // GetProjectListDT returned them under the ShowInactiveProjSite setting.
                if (Convert.ToInt16(dt.Rows[i]["active"]) == 0) {
                    // if the project_site is inactive, style it
                    li.Attributes.Add("style", "color: #999999;");
                }
            }
            cmbProjects.Items.Add(li);
            li = null;
        }
        // The handler is called directly because filling the items does not raise the event. With
        // the prompt selected by default, its empty value hides both the move button and the
        // revision panel.
        cmbProjects_SelectedIndexChanged(cmbProjects, EventArgs.Empty);
        // The kiosk grid is shown only in project mode, because kiosk mode moves just
        // cSelectedKioskID.
        if (GlobalProperties.cPageMode != GlobalProperties.PageModes.Project) {
            gvKiosks.Visible = false;
            return;
        }
        gvKiosks.Visible = true;
        DataTable kiosks = null;
        kiosks = serverlib.Kiosks.UtilityFunctions.GetProjectKioskListDT(
            GlobalProperties.cUsertoken, GlobalProperties.cProjectID, GlobalProperties.ShowInactiveProjSite);
        gvKiosks.DataSource = kiosks;
        gvKiosks.DataBind();
    }

    protected void btnMoveKiosk_Click(object sender, EventArgs e)
    {
        // The prompt's empty value fails this check, while the Auto entry's "0" passes.
        if (Utils.IsNumeric(cmbProjects.SelectedValue) == false) {
            GlobalProperties.AddStartupAlert(this, "You must select a project from the list.");
            return;
        }
        List<int> KioskIDs = new List<int>();
        Control c;
        switch (GlobalProperties.cPageMode) {
            case GlobalProperties.PageModes.Project:
                // A row counts only if it is a data row with chkSel checked and an hfID present,
                // and the hidden value must parse as an int.
                foreach (GridViewRow gvr in gvKiosks.Rows) {
                    if (gvr.RowType == DataControlRowType.DataRow) {
                        c = gvr.FindControl("chkSel");
                        if (c != null && ((CheckBox)c).Checked) {
                            c = gvr.FindControl("hfID");
                            if (c != null) {
                                KioskIDs.Add(Convert.ToInt32(((HiddenField)c).Value));
                            }
                        }

                    }
                }
                break;
            case GlobalProperties.PageModes.Kiosk:
            default:
                KioskIDs.Add(GlobalProperties.cSelectedKioskID);
                break;
        }
        if (KioskIDs.Count < 1) {
            GlobalProperties.AddStartupAlert(this, "You must select at least one kiosk to move.");
            return;
        }
        try {
            // A selected value of 0, the Auto entry, becomes null and selects the ChangeProject
            // overload that takes no revisions.
            int? moveToPID = Convert.ToInt32(cmbProjects.SelectedValue);
            moveToPID = moveToPID == 0 ? (int?)null : moveToPID;
            if (!moveToPID.HasValue) {
                KioskSettings.ChangeProject(GlobalProperties.cUsertoken, KioskIDs.ToArray(), moveToPID);
                // With Auto, the destination is not known beforehand, so after a single-kiosk move
                // the project and site are read back from the kiosk. With several kiosks, the
                // stored IDs stay unchanged.
                if (KioskIDs.Count == 1) {
                    GlobalProperties.cProjectID = serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskIDs[0]);
                    GlobalProperties.cSiteID = serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(GlobalProperties.cProjectID);
                }
            } else {
                GlobalProperties.cProjectID = moveToPID.Value;
                GlobalProperties.cSiteID = serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(moveToPID.Value);
                // For an explicit destination, both chosen release IDs are passed. A value of "0"
                // means the "Select a Release" prompt was left selected.
                KioskSettings.ChangeProject(GlobalProperties.cUsertoken, KioskIDs.ToArray(), moveToPID.Value,
                    Int32.Parse(cmbCurrRev.SelectedValue), Int32.Parse(cmbDLRev.SelectedValue));
            }
            // Success leaves the page through this redirect, while the two caught exceptions show
            // an alert and keep the user on this page.
            Response.Redirect("~/projectmgmt.aspx?resettab=true");
        }
        catch (KioskNameUnitNameExistsException) {
            GlobalProperties.AddStartupAlert(this, "The kiosk name/unit name combo already exists in the new project.");
        }
        catch (TokenPermissionException) {
            GlobalProperties.AddStartupAlert(this, "You do not have permission to move kiosks from this project to the destination project.");
        }


    }
    protected void chkSelAll(object sender, EventArgs e)
    {
        Control c;
        // The header checkbox state is copied to every data row, which needs the grid to have a
        // header row.
        CheckBox cbHeader = (CheckBox)gvKiosks.HeaderRow.FindControl("chkSelAll");
        foreach (GridViewRow gvr in gvKiosks.Rows) {
            if (gvr.RowType == DataControlRowType.DataRow) {
                c = gvr.FindControl("chkSel");
                CheckBox checkbox = (CheckBox)c;
                checkbox.Checked = cbHeader.Checked;
            }
        }
    }
    protected void btnSelAll_Click(object sender, EventArgs e)
    {
        Control c;
        CheckBox cbHeader = (CheckBox)gvKiosks.HeaderRow.FindControl("chkSelAll");
        // The header checkbox is toggled first and its new state is then copied to every row, so
        // repeated clicks alternate between select-all and clear-all.
        cbHeader.Checked = !cbHeader.Checked;
        foreach (GridViewRow gvr in gvKiosks.Rows) {
            if (gvr.RowType == DataControlRowType.DataRow) {
                c = gvr.FindControl("chkSel");
                CheckBox checkbox = (CheckBox)c;
                checkbox.Checked = cbHeader.Checked;
            }
        }
    }
    protected void cmbProjects_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The revision panel needs a real project ID, so the Auto entry shows the move button but
        // no release lists.
        pnlRevs.Visible = Utils.IsNumeric(cmbProjects.SelectedValue) && cmbProjects.SelectedValue != "0";
        btnMoveKiosk.Visible = Utils.IsNumeric(cmbProjects.SelectedValue);
        if (!pnlRevs.Visible) {
            return;
        }
        BindRevLists(int.Parse(cmbProjects.SelectedValue));
    }
    private void PopulateRevList(DropDownList ddl, DataTable dt)
    {
        ddl.Items.Clear();
        // populate the list of revs into the combo box
        ListItem li;
        foreach (DataRow dr in dt.Rows) {
            li = new ListItem(Convert.ToString(dr["DispName"]),
            Convert.ToString(dr["ID"]));
            // if it's the first rev in the list or the revision is the base rev, make it red
            if (ddl.Items.Count < 1 || Convert.ToInt32(dr["is_base_revision"]) > 0) {
                li.Attributes["style"] = "font-weight: bold; color: red;";
                li.Text += "*";
            }
            ddl.Items.Add(li);
        }
    }

    private void BindRevLists(int PID)
    {
        // The download list comes from the overload with false, so the two lists can hold
        // different revisions.
        DataTable dt = serverlib.ContentUpdate.UtilityFunctions.GetProjectRevListDT(PID);
        // get list of revs and populate them into the combo box
        PopulateRevList(cmbCurrRev, dt);
        // The prompt is inserted after PopulateRevList, so the first-entry marking lands on the
        // first real revision rather than the prompt.
        cmbCurrRev.Items.Insert(0, new ListItem("Select a Release", "0"));
        cmbCurrRev.SelectedIndex = 0;
        dt = serverlib.ContentUpdate.UtilityFunctions.GetProjectRevListDT(PID, false);
        PopulateRevList(cmbDLRev, dt);
        cmbDLRev.Items.Insert(0, new ListItem("Select a Release", "0"));
        cmbDLRev.SelectedIndex = 0;
    }
}
