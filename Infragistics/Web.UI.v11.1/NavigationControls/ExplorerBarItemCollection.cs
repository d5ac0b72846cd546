/*
 * A collection of explorer bar items that keeps each item's tree node in step with the owner's
 * tree node. Add(ExplorerBarItem) and Remove update the owner's child node list as well as the
 * collection itself. AddOnNodeBound adds to the collection alone. The string Add overloads build a
 * new item, send it through Add(ExplorerBarItem) and return it.
 */
using System.Web.UI;
using System.Collections.Generic;
using System.ComponentModel;



namespace Infragistics.Web.UI.NavigationControls
{
    public class ExplorerBarItemCollection : ExplorerBarItemBaseCollection
    {
        public ExplorerBarItemCollection(ExplorerBarItemBase owner)
        {
            this._owner = owner;
        }

        [Browsable(false)]
        public ExplorerBarItemBase Owner
        {
            get
            {
                // The as cast yields null when the stored owner is not an ExplorerBarItemBase.
                return _owner as ExplorerBarItemBase;
            }
        }

        public new ExplorerBarItem this[int index]
        {
            get
            {
                // Throws InvalidCastException if the entry at this index is not an
                // ExplorerBarItem.
                return (ExplorerBarItem)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        public void Add(ExplorerBarItem item)
        {
            // The node is attached before the item is stored. A null Owner throws here, and then
            // the collection is left unchanged.
            this.Owner.TreeNode.Nodes.Add(item.TreeNode);
            base.Add(item);
        }

        public ExplorerBarItem Add(string text)
        {
            ExplorerBarItem item = new ExplorerBarItem(text);
            this.Add(item);
            return item;
        }

        public ExplorerBarItem Add(string text, string value)
        {
            ExplorerBarItem item = new ExplorerBarItem(text, value);
            this.Add(item);
            return item;
        }

        public ExplorerBarItem Add(string text, string value, string navigateUrl, string imageUrl)
        {
            ExplorerBarItem item = new ExplorerBarItem(text, value, navigateUrl, imageUrl);
            this.Add(item);
            return item;
        }

        public override bool Remove(ExplorerBarItemBase item)
        {
            // The node is detached first, whatever the base removal returns.
            this.Owner.TreeNode.Nodes.Remove(item.TreeNode);
            return base.Remove(item);
        }

        /// <summary>
        /// Leaves the owner's node list untouched.
        /// </summary>
        internal void AddOnNodeBound(ExplorerBarItem item)
        {
            base.Add(item);
        }



    }
}
