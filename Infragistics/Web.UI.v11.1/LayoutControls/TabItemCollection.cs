/*
 * A list of ContentTabItem built on LayoutPaneCollection. Adds and inserts go through the base's
 * internal methods and then ask the owning WebTab to instantiate templates for the new item.
 * Lookups and the indexer cast base results to ContentTabItem, and FindTabFromKey scans in order
 * for an exact Key match.
 */
using System;
using System.Collections.Generic;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
    public class TabItemCollection : LayoutPaneCollection
    {
        internal WebTab WebTab
        {
            get { return base.ControlMain as WebTab; }
        }

        public ContentTabItem Add()
        {
            // The base creates the pane, and the cast throws InvalidCastException if it returns
            // anything other than a ContentTabItem. The new item then goes through Add, so its
            // templates are set up like any other.
            ContentTabItem item = (ContentTabItem)base.CreateLayoutPane();
            this.Add(item);

            return item;
        }

        public void Add(ContentTabItem tabItem)
        {
            base.InternalAdd(tabItem);
            // Templates are instantiated only once the item is in the collection. Insert below
            // follows the same order.
            FixTemplate(tabItem);
        }

        public void Insert(int index, ContentTabItem tabItem)
        {
            base.InternalInsert(index, tabItem);
            FixTemplate(tabItem);
        }

        public void Remove(ContentTabItem tabItem)
        {
            // Removal leaves templates alone. It only takes the item out of the base collection.
            base.Remove(tabItem);
        }

        private void FixTemplate(ContentTabItem tab)
        {
            WebTab tabStrip = WebTab;
            // A collection not yet attached to a WebTab adds items without instantiating any
            // templates.
            if (tabStrip == null)
                return;

            tabStrip._itemToInstantiate = tab;
            tabStrip.InstantiateTemplates();
            tabStrip._itemToInstantiate = null;
        }

        /// <summary>
        /// Return the index required for the specified item
        /// </summary>
        public int IndexOf(ContentTabItem tabItem)
        {
            return base.IndexOf(tabItem);
        }

        public bool Contains(ContentTabItem tabItem)
        {
            return base.Contains(tabItem);
        }

        public new ContentTabItem this[int index]
        {
            get
            {
                return (ContentTabItem)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// Gets a tab item based on its key.
        /// </summary>
        /// <param name="key">The unique value assigned to the tab item.</param>
        public ContentTabItem FindTabFromKey(string key)
        {
            // A null or empty key returns null without scanning, so tabs with an unset (empty) Key
            // are never matched. Otherwise the first tab with an exact, case-sensitive match wins,
            // so "Tab1" does not find "tab1".
            if (!string.IsNullOrEmpty(key))
            {
                foreach(ContentTabItem tab in this)
                {
                    if (tab.Key.Equals(key))
                        return tab;
                }
            }

            return null;
        }
    }
}
