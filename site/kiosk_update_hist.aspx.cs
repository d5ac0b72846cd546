using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CS_Utility_Lib;
using System.Data;
using System.Drawing;
using serverlib.Reports.ContentUpdate;

public partial class kiosk_update_hist : System.Web.UI.Page
{
    #region Control Events

    protected void Page_Load(object sender, EventArgs e)
    {
        ((Panel)Master.FindControl("rightheader")).CssClass = "rightheader_contupdhist";

        if (!Page.IsPostBack)
        {
            //Set Headertext Panel value
            htp.Text = GlobalProperties.GetKioskHeaderString();

            //Initialize things
            dpStartDate.Value = DateTime.Now.AddDays(-7);
            dpEndDate.Value = DateTime.Now;

            BindGrid();

        }
    }

    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/kioskmgmt.aspx");
    }

    /// <summary>
    /// This event handler is used because table header rows are at the same level as table data rows so we have no way of determining
    /// if the current row is a session header row or if it's an actual data row any other way.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvUpdateHist_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvUpdateHist.PagerSettings.Visible = true;

        if ((e.Row.RowType == DataControlRowType.Pager))
        {
            // Copies the ColumnSpan into a literal colspan attribute so the rendered pager cell
            // spans the whole table.
            e.Row.Cells[0].Attributes["colspan"] = e.Row.Cells[0].ColumnSpan.ToString();
        }

        if (e.Row.RowType != DataControlRowType.DataRow)
            return;

        //Must turn off mouseover.
        if (((DataRowView)(e.Row.DataItem))["Path"] == DBNull.Value
            && ((DataRowView)(e.Row.DataItem))["Filename"] == DBNull.Value
            && ((DataRowView)(e.Row.DataItem))["UpdateTS"] == DBNull.Value)
        {
            e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';");

            //Cell count for this row
            int iCellCount = e.Row.Cells.Count;
            e.Row.Cells.Clear();
            e.Row.Cells.Add(new TableCell());
            e.Row.Cells[0].ColumnSpan = iCellCount;

            e.Row.Cells[0].Attributes.Add("align", "left");
            e.Row.Cells[0].BackColor = Color.FromArgb(0xCEDAD9);
            e.Row.Cells[0].Text = "Update Session ID " + ((DataRowView)e.Row.DataItem)["SessionGUID"].ToString();

        }
    }

    private void BindGrid()
    {
        // PageSize is set before DataBind so PageCount and the pager controls in DataBound reflect
        // the chosen size.
        gvUpdateHist.PageSize = GridPageSize;
        gvUpdateHist.DataSource = ContentUpdateReport.getUpdateHistoryDT(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, dpStartDate.Value, dpEndDate.Value);
        gvUpdateHist.DataBind();
    }

    
    /// <summary>
    /// Gets or sets page size.  If gridpagesize value is not defined in usertoken, default is 15.
    /// </summary>
    private Int32 GridPageSize
    {
        get
        {
            if (ViewState["KskUpdateHistGridPageSize"] == null || ViewState["KskUpdateHistGridPageSize"].GetType() != typeof(Int32))
            {
                if (GlobalProperties.cUsertoken["KskUpdateHistGridPageSize"] == null || !Utils.IsNumeric(GlobalProperties.cUsertoken["KskUpdateHistGridPageSize"]))
                {
                    ViewState["KskUpdateHistGridPageSize"] = 15;
                }
                else
                {
                    ViewState["KskUpdateHistGridPageSize"] = Convert.ToInt32(GlobalProperties.cUsertoken["KskUpdateHistGridPageSize"]);
                }
            }

            return Convert.ToInt32(ViewState["KskUpdateHistGridPageSize"]);

        }
        set
        {
            // Writes to the user token as well as ViewState, so the chosen size is kept beyond
            // this page's postbacks.
            GlobalProperties.cUsertoken["KskUpdateHistGridPageSize"] = value.ToString();
            ViewState["KskUpdateHistGridPageSize"] = value;
        }
    }

    #endregion
    #region Grid paging


    /// <summary>
    /// This method determines if a ddlPages dropdown exists in a dynamically added bottom pager row and populates the dropdown with the 
    /// appropriate page numbers and wires up the ddlPages dropdown to the grid.
    /// </summary>
    protected void gvUpdateHist_DataBound(object sender, EventArgs e)
    {
        gvUpdateHist.PagerSettings.Visible = true;

        // BottomPagerRow is null when the grid renders no pager, for example when there are no
        // rows, so the pager controls are only filled when it exists.
        GridViewRow dRow = gvUpdateHist.BottomPagerRow;
        if (dRow == null)
            return;

        dRow.Visible = true;

        DropDownList ddl = (DropDownList)dRow.FindControl("ddlPages");
        Label lblCount = (Label)dRow.FindControl("lblPageCount");
        DropDownList ddlPageSize = (DropDownList)dRow.FindControl("ddlPageSize");

        ListItem li;
        // Page numbers are shown 1-based, and item i stands for PageIndex i.
        // ddlPages_SelectedIndexChanged relies on this by using SelectedIndex directly as the page
        // index.
        for (Int32 i = 0; i < gvUpdateHist.PageCount; i++)
        {
            li = new ListItem((i + 1).ToString());
            //Select the selected index item
            if (i == gvUpdateHist.PageIndex)
            {
                li.Selected = true;
            }

            ddl.Items.Add(li);
        }

        lblCount.Text = "of " + gvUpdateHist.PageCount;

        ListItem item = ddlPageSize.Items.FindByValue(GridPageSize.ToString());
        if (item != null)
        {
            ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(item);
        }
        else
        {
            // When the stored size is not offered in ddlPageSize, the first item's value is used
            // and written back to the user token, so the list and the grid page size stay in step.
            GridPageSize = Convert.ToInt32(ddlPageSize.Items[0].Value);
            ddlPageSize.SelectedIndex = 0;
        }
    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow dRow = gvUpdateHist.BottomPagerRow;
        if (dRow == null) return;
        DropDownList ddl = (DropDownList)dRow.FindControl("ddlPages");

        gvUpdateHist.PageIndex = ddl.SelectedIndex;
        BindGrid();
    }


    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow dRow = gvUpdateHist.BottomPagerRow;
        if (dRow == null) return;

        DropDownList ddl = (DropDownList)dRow.FindControl("ddlPageSize");
        GridPageSize = Convert.ToInt32(ddl.SelectedValue);
        BindGrid();
    }

    protected void gvUpdateHist_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.ToLower() != "page") return;

        switch (e.CommandArgument.ToString().ToLower())
        {
            case "first":
                gvUpdateHist.PageIndex = 0;
                break;
            case "prev":
                // Prev and Next are clamped to the first and last pages. First and Last are set
                // directly.
                if (gvUpdateHist.PageIndex > 0)
                {
                    gvUpdateHist.PageIndex = gvUpdateHist.PageIndex - 1;
                }
                break;
            case "next":
                if (gvUpdateHist.PageIndex < gvUpdateHist.PageCount - 1)
                {
                    gvUpdateHist.PageIndex = gvUpdateHist.PageIndex + 1;
                }
                break;
            case "last":
                // With no rows PageCount is 0, which would give -1 here.
                gvUpdateHist.PageIndex = gvUpdateHist.PageCount - 1;
                break;
            default:
                // Unknown page arguments return without rebinding.
                return;
        }

        this.BindGrid();
    }

    protected void gvUpdateHist_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        //this event is needed to wire up the command buttons
    }

    #endregion

    protected void btnViewResults_Click(object sender, EventArgs e)
    {
        BindGrid();
    }
}
