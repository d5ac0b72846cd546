using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// Renders a paged list of <see cref="m_controls_IconItem"/> items.
/// </summary>
[ParseChildren(typeof(m_controls_IconList), ChildrenAsProperties = true, DefaultProperty = "Items")]
public partial class m_controls_IconList : DataBoundUserControl
{
    /// <summary>
    /// Provides data for the m_controls_IconList.ListItemDataBound event.
    /// </summary>
    public class IconItemDataBoundEventArgs : EventArgs
    {
        /// <summary>The m_controls_IconItem that was bound.</summary>
        public readonly m_controls_IconItem IconItem;
        /// <summary>The data item from the data source.</summary>
        public readonly object DataItem;
        /// <summary>The IconItem index.</summary>
        public readonly int ItemIndex;
        internal IconItemDataBoundEventArgs(m_controls_IconItem li, object di, int ii)
        {
            IconItem = li;
            DataItem = di;
            ItemIndex = ii;
        }
    }


    /// <summary>
    /// Represents the method that will handle a ListItemDataBound event.
    /// </summary>
    public delegate void IconItemDataBoundDelegate(m_controls_IconList sender, IconItemDataBoundEventArgs e);

    /// <summary>
    /// Occurs when the data binding performed is complete but before the element is rendered.
    /// </summary>
    public event IconItemDataBoundDelegate ListItemDataBound;

    /// <summary>
    /// Occurs anytime the PageIndex is changed using next, prev or dropdown controls.
    /// </summary>
    public event EventHandler PageIndexChanged;

    [PersistenceMode(PersistenceMode.InnerDefaultProperty), NotifyParentProperty(true), Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public List<m_controls_IconItem> Items
    {
        get
        {
            // The list lives in ViewState, so tiles added by parsing or binding persist across
            // postbacks together with the rest of view state.
            List<m_controls_IconItem> items = ViewState["Items"] as List<m_controls_IconItem>;
            if (items != null) return items;
            items = new List<m_controls_IconItem>();
            ViewState["Items"] = items;
            return items;
        }
        set { ViewState["Items"] = value; }
    }

    /// <summary>
    /// Name of the data source field for the Title property.
    /// </summary>
    public string DataTitleField
    {
        get { return ViewState["DataTitleField"] as string; }
        set { ViewState["DataTitleField"] = value; }
    }

    /// <summary>
    /// Format string for the Title property. (For example: '{0}tension').
    /// </summary>
    public string DataTitleFormat
    {
        get { return ViewState["DataTitleFormat"] as string; }
        set { ViewState["DataTitleFormat"] = value; }
    }
    
    /// <summary>
    /// Name of the data source field for the HREF property.
    /// </summary>
    public string DataURLField
    {
        get { return ViewState["DataURLField"] as string; }
        set { ViewState["DataURLField"] = value; }
    }

    /// <summary>
    /// Format string for the HREF property. (For example: '{0}tension').
    /// </summary>
    public string DataURLFormat
    {
        get { return ViewState["DataURLFormat"] as string; }
        set { ViewState["DataURLFormat"] = value; }
    }

    /// <summary>
    /// Name of the data source field for the Icon property. The data type can be string or integer (for the IconItem.Icons enumeration).
    /// </summary>
    public string DataIconField
    {
        get { return ViewState["DataIconField"] as string; }
        set { ViewState["DataIconField"] = value; }
    }

    /// <summary>
    /// Default icon when the DataIconField (if specified) binds with a null or invalid value.
    /// </summary>
    public m_controls_IconItem.Icons DefaultIcon
    {
        get
        {
            if (ViewState["DefaultIcon"] != null && ViewState["DefaultIcon"] is m_controls_IconItem.Icons)
                return (m_controls_IconItem.Icons)ViewState["DefaultIcon"];
            // Folder is the fallback icon whenever nothing of the enum type has been stored.
            return m_controls_IconItem.Icons.Folder;
        }
        set { ViewState["DefaultIcon"] = value; }
    }

    /// <summary>
    /// Enables paging.
    /// </summary>
    public bool EnablePaging
    {
        get
        {
            if (ViewState["EnablePaging"] == null || !(ViewState["EnablePaging"] is bool))
                return false;
            return (bool)ViewState["EnablePaging"];
        }
        set { ViewState["EnablePaging"] = value; }
    }

    /// <summary>
    /// Number of items per page.
    /// </summary>
    public int PageSize
    {
        get
        {
            if (ViewState["PageSize"] == null || !(ViewState["PageSize"] is int))
                return 12;
            return (int)ViewState["PageSize"];
        }
        set { ViewState["PageSize"] = value; }
    }

    /// <summary>
    /// Index of current page (zero based).
    /// </summary>
    public int PageIndex
    {
        get
        {
            int pageIndex = ViewState["PageIndexValue"] != null && ViewState["PageIndexValue"] is int ? (int)ViewState["PageIndexValue"] : 0;
            return pageIndex;
        }
        set { ViewState["PageIndexValue"] = value; }
    }

    /// <summary>
    /// Returns the total number of pages.
    /// </summary>
    public int PageCount
    {
        get
        {
            if (!EnablePaging)
                return 1;
            // Casting to Decimal avoids integer division: 30 items at 12 per page give 2.5,
            // rounded up to 3. A PageSize of zero would throw here.
            var result = (int)Math.Ceiling((Decimal)Items.Count / PageSize);
            // An empty list still reports one page, so the page picker and prev/next logic always
            // have a valid page 0.
            return result < 1 ? 1 : result;
        }
    }

    private int? PostedPageIndex
    {
        get
        {
            // The key must match the name given to RegisterHiddenField in Render and the id used
            // by the client scripts built in OnPreRender; changing one without the others breaks
            // paging.
            var postbackValue = Request.Form[this.ClientID + ClientIDSeparator + "hfPageIndex"];
            int postedValue;
            // A missing or non-numeric field, as on a first request, yields null and leaves
            // PageIndex unchanged.
            if (!int.TryParse(postbackValue, out postedValue)) return null;
            return postedValue;
        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
    }
    
    /// <summary>
    /// Page Load event handler.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The posted value comes from the hidden field registered in Render, which the prev, next
        // and page picker scripts change on the client. It is read here in Page_Load, after view
        // state loads, so PageIndex holds the index of the previous request at this point.
        if (PostedPageIndex == null) return;
        if (PageIndex != PostedPageIndex.Value)
        {
            PageIndex = PostedPageIndex.Value;
            // Raising the event throws when paging is enabled and no handler is attached, so any
            // page that enables paging must subscribe to PageIndexChanged.
            this.OnPageIndexChanged();
        }
    }
    
    /// <summary>
    /// Renders the control and registers the hidden page index field.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        base.Render(writer);
        // The field carries PageIndex as clamped in OnPreRender, so the client scripts add or
        // subtract one from the page shown.
        Page.ClientScript.RegisterHiddenField(this.ClientID + ClientIDSeparator + "hfPageIndex", PageIndex.ToString());
    }

