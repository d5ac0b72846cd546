/*
 * Shows a paged history of status changes for the selected kiosk in a GridView with a custom
 * bottom pager, and adds an RSS link to the master page head. Page_Load builds the feed link on
 * every request but binds the grid only on first load. The pager dropdowns, the pager commands and
 * the reset control's success event each change grid state and then call BindGrid to fetch the
 * history again. After each bind, DataBound fills in the pager controls and RowDataBound styles
 * rows and attaches reason tooltips. The chosen page size is kept in both ViewState and the user
 * token.
 */
using serverlib.Reports.FailureStatus;
using serverlib.Kiosks;
using serverlib;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CS_Utility_Lib;

using System.Security.Cryptography.X509Certificates;
using serverlib.Feeds;

public partial class kiosk_status_hist : System.Web.UI.Page
{
  #region Fields (1) 

  /** Whether the grid row with the current Kiosk status has been highlighted */
  private Boolean curr_row_set = false;

  #endregion Fields 

  #region Properties (1) 

  /// <summary>
  /// The page size is cached in ViewState across postbacks and seeded from the user token; if the
  /// token value is missing or not numeric, it defaults to 15.
  /// </summary>
  private int GridPageSize
  {
    get
    {
      // The type check seeds the cache again if ViewState holds anything other than an int.
      if ((ViewState["StatHistGridPageSize"] == null) ||
          ViewState["StatHistGridPageSize"].GetType() != typeof(int))
      {
        if ((GlobalProperties.cUsertoken["StatHistGridPageSize"] == null) || !Utils.IsNumeric(GlobalProperties.cUsertoken["StatHistGridPageSize"]))
          ViewState["StatHistGridPageSize"] = 15;
        else
          ViewState["StatHistGridPageSize"] = System.Convert.ToInt32(GlobalProperties.cUsertoken["StatHistGridPageSize"]);
      }

      return System.Convert.ToInt32(ViewState["StatHistGridPageSize"]);
    }
    set
    {
      // Writing to the token keeps the choice beyond this page, and updating ViewState lets the
      // next get return it without seeding again.
      GlobalProperties.cUsertoken["StatHistGridPageSize"] = value.ToString();
      ViewState["StatHistGridPageSize"] = value;
    }
  }

  #endregion Properties 

  #region MethodsEvents (9) 

  private void BindGrid()
  {
    // The flag is cleared before DataBind so that RowDataBound can highlight a row again on this
    // binding.
    curr_row_set = false;
    // PageSize is set before DataBind so that PageCount and the rows on each page use the current
    // size.
    HistoryGrid.PageSize = GridPageSize;
    HistoryGrid.DataSource = HistoryReport.GetHistoryDT(GlobalProperties.cUsertoken, GlobalProperties.cSelectedKioskID, 100);
    HistoryGrid.DataBind();
  }

  protected void csrsResetKiosks_StatusChangeSuccessful(object sender, EventArgs e)
  {
    BindGrid();
  }

  protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
  {
    GridViewRow objgridRow;
    DropDownList objddl;

    objgridRow = HistoryGrid.BottomPagerRow;
    // No bottom pager row means there is no pager dropdown to read.
    if (objgridRow == null)
      return;

    objddl = (DropDownList)objgridRow.FindControl("ddlPages");

    // DataBound adds page numbers from 1 in order, so the selected index is the zero-based page
    // index; picking "3" gives PageIndex 2.
    HistoryGrid.PageIndex = objddl.SelectedIndex;
    BindGrid();
  }

  protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
  {
    GridViewRow objgridRow;
    DropDownList objddl;

    objgridRow = HistoryGrid.BottomPagerRow;
    if (objgridRow == null)
      return;

    objddl = (DropDownList)objgridRow.FindControl("ddlPageSize");

    GridPageSize = System.Convert.ToInt32(objddl.SelectedValue);
    BindGrid();
  }

  protected void HistoryGrid_DataBound(Object sender, EventArgs e)
  {
    GridViewRow objgridRow;
    DropDownList objddl;
    Label lblPageCount;
    ListItem currItem;
    int i;
    DropDownList ddlPageSize;
    ListItem PageItem;

    // The pager is forced visible so the custom pager row, with its page-size choice, stays shown.
    HistoryGrid.PagerSettings.Visible = true;

    objgridRow = HistoryGrid.BottomPagerRow;

    if (objgridRow == null)
      return;

    objgridRow.Visible = true;

    objddl = (DropDownList)objgridRow.FindControl("ddlPages");
    lblPageCount = (Label)objgridRow.FindControl("lblPageCount");

    for (i = 0; i < HistoryGrid.PageCount; i++)
    {
      currItem = new ListItem((i + 1).ToString());
      if (i == HistoryGrid.PageIndex)
        currItem.Selected = true;

      objddl.Items.Add(currItem);
    }

    // For example, 42 rows at size 15 give PageCount 3 and the text "of 3".
    lblPageCount.Text = "of " + HistoryGrid.PageCount.ToString();

    ddlPageSize = (DropDownList)objgridRow.FindControl("ddlPageSize");

    PageItem = ddlPageSize.Items.FindByValue(GridPageSize.ToString());

    // If the stored size is not one of the dropdown values, the first option becomes the stored
    // size. The grid keeps the size it was already bound with until the next bind.
    if (PageItem != null)
      ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(PageItem);
    else
    {
      this.GridPageSize = System.Convert.ToInt32(ddlPageSize.Items[0].Value);
      ddlPageSize.SelectedIndex = 0;
    }
  }

  protected void HistoryGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
  {
  }

