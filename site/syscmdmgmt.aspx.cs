/*
 * Code-behind for a page that queues predefined custom commands for kiosks. The session's page
 * mode scopes each command to a site, group, project or the one selected kiosk. On first load,
 * Page_Load fills the command list with a placeholder, bounds the date picker and sets labels per
 * mode. In kiosk mode it checks permission and then shows that kiosk's pending commands through
 * BindMyGrid. Each request builds KCC for the selected kiosk, and the delete handler edits, saves
 * and rebinds it. Add checks the chosen command and date, calls the apply function for the mode
 * and reports the outcome as a startup alert.
 */
using System;
using System.Web.Security;
using System.Web.Profile;
using System.Data;
using System.Data.Odbc;
using Infragistics.WebUI.WebDataInput;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

public class SystemCommandPage : System.Web.UI.Page
{
    protected ctrl_headertextpanel HeaderTextPanel;
    protected Label lbl_title;
    protected LinkButton lb_returntokioskmenu;
    protected LinkButton lb_returntoprojmenu;
    protected LinkButton lb_returntogrpmenu;
    protected LinkButton lb_returntositemenu;
    protected Label GridLabel;
    protected GridView GridActions;
    protected Label Label2;
    protected DropDownList ddlAction;
    protected Label Label5;
    protected WebDateTimeEdit wdteExecDate;
    protected Addons_DeviceManager_kbutton btnAddNew;
    protected Addons_DeviceManager_kbutton btnDelSelFiles;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Opened per page instance; BindMyGrid closes it and then drops the reference.
    /// </summary>
    private OdbcConnection GridConn = serverlib.Database.UtilityFunctions.GetDBConnection();
    /// <summary>
    /// Placeholder whose value "0" means no command chosen; btnAddNew_Click rejects that value.
    /// </summary>
    private ListItem tempitem = new ListItem("Select a Command", "0");
    /// <summary>
    /// Filled by reference from the apply calls; its Message is appended to the failure alert.
    /// </summary>
    private Exception myexc = new Exception();
    /// <summary>
    /// Starts as the request time, the picker's default on first load; valid_date overwrites it
    /// with the picked date before an apply call uses it.
    /// </summary>
    private DateTime mytime = DateTime.Now;
    private serverlib.Kiosks.SystemCommands.KioskCmdCollection KCC;

    protected void Page_Load(object sender, EventArgs e)
    {
        Panel p = (Panel)Master.FindControl("rightheader");
        p.CssClass = "rightheader_customcommandmgmt";

        // Built on every request, postbacks included, so the delete handler has a collection to
        // remove from and save.
        KCC = new serverlib.Kiosks.SystemCommands.KioskCmdCollection(GlobalProperties.cSelectedKioskID);

        if (!Page.IsPostBack)
        {
            wdteExecDate.Date = mytime;
            wdteExecDate.MinValue = serverlib.Globals.GetEpochMin();
            wdteExecDate.MaxValue = serverlib.Globals.GetEpochMax();

            serverlib.Kiosks.SystemCommands.CmdCollection CC = new serverlib.Kiosks.SystemCommands.CmdCollection();
            CC.Load(GlobalProperties.cSiteID, false, false); 
            ddlAction.Items.Clear();
            ddlAction.DataSource = CC.getCommandsDT();
            ddlAction.DataBind();
            // Inserted after DataBind, which replaces the list's items, so the placeholder ends up
            // first and selected by default.
            ddlAction.Items.Insert(0, tempitem);
            CC = null;

            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Site:
                    GridLabel.Text = "<h2>Apply a new custom commands to all kiosks in this site.</h2>";
                    lb_returntositemenu.Visible = true;
                    // The pending grid is bound only in kiosk mode, so deleting has nothing to act
                    // on in the wider modes.
                    btnDelSelFiles.Visible = false;

                    HeaderTextPanel.Text = "<b>Site: </b>" + Server.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(
                                         GlobalProperties.cSiteID));
                    break;

                case GlobalProperties.PageModes.Group:
                    lornetix k = (lornetix)this.Master;
                    k.SwitchleftNav_group();

                    GridLabel.Text = "<h2>Apply a new custom commands to all kiosks in this group.</h2>";
                    lb_returntogrpmenu.Visible = true;
                    btnDelSelFiles.Visible = false;

                    HeaderTextPanel.Text = "<b>Group: </b>" + Server.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID
                                         (GlobalProperties.cGroupID));
                    break;

