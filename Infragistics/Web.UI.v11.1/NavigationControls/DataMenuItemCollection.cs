namespace Infragistics.Web.UI.NavigationControls
{
    using System;
    using System.Web.UI;
    using Infragistics.Web.UI.Framework;

    public class DataMenuItemCollection : NavItemCollection
    {

        internal WebDataMenu DataMenu
        {
            get { return this.NavControl as WebDataMenu; }
        }

        /// <summary>
        /// Adds a new <see cref="NavItem"/> item with the specified 
        /// text to the <see cref="DataMenuItemCollection"/>.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public DataMenuItem Add(string text)
        {
            // Added before setting text so the item joins the collection first.
            DataMenuItem item = (DataMenuItem)this.CreateItem();

            this.Add(item);

            item.Text = text;

            // This overload attaches the item to the menu; the overload with a key does not.
            item.NavControl = this.DataMenu;
            
            return item;
        }
        
        /// <summary>
        /// Adds a new <see cref="NavItem"/> item with the specified 
        /// text and key to the <see cref="DataMenuItemCollection"/>.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public DataMenuItem Add(string text, string key)
        {
            DataMenuItem item = (DataMenuItem)this.CreateItem();

            this.Add(item);

            item.Text = text;
            item.Key = key;

            return item;
        }
        /// <summary>
        /// Adds the specified <see cref="DataMenuItem"/> 
        /// to the <see cref="DataMenuItemCollection"/>.
        /// </summary>
        /// <param name="item"></param>
        public void Add(DataMenuItem item)
        {
            // A null item is ignored without an error.
            if (item == null)
                return;

            item.NavControl = this.DataMenu;
            // Sets Selected again now that NavControl is set, so a preselected item becomes the
            // menu's selected item.
            item.Selected = item.Selected;

            this.InternalAdd(item);

            // References are set up right away only while view state is tracked.
            if (((IStateManager)this).IsTrackingViewState)
            {
                this.InitializeReferences(item);
            }
        }
        #region CreateItem

        protected internal override HierarchicalUIObject CreateItem()
        {
            // A collection with no control creates a plain DataMenuItem; otherwise item creation
            // is left to the base.
            if (this.ControlMain == null)
            {
                return new DataMenuItem();
            }
            else
                return base.CreateItem();
        }
        #endregion

        #region InitializeReferences

        internal void InitializeReferences(DataMenuItem item)
        {
            // Recursive, so every descendant gets this control and its own owner collection.
            item.ControlMain = this.ControlMain;
            item.Owner = this;

            if (item.HasChildren)
                item.Items.ControlMain = this.ControlMain;

            foreach (DataMenuItem i in item.Items)
                item.Items.InitializeReferences(i);
        }
        #endregion

        /// <summary>
        /// Adds the items to the <see cref="DataMenuItemCollection"/>.
        /// </summary>
        /// <param name="items"></param>
        public void AddRange(DataMenuItem[] items)
        {
            if (items != null)
            {
                foreach (DataMenuItem item in items)
                {
                    this.Add(item);
                }
            }
        }
        /// <summary>
        /// Inserts an item at the specified index to the <see cref="DataMenuItemCollection"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, DataMenuItem item)
        {
            // Unlike Add, this does not set NavControl or references on the item.
            base.InternalInsert(index, item);
        }
        public void Move(DataMenuItem item, int index)
        {
            base.InternalMove(item, index);
        }
        public int IndexOf(DataMenuItem item)
        {
            return base.IndexOf(item);
        }
        public bool Contains(DataMenuItem item)
        {
            return base.Contains(item);
        }
        /// <summary>
        /// Removes the item at the specified index in the <see cref="DataMenuItemCollection"/>.
        /// </summary>
        /// <param name="item"></param>
        public void Remove(DataMenuItem item)
        {
            // Clears the menu's selection first, so it never points at a removed item.
            if (this.DataMenu != null && this.DataMenu.SelectedItem == item)
                this.DataMenu.SelectedItem = null;

            InternalRemove(item);
        }
        /// <summary>
        /// Gets/Sets the item at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public new DataMenuItem this[int index]
        {
            get { return (DataMenuItem)base[index]; }
            set { base[index] = value; }
        }

        #region FindDataMenuItemByText

        /// <summary>
        /// Returns the item by its text.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public new DataMenuItem FindDataMenuItemByText(string text)
        {
            return (DataMenuItem)base.FindNavItemByText(text);
        }
        #endregion
        #region FindDataMenuItemByValue

        /// <summary>
        /// Returns the item by its value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public new DataMenuItem FindDataMenuItemByValue(string value)
        {
            return (DataMenuItem)base.FindNavItemByValue(value);
        }
        #endregion
        #region FindDataMenuItemByKey

        /// <summary>
        /// Returns the item by its key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public new DataMenuItem FindDataMenuItemByKey(string key)
        {
            return (DataMenuItem)base.FindNavItemByKey(key);
        }
        #endregion
    }
}
