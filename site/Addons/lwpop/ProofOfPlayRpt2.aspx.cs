/*
 * Shows ad play counts hour by hour for the kiosks in the current scope (site, project, group or
 * single kiosk) over a chosen date range, optionally limited to one business. On first load the
 * page sets its header, sets both dates to today, fills the business list and binds the report;
 * the View button binds the report again. BindReport makes one repeater row per hour. For each
 * row, rptReport_ItemDataBound reads that hour back from a hidden field, fills a nested grid
 * through BindGrid, and sizes a collapsible panel from the returned count. BindGrid filters on the
 * device IDs that GetDevIDArray derives from the scope's kiosks.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Web.SessionState;
using System.Collections.Generic;
using Synobex.CommonUtilities.AddonUtilLib;
using serverlib;
using serverlib.Database;
using serverlib.Sites;
using serverlib.Kiosks;
using serverlib.Groups;
using serverlib.Projects;
using Groups = serverlib.Groups;
using Projects = serverlib.Projects;
using Kiosks = serverlib.Kiosks;

public partial class Addons_lwpop_ProofOfPlayRpt2 : System.Web.UI.Page
{
    protected override void OnInit(EventArgs e)
    {
        CommonAddonsUtil.LoadAddonCss();

        base.OnInit(e);
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        // The header, dates, business list and report are set up only on the first request; on
        // postbacks btnViewReport_Click rebinds the report.
        if (!IsPostBack)
        {
            CommonAddonsUtil.AssignCSSToRightHeader("rightheader_ProofOfPlayRpt1");

            //Set header text according to the page mode
            SetHeaderDetail();
            // Each branch replaces the text SetHeaderDetail just wrote, so the header shows only
            // the scope name, HTML-encoded; any mode not listed falls through to the site name.
            GlobalProperties.PageModes pageMode = GlobalProperties.cPageMode;
            switch (pageMode)
            {
                case GlobalProperties.PageModes.Kiosk: // Single Kiosk
                    htpHeaderText.Text = "<b>Kiosk: </b>" + HttpUtility.HtmlEncode(Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID));
                    break;
                case GlobalProperties.PageModes.Project: 
                    htpHeaderText.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                    break;
                case GlobalProperties.PageModes.Group: 
                    htpHeaderText.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                    break;
                case GlobalProperties.PageModes.Site: 
                default:
                    htpHeaderText.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                    break;
            }

            // With both dates on today, the first report covers the hours of the current day.
            dpStartDate.Value = DateTime.Today;
            dpEndDate.Value = DateTime.Today;

            // The business list is bound before the report because BindGrid reads
            // ddlBusiness.SelectedValue, which starts on the empty "[All Businesses]" item.
            BindBusinessList();
            
            BindReport();
        }
    }


    private void BindReport()
    {
        DataTable dtDates = new DataTable();
        dtDates.Columns.Add("DT", typeof(DateTime));

        // The start is widened to the beginning of its day and the end to the end of its day, so a
        // single chosen date covers the whole day.
        DateTime start = global::serverlib.Database.UtilityFunctions.DateTimeToBeginningOfDay(dpStartDate.Value);
        DateTime end = global::serverlib.Database.UtilityFunctions.DateTimeToEndOfDay(dpEndDate.Value);

        // Steps one hour at a time. For one day this gives 24 rows, 00:00 through 23:00, provided
        // the end-of-day time is 23:00 or later. An end date earlier than the start date gives no
        // rows and an empty report.
        for (DateTime date = start; date <= end; date = date.AddHours(1))
        {
            DataRow row = dtDates.NewRow();
            row["DT"] = date;
            dtDates.Rows.Add(row);
        }

        // DataBind raises rptReport_ItemDataBound once per hour row, and that handler does the
        // per-hour querying.
        rptReport.DataSource = dtDates;
        rptReport.DataBind();

    }


    private int BindGrid(GridView gv, DateTime date)
    {
        // The hour is formatted as a full ISO date-time because the query compares dtEntryDT by
        // equality, so only log rows stamped with exactly this hour match.
        string dt = global::serverlib.Database.UtilityFunctions.GetStandardISODateTimeString(date, global::serverlib.Database.UtilityFunctions.ISODateTimeMode.FullDateTime, false);

        int[] devIDs = GetDevIDArray();
        string devIDsList = global::serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(devIDs);
        // When no devices are found, "NULL" keeps the IN list valid; IN (NULL) matches nothing, so
        // the grid comes out empty.
        if (string.IsNullOrEmpty(devIDsList)) { devIDsList = "NULL"; }

        string sql = "SELECT lProdId, AdDisplayName, AdOwnerId, AdOwner, lOccurCount AS PlayCount FROM vwAdPlayLogMsg_Detail " +
                     "WHERE (lDeviceId IN (" + devIDsList + ")) AND (dtEntryDT = '" + dt + "') ";
        // A filter is added only when the selection is numeric, so the empty "[All Businesses]"
        // value adds no owner condition.
        if (CS_Utility_Lib.Utils.IsNumeric(ddlBusiness.SelectedValue))
        {
            sql += "AND (AdOwnerId = " + ddlBusiness.SelectedValue + ") ";
        }

        DataTable dt1 = CS_Utility_Lib.Database.Utils.GetDataTable(sql, global::serverlib.Database.UtilityFunctions.GetDBConnection());

        gv.DataSource = dt1.DefaultView;
        gv.DataBind();
        // GridView.Sort raises the grid's Sorting event; when gvReport_Sorting handles it,
        // DataSource is already set, so the view is ordered by AdOwner and then AdDisplayName.
        gv.Sort("AdDisplayName", SortDirection.Ascending);

        // Returns one more than the row count. For example, 3 rows give 4, which ItemDataBound
        // turns into a 100-pixel panel; 0 rows give 1, which collapses the panel.
        return dt1.Rows.Count + 1;
    }


    private int[] GetDevIDArray()
    {
        int[] kioskIDs;

        //Determines which page mode we are at, so we can form an array of kiosks for which we want to show reports 
        // Note : For media group report page, pageMode = 2, etc...
        GlobalProperties.PageModes pageMode = GlobalProperties.cPageMode;
        // The mode decides which kiosks count; inactive projects or sites are included according
        // to GlobalProperties.ShowInactiveProjSite.
        switch (pageMode)
        {
            case GlobalProperties.PageModes.Group: // Media Group
                kioskIDs = Groups.UtilityFunctions.GetKioskIdsForGroupId(GlobalProperties.cGroupID, GlobalProperties.ShowInactiveProjSite);
                break;
            case GlobalProperties.PageModes.Project: // Project
                kioskIDs = Projects.UtilityFunctions.GetKioskIdsForProjId(GlobalProperties.cProjectID, GlobalProperties.ShowInactiveProjSite);
                break;
            case GlobalProperties.PageModes.Kiosk: // Single Kiosk
                kioskIDs = new int[] { GlobalProperties.cSelectedKioskID };
                break;
            case GlobalProperties.PageModes.Site: // Site
            default:
                kioskIDs = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite);
                break;
        }

        string kioskIDsList = global::serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(kioskIDs);
        if (string.IsNullOrEmpty(kioskIDsList)) { kioskIDsList = "NULL"; }

        // Now, search for devIDS within the kioskIDs..
        // each kioskIDs can only maps to 1 devID, and it can be NULL if a device has not been assigned to the kiosk
        string sql = "SELECT device_id FROM tbl_kiosk WHERE kiosk_id IN (" + kioskIDsList + ")";
        DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sql, global::serverlib.Database.UtilityFunctions.GetDBConnection());

        List<int> devIDs = new List<int>(dt.Rows.Count);
        foreach (DataRow row in dt.Rows)
        {
            // Kiosks with no device assigned are skipped, so the result can be shorter than the
            // kiosk list or empty.
            if (row[0] != null && row[0] != DBNull.Value)
            {
                devIDs.Add(Convert.ToInt32(row[0]));
            }
        }

        return devIDs.ToArray();
    }


    private void BindBusinessList()
    {
        ddlBusiness.Items.Clear();

        // The businesses offered come from the current site, whatever the page mode is.
        string sql = "SELECT lBusId AS ID, BusinessName AS Name " +
                     "FROM vwBus_Detail " +
                     "WHERE BusinessSiteId = " + GlobalProperties.cSiteID + " " +
                     "ORDER BY BusinessName";

        DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sql, global::serverlib.Database.UtilityFunctions.GetDBConnection());

        ddlBusiness.DataSource = dt;
        ddlBusiness.DataBind();

        // The blank-valued item is inserted after DataBind so the binding does not clear it; its
        // empty value means no business filter.
        ddlBusiness.Items.Insert(0, new ListItem("[All Businesses]", string.Empty));
        ddlBusiness.SelectedIndex = 0;
    }


    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        BindReport();
    }


    protected void gvReport_Sorting(object sender, GridViewSortEventArgs e)
    {
        GridView gv = sender as GridView;
        // DataSource is not kept across postbacks, so a sort request that arrives without freshly
        // bound data binds the grid's hour again before the view is sorted.
        if (gv.DataSource == null)
        {
            // The hour is read back from the hidden field of the repeater item that contains this
            // grid.
            BindGrid(gv, Convert.ToDateTime(((HiddenField)gv.NamingContainer.FindControl("hfValue")).Value));
        }

        // BindGrid sets DataSource to the table's DefaultView, so this cast yields that view.
        DataView dv = gv.DataSource as DataView;

        string strSort = e.SortExpression;
        string strDirection = (e.SortDirection == SortDirection.Descending ? "DESC" : "ASC");

        // AdOwner always stays the primary key. For example, sorting PlayCount descending gives
        // "AdOwner ASC, PlayCount DESC".
        dv.Sort = "AdOwner ASC, " + strSort + " " + strDirection;

        gv.DataBind();
    }


    protected void rptReport_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Bind data to the nested GridView
        GridView gvReport = e.Item.FindControl("gvReport") as GridView;
        HiddenField hfValue = e.Item.FindControl("hfValue") as HiddenField;
        // The hidden field holds this item's hour and drives both the query and the panel size.
        DateTime date = Convert.ToDateTime(hfValue.Value);
        int count = BindGrid(gvReport, date);

        // set the size of the resulting data table and expand it out
        AjaxControlToolkit.CollapsiblePanelExtender cpeReportDet = e.Item.FindControl("cpeReportDet") as AjaxControlToolkit.CollapsiblePanelExtender;
        // Each counted line gets 25 pixels, and a count of 1 (no data rows) leaves the panel
        // collapsed.
        cpeReportDet.ExpandedSize = 25 * count;
        cpeReportDet.Collapsed = (count <= 1);
    }


    /// <summary>
    /// Builds the site name, HTML-encoded, followed by a line describing the report; Page_Load then
    /// replaces this text with the scope-specific header.
    /// </summary>
    private void SetHeaderDetail()
    {
        StringBuilder sbHeaderText = new StringBuilder(String.Empty);
        //Formulate headerText
        sbHeaderText.Append("<b>Site:</b> ").Append(HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID))).Append("<br/>")
                    .Append("Show total ad plays over the period of time.");

        htpHeaderText.Text = sbHeaderText.ToString();
    }
}
