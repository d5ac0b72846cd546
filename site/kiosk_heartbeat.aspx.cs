/*
 * Shows one kiosk's heartbeat records in a paged grid for a chosen date range and timestamp zone,
 * and adds an RSS link to that kiosk's heartbeat feed. Page_Load sets up the header link and, on
 * first load only, sets defaults and binds the grid once. The view button, the page dropdown, the
 * page-size dropdown and the First/Prev/Next/Last pager commands each end in btnViewHBs_Click,
 * which queries HeartbeatReport again and rebinds the grid. The page size is kept in ViewState and
 * in the user token. Row binding turns rows without a heartbeat id into a full-width "missing
 * heartbeat" line, and rows with one into a click that opens a details window.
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
using serverlib.Reports.KioskHeartbeats;
using System.Data.SqlClient;
using serverlib.Reports;
using serverlib.Feeds;
using System.Web.SessionState;
using CS_Utility_Lib;

public partial class kiosk_heartbeat : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Maps the selected zone to its timestamp column, so the missing-heartbeat text shows the time
    /// in the same zone the report was queried with.
    /// </summary>
    protected string getHBDateTimeFieldName()
    {
        return HeartbeatReport.GetFieldNameForKTT((KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue));
    }

    /// <summary>
    /// Read order is ViewState, then the user token value if it is numeric, else 15, and the result
    /// is cached in ViewState. The setter writes both stores, so the choice outlives this page's
    /// postbacks.
    /// </summary>
    private int HBGridPageSize
    {
        get
        {
            // A ViewState entry that is not an Int32 is treated as absent and read again.
            if ((ViewState["HBGridPageSize"] == null) || (ViewState["HBGridPageSize"].GetType() != typeof(Int32)))
            {
                if ((GlobalProperties.cUsertoken["HBGridPageSize"] == null) || (!Utils.IsNumeric(GlobalProperties.cUsertoken["HBGridPageSize"])))
                    ViewState["HBGridPageSize"] = 15;
                else
                    ViewState["HBGridPageSize"] = Convert.ToInt32(GlobalProperties.cUsertoken["HBGridPageSize"]);
            }

            return Convert.ToInt32(ViewState["HBGridPageSize"]);
        }
        set
        {
            GlobalProperties.cUsertoken["HBGridPageSize"] = value.ToString();
            ViewState["HBGridPageSize"] = value;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        HtmlLink link = new HtmlLink();
        link.Attributes["type"] = "application/rss+xml";
        link.Attributes["rel"] = "alternate";
        link.Attributes["title"] = "Heartbeat RSS Feed";
        // The feed id is built from the selected kiosk, the current user and Heartbeat_K mode. The
        // same href feeds the head link and rssLink.
        string feedData = UtilityFunctions.EncryptFeedData(GlobalProperties.cSelectedKioskID
            , GlobalProperties.cUsertoken.UserID, FeedMode.Heartbeat_K);
        link.Href = ResolveClientUrl("~/rssFeed.aspx?id=" + feedData);
        Master.FindControl("_HEAD").Controls.Add(link);
        rssLink.NavigateUrl = link.Href;

        Panel panelLeft = (Panel)Master.FindControl("rightheader");
        panelLeft.CssClass = "rightheader_heartbeat";

        if (!IsPostBack)
        {
            // Fills the zone list only on first load, keeping the user's choice across postbacks;
            // the kiosk's and the server's local time are offered, with the stored default.
            GlobalProperties.PopulateDateTimezoneTypeCombo(ddlTimestampType, KioskTimezoneType.KioskLocalTime | KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault);
            pnlLogDateType.Visible = true;
            
            // By default the range runs from seven days before now up to now.
            dpStartDate.Value = DateTime.Now.AddDays(-7);
            dpEndDate.Value = DateTime.Now;

            // The first bind goes through the click handler directly, with no button event.
            btnViewHBs_Click(this.btnViewHBs, null);
            lbl_titledetail.Text = GlobalProperties.GetKioskHeaderString();
        }
    }

    protected void btnViewHBs_Click(object sender, EventArgs e)
    {
        // Saves the chosen zone as the stored default, which later fills of the zone list
        // preselect.
        GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue);
        gvHBs.PageSize = HBGridPageSize;
        // Callers set PageIndex before calling here, and that index picks which slice of the
        // rebound data is shown.
        gvHBs.DataSource = HeartbeatReport.GetHeartbeatsForKioskDS(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, dpStartDate.Value, dpEndDate.Value, true, (KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue));
        gvHBs.DataBind();
        // Rows.Count counts only the rows on the current page.
        lblNoHBs.Visible = (gvHBs.Rows.Count <= 0);
        gvHBs.Visible = (gvHBs.Rows.Count > 0);
    }

    /// <summary>
    /// Builds the text from seconds upward, adding larger units only when they are non-zero. For
    /// example, 3725 gives "5 seconds", then "2 minutes 5 seconds", then "1 hour 2 minutes 5
    /// seconds", while 3605 gives "1 hour 5 seconds".
    /// </summary>
    public static string GetTimespanString(int Seconds)
    {
        TimeSpan ts = new TimeSpan(0, 0, Seconds);
        string retVal = ts.Seconds.ToString() + (ts.Seconds != 1 ? " seconds" : " second");
        if (ts.Minutes > 0)
            retVal = ts.Minutes.ToString() + (ts.Minutes != 1 ? " minutes " : " minute ") + retVal;
        if (ts.Hours > 0)
            retVal = ts.Hours.ToString() + (ts.Hours != 1 ? " hours " : " hour ") + retVal;
        if (ts.Days > 0)
            retVal = ts.Days.ToString() + (ts.Days != 1 ? " days " : " day ") + retVal;

        return retVal;
    }

    protected void gvHBs_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvHBs.PagerSettings.Visible = true;
        // Writes the pager cell's ColumnSpan out as an explicit colspan attribute.
        if (e.Row.RowType == DataControlRowType.Pager)
            e.Row.Cells[0].Attributes["colspan"] = e.Row.Cells[0].ColumnSpan.ToString();

        if (e.Row.RowType != DataControlRowType.DataRow)
            return;

        if ((((DataRowView)e.Row.DataItem)["heartbeat_id"] != null) && (((DataRowView)e.Row.DataItem)["heartbeat_id"] != DBNull.Value))
        {
            // The named target 'hbdetails' makes repeated clicks reuse one popup window, passing
            // the heartbeat id as hbid.
            e.Row.Attributes.Add("onclick", "var child = window.open('kiosk_heartbeat_det.aspx?hbid=" + ((DataRowView)e.Row.DataItem)["heartbeat_id"].ToString() + "','hbdetails','status=0,toolbar=0,location=0,menubar=0,directories=0,resizable=1,scrollbars=1,height=625,width=575');child.opener = window;child.focus();");
            return;
        }

        //Otherwise, this is a missing heartbeat... dress it accordingly 
        e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';");
        // The cell count is taken before clearing, so the single cell that replaces them spans the
        // full grid width.
        int origCells = e.Row.Cells.Count;
        e.Row.Cells.Clear();
        e.Row.Cells.Add(new TableCell());
        e.Row.Cells[0].ColumnSpan = origCells;
        e.Row.Cells[0].Attributes.Add("align", "center");
        e.Row.Cells[0].CssClass = "GridHotRowStyle";
        e.Row.Cells[0].Text = "Missing Heartbeat - should have been before " + ((DataRowView)e.Row.DataItem)[getHBDateTimeFieldName()].ToString();
    }

    protected void gvHBs_DataBound(object sender, EventArgs e)
    {
        gvHBs.PagerSettings.Visible = true;
        GridViewRow gvr = gvHBs.BottomPagerRow;
        // Without a bottom pager row there are no pager controls to fill.
        if (gvr == null)
            return;

        gvr.Visible = true;
        DropDownList ddlPages = (DropDownList)gvr.FindControl("ddlPages");
        Label lblPageCount = (Label)gvr.FindControl("lblPageCount");
        DropDownList ddlPageSize = (DropDownList)gvr.FindControl("ddlPageSize");

        // The page list is rebuilt on each bind, numbered from 1, with the current page selected.
        // So SelectedIndex equals the zero-based PageIndex.
        for (int i = 0; i < gvHBs.PageCount; i++)
        {
            ListItem li = new ListItem((i + 1).ToString());
            if (i == gvHBs.PageIndex)
                li.Selected = true;

            ddlPages.Items.Add(li);
        }

        lblPageCount.Text = "of " + gvHBs.PageCount.ToString();

        //Try to set the selected index to the
        //item matching the current value.
        ListItem itemToSelect = ddlPageSize.Items.FindByValue(HBGridPageSize.ToString());
        if (itemToSelect != null)
        {
            ddlPageSize.SelectedIndex =
                ddlPageSize.Items.IndexOf(itemToSelect);
                    
        }
        else
        {
            // If the stored size is not among the dropdown values, the first option becomes the
            // stored size.
            HBGridPageSize = Convert.ToInt32(ddlPageSize.Items[0].Value);
            ddlPageSize.SelectedIndex = 0;
        }
    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow gvr = gvHBs.BottomPagerRow;
        if (gvr == null)
            return;

        DropDownList ddlPages = (DropDownList)gvr.FindControl("ddlPages");
        // Items are numbered from 1 in order, so the selected position is the zero-based page
        // index.
        gvHBs.PageIndex = ddlPages.SelectedIndex;

        btnViewHBs_Click(this.btnViewHBs, null);
    }

    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow gvr = gvHBs.BottomPagerRow;
        if (gvr == null)
            return;

        DropDownList ddlPageSize = (DropDownList)gvr.FindControl("ddlPageSize");
        // Stores the new size and rebinds. PageIndex is left as it was.
        HBGridPageSize = Convert.ToInt32(ddlPageSize.SelectedValue);

        btnViewHBs_Click(this.btnViewHBs, null);
    }

    protected void gvHBs_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.ToLower() != "page")
            return;

        // Prev and Next are kept within 0 to PageCount-1. An unknown argument returns without
        // rebinding.
        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first": gvHBs.PageIndex = 0; break;
            case "prev": if (gvHBs.PageIndex > 0) gvHBs.PageIndex--; break;
            case "next": if (gvHBs.PageIndex < gvHBs.PageCount - 1) gvHBs.PageIndex++; break;
            case "last": gvHBs.PageIndex = gvHBs.PageCount - 1; break;
            default: return;
        }
        btnViewHBs_Click(this.btnViewHBs, null);
    }
    protected void gvHBs_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

    }
}
