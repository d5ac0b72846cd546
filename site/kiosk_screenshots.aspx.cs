/*
 * Lists the screenshots stored for the currently selected kiosk, either as a thumbnail repeater
 * (icon view) or as a paged grid (list view), and deletes the ones the user checks. The screenshot
 * array, the view mode and the grid page size are cached in ViewState; the view mode and page size
 * are also written to the user token, so they carry over to later visits. Each handler that
 * changes what is shown ends in BindList, which chooses the visible control from CurrentViewMode,
 * binds CurrentData to it and registers the client select-all script for that control.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using serverlib;
using CS_Utility_Lib;

using serverlib.Users.Roles;

public partial class kiosk_screenshots : System.Web.UI.Page
{
    #region Class Enums
    /// <summary>
    /// The numeric values are what the user token stores, so a stored preference is read back
    /// through Enum.IsDefined.
    /// </summary>
    private enum ViewMode
    {
        List = 1,
        Icon = 2,
    }
    #endregion

    #region Local Properties
    private ViewMode CurrentViewMode
    {
        get
        {
            // A missing or mistyped ViewState entry falls back to the token; a token value that is
            // absent, non-numeric or undefined (for example "3") picks a default by data size: 13
            // screenshots give List, 12 give Icon. Reading CurrentData here may fetch the list
            // from the server.
            if (ViewState["CurrentViewMode"] == null || ViewState["CurrentViewMode"].GetType() != typeof(ViewMode))
            {
                string mode = GlobalProperties.cUsertoken["kiosk_screenshots_viewmode"];
                if (mode != null && CS_Utility_Lib.Utils.IsNumeric(mode) && Enum.IsDefined(typeof(ViewMode), Convert.ToInt32(mode)))
                {
                    ViewState["CurrentViewMode"] = (ViewMode)Convert.ToInt32(mode);
                }
                else
                {
                    // default view mode when user doesn't have a preference:
                    // icon view if the returned data is small enough to fit
                    // otherwise, list view if we don't have enough space for icons
                    ViewState["CurrentViewMode"] = (ViewMode)(this.CurrentData.Length > 12 ? 1 : 2);
                }
            }

            return (ViewMode)ViewState["CurrentViewMode"];
        }
        set
        {
            // Writing both keeps this postback and later sessions on the chosen view.
            ViewState["CurrentViewMode"] = value;
            GlobalProperties.cUsertoken["kiosk_screenshots_viewmode"] = Convert.ToInt32(value).ToString();
        }
    }


    /// <summary>
    /// With no numeric preference the size is 1000000, so any list shorter than a million rows fits
    /// on one grid page.
    /// </summary>
    protected int GridPageSize
    {
        get
        {
            if (ViewState["kiosk_screenshots_GridPageSize"] == null || ViewState["kiosk_screenshots_GridPageSize"].GetType() != typeof(int))
            {
                if (null == GlobalProperties.cUsertoken["kiosk_screenshots_GridPageSize"] ||
                    !CS_Utility_Lib.Utils.IsNumeric(GlobalProperties.cUsertoken["kiosk_screenshots_GridPageSize"]))
                {
                    ViewState["kiosk_screenshots_GridPageSize"] = 1000000;
                }
                else
                {
                    ViewState["kiosk_screenshots_GridPageSize"] =
                        Convert.ToInt32(GlobalProperties.cUsertoken["kiosk_screenshots_GridPageSize"]);
                }
            }
            return Convert.ToInt32(ViewState["kiosk_screenshots_GridPageSize"]);
        }
        set
        {
            GlobalProperties.cUsertoken["kiosk_screenshots_GridPageSize"] = value.ToString();
            ViewState["kiosk_screenshots_GridPageSize"] = value;
        }
    }

    /// <summary>
    /// Loaded lazily for GlobalProperties.cSelectedKioskID, then kept in ViewState so postbacks
    /// reuse it; setting null makes the next read fetch a fresh list.
    /// </summary>
    private serverlib.Kiosks.ServerCommands.Screenshots.Screenshot[] CurrentData
    {
        get
        {
            var data = ViewState["kiosk_screenshots_CurrentData"] as serverlib.Kiosks.ServerCommands.Screenshots.Screenshot[];
            if (data == null)
            {
                data = serverlib.Kiosks.ServerCommands.Screenshots.GetKioskScreenshotList(GlobalProperties.cSelectedKioskID, GlobalProperties.cUsertoken);
                ViewState["kiosk_screenshots_CurrentData"] = data;
            }
            return data;
        }
        set
        {
            ViewState["kiosk_screenshots_CurrentData"] = value;
        }
    }
    #endregion

    #region Event Handlers
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            // Runs only on the first request, before the header text is set and before any
            // binding.
            if (!serverlib.Kiosks.ServerCommands.Screenshots.CanViewScreenshotsForKiosk(GlobalProperties.cSelectedKioskID, GlobalProperties.cUsertoken))
            {
                throw new TokenPermissionException();
            }
            htp.Text = GlobalProperties.GetKioskHeaderString();
            BindList(true);
        }

        // Dynamically added header controls do not survive postbacks, so the stylesheet link is
        // added on every request.
        HtmlLink hl = new HtmlLink();
        hl.ID = "hlFancyBox";
        hl.Href = "~/includes/fancybox/jquery.fancybox-1.3.1.css";
        hl.Attributes["type"] = "text/css";
        hl.Attributes["rel"] = "stylesheet";
        hl.Attributes["media"] = "screen";
        Header.Controls.Add(hl);


        // Calling updtCheckBoxes without an argument leaves chkSelAll as it is and copies its
        // state to every row checkbox, so the rows match the master box after each load.
        ClientScript.RegisterStartupScript(typeof(string), "fancybox_init", "$(\"a.screenshot_link\").fancybox({'type':'image'});updtCheckBoxes();", true);

        // Both buttons set the master checkbox on the client and propagate it; returning false
        // keeps them from posting back.
        btnSelAll.OnClientClick = string.Format("$('#{0}').attr('checked', true);updtCheckBoxes();return false;", chkSelAll.ClientID);
        btnSelNone.OnClientClick = string.Format("$('#{0}').attr('checked', false);updtCheckBoxes();return false;", chkSelAll.ClientID);
    }

    /// <summary>
    /// Pass true to drop the cached array and refetch; pass false to rebind the cached data after a
    /// view, page or page-size change.
    /// </summary>
    private void BindList(bool refreshData)
    {
        if (refreshData)
        {
            CurrentData = null;
        }
        pnlBottomButtons.Visible = (this.CurrentData.Length > 0);
        lblNoData.Visible = (this.CurrentData.Length == 0);
        switch (CurrentViewMode)
        {
            // The active tab gets "return false;" so clicking it again causes no postback, while
            // the inactive tab posts back to switch views.
            case ViewMode.Icon:
                rptThumbs.DataSource = CurrentData;
                rptThumbs.DataBind();
                rptThumbs.Visible = true;
                gvThumbs.Visible = false;

                lb_listview.CssClass = "tab_listview";
                lb_listview.OnClientClick = string.Empty;
                lb_iconview.CssClass = "tab_iconview_on";
                lb_iconview.OnClientClick = "return false;";
                break;

            case ViewMode.List:
                // Applied before DataBind so the grid pages with the saved size.
                gvThumbs.PageSize = GridPageSize;
                gvThumbs.DataSource = CurrentData;
                gvThumbs.DataBind();
                rptThumbs.Visible = false;
                gvThumbs.Visible = true;

                lb_listview.CssClass = "tab_listview_on";
                lb_listview.OnClientClick = "return false;";
                lb_iconview.CssClass = "tab_iconview";
                lb_iconview.OnClientClick = string.Empty;
                break;

            default:
                throw new Exception(); // this should never happen
        }

        // Builds updtCheckBoxes: with a truthy toggle it flips chkSelAll, otherwise it normalizes
        // it to true or false, then copies that state to every checkbox inside the grid or inside
        // the "screenshotThumbs" element. gvThumbs.Visible was set by the switch above, so the
        // selector targets the view just bound. "}}" in the format strings emits a literal brace.
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("function updtCheckBoxes(toggle){");
        sb.AppendLine("if (toggle){");
        sb.AppendFormat("$('#{0}').attr('checked', ($('#{0}').attr('checked') ? false : true));}}", chkSelAll.ClientID);
        sb.AppendLine();
        sb.AppendLine("else{");
        sb.AppendFormat("$('#{0}').attr('checked', ($('#{0}').attr('checked') ? true : false));}}", chkSelAll.ClientID);
        sb.AppendLine();
        sb.AppendFormat("$('#{1} input[type=checkbox]').attr('checked',$('#{0}').attr('checked'));",
            chkSelAll.ClientID, gvThumbs.Visible ? gvThumbs.ClientID : "screenshotThumbs");
        sb.AppendLine("}");

        ClientScript.RegisterClientScriptBlock(typeof(string), "select_all_toggle", sb.ToString(), true);
    }

    /// <summary>
    /// Keeps the bottom pager shown even when all rows fit on one page; the row can be null when
    /// the grid created no pager.
    /// </summary>
    protected void gvThumbs_DataBound(object sender, EventArgs e)
    {
        gvThumbs.PagerSettings.Visible = true;
        if (gvThumbs.BottomPagerRow == null)
        {
            return;
        }
        gvThumbs.BottomPagerRow.Visible = true;
    }

    protected void gvThumbs_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvThumbs.PagerSettings.Visible = true;
        if (e.Row.RowType == DataControlRowType.Pager)
        {
            // Copies ColumnSpan into an explicit colspan attribute on the pager cell.
            e.Row.Cells[0].Attributes["colspan"] = e.Row.Cells[0].ColumnSpan.ToString();
        }

        else if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // In a row of four cells, cells 0 to 2 click the full-image link (opening it through
            // fancybox) and cell 3 toggles the checkbox. The checkbox stops propagation, otherwise
            // its own click would also reach the last cell's handler and undo the change.
            HyperLink hl = e.Row.FindControl("linkFullImg") as HyperLink;
            CheckBox chk = e.Row.FindControl("chkSel") as CheckBox;

            string hlcmd = "$(\"#" + hl.ClientID + "\").trigger(\"click\");";
            string chkcmd = "$('#" + chk.ClientID + "').attr('checked', ($('#" + chk.ClientID + "').attr('checked') ? false : true));";

            int cols = e.Row.Cells.Count;
            for (int i = 0; i < cols - 1; i++)
            {
                e.Row.Cells[i].Attributes["onclick"] = hlcmd;
            }
            e.Row.Cells[cols - 1].Attributes["onclick"] = chkcmd;

            chk.Attributes["onclick"] = "event.stopPropagation();";
        }
    }
    protected void gvThumbs_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
    }
    protected void gvpThumbs_SelectedPageChanged(object sender, EventArgs e)
    {
        // The pager counts pages from 1 and the grid from 0: selecting page 3 gives PageIndex 2.
        gvThumbs.PageIndex = ((GridViewPager)sender).SelectedPage - 1;
        BindList(false);
    }
    protected void gvpThumbs_SelectePageSizeChanged(object sender, EventArgs e)
    {
        // The setter also saves the size to the user token; BindList then applies it to
        // gvThumbs.PageSize.
        GridPageSize = ((GridViewPager)sender).SelectedPageSize;
        BindList(false);
    }
    protected void gvpThumbs_PagerButtonClicked(object sender, bool pagechanged, EventArgs e)
    {
        if (!pagechanged)
        {
            BindList(false);
        }
    }

    /// <summary>
    /// Visibility of the repeater and grid is restored from ViewState, so the checked items are
    /// read from whichever view the user saw.
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        List<string> StatusIds = new List<string>();
        if (rptThumbs.Visible)
        {
            foreach(RepeaterItem ri in rptThumbs.Items)
            {
                CheckBox chkSel = ri.FindControl("chkSel") as CheckBox;
                if (chkSel != null && chkSel.Checked )
                {
                    HiddenField hf = ri.FindControl("hfId") as HiddenField;
                    if (hf != null)
                    {
                        StatusIds.Add(hf.Value);
                    }
                }
            }
        }
        else if (gvThumbs.Visible)
        {
            foreach (GridViewRow gvr in gvThumbs.Rows)
            {
                if (gvr.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkSel = gvr.FindControl("chkSel") as CheckBox;
                    if (chkSel != null && chkSel.Checked)
                    {
                        HiddenField hf = gvr.FindControl("hfId") as HiddenField;
                        if (hf != null)
                        {
                            StatusIds.Add(hf.Value);
                        }
                    }
                }
            }
        }
        // Ids are decoded and deleted one at a time. A TokenPermissionException is rethrown and
        // stops the remaining deletions; any other failure only sets eflag, and the loop goes on
        // with the next id.
        bool eflag = false;
        foreach (string sid in StatusIds)
        {
            Guid sguid = CS_Utility_Lib.Utils.DecodeGuid(sid);
            try
            {
                serverlib.Kiosks.ServerCommands.Screenshots.DeleteKioskScreenshot(sguid, GlobalProperties.cUsertoken);
            }
            catch (TokenPermissionException)
            {
                throw;
            }
            catch (Exception)
            {
                eflag = true;
            }
        }
        // The list is refetched even after partial failure so deleted items disappear; no alert is
        // shown when nothing was checked.
        BindList(true);
        if (StatusIds.Count > 0)
        {
            if (!eflag)
            {
                GlobalProperties.AddStartupAlert(this, "Screenshots deleted successfully.");
            }
            else
            {
                GlobalProperties.AddStartupAlert(this, "Some screenshots failed to delete.");
            }
        }
    }

    #endregion

    #region Control Event Handlers
    /// <summary>
    /// The setter saves the preference; BindList(false) redraws the cached data in the new view.
    /// </summary>
    protected void lb_iconview_Click(object sender, EventArgs e)
    {
        this.CurrentViewMode = ViewMode.Icon;
        BindList(false);
    }

    protected void lb_listview_Click(object sender, EventArgs e)
    {
        this.CurrentViewMode = ViewMode.List;
        BindList(false);
    }
    #endregion
}
