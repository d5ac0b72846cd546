/*
 * Shows a report of ad play totals for each ad and owner, covering the devices in the current
 * site, group, project or kiosk over a chosen date range, with an optional business filter. On the
 * first request it sets the header, defaults the range to the last seven days, fills the business
 * list and binds the report. BindReport gets device ids through GetDevIDArray, runs a grouped
 * query on the play log view and binds the grid. The View button and grid header clicks rebind the
 * report. The scope comes from GlobalProperties' shared page mode and ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using serverlib.Database;

public partial class Addons_lwpop_ProofOfPlayRpt1 : System.Web.UI.Page
{
    protected override void OnInit(EventArgs e)
    {
        Synobex.CommonUtilities.AddonUtilLib.CommonAddonsUtil.LoadAddonCss();
        base.OnInit(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request, so on postbacks the user's chosen dates and
        // business are left as they are.
        if (!IsPostBack)
        {
            Synobex.CommonUtilities.AddonUtilLib.CommonAddonsUtil.AssignCSSToRightHeader();
            // The switch below replaces this text, so only the scope line stays in the header.
            SetHeaderDetail();
            // Site is also the fallback for any mode not listed. Names are HTML-encoded because
            // the label's text carries markup.
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    htpHeaderText.Text = "<b>Kiosk: </b>" + HttpUtility.HtmlEncode(serverlib.Kiosks.UtilityFunctions
                        .GetKioskNameFromID(GlobalProperties.cSelectedKioskID));
                    break;
                case GlobalProperties.PageModes.Project:
                    htpHeaderText.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions
                        .GetProjectNameFromID(GlobalProperties.cProjectID));
                    break;
                case GlobalProperties.PageModes.Group:
                    htpHeaderText.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions
                        .GetGroupNameFromID(GlobalProperties.cGroupID));
                    break;
                case GlobalProperties.PageModes.Site:
                default:
                    htpHeaderText.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites
                        .UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                    break;
            }

            // The default start is seven days before today and the end is today.
            dpStartDate.Value = System.DateTime.Today.AddDays(-7);
            dpEndDate.Value = System.DateTime.Today;
            // The business list must be filled before BindReport, because the report reads
            // ddlBusiness.SelectedValue.
            BindBusinessList();
            BindReport();
        }
    }

    private void BindReport()
    {
        // BeginingofDay here and EndofDay below make both chosen dates fully inclusive. For example,
        // the default range covers seven days back through the end of today.
        string sStartDate = UtilityFunctions.GetStandardISODateTimeString(dpStartDate.Value, UtilityFunctions
            .ISODateTimeMode.BeginingofDay, false);
        string sEndDate = UtilityFunctions.GetStandardISODateTimeString(dpEndDate.Value, UtilityFunctions
            .ISODateTimeMode.EndofDay, false);

        int[] iaDevIDs = GetDevIDArray();

        // With no devices the list is empty, so "NULL" gives IN (NULL). That matches no rows, so
        // the query stays valid and returns an empty grid.
        string sDevIDArray = UtilityFunctions.ConvertIntArrayToCS(iaDevIDs);
        if (string.IsNullOrEmpty(sDevIDArray))
        {
            sDevIDArray = "NULL";
        }

        string sqlCmdTxt = "SELECT lProdId, AdDisplayName, AdOwnerId, AdOwner, SUM(lOccurCount) AS PlayCount " +
                           "FROM vwAdPlayLogMsg_Detail " +
                           "WHERE (lDeviceId IN (" + sDevIDArray + ")) " +
                           "AND (dtEntryDT >= '" + sStartDate + "') " +
                           "AND (dtEntryDT <= '" + sEndDate + "') ";
        // The "[All Businesses]" item has an empty value, which is not numeric, so no owner filter
        // is added. A numeric id limits the rows to that owner.
        if (CS_Utility_Lib.Utils.IsNumeric(ddlBusiness.SelectedValue))
        {
            sqlCmdTxt += "AND (AdOwnerId = " + ddlBusiness.SelectedValue + ") ";
        }

        // This sums lOccurCount for each ad and owner. For example, two log rows for one ad with
        // counts 3 and 4 give a PlayCount of 7.
        sqlCmdTxt += "GROUP BY lProdId, AdDisplayName, AdOwnerId, AdOwner";

        DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sqlCmdTxt, UtilityFunctions.GetDBConnection());

        // The grid is bound to a DataView so the Sorting handler can cast DataSource back to one
        // and reorder it.
        gvRpt1.DataSource = dt.DefaultView;
        gvRpt1.DataBind();
        // Sort raises gvRpt1_Sorting. In this request DataSource is set, so the handler orders by
        // AdOwner, then AdDisplayName, and binds again.
        gvRpt1.Sort("AdDisplayName", SortDirection.Ascending);
    }

    private int[] GetDevIDArray()
    {
        int[] iaKioskIds;

        // Each mode gives a set of kiosk ids. Group, project and site pass along
        // ShowInactiveProjSite, and kiosk mode uses only the selected kiosk.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Group:
                iaKioskIds = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GlobalProperties
                    .cGroupID, GlobalProperties.ShowInactiveProjSite);
                break;
            case GlobalProperties.PageModes.Project:
                iaKioskIds = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(GlobalProperties
                    .cProjectID, GlobalProperties.ShowInactiveProjSite);
                break;
            case GlobalProperties.PageModes.Kiosk:
                iaKioskIds = new int[] { GlobalProperties.cSelectedKioskID };
                break;
            case GlobalProperties.PageModes.Site:
            default:
                iaKioskIds = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(GlobalProperties.cSiteID, GlobalProperties
                    .ShowInactiveProjSite);
                break;
        }

        string sKioskIDs = UtilityFunctions.ConvertIntArrayToCS(iaKioskIds);
        if (string.IsNullOrEmpty(sKioskIDs))
        {
            // As in BindReport, an empty id list becomes IN (NULL), which returns no devices.
            sKioskIDs = "NULL";
        }

        string sqlText = "SELECT device_id FROM tbl_kiosk WHERE kiosk_id IN (" + sKioskIDs + ")";

        DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sqlText, UtilityFunctions.GetDBConnection());

        List<int> iaDevId = new List<int>(dt.Rows.Count);

        foreach (DataRow row in dt.Rows)
        {
            // Kiosks with a null device_id are skipped, so the result can have fewer entries than
            // the query returned rows.
            if (row[0] != null && row[0] != DBNull.Value)
            {
                iaDevId.Add(Convert.ToInt32(row[0]));
            }
        }

        return iaDevId.ToArray();
    }

    private void BindBusinessList()
    {
        ddlBusiness.Items.Clear();
        // Businesses are always limited to the current site, whatever the page mode.
        string sqlText = "SELECT lBusId AS ID, BusinessName AS Name FROM vwBus_Detail WHERE BusinessSiteId = " +
                         GlobalProperties.cSiteID + " ORDER BY BusinessName";

        DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sqlText, UtilityFunctions.GetDBConnection());
        ddlBusiness.DataSource = dt;
        ddlBusiness.DataBind();

        // Insert the top / initial dropdown item
        ddlBusiness.Items.Insert(0, new ListItem("[All Businesses]", string.Empty));

        // Select 'All Businesses' item
        ddlBusiness.SelectedIndex = 0;
    }

    /// <summary>
    /// Builds the report again with the dates and business now chosen.
    /// </summary>
    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        BindReport();
    }

    protected void gvRpt1_Sorting(object sender, GridViewSortEventArgs e)
    {
        // DataSource is not kept across postbacks. A header click on a later request finds it
        // null, so the report is bound again before the view is sorted.
        if (gvRpt1.DataSource == null)
        {
            BindReport();
        }

        DataView dv = gvRpt1.DataSource as DataView;
        string sSortExp = e.SortExpression;
        string sSortDir = e.SortDirection == SortDirection.Descending ? "DESC" : "ASC";

        // AdOwner always comes first, so the clicked column only orders rows within each owner.
        // For example, PlayCount descending gives "AdOwner ASC, PlayCount DESC".
        dv.Sort = "AdOwner ASC, " + sSortExp + " " + sSortDir;
        gvRpt1.DataBind();
    }

    private void SetHeaderDetail()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);

        sb.Append("<b>Site:</b> ")
            .Append(HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID)))
            .Append("<br/>")
            .Append("Show total ad plays over the period of time.");

        htpHeaderText.Text = sb.ToString();
    }
}
