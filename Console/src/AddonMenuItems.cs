using System;
using System.Text.RegularExpressions;

using Newtonsoft.Json;
using serverlib.Users.Roles;
using serverlib.Sites;
using System.Collections;

/// <summary>
/// Add-on menu entry whose visibility is gated by one permission checked at the scope given by its
/// access type.
/// </summary>
public class AddonMenuItem
{
	private string _displaypage;
    private int _tabnum;
    private string _navurl;
    private string _imgurl;
    private string _title;
    private string _desc;
    private int _role_access_type;
    private string _required_perm_val;
    private AddonMenuItemCollection _parent = null;
    private bool _requirelicense;
    public string DisplayPage { 
        get{ 
            return _displaypage; 
        } 
    }
    public int TabNumber { 
        get{ 
            return _tabnum; 
        } 
    }
    public string NavigateURL { 
        get{ 
            return _navurl; 
        } 
    }
    public string ImageURL { 
        get{ 
            return _imgurl; 
        } 
    }
    public string Title { 
        get{ 
            return _title; 
        } 
    }
    public string Description { 
        get{ 
            return _desc; 
        } 
    }
    public int RAT { 
        get{ 
            return _role_access_type; 
        } 
    }
    public string RequiredPermissionValue { 
        get{ 
            return _required_perm_val; 
        } 
    }
    /// <summary>
    /// Evaluated on every read against the current user's token and never cached.
    /// </summary>
    public bool CurrentUserEnabled {
        get {
            return DoesTokenAllow(GlobalProperties.cUsertoken);
        }
    }
    /// <summary>
    /// Stays -1 until the item is added to a collection.
    /// </summary>
    private int _parentindex = -1;
    public AddonMenuItemCollection Parent { 
        get { 
            return _parent; 
        }
        internal set { 
            _parent = value; 
        }
    }
    public int ParentIndex { 
        get { 
            return _parentindex; 
        }
        internal set { 
            _parentindex = value; 
        }
    }
    public bool RequireLicense { 
        get{ 
            return _requirelicense; 
        } 
    }
    public AddonMenuItem(string DispPage, int TabNum, int RoleAccessType, string PermissionVal, string NavURL, string ImgURL, string ItemTitle, string ItemDesc, bool LicRequired) {
        _displaypage      = DispPage;
        _tabnum           = TabNum;
        _role_access_type = RoleAccessType;
        _required_perm_val= PermissionVal;
        _navurl           = NavURL;
        _imgurl           = ImgURL;
        _title            = ItemTitle;
        _desc             = ItemDesc;
        _requirelicense   = LicRequired;
    }
    /// <summary>
    /// Determines if token allows item
    /// </summary>
    public bool DoesTokenAllow(serverlib.Users.Roles.UserToken ut) {
        //Check for valid RAT
        if (!Enum.IsDefined(typeof(serverlib.Users.Roles.RoleAccessType), this._role_access_type)) {
            // An undefined access type disables gating, so the item is shown to everyone.
            return true;
        }
        //Check for valid permission key
        if (this._required_perm_val == null || !serverlib.Users.Roles.UtilityFunctions.PermissionDefined(this._required_perm_val)) {
            // A missing or unknown permission key also leaves the item ungated and visible.
            return true;
        }
        //Check that permission matches RAT
        if ((int)serverlib.Users.Roles.UtilityFunctions.GetPermissionType(this._required_perm_val) != this._role_access_type) {
            // A permission whose own scope differs from the item's access type is treated as
            // misconfigured, and the item is shown rather than hidden.
            return true;
        }
        //Perform permission check
        switch ((serverlib.Users.Roles.RoleAccessType)this._role_access_type) {
            // Global permissions are not tied to an entity, so the scope id passed is 0.
            case RoleAccessType.Server:
                return ut.DoesTokenAllow(this._required_perm_val, 0, serverlib.Users.Roles.RoleAccessType.Server);
            case RoleAccessType.Site:
                // Site, group and project checks use the ids held in GlobalProperties, so the
                // result depends on the page context at the time of the call.
                return ut.DoesTokenAllow(this._required_perm_val, GlobalProperties.cSiteID, serverlib.Users.Roles.RoleAccessType.Site);
            case RoleAccessType.Group:
                return ut.DoesTokenAllow(this._required_perm_val, GlobalProperties.cGroupID, serverlib.Users.Roles.RoleAccessType.Group);
            case RoleAccessType.Project:
                return ut.DoesTokenAllow(this._required_perm_val, GlobalProperties.cProjectID, serverlib.Users.Roles.RoleAccessType.Project);
            // This branch is reached only if RoleAccessType gains a member not handled above.
            default:
                return false;
        }
    }
}

/*
 * Collection class for AddonNavMenuItem objects.
 */
public class AddonNavMenuItemCollection
{
    private ArrayList itemlist;
    public AddonNavMenuItem this[int index] {
        get { return (AddonNavMenuItem)this.itemlist[index]; } 
        set { this.itemlist[index] = value; }
    }
    public int Count { get { return this.itemlist.Count; } }
    
    private Addon _parent = null;
    public Addon Parent {
        get { return _parent; }
        internal set { _parent = value; }
    }
    private int _selected_idx = -1;
    public int SelectedIndex {
        get { return this._selected_idx; }
        set {
            // -1 means no selection; any other value must index an existing item.
            if (value >= -1 && value < this.itemlist.Count) {
                this._selected_idx = value;
            } else {
                throw new System.IndexOutOfRangeException("The index value must be within the bounds of the collection or -1 for no selection.");
            }
        }
    }
    
