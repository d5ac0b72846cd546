using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Data;

/// <summary>
/// Each added Addon keeps a back-reference and its index. RemoveAt does not update ParentIndex on
/// the items that follow, so the indexes go stale after a removal.
/// </summary>
public class AddonCollection
{
    #region Declarations

    /// <summary>
    /// -1 means no selection.
    /// </summary>
    private int _curraddon = -1;
    private ArrayList addonlist;

    #endregion Declarations

    #region Collection code

    // Default Collection indexer, sets/gets from the array inside the class
    public Addon this[int index]
    {
        get
        {
            return (Addon)addonlist[index];
        }
        set
        {
            addonlist[index] = value;
        }
    }

    // Getting number of items within this array
    public int Count
    {
        get
        {
            return addonlist.Count;
        }
    }

    //Getting the selected item from the array
    public Addon SelectedItem
    {
        get
        {
            // This range check means a selection left stale by RemoveAt yields null rather than an
            // exception.
            if (SelectedIndex < 0 || SelectedIndex > addonlist.Count - 1)
            {
                return null;
            }
            return (this[SelectedIndex]);
        }
    }

    //Getting the selected list directly from the collection
    public int SelectedIndex
    {
        get
        {
            return (_curraddon);
        }
        set
        {
            // Any value from -1 to Count-1 is accepted, so the selection can always be cleared
            // with -1, even on an empty collection.
            if (value >= -1 & value < addonlist.Count)
            {
                _curraddon = value;
            }
            else
            {
                throw new IndexOutOfRangeException("The index value must be within the bounds of the collection or -1 for no selection.");
            }
        }
    }

    // Constructor for this class. 
    public AddonCollection()
    {
        addonlist = new ArrayList();
    }

    //Add an item to the array
    public int Add(Addon AddonToAdd)
    {
        // ArrayList.Add returns the new element's position, and that position becomes the addon's
        // ParentIndex.
        int retval = addonlist.Add(AddonToAdd);
        this[retval].Parent = this;
        this[retval].ParentIndex = retval;
        return retval;
    }

    //Remove an item from the array
    public void RemoveAt(int index)
    {
        addonlist.RemoveAt(index);
    }
    #endregion Collection code

    #region functions
    /// <summary>
    /// This function scans all the addons for menu items for the given page and tab
    /// </summary>
    /// <param name="PageName">name of the page being built.</param>
    /// <param name="TabNumber">the number of the tab being built</param>
    /// <returns>Array of AddonMenuItem objects with the items for the page and tab</returns>
    public AddonMenuItem[] GetMenuItemsForTab(string PageName, int TabNumber)
    {
        // The array grows by copying on each addon that contributes items, keeping addon order
        // followed by item order. An empty array is returned, never null.
        AddonMenuItem[] RetArray = new AddonMenuItem[0];
        for (int i = 0; i < this.Count; i++)
        {
            // An addon not allowed for the current site contributes no page menu items at all.
            if (this[i].IsSiteAllowed(GlobalProperties.cSiteID))
            {
                AddonMenuItem[] items = this[i].MenuItems.GetItemsForPageandTab(PageName,
                TabNumber);
                if (items != null && items.Length > 0)
                {
                    Array.Resize(ref RetArray, RetArray.Length + items.Length);

                    Array.Copy(items, 0, RetArray, RetArray.Length - items.Length,
                        items.Length);
                }
            }
        }
        return RetArray;
    }

