using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class DataListPager : System.Web.UI.UserControl
{
    public delegate void SelectedPageChanged_Del(object sender, EventArgs e);
    public delegate void SelectedPageSizeChanged_Del(object sender, EventArgs e);
    public delegate void PagerButtonClicked_Del(object sender, bool pagechanged, EventArgs e);
    public event SelectedPageChanged_Del SelectedPageChanged;
    public event SelectedPageSizeChanged_Del SelectedPageSizeChanged;
    public event PagerButtonClicked_Del PagerButtonClicked;

    /// <summary>
    /// Session key is the request path plus the owner list's ClientID, so each page and list keeps
    /// its own last paged source for the user's session. A stored value of any other type reads
    /// back as null.
    /// </summary>
    private PagedDataSource _lastpds
    {
        get
        {
            object objlastpds = Session[Request.Url.AbsolutePath + OwnerDataList.ClientID + "lastpds"];
            if (objlastpds == null || objlastpds.GetType() != typeof(PagedDataSource))
            {
                return null;
            }
            else
            {
                PagedDataSource pds = (PagedDataSource)objlastpds;
                return pds;
            }
        }
        set
        {
            Session[Request.Url.AbsolutePath + OwnerDataList.ClientID + "lastpds"] = value;
        }
    }
    
    private bool PageListBound
    {
        get
        {
            return (ddlPages.Items.Count > 0);
        }
    }
    
    /// <summary>
    /// Walks up the Parent chain and returns the first control whose exact type is DataList, so a
    /// subclass of DataList is not matched. With no DataList ancestor this returns null, and the
    /// session-keyed properties then throw when they read ClientID.
    /// </summary>
    private DataList OwnerDataList
    {
        get 
        {
            // Look for owner data list
            Control SearchControl=this;
            while (SearchControl!=null) {
                if (SearchControl.GetType() == typeof(DataList)) {
                    return (DataList)SearchControl;
                }
                SearchControl = SearchControl.Parent;
            }
            return null;
        }
    }

    /// <summary>
    /// Zero-based page index, stored per path and list in session. It is 0 when unset or when the
    /// stored value is not an int.
    /// </summary>
    public int SelectedPage
    {
        get
        {
            object objSelectedPage = Session[Request.Url.AbsolutePath + OwnerDataList.ClientID + "_CurrentPage"];
            if (objSelectedPage==null || objSelectedPage.GetType() != typeof(int))
            {
                return 0;
            }
            else
            {
                return (int)objSelectedPage;
            }
        }

        set
        {
            bool FireEvent = false;
            try {
                // Compared before the session write, so the change event fires only when the
                // stored value differs. It runs from the finally block, so it still fires after an
                // early return or an exception thrown while syncing the dropdown.
                FireEvent = !(this.SelectedPage == value);
                Session[Request.Url.AbsolutePath + OwnerDataList.ClientID + "_CurrentPage"] = value;

            // Check if the value is in the ddlPagesList; its entries hold one-based page numbers,
            // so the zero-based index is compared as value + 1.
            if (value + 1 == Convert.ToInt32(ddlPages.SelectedValue))
            {
                // Apparently the desired page is already selected
                return;
            }
            // Make sure it makes sense to go Pagination
            // Find the total number of pages
            int pp = Convert.ToInt32(ddlPages.Items[0].Value); // this is the first entry. If it's 0, the pages listed are "0", "1". If it's 1, the pages listed are "1", "2"
            // The page dropdown items are built with one-based text and no separate value, so
            // Items[0].Value is "1".
            if (value + 1 < pp)
            {
                ddlPages.SelectedIndex = 0;
                return;
            }

            // Find what the last Page listed on the drop-down  is
            int lastpp = Convert.ToInt32(ddlPages.Items[ddlPages.Items.Count - 1].Value); // this is the number of pages
            if (value + 1 > lastpp)
            {
                ddlPages.SelectedIndex = (ddlPages.Items.Count - 1);
                return;
            }

            // None of the above, find the desired position and use it
            ListItem li = ddlPages.Items.FindByValue((value + 1).ToString());
            if (li != null)
            {
                ddlPages.SelectedIndex = ddlPages.Items.IndexOf(li);
                return;
            }

            // The Page doesn't exist, so default to the first one
            ddlPages.SelectedIndex = 0;
            } finally {
                if (FireEvent && SelectedPageChanged!=null) {
                    SelectedPageChanged(this, EventArgs.Empty);
                }
            }

        }
    }

    /// <summary>
    /// Rows per page, stored per path and list in session, defaulting to 10 when unset or not an
    /// int.
    /// </summary>
    public int SelectedPageSize
    {
        get
        {
            object objSelectedPageSize = Session[Request.Url.AbsolutePath + OwnerDataList.ClientID + "_PageSize"];
            if (objSelectedPageSize==null || objSelectedPageSize.GetType() != typeof(int))
            {
                return 10;
            }
            else
            {
                return (int)objSelectedPageSize;
            }
        }

        set
        {
            bool FireEvent = false;
            try {
                // Same rule as SelectedPage: the event fires only on a real change and is raised
                // from finally.
                FireEvent = !(this.SelectedPageSize == value);
                Session[Request.Url.AbsolutePath + OwnerDataList.ClientID + "_PageSize"] = value;
            // Check if the value is in the ddlPageSize
            if (value == Convert.ToInt32(ddlPageSize.SelectedValue))
            {
                // Apparently the desired page size is already selected
                return;
            }

            // Try to find the given value within the list
            ListItem li = ddlPageSize.Items.FindByValue(value.ToString());
            if (li != null)
            {
                ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(li);
                return;
            }
            // Wasn't in the list so should round it to the nearest entry
            // Get the first value of the list first
            int pp = Convert.ToInt32(ddlPageSize.Items[0].Value); // this is the first entry
            // A size not found in the list is clamped to the first or last entry when it lies
            // outside them, or snapped to the nearer neighbour otherwise.
            if (value < pp)
            {
                // Limited to this range
                ddlPageSize.SelectedIndex = 0;
                return;
            }

            // Get the last value of the list
            int lastpp = Convert.ToInt32(ddlPageSize.Items[ddlPageSize.Items.Count - 1].Value); // this is the last entry
            if (value > lastpp)
            {
                // Limited to this range
                ddlPageSize.SelectedIndex = ddlPageSize.Items.Count - 1;
                return;
            }

            // Here it get's complicated, we need to know between which items it is.
            // Find between which items it's
            for (int i = 0; i < ddlPageSize.Items.Count; i++)
            {
                // Assumes the entries are in ascending order. pp ends as the largest entry below
                // value and lastpp as the first entry above it.
                int iValue = Convert.ToInt32(ddlPageSize.Items[i].Value);
                if (value > iValue)
                {
                    pp = iValue;
                }
                else if (value < iValue) // the list is aligned, so when the condition is false upper and lower must be within it's neighbours
                {
                    lastpp = iValue;
                    break; // Break the For loop
                }
                // Else the value is bigger and we'll set the pp and loop to the next item
            }
            // Found between which items it is
            if (value < (lastpp + pp) / 2)
            {
                // Our value is closer to pp
                li = ddlPageSize.Items.FindByValue(pp.ToString());
                if (li != null)
                {
                    ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(li);
                    return;
                }
            }
            else
            {
                // The lastpp is closer
                li = ddlPageSize.Items.FindByValue(lastpp.ToString());
                if (li != null)
                {
                    ddlPageSize.SelectedIndex = ddlPageSize.Items.IndexOf(li);
                    return;
                }
            }

            // Select the first
            ddlPageSize.SelectedIndex = 0;
            } finally {
                if (FireEvent && SelectedPageSizeChanged!=null) {
                    SelectedPageSizeChanged(this, EventArgs.Empty);
                }
            }
        }
    }
   
    /// <summary>
    /// Stores the zero-based dropdown index, not the one-based item text.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(Object sender, EventArgs e) { SelectedPage = ddlPages.SelectedIndex; }
    protected void ddlPageSize_SelectedIndexChanged(Object sender, EventArgs e) { SelectedPageSize = Convert.ToInt32(ddlPageSize.SelectedValue); }

    protected void btnFirstPage_Click(object sender, EventArgs e)
    {
        // Don't do anything if it's already the first page
        bool PageChanged = false;
        if (this.SelectedPage != 0) {
            PageChanged = true;
            SelectedPage = 0;
        }

        if (PagerButtonClicked!=null) {
            PagerButtonClicked(sender, PageChanged, EventArgs.Empty);
        }
    }

    protected void btnPrevPage_Click(object sender, EventArgs e)
    {
        // Don't do anything if it's already the first page
        bool PageChanged = false;
        if (this.SelectedPage > 0)
        {
            PageChanged = true;
            SelectedPage -= 1;
        }
        if (PagerButtonClicked!=null) {
            PagerButtonClicked(sender, PageChanged, EventArgs.Empty);
        }
    }

    protected void btnNextPage_Click(object sender, EventArgs e)
    {
        // Don't do anything if it's already the last page
        bool PageChanged = false;
        // Relies on _lastpds being set by an earlier bind in this session; with none the page
        // stays.
        if (_lastpds != null && this.SelectedPage < (_lastpds.PageCount - 1))
        {
            PageChanged = true;
            SelectedPage += 1;
        }
        if (PagerButtonClicked!=null) {
            PagerButtonClicked(sender, PageChanged, EventArgs.Empty);
        }
    }

    protected void btnLastPage_Click(object sender, EventArgs e)
    {
        // Don't do anything if it's already the last page
        bool PageChanged = false;
        // With zero pages, PageCount - 1 is -1, and that value gets stored as the page.
        // GetPagedDataSourceFromOwnerDataList later raises it to 0.
        if (_lastpds != null && SelectedPage != (_lastpds.PageCount - 1))
        {
            PageChanged = true;
            SelectedPage = (_lastpds.PageCount - 1);
        }

        if (PagerButtonClicked!=null) {
            PagerButtonClicked(sender, PageChanged, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The order matters. The pager is rebuilt and _lastpds is saved before the list is bound, so
    /// the buttons read the current page count.
    /// </summary>
    private void BindOwnerGrid(Boolean SkipIfNoDSChange)
    {

        // First lets locate the owner
        DataList dlOwner = OwnerDataList;
        if (dlOwner == null)
        {
            // Someone is trying to bind without an owner. Just ignore.
            return;
        }

        //Changes this in such a way that it reads the
        //datagrid.datasource before using it to populate a new paged datasource

        // No try-catch here, this function did the other way around because we
        // don't want to propagate errors upwords. But since the caller handles
        // the events, then we can propagate freely.

        PagedDataSource pds = GetPagedDataSourceFromOwnerDataList();

        // Let's update the grid pager

        BindPager(pds);
        // Can store null when the owner has no data source or building the pds failed.
        _lastpds = pds;

        // The control hides itself unless the total item count exceeds the smallest page size
        // offered.
        this.Visible = ShouldBeVisible(pds);

        // Bind pds to the grid
        // but only if it's not already bounded
        if (SkipIfNoDSChange == true && dlOwner.DataSource == _lastpds)
            return;       

        // The list's DataSource is replaced by the wrapper. On the next bind it is recognised as a
        // PagedDataSource and reused rather than wrapped again.
        dlOwner.DataSource = pds;
        dlOwner.DataBind();

    }

    private bool ShouldBeVisible(PagedDataSource pds)
    {
        // A null pds (the owner's DataSource was null or not enumerable) hides the pager.
        if (pds != null && pds.DataSourceCount > Convert.ToInt32(ddlPageSize.Items[0].Value))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Returns null when there is no owner, no data source, or when any step throws, including a
    /// data source that is not IEnumerable.
    /// </summary>
    private PagedDataSource GetPagedDataSourceFromOwnerDataList()
    {

        // First lets locate the owner
        DataList dlOwner = OwnerDataList;
        if (dlOwner == null)
        {
            // Someone is trying to bind without an owner. Just ignore.
            return null;
        }

        // No try-catch here, this function did the other way around because we
        // don't want to propagate errors upwords. But since the caller handles
        // the events, then we can propagate freely.

        if (dlOwner.DataSource == null)
        {
            return null;
        }

        try
        {
            PagedDataSource pds = null;
            // An existing PagedDataSource is reconfigured in place rather than copied.
            if (dlOwner.DataSource.GetType() == typeof(PagedDataSource))
            {
                pds = (PagedDataSource)dlOwner.DataSource;
            }
            else
            {
                pds = new PagedDataSource();
                pds.DataSource = (IEnumerable)dlOwner.DataSource;
            }
            pds.AllowPaging = true;
            pds.PageSize = SelectedPageSize;
            // A stored page beyond the end (a larger page size, or fewer rows) shows the last page;
            // with no pages at all the index is -1 and is corrected below.
            pds.CurrentPageIndex = Math.Min(SelectedPage, pds.PageCount - 1);


            // In case of underrun, by some reason the above doesn't catch (YET)
            if (pds.CurrentPageIndex < 0)
            {
                pds.CurrentPageIndex = 0;
            }

            // Don't accept a low Page size to reduce technical complexity
            if (pds.PageSize < 10)
            {
                pds.PageSize = 10;
            }


            return pds;
        }
        catch (Exception)
        {
            return null;
        }
    }

    private void BindPager(PagedDataSource pds)
    {
        // Don't do anything if the pds is nothing
        if (pds == null)
        {
            return;
        }


        // So we're ready to rebuild the ddlPages
        this.ddlPages.Items.Clear();
        // Items carry one-based text only, so ListItem.Value equals the text. The shown page is
        // compared against the zero-based i.
        for (int i = 0; i < pds.PageCount; i++)
        {
            // We add the dropdown contents
            ListItem li = new ListItem((i + 1).ToString());
            // If this is the current page, select it
            if (i == pds.CurrentPageIndex)
                li.Selected = true;
            this.ddlPages.Items.Add(li);
        }

        // Now the lblPageCount text
        this.lblPageCount.Text = "of " + pds.PageCount.ToString();

        // And the selected page size
        this.ddlPageSize.SelectedValue = pds.PageSize.ToString();

    }

    /// <summary>
    /// Binding the user control re-pages the owner list with the session's page and size.
    /// </summary>
    protected override void OnDataBinding(EventArgs e)
    {
        base.OnDataBinding(e);
        // To set the SelectedPage property of the pager a DataBind event must be called
        // So we'll do it here


        BindOwnerGrid(true); // It will skip if no DS change


    }
    /// <summary>
    /// Treats the last page-size entry as the show-all choice and toggles whether it is offered.
    /// </summary>
    public Boolean ShowAllEnabled
    {
        get
        {
            return ddlPageSize.Items[ddlPageSize.Items.Count-1].Enabled;
        }
        set
        {
            ddlPageSize.Items[ddlPageSize.Items.Count-1].Enabled=value;
        }
    }
}