    public AddonNavMenuItemCollection()
    {
        this.itemlist = new ArrayList();
    }
    
    /// <summary>
    /// Records the owner and position on the item so it can locate itself later.
    /// </summary>
    public int Add(AddonNavMenuItem ItemToAdd) {
        int r = this.itemlist.Add(ItemToAdd);
        this[r].Parent = this;
        this[r].ParentIndex = r;
        return r;
    }
    /// <summary>
    /// The removed item keeps its Parent, and items after it keep their old ParentIndex, which is
    /// then one too high. SelectedIndex is also left unchanged.
    /// </summary>
    public void RemoveAt(int index) {
        this.itemlist.RemoveAt(index);
    }
    /// <summary>
    /// Returns matches in insertion order; a tab with no items gives an empty array, not null.
    /// </summary>
    public AddonNavMenuItem[] GetItemsForTab(int TabNumber) {
        ArrayList ItemsInTab = new ArrayList();
        for (int i=0; i < this.Count; i++) {
            if (this[i].TabNumber == TabNumber) {
                ItemsInTab.Add(this[i]);
            }
        }
        return (AddonNavMenuItem[])ItemsInTab.ToArray(typeof(AddonNavMenuItem));
    }
}

/// <summary>
/// Navigation link gated by the same rules as AddonMenuItem.
/// </summary>
public class AddonNavMenuItem
{
    private int _tabnum;
    private string _navurl;
    private string _title;
    private int _role_access_type;
    private string _required_perm_val;
    private AddonNavMenuItemCollection _parent = null;
    private bool _requirelicense;
    private bool _issitespecific;
    public int TabNumber {
        get{ 
            return _tabnum; 
        } 
    }
    public string NavigateURL { 
        get{ 
            return _navurl; 
        } 
    }
    public string Title { 
        get{ 
            return _title; 
        } 
    }
    public int RAT { 
        get{ 
            return _role_access_type; 
        } 
    }
    public string RequiredPermissionValue { 
        get{ 
            return _required_perm_val; 
        } 
    }
    public bool CurrentUserEnabled {
        get {
            return DoesTokenAllow(GlobalProperties.cUsertoken);
        }
    }
    /// <summary>
    /// Stays -1 until the link is added to an AddonNavMenuItemCollection.
    /// </summary>
    private int _parentindex = -1;
    public AddonNavMenuItemCollection Parent { 
        get { 
            return _parent; 
        }
        internal set { 
            _parent = value; 
        }
    }
    public int ParentIndex { 
        get { 
            return _parentindex; 
        }
        internal set { 
            _parentindex = value; 
        }
    }
    public bool RequireLicense { 
        get{ 
            return _requirelicense; 
        } 
    }
    public bool IsSiteSpecific {
        get {
            return _issitespecific;
        }
    }
    /// <summary>
    /// Constructor for AddonNavMenuItem.
    /// </summary>
    /// <param name="TabNum">TabNumber constant</param>
    /// <param name="RoleAccessType">Role Access Type for required permission</param>
    /// <param name="PermissionVal">Required Permission Value used to gate link visibility</param>
    /// <param name="NavURL">Url that the link will navigate to</param>
    /// <param name="ItemTitle">Text that will be used to hyperlink</param>
    /// <param name="LicRequired">BOOL - True if enabled only when a license is present.</param>
    /// <param name="SiteSpecific">BOOL - True is link is only valid for site link href</param>
    public AddonNavMenuItem(int TabNum, int RoleAccessType, string PermissionVal, string NavURL, string ItemTitle, bool LicRequired, bool SiteSpecific) {
        _tabnum = TabNum;
        _role_access_type = RoleAccessType;
        _required_perm_val = PermissionVal;
        _navurl = NavURL;
        _title = ItemTitle;
        _requirelicense = LicRequired;
        _issitespecific = SiteSpecific;
    }
    /// <summary>
    /// Determines if specified token allows item.
    /// </summary>
    public bool DoesTokenAllow(serverlib.Users.Roles.UserToken ut) {
        //Check for valid RAT
        if (!Enum.IsDefined(typeof(serverlib.Users.Roles.RoleAccessType), this._role_access_type)) {
            // Any failed precondition below makes the link visible, not hidden.
            return true;
        }
        //Check for valid permission key
        if (this._required_perm_val == null || !serverlib.Users.Roles.UtilityFunctions.PermissionDefined(this._required_perm_val)) {
            return true;
        }
        //Check that permission matches RAT
        if ((int)serverlib.Users.Roles.UtilityFunctions.GetPermissionType(this._required_perm_val) != this._role_access_type) {
            // Same case as for AddonMenuItem: a scope mismatch shows the link.
            return true;
        }
        //Perform permission check
        switch ((serverlib.Users.Roles.RoleAccessType)this._role_access_type) {
            case RoleAccessType.Server:
                // Global scope uses entity id 0; the other scopes read their ids from
                // GlobalProperties.
                return ut.DoesTokenAllow(this._required_perm_val, 0, serverlib.Users.Roles.RoleAccessType.Server);
            case RoleAccessType.Site:
                return ut.DoesTokenAllow(this._required_perm_val, GlobalProperties.cSiteID, serverlib.Users.Roles.RoleAccessType.Site);
            case RoleAccessType.Group:
                return ut.DoesTokenAllow(this._required_perm_val, GlobalProperties.cGroupID, serverlib.Users.Roles.RoleAccessType.Group);
            case RoleAccessType.Project:
                return ut.DoesTokenAllow(this._required_perm_val, GlobalProperties.cProjectID, serverlib.Users.Roles.RoleAccessType.Project);
            default:
                return false;
        }
    }
}
