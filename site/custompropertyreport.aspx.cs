/*
 * Lets a user pick kiosk and custom properties for a report scoped to one site or one project,
 * chosen by the "mode" query-string value. On first load it binds the custom-property list and
 * then restores the last selection from a per-mode user-token entry; both report buttons save the
 * current selection back to that same entry. The view button maps the selected kiosk values to
 * column flags, builds the report table, puts it in Session and opens a detail page in a new
 * window. The CSV button builds the same report and writes it straight to the response as a
 * download. ShowInactive keeps the shared inactive setting in ViewState and is resynchronised
 * before every render.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using CS_Utility_Lib;

public partial class custompropertyreport : System.Web.UI.Page
{
    /// <summary>
    /// The numeric values must match the "mode" query-string value, and the names form part of the
    /// user-token key that stores each mode's selection.
    /// </summary>
    public enum PageModes
    {
        Site = 1,
        Group = 2,
        Project = 3
    }

    #region Properties

    /// <summary>
    /// Read fresh from the query string on every access, so it stays valid across postbacks only
    /// while the URL keeps its "mode" argument; mode=2 gives Group, and mode=4 or mode=abc throws.
    /// </summary>
    private PageModes PageMode
    {
        get
        {
            if (Request.QueryString["mode"] == null || !CS_Utility_Lib.Utils.IsNumeric(Request.QueryString["mode"]))
                throw new Exception("Invalid or no page mode specified.");
            // The numeric check alone would accept values such as 0 or 7, so this rejects any
            // number that is not a defined member before the cast.
            if (!Enum.IsDefined(typeof(PageModes), Convert.ToInt32(Request.QueryString["mode"])))
                throw new Exception("Invalid or no page mode specified.");
            return (PageModes)Convert.ToInt32(Request.QueryString["mode"]);
        }
    }

    /// <summary>
    /// Caches the user-token inactive setting in ViewState; a missing or non-boolean entry is
    /// reseeded from GlobalProperties before the value is returned, so the getter never fails on a
    /// bad cast.
    /// </summary>
    private bool ShowInactive
    {
        get
        {
            if (ViewState["ShowInactive"] == null || ViewState["ShowInactive"].GetType() != typeof(System.Boolean))
                ViewState["ShowInactive"] = GlobalProperties.ShowInactiveProjSite;
            return (System.Boolean)(ViewState["ShowInactive"]);
        }
        set
        {
            ViewState["ShowInactive"] = value;
        }
    }
    #endregion

    protected override void OnPreRender(EventArgs e)
    {
        // group and project "show inactive" checks relate to the same, single usertoken var
        // if PM1 switches the project page "showinactive" to "show" and returns, then switches
        // the group page "showinactive" to "hide", then returns - PM1 will no longer see
        // inactive projects. on every load this check compares the token's value to the last
        // value seen by the page and refreshes if they don't match
        if (ShowInactive != GlobalProperties.ShowInactiveProjSite)
            ShowInactive = GlobalProperties.ShowInactiveProjSite;
        // The sync runs before base rendering so that ViewState saves the refreshed value for the
        // next postback.
        base.OnPreRender(e);
    }


    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The cast assumes the master page has a Panel with this ID; without one the next line
        // throws.
        Panel p = (Panel)Master.FindControl("rightheader");
        p.CssClass = "rightheader_KskProps";

        // Only Site and Project set the return links and the heading; any other mode leaves those
        // controls as the markup declares them.
        switch (PageMode)
        {
            case PageModes.Site:
                lb_returntositemenu.Visible = true;
                lb_returntoprojmenu.Visible = false;
                htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                break;
            case PageModes.Project:
                lb_returntositemenu.Visible = false;
                lb_returntoprojmenu.Visible = true;
                htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                break;
        }

        // Binding only on first load lets postbacks keep the user's ticks from ViewState, and the
        // restore must follow the bind because FindByValue can only match items that already
        // exist.
        if (!IsPostBack)
        {
            BindPropertyList();
            PopulateChecksFromUserToken();
        }
    }

    /// <summary>
    /// Rebuilds the custom list from the site's kiosk custom-data names, then sizes the layout and
    /// switches to the "no properties" label when the list is empty.
    /// </summary>
    private void BindPropertyList()
    {
        cblCustomProps.Items.Clear();
        serverlib.CustomData.CustomDataNameList myCustomDataNames = new serverlib.CustomData.CustomDataNameList(GlobalProperties.cSiteID, serverlib.CustomData.CustomDataType.Kiosk);
        DataTable dt = myCustomDataNames.GetNameListDT();
        myCustomDataNames = null;
        cblCustomProps.DataSource = dt;
        cblCustomProps.DataBind();

        // Roughly four items per column, clamped to 1–5: 3 items gives 0 and is raised to 1, 10
        // items gives 2, and 30 items gives 7 and is capped at 5.
        int cols = Convert.ToInt32(Math.Truncate(Convert.ToDecimal(cblCustomProps.Items.Count) / 4));
        if (cols < 1)
            cols = 1;
        if (cols > 5)
            cols = 5;
        cblCustomProps.RepeatColumns = cols;
        cblCustomProps.Visible = (cblCustomProps.Items.Count > 0);
        lblNoProps.Visible = (cblCustomProps.Items.Count <= 0);
    }

    /// <summary>
    /// Affects both lists, so Select All and Select None also change the fixed kiosk columns.
    /// </summary>
    private void SetAllChecks(bool Checked)
    {
        foreach (ListItem li in cblKioskProps.Items)
            li.Selected = Checked;
        foreach (ListItem li in cblCustomProps.Items)
            li.Selected = Checked;
    }

    /// <summary>
    /// Custom item values are parsed as integers here, so a non-numeric value in the bound list
    /// throws FormatException.
    /// </summary>
    private int[] GetCheckedCustomProps()
    {
        ArrayList vals = new ArrayList();
        foreach (ListItem li in cblCustomProps.Items)
            if (li.Selected)
                vals.Add(Convert.ToInt32(li.Value));
        return (int[])vals.ToArray(typeof(int));
    }

    /// <summary>
    /// Kiosk values stay strings because the report buttons match them against known column names.
    /// </summary>
    private string[] GetCheckedKioskProps()
    {
        ArrayList vals = new ArrayList();
        foreach (ListItem li in cblKioskProps.Items)
            if (li.Selected)
                vals.Add(li.Value);
        return (string[])vals.ToArray(typeof(string));
    }

    protected void btnSelectAll_Click(object sender, EventArgs e)
    {
        SetAllChecks(true);
    }

    protected void btnSelectNone_Click(object sender, EventArgs e)
    {
        SetAllChecks(false);
    }

    /// <summary>
    /// Joins the elements' ToString values with commas and no quoting; a null or empty array gives
    /// an empty string.
    /// </summary>
    private string ArrayToCSVString(Array arr)
    {
        if (arr == null || arr.Length < 1)
            return String.Empty;

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (object o in arr)
        {
            if (sb.Length > 0)
                sb.Append(',');
            sb.Append(o.ToString());
        }
        return sb.ToString();
    }

    /// <summary>
    /// Clears every tick first, so a missing token entry leaves nothing selected.
    /// </summary>
    private void PopulateChecksFromUserToken()
    {
        SetAllChecks(false);

        // The key includes the mode name, so site and project selections are stored separately.
        string customreportlist = GlobalProperties.cUsertoken["Sel_CustomPropertyReport_" + PageMode.ToString()];
        if (String.IsNullOrEmpty(customreportlist))
            return;

        // Empty entries are skipped because a save with no kiosk properties begins with a comma,
        // for example ",12,15".
        string[] reportVals = customreportlist.Split(new char[] { ',' });
        foreach (string s in reportVals)
        {
            if (String.IsNullOrEmpty(s))
                continue;
            // Each saved value is looked up in the kiosk list first, so a value present in both
            // lists ticks only the kiosk item.
            ListItem li = cblKioskProps.Items.FindByValue(s);
            if (li == null)
                li = cblCustomProps.Items.FindByValue(s);
            if (li != null)
                li.Selected = true;
        }
    }

    /// <summary>
    /// Saves the selection, turns the selected kiosk values into column flags and hands the report
    /// table to the detail page through Session.
    /// </summary>
    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        int[] customProps = GetCheckedCustomProps();
        string[] kioskProps = GetCheckedKioskProps();
        // With nothing ticked the method alerts and returns before the saved selection is
        // overwritten.
        if (customProps.Length == 0 && kioskProps.Length == 0)
        {
            GlobalProperties.AddStartupAlert(this, "No properties were selected.");
            return;
        }

        // save the selection to the usertoken
        string customReportList = ArrayToCSVString(kioskProps);
        // The comma is always added: kiosk "site_name" with custom 12 and 15 saves
        // "site_name,12,15", and custom only saves ",12,15".
        customReportList += "," + ArrayToCSVString(customProps);
        GlobalProperties.cUsertoken["Sel_CustomPropertyReport_" + PageMode.ToString()] = customReportList;

        // determine what field settings to show
        bool showSite = false;
        bool showProj = false;
        bool showKiosk = false;
        bool showUnit = false;
        bool showLastHB = false;
        bool showSiteRevs = false;
        bool showProjRevs = false;
        bool showKioskRevs = false;
        bool showLastJE = false;
        bool showCommDisable = false;
        bool showUpdateTime = false;
        bool showDormeRo = false;
        // Matching is case-insensitive, and values outside these twelve names are ignored without
        // error.
        for (int i = 0; i < kioskProps.Length; i++)
        {
            switch (kioskProps[i].ToLower())
            {
                case "site_name":
                    showSite = true;
                    break;
                case "project_name":
                    showProj = true;
                    break;
                case "kiosk_name":
                    showKiosk = true;
                    break;
                case "unit_name":
                    showUnit = true;
                    break;
                case "last_hb":
                    showLastHB = true;
                    break;
                case "site_revs":
                    showSiteRevs = true;
                    break;
                case "proj_revs":
                    showProjRevs = true;
                    break;
                case "kiosk_revs":
                    showKioskRevs = true;
                    break;
                case "last_je":
                    showLastJE = true;
                    break;
                case "server_comm_disabled":
                    showCommDisable = true;
                    break;
                case "cont_update_time":
                    showUpdateTime = true;
                    break;
                case "dormero_rev":
                    showDormeRo = true;
                    break;
            }
        }

        // The table stays null for any mode other than Site and Project.
        DataTable dt = null;
        switch (PageMode)
        {
            case PageModes.Site:
                    dt = serverlib.Reports.CustomKioskData.CustomKioskDataReport.GetSiteReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID,
                        customProps, showSite, showProj, showKiosk, showUnit, ShowInactive, showLastHB, showSiteRevs, showProjRevs, showKioskRevs, showLastJE,
                        showCommDisable, showUpdateTime, showDormeRo);
                    break;
            case PageModes.Project:
                    dt = serverlib.Reports.CustomKioskData.CustomKioskDataReport.GetProjectReport(GlobalProperties.cUsertoken, GlobalProperties.cProjectID,
                        customProps, showSite, showProj, showKiosk, showUnit, ShowInactive, showLastHB, showSiteRevs, showProjRevs, showKioskRevs, showLastJE,
                        showCommDisable, showUpdateTime, showDormeRo);
                    break;
        }
        // The Session entry must be written before the new window requests the detail page,
        // because that page is expected to read the table from this key.
        Session["tbl_custompropertyreport_det"] = dt;
        // The script runs after this postback loads in the browser, so the report opens in a
        // separate window and this page stays open.
        ClientScript.RegisterStartupScript(typeof(string), "OpenReport", "window.open('" +
            this.Page.ResolveClientUrl("~/custompropertyreport_det.aspx") + "');", true);
    }

    /// <summary>
    /// Same selection save and flag mapping as the view button, but the report is streamed back as
    /// a CSV attachment.
    /// </summary>
    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        int[] customProps = GetCheckedCustomProps();
        string[] kioskProps = GetCheckedKioskProps();
        if (customProps.Length == 0 && kioskProps.Length == 0)
        {
            GlobalProperties.AddStartupAlert(this, "No properties were selected.");
            return;
        }
        string customReportList = ArrayToCSVString(kioskProps);
        customReportList += "," + ArrayToCSVString(customProps);
        GlobalProperties.cUsertoken["Sel_CustomPropertyReport_" + PageMode.ToString()] = customReportList;

        // Clearing the buffer drops any page markup already written, so the download holds only
        // the CSV text.
        Response.Clear();
        Response.Buffer = true;
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=KioskProps.csv");
        Response.Charset = "";
        EnableViewState = false;
        
        // determine what field settings to show
        bool showSite = false;
        bool showProj = false;
        bool showKiosk = false;
        bool showUnit = false;
        bool showLastHB = false;
        bool showSiteRevs = false;
        bool showProjRevs = false;
        bool showKioskRevs = false;
        bool showLastJE = false;
        bool showCommDisable = false;
        bool showUpdateTime = false;
        bool showDormeRo = false;
        // This mapping must stay identical to the one in btnViewReport_Click, or the two outputs
        // will show different columns.
        for (int i = 0; i < kioskProps.Length; i++)
        {
            switch (kioskProps[i].ToLower())
            {
                case "site_name":
                    showSite = true;
                    break;
                case "project_name":
                    showProj = true;
                    break;
                case "kiosk_name":
                    showKiosk = true;
                    break;
                case "unit_name":
                    showUnit = true;
                    break;
                case "last_hb":
                    showLastHB = true;
                    break;
                case "site_revs":
                    showSiteRevs = true;
                    break;
                case "proj_revs":
                    showProjRevs = true;
                    break;
                case "kiosk_revs":
                    showKioskRevs = true;
                    break;
                case "last_je":
                    showLastJE = true;
                    break;
                case "server_comm_disabled":
                    showCommDisable = true;
                    break;
                case "cont_update_time":
                    showUpdateTime = true;
                    break;
                case "dormero_rev":
                    showDormeRo = true;
                    break;
            }
        }

        string csv = string.Empty;
        switch (PageMode)
        {
            case PageModes.Site:
                // The true argument is passed to DatatableToCSV along with the report table; csv
                // stays empty for any mode other than Site and Project.
                csv = CS_Utility_Lib.Database.Utils.DatatableToCSV(serverlib.Reports.CustomKioskData.CustomKioskDataReport.GetSiteReport(
                    GlobalProperties.cUsertoken, GlobalProperties.cSiteID, customProps, showSite, showProj, showKiosk, showUnit,
                    ShowInactive, showLastHB, showSiteRevs, showProjRevs, showKioskRevs, showLastJE,
                    showCommDisable, showUpdateTime, showDormeRo), true);
                break;
            case PageModes.Project:
                csv = CS_Utility_Lib.Database.Utils.DatatableToCSV(serverlib.Reports.CustomKioskData.CustomKioskDataReport.GetProjectReport(
                    GlobalProperties.cUsertoken, GlobalProperties.cProjectID, customProps, showSite, showProj, showKiosk, showUnit,
                    ShowInactive, showLastHB, showSiteRevs, showProjRevs, showKioskRevs, showLastJE,
                    showCommDisable, showUpdateTime, showDormeRo), true);
                break;
        }

        Response.Output.Write(csv);
        // Response.End stops the request after the CSV is written, so the rest of the page
        // lifecycle does not render markup into the download.
        Response.End();
    }
    /// <summary>
    /// Both return links share this handler; the mode decides the destination, and any other mode
    /// does not redirect.
    /// </summary>
    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        switch (PageMode)
        {
            case PageModes.Site:
                Response.Redirect("~/sitemgmt.aspx");
                break;
            case PageModes.Project:
                Response.Redirect("~/projectmgmt.aspx");
                break;
        }
    }
}