    /// <summary>
    /// Overridden to add parsed sub-control controls to Item collection.
    /// </summary>
    /// <param name="obj">Sub-control controls parsed in template.</param>
    protected override void AddParsedSubObject(object obj)
    {
        // Tiles declared in markup go into Items instead of the control tree; OnPreRender adds
        // only the current page of them to phItems.
        if (obj is m_controls_IconItem)
        {
            Items.Add((m_controls_IconItem)obj);
            return;
        }
        base.AddParsedSubObject(obj);
    }

    /// <summary>
    /// Sets control properties depending on paging state, etc.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        // Clearing first keeps tiles from an earlier PreRender from being added twice to the
        // placeholder.
        phItems.Controls.Clear();
        base.OnPreRender(e);
        int start;
        int end;

        if (EnablePaging)
        {
            // Calculate item render range.
            var pageIndex = PageIndex;
            var pageCount = PageCount;
            // Clamps an index left past the end after the list shrinks; PageIndex is updated too,
            // so the hidden field carries the clamped value.
            if (pageIndex >= pageCount) PageIndex = pageIndex = pageCount - 1;
            ddlPages.Items.Clear();
            for (int ci = 1; ci <= pageCount; ci++)
            {
                // The text is the one-based page number and the value the zero-based index, which
                // the onchange script copies into the hidden field.
                var li = new ListItem(ci.ToString(), (ci - 1).ToString());
                if (ci == pageIndex + 1) li.Selected = true;
                ddlPages.Items.Add(li);
            }
            ddlPages.Visible = ddlPages.Items.Count > 1;
            // With the default PageSize of 12 and 30 items, page index 2 gives start 24 and end
            // 36, cut to 30 by the next line.
            start = pageIndex * PageSize;
            end = start + PageSize;
            if (end > Items.Count) end = Items.Count;

            // Show/hide page controls.
            btnPrev.Visible = pageIndex > 0;
            btnNext.Visible = pageIndex < pageCount - 1;
            btnPrev.OnClientClick = string.Format("$('#{0}').val(parseInt($('#{0}').val()) - 1);", this.ClientID + ClientIDSeparator + "hfPageIndex");
            btnNext.OnClientClick = string.Format("$('#{0}').val(parseInt($('#{0}').val()) + 1);", this.ClientID + ClientIDSeparator + "hfPageIndex");
            ddlPages.Attributes["onchange"] = string.Format("$('#{1}').val($('#{0}').val());", ddlPages.ClientID, this.ClientID + ClientIDSeparator + "hfPageIndex");
        }
        else
        {
            // Calculate item render range.
            start = Items.Count > 0 ? 0 : -1;
            end = Items.Count;

            // Show/hide page controls.
            btnPrev.Visible = false;
            btnNext.Visible = false;
            ddlPages.Visible = false;
        }
        if (start < 0) return;