                case GlobalProperties.PageModes.Project:
                    GridLabel.Text = "<h2>Apply a new custom commands to all kiosks in this project.</h2>";
                    lb_returntoprojmenu.Visible = true;
                    btnDelSelFiles.Visible = false;

                    HeaderTextPanel.Text = "<b>Project: </b>" + Server.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(
                                         GlobalProperties.cProjectID));
                    break;

                case GlobalProperties.PageModes.Kiosk:
                    lb_returntokioskmenu.Visible = true;

                    // The permission is checked against the current project; without it,
                    // AccessDenied hides the grid and every input used to add a command.
                    if (GlobalProperties.cUsertoken.DoesTokenAllow(serverlib.Users.Roles.RolePerms.EditKioskSystemCommands,
                                         GlobalProperties.cProjectID, serverlib.Users.Roles.RoleAccessType.Project))
                    {
                        GridLabel.Text = "<h2>Pending custom commands for the selected kiosk.</h2>";

                        BindMyGrid();
                        // Row count is read right after binding, so an empty pending list swaps in
                        // a different heading.
                        if (GridActions.Rows.Count == 0)
                            GridLabel.Text = "<h2>There are no pending custom commands for the selected kiosk.</h2>";
                    }
                    else
                        this.AccessDenied();

                    HeaderTextPanel.Text = GlobalProperties.GetKioskHeaderString();
                    break;
            }
        }
    }

    /// <summary>
    /// Shared by the return links; only the link made visible for the current mode is shown, and
    /// each mode redirects to its own menu page.
    /// </summary>
    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                Response.Redirect("~/sitemgmt.aspx");
                break;
            case GlobalProperties.PageModes.Group:
                Response.Redirect("~/groupview.aspx");
                break;
            case GlobalProperties.PageModes.Project:
                Response.Redirect("~/projectmgmt.aspx");
                break;
            case GlobalProperties.PageModes.Kiosk:
                Response.Redirect("~/kioskmgmt.aspx");
                break;
        }
    }

    /// <summary>
    /// Loads KCC's pending commands into the grid, then closes GridConn in finally even if binding
    /// throws, and nulls the field afterwards.
    /// </summary>
    private void BindMyGrid()
    {
        try
        {
            GridActions.DataSource = KCC.getPendingCommandsDT();
            GridActions.DataBind();
            GridActions.Visible = true;
        }
        finally
        {
            GridConn.Close();
        }
        GridConn = null;
    }

    private void AccessDenied()
    {
        GridLabel.Text = "<h2>You do not have permissions to view / edit Custom Commands.</h2>";
        GridLabel.Visible = true;
        GridLabel.ForeColor = Color.Red;
        GridActions.Visible = false;
        ddlAction.Visible = false;
        wdteExecDate.Visible = false;
        btnAddNew.Visible = false;
    }

    /// <summary>
    /// Reading the picker's Date can throw on bad input, which becomes false; on success the date
    /// is kept in mytime for btnAddNew_Click.
    /// </summary>
    private bool valid_date()
    {
        try
        {
            mytime = wdteExecDate.Date;
        }
        catch
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Queues the chosen command, to run after the date given, for every kiosk of the page mode's
    /// site, group or project, or for the selected kiosk, whose pending list is then shown again.
    /// </summary>
    protected void btnAddNew_Click(object sender, EventArgs e)
    {
        if (ddlAction.SelectedValue == "0")
        {
            GlobalProperties.AddStartupAlert(this, "Please select a command.");
            return;
        }
        if (!valid_date())
        {
            GlobalProperties.AddStartupAlert(this, "Please enter a valid date.");
            return;
        }

        // The placeholder was already turned away, so the selected value is a bound command value.
        int CmdId = Convert.ToInt32(ddlAction.SelectedValue);
        bool applied = false;
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                applied = serverlib.Kiosks.SystemCommands.UtilityFunctions.ApplySysCmdToSite(GlobalProperties.cUsertoken, CmdId, mytime, GlobalProperties.cSiteID, ref myexc);
                break;
            case GlobalProperties.PageModes.Group:
                applied = serverlib.Kiosks.SystemCommands.UtilityFunctions.ApplySysCmdToGroup(GlobalProperties.cUsertoken, CmdId, mytime, GlobalProperties.cGroupID, ref myexc);
                break;
            case GlobalProperties.PageModes.Project:
                applied = serverlib.Kiosks.SystemCommands.UtilityFunctions.ApplySysCmdToProject(GlobalProperties.cUsertoken, CmdId, mytime, GlobalProperties.cProjectID, ref myexc);
                break;
            case GlobalProperties.PageModes.Kiosk:
                applied = serverlib.Kiosks.SystemCommands.UtilityFunctions.ApplySysCmdToKiosk(GlobalProperties.cUsertoken, CmdId, mytime, GlobalProperties.cSelectedKioskID, ref myexc);
                if (applied)
                {
                    // Rebuilt after a successful apply so the grid includes the command just
                    // queued.
                    KCC = new serverlib.Kiosks.SystemCommands.KioskCmdCollection(GlobalProperties.cSelectedKioskID);
                    GridLabel.Text = "<h2>Pending custom commands for the selected kiosk.</h2>";
                    BindMyGrid();
                }
                break;
        }

        if (applied)
            GlobalProperties.AddStartupAlert(this, "Command successfully applied.");
        else
            GlobalProperties.AddStartupAlert(this, "An error occurred while applying the command: " + myexc.Message);
    }

    /// <summary>
    /// Flips the header box itself, then copies its new state to every row; a checked header
    /// becomes unchecked and clears all rows.
    /// </summary>
    protected void btnSelAllFiles_Click(object sender, EventArgs e)
    {
        CheckBox cb = (CheckBox)GridActions.HeaderRow.FindControl("chkSelAllFiles");
        cb.Checked = !(cb.Checked);

        for (int cnt = 0; cnt < GridActions.Rows.Count; cnt++)
        {
            CheckBox x = (CheckBox)GridActions.Rows[cnt].FindControl("chkFileSel");
            x.Checked = cb.Checked;
        }

    }
    protected void btnDelSelFiles_Click(object sender, EventArgs e)
    {
        // Collects grid row positions, which are then used directly as indexes into KCC.
        System.Collections.ArrayList al = new System.Collections.ArrayList();
        for (int cnt = 0; cnt < GridActions.Rows.Count; cnt++)
        {
            CheckBox x = (CheckBox)GridActions.Rows[cnt].FindControl("chkFileSel");
            if (x.Checked)
                al.Add(cnt);
        }
        // Ascending order lets the loop below walk from the largest index down.
        al.Sort();
        
        // Removing from the end keeps lower indexes valid: with rows 1 and 3 checked, removing 3
        // then 1 works, while removing 1 first would shift row 3 to index 2.
        for (int cnt = al.Count - 1; cnt >= 0; cnt--)
        {
            KCC.RemoveAt(Convert.ToInt32(al[cnt]));
        }

        // Removals only change the in-memory collection until this save; the grid is rebound from
        // KCC afterwards.
        KCC.Save(GlobalProperties.cUsertoken);
        BindMyGrid();
    }
    protected void GridActions_RowDataBound(object sender, GridViewRowEventArgs e)
    {

        // Set for every bound row, so the pager settings stay visible whatever the row type.
        GridActions.PagerSettings.Visible = true;

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // DateTime.MinValue in DownloadedAt is read as no download yet, and the third cell
            // shows a red note instead of the date.
            if ((DateTime)(((DataRowView)e.Row.DataItem)["DownloadedAt"]) == DateTime.MinValue)
            {
                e.Row.Cells[2].Text = "never downloaded";
                e.Row.Cells[2].ForeColor = Color.Red;
            }

        }//if row type

    }
}
