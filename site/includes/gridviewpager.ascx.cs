/*
 * Pages the GridView that encloses this user control through a page drop-down,
 * first/previous/next/last buttons and a page-size drop-down. DataBind reads the owner grid's page
 * count, page index and page size into the drop-downs. Each button moves the page selection,
 * relays it as SelectedPageChanged, then raises PagerButtonClicked. Nothing here changes the grid
 * itself: subscribers must read SelectedPage or SelectedPageSize and apply them to the grid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class GridViewPager : System.Web.UI.UserControl {
    protected Image imgFirstPage;
    protected LinkButton btnFirstPage;
    protected Image imgPrevPage;
    protected LinkButton btnPrevPage;
    protected DropDownList ddlPages;
    protected Label lblPageCount;
    protected Image imgNextPage;
    protected LinkButton btnNextPage;
    protected Image imgLastPage;
    protected LinkButton btnLastPage;
    protected Label lblPageSize;
    protected DropDownList ddlPageSize;

    public delegate void SelectedPageChanged_Del(object sender, EventArgs e);

    public delegate void SelectedPageSizeChanged_Del(object sender, EventArgs e);

    public delegate void PagerButtonClicked_Del(object sender, bool pagechanged, EventArgs e);

    public event SelectedPageChanged_Del SelectedPageChanged;

    public event SelectedPageSizeChanged_Del SelectedPageSizeChanged;

    public event PagerButtonClicked_Del PagerButtonClicked;

    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Treats the last page-size item as the one to switch on or off, so ddlPageSize must hold at
    /// least one item.
    /// </summary>
    public bool ShowAllEnabled {
        get {
            return ddlPageSize.Items[ddlPageSize.Items.Count - 1].Enabled;
        }
        set {
            ddlPageSize.Items[ddlPageSize.Items.Count - 1].Enabled = value;
        }
    }

    /// <summary>
    /// Walks up the parent chain on every access. It matches only an exact GridView type, so a
    /// control derived from GridView is passed over and null is returned.
    /// </summary>
    public GridView OwnerGridView {
        get {
            for (Control tparent = this; tparent != null; tparent = tparent.Parent) {
                if (tparent.GetType() == typeof(GridView))
                    return (GridView)tparent;
            }
            return null;
        }
    }

    /// <summary>
    /// One-based page number, because DataBind gives each item the text i+1 and that text is also
    /// its value; the grid's PageIndex is zero-based. The page list must already be filled.
    /// </summary>
    public int SelectedPage {
        get {
            return Convert.ToInt32(ddlPages.SelectedValue);
        }
        // Clamps out-of-range input, so with pages 1..5 a value of 9 selects page 5 and 0 selects
        // page 1. A value inside the range but not listed falls back to the first page.
        set {
            if (value == Convert.ToInt32(ddlPages.SelectedValue))
                return;
            int imin = Convert.ToInt32(ddlPages.Items[0].Value);
            if (value < imin) {
                ddlPages.SelectedIndex = 0;
                return;
            }
            int imax = Convert.ToInt32(ddlPages.Items[ddlPages.Items.Count - 1].Value);
            if (value > imax) {
                ddlPages.SelectedIndex = ddlPages.Items.Count - 1;
                return;
            }
            ListItem item = ddlPages.Items.FindByValue(value.ToString());
            if (item != null) {
                ddlPages.SelectedIndex = ddlPages.Items.IndexOf(item);
            }
            else {
                ddlPages.SelectedIndex = 0;
            }
        }
    }

    public int SelectedPageSize {
        get {
            return Convert.ToInt32(ddlPageSize.SelectedValue);
        }
        // Snaps a size to the nearest listed option. An exact match wins, and sizes outside the
        // list clamp to its first or last item.
        set {
            if (value == Convert.ToInt32(ddlPageSize.SelectedValue))
                return;
            int i;
            ListItem item = ddlPageSize.Items.FindByValue(value.ToString());
            if (item != null) {
                ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(item);
                return;
            }
            int imin = Convert.ToInt32(ddlPageSize.Items[0].Value);
            if (value < imin) {
                ddlPageSize.SelectedIndex = 0;
                return;
            }
            int imax = Convert.ToInt32(ddlPageSize.Items[ddlPageSize.Items.Count - 1].Value);
            if (value > imax) {
                ddlPageSize.SelectedIndex = ddlPageSize.Items.Count - 1;
                return;
            }
            // Assumes the values are in ascending order. The loop leaves imin as the largest value
            // below the request and imax as the first value above it.
            for (i = 0; i < ddlPageSize.Items.Count; i++) {
                int val = Convert.ToInt32(ddlPageSize.Items[i].Value);
                if (value > val)
                    imin = val;
                else if (value < val) {
                    imax = val;
                    break;
                }
            }
            // Uses integer division, and ties go to the larger size. With items 10, 25 and 50, a
            // value of 30 gives 5 < 12, so 25 is chosen; a value of 40 gives 15 < 12, which is
            // false, so 50 is chosen.
            if (value - imin < (imax - imin) / 2) {
                item = ddlPageSize.Items.FindByValue(imin.ToString());
                if (item != null) {
                    ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(item);
                    return;
                }
            }
            else {
                item = ddlPageSize.Items.FindByValue(imax.ToString());
                if (item != null) {
                    ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(item);
                    return;
                }
            }
            ddlPageSize.SelectedIndex = 0;
        }
    }

    protected void Page_Load(object sender, EventArgs e) {

    }

    /// <summary>
    /// Also called directly by the button handlers, because setting SelectedIndex in code does not
    /// raise the drop-down's own SelectedIndexChanged event.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e) {
        if (SelectedPageChanged != null)
            SelectedPageChanged(this, EventArgs.Empty);
    }

    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e) {
        if (SelectedPageSizeChanged != null)
            SelectedPageSizeChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Without an owner grid, both drop-downs keep their current items.
    /// </summary>
    public override void DataBind() {
        base.DataBind();
        if (OwnerGridView == null)
            return;
        // Pages
        ddlPages.Items.Clear();
        for (int i = 0; i < OwnerGridView.PageCount; i++) {
            ListItem item;
            item = new ListItem((i + 1).ToString());
            // Marks the grid's current page, so a PageIndex of 2 selects the item "3".
            if (i == OwnerGridView.PageIndex)
                item.Selected = true;
            ddlPages.Items.Add(item);
        }
        lblPageCount.Text = "of " + OwnerGridView.PageCount.ToString();
        // Goes through the snapping setter, so a grid page size that isn't listed selects the
        // nearest option. This raises no SelectedPageSizeChanged.
        SelectedPageSize = OwnerGridView.PageSize;
    }

    /// <summary>
    /// PagerButtonClicked fires even when the page is already first. In that case pagechanged is
    /// false, and the button is the sender.
    /// </summary>
    protected void btnFirstPage_Click(object sender, EventArgs e) {
        bool bpagechanged = false;
        if (ddlPages.SelectedIndex != 0) {
            bpagechanged = true;
            ddlPages.SelectedIndex = 0;
            ddlPages_SelectedIndexChanged(ddlPages, EventArgs.Empty);
        }
        if (PagerButtonClicked != null)
            PagerButtonClicked(sender, bpagechanged, EventArgs.Empty);
    }

    protected void btnPrevPage_Click(object sender, EventArgs e) {
        bool bpagechanged = false;
        // At the first page nothing moves, and only PagerButtonClicked is raised, with pagechanged
        // false.
        if (ddlPages.SelectedIndex > 0) {
            bpagechanged = true;
            ddlPages.SelectedIndex = ddlPages.SelectedIndex - 1;
            ddlPages_SelectedIndexChanged(ddlPages, EventArgs.Empty);
        }
        if (PagerButtonClicked != null)
            PagerButtonClicked(sender, bpagechanged, EventArgs.Empty);
    }

    protected void btnNextPage_Click(object sender, EventArgs e) {
        bool bpagechanged = false;
        // The upper bound is the last item's index, so at the final page nothing moves.
        if (ddlPages.SelectedIndex < ddlPages.Items.Count - 1) {
            bpagechanged = true;
            ddlPages.SelectedIndex = ddlPages.SelectedIndex + 1;
            ddlPages_SelectedIndexChanged(ddlPages, EventArgs.Empty);
        }
        if (PagerButtonClicked != null)
            PagerButtonClicked(sender, bpagechanged, EventArgs.Empty);
    }

    protected void btnLastPage_Click(object sender, EventArgs e) {
        bool bpagechanged = false;
        // With an empty page list, the index -1 never equals Count - 1 (-1), so no change is made.
        if (ddlPages.SelectedIndex != ddlPages.Items.Count - 1) {
            bpagechanged = true;
            ddlPages.SelectedIndex = ddlPages.Items.Count - 1;
            ddlPages_SelectedIndexChanged(ddlPages, EventArgs.Empty);
        }
        if (PagerButtonClicked != null)
            PagerButtonClicked(sender, bpagechanged, EventArgs.Empty);
    }
}
