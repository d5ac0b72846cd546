/*
 * Shows a history report of kiosk events for the current site, project or kiosk, filtered by event
 * type and date range, in a paged GridView with an optional CSV download. Page_Load fills default
 * dates on the first request, then RunReport fetches a DataTable into ViewState and ShowReport
 * sorts and binds it. Later postbacks for paging, page size and sorting rebind from that ViewState
 * copy through ShowReport without querying again; only btnViewReport_Click runs RunReport again.
 * gvStats_RowDataBound reformats timestamps and highlights changed old/new column pairs, and
 * gvStats_DataBound fills the pager dropdowns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using serverlib;
using serverlib.Groups;
using serverlib.Kiosks;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Users;
using static serverlib.Kiosks.KioskHistory;
using serverlib.Reports.KioskHistory;
using CS_Utility_Lib.Database;


public partial class KioskHistoryReport : System.Web.UI.Page
{
    protected ctrl_headertextpanel Ctrl_headertextpanel1;
    protected CtrlReturnToMenu CtrlReturnToMenu1;
    protected DropDownList ddl_event_type;
    protected Label lblStartDateTimespan;
    protected includes_CtrlDatePicker dpStartDateTimespan;
    protected Label lblEndDateTimespan;
    protected includes_CtrlDatePicker dpEndDateTimespan;
    protected Addons_DeviceManager_kbutton btnViewReport;
    protected Addons_DeviceManager_kbutton btnGetCSV;
    protected Label lblNoSessionData;
    protected GridView gvStats;

    private int cell_kiosk_id;

    /// <summary>
    /// Typed view of the request profile; `new` hides the base Page member so callers get
    /// DefaultProfile without casting.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// The last report result, kept in ViewState so postbacks can page and rebind without querying
    /// the database again; null means no report data for the current page mode.
    /// </summary>
    DataTable LastStatsData
    {
        get { return ViewState["gvStatsData"] as DataTable; }
        set { ViewState["gvStatsData"] = value; }
    }

   
    private const string _gridPageSizeName = "KioskHistoryReport_GridPageSize";

    /// <summary>
    /// Page size for gvStats, looked up in order: ViewState, then the user token setting, then a
    /// default of 15. The setter writes both stores, so a size picked here persists in the user
    /// token beyond this page's ViewState.
    /// </summary>
    private int GridPageSize
    {
        get
        {
            if (ViewState[_gridPageSizeName] == null)
            {
                if (GlobalProperties.cUsertoken[_gridPageSizeName] == null)
                {
                    ViewState[_gridPageSizeName] = 15;
                }
                else
                {
                    ViewState[_gridPageSizeName] = Convert.ToInt32(GlobalProperties.cUsertoken[_gridPageSizeName]);
                }
            }

            return Convert.ToInt32(ViewState[_gridPageSizeName]);
        }
        set
        {
            GlobalProperties.cUsertoken[_gridPageSizeName] = value.ToString();
            ViewState[_gridPageSizeName] = value;
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Panel linkbuttons = (Panel)Master.FindControl("rightheader");
        // Runs on every request, postbacks included, so the master header keeps this page's style.
        linkbuttons.CssClass = "rightheader_kioskhistory";

        if (IsPostBack)
        {
            return;
        }

        ((lornetix)Master).LeftNavHidden = true;
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                // Placeholder that is replaced either by the full kiosk header or by an empty
                // string, depending on whether the selected kiosk ID resolves.
                Ctrl_headertextpanel1.Text = "KIOSK";

                {
                    string kioskname = null;
                    string unitname = null;
                    string siteidstring = null;

                    if (serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID, ref kioskname, ref unitname, ref siteidstring))
                    {
                        Ctrl_headertextpanel1.Text = GlobalProperties.GetKioskHeaderString();
                    }
                    else
                    {
                        Ctrl_headertextpanel1.Text = String.Empty;
                    }
                }
                break;
            case GlobalProperties.PageModes.Project:
                // Names are HTML-encoded because Text also carries the <b> markup and is rendered
                // as HTML.
                Ctrl_headertextpanel1.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                break;
            case GlobalProperties.PageModes.Site:
                Ctrl_headertextpanel1.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                break;
            case GlobalProperties.PageModes.Group:
                Ctrl_headertextpanel1.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                break;
            default:
                break;
        }
        // An empty header, for example from a kiosk ID that did not resolve, hides the panel
        // instead of showing a blank box.
        Ctrl_headertextpanel1.Visible = !String.IsNullOrEmpty(Ctrl_headertextpanel1.Text);

        // Default range is the whole current month: the start is day 1 of this month.
        dpStartDateTimespan.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

        DateTime now = DateTime.Now;
        // The end is the first day of the next month minus one day. For month 4 that is May 1
        // minus a day, giving April 30. December is handled apart because month 13 is invalid, so
        // January 1 of next year minus a day gives December 31.
        if (now.Month == 12)
        {
            dpEndDateTimespan.Value = new DateTime(DateTime.Now.Year + 1, 1, 1).AddDays(-1);
        }
        else
        {
            dpEndDateTimespan.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1).AddDays(-1);
        }

        RunReport();
        ShowReport();
    }

    /// <summary>
    /// Loads LastStatsData for the scope chosen by the page mode, using the date pickers and event
    /// type as filters. Modes with no report here, including Group, store null, which ShowReport
    /// shows as the no-data label.
    /// </summary>
    private void RunReport()
    {
        // Set Start Time
        DateTime StartDateTime = dpStartDateTimespan.Value;
        DateTime EndDateTime = dpEndDateTimespan.Value;

        // The dropdown value must be the numeric value of a KioskHistoryEventType; int.Parse
        // throws on a non-numeric value.
        KioskHistoryEventType eventType = (KioskHistoryEventType)int.Parse(ddl_event_type.SelectedValue);

        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                LastStatsData = serverlib.Reports.KioskHistory.KioskHistoryReport.GetSiteReport(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, StartDateTime, EndDateTime, eventType, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Project:
                LastStatsData = serverlib.Reports.KioskHistory.KioskHistoryReport.GetProjectReport(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, StartDateTime, EndDateTime, eventType, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Kiosk:
                LastStatsData = serverlib.Reports.KioskHistory.KioskHistoryReport.GetKioskReport(GlobalProperties.cUsertoken, GlobalProperties.cKioskID, StartDateTime, EndDateTime, eventType, GlobalProperties.cDBConn);
                break;
            default:
                LastStatsData = null;
                break;
        }
    }
    /// <summary>
    /// Binds LastStatsData to gvStats, or shows lblNoSessionData when there is no table or the
    /// table has no rows. Called after every action that changes data, page index or page size.
    /// </summary>
    private void ShowReport()
    {
        if (LastStatsData == null)
        {
            lblNoSessionData.Visible = true;
            gvStats.Visible = false;
            return;
        }

        lblNoSessionData.Visible = false;
        gvStats.Visible = true;
        DataTable dt = LastStatsData;
        if (dt == null)
        {
            dt = new DataTable();
        }

        // Must run before binding, since the grid binds to the same DefaultView whose Sort is set
        // there.
        SortReport();

        // Page size is set before DataBind so PageCount and the pager built in gvStats_DataBound
        // match it.
        gvStats.PageSize = GridPageSize;
        gvStats.DataSource = dt.DefaultView;
        gvStats.DataBind();

        lblNoSessionData.Visible = dt.Rows.Count == 0;
        gvStats.Visible = !lblNoSessionData.Visible;
    }
    /// <summary>
    /// Orders the stored table's default view by timestamp, then by kiosk_id, both ascending; the
    /// DataTable rows themselves are not reordered.
    /// </summary>
    private void SortReport()
    {
        DataTable dt = LastStatsData;
        if (dt == null)
        {
            return;
        }

        DataView dv = dt.DefaultView;
        dv.Sort = "timestamp, kiosk_id";

    }



    protected void ddlSort_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowReport();
    }
    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        RunReport();
        ShowReport();
    }

    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        // Nothing is exported when no report has been run for this page mode.
        if (LastStatsData == null)
        {
            return;
        }
        // Works on a copy so the ViewState table keeps its original timestamp values for later
        // rebinds.
        DataTable dt = LastStatsData.Copy();
        DataRowCollection rows = dt.Rows;
        int index;

        for (index = 0; index < rows.Count; index++)
        {
            DataRow row = rows[index];
            row.BeginEdit();

            DateTime dtime = (DateTime)row["timestamp"];
            // ToLocalTime treats an Unspecified DateTime as UTC, so stored times show in the
            // server's local time zone.
            string dtstring = dtime.ToLocalTime().ToShortDateString() + " " + dtime.ToLocalTime().ToShortTimeString();
            row["timestamp"] = dtstring;
            row.EndEdit();
        }

        string outputstring = Utils.DatatableToCSV(dt.DefaultView.ToTable(), true);

        Response.Clear();
        Response.Buffer = true;
        // Sent as an attachment with a spreadsheet content type so the browser downloads the file
        // instead of rendering it.
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=ServerActivityReport.csv");
        Response.Charset = "";

        Response.Output.Write(outputstring);
        // Response.End stops the rest of the page lifecycle, so no page HTML is appended to the
        // CSV.
        Response.End();
    }

    /// <summary>
    /// Column positions in gvStats rows: 1 is the action, 2 the timestamp, and the old/new value
    /// pairs start at 3. Each old value sits at an odd index and its new value at the next even
    /// one, for example old kiosk name 5 and new 6.
    /// </summary>
    int cell_action = 1,
        cell_timestamp = 2,
        cell_old_project = 3,
            cell_old_kiosk_name = 5,
            cell_old_unit_name = 7,
            cell_old_cur_rev_no_site = 9,
            cell_old_download_rev_no_site = 11,
            cell_old_cur_rev_no_project = 13,
            cell_old_download_rev_no_project = 15,
            cell_old_cur_rev_no_kiosk = 17,
            cell_old_download_rev_no_kiosk = 19;
    int cell_new_project = 4,
            cell_new_kiosk_name = 6,
            cell_new_unit_name = 8,
            cell_new_cur_rev_no_site = 10,
            cell_new_download_rev_no_site = 12,
            cell_new_cur_rev_no_project = 14,
            cell_new_download_rev_no_project = 16,
            cell_new_cur_rev_no_kiosk = 18,
            cell_new_download_rev_no_kiosk = 20;
    /// <summary>
    /// Formats each data row: local timestamp, and red bold on the old/new columns that the row's
    /// action changes. Rows without exactly 21 cells are skipped, so a column layout change must
    /// update this check and the indexes above.
    /// </summary>
    protected void gvStats_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvStats.PagerSettings.Visible = true;

        if (e.Row.Cells.Count != 21)
        {
            return;
        }

        // The header row is recognised by its first cell text "ID" and is left untouched.
        if (e.Row.Cells[0].Text == "ID")
        {
            return;
        }

        DateTime dt;
        if (DateTime.TryParse(e.Row.Cells[cell_timestamp].Text, out dt))
        {
            // Spaces inside the date and time parts become &nbsp; so each part stays on one line
            // in the cell; only the separator between them can wrap.
            string dtstring = dt.ToLocalTime().ToShortDateString().Replace(" ", "&nbsp;") + " " + dt.ToLocalTime().ToShortTimeString().Replace(" ", "&nbsp;");
            e.Row.Cells[cell_timestamp].Text = dtstring;
        }

        // Action names not listed here leave the row without highlighting.
        switch (e.Row.Cells[cell_action].Text)
        {
            case "Move":
                SetColorBold(e.Row.Cells[cell_old_project], e.Row.Cells[cell_new_project]);
                SetColorBold(e.Row.Cells[cell_old_cur_rev_no_project], e.Row.Cells[cell_new_cur_rev_no_project]);
                SetColorBold(e.Row.Cells[cell_old_download_rev_no_project], e.Row.Cells[cell_new_download_rev_no_project]);
                break;
            case "Rename":
                // A rename may change only the kiosk name or only the unit name, so each pair is
                // highlighted only when its values differ.
                if (e.Row.Cells[cell_old_kiosk_name].Text != e.Row.Cells[cell_new_kiosk_name].Text)
                {
                    SetColorBold(e.Row.Cells[cell_old_kiosk_name], e.Row.Cells[cell_new_kiosk_name]);
                }
                if (e.Row.Cells[cell_old_unit_name].Text != e.Row.Cells[cell_new_unit_name].Text)
                {
                    SetColorBold(e.Row.Cells[cell_old_unit_name], e.Row.Cells[cell_new_unit_name]);
                }
                break;
            case "RevChanged":
                SetColorBold(e.Row.Cells[cell_old_cur_rev_no_site], e.Row.Cells[cell_new_cur_rev_no_site]);
                SetColorBold(e.Row.Cells[cell_old_download_rev_no_site], e.Row.Cells[cell_new_download_rev_no_site]);
                SetColorBold(e.Row.Cells[cell_old_cur_rev_no_project], e.Row.Cells[cell_new_cur_rev_no_project]);
                SetColorBold(e.Row.Cells[cell_old_download_rev_no_project], e.Row.Cells[cell_new_download_rev_no_project]);
                SetColorBold(e.Row.Cells[cell_old_cur_rev_no_kiosk], e.Row.Cells[cell_new_cur_rev_no_kiosk]);
                SetColorBold(e.Row.Cells[cell_old_download_rev_no_kiosk], e.Row.Cells[cell_new_download_rev_no_kiosk]);
                // Replaces the raw action code with a readable label after the highlighting is
                // done.
                e.Row.Cells[cell_action].Text = "Revision&nbsp;Change";
                break;
            case "Download":
                SetColorBold(e.Row.Cells[cell_old_cur_rev_no_site], e.Row.Cells[cell_new_cur_rev_no_site]);
                SetColorBold(e.Row.Cells[cell_old_download_rev_no_site], e.Row.Cells[cell_new_download_rev_no_site]);
                SetColorBold(e.Row.Cells[cell_old_cur_rev_no_project], e.Row.Cells[cell_new_cur_rev_no_project]);
                SetColorBold(e.Row.Cells[cell_old_download_rev_no_project], e.Row.Cells[cell_new_download_rev_no_project]);
                SetColorBold(e.Row.Cells[cell_old_cur_rev_no_kiosk], e.Row.Cells[cell_new_cur_rev_no_kiosk]);
                SetColorBold(e.Row.Cells[cell_old_download_rev_no_kiosk], e.Row.Cells[cell_new_download_rev_no_kiosk]);
                break;
        }
    }

    /// <summary>
    /// Highlights both cells when onlyIfDifferent is false, or when it is true and their texts
    /// differ.
    /// </summary>
    private void SetColorBold(TableCell cell1, TableCell cell2, bool onlyIfDifferent)
    {
        if ((onlyIfDifferent && cell1.Text != cell2.Text) || (!onlyIfDifferent))
        {
            SetColorBold(cell1, cell2);
        }
    }

    private void SetColorBold(TableCell cell1, TableCell cell2)
    {
        cell1.ForeColor = System.Drawing.Color.Red;
        cell2.ForeColor = System.Drawing.Color.Red;
        cell1.Font.Bold = true;
        cell2.Font.Bold = true;
    }
    /// <summary>
    /// Fills the custom bottom pager: one page entry per page with the current page selected, the
    /// "of N" total, and the page size choice. When there is no bottom pager row, nothing is done.
    /// </summary>
    protected void gvStats_DataBound(object sender, EventArgs e)
    {
        gvStats.PagerSettings.Visible = true;

        GridViewRow row = gvStats.BottomPagerRow;
        if (row == null)
        {
            return;
        }
        row.Visible = true;

        DropDownList ddlPages = (DropDownList)row.FindControl("ddlPages");
        Label lblPageCount = (Label)row.FindControl("lblPageCount");
        DropDownList ddlPageSize = (DropDownList)row.FindControl("ddlPageSize");


        for (int i = 0; i < gvStats.PageCount; i++)
        {
            // Entries are added from page 1 upward, so each item's index equals its zero-based
            // page index, which ddlPages_SelectedIndexChanged relies on.
            ListItem li = new ListItem((i + 1).ToString());
            if (i == gvStats.PageIndex)
            {
                li.Selected = true;
            }
            ddlPages.Items.Add(li);
        }

        lblPageCount.Text = "of " + gvStats.PageCount;


        ListItem li2 = ddlPageSize.Items.FindByValue(GridPageSize.ToString());
        if (li2 != null)
        {
            ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(li2);
        }
        else
        {
            // When the stored size is not one of the listed choices, the first listed size becomes
            // the new GridPageSize, which also updates the user token.
            GridPageSize = Convert.ToInt32(ddlPageSize.Items[0].Value);
            ddlPageSize.SelectedIndex = 0;
        }

    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow row = gvStats.BottomPagerRow;
        if (row == null)
        {
            return;
        }

        DropDownList ddlPages = (DropDownList)row.FindControl("ddlPages");
        // Dropdown index maps straight to PageIndex; ShowReport then rebinds from ViewState
        // without requerying.
        gvStats.PageIndex = ddlPages.SelectedIndex;
        ShowReport();
    }

    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow row = gvStats.BottomPagerRow;
        if (row == null)
        {
            return;
        }

        DropDownList ddlPageSize = (DropDownList)row.FindControl("ddlPageSize");
        // The setter persists the chosen size to the user token as well as ViewState.
        GridPageSize = Convert.ToInt32(ddlPageSize.SelectedValue);
        ShowReport();
    }
    /// <summary>
    /// Handles the pager buttons by command argument, case-insensitively. Prev and next stop at the
    /// first and last page; any other argument returns without rebinding.
    /// </summary>
    protected void gvStats_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.ToLower() != "page")
        {
            return;
        }

        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first":
                gvStats.PageIndex = 0;
                break;
            case "prev":
                if (gvStats.PageIndex > 0)
                {
                    gvStats.PageIndex--;
                }
                break;
            case "next":
                if (gvStats.PageIndex < gvStats.PageCount - 1)
                {
                    gvStats.PageIndex++;
                }
                break;
            case "last":
                gvStats.PageIndex = gvStats.PageCount - 1;
                break;
            default:
                return;
        }

        ShowReport();
    }
    /// <summary>
    /// Does nothing; page changes are made in gvStats_RowCommand and the pager dropdowns. GridView
    /// throws when it raises this event with no handler wired, so an empty handler keeps built-in
    /// paging events from failing.
    /// </summary>
    protected void gvStats_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

    }
}