    /// <summary>
    /// Scans all addons for nav items for the given tab
    /// </summary>
    /// <param name="TabNumber">tab to search for</param>
    /// <returns>Array of AddonNavMenuItem objects for the given tab</returns>
    public AddonNavMenuItem[] GetNavItemsForTab(int TabNumber)
    {
        AddonNavMenuItem[] RetArray = new AddonNavMenuItem[0];
        for (int i = 0; i < this.Count; i++)
        {
            AddonNavMenuItem[] items =
                this[i].NavMenuItems.GetItemsForTab(TabNumber);
            if (items != null && items.Length > 0)
            {
                ArrayList templist = new ArrayList();
                //remove site specific nav items
                foreach (AddonNavMenuItem item in items)
                {
                    // Only site-specific nav items are dropped for a disallowed site; other nav
                    // items from that addon still appear.
                    if (!(item.IsSiteSpecific && !this[i].IsSiteAllowed(GlobalProperties.cSiteID)))
                    {
                        templist.Add(item);
                    }
                }
                items = (AddonNavMenuItem[])(templist.ToArray(typeof(AddonNavMenuItem)));
                templist = null;

                Array.Resize(ref RetArray, RetArray.Length + items.Length);
                Array.Copy(items, 0, RetArray, RetArray.Length - items.Length,
                    items.Length);
            }
        }
        return RetArray;
    }

    /// <summary>
    /// This function scans all the addons for menu items for the given page and tab
    /// and returns it as a datatable that can be directly bound to a datagrid
    /// </summary>
    /// <param name="PageName">name of the page being built.</param>
    /// <param name="TabNumber">the number of the tab being built</param>
    /// <returns>DataTable with all the columns to populate the site and server menu tabs</returns>
    public DataTable GetMenuItemsForTabDT(string PageName, int TabNumber)
    {
        DataTable dt = new DataTable("Menu Items");
        dt.Columns.Add("Title", typeof(string));
        dt.Columns.Add("Desc", typeof(string));
        dt.Columns.Add("Nav", typeof(string));
        dt.Columns.Add("Img", typeof(string));
        dt.Columns.Add("Enabled", typeof(bool));
        dt.Columns.Add("AddonIndex", typeof(int));
        dt.Columns.Add("MenuItemIndex", typeof(int));

        AddonMenuItem[] items = GetMenuItemsForTab(PageName, TabNumber);

        for (int i = 0; i < items.Length; i++)
        {
            DataRow dr = dt.NewRow();
            dr["Title"] = items[i].Title;
            dr["Desc"] = items[i].Description;
            dr["Nav"] = items[i].NavigateURL;
            dr["Img"] = items[i].ImageURL;
            // An item is enabled only if the current user may use it and, when it requires a
            // license, its addon's license is valid. The short-circuit skips the license check for
            // items that need no license.
            dr["Enabled"] = items[i].CurrentUserEnabled &&
                (items[i].RequireLicense == false || items[i].Parent.Parent.LicenseValid());
            // Parent.Parent is the owning addon, and its ParentIndex, together with the item's
            // index, lets a postback locate the addon and item again, as long as no addon has been
            // removed since.
            dr["AddonIndex"] = items[i].Parent.Parent.ParentIndex;
            dr["MenuItemIndex"] = items[i].ParentIndex;
            dt.Rows.Add(dr);
        }
        return dt;
    }
    public DataTable GetNavItemsForTabDT(int TabNumber)
    {
        DataTable dt = new DataTable("Nav Items");
        dt.Columns.Add("Title", typeof(string));
        dt.Columns.Add("Nav", typeof(string));
        dt.Columns.Add("Enabled", typeof(bool));
        dt.Columns.Add("AddonIndex", typeof(int));
        dt.Columns.Add("NavItemIndex", typeof(int));

        AddonNavMenuItem[] items = GetNavItemsForTab(TabNumber);

        for (int i = 0; i < items.Length; i++)
        {
            DataRow dr = dt.NewRow();
            dr["Title"] = items[i].Title;
            dr["Nav"] = items[i].NavigateURL;
            dr["Enabled"] = items[i].CurrentUserEnabled &&
                (items[i].RequireLicense == false || items[i].Parent.Parent.LicenseValid());
            dr["AddonIndex"] = items[i].Parent.Parent.ParentIndex;
            dr["NavItemIndex"] = items[i].ParentIndex;
            dt.Rows.Add(dr);
        }
        return dt;
    }
    #endregion functions
}
