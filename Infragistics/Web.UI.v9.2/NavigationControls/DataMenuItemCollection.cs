using System;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// A collection of <see cref="DataMenuItem"/> objects.
    /// </summary>
    public class DataMenuItemCollection : NavItemCollection
    {
        #region Properties

        #region DataMenu

        /// <summary>
        /// Null while the collection is not attached to a WebDataMenu.
        /// </summary>
        internal WebDataMenu DataMenu
        {
            get { return this.NavControl as WebDataMenu; }
        }
     #endregion //DataMenu
        #endregion //Properties
        #region Methods (Public)

        #region Add (string text)
        /// <summary>
        /// Creates a new <see cref="DataMenuItem"/> using the specified text parameter and adds it to the collection.
        /// </summary>
        /// <param name="text">The new text string to be assigned to the inserted item</param>
        /// <returns>The inserted <see cref="DataMenuItem"/></returns>
        public DataMenuItem Add(string text)
        {
            DataMenuItem item = (DataMenuItem)this.CreateItem();
            
            // The item is added before its text is set, so state tracking, when it is on, records
            // the text as a change.
            this.Add(item);
            
            item.Text = text;
            item.NavControl = this.DataMenu;

            return item;
        }
        #endregion //Add (string text)

        #region Add (string text, string key)
        /// <summary>
        /// Creates a new <see cref="DataMenuItem"/> using the specified text and key parameters and adds it to the collection.
        /// </summary>
        /// <param name="text">The new text string to be assigned to the inserted item</param>
        /// <param name="key">The new key string to be assigned to the inserted item</param>
        /// <returns>The inserted <see cref="DataMenuItem"/></returns>
        public DataMenuItem Add(string text, string key)
        {
            DataMenuItem item = (DataMenuItem)this.CreateItem();
            
            // Unlike Add(text), this overload does not set NavControl after adding;
            // Add(DataMenuItem) has already set it.
            this.Add(item);

            item.Text = text;
            item.Key = key;

            return item;
        }
     #endregion //Add (string text, string key)
        #region Add (DataMenuItem item)
        /// <summary>
        /// Adds a <see cref="DataMenuItem"/> to the collection.
        /// </summary>
        /// <param name="item">The item to add to the collection.</param>
        public void Add(DataMenuItem item)
        {
            // NavControl must be set before InternalAdd so the item belongs to the menu as soon as
            // it joins the collection.
            item.NavControl = this.DataMenu;

            this.InternalAdd(item);

            // References are wired recursively only while view state is tracked; before that, they
            // are left as InternalAdd sets them.
            if (((IStateManager)this).IsTrackingViewState)
                InitializeReferences(item);
        }

     #endregion //Add (DataMenuItem item)
        #region CreateItem

        /// <summary>
        /// Creates an item instance of the appropriate type for this collection.
        /// </summary>
        protected internal override HierarchicalUIObject CreateItem()
        {
            // Without a main control, a plain DataMenuItem is created so that detached collections
            // still work.
            if (this.ControlMain == null)
                return new DataMenuItem();

            return base.CreateItem();
        }
        #endregion //CreateItem

        #endregion //Methods (Public)

        #region Methods (Internal)
        internal void InitializeReferences(DataMenuItem item)
        {
            item.ControlMain = this.ControlMain;
            item.Owner = this;

            // This recurses depth-first, giving every descendant the same ControlMain with each
            // collection as the owner.
            if (item.HasChildren)
                item.Items.ControlMain = this.ControlMain;

            foreach (DataMenuItem child in item.Items)
                item.Items.InitializeReferences(child);
        }
        #endregion //Methods (Internal)
        #region Methods (Public)

        #region AddRange
        /// <summary>
        /// Adds an array of type <see cref="DataMenuItem"/> to this instance.
        /// </summary>
        /// <param name="items">An array of DataMenuitems</param>
        public void AddRange(DataMenuItem[] items)
        {
            // A null array is ignored; null elements inside the array are passed to Add.
            if (items != null)
            {
                foreach (DataMenuItem item in items)
                    this.Add(item);
            }
        }
        #endregion //AddRange

        #region Insert
        /// <summary>
        /// Inserts a <see cref="DataMenuItem"/> item into the collection at the specified location.
        /// </summary>
        /// <param name="index">The location to insert the item into.</param>
        /// <param name="item">The item to insert into the collection</param>
        public void Insert(int index, DataMenuItem item)
        {
            // Unlike Add, Insert does not set NavControl or initialize references.
            this.InternalInsert(index, item);
        }
        #endregion //Insert

        #region Move
        /// <summary>
        /// Moves a data menu item to a new location
        /// </summary>
        /// <param name="item">A <see cref="DataMenuItem"/> item to move.</param>
        /// <param name="index">The location where the item will be moved.</param>
        public void Move(DataMenuItem item, int index)
        {
            this.InternalMove(item, index);
        }
        #endregion //Move

        #region IndexOf
        /// <summary>
        /// Returns the index of a specified item.
        /// </summary>
        /// <param name="item">A <see cref="DataMenuItem"/> in the collection.</param>
        /// <returns>The item's index</returns>
        /// <remarks>
        /// <para class="body">
        /// This method retuns the index of the specific object if it has been added
        /// to the collection. If the item is not a member of the collection
        /// then this method returns -1.
        /// </para> 
        /// </remarks>
        public int IndexOf(DataMenuItem item)
        {
            return base.IndexOf(item);
        }
        #endregion //IndexOf

        #region Contains
        /// <summary>
        /// Returns a value indicating whether an item exists in the collection.
        /// </summary>
        /// <param name="item">A <see cref="DataMenuItem"/> in the collection.</param>
        /// <returns>True if item is in the collection and false if the item is not in the collection</returns>
        public bool Contains(DataMenuItem item)
        {
            return base.Contains(item);
        }
        #endregion //Contains

        #region Remove
        /// <summary>
        /// Removes item from the collection.
        /// </summary>
        /// <param name="item">Removes an item from the <see cref="DataMenuItemCollection"/>.</param>
        public void Remove(DataMenuItem item)
        {
            // Removing the selected item first clears the menu's selection so it never points at a
            // removed item.
            if (this.DataMenu != null && this.DataMenu.SelectedItem == item)
                this.DataMenu.SelectedItem = null;

            this.InternalRemove(item);
        }

        #endregion //Remove

        #region this[int index]
        /// <summary>
        /// Returns the <see cref="DataMenuItem"/> in the collection at the specified index.
        /// </summary>
        public new DataMenuItem this[int index]
        {
            get
            {
                return (DataMenuItem)base[index];
            }
            set
            {
                base[index] = value;
            }
        }
        #endregion //this[int index]


        #region FindDataMenuItemByText
        /// <summary>
        /// Finds a <see cref="DataMenuItem"/> instance by its text property.
        /// </summary>
        /// <param name="text">The text to search for</param>
        /// <returns>A <see cref="DataMenuItem"/> or null if no such
        /// item exists in the collection.</returns> 
        public DataMenuItem FindDataMenuItemByText(string text)
        {
            return (DataMenuItem)FindNavItemByText(text);
        }
        #endregion //FindDataMenuItemByText

        #region FindDataMenuItemByValue
        /// <summary>
        /// Finds a<see cref="DataMenuItem"/> instance by its value property.
        /// </summary>
        /// <param name="value">The value to search for</param>
        /// <returns>A<see cref="DataMenuItem"/> or null if no such
        /// item exists in the collection.</returns> 
        public DataMenuItem FindDataMenuItemByValue(string value)
        {
            return (DataMenuItem)FindNavItemByValue(value);
        }
        #endregion //FindDataMenuItemByValue

        #region FindDataMenuItemByKey
        /// <summary>
        /// Finds a <see cref="DataMenuItem"/> instance by its key property.
        /// </summary>
        /// <param name="key">The key to search for</param>
        /// <returns>A <see cref="DataMenuItem"/> or null if no such
        /// item exists in the collection.</returns> 
        public DataMenuItem FindDataMenuItemByKey(string key)
        {
            return (DataMenuItem)FindNavItemByKey(key);
        }
        #endregion //FindDataMenuItemByKey

        #endregion //Methods (Public)
    }
}
