/// <summary>
/// Shows a list of item controls, with optional paging driven by a hidden form field. Items come
/// either from child markup, through AddParsedSubObject, or from a data source in
/// PerformSelectDataBinding, which builds one item per data row from the configured field names and
/// formats. All settings and the Items list are kept in ViewState. On each post, OnLoad reads the
/// hidden field, stores any new PageIndex and raises PageIndexChanged. OnPreRender moves the
/// current page's items into phItems and sets up the pager controls, and Render writes the hidden
/// field with the index the client scripts will change.
/// </summary>
[System.Web.UI.ParseChildrenAttribute(typeof(m_controls_ListItem), ChildrenAsProperties=true, DefaultProperty="Items")]
public class m_controls_List : DataBoundUserControl {
    
    protected System.Web.UI.WebControls.PlaceHolder phItems;
    
    protected System.Web.UI.WebControls.LinkButton btnPrev;
    
    protected System.Web.UI.WebControls.DropDownList ddlPages;
    
    protected System.Web.UI.WebControls.LinkButton btnNext;
    
    /// <summary>
    /// Kept in an explicit field, not a field-like event, so data binding can test for null before
    /// building event arguments.
    /// </summary>
    private ListItemDataBoundDelegate _ListItemDataBound;
    
    /// <summary>
    /// OnPageIndexChanged reads this field directly to demand at least one handler when paging is
    /// on.
    /// </summary>
    private System.EventHandler _PageIndexChanged;
    
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    public event ListItemDataBoundDelegate ListItemDataBound {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add {
            this._ListItemDataBound = ((ListItemDataBoundDelegate)(System.Delegate.Combine(this._ListItemDataBound, value)));
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove {
            this._ListItemDataBound = ((ListItemDataBoundDelegate)(System.Delegate.Remove(this._ListItemDataBound, value)));
        }
    }
    
    public event System.EventHandler PageIndexChanged {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add {
            this._PageIndexChanged = ((System.EventHandler)(System.Delegate.Combine(this._PageIndexChanged, value)));
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove {
            this._PageIndexChanged = ((System.EventHandler)(System.Delegate.Remove(this._PageIndexChanged, value)));
        }
    }
    
    [System.Web.UI.PersistenceModeAttribute(System.Web.UI.PersistenceMode.InnerDefaultProperty)]
    [System.ComponentModel.NotifyParentPropertyAttribute(true)]
    [System.ComponentModel.CategoryAttribute("Behavior")]
    [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public System.Collections.Generic.List<m_controls_ListItem> Items {
        get {
            // The list is created lazily and stored in ViewState before it is returned, so items
            // added to the returned list stay in the stored list.
            System.Collections.Generic.List<m_controls_ListItem> items = this.ViewState["Items"] as System.Collections.Generic.List<m_controls_ListItem>;
            if ((items != null)) {
                return items;
            }
            items = new System.Collections.Generic.List<m_controls_ListItem>();
            this.ViewState["Items"] = items;
            return items;
        }
        set {
            this.ViewState["Items"] = value;
        }
    }
    
    /// <summary>
    /// Each Data*Field names a property read from every data row with DataBinder.Eval, and the
    /// matching Data*Format, when set, is applied with string.Format, the field value being
    /// argument {0}.
    /// </summary>
    public string DataTitleField {
        get {
            return (this.ViewState["DataTitleField"] as string);
        }
        set {
            this.ViewState["DataTitleField"] = value;
        }
    }
    
    public string DataTitleFormat {
        get {
            return (this.ViewState["DataTitleFormat"] as string);
        }
        set {
            this.ViewState["DataTitleFormat"] = value;
        }
    }
    
    public string DataTextField {
        get {
            return (this.ViewState["DataTextField"] as string);
        }
        set {
            this.ViewState["DataTextField"] = value;
        }
    }
    
    public string DataTextFormat {
        get {
            return (this.ViewState["DataTextFormat"] as string);
        }
        set {
            this.ViewState["DataTextFormat"] = value;
        }
    }
    
    public string DataURLField {
        get {
            return (this.ViewState["DataURLField"] as string);
        }
        set {
            this.ViewState["DataURLField"] = value;
        }
    }
    
    public string DataURLFormat {
        get {
            return (this.ViewState["DataURLFormat"] as string);
        }
        set {
            this.ViewState["DataURLFormat"] = value;
        }
    }
    
    public string DataColorBarField {
        get {
            return (this.ViewState["DataColorBarField"] as string);
        }
        set {
            this.ViewState["DataColorBarField"] = value;
        }
    }
    
    public bool EnablePaging {
        get {
            // A missing value, or one of another type, gives the default of false.
            if (((this.ViewState["EnablePaging"] == null) 
                        || !(this.ViewState["EnablePaging"] is bool))) {
                return false;
            }
            return ((bool)(this.ViewState["EnablePaging"]));
        }
        set {
            this.ViewState["EnablePaging"] = value;
        }
    }
    
    public int PageSize {
        get {
            // Falls back to 10 rows per page when nothing or a non-int is stored.
            if (((this.ViewState["PageSize"] == null) 
                        || !(this.ViewState["PageSize"] is int))) {
                return 10;
            }
            return ((int)(this.ViewState["PageSize"]));
        }
        set {
            this.ViewState["PageSize"] = value;
        }
    }
    
    public int PageIndex {
        get {
            // Defaults to the first page, index 0. The value is not range-checked here, and
            // OnPreRender clamps it against PageCount.
            int pageIndex = ((this.ViewState["PageIndexValue"] != null) 
                        && (this.ViewState["PageIndexValue"] is int)) ? ((int)(this.ViewState["PageIndexValue"])) : 0;
            return pageIndex;
        }
        set {
            this.ViewState["PageIndexValue"] = value;
        }
    }
    
    public int PageCount {
        get {
            // Without paging, every item is on the one page.
            if ((this.EnablePaging == false)) {
                return 1;
            }
            // Rounds up so a partial page counts: 23 items with PageSize 10 give Ceiling(2.3) = 3
            // pages.
            int pageCount = ((int)(System.Math.Ceiling(((decimal)(this.Items.Count)) / ((decimal)(this.PageSize)))));
            // An empty list gives 0 pages, which is raised to 1 so there is always a page 0 to
            // show.
            if ((pageCount < 1)) {
                return 1;
            }
            return pageCount;
        }
    }
    
    private int? PostedPageIndex {
        get {
            // Reads the same field name that Render registers. On a first request the field is
            // absent, the value is null, TryParse fails and the result is null.
            string postedValue = this.Request.Form[this.ClientID + ClientIDSeparator + "hfPageIndex"];
            int pageIndex;
            if (!int.TryParse(postedValue, out pageIndex)) {
                return null;
            }
            return pageIndex;
        }
    }
    
    protected override void OnInit(System.EventArgs e) {
        base.OnInit(e);
    }
    
    protected override void OnLoad(System.EventArgs e) {
        base.OnLoad(e);
        // A new index is taken only when the posted value parses and differs from the stored
        // PageIndex, so an ordinary postback raises no event.
        int? postedPageIndex = this.PostedPageIndex;
        if (postedPageIndex.HasValue) {
            if ((this.PageIndex != this.PostedPageIndex.Value)) {
                // PageIndex is stored before the event is raised, so handlers see the new page.
                this.PageIndex = this.PostedPageIndex.Value;
                this.OnPageIndexChanged();
            }
        }
    }
    
    protected void Page_Load(object sender, System.EventArgs e) {
    }
    
    /// <summary>
    /// The hidden field is written after the control renders and always carries the current
    /// PageIndex. The client scripts change it, and OnLoad reads it on the next post.
    /// </summary>
    protected override void Render(System.Web.UI.HtmlTextWriter writer) {
        base.Render(writer);
        this.Page.ClientScript.RegisterHiddenField(this.ClientID + ClientIDSeparator + "hfPageIndex", this.PageIndex.ToString());
    }
    
    protected override void AddParsedSubObject(object obj) {
        // Child tags parsed as list items are collected into Items, as the ParseChildren attribute
        // on the class declares. Any other content goes to the base control.
        if ((obj is m_controls_ListItem)) {
            this.Items.Add(((m_controls_ListItem)(obj)));
            return;
        }
        base.AddParsedSubObject(obj);
    }
    
    protected override void OnPreRender(System.EventArgs e) {
        // Cleared first so that items from an earlier pass are not added twice.
        this.phItems.Controls.Clear();
        base.OnPreRender(e);
        int pageItemsFirst;
        int pageItemsCount;
        if (EnablePaging) {
            int pageIndex = this.PageIndex;
            int pageCount = this.PageCount;
            // A stored index past the end, for example after the list shrank, is clamped to the
            // last page. PageIndex is updated too, so the hidden field carries the clamped value.
            if ((pageIndex >= pageCount)) {
                pageIndex = (pageCount - 1);
                this.PageIndex = pageIndex;
            }
            this.ddlPages.Items.Clear();
            for (int i = 1; (i <= pageCount); i = (i + 1)) {
                // The text is the 1-based page number and the value is the 0-based index: for the
                // third page the text is "3" and the value is "2". The onchange script copies that
                // value into the hidden field.
                System.Web.UI.WebControls.ListItem pageItem = new System.Web.UI.WebControls.ListItem(i.ToString(), (i - 1).ToString());
                if ((i == (pageIndex + 1))) {
                    pageItem.Selected = true;
                }
                this.ddlPages.Items.Add(pageItem);
            }
            // The page selector is hidden when there is only one page.
            this.ddlPages.Visible = (this.ddlPages.Items.Count > 1);
            // pageItemsCount holds the exclusive end index, not a count. With PageIndex 2,
            // PageSize 10 and 23 items, the start is 20 and the end is 30, clamped to 23, so items
            // 20 to 22 are shown.
            pageItemsFirst = (pageIndex * this.PageSize);
            pageItemsCount = (pageItemsFirst + this.PageSize);
            if ((pageItemsCount > this.Items.Count)) {
                pageItemsCount = this.Items.Count;
            }
            // Prev shows only past the first page and Next only before the last, so the scripts
            // cannot step the hidden field below 0 or past the last page from these buttons.
            this.btnPrev.Visible = (pageIndex > 0);
            this.btnNext.Visible = (pageIndex < (pageCount - 1));
            // These scripts only change the hidden field before the postback. The new index
            // reaches the server through OnLoad.
            this.btnPrev.OnClientClick = string.Format("$(\'#{0}\').val(parseInt($(\'#{0}\').val()) - 1);", (this.ClientID + ClientIDSeparator + "hfPageIndex"));
            this.btnNext.OnClientClick = string.Format("$(\'#{0}\').val(parseInt($(\'#{0}\').val()) + 1);", (this.ClientID + ClientIDSeparator + "hfPageIndex"));
            this.ddlPages.Attributes["onchange"] = string.Format("$(\'#{1}\').val($(\'#{0}\').val());", this.ddlPages.ClientID, (this.ClientID + ClientIDSeparator + "hfPageIndex"));
        }
        else {
            // Without paging the whole list is shown. An empty list gives -1 here, which ends the
            // method below before the loop runs.
            pageItemsFirst = ((this.Items.Count > 0) ? 0 : -1);
            pageItemsCount = this.Items.Count;
            this.btnPrev.Visible = false;
            this.btnNext.Visible = false;
            this.ddlPages.Visible = false;
        }
        if ((pageItemsFirst < 0)) {
            // no items to show
            return;
        }
        for (int i = pageItemsFirst; (i < pageItemsCount); i = (i + 1)) {
            // Items are control instances, so each one shown is added to the placeholder and
            // rendered there.
            this.phItems.Controls.Add(this.Items[i]);
        }
    }
    
    protected override void PerformSelectDataBinding() {
        // Existing items, whether from markup or an earlier binding, are disposed and removed, so
        // binding replaces the list rather than adding to it.
        foreach (m_controls_ListItem li in this.Items) {
            li.Dispose();
        }
        this.Items.Clear();
        // A null data source leaves the list empty, with no error.
        if ((this.DataSource == null)) {
            return;
        }
        // Only IListSource sources are accepted. Any other type throws below.
        if ((this.DataSource is System.ComponentModel.IListSource)) {
            System.ComponentModel.IListSource ls = ((System.ComponentModel.IListSource)(this.DataSource));
            System.Collections.IList list = ls.GetList();
            foreach (object di in list) {
                // A new item control is loaded from the ListItem user control for each data row.
                m_controls_ListItem li = ((m_controls_ListItem)((object)(this.LoadControl("~/m/controls/ListItem.ascx"))));
                // A format is applied only when its field is set. For example, a format "Page {0}"
                // applied to the title value "Home" gives "Page Home".
                if (!string.IsNullOrEmpty(this.DataTitleField)) {
                    li.Title = System.Convert.ToString(System.Web.UI.DataBinder.Eval(di, this.DataTitleField));
                    if (!string.IsNullOrEmpty(this.DataTitleFormat)) {
                        li.Title = string.Format(this.DataTitleFormat, li.Title);
                    }
                }
                if (!string.IsNullOrEmpty(this.DataTextField)) {
                    li.Text = System.Convert.ToString(System.Web.UI.DataBinder.Eval(di, this.DataTextField));
                    if (!string.IsNullOrEmpty(this.DataTextFormat)) {
                        li.Text = string.Format(this.DataTextFormat, li.Text);
                    }
                }
                if (!string.IsNullOrEmpty(this.DataURLField)) {
                    li.NavigateURL = System.Convert.ToString(System.Web.UI.DataBinder.Eval(di, this.DataURLField));
                    if (!string.IsNullOrEmpty(this.DataURLFormat)) {
                        li.NavigateURL = string.Format(this.DataURLFormat, li.NavigateURL);
                    }
                }
                if (!string.IsNullOrEmpty(this.DataColorBarField)) {
                    // The color bar value may arrive as a mode name or as an int. Strings are
                    // matched by name, ignoring case, and ints are accepted only when they are
                    // defined values.
                    object cbParamValue = System.Web.UI.DataBinder.Eval(di, this.DataColorBarField);
                    if (((cbParamValue is string) 
                                && System.StringEnum.IsStringDefined(typeof(m_controls_ListItem.ColorBarModes), (cbParamValue as string), true))) {
                        cbParamValue = ((m_controls_ListItem.ColorBarModes)(System.StringEnum.Parse(typeof(m_controls_ListItem.ColorBarModes), ((string)(cbParamValue)), true)));
                    }
                    else if (((cbParamValue is int) 
                                && System.Enum.IsDefined(typeof(m_controls_ListItem.ColorBarModes), cbParamValue))) {
                        cbParamValue = ((m_controls_ListItem.ColorBarModes)(System.Enum.Parse(typeof(m_controls_ListItem.ColorBarModes), cbParamValue.ToString())));
                    }
                    else {
                        // Any other value, including null or a string naming no mode, is stored as
                        // the cast of -1.
                        cbParamValue = unchecked((m_controls_ListItem.ColorBarModes)(-1));
                    }
                    li.ColorBar = ((m_controls_ListItem.ColorBarModes)(cbParamValue));
                }
                // The item is added before the event is raised, so Items.Count - 1 is its index in
                // Items.
                this.Items.Add(li);
                if ((this._ListItemDataBound != null)) {
                    m_controls_List.ListItemDataBoundEventArgs e = new m_controls_List.ListItemDataBoundEventArgs(li, di, (this.Items.Count - 1));
                    this._ListItemDataBound(this, e);
                }
            }
        }
        else {
            throw new System.Exception(string.Format("Unsupported data source type \'{0}\'.", this.DataSource.GetType()));
        }
    }
    
    protected void OnPageIndexChanged() {
        // Page changes are ignored when paging is off, even if a page index was posted.
        if ((this.EnablePaging == false)) {
            return;
        }
        // With paging on, a page change must have a handler, and with none this throws.
        if (((this._PageIndexChanged == null) 
                    || (this._PageIndexChanged.GetInvocationList().Length < 1))) {
            throw new System.Exception("The PageIndexChanged event must be handled when paging is enabled.");
        }
        this._PageIndexChanged(this, System.EventArgs.Empty);
    }
    
    /// <summary>
    /// Handlers receive the list itself as the sender, with the item just built and the row it came
    /// from.
    /// </summary>
    public delegate void ListItemDataBoundDelegate(m_controls_List sender, ListItemDataBoundEventArgs e);
    
    /// <summary>
    /// Built only by this assembly. The item is already in Items when handlers get it, so changes
    /// they make to it are kept.
    /// </summary>
    public class ListItemDataBoundEventArgs : System.EventArgs {
        
        public readonly m_controls_ListItem ListItem;
        
        public readonly object DataItem;
        
        public readonly int ItemIndex;
        
        internal ListItemDataBoundEventArgs(m_controls_ListItem li, object di, int ii) {
            this.ListItem = li;
            this.DataItem = di;
            this.ItemIndex = ii;
        }
    }
}
