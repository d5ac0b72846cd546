/*
 * Shows a kiosk's statistics-upload history in a paged grid, filtered by a date range that
 * defaults to the last seven days on first load. Every action that changes the view sets grid
 * state and then calls BindGrid, which re-queries the report for the current user token and
 * selected kiosk. These actions are the view button, the page and page-size dropdowns, and the
 * first/prev/next/last commands. The page size is kept in view state and mirrored into the user
 * token, so it can be restored when view state lacks it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CS_Utility_Lib;
using serverlib;
using serverlib.Reports.StatsUpload;

public partial class kiosk_statsupload_hist : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The master page must contain a Panel named rightheader, otherwise setting CssClass
        // throws a NullReferenceException.
        var p = (Panel) Master.FindControl("rightheader");
        p.CssClass = "rightheader_StatUHist";

        // Defaults are set and the grid bound only on the first request; postbacks keep the user's
        // chosen dates and the grid's view state.
        if (!Page.IsPostBack)
        {
            htp.Text = GlobalProperties.GetKioskHeaderString();
            dpStartDate.Value = DateTime.Now.AddDays(-7);
            dpEndDate.Value = DateTime.Now;

            BindGrid();
        }
    }


    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/kioskmgmt.aspx");
    }

    protected void gvStatsUploadHist_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvStatsUploadHist.PagerSettings.Visible = true;
        if ( e.Row.RowType == DataControlRowType.Pager )
        {
            // Writes the pager cell's ColumnSpan out as an explicit colspan attribute on the
            // rendered cell.
            e.Row.Cells[0].Attributes["colspan"] = e.Row.Cells[0].ColumnSpan.ToString();
        }
        if (e.Row.RowType != DataControlRowType.DataRow) return;

        //validate NULL
        if (((DataRowView)e.Row.DataItem)["SessionBegin"] == DBNull.Value &&
            ((DataRowView)e.Row.DataItem)["SessionEnd"] == DBNull.Value &&
                        ((DataRowView)e.Row.DataItem)["Duration"] == DBNull.Value )
        {
            // A row with no session begin, end or duration becomes an upload marker, and its
            // cursor stays the default.
            e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';");
            int cnt = e.Row.Cells.Count;
            // All cells are replaced by one cell spanning the original count; for example, a
            // 5-column row becomes one cell with ColumnSpan 5.
            e.Row.Cells.Clear();
            e.Row.Cells.Add(new TableCell());
            e.Row.Cells[0].ColumnSpan = cnt;
            e.Row.Cells[0].Attributes.Add("align", "left");
            e.Row.Cells[0].BackColor = System.Drawing.Color.FromArgb(0xcedad9); //cedad9
            e.Row.Cells[0].Text = "Uploaded on " + ((DataRowView)e.Row.DataItem)["ServerTS"].ToString();
        }
    }


    private void BindGrid()
    {
        // The page size is set before DataBind so that PageCount and the pager reflect it.
        gvStatsUploadHist.PageSize = GridPageSize;
        gvStatsUploadHist.DataSource = StatsUploadReport.getStatsUploadDT(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, dpStartDate.Value, dpEndDate.Value);
        gvStatsUploadHist.DataBind();
    }
    int GridPageSize
    {
        get
        {
            // Falls back from a cached Int32 in view state, to a numeric value in the user token,
            // to 15; for example, a token value of "25" yields 25, which is then cached.
            if (ViewState["KskStatsUploadHistGridPageSize"] == null || ViewState["KskStatsUploadHistGridPageSize"].GetType() != typeof(Int32))
            {
                if (GlobalProperties.cUsertoken["KskStatsUploadHistGridPageSize"] == null || !Utils.IsNumeric(GlobalProperties.cUsertoken["KskStatsUploadHistGridPageSize"]))
                {
                    ViewState["KskStatsUploadHistGridPageSize"] = 15;
                }
                else
                {
                    ViewState["KskStatsUploadHistGridPageSize"] = Convert.ToInt32(GlobalProperties.cUsertoken["KskStatsUploadHistGridPageSize"]);
                }
            }
            return Convert.ToInt32(ViewState["KskStatsUploadHistGridPageSize"]);
        }
        set
        {
            // Persists the size in the user token as a string, so GridPageSize can recover it when
            // view state is empty.
            GlobalProperties.cUsertoken["KskStatsUploadHistGridPageSize"] = value.ToString();
            ViewState["KskStatsUploadHistGridPageSize"] = value;
        }
    }

    protected void gvStatsUploadHist_DataBound(object sender, EventArgs e)
    {
        gvStatsUploadHist.PagerSettings.Visible = true;

        GridViewRow bottomPagerRow = gvStatsUploadHist.BottomPagerRow;
        // Without a bottom pager row there are no dropdowns to fill.
        if (bottomPagerRow == null) return;

        bottomPagerRow.Visible = true;
        
        DropDownList pageList = (DropDownList)bottomPagerRow.FindControl("ddlPages");
        Label pageLabel = (Label)bottomPagerRow.FindControl("lblPageCount");
        DropDownList pageSizeList = (DropDownList)bottomPagerRow.FindControl("ddlPageSize");

        // populate the page index DDL
        for (int i = 0; i < gvStatsUploadHist.PageCount; i++)
        {
            // Labels are 1-based, while i is the 0-based page index; with PageCount 3 and
            // PageIndex 1, the items are "1", "2", "3" with "2" selected.
            ListItem listItem = new ListItem((i + 1).ToString());
            if (i == gvStatsUploadHist.PageIndex)
                listItem.Selected = true;
            pageList.Items.Add(listItem);
        }

        pageLabel.Text = "of " + gvStatsUploadHist.PageCount.ToString();

        // If the stored size is not one of the dropdown's options, the first option is adopted and
        // persisted through the setter.
        ListItem currentGVPageSize = pageSizeList.Items.FindByValue(GridPageSize.ToString());
        if (currentGVPageSize != null)
        {
            pageSizeList.SelectedIndex = pageSizeList.Items.IndexOf(currentGVPageSize);
        }
        else
        {
            GridPageSize = Convert.ToInt32(pageSizeList.Items[0].Value);
            pageSizeList.SelectedIndex = 0;
        }

    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow bottomPagerRow = gvStatsUploadHist.BottomPagerRow;
        if (bottomPagerRow == null) return;

        DropDownList pageList = (DropDownList)bottomPagerRow.FindControl("ddlPages");
        // The list was built in page order, so its selected index equals the target page index.
        gvStatsUploadHist.PageIndex = pageList.SelectedIndex;
        BindGrid();

    }

    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow bottomPagerRow = gvStatsUploadHist.BottomPagerRow;
        if (bottomPagerRow == null) return;

        DropDownList pageSizeList = (DropDownList)bottomPagerRow.FindControl("ddlPageSize");
        GridPageSize = Convert.ToInt32(pageSizeList.SelectedValue);

        BindGrid();
    }

    protected void gvStatsUploadHist_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only "page" commands are handled, and the argument is compared case-insensitively;
        // unknown arguments return without rebinding.
        if (e.CommandName.ToLower() != "page") return;

        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first":
                gvStatsUploadHist.PageIndex = 0;
                break;
            case "prev":
                // Prev and next are clamped so the index stays within 0 to PageCount - 1.
                if (gvStatsUploadHist.PageIndex > 0)
                    gvStatsUploadHist.PageIndex -= 1;
                break;
            case "next":
                if (gvStatsUploadHist.PageIndex < (gvStatsUploadHist.PageCount - 1))
                    gvStatsUploadHist.PageIndex += 1;
                break;
            case "last":
                gvStatsUploadHist.PageIndex = gvStatsUploadHist.PageCount - 1;
                break;
            default:
                return;
        }
        BindGrid();
    }

    /// <summary>
    /// Paging is done in RowCommand and the dropdown handlers; this handler only gives the grid's
    /// paging event a handler.
    /// </summary>
    protected void gvStatsUploadHist_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        //intentionally left blank
    }

    protected void btnViewResults_Click(object sender, EventArgs e)
    {
        // Re-queries with the current date picker values and keeps the current PageIndex.
        BindGrid();
    }
}
