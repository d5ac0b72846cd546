using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.ComponentModel.Design;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Represents and individual item of a <see cref="DataMenuItemCollection"/>.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// This class should not be created directly; rather it should be created implicitly by using the Add method of WebDataMenu's collection.
    /// This class is a container of a <see cref="DataMenu"/> item.
    /// </para> 
    /// </remarks>   
    public class DataMenuItem : NavItem, INamingContainer
    {
        #region Member Variables
        private const string CssClassID = "DI9";
        private DataMenuGroupSettings _groupSettings;
        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Constructor that initializes an instance of the <see cref="DataMenuItem"/> object.
        /// </summary>
        public DataMenuItem() : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// Constructor that initializes an instance of the <see cref="DataMenuItem"/> object
        /// with the <paramref name="aText"/> specified.
        /// </summary>
        /// <param name="aText">
        /// The text to be displayed and assigned to the newly created instance.
        /// </param>
        public DataMenuItem(string aText) : this(aText, string.Empty, string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// Constructor that initializes an instance of the <see cref="DataMenuItem"/> object
        /// with the text and NavigateUrl specified.
        /// </summary>
        /// <param name="aText">
        /// The text to be displayed and assigned to the newly created instance.
        /// </param>
        /// <param name="aNavigateUrl">
        /// The target Url to be assigned to the newly created instance.
        /// </param>
        public DataMenuItem(string aText, string aNavigateUrl) : this(aText, aNavigateUrl, string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// Constructor that initializes an instance of the <see cref="DataMenuItem"/> object
        /// with the text, NavigateUrl and target specified.
        /// </summary>
        /// <param name="aText">
        /// The text to be displayed and assigned to the newly created instance.
        /// </param>
        /// <param name="aNavigateUrl">
        /// The target Url to be assigned to the newly created instance.
        /// </param>
        /// <param name="aTarget">
        /// The target to be assigned to the newly created instance.
        /// </param>
        public DataMenuItem(string aText, string aNavigateUrl, string aTarget) : this(aText, aNavigateUrl, aTarget, string.Empty, string.Empty) { }

        /// <summary>
        /// Constructor that initializes an instance of the <see cref="DataMenuItem"/> object
        /// with the text, NavigateUrl, target and ImageUrl specified.
        /// </summary>
        /// <param name="aText">
        /// The text to be displayed and assigned to the newly created instance.
        /// </param>
        /// <param name="aNavigateUrl">
        /// The target Url to be assigned to the newly created instance.
        /// </param>
        /// <param name="aTarget">
        /// The target to be assigned to the newly created instance.
        /// </param>
        /// <param name="aImageUrl">
        /// The ImageUrl to be used in this instance.
        /// </param>
        public DataMenuItem(string aText, string aNavigateUrl, string aTarget, string aImageUrl) : this(aText, aNavigateUrl, aTarget, aImageUrl, string.Empty) { }

        /// <summary>
        /// Constructor that initializes an instance of the <see cref="DataMenuItem"/> object
        /// with the text, NavigateUrl, ImageUrl and tool tip specified.
        /// </summary>
        /// <param name="aText">
        /// The text to be displayed and assigned to the newly created instance.
        /// </param>
        /// <param name="aNavigateUrl">
        /// The target Url to be assigned to the newly created instance.
        /// </param>
        /// <param name="aTarget">
        /// The target to be assigned to the newly created instance.
        /// </param>
        /// <param name="aImageUrl">
        /// The ImageUrl to be used in this instance.
        /// </param>
        /// <param name="aToolTip">
        /// The value of a tooltip to to use in this instance.
        /// </param>
        public DataMenuItem(string aText, string aNavigateUrl, string aTarget, string aImageUrl, string aToolTip)
        {
            // Properties are assigned in this order regardless of parameter order; each value goes
            // through the base state store, so an empty string is stored as given rather than
            // treated as unset.
            this.Text = aText;
            this.Target = aTarget;
            this.ToolTip = aToolTip;
            this.NavigateUrl = aNavigateUrl;
            this.ImageUrl = aImageUrl;
        }

        /// <summary>
        /// Constructor that initializes an instance of the <see cref="DataMenuItem"/> object
        /// with the parent menu object specified.
        /// </summary>
        /// <param name="menu">
        /// The <see cref="WebDataMenu"/> that owns this instance.
        /// </param>
        public DataMenuItem(WebDataMenu menu)
        {
            // Only the owning menu is set here; text, URL and other properties stay at their
            // stored defaults until assigned.
            this.NavControl = menu;
        }
        #endregion //Constructor

        #region Public Properties

        #region CssClass

        /// <summary>
        /// Container for a CSS Class value.
        /// </summary>
        /// <value>
        /// Returns a <see cref="String"/> object representing the value of the specified item.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// This method returns the CSS class of the specified <see cref="DataMenu"/> item.
        /// </para>
        /// </remarks>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_IP_CssClass")]
        public string CssClass
        {
            get
            {
                // The CSS class is kept under a string key rather than a numeric slot, so it is
                // stored apart from the indexed properties counted by PropCount.
                return GetValue<string>(CssClassID, string.Empty);
            }
            set
            {
                SetValue(CssClassID, value);
            }
        }
        #endregion //CssClass

        #region ClientLevel
        
        /// <summary>
        /// Returns/sets the client level of this DataMenuItem.
        /// </summary>
        /// <value>
        /// Returns an <see cref="Int32"/> representing the value of the specified item.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// This method returns the client level of the specified <see cref="DataMenu"/> item.
        /// </para>
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ClientLevel
        {
            get
            {
                // When no client level has been stored, the item's own Level is returned, so a
                // root item reports 0 until something overrides it.
                return GetValue<int>(8, this.Level);
            }
            set
            {
                SetValue(8, value);
            }
        }
        #endregion //ClientLevel
        #region IsSeparator
        /// <summary>
        /// Returns/sets a value indicating whether this item is a separator.
        /// </summary>
        /// <value>
        /// Returns a <see cref="Boolean"/> object representing the value of the specified item.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// When this is true the item is rendered as a separator between it's neighbor items.
        /// </para>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_IP_IsSeparator")]
        public bool IsSeparator
        {
            get
            {
                // Slot 10 holds the separator flag; when true, Text and rendering both switch to
                // separator behaviour.
                return GetValue<bool>(10, false);
            }
            set
            {
                SetValue(10, value);
            }
        }
        #endregion //IsSeparator
        #region Selected
        /// <summary>
        /// Returns/sets a value indicating whether this item (or one of its parents) is currently selected.
        /// </summary>
        /// <value>
        /// Returns a <see cref="Boolean"/> object representing the value of the specified item.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// When this is true it indicates that this item (and possibly some of it's parents) is selected and is on the current selectyion path.
        /// </para>
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get
            {
                return GetValue<bool>(ClientUIFlags.Selected, false, ClientUIFlagType.Boolean);
            }
            set
            {
                // Returning early on an unchanged value keeps the menu's SelectedItem from being
                // reassigned on every set.
                if (this.Selected == value)
                    return;

                SetValue(ClientUIFlags.Selected, value);

                // An item not yet attached to a menu only records its own flag; the menu's
                // SelectedItem is left alone.
                if (this.NavControl == null)
                    return;

                // Setting false clears the menu's SelectedItem only when that property
                // currently points at this item.
                if (value)
                    ((WebDataMenu)this.NavControl).SelectedItem = this;
                else if (((WebDataMenu)this.NavControl).SelectedItem == this)
                    ((WebDataMenu)this.NavControl).SelectedItem = null;
            }
        }
        #endregion //Selected
        #region Menu
        /// <summary>
        /// Returns a reference to the <see cref="WebDataMenu"/> object that this item was registered with.
        /// </summary>
        /// <value>
        /// Returns a <see cref="WebDataMenu"/> object representing the value of the specified item.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// This method returns the WebDataMenu that owns this particular item.
        /// </para>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public WebDataMenu Menu
        {
            get
            {
                return this.NavControl as WebDataMenu;
            }
        }
        #endregion //Menu

        #region PreviousItem
        /// <summary>
        /// Container for a DataMenu item.
        /// </summary>
        /// <value>
        /// Returns a <see cref="DataMenuItem"/> object representing the value of the specified item.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// This method returns the previous <see cref="DataMenu"/> item.
        /// </para>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataMenuItem PreviousItem
        {
            get
            {
                // Siblings come from the parent's Items or, for a root item, the menu's Items.
                // Index 0 has no previous item and yields null.
                int index = this.Index;
                DataMenuItemCollection items;

                if (this.ParentItem != null)
                    items = this.ParentItem.Items;
                else
                    items = this.NavControl.Items as DataMenuItemCollection;

                if (index > 0)
                    return items[index - 1];
                else
                    return null;
            }
        }
        #endregion //PreviousItem

        #region NextItem
        /// <summary>
        /// Container for a DataMenu item.
        /// </summary>
        /// <value>
        /// Returns a <see cref="DataMenuItem"/> object representing the value of the specified item.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// This method returns the next <see cref="DataMenu"/> item.
        /// </para>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataMenuItem NextItem
        {
            get
            {
                int index = this.Index;
                DataMenuItemCollection items;

                if (this.ParentItem != null)
                    items = this.ParentItem.Items;
                else
                    items = this.NavControl.Items as DataMenuItemCollection;

                // For a collection of 3, only indexes 0 and 1 have a next item; the last one
                // yields null.
                if (index < items.Count - 1)
                    return items[index + 1];
                else
                    return null;
            }
        }
        #endregion //NextItem

        #region ParentItem

        /// <summary>
        /// Returns the parent <see cref="DataMenuItem"/> of this instance.
        /// </summary>
        /// <value>
        /// Returns a <see cref="DataMenuItem"/> object representing the value of the specified item.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// This method returns the parent <see cref="DataMenu"/> item.
        /// </para>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new DataMenuItem ParentItem
        {
            get
            {
                return base.ParentItem as DataMenuItem;
            }
        }
        #endregion //ParentItem

        #region Items

        /// <summary>
        /// Provides access to the collection of child items in this instance.
        /// </summary>
        /// <value>
        /// Returns a <see cref="DataMenuItemCollection"/> object representing the child items of the specified item.
        /// </value>
        [LocalizedDescription("LD_DM_IP_Items")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public new DataMenuItemCollection Items
        {
           get
           {
                // A detached item that has never had children builds its own collection here, so
                // Items is usable before the item joins a menu.
                if (this.NavControl == null && !this.InnerItemsInitialized)
                {
                    DataMenuItemCollection items = new DataMenuItemCollection();
                    this.InitializeReferences(items, this.NavControl, this);
                    this.InnerItems = items;
                }

                return (DataMenuItemCollection)this.InnerItems;
            }
        }
        #endregion //Items

        #region GroupSettings
        /// <summary>
        /// Provides access to the collection of child items in this instance.
        /// </summary>
        /// <value>
        /// Returns a <see cref="DataMenuGroupSettings"/> object representing the child items of the specified item.
        /// </value>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_DM_P_groupSettings")]
        [LocalizedCategory("LC_Behavior")]
        public DataMenuGroupSettings GroupSettings
        {
            get
            {
                // Settings are created lazily once and then cached. A child starts from a copy of
                // its parent's group settings.
                if (_groupSettings == null)
                {
                    try
                    {
                        if (this.ParentItem != null)
                        {
                            _groupSettings = this.ParentItem.GroupSettings.Clone(string.Empty);
                        }
                    }
                    catch (NullReferenceException) 
                    {
                        // A null reference thrown while reading the parent chain falls back to
                        // fresh settings, but only when no menu is attached.
                        if (this.Menu == null)
                        {
                            _groupSettings = new DataMenuGroupSettings(string.Empty);
                        }
                    }
                    finally
                    {
                        // A root item inside a menu copies the menu's settings, but its submenu is
                        // forced to vertical whatever the menu's own orientation is.
                        if (this.Menu != null && _groupSettings == null)
                        {
                            _groupSettings = this.Menu.GroupSettings.Clone(string.Empty);
                            _groupSettings.Orientation = Orientation.Vertical;
                        }
                        // This is the last fallback, so the getter never returns null.
                        if (_groupSettings == null)
                        {
                            _groupSettings = new DataMenuGroupSettings(string.Empty);
                        }
                    }
                }
                return _groupSettings;
            }
            private set
            {
                _groupSettings = value;
            }
        }
        #endregion //groupSettings

        #region Text
        /// <summary>
        /// Returns the text displayed in the <see cref="DataMenu"/>.
        /// </summary>
        /// <value>
        /// Returns a <see cref="String"/> object representing the value of the specified item.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// Use <see cref="DataMenu.Text"/> to get or set the text displayed by the page.
        /// </para>
        /// </remarks>
        [Bindable(true)]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Category("Data")]
        public override string Text
        {
            get
            {
                // A separator always shows the localized designer label, whatever text is stored
                // in slot 4.
                if (this.IsSeparator)
                    return SR.GetString("LD_DM_DMI_Separator_Designer");
                else
                    return GetValue<string>(4, string.Empty);
            }
            set
            {
                SetValue(4, value);
            }
        }
        #endregion //Text

        #endregion //Public Properties

        #region Public Methods

        #region Remove
        /// <summary>
        /// Removes this DataMenuItem and any of its subitems from the <see cref="DataMenuItemCollection"/>.
        /// </summary>
        public void Remove()
        {
            // A root item is removed through the menu's collection, which means ControlMain must
            // be a WebDataMenu for root items.
            if (this.ParentItem != null)
                this.ParentItem.Items.Remove(this);
            else
                ((WebDataMenu)this.ControlMain).Items.Remove(this);
        }
        #endregion //Remove

        #endregion //Public Methods

        #region Internal Methods
        internal void CallLoadClientProperties(object[] values)
        {
            this.LoadClientProperties(values);
        }
        #endregion //Internal Methods

        #region Protected Methods

        #region FullAddress
        /// <summary>
        /// Gets the FullAddress of this DataMenuItem.
        /// </summary>
        protected internal override string FullAddress
        {
            get
            {
                return base.FullAddress;
            }
        }
        #endregion // FullAddress

        #region Clone()

        /// <summary>
        /// Returns a copy of the object.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="DataMenuItem"/>.
        /// </returns>
        /// <remarks>
        /// <para class="body">
        /// This method returns the new object with the same properties 
        /// as the current instance.
        /// </para> 
        /// </remarks>
        public override object Clone()
        {
            // Several properties are assigned twice below; the later assignment wins. Selected is
            // copied before view state tracking starts.
            DataMenuItem item = new DataMenuItem(this.NavControl as WebDataMenu);

            item.NavControl = this.NavControl;
            item.Value = this.Value;
            item.Text = this.Text;
            item.IsSeparator = this.IsSeparator;
            item.ToolTip = this.ToolTip;
            item.Enabled = this.Enabled;
            item.NavigateUrl = this.NavigateUrl;
            item.Target = this.Target;
            item.CssClass = this.CssClass;
            item.DataItem = this.DataItem;
            item.DataPath = this.DataPath;
            item.Enabled = this.Enabled;
            item.ImageUrl = this.ImageUrl;
            item.ImageToolTip = this.ImageToolTip;
            item.Key = this.Key;
            item.NavigateUrl = this.NavigateUrl;
            item.SetValue(ClientUIFlags.Selected, this.Selected);
            item.Target = this.Target;
            item.TemplateId = this.TemplateId;
            item.Text = this.Text;
            item.ToolTip = this.ToolTip;
            item.Value = this.Value;
            ((IStateManager)item).TrackViewState();
            item.NavControl = this.NavControl;
            // The clone gets fresh group settings keyed to its own address, and only the listed
            // fields are copied from the source's (possibly lazily created) settings.
            item.GroupSettings = new DataMenuGroupSettings(item.FullAddress);
            item.GroupSettings.AnimationDuration = this.GroupSettings.AnimationDuration;
            item.GroupSettings.AnimationEquationType = this.GroupSettings.AnimationEquationType;
            item.GroupSettings.AnimationType = this.GroupSettings.AnimationType;
            item.GroupSettings.EnableAnimation = this.GroupSettings.EnableAnimation;
            item.GroupSettings.ExpandDirection = this.GroupSettings.ExpandDirection;
            item.GroupSettings.Height = this.GroupSettings.Height;
            item.GroupSettings.OffsetX = this.GroupSettings.OffsetX;
            item.GroupSettings.OffsetY = this.GroupSettings.OffsetY;
            item.GroupSettings.Orientation = this.GroupSettings.Orientation;
            item.GroupSettings.Width = this.GroupSettings.Width;

            return item;
        }
        #endregion //Clone

        #region Clone(bool deepClone)
        /// <summary>
        /// Returns a copy of the object, with an option to copy children.
        /// </summary>
        /// <param name="deepClone">
        /// Set to true if the method should include all children in the returned clone.
        /// </param>
        /// <returns>
        /// An instance of <see cref="DataMenuItem"/>.
        /// </returns>
        /// <remarks>
        /// <para class="body">
        /// This method returns the new object with the same properties 
        /// as the current instance.
        /// </para> 
        /// </remarks>
        public virtual DataMenuItem Clone(bool deepClone)
        {
            DataMenuItem item = (DataMenuItem)this.Clone();

            // Children are cloned recursively and added to the new item's Items. Each clone's
            // owner and the collection's ControlMain are then rewired to the new parent.
            if (deepClone && this.HasChildren)
            {
                foreach (DataMenuItem child in this.Items)
                {
                    DataMenuItem clone = child.Clone(deepClone);

                    item.Items.Add(clone);

                    clone.Owner = item.Items;
                    item.Items.ControlMain = item.ControlMain;
                }
            }

            return item;
        }
        #endregion Clone(bool deepClone)

        #region EnsureFlags

        /// <summary>
        /// Ensures that all flag based properties are propaged across properly.
        /// </summary>
        protected override void EnsureFlags()
        {
            base.EnsureFlags();

            // The Selected state is always pushed into the client flags, whether true or false, so
            // a stale flag cannot survive.
            if (this.Selected)
                EnsureFlag(ClientUIFlags.Selected, true);
            else
                EnsureFlag(ClientUIFlags.Selected, false);
        }
        #endregion //EnsureFlags

        #endregion //Protected Methods
        
        #region Private Properties

        #region PropCount

        /// <summary>
        /// Returns int value
        /// </summary>
        protected override int PropCount
        { 
            // There are 12 indexed property slots for this item type; numeric keys such as 4, 8
            // and 10 must stay below this count.
            get { return 12; } 
        }

        #endregion // PropCount

        #endregion //Private Properties
    }
}