  protected void HistoryGrid_RowCommand(Object sender, GridViewCommandEventArgs e)
  {
    // Only pager commands are handled; all other commands are ignored.
    if (e.CommandName.ToLower() != "page")
      return;

    switch ((e.CommandArgument.ToString().ToLower()))
    {
      case "first":
        {
          HistoryGrid.PageIndex = 0;
          break;
        }

      case "prev":
        {
					// The guard keeps the index at 0 when already on the first page.
					if (HistoryGrid.PageIndex > 0)
						HistoryGrid.PageIndex = HistoryGrid.PageIndex - 1;
          break;
        }

      case "next":
        {
					// The guard stops "next" from moving past the last page.
					if (HistoryGrid.PageIndex < HistoryGrid.PageCount - 1)
						HistoryGrid.PageIndex = HistoryGrid.PageIndex + 1;
          break;
        }

      case "last":
        {
          HistoryGrid.PageIndex = HistoryGrid.PageCount - 1;
          break;
        }

      default:
        // An unrecognised argument returns without rebinding.
        return;
    }

    BindGrid();
  }

  protected void HistoryGrid_RowDataBound(Object sender, GridViewRowEventArgs e)
  {
    DataTable currDT;
    DataRow historyReasonsRow;
    int i;
    string strReasons = string.Empty;

    HistoryGrid.PagerSettings.Visible = true;

    if (e.Row.RowType != DataControlRowType.DataRow)
      return;

    if (!curr_row_set)
    {
      // Only the first data row bound on page 0 gets the bold style and background colour; rows on
      // later pages are never highlighted.
      if (HistoryGrid.PageIndex == 0)
      {
        e.Row.Font.Bold = true;
        e.Row.BackColor = System.Drawing.Color.FromArgb(13556441);
        curr_row_set = true;
      }
    }

    // Rows without a kiosk_id get only the cursor handlers and no tooltip.
    if (((DataRowView)e.Row.DataItem)["kiosk_id"] != null && ((DataRowView)e.Row.DataItem)["kiosk_id"] != DBNull.Value)
    {
      // Create the reasons tooltip
      if (System.Convert.ToInt32(((DataRowView)e.Row.DataItem)["severity_level"]) != 0)
      {
        // Reasons are queried once for each row with a nonzero severity.
        currDT = HistoryReport.GetHistoryReasonsDT(GlobalProperties.cUsertoken, System.Convert.ToInt32(((DataRowView)e.Row.DataItem)["kiosk_id"]), System.Convert.ToInt32(((DataRowView)e.Row.DataItem)["statushist_id"]));

        if (currDT != null)
        {
          strReasons = string.Empty;
          for (i = 0; i < currDT.Rows.Count; i++)
          {
            historyReasonsRow = currDT.Rows[i];
            // When fail_hardoccur is missing or false, the count is appended in parentheses, such
            // as " (3)"; otherwise only the short description is shown.
            if (historyReasonsRow["fail_hardoccur"] == null || historyReasonsRow["fail_hardoccur"] == DBNull.Value || !System.Convert.ToBoolean(historyReasonsRow["fail_hardoccur"]))
              strReasons += historyReasonsRow["failtype_desc_short"].ToString() + " (" + historyReasonsRow["fail_count"].ToString() + ")<br />";
            else
              strReasons += historyReasonsRow["failtype_desc_short"].ToString() + "<br />";

          }

          // Single quotes are escaped with a backslash so the reasons stay inside the JavaScript
          // string passed to ShowTooltip.
          e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';ShowTooltip('" + strReasons.Replace("'", "\\'") + "','300','#F3F3F3');");
          e.Row.Attributes.Add("onmouseout", "this.style.cursor='auto';HideTooltip();");

          currDT = null;
        }
        else
        {
          e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';");
          e.Row.Attributes.Add("onmouseout", "this.style.cursor='auto';");
        }
      }
      else
      {
        e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';");
        e.Row.Attributes.Add("onmouseout", "this.style.cursor='auto';");
      }
    }
    else
    {
      e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';");
      e.Row.Attributes.Add("onmouseout", "this.style.cursor='auto';");
    }

  }



  protected void Page_Load(object sender, EventArgs e)
  {
		Master.Page.Title = GlobalProperties.cUsertoken.FirstName;

		HtmlLink rss = new HtmlLink();
		rss.Attributes["type"] = "application/rss+xml";
		rss.Attributes["rel"] = "alternate";
		rss.Attributes["title"] = "Status Change RSS Feed";
		// The feed id in the query string is produced from the kiosk ID, the user ID and the
		// status-change feed mode.
		string code = serverlib.Feeds.UtilityFunctions.EncryptFeedData(GlobalProperties.cSelectedKioskID, GlobalProperties.cUsertoken.UserID, FeedMode.StatusChange_K);

		rss.Href = ResolveClientUrl("~/rssFeed.aspx?id=" + code);
		// This sits outside the IsPostBack check, so the link is added to the head on every
		// request and also copied to the visible rssLink.
		this.Master.FindControl("_HEAD").Controls.Add(rss);
		this.rssLink.NavigateUrl = rss.Href;

		Panel rightHeader = (Panel)this.Master.FindControl("rightheader");
		rightHeader.CssClass = @"rightheader_StatusHistory";

    if (!IsPostBack)
    {
      // The kiosk name is HTML-encoded because htp.Text is rendered as markup next to literal
      // HTML.
      htp.Text = "<b>Kiosk: </b>" + HttpUtility.HtmlEncode(serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID));
      htp.Text += "<div class='desc'>Displays the Status Changes for a Kiosk.</div>";


      // On postbacks the grid is not bound here; it comes from ViewState, and the event handlers
      // rebind it when needed.
      BindGrid();
    }
  }

  #endregion MethodsEvents 
}