        // Render item range in the specified sequence.
        for (int ci = start; ci < end; ci++)
            phItems.Controls.Add(Items[ci]);
    }

    /// <summary>
    /// Extracts items from the data source into the Items collection and loads each IconItem with usable items (in efficient order).
    /// </summary>
    protected override void PerformSelectDataBinding()
    {
        // Clear existing items.
        foreach (m_controls_IconItem liTemp in Items)
            liTemp.Dispose();
        // Existing tiles, including ones declared in markup, are disposed and dropped before
        // binding, so binding replaces rather than appends.
        Items.Clear();

        // Return if there is no data.
        if (DataSource == null) return;

        // Use each item in data source, and load IconItem accordingly.
        m_controls_IconItem li;
        if (this.DataSource is IListSource)
        {
            // Iterate through the list of the list source.
            var listSource = (IListSource)this.DataSource;
            var dataList = listSource.GetList();
            foreach (var di in dataList)
            {
                // Each tile is created through LoadControl so its markup and child controls are
                // built as for a declared tile.
                li = (m_controls_IconItem)LoadControl("~/m/controls/IconItem.ascx");
                if (!string.IsNullOrEmpty(DataTitleField))
                {
                    li.Title = Convert.ToString(DataBinder.Eval(di, DataTitleField));
                    if (!string.IsNullOrEmpty(DataTitleFormat))
                        li.Title = string.Format(DataTitleFormat, li.Title);
                }
                if (!string.IsNullOrEmpty(DataURLField))
                {
                    li.NavigateURL = Convert.ToString(DataBinder.Eval(di, DataURLField));
                    if (!string.IsNullOrEmpty(DataURLFormat))
                        li.NavigateURL = string.Format(DataURLFormat, li.NavigateURL);
                }
                // The default is set first so it still applies when no DataIconField is given.
                li.Icon = DefaultIcon;
                if (!string.IsNullOrEmpty(DataIconField))
                {
                    // If icon may be a string or integer, and could have an unmatched value.
                    var icon = DataBinder.Eval(di, DataIconField);
                    // Only string and int values are matched; any other type, null or unmatched
                    // value falls back to DefaultIcon, so a bad value never throws here.
                    if (icon is string && StringEnum.IsStringDefined(typeof (m_controls_IconItem.Icons), icon as string, true))
                        icon = (m_controls_IconItem.Icons)StringEnum.Parse(typeof (m_controls_IconItem.Icons), icon as string, true);
                    else if (icon is int && Enum.IsDefined(typeof (m_controls_IconItem.Icons), icon))
                        icon = (m_controls_IconItem.Icons)Enum.Parse(typeof (m_controls_IconItem.Icons), icon.ToString());
                    else
                        icon = DefaultIcon;
                    li.Icon = (m_controls_IconItem.Icons)icon;
                }
                Items.Add(li);
                if (ListItemDataBound != null)
                {
                    // Notify with event if bound.
                    var e = new IconItemDataBoundEventArgs(li, di, Items.Count - 1);
                    ListItemDataBound(this, e);
                }
            }
        }
        else
        {
            // Only IListSource is accepted, so an array or plain IEnumerable throws here instead
            // of binding.
            throw new Exception(string.Format("Unsupported data source type '{0}'.", DataSource.GetType()));
        }
    }

    /// <summary>
    /// Raises the PageIndexChanged event using an event handler delegate.
    /// </summary>
    protected void OnPageIndexChanged()
    {
        if (!EnablePaging) return;
        // Paging depends on a handler rebinding the data, so an unhandled change is treated as an
        // error rather than ignored.
        if (PageIndexChanged == null || PageIndexChanged.GetInvocationList().Length < 1)
            throw new Exception("The PageIndexChanged event must be handled when paging is enabled.");
        PageIndexChanged(this, EventArgs.Empty);
    }
}
