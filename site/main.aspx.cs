/*
 * Shows a site's kiosk status overview in a grid, after checking that the user token allows
 * viewing the site overview report. BindGridView is the single path that loads the overview table,
 * applies the page size from KioskGridPageSize, and sets which of the grid, instructions, no-data
 * label and reset selector are visible. Page_Load, the pager events and the reset selector's
 * success event all call it. While binding, GridStatus_RowDataBound makes each kiosk row clickable
 * with a hover tooltip built from its history reasons, and folds each non-kiosk row into one
 * centered severity cell.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///main 的
    ///</summary>
    public partial class main : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// Reads the page size from ViewState, falling back to the user token value and, when that
        /// is missing or not numeric, to 1000000, so any table under a million rows fits on one
        /// page; the chosen value is cached back into ViewState.
        /// </summary>
        protected int KioskGridPageSize {
            get {
                // The type check also refills ViewState when something other than an int is stored
                // under the key.
                if ((this.ViewState["kioskoverviewreportpagesize"] == null) || (this.ViewState["kioskoverviewreportpagesize"].GetType() != typeof(int))) {
                    if (((GlobalProperties.cUsertoken["kioskoverviewreportpagesize"] == null) 
                                || (CS_Utility_Lib.Utils.IsNumeric(GlobalProperties.cUsertoken["kioskoverviewreportpagesize"]) == false))) {
                        this.ViewState["kioskoverviewreportpagesize"] = 1000000;
                    }
                    else {
                        this.ViewState["kioskoverviewreportpagesize"] = System.Convert.ToInt32(GlobalProperties.cUsertoken["kioskoverviewreportpagesize"]);
                    }
                }
                return System.Convert.ToInt32(this.ViewState["kioskoverviewreportpagesize"]);
            }
            // Writes to both stores; the token copy is what the getter falls back to whenever
            // ViewState holds no int.
            set {
                GlobalProperties.cUsertoken["kioskoverviewreportpagesize"] = value.ToString();
                this.ViewState["kioskoverviewreportpagesize"] = value;
            }
        }
        
        protected void Page_Load(object sender, System.EventArgs e) {
            // The permission check runs on every request, postbacks included, so users without
            // read access to the overview report are sent to the site menu.
            if (!GlobalProperties.cUsertoken.DoesTokenAllow(serverlib.Users.Roles.RolePerms.ViewSiteOverviewReport, GlobalProperties.cSiteID, serverlib.Users.Roles.RoleAccessType.Site)) {
                Response.Redirect("~/sitemgmt.aspx");
            }

            // Binding runs on every load, not only the first; handlers that run later in the same
            // request bind again after changing the page index or size.
            BindGridView();

            // The master page must contain a Panel with ID rightheader, otherwise pRightHeader is
            // null and setting CssClass throws.
            System.Web.UI.WebControls.Panel pRightHeader = ((System.Web.UI.WebControls.Panel)(Master.FindControl("rightheader")));
            pRightHeader.CssClass = "rightheader_StatusOverview";
        }

        private void BindGridView() {
            // The page size is set before DataBind so that paging splits the table with the
            // current size.
            GridStatus.PageSize = KioskGridPageSize;
            GridStatus.DataSource = serverlib.Reports.FailureStatus.OverviewReport.GetOverviewDT(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite);
            GridStatus.DataBind();
            // Visibility is decided from the rows rendered after binding, so an empty overview
            // table shows only lblNoData and also hides the reset selector.
            GridStatus.Visible = (GridStatus.Rows.Count > 0);
            instruction.Visible = (GridStatus.Rows.Count > 0);
            lblNoData.Visible = (GridStatus.Rows.Count <= 0);
            csrsResetKiosks.Visible = GridStatus.Visible;
        }

        protected void GridStatus_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e) {
            System.Data.DataTable dtHistMessages = null;
            string sHoverContents = null;
            GridStatus.PagerSettings.Visible = true;

            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Pager) {
                // Copies the cell's ColumnSpan into an explicit colspan attribute on the pager
                // cell.
                e.Row.Cells[0].Attributes["colspan"] = e.Row.Cells[0].ColumnSpan.ToString();
            }

            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow) {
                //DataRow data
                if (((System.Data.DataRowView)(e.Row.DataItem))["kiosk_id"] != null && ((System.Data.DataRowView)(e.Row.DataItem))["kiosk_id"] != System.DBNull.Value) {
                    e.Row.Attributes.Add("onclick", "window.location='kioskmgmt.aspx?resettab=true&selected_kiosk_id=" + ((System.Data.DataRowView)(e.Row.DataItem))["kiosk_id"].ToString() + "';");
                    // Runs one history query per kiosk row, keyed by kiosk_id and statushist_id;
                    // statushist_id is converted without a DBNull check, so it must be present
                    // whenever kiosk_id is.
                    dtHistMessages = serverlib.Reports.FailureStatus.HistoryReport.GetHistoryReasonsDT(GlobalProperties.cUsertoken, System.Convert.ToInt32(((System.Data.DataRowView)(e.Row.DataItem))["kiosk_id"]), System.Convert.ToInt32(((System.Data.DataRowView)(e.Row.DataItem))["statushist_id"]));
                    if (dtHistMessages != null) {
                        sHoverContents = string.Empty;
                        for (int i = 0; i < dtHistMessages.Rows.Count; i++) {
                            // Soft failures show their count, e.g. description Disk with
                            // fail_count 3 gives "Disk (3)<br />"; hard failures show only the
                            // description.
                            if (!System.Convert.ToBoolean(dtHistMessages.Rows[i]["fail_hardoccur"])) {
                                sHoverContents = sHoverContents + dtHistMessages.Rows[i]["failtype_desc_short"].ToString() + ((" (" 
                                                + (dtHistMessages.Rows[i]["fail_count"].ToString() + ")<br />")));
                            }
                            else {
                                sHoverContents = sHoverContents + dtHistMessages.Rows[i]["failtype_desc_short"].ToString() + "<br />";
                            }
                        }
                        // Single quotes get a backslash because the text sits inside a
                        // single-quoted JavaScript string argument.
                        e.Row.Attributes.Add("onmouseover", "ShowTooltip('" + sHoverContents.Replace("\'", "\\\'") + "','300','#F3F3F3');");
                        e.Row.Attributes.Add("onmouseout", "HideTooltip();");
                        dtHistMessages = null;
                    }
                }
                else {
                    //Not Kiosk specific status
                    e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';");
                    // The column count is captured before Cells.Clear so the single replacement
                    // cell can span the full row width.
                    int adjustedColCount = e.Row.Cells.Count;
                    e.Row.Cells.Clear();
                    e.Row.Cells.Add(new System.Web.UI.WebControls.TableCell());
                    e.Row.Cells[0].ColumnSpan = adjustedColCount;
                    e.Row.Cells[0].Attributes.Add("align", "center");
                    e.Row.Cells[0].CssClass = "GridStatusRow_" + ((System.Data.DataRowView)(e.Row.DataItem))["severity_level"].ToString();
                    // Levels other than 0, 1 and 2 keep only the severity CSS class, and the cell
                    // text stays empty.
                    switch (((System.Data.DataRowView)(e.Row.DataItem))["severity_level"].ToString()) {
                        case "0":
                            e.Row.Cells[0].BackColor = System.Drawing.Color.Green;
                            e.Row.Cells[0].Text = "Severity: Normal";
                            break;
                        case "1":
                            e.Row.CssClass = "GridWarnRowStyle";
                            e.Row.Cells[0].Text = "Severity: Warning";
                            break;
                        case "2":
                            e.Row.CssClass = "GridHotRowStyle";
                            e.Row.Cells[0].Text = "Severity: Error";
                            break;
                    }
                }
            }
        }

        protected void GridViewPager1_SelectedPageChanged(object sender, System.EventArgs e) {
            // The pager's SelectedPage is 1-based while PageIndex is 0-based, e.g. SelectedPage 3
            // becomes index 2.
            GridStatus.PageIndex = (((GridViewPager)sender).SelectedPage - 1);
            BindGridView();
        }

        protected void GridViewPager1_SelectePageSizeChanged(object sender, System.EventArgs e) {
            // Setting the property stores the size in both ViewState and the user token before
            // rebinding.
            KioskGridPageSize = ((GridViewPager)sender).SelectedPageSize;
            BindGridView();
        }

        protected void GridStatus_DataBound(object sender, System.EventArgs e) {
            GridStatus.PagerSettings.Visible = true;
            // BottomPagerRow is null when the grid created no pager row; otherwise the row is
            // forced visible.
            System.Web.UI.WebControls.GridViewRow gvrPager = GridStatus.BottomPagerRow;
            if (gvrPager == null) {
                return;
            }
            gvrPager.Visible = true;
        }

        protected void GridStatus_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e) {
        }

        protected void GridViewPager1_PagerButtonClicked(object sender, bool pagechanged, System.EventArgs e) {
            // Rebinds only when pagechanged is false; the page-change handler above does its own
            // rebinding.
            if (pagechanged == false) {
                BindGridView();
            }
        }

        protected void csrsResetKiosks_StatusChangeSuccessful(object sender, System.EventArgs e) {
            // Rebinds after a successful status reset so the grid shows the kiosks' new statuses.
            BindGridView();
        }
    }
}

#pragma warning restore 1591
